using System.Linq;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    /// <summary>
    /// A extension class for the <see cref="Predicate{T}"/> delegate type.
    /// </summary>
    public static class PredicateExtensions
    {
        /// <summary>
        /// Returns a new evaluation method which compares two predicates against an instance by evaluating an analogous to
        /// the logical disjunction with prior short-circuit evaluation.
        /// </summary>
        /// <typeparam name="T">The type of the instance against which the predicates are evaluated.</typeparam>
        /// <param name="condition1">The first condition function.</param>
        /// <param name="condition2">The second condition function to be evaluated, when the first returns FALSE.</param>
        /// <returns>A new predicate which evaluates an instance against the predicates.</returns>
        public static Predicate<T> Or<T>(this Predicate<T> condition1, Predicate<T> condition2)
        {
            return instance =>
            {
                // condition1 runs once and its result is reused, so its error message survives
                // when it decides the outcome.
                PredicateResult firstResult = condition1(instance);
                // A fulfilled first result is returned without calling condition2. Otherwise the |
                // operator yields the second result together with its message.
                return firstResult ? firstResult : firstResult | condition2(instance);
            };
        }

        /// <summary>
        /// Returns a new evaluation method which compares two predicates against an instance by evaluating an analogous to
        /// the logical conjunction with prior short-circuit evaluation.
        /// </summary>
        /// <typeparam name="T">The type of the instance against which the predicates are evaluated.</typeparam>
        /// <param name="condition1">The first condition function.</param>
        /// <param name="condition2">The second condition function to be evaluated, when the first returns TRUE.</param>
        /// <returns>A new predicate which evaluates an instance against the predicates.</returns>
        public static Predicate<T> And<T>(this Predicate<T> condition1, Predicate<T> condition2)
        {
            return instance =>
            {
                PredicateResult firstResult = condition1(instance);
                // A failing first result is returned as is, keeping its message, and condition2 is
                // skipped.
                return !firstResult ? firstResult : firstResult & condition2(instance);
            };
        }

        /// <summary>
        /// Returns a new evaluation method which compares two predicates against an instance by evaluating an analogous to
        /// the logical exclusive disjunction.
        /// </summary>
        /// <typeparam name="T">The type of the instance against which the predicates are evaluated.</typeparam>
        /// <param name="condition1">The first condition function.</param>
        /// <param name="condition2">The second condition function.</param>
        /// <returns>A new predicate which evaluates an instance against the predicates.</returns>
        public static Predicate<T> EitherOr<T>(this Predicate<T> condition1, Predicate<T> condition2)
        {
            // Both conditions are always evaluated here, with no short-circuit; the ^ operator of
            // PredicateResult decides.
            return instance => condition1(instance) ^ condition2(instance);
        }

        /// <summary>
        /// Combines a set of predicates through performing a recursive combination of the input predicates.
        /// </summary>
        /// <param name="combination">The predicate extension method to be used as combination function.</param>
        /// <param name="condition">The first predicate in the chained evaluation.</param>
        /// <param name="conditions">All predicates to be chained up and evaluated against the instance.</param>
        /// <typeparam name="T">The type of the instance against which the combined function will perform the evaluation.</typeparam>
        /// <returns>A new predicate function which takes an instance as input and evaluates all predicates against it using the combination.</returns>
        public static Predicate<T> Combine<T>(
            System.Func<Predicate<T>, Predicate<T>, Predicate<T>> combination,
            Predicate<T> condition,
            params Predicate<T>[] conditions)
        {
            // Folds left: Combine(f, a, b, c) becomes f(f(a, b), c). With an empty array the first
            // condition is returned unchanged.
            if (conditions.Any())
            {
                return Combine(
                    combination,
                    combination(condition, conditions[0]),
                    conditions.Skip(1).ToArray());
            }

            return condition;
        }
    }
}

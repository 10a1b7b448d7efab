using System;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    /// <summary>
    /// A structure providing the results of a predicate evaluation.
    /// </summary>
    public struct PredicateResult : IEquatable<PredicateResult>
    {
        /// <summary>
        /// Holds a predefined predicate result of TRUE.
        /// </summary>
        public static readonly PredicateResult True = new PredicateResult(true);

        /// <summary>
        /// The error message.
        /// </summary>
        private readonly string errorMessage;

        /// <summary>
        /// The flag indicating whether the evaluation was fulfilled.
        /// </summary>
        private readonly bool isFulfilled;

        /// <summary>
        /// Performs a boolean cast.
        /// </summary>
        /// <param name="result">The result to be casted.</param>
        /// <returns>A boolean equivalent of the input.</returns>
        public static implicit operator bool(PredicateResult result)
        {
            // A default-constructed struct has isFulfilled false and no message, so
            // default(PredicateResult) counts as a failure.
            return result.isFulfilled;
        }

        /// <summary>
        /// Inverts the boolean result of the predicate evaluation.
        /// </summary>
        /// <param name="result">The input predicate result to be evaluated.</param>
        /// <returns>A predicate result equivalent to the inverted evaluation.</returns>
        public static PredicateResult operator !(PredicateResult result)
        {
            // Inversion drops the original message: a failure becomes True, and a success becomes
            // a failure with a fixed text.
            return result ? new PredicateResult("The inverted predicate result of TRUE") : True;
        }

        /// <summary>
        /// Performs the equivalent of a logical exclusive disjunction of two predicate results.
        /// </summary>
        /// <param name="result1">The first operand.</param>
        /// <param name="result2">The second operand.</param>
        /// <returns>
        /// A positive predicate result, if exactly one operand is fulfilled, otherwise a predicate result containing
        /// an error description.
        /// </returns>
        public static PredicateResult operator ^(PredicateResult result1, PredicateResult result2)
        {
            if (result1)
            {
                // Here result1 is fulfilled, so the outcome is True only if result2 failed. If
                // both hold, the fixed inversion message is returned.
                return !result2;
            }

            if (result2)
            {
                // Reached only when result1 failed, so this always yields True.
                return !result1;
            }

            // Both operands failed.
            return new PredicateResult("XOR condition failed.");
        }

        /// <summary>
        /// Performs the equivalent of a logical conjunction of two predicate results.
        /// </summary>
        /// <param name="result1">The first operand.</param>
        /// <param name="result2">The second operand.</param>
        /// <returns>The first operand if it is not fulfilled, otherwise the second operand.</returns>
        public static PredicateResult operator &(PredicateResult result1, PredicateResult result2)
        {
            // An operand is returned rather than a new value, so the failing operand's message
            // passes through.
            return result1 ? result2 : result1;
        }

        /// <summary>
        /// Performs the equivalent of a logical disjunction of two predicate results.
        /// </summary>
        /// <param name="result1">The first operand.</param>
        /// <param name="result2">The second operand.</param>
        /// <returns>The first operand if it is fulfilled, otherwise the second operand.</returns>
        public static PredicateResult operator |(PredicateResult result1, PredicateResult result2)
        {
            // When both operands fail, the message of result2 is kept.
            return result1 ? result1 : result2;
        }

        /// <summary>
        /// Performs a boolean TRUE cast.
        /// </summary>
        /// <param name="result">The result to be casted.</param>
        /// <returns>A boolean TRUE equivalent of the input.</returns>
        public static bool operator true(PredicateResult result)
        {
            // Together with operator false, this lets && and || short-circuit on PredicateResult
            // values directly.
            return result.isFulfilled;
        }

        /// <summary>
        /// Performs a boolean FALSE cast.
        /// </summary>
        /// <param name="result">The result to be casted.</param>
        /// <returns>A boolean FALSE equivalent of the input.</returns>
        public static bool operator false(PredicateResult result)
        {
            return !result.isFulfilled;
        }

        /// <summary>
        /// Simple constructor which allows to easily construct a predicate result.
        /// </summary>
        /// <param name="errorMessage">The error message to be printed.</param>
        public PredicateResult(string errorMessage)
            : this()
        {
            // Every result built from a string is a failure, even when the message is empty or
            // null.
            isFulfilled = false;
            this.errorMessage = errorMessage;
        }

        /// <summary>
        /// Simple constructor, which allows to build a positive (TRUE) predicate result.
        /// </summary>
        /// <param name="condition">The boolean value to represent as result.</param>
        private PredicateResult(bool condition)
            : this()
        {
            // The condition argument is ignored; this constructor always builds a fulfilled
            // result.
            isFulfilled = true;
            errorMessage = string.Empty;
        }

        /// <summary>
        /// Requests the error message (or returns string.empty, if result is true).
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                if (isFulfilled)
                {
                    return string.Empty;
                }

                // A null message reads as empty.
                return errorMessage ?? string.Empty;
            }
        }

        /// <summary>
        /// Equality overload.
        /// </summary>
        /// <param name="other">The other instance to compare.</param>
        /// <returns>TRUE: If the aggregated results are identical, FALSE otherwise.</returns>
        public bool Equals(PredicateResult other)
        {
            // Equality and the hash look only at the fulfilled flag, so two failures with
            // different messages compare equal.
            return isFulfilled == other.isFulfilled;
        }

        /// <summary>
        /// Equality override.
        /// </summary>
        /// <param name="obj">The other object instance to compare.</param>
        /// <returns>TRUE: If both instances are identical, FALSE otherwise.</returns>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            return obj is PredicateResult result && Equals(result);
        }

        /// <summary>
        /// HashCode interface.
        /// </summary>
        /// <returns>Calculated hashcode.</returns>
        public override int GetHashCode()
        {
            return isFulfilled.GetHashCode();
        }

        /// <summary>
        /// Returns a string representation of this type.
        /// </summary>
        /// <returns>The string representation of the evaluation result.</returns>
        public override string ToString()
        {
            return Convert.ToString(isFulfilled);
        }
    }
}

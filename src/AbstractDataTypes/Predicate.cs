/*
 * Delegate that tests one instance and returns a PredicateResult, which carries an ErrorMessage,
 * instead of a plain bool.
 */
namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    public delegate PredicateResult Predicate<T>(T instance);
}

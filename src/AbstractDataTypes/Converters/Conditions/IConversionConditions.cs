/*
 * Single-instance condition returning a PredicateResult; the contravariant T also admits derived
 * types.
 */
namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Converters.Conditions
{
    public interface IConversionConditions<in T>
    {
        PredicateResult FulfillsConditions(T instance);
    }
}

/*
 * Conditions on a conversion's input: the vertex and the graph separately, and the two together.
 */
namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Converters.Conditions
{
    public interface IConversionPreConditions<T> : IConversionConditions<IVertex<T>>, IConversionConditions<IReadOnlyGraph<T>>
    {
        PredicateResult FulfillsConditions(IVertex<T> vertex, IReadOnlyGraph<T> graph);
    }
}

/*
 * Conditions on a conversion's output: the inherited single checks on tree and node, plus pairings
 * of node with tree, node with source vertex, and source graph with tree.
 */
namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Converters.Conditions
{
    public interface IConversionPostConditions<T> : IConversionConditions<IReadOnlyTree<T>>, IConversionConditions<IReadOnlyNode<T>>
    {
        PredicateResult FulfillsConditions(IReadOnlyNode<T> node, IReadOnlyTree<T> tree);

        PredicateResult FulfillsConditions(IReadOnlyNode<T> node, IVertex<T> vertex);

        PredicateResult FulfillsConditions(IReadOnlyGraph<T> graph, IReadOnlyTree<T> tree);
    }
}

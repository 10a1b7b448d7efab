/*
 * Condition set that accepts everything: each single-instance check returns PredicateResult.True
 * without reading its argument, so even a null instance passes. The pair checks only chain these
 * single checks in the same order as the other condition sets. GraphTreeConverterFactory passes
 * one instance of it as both pre- and post-conditions to build the unchecked converter.
 */
namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Converters.Conditions
{
    internal sealed class NullCondition<T> : IConversionPreConditions<T>, IConversionPostConditions<T>
    {
        public PredicateResult FulfillsConditions(IVertex<T> instance)
        {
            return PredicateResult.True;
        }

        public PredicateResult FulfillsConditions(IReadOnlyGraph<T> instance)
        {
            return PredicateResult.True;
        }

        public PredicateResult FulfillsConditions(IReadOnlyTree<T> instance)
        {
            return PredicateResult.True;
        }

        public PredicateResult FulfillsConditions(IReadOnlyNode<T> instance)
        {
            return PredicateResult.True;
        }

        /// <summary>
        /// The vertex is checked first and the graph only when the vertex passed.
        /// </summary>
        public PredicateResult FulfillsConditions(IVertex<T> vertex, IReadOnlyGraph<T> graph)
        {
            var result = this.FulfillsConditions(vertex);
            return result ? result && this.FulfillsConditions(graph) : result;
        }

        public PredicateResult FulfillsConditions(IReadOnlyNode<T> node, IReadOnlyTree<T> tree)
        {
            // In this pair the tree comes first and the node second, matching FullConditions and
            // SimpleConditions.
            var result = this.FulfillsConditions(tree);
            return result ? result && this.FulfillsConditions(node) : result;
        }

        public PredicateResult FulfillsConditions(IReadOnlyNode<T> node, IVertex<T> vertex)
        {
            var result = this.FulfillsConditions(vertex);
            return result ? result && this.FulfillsConditions(node) : result;
        }

        public PredicateResult FulfillsConditions(IReadOnlyGraph<T> graph, IReadOnlyTree<T> tree)
        {
            var result = this.FulfillsConditions(graph);
            return result ? result && this.FulfillsConditions(tree) : result;
        }
    }
}

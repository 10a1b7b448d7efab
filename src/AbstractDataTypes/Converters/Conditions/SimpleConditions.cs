/*
 * Middle condition set between NullCondition and FullConditions. Instances must exist, a tree must
 * be rooted, a node paired with a tree must be its root, and a graph paired with a tree must have
 * an equivalent vertex set. A vertex paired with its graph is checked only for the existence of
 * both, with no arborescence test. Steps chain so that each runs only after a true result, and the
 * first false result is returned with its error message intact.
 */
using static torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Predicates.TreePredicates;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Converters.Conditions
{
    internal sealed class SimpleConditions<T> : IConversionPreConditions<T>, IConversionPostConditions<T>
    {
        public PredicateResult FulfillsConditions(IVertex<T> instance)
        {
            return instance.Exists();
        }

        public PredicateResult FulfillsConditions(IReadOnlyGraph<T> instance)
        {
            return instance.Exists();
        }

        public PredicateResult FulfillsConditions(IReadOnlyTree<T> instance)
        {
            // Rootedness is tested only on an existing tree.
            PredicateResult result = instance.Exists();

            return result ? result && instance.IsRooted() : result;
        }

        public PredicateResult FulfillsConditions(IReadOnlyNode<T> instance)
        {
            return instance.Exists();
        }

        public PredicateResult FulfillsConditions(IVertex<T> vertex, IReadOnlyGraph<T> graph)
        {
            var result = this.FulfillsConditions(vertex);

            // Unlike FullConditions, this pair check stops after existence, so any existing vertex
            // passes as a root.
            return result ? result && this.FulfillsConditions(graph) : result;
        }

        public PredicateResult FulfillsConditions(IReadOnlyNode<T> node, IReadOnlyTree<T> tree)
        {
            PredicateResult result = this.FulfillsConditions(tree);
            result = result ? result && this.FulfillsConditions(node) : result;

            // The node must be the tree's root; the converter passes tree.Root here, so this
            // guards against a tree whose Root disagrees with its rooting.
            return result ? result && node.IsRootOf(tree) : result;
        }

        public PredicateResult FulfillsConditions(IReadOnlyNode<T> node, IVertex<T> vertex)
        {
            var result = this.FulfillsConditions(vertex);

            return result ? result && this.FulfillsConditions(node) : result;
        }
        
        public PredicateResult FulfillsConditions(IReadOnlyGraph<T> graph, IReadOnlyTree<T> tree)
        {
            var result = this.FulfillsConditions(graph);
            result = result ? result && this.FulfillsConditions(tree) : result;

            // Compares the graph's vertices with the tree through IsEquivalentToVertexSet once
            // both exist.
            return result ? result && graph.Vertices.IsEquivalentToVertexSet().Invoke(tree) : result;
        }
    }
}

/*
 * The strictest condition set, serving as both pre- and post-conditions of a graph-to-tree
 * conversion. Each single-instance check requires the instance to exist, and a tree must also be
 * rooted. Each pair check first runs the single checks on both arguments and then a relation
 * between them. Every step runs only when the previous result is true, so a false result is passed
 * back unchanged and its ErrorMessage reaches the caller. Compared with SimpleConditions, the only
 * extra rule is the arborescence-root test on a vertex and its graph.
 */
using static torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Predicates.TreePredicates;
using static torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Predicates.VertexPredicates;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Converters.Conditions
{
    internal sealed class FullConditions<T> : IConversionPreConditions<T>, IConversionPostConditions<T>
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
            var result = instance.Exists();
            // IsRooted is only asked of a tree that exists.
            return result ? result && instance.IsRooted() : result;
        }

        public PredicateResult FulfillsConditions(IReadOnlyNode<T> instance)
        {
            return instance.Exists();
        }

        public PredicateResult FulfillsConditions(IVertex<T> vertex, IReadOnlyGraph<T> graph)
        {
            // The vertex is checked before the graph, and both before the relation between them.
            var result = this.FulfillsConditions(vertex);
            result = result 
                ? result && this.FulfillsConditions(graph) 
                : result;

            // The graph yields a predicate that is then invoked on the vertex; this is the step
            // SimpleConditions omits.
            return result 
                ? result && graph.IsArborescenceRootOfGraph().Invoke(vertex) 
                : result;
        }

        public PredicateResult FulfillsConditions(IReadOnlyNode<T> node, IReadOnlyTree<T> tree)
        {
            // The tree is checked before the node, unlike the vertex-first order of the other
            // pairs.
            var result = this.FulfillsConditions(tree);
            result = result 
                ? result && this.FulfillsConditions(node) 
                : result;

            return result 
                ? result && node.IsRootOf(tree) 
                : result;
        }

        public PredicateResult FulfillsConditions(IReadOnlyNode<T> node, IVertex<T> vertex)
        {
            var result = this.FulfillsConditions(vertex);

            return result 
                ? result && this.FulfillsConditions(node) 
                : result;
        }

        public PredicateResult FulfillsConditions(IReadOnlyGraph<T> graph, IReadOnlyTree<T> tree)
        {
            var result = this.FulfillsConditions(graph);
            result = result 
                ? result && this.FulfillsConditions(tree)
                : result;

            // After conversion, this fails when the graph's vertex set is not equivalent to the
            // tree under the IsEquivalentToVertexSet predicate.
            return result 
                ? result && graph.Vertices.IsEquivalentToVertexSet().Invoke(tree) 
                : result;
        }
    }
}

using System.Collections.Generic;
using System.Linq;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Predicates
{
    /// <summary>
    /// Provides predicates evaluating <see cref="IReadOnlyTree{T}"/> instances.
    /// </summary>
    internal static class TreePredicates
    {
        /// <summary>
        /// Evaluates a given tree instance checking whether it contains all vertices given.
        /// </summary>
        /// <typeparam name="T">The type of data assigned to the vertecies.</typeparam>
        /// <param name="vertices">The collection of vertex instances to be checked.</param>
        /// <returns>A predicate evaluating a tree instance.</returns>
        public static Predicate<IReadOnlyTree<T>> ContainsAllVertices<T>(this IEnumerable<IVertex<T>> vertices)
        {
            return tree =>
            {
                // Except works on sets with the tree comparer, so duplicates are ignored. Example:
                // vertices {A, B} against tree {A} leaves B, and the check fails.
                if (vertices.Select(item => item.Data).Except(tree.TraverseBreadthFirst(), tree.Comparer).Any())
                {
                    return new PredicateResult("The tree does not contain all vertices.");
                }

                return PredicateResult.True;
            };
        }

        /// <summary>
        /// Evaluates a given tree instance checking whether it contains no data other than stored in the vertices.
        /// </summary>
        /// <typeparam name="T">The type of data assigned to the vertecies.</typeparam>
        /// <param name="vertices">The collection of vertex instances to be checked.</param>
        /// <returns>A predicate evaluating a tree instance.</returns>
        public static Predicate<IReadOnlyTree<T>> ContainsNoMoreVertices<T>(this IEnumerable<IVertex<T>> vertices)
        {
            return tree =>
            {
                // The reverse check: any tree data missing from the vertices fails.
                if (tree.TraverseBreadthFirst().Except(vertices.Select(item => item.Data), tree.Comparer).Any())
                {
                    return new PredicateResult("The tree contains more nodes than expected.");
                }

                return PredicateResult.True;
            };
        }

        /// <summary>
        /// Evaluates a given tree instance checking whether it contains exactly the same data as given by the given list of vertices.
        /// </summary>
        /// <typeparam name="T">The type of data assigned to the vertecies.</typeparam>
        /// <param name="vertices">The collection of vertex instances to be checked.</param>
        /// <returns>A predicate evaluating a tree instance.</returns>
        public static Predicate<IReadOnlyTree<T>> IsEquivalentToVertexSet<T>(this IEnumerable<IVertex<T>> vertices)
        {
            // Materialised once, so both predicates check the same items and the input is
            // enumerated only here.
            var vertexCollection = vertices.ToArray();
            return vertexCollection.ContainsAllVertices<T>().And(vertexCollection.ContainsNoMoreVertices<T>());
        }
    }
}

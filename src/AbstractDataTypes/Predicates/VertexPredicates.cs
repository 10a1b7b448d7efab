using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Predicates
{
    /// <summary>
    /// Provides predicates evaluating <see cref="IVertex{T}"/> instances.
    /// </summary>
    internal static class VertexPredicates
    {
        /// <summary>
        /// Evaluates a given vertex instance, checking whether it is the root of an arborescence rooted graph.
        /// </summary>
        /// <typeparam name="T">The type of the data assigned to the vertex instances.</typeparam>
        /// <param name="graph">The graph containing the challenged vertex instances.</param>
        /// <returns>A predicate evaluating vertex instances.</returns>
        public static Predicate<IVertex<T>> IsArborescenceRootOfGraph<T>(this IReadOnlyGraph<T> graph)
        {
            // Membership is checked first; reachability runs only for a member vertex.
            return graph.VertexIsPartOfGraph().And(
                graph.VertexReachesAnyOtherVertex());
        }

        /// <summary>
        /// Evaluates a given vertex instance, checking whether it is a member of the given graph.
        /// </summary>
        /// <typeparam name="T">The type of the data assigned to the vertex instances.</typeparam>
        /// <param name="graph">The graph containing the challenged vertex instances.</param>
        /// <returns>A predicate evaluating vertex instances.</returns>
        public static Predicate<IVertex<T>> VertexIsPartOfGraph<T>(this IReadOnlyGraph<T> graph)
        {
            return vertex => graph.Vertices.Contains(vertex) ? PredicateResult.True : new PredicateResult($"Vertex {vertex} is not part of the graph.");
        }

        /// <summary>
        /// Evaluates a given vertex instance, checking whether it is the root of an arborescence rooted graph, by validating connections
        /// and observing errors.
        /// </summary>
        /// <typeparam name="T">The type of the data assigned to the vertex instances.</typeparam>
        /// <param name="graph">The graph containing the challenged vertex instances.</param>
        /// <returns>A predicate evaluating vertex instances.</returns>
        public static Predicate<IVertex<T>> VertexReachesAnyOtherVertex<T>(this IReadOnlyGraph<T> graph)
        {
            IList<Predicate<IVertex<T>>> conditions = new List<Predicate<IVertex<T>>>();
            // The targets are collected when the predicate is built, so vertices added to the
            // graph later are not checked.
            foreach (IVertex<T> vertex in graph.Edges.Keys)
            {
                // Each vertex must be either the candidate itself or reachable from it.
                conditions.Add(IsSameVertex(vertex).Or(graph.VertexCanReachOtherVertex(vertex)));
            }

            // TruePredicate seeds the fold, so a graph without vertices yields an always-true
            // predicate.
            return PredicateExtensions.Combine(
                PredicateExtensions.And,
                TruePredicate, //Dummy
                conditions.ToArray());
        }

        /// <summary>
        /// Generates a delegate method which compares a vertex instance against a given comparison vertext instance for reference
        /// equality.
        /// </summary>
        /// <typeparam name="T">The type of the data assigned to the vertex instances.</typeparam>
        /// <param name="otherVertex">The vertex operand object against which the predicate will be evaluated.</param>
        /// <returns>A predicate evalutaing the input vertex instance.</returns>
        public static Predicate<IVertex<T>> IsSameVertex<T>(IVertex<T> otherVertex)
        {
            // Reference equality: a different instance with equal data counts as a different
            // vertex.
            return vertex =>
                vertex == otherVertex ? PredicateResult.True : new PredicateResult($"Vertices {vertex} and {otherVertex} are not the same.");
        }

        /// <summary>
        /// Checks whether a given vertex can reach another vertex directly or indirectly.
        /// </summary>
        /// <typeparam name="T">The type of the contents of the vertices.</typeparam>
        /// <param name="graph">The graph containing the vertices.</param>
        /// <param name="otherVertex">The vertex to be searched for in the neighbourhood or it's successors.</param>
        /// <returns>A predicate which can be used for a Boolean evaluation of the input.</returns>
        public static Predicate<IVertex<T>> VertexCanReachOtherVertex<T>(this IReadOnlyGraph<T> graph, IVertex<T> otherVertex)
        {
            // Indirect paths count as reachable.
            return vertex => graph.AreVerticesConnected(vertex.Data, otherVertex.Data, true) ? PredicateResult.True : new PredicateResult($"Vertex {otherVertex} cannot be reached from vertex {vertex}");
        }

        /// <summary>
        /// A emtpy predicate for use in delegate chaining.
        /// </summary>
        /// <remarks>This predicate returns always true.</remarks>
        /// <typeparam name="T">The type of the vertex instance to be checked. Contents are irrelevant.</typeparam>
        /// <param name="vertex">The vertex instance to be checked (irrelevant) for a true result.</param>
        /// <returns>A positively initialized predicate result.</returns>
        private static PredicateResult TruePredicate<T>(IVertex<T> vertex)
        {
            return PredicateResult.True;
        }
    }
}

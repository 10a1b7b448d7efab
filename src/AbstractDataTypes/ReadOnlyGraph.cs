using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Comparer;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    /// <summary>
    /// <para>
    /// A Directed Graph abstract data type which is build from a protected (tree-building) constructor. This class serves as a simple
    /// data structure as there are no dependencies to any external implementation.
    /// </para>
    /// <para>
    /// Vertex data instances are compared by an IEqualityComparer assigned to the Graph. It is required to provide this baseline comparer
    /// in the given constructor in order to construct a valid graph.
    /// </para>
    /// </summary>
    /// <typeparam name="T">The type of the data structured by the graph.</typeparam>
    public class ReadOnlyGraph<T> : IReadOnlyGraph<T>
    {
        /// <summary>
        /// The private adjacence list used to store the underlying graph data.
        /// </summary>
        private readonly Dictionary<IVertex<T>, ICollection<IVertex<T>>> adjacenceList;

        /// <summary>
        /// Returns the equality comparer used internally for element comparison. This method can be used to identify if the underlying
        /// graph relies on reference semantics or no value-based semantics.
        /// </summary>
        public IEqualityComparer<T> Comparer { get; }

        /// <summary>
        /// Builds a bidirectional graph from a given graph. This method is intended to be used by the <see cref="ReadOnlyGraphBuilder{T}"/> requesting a
        /// new <see cref="ReadOnlyGraph{T}"/> instance from a given graph. 
        /// </summary>
        /// <param name="graph">The graph to be used for copy construction.</param>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate",
            Justification = "This field is per definition immutable. Access it only via property.")]
        protected internal ReadOnlyGraph(IReadOnlyGraph<T> graph)
            : this(graph?.Comparer)
        {
            // Maps a source vertex to the key instance already stored here, matched by data, so
            // that edges point at this graph's own vertices. Null maps to null.
            IVertex<T> GetVertexByData(IVertex<T> vertex)
            {
                return vertex is null ? null : adjacenceList.Keys.FirstOrDefault(item => Comparer.Equals(item.Data, vertex.Data));
            }

            // The chained constructor has already run with a null comparer before this check
            // throws.
            if (graph is null)
            {
                throw new ArgumentNullException(nameof(graph));
            }

            // Keys and edge sets compare vertices by content, using the source graph's comparer.
            VertexContentComparer<T> vertexValueComparer = new VertexContentComparer<T>(graph.Comparer);

            // Copy construction - We build a new graph instance from given vertices
            adjacenceList = new Dictionary<IVertex<T>, ICollection<IVertex<T>>>(vertexValueComparer);

            // Copy all vertices
            foreach (IVertex<T> vertex in graph.Vertices)
            {
                // Fresh vertex instances, so the copy shares no vertex object with the source. Two
                // vertices with equal content make Add throw ArgumentException.
                adjacenceList.Add(new Vertex<T>(vertex.Data), new HashSet<IVertex<T>>(vertexValueComparer));
            }

            // A second pass runs only after all keys exist, so every edge target can be resolved
            // to a stored vertex.
            foreach (IVertex<T> vertex in graph.Vertices)
            {
                if (graph.Edges.TryGetValue(vertex, out IEnumerable<IVertex<T>> edges))
                {
                    HashSet<IVertex<T>> newEdges = new HashSet<IVertex<T>>(vertexValueComparer);
                    IVertex<T> source = GetVertexByData(vertex);
                    if (source is null)
                    {
                        continue;
                    }

                    // Targets without a matching vertex map to null and are filtered out; the
                    // HashSet drops duplicate targets.
                    IEnumerable<IVertex<T>> cleanEdges = edges?.Select(GetVertexByData);
                    {
                        // Populate dictionary with distinct references to neighbors
                        newEdges.UnionWith(cleanEdges.Where(item => item != null));
                        // Replaces the empty edge set created in the first pass.
                        adjacenceList[source] = newEdges;
                    }
                }
            }
        }

        /// <summary>
        /// Default constructor. As this constructor is protected and intended to be used by a builder instance it provides
        /// data consistency by taking only already complete arguments.
        /// </summary>
        /// <param name="equalityComparer">The comparer to be used to compare vertex data.</param>
        protected internal ReadOnlyGraph(IEqualityComparer<T> equalityComparer)
        : this()
        {
            Comparer = equalityComparer ?? EqualityComparer<T>.Default;

            // Keys are matched by vertex content, not by reference, so a new Vertex with equal
            // data finds the stored entry.
            adjacenceList = new Dictionary<IVertex<T>, ICollection<IVertex<T>>>(
                new VertexContentComparer<T>(Comparer));
        }

        /// <summary>
        /// Private constructor for internal use.
        /// </summary>
        private ReadOnlyGraph()
        {
            // Only initialises the list; the chaining constructors replace it with a
            // content-comparing dictionary.
            adjacenceList = new Dictionary<IVertex<T>, ICollection<IVertex<T>>>();
        }

        /// <summary>
        /// Requests a read-only representation of all vertices assigned to the graph.
        /// </summary>
        /// <remarks>
        /// Note: There is no guarantee on the ordering, it is simply a collection of vertices.
        /// </remarks>
        public IReadOnlyCollection<IVertex<T>> Vertices => adjacenceList.Keys;

        /// <summary>
        /// Requests a read-only dictionary of all vertex elements of the graph in combination with the edges assigned to them.
        /// </summary>
        /// <remarks>
        /// This property exists for the purpose of reading, not manipulating the underlying data structure.
        /// Note: There is no guarantee on the ordering. If you need to preserve the order use the vertices and edges property.
        /// </remarks>
        public IReadOnlyDictionary<IVertex<T>, IEnumerable<IVertex<T>>> Edges => adjacenceList.ToDictionary(
           item => item.Key,
           item => item.Value.AsEnumerable());

        /// <summary>
        /// Requests the underlying, internal adjacence list.
        /// </summary>
        protected internal IDictionary<IVertex<T>, ICollection<IVertex<T>>> Adjacences => adjacenceList;

        /// <summary>
        /// Returns TRUE when a vertex containing the given data exists, FALSE otherwise. The comparison is performed
        /// by the comparer of the graph.
        /// </summary>
        /// <remarks>Note: The method will operate as query only. No manipulation methods are shipped along with this type.</remarks>
        /// <param name="vertexData">The vertex data to be searched for.</param>
        /// <returns>TRUE, when a vertex containing the data exists in the list, FALSE otherwise .</returns>
        public bool ContainsVertex(T vertexData)
        {
            // Linear scan over all vertices using the graph comparer.
            return Vertices.Any(item => Comparer.Equals(item.Data, vertexData));
        }

        /// <summary>
        /// Returns TRUE when the given source vertex instance has a connection to the given destination vertex instance
        /// or any of its successors. The comparison is performed by the comparer of the graph.
        /// </summary>
        /// <remarks>Note: The method will operate as query only. No manipulation methods are shipped along with this type.</remarks>
        /// <param name="sourceVertexData">The starting vertex to be checked.</param>
        /// <param name="destinationVertexData">The destination vertex to be checked.</param>
        /// <param name="acceptIndirectConnection">Whether a connection via successors is accepted as well.</param>
        /// <returns>TRUE, when the successors of the source contain the given destination vertex, FALSE otherwise.</returns>
        public bool AreVerticesConnected(T sourceVertexData, T destinationVertexData, bool acceptIndirectConnection = false)
        {
            // Both endpoints must exist; otherwise the result is false without searching.
            bool result = ContainsVertex(sourceVertexData);
            result = result && ContainsVertex(destinationVertexData);

            IVertex<T> source = FindVertexForData(sourceVertexData);
            result = result && source != null;

            if (result && adjacenceList.TryGetValue(source, out ICollection<IVertex<T>> vertices))
            {
                // The direct edge is checked first. The indirect search starts from a new Vertex
                // built from the source data, which works because lookups compare by content.
                result = vertices.Any(item => Comparer.Equals(item.Data, destinationVertexData)) /*Direct connection*/
                         || (acceptIndirectConnection // Or indirect connection
                             && GetAllIndirectSuccessorData(new Vertex<T>(sourceVertexData), new HashSet<IVertex<T>>(new VertexContentComparer<T>(Comparer))).Contains(destinationVertexData));
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns the first vertex in the adjacence list, for which the passed equality comparer evaluates TRUE, NULL otherwise.
        /// </summary>
        /// <param name="vertexData">The vertex to compare against.</param>
        /// <returns>
        /// The first vertex found, for which the inner comparer returns TRUE, NULL if no such element exists
        /// or the adjacence list is empty.
        /// </returns>
        protected IVertex<T> FindVertexForData(T vertexData)
        {
            return Vertices.FirstOrDefault(item => Comparer.Equals(item.Data, vertexData));
        }

        /// <summary>
        /// Recursively obtains all indirect references of a given vertex.
        /// </summary>
        /// <param name="currentVertex">The vertex for which all indirect connections shall be acquired.</param>
        /// <param name="visitedVertices">All vertices which were traversed during the search.</param>
        /// <returns>A set of vertex data instances referencing direct and indirect connections of the starting point.</returns>
        private IReadOnlyCollection<T> GetAllIndirectSuccessorData(IVertex<T> currentVertex, ISet<IVertex<T>> visitedVertices)
        {
            // The visited set stops cycles; a vertex reached again contributes nothing.
            if (visitedVertices.Contains(currentVertex))
            {
                return new List<T>();
            }

            visitedVertices.Add(currentVertex);
            HashSet<T> indirectConnectedVerticesData = new HashSet<T>(Comparer);
            if (adjacenceList.ContainsKey(currentVertex))
            {
                foreach (IVertex<T> successor in adjacenceList[currentVertex])
                {
                    indirectConnectedVerticesData.Add(successor.Data);
                    // Recurses once per newly reached vertex. Example: A→B→C gives {B, C} for A;
                    // adding C→A also puts A in the set.
                    indirectConnectedVerticesData.UnionWith(GetAllIndirectSuccessorData(successor, visitedVertices));
                }
            }

            return indirectConnectedVerticesData;
        }
    }
}

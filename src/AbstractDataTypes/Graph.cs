namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Comparer;

    /// <summary>
    /// Implements a very basic graph class.
    /// </summary>
    /// <typeparam name="T">Type of vertex data.</typeparam>
    public sealed class Graph<T> : ReadOnlyGraph<T>, IGraph<T>
    {
        /// <summary>
        /// CTOR
        /// </summary>
        public Graph() : this((IEqualityComparer<T>)null)
        {
        }

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="equalityComparer">Member comparer, used for custom datatypes.</param>
        public Graph(IEqualityComparer<T> equalityComparer) : base(equalityComparer)
        {
        }

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="graph">Graph.</param>
        public Graph(IReadOnlyGraph<T> graph) : base(graph)
        {
        }

        /// <inheritdoc />
        public IVertex<T> AddVertex(T vertexData)
        {
            // Adding a vertex is idempotent: existing data returns the vertex already stored,
            // matched by the graph's comparer.
            if (this.ContainsVertex(vertexData))
            {
                return this.FindVertexForData(vertexData);
            }

            var resultVertex = new Vertex<T>(vertexData);
            // Each adjacency set compares vertices by their data, so the same destination data is
            // only stored once.
            this.Adjacences.Add(resultVertex,
                new HashSet<IVertex<T>>(new VertexContentComparer<T>(this.Comparer)));

            return resultVertex;
        }

        /// <inheritdoc />
        public void ClearVertices()
        {
            this.Adjacences.Clear();
        }

        /// <inheritdoc />
        public bool RemoveVertex(T vertexData)
        {
            var vertexToRemove = this.FindVertexForData(vertexData);
            if (vertexToRemove == null || !this.Adjacences.Remove(vertexToRemove))
            {
                return false;
            }

            // Edges from other vertices pointing to this one are removed as well.
            foreach (var adjacentVertices in this.Adjacences.Values)
            {
                adjacentVertices.Remove(vertexToRemove);
            }
            return true;
        }

        /// <inheritdoc />
        public void AddEdge(T sourceVertexData, T destinationVertexData)
        {
            // Missing endpoints are created on the fly, so adding an edge never fails because a
            // vertex is unknown.
            var sourceVertex = this.AddVertex(sourceVertexData);
            var destinationVertex = this.AddVertex(destinationVertexData);

            // Add if not exist.
            this.Adjacences[sourceVertex]?.Add(destinationVertex);
        }

        /// <inheritdoc />
        public void ClearEdges()
        {
            foreach (var item in this.Adjacences.Keys.ToArray())
            {
                this.Adjacences[item].Clear();
            }
        }

        /// <inheritdoc />
        public bool RemoveEdge(T sourceVertexData, T destinationVertexData)
        {
            var sourceVertex = this.FindVertexForData(sourceVertexData);
            var destinationVertex = this.FindVertexForData(destinationVertexData);

            // The destination check uses the data, so an edge is only removed when its target data
            // is really in the source's set.
            if (sourceVertex == null || !this.Adjacences.TryGetValue(sourceVertex, out var destinationVertexCollection) ||
                !destinationVertexCollection.Any(item => this.Comparer.Equals(item.Data, destinationVertexData)))
            {
                return false;
            }

            var removed = destinationVertexCollection.Remove(destinationVertex);
            if (destinationVertexCollection.Count == 0)
            {
                // Removing the source's now-empty set deletes the source vertex itself. Because of
                // the short-circuit, this only happens when the edge removal above returned false.
                removed = removed || this.Adjacences.Remove(sourceVertex);
            }
            return removed;
        }

        /// <inheritdoc/>
        public IReadOnlyGraph<T> ToReadOnly() => new ReadOnlyGraph<T>(this);
    }

    /// <summary>
    /// Extends the graph with a method to return a read only graph.
    /// </summary>
    public static class GraphExtensions
    {
        /// <summary>
        /// Creates a read-only graph from tyhe passed input graph.
        /// </summary>
        /// <param name="graph">Source graph.</param>
        /// <typeparam name="T">Graph type.</typeparam>
        /// <returns>Read only graph.</returns>
        public static IReadOnlyGraph<T> AsReadOnly<T>(this IGraph<T> graph)
        {
            // Only Graph<T> uses its own ToReadOnly; any other IGraph<T> is wrapped by the
            // ReadOnlyGraph copy constructor.
            return graph is Graph<T> actualGraph ? actualGraph.ToReadOnly() : new ReadOnlyGraph<T>(graph);
        }
    }
}

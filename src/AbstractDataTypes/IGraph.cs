/*
 * Mutable graph addressed by vertex data rather than by vertex objects: vertices and
 * source-to-destination edges are added and removed by their data values.
 */
namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    public interface IGraph<T> : IReadOnlyGraph<T>
    {
        IVertex<T> AddVertex(T vertexData);

        void ClearVertices();

        bool RemoveVertex(T vertexData);

        void AddEdge(T sourceVertexData, T destinationVertexData);

        void ClearEdges();

        bool RemoveEdge(T sourceVertexData, T destinationVertexData);
    }
}

/*
 * Read-only graph view in which Edges maps a source vertex to its successors; Comparer defines
 * data equality, and the converter uses it for its visited set and for the new tree.
 */
using System.Collections.Generic;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    public interface IReadOnlyGraph<T>
    {
        IReadOnlyCollection<IVertex<T>> Vertices { get; }

        IReadOnlyDictionary<IVertex<T>, IEnumerable<IVertex<T>>> Edges { get; }

        IEqualityComparer<T> Comparer { get; }

        bool ContainsVertex(T vertexData);
         
        bool AreVerticesConnected(T sourceVertexData, T destinationVertexData, bool acceptIndirectConnection = false);
    }
}

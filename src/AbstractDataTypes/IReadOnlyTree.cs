/*
 * Read-only tree with a single root node and the comparer applied to its data.
 */
using System.Collections.Generic;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    public interface IReadOnlyTree<T>
    {
        IReadOnlyNode<T> Root { get; }

        IEqualityComparer<T> Comparer { get; }

        bool Contains(T nodeData);
    }
}

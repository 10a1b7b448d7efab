/*
 * A vertex that also exposes read-only child nodes and lookups by data value.
 */
using System.Collections.Generic;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    public interface IReadOnlyNode<T> : IVertex<T>
    {
        IReadOnlyCollection<IReadOnlyNode<T>> ChildNodes { get; }

        bool ContainsChildNode(T nodeData);

        bool ContainsData(T nodeData);
    }
}

/*
 * Writable tree node whose ChildNodes hides the read-only version; children are created from data
 * and removed by matching data.
 */
using System.Collections.Generic;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    public interface INode<T> : IReadOnlyNode<T>, IVertex<T>
    {
        new IReadOnlyCollection<INode<T>> ChildNodes { get; }

        INode<T> AddChildNode(T nodeData);

        void ClearChildNodes();

        bool RemoveChildNode(T nodeData);
    }
}

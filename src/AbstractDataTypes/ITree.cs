/*
 * Tree whose Root hides the read-only one and is a writable node.
 */
namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    public interface ITree<T> : IReadOnlyTree<T>
    {
        new INode<T> Root { get; }
    }
}

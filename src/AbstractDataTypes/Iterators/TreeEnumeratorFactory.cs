/*
 * Creates enumerators over a tree's data in breadth-first, pre-order or post-order order, each
 * call returning a new iterator; PreOrderDfsTreeIterator's base throws on a null tree.
 */
using System.Collections.Generic;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Iterators
{
    internal sealed class TreeEnumeratorFactory<T>
    {
        private readonly IReadOnlyTree<T> tree;

        public TreeEnumeratorFactory(IReadOnlyTree<T> tree)
        {
            this.tree = tree;

        }

        public IEnumerator<T> CreateBfsTreeIterator() => new BfsTreeIterator<T>(this.tree);

        public IEnumerator<T> CreatePreOrderDfsTreeIterator() => new PreOrderDfsTreeIterator<T>(this.tree);

        public IEnumerator<T> CreatePostOrderDfsTreeIterator() => new PostOrderDfsTreeIterator<T>(this.tree);
    }
}

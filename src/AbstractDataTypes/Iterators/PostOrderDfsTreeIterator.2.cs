using System.Collections.Generic;
using System.Linq;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Iterators
{
    /// <summary>
    /// Yields tree nodes children first, then the parent; the root comes last.
    /// </summary>
    internal sealed class PostOrderDfsTreeIterator<T> : TreeIteratorBase<T>
    {
        private readonly Stack<IEnumerator<IReadOnlyNode<T>>> history = new Stack<IEnumerator<IReadOnlyNode<T>>>();

        public PostOrderDfsTreeIterator(IReadOnlyTree<T> tree)
            : base (tree)
        {
            // nothing to do
        }

        protected override bool MoveNextImplementation()
        {
            // An empty stack means this is the first call: start at the root.
            if (!this.history.Any())
            {
                this.SetCurrentNode(this.Tree.Root);
                this.history.Push(this.CurrentNode.ChildNodes.GetEnumerator());
            }

            // Descends along first unvisited children to a leaf, pushing one enumerator per level.
            while (this.history.Peek().MoveNext())
            {
                this.SetCurrentNode(this.history.Peek().Current);
                this.history.Push(this.CurrentNode.ChildNodes.GetEnumerator());
            }

            // The node whose children are all done has been reached; its level is popped.
            this.history.Pop().Dispose();
            if (this.history.Any())
            {
                // The parent enumerator's Current is the node just finished, so it is yielded now.
                this.SetCurrentNode(this.history.Peek().Current);
            }
            else
            {
                // Popping the root's enumerator means the root was already yielded and the tree is
                // done.
                return false;
            }            

            return true;
        }

        protected override void ResetImplementation()
        {
            foreach (var enumerator in this.history.ToArray())
            {
                enumerator.Dispose();
            }

            this.history.Clear();
        }
    }
}

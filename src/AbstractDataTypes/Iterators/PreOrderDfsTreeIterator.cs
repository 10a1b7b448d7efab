/*
 * Walks a tree in pre-order depth-first order, keeping a stack with one child enumerator for each
 * level of the current path. The first move yields the root. Each later move pushes the current
 * node's child enumerator and pops exhausted enumerators until one yields a next child. For root R
 * with children A (holding B) and C, the order is R, A, B, C: after B, both B's empty enumerator
 * and A's finished one are popped, and R's enumerator yields C.
 */
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Iterators
{  
    internal sealed class PreOrderDfsTreeIterator<T> : TreeIteratorBase<T>
    {
        private readonly Stack<IEnumerator<IReadOnlyNode<T>>> history = new Stack<IEnumerator<IReadOnlyNode<T>>>();

        public PreOrderDfsTreeIterator(IReadOnlyTree<T> tree)
            : base (tree)
        {
            // nothing to do
        }

        protected override bool MoveNextImplementation()
        {
            if (this.CurrentNode != null)
            {
                this.history.Push(this.CurrentNode.ChildNodes.GetEnumerator());

                // Each exhausted enumerator is disposed as it is popped, and an empty stack means
                // every node has been visited.
                while (this.history.Any() && !this.history.Peek().MoveNext())
                {
                    this.history.Pop().Dispose();
                }

                if (!this.history.Any())
                {
                    return false;
                }

                this.SetCurrentNode(this.history.Peek().Current);
            }
            else
            {
                this.SetCurrentNode(this.Tree.Root);
            }

            return true;
        }

        protected override void ResetImplementation()
        {
            // The stack is copied first, so each remaining enumerator is disposed before the stack
            // is cleared.
            foreach (var enumerator in this.history.ToArray())
            {
                enumerator.Dispose();
            }

            this.history.Clear();
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Iterators
{
    /// <summary>
    /// A tree iterator type which implements a breadth-first-search for the purpose of an iteration of the tree.
    /// </summary>
    /// <typeparam name="T">The generic type of data assigned to the tree.</typeparam>
    internal sealed class BfsTreeIterator<T> : TreeIteratorBase<T>
    {
        /// <summary>
        /// History holder providing the node history for stepping back into the stack.
        /// </summary>
        private Queue<IEnumerator<IReadOnlyNode<T>>> history =
            new Queue<IEnumerator<IReadOnlyNode<T>>>();

        /// <summary>
        /// Default CTOR.
        /// </summary>
        /// <param name="tree">The tree to be iterated.</param>
        public BfsTreeIterator(IReadOnlyTree<T> tree)
            : base(tree)
        {
        }

        /// <inheritdoc />
        protected override bool MoveNextImplementation()
        {
            if (CurrentNode is null)
            {
                // The first call yields the root.
                SetCurrentNode(Tree.Root);
                return true;
            }

            // Each visited node queues an enumerator over its children, in visit order.
            history.Enqueue(CurrentNode.ChildNodes.GetEnumerator());

            // Exhausted enumerators are dropped from the front and disposed.
            while (history.Any() && !history.Peek().MoveNext())
            {
                history.Dequeue().Dispose();
            }

            if (history.Any())
            {
                // The front enumerator stays in place until it is exhausted, so all siblings come
                // before any deeper node.
                SetCurrentNode(history.Peek().Current);
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        protected override void ResetImplementation()
        {
            // Enumerators are disposed before the queue is emptied.
            foreach (IEnumerator<IReadOnlyNode<T>> enumerator in history.ToArray())
            {
                enumerator.Dispose();
            }

            history.Clear();
        }
    }
}

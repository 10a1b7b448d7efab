using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Iterators
{
    /// <summary>
    /// Implements a tree iterator for the purpose of an iteration of the tree.
    /// </summary>
    /// <typeparam name="T">The generic type of data assigned to the tree.</typeparam>
    [SuppressMessage(
            "Maintainability",
            "CA1820: Test for empty strings using string length",
            Justification = "Comparisons must never consider culture specifics.")]
    internal sealed class PostOrderDfsTreeIterator<T> : TreeIteratorBase<T>
    {
        /// <summary>
        /// History holder providing the node history for stepping back into the stack.
        /// </summary>
        private readonly Stack<IEnumerator<IReadOnlyNode<T>>> history =
            new Stack<IEnumerator<IReadOnlyNode<T>>>();

        /// <summary>
        /// Default CTOR.
        /// </summary>
        /// <param name="tree">The tree to be iterated.</param>
        public PostOrderDfsTreeIterator(IReadOnlyTree<T> tree)
            : base(tree)
        {
        }

        /// <inheritdoc />
        protected override bool MoveNextImplementation()
        {
            // If we encounter the start position, treat it as root-collection
            if (!history.Any())
            {
                // The root is wrapped in a one-element list so that it is handled like any child
                // collection.
                var initialCollection = new List<IReadOnlyNode<T>> { Tree.Root };
                history.Push(initialCollection.GetEnumerator());
            }

            // Unwind
            while (history.Peek().MoveNext())
            {
                // Descends to the leftmost unvisited leaf, pushing one child enumerator per level.
                var deeperNode = history.Peek().Current;
                history.Push(deeperNode.ChildNodes.GetEnumerator());
            }

            // The popped enumerator belongs to a node whose children are all done. That node is
            // now the parent enumerator's Current and is emitted next.
            history.Pop().Dispose();

            // An empty stack after the pop means the root list itself is finished. Example: A with
            // children B and C yields B, C, A.
            if (history.Any())
            {
                SetCurrentNode(history.Peek().Current);
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        protected override void ResetImplementation()
        {
            // Enumerators are disposed before the stack is emptied.
            foreach (IEnumerator<IReadOnlyNode<T>> enumerator in history.ToArray())
            {
                enumerator.Dispose();
            }

            history.Clear();
        }
    }
}

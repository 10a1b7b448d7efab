/*
 * Base for tree enumerators that yield node data. A derived class moves by calling SetCurrentNode
 * inside MoveNextImplementation and returns false when no node is left. The base latches that end,
 * so later MoveNext calls return false without calling the derived class again, until Reset clears
 * the latch and the current node before running the derived reset. Derived cleanup runs only
 * through an explicit Dispose, because the finalizer passes false.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Iterators
{
    internal abstract class TreeIteratorBase<T> : IEnumerator<T>
    {
        private bool endOfCollection;

        private IReadOnlyNode<T> currentNode;

        protected TreeIteratorBase(IReadOnlyTree<T> tree)
        {
            this.Tree = tree ?? throw new ArgumentNullException(nameof(tree));
        }

        ~TreeIteratorBase()
        {
            this.Dispose(false);
        }

        public T Current
        {
            get
            {
                // Before the first move and after Reset, Current is default(T) rather than an
                // exception.
                if (this.currentNode == null)
                {
                    return default(T);
                }

                return this.currentNode.Data;
            }
        }

        object IEnumerator.Current => this.Current;

        protected IReadOnlyTree<T> Tree { get; }

        protected IReadOnlyNode<T> CurrentNode => this.currentNode;

        public void Dispose()
        {
            this.Dispose(true);
        }

        public bool MoveNext()
        {
            // Once the end has been reached, the implementation is no longer called, so it needs
            // no guard against being called past its end.
            if (!this.endOfCollection)
            {
                this.endOfCollection = !this.MoveNextImplementation();
            }

            return !this.endOfCollection;
        }

        public void Reset()
        {
            // Clearing currentNode lets the pre-order iterator restart from the root, because it
            // checks CurrentNode for null.
            this.endOfCollection = false;
            this.currentNode = null;
            this.ResetImplementation();
        }

        protected abstract bool MoveNextImplementation();

        protected abstract void ResetImplementation();

        protected virtual void DisposeImplementation()
        {
            // nothing to do
        }

        protected void SetCurrentNode(IReadOnlyNode<T> nextNode)
        {
            this.currentNode = nextNode;
        }

        private void Dispose(bool disposing)
        {
            // Called with false from the finalizer, this does nothing.
            if (disposing)
            {
                this.DisposeImplementation();
            }
        }
    }
}

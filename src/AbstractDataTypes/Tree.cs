using System.Collections.Generic;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    /// <summary>
    /// An implementation of the <see cref="ITree{T}"/> Interface. This class serves as a simple data structure as there are no 
    /// dependencies to any external implementation. The tree has mutable contents and supports traversal iteration.
    /// </summary>
    /// <typeparam name="T">The generic type parameter of the data instance to be assigned to the node.</typeparam>
    public class Tree<T> : ITree<T>
    {
        /// <summary>
        /// Builds up the Dynamic Data Tree with one root node containing data.
        /// </summary>
        /// <param name="data">The data of the root node.</param>
        /// <param name="comparer">The comparer to assign to this type.</param>
        public Tree(T data, IEqualityComparer<T> comparer = null)
        {
            // The root gets the same comparer, and AddChildNode passes it on to every descendant.
            Root = new Node<T>(data, comparer);
            Comparer = comparer ?? EqualityComparer<T>.Default;
        }

        /// <summary>
        /// Explicitly requests the read-only root node.
        /// </summary>
        IReadOnlyNode<T> IReadOnlyTree<T>.Root
        {
            get
            {
                // Both views return the same mutable root instance.
                return Root;
            }
        }

        /// <summary>
        /// Explicitly requests the mutable root node.
        /// </summary>
        public INode<T> Root { get; }

        /// <summary>
        /// Returns the comparer instance used for EqualityComparison ops in this implementation.
        /// </summary>
        public IEqualityComparer<T> Comparer { get; }

        /// <inheritdoc />
        public IReadOnlyTree<T> AsReadOnly()
        {
            // Builds a deep read-only copy, so later changes to this tree do not show up in it.
            return new ReadOnlyTree<T>(this);
        }

        /// <inheritdoc />
        public bool Contains(T nodeData)
        {
            // Checks the root, then all descendants.
            return Root.ContainsData(nodeData) || Root.ContainsChildNode(nodeData);
        }
    }
}

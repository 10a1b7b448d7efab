using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    /// <summary>
    /// An implementation of the <see cref="ITree{T}"/> Interface. This class serves as a simple data structure as there are no 
    /// dependencies to any external implementation. The tree is immutable. Once it is constructed it cannot be modified since
    /// no mutation methods exist.
    /// </summary>
    /// <typeparam name="T">The generic type parameter of the data instance to be assigned to the node.</typeparam>
    /// <remarks>If a custom equality comparer instance is needed it must be passed per constructor</remarks>
    public sealed class ReadOnlyTree<T> : IReadOnlyTree<T>
    {
        /// <summary>
        /// Builds up the Dynamic Data Tree with one root node containing data.
        /// </summary>
        /// <param name="data">The data of the root node.</param>
        /// <param name="comparer">The comparer to be used for comparing instances of the underlying data type.</param>
        /// <param name="childNodes">An optional list of child nodes to be aggregated beneath the root.</param>
        public ReadOnlyTree(
            T data,
            IEqualityComparer<T> comparer = null,
            IEnumerable<IReadOnlyNode<T>> childNodes = null)
            : this(new ReadOnlyNode<T>(data, comparer, childNodes ?? Enumerable.Empty<IReadOnlyNode<T>>()), comparer)
        {
        }

        /// <summary>
        /// Creates a ReadOnlyTree from a given rootNode.
        /// </summary>
        /// <remarks>
        /// Note: If the passed root node is of type <see cref="INode{T}"/> the input node will be deep copied.
        ///       This eliminates the possibility meddling with the tree using references of child nodes.
        /// </remarks>
        /// <param name="rootNode">The root node to be enclosed by this tree structure.</param>
        /// <param name="comparer">The comparer instance to be used for comparing the data.</param>
        /// <exception cref="ArgumentNullException">Thrown if the input is null.</exception>
        internal ReadOnlyTree(IReadOnlyNode<T> rootNode, IEqualityComparer<T> comparer = null)
        {
            // Roots offering mutation methods are copied, so the tree cannot be changed through
            // them later.
            if (rootNode is INode<T> asNode)
            {
                // If the instance is actually a Node (means it features mutation methods) just redirect it to the normal constructor
                if (rootNode is Node<T> concreteNode)
                {
                    // The copy keeps the comparer of the Node, not the one passed to this
                    // constructor.
                    Root = concreteNode.AsReadOnlySubTree();
                }
                else
                {
                    // Other INode implementations are copied through the ReadOnlyNode constructor
                    // that takes a node.
                    Root = new ReadOnlyNode<T>(asNode);
                }
            }
            else
            {
                // Else just perform a reference copy
                Root = rootNode ?? throw new ArgumentNullException(nameof(rootNode));
            }

            // The tree comparer is stored separately from the comparers held by the nodes.
            Comparer = comparer ?? EqualityComparer<T>.Default;
        }

        /// <summary>
        /// Creates a ReadOnlyTree from a given rootNode.
        /// </summary>
        /// <remarks>
        /// Note: If the passed root node is of type <see cref="INode{T}"/> the input node will be deep copied.
        ///       This eliminates the possibility meddling with the tree using references of child nodes.
        /// </remarks>
        /// <param name="tree">The root node to be enclosed by this tree structure.</param>
        /// <exception cref="ArgumentNullException">Thrown if the input is null.</exception>
        internal ReadOnlyTree(ITree<T> tree)
            : this(tree?.Root, tree?.Comparer)
        {
        }

        /// <inheritdoc/>
        public IReadOnlyNode<T> Root { get; }

        /// <inheritdoc />
        public IEqualityComparer<T> Comparer { get; }

        /// <inheritdoc />
        public bool Contains(T nodeData)
        {
            // Checks the root first, then all descendants.
            return Root.ContainsData(nodeData) || Root.ContainsChildNode(nodeData);
        }
    }
}

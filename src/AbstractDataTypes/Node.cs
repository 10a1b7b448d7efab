using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    /// <summary>
    /// An implementation of the <see cref="INode{T}"/> and <see cref="IReadOnlyNode{T}"/> Interface. This class serves as a simple
    /// data structure as there are no dependencies to any external implementation. Methods may be called from foreign objects
    /// in order to manipulate its internal state.
    /// </summary>
    /// <typeparam name="T">The generic type parameter of the data instance to be assigned to the node.</typeparam>
    public class Node<T> : Vertex<T>, INode<T>
    {
        /// <summary>
        /// Children are held as INode so that both ChildNodes views return this same list without a
        /// copy.
        /// </summary>
        private readonly List<INode<T>> childNodes;

        private readonly IEqualityComparer<T> comparer;

        /// <summary>
        /// Default constructor. Constructs a Node instance from a given data object.
        /// </summary>
        /// <param name="data">The data to be assigned to the constructed node.</param>
        /// <param name="comparer">The comparer, if the data is logically acting as a key.</param>
        public Node(T data, IEqualityComparer<T> comparer = null)
            : base(data)
        {
            childNodes = new List<INode<T>>();

            // A null comparer falls back to default equality. AddChildNode passes this comparer
            // on, so every node created beneath shares it.
            this.comparer = comparer ?? EqualityComparer<T>.Default;
        }

        /// <summary>
        /// Requests all <see cref="IReadOnlyNode{T}"/> instances being assigned to this node as its successor nodes.
        /// </summary>
        IReadOnlyCollection<IReadOnlyNode<T>> IReadOnlyNode<T>.ChildNodes
        {
            get
            {
                return childNodes;
            }
        }

        /// <summary>
        /// Requests all <see cref="INode{T}"/> instances being assigned to this node as its successor nodes.
        /// </summary>
        IReadOnlyCollection<INode<T>> INode<T>.ChildNodes
        {
            get
            {
                return childNodes;
            }
        }

        /// <inheritdoc />
        public INode<T> AddChildNode(T nodeData)
        {
            INode<T> newChild = new Node<T>(nodeData, comparer);
            childNodes.Add(newChild);

            return newChild;
        }

        /// <inheritdoc />
        public void ClearChildNodes()
        {
            childNodes.Clear();
        }

        /// <inheritdoc />
        public bool ContainsChildNode(T nodeData)
        {
            // Searches the whole subtree, not only the direct children. This node's own data is
            // not checked here; ContainsData covers that.
            return childNodes.Any(item => comparer.Equals(item.Data, nodeData) || item.ContainsChildNode(nodeData));
        }

        /// <inheritdoc />
        public bool ContainsData(T nodeData)
        {
            return comparer.Equals(Data, nodeData);
        }

        /// <inheritdoc />
        public bool RemoveChildNode(T nodeData)
        {
            // A matching direct child is removed first. Only the first match is taken, so
            // duplicate siblings stay.
            INode<T> nodeToRemove = childNodes.FirstOrDefault(item => comparer.Equals(item.Data, nodeData));
            if (nodeToRemove != null)
            {
                return childNodes.Remove(nodeToRemove);
            }

            // Otherwise the removal recurses. Any stops at the first subtree that reports a
            // removal, so at most one node is removed per call.
            return childNodes.Any(item => item.RemoveChildNode(nodeData));
        }

        /// <inheritdoc />
        public IReadOnlyNode<T> AsReadOnly()
        {
            // The read-only node receives the current child instances themselves, so later changes
            // inside those children stay visible through it.
            IEnumerable<IReadOnlyNode<T>> children = childNodes;
            return new ReadOnlyNode<T>(Data, comparer, children);
        }

        /// <inheritdoc />
        public IReadOnlyNode<T> AsReadOnlySubTree()
        {
            // Rebuilds every level as a ReadOnlyNode, so the result holds no mutable node of this
            // subtree.
            IReadOnlyNode<T> ConvertToReadOnlyNode(INode<T> node)
            {
                return new ReadOnlyNode<T>(node.Data, comparer, node.ChildNodes.Select(ConvertToReadOnlyNode));
            }

            return ConvertToReadOnlyNode(this);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return Data?.ToString() ?? string.Empty;
        }
    }
}

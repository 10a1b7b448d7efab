using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    /// <summary>
    /// An implementation of the <see cref="IReadOnlyNode{T}"/> Interface. This class serves as a simple data structure as there are no 
    /// dependencies to any external implementation.
    /// </summary>
    /// <typeparam name="T">The generic type parameter of the data instance to be assigned to the node.</typeparam>
    public partial class ReadOnlyNode<T> : Vertex<T>, IReadOnlyNode<T>
    {
        /// <summary>
        /// The comparer to be used for comparing the underlying node data, if it is logically acting as a key.
        /// </summary>
        private readonly IEqualityComparer<T> comparer;

        /// <summary>
        /// Constructs a ReadOnlyNode instance containing no child nodes.
        /// </summary>
        /// <param name="data">The data to be assigned to the constructed node.</param>
        public ReadOnlyNode(T data)
            : this(data, null, Enumerable.Empty<IReadOnlyNode<T>>())
        {
        }

        /// <summary>
        /// Constructs a ReadOnlyNode instance containing no child nodes.
        /// </summary>
        /// <param name="data">The data to be assigned to the constructed node.</param>
        /// <param name="comparer">The comparer, if the data is logically acting as a key</param>
        public ReadOnlyNode(T data, IEqualityComparer<T> comparer)
            : this(data, comparer, Enumerable.Empty<IReadOnlyNode<T>>())
        {
        }

        /// <summary>
        /// Constructs a ReadOnlyNode instance as a deep copy of the given node and all its child nodes.
        /// </summary>
        /// <param name="node">The node to be copied.</param>
        public ReadOnlyNode(IReadOnlyNode<T> node)
            : this(node.Data, null, node.ChildNodes.Select(child => new ReadOnlyNode<T>(child)))
        {
        }

        /// <summary>
        /// Constructs a ReadOnlyNode instance containing the given child nodes.
        /// </summary>
        /// <remarks>
        /// This constructor is intended as copy constructor. Since the underlying node data already has been verified,
        /// all copy operations preserve invariants on the target type. This Ctor is intended to be used by
        /// <see cref="ReadOnlyNode(IReadOnlyNode{T})"/>.
        /// </remarks>
        /// <param name="data">The data to be assigned to the constructed node.</param>
        /// <param name="comparer">The comparer, if the data is logically acting as a key.</param>
        /// <param name="nodes">The child nodes to be assigned to the constructed node.</param>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate",
            Justification = "This field is per definition immutable. Access it only via property.")]
        internal ReadOnlyNode(T data, IEqualityComparer<T> comparer, IEnumerable<IReadOnlyNode<T>> nodes)
        : base(data)
        {
            // Children are copied into a new list and wrapped read-only, so later changes to the
            // passed sequence do not alter this node. The child objects themselves are shared.
            ChildNodes = new List<IReadOnlyNode<T>>(nodes).AsReadOnly();
            // A null comparer falls back to default equality.
            this.comparer = comparer ?? EqualityComparer<T>.Default;
        }

        /// <summary>
        /// Requests all <see cref="IReadOnlyNode{T}"/> instances being assigned to this node as its successor nodes.
        /// </summary>
        public IReadOnlyCollection<IReadOnlyNode<T>> ChildNodes { get; }

        /// <inheritdoc />
        public bool ContainsChildNode(T nodeData)
        {
            // Deeper levels are compared with each child's own comparer.
            return ChildNodes.Any(item => comparer.Equals(item.Data, nodeData) || item.ContainsChildNode(nodeData));
        }

        /// <inheritdoc />
        public bool ContainsData(T nodeData)
        {
            return comparer.Equals(Data, nodeData);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return Data?.ToString() ?? string.Empty;
        }
    }
}

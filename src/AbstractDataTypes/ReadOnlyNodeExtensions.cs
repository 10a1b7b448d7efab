namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    /// <summary>
    /// Implements the <see cref="IReadOnlyNode{T}"/> type extensions.
    /// </summary>
    public static class ReadOnlyNodeExtensions
    {
        /// <summary>
        /// Verfies the passed <see cref="IReadOnlyNode{T}"/> instance is not NULL.
        /// </summary>
        /// <typeparam name="T">The type of the node data.</typeparam>
        /// <param name="instance">The input node.</param>
        /// <returns>An evaluation result object.</returns>
        internal static PredicateResult Exists<T>(this IReadOnlyNode<T> instance)
        {
            // Only null fails; the contents of the node are not inspected.
            if (instance is null)
            {
                return new PredicateResult("The node does not exist");
            }

            return PredicateResult.True;
        }

        /// <summary>
        /// Verfies the passed <see cref="IReadOnlyNode{T}"/> instance is the root node of the given tree.
        /// </summary>
        /// <typeparam name="T">The type of the node data.</typeparam>
        /// <param name="instance">The input node.</param>
        /// <param name="tree">The tree whose root is compared against the node.</param>
        /// <returns>An evaluation result object.</returns>
        internal static PredicateResult IsRootOf<T>(
            this IReadOnlyNode<T> instance,
            IReadOnlyTree<T> tree)
        {
            // Compares references, so a different node with equal data fails. The tree must not be
            // null.
            if (tree.Root != instance)
            {
                return new PredicateResult($"The node {instance} is not the root of the given tree");
            }

            return PredicateResult.True;
        }
    }
}

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    /// <summary>
    /// A extension class for the <see cref="ITree{T}"/> type.
    /// </summary>
    public static class TreeExtensions
    {
        /// <summary>
        /// Requests a read-only representation of the current tree instances.
        /// If the current instance is already type-safe it will be returned directly,
        /// if not a new <see cref="ReadOnlyTree{T}"/> is built.
        /// </summary>
        /// <typeparam name="T">The type of data the tree contains.</typeparam>
        /// <param name="tree">The tree instance to be queried for a readonly representation.</param>
        /// <returns>A read-only representation of the current tree instance.</returns>
        public static IReadOnlyTree<T> AsReadOnly<T>(this ITree<T> tree)
        {
            // A Tree<T> is routed through its own AsReadOnly. Either way the result is a copy
            // rather than the same instance.
            if (tree is Tree<T> mutableTree)
            {
                return mutableTree.AsReadOnly();
            }

            // A null tree ends in an ArgumentNullException from the root-node constructor.
            return new ReadOnlyTree<T>(tree);
        }
    }
}

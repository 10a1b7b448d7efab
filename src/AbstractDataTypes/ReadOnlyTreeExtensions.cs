using System.Collections.Generic;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    using Iterators;

    /// <summary>
    /// A extension class for the <see cref="IReadOnlyTree{T}"/> type.
    /// </summary>
    public static class ReadOnlyTreeExtensions
    {
        /// <summary>
        /// Returns an <see cref="IEnumerable{T}"/> control structure which enumerates all data contained in the tree in a depth-first-manner.
        /// </summary>
        /// <param name="tree">The tree which should be enumerated.</param>
        /// <returns>An <see cref="IEnumerable{T}"/> based on the <see cref="PreOrderDfsTreeIterator{T}"/>.</returns>
        public static IEnumerable<T> TraversePreOrderDepthFirst<T>(this IReadOnlyTree<T> tree)
        {
            // A fresh factory is bound to the given tree. Its iterator-creating method, not an
            // iterator instance, is handed to the enumerable.
            TreeEnumeratorFactory<T> factory = new TreeEnumeratorFactory<T>(tree);
            return new EnumeratedEnumerable<T>(factory.CreatePreOrderDfsTreeIterator);
        }

        /// <summary>
        /// Returns an <see cref="IEnumerable{T}"/> control structure which enumerates all data contained in the tree in a breadth-first-manner.
        /// </summary>
        /// <param name="tree">The tree which should be enumerated.</param>
        /// <returns>An <see cref="IEnumerable{T}"/> based on the <see cref="BfsTreeIterator{T}"/>.</returns>
        public static IEnumerable<T> TraverseBreadthFirst<T>(this IReadOnlyTree<T> tree)
        {
            // Breadth-first: all nodes of one level come before the next level.
            TreeEnumeratorFactory<T> factory = new TreeEnumeratorFactory<T>(tree);
            return new EnumeratedEnumerable<T>(factory.CreateBfsTreeIterator);
        }

        /// <summary>
        /// Returns an <see cref="IEnumerable{T}"/> control structure which enumerates all data contained in the tree in a post-order-dfs manner.
        /// </summary>
        /// <param name="tree">The tree which should be enumerated.</param>
        /// <returns>An <see cref="IEnumerable{T}"/> based on the <see cref="PostOrderDfsTreeIterator{T}"/>.</returns>
        public static IEnumerable<T> TraversePostOrderDepthFirst<T>(this IReadOnlyTree<T> tree)
        {
            // Post-order: children come before their parent, and the root comes last.
            TreeEnumeratorFactory<T> factory = new TreeEnumeratorFactory<T>(tree);
            return new EnumeratedEnumerable<T>(factory.CreatePostOrderDfsTreeIterator);
        }

        /// <summary>
        /// Checks a <see cref="IReadOnlyTree{T}"/> instance at evaluation time.
        /// </summary>
        /// <typeparam name="T">The generic type of the content of the tree to be checked.</typeparam>
        /// <param name="instance">The tree instance to be checked.</param>
        /// <returns>A predicate result containing an error message or a positive result.</returns>
        internal static PredicateResult Exists<T>(this IReadOnlyTree<T> instance)
        {
            if (instance is null)
            {
                // Only null fails; an existing tree may still have a null root, which IsRooted
                // checks.
                return new PredicateResult("The tree does not exist");
            }

            return PredicateResult.True;
        }

        /// <summary>
        /// Verifies that the Tree itself (or its root respectively) exists.
        /// </summary>
        /// <typeparam name="T">The type of the data aggregated by the nodes..</typeparam>
        /// <param name="instance">The tree instance to be checked.</param>
        /// <returns>A predicate result containing an error message or a positive result.</returns>
        internal static PredicateResult IsRooted<T>(this IReadOnlyTree<T> instance)
        {
            // A null tree throws NullReferenceException here, so Exists should run first.
            return instance.Root.Exists();
        }
    }
}

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    /// <summary>
    /// Extension method implementation providing extensions for the <see cref="IReadOnlyGraph{T}"/> type.
    /// </summary>
    public static class ReadOnlyGraphExtensions
    {
        /// <summary>
        /// Checks a graph instance at evaluation time.
        /// </summary>
        /// <typeparam name="T">The generic type of the content of the graph to be checked.</typeparam>
        /// <param name="instance">The graph instance to be checked.</param>
        /// <returns>A predicate result containing an error message or a positive result.</returns>
        internal static PredicateResult Exists<T>(this IReadOnlyGraph<T> instance)
        {
            // Only null fails; an empty graph passes.
            if (instance is null)
            {
                return new PredicateResult("The graph does not exist");
            }

            return PredicateResult.True;
        }
    }
}

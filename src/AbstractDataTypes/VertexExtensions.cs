namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    /// <summary>
    /// A extension class for the <see cref="IVertex{T}"/> type.
    /// </summary>
    public static class VertexExtensions
    {
        /// <summary>
        /// Checks a vertex instance at evaluation time.
        /// </summary>
        /// <typeparam name="T">The generic type of the content of the vertex to be checked.</typeparam>
        /// <param name="instance">The vertex instance to be checked.</param>
        /// <returns>A predicate result containing an error message or a positive result.</returns>
        internal static PredicateResult Exists<T>(this IVertex<T> instance)
        {
            if (instance is null)
            {
                // Only null fails.
                return new PredicateResult("The vertex does not exist");
            }

            return PredicateResult.True;
        }
    }
}

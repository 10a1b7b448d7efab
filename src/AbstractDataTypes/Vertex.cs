namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    /// <summary>
    /// <para>
    /// An implementation of the <see cref="IVertex{T}"/> Interface. This class serves as a simple data structure as there are no 
    /// dependencies to any external implementation.
    /// </para>
    /// <para>
    /// Note: References to equal instances of this type are considered to be identical.
    /// </para>
    /// </summary>
    /// <typeparam name="T">The generic type parameter of the data instance.</typeparam>
    public class Vertex<T> : IVertex<T>
    {
        /// <summary>
        /// Default constructor. Builds a vertex from a given data instance.
        /// </summary>
        /// <param name="data">The data to be assigned to the vertex.</param>
        public Vertex(T data)
        {
            // Vertex defines no equality override. Dictionaries and sets match vertices by content
            // only when a content comparer is supplied.
            Data = data;
        }

        /// <inheritdoc />
        public T Data { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            // A null Data gives an empty string.
            return Data?.ToString() ?? string.Empty;
        }
    }
}

/*
 * Compares vertices by their Data through an injected element comparer, so two distinct vertex
 * objects holding equal data count as the same key in hashed sets.
 */
using System;
using System.Collections.Generic;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Comparer
{
    internal sealed class VertexContentComparer<T> : IEqualityComparer<IVertex<T>>
    {
        private readonly IEqualityComparer<T> comparer;

        public VertexContentComparer(IEqualityComparer<T> comparer)
        {
            this.comparer = comparer ?? throw new ArgumentNullException(nameof(comparer));
        }

        public bool Equals(IVertex<T> x, IVertex<T> y)
        {
            // Two null vertices are equal, and a null vertex never equals a non-null one.
            if (x == null)
            {
                return y == null;
            }
            else if (y == null)
            {
                return false;
            }

            return this.comparer.Equals(x.Data, y.Data);
        }

        public int GetHashCode(IVertex<T> obj)
        {
            // Unlike Equals, hashing rejects a null vertex by throwing.
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            return this.comparer.GetHashCode(obj.Data);
        }
    }
}

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Implements a wrapper class for an enumerator.
    /// </summary>
    /// <typeparam name="T">Enumeration type.</typeparam>
    internal sealed class EnumeratedEnumerable<T> : IEnumerable<T>
    {
        /// <summary>
        /// Enumerator generator.
        /// </summary>
        private readonly EnumeratorFactoryDelegate factory;

        /// <summary>
        /// Instance initialization.
        /// </summary>
        /// <param name="factory">The factory.</param>
        public EnumeratedEnumerable(EnumeratorFactoryDelegate factory)
        {
            this.factory = factory ?? throw new ArgumentNullException(nameof(factory));
        }

        /// <inheritdoc />
        public IEnumerator<T> GetEnumerator()
        {
            // A fresh enumerator is made on every call, so the sequence can be enumerated more
            // than once, as long as the factory allows it.
            return this.factory();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Backing delegate.
        /// </summary>
        /// <returns>The enumerator.</returns>
        internal delegate IEnumerator<T> EnumeratorFactoryDelegate();
    }
}

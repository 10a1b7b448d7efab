namespace torneTec.Veos.Libraries.VeosCore.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an exception that is thrown when the import of a symbol table failed.
    /// </summary>
    [Serializable]
    public class SymbolTableImportFailedException : VeosCoreException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolTableImportFailedException" /> class.
        /// </summary>
        public SymbolTableImportFailedException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolTableImportFailedException" /> class.
        /// </summary>
        /// <param name="message">Message string.</param>
        public SymbolTableImportFailedException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolTableImportFailedException" /> class.
        /// </summary>
        /// <param name="message">Message string.</param>
        /// <param name="innerException">The inner exception object.</param>
        public SymbolTableImportFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolTableImportFailedException" /> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/>.</param>
        /// <param name="context">The <see cref="StreamingContext"/>.</param>
        protected SymbolTableImportFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

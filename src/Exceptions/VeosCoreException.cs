namespace torneTec.Veos.Libraries.VeosCore.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the base exception of the core library.
    /// </summary>
    [Serializable]
    public class VeosCoreException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VeosCoreException" /> class.
        /// </summary>
        public VeosCoreException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VeosCoreException" /> class.
        /// </summary>
        /// <param name="message">Message string.</param>
        public VeosCoreException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VeosCoreException" /> class.
        /// </summary>
        /// <param name="message">Message string.</param>
        /// <param name="innerException">The inner exception object.</param>
        public VeosCoreException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VeosCoreException" /> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/>.</param>
        /// <param name="context">The <see cref="StreamingContext"/>.</param>
        protected VeosCoreException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

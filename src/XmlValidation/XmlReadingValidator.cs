/*
 * Validates XML from a file or stream against XSD schemas while reading it, and returns the result
 * as an XDocument, an XmlDocument or an object built by XmlSerializer. The CreateNew factories
 * check their arguments, merge the schemas into one set and open an XmlReader that the instance
 * holds until Dispose. Each read method wraps that reader in a schema-validating reader. Its
 * handler collects warnings and errors as the Submit flags allow and throws on them as the Fail
 * flags require. After a successful read, the collected messages are submitted under a new message
 * context. Any failure is rethrown as VeosCoreException, and then nothing collected is submitted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using torneTec.Veos.Libraries.VeosCore.Exceptions;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using torneTec.Veos.Libraries.VeosCore.Messages;

namespace torneTec.Veos.Libraries.VeosCore.XmlValidation
{
    /// <summary>
    /// Validates an Xml file with given schemata by reading it.
    /// </summary>
    public sealed class XmlReadingValidator : IXmlReadingValidator
    {
        /// <summary>
        /// Opened by CreateNew and disposed only through Dispose(true). Every read method reads
        /// through this one reader, so after one call its content has been consumed.
        /// </summary>
        private readonly XmlReader reader;
        private XmlSchemaSet schemaSet;
        private readonly string validatedFilePath;

        /// <summary>
        /// The finalizer passes false, which only marks the instance as disposed. The reader is
        /// closed only by an explicit Dispose.
        /// </summary>
        ~XmlReadingValidator()
        {
            Dispose(false);
        }

        /// <summary>
        /// Makes a second Dispose call a no-op.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Stream-based instances get an empty path. SubmitValidationMessages then reports them
        /// with the stream variant of the header message.
        /// </summary>
        private XmlReadingValidator(XmlReader reader, XmlSchemaSet schemaSet) : this(reader, schemaSet,
            string.Empty)
        {
        }

        /// <inheritdoc />
        public bool SubmitValidationErrorMessages { get; set; } = true;
        
        /// <inheritdoc />
        public bool SubmitValidationWarningMessages { get; set; } = true;

        /// <inheritdoc />
        public bool FailOnErrors { get; set; } = true;
        
        /// <summary>
        /// Stores the reader and schema set without checks; the public CreateNew overloads do all
        /// the argument validation.
        /// </summary>
        private XmlReadingValidator(XmlReader reader, XmlSchemaSet schemaSet, string validatedFilePath)
        {
            this.reader = reader;
            this.schemaSet = schemaSet;
            this.validatedFilePath = validatedFilePath;
        }

        /// <inheritdoc />
        public bool FailOnWarnings { get; set; }

        /// <summary>
        /// Creates a new instance of the <see cref="XmlReadingValidator"/>.
        /// </summary>
        /// <param name="stream">The Xml file for validation.</param>
        /// <param name="schemata">Te schemata collection to validate against.</param>
        /// <returns>A <see cref="XmlReadingValidator"/> instance.</returns>
        public static IXmlReadingValidator CreateNew(Stream stream, XmlSchemaSet schemata)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            if (schemata == null)
            {
                throw new ArgumentNullException(nameof(schemata));
            }

            // No file path is kept here, so messages from this instance are headed as stream
            // validation messages.
            return new XmlReadingValidator(XmlReader.Create(stream), schemata);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="XmlReadingValidator"/>.
        /// </summary>
        /// <param name="filePath">The Xml file for validation.</param>
        /// <param name="schemata">Te schemata collection to validate against.</param>
        /// <returns>A <see cref="XmlReadingValidator"/> instance.</returns>
        public static IXmlReadingValidator CreateNew(string filePath, XmlSchemaSet schemata)
        {
            // A blank path is rejected with ArgumentNullException as well, not only a null one.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            if (schemata == null)
            {
                throw new ArgumentNullException(nameof(schemata));
            }

            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(string.Format(Properties.Resources.FileNotFound, filePath));
            }

            return new XmlReadingValidator(XmlReader.Create(filePath), schemata, filePath);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="XmlReadingValidator"/>.
        /// </summary>
        /// <param name="stream">The Xml file for validation.</param>
        /// <param name="schemata">Te schemata to validate against.</param>
        /// <returns>A <see cref="XmlReadingValidator"/> instance.</returns>
        public static IXmlReadingValidator CreateNew(Stream stream, params XmlSchema[] schemata)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            if (schemata == null)
            {
                throw new ArgumentNullException(nameof(schemata));
            }

            // An empty params call, such as CreateNew(stream), is rejected so that a set with no
            // schemas is never used.
            if (schemata.Length == 0)
            {
                throw new ArgumentException(nameof(schemata));
            }

            // XmlSchemaSet.Add throws if a schema cannot be added, for example when it fails to
            // compile.
            var set = new XmlSchemaSet();

            foreach (var schema in schemata)
            {
                set.Add(schema);
            }

            return new XmlReadingValidator(XmlReader.Create(stream), set);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="XmlReadingValidator"/>.
        /// </summary>
        /// <param name="filePath">The Xml file for validation.</param>
        /// <param name="schemata">Te schemata to validate against.</param>
        /// <returns>A <see cref="XmlReadingValidator"/> instance.</returns>
        public static IXmlReadingValidator CreateNew(string filePath, params XmlSchemaSet[] schemata)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            if (schemata == null)
            {
                throw new ArgumentNullException(nameof(schemata));
            }

            if (schemata.Length == 0)
            {
                throw new ArgumentException(nameof(schemata));
            }

            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(string.Format(Properties.Resources.FileNotFound, filePath));
            }

            var set = new XmlSchemaSet();

            foreach (var schema in schemata)
            {
                set.Add(schema);
            }

            return new XmlReadingValidator(XmlReader.Create(filePath), set, filePath);
        }

        /// <inheritdoc />
        public XDocument GetValidatedXDocument()
        {
            try
            {

                // Collected messages are kept local to this call, so a later call starts with
                // empty lists.
                IList<IVeosBaseMessage> warningMessages = new List<IVeosBaseMessage>();
                IList<IVeosBaseMessage> errorMessages = new List<IVeosBaseMessage>();
                XDocument result;
                var readerSettings = new XmlReaderSettings();
                readerSettings.Schemas.Add(schemaSet);
                readerSettings.ValidationType = ValidationType.Schema;
                // Without this flag the handler would get only errors, and the warning branches
                // below would never run.
                readerSettings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                // Within each severity the Submit and Fail flags act on their own. With
                // FailOnErrors false and SubmitValidationErrorMessages true, every error is
                // collected and loading continues. With both true, the first error is collected
                // and then aborts the load, and the catch below discards the collected list.
                readerSettings.ValidationEventHandler += (sender, args) =>
                {
                    if (args.Severity == XmlSeverityType.Warning)
                    {
                        if (SubmitValidationWarningMessages)
                        {
                            // CollectValidationMessages adds to the list it is given and returns
                            // that same list, so this assignment keeps the same reference.
                            warningMessages = CollectValidationMessages(warningMessages, args);
                        }
                        if (FailOnWarnings)
                        {
                            throw new VeosCoreException(args.Message);
                        }
                    }
                    else
                    {
                        if (SubmitValidationErrorMessages)
                        {
                            errorMessages = CollectValidationMessages(errorMessages, args);
                        }
                        if (FailOnErrors)
                        {
                            throw new VeosCoreException(args.Message);
                        }
                    }
                };
                // Validation happens while XDocument.Load pulls nodes, so the handler runs during
                // this call and can abort it by throwing.
                using (var validatingReader = XmlReader.Create(reader, readerSettings))
                {
                    result = XDocument.Load(validatingReader);
                }
                // Reached only when loading finished, so messages are submitted only for a
                // document that was fully read.
                SubmitValidationMessages(warningMessages, errorMessages);
                return result;
            }
            catch (Exception e)
            {
                // Wraps every failure as VeosCoreException with the original message, including a
                // VeosCoreException thrown by the handler. Callers therefore see a single
                // exception type.
                throw new VeosCoreException(e.Message, e);
            }
        }

        /// <inheritdoc />
        public XmlDocument GetValidatedXmlDocument()
        {
            try
            {
                var document = new XmlDocument();
                
                IList<IVeosBaseMessage> warningMessages = new List<IVeosBaseMessage>();
                IList<IVeosBaseMessage> errorMessages = new List<IVeosBaseMessage>();
                var readerSettings = new XmlReaderSettings();
                readerSettings.Schemas.Add(schemaSet);
                readerSettings.ValidationType = ValidationType.Schema;
                readerSettings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                readerSettings.ValidationEventHandler += (sender, args) =>
                {
                    if (args.Severity == XmlSeverityType.Warning)
                    {
                        if (SubmitValidationWarningMessages)
                        {
                            warningMessages = CollectValidationMessages(warningMessages, args);
                        }

                        if (FailOnWarnings)
                        {
                            throw new VeosCoreException(args.Message);
                        }
                    }
                    else
                    {
                        if (SubmitValidationErrorMessages)
                        {
                            errorMessages = CollectValidationMessages(errorMessages, args);
                        }
                        if (FailOnErrors)
                        {
                            throw new VeosCoreException(args.Message);
                        }
                    }
                };
                // Same flow as GetValidatedXDocument: the handler runs while XmlDocument.Load
                // reads, and a throw from it ends up in the catch below.
                using (var validatingReader = XmlReader.Create(reader, readerSettings))
                {
                    document.Load(validatingReader);
                }
                SubmitValidationMessages(warningMessages, errorMessages);
                return document;
            }
            catch (Exception e)
            {
                throw new VeosCoreException(e.Message, e);
            }
        }

        /// <inheritdoc />
        public T DeserializeValidated<T>()
        {
            // Unlike the two Get methods, only the deserialization step is inside a try.
            // Exceptions from creating the validating reader pass through unwrapped.
            IList<IVeosBaseMessage> warningMessages = new List<IVeosBaseMessage>();
            IList<IVeosBaseMessage> errorMessages = new List<IVeosBaseMessage>();

            var readerSettings = new XmlReaderSettings();
            readerSettings.Schemas.Add(schemaSet);
            readerSettings.ValidationType = ValidationType.Schema;
            readerSettings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            ValidationEventHandler handler = (sender, args) =>
            {
                if (args.Severity == XmlSeverityType.Warning)
                {
                    if (SubmitValidationWarningMessages)
                    {
                        warningMessages = CollectValidationMessages(warningMessages, args);
                    }

                    if (FailOnWarnings)
                    {
                        throw new VeosCoreException(args.Message);
                    }
                }
                else
                {
                    if (SubmitValidationErrorMessages)
                    {
                        errorMessages = CollectValidationMessages(errorMessages, args);
                    }

                    if (FailOnErrors)
                    {
                        throw new VeosCoreException(args.Message);
                    }
                }
            };
            readerSettings.ValidationEventHandler += handler;
            using (var validatingReader = XmlReader.Create(reader, readerSettings))
            {
                T instance;
                try
                {
                    // XmlSerializer wraps exceptions raised while reading, including those from
                    // the handler, in InvalidOperationException. The catch below then uses that
                    // wrapper's message.
                    var serializer = new XmlSerializer(typeof(T));
                    instance = (T) serializer.Deserialize(validatingReader);
                }
                catch (Exception e)
                {
                    throw new VeosCoreException(e.Message, e);
                }
                // Runs only after deserialization succeeded. If it fails, the collected messages
                // are dropped along with the exception.
                SubmitValidationMessages(warningMessages, errorMessages);
                return instance;
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// disposing is true only from the public Dispose. Clearing schemaSet lets a later read
        /// fail when it adds the null set to its settings.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    reader.Dispose();
                    schemaSet = null;
                }
                disposed = true;
            }
        }

        private IList<IVeosBaseMessage> CollectValidationMessages(IList<IVeosBaseMessage> messageList,
            ValidationEventArgs args)
        {
            // Errors and warnings alike are wrapped as VeosCoreWarningMessage; the two lists
            // differ only in the order they are submitted.
            messageList.Add(new VeosCoreWarningMessage(args.Message));

            return messageList;
        }

        private void SubmitValidationMessages(IList<IVeosBaseMessage> warningMessages,
            IList<IVeosBaseMessage> errorMessages)
        {
            // If no message was collected, no context is opened and nothing is submitted.
            if (warningMessages.Any() || errorMessages.Any())
            {
                // An empty path means the instance was created from a stream. A file-based
                // instance names its file in the header message.
                if (string.IsNullOrEmpty(validatedFilePath))
                {
                    VeosMessageForwarder.Default.OpenNewContextAndSubmit(new WarningDuringStreamSchemaValidationMessage());
                }
                else
                {
                    VeosMessageForwarder.Default.OpenNewContextAndSubmit(new WarningDuringSchemaValidationMessage2(validatedFilePath));
                }
                // Warnings are submitted before errors, each group in the order it was reported.
                // RemoveContext then closes the context opened above.
                foreach (var warningMessage in warningMessages)
                {
                    VeosMessageForwarder.Default.Submit(warningMessage);
                }
                foreach (var errorMessage in errorMessages)
                {
                    VeosMessageForwarder.Default.Submit(errorMessage);
                }
                VeosMessageForwarder.Default.RemoveContext();
            }
        }
    }
}

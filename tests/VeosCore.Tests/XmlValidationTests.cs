/*
 * Drives XmlReadingValidator over file and stream input against a small schema that requires an
 * integer Count attribute on Item. Valid input loads as an XDocument, an XmlDocument or a
 * deserialized object, and no messages are sent. By default invalid input throws. With
 * FailOnErrors off, invalid input is still returned and its problem is sent through the default
 * forwarder inside one context.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using torneTec.Veos.Libraries.VeosCore.Exceptions;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using torneTec.Veos.Libraries.VeosCore.XmlValidation;
using Xunit;

namespace torneTec.Veos.Libraries.VeosCore.Tests
{
    /// <summary>
    /// These tests record the process-wide forwarder, so they join the non-parallel singleton
    /// collection.
    /// </summary>
    [Collection(SingletonCollection.Name)]
    public class XmlValidationTests
    {
        private const string Valid = "<Item Count=\"3\" />";
        /// <summary>
        /// "many" is not a valid xs:int, so this document breaks the schema.
        /// </summary>
        private const string Invalid = "<Item Count=\"many\" />";

        /// <summary>
        /// Each call builds a fresh schema set, so no validator shares one with another.
        /// </summary>
        private static XmlSchemaSet Schemas()
        {
            var schemas = new XmlSchemaSet();
            // A null target namespace lets Item match without a namespace in the test documents.
            schemas.Add(null, XmlReader.Create(new StringReader(
                "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"Item\"><xs:complexType>"
                + "<xs:attribute name=\"Count\" type=\"xs:int\" use=\"required\" /></xs:complexType></xs:element></xs:schema>")));
            return schemas;
        }

        private static Stream StreamOf(string content) => new MemoryStream(Encoding.UTF8.GetBytes(content));

        [Fact]
        public void ValidFileAndStreamLoad()
        {
            using (var folder = new TempFolder())
            using (var recorder = new MessageRecorder())
            {
                using (var validator = XmlReadingValidator.CreateNew(folder.File("item.xml", Valid), Schemas()))
                {
                    Assert.Equal("3", validator.GetValidatedXDocument().Root.Attribute("Count").Value);
                }

                using (var validator = XmlReadingValidator.CreateNew(StreamOf(Valid), Schemas()))
                {
                    Assert.Equal("3", validator.GetValidatedXmlDocument().DocumentElement.GetAttribute("Count"));
                }

                // Loading valid input sends no messages at all.
                Assert.Empty(recorder.Events);
            }
        }

        [Fact]
        public void InvalidInputFailsOnErrors()
        {
            using (var validator = XmlReadingValidator.CreateNew(StreamOf(Invalid), Schemas()))
            {
                // FailOnErrors is left at its default here, and the schema violation throws.
                Assert.Throws<VeosCoreException>(() => validator.GetValidatedXDocument());
            }
        }

        /// <summary>
        /// The context code depends on the input source: 9 for a file and 10 for a stream.
        /// </summary>
        [Theory]
        [InlineData(true, 9)]
        [InlineData(false, 10)]
        public void ProblemsAreSubmittedInOneContextWhenNotFailing(bool fromFile, int contextCode)
        {
            using (var folder = new TempFolder())
            using (var recorder = new MessageRecorder())
            {
                // The validator is created before the using block so that both branches share one
                // disposal.
                var validator = fromFile
                    ? XmlReadingValidator.CreateNew(folder.File("item.xml", Invalid), Schemas())
                    : XmlReadingValidator.CreateNew(StreamOf(Invalid), Schemas());
                using (validator)
                {
                    // With FailOnErrors off, problems are reported instead of thrown.
                    validator.FailOnErrors = false;

                    Assert.NotNull(validator.GetValidatedXmlDocument());
                }

                // The problem is wrapped in exactly one SetContext and RemoveContext pair, in this
                // order.
                Assert.Equal(new[] { VeosMessageType.SetContext, VeosMessageType.SubmitMessage, VeosMessageType.RemoveContext }, recorder.Events.Select(e => e.MessageType));
                Assert.Equal(contextCode, recorder.Events[0].Message.MessageCode);
                // The problem itself carries code 11 for both input sources.
                Assert.Equal(11, recorder.Events[1].Message.MessageCode);
            }
        }

        [Fact]
        public void DeserializeValidatedGivesTheObject()
        {
            using (var validator = XmlReadingValidator.CreateNew(StreamOf(Valid), Schemas()))
            {
                // The Count attribute is mapped onto the int property through its XmlAttribute
                // marking.
                Assert.Equal(3, validator.DeserializeValidated<Item>().Count);
            }
        }

        /// <summary>
        /// XmlSerializer needs a public type with a public settable property to deserialize into.
        /// </summary>
        public class Item
        {
            [XmlAttribute]
            public int Count { get; set; }
        }
    }
}

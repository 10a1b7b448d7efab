/*
 * Disposable XML reader that returns a validated document as XDocument, as XmlDocument or as a
 * deserialized object. Flags choose whether validation errors and warnings are submitted as
 * messages and whether each kind makes reading fail.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace torneTec.Veos.Libraries.VeosCore.XmlValidation
{
    public interface IXmlReadingValidator : IDisposable
    {
        bool SubmitValidationErrorMessages { get; set; }

        bool SubmitValidationWarningMessages { get; set; }

        bool FailOnErrors { get; set; }

        bool FailOnWarnings { get; set; }

        XDocument GetValidatedXDocument();

        XmlDocument GetValidatedXmlDocument();

        T DeserializeValidated<T>();
    }
}

/*
 * Message content before submission: code, severity, dialog layout and parameters, plus the module
 * identity given by name and by main and sub number.
 */
using System.Collections.Generic;

namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
    public interface IVeosBaseMessage
    {
        DialogFormat DialogFormat { get; }

        int MainModuleNumber { get; }

        int MessageCode { get; }

        string ModuleName { get; }

        IList<IVeosMessageParameter> Parameters { get; }

        Severity Severity { get; }

        int SubModuleNumber { get; }
    }
}

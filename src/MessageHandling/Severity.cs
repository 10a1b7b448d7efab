/*
 * Message severity, declared from Trace to SystemError and followed by Question.
 */
namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
    public enum Severity
    {
        Trace,
        Info,
        Warning,
        Error,
        SevereError,
        SystemError,
        Question
    }
}

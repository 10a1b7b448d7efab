/*
 * Button sets or views a message dialog can present, from a single Close to log display.
 */
namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{ 

    public enum DialogFormat
    {
        Close,
        OK,
        OkCancel,
        RetryCancel,
        RetryIgnoreAbort,
        YesNo,
        YesNoCancel,
        LogFile,
        LogView,
    }
}

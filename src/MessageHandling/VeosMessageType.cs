/*
 * Kinds of message events: a submission, context changes, and startup completion.
 */
namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
    public enum VeosMessageType
    {
        SubmitMessage,
        SetRootContext,
        SetContext,
        RemoveContext,
        StartUpCompleted
    }
}

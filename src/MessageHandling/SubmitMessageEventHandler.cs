/*
 * Handler called with a message and its VeosMessageType that returns a MessageSubmissionResult.
 */
namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
    public delegate MessageSubmissionResult SubmitMessageEventHandler(IVeosBaseMessage message, VeosMessageType messageType);
}

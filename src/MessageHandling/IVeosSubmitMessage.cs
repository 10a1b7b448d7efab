/*
 * Three ways to submit a message, each returning its submitted form; two of them also involve a
 * message context.
 */
namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
    public interface IVeosSubmitMessage
    {
        IVeosSubmittedMessage Submit();
        IVeosSubmittedMessage SubmitWithContext(bool submitAsRootMessage = false);
        IVeosSubmittedMessage SubmitAndRemoveContext();
    }
}

using System;

namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
  /// <summary>
  /// Event arguments for event messageSubmitted of VEOS message forwarder.
  /// </summary>
  public class VeosBaseMessageEventArgs
  {
    /// <summary>Constructor.</summary>
    /// <param name="message">Message that is to be sent.</param>
    /// <param name="messageType">Type of the VEOS message forwarder message.</param>
    public VeosBaseMessageEventArgs(IVeosBaseMessage message, VeosMessageType messageType = VeosMessageType.SubmitMessage)
    {
      Message = message;
      MessageType = messageType;
    }

    /// <summary>VEOS forwarder message.</summary>
    public IVeosBaseMessage Message { get; }

    /// <summary>Type of the VEOS forwarder message.</summary>
    public VeosMessageType MessageType { get; }

    /// <summary>
    /// Sets a value indicating the result of writing the specified VEOS forwarder message.
    /// </summary>
    /// <param name="result">Result of the submission.</param>
    public void SetResult(MessageSubmissionResult result)
    {
      lock (lockSetResult)
      {
        // Empty is the "not set" sentinel. Setting a result equal to Empty therefore lets a second
        // call through.
        if (false == Result.Equals(MessageSubmissionResult.Empty))
          throw new InvalidOperationException("Only one call to SetResult allowed.");
        // The lock keeps two subscribers from both passing the check at the same time.
        Result = result;
      }
    }

    private readonly object lockSetResult = new object();

    /// <summary>Result</summary>
    public MessageSubmissionResult Result { get; private set; } = MessageSubmissionResult.Empty;
  }
}

namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
  /// <summary>
  /// Return value of a method for message submission.
  /// </summary>
  public struct MessageSubmissionResult
  {
    /// <summary>Empty result (for no operation).</summary>
    public static MessageSubmissionResult Empty { get; } = new MessageSubmissionResult()
    {
      DialogResultCode = DialogResultCode.None,
      SubmittedMessage = null
    };

    /// <summary>Result code of the dialog shown to the user.</summary>
    public DialogResultCode DialogResultCode { get; set; }

    /// <summary>Result in form of a submitted message.</summary>
    public IVeosSubmittedMessage SubmittedMessage { get; set; }
  }
}

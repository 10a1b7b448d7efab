using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Libraries.VeosCore.Messages
{
  /// <summary>
  /// Message that provides information about a non-expected exception.
  /// </summary>
  public class UnhandledExceptionErrorMessage : VeosBaseMessage
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="messageText">Provides exception information as message text.</param>
    public UnhandledExceptionErrorMessage(string messageText)
      : base(Severity.Error)
    {
      // Main module 99 and submodule 1530 select the .msgres table this message's text is looked
      // up in, and code 1 selects the entry, so the triple must stay unique.
      ModuleName = Constants.ModuleName;
      MainModuleNumber = Constants.MainModuleNumber;
      SubModuleNumber = Constants.SubModuleNumber;
      MessageCode = 1;
      DialogFormat = DialogFormat.LogView;

      // The exception text becomes parameter %1 of the resource text.
      AddParameter(messageText);
    }
  }
}

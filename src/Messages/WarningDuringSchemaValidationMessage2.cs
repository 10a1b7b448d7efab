using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Libraries.VeosCore.Messages
{
  /// <summary>
  /// Message that indicates a file which could not be validated.
  /// </summary>
  public class WarningDuringSchemaValidationMessage2 : VeosBaseMessage
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="fileName">Path of the file with the warning.</param>
    public WarningDuringSchemaValidationMessage2(string fileName)
      : base(Severity.Warning)
    {
      // Code 9 in the VeosCore table; the codes in this file run 9 to 11.
      ModuleName = Constants.ModuleName;
      MainModuleNumber = Constants.MainModuleNumber;
      SubModuleNumber = Constants.SubModuleNumber;
      MessageCode = 9;
      DialogFormat = DialogFormat.LogView;

      // %1 is the file name, and the full path stays available as the link target.
      AddParameterFileLink(fileName);
    }
  }

  /// <summary>
  /// Message that indicates a validation problem in a stream.
  /// </summary>
  public class WarningDuringStreamSchemaValidationMessage : VeosBaseMessage
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public WarningDuringStreamSchemaValidationMessage()
      : base(Severity.Warning)
    {
      // This message adds no parameters, so its resource text must not contain a %1 placeholder.
      ModuleName = Constants.ModuleName;
      MainModuleNumber = Constants.MainModuleNumber;
      SubModuleNumber = Constants.SubModuleNumber;
      MessageCode = 10;
      DialogFormat = DialogFormat.LogView;
    }
  }

  /// <summary>
  /// Message that indicates VEOSCore warnings in general.
  /// </summary>
  public class VeosCoreWarningMessage : VeosBaseMessage
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="messageText">Text of the warning.</param>
	  public VeosCoreWarningMessage(string messageText)
      : base(Severity.Warning)
    {
      // Code 11 carries free text as %1 for warnings that have no dedicated code.
      ModuleName = Constants.ModuleName;
      MainModuleNumber = Constants.MainModuleNumber;
      SubModuleNumber = Constants.SubModuleNumber;
      MessageCode = 11;
      DialogFormat = DialogFormat.LogView;

      AddParameter(messageText);
    }
  }
}

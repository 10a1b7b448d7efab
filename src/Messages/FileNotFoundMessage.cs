using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Libraries.VeosCore.Messages
{
  /// <summary>
  /// Message that indicates that a file could not be loaded because it was not found.
  /// </summary>
  public class FileNotFoundMessage : VeosBaseMessage
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="fileName">Path of the file with an error. </param>
    public FileNotFoundMessage(string fileName)
      : base(Severity.Error)
    {
      // Code 2 in main module 99, submodule 1530; it shares the table with the other VeosCore
      // messages here, so codes must not collide.
      ModuleName = Constants.ModuleName;
      MainModuleNumber = Constants.MainModuleNumber;
      SubModuleNumber = Constants.SubModuleNumber;
      MessageCode = 2;
      DialogFormat = DialogFormat.LogView;

      // The path becomes %1 and is shown in the log view as given.
      AddParameter(fileName);
    }
  }
}

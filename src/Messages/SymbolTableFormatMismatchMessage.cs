using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Libraries.VeosCore.Messages
{
  /// <summary>
  /// Message that indicates a mismatch of the symbol table file and the ELF file.
  /// </summary>
  public class SymbolTableFormatMismatchMessage : VeosBaseMessage
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="symbolTableFile">Path of the symbol table file with an error.</param>
    public SymbolTableFormatMismatchMessage(string symbolTableFile)
      : base(Severity.Error)
    {
      // Code 4 in the VeosCore table (99/1530).
      ModuleName = Constants.ModuleName;
      MainModuleNumber = Constants.MainModuleNumber;
      SubModuleNumber = Constants.SubModuleNumber;
      MessageCode = 4;
      DialogFormat = DialogFormat.LogView;

      // A file link puts only the file name into %1 and keeps the full path as the link target.
      AddParameterFileLink(symbolTableFile);
    }
  }
}

using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Libraries.VeosCore.Messages
{
  /// <summary>
  /// Message that indicates double defined symbols.
  /// </summary>
  public class DoubleDefinedSymbolsFoundMessage : VeosBaseMessage
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="symbolTableFile">Path of the symbol table file.</param>
    public DoubleDefinedSymbolsFoundMessage(string symbolTableFile)
      : base(Severity.Warning)
    {
      // Code 5 is a warning; the single dropped symbols are reported separately with code 6 as
      // trace entries.
      ModuleName = Constants.ModuleName;
      MainModuleNumber = Constants.MainModuleNumber;
      SubModuleNumber = Constants.SubModuleNumber;
      MessageCode = 5;
      DialogFormat = DialogFormat.LogView;

      // %1 shows the file name, and the link keeps the full path.
      AddParameterFileLink(symbolTableFile);
    }
  }

  /// <summary>
  /// Message that indicates a symbol which was defined multiple times.
  /// </summary>
  public class DroppedDoubleDefinedSymbolMessage : VeosBaseMessage
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="symbolName">Name of the symbol.</param>
    public DroppedDoubleDefinedSymbolMessage(string symbolName)
      : base(Severity.Trace)
    {
      // Trace severity with LogFile format keeps one entry per dropped symbol out of the log view.
      ModuleName = Constants.ModuleName;
      MainModuleNumber = Constants.MainModuleNumber;
      SubModuleNumber = Constants.SubModuleNumber;
      MessageCode = 6;
      DialogFormat = DialogFormat.LogFile;

      AddParameter(symbolName);
    }
  }
}

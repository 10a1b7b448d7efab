/*
 * Maps symbol names to unsigned 64-bit values, and saves the table to a file with a bool result.
 */
using System.Collections.Generic;

namespace torneTec.Veos.Libraries.VeosCore.SymbolTable
{
    public interface ISymbolTable
    {
        IReadOnlyDictionary<string, ulong> Symbols { get; }

        bool SaveSymbolTable(string symbolTableFile);
    }
}

using System.Collections.Generic;

namespace torneTec.Veos.Libraries.VeosCore.SymbolTable
{
    /// <summary>
    /// Abstract class that implements <see cref="ISymbolTable"/> interface.
    /// </summary>
    public abstract class SymbolTableBase : ISymbolTable
    {
        /// <inheritdoc />
        public IReadOnlyDictionary<string, ulong> Symbols { get; set; }

        /// <inheritdoc />
        public abstract bool SaveSymbolTable(string symbolTableFile);
    }
}

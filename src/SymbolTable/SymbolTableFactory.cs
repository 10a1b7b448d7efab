using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using torneTec.Veos.Libraries.VeosCore.Exceptions;
using torneTec.Veos.Libraries.VeosCore.Properties;

namespace torneTec.Veos.Libraries.VeosCore.SymbolTable
{
    /// <summary>
    /// Factory for all implementations of symbol tables (<see cref="ISymbolTable"/>).
    /// </summary>
    public class SymbolTableFactory
    {
        /// <summary>
        /// Gets a class representing a symboltable defined by a V-ECU generator xml file.
        /// </summary>
        /// <param name="symbolTableFilePath">Filepath to the V-ECU symbol table.</param>
        /// <param name="treatDoubleDefineCodeSymbolAsWarning">
        /// By default, two defined code symbols will be just skipped and a warning will be printed (otherwise the import will fail).
        /// For now, this parameter was included for backwards compatibility, but it will have no effect at any other point.
        /// </param>
        /// <returns><see cref="ISymbolTable"/> object.</returns>
        /// <exception cref="ArgumentException">Model symbol table path is empty!</exception>
        /// <exception cref="VeosCoreException">Model symbol table load failed!</exception>
        /// <exception cref="FileNotFoundException">Model symbol table not found!</exception>
        public static ISymbolTable GetSymbolTable(string symbolTableFilePath, bool treatDoubleDefineCodeSymbolAsWarning = true)
        {
            if (string.IsNullOrWhiteSpace(symbolTableFilePath))
            {
                throw new ArgumentException(Resources.SymbolTableNotEmpty);
            }

            if (!File.Exists(symbolTableFilePath))
            {
                throw new FileNotFoundException(string.Format(Properties.Resources.FileNotFound, symbolTableFilePath));
            }
            var doc = new XmlDocument();
            try
            {
                // Only XmlException is wrapped. IO and access errors propagate unchanged.
                doc.Load(symbolTableFilePath);
            }
            catch (XmlException e)
            {
                throw new VeosCoreException("Unable to load XML file.", e);
            }

            // Even with a null check, the file is loaded again by the chosen table's import, so it
            // is parsed twice.
            if (doc.DocumentElement == null)
            {
                throw new VeosCoreException("XML root node is null.");
            }

            // only supported one. it differs to ddObj
            if (string.Equals(doc.DocumentElement.Name, "SymbolTable", StringComparison.InvariantCulture))
            {
                var symbolTable = new MapSymbolTable();
                symbolTable.ImportSymbolTableFile(symbolTableFilePath, treatDoubleDefineCodeSymbolAsWarning);
                return symbolTable;
            }
            else
            {
                var symbolTable = new DataDictionarySymbolTable();
                symbolTable.ImportSymbolTableFile(symbolTableFilePath, treatDoubleDefineCodeSymbolAsWarning);
                return symbolTable;
            }
        }

        /// <summary>
        /// Takes an <see cref="IReadOnlyDictionary{TKey,TValue}"/> and returns it as a symbol table.
        /// </summary>
        /// <param name="dataDictionary">The OS symblos.</param>
        /// <returns><see cref="ISymbolTable"/> object containing the passed <paramref name="dataDictionary"/> object.</returns>
        public static ISymbolTable GetSymbolTable(
           IReadOnlyDictionary<string, ulong> dataDictionary)
        {
          // The dictionary is stored by reference, so later changes to a mutable source are
          // visible through the table.
          return new MapSymbolTable(dataDictionary);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using torneTec.Veos.Libraries.VeosCore.Exceptions;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using torneTec.Veos.Libraries.VeosCore.Messages;
using torneTec.Veos.Libraries.VeosCore.Properties;

namespace torneTec.Veos.Libraries.VeosCore.SymbolTable
{
    /// <summary>
    /// Represents a symbol table of a ds1401 based file of type modules file*.xml.
    /// </summary>
    public class DataDictionarySymbolTable : SymbolTableBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="DataDictionarySymbolTable"/>.
        /// </summary>
        public DataDictionarySymbolTable()
        {
           Symbols = new Dictionary<string, ulong>();
        }

        /// <summary>
        /// Imports a data dictionary file.
        /// </summary>
        /// <param name="symbolTableFile">The path to the DataDictionay file that can then be used for loading a new model.</param>
        /// <param name="treatDoubleDefineCodeSymbolAsWarning">
        /// By default, two defined code symbols will be just skipped and a warning will be printed (otherwise the import will fail).
        /// For now, this parameter was included for backwards compatibility, but it will have no effect at any other point.
        /// </param>
        internal virtual void ImportSymbolTableFile(string symbolTableFile, bool treatDoubleDefineCodeSymbolAsWarning = true)
        {
            var symbolTable = new Dictionary<string, ulong>();
            var document = new XmlDocument();
            document.Load(symbolTableFile);

            // SelectNodes returns an empty list, not null, when nothing matches, so a file with the
            // wrong layout is caught by the count.
            XmlNodeList names = document.SelectNodes("//ddObj/SymbolsObj/ModulenameObj/SymbolnameObj/@name");
            if (names.Count == 0)
            {
                VeosMessageForwarder.Default.Submit(new SymbolTableFormatMismatchMessage(symbolTableFile));
                throw new SymbolTableImportFailedException(Resources.SymbolTableFormatMismatch);
            }

            // Used to store any DoublesDefinedCodeSymbols - it is not allowed to have two Symbols that share the same Name.
            // However, it may happen that this mistake is already made in the Symbol Table xml file coming from torneTec-Code
            // (e.g from MATLAB). As a result, VEOS should not just fail, but filter the doubled code symbols and send a message
            // to the user.
            ISet<string> doubledSymbols = new HashSet<string>();

            // Four steps in for the nested loop: document -> ddObj(0) -> SymbolsObj (0) -> ModulenameObj (0) ->
            // SymbolnameObj (0) -> @name
            foreach (XmlNode name in names)
            {
                string codeObjName = name.InnerText;

                XmlNode addressProperty = name.SelectSingleNode("../AddressProperty");
                if (addressProperty == null)
                {
                    VeosMessageForwarder.Default.Submit(new SymbolTableFormatMismatchMessage(symbolTableFile));
                    throw new SymbolTableImportFailedException(string.Format(Resources.CouldNotFindAddress, codeObjName));
                }

                // The 0x prefix is stripped in either case, so "0X10" parses as well.
                string stringValue = addressProperty.InnerText.Replace("0x", string.Empty).Replace("0X", string.Empty);
                // Addresses are parsed as 32-bit, so a value above FFFFFFFF fails the import even
                // though the table stores ulong.
                if (!uint.TryParse(stringValue, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint uintValue))
                {
                    VeosMessageForwarder.Default.Submit(new SymbolTableFormatMismatchMessage(symbolTableFile));
                    throw new SymbolTableImportFailedException(string.Format(Resources.WrongAddressFormat, codeObjName));
                }

                if (symbolTable.ContainsKey(codeObjName))
                {
                    if (treatDoubleDefineCodeSymbolAsWarning)
                    {
                        doubledSymbols.Add(codeObjName);
                        // Later duplicates are skipped here, and every copy of the name, including
                        // the first one added, is removed after the loop.
                        continue;
                    }

                    VeosMessageForwarder.Default.Submit(new SymbolTableFormatMismatchMessage(symbolTableFile));
                    // The message reused here is the wrong-address-format text, even though the
                    // cause is a duplicate name.
                    throw new SymbolTableImportFailedException(string.Format(Resources.WrongAddressFormat, codeObjName));
                }
                symbolTable.Add(codeObjName, uintValue);
            }

            var doubledSymbolsFirstHit = true;
            foreach (var symbol in doubledSymbols)
            {
                // Report the dropped double defined symbols
                if (doubledSymbolsFirstHit)
                {
                    // The summary message is submitted once, before the first dropped symbol is
                    // listed.
                    VeosMessageForwarder.Default.Submit(new DoubleDefinedSymbolsFoundMessage(symbolTableFile));
                    doubledSymbolsFirstHit = false;
                }
                VeosMessageForwarder.Default.Submit(new DroppedDoubleDefinedSymbolMessage(symbol));
                symbolTable.Remove(symbol);
            }

            // The table is replaced only after a full successful import, so a failure leaves the
            // previous symbols in place.
            Symbols = symbolTable;
        }

        /// <inheritdoc />
        public override bool SaveSymbolTable(string symbolTableFile)
        {
            return false;
        }
    }
}

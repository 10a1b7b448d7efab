using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using torneTec.Veos.Libraries.VeosCore.Exceptions;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using torneTec.Veos.Libraries.VeosCore.Messages;
using torneTec.Veos.Libraries.VeosCore.Properties;

namespace torneTec.Veos.Libraries.VeosCore.SymbolTable
{
    /// <summary>
    /// Represents a symbol table of a file of type symboltable*.xml.
    /// </summary>
    public class MapSymbolTable : SymbolTableBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="MapSymbolTable"/>.
        /// </summary>
        public MapSymbolTable()
        {
           Symbols = new Dictionary<string, ulong>();
        }

        /// <summary>
        /// Creates a new instance of <see cref="MapSymbolTable"/>.
        /// </summary>
        /// <param name="dataDictionary">The Osek Symbols.</param>
        public MapSymbolTable(IReadOnlyDictionary<string, ulong> dataDictionary)
        {
           Symbols = dataDictionary;
        }

        /// <summary>
        /// Imports a symbol table xml file based on a V-ECU configuration. Does not use unit inside xml
        /// file. Value must match with model.
        /// </summary>
        /// <param name="symbolTableFile">Filepath to the configuration file.</param>
        /// <param name="treatDoubleDefineCodeSymbolAsWarning">
        /// By default, two defined code symbols will be just skipped and a warning will be printed (otherwise the import will fail).
        /// For now, this parameter was included for backwards compatibility, but it will have no effect at any other point.
        /// </param>
        internal virtual void ImportSymbolTableFile(string symbolTableFile, bool treatDoubleDefineCodeSymbolAsWarning = true)
        {
            var symbolTable = new Dictionary<string, ulong>();
            var doubledSymbols = new HashSet<string>();
            var document = new XmlDocument();
            using (var reader = XmlReader.Create(symbolTableFile, new XmlReaderSettings { IgnoreComments = true, DtdProcessing = DtdProcessing.Parse }))
            {
                document.Load(reader);
            }

            // Each child of the root must have the name as its first child and the address as its
            // second. Comments are skipped while loading and whitespace nodes are not kept, so they
            // do not shift these indexes.
            for (int i = 0; i < document.DocumentElement.ChildNodes.Count; i++)
            {
                XmlNode symbol = document.DocumentElement.ChildNodes[i];
                string name = symbol.ChildNodes[0].InnerText;

                // Go on with parsing the address.
                string stringValue = symbol.ChildNodes[1].InnerText.Replace("0x",string.Empty).Replace("0X", string.Empty);
                // Unlike the data dictionary format, full 64-bit addresses are accepted.
                if (!ulong.TryParse(stringValue, NumberStyles.HexNumber, CultureInfo.InvariantCulture ,out ulong ulongValue))
                {
                    VeosMessageForwarder.Default.Submit(new SymbolTableFormatMismatchMessage(symbolTableFile));
                    throw new SymbolTableImportFailedException(string.Format(Resources.WrongAddressFormat, name));
                }
                // By default a duplicate name is skipped here and dropped with a warning after the
                // loop, as in the data dictionary format; otherwise Add throws ArgumentException.
                if (treatDoubleDefineCodeSymbolAsWarning && symbolTable.ContainsKey(name))
                {
                    doubledSymbols.Add(name);
                    continue;
                }

                symbolTable.Add(name, ulongValue);
            }

            if (doubledSymbols.Count > 0)
            {
                VeosMessageForwarder.Default.Submit(new DoubleDefinedSymbolsFoundMessage(symbolTableFile));
            }

            foreach (var symbol in doubledSymbols)
            {
                VeosMessageForwarder.Default.Submit(new DroppedDoubleDefinedSymbolMessage(symbol));
                symbolTable.Remove(symbol);
            }

            Symbols = symbolTable;
        }

        /// <inheritdoc />
        public override bool SaveSymbolTable(string symbolTableFile)
        {
            var document = new XmlDocument();
            XmlDeclaration declaration = document.CreateXmlDeclaration("1.0", "UTF-8", null);
            // The document is still empty, so root is null and InsertBefore just appends the
            // declaration as the first node.
            XmlElement root = document.DocumentElement;
            document.InsertBefore(declaration, root);

            XmlElement node = document.CreateElement(string.Empty, "SymbolTable", string.Empty);
            document.AppendChild(node);

            //check if symbol table is empty before deleting the old file
            if (Symbols == null || Symbols.Count == 0)
            {
                // With no symbols, an empty SymbolTable file is written only where no file exists
                // yet, so an existing file is kept, and false is returned.
                if (!File.Exists(symbolTableFile))
                {
                    document.Save(symbolTableFile);
                }

                return false;
            }

            // Delete the old one before creating the new.
            if (File.Exists(symbolTableFile))
            {
                // Clears a read-only attribute so that Delete does not fail on such files.
                File.SetAttributes(symbolTableFile, FileAttributes.Normal);
                File.Delete(symbolTableFile);
            }

            // Iterate over all symbols.
            foreach (var variable in Symbols)
            {
                // <Symbol>
                XmlElement symbolElement = document.CreateElement(string.Empty, "Symbol", string.Empty);

                // <Name>
                XmlElement nameElement = document.CreateElement(string.Empty, "Name", string.Empty);
                nameElement.AppendChild(document.CreateTextNode(variable.Key));

                // <Address>
                XmlElement addressElement = document.CreateElement(string.Empty, "Address", string.Empty);
                // Written as lowercase hex without the 0x prefix. The import accepts this because
                // the prefix is optional there.
                string hexString = variable.Value.ToString("x");
                addressElement.AppendChild(document.CreateTextNode(hexString));

                // insert to current root.
                symbolElement.AppendChild(nameElement);
                symbolElement.AppendChild(addressElement);
                node.AppendChild(symbolElement);
            }

            document.Save(symbolTableFile);
            return true;
        }
    }
}

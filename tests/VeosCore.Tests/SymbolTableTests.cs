/*
 * Exercises SymbolTableFactory on XML in two layouts, a flat map layout and a nested data
 * dictionary layout. The factory picks the table type from the file content, as the IsType checks
 * show. The tests cover hex address parsing, how duplicate names and bad input are reported
 * through the default message forwarder, and how bad paths are refused. They also check that
 * saving and reloading a table gives the same symbols, and that saving an empty table is refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Veos.Libraries.VeosCore.Exceptions;
using torneTec.Veos.Libraries.VeosCore.SymbolTable;
using Xunit;

namespace torneTec.Veos.Libraries.VeosCore.Tests
{
    /// <summary>
    /// MessageRecorder subscribes to the process-wide forwarder, so these tests run in the
    /// non-parallel singleton collection.
    /// </summary>
    [Collection(SingletonCollection.Name)]
    public class SymbolTableTests
    {
        /// <summary>
        /// One address has a "0x" prefix and one is bare hex, so a single import covers both forms.
        /// </summary>
        private const string MapFile =
            "<SymbolTable><Symbol><Name>a</Name><Address>0x10</Address></Symbol><Symbol><Name>b</Name><Address>ff</Address></Symbol></SymbolTable>";

        /// <summary>
        /// Each symbol becomes a SymbolnameObj element inside one module element. The name goes in
        /// an attribute and the address in an AddressProperty child.
        /// </summary>
        private static string DataDictionaryFile(params (string Name, string Address)[] symbols) =>
            "<ddObj><SymbolsObj><ModulenameObj>"
            + string.Concat(symbols.Select(s => $"<SymbolnameObj name=\"{s.Name}\"><AddressProperty>{s.Address}</AddressProperty></SymbolnameObj>"))
            + "</ModulenameObj></SymbolsObj></ddObj>";

        [Fact]
        public void MapLayoutImportsHexAddressesWithOrWithoutPrefix()
        {
            using (var folder = new TempFolder())
            {
                var table = SymbolTableFactory.GetSymbolTable(folder.File("symboltable.xml", MapFile));

                Assert.IsType<MapSymbolTable>(table);
                // "0x10" reads as 16 and "ff" as 255, so both values are taken as hexadecimal.
                Assert.Equal(new Dictionary<string, ulong> { ["a"] = 0x10, ["b"] = 0xff }, table.Symbols);
            }
        }

        [Fact]
        public void DataDictionaryLayoutImportsEverySymbol()
        {
            using (var folder = new TempFolder())
            {
                // "1A" has no prefix and uses upper case, and it still imports as 0x1a.
                var table = SymbolTableFactory.GetSymbolTable(folder.File("dd.xml", DataDictionaryFile(("x", "0x20"), ("y", "1A"))));

                Assert.IsType<DataDictionarySymbolTable>(table);
                Assert.Equal(new Dictionary<string, ulong> { ["x"] = 0x20, ["y"] = 0x1a }, table.Symbols);
                // SaveSymbolTable returns false for a table imported from a data dictionary.
                Assert.False(table.SaveSymbolTable(folder.File("out.xml")));
            }
        }

        /// <summary>
        /// Runs the same duplicate scenario once for each layout.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DoubleDefinedNameIsDroppedWithMessagesFiveAndSix(bool mapLayout)
        {
            using (var folder = new TempFolder())
            using (var recorder = new MessageRecorder())
            {
                var path = mapLayout
                    ? folder.File("symboltable.xml", "<SymbolTable><Symbol><Name>x</Name><Address>1</Address></Symbol><Symbol><Name>dup</Name><Address>2</Address></Symbol><Symbol><Name>dup</Name><Address>3</Address></Symbol></SymbolTable>")
                    : folder.File("dd.xml", DataDictionaryFile(("x", "1"), ("dup", "2"), ("dup", "3")));

                var table = SymbolTableFactory.GetSymbolTable(path);

                // Both entries named "dup" are removed, and the first one is not kept, so only "x"
                // remains.
                Assert.Equal(new[] { "x" }, table.Symbols.Keys);
                // Exactly two messages arrive, code 5 first and then code 6. The second message
                // carries the duplicate name as its first parameter.
                Assert.Equal(new[] { 5, 6 }, recorder.Events.Select(e => e.Message.MessageCode));
                Assert.Equal("dup", recorder.Events[1].Message.Parameters[0].Value);
            }
        }

        /// <summary>
        /// Covers a non-hex address in each layout, a data dictionary symbol with no address
        /// element, and an unknown root element.
        /// </summary>
        [Theory]
        [InlineData("<SymbolTable><Symbol><Name>a</Name><Address>xyz</Address></Symbol></SymbolTable>")]
        [InlineData("<ddObj><SymbolsObj><ModulenameObj><SymbolnameObj name=\"a\"><AddressProperty>xyz</AddressProperty></SymbolnameObj></ModulenameObj></SymbolsObj></ddObj>")]
        [InlineData("<ddObj><SymbolsObj><ModulenameObj><SymbolnameObj name=\"a\" /></ModulenameObj></SymbolsObj></ddObj>")]
        [InlineData("<Other><x/></Other>")]
        public void BadAddressOrLayoutSubmitsMessageFourAndFails(string content)
        {
            using (var folder = new TempFolder())
            using (var recorder = new MessageRecorder())
            {
                var path = folder.File("table.xml", content);

                Assert.Throws<SymbolTableImportFailedException>(() => SymbolTableFactory.GetSymbolTable(path));
                // Each case submits exactly one message, code 4, before the exception is thrown.
                Assert.Equal(4, Assert.Single(recorder.Events).Message.MessageCode);
            }
        }

        [Fact]
        public void UnusablePathsAndFilesAreRefused()
        {
            using (var folder = new TempFolder())
            {
                // A blank path, a file that is absent and content that is not XML each fail with a
                // different exception type.
                Assert.Throws<ArgumentException>(() => SymbolTableFactory.GetSymbolTable(" "));
                Assert.Throws<FileNotFoundException>(() => SymbolTableFactory.GetSymbolTable(folder.File("missing.xml")));
                Assert.Throws<VeosCoreException>(() => SymbolTableFactory.GetSymbolTable(folder.File("text.xml", "no xml")));
            }
        }

        [Fact]
        public void SavedTableImportsAsTheSameTable()
        {
            using (var folder = new TempFolder())
            {
                // "big" needs more than 32 bits, so the round trip checks that full 64-bit
                // addresses survive saving.
                var symbols = new Dictionary<string, ulong> { ["a"] = 1, ["big"] = 0x1_0000_0000 };
                // The target file already holds "old", so saving must replace an existing file.
                var path = folder.File("saved.xml", "old");

                // The dictionary overload builds a table in memory, and saving it reports true.
                Assert.True(SymbolTableFactory.GetSymbolTable(symbols).SaveSymbolTable(path));

                Assert.Equal(symbols, SymbolTableFactory.GetSymbolTable(path).Symbols);
            }
        }

        [Fact]
        public void SavingAnEmptyTableReturnsFalse()
        {
            using (var folder = new TempFolder())
            {
                // A table with no symbols refuses to save.
                Assert.False(new MapSymbolTable().SaveSymbolTable(folder.File("empty.xml")));

                var existing = folder.File("existing.xml", MapFile);
                Assert.False(new MapSymbolTable().SaveSymbolTable(existing));
                // The refused save also leaves an existing file's content untouched.
                Assert.Equal(MapFile, File.ReadAllText(existing));
            }
        }
    }
}

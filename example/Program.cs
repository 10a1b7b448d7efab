/*
 * Command-line tool that reads one symbol table path, prints every forwarded message with its
 * severity and text, and then lists each symbol as its key and its value in hexadecimal. It exits
 * with 0 when the listing completes, 1 when loading or listing throws, and 2 when it is not given
 * exactly one argument.
 */
using System;
using System.IO;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using torneTec.Veos.Libraries.VeosCore.SymbolTable;

namespace torneTec.Veos.Libraries.VeosCore.Example
{
    /// <summary>
    /// Imports a symbol table file and prints its symbols, and every message submitted on the way.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: VeosCore.Example <symbol table file>");
                return 2;
            }

            // Message texts are collected before the handler is attached, so messages raised
            // during the import can already be turned into text.
            MessageTextManager.Instance.CollectMessages(Path.Combine(AppContext.BaseDirectory, "Messages"));
            VeosMessageForwarder.Default.MessageSubmitted += (sender, e) =>
            {
                // Events without a message, such as the one that closes a context, are skipped.
                if (e.Message != null)
                {
                    Console.WriteLine($"[{e.Message.Severity}] {MessageTextManager.Instance.GetMessageText(e.Message)}");
                }
            };

            try
            {
                foreach (var symbol in SymbolTableFactory.GetSymbolTable(args[0]).Symbols)
                {
                    Console.WriteLine($"{symbol.Key} 0x{symbol.Value:X}");
                }

                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"Error: '{args[0]}' could not be imported: {e.Message}");
                return 1;
            }
        }
    }
}

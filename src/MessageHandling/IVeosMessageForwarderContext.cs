/*
 * Position inside nested messages: the indentation depth, the root message and the current one.
 */
using System;

namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
    public interface IVeosMessageForwarderContext
    {
        UInt32 IndentationLevel { get; }

        IVeosSubmittedMessage MessageForwarderRoot { get; }

        IVeosSubmittedMessage CurrentNode { get; }
    }
}

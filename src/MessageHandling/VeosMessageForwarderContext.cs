using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
  /// <summary>
  /// Context for Message forwarder.
  /// </summary>
  public class VeosMessageForwarderContext : IVeosMessageForwarderContext
  {
    /// <summary>Constructor</summary>
    /// <param name="submittedMessages">Submitted messages.</param>
    /// <param name="currentNode">Current context.</param>
    public VeosMessageForwarderContext(IEnumerable<IVeosSubmittedMessage> submittedMessages, IVeosSubmittedMessage currentNode)
    {
      // The stack enumerates from top to bottom, so the last element is the outermost context.
      var messages = submittedMessages.ToArray();
      // The depth is the number of saved parents plus one if a current node exists. For example, 2
      // on the stack and a current node give 3.
      IndentationLevel = Convert.ToUInt32(messages.Length) + (uint)(currentNode == null ? 0 : 1);
      MessageForwarderRoot = messages.LastOrDefault();
      CurrentNode = currentNode;
      // With only one level open, the current node counts as the root.
      if (MessageForwarderRoot == null)
        MessageForwarderRoot = CurrentNode;
    }

    /// <summary>Depth of the context.</summary>
    public uint IndentationLevel { get; private set; }

    /// <summary>Root message of the forwarder context.</summary>
    public IVeosSubmittedMessage MessageForwarderRoot { get; private set; }

    /// <summary>Current context.</summary>
    public IVeosSubmittedMessage CurrentNode { get; private set; }
  }
}

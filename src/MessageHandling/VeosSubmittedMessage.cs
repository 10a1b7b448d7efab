using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
  /// <summary>
  /// Submitted message for VEOS error logging.
  /// </summary>
  public class VeosSubmittedMessage : IVeosSubmittedMessage, IVeosBaseMessage
  {
    /// <summary>Constructor</summary>
    public VeosSubmittedMessage(IVeosBaseMessage message, string messageText, VeosMessageType messageContext, IVeosSubmittedMessage parent)
    {
      submittedChildMessages = new List<IVeosSubmittedMessage>();
      recentMessageTexts = new Stack<string>();
      adaptedMessage = message;
      this.messageText = messageText;
      MessageType = messageContext;
      // Local time, taken when the node is built, not when the message was first created.
      Time = DateTime.Now;
      Parent = parent;

      if (string.IsNullOrWhiteSpace(this.messageText))
      {
        // A null message with no text means a context-close entry.
        this.messageText = message != null ? CalculateMessageText(this) : "<Context restored>";
      }
    }

    /// <summary>
    /// Calculates a default message text.
    /// </summary>
    /// <param name="message">Message the text is calculated for.</param>
    /// <returns>Default message text.</returns>
    private static string CalculateMessageText(IVeosSubmittedMessage message)
    {
      var messageBuilder = new StringBuilder();
      if (message != null)
      {
        // The ID is shown in hex, for example code 10 appears as 0xA.
        messageBuilder.AppendFormat(
          "Message with ID 0x{0:X} was received from module '{1}' - Mainmodule was {2} and submodule was {3}. Received message severity was {4}. See log file for details.",
          message.MessageCode, message.ModuleName, message.MainModuleNumber, message.SubModuleNumber, message.Severity.ToString());
      }
      else
      {
        messageBuilder.Append("No message submitted.");
      }
      return messageBuilder.ToString();
    }

    #region IVeosBaseMessageIF

    /// <inheritdoc />
    public DialogFormat DialogFormat => adaptedMessage.DialogFormat;

    /// <inheritdoc />
    public int MainModuleNumber => adaptedMessage.MainModuleNumber;

    /// <inheritdoc />
    public int SubModuleNumber => adaptedMessage.SubModuleNumber;

    /// <inheritdoc />
    public int MessageCode => adaptedMessage.MessageCode;

    /// <inheritdoc />
    public string ModuleName => adaptedMessage.ModuleName;

    /// <inheritdoc />
    public IList<IVeosMessageParameter> Parameters => adaptedMessage.Parameters;

    // A context-close entry has no message and counts as information.
    /// <inheritdoc />
    public Severity Severity => adaptedMessage?.Severity ?? Severity.Info;

    #endregion IVeosBaseMessageIF

    #region IVeosSubmittedMessageIF

    /// <inheritdoc />
    public string MessageText
    {
      get { return messageText; }
      set
      {
        // The old text is kept on a stack, so RecentMessageTexts lists the newest first.
        recentMessageTexts.Push(messageText);
        // Null becomes empty, so MessageText is never null after a set.
        messageText = value ?? string.Empty;
      }
    }

    /// <inheritdoc />
    public string[] RecentMessageTexts => recentMessageTexts.ToArray();

    /// <inheritdoc />
    public DateTime Time { get; }

    /// <inheritdoc />
    public IVeosSubmittedMessage Parent { get; }

    /// <inheritdoc />
    public IEnumerable<IVeosSubmittedMessage> ChildMessages => submittedChildMessages;

    /// <inheritdoc />
    public VeosMessageType MessageType { get; }

    /// <inheritdoc />
    public bool IsErrorMessage
    {
      get
      {
        // Error, SevereError and SystemError count as errors; every other severity does not.
        switch (Severity)
        {
          case Severity.Error:
          case Severity.SevereError:
          case Severity.SystemError:
            return true;

          default:
            return false;
        }
      }
    }

    /// <inheritdoc />
    public bool IsWarningMessage => Severity == Severity.Warning;

    /// <inheritdoc />
    public bool HasErrors => IsErrorMessage || ChildMessages.Any(msg => msg.HasErrors);

    /// <inheritdoc />
    public bool HasWarnings => IsWarningMessage || ChildMessages.Any(msg => msg.HasWarnings);

    #endregion IVeosSubmittedMessageIF

    /// <summary>Override for Equals method</summary>
    public override bool Equals(object obj) => null != obj && (obj == this || adaptedMessage == obj || true == adaptedMessage?.Equals(obj));

    /// <summary>Override for GetHashCode method</summary>
    public override int GetHashCode() => adaptedMessage?.GetHashCode() ?? base.GetHashCode();

    /// <summary>Adds a child message</summary>
    /// <param name="message">Child message that is to be added.</param>
    public void AddChildMessage(IVeosSubmittedMessage message)
    {
      submittedChildMessages.Add(message);
    }

    /// <summary>Adds a child message</summary>
    /// <param name="message">Child message that is to be added.</param>
    /// <param name="messageDisplayText">Text that is to be displayed for this message.</param>
    public void AddChildMessage(IVeosBaseMessage message, string messageDisplayText) =>
      AddChildMessage(new VeosSubmittedMessage(message, messageDisplayText, VeosMessageType.SubmitMessage, this));

    #region Member variables for interface methods

    private readonly IVeosBaseMessage adaptedMessage;
    private string messageText;
    private readonly Stack<string> recentMessageTexts;

    private readonly List<IVeosSubmittedMessage> submittedChildMessages;

    #endregion Member variables for interface methods
  }
}

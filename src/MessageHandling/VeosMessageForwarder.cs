using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
  /// <summary>
  /// VEOS Message forwarder.<br/>
  /// To receive messages of this forwarder, you have to subscribe on the <c>messageSubmitted</c> event
  /// </summary>
  public class VeosMessageForwarder
  {
    internal VeosMessageForwarder()
    {
      messageStack = new Stack<VeosSubmittedMessage>();
      currentContextParentMessage = null;
    }

    /// <summary>
    /// Static instance of VEOS Logger
    /// </summary>
    public static VeosMessageForwarder Default { get; } = new VeosMessageForwarder();

    /// <summary>
    /// The lock is static although the instances are not, so all forwarders share one lock.
    /// </summary>
    private static readonly object SyncRoot = new object();

    private readonly Stack<VeosSubmittedMessage> messageStack;
    private VeosSubmittedMessage currentContextParentMessage;

    /// <summary>Event for submitting a VEOSLog message.</summary>
    public event EventHandler<VeosBaseMessageEventArgs> MessageSubmitted;

    /// <summary>Indicates the existence of a VEOSLog message context</summary>
    protected bool HasContext
    {
      get
      {
        lock (SyncRoot)
        {
          // A context exists while a parent is open or while outer parents are saved on the stack.
          return messageStack.Any() || currentContextParentMessage != null;
        }
      }
    }

    /// <summary>
    /// Submits a VEOS message, which will be forwarded to all subscribers.
    /// </summary>
    /// <param name="message">VEOS message that is to be sent.</param>
    /// <returns>Event arguments: result of the submission process</returns>
    public MessageSubmissionResult Submit(IVeosBaseMessage message)
    {
      // The subscribers run before the message is attached to the current context.
      var result = SubmitMessageInternal(message, VeosMessageType.SubmitMessage);

      lock (SyncRoot)
      {
        //add submitted message to context (if it exists)
        currentContextParentMessage?.AddChildMessage(result.SubmittedMessage);
      }

      return result;
    }

    /// <summary>
    /// Submits a message of the unified type VeosBaseMessage.
    /// </summary>
    /// <param name="message">Message that is to be submitted.</param>
    /// <param name="messageType">Type that is to be used.</param>
    /// <returns>Event arguments: result of the submission process</returns>
    public MessageSubmissionResult Submit(IVeosBaseMessage message, VeosMessageType messageType)
    {
      var result = MessageSubmissionResult.Empty;
      switch (messageType)
      {
        case VeosMessageType.SetContext:
          result = OpenNewContextAndSubmit(message);
          break;

        case VeosMessageType.SubmitMessage:
          result = Submit(message);
          break;

        // RemoveContext returns Empty, so callers get no submitted message for this type.
        case VeosMessageType.RemoveContext:
          RemoveContext();
          break;

        // StartUpCompleted is handled like a root context and discards all nesting.
        case VeosMessageType.SetRootContext:
        case VeosMessageType.StartUpCompleted:
          result = SubmitAsRoot(message);
          break;
      }
      return result;
    }

    private MessageSubmissionResult SubmitMessageInternal(IVeosBaseMessage message, VeosMessageType messageType)
    {
      string messageForEvent = string.Empty;
      MessageSubmissionResult result;

      lock (SyncRoot)
      {
        //call event
        var eventArgs = new VeosBaseMessageEventArgs(message, messageType);
        // Handlers run inside the lock; a handler that blocks or takes other locks holds up every
        // forwarder.
        MessageSubmitted?.Invoke(this, eventArgs);
        result = eventArgs.Result;
        // A subscriber's text is taken over as the message text; without one, VeosSubmittedMessage
        // builds a default text.
        if (result.SubmittedMessage != null)
          messageForEvent = result.SubmittedMessage.MessageText;
      }

      // The subscriber's SubmittedMessage object is replaced by a new node here, with no parent
      // set.
      result.SubmittedMessage = new VeosSubmittedMessage(message, messageForEvent, messageType, null);
      return result;
    }

    /// <summary>
    /// Opens a new VEOSLog message context for the given message as a new root message (closes existing 
    /// contexts without writing a 'close tag').<br />
    /// To make the message context useable by other applications, e.g. L-Cockpit, you have to register 
    /// on the <c>messageSubmitted</c> event.
    /// </summary>
    /// <param name="message">Message that is to be submitted as the root context.</param>
    /// <returns>Event arguments: result of the submission process</returns>
    public MessageSubmissionResult SubmitAsRoot(IVeosBaseMessage message)
    {
      var result = SubmitMessageInternal(message, VeosMessageType.SetRootContext);
      var messageElement = (VeosSubmittedMessage)result.SubmittedMessage;

      lock (SyncRoot)
      {
        // Outer contexts are dropped without sending close messages to subscribers.
        messageStack.Clear();
        currentContextParentMessage = messageElement;
      }
      return result;
    }

    /// <summary>
    /// Opens a new VEOSLog message context for the given message.<br />
    /// To make the message context useable by other applications, e.g. L-Cockpit, you have to register on 
    /// the <c>messageSubmitted</c> event.
    /// </summary>
    /// <param name="message">Message that is to be submitted.</param>
    /// <returns>Event arguments: result of the submission process</returns>
    public MessageSubmissionResult OpenNewContextAndSubmit(IVeosBaseMessage message)
    {
      var result = SubmitMessageInternal(message, VeosMessageType.SetContext);

      lock (SyncRoot)
      {
        //setup context
        if (currentContextParentMessage != null)
        {
          // The old parent is pushed so RemoveContext can return to it; the new message also
          // becomes its child.
          messageStack.Push(currentContextParentMessage);
          currentContextParentMessage.AddChildMessage(result.SubmittedMessage);
        }

        //set new context
        currentContextParentMessage = (VeosSubmittedMessage)result.SubmittedMessage;
      }
      return result;
    }

    /// <summary>
    /// Saves the current context.
    /// </summary>
    /// <returns>Current VEOSLog context</returns>
    public IVeosMessageForwarderContext SaveCurrentContext() => new VeosMessageForwarderContext(messageStack, currentContextParentMessage);

    /// <summary>
    /// Restores a previously saved context.
    /// </summary>
    /// <param name="context">Context that is to be restored.</param>
    public void RestoreMessageContext(IVeosMessageForwarderContext context)
    {
      lock (SyncRoot)
      {
        // The check runs under the lock, so no other thread changes the stack while it is read.
        if (context == null || false == CheckMessagesContainedInContext(context))
        {
          return;
        }

        // The depth saved with the context counts the current node as well as the stack. For
        // example, a stack of 3 with a saved level of 2 gives count 1, and the loop removes two
        // levels.
        var count = messageStack.Count - context.IndentationLevel;
        if (count != 0)
        {
          // Because the loop runs while count >= 0, it removes count+1 contexts; a negative count
          // removes none.
          while (count >= 0)
          {
            RemoveContext();
            count--;
          }
          return;
        }
        // With equal depths, exactly one context is removed.
        RemoveContext();
      }
    }

    /// <summary>
    /// Removes the earlier submitted VEOSLog message context.
    /// </summary>
    public void RemoveContext()
    {
      lock (SyncRoot)
      {
        // The close message is sent only if a context was actually open, so unbalanced calls send
        // nothing.
        var sendCloseTag = HasContext;
        RemoveContextInternal();
        if (sendCloseTag)
        {
          // A null message makes the subscribers' node show "<Context restored>".
          SubmitMessageInternal(null, VeosMessageType.RemoveContext);
        }
      }
    }

    private bool CheckMessagesContainedInContext(IVeosMessageForwarderContext context)
    {
      //context and current context match?
      if (context.MessageForwarderRoot != null && !context.MessageForwarderRoot.Equals(messageStack.LastOrDefault()))
      {
        return false;
      }

      //current node contained in message context
      lock (SyncRoot)
      {
        // A saved current node that has since been closed is no longer on the stack, and then
        // nothing is restored.
        if (context.CurrentNode != null && !messageStack.Contains(context.CurrentNode))
        {
          return false;
        }
      }

      return true;
    }

    private void RemoveContextInternal()
    {
      lock (SyncRoot)
      {
        // Returns to the enclosing parent, or to no context when the stack is empty.
        currentContextParentMessage = messageStack.Any() ? messageStack.Pop() : null;
      }
    }
  }
}

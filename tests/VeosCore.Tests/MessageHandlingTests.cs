/*
 * Tests for the message forwarder, the message types and the text lookup. They use the
 * process-wide default forwarder and text manager, so the class belongs to a collection, and xUnit
 * does not run tests of one collection in parallel. MessageRecorder gathers the events raised
 * during each test. The tests cover a subscriber handing back a result, nested and restored
 * contexts, messages that submit themselves, default texts of submitted messages, and texts read
 * from the Messages folder under the base directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using torneTec.Veos.Libraries.VeosCore.Messages;
using Xunit;

namespace torneTec.Veos.Libraries.VeosCore.Tests
{
    [Collection(SingletonCollection.Name)]
    public class MessageHandlingTests
    {
        private static readonly VeosMessageForwarder Forwarder = VeosMessageForwarder.Default;

        [Fact]
        public void SubscriberReceivesMessageAndItsResultTextIsTaken()
        {
            using (var recorder = new MessageRecorder())
            {
                EventHandler<VeosBaseMessageEventArgs> handler = (sender, e) =>
                {
                    // The handler answers through SetResult, and a second call throws
                    // InvalidOperationException, so a result can be set only once per event.
                    var result = new MessageSubmissionResult { DialogResultCode = DialogResultCode.OK, SubmittedMessage = new VeosSubmittedMessage(e.Message, "shown", e.MessageType, null) };
                    e.SetResult(result);
                    Assert.Throws<InvalidOperationException>(() => e.SetResult(result));
                };
                Forwarder.MessageSubmitted += handler;
                try
                {
                    var message = new FileNotFoundMessage("a.txt");
                    // Submit returns the result that the handler set, including its replacement
                    // text.
                    var result = Forwarder.Submit(message);

                    Assert.Same(message, Assert.Single(recorder.Events).Message);
                    Assert.Equal(DialogResultCode.OK, result.DialogResultCode);
                    Assert.Equal("shown", result.SubmittedMessage.MessageText);
                }
                finally
                {
                    // The handler is detached from the shared forwarder even when an assertion
                    // fails.
                    Forwarder.MessageSubmitted -= handler;
                }
            }
        }

        [Fact]
        public void NestedContextsCollectChildrenUntilRemovedOrReplacedByRoot()
        {
            using (var recorder = new MessageRecorder())
            {
                // Outer opens a context and inner opens one inside it, so innerChild goes to
                // inner. RemoveContext returns to outer, where outerChild lands. SubmitAsRoot then
                // starts a new root context whose child is rootChild.
                var outer = Forwarder.OpenNewContextAndSubmit(new VeosBaseMessage()).SubmittedMessage;
                var inner = Forwarder.OpenNewContextAndSubmit(new VeosBaseMessage()).SubmittedMessage;
                var innerChild = Forwarder.Submit(new FileNotFoundMessage("x")).SubmittedMessage;
                Forwarder.RemoveContext();
                var outerChild = Forwarder.Submit(new VeosBaseMessage()).SubmittedMessage;
                var root = Forwarder.SubmitAsRoot(new VeosBaseMessage()).SubmittedMessage;
                var rootChild = Forwarder.Submit(new VeosBaseMessage()).SubmittedMessage;
                Forwarder.RemoveContext();

                Assert.Equal(new[] { inner, outerChild }, outer.ChildMessages);
                Assert.Equal(new[] { innerChild }, inner.ChildMessages);
                Assert.Equal(new[] { rootChild }, root.ChildMessages);
                // Outer has errors only through a descendant, the FileNotFoundMessage under inner,
                // since outer itself is no error message.
                Assert.True(outer.HasErrors);
                Assert.False(outer.IsErrorMessage);
                Assert.False(outer.HasWarnings);
                Assert.Equal(
                    new[] { VeosMessageType.SetContext, VeosMessageType.SetContext, VeosMessageType.SubmitMessage, VeosMessageType.RemoveContext, VeosMessageType.SubmitMessage, VeosMessageType.SetRootContext, VeosMessageType.SubmitMessage, VeosMessageType.RemoveContext },
                    recorder.Events.Select(e => e.MessageType));
                // Each context change raises its own event type, and the RemoveContext event
                // carries no message.
                Assert.Null(recorder.Events[3].Message);
            }
        }

        [Fact]
        public void RestoreMessageContextReturnsToTheSavedContext()
        {
            using (new MessageRecorder())
            {
                Forwarder.OpenNewContextAndSubmit(new VeosBaseMessage());
                var saved = Forwarder.OpenNewContextAndSubmit(new VeosBaseMessage()).SubmittedMessage;
                // The second context is saved, and two more are opened. Restoring drops back to
                // the saved one, so the next message becomes its child.
                var context = Forwarder.SaveCurrentContext();
                Forwarder.OpenNewContextAndSubmit(new VeosBaseMessage());
                Forwarder.OpenNewContextAndSubmit(new VeosBaseMessage());

                Forwarder.RestoreMessageContext(context);
                var child = Forwarder.Submit(new VeosBaseMessage()).SubmittedMessage;
                Forwarder.RemoveContext();

                Assert.Same(child, saved.ChildMessages.Last());
            }
        }

        [Fact]
        public void BaseMessageSubmitsItselfWithAndWithoutContext()
        {
            using (var recorder = new MessageRecorder())
            {
                // SubmitWithContext opens a context, and Submit adds to it. SubmitAndRemoveContext
                // adds the last child and closes the context, so 'afterwards' lands outside it.
                var context = new VeosBaseMessage().SubmitWithContext();
                var warning = new VeosCoreWarningMessage("careful").Submit();
                var last = new VeosBaseMessage().SubmitAndRemoveContext();
                var afterwards = new VeosBaseMessage().Submit();

                Assert.Equal(new[] { warning, last }, context.ChildMessages);
                Assert.True(context.HasWarnings);
                Assert.DoesNotContain(afterwards, context.ChildMessages);
                Assert.Equal(VeosMessageType.RemoveContext, recorder.Events[3].MessageType);

                var clone = new VeosCoreWarningMessage("text").Clone();
                // A clone keeps the code, the severity and the first parameter.
                Assert.Equal((11, Severity.Warning, "text"), (clone.MessageCode, clone.Severity, clone.Parameters[0].Value));
            }
        }

        [Fact]
        public void SubmittedMessageGetsDefaultTextAndKeepsFormerTexts()
        {
            var warning = new VeosCoreWarningMessage("w");
            // No text is given, so MessageText falls back to a default that contains the message
            // ID. Setting a new text moves the old one into RecentMessageTexts.
            var message = new VeosSubmittedMessage(warning, null, VeosMessageType.SubmitMessage, null);
            // A RemoveContext entry without a message gets the fixed '<Context restored>' text and
            // no error or warning flags.
            var closing = new VeosSubmittedMessage(null, null, VeosMessageType.RemoveContext, null);

            var defaultText = message.MessageText;
            message.MessageText = "new";

            // 0xB is 11, the warning's code in hexadecimal.
            Assert.Contains("ID 0xB", defaultText);
            Assert.Equal("new", message.MessageText);
            Assert.Equal(new[] { defaultText }, message.RecentMessageTexts);
            Assert.Equal("<Context restored>", closing.MessageText);
            Assert.False(closing.HasErrors || closing.HasWarnings);
            Assert.False(closing.Equals(message));
            // The submitted message differs from another submitted message, yet it compares equal
            // to, and hashes like, the message it wraps.
            Assert.Contains(warning, new HashSet<object> { message });
            // A SevereError severity makes the message an error message.
            Assert.True(new VeosSubmittedMessage(new VeosBaseMessage { Severity = Severity.SevereError }, "x", VeosMessageType.SubmitMessage, null).IsErrorMessage);
        }

        [Fact]
        public void MessageTextsComeFromTheShippedMessagesFolder()
        {
            MessageTextManager.Instance.CollectMessages(Path.Combine(AppContext.BaseDirectory, "Messages"));

            var text = MessageTextManager.Instance.GetMessageText(new SymbolTableFormatMismatchMessage(Path.Combine("some", "dir", "table.xml")));

            // The path parameter appears as its file name only.
            Assert.Equal("The symbol table file 'table.xml' does not match the ELF file.", text);
            Assert.Equal("A validation problem was found in a stream.", MessageTextManager.Instance.GetMessageText(new WarningDuringStreamSchemaValidationMessage()));
            // A null message gives an empty string.
            Assert.Equal(string.Empty, MessageTextManager.Instance.GetMessageText(null));
        }

        [Fact]
        public void UnknownCodeOfAKnownModuleGivesTheNotFoundText()
        {
            MessageTextManager.Instance.CollectMessages(Path.Combine(AppContext.BaseDirectory, "Messages"));

            // An unregistered module number and an unlisted code must both give the same non-empty
            // not-found text.
            var unknownModule = MessageTextManager.Instance.GetMessageText(new VeosBaseMessage { MainModuleNumber = 12345 });
            var unknownCode = MessageTextManager.Instance.GetMessageText(new VeosBaseMessage { MainModuleNumber = 99, SubModuleNumber = 1530, MessageCode = 77 });

            Assert.False(string.IsNullOrEmpty(unknownModule));
            Assert.Equal(unknownModule, unknownCode);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using Xunit;

namespace torneTec.Veos.Libraries.VeosCore.Tests
{
    /// <summary>
    /// The message forwarder and the message text manager are process-wide singletons, so their tests run one at a time.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class SingletonCollection
    {
        public const string Name = "Singletons";
    }

    /// <summary>
    /// A temporary folder of its own for one test, removed afterwards.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "VeosCoreTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public string File(string name, string content = null)
        {
            var path = System.IO.Path.Combine(Path, name);
            if (content != null)
            {
                System.IO.File.WriteAllText(path, content);
            }

            return path;
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }

    /// <summary>
    /// Records what the default message forwarder sends to its subscribers, starting with no open context.
    /// </summary>
    public sealed class MessageRecorder : IDisposable
    {
        public MessageRecorder()
        {
            VeosMessageForwarder.Default.SubmitAsRoot(new VeosBaseMessage());
            VeosMessageForwarder.Default.RemoveContext();
            VeosMessageForwarder.Default.MessageSubmitted += OnMessageSubmitted;
        }

        public List<VeosBaseMessageEventArgs> Events { get; } = new List<VeosBaseMessageEventArgs>();

        public void Dispose()
        {
            VeosMessageForwarder.Default.MessageSubmitted -= OnMessageSubmitted;
        }

        private void OnMessageSubmitted(object sender, VeosBaseMessageEventArgs e)
        {
            Events.Add(e);
        }
    }
}

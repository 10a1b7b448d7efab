/*
 * Tests for the log file writer. Each line must begin with a timestamp and a bracketed level
 * padded to a fixed column, and an optional bracketed category is padded again before the text.
 * Start refuses relative paths, restarting either appends or truncates, a small size limit rolls
 * the entries into a _old file, and calls after Dispose throw. One test redirects the console to
 * see entries echoed there.
 */
using System;
using System.IO;
using System.Linq;
using torneTec.Veos.Libraries.VeosCore.Logging;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using Xunit;

namespace torneTec.Veos.Libraries.VeosCore.Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// Matches a date and time with milliseconds, an optional suffix without spaces, and then
        /// four spaces before the level tag.
        /// </summary>
        private const string Time = @"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d\.\d{3}\S*    ";

        [Fact]
        public void EntriesAreWrittenInTheLogLayout()
        {
            using (var folder = new TempFolder())
            {
                var path = folder.File("run.log");
                var log = new LogFile();
                // False truncates the file. The first two lines are an empty Info entry and
                // 'Logging started.', and the third line is not checked.
                log.Start(path, false);
                // Calls with and without a category show that level tags share one width and that
                // a category tag adds its own padding before the text.
                log.Info("Core", "info text");
                log.Trace("trace text");
                log.Warning("warning text");
                log.Error("Core", "error text");
                // An exception entry shows the exception type's full name and its message.
                log.Exception(new InvalidOperationException("broken"));
                log.Message(new VeosSubmittedMessage(new VeosBaseMessage(), "message text", VeosMessageType.SubmitMessage, null));
                log.Stop();

                var lines = File.ReadAllLines(path);
                Assert.Matches(Time + @"\[Info\]       $", lines[0]);
                Assert.Matches(Time + @"\[Info\]       Logging started\.$", lines[1]);
                Assert.Matches(Time + @"\[Info\]       \[Core\]                       info text$", lines[3]);
                Assert.Matches(Time + @"\[Trace\]      trace text$", lines[4]);
                Assert.Matches(Time + @"\[Warning\]    warning text$", lines[5]);
                Assert.Matches(Time + @"\[Error\]      \[Core\]                       error text$", lines[6]);
                Assert.Matches(Time + @"\[Exception\]  System.InvalidOperationException: broken$", lines[7]);
                Assert.Matches(Time + @"\[Message\]    message text$", lines[8]);
                Assert.EndsWith("Logging stopped.", lines.Last());
                // After writing 'Logging stopped.', Stop closes the file.
                Assert.False(log.IsFileOpen);
            }
        }

        [Fact]
        public void RelativePathIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new LogFile().Start("relative.log", false));
        }

        [Fact]
        public void AppendKeepsOldEntriesAndTruncateDropsThem()
        {
            using (var folder = new TempFolder())
            {
                var path = folder.File("run.log");
                var log = new LogFile();
                log.Start(path, false);
                log.Info("first run");
                log.Stop();

                // True appends, so the first run's text survives. The following false truncates it
                // away.
                log.Start(path, true);
                log.Stop();
                Assert.Contains("first run", File.ReadAllText(path));

                log.Start(path, false);
                log.Stop();
                Assert.DoesNotContain("first run", File.ReadAllText(path));
            }
        }

        [Fact]
        public void FullFileRollsOverToOldFile()
        {
            using (var folder = new TempFolder())
            {
                var path = folder.File("run.log");
                // With the limit passed here, earlier entries including 'last entry' end up in
                // run_old.log, while the current file is left with the stop line.
                using (var log = new LogFile(200))
                {
                    log.Start(path, false);
                    log.Info("last entry");
                    log.Stop();
                }

                var old = File.ReadAllText(folder.File("run_old.log"));
                Assert.Contains("Logging started.", old);
                Assert.Contains("last entry", old);
                Assert.DoesNotContain("last entry", File.ReadAllText(path));
                Assert.Contains("Logging stopped.", File.ReadAllText(path));
            }
        }

        [Fact]
        public void FailedRolloverKeepsTheLog()
        {
            using (var folder = new TempFolder())
            {
                var path = folder.File("run.log");
                // A directory at the rollover target makes the move fail, and the log must then
                // keep its entries in the original file.
                Directory.CreateDirectory(folder.File("run_old.log"));
                using (var log = new LogFile(200))
                {
                    log.Start(path, false);
                    log.Info("last entry");
                    log.Stop();
                }

                Assert.Contains("Logging started.", File.ReadAllText(path));
                Assert.Contains("last entry", File.ReadAllText(path));
            }
        }

        [Fact]
        public void CallsAfterDisposeThrow()
        {
            var log = new LogFile();
            // After Dispose, both writing and Stop throw ObjectDisposedException.
            log.Dispose();

            Assert.Throws<ObjectDisposedException>(() => log.Info("x"));
            Assert.Throws<ObjectDisposedException>(() => log.Stop());
        }

        [Fact]
        public void ConsoleGetsTheEntriesWhenAsked()
        {
            var console = Console.Out;
            var writer = new StringWriter();
            // Console.Out is swapped for a StringWriter and restored in finally, so other tests
            // get the real console back.
            try
            {
                Console.SetOut(writer);
                var log = new LogFile { ShowInConsole = true };
                log.Warning("Core", "to console");
            }
            finally
            {
                Console.SetOut(console);
            }

            // No file was started, and with ShowInConsole the entry still reaches the console.
            Assert.Contains("[Warning]    [Core]", writer.ToString());
        }
    }
}

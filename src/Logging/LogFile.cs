namespace torneTec.Veos.Libraries.VeosCore.Logging
{
    using System;
    using System.IO;
    using System.Text;
    using Tools;

    /// <summary>
    ///     Represents a logfile for exceptions, messages, warnings or similar stuff.
    /// </summary>
    public class LogFile : ILogFile, ILog
    {
        /// <summary>
        ///     The ISO date time format used for log entries.
        /// </summary>
        private const string LogIsoDateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffK";

        /// <summary>
        ///     The size of a new line.
        /// </summary>
        private const int NewLineSize = 2;

        /// <summary>
        ///     Max. file size, actually 32 MByte.
        /// </summary>
        private const long DefaultMaxSizeInBytes = 32 * 1024 * 1024;

        /// <summary>
        ///     Synchronizes access to the logfile.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        ///     Whether to append or not. In the latter case any existing file will be deleted.
        /// </summary>
        private bool append;

        /// <summary>
        ///     The stream to write operations to.
        /// </summary>
        private StreamWriter streamWriter;

        /// <summary>
        ///     The current size of the file in bytes.
        /// </summary>
        private long currentSizeInBytes;

        /// <summary>
        ///     <see langword="true"/> if the instance has been disposed, otherwise
        ///     <see langword="false"/>.
        /// </summary>
        private bool disposed;

        /// <summary>
        ///     The date time format used for log entries.
        /// </summary>
        private string logEntryDateTimeFormat;

        /// <summary>
        /// Gets the default log file object.
        /// </summary>
        public static LogFile Default { get; } = new LogFile();

        /// <summary>
        ///     Initializes a new instance of the <see cref="LogFile" /> class.
        /// </summary>
        /// <param name="maxSizeInBytes">Max. size of the logfile, default is 32 MByte.</param>
        public LogFile(long maxSizeInBytes = DefaultMaxSizeInBytes)
        {
            // Zero is accepted and means every write reaches the limit, so each entry triggers a
            // rollover to the backup file.
            if (maxSizeInBytes < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maxSizeInBytes));
            }

            this.MaxSizeInBytes = maxSizeInBytes;
        }

        /// <summary>
        /// Gets the <see cref="MaxSizeInBytes"/>.
        /// </summary>
        public long MaxSizeInBytes { get; }

        /// <summary>
        /// Gets the <see cref="IsFileOpen"/>.
        /// </summary>
        public bool IsFileOpen { get; private set; }

        /// <summary>
        /// Gets the path of the logfile.
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Gets or sets whether entries are also written to the console.
        /// </summary>
        public bool ShowInConsole { get; set; }

        /// <summary>
        /// Starts the logging process to a specified file.
        /// </summary>
        /// <param name="filePath">Path of the log file to use.</param>
        /// <param name="append">If <see langword="true" /> then append content to the logfile, else truncate.</param>
        public virtual void Start(string filePath, bool append)
        {
            // All public writers take the same lock, so the rollover in CheckForMaxSize never runs
            // while another thread writes.
            lock (this.lockObject)
            {
                if (this.disposed)
                {
                    throw new ObjectDisposedException(this.FilePath);
                }

                // Whitespace-only paths are rejected here as well as null and empty ones, though
                // the exception type says null.
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    throw new ArgumentNullException(nameof(filePath));
                }

                // A relative path would resolve against the current directory, which can change
                // between Start and a later rollover.
                if (!Path.IsPathRooted(filePath))
                {
                    throw new ArgumentException(Properties.Resources.FilePathMustBeAbsolute.FormatInvariant(filePath));
                }

                this.logEntryDateTimeFormat = LogIsoDateTimeFormat;
                this.FilePath = filePath;
                this.append = append;
                // A file opened by an earlier Start is closed first, so its handle is not left open.
                this.InternalStop();
                // The file must be open before the banner entries below are written, otherwise
                // WriteLogEntry would only reach the console.
                this.InternalStart();
                // Empty entries are still written with timestamp and severity, so they show up as
                // visual separators rather than blank lines.
                this.Info(string.Empty);
                this.Info(Properties.Resources.LoggingStarted);
                this.Info(string.Empty);
            }
        }

        /// <summary>
        /// Freezes the log file.
        /// </summary>
        public virtual void Stop()
        {
            lock (this.lockObject)
            {
                if (this.disposed)
                {
                    throw new ObjectDisposedException(this.FilePath);
                }

                // The closing banner is written before the writer is closed so that it lands in
                // the file; if no file is open it only reaches the console.
                this.Info(string.Empty);
                this.Info(Properties.Resources.LoggingStopped);
                this.InternalStop();
            }
        }

        /// <summary>
        /// Writes an info entry to the logfile.
        /// </summary>
        /// <param name="entry">The entry to log.</param>
        public void Info(string entry)
        {
            this.Info(string.Empty, entry);
        }

        /// <summary>
        /// Writes an info entry to the logfile.
        /// </summary>
        /// <param name="moduleName">The name of the module the entry is coming from.</param>
        /// <param name="entry">The entry to log.</param>
        public void Info(string moduleName, string entry)
        {
            lock (this.lockObject)
            {
                if (this.disposed)
                {
                    throw new ObjectDisposedException(this.FilePath);
                }

                // A null entry is dropped silently, while an empty string is still logged with its
                // prefix.
                if (entry == null)
                {
                    return;
                }

                var finalEntry = this.FormatLogEntry(moduleName, "Info", entry);
                this.WriteLogEntry(finalEntry);
            }
        }

        /// <summary>
        /// Writes a trace entry to the logfile.
        /// </summary>
        /// <param name="entry">The entry to log.</param>
        public void Trace(string entry)
        {
            this.Trace(string.Empty, entry);
        }

        /// <summary>
        /// Writes a trace entry to the logfile.
        /// </summary>
        /// <param name="moduleName">The name of the module the entry is coming from.</param>
        /// <param name="entry">The entry to log.</param>
        public void Trace(string moduleName, string entry)
        {
            lock (this.lockObject)
            {
                if (this.disposed)
                {
                    throw new ObjectDisposedException(this.FilePath);
                }

                if (entry == null)
                {
                    return;
                }

                var finalEntry = this.FormatLogEntry(moduleName, "Trace", entry);
                this.WriteLogEntry(finalEntry);
            }
        }

        /// <summary>
        /// Writes a warning entry to the logfile.
        /// </summary>
        /// <param name="entry">The entry to log.</param>
        public void Warning(string entry)
        {
            this.Warning(string.Empty, entry);
        }

        /// <summary>
        /// Writes a warning entry to the logfile.
        /// </summary>
        /// <param name="moduleName">The name of the module the entry is coming from.</param>
        /// <param name="entry">The entry to log.</param>
        public void Warning(string moduleName, string entry)
        {
            lock (this.lockObject)
            {
                if (this.disposed)
                {
                    throw new ObjectDisposedException(this.FilePath);
                }

                if (entry == null)
                {
                    return;
                }

                var finalEntry = this.FormatLogEntry(moduleName, "Warning", entry);
                this.WriteLogEntry(finalEntry);
            }
        }

        /// <summary>
        /// Writes an error entry to the logfile.
        /// </summary>
        /// <param name="entry">The entry to log.</param>
        public void Error(string entry)
        {
            this.Error(string.Empty, entry);
        }

        /// <summary>
        /// Writes a error entry to the logfile.
        /// </summary>
        /// <param name="moduleName">The name of the module the entry is coming from.</param>
        /// <param name="entry">The entry to log.</param>
        public void Error(string moduleName, string entry)
        {
            lock (this.lockObject)
            {
                if (this.disposed)
                {
                    throw new ObjectDisposedException(this.FilePath);
                }

                if (entry == null)
                {
                    return;
                }

                var finalEntry = this.FormatLogEntry(moduleName, "Error", entry);
                this.WriteLogEntry(finalEntry);
            }
        }

        /// <summary>
        /// Writes an exception to the logfile.
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        public void Exception(Exception exception)
        {
            this.Exception(string.Empty, exception);
        }

        /// <summary>
        /// Writes an exception to the logfile.
        /// </summary>
        /// <param name="moduleName">The name of the module the entry is coming from.</param>
        /// <param name="exception">The exception to log.</param>
        public void Exception(string moduleName, Exception exception)
        {
            lock (this.lockObject)
            {
                if (this.disposed)
                {
                    throw new ObjectDisposedException(this.FilePath);
                }

                // A null exception is ignored rather than logged as an empty entry.
                if (exception == null)
                {
                    return;
                }

                var finalEntry = this.FormatLogEntry(
                    moduleName,
                    "Exception",
                    exception.ToString());
                this.WriteLogEntry(finalEntry);
            }
        }

        /// <summary>
        /// Writes a message to the logfile.
        /// </summary>
        /// <param name="submittedMessage">The message to log.</param>
        public void Message(MessageHandling.IVeosSubmittedMessage submittedMessage)
        {
            this.Message(string.Empty, submittedMessage);
        }

        /// <summary>
        /// Writes a message to the logfile.
        /// </summary>
        /// <param name="moduleName">The name of the module the message is coming from.</param>
        /// <param name="submittedMessage">The message to log.</param>
        public void Message(string moduleName, MessageHandling.IVeosSubmittedMessage submittedMessage)
        {
            lock (this.lockObject)
            {
                if (this.disposed)
                {
                    throw new ObjectDisposedException(this.FilePath);
                }

                if (submittedMessage == null)
                {
                    return;
                }

                var finalEntry = this.FormatLogEntry(
                    moduleName,
                    "Message",
                    submittedMessage.MessageText);
                this.WriteLogEntry(finalEntry);
            }
        }

        /// <summary>
        /// Releases resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose takes the lock itself, so it can be called while other threads log; later
            // calls to any logging method throw ObjectDisposedException.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Opens the stream writer for the logfile and determines its current size.
        /// </summary>
        private void InternalStart()
        {
            // AutoFlush pushes every entry to disk straight away, so the size check below matches
            // what is on disk and nothing is lost if the process ends abruptly.
            this.streamWriter = new StreamWriter(this.FilePath, this.append) { AutoFlush = true };
            var fileInfo = new FileInfo(this.FilePath);
            // With append set to true, the existing length counts toward the limit, so an old
            // large file rolls over on the first write.
            this.currentSizeInBytes = fileInfo.Length;
            this.IsFileOpen = true;
        }

        /// <summary>
        /// Closes the stream writer of the logfile, if open.
        /// </summary>
        private void InternalStop()
        {
            // Stop on a logfile that was never started, or was already stopped, is a no-op rather
            // than an error.
            if (!this.IsFileOpen)
            {
                return;
            }

            this.streamWriter.Dispose();
            this.streamWriter = null;
            this.IsFileOpen = false;
        }

        /// <summary>
        /// Moves the logfile to a backup file and starts a new one, if the max. size is reached.
        /// </summary>
        private void CheckForMaxSize()
        {
            // The limit is checked after the write, so the file can exceed MaxSizeInBytes by up to
            // one entry before it rolls over.
            if (this.currentSizeInBytes < this.MaxSizeInBytes)
            {
                return;
            }

            // The writer must be closed before the move, because an open handle would block
            // File.Move.
            this.InternalStop();
            var logDirectory = Path.GetDirectoryName(this.FilePath) ?? Path.GetTempPath();
            // For example, C:\logs\run.log becomes C:\logs\run_old.log, so only one backup
            // generation is kept.
            var newFilePath = Path.Combine(logDirectory, Path.GetFileNameWithoutExtension(this.FilePath) + "_old" + Path.GetExtension(this.FilePath));

            try
            {
                if (File.Exists(newFilePath))
                {
                    File.Delete(newFilePath);
                }

                // If the move fails, its exception is swallowed and InternalStart reopens the same
                // path for appending, so the old content stays. The size stays over the limit, so
                // the next write tries the rollover again.
                File.Move(this.FilePath, newFilePath);
            }
            catch (Exception)
            {
                this.append = true;
            }

            // This reopens with the append flag. The size is read back from the file, so it is
            // zero after a successful move.
            this.InternalStart();
        }

        /// <summary>
        /// Prepends the log entry with the current date and time, severity and source. 
        /// </summary>
        /// <param name="moduleName">The source name to use.</param>
        /// <param name="severity">The severity of the log entry. For example, specify 'Info' or 'Error'.</param>
        /// <param name="entry">The text to log.</param>
        /// <returns>Formatted log entry.</returns>
        private string FormatLogEntry(string moduleName, string severity, string entry)
        {
            const string dividor = "    ";
            const string openBracket = "[";
            const string closeBracket = "]";

            var outputBuilder = new StringBuilder();
            outputBuilder.Append(DateTime.Now.ToString(this.logEntryDateTimeFormat));
            outputBuilder.Append(dividor);
            // The severity in brackets is left-aligned and padded to 13 characters, for example
            // "[Info]" followed by 7 spaces, so that columns line up; longer text is not cut.
            outputBuilder.Append($"{openBracket + severity + closeBracket,-13}");

            if (!string.IsNullOrWhiteSpace(moduleName))
            {
                // The module is padded to 25 characters and is left out entirely when blank, so
                // lines without a module are shorter.
                outputBuilder.Append($"{openBracket + moduleName + closeBracket,-25}");
                outputBuilder.Append(dividor);
            }

            outputBuilder.Append(entry);

            return outputBuilder.ToString();
        }

        /// <summary>
        /// Writes the entry to the console, if requested, and to the logfile, if open.
        /// </summary>
        /// <param name="entry">The formatted entry to write.</param>
        private void WriteLogEntry(string entry)
        {
            if (this.ShowInConsole)
            {
                Console.WriteLine(entry);
            }

            if (!this.IsFileOpen)
            {
                return;
            }

            this.streamWriter.WriteLine(entry);
            // This counts UTF-16 characters rather than encoded bytes and assumes a two-character
            // line ending. Non-ASCII text under UTF-8 makes the real file larger than the count.
            this.currentSizeInBytes += (entry.Length + NewLineSize);
            this.CheckForMaxSize();
        }

        /// <summary>
        /// Releases resources.
        /// </summary>
        /// <param name="disposing">If <see langword="true" /> also managed resources are disposed.</param>
        private void Dispose(bool disposing)
        {
            lock (this.lockObject)
            {
                if (this.disposed)
                {
                    return;
                }

                if (disposing)
                {
                    this.InternalStop();
                }

                this.disposed = true;
            }
        }
    }
}

namespace torneTec.Veos.Libraries.VeosCore.Logging
{
    using System;

    /// <summary>
    /// Defines a generic console to log used by VEOS.Core. Typically a logfile has
    /// to be written by generic logging.
    /// </summary>
    public interface ILogFile : IDisposable
    {
        /// <summary>
        /// Gets the maximal size of this logfile in bytes.
        /// </summary>
        long MaxSizeInBytes { get; }

        /// <summary>
        /// Gets whether the logfile is open.
        /// </summary>
        bool IsFileOpen { get; }

        /// <summary>
        /// Gets the path of the logfile.
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// Gets or sets whether entries are also written to the console.
        /// </summary>
        bool ShowInConsole { get; set; }

        /// <summary>
        /// Opens the specified file in the specified mode.
        /// </summary>
        /// <param name="filePath">The path to the logfile. Must be an absolute path.</param>
        /// <param name="append">
        /// If <see langword="true" /> content is appended to the logfile, otherwise the file is truncated.
        /// </param>
        void Start(string filePath, bool append);

        /// <summary>
        /// Closes the logfile.
        /// </summary>
        void Stop();

        /// <summary>
        /// Logs the specified string into the logfile as warning.
        /// </summary>
        /// <param name="moduleName">Name of the module.</param>
        /// <param name="entry">The string which going to be log.</param>
        void Warning(string moduleName, string entry);

        /// <summary>
        /// Logs a exception into the logfile as string.
        /// </summary>
        /// <param name="moduleName">Name of the module.</param>
        /// <param name="exception">The exception which of the data should be logged.</param>
        void Exception(string moduleName, Exception exception);

        /// <summary>
        /// Logs the specified data into the logfile as string.
        /// </summary>
        /// <param name="moduleName">Name of the module.</param>
        /// <param name="entry">The string which going to be log.</param>
        void Info(string moduleName, string entry);

        /// <summary>
        /// Logs the specified data into the logfile as string.
        /// </summary>
        /// <param name="moduleName">Name of the module.</param>
        /// <param name="entry">The string which going to be log.</param>
        void Trace(string moduleName, string entry);

        /// <summary>
        /// Logs the specified string into the logfile.
        /// </summary>
        /// <param name="moduleName">Name of the module.</param>
        /// <param name="entry">The string which will be log.</param>
        void Error(string moduleName, string entry);

        /// <summary>
        /// Writes a message to the logfile.
        /// </summary>
        /// <param name="moduleName">The name of the module the message is coming from.</param>
        /// <param name="submittedMessage">The message to log.</param>
        void Message(string moduleName, MessageHandling.IVeosSubmittedMessage submittedMessage);
    }
}

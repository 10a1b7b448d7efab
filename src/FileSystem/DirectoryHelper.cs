namespace torneTec.Veos.Libraries.VeosCore.FileSystem
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Extends the <see cref="IDirectoryAccess"/> class.
    /// </summary>
    public static class DirectoryHelper
    {
        /// <summary>
        /// Creates a directory using the path encapsulated in the specified instance if it
        /// does not already exist.
        /// </summary>
        /// <param name="directory">This instance.</param>
        /// <param name="asApplicationSystemDirectory">
        /// If <see langword="true" /> the directory object is a system relevant directory. It does
        /// not represent a user visible structure.
        /// </param>
        /// <returns>
        /// Returns the specified <see cref="IDirectoryAccess"/>, if it is
        /// not <see langword="null" />, else returns <see langword="null" />.
        /// </returns>
        public static IDirectoryAccess CreateIfNotExists(
            this IDirectoryAccess directory, bool asApplicationSystemDirectory = false)
        {
            if (directory != null)
            {
                // treatAsApplicationSystemDirectory is passed along but has no effect on how the
                // directory is created.
                CreateIfNotExists(directory.FullPath, asApplicationSystemDirectory);
            }

            return directory;
        }

        /// <summary>
        /// Creates a directory using the specified path if it does not already exist. This
        /// is an 'in depth' method, which means, that all subpath will be created as well. This
        /// differs from <see cref="IDirectoryAccess"/>.<see cref="IDirectoryAccess.Create()" />
        /// which creates only one directory.
        /// </summary>
        /// <param name="path">
        /// The path to create.
        /// </param>
        public static void CreateIfNotExists(string path)
        {
            CreateIfNotExists(path, false);
        }

        /// <summary>
        /// Creates a directory using the specified path if it does not already exist. This
        /// is an 'in depth' method, which means, that all subpath will be created as well. This
        /// differs from <see cref="IDirectoryAccess"/>.<see cref="IDirectoryAccess.Create" />
        /// which creates only one directory.
        /// </summary>
        /// <param name="path">
        /// The path to create.
        /// </param>
        /// <param name="treatAsApplicationSystemDirectory">
        /// If <see langword="true" /> the directory object is a system relevant directory. It does
        /// not represent a user visible structure.
        /// </param>
        public static void CreateIfNotExists(string path, bool treatAsApplicationSystemDirectory)
        {
            // Directory.CreateDirectory already succeeds for an existing directory, so the check
            // only skips needless work.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Creates a directory using the path encapsulated in the specified instance if it
        /// does not already exist.
        /// </summary>
        /// <param name="directory">This instance.</param>
        /// <param name="createLockFileInDirectory">
        /// If <see langword="true" /> a basic lockfile is created in the target directory. It allows to
        /// determine whether there is an active process using the directory. Moreover the method
        /// cleans up all lockfiles in the specified directory which are not managed by the current
        /// process.
        /// </param>
        /// <param name="treatAsApplicationSystemDirectory">
        /// If <see langword="true" /> the directory object is a system relevant directory. It does
        /// not represent a user visible structure.
        /// </param>
        public static void CreateIfNotExists(
            this IDirectoryAccess directory,
            bool createLockFileInDirectory,
            bool treatAsApplicationSystemDirectory)
        {
            if (!createLockFileInDirectory)
            {
                CreateIfNotExists(directory, treatAsApplicationSystemDirectory);
            }
            else
            {
                // The directory is created in depth even when it already exists, and its
                // DirectoryInfo is kept for the lock-file scan below.
                var directoryInfo = Directory.CreateDirectory(directory.FullPath);
                // Each process is identified only by its id, so a stale lock file from an earlier
                // process with the same id counts as our own.
                string lockFilePath = Path.Combine(directory.FullPath, Process.GetCurrentProcess().Id + ".lock");

                // If a file with this name already exists, no stream is opened, and so nothing
                // removes it when the process ends.
                if (!File.Exists(lockFilePath))
                {
                    // DeleteOnClose removes the lock file when the stream closes or the process
                    // ends. Keeping the stream in the static list holds it open until then.
                    DirectoryHelper.LockFiles.Add(File.Create(lockFilePath, 4096, FileOptions.DeleteOnClose));
                }

                foreach (FileInfo fileInfo in directoryInfo.EnumerateFiles())
                {
                    // Lock files of other live processes are still held open, so deleting them
                    // fails and the error is swallowed; only orphaned lock files actually go.
                    if (!string.Equals(fileInfo.FullName, lockFilePath, StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            if (string.Equals(fileInfo.Extension, ".lock", StringComparison.OrdinalIgnoreCase))
                            {
                                fileInfo.Delete();
                            }
                        }
                        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// List of lockfiles. To remain <see langword="static" /> because if, the object goes
        /// out of scope, the lockfiles will be disposed making no sense anymore.
        /// </summary>
        private static readonly List<FileStream> LockFiles = new List<FileStream>();
    }
}

namespace torneTec.Veos.Libraries.VeosCore.FileSystem
{
    using System;
    using System.IO;

    /// <summary>
    /// The file access class.
    /// </summary>
    public class FileAccess : FileSystemAccess<FileInfo>, IFileAccess
    {
        /// <summary>
        /// Size of the buffer used to copy stream content into the file.
        /// </summary>
        private const int FileStreamBufferSize = 4096;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileAccess"/> class.
        /// </summary>
        /// <param name="parent">Directory to create file in.</param>
        /// <param name="name">The complete name of the file including extensions.</param>
        public FileAccess(IDirectoryAccess parent, string name)
            : base(name, parent)
        {
            // nothing to do here.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileAccess"/> class.
        /// </summary>
        /// <param name="parent">Directory to create file in.</param>
        /// <param name="nameWithoutExtension">
        /// The name of the file without any extensions.
        /// </param>
        /// <param name="extension">The extensions which should be added for this file instance.</param>
        public FileAccess(IDirectoryAccess parent, string nameWithoutExtension, Extensions extension)
            : base(nameWithoutExtension + extension.ToFileExtension(), parent)
        {
            // nothing to do here.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileAccess"/> class.  
        /// </summary>
        /// <param name="wrapper">The object to manage by this <see cref="FileAccess"/> instance.</param>
        public FileAccess(FileInfo wrapper)
            : base(wrapper)
        {
            // nothing to do here.
        }

        /// <inheritdoc/>
        public override bool IsReadOnly
        {
            get
            {
                return this.WrapperObject.IsReadOnly;
            }

            set
            {
                this.WrapperObject.IsReadOnly = value;
            }
        }

        /// <inheritdoc/>
        public override void Clear()
        {
            // This throws if the file does not exist yet, because FileInfo.Delete is only a no-op
            // for paths that are missing; the call fails if the directory is missing.
            this.Delete();
            this.Create();
        }

        /// <inheritdoc/>
        public override void Create()
        {
            // Create returns an open stream, which is closed at once so the file is not left
            // locked.
            this.WrapperObject.Create().Close();
        }

        /// <inheritdoc/>
        public override void Delete()
        {
            this.WrapperObject.Delete();
        }

        /// <inheritdoc/>
        public Stream ReadFile()
        {
            return this.WrapperObject.OpenRead();
        }

        /// <inheritdoc/>
        public void WriteFile(Stream stream)
        {
            // create a backup copy as temporary file
            string backupFileName = Path.GetTempFileName();
            bool successfulTransaction = false;

            try
            {
                if (File.Exists(backupFileName))
                {
                    File.Delete(backupFileName);
                }

                if (this.Exists)
                {
                    // The current content is kept in the temp file so it can be restored if
                    // copying the stream fails.
                    this.WrapperObject.CopyTo(backupFileName);
                    this.WrapperObject.Delete();
                }

                // transfer file content from specified stream object to file respectively backup copy if stream
                // transfer fails
                using (var targetStream = this.WrapperObject.Create())
                {
                    int numberOfBytesRead;
                    byte[] bytes = new byte[FileStreamBufferSize];
                    // The stream is read from its current position to the end and is not rewound
                    // or closed here.
                    while ((numberOfBytesRead = stream.Read(bytes, 0, FileStreamBufferSize)) != 0)
                    {
                        targetStream.Write(bytes, 0, numberOfBytesRead);
                    }
                }

                successfulTransaction = true;
            }
            finally
            {
                try
                {
                    // On failure a partly written target is replaced by the backup. If there was
                    // no original file, the copy fails and its exception is swallowed, so a
                    // partial file is removed and nothing is restored.
                    if (!successfulTransaction)
                    {
                        // try to restore backup copy
                        if (File.Exists(this.FullPath))
                        {
                            File.Delete(this.FullPath);
                        }

                        File.Copy(backupFileName, this.FullPath);
                    }

                    File.Delete(backupFileName);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }
    }
}

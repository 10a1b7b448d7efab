namespace torneTec.Veos.Libraries.VeosCore.FileSystem
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Implements a simple management of directories. Directories exist which will not be managed
    /// by this class. Therefore a type filter has to be used for every collection.
    /// </summary>
    public class DirectoryAccess : FileSystemAccess<DirectoryInfo>, IDirectoryAccess
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryAccess"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the directory. If a parent directory is specified as well, the directory is created relative to the
        /// specified parent directory.
        /// </param>
        public DirectoryAccess(string name)
            : this(name, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryAccess"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the directory. If a parent directory is specified as well, the directory is created relative to the
        /// specified parent directory.
        /// </param>
        /// <param name="parentDirectory">
        /// The parent directory where the directory should be created, if the specified name is a relative path. If the specified
        /// name is an absolute path, this parameter is ignored.
        /// </param>
        public DirectoryAccess(string name, IDirectoryAccess parentDirectory)
            : base(name, parentDirectory)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryAccess"/> class.  
        /// </summary>
        /// <param name="info">An existing directory object to manage by this class instance.</param>
        public DirectoryAccess(DirectoryInfo info)
            : base(info)
        {
        }

        /// <summary>
        /// Gets a <see cref="IDirectoryAccess"/> instance that is associated with the requested path if it exists. If none exists, a new instance is created.
        /// </summary>
        /// <param name="fullPath">the full path to the directory.</param>
        /// <returns>A <see cref="IDirectoryAccess"/> instance under the requested path.</returns>
        /// <remarks>
        /// If a directory exists under a specified path, a <see cref="IDirectoryAccess"/> instance pointing to this directory is returned, otherwise a new <see cref="IDirectoryAccess"/> instance allowing access to directory
        /// properties and methods in general is returned.
        /// </remarks>
        public static IDirectoryAccess GetDirectoryAccess(string fullPath)
        {
            return new DirectoryAccess(fullPath);
        }

        /// <inheritdoc/>
        public override void Create()
        {
            this.WrapperObject.Create();
        }

        /// <inheritdoc/>
        public override void Clear()
        {
            // The lists are taken as snapshots before deleting, so removing entries does not
            // disturb the enumeration.
            this.ListFiles().ToList().ForEach(item => item.Delete());
            // Subdirectories are deleted recursively through Delete(). Read-only files in them are
            // not cleared here and can make this throw.
            this.ListDirectories().ToList().ForEach(item => item.Delete());
        }

        /// <inheritdoc/>
        public override void Delete()
        {
            // The delete is recursive and throws if the directory does not exist.
            this.WrapperObject.Delete(true);
        }

        /// <inheritdoc/>
        public void Delete(bool removeReadOnlyFiles)
        {
            if (removeReadOnlyFiles)
            {
                // This must run before the recursive delete, which fails on read-only files.
                this.RemoveReadOnlyFileAttributes(this.WrapperObject);
            }

            this.Delete();
        }

        /// <inheritdoc/>
        public IFileAccess CreateFile(string fileName, Extensions fileExtension)
        {
            // The extension is appended as given, so a name that already ends in ".ssd" gets it
            // twice.
            fileName += fileExtension.ToFileExtension();
            var result = new FileAccess(this, fileName);
            // Create opens and closes the file, which truncates any existing file with that name.
            result.Create();
            return result;
        }

        /// <inheritdoc/>
        public IFileAccess[] ListFiles(Func<FileInfo, bool> filter)
        {
            var fileList = new List<IFileAccess>();

            foreach (var file in this.WrapperObject.GetFiles())
            {
                if (filter == null || filter(file))
                {
                    fileList.Add(new FileAccess(file));
                }
            }

            return fileList.ToArray();
        }

        /// <inheritdoc/>
        public IFileAccess[] ListFiles()
        {
            return this.ListFiles(null);
        }

        /// <inheritdoc/>
        public IDirectoryAccess[] ListDirectories(Func<DirectoryInfo, bool> filter)
        {
            var directories = new List<IDirectoryAccess>();

            foreach (var directory in this.WrapperObject.GetDirectories())
            {
                if (filter == null || filter(directory))
                {
                    directories.Add(new DirectoryAccess(directory));
                }
            }

            return directories.ToArray();
        }

        /// <inheritdoc/>
        public IDirectoryAccess[] ListDirectories()
        {
            return this.ListDirectories(null);
        }

        internal static DirectoryAccess GetDirectoryAccessObject(FileSystemInfo infoObject)
        {
            DirectoryInfo parentInfo;

            switch (infoObject)
            {
                case FileInfo fileInfo: parentInfo = fileInfo.Directory; break;
                case DirectoryInfo directoryInfo: parentInfo = directoryInfo.Parent; break;
                default: return null;
            }

            // Null is returned for a root, whose parent is null, and for any other FileSystemInfo
            // subtype.
            return parentInfo != null ? new DirectoryAccess(parentInfo) : null;
        }

        private void RemoveReadOnlyFileAttributes(DirectoryInfo directory)
        {
            // This only clears the flag on files, including those in all subdirectories; read-only
            // directories keep their attributes.
            foreach (var fileInfo in directory.GetFiles("*", SearchOption.AllDirectories))
            {
                fileInfo.IsReadOnly = false;
            }
        }
    }
}

namespace torneTec.Veos.Libraries.VeosCore.FileSystem
{
    using System;
    using System.IO;

    /// <summary>
    /// Represents access to a file system object or a directory object in specific. The
    /// object could be accessed, deleted and created, <see cref="Clear" /> clears the
    /// content of the represented object.
    /// </summary>
    /// <typeparam name="TFileSystemObject">
    /// Enables access for objects derrived from the specified type
    /// (<see cref="FileSystemInfo" />).
    /// </typeparam>
    /// <remarks>
    /// This class implements common facilities for all file and directory based operating system
    /// operations starting with trying to create an object until ensuring that a given object does
    /// not exist.
    /// </remarks>
    public abstract class FileSystemAccess<TFileSystemObject> : IFileSystemAccess
        where TFileSystemObject : FileSystemInfo
    {
        /// <summary>
        /// Wrapped object.
        /// </summary>
        private readonly TFileSystemObject wrapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileSystemAccess{T}"/> class.
        /// </summary>
        /// <param name="name">Name or path identifier for the file system object.</param>
        /// <param name="parent">
        /// Parent directory which should contain the file system object, if the specified name
        /// does not already contain a path specification.
        /// </param>
        protected FileSystemAccess(string name, IDirectoryAccess parent)
        {
            var objectPath = name;

            if (parent != null)
            {
                // Path.Combine drops the parent when name is already rooted, so an absolute name
                // overrides the parent.
                objectPath = Path.Combine(parent.FullPath, objectPath);
            }

            // can't do it other way as the type of argument (FileInfo or DirectoryInfo)
            // is only known at runtime.
            this.wrapper = (TFileSystemObject)Activator.CreateInstance(typeof(TFileSystemObject), objectPath);

            // Without an explicit parent, the parent is taken from the resolved full path. It is
            // null only for a root.
            if (parent == null)
            {
                var path = Path.GetDirectoryName(this.wrapper.FullName);

                if (path != null)
                {
                    // GetDirectoryAccess is handed the parent path and returns an access object
                    // for that path.
                    parent = DirectoryAccess.GetDirectoryAccess(path) ?? new DirectoryAccess(path);
                }
            }

            this.Parent = parent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileSystemAccess{T}"/> class.
        /// </summary>
        /// <param name="infoObject">InfoObject to manage by this instance.</param>
        protected FileSystemAccess(TFileSystemObject infoObject)
        {
            this.wrapper = infoObject;
            this.Parent = DirectoryAccess.GetDirectoryAccessObject(infoObject);
        }

        /// <inheritdoc/>
        public virtual bool Exists
        {
            get
            {
                return this.WrapperObject.Exists;
            }
        }

        /// <inheritdoc/>
        public virtual bool IsReadOnly
        {
            get
            {
                // System files also count as read-only here, though FileAccess overrides this to
                // check only the read-only flag.
                return ((this.WrapperObject.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                       || ((this.WrapperObject.Attributes & FileAttributes.System) == FileAttributes.System);
            }

            // Setting this has no effect unless a derived type overrides it, as FileAccess does.
            set
            {
                // Do nothing by default. Override if we need the setter
            }
        }

        /// <inheritdoc/>
        public virtual string FullPath
        {
            get
            {
                return this.WrapperObject.FullName;
            }
        }

        /// <inheritdoc/>
        public string Name
        {
            get
            {
                return this.WrapperObject.Name;
            }
        }

        /// <inheritdoc/>
        public IDirectoryAccess Parent { get; }

        /// <inheritdoc/>
        public bool IsRoot
        {
            get
            {
                // This is true only when no parent could be worked out, which is the case for a
                // drive or filesystem root.
                return this.Parent == null;
            }
        }

        /// <summary>
        /// Gets the wrapped filesystem info object for this instance.
        /// </summary>
        /// <returns>
        /// The filesystem info object.
        /// </returns>
        /// <remarks>
        /// The returned value is a refreshed instance of the encapsulated object. That means, that the object is
        /// always up to date.
        /// </remarks>
        protected TFileSystemObject WrapperObject
        {
            get
            {
                // Refresh runs on every access so that Exists, Attributes and similar properties
                // show the current disk state rather than cached values.
                this.wrapper.Refresh();
                return this.wrapper;
            }
        }

        /// <inheritdoc/>
        public abstract void Clear();

        /// <inheritdoc/>
        public abstract void Create();

        /// <inheritdoc/>
        public abstract void Delete();

        /// <summary>
        /// Gets the <see cref="string"/> representation of this instance.
        /// </summary>
        /// <returns>The <see cref="string"/> representation of this instance.</returns>
        public override string ToString()
        {
            return this.FullPath;
        }
    }
}

/*
 * Members shared by file and directory handles: existence, read-only flag, path and name, parent
 * directory, and create, clear and delete operations.
 */
namespace torneTec.Veos.Libraries.VeosCore.FileSystem
{
    public interface IFileSystemAccess
    {
        bool Exists { get; }

        bool IsReadOnly { get; set; }

        string FullPath { get; }

        string Name { get; }

        IDirectoryAccess Parent { get; }

        bool IsRoot { get; }

        void Clear();

        void Create();

        void Delete();
    }
}

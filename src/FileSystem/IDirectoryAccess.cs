/*
 * Directory handle that creates files from a name plus an Extensions value and lists its files,
 * optionally filtered by FileInfo.
 */
using System;
using System.IO;

namespace torneTec.Veos.Libraries.VeosCore.FileSystem
{
    public interface IDirectoryAccess : IFileSystemAccess
    {
        IFileAccess CreateFile(string fileName, Extensions fileExtension);

        IFileAccess[] ListFiles(Func<FileInfo, bool> filter);

        IFileAccess[] ListFiles();
    }
}

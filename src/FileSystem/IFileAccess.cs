/*
 * File handle whose content is read and written as streams.
 */
using System.IO;

namespace torneTec.Veos.Libraries.VeosCore.FileSystem
{
    public interface IFileAccess : IFileSystemAccess
    {
        Stream ReadFile();

        void WriteFile(Stream stream);
    }
}

namespace torneTec.Veos.Libraries.VeosCore.FileSystem
{
    /// <summary>
    /// Defines a factory which allows obtaining file access classes according to its content like VPU object files.
    /// </summary>
    public static class FileAccessFactory
    {
        /// <summary>
        /// Creates a new SSD file wrapper in the specified directory.
        /// </summary>
        /// <param name="ssdFileName">The name of the SSD file without any extensions.</param>
        /// <param name="directoryAccess">The directory within the file should be created.</param>
        /// <returns>
        /// The SSD file wrapper.
        /// </returns>
        public static IFileAccess CreateSsd(string ssdFileName, DirectoryAccess directoryAccess)
        {
            return directoryAccess.CreateFile(ssdFileName, Extensions.ssd);
        }

        /// <summary>
        /// Creates a new VPU file wrapper in the specified directory.
        /// </summary>
        /// <param name="vpuFileName">The name of the VPU file without any extensions.</param>
        /// <param name="directoryAccess">The directory within the file should be created.</param>
        /// <returns>
        /// The VPU file wrapper.
        /// </returns>
        public static IFileAccess CreateVpu(string vpuFileName, DirectoryAccess directoryAccess)
        {
            return directoryAccess.CreateFile(vpuFileName, Extensions.vpu);
        }
    }
}

namespace torneTec.Veos.Libraries.VeosCore.Logging
{
    /// <summary>
    /// Starts logging to a file, appending or overwriting.
    /// </summary>
    public interface ILogFile
    {
        void Start(string filePath, bool append);

        void Stop();
    }
}

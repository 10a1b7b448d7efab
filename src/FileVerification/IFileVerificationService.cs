/*
 * Computes a file's hash as a string and checks a file against an expected hash string.
 */
namespace torneTec.Veos.Libraries.VeosCore.FileVerification
{
    public interface IFileVerificationService
    {
        string CreateHashForFile(string fileName);

        bool VerifyHashForFile(string hashValue, string fileName);
    }
}

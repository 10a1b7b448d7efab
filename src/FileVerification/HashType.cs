/*
 * Hash algorithms selectable for file verification: SHA-1 or SHA-512.
 */
namespace torneTec.Veos.Libraries.VeosCore.FileVerification
{
    public enum HashType
    {
        SHA1,
        SHA512
    }
}

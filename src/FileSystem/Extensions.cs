/*
 * File extensions that IDirectoryAccess.CreateFile accepts, written as lowercase enum names.
 */
namespace torneTec.Veos.Libraries.VeosCore.FileSystem
{    
    public enum Extensions
    {
        vpu,
        ssd,
        osa,
        osv,
        xml,
        a2l,
        trc
    }
}

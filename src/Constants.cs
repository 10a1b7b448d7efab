/*
 * Identity of this library, with the same names as the module fields of IVeosBaseMessage.
 */
namespace torneTec.Veos.Libraries.VeosCore
{
    internal static class Constants
    {
        public const string ModuleName = "VeosCore";

        public const int MainModuleNumber = 99;

        public const int SubModuleNumber = 1530;
    }
}

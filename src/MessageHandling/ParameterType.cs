/*
 * Whether a message parameter is plain or links to a path or a GUID.
 */
namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
    public enum ParameterType
    {
        Normal,
        PathLink,
        GuidLink
    }
}

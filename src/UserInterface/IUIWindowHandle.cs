/*
 * Wraps a window handle as an untyped object.
 */
namespace torneTec.Veos.Libraries.VeosCore.UserInterface
{
    public interface IUIWindowHandle
    {
        object WindowsHandle { get; }
    }
}

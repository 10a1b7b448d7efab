/*
 * Answers a message dialog can return.
 */
namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
    public enum DialogResultCode
    {
        None,
        OK,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No,
        /// <summary>
        /// Close is fixed at 100, while the other codes run sequentially from 0 to 7.
        /// </summary>
        Close = 100
    }
}

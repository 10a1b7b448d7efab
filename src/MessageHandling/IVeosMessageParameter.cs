/*
 * Message parameter that holds a value and a link value, typed by ParameterType.
 */
namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
    public interface IVeosMessageParameter
    {
        ParameterType ParameterType { get; }

        object Value { get; }

        object LinkValue { get; }
    }
}

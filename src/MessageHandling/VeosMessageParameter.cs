using System;

namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
  /// <summary>
  /// Implementation of IVeosMessageParameter interface.
  /// </summary>
  [Serializable]
  public class VeosMessageParameter : IVeosMessageParameter
  {
    /// <inheritdoc />
    public object LinkValue { get; set; }

    /// <inheritdoc />
    public ParameterType ParameterType { get; set; }

    /// <summary>Value this parameter has.</summary>
    public object Value { get; set; }
  }
}

/*
 * Serves as the shared placeholder that message parameters store when their value is null. Each
 * conversion returns a neutral value: false, a space, zero, DateTime.MinValue or empty text, while
 * ToType throws InvalidOperationException.
 */
using System;

namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
  /// <summary>
  /// Empty value implementation. It is to be used as a default value type.
  /// </summary>
  [Serializable]
  public class VeosMessageParameterValue : IConvertible
  {
    /// <summary>
    /// Private, so the Lazy instance behind Empty is the only object of this type.
    /// </summary>
    private VeosMessageParameterValue()
    {
    }

    /// <summary>
    /// Created on the first read of Empty, and Lazy's default mode builds it only once even when
    /// threads race.
    /// </summary>
    private static readonly Lazy<VeosMessageParameterValue> Instance = new Lazy<VeosMessageParameterValue>(
      delegate () { return new VeosMessageParameterValue(); });

    /// <summary>Shared empty value.</summary>
    public static VeosMessageParameterValue Empty => Instance.Value;

    #region IConvertible Members

    /// <summary>
    /// Object rather than a primitive code, since the value stands for no built-in type.
    /// </summary>
    public TypeCode GetTypeCode() => TypeCode.Object;

    #region conversion methods

    public bool ToBoolean(IFormatProvider provider) => false;

    public Char ToChar(IFormatProvider provider) => ' ';

    public SByte ToSByte(IFormatProvider provider) => 0;

    public Byte ToByte(IFormatProvider provider) => 0;

    public Int16 ToInt16(IFormatProvider provider) => 0;

    public UInt16 ToUInt16(IFormatProvider provider) => 0;

    public Int32 ToInt32(IFormatProvider provider) => 0;

    public UInt32 ToUInt32(IFormatProvider provider) => 0;

    public Int64 ToInt64(IFormatProvider provider) => 0;

    public UInt64 ToUInt64(IFormatProvider provider) => 0;

    public Single ToSingle(IFormatProvider provider) => 0.0f;

    public Double ToDouble(IFormatProvider provider) => 0.0;

    public Decimal ToDecimal(IFormatProvider provider) => 0m;

    public DateTime ToDateTime(IFormatProvider provider) => DateTime.MinValue;

    /// <summary>
    /// Matches the parameterless ToString override, which string.Format uses here, so a placeholder
    /// such as %1 bound to this value is replaced by nothing.
    /// </summary>
    public String ToString(IFormatProvider provider) => string.Empty;

    #endregion conversion methods

    #endregion IConvertible Members

    /// <inheritdoc />
    public override string ToString() => string.Empty;

    /// <inheritdoc />
    public Object ToType(Type conversionType, IFormatProvider provider) => throw new InvalidOperationException();
  }
}

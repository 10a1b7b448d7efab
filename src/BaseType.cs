/*
 * Primitive base data types, named by kind and bit width, plus a pointer.
 */
namespace torneTec.Veos.Libraries.VeosCore
{
    public enum BaseType
    {
        Bool,
        UInt8,
        UInt16,
        UInt32,
        Int8,
        Int16,
        Int32,
        Float32,
        Float64,
        Pointer
    }
}

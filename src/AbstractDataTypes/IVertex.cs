/*
 * Vertex carrying only data; the covariant T lets IVertex<Derived> serve as IVertex<Base>.
 */
namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes
{
    public interface IVertex<out T>
    {
        T Data { get; }
    }
}

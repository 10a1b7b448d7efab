/*
 * Converts a read-only graph into a tree rooted at a given vertex, and exposes the conditions it
 * checks before and after the conversion.
 */
using torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Converters.Conditions;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Converters
{
    public interface IGraphTreeConverter<T>
    {
        IConversionPreConditions<T> PreConditions { get; }

        IConversionPostConditions<T> PostConditions { get; }

        ITree<T> CreateTree(IReadOnlyGraph<T> graph, IVertex<T> root);
    }
}

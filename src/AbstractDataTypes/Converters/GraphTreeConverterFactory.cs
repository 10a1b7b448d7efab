/*
 * Builds graph-to-tree converters that differ only in their condition set, with one instance
 * serving as both pre- and post-conditions. NullCondition accepts everything, SimpleConditions
 * checks existence and rooting, and FullConditions also requires the root to pass the arborescence
 * test.
 */
using torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Converters.Conditions;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Converters
{
    public class GraphTreeConverterFactory
    {
        public IGraphTreeConverter<T> CreateUncheckedGraphTreeConverter<T>()
        {
            var condition = new NullCondition<T>();

            return new GraphToTreeConverter<T>(condition, condition);
        }

        public IGraphTreeConverter<T> CreateSimpleGraphTreeConverter<T>()
        {
            var condition = new SimpleConditions<T>();

            return new GraphToTreeConverter<T>(condition, condition);
        }

        public IGraphTreeConverter<T> CreateFullCheckedGraphTreeConverter<T>()
        {
            var condition = new FullConditions<T>();

            return new GraphToTreeConverter<T>(condition, condition);
        }
    }
}

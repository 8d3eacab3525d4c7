using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// The filters of an entity that do not depend on a row.
    /// </summary>
    public class FilterFactory<EF>
        where EF : EntityFieldCollection
    {
        private readonly EF fields;

        public FilterFactory(EF fields)
        {
            this.fields = fields;
        }

        /// <summary>
        /// The filter that no row satisfies.
        /// </summary>
        public FilterObject False
        {
            get
            {
                var filter = new FilterObject();
                filter.Add(fields.PK, CompareOperator.Always, false);
                return filter;
            }
        }
    }
}

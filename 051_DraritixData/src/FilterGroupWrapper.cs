/*
 * Converts a FilterGroup to and from a form holding one FilterWrapper per filter plus the group's
 * logical operator; rebuilding needs the EntityFieldCollection so each filter can resolve its
 * field name.
 */
using System.Collections.Generic;

namespace Draritix.Data
{
    public class FilterGroupWrapper
    {
        public FilterGroupWrapper()
        {
            this.Filters = new List<Providers.FilterWrapper>();
        }

        public FilterGroupWrapper(FilterGroup filterGroup) : this()
        {
            // Filters are wrapped one at a time, in their original order.
            foreach (var item in filterGroup.Filters)
                this.Filters.Add(new Providers.FilterWrapper(item));

            this.LogicalOperator = filterGroup.LogicalOperator;
        }

        public List<Providers.FilterWrapper> Filters { get; private set; }

        public LogicalOperator LogicalOperator { get; set; }

        /// <summary>
        /// LogicalOperator is copied back here, so the rebuilt group keeps the wrapped group's
        /// operator.
        /// </summary>
        public FilterGroup ToFilterGroup(EntityFieldCollection entityFields)
        {
            FilterGroup filterGroup = new FilterGroup(this.LogicalOperator);

            // Each wrapper becomes a Filter again against the same entityFields and is appended in
            // list order.
            foreach (var item in this.Filters)
                filterGroup.Filters.Add(item.ToFilter(entityFields));

            return filterGroup;
        }
    }
}

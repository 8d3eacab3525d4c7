/*
 * Converts a FilterObject to and from a form that keeps fields as names and filter groups and sort
 * expressions as wrappers. The copying constructor flattens each group, select field and sort
 * expression; ToFilterObject rebuilds them, resolving names through the given
 * EntityFieldCollection, and copies the fetch flags, paging values and PointInTime unchanged.
 */
using System;
using System.Collections.Generic;
using Conversions;

namespace Draritix.Data
{
    public class FilterObjectWrapper
    {
        public FilterObjectWrapper()
        {
            this.FilterGroups = new List<FilterGroupWrapper>();
            this.SelectFields = new List<string>();
            this.SortExpressions = new List<Providers.SortExpressionWrapper>();
        }

        public FilterObjectWrapper(FilterObject filterObject) : this()
        {
            this.FetchAll = filterObject.FetchAll;
            this.FetchDefault = filterObject.FetchDefault;

            foreach (var item in filterObject.FilterGroups)
                this.FilterGroups.Add(new FilterGroupWrapper(item));

            this.NumberOfRows = filterObject.NumberOfRows;
            this.PointInTime = filterObject.PointInTime;

            // A select field equal to EntityFieldHolder.Field is left out, so the name list holds
            // only the other fields, in their original order.
            foreach (var item in filterObject.SelectFields)
                if(EntityFieldComparison.NotEquals(item, EntityFieldHolder.Field))
                    this.SelectFields.Add(item.FieldName);

            foreach (var item in filterObject.SortExpressions)
                this.SortExpressions.Add(new Providers.SortExpressionWrapper(item));

            this.StartIndex = filterObject.StartIndex;
        }

        public bool FetchAll { get; set; }

        public bool FetchDefault { get; set; }

        public List<FilterGroupWrapper> FilterGroups { get; private set; }

        public int NumberOfRows { get; set; }

        public DateTime? PointInTime { get; set; }

        public List<string> SelectFields { get; private set; }

        public int StartIndex { get; set; }

        public List<Providers.SortExpressionWrapper> SortExpressions { get; private set; }

        public FilterObject ToFilterObject(EntityFieldCollection entityFields)
        {
            FilterObject filterObject = new FilterObject();

            foreach (var item in this.FilterGroups)
                filterObject.FilterGroups.Add(item.ToFilterGroup(entityFields));

            filterObject.FetchAll = FetchAll;
            filterObject.FetchDefault = FetchDefault;
            filterObject.NumberOfRows = NumberOfRows;
            filterObject.PointInTime = PointInTime;

            foreach (var item in this.SelectFields)
            {
                // Null or empty names are skipped before lookup; for example, the names Name, an
                // empty string and Id lead to GetField calls for Name and Id only.
                if (!string.IsNullOrEmpty(item))
                {
                    EntityField field = entityFields.GetField(item);
                    // A lookup result equal to EntityFieldHolder.Field is not added, so the
                    // rebuilt list can be shorter than SelectFields.
                    if(EntityFieldComparison.NotEquals(field, EntityFieldHolder.Field))
                        filterObject.SelectFields.Add(field);
                }
            }

            // Sort expressions are resolved against the same entityFields and kept in their order.
            foreach (var item in this.SortExpressions)
                filterObject.SortExpressions.Add(item.ToSortExpression(entityFields));

            filterObject.StartIndex = StartIndex;

            return filterObject;
        }
    }
}

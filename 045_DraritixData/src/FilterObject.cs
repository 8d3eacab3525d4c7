using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data
{
   /// <summary>
   /// What the entity layer asks of a provider in its older form: the filters in groups, the fields to
   /// select, the order and the page of rows.
   /// </summary>
   public class FilterObject : ICloneable
   {
      /// <summary>
      /// Constructs an empty filter, which selects all rows.
      /// </summary>
      public FilterObject()
      {
         FilterGroups = new FilterGroups();
         SelectFields = new List<EntityField>();
         SortExpressions = new List<KeyValuePair<EntityField, SortDirection>>();
      }

      /// <summary>
      /// Creates a filter object with the given filters in its default group.
      /// </summary>
      public FilterObject(params Filter[] filters)
         : this()
      {
         foreach (Filter filter in filters)
         {
            Add(filter);
         }
      }

      /// <summary>
      /// The groups of filters; filters added directly go into the default group.
      /// </summary>
      public FilterGroups FilterGroups { get; private set; }

      /// <summary>
      /// Fields to select; all fields when empty.
      /// </summary>
      public List<EntityField> SelectFields { get; set; }

      /// <summary>
      /// Fields to order by, in order, with their direction.
      /// </summary>
      public List<KeyValuePair<EntityField, SortDirection>> SortExpressions { get; private set; }

      /// <summary>
      /// Maximum number of rows; 0 for all rows.
      /// </summary>
      public int NumberOfRows { get; set; }

      /// <summary>
      /// Index of the first row to return.
      /// </summary>
      public int StartIndex { get; set; }

      /// <summary>
      /// Number of rows without paging.
      /// </summary>
      public int CountUnPaged { get; set; }

      /// <summary>
      /// Moment in time the rows are asked for; null for now.
      /// </summary>
      public DateTime? PointInTime { get; set; }

      /// <summary>
      /// Number of filters in all groups.
      /// </summary>
      public int FilterCount => FilterGroups.Sum(g => g.Filters.Count);

      /// <summary>
      /// Adds a filter to the default group; returns the filter.
      /// </summary>
      public Filter Add(Filter filter)
      {
         FilterGroups.Default.Add(filter);
         return filter;
      }

      /// <summary>
      /// Adds a filter on a field to the default group; returns the filter.
      /// </summary>
      public Filter Add(EntityField field, CompareOperator compareOperator, object val, EquationOperation equationOperation = EquationOperation.None)
      {
         return Add(new Filter(field, compareOperator, val, null, LogicalOperator.And, null, equationOperation));
      }

      /// <summary>
      /// Adds a filter on a field with a logical operator to the default group; returns the filter.
      /// </summary>
      public Filter Add(EntityField field, CompareOperator compareOperator, object val, LogicalOperator logicalOperator, EquationOperation equationOperation = EquationOperation.None)
      {
         return Add(new Filter(field, compareOperator, val, null, logicalOperator, null, equationOperation));
      }

      /// <summary>
      /// Adds a filter on a field with a second value (the upper bound of a range) and a logical operator to the
      /// default group; returns the filter.
      /// </summary>
      public Filter Add(EntityField field, CompareOperator compareOperator, object val, object val2, LogicalOperator logicalOperator = LogicalOperator.And, EquationOperation equationOperation = EquationOperation.None)
      {
         return Add(new Filter(field, compareOperator, val, val2, logicalOperator, null, equationOperation));
      }

      /// <summary>
      /// Adds a filter on a field whose values come from a sub-filter on another entity.
      /// </summary>
      public void AddWithSubFilter(EntityField field, CompareOperator compareOperator, SubFilterObject subFilterObject, LogicalOperator logicalOperator = LogicalOperator.And)
      {
         FilterGroups.Default.Add(new Filter(field, compareOperator, null, null, logicalOperator, subFilterObject));
      }

      /// <summary>
      /// Adds a field to order by.
      /// </summary>
      public void AddSort(EntityField field, SortDirection sortDirection = SortDirection.Ascending)
      {
         SortExpressions.Add(new KeyValuePair<EntityField, SortDirection>(field, sortDirection));
      }

      /// <summary>
      /// Makes a deep copy of the filter groups and copies the other settings.
      /// </summary>
      public virtual FilterObject Clone()
      {
         var result = (FilterObject)MemberwiseClone();

         result.FilterGroups = FilterGroups.Clone();
         result.SelectFields = SelectFields == null ? null : new List<EntityField>(SelectFields);
         result.SortExpressions = new List<KeyValuePair<EntityField, SortDirection>>(SortExpressions);

         return result;
      }

      object ICloneable.Clone()
      {
         return this.Clone();
      }

      /// <summary>
      /// A new empty filter, which selects all rows, for a caller that has no filter to give.
      /// </summary>
      public static FilterObject SafeEmpty => new FilterObject();

      /// <summary>
      /// A filter that a row meets when it meets both: a copy of the first, with the groups of the second added
      /// after its own, the first of them joined with And. Neither filter is changed.
      /// </summary>
      public static FilterObject Merge(FilterObject first, FilterObject second)
      {
         var result = first.Clone();
         var added = second.FilterGroups.Clone();

         for (int i = 0; i < added.Count; i++)
         {
            if (i == 0)
            {
               added[i].LogicalOperator = LogicalOperator.And;
            }

            result.FilterGroups.Add(added[i]);
         }

         return result;
      }
   }
}

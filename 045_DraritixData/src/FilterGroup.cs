using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data
{
   /// <summary>
   /// A set of filters combined with one LogicalOperator, which defaults to And.
   /// </summary>
   /// <remarks>
   /// A group holds simple filters on database columns and nested groups. Each simple filter and each nested group
   /// carries the operator that joins it to the item before it; the simple filters come first, then the nested groups.
   /// The operator of the group itself joins the group to the group before it. The filters on entity fields
   /// (<see cref="Filters"/>) belong to the older filter model of <see cref="FilterObject"/>.
   /// </remarks>
   public class FilterGroup: ICloneable
   {
      private FilterParameters filters;
      private LogicalOperator logicalOperator;
      private SimpleFilters simpleFilters = new SimpleFilters();
      private FilterGroups filterGroups = new FilterGroups();

      public FilterGroup()
         : this(LogicalOperator.And)
      {
      }

      public FilterGroup(LogicalOperator logicalOperator)
      {
         filters = new FilterParameters();
         this.logicalOperator = logicalOperator;
      }

      public FilterGroup(GlobalState owner, ExecutionOptions executionOptions)
         : this(LogicalOperator.And)
      {
      }

      public FilterGroup(GlobalState owner, ExecutionOptions executionOptions, LogicalOperator logicalOperator)
         : this(logicalOperator)
      {
      }

      /// <summary>
      /// A group holding the given groups as nested groups, each with its own operator.
      /// </summary>
      public FilterGroup(GlobalState owner, ExecutionOptions executionOptions, LogicalOperator logicalOperator, IEnumerable<FilterGroup> filterGroups)
         : this(logicalOperator)
      {
         if (filterGroups != null)
         {
            this.filterGroups.AddRange(filterGroups);
         }
      }

      /// <summary>
      /// The filters on database columns of this group, without those of the nested groups.
      /// </summary>
      public SimpleFilters SimpleFilters
      {
         get { return simpleFilters; }
      }

      /// <summary>
      /// The nested groups.
      /// </summary>
      public FilterGroups FilterGroups
      {
         get { return filterGroups; }
      }

      public void Add(GlobalState owner, ExecutionOptions executionOptions, SimpleFilter filter)
      {
         SimpleFilters.Add(filter);
      }

      /// <summary>
      /// Adds a simple filter on the column, joined with And.
      /// </summary>
      public void Add(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn field, CompareOperator compareOperator, object val, EquationOperation equationOperation = EquationOperation.None)
      {
         Add(owner, executionOptions, new SimpleFilter(owner, executionOptions, field, compareOperator, val, null, LogicalOperator.And, null, equationOperation));
      }

      /// <summary>
      /// Adds a simple filter on the column, joined with the logical operator.
      /// </summary>
      public void Add(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn field, CompareOperator compareOperator, object val, LogicalOperator logicalOperator, EquationOperation equationOperation = EquationOperation.None)
      {
         Add(owner, executionOptions, new SimpleFilter(owner, executionOptions, field, compareOperator, val, null, logicalOperator, null, equationOperation));
      }

      public void AddFilterGroup(FilterGroup filterGroup)
      {
         FilterGroups.Add(filterGroup);
      }

      /// <summary>
      /// Adds a nested group, which gets the operator that joins it to the item before it.
      /// </summary>
      public void AddFilterGroup(FilterGroup filterGroup, LogicalOperator logicalOperator)
      {
         filterGroup.LogicalOperator = logicalOperator;
         FilterGroups.Add(filterGroup);
      }

      /// <summary>
      /// All simple filters of this group and of the nested groups, depth first.
      /// </summary>
      public IEnumerable<SimpleFilter> GetAllFilters()
      {
         foreach (SimpleFilter simpleFilter in SimpleFilters)
         {
            yield return simpleFilter;
         }

         foreach (FilterGroup filterGroup in FilterGroups)
         {
            foreach (SimpleFilter simpleFilter in filterGroup.GetAllFilters())
            {
               yield return simpleFilter;
            }
         }
      }

      /// <summary>
      /// Whether this group or a nested group holds a simple filter.
      /// </summary>
      public bool HasAnyFilter
      {
         get { return SimpleFilters.Count > 0 || FilterGroups.Any(g => g.HasAnyFilter); }
      }

      /// <summary>
      /// Whether this group holds a simple filter or a nested group, even an empty one.
      /// </summary>
      public bool AnyGroupOrFilter()
      {
         return SimpleFilters.Count > 0 || FilterGroups.Count > 0;
      }

      /// <summary>
      /// Number of simple filters of this group and the nested groups.
      /// </summary>
      public int FilterCount
      {
         get { return SimpleFilters.Count + FilterGroups.Sum(g => g.FilterCount); }
      }

      /// <summary>
      /// Whether every item, at every depth, is joined with And. The operator of the first item of a list is not
      /// looked at, since nothing comes before it.
      /// </summary>
      public bool AllFiltersAnd
      {
         get { return AllJoinedBy(LogicalOperator.And); }
      }

      /// <summary>
      /// Whether every item, at every depth, is joined with Or. The operator of the first item of a list is not
      /// looked at, since nothing comes before it.
      /// </summary>
      public bool AllFiltersOr
      {
         get { return AllJoinedBy(LogicalOperator.Or); }
      }

      private bool AllJoinedBy(LogicalOperator logicalOperatorWanted)
      {
         bool first = true;

         foreach (SimpleFilter simpleFilter in SimpleFilters)
         {
            if (!first && simpleFilter.LogicalOperator != logicalOperatorWanted)
            {
               return false;
            }

            first = false;
         }

         foreach (FilterGroup filterGroup in FilterGroups)
         {
            if (!first && filterGroup.LogicalOperator != logicalOperatorWanted)
            {
               return false;
            }

            if (!filterGroup.AllJoinedBy(logicalOperatorWanted))
            {
               return false;
            }

            first = false;
         }

         return true;
      }

      /// <summary>
      /// Whether a list of groups is joined with And at the top level and inside each group. An empty list counts as
      /// joined with And.
      /// </summary>
      public static bool AreJoinedByAnd(IReadOnlyList<FilterGroup> filterGroups)
      {
         if (filterGroups == null)
         {
            return true;
         }

         for (int i = 0; i < filterGroups.Count; i++)
         {
            if (i > 0 && filterGroups[i].LogicalOperator != LogicalOperator.And)
            {
               return false;
            }

            if (!filterGroups[i].AllFiltersAnd)
            {
               return false;
            }
         }

         return true;
      }

      /// <summary>
      /// Rewrites the simple filters of this group, when they mix And and Or, into nested groups of filters joined
      /// with And, which are joined with Or; And binds stronger than Or. Nested groups are left as they are.
      /// </summary>
      /// <returns>Whether the group was rewritten.</returns>
      public bool NormalizeMixedGroups(GlobalState owner, ExecutionOptions executionOptions)
      {
         if (SimpleFilters.Count < 3 || SimpleFilters.Skip(1).Select(f => f.LogicalOperator).Distinct().Count() < 2)
         {
            return false;
         }

         var conjunctions = new List<FilterGroup>();
         FilterGroup current = null;

         foreach (SimpleFilter simpleFilter in SimpleFilters)
         {
            if (current == null || simpleFilter.LogicalOperator == LogicalOperator.Or)
            {
               current = new FilterGroup(owner, executionOptions, conjunctions.Count == 0 ? LogicalOperator.And : LogicalOperator.Or);
               conjunctions.Add(current);
            }

            SimpleFilter copy = simpleFilter.Clone(owner, executionOptions);
            copy.LogicalOperator = LogicalOperator.And;
            current.SimpleFilters.Add(copy);
         }

         SimpleFilters.Clear();
         FilterGroups.InsertRange(0, conjunctions);

         return true;
      }

      /// <summary>
      /// Whether the other group holds the same conditions in the same order and structure.
      /// </summary>
      public bool IsSameConditionAs(FilterGroup other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         if (SimpleFilters.Count != other.SimpleFilters.Count || FilterGroups.Count != other.FilterGroups.Count)
         {
            return false;
         }

         for (int i = 0; i < SimpleFilters.Count; i++)
         {
            if ((i > 0 && SimpleFilters[i].LogicalOperator != other.SimpleFilters[i].LogicalOperator)
                || !SimpleFilters[i].IsSameConditionAs(other.SimpleFilters[i]))
            {
               return false;
            }
         }

         for (int i = 0; i < FilterGroups.Count; i++)
         {
            if (((i > 0 || SimpleFilters.Count > 0) && FilterGroups[i].LogicalOperator != other.FilterGroups[i].LogicalOperator)
                || !FilterGroups[i].IsSameConditionAs(other.FilterGroups[i]))
            {
               return false;
            }
         }

         return true;
      }

      /// <summary>
      /// A copy in which the columns of the simple filters, at every depth, carry no source alias.
      /// </summary>
      public FilterGroup RemoveAliasFromFields(GlobalState owner, ExecutionOptions executionOptions)
      {
         FilterGroup result = Clone(owner, executionOptions);

         foreach (SimpleFilter simpleFilter in result.GetAllFilters())
         {
            if (simpleFilter.Field != null && !string.IsNullOrEmpty(simpleFilter.Field.SourceAlias))
            {
               simpleFilter.Field.SetName(owner, executionOptions, simpleFilter.Field.Name, null);
            }
         }

         return result;
      }

      /// <summary>
      /// A deep copy of the simple filters and nested groups, and a copy of the filters on entity fields.
      /// </summary>
      public FilterGroup Clone(GlobalState owner, ExecutionOptions executionOptions)
      {
         FilterGroup result = Clone();

         result.simpleFilters = SimpleFilters.Clone(owner, executionOptions);

         foreach (FilterGroup filterGroup in FilterGroups)
         {
            result.filterGroups.Add(filterGroup.Clone(owner, executionOptions));
         }

         return result;
      }

      /// <summary>
      /// This overload always joins the new filter with And and never sets a second value or a
      /// sub-filter.
      /// </summary>
      public void Add(
          EntityField field,
          CompareOperator compareOperator,
          object val,
          EquationOperation equationOperation = EquationOperation.None)
      {
         this.Add(new Filter(field, compareOperator, val, null, LogicalOperator.And, null, equationOperation));
      }

      public void Add(
          EntityField field,
          CompareOperator compareOperator,
          object val,
          LogicalOperator logicalOperator,
          EquationOperation equationOperation = EquationOperation.None)
      {
         this.Add(new Filter(field, compareOperator, val, null, logicalOperator, null, equationOperation));
      }

      public void Add(Filter filter)
      {
         this.Filters.Add(filter);
      }

      /// <summary>
      /// Read-only, so the collection is created once per group and can only be changed through its
      /// contents.
      /// </summary>
      public FilterParameters Filters
      {
         get { return filters; }
      }

      public LogicalOperator LogicalOperator
      {
         get { return logicalOperator; }
         set { logicalOperator = value; }
      }

      /// <summary>
      /// The clone gets the collection returned by FilterParameters.Clone in place of the empty one
      /// made by the constructor.
      /// </summary>
      public FilterGroup Clone()
      {
         var result = new FilterGroup();

         result.filters = this.Filters.Clone();
         result.LogicalOperator = this.LogicalOperator;

         return result;
      }

      object ICloneable.Clone()
      {
         return this.Clone();
      }
   }
}

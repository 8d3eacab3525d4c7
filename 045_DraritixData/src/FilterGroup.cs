using System;

namespace Draritix.Data
{
   /// <summary>
   /// A set of filters combined with one LogicalOperator, which defaults to And.
   /// </summary>
   public class FilterGroup: ICloneable
   {
      private FilterParameters filters;
      private LogicalOperator logicalOperator;

      public FilterGroup()
         : this(LogicalOperator.And)
      {
      }

      public FilterGroup(LogicalOperator logicalOperator)
      {
         filters = new FilterParameters();
         this.logicalOperator = logicalOperator;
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

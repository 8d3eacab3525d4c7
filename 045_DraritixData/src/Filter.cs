/*
 * Holds one filter condition on an entity field. It keeps a compare operator, one or two values,
 * and the logical operator that joins it to the condition before it. It also keeps an optional
 * sub-filter object and an equation operation. Clone gives a copy that shares the field and the
 * values with the original but has its own copy of the sub-filter object, so the copy's sub-filter
 * can change without touching the original.
 */
using System;

namespace Draritix.Data
{
   public class Filter: ICloneable
   {
      private EntityField field;
      private CompareOperator compareOperator;
      private object theValue;
      private object theValue2;
      private SubFilterObject subFilterObject;
      private LogicalOperator logicalOperator;
      private EquationOperation equationOperation;

      public Filter()
      {
      }

      /// <summary>
      /// The joining operator defaults to And and the equation operation defaults to None; Value2
      /// is null unless it is given.
      /// </summary>
      public Filter(EntityField field, CompareOperator compareOperator, object val, object val2 = null, LogicalOperator logicalOperator = Draritix.Data.LogicalOperator.And, SubFilterObject subFilterObject = null, EquationOperation equationOperation = EquationOperation.None)
      {
         this.field = field;
         this.compareOperator = compareOperator;
         theValue = val;
         theValue2 = val2;
         this.logicalOperator = logicalOperator;
         this.subFilterObject = subFilterObject;
         this.equationOperation = equationOperation;
      }

      public EntityField Field
      {
         get { return this.field; }
         set { this.field = value; }
      }

      public CompareOperator CompareOperator
      {
         get { return compareOperator; }
         set { compareOperator = value; }
      }

      public object Value
      {
         get { return theValue; }
         set { theValue = value; }
      }

      public object Value2
      {
         get { return theValue2; }
         set { theValue2 = value; }
      }

      public SubFilterObject SubFilterObject
      {
         get { return subFilterObject; }
         set { subFilterObject = value; }
      }

      public LogicalOperator LogicalOperator
      {
         get { return logicalOperator; }
         set { logicalOperator = value; }
      }

      public EquationOperation EquationOperation
      {
         get { return equationOperation; }
         set { equationOperation = value; }
      }

      public Filter Clone()
      {
         var result = new Filter();

         result.CompareOperator = this.CompareOperator;
         // Field, Value and Value2 are copied by reference, so a mutable value object is shared
         // with the original.
         result.Field = this.Field;
         result.LogicalOperator = this.LogicalOperator;
         result.Value = this.Value;
         result.Value2 = this.Value2;
         result.EquationOperation = this.EquationOperation;

         // A null sub-filter object stays null in the copy; otherwise its own Clone result is cast
         // back to SubFilterObject.
         if (this.SubFilterObject != null)
         {
            result.SubFilterObject = (SubFilterObject)this.SubFilterObject.Clone();
         }

         return result;
      }
      object ICloneable.Clone()
      {
         return this.Clone();
      }
   }
}

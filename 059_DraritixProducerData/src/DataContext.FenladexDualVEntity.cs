/*
 * Gives typed access to dal_dummy, dal_id and dal_nk, with each accessor passing the descriptor
 * from FenladexDualVFields.Current to the base's GetField<T> or SetField.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
   /// <summary>
   /// Record for the single-row dummy view. Its fields come from FenladexDualVFields.Current.
   /// </summary>
   public class FenladexDualVEntity : EntityBase
   {
      /// <summary>
      /// Takes no defaults, so all three arguments must be written out; the factory is read from
      /// DataContext.Current.
      /// </summary>
      public FenladexDualVEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
         : base(
            DataContext.Current.FenladexDualVFactory,
            pointInTime,
            fields, values)
      { }

      /// <summary>
      /// new hides the base Clone, so a call made through an EntityBase reference runs the base
      /// version instead.
      /// </summary>
      public new FenladexDualVEntity Clone()
      {
         return (FenladexDualVEntity)base.Clone();
      }

      public System.String dal_dummy
      {
         get { return GetField<System.String>(FenladexDualVFields.Current.dal_dummy); }
         set { SetField(FenladexDualVFields.Current.dal_dummy, value); }
      }

      public System.Decimal? dal_id
      {
         get { return GetField<System.Decimal?>(FenladexDualVFields.Current.dal_id); }
         set { SetField(FenladexDualVFields.Current.dal_id, value); }
      }

      public System.String dal_nk
      {
         get { return GetField<System.String>(FenladexDualVFields.Current.dal_nk); }
         set { SetField(FenladexDualVFields.Current.dal_nk, value); }
      }
   }
}

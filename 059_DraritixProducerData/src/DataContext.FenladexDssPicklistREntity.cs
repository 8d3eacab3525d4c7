/*
 * Wraps one status picklist row as four typed properties. Each getter and setter delegates to the
 * base's GetField<T> and SetField with the descriptor held by FenladexDssPicklistRFields.Current
 * at the time of the call.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
   /// <summary>
   /// Picklist row for document statuses. It is read and written through
   /// FenladexDssPicklistRFields.Current.
   /// </summary>
   public class FenladexDssPicklistREntity : EntityBase
   {
      /// <summary>
      /// Unlike the documents entity, none of the three parameters has a default, so callers must
      /// pass each one, null included. The factory comes from DataContext.Current.
      /// </summary>
      public FenladexDssPicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
         : base(
            DataContext.Current.FenladexDssPicklistRFactory,
            pointInTime,
            fields, values)
      { }

      /// <summary>
      /// Hides EntityBase.Clone with new; the cast throws InvalidCastException if the base returns
      /// another type.
      /// </summary>
      public new FenladexDssPicklistREntity Clone()
      {
         return (FenladexDssPicklistREntity)base.Clone();
      }

      public System.String code
      {
         get { return GetField<System.String>(FenladexDssPicklistRFields.Current.code); }
         set { SetField(FenladexDssPicklistRFields.Current.code, value); }
      }

      public System.String dss_code
      {
         get { return GetField<System.String>(FenladexDssPicklistRFields.Current.dss_code); }
         set { SetField(FenladexDssPicklistRFields.Current.dss_code, value); }
      }

      public System.String dss_description
      {
         get { return GetField<System.String>(FenladexDssPicklistRFields.Current.dss_description); }
         set { SetField(FenladexDssPicklistRFields.Current.dss_description, value); }
      }

      public System.Decimal? id
      {
         get { return GetField<System.Decimal?>(FenladexDssPicklistRFields.Current.id); }
         set { SetField(FenladexDssPicklistRFields.Current.id, value); }
      }
   }
}

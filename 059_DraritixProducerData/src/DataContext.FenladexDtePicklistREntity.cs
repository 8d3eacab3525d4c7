/*
 * Exposes one type picklist row as code, dte_code, dte_description and id. Each reaches the base's
 * field store through GetField<T> or SetField, using the descriptor from
 * FenladexDtePicklistRFields.Current.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
   /// <summary>
   /// Picklist row for document types. It is read and written through
   /// FenladexDtePicklistRFields.Current.
   /// </summary>
   public class FenladexDtePicklistREntity : EntityBase
   {
      /// <summary>
      /// All three parameters must be supplied explicitly, though any may be null. They go to the
      /// base unchanged, along with the factory from DataContext.Current.
      /// </summary>
      public FenladexDtePicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
         : base(
            DataContext.Current.FenladexDtePicklistRFactory,
            pointInTime,
            fields, values)
      { }

      public new FenladexDtePicklistREntity Clone()
      {
         return (FenladexDtePicklistREntity)base.Clone();
      }

      public System.String code
      {
         get { return GetField<System.String>(FenladexDtePicklistRFields.Current.code); }
         set { SetField(FenladexDtePicklistRFields.Current.code, value); }
      }

      public System.String dte_code
      {
         get { return GetField<System.String>(FenladexDtePicklistRFields.Current.dte_code); }
         set { SetField(FenladexDtePicklistRFields.Current.dte_code, value); }
      }

      public System.String dte_description
      {
         get { return GetField<System.String>(FenladexDtePicklistRFields.Current.dte_description); }
         set { SetField(FenladexDtePicklistRFields.Current.dte_description, value); }
      }

      /// <summary>
      /// id is Decimal?, so it can be null, and id == 3m is false in that case.
      /// </summary>
      public System.Decimal? id
      {
         get { return GetField<System.Decimal?>(FenladexDtePicklistRFields.Current.id); }
         set { SetField(FenladexDtePicklistRFields.Current.id, value); }
      }
   }
}

/*
 * Wraps one picklist row with six typed properties. Each getter and setter passes the descriptor
 * read from FenladexFtnPicklistRFields.Current to the base's GetField<T> or SetField, and the
 * constructor binds the instance to the factory from DataContext.Current.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
   /// <summary>
   /// Every accessor is keyed by FenladexFtnPicklistRFields.Current, so a property and its
   /// descriptor must be renamed together.
   /// </summary>
   public class FenladexFtnPicklistREntity : EntityBase
   {
      public FenladexFtnPicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
         : base(
            DataContext.Current.FenladexFtnPicklistRFactory,
            pointInTime,
            fields, values)
      { }

      public new FenladexFtnPicklistREntity Clone()
      {
         return (FenladexFtnPicklistREntity)base.Clone();
      }

      public System.String code
      {
         get { return GetField<System.String>(FenladexFtnPicklistRFields.Current.code); }
         set { SetField(FenladexFtnPicklistRFields.Current.code, value); }
      }

      public System.String ftn_code
      {
         get { return GetField<System.String>(FenladexFtnPicklistRFields.Current.ftn_code); }
         set { SetField(FenladexFtnPicklistRFields.Current.ftn_code, value); }
      }

      public System.String ftn_description_i18n
      {
         get { return GetField<System.String>(FenladexFtnPicklistRFields.Current.ftn_description_i18n); }
         set { SetField(FenladexFtnPicklistRFields.Current.ftn_description_i18n, value); }
      }

      /// <summary>
      /// ftn_id and id are two separate Decimal? fields with their own descriptors. Nothing here
      /// keeps them equal, so code must say which one it means.
      /// </summary>
      public System.Decimal? ftn_id
      {
         get { return GetField<System.Decimal?>(FenladexFtnPicklistRFields.Current.ftn_id); }
         set { SetField(FenladexFtnPicklistRFields.Current.ftn_id, value); }
      }

      public System.String ftn_label
      {
         get { return GetField<System.String>(FenladexFtnPicklistRFields.Current.ftn_label); }
         set { SetField(FenladexFtnPicklistRFields.Current.ftn_label, value); }
      }

      public System.Decimal? id
      {
         get { return GetField<System.Decimal?>(FenladexFtnPicklistRFields.Current.id); }
         set { SetField(FenladexFtnPicklistRFields.Current.id, value); }
      }
   }
}

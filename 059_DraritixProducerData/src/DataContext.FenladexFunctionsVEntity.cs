/*
 * Maps one function record onto typed properties over EntityBase. The constructor binds the
 * instance to the factory from DataContext.Current, and optionally to a point in time and to
 * initial descriptor and value lists. Each accessor then calls the base's GetField<T> or SetField
 * with a descriptor read from FenladexFunctionsVFields.Current at call time. The static Metadata
 * property returns that same Current instance, so code inspecting Metadata sees the descriptors
 * the accessors are using at that moment.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
   /// <summary>
   /// Record for the function catalogue view. Every accessor is keyed by
   /// FenladexFunctionsVFields.Current, so a property and its descriptor must be renamed together.
   /// </summary>
   public class FenladexFunctionsVEntity : EntityBase
   {
      /// <summary>
      /// The fields of the entity, with its table's name and keys.
      /// </summary>
      public static FenladexFunctionsVFields Metadata { get { return FenladexFunctionsVFields.Current; } }

      /// <summary>
      /// All parameters default to null, so new FenladexFunctionsVEntity() is allowed.
      /// DataContext.Current is dereferenced here, so a null context throws NullReferenceException
      /// before the base constructor runs.
      /// </summary>
      public FenladexFunctionsVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
         : base(
            DataContext.Current.FenladexFunctionsVFactory,
            pointInTime,
            fields, values)
      { }

      /// <summary>
      /// Because this Clone hides the base one rather than overriding it, only calls made through a
      /// FenladexFunctionsVEntity reference reach it. The cast fails with InvalidCastException if
      /// base.Clone yields another type.
      /// </summary>
      public new FenladexFunctionsVEntity Clone()
      {
         return (FenladexFunctionsVEntity)base.Clone();
      }

      public System.String ftn_code
      {
         // The descriptor is fetched from FenladexFunctionsVFields.Current on each access rather
         // than cached, so replacing that instance changes what later gets and sets use.
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_code); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_code, value); }
      }

      /// <summary>
      /// The ten ftn_column properties follow text order (1, 10, 2 ... 9), not numeric order. Each
      /// has its own descriptor, so walking them in numeric order means naming them one by one.
      /// </summary>
      public System.String ftn_column1
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_column1); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_column1, value); }
      }

      public System.String ftn_column10
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_column10); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_column10, value); }
      }

      public System.String ftn_column2
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_column2); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_column2, value); }
      }

      public System.String ftn_column3
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_column3); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_column3, value); }
      }

      public System.String ftn_column4
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_column4); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_column4, value); }
      }

      public System.String ftn_column5
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_column5); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_column5, value); }
      }

      public System.String ftn_column6
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_column6); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_column6, value); }
      }

      public System.String ftn_column7
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_column7); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_column7, value); }
      }

      public System.String ftn_column8
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_column8); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_column8, value); }
      }

      public System.String ftn_column9
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_column9); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_column9, value); }
      }

      public System.String ftn_column_type
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_column_type); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_column_type, value); }
      }

      /// <summary>
      /// ftn_created_by and ftn_created_in are plain strings; these setters store only what they
      /// are given and fill in nothing else.
      /// </summary>
      public System.String ftn_created_by
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_created_by); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_created_by, value); }
      }

      public System.String ftn_created_in
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_created_in); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_created_in, value); }
      }

      /// <summary>
      /// Dates are DateTime?, and calling .Value on a null date throws InvalidOperationException,
      /// so check HasValue first.
      /// </summary>
      public System.DateTime? ftn_date_created
      {
         get { return GetField<System.DateTime?>(FenladexFunctionsVFields.Current.ftn_date_created); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_date_created, value); }
      }

      /// <summary>
      /// The intrf dates are separate from ftn_date_created and ftn_date_last_updated, and setting
      /// one pair does not change the other.
      /// </summary>
      public System.DateTime? ftn_date_intrf_created
      {
         get { return GetField<System.DateTime?>(FenladexFunctionsVFields.Current.ftn_date_intrf_created); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_date_intrf_created, value); }
      }

      public System.DateTime? ftn_date_intrf_last_updated
      {
         get { return GetField<System.DateTime?>(FenladexFunctionsVFields.Current.ftn_date_intrf_last_updated); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_date_intrf_last_updated, value); }
      }

      public System.DateTime? ftn_date_last_updated
      {
         get { return GetField<System.DateTime?>(FenladexFunctionsVFields.Current.ftn_date_last_updated); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_date_last_updated, value); }
      }

      public System.String ftn_description
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_description); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_description, value); }
      }

      /// <summary>
      /// ftn_description and ftn_description_i18n are independent fields; this class does not
      /// derive one from the other.
      /// </summary>
      public System.String ftn_description_i18n
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_description_i18n); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_description_i18n, value); }
      }

      public System.String ftn_documentation
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_documentation); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_documentation, value); }
      }

      public System.String ftn_icon_url
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_icon_url); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_icon_url, value); }
      }

      /// <summary>
      /// ftn_id is Decimal?, so ftn_id == 7m is false while it is null, and converting it with
      /// (int) throws then.
      /// </summary>
      public System.Decimal? ftn_id
      {
         get { return GetField<System.Decimal?>(FenladexFunctionsVFields.Current.ftn_id); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_id, value); }
      }

      public System.String ftn_label
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_label); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_label, value); }
      }

      /// <summary>
      /// ftn_nk is a string field separate from ftn_id, and nothing here keeps the two in step.
      /// </summary>
      public System.String ftn_nk
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_nk); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_nk, value); }
      }

      /// <summary>
      /// ftn_orig_system_group and ftn_orig_system_reference are stored separately, and neither
      /// setter changes the other.
      /// </summary>
      public System.String ftn_orig_system_group
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_orig_system_group); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_orig_system_group, value); }
      }

      public System.String ftn_orig_system_reference
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_orig_system_reference); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_orig_system_reference, value); }
      }

      /// <summary>
      /// Session values are strings while the transaction values below are Decimal?, so the two
      /// kinds cannot be compared without converting one side.
      /// </summary>
      public System.String ftn_session_created
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_session_created); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_session_created, value); }
      }

      public System.String ftn_session_updated
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_session_updated); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_session_updated, value); }
      }

      /// <summary>
      /// Casting a Decimal? transaction value with (long) truncates toward zero, so 41.9m becomes
      /// 41, and the cast throws on null.
      /// </summary>
      public System.Decimal? ftn_transaction_created
      {
         get { return GetField<System.Decimal?>(FenladexFunctionsVFields.Current.ftn_transaction_created); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_transaction_created, value); }
      }

      public System.Decimal? ftn_transaction_updated
      {
         get { return GetField<System.Decimal?>(FenladexFunctionsVFields.Current.ftn_transaction_updated); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_transaction_updated, value); }
      }

      /// <summary>
      /// ftn_updated_by and ftn_updated_in are stored apart from the created pair; this class sets
      /// neither pair when the other is written.
      /// </summary>
      public System.String ftn_updated_by
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_updated_by); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_updated_by, value); }
      }

      public System.String ftn_updated_in
      {
         get { return GetField<System.String>(FenladexFunctionsVFields.Current.ftn_updated_in); }
         set { SetField(FenladexFunctionsVFields.Current.ftn_updated_in, value); }
      }
   }
}

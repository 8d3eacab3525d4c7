/*
 * Exposes one row of the FenladexContentsV data as typed properties. The constructor binds the row
 * to the FenladexContentsV factory on the current DataContext and passes the field and value lists
 * to EntityBase. After that, each property reads or writes a single field by handing the matching
 * descriptor to GetField or SetField. The fields fall into apn_, ctt_, tbe_ and tcn_ groups by
 * prefix, and each group is only a set of independent accessors: nothing in this class links one
 * field's value to another's. Values live only in EntityBase, so what a Clone copy shares with its
 * source is decided by base.Clone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Draritix.Data;
using System.Reflection;

namespace Draritix.Producer.Data
{
   /// <summary>
   /// Properties are listed in ordinal name order, which is why ctt_column10 sits between
   /// ctt_column1 and ctt_column2. The class adds no fields or logic of its own beyond the
   /// constructor, Clone and the accessors.
   /// </summary>
   public class FenladexContentsVEntity : EntityBase
   {
      /// <summary>
      /// The factory is taken from DataContext.Current at construction time, so a context must be
      /// current before any entity of this type is built; otherwise the base-call argument throws
      /// NullReferenceException. pointInTime may be null and is forwarded unchanged, and EntityBase
      /// decides what a null or a given moment means for the row.
      /// </summary>
      public FenladexContentsVEntity(DateTime?                pointInTime
                                , List<FieldDefinition>    fields
                                , List<object>             values
                                )
         : base(DataContext.Current.FenladexContentsVFactory, pointInTime, fields, values)
      { }

      /// <summary>
      /// The new modifier hides EntityBase.Clone instead of overriding it. A call made through an
      /// EntityBase reference runs the base method and returns the base type, not this override.
      /// </summary>
      public new FenladexContentsVEntity Clone()
      {
        // The cast passes only when base.Clone returns this class or null; any other runtime type
        // throws InvalidCastException.
        return (FenladexContentsVEntity)base.Clone();
      }

      /// <summary>
      /// Each descriptor is looked up through FenladexContentsVFields.Current on every access rather
      /// than held by the instance.
      /// </summary>
      public String apn_code
      {
         // Each getter passes its property's own type as the GetField type argument. Changing a
         // property's type without changing that argument, or the other way round, leaves the read
         // asking for a type the property does not declare.
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.apn_code);
         }

         set
         {
            // The incoming value, null included, is handed to SetField as is. This class does no
            // validation, so any rule on length, format or allowed values has to live in
            // EntityBase or the descriptor.
            base.SetField(FenladexContentsVFields.Current.apn_code, value);
         }
      }

      /// <summary>
      /// apn_deployed_flag is tri-state. GetValueOrDefault() treats null as false, so a row with no
      /// value reads as not deployed under that test but not under apn_deployed_flag == false.
      /// </summary>
      public Boolean? apn_deployed_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.apn_deployed_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.apn_deployed_flag, value);
         }
      }

      /// <summary>
      /// apn_id uses lifted equality: two nulls compare equal, and a null compared with 5m yields
      /// false, so a null id matches another null id under ==.
      /// </summary>
      public Decimal? apn_id
      {
         get
         {
            return base.GetField<Decimal?>(FenladexContentsVFields.Current.apn_id);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.apn_id, value);
         }
      }

      public String apn_name
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.apn_name);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.apn_name, value);
         }
      }

      public String apn_prefix
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.apn_prefix);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.apn_prefix, value);
         }
      }

      /// <summary>
      /// ctt_column1 through ctt_column10 are ten separate String fields, each with its own
      /// descriptor. There is no indexed access here, so code that walks all ten has to name each
      /// property.
      /// </summary>
      public String ctt_column1
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_column1);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_column1, value);
         }
      }

      public String ctt_column10
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_column10);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_column10, value);
         }
      }

      public String ctt_column2
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_column2);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_column2, value);
         }
      }

      public String ctt_column3
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_column3);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_column3, value);
         }
      }

      public String ctt_column4
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_column4);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_column4, value);
         }
      }

      public String ctt_column5
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_column5);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_column5, value);
         }
      }

      public String ctt_column6
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_column6);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_column6, value);
         }
      }

      public String ctt_column7
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_column7);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_column7, value);
         }
      }

      public String ctt_column8
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_column8);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_column8, value);
         }
      }

      public String ctt_column9
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_column9);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_column9, value);
         }
      }

      /// <summary>
      /// ctt_column_type is a separate String field, and nothing in this class ties its value to
      /// the ctt_columnN fields.
      /// </summary>
      public String ctt_column_type
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_column_type);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_column_type, value);
         }
      }

      /// <summary>
      /// The created_by, created_in, updated_by and updated_in fields are plain strings written
      /// like any other field. This class does not fill them when the entity changes, so they hold
      /// only what was loaded or explicitly set.
      /// </summary>
      public String ctt_created_by
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_created_by);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_created_by, value);
         }
      }

      public String ctt_created_in
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_created_in);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_created_in, value);
         }
      }

      /// <summary>
      /// The four ctt_date fields are DateTime?, and this class does no time-zone or kind
      /// conversion. Whatever EntityBase returns, including DateTimeKind, reaches the caller
      /// unchanged, and a null date stays null.
      /// </summary>
      public DateTime? ctt_date_created
      {
         get
         {
            return base.GetField<DateTime?>(FenladexContentsVFields.Current.ctt_date_created);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_date_created, value);
         }
      }

      public DateTime? ctt_date_intrf_created
      {
         get
         {
            return base.GetField<DateTime?>(FenladexContentsVFields.Current.ctt_date_intrf_created);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_date_intrf_created, value);
         }
      }

      public DateTime? ctt_date_intrf_last_updated
      {
         get
         {
            return base.GetField<DateTime?>(FenladexContentsVFields.Current.ctt_date_intrf_last_updated);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_date_intrf_last_updated, value);
         }
      }

      public DateTime? ctt_date_last_updated
      {
         get
         {
            return base.GetField<DateTime?>(FenladexContentsVFields.Current.ctt_date_last_updated);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_date_last_updated, value);
         }
      }

      /// <summary>
      /// ctt_id is Decimal?. Converting it to an integer key with (long)ctt_id.Value throws
      /// InvalidOperationException when it is null and drops any fraction.
      /// </summary>
      public Decimal? ctt_id
      {
         get
         {
            return base.GetField<Decimal?>(FenladexContentsVFields.Current.ctt_id);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_id, value);
         }
      }

      public String ctt_label
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_label);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_label, value);
         }
      }

      /// <summary>
      /// ctt_nk and ctt_orig_system_reference are stored separately from ctt_id, so updating one
      /// identifier here does not change the others.
      /// </summary>
      public String ctt_nk
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_nk);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_nk, value);
         }
      }

      public String ctt_orig_system_group
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_orig_system_group);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_orig_system_group, value);
         }
      }

      public String ctt_orig_system_reference
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_orig_system_reference);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_orig_system_reference, value);
         }
      }

      /// <summary>
      /// ctt_payload is returned as a single String with no size limit, parsing or splitting in
      /// this class.
      /// </summary>
      public String ctt_payload
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_payload);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_payload, value);
         }
      }

      /// <summary>
      /// ctt_ref_key is Decimal?, like the other numeric keys in this row, and is read and written
      /// independently of ctt_id.
      /// </summary>
      public Decimal? ctt_ref_key
      {
         get
         {
            return base.GetField<Decimal?>(FenladexContentsVFields.Current.ctt_ref_key);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_ref_key, value);
         }
      }

      public String ctt_session_created
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_session_created);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_session_created, value);
         }
      }

      public String ctt_session_updated
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_session_updated);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_session_updated, value);
         }
      }

      /// <summary>
      /// The transaction numbers are Decimal?. An explicit integer conversion truncates, so 12.7m
      /// becomes 12, and a value outside the target range throws OverflowException.
      /// </summary>
      public Decimal? ctt_transaction_created
      {
         get
         {
            return base.GetField<Decimal?>(FenladexContentsVFields.Current.ctt_transaction_created);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_transaction_created, value);
         }
      }

      public Decimal? ctt_transaction_updated
      {
         get
         {
            return base.GetField<Decimal?>(FenladexContentsVFields.Current.ctt_transaction_updated);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_transaction_updated, value);
         }
      }

      public String ctt_updated_by
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_updated_by);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_updated_by, value);
         }
      }

      public String ctt_updated_in
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.ctt_updated_in);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.ctt_updated_in, value);
         }
      }

      /// <summary>
      /// Each tbe_ flag is independent and tri-state. flag != true is satisfied by both false and
      /// null, while flag == false is satisfied only by an explicit false, so the two tests split
      /// rows differently when the value is null.
      /// </summary>
      public Boolean? tbe_attach_documents_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tbe_attach_documents_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_attach_documents_flag, value);
         }
      }

      public String tbe_code
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tbe_code);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_code, value);
         }
      }

      public Boolean? tbe_create_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tbe_create_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_create_flag, value);
         }
      }

      public String tbe_data_ind
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tbe_data_ind);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_data_ind, value);
         }
      }

      /// <summary>
      /// tbe_default_ref_columns comes back as a single String, and this class does no splitting or
      /// parsing of its content.
      /// </summary>
      public String tbe_default_ref_columns
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tbe_default_ref_columns);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_default_ref_columns, value);
         }
      }

      public String tbe_definition
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tbe_definition);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_definition, value);
         }
      }

      public Boolean? tbe_derived_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tbe_derived_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_derived_flag, value);
         }
      }

      public String tbe_example
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tbe_example);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_example, value);
         }
      }

      /// <summary>
      /// The four grant flags are separate fields. Setting one does not change the others, so
      /// granting select and update, for example, takes two separate assignments.
      /// </summary>
      public Boolean? tbe_grant_delete_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tbe_grant_delete_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_grant_delete_flag, value);
         }
      }

      public Boolean? tbe_grant_insert_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tbe_grant_insert_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_grant_insert_flag, value);
         }
      }

      public Boolean? tbe_grant_select_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tbe_grant_select_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_grant_select_flag, value);
         }
      }

      public Boolean? tbe_grant_update_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tbe_grant_update_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_grant_update_flag, value);
         }
      }

      public Decimal? tbe_id
      {
         get
         {
            return base.GetField<Decimal?>(FenladexContentsVFields.Current.tbe_id);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_id, value);
         }
      }

      public Boolean? tbe_is_interface_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tbe_is_interface_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_is_interface_flag, value);
         }
      }

      /// <summary>
      /// The plural, singular and their _ref variants are four separate String fields. Setting
      /// tbe_label_singular leaves tbe_label_singular_ref unchanged.
      /// </summary>
      public String tbe_label_plural
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tbe_label_plural);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_label_plural, value);
         }
      }

      public String tbe_label_plural_ref
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tbe_label_plural_ref);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_label_plural_ref, value);
         }
      }

      public String tbe_label_singular
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tbe_label_singular);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_label_singular, value);
         }
      }

      public String tbe_label_singular_ref
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tbe_label_singular_ref);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_label_singular_ref, value);
         }
      }

      public String tbe_name
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tbe_name);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_name, value);
         }
      }

      public Boolean? tbe_partition_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tbe_partition_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tbe_partition_flag, value);
         }
      }

      public String tcn_conversion
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tcn_conversion);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_conversion, value);
         }
      }

      /// <summary>
      /// tcn_data_length, tcn_data_precision and tcn_data_scale arrive as Decimal?. Converting them
      /// with (int)value.Value turns 12.0m into 12, throws InvalidOperationException on null, and
      /// throws OverflowException beyond the int range.
      /// </summary>
      public Decimal? tcn_data_length
      {
         get
         {
            return base.GetField<Decimal?>(FenladexContentsVFields.Current.tcn_data_length);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_data_length, value);
         }
      }

      public String tcn_data_length_type
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tcn_data_length_type);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_data_length_type, value);
         }
      }

      public Decimal? tcn_data_precision
      {
         get
         {
            return base.GetField<Decimal?>(FenladexContentsVFields.Current.tcn_data_precision);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_data_precision, value);
         }
      }

      public Decimal? tcn_data_scale
      {
         get
         {
            return base.GetField<Decimal?>(FenladexContentsVFields.Current.tcn_data_scale);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_data_scale, value);
         }
      }

      /// <summary>
      /// tcn_data_type is a free String here. No check ties it to the length, precision or scale
      /// fields above.
      /// </summary>
      public String tcn_data_type
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tcn_data_type);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_data_type, value);
         }
      }

      public String tcn_definition
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tcn_definition);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_definition, value);
         }
      }

      public String tcn_display_control_name
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tcn_display_control_name);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_display_control_name, value);
         }
      }

      public Boolean? tcn_display_filter_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tcn_display_filter_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_display_filter_flag, value);
         }
      }

      /// <summary>
      /// tcn_display_length_avg and tcn_display_length_sd are Decimal?, and lifted arithmetic
      /// yields null if either operand is null. For example, avg + 2 * sd is null when sd is null,
      /// even though avg has a value.
      /// </summary>
      public Decimal? tcn_display_length_avg
      {
         get
         {
            return base.GetField<Decimal?>(FenladexContentsVFields.Current.tcn_display_length_avg);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_display_length_avg, value);
         }
      }

      public Decimal? tcn_display_length_sd
      {
         get
         {
            return base.GetField<Decimal?>(FenladexContentsVFields.Current.tcn_display_length_sd);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_display_length_sd, value);
         }
      }

      public Boolean? tcn_display_lov_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tcn_display_lov_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_display_lov_flag, value);
         }
      }

      /// <summary>
      /// When sorting with OrderBy(x =&gt; x.tcn_display_order), null entries come first, because
      /// the default comparer for decimal? ranks null below any number. For example, 3, null, 1
      /// sorts as null, 1, 3.
      /// </summary>
      public Decimal? tcn_display_order
      {
         get
         {
            return base.GetField<Decimal?>(FenladexContentsVFields.Current.tcn_display_order);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_display_order, value);
         }
      }

      public Boolean? tcn_display_record_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tcn_display_record_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_display_record_flag, value);
         }
      }

      public Boolean? tcn_display_results_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tcn_display_results_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_display_results_flag, value);
         }
      }

      public String tcn_example
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tcn_example);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_example, value);
         }
      }

      public Decimal? tcn_id
      {
         get
         {
            return base.GetField<Decimal?>(FenladexContentsVFields.Current.tcn_id);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_id, value);
         }
      }

      public String tcn_name
      {
         get
         {
            return base.GetField<String>(FenladexContentsVFields.Current.tcn_name);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_name, value);
         }
      }

      /// <summary>
      /// This is the last accessor. tcn_nullable_flag is itself nullable, so readers see three
      /// outcomes, true, false and null, and == true groups null with false.
      /// </summary>
      public Boolean? tcn_nullable_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexContentsVFields.Current.tcn_nullable_flag);
         }

         set
         {
            base.SetField(FenladexContentsVFields.Current.tcn_nullable_flag, value);
         }
      }
   }
}

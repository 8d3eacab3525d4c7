/*
 * Exposes one row of an index view as typed properties. Each property passes straight through to
 * EntityBase's GetField and SetField, using the matching definition from
 * FenladexIndexesVFields.Current. The columns fall into four prefix groups: apn_, idx_, man_ and
 * tbe_. The static Metadata property gives callers the same field set that every accessor keys on.
 * Construction binds the entity to the factory held by DataContext.Current, and Clone returns a
 * typed copy.
 */
using Draritix.Data;
using System;
using System.Collections.Generic;
using Accessors;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Typed view over one index row: every property reads or writes its column through the shared
  /// entity base, keyed by the field definition from FenladexIndexesVFields.Current rather than by a
  /// stored backing field.
  /// </summary>
  public class FenladexIndexesVEntity : EntityBase
  {
    /// <summary>
    /// The fields of the entity, with its table's name and keys.
    /// </summary>
    public static FenladexIndexesVFields Metadata { get { return FenladexIndexesVFields.Current; } }

    /// <summary>
    /// Every parameter defaults to null, so new FenladexIndexesVEntity() builds an entity with no
    /// point in time, fields or values. Unlike the other entities in these files, it can be created
    /// without arguments. The factory still comes from DataContext.Current, which must be set
    /// before this runs or the member access throws.
    /// </summary>
    public FenladexIndexesVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
      : base(DataContext.Current.FenladexIndexesVFactory, pointInTime, fields, values)
    {
    }

    /// <summary>
    /// Create a new entity that is a clone of the current one.
    /// </summary>
    public FenladexIndexesVEntity Clone()
    {
       // If the base clone is not of this exact type, the cast throws InvalidCastException rather
       // than returning null.
       return (FenladexIndexesVEntity)base.Clone();
    }

    /// <summary>
    /// Like every accessor here, the getter's type argument fixes the type the column is read as,
    /// and the setter hands the value to SetField as given.
    /// </summary>
    public string apn_c_partition
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.apn_c_partition); }
      set { SetField(FenladexIndexesVFields.Current.apn_c_partition, value); }
    }

    /// <summary>
    /// A plain string column with no trimming or validation in this class; any checks must happen
    /// elsewhere.
    /// </summary>
    public string apn_code
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.apn_code); }
      set { SetField(FenladexIndexesVFields.Current.apn_code, value); }
    }

    /// <summary>
    /// A nullable Boolean has three states. Callers testing it must tell null apart from false, for
    /// example with == true instead of a bare cast.
    /// </summary>
    public Boolean? apn_deployed_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.apn_deployed_flag); }
      set { SetField(FenladexIndexesVFields.Current.apn_deployed_flag, value); }
    }

    /// <summary>
    /// The id is a nullable decimal rather than an integer type. Code that converts it to int or
    /// long must handle null and any value outside that type's range.
    /// </summary>
    public Decimal? apn_id
 {
      get { return GetField<Decimal?>(FenladexIndexesVFields.Current.apn_id); }
      set { SetField(FenladexIndexesVFields.Current.apn_id, value); }
    }

    public string apn_name
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.apn_name); }
      set { SetField(FenladexIndexesVFields.Current.apn_name, value); }
    }

    public string apn_prefix
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.apn_prefix); }
      set { SetField(FenladexIndexesVFields.Current.apn_prefix, value); }
    }

    /// <summary>
    /// Another three-state flag; null here is a distinct value, not a default of false.
    /// </summary>
    public Boolean? idx_autocompleted_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.idx_autocompleted_flag); }
      set { SetField(FenladexIndexesVFields.Current.idx_autocompleted_flag, value); }
    }

    /// <summary>
    /// The ten numbered column properties are separate members, not an array. Code that walks them
    /// must name each one in turn.
    /// </summary>
    public string idx_column1
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_column1); }
      set { SetField(FenladexIndexesVFields.Current.idx_column1, value); }
    }

    /// <summary>
    /// This sits between idx_column1 and idx_column2 because the members follow ordinal name order,
    /// where "10" sorts before "2".
    /// </summary>
    public string idx_column10
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_column10); }
      set { SetField(FenladexIndexesVFields.Current.idx_column10, value); }
    }

    public string idx_column2
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_column2); }
      set { SetField(FenladexIndexesVFields.Current.idx_column2, value); }
    }

    public string idx_column3
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_column3); }
      set { SetField(FenladexIndexesVFields.Current.idx_column3, value); }
    }

    public string idx_column4
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_column4); }
      set { SetField(FenladexIndexesVFields.Current.idx_column4, value); }
    }

    public string idx_column5
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_column5); }
      set { SetField(FenladexIndexesVFields.Current.idx_column5, value); }
    }

    public string idx_column6
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_column6); }
      set { SetField(FenladexIndexesVFields.Current.idx_column6, value); }
    }

    public string idx_column7
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_column7); }
      set { SetField(FenladexIndexesVFields.Current.idx_column7, value); }
    }

    public string idx_column8
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_column8); }
      set { SetField(FenladexIndexesVFields.Current.idx_column8, value); }
    }

    /// <summary>
    /// Last of the numbered column properties. An eleventh would need both a property here and a
    /// matching idx_column11 member on FenladexIndexesVFields, or this file would not compile.
    /// </summary>
    public string idx_column9
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_column9); }
      set { SetField(FenladexIndexesVFields.Current.idx_column9, value); }
    }

    /// <summary>
    /// Held as free text; nothing in this class restricts it to a fixed set of values.
    /// </summary>
    public string idx_column_type
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_column_type); }
      set { SetField(FenladexIndexesVFields.Current.idx_column_type, value); }
    }

    /// <summary>
    /// Nullable flag, set and read independently of idx_unique_flag and idx_autocompleted_flag.
    /// </summary>
    public Boolean? idx_create_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.idx_create_flag); }
      set { SetField(FenladexIndexesVFields.Current.idx_create_flag, value); }
    }

    public string idx_created_by
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_created_by); }
      set { SetField(FenladexIndexesVFields.Current.idx_created_by, value); }
    }

    public string idx_created_in
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_created_in); }
      set { SetField(FenladexIndexesVFields.Current.idx_created_in, value); }
    }

    /// <summary>
    /// The four idx_date properties are each a nullable DateTime. Any of them can be null whatever
    /// the others hold, since no accessor here reads one from another.
    /// </summary>
    public DateTime? idx_date_created
    {
      get { return GetField<DateTime?>(FenladexIndexesVFields.Current.idx_date_created); }
      set { SetField(FenladexIndexesVFields.Current.idx_date_created, value); }
    }

    public DateTime? idx_date_intrf_created
    {
      get { return GetField<DateTime?>(FenladexIndexesVFields.Current.idx_date_intrf_created); }
      set { SetField(FenladexIndexesVFields.Current.idx_date_intrf_created, value); }
    }

    /// <summary>
    /// Setting this value does not touch idx_date_last_updated; each date is its own field.
    /// </summary>
    public DateTime? idx_date_intrf_last_updated
    {
      get { return GetField<DateTime?>(FenladexIndexesVFields.Current.idx_date_intrf_last_updated); }
      set { SetField(FenladexIndexesVFields.Current.idx_date_intrf_last_updated, value); }
    }

    public DateTime? idx_date_last_updated
    {
      get { return GetField<DateTime?>(FenladexIndexesVFields.Current.idx_date_last_updated); }
      set { SetField(FenladexIndexesVFields.Current.idx_date_last_updated, value); }
    }

    /// <summary>
    /// idx_documentation and idx_documentation_l are two separate string columns. Writing one
    /// leaves the other unchanged.
    /// </summary>
    public string idx_documentation
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_documentation); }
      set { SetField(FenladexIndexesVFields.Current.idx_documentation, value); }
    }

    public string idx_documentation_l
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_documentation_l); }
      set { SetField(FenladexIndexesVFields.Current.idx_documentation_l, value); }
    }

    /// <summary>
    /// Nullable decimal id, kept apart from apn_id and tbe_id, which are their own columns with the
    /// same type.
    /// </summary>
    public Decimal? idx_id
 {
      get { return GetField<Decimal?>(FenladexIndexesVFields.Current.idx_id); }
      set { SetField(FenladexIndexesVFields.Current.idx_id, value); }
    }

    public string idx_label
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_label); }
      set { SetField(FenladexIndexesVFields.Current.idx_label, value); }
    }

    public string idx_name
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_name); }
      set { SetField(FenladexIndexesVFields.Current.idx_name, value); }
    }

    /// <summary>
    /// A string column, unlike idx_id, which is numeric. Comparing the two needs an explicit
    /// conversion.
    /// </summary>
    public string idx_nk
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_nk); }
      set { SetField(FenladexIndexesVFields.Current.idx_nk, value); }
    }

    public string idx_orig_system_group
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_orig_system_group); }
      set { SetField(FenladexIndexesVFields.Current.idx_orig_system_group, value); }
    }

    public string idx_orig_system_reference
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_orig_system_reference); }
      set { SetField(FenladexIndexesVFields.Current.idx_orig_system_reference, value); }
    }

    /// <summary>
    /// The two session columns are strings, but the transaction columns below are nullable
    /// decimals, so values of the two kinds cannot be compared directly.
    /// </summary>
    public string idx_session_created
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_session_created); }
      set { SetField(FenladexIndexesVFields.Current.idx_session_created, value); }
    }

    public string idx_session_updated
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_session_updated); }
      set { SetField(FenladexIndexesVFields.Current.idx_session_updated, value); }
    }

    /// <summary>
    /// A nullable decimal like idx_transaction_updated; the two are stored separately and never
    /// derived from each other here.
    /// </summary>
    public Decimal? idx_transaction_created
 {
      get { return GetField<Decimal?>(FenladexIndexesVFields.Current.idx_transaction_created); }
      set { SetField(FenladexIndexesVFields.Current.idx_transaction_created, value); }
    }

    public Decimal? idx_transaction_updated
 {
      get { return GetField<Decimal?>(FenladexIndexesVFields.Current.idx_transaction_updated); }
      set { SetField(FenladexIndexesVFields.Current.idx_transaction_updated, value); }
    }

    /// <summary>
    /// Three-state flag read through GetField&lt;Boolean?&gt;; callers must not treat null as false
    /// without deciding so explicitly.
    /// </summary>
    public Boolean? idx_unique_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.idx_unique_flag); }
      set { SetField(FenladexIndexesVFields.Current.idx_unique_flag, value); }
    }

    public string idx_updated_by
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_updated_by); }
      set { SetField(FenladexIndexesVFields.Current.idx_updated_by, value); }
    }

    public string idx_updated_in
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.idx_updated_in); }
      set { SetField(FenladexIndexesVFields.Current.idx_updated_in, value); }
    }

    /// <summary>
    /// The only property with the man_ prefix; it is read and written the same way as the others.
    /// </summary>
    public Boolean? man_apn_changes_allowed_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.man_apn_changes_allowed_flag); }
      set { SetField(FenladexIndexesVFields.Current.man_apn_changes_allowed_flag, value); }
    }

    /// <summary>
    /// First of the tbe_ group, which runs to the end of the class and uses the same GetField and
    /// SetField pattern.
    /// </summary>
    public Boolean? tbe_attach_documents_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.tbe_attach_documents_flag); }
      set { SetField(FenladexIndexesVFields.Current.tbe_attach_documents_flag, value); }
    }

    public string tbe_code
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.tbe_code); }
      set { SetField(FenladexIndexesVFields.Current.tbe_code, value); }
    }

    public Boolean? tbe_create_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.tbe_create_flag); }
      set { SetField(FenladexIndexesVFields.Current.tbe_create_flag, value); }
    }

    public string tbe_data_ind
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.tbe_data_ind); }
      set { SetField(FenladexIndexesVFields.Current.tbe_data_ind, value); }
    }

    /// <summary>
    /// A single string, not a list; any splitting of its content happens outside this class.
    /// </summary>
    public string tbe_default_ref_columns
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.tbe_default_ref_columns); }
      set { SetField(FenladexIndexesVFields.Current.tbe_default_ref_columns, value); }
    }

    public string tbe_definition
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.tbe_definition); }
      set { SetField(FenladexIndexesVFields.Current.tbe_definition, value); }
    }

    public Boolean? tbe_derived_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.tbe_derived_flag); }
      set { SetField(FenladexIndexesVFields.Current.tbe_derived_flag, value); }
    }

    public string tbe_example
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.tbe_example); }
      set { SetField(FenladexIndexesVFields.Current.tbe_example, value); }
    }

    /// <summary>
    /// One of four separate grant flags, for delete, insert, select and update. Each is its own
    /// nullable Boolean, and setting one never changes the others.
    /// </summary>
    public Boolean? tbe_grant_delete_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.tbe_grant_delete_flag); }
      set { SetField(FenladexIndexesVFields.Current.tbe_grant_delete_flag, value); }
    }

    public Boolean? tbe_grant_insert_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.tbe_grant_insert_flag); }
      set { SetField(FenladexIndexesVFields.Current.tbe_grant_insert_flag, value); }
    }

    public Boolean? tbe_grant_select_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.tbe_grant_select_flag); }
      set { SetField(FenladexIndexesVFields.Current.tbe_grant_select_flag, value); }
    }

    public Boolean? tbe_grant_update_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.tbe_grant_update_flag); }
      set { SetField(FenladexIndexesVFields.Current.tbe_grant_update_flag, value); }
    }

    /// <summary>
    /// Nullable decimal, typed like apn_id and idx_id but pointing at a different column
    /// definition.
    /// </summary>
    public Decimal? tbe_id
 {
      get { return GetField<Decimal?>(FenladexIndexesVFields.Current.tbe_id); }
      set { SetField(FenladexIndexesVFields.Current.tbe_id, value); }
    }

    public Boolean? tbe_is_interface_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.tbe_is_interface_flag); }
      set { SetField(FenladexIndexesVFields.Current.tbe_is_interface_flag, value); }
    }

    /// <summary>
    /// The four label properties are independent strings. The plural and singular forms are not
    /// derived from each other here.
    /// </summary>
    public string tbe_label_plural
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.tbe_label_plural); }
      set { SetField(FenladexIndexesVFields.Current.tbe_label_plural, value); }
    }

    public string tbe_label_plural_ref
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.tbe_label_plural_ref); }
      set { SetField(FenladexIndexesVFields.Current.tbe_label_plural_ref, value); }
    }

    public string tbe_label_singular
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.tbe_label_singular); }
      set { SetField(FenladexIndexesVFields.Current.tbe_label_singular, value); }
    }

    public string tbe_label_singular_ref
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.tbe_label_singular_ref); }
      set { SetField(FenladexIndexesVFields.Current.tbe_label_singular_ref, value); }
    }

    public string tbe_name
    {
      get { return GetField<string>(FenladexIndexesVFields.Current.tbe_name); }
      set { SetField(FenladexIndexesVFields.Current.tbe_name, value); }
    }

    /// <summary>
    /// The last accessor. Apart from Metadata, the constructor and Clone, everything else the
    /// entity offers comes from EntityBase.
    /// </summary>
    public Boolean? tbe_partition_flag
    {
      get { return GetField<Boolean?>(FenladexIndexesVFields.Current.tbe_partition_flag); }
      set { SetField(FenladexIndexesVFields.Current.tbe_partition_flag, value); }
    }
  }
}

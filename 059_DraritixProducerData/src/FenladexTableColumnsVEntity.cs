/*
 * Presents one row of the database object FENLADEX_TABLE_COLUMNS_V as a typed object built on
 * EntityBase. The constructor passes four things to the base class: the factory read from
 * DataContext.Current, an optional point in time, and optional parallel lists of field definitions
 * and values. This means the row's data lives in EntityBase, and DataContext.Current must be
 * available before any instance is created. Each property is a typed pass-through: its getter
 * calls GetField, and its setter calls SetField, both with the matching definition from
 * FenladexTableColumnsVFields.Current, so this class keeps no fields of its own. Metadata returns
 * that same Current object, and Clone narrows the base copy back to this type.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;
    using System;
    
    /// <summary>
    /// Entity wrapper for database object <i>FENLADEX_TABLE_COLUMNS_V</i>. 
    /// </summary>
    public class FenladexTableColumnsVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexTableColumnsVFields Metadata { get { return FenladexTableColumnsVFields.Current; } }

        /// <summary>
        /// Create a new entity instance from values.
        /// </summary>
        /// <param name="pointInTime">Point in time value to use.</param>
        /// <param name="fields">Contents for fields part.</param>
        /// <param name="values">Values for fields part.</param>
        public FenladexTableColumnsVEntity(DateTime? pointInTime = null, System.Collections.Generic.List<FieldDefinition> fields = null, System.Collections.Generic.List<object> values = null) :
            base(DataContext.Current.FenladexTableColumnsVFactory, pointInTime, fields, values)
        { }

        /// <summary>
        /// Copy bean.
        /// </summary>
        /// <returns>Copied bean.</returns>
        public new 
            FenladexTableColumnsVEntity
            Clone()
        {
            // The cast succeeds only when the base copy is an FenladexTableColumnsVEntity; any other
            // runtime type throws InvalidCastException here rather than returning null. Because
            // this method hides the base Clone with "new" instead of overriding it, a caller
            // holding an EntityBase reference reaches the base method and gets the base return
            // type.
            return (FenladexTableColumnsVEntity) base.Clone();
        }
        
        /// <summary>
        /// Column APN_CODE. 
        /// </summary>
        public string apn_code
        {
            get
            {
                // Every property in this class follows this pattern. It reads through the field
                // definition held by FenladexTableColumnsVFields.Current, so the property name and
                // the field definition must stay paired one to one. If a getter points at another
                // column's definition, it silently returns that column's value.
                return GetField<string>(FenladexTableColumnsVFields.Current.apn_code);
            }
            // The value goes to SetField exactly as given. A null, empty or very long string is
            // not checked here, so any limits on APN_CODE are left to SetField or to the caller.
            set
            {
                SetField(FenladexTableColumnsVFields.Current.apn_code, value);
            }
        }
        
        /// <summary>
        /// Column APN_DEPLOYED_FLAG. 
        /// </summary>
        public System.Nullable<bool> apn_deployed_flag
        {
            // The flag is a bool? rather than a bool, so it can come back as true, false or null.
            // The test e.apn_deployed_flag == true treats null as not set, while
            // e.apn_deployed_flag != false treats null like true, so choose the comparison that
            // matches how a missing value should count.
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.apn_deployed_flag);
            }
            set
            {
                // Assigning null puts the flag into its third state instead of false, so code that
                // means false must assign false explicitly.
                SetField(FenladexTableColumnsVFields.Current.apn_deployed_flag, value);
            }
        }
        
        /// <summary>
        /// Column APN_ID. 
        /// </summary>
        public System.Nullable<decimal> apn_id
        {
            // The identifier comes back as decimal? rather than an integer type. Turning it into
            // an int needs an explicit cast, which truncates any fraction (12.7 becomes 12) and
            // throws OverflowException beyond the int range. Reading .Value or casting when the
            // result is null throws InvalidOperationException.
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexTableColumnsVFields.Current.apn_id);
            }
            set
            {
                // Any decimal passes to SetField unchanged, including negatives, zero and
                // fractions such as 3.5. Nothing in this setter keeps APN_ID whole or positive.
                SetField(FenladexTableColumnsVFields.Current.apn_id, value);
            }
        }
        
        /// <summary>
        /// Column APN_NAME. 
        /// </summary>
        public string apn_name
        {
            // The string type admits null, so string.IsNullOrEmpty covers both null and empty. If
            // GetField returns null for this column, calling a method such as Trim directly on the
            // result throws NullReferenceException.
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.apn_name);
            }
            set
            {
                // Setting the name does not touch APN_CODE or APN_PREFIX. Each setter writes only
                // its own field, so related columns stay as they were unless they are set
                // separately.
                SetField(FenladexTableColumnsVFields.Current.apn_name, value);
            }
        }
        
        /// <summary>
        /// Column APN_PREFIX. 
        /// </summary>
        public string apn_prefix
        {
            // The prefix comes back as stored, with no trimming or case change added here.
            // Comparing it with string == is therefore ordinal and case-sensitive, so "AB" == "ab"
            // is false.
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.apn_prefix);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.apn_prefix, value);
            }
        }
        
        /// <summary>
        /// Column MAN_APN_CHANGES_ALLOWED_FLAG. 
        /// </summary>
        public System.Nullable<bool> man_apn_changes_allowed_flag
        {
            get
            {
                // GetValueOrDefault() on this result maps null to false. That gives a plain bool
                // to callers that want a flag that was never set to count as false.
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.man_apn_changes_allowed_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.man_apn_changes_allowed_flag, value);
            }
        }
        
        /// <summary>
        /// Column TBE_ATTACH_DOCUMENTS_FLAG. 
        /// </summary>
        public System.Nullable<bool> tbe_attach_documents_flag
        {
            get
            {
                // Lifted logic applies to two bool? values. For example,
                // e.tbe_attach_documents_flag & e.tbe_create_flag gives false if either is false,
                // true if both are true, and null in the remaining cases such as true & null.
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tbe_attach_documents_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_attach_documents_flag, value);
            }
        }
        
        /// <summary>
        /// Column TBE_CODE. 
        /// </summary>
        public string tbe_code
        {
            get
            {
                // No cache sits in this class, so two reads call GetField twice. Each read sees
                // whatever the base holds at that moment, including a value set in between.
                return GetField<string>(FenladexTableColumnsVFields.Current.tbe_code);
            }
            set
            {
                // The getter reads back through the same definition, so the value written here is
                // the one the next tbe_code read asks GetField for.
                SetField(FenladexTableColumnsVFields.Current.tbe_code, value);
            }
        }
        
        /// <summary>
        /// Column TBE_CREATE_FLAG. 
        /// </summary>
        public System.Nullable<bool> tbe_create_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tbe_create_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_create_flag, value);
            }
        }
        
        /// <summary>
        /// Column TBE_DATA_IND. 
        /// </summary>
        public string tbe_data_ind
        {
            get
            {
                // Typed as string, so any comparison is textual: a stored "1" and "01" are not
                // equal, and " 1" differs from "1" as well.
                return GetField<string>(FenladexTableColumnsVFields.Current.tbe_data_ind);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_data_ind, value);
            }
        }
        
        /// <summary>
        /// Column TBE_DEFAULT_REF_COLUMNS. 
        /// </summary>
        public string tbe_default_ref_columns
        {
            get
            {
                // The whole value arrives as one string. If it holds several names, splitting them
                // is left to the caller, since nothing here parses it.
                return GetField<string>(FenladexTableColumnsVFields.Current.tbe_default_ref_columns);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_default_ref_columns, value);
            }
        }
        
        /// <summary>
        /// Column TBE_DEFINITION. 
        /// </summary>
        public string tbe_definition
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tbe_definition);
            }
            set
            {
                // Long text passes through as a single string, and this setter puts no length cap
                // on it.
                SetField(FenladexTableColumnsVFields.Current.tbe_definition, value);
            }
        }
        
        /// <summary>
        /// Column TBE_DERIVED_FLAG. 
        /// </summary>
        public System.Nullable<bool> tbe_derived_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tbe_derived_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_derived_flag, value);
            }
        }
        
        /// <summary>
        /// Column TBE_EXAMPLE. 
        /// </summary>
        public string tbe_example
        {
            get
            {
                // This value is a separate field from tcn_example, and neither one is filled from
                // the other in this class.
                return GetField<string>(FenladexTableColumnsVFields.Current.tbe_example);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_example, value);
            }
        }
        
        /// <summary>
        /// Column TBE_GRANT_DELETE_FLAG. 
        /// </summary>
        public System.Nullable<bool> tbe_grant_delete_flag
        {
            get
            {
                // Delete, insert, select and update each have their own bool? property, so
                // checking all four needs four reads. For example, new[] {
                // e.tbe_grant_delete_flag, e.tbe_grant_insert_flag, e.tbe_grant_select_flag,
                // e.tbe_grant_update_flag }.All(f => f == true) is false as soon as any one of
                // them is null or false.
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tbe_grant_delete_flag);
            }
            set
            {
                // Setting one grant flag leaves the other three untouched. There is no combined
                // setter, so each one must be assigned on its own.
                SetField(FenladexTableColumnsVFields.Current.tbe_grant_delete_flag, value);
            }
        }
        
        /// <summary>
        /// Column TBE_GRANT_INSERT_FLAG. 
        /// </summary>
        public System.Nullable<bool> tbe_grant_insert_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tbe_grant_insert_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_grant_insert_flag, value);
            }
        }
        
        /// <summary>
        /// Column TBE_GRANT_SELECT_FLAG. 
        /// </summary>
        public System.Nullable<bool> tbe_grant_select_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tbe_grant_select_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_grant_select_flag, value);
            }
        }
        
        /// <summary>
        /// Column TBE_GRANT_UPDATE_FLAG. 
        /// </summary>
        public System.Nullable<bool> tbe_grant_update_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tbe_grant_update_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_grant_update_flag, value);
            }
        }
        
        /// <summary>
        /// Column TBE_ID. 
        /// </summary>
        public System.Nullable<decimal> tbe_id
        {
            get
            {
                // Like apn_id, this is a decimal?. Under lifted equality, null == null is true, so
                // two entities that both lack TBE_ID look equal under an == test on this property.
                return GetField<System.Nullable<decimal>>(FenladexTableColumnsVFields.Current.tbe_id);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_id, value);
            }
        }
        
        /// <summary>
        /// Column TBE_IS_INTERFACE_FLAG. 
        /// </summary>
        public System.Nullable<bool> tbe_is_interface_flag
        {
            get
            {
                // A bool? cannot be used directly as an if condition, and the compiler rejects if
                // (e.tbe_is_interface_flag). It needs a comparison such as == true, or
                // GetValueOrDefault(), which returns false for null.
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tbe_is_interface_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_is_interface_flag, value);
            }
        }
        
        /// <summary>
        /// Column TBE_LABEL_PLURAL. 
        /// </summary>
        public string tbe_label_plural
        {
            get
            {
                // The plain label and its _ref counterpart are read through different definitions.
                // Reading tbe_label_plural never falls back to tbe_label_plural_ref when it is
                // null, and the reverse holds too.
                return GetField<string>(FenladexTableColumnsVFields.Current.tbe_label_plural);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_label_plural, value);
            }
        }
        
        /// <summary>
        /// Column TBE_LABEL_PLURAL_REF. 
        /// </summary>
        public string tbe_label_plural_ref
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tbe_label_plural_ref);
            }
            set
            {
                // Writing the _ref value leaves tbe_label_plural as it was. The two are kept in
                // step only by callers that set both.
                SetField(FenladexTableColumnsVFields.Current.tbe_label_plural_ref, value);
            }
        }
        
        /// <summary>
        /// Column TBE_LABEL_SINGULAR. 
        /// </summary>
        public string tbe_label_singular
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tbe_label_singular);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_label_singular, value);
            }
        }
        
        /// <summary>
        /// Column TBE_LABEL_SINGULAR_REF. 
        /// </summary>
        public string tbe_label_singular_ref
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tbe_label_singular_ref);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_label_singular_ref, value);
            }
        }
        
        /// <summary>
        /// Column TBE_NAME. 
        /// </summary>
        public string tbe_name
        {
            get
            {
                // Each call evaluates FenladexTableColumnsVFields.Current anew. The definition
                // used is therefore whatever that property returns at the moment of the call, not
                // one captured when the entity was built.
                return GetField<string>(FenladexTableColumnsVFields.Current.tbe_name);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tbe_name, value);
            }
        }
        
        /// <summary>
        /// Column TBE_PARTITION_FLAG. 
        /// </summary>
        public System.Nullable<bool> tbe_partition_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tbe_partition_flag);
            }
            set
            {
                // tbe_partition_flag and tcn_col_is_partition_flag are separate fields. Setting
                // one does not change the other, and nothing in this class checks that they agree.
                SetField(FenladexTableColumnsVFields.Current.tbe_partition_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_ADD_ORDER. 
        /// </summary>
        public string tcn_add_order
        {
            get
            {
                // The type is string, so sorting by this value is textual: ordinal order puts "10"
                // before "9". int.TryParse gives numeric order, and it returns false for text that
                // is not a number.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_add_order);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_add_order, value);
            }
        }
        
        /// <summary>
        /// Column TCN_AUTOCOMPLETED_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_autocompleted_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_autocompleted_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_autocompleted_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COL_IS_AUDIT_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_col_is_audit_flag
        {
            get
            {
                // The tcn_col_is_ flags are independent bool? values. Nothing in this class stops
                // more than one of them from being true at once, or all of them from being null.
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_col_is_audit_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_col_is_audit_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COL_IS_DATA_EXTENSION_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_col_is_data_extension_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_col_is_data_extension_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_col_is_data_extension_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COL_IS_IDENTITY_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_col_is_identity_flag
        {
            get
            {
                // A null here and a false both fail an == true test. Only a check such as
                // e.tcn_col_is_identity_flag is null tells the two apart.
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_col_is_identity_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_col_is_identity_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COL_IS_PARTITION_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_col_is_partition_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_col_is_partition_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_col_is_partition_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COL_IS_ROW_ICON_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_col_is_row_icon_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_col_is_row_icon_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_col_is_row_icon_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COLUMN1. 
        /// </summary>
        public string tcn_column1
        {
            // The ten numbered columns are declared in alphabetical order of their column names,
            // so TCN_COLUMN10 sits between TCN_COLUMN1 and TCN_COLUMN2. This class defines no
            // indexer over them, so picking one by number means mapping it to a name, for example
            // 10 to tcn_column10.
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_column1);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_column1, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COLUMN10. 
        /// </summary>
        public string tcn_column10
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_column10);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_column10, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COLUMN2. 
        /// </summary>
        public string tcn_column2
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_column2);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_column2, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COLUMN3. 
        /// </summary>
        public string tcn_column3
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_column3);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_column3, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COLUMN4. 
        /// </summary>
        public string tcn_column4
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_column4);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_column4, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COLUMN5. 
        /// </summary>
        public string tcn_column5
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_column5);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_column5, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COLUMN6. 
        /// </summary>
        public string tcn_column6
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_column6);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_column6, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COLUMN7. 
        /// </summary>
        public string tcn_column7
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_column7);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_column7, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COLUMN8. 
        /// </summary>
        public string tcn_column8
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_column8);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_column8, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COLUMN9. 
        /// </summary>
        public string tcn_column9
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_column9);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_column9, value);
            }
        }
        
        /// <summary>
        /// Column TCN_COLUMN_TYPE. 
        /// </summary>
        public string tcn_column_type
        {
            get
            {
                // Returned as free text that nothing here restricts to a fixed set. A switch over
                // it needs a default branch for any value it does not list, including null.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_column_type);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_column_type, value);
            }
        }
        
        /// <summary>
        /// Column TCN_CONFIDENTIAL_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_confidential_flag
        {
            get
            {
                // With pattern matching, e.tcn_confidential_flag is true matches only a stored
                // true, while is not false matches both true and null.
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_confidential_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_confidential_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_CONVERSION. 
        /// </summary>
        public string tcn_conversion
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_conversion);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_conversion, value);
            }
        }
        
        /// <summary>
        /// Column TCN_CREATE_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_create_flag
        {
            get
            {
                // This is distinct from tbe_create_flag. The two read different definitions, so
                // they can hold different values on the same entity.
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_create_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_create_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_CREATED_BY. 
        /// </summary>
        public string tcn_created_by
        {
            get
            {
                // The created and updated columns have ordinary public setters here. These are
                // tcn_created_by, tcn_created_in, tcn_date_created, tcn_session_created and
                // tcn_transaction_created, plus their updated counterparts. Nothing in this class
                // stops a caller from assigning any of them.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_created_by);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_created_by, value);
            }
        }
        
        /// <summary>
        /// Column TCN_CREATED_IN. 
        /// </summary>
        public string tcn_created_in
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_created_in);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_created_in, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DATA_LENGTH. 
        /// </summary>
        public System.Nullable<decimal> tcn_data_length
        {
            get
            {
                // A lifted comparison such as e.tcn_data_length > 0 is false when the value is
                // null. A null length and a zero length therefore both fail that test and need
                // different checks to be told apart.
                return GetField<System.Nullable<decimal>>(FenladexTableColumnsVFields.Current.tcn_data_length);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_data_length, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DATA_LENGTH_TYPE. 
        /// </summary>
        public string tcn_data_length_type
        {
            get
            {
                // Kept apart from tcn_data_length, so reading the length alone gives the number
                // without this string next to it.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_data_length_type);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_data_length_type, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DATA_PRECISION. 
        /// </summary>
        public System.Nullable<decimal> tcn_data_precision
        {
            get
            {
                // Lifted arithmetic applies. tcn_data_precision - tcn_data_scale gives 8 for 10
                // and 2, but null when either property is null.
                return GetField<System.Nullable<decimal>>(FenladexTableColumnsVFields.Current.tcn_data_precision);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_data_precision, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DATA_SCALE. 
        /// </summary>
        public System.Nullable<decimal> tcn_data_scale
        {
            get
            {
                // Scale and precision are stored independently. Nothing here checks one against
                // the other, so a precision of 2 and a scale of 5 can both be set on one entity.
                return GetField<System.Nullable<decimal>>(FenladexTableColumnsVFields.Current.tcn_data_scale);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_data_scale, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DATA_TYPE. 
        /// </summary>
        public string tcn_data_type
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_data_type);
            }
            set
            {
                // TCN_DATA_TYPE, TCN_DATA_TYPE_COMPLETE and TCN_DATA_TYPE_DOTNET are three
                // independent strings. Changing one through its setter leaves the other two as
                // they were until they are set as well.
                SetField(FenladexTableColumnsVFields.Current.tcn_data_type, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DATA_TYPE_COMPLETE. 
        /// </summary>
        public string tcn_data_type_complete
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_data_type_complete);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_data_type_complete, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DATA_TYPE_DOTNET. 
        /// </summary>
        public string tcn_data_type_dotnet
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_data_type_dotnet);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_data_type_dotnet, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DATE_CREATED. 
        /// </summary>
        public System.Nullable<System.DateTime> tcn_date_created
        {
            get
            {
                // Lifted comparisons on DateTime? return false when either side is null. With
                // tcn_date_created null, both tcn_date_created < tcn_date_last_updated and
                // tcn_date_created >= tcn_date_last_updated are false.
                return GetField<System.Nullable<System.DateTime>>(FenladexTableColumnsVFields.Current.tcn_date_created);
            }
            set
            {
                // The DateTime goes to SetField as passed, including its Kind. DateTime equality
                // and ordering compare ticks and ignore Kind, so a Utc and a Local value with the
                // same ticks compare equal.
                SetField(FenladexTableColumnsVFields.Current.tcn_date_created, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DATE_INTRF_CREATED. 
        /// </summary>
        public System.Nullable<System.DateTime> tcn_date_intrf_created
        {
            get
            {
                return GetField<System.Nullable<System.DateTime>>(FenladexTableColumnsVFields.Current.tcn_date_intrf_created);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_date_intrf_created, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DATE_INTRF_LAST_UPDATED. 
        /// </summary>
        public System.Nullable<System.DateTime> tcn_date_intrf_last_updated
        {
            get
            {
                return GetField<System.Nullable<System.DateTime>>(FenladexTableColumnsVFields.Current.tcn_date_intrf_last_updated);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_date_intrf_last_updated, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DATE_LAST_UPDATED. 
        /// </summary>
        public System.Nullable<System.DateTime> tcn_date_last_updated
        {
            get
            {
                return GetField<System.Nullable<System.DateTime>>(FenladexTableColumnsVFields.Current.tcn_date_last_updated);
            }
            set
            {
                // Nothing here orders the dates, so tcn_date_last_updated may be set to a moment
                // earlier than tcn_date_created.
                SetField(FenladexTableColumnsVFields.Current.tcn_date_last_updated, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DEFAULT_VALUE_EXPRESSION. 
        /// </summary>
        public string tcn_default_value_expression
        {
            get
            {
                // Returned as raw text. This class neither evaluates the expression nor checks its
                // syntax.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_default_value_expression);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_default_value_expression, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DEFINITION. 
        /// </summary>
        public string tcn_definition
        {
            get
            {
                // tcn_definition, tcn_definition_manual, tcn_definition_manual_l and
                // tcn_full_definition read four separate definitions, and none is computed from
                // the others here. A fallback has to be written by the caller, e.g.
                // e.tcn_definition_manual ?? e.tcn_definition, and ?? treats an empty string as
                // present, not missing.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_definition);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_definition, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DEFINITION_MANUAL. 
        /// </summary>
        public string tcn_definition_manual
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_definition_manual);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_definition_manual, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DEFINITION_MANUAL_L. 
        /// </summary>
        public string tcn_definition_manual_l
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_definition_manual_l);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_definition_manual_l, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DERIVED_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_derived_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_derived_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_derived_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DISPLAY_CONTROL_NAME. 
        /// </summary>
        public string tcn_display_control_name
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_display_control_name);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_display_control_name, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DISPLAY_CONTROL_OPTIONS. 
        /// </summary>
        public string tcn_display_control_options
        {
            get
            {
                // All the options arrive as one string. Parsing it into separate settings is up to
                // the code that reads it.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_display_control_options);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_display_control_options, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DISPLAY_FILTER_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_display_filter_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_display_filter_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_display_filter_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DISPLAY_LENGTH_AVG. 
        /// </summary>
        public System.Nullable<decimal> tcn_display_length_avg
        {
            get
            {
                // Adding two decimal? values gives null if either is null. tcn_display_length_avg
                // + tcn_display_length_sd yields 15.7 for 12.5 and 3.2, but null when either
                // column is null.
                return GetField<System.Nullable<decimal>>(FenladexTableColumnsVFields.Current.tcn_display_length_avg);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_display_length_avg, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DISPLAY_LENGTH_SD. 
        /// </summary>
        public System.Nullable<decimal> tcn_display_length_sd
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexTableColumnsVFields.Current.tcn_display_length_sd);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_display_length_sd, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DISPLAY_LOV_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_display_lov_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_display_lov_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_display_lov_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DISPLAY_ORDER. 
        /// </summary>
        public System.Nullable<decimal> tcn_display_order
        {
            get
            {
                // OrderBy(e => e.tcn_display_order) uses the default comparer for decimal?, which
                // places null before every value. Values 2.5, null and 1 therefore sort as null,
                // 1, 2.5, so entities without an order come first.
                return GetField<System.Nullable<decimal>>(FenladexTableColumnsVFields.Current.tcn_display_order);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_display_order, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DISPLAY_RECORD_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_display_record_flag
        {
            get
            {
                // The display flags for filter, lov, record and results are separate reads. A
                // single entity can have several of them true, or none.
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_display_record_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_display_record_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DISPLAY_RESULTS_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_display_results_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_display_results_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_display_results_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DOCUMENTATION. 
        /// </summary>
        public string tcn_documentation
        {
            get
            {
                // tcn_documentation and tcn_documentation_l are separate fields. Reading one never
                // substitutes the other when it is null or empty.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_documentation);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_documentation, value);
            }
        }
        
        /// <summary>
        /// Column TCN_DOCUMENTATION_L. 
        /// </summary>
        public string tcn_documentation_l
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_documentation_l);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_documentation_l, value);
            }
        }
        
        /// <summary>
        /// Column TCN_EXAMPLE. 
        /// </summary>
        public string tcn_example
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_example);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_example, value);
            }
        }
        
        /// <summary>
        /// Column TCN_EXAMPLE_I18N. 
        /// </summary>
        public string tcn_example_i18n
        {
            get
            {
                // The _i18n variant is its own field, not a lookup. It returns whatever was
                // stored, or null, regardless of what tcn_example holds.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_example_i18n);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_example_i18n, value);
            }
        }
        
        /// <summary>
        /// Column TCN_FULL_DEFINITION. 
        /// </summary>
        public string tcn_full_definition
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_full_definition);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_full_definition, value);
            }
        }
        
        /// <summary>
        /// Column TCN_ID. 
        /// </summary>
        public System.Nullable<decimal> tcn_id
        {
            get
            {
                // When tcn_id is null, e.tcn_id.Value throws InvalidOperationException. Meanwhile
                // e.tcn_id ?? 0 yields 0, which cannot be told apart from a stored zero.
                return GetField<System.Nullable<decimal>>(FenladexTableColumnsVFields.Current.tcn_id);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_id, value);
            }
        }
        
        /// <summary>
        /// Column TCN_LABEL. 
        /// </summary>
        public string tcn_label
        {
            get
            {
                // The label family (label, heading, plural, singular and their _i18n and _ref
                // forms) maps one property to one definition. No property here derives its value
                // from another.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_label);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_label, value);
            }
        }
        
        /// <summary>
        /// Column TCN_LABEL_HEADING. 
        /// </summary>
        public string tcn_label_heading
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_label_heading);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_label_heading, value);
            }
        }
        
        /// <summary>
        /// Column TCN_LABEL_HEADING_I18N. 
        /// </summary>
        public string tcn_label_heading_i18n
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_label_heading_i18n);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_label_heading_i18n, value);
            }
        }
        
        /// <summary>
        /// Column TCN_LABEL_PLURAL. 
        /// </summary>
        public string tcn_label_plural
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_label_plural);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_label_plural, value);
            }
        }
        
        /// <summary>
        /// Column TCN_LABEL_PLURAL_I18N. 
        /// </summary>
        public string tcn_label_plural_i18n
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_label_plural_i18n);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_label_plural_i18n, value);
            }
        }
        
        /// <summary>
        /// Column TCN_LABEL_PLURAL_I18N_REF. 
        /// </summary>
        public string tcn_label_plural_i18n_ref
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_label_plural_i18n_ref);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_label_plural_i18n_ref, value);
            }
        }
        
        /// <summary>
        /// Column TCN_LABEL_PLURAL_REF. 
        /// </summary>
        public string tcn_label_plural_ref
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_label_plural_ref);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_label_plural_ref, value);
            }
        }
        
        /// <summary>
        /// Column TCN_LABEL_SINGULAR. 
        /// </summary>
        public string tcn_label_singular
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_label_singular);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_label_singular, value);
            }
        }
        
        /// <summary>
        /// Column TCN_LABEL_SINGULAR_I18N. 
        /// </summary>
        public string tcn_label_singular_i18n
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_label_singular_i18n);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_label_singular_i18n, value);
            }
        }
        
        /// <summary>
        /// Column TCN_LABEL_SINGULAR_I18N_REF. 
        /// </summary>
        public string tcn_label_singular_i18n_ref
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_label_singular_i18n_ref);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_label_singular_i18n_ref, value);
            }
        }
        
        /// <summary>
        /// Column TCN_LABEL_SINGULAR_REF. 
        /// </summary>
        public string tcn_label_singular_ref
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_label_singular_ref);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_label_singular_ref, value);
            }
        }
        
        /// <summary>
        /// Column TCN_LEGACY_NAME. 
        /// </summary>
        public string tcn_legacy_name
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_legacy_name);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_legacy_name, value);
            }
        }
        
        /// <summary>
        /// Column TCN_NAME. 
        /// </summary>
        public string tcn_name
        {
            get
            {
                // The name is returned with the case and spacing it was stored with. A default
                // Dictionary<string, T> keyed on it is case-sensitive, so "Col" and "COL" become
                // different keys.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_name);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_name, value);
            }
        }
        
        /// <summary>
        /// Column TCN_NK. 
        /// </summary>
        public string tcn_nk
        {
            get
            {
                // Typed as string. Two null values compare equal under ==, while null and "" do
                // not.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_nk);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_nk, value);
            }
        }
        
        /// <summary>
        /// Column TCN_NULLABLE_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_nullable_flag
        {
            get
            {
                // The flag is itself a bool?, so it has three states. For a row where it was never
                // set, e.tcn_nullable_flag ?? true and e.tcn_nullable_flag ?? false give opposite
                // answers.
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_nullable_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_nullable_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_ORIG_SYSTEM_GROUP. 
        /// </summary>
        public string tcn_orig_system_group
        {
            get
            {
                // Group and reference are two separate strings. A caller that needs them as a pair
                // must read both properties.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_orig_system_group);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_orig_system_group, value);
            }
        }
        
        /// <summary>
        /// Column TCN_ORIG_SYSTEM_REFERENCE. 
        /// </summary>
        public string tcn_orig_system_reference
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_orig_system_reference);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_orig_system_reference, value);
            }
        }
        
        /// <summary>
        /// Column TCN_SESSION_CREATED. 
        /// </summary>
        public string tcn_session_created
        {
            get
            {
                // Session values are strings here, while transaction values are decimal?. Code
                // that handles both must treat them as different types.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_session_created);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_session_created, value);
            }
        }
        
        /// <summary>
        /// Column TCN_SESSION_UPDATED. 
        /// </summary>
        public string tcn_session_updated
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_session_updated);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_session_updated, value);
            }
        }
        
        /// <summary>
        /// Column TCN_SPELL_CHECK_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_spell_check_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_spell_check_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_spell_check_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_TRANSACTION_CREATED. 
        /// </summary>
        public System.Nullable<decimal> tcn_transaction_created
        {
            get
            {
                // Held as decimal? like the IDs. tcn_transaction_updated - tcn_transaction_created
                // gives 1 for 41 and 42, and null when either value is missing.
                return GetField<System.Nullable<decimal>>(FenladexTableColumnsVFields.Current.tcn_transaction_created);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_transaction_created, value);
            }
        }
        
        /// <summary>
        /// Column TCN_TRANSACTION_UPDATED. 
        /// </summary>
        public System.Nullable<decimal> tcn_transaction_updated
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexTableColumnsVFields.Current.tcn_transaction_updated);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_transaction_updated, value);
            }
        }
        
        /// <summary>
        /// Column TCN_TRANSLATABLE_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_translatable_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_translatable_flag);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_translatable_flag, value);
            }
        }
        
        /// <summary>
        /// Column TCN_UPDATED_BY. 
        /// </summary>
        public string tcn_updated_by
        {
            get
            {
                // Nothing in this class fills tcn_updated_by when another field changes. Each
                // setter writes only the field named by its own definition.
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_updated_by);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_updated_by, value);
            }
        }
        
        /// <summary>
        /// Column TCN_UPDATED_IN. 
        /// </summary>
        public string tcn_updated_in
        {
            get
            {
                return GetField<string>(FenladexTableColumnsVFields.Current.tcn_updated_in);
            }
            set
            {
                SetField(FenladexTableColumnsVFields.Current.tcn_updated_in, value);
            }
        }
        
        /// <summary>
        /// Column TCN_USER_CHANGEABLE_FLAG. 
        /// </summary>
        public System.Nullable<bool> tcn_user_changeable_flag
        {
            get
            {
                // This is the last property. New columns need a property, plus a matching entry in
                // FenladexTableColumnsVFields.Current, so that the getter and setter can find the
                // field.
                return GetField<System.Nullable<bool>>(FenladexTableColumnsVFields.Current.tcn_user_changeable_flag);
            }
            set
            {
                // Like every setter in this class, this one returns nothing and adds no logic of
                // its own. Any effect of the change beyond storing it depends on SetField.
                SetField(FenladexTableColumnsVFields.Current.tcn_user_changeable_flag, value);
            }
        }
    }
}

/*
 * Describes the read-only view FENLADEX_REF_CONSTRAINTS_V as a collection of named EntityField
 * entries, served as one shared instance through Current. The constructor registers every column,
 * then builds the natural-key list from RCT_NK and the free-column list from the ten RCT_COLUMN
 * entries. The overrides assign roles to particular columns: RCT_ID is the primary key, RCT_NK the
 * natural key, RCT_LABEL the label, RCT_COLUMN_TYPE the free-column type, and the RCT_ audit
 * columns fill the audit slots. All typed accessors look entries up on Current by the same
 * upper-case names the constructor registered.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexRefConstraintsV' (view FENLADEX_REF_CONSTRAINTS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexRefConstraintsVFields : EntityFieldCollection
    {
        /// <summary>
        /// Null until Current is first read, then the instance every accessor and override reads
        /// from.
        /// </summary>
        private static FenladexRefConstraintsVFields current;

        /// <summary>
        /// Holds exactly one entry, RCT_NK, set by the constructor.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// Holds the ten RCT_COLUMN1 to RCT_COLUMN10 entries in the order the constructor lists
        /// them.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Never set by this class; it gets a value only through the protected setter of
        /// DefaultSelectFields.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// The constructor must register every column before building nk and freeFields, because
        /// both lists read entries back from this collection by name.
        /// </summary>
        public FenladexRefConstraintsVFields()
        {
            // The names are grouped by prefix and mostly sorted as strings, so RCT_COLUMN10 comes
            // right after RCT_COLUMN1. Each FROM column has a TO counterpart at the matching place
            // in its group.
            foreach (string column in new string[] { "RCT_ID", "APN_FROM_CODE", "TBE_FROM_CODE", "TCN_FROM_NAME", "APN_TO_CODE", "TBE_TO_CODE", "TCN_TO_NAME", "RCT_ORIG_SYSTEM_REFERENCE", "RCT_ON_DELETE_IND", "APN_FROM_DEPLOYED_FLAG", "APN_FROM_ID", "APN_FROM_NAME", "APN_FROM_PREFIX", "APN_TO_DEPLOYED_FLAG", "APN_TO_ID", "APN_TO_NAME", "APN_TO_PREFIX", "LDE_CODE", "LDE_ICON_URL", "LDE_LABEL", "MAN_APN_CHANGES_ALLOWED_FLAG", "RCT_AUTOCOMPLETED_FLAG", "RCT_COLUMN1", "RCT_COLUMN10", "RCT_COLUMN2", "RCT_COLUMN3", "RCT_COLUMN4", "RCT_COLUMN5", "RCT_COLUMN6", "RCT_COLUMN7", "RCT_COLUMN8", "RCT_COLUMN9", "RCT_COLUMN_TYPE", "RCT_CREATE_FLAG", "RCT_CREATED_BY", "RCT_CREATED_IN", "RCT_DATE_CREATED", "RCT_DATE_INTRF_CREATED", "RCT_DATE_INTRF_LAST_UPDATED", "RCT_DATE_LAST_UPDATED", "RCT_DISPLAY_FLAG", "RCT_DOCUMENTATION", "RCT_DOCUMENTATION_L", "RCT_FULL_NAME", "RCT_LABEL", "RCT_NAME", "RCT_NK", "RCT_ORIG_SYSTEM_GROUP", "RCT_ROLE_CODE", "RCT_ROLE_LABEL_FROM", "RCT_ROLE_LABEL_FROM_I18N", "RCT_ROLE_LABEL_TO", "RCT_ROLE_LABEL_TO_I18N", "RCT_SESSION_CREATED", "RCT_SESSION_UPDATED", "RCT_SORTING_ORDER", "RCT_TRANSACTION_CREATED", "RCT_TRANSACTION_UPDATED", "RCT_UPDATED_BY", "RCT_UPDATED_IN", "TBE_FROM_ATTACH_DOCUMENTS_FLAG", "TBE_FROM_CREATE_FLAG", "TBE_FROM_DATA_IND", "TBE_FROM_DEFAULT_REF_COLUMNS", "TBE_FROM_DEFINITION", "TBE_FROM_DERIVED_FLAG", "TBE_FROM_EXAMPLE", "TBE_FROM_GRANT_DELETE_FLAG", "TBE_FROM_GRANT_INSERT_FLAG", "TBE_FROM_GRANT_SELECT_FLAG", "TBE_FROM_GRANT_UPDATE_FLAG", "TBE_FROM_ID", "TBE_FROM_IS_INTERFACE_FLAG", "TBE_FROM_LABEL_PLURAL", "TBE_FROM_LABEL_PLURAL_REF", "TBE_FROM_LABEL_SINGULAR", "TBE_FROM_LABEL_SINGULAR_REF", "TBE_FROM_NAME", "TBE_FROM_PARTITION_FLAG", "TBE_TO_ATTACH_DOCUMENTS_FLAG", "TBE_TO_CREATE_FLAG", "TBE_TO_DATA_IND", "TBE_TO_DEFAULT_REF_COLUMNS", "TBE_TO_DEFINITION", "TBE_TO_DERIVED_FLAG", "TBE_TO_EXAMPLE", "TBE_TO_GRANT_DELETE_FLAG", "TBE_TO_GRANT_INSERT_FLAG", "TBE_TO_GRANT_SELECT_FLAG", "TBE_TO_GRANT_UPDATE_FLAG", "TBE_TO_ID", "TBE_TO_IS_INTERFACE_FLAG", "TBE_TO_LABEL_PLURAL", "TBE_TO_LABEL_PLURAL_REF", "TBE_TO_LABEL_SINGULAR", "TBE_TO_LABEL_SINGULAR_REF", "TBE_TO_NAME", "TBE_TO_PARTITION_FLAG", "TCN_FROM_CONVERSION", "TCN_FROM_DATA_LENGTH", "TCN_FROM_DATA_LENGTH_TYPE", "TCN_FROM_DATA_PRECISION", "TCN_FROM_DATA_SCALE", "TCN_FROM_DATA_TYPE", "TCN_FROM_DEFINITION", "TCN_FROM_DISPLAY_CONTROL_NAME", "TCN_FROM_DISPLAY_FILTER_FLAG", "TCN_FROM_DISPLAY_LENGTH_AVG", "TCN_FROM_DISPLAY_LENGTH_SD", "TCN_FROM_DISPLAY_LOV_FLAG", "TCN_FROM_DISPLAY_ORDER", "TCN_FROM_DISPLAY_RECORD_FLAG", "TCN_FROM_DISPLAY_RESULTS_FLAG", "TCN_FROM_EXAMPLE", "TCN_FROM_ID", "TCN_FROM_NULLABLE_FLAG", "TCN_TO_CONVERSION", "TCN_TO_DATA_LENGTH", "TCN_TO_DATA_LENGTH_TYPE", "TCN_TO_DATA_PRECISION", "TCN_TO_DATA_SCALE", "TCN_TO_DATA_TYPE", "TCN_TO_DEFINITION", "TCN_TO_DISPLAY_CONTROL_NAME", "TCN_TO_DISPLAY_FILTER_FLAG", "TCN_TO_DISPLAY_LENGTH_AVG", "TCN_TO_DISPLAY_LENGTH_SD", "TCN_TO_DISPLAY_LOV_FLAG", "TCN_TO_DISPLAY_ORDER", "TCN_TO_DISPLAY_RECORD_FLAG", "TCN_TO_DISPLAY_RESULTS_FLAG", "TCN_TO_EXAMPLE", "TCN_TO_ID", "TCN_TO_NULLABLE_FLAG" })
            {
                // The same string serves as the key and as the EntityField name, and the accessors
                // below depend on that.
                this[column] = new EntityField(column);
            }

            // Reads the entry through this, not Current, because current is still null while the
            // first instance is being built. Calling Current here would start another construction
            // and recurse without end.
            nk = new List<EntityField>(new EntityField[] { this["RCT_NK"] });
            // Keeps string order, so freeFields[1] is RCT_COLUMN10 and freeFields[2] is
            // RCT_COLUMN2. Code that indexes this list by position must allow for that order
            // rather than the column number.
            freeFields = new List<EntityField>(new EntityField[] { this["RCT_COLUMN1"], this["RCT_COLUMN10"], this["RCT_COLUMN2"], this["RCT_COLUMN3"], this["RCT_COLUMN4"], this["RCT_COLUMN5"], this["RCT_COLUMN6"], this["RCT_COLUMN7"], this["RCT_COLUMN8"], this["RCT_COLUMN9"] });
        }

        /// <summary>
        /// The instance is stored only after its constructor returns, so the constructor has to
        /// work on this alone.
        /// </summary>
        public static FenladexRefConstraintsVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexRefConstraintsVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// The table name and the time-travel name are the same view name.
        /// </summary>
        public override string TableName { get { return "FENLADEX_REF_CONSTRAINTS_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_REF_CONSTRAINTS_V"; } }

        /// <summary>
        /// The short key "rct" matches the prefix of this view's own RCT_ columns; the application
        /// prefix is "p".
        /// </summary>
        public override string TableShortKey { get { return "rct"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three are false, so the view is reported as read-only even though it has audit
        /// columns.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        /// <summary>
        /// Both labels are just the view name.
        /// </summary>
        public override string LabelSingular { get { return "FENLADEX_REF_CONSTRAINTS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_REF_CONSTRAINTS_V"; } }

        /// <summary>
        /// Goes through Current to the entry registered as "RCT_ID", the first name in the
        /// constructor's list.
        /// </summary>
        public override EntityField PK { get { return Current.rct_id; } }

        /// <summary>
        /// Names the same RCT_NK column that the nk list holds, so the single-field and list forms
        /// of the natural key agree.
        /// </summary>
        public override EntityField NaturalKeyField { get { return Current.rct_nk; } }

        /// <summary>
        /// RCT_LABEL supplies the display label; this view defines other label columns too, but
        /// only this one is returned here.
        /// </summary>
        public override EntityField LabelField { get { return Current.rct_label; } }

        /// <summary>
        /// Returns the shared list, so any change to it is seen by every caller.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        /// <summary>
        /// Returns the shared ten-entry list built in the constructor.
        /// </summary>
        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// The audit overrides map roles to columns whose names differ slightly. For example,
        /// AuditCreatedIn reads RCT_CREATED_IN and AuditDateCreated reads RCT_DATE_CREATED.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.rct_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.rct_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.rct_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.rct_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.rct_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.rct_date_last_updated; } }

        /// <summary>
        /// The LastUpdated roles map to the shorter *_UPDATED columns: AuditLastUpdatedIn reads
        /// RCT_UPDATED_IN, not a LAST_UPDATED column.
        /// </summary>
        public override EntityField AuditLastUpdatedIn { get { return Current.rct_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.rct_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.rct_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.rct_session_updated; } }

        /// <summary>
        /// The interface audit dates use the INTRF spelling: RCT_DATE_INTRF_CREATED and
        /// RCT_DATE_INTRF_LAST_UPDATED.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated { get { return Current.rct_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.rct_date_intrf_last_updated; } }

        /// <summary>
        /// The original-system pair reads RCT_ORIG_SYSTEM_GROUP and RCT_ORIG_SYSTEM_REFERENCE; the
        /// second is registered near the top of the constructor's list.
        /// </summary>
        public override EntityField AuditOrigSystemGroup { get { return Current.rct_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.rct_orig_system_reference; } }

        /// <summary>
        /// RCT_COLUMN_TYPE starts with the same letters as the free columns but is not in
        /// freeFields; it is returned here as the free-column type instead.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.rct_column_type; } }

        /// <summary>
        /// Adding a number to the prefix gives a free-column name, for example "RCT_COLUMN" plus
        /// "7" is RCT_COLUMN7. The prefix alone also matches RCT_COLUMN_TYPE, which is not a free
        /// column.
        /// </summary>
        public override string FreeColumnPrefix { get { return "RCT_COLUMN"; } }

        /// <summary>
        /// Returns null unless something has assigned a value through the protected setter.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Every accessor indexes Current, not this, so it gives the shared instance's entry even
        /// when called on another instance.
        /// </summary>
        public EntityField rct_id { get { return Current["RCT_ID"]; } }

        /// <summary>
        /// The first six accessors after the key return the FROM and TO code and name columns,
        /// matching the order at the start of the constructor's list.
        /// </summary>
        public EntityField apn_from_code { get { return Current["APN_FROM_CODE"]; } }

        public EntityField tbe_from_code { get { return Current["TBE_FROM_CODE"]; } }

        public EntityField tcn_from_name { get { return Current["TCN_FROM_NAME"]; } }

        public EntityField apn_to_code { get { return Current["APN_TO_CODE"]; } }

        public EntityField tbe_to_code { get { return Current["TBE_TO_CODE"]; } }

        public EntityField tcn_to_name { get { return Current["TCN_TO_NAME"]; } }

        public EntityField rct_orig_system_reference { get { return Current["RCT_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField rct_on_delete_ind { get { return Current["RCT_ON_DELETE_IND"]; } }

        public EntityField apn_from_deployed_flag { get { return Current["APN_FROM_DEPLOYED_FLAG"]; } }

        public EntityField apn_from_id { get { return Current["APN_FROM_ID"]; } }

        public EntityField apn_from_name { get { return Current["APN_FROM_NAME"]; } }

        public EntityField apn_from_prefix { get { return Current["APN_FROM_PREFIX"]; } }

        public EntityField apn_to_deployed_flag { get { return Current["APN_TO_DEPLOYED_FLAG"]; } }

        public EntityField apn_to_id { get { return Current["APN_TO_ID"]; } }

        public EntityField apn_to_name { get { return Current["APN_TO_NAME"]; } }

        public EntityField apn_to_prefix { get { return Current["APN_TO_PREFIX"]; } }

        public EntityField lde_code { get { return Current["LDE_CODE"]; } }

        public EntityField lde_icon_url { get { return Current["LDE_ICON_URL"]; } }

        public EntityField lde_label { get { return Current["LDE_LABEL"]; } }

        public EntityField man_apn_changes_allowed_flag { get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; } }

        public EntityField rct_autocompleted_flag { get { return Current["RCT_AUTOCOMPLETED_FLAG"]; } }

        /// <summary>
        /// These ten accessors return the same entries that make up freeFields, in the same string
        /// order.
        /// </summary>
        public EntityField rct_column1 { get { return Current["RCT_COLUMN1"]; } }

        public EntityField rct_column10 { get { return Current["RCT_COLUMN10"]; } }

        public EntityField rct_column2 { get { return Current["RCT_COLUMN2"]; } }

        public EntityField rct_column3 { get { return Current["RCT_COLUMN3"]; } }

        public EntityField rct_column4 { get { return Current["RCT_COLUMN4"]; } }

        public EntityField rct_column5 { get { return Current["RCT_COLUMN5"]; } }

        public EntityField rct_column6 { get { return Current["RCT_COLUMN6"]; } }

        public EntityField rct_column7 { get { return Current["RCT_COLUMN7"]; } }

        public EntityField rct_column8 { get { return Current["RCT_COLUMN8"]; } }

        public EntityField rct_column9 { get { return Current["RCT_COLUMN9"]; } }

        /// <summary>
        /// The entry that FreeColumnType returns.
        /// </summary>
        public EntityField rct_column_type { get { return Current["RCT_COLUMN_TYPE"]; } }

        public EntityField rct_create_flag { get { return Current["RCT_CREATE_FLAG"]; } }

        public EntityField rct_created_by { get { return Current["RCT_CREATED_BY"]; } }

        public EntityField rct_created_in { get { return Current["RCT_CREATED_IN"]; } }

        public EntityField rct_date_created { get { return Current["RCT_DATE_CREATED"]; } }

        public EntityField rct_date_intrf_created { get { return Current["RCT_DATE_INTRF_CREATED"]; } }

        public EntityField rct_date_intrf_last_updated { get { return Current["RCT_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField rct_date_last_updated { get { return Current["RCT_DATE_LAST_UPDATED"]; } }

        public EntityField rct_display_flag { get { return Current["RCT_DISPLAY_FLAG"]; } }

        public EntityField rct_documentation { get { return Current["RCT_DOCUMENTATION"]; } }

        public EntityField rct_documentation_l { get { return Current["RCT_DOCUMENTATION_L"]; } }

        public EntityField rct_full_name { get { return Current["RCT_FULL_NAME"]; } }

        public EntityField rct_label { get { return Current["RCT_LABEL"]; } }

        public EntityField rct_name { get { return Current["RCT_NAME"]; } }

        /// <summary>
        /// The entry behind NaturalKeyField and the only member of the nk list.
        /// </summary>
        public EntityField rct_nk { get { return Current["RCT_NK"]; } }

        public EntityField rct_orig_system_group { get { return Current["RCT_ORIG_SYSTEM_GROUP"]; } }

        public EntityField rct_role_code { get { return Current["RCT_ROLE_CODE"]; } }

        public EntityField rct_role_label_from { get { return Current["RCT_ROLE_LABEL_FROM"]; } }

        public EntityField rct_role_label_from_i18n { get { return Current["RCT_ROLE_LABEL_FROM_I18N"]; } }

        public EntityField rct_role_label_to { get { return Current["RCT_ROLE_LABEL_TO"]; } }

        public EntityField rct_role_label_to_i18n { get { return Current["RCT_ROLE_LABEL_TO_I18N"]; } }

        public EntityField rct_session_created { get { return Current["RCT_SESSION_CREATED"]; } }

        public EntityField rct_session_updated { get { return Current["RCT_SESSION_UPDATED"]; } }

        public EntityField rct_sorting_order { get { return Current["RCT_SORTING_ORDER"]; } }

        public EntityField rct_transaction_created { get { return Current["RCT_TRANSACTION_CREATED"]; } }

        public EntityField rct_transaction_updated { get { return Current["RCT_TRANSACTION_UPDATED"]; } }

        public EntityField rct_updated_by { get { return Current["RCT_UPDATED_BY"]; } }

        public EntityField rct_updated_in { get { return Current["RCT_UPDATED_IN"]; } }

        /// <summary>
        /// The TBE_FROM_ accessors here and the TBE_TO_ accessors after them cover the same
        /// suffixes in the same order, so a column added to one group has a place in the other.
        /// </summary>
        public EntityField tbe_from_attach_documents_flag { get { return Current["TBE_FROM_ATTACH_DOCUMENTS_FLAG"]; } }

        public EntityField tbe_from_create_flag { get { return Current["TBE_FROM_CREATE_FLAG"]; } }

        public EntityField tbe_from_data_ind { get { return Current["TBE_FROM_DATA_IND"]; } }

        public EntityField tbe_from_default_ref_columns { get { return Current["TBE_FROM_DEFAULT_REF_COLUMNS"]; } }

        public EntityField tbe_from_definition { get { return Current["TBE_FROM_DEFINITION"]; } }

        public EntityField tbe_from_derived_flag { get { return Current["TBE_FROM_DERIVED_FLAG"]; } }

        public EntityField tbe_from_example { get { return Current["TBE_FROM_EXAMPLE"]; } }

        public EntityField tbe_from_grant_delete_flag { get { return Current["TBE_FROM_GRANT_DELETE_FLAG"]; } }

        public EntityField tbe_from_grant_insert_flag { get { return Current["TBE_FROM_GRANT_INSERT_FLAG"]; } }

        public EntityField tbe_from_grant_select_flag { get { return Current["TBE_FROM_GRANT_SELECT_FLAG"]; } }

        public EntityField tbe_from_grant_update_flag { get { return Current["TBE_FROM_GRANT_UPDATE_FLAG"]; } }

        public EntityField tbe_from_id { get { return Current["TBE_FROM_ID"]; } }

        public EntityField tbe_from_is_interface_flag { get { return Current["TBE_FROM_IS_INTERFACE_FLAG"]; } }

        public EntityField tbe_from_label_plural { get { return Current["TBE_FROM_LABEL_PLURAL"]; } }

        public EntityField tbe_from_label_plural_ref { get { return Current["TBE_FROM_LABEL_PLURAL_REF"]; } }

        public EntityField tbe_from_label_singular { get { return Current["TBE_FROM_LABEL_SINGULAR"]; } }

        public EntityField tbe_from_label_singular_ref { get { return Current["TBE_FROM_LABEL_SINGULAR_REF"]; } }

        public EntityField tbe_from_name { get { return Current["TBE_FROM_NAME"]; } }

        public EntityField tbe_from_partition_flag { get { return Current["TBE_FROM_PARTITION_FLAG"]; } }

        public EntityField tbe_to_attach_documents_flag { get { return Current["TBE_TO_ATTACH_DOCUMENTS_FLAG"]; } }

        public EntityField tbe_to_create_flag { get { return Current["TBE_TO_CREATE_FLAG"]; } }

        public EntityField tbe_to_data_ind { get { return Current["TBE_TO_DATA_IND"]; } }

        public EntityField tbe_to_default_ref_columns { get { return Current["TBE_TO_DEFAULT_REF_COLUMNS"]; } }

        public EntityField tbe_to_definition { get { return Current["TBE_TO_DEFINITION"]; } }

        public EntityField tbe_to_derived_flag { get { return Current["TBE_TO_DERIVED_FLAG"]; } }

        public EntityField tbe_to_example { get { return Current["TBE_TO_EXAMPLE"]; } }

        public EntityField tbe_to_grant_delete_flag { get { return Current["TBE_TO_GRANT_DELETE_FLAG"]; } }

        public EntityField tbe_to_grant_insert_flag { get { return Current["TBE_TO_GRANT_INSERT_FLAG"]; } }

        public EntityField tbe_to_grant_select_flag { get { return Current["TBE_TO_GRANT_SELECT_FLAG"]; } }

        public EntityField tbe_to_grant_update_flag { get { return Current["TBE_TO_GRANT_UPDATE_FLAG"]; } }

        public EntityField tbe_to_id { get { return Current["TBE_TO_ID"]; } }

        public EntityField tbe_to_is_interface_flag { get { return Current["TBE_TO_IS_INTERFACE_FLAG"]; } }

        public EntityField tbe_to_label_plural { get { return Current["TBE_TO_LABEL_PLURAL"]; } }

        public EntityField tbe_to_label_plural_ref { get { return Current["TBE_TO_LABEL_PLURAL_REF"]; } }

        public EntityField tbe_to_label_singular { get { return Current["TBE_TO_LABEL_SINGULAR"]; } }

        public EntityField tbe_to_label_singular_ref { get { return Current["TBE_TO_LABEL_SINGULAR_REF"]; } }

        public EntityField tbe_to_name { get { return Current["TBE_TO_NAME"]; } }

        public EntityField tbe_to_partition_flag { get { return Current["TBE_TO_PARTITION_FLAG"]; } }

        /// <summary>
        /// The TCN_FROM_ and TCN_TO_ groups also mirror each other suffix for suffix, from
        /// CONVERSION to NULLABLE_FLAG.
        /// </summary>
        public EntityField tcn_from_conversion { get { return Current["TCN_FROM_CONVERSION"]; } }

        public EntityField tcn_from_data_length { get { return Current["TCN_FROM_DATA_LENGTH"]; } }

        public EntityField tcn_from_data_length_type { get { return Current["TCN_FROM_DATA_LENGTH_TYPE"]; } }

        public EntityField tcn_from_data_precision { get { return Current["TCN_FROM_DATA_PRECISION"]; } }

        public EntityField tcn_from_data_scale { get { return Current["TCN_FROM_DATA_SCALE"]; } }

        public EntityField tcn_from_data_type { get { return Current["TCN_FROM_DATA_TYPE"]; } }

        public EntityField tcn_from_definition { get { return Current["TCN_FROM_DEFINITION"]; } }

        public EntityField tcn_from_display_control_name { get { return Current["TCN_FROM_DISPLAY_CONTROL_NAME"]; } }

        public EntityField tcn_from_display_filter_flag { get { return Current["TCN_FROM_DISPLAY_FILTER_FLAG"]; } }

        public EntityField tcn_from_display_length_avg { get { return Current["TCN_FROM_DISPLAY_LENGTH_AVG"]; } }

        public EntityField tcn_from_display_length_sd { get { return Current["TCN_FROM_DISPLAY_LENGTH_SD"]; } }

        public EntityField tcn_from_display_lov_flag { get { return Current["TCN_FROM_DISPLAY_LOV_FLAG"]; } }

        public EntityField tcn_from_display_order { get { return Current["TCN_FROM_DISPLAY_ORDER"]; } }

        public EntityField tcn_from_display_record_flag { get { return Current["TCN_FROM_DISPLAY_RECORD_FLAG"]; } }

        public EntityField tcn_from_display_results_flag { get { return Current["TCN_FROM_DISPLAY_RESULTS_FLAG"]; } }

        public EntityField tcn_from_example { get { return Current["TCN_FROM_EXAMPLE"]; } }

        public EntityField tcn_from_id { get { return Current["TCN_FROM_ID"]; } }

        public EntityField tcn_from_nullable_flag { get { return Current["TCN_FROM_NULLABLE_FLAG"]; } }

        public EntityField tcn_to_conversion { get { return Current["TCN_TO_CONVERSION"]; } }

        public EntityField tcn_to_data_length { get { return Current["TCN_TO_DATA_LENGTH"]; } }

        public EntityField tcn_to_data_length_type { get { return Current["TCN_TO_DATA_LENGTH_TYPE"]; } }

        public EntityField tcn_to_data_precision { get { return Current["TCN_TO_DATA_PRECISION"]; } }

        public EntityField tcn_to_data_scale { get { return Current["TCN_TO_DATA_SCALE"]; } }

        public EntityField tcn_to_data_type { get { return Current["TCN_TO_DATA_TYPE"]; } }

        public EntityField tcn_to_definition { get { return Current["TCN_TO_DEFINITION"]; } }

        public EntityField tcn_to_display_control_name { get { return Current["TCN_TO_DISPLAY_CONTROL_NAME"]; } }

        public EntityField tcn_to_display_filter_flag { get { return Current["TCN_TO_DISPLAY_FILTER_FLAG"]; } }

        public EntityField tcn_to_display_length_avg { get { return Current["TCN_TO_DISPLAY_LENGTH_AVG"]; } }

        public EntityField tcn_to_display_length_sd { get { return Current["TCN_TO_DISPLAY_LENGTH_SD"]; } }

        public EntityField tcn_to_display_lov_flag { get { return Current["TCN_TO_DISPLAY_LOV_FLAG"]; } }

        public EntityField tcn_to_display_order { get { return Current["TCN_TO_DISPLAY_ORDER"]; } }

        public EntityField tcn_to_display_record_flag { get { return Current["TCN_TO_DISPLAY_RECORD_FLAG"]; } }

        public EntityField tcn_to_display_results_flag { get { return Current["TCN_TO_DISPLAY_RESULTS_FLAG"]; } }

        public EntityField tcn_to_example { get { return Current["TCN_TO_EXAMPLE"]; } }

        public EntityField tcn_to_id { get { return Current["TCN_TO_ID"]; } }

        /// <summary>
        /// Last column registered in the constructor and the end of the TCN_TO_ group.
        /// </summary>
        public EntityField tcn_to_nullable_flag { get { return Current["TCN_TO_NULLABLE_FLAG"]; } }
    }
}

/*
 * Describes the columns of the read-only view FENLADEX_TABLE_COLUMNS_V as EntityField objects held
 * in an EntityFieldCollection, keyed by upper-case column name. The constructor stores each column
 * name once, then builds the natural-key and free-column lists from those stored fields. Current
 * creates one shared instance lazily. Every named accessor and every key, label, audit and
 * free-column override reads its field from that shared instance rather than from this, so all
 * callers get the same EntityField objects. The insert, update and delete flags all report false.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexTableColumnsV' (view FENLADEX_TABLE_COLUMNS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexTableColumnsVFields : EntityFieldCollection
    {
        /// <summary>
        /// Backing store for Current; it stays null until Current is first read, and the stored
        /// object is then reused on every later read.
        /// </summary>
        private static FenladexTableColumnsVFields current;

        /// <summary>
        /// Natural-key fields in key order; it holds only TCN_NK, and NK hands out this same list
        /// object.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// The ten TCN_COLUMNn fields in the order the constructor lists them; FreeFields returns
        /// this list object itself.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Per-instance value behind DefaultSelectFields; it stays null until something assigns it
        /// through the protected setter.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Stores fields only through this[...] and never through the named accessors. While
        /// Current builds the first instance, current is still null. An accessor here would read
        /// Current and start another construction, which would do the same again without end.
        /// </summary>
        public FenladexTableColumnsVFields()
        {
            // Each name is both the name the EntityField is created with and the key it is stored
            // under. The named accessors look fields up by these exact strings, so renaming a
            // column here means renaming the string in its accessor too.
            foreach (string column in new string[] { "APN_CODE", "APN_DEPLOYED_FLAG", "APN_ID", "APN_NAME", "APN_PREFIX", "MAN_APN_CHANGES_ALLOWED_FLAG", "TBE_ATTACH_DOCUMENTS_FLAG", "TBE_CODE", "TBE_CREATE_FLAG", "TBE_DATA_IND", "TBE_DEFAULT_REF_COLUMNS", "TBE_DEFINITION", "TBE_DERIVED_FLAG", "TBE_EXAMPLE", "TBE_GRANT_DELETE_FLAG", "TBE_GRANT_INSERT_FLAG", "TBE_GRANT_SELECT_FLAG", "TBE_GRANT_UPDATE_FLAG", "TBE_ID", "TBE_IS_INTERFACE_FLAG", "TBE_LABEL_PLURAL", "TBE_LABEL_PLURAL_REF", "TBE_LABEL_SINGULAR", "TBE_LABEL_SINGULAR_REF", "TBE_NAME", "TBE_PARTITION_FLAG", "TCN_ADD_ORDER", "TCN_AUTOCOMPLETED_FLAG", "TCN_COL_IS_AUDIT_FLAG", "TCN_COL_IS_DATA_EXTENSION_FLAG", "TCN_COL_IS_IDENTITY_FLAG", "TCN_COL_IS_PARTITION_FLAG", "TCN_COL_IS_ROW_ICON_FLAG", "TCN_COLUMN1", "TCN_COLUMN10", "TCN_COLUMN2", "TCN_COLUMN3", "TCN_COLUMN4", "TCN_COLUMN5", "TCN_COLUMN6", "TCN_COLUMN7", "TCN_COLUMN8", "TCN_COLUMN9", "TCN_COLUMN_TYPE", "TCN_CONFIDENTIAL_FLAG", "TCN_CONVERSION", "TCN_CREATE_FLAG", "TCN_CREATED_BY", "TCN_CREATED_IN", "TCN_DATA_LENGTH", "TCN_DATA_LENGTH_TYPE", "TCN_DATA_PRECISION", "TCN_DATA_SCALE", "TCN_DATA_TYPE", "TCN_DATA_TYPE_COMPLETE", "TCN_DATA_TYPE_DOTNET", "TCN_DATE_CREATED", "TCN_DATE_INTRF_CREATED", "TCN_DATE_INTRF_LAST_UPDATED", "TCN_DATE_LAST_UPDATED", "TCN_DEFAULT_VALUE_EXPRESSION", "TCN_DEFINITION", "TCN_DEFINITION_MANUAL", "TCN_DEFINITION_MANUAL_L", "TCN_DERIVED_FLAG", "TCN_DISPLAY_CONTROL_NAME", "TCN_DISPLAY_CONTROL_OPTIONS", "TCN_DISPLAY_FILTER_FLAG", "TCN_DISPLAY_LENGTH_AVG", "TCN_DISPLAY_LENGTH_SD", "TCN_DISPLAY_LOV_FLAG", "TCN_DISPLAY_ORDER", "TCN_DISPLAY_RECORD_FLAG", "TCN_DISPLAY_RESULTS_FLAG", "TCN_DOCUMENTATION", "TCN_DOCUMENTATION_L", "TCN_EXAMPLE", "TCN_EXAMPLE_I18N", "TCN_FULL_DEFINITION", "TCN_ID", "TCN_LABEL", "TCN_LABEL_HEADING", "TCN_LABEL_HEADING_I18N", "TCN_LABEL_PLURAL", "TCN_LABEL_PLURAL_I18N", "TCN_LABEL_PLURAL_I18N_REF", "TCN_LABEL_PLURAL_REF", "TCN_LABEL_SINGULAR", "TCN_LABEL_SINGULAR_I18N", "TCN_LABEL_SINGULAR_I18N_REF", "TCN_LABEL_SINGULAR_REF", "TCN_LEGACY_NAME", "TCN_NAME", "TCN_NK", "TCN_NULLABLE_FLAG", "TCN_ORIG_SYSTEM_GROUP", "TCN_ORIG_SYSTEM_REFERENCE", "TCN_SESSION_CREATED", "TCN_SESSION_UPDATED", "TCN_SPELL_CHECK_FLAG", "TCN_TRANSACTION_CREATED", "TCN_TRANSACTION_UPDATED", "TCN_TRANSLATABLE_FLAG", "TCN_UPDATED_BY", "TCN_UPDATED_IN", "TCN_USER_CHANGEABLE_FLAG" })
            {
                this[column] = new EntityField(column);
            }

            // Must run after the loop, because TCN_NK is in the collection only once the loop has
            // stored it.
            nk = new List<EntityField>(new EntityField[] { this["TCN_NK"] });
            // The order follows the string order of the names, so TCN_COLUMN10 sits second,
            // between TCN_COLUMN1 and TCN_COLUMN2. Code that reads this list by position gets that
            // order, not numeric order.
            freeFields = new List<EntityField>(new EntityField[] { this["TCN_COLUMN1"], this["TCN_COLUMN10"], this["TCN_COLUMN2"], this["TCN_COLUMN3"], this["TCN_COLUMN4"], this["TCN_COLUMN5"], this["TCN_COLUMN6"], this["TCN_COLUMN7"], this["TCN_COLUMN8"], this["TCN_COLUMN9"] });
        }

        /// <summary>
        /// Lazily built shared instance: the first read runs the constructor and stores the result,
        /// and each later read returns that stored object.
        /// </summary>
        public static FenladexTableColumnsVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTableColumnsVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// Both the table name and the time-travel table name are the view name itself.
        /// </summary>
        public override string TableName { get { return "FENLADEX_TABLE_COLUMNS_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_TABLE_COLUMNS_V"; } }

        /// <summary>
        /// Short key of this entity; the TCN_ columns carry it as their prefix, while the APN_,
        /// MAN_ and TBE_ columns carry other prefixes.
        /// </summary>
        public override string TableShortKey { get { return "tcn"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three flags report false, so this collection describes the view as not writable
        /// through insert, update or delete.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        /// <summary>
        /// Both labels use the view name rather than separate singular and plural wording.
        /// </summary>
        public override string LabelSingular { get { return "FENLADEX_TABLE_COLUMNS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_TABLE_COLUMNS_V"; } }

        /// <summary>
        /// These overrides go through Current. Even a separately constructed instance therefore
        /// reports the shared instance's TCN_ID, TCN_NK and TCN_LABEL fields rather than its own.
        /// </summary>
        public override EntityField PK { get { return Current.tcn_id; } }

        public override EntityField NaturalKeyField { get { return Current.tcn_nk; } }

        public override EntityField LabelField { get { return Current.tcn_label; } }

        /// <summary>
        /// Returns the shared list, so a caller that adds or removes entries changes the natural
        /// key that every other caller sees.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Each audit override maps one audit role onto one TCN_ column, and the column names do
        /// not follow the role names word for word. For example, AuditLastUpdatedIn maps to
        /// TCN_UPDATED_IN and AuditTransactionLastUpdated to TCN_TRANSACTION_UPDATED.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.tcn_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.tcn_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.tcn_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.tcn_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.tcn_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.tcn_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.tcn_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.tcn_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.tcn_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.tcn_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.tcn_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.tcn_date_intrf_last_updated; } }

        /// <summary>
        /// The original-system group and reference are also exposed as audit fields, taken from
        /// TCN_ORIG_SYSTEM_GROUP and TCN_ORIG_SYSTEM_REFERENCE.
        /// </summary>
        public override EntityField AuditOrigSystemGroup { get { return Current.tcn_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.tcn_orig_system_reference; } }

        /// <summary>
        /// TCN_COLUMN_TYPE is reported as the free-column type field and is not one of the ten
        /// entries in freeFields.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.tcn_column_type; } }

        /// <summary>
        /// TCN_COLUMN_TYPE also begins with this prefix. Matching names by the prefix alone would
        /// therefore pick up that column as well as TCN_COLUMN1 to TCN_COLUMN10.
        /// </summary>
        public override string FreeColumnPrefix { get { return "TCN_COLUMN"; } }

        /// <summary>
        /// Unlike the other overrides, this reads and writes the instance's own field, not
        /// Current's. A value set on one instance is not seen through another.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor fetches its field from Current by the exact upper-case name stored in the
        /// constructor; the accessor name is that column name in lower case.
        /// </summary>
        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField apn_deployed_flag { get { return Current["APN_DEPLOYED_FLAG"]; } }

        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_name { get { return Current["APN_NAME"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        public EntityField man_apn_changes_allowed_flag { get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; } }

        public EntityField tbe_attach_documents_flag { get { return Current["TBE_ATTACH_DOCUMENTS_FLAG"]; } }

        public EntityField tbe_code { get { return Current["TBE_CODE"]; } }

        public EntityField tbe_create_flag { get { return Current["TBE_CREATE_FLAG"]; } }

        public EntityField tbe_data_ind { get { return Current["TBE_DATA_IND"]; } }

        public EntityField tbe_default_ref_columns { get { return Current["TBE_DEFAULT_REF_COLUMNS"]; } }

        public EntityField tbe_definition { get { return Current["TBE_DEFINITION"]; } }

        public EntityField tbe_derived_flag { get { return Current["TBE_DERIVED_FLAG"]; } }

        public EntityField tbe_example { get { return Current["TBE_EXAMPLE"]; } }

        public EntityField tbe_grant_delete_flag { get { return Current["TBE_GRANT_DELETE_FLAG"]; } }

        public EntityField tbe_grant_insert_flag { get { return Current["TBE_GRANT_INSERT_FLAG"]; } }

        public EntityField tbe_grant_select_flag { get { return Current["TBE_GRANT_SELECT_FLAG"]; } }

        public EntityField tbe_grant_update_flag { get { return Current["TBE_GRANT_UPDATE_FLAG"]; } }

        public EntityField tbe_id { get { return Current["TBE_ID"]; } }

        public EntityField tbe_is_interface_flag { get { return Current["TBE_IS_INTERFACE_FLAG"]; } }

        public EntityField tbe_label_plural { get { return Current["TBE_LABEL_PLURAL"]; } }

        public EntityField tbe_label_plural_ref { get { return Current["TBE_LABEL_PLURAL_REF"]; } }

        public EntityField tbe_label_singular { get { return Current["TBE_LABEL_SINGULAR"]; } }

        public EntityField tbe_label_singular_ref { get { return Current["TBE_LABEL_SINGULAR_REF"]; } }

        public EntityField tbe_name { get { return Current["TBE_NAME"]; } }

        public EntityField tbe_partition_flag { get { return Current["TBE_PARTITION_FLAG"]; } }

        public EntityField tcn_add_order { get { return Current["TCN_ADD_ORDER"]; } }

        public EntityField tcn_autocompleted_flag { get { return Current["TCN_AUTOCOMPLETED_FLAG"]; } }

        public EntityField tcn_col_is_audit_flag { get { return Current["TCN_COL_IS_AUDIT_FLAG"]; } }

        public EntityField tcn_col_is_data_extension_flag { get { return Current["TCN_COL_IS_DATA_EXTENSION_FLAG"]; } }

        public EntityField tcn_col_is_identity_flag { get { return Current["TCN_COL_IS_IDENTITY_FLAG"]; } }

        public EntityField tcn_col_is_partition_flag { get { return Current["TCN_COL_IS_PARTITION_FLAG"]; } }

        public EntityField tcn_col_is_row_icon_flag { get { return Current["TCN_COL_IS_ROW_ICON_FLAG"]; } }

        /// <summary>
        /// The ten free columns, the same fields that the constructor gathers into freeFields.
        /// </summary>
        public EntityField tcn_column1 { get { return Current["TCN_COLUMN1"]; } }

        public EntityField tcn_column10 { get { return Current["TCN_COLUMN10"]; } }

        public EntityField tcn_column2 { get { return Current["TCN_COLUMN2"]; } }

        public EntityField tcn_column3 { get { return Current["TCN_COLUMN3"]; } }

        public EntityField tcn_column4 { get { return Current["TCN_COLUMN4"]; } }

        public EntityField tcn_column5 { get { return Current["TCN_COLUMN5"]; } }

        public EntityField tcn_column6 { get { return Current["TCN_COLUMN6"]; } }

        public EntityField tcn_column7 { get { return Current["TCN_COLUMN7"]; } }

        public EntityField tcn_column8 { get { return Current["TCN_COLUMN8"]; } }

        public EntityField tcn_column9 { get { return Current["TCN_COLUMN9"]; } }

        /// <summary>
        /// Field returned by FreeColumnType.
        /// </summary>
        public EntityField tcn_column_type { get { return Current["TCN_COLUMN_TYPE"]; } }

        public EntityField tcn_confidential_flag { get { return Current["TCN_CONFIDENTIAL_FLAG"]; } }

        public EntityField tcn_conversion { get { return Current["TCN_CONVERSION"]; } }

        public EntityField tcn_create_flag { get { return Current["TCN_CREATE_FLAG"]; } }

        /// <summary>
        /// The created and updated fields from here on include those the Audit overrides return, so
        /// the same EntityField object is reached through either path.
        /// </summary>
        public EntityField tcn_created_by { get { return Current["TCN_CREATED_BY"]; } }

        public EntityField tcn_created_in { get { return Current["TCN_CREATED_IN"]; } }

        public EntityField tcn_data_length { get { return Current["TCN_DATA_LENGTH"]; } }

        public EntityField tcn_data_length_type { get { return Current["TCN_DATA_LENGTH_TYPE"]; } }

        public EntityField tcn_data_precision { get { return Current["TCN_DATA_PRECISION"]; } }

        public EntityField tcn_data_scale { get { return Current["TCN_DATA_SCALE"]; } }

        public EntityField tcn_data_type { get { return Current["TCN_DATA_TYPE"]; } }

        public EntityField tcn_data_type_complete { get { return Current["TCN_DATA_TYPE_COMPLETE"]; } }

        public EntityField tcn_data_type_dotnet { get { return Current["TCN_DATA_TYPE_DOTNET"]; } }

        public EntityField tcn_date_created { get { return Current["TCN_DATE_CREATED"]; } }

        public EntityField tcn_date_intrf_created { get { return Current["TCN_DATE_INTRF_CREATED"]; } }

        public EntityField tcn_date_intrf_last_updated { get { return Current["TCN_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField tcn_date_last_updated { get { return Current["TCN_DATE_LAST_UPDATED"]; } }

        public EntityField tcn_default_value_expression { get { return Current["TCN_DEFAULT_VALUE_EXPRESSION"]; } }

        public EntityField tcn_definition { get { return Current["TCN_DEFINITION"]; } }

        public EntityField tcn_definition_manual { get { return Current["TCN_DEFINITION_MANUAL"]; } }

        public EntityField tcn_definition_manual_l { get { return Current["TCN_DEFINITION_MANUAL_L"]; } }

        public EntityField tcn_derived_flag { get { return Current["TCN_DERIVED_FLAG"]; } }

        public EntityField tcn_display_control_name { get { return Current["TCN_DISPLAY_CONTROL_NAME"]; } }

        public EntityField tcn_display_control_options { get { return Current["TCN_DISPLAY_CONTROL_OPTIONS"]; } }

        public EntityField tcn_display_filter_flag { get { return Current["TCN_DISPLAY_FILTER_FLAG"]; } }

        public EntityField tcn_display_length_avg { get { return Current["TCN_DISPLAY_LENGTH_AVG"]; } }

        public EntityField tcn_display_length_sd { get { return Current["TCN_DISPLAY_LENGTH_SD"]; } }

        public EntityField tcn_display_lov_flag { get { return Current["TCN_DISPLAY_LOV_FLAG"]; } }

        public EntityField tcn_display_order { get { return Current["TCN_DISPLAY_ORDER"]; } }

        public EntityField tcn_display_record_flag { get { return Current["TCN_DISPLAY_RECORD_FLAG"]; } }

        public EntityField tcn_display_results_flag { get { return Current["TCN_DISPLAY_RESULTS_FLAG"]; } }

        public EntityField tcn_documentation { get { return Current["TCN_DOCUMENTATION"]; } }

        public EntityField tcn_documentation_l { get { return Current["TCN_DOCUMENTATION_L"]; } }

        public EntityField tcn_example { get { return Current["TCN_EXAMPLE"]; } }

        public EntityField tcn_example_i18n { get { return Current["TCN_EXAMPLE_I18N"]; } }

        public EntityField tcn_full_definition { get { return Current["TCN_FULL_DEFINITION"]; } }

        /// <summary>
        /// tcn_id, tcn_label and tcn_nk are the fields that PK, LabelField and NaturalKeyField
        /// return.
        /// </summary>
        public EntityField tcn_id { get { return Current["TCN_ID"]; } }

        public EntityField tcn_label { get { return Current["TCN_LABEL"]; } }

        public EntityField tcn_label_heading { get { return Current["TCN_LABEL_HEADING"]; } }

        public EntityField tcn_label_heading_i18n { get { return Current["TCN_LABEL_HEADING_I18N"]; } }

        public EntityField tcn_label_plural { get { return Current["TCN_LABEL_PLURAL"]; } }

        public EntityField tcn_label_plural_i18n { get { return Current["TCN_LABEL_PLURAL_I18N"]; } }

        public EntityField tcn_label_plural_i18n_ref { get { return Current["TCN_LABEL_PLURAL_I18N_REF"]; } }

        public EntityField tcn_label_plural_ref { get { return Current["TCN_LABEL_PLURAL_REF"]; } }

        public EntityField tcn_label_singular { get { return Current["TCN_LABEL_SINGULAR"]; } }

        public EntityField tcn_label_singular_i18n { get { return Current["TCN_LABEL_SINGULAR_I18N"]; } }

        public EntityField tcn_label_singular_i18n_ref { get { return Current["TCN_LABEL_SINGULAR_I18N_REF"]; } }

        public EntityField tcn_label_singular_ref { get { return Current["TCN_LABEL_SINGULAR_REF"]; } }

        public EntityField tcn_legacy_name { get { return Current["TCN_LEGACY_NAME"]; } }

        public EntityField tcn_name { get { return Current["TCN_NAME"]; } }

        /// <summary>
        /// The same EntityField object the constructor placed in nk, since both come from the
        /// shared instance's TCN_NK entry.
        /// </summary>
        public EntityField tcn_nk { get { return Current["TCN_NK"]; } }

        public EntityField tcn_nullable_flag { get { return Current["TCN_NULLABLE_FLAG"]; } }

        public EntityField tcn_orig_system_group { get { return Current["TCN_ORIG_SYSTEM_GROUP"]; } }

        public EntityField tcn_orig_system_reference { get { return Current["TCN_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField tcn_session_created { get { return Current["TCN_SESSION_CREATED"]; } }

        public EntityField tcn_session_updated { get { return Current["TCN_SESSION_UPDATED"]; } }

        public EntityField tcn_spell_check_flag { get { return Current["TCN_SPELL_CHECK_FLAG"]; } }

        public EntityField tcn_transaction_created { get { return Current["TCN_TRANSACTION_CREATED"]; } }

        public EntityField tcn_transaction_updated { get { return Current["TCN_TRANSACTION_UPDATED"]; } }

        public EntityField tcn_translatable_flag { get { return Current["TCN_TRANSLATABLE_FLAG"]; } }

        public EntityField tcn_updated_by { get { return Current["TCN_UPDATED_BY"]; } }

        public EntityField tcn_updated_in { get { return Current["TCN_UPDATED_IN"]; } }

        /// <summary>
        /// Last column of the view; the accessors run in the same order as the names in the
        /// constructor's list.
        /// </summary>
        public EntityField tcn_user_changeable_flag { get { return Current["TCN_USER_CHANGEABLE_FLAG"]; } }
    }
}

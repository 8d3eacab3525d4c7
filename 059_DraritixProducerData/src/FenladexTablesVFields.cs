/*
 * Describes the columns of the read-only view FENLADEX_TABLES_V as EntityField objects in an
 * EntityFieldCollection, keyed by upper-case column name, on the same plan as
 * FenladexTableColumnsVFields but with the short key tbe. The constructor stores each column once,
 * then picks TBE_NK as the natural key and the ten TBE_COLUMNn fields as free columns. Current
 * builds one shared instance lazily, and the named accessors and the key, label, audit and
 * free-column overrides all read from it. Insert, update and delete are all reported as not
 * allowed.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexTablesV' (view FENLADEX_TABLES_V), as its entity and factory use them.
    /// </summary>
    public class FenladexTablesVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance behind Current; it stays null until Current is first read.
        /// </summary>
        private static FenladexTablesVFields current;

        /// <summary>
        /// Natural-key list holding only TBE_NK; NK returns this list object itself.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// TBE_COLUMN1 to TBE_COLUMN10 in the constructor's order; FreeFields hands out this same
        /// list.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Held per instance and returned by DefaultSelectFields; it stays null until assigned
        /// through the protected setter.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Stores fields through this[...] only. The named accessors would read Current, which is
        /// still null while the first instance is being built, and would recurse into this
        /// constructor.
        /// </summary>
        public FenladexTablesVFields()
        {
            // The first six names come ahead of the otherwise alphabetical run that starts at
            // APN_DEPLOYED_FLAG. Each name is both the field's name and its lookup key.
            foreach (string column in new string[] { "APN_CODE", "TBE_CODE", "TBE_ID", "TBE_NAME", "TBE_ORIG_SYSTEM_REFERENCE", "TBE_DATA_IND", "APN_DEPLOYED_FLAG", "APN_ID", "APN_INCLUDE_CALC_VALUE_PREFIX", "APN_NAME", "APN_PREFIX", "LDY_CODE", "LDY_ICON_URL", "LDY_LABEL", "MAN_APN_CHANGES_ALLOWED_FLAG", "TBE_ATTACH_DOCUMENTS_FLAG", "TBE_AUTOCOMPLETED_FLAG", "TBE_C_ICON", "TBE_C_LABEL", "TBE_COLUMN1", "TBE_COLUMN10", "TBE_COLUMN2", "TBE_COLUMN3", "TBE_COLUMN4", "TBE_COLUMN5", "TBE_COLUMN6", "TBE_COLUMN7", "TBE_COLUMN8", "TBE_COLUMN9", "TBE_COLUMN_TYPE", "TBE_CREATE_FLAG", "TBE_CREATE_HISTORY_FLAG", "TBE_CREATED_BY", "TBE_CREATED_IN", "TBE_DATE_CREATED", "TBE_DATE_INTRF_CREATED", "TBE_DATE_INTRF_LAST_UPDATED", "TBE_DATE_LAST_UPDATED", "TBE_DEFAULT_REF_COLUMNS", "TBE_DEFAULT_SELECT_COLUMNS", "TBE_DEFINITION", "TBE_DERIVED_FLAG", "TBE_DOCUMENTATION", "TBE_DOCUMENTATION_L", "TBE_EXAMPLE", "TBE_EXAMPLE_I18N", "TBE_GRANT_DELETE_FLAG", "TBE_GRANT_INSERT_FLAG", "TBE_GRANT_MUTATE_FLAG", "TBE_GRANT_SELECT_FLAG", "TBE_GRANT_UPDATE_FLAG", "TBE_ICON_URL", "TBE_IS_INTERFACE_FLAG", "TBE_LABEL", "TBE_LABEL_PLURAL", "TBE_LABEL_PLURAL_I18N", "TBE_LABEL_PLURAL_I18N_REF", "TBE_LABEL_PLURAL_REF", "TBE_LABEL_SINGULAR", "TBE_LABEL_SINGULAR_I18N", "TBE_LABEL_SINGULAR_I18N_REF", "TBE_LABEL_SINGULAR_REF", "TBE_LEGACY_NAME", "TBE_NK", "TBE_NUMBER_ROWS", "TBE_ORIG_SYSTEM_GROUP", "TBE_PARTITION_FLAG", "TBE_SESSION_CREATED", "TBE_SESSION_UPDATED", "TBE_SHOW_HISTORY_FLAG", "TBE_TRANSACTION_CREATED", "TBE_TRANSACTION_UPDATED", "TBE_UPDATED_BY", "TBE_UPDATED_IN" })
            {
                this[column] = new EntityField(column);
            }

            // Both lists depend on the loop having already stored TBE_NK and the TBE_COLUMNn
            // names.
            nk = new List<EntityField>(new EntityField[] { this["TBE_NK"] });
            // TBE_COLUMN10 comes second, right after TBE_COLUMN1, because the names follow string
            // order rather than numeric order.
            freeFields = new List<EntityField>(new EntityField[] { this["TBE_COLUMN1"], this["TBE_COLUMN10"], this["TBE_COLUMN2"], this["TBE_COLUMN3"], this["TBE_COLUMN4"], this["TBE_COLUMN5"], this["TBE_COLUMN6"], this["TBE_COLUMN7"], this["TBE_COLUMN8"], this["TBE_COLUMN9"] });
        }

        /// <summary>
        /// The first read creates and stores the instance; each later read returns that same
        /// object.
        /// </summary>
        public static FenladexTablesVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTablesVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// The view name serves as both the table name and the time-travel table name.
        /// </summary>
        public override string TableName { get { return "FENLADEX_TABLES_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_TABLES_V"; } }

        /// <summary>
        /// The TBE_ columns carry this key as their prefix, while the APN_, LDY_ and MAN_ columns
        /// carry other prefixes.
        /// </summary>
        public override string TableShortKey { get { return "tbe"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// With all three flags false, the view is reported as read-only.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        /// <summary>
        /// The view name also stands in for both labels.
        /// </summary>
        public override string LabelSingular { get { return "FENLADEX_TABLES_V"; } }
        public override string LabelPlural { get { return "FENLADEX_TABLES_V"; } }

        /// <summary>
        /// Resolved through Current, so these return the shared instance's TBE_ID, TBE_NK and
        /// TBE_LABEL fields whichever instance is asked.
        /// </summary>
        public override EntityField PK { get { return Current.tbe_id; } }

        public override EntityField NaturalKeyField { get { return Current.tbe_nk; } }

        public override EntityField LabelField { get { return Current.tbe_label; } }

        /// <summary>
        /// These are shared list objects: a change made through NK or FreeFields is seen by every
        /// caller.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Audit roles map to TBE_ columns whose names differ from the role names. For example,
        /// AuditLastUpdatedBy maps to TBE_UPDATED_BY and AuditDateInterfaceCreated to
        /// TBE_DATE_INTRF_CREATED.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.tbe_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.tbe_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.tbe_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.tbe_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.tbe_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.tbe_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.tbe_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.tbe_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.tbe_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.tbe_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.tbe_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.tbe_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.tbe_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.tbe_orig_system_reference; } }

        /// <summary>
        /// TBE_COLUMN_TYPE holds the free-column type. It is not one of the ten free fields, even
        /// though its name starts with FreeColumnPrefix.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.tbe_column_type; } }

        public override string FreeColumnPrefix { get { return "TBE_COLUMN"; } }

        /// <summary>
        /// Reads this instance's backing field rather than Current's, so each instance keeps its
        /// own value.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// The accessors follow the constructor's name order and look each field up on Current by
        /// its exact upper-case name; a name left out of the constructor's list would never have
        /// been stored.
        /// </summary>
        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField tbe_code { get { return Current["TBE_CODE"]; } }

        public EntityField tbe_id { get { return Current["TBE_ID"]; } }

        public EntityField tbe_name { get { return Current["TBE_NAME"]; } }

        /// <summary>
        /// This field is also what AuditOrigSystemReference returns.
        /// </summary>
        public EntityField tbe_orig_system_reference { get { return Current["TBE_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField tbe_data_ind { get { return Current["TBE_DATA_IND"]; } }

        public EntityField apn_deployed_flag { get { return Current["APN_DEPLOYED_FLAG"]; } }

        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_include_calc_value_prefix { get { return Current["APN_INCLUDE_CALC_VALUE_PREFIX"]; } }

        public EntityField apn_name { get { return Current["APN_NAME"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        public EntityField ldy_code { get { return Current["LDY_CODE"]; } }

        public EntityField ldy_icon_url { get { return Current["LDY_ICON_URL"]; } }

        public EntityField ldy_label { get { return Current["LDY_LABEL"]; } }

        public EntityField man_apn_changes_allowed_flag { get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; } }

        public EntityField tbe_attach_documents_flag { get { return Current["TBE_ATTACH_DOCUMENTS_FLAG"]; } }

        public EntityField tbe_autocompleted_flag { get { return Current["TBE_AUTOCOMPLETED_FLAG"]; } }

        public EntityField tbe_c_icon { get { return Current["TBE_C_ICON"]; } }

        public EntityField tbe_c_label { get { return Current["TBE_C_LABEL"]; } }

        /// <summary>
        /// The ten free columns, the same fields the constructor gathers into freeFields.
        /// </summary>
        public EntityField tbe_column1 { get { return Current["TBE_COLUMN1"]; } }

        public EntityField tbe_column10 { get { return Current["TBE_COLUMN10"]; } }

        public EntityField tbe_column2 { get { return Current["TBE_COLUMN2"]; } }

        public EntityField tbe_column3 { get { return Current["TBE_COLUMN3"]; } }

        public EntityField tbe_column4 { get { return Current["TBE_COLUMN4"]; } }

        public EntityField tbe_column5 { get { return Current["TBE_COLUMN5"]; } }

        public EntityField tbe_column6 { get { return Current["TBE_COLUMN6"]; } }

        public EntityField tbe_column7 { get { return Current["TBE_COLUMN7"]; } }

        public EntityField tbe_column8 { get { return Current["TBE_COLUMN8"]; } }

        public EntityField tbe_column9 { get { return Current["TBE_COLUMN9"]; } }

        public EntityField tbe_column_type { get { return Current["TBE_COLUMN_TYPE"]; } }

        public EntityField tbe_create_flag { get { return Current["TBE_CREATE_FLAG"]; } }

        public EntityField tbe_create_history_flag { get { return Current["TBE_CREATE_HISTORY_FLAG"]; } }

        public EntityField tbe_created_by { get { return Current["TBE_CREATED_BY"]; } }

        public EntityField tbe_created_in { get { return Current["TBE_CREATED_IN"]; } }

        public EntityField tbe_date_created { get { return Current["TBE_DATE_CREATED"]; } }

        public EntityField tbe_date_intrf_created { get { return Current["TBE_DATE_INTRF_CREATED"]; } }

        public EntityField tbe_date_intrf_last_updated { get { return Current["TBE_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField tbe_date_last_updated { get { return Current["TBE_DATE_LAST_UPDATED"]; } }

        public EntityField tbe_default_ref_columns { get { return Current["TBE_DEFAULT_REF_COLUMNS"]; } }

        /// <summary>
        /// A column of the view in its own right; DefaultSelectFields reads its own backing field,
        /// not this column.
        /// </summary>
        public EntityField tbe_default_select_columns { get { return Current["TBE_DEFAULT_SELECT_COLUMNS"]; } }

        public EntityField tbe_definition { get { return Current["TBE_DEFINITION"]; } }

        public EntityField tbe_derived_flag { get { return Current["TBE_DERIVED_FLAG"]; } }

        public EntityField tbe_documentation { get { return Current["TBE_DOCUMENTATION"]; } }

        public EntityField tbe_documentation_l { get { return Current["TBE_DOCUMENTATION_L"]; } }

        public EntityField tbe_example { get { return Current["TBE_EXAMPLE"]; } }

        public EntityField tbe_example_i18n { get { return Current["TBE_EXAMPLE_I18N"]; } }

        public EntityField tbe_grant_delete_flag { get { return Current["TBE_GRANT_DELETE_FLAG"]; } }

        public EntityField tbe_grant_insert_flag { get { return Current["TBE_GRANT_INSERT_FLAG"]; } }

        public EntityField tbe_grant_mutate_flag { get { return Current["TBE_GRANT_MUTATE_FLAG"]; } }

        public EntityField tbe_grant_select_flag { get { return Current["TBE_GRANT_SELECT_FLAG"]; } }

        public EntityField tbe_grant_update_flag { get { return Current["TBE_GRANT_UPDATE_FLAG"]; } }

        public EntityField tbe_icon_url { get { return Current["TBE_ICON_URL"]; } }

        public EntityField tbe_is_interface_flag { get { return Current["TBE_IS_INTERFACE_FLAG"]; } }

        public EntityField tbe_label { get { return Current["TBE_LABEL"]; } }

        public EntityField tbe_label_plural { get { return Current["TBE_LABEL_PLURAL"]; } }

        public EntityField tbe_label_plural_i18n { get { return Current["TBE_LABEL_PLURAL_I18N"]; } }

        public EntityField tbe_label_plural_i18n_ref { get { return Current["TBE_LABEL_PLURAL_I18N_REF"]; } }

        public EntityField tbe_label_plural_ref { get { return Current["TBE_LABEL_PLURAL_REF"]; } }

        public EntityField tbe_label_singular { get { return Current["TBE_LABEL_SINGULAR"]; } }

        public EntityField tbe_label_singular_i18n { get { return Current["TBE_LABEL_SINGULAR_I18N"]; } }

        public EntityField tbe_label_singular_i18n_ref { get { return Current["TBE_LABEL_SINGULAR_I18N_REF"]; } }

        public EntityField tbe_label_singular_ref { get { return Current["TBE_LABEL_SINGULAR_REF"]; } }

        public EntityField tbe_legacy_name { get { return Current["TBE_LEGACY_NAME"]; } }

        /// <summary>
        /// The same field object that the constructor placed in nk.
        /// </summary>
        public EntityField tbe_nk { get { return Current["TBE_NK"]; } }

        public EntityField tbe_number_rows { get { return Current["TBE_NUMBER_ROWS"]; } }

        public EntityField tbe_orig_system_group { get { return Current["TBE_ORIG_SYSTEM_GROUP"]; } }

        public EntityField tbe_partition_flag { get { return Current["TBE_PARTITION_FLAG"]; } }

        public EntityField tbe_session_created { get { return Current["TBE_SESSION_CREATED"]; } }

        public EntityField tbe_session_updated { get { return Current["TBE_SESSION_UPDATED"]; } }

        public EntityField tbe_show_history_flag { get { return Current["TBE_SHOW_HISTORY_FLAG"]; } }

        public EntityField tbe_transaction_created { get { return Current["TBE_TRANSACTION_CREATED"]; } }

        public EntityField tbe_transaction_updated { get { return Current["TBE_TRANSACTION_UPDATED"]; } }

        public EntityField tbe_updated_by { get { return Current["TBE_UPDATED_BY"]; } }

        /// <summary>
        /// Last of the view's columns; AuditLastUpdatedIn returns this field.
        /// </summary>
        public EntityField tbe_updated_in { get { return Current["TBE_UPDATED_IN"]; } }
    }
}

/*
 * Describes the columns of the read-only view FENLADEX_APPLICATIONS_V as named EntityField objects
 * on one shared instance. The constructor registers a field for each column name and then builds
 * the natural-key and free-column lists from those registered fields. Current creates the instance
 * once and returns it afterwards. The key, label, audit and free-column overrides and every
 * accessor resolve their fields through Current. Its apn_id is the field that
 * FenladexApnLanguagesVRelations and FenladexApplicationUsersVRelations match their own apn_id
 * fields against.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexApplicationsV' (view FENLADEX_APPLICATIONS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexApplicationsVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance that Current fills on first access.
        /// </summary>
        private static FenladexApplicationsVFields current;

        /// <summary>
        /// Natural-key list; it holds only APN_NK, the same field NaturalKeyField returns.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// The ten APN_COLUMNn fields in the order the constructor gives them.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Null until it is assigned through the protected setter; this class does not assign it.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Public constructor; any further instance still returns Current's fields from its
        /// overrides and accessors, since they all go through Current.
        /// </summary>
        public FenladexApplicationsVFields()
        {
            // The names fall into groups by prefix: APN_C_ columns, plain APN_ columns, LGE_
            // columns and one MAN_ flag; in this list APN_COLUMN10 comes directly after
            // APN_COLUMN1.
            foreach (string column in new string[] { "APN_ANSI_JOINS_FLAG", "APN_AUTOCOMPLETED_FLAG", "APN_C_COLUMN_PREFIX", "APN_C_COLUMN_TYPE", "APN_C_CREATED_BY", "APN_C_CREATED_IN", "APN_C_DATE_CREATED", "APN_C_DATE_INTRF_CREATED", "APN_C_DATE_INTRF_LAST_UPDATED", "APN_C_DATE_LAST_UPDATED", "APN_C_H_ACTIVE_WHEN_FILLED", "APN_C_H_DATE_ENDS", "APN_C_H_DATE_STARTS", "APN_C_H_EVENT", "APN_C_H_IDENTITY", "APN_C_ICON", "APN_C_IDENTITY", "APN_C_LABEL", "APN_C_NK", "APN_C_ORIG_SYSTEM_GROUP", "APN_C_ORIG_SYSTEM_REFERENCE", "APN_C_PARTITION", "APN_C_SESSION_CREATED", "APN_C_SESSION_UPDATED", "APN_C_TRANSACTION_CREATED", "APN_C_TRANSACTION_UPDATED", "APN_C_UPDATED_BY", "APN_C_UPDATED_IN", "APN_CODE", "APN_CODE_COLUMN_POSTFIX", "APN_CODE_VIEW_NAME_TEMPLATE", "APN_CODE_VIEW_TEMPLATE", "APN_COLUMN1", "APN_COLUMN10", "APN_COLUMN2", "APN_COLUMN3", "APN_COLUMN4", "APN_COLUMN5", "APN_COLUMN6", "APN_COLUMN7", "APN_COLUMN8", "APN_COLUMN9", "APN_COLUMN_TYPE", "APN_COPYRIGHT", "APN_COPYRIGHT_L", "APN_CREATED_BY", "APN_CREATED_IN", "APN_CVS_HEADER", "APN_CVS_NAME", "APN_DATE_CREATED", "APN_DATE_INTRF_CREATED", "APN_DATE_INTRF_LAST_UPDATED", "APN_DATE_LAST_UPDATED", "APN_DEPLOYED_FLAG", "APN_DOCUMENTATION", "APN_DOCUMENTATION_L", "APN_DOTNET_NAMESPACE", "APN_EXPR_EFFECTIVE_DATE", "APN_EXPR_GET_ALL_TRANSLATIONS", "APN_EXPR_GET_LAST_IDENTITY", "APN_EXPR_REGISTER_INTERACTION", "APN_EXPR_RESTRICTED_LOGON", "APN_EXPR_SESSION_USER_IDENTITY", "APN_EXPR_SET_POINT_IN_TIME", "APN_EXPR_SET_SESSION_INFO", "APN_EXPR_TRANSLATE_KEYS", "APN_EXPR_UNSET_SESSION_INFO", "APN_EXPRESSION_POINT_IN_TIME", "APN_FLAG_COLUMN_POSTFIX", "APN_FLAG_VALUE_NO", "APN_FLAG_VALUE_YES", "APN_ICON_URL", "APN_ID", "APN_INCLUDE_CALC_VALUE_FLAG", "APN_INCLUDE_CALC_VALUE_PREFIX", "APN_INCLUDE_NK_COLUMN_FLAG", "APN_LABEL", "APN_NAME", "APN_NK", "APN_NK_POSTFIX_VALUE", "APN_NK_PREFIX_VALUE", "APN_NK_SEPARATOR_VALUE", "APN_NUMBER_FREE_COLUMNS", "APN_ORIG_SYSTEM_GROUP", "APN_ORIG_SYSTEM_REFERENCE", "APN_PREFIX", "APN_PROC_LOG_ARE", "APN_SESSION_CREATED", "APN_SESSION_UPDATED", "APN_STD_SELECT_CLAUSE_VIEW", "APN_STD_SELECT_CLAUSE_VIEW_L", "APN_STD_WHERE_CLAUSE_VIEW", "APN_STD_WHERE_CLAUSE_VIEW_L", "APN_TABLE_NAME_CODE_CACHE", "APN_TABLE_NAME_CODE_VALUES", "APN_TABLE_NAME_CODES", "APN_TABLE_NAME_INTERACTIONS", "APN_TABLE_NAME_TRANSACTIONS", "APN_TRANSACTION_CREATED", "APN_TRANSACTION_UPDATED", "APN_UPDATED_BY", "APN_UPDATED_IN", "LGE_CODE", "LGE_DESCRIPTION", "LGE_ID", "MAN_APN_CHANGES_ALLOWED_FLAG" })
            {
                // Each field is keyed by its exact name; an accessor whose string differs from the
                // name stored here would not get this field.
                this[column] = new EntityField(column);
            }

            // Runs after the loop so that the lookup returns the field already registered.
            nk = new List<EntityField>(new EntityField[] { this["APN_NK"] });
            // Free-field order copies the name list: index 0 is APN_COLUMN1, index 1 is
            // APN_COLUMN10, index 2 is APN_COLUMN2 and index 9 is APN_COLUMN9.
            freeFields = new List<EntityField>(new EntityField[] { this["APN_COLUMN1"], this["APN_COLUMN10"], this["APN_COLUMN2"], this["APN_COLUMN3"], this["APN_COLUMN4"], this["APN_COLUMN5"], this["APN_COLUMN6"], this["APN_COLUMN7"], this["APN_COLUMN8"], this["APN_COLUMN9"] });
        }

        /// <summary>
        /// Builds the shared instance on the first read and returns that same object on each later
        /// read.
        /// </summary>
        public static FenladexApplicationsVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexApplicationsVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// The view name is used both as the table name and as the point-in-time table name.
        /// </summary>
        public override string TableName { get { return "FENLADEX_APPLICATIONS_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_APPLICATIONS_V"; } }

        /// <summary>
        /// Short key matching the APN_ prefix; FenladexApnPicklistRFields uses the same value.
        /// </summary>
        public override string TableShortKey { get { return "apn"; } }

        /// <summary>
        /// Same application prefix as the other field sets here.
        /// </summary>
        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// The three write flags are false for this view.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        /// <summary>
        /// Both labels are the view name.
        /// </summary>
        public override string LabelSingular { get { return "FENLADEX_APPLICATIONS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_APPLICATIONS_V"; } }

        /// <summary>
        /// APN_ID is the primary key and the field that the ApnLanguages and ApplicationUsers
        /// relation collections point to.
        /// </summary>
        public override EntityField PK { get { return Current.apn_id; } }

        /// <summary>
        /// The natural key is APN_NK, which is also the only member of NK.
        /// </summary>
        public override EntityField NaturalKeyField { get { return Current.apn_nk; } }

        public override EntityField LabelField { get { return Current.apn_label; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// The audit overrides use the plain APN_ audit columns; the parallel APN_C_ columns, such
        /// as APN_C_DATE_CREATED, are returned by no override.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.apn_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.apn_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.apn_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.apn_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.apn_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.apn_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.apn_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.apn_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.apn_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.apn_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.apn_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.apn_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.apn_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.apn_orig_system_reference; } }

        /// <summary>
        /// FreeColumnType is APN_COLUMN_TYPE, not APN_C_COLUMN_TYPE, and it is not a member of
        /// FreeFields.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.apn_column_type; } }

        /// <summary>
        /// Prefix of the ten free field names: appending 1 to 10 yields them, e.g. APN_COLUMN plus
        /// 10 gives APN_COLUMN10.
        /// </summary>
        public override string FreeColumnPrefix { get { return "APN_COLUMN"; } }

        /// <summary>
        /// Unlike the field overrides, this reads the instance's own value rather than Current's.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor looks its field up on Current by name at every call.
        /// </summary>
        public EntityField apn_ansi_joins_flag { get { return Current["APN_ANSI_JOINS_FLAG"]; } }

        public EntityField apn_autocompleted_flag { get { return Current["APN_AUTOCOMPLETED_FLAG"]; } }

        /// <summary>
        /// The APN_C_ accessors expose a second group of columns, several of which mirror the APN_
        /// audit names; only these accessors reach them.
        /// </summary>
        public EntityField apn_c_column_prefix { get { return Current["APN_C_COLUMN_PREFIX"]; } }

        public EntityField apn_c_column_type { get { return Current["APN_C_COLUMN_TYPE"]; } }

        public EntityField apn_c_created_by { get { return Current["APN_C_CREATED_BY"]; } }

        public EntityField apn_c_created_in { get { return Current["APN_C_CREATED_IN"]; } }

        public EntityField apn_c_date_created { get { return Current["APN_C_DATE_CREATED"]; } }

        public EntityField apn_c_date_intrf_created { get { return Current["APN_C_DATE_INTRF_CREATED"]; } }

        public EntityField apn_c_date_intrf_last_updated { get { return Current["APN_C_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField apn_c_date_last_updated { get { return Current["APN_C_DATE_LAST_UPDATED"]; } }

        /// <summary>
        /// The APN_C_H_ columns form a further subgroup within APN_C_; like the rest of that group,
        /// they appear in no override.
        /// </summary>
        public EntityField apn_c_h_active_when_filled { get { return Current["APN_C_H_ACTIVE_WHEN_FILLED"]; } }

        public EntityField apn_c_h_date_ends { get { return Current["APN_C_H_DATE_ENDS"]; } }

        public EntityField apn_c_h_date_starts { get { return Current["APN_C_H_DATE_STARTS"]; } }

        public EntityField apn_c_h_event { get { return Current["APN_C_H_EVENT"]; } }

        public EntityField apn_c_h_identity { get { return Current["APN_C_H_IDENTITY"]; } }

        public EntityField apn_c_icon { get { return Current["APN_C_ICON"]; } }

        public EntityField apn_c_identity { get { return Current["APN_C_IDENTITY"]; } }

        public EntityField apn_c_label { get { return Current["APN_C_LABEL"]; } }

        public EntityField apn_c_nk { get { return Current["APN_C_NK"]; } }

        public EntityField apn_c_orig_system_group { get { return Current["APN_C_ORIG_SYSTEM_GROUP"]; } }

        public EntityField apn_c_orig_system_reference { get { return Current["APN_C_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField apn_c_partition { get { return Current["APN_C_PARTITION"]; } }

        public EntityField apn_c_session_created { get { return Current["APN_C_SESSION_CREATED"]; } }

        public EntityField apn_c_session_updated { get { return Current["APN_C_SESSION_UPDATED"]; } }

        public EntityField apn_c_transaction_created { get { return Current["APN_C_TRANSACTION_CREATED"]; } }

        public EntityField apn_c_transaction_updated { get { return Current["APN_C_TRANSACTION_UPDATED"]; } }

        public EntityField apn_c_updated_by { get { return Current["APN_C_UPDATED_BY"]; } }

        public EntityField apn_c_updated_in { get { return Current["APN_C_UPDATED_IN"]; } }

        /// <summary>
        /// APN_CODE is an ordinary column here; no override uses it as the key or the label.
        /// </summary>
        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField apn_code_column_postfix { get { return Current["APN_CODE_COLUMN_POSTFIX"]; } }

        public EntityField apn_code_view_name_template { get { return Current["APN_CODE_VIEW_NAME_TEMPLATE"]; } }

        public EntityField apn_code_view_template { get { return Current["APN_CODE_VIEW_TEMPLATE"]; } }

        /// <summary>
        /// Accessors for the ten free fields; FreeFields lists the same objects.
        /// </summary>
        public EntityField apn_column1 { get { return Current["APN_COLUMN1"]; } }

        public EntityField apn_column10 { get { return Current["APN_COLUMN10"]; } }

        public EntityField apn_column2 { get { return Current["APN_COLUMN2"]; } }

        public EntityField apn_column3 { get { return Current["APN_COLUMN3"]; } }

        public EntityField apn_column4 { get { return Current["APN_COLUMN4"]; } }

        public EntityField apn_column5 { get { return Current["APN_COLUMN5"]; } }

        public EntityField apn_column6 { get { return Current["APN_COLUMN6"]; } }

        public EntityField apn_column7 { get { return Current["APN_COLUMN7"]; } }

        public EntityField apn_column8 { get { return Current["APN_COLUMN8"]; } }

        public EntityField apn_column9 { get { return Current["APN_COLUMN9"]; } }

        public EntityField apn_column_type { get { return Current["APN_COLUMN_TYPE"]; } }

        public EntityField apn_copyright { get { return Current["APN_COPYRIGHT"]; } }

        public EntityField apn_copyright_l { get { return Current["APN_COPYRIGHT_L"]; } }

        public EntityField apn_created_by { get { return Current["APN_CREATED_BY"]; } }

        public EntityField apn_created_in { get { return Current["APN_CREATED_IN"]; } }

        public EntityField apn_cvs_header { get { return Current["APN_CVS_HEADER"]; } }

        public EntityField apn_cvs_name { get { return Current["APN_CVS_NAME"]; } }

        public EntityField apn_date_created { get { return Current["APN_DATE_CREATED"]; } }

        public EntityField apn_date_intrf_created { get { return Current["APN_DATE_INTRF_CREATED"]; } }

        public EntityField apn_date_intrf_last_updated { get { return Current["APN_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField apn_date_last_updated { get { return Current["APN_DATE_LAST_UPDATED"]; } }

        public EntityField apn_deployed_flag { get { return Current["APN_DEPLOYED_FLAG"]; } }

        public EntityField apn_documentation { get { return Current["APN_DOCUMENTATION"]; } }

        public EntityField apn_documentation_l { get { return Current["APN_DOCUMENTATION_L"]; } }

        public EntityField apn_dotnet_namespace { get { return Current["APN_DOTNET_NAMESPACE"]; } }

        /// <summary>
        /// The APN_EXPR_ and APN_EXPRESSION_ columns are reachable only through these accessors.
        /// </summary>
        public EntityField apn_expr_effective_date { get { return Current["APN_EXPR_EFFECTIVE_DATE"]; } }

        public EntityField apn_expr_get_all_translations { get { return Current["APN_EXPR_GET_ALL_TRANSLATIONS"]; } }

        public EntityField apn_expr_get_last_identity { get { return Current["APN_EXPR_GET_LAST_IDENTITY"]; } }

        public EntityField apn_expr_register_interaction { get { return Current["APN_EXPR_REGISTER_INTERACTION"]; } }

        public EntityField apn_expr_restricted_logon { get { return Current["APN_EXPR_RESTRICTED_LOGON"]; } }

        public EntityField apn_expr_session_user_identity { get { return Current["APN_EXPR_SESSION_USER_IDENTITY"]; } }

        public EntityField apn_expr_set_point_in_time { get { return Current["APN_EXPR_SET_POINT_IN_TIME"]; } }

        public EntityField apn_expr_set_session_info { get { return Current["APN_EXPR_SET_SESSION_INFO"]; } }

        public EntityField apn_expr_translate_keys { get { return Current["APN_EXPR_TRANSLATE_KEYS"]; } }

        public EntityField apn_expr_unset_session_info { get { return Current["APN_EXPR_UNSET_SESSION_INFO"]; } }

        public EntityField apn_expression_point_in_time { get { return Current["APN_EXPRESSION_POINT_IN_TIME"]; } }

        public EntityField apn_flag_column_postfix { get { return Current["APN_FLAG_COLUMN_POSTFIX"]; } }

        public EntityField apn_flag_value_no { get { return Current["APN_FLAG_VALUE_NO"]; } }

        public EntityField apn_flag_value_yes { get { return Current["APN_FLAG_VALUE_YES"]; } }

        public EntityField apn_icon_url { get { return Current["APN_ICON_URL"]; } }

        /// <summary>
        /// Primary key field; the same object that PK returns.
        /// </summary>
        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_include_calc_value_flag { get { return Current["APN_INCLUDE_CALC_VALUE_FLAG"]; } }

        public EntityField apn_include_calc_value_prefix { get { return Current["APN_INCLUDE_CALC_VALUE_PREFIX"]; } }

        public EntityField apn_include_nk_column_flag { get { return Current["APN_INCLUDE_NK_COLUMN_FLAG"]; } }

        public EntityField apn_label { get { return Current["APN_LABEL"]; } }

        public EntityField apn_name { get { return Current["APN_NAME"]; } }

        /// <summary>
        /// Natural key field; the same object that NaturalKeyField returns and NK holds.
        /// </summary>
        public EntityField apn_nk { get { return Current["APN_NK"]; } }

        public EntityField apn_nk_postfix_value { get { return Current["APN_NK_POSTFIX_VALUE"]; } }

        public EntityField apn_nk_prefix_value { get { return Current["APN_NK_PREFIX_VALUE"]; } }

        public EntityField apn_nk_separator_value { get { return Current["APN_NK_SEPARATOR_VALUE"]; } }

        public EntityField apn_number_free_columns { get { return Current["APN_NUMBER_FREE_COLUMNS"]; } }

        public EntityField apn_orig_system_group { get { return Current["APN_ORIG_SYSTEM_GROUP"]; } }

        public EntityField apn_orig_system_reference { get { return Current["APN_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        public EntityField apn_proc_log_are { get { return Current["APN_PROC_LOG_ARE"]; } }

        public EntityField apn_session_created { get { return Current["APN_SESSION_CREATED"]; } }

        public EntityField apn_session_updated { get { return Current["APN_SESSION_UPDATED"]; } }

        /// <summary>
        /// Each APN_STD_ clause column and its _L counterpart are separate fields, each with its
        /// own accessor.
        /// </summary>
        public EntityField apn_std_select_clause_view { get { return Current["APN_STD_SELECT_CLAUSE_VIEW"]; } }

        public EntityField apn_std_select_clause_view_l { get { return Current["APN_STD_SELECT_CLAUSE_VIEW_L"]; } }

        public EntityField apn_std_where_clause_view { get { return Current["APN_STD_WHERE_CLAUSE_VIEW"]; } }

        public EntityField apn_std_where_clause_view_l { get { return Current["APN_STD_WHERE_CLAUSE_VIEW_L"]; } }

        public EntityField apn_table_name_code_cache { get { return Current["APN_TABLE_NAME_CODE_CACHE"]; } }

        public EntityField apn_table_name_code_values { get { return Current["APN_TABLE_NAME_CODE_VALUES"]; } }

        public EntityField apn_table_name_codes { get { return Current["APN_TABLE_NAME_CODES"]; } }

        public EntityField apn_table_name_interactions { get { return Current["APN_TABLE_NAME_INTERACTIONS"]; } }

        public EntityField apn_table_name_transactions { get { return Current["APN_TABLE_NAME_TRANSACTIONS"]; } }

        public EntityField apn_transaction_created { get { return Current["APN_TRANSACTION_CREATED"]; } }

        public EntityField apn_transaction_updated { get { return Current["APN_TRANSACTION_UPDATED"]; } }

        public EntityField apn_updated_by { get { return Current["APN_UPDATED_BY"]; } }

        public EntityField apn_updated_in { get { return Current["APN_UPDATED_IN"]; } }

        /// <summary>
        /// The LGE_ columns and the MAN_ flag carry prefixes other than APN_ and are used by no
        /// override here.
        /// </summary>
        public EntityField lge_code { get { return Current["LGE_CODE"]; } }

        public EntityField lge_description { get { return Current["LGE_DESCRIPTION"]; } }

        public EntityField lge_id { get { return Current["LGE_ID"]; } }

        public EntityField man_apn_changes_allowed_flag { get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; } }
    }
}

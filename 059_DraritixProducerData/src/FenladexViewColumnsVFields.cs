/*
 * Maps the columns of the FENLADEX_VIEW_COLUMNS_V view to EntityField objects held in a collection
 * keyed by exact column name. It also names which of those fields serve as primary key, natural
 * key, label, audit columns and free columns. The constructor registers every column first and
 * only then builds the natural-key and free-column lists from those registered entries. The static
 * Current property creates one shared instance on first use, and every override and column
 * accessor reads through it. As a result, callers get the shared instance's fields whichever
 * instance they hold. Insert, update and delete are all reported as not allowed.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexViewColumnsV' (view FENLADEX_VIEW_COLUMNS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexViewColumnsVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance, assigned only after its constructor has finished and null before the
        /// first read of Current.
        /// </summary>
        private static FenladexViewColumnsVFields current;

        /// <summary>
        /// Holds the natural-key fields. It is filled once in the constructor and exposed through
        /// NK, which reads it from Current.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// Holds the ten numbered free columns in the order the constructor lists them. It is
        /// exposed through FreeFields.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Nothing in this class assigns this field, so it remains null unless the protected setter
        /// is called.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Order matters here: all columns must be registered before the lists below index them by
        /// name.
        /// </summary>
        public FenladexViewColumnsVFields()
        {
            // The first five names come ahead of an alphabetical run. Every string here is the key
            // that the matching accessor further down passes to the indexer, so the two must stay
            // spelled alike.
            foreach (string column in new string[] { "VCN_ID", "APN_VIW_CODE", "VIW_CODE", "VCN_NAME", "VCN_ORIG_SYSTEM_REFERENCE", "APN_TBE_CODE", "TBE_CODE", "TCN_NAME", "APN_TBE_DEPLOYED_FLAG", "APN_TBE_ID", "APN_TBE_NAME", "APN_TBE_PREFIX", "APN_VET_CODE", "APN_VET_ID", "APN_VET_PREFIX", "APN_VIW_DEPLOYED_FLAG", "APN_VIW_ID", "APN_VIW_NAME", "APN_VIW_PREFIX", "MAN_APN_CHANGES_ALLOWED_FLAG", "TBE_ATTACH_DOCUMENTS_FLAG", "TBE_C_ICON", "TBE_C_LABEL", "TBE_CREATE_FLAG", "TBE_DATA_IND", "TBE_DEFAULT_REF_COLUMNS", "TBE_DEFINITION", "TBE_DERIVED_FLAG", "TBE_EXAMPLE", "TBE_GRANT_DELETE_FLAG", "TBE_GRANT_INSERT_FLAG", "TBE_GRANT_SELECT_FLAG", "TBE_GRANT_UPDATE_FLAG", "TBE_ID", "TBE_IS_INTERFACE_FLAG", "TBE_LABEL_PLURAL", "TBE_LABEL_PLURAL_REF", "TBE_LABEL_SINGULAR", "TBE_LABEL_SINGULAR_REF", "TBE_NAME", "TBE_PARTITION_FLAG", "TCN_CONVERSION", "TCN_DATA_LENGTH", "TCN_DATA_LENGTH_TYPE", "TCN_DATA_PRECISION", "TCN_DATA_SCALE", "TCN_DATA_TYPE", "TCN_DEFINITION", "TCN_DISPLAY_CONTROL_NAME", "TCN_DISPLAY_FILTER_FLAG", "TCN_DISPLAY_LENGTH_AVG", "TCN_DISPLAY_LENGTH_SD", "TCN_DISPLAY_LOV_FLAG", "TCN_DISPLAY_ORDER", "TCN_DISPLAY_RECORD_FLAG", "TCN_DISPLAY_RESULTS_FLAG", "TCN_EXAMPLE", "TCN_ID", "TCN_NULLABLE_FLAG", "VCN_AUTOCOMPLETED_FLAG", "VCN_COLUMN1", "VCN_COLUMN10", "VCN_COLUMN2", "VCN_COLUMN3", "VCN_COLUMN4", "VCN_COLUMN5", "VCN_COLUMN6", "VCN_COLUMN7", "VCN_COLUMN8", "VCN_COLUMN9", "VCN_COLUMN_TYPE", "VCN_CONFIDENTIAL_FLAG", "VCN_CONFIDENTIAL_FLAG_ULT", "VCN_CONVERSION", "VCN_CONVERSION_ULT", "VCN_CREATE_FLAG", "VCN_CREATED_BY", "VCN_CREATED_IN", "VCN_DATA_LENGTH", "VCN_DATA_LENGTH_TYPE", "VCN_DATA_LENGTH_TYPE_ULT", "VCN_DATA_LENGTH_ULT", "VCN_DATA_PRECISION", "VCN_DATA_PRECISION_ULT", "VCN_DATA_SCALE", "VCN_DATA_SCALE_ULT", "VCN_DATA_TYPE", "VCN_DATA_TYPE_COMPLETE", "VCN_DATA_TYPE_DOTNET", "VCN_DATA_TYPE_ULT", "VCN_DATE_CREATED", "VCN_DATE_INTRF_CREATED", "VCN_DATE_INTRF_LAST_UPDATED", "VCN_DATE_LAST_UPDATED", "VCN_DEFINITION", "VCN_DEFINITION_ULT", "VCN_DERIVED_FLAG", "VCN_DERIVED_FLAG_ULT", "VCN_DISPLAY_CONTROL_NAME", "VCN_DISPLAY_CONTROL_NAME_ULT", "VCN_DISPLAY_CONTROL_OPT_ULT", "VCN_DISPLAY_CONTROL_OPTIONS", "VCN_DISPLAY_FILTER_FLAG", "VCN_DISPLAY_FILTER_FLAG_ULT", "VCN_DISPLAY_LENGTH_AVG", "VCN_DISPLAY_LENGTH_AVG_ULT", "VCN_DISPLAY_LENGTH_SD", "VCN_DISPLAY_LENGTH_SD_ULT", "VCN_DISPLAY_LOV_FLAG", "VCN_DISPLAY_LOV_FLAG_ULT", "VCN_DISPLAY_ORDER", "VCN_DISPLAY_ORDER_ULT", "VCN_DISPLAY_RECORD_FLAG", "VCN_DISPLAY_RECORD_FLAG_ULT", "VCN_DISPLAY_RESULTS_FLAG", "VCN_DISPLAY_RESULTS_FLAG_ULT", "VCN_DOCUMENTATION", "VCN_EXAMPLE", "VCN_EXAMPLE_ULT", "VCN_INFLUENCES_INSERT_FLAG", "VCN_LABEL", "VCN_LABEL_HEADING", "VCN_LABEL_HEADING_I18N", "VCN_LABEL_HEADING_ULT", "VCN_LABEL_PLURAL", "VCN_LABEL_PLURAL_FULL_I18N", "VCN_LABEL_PLURAL_FULL_ULT", "VCN_LABEL_PLURAL_I18N", "VCN_LABEL_PLURAL_PREFIX", "VCN_LABEL_PLURAL_ULT", "VCN_LABEL_SINGULAR", "VCN_LABEL_SINGULAR_FULL_I18N", "VCN_LABEL_SINGULAR_FULL_ULT", "VCN_LABEL_SINGULAR_I18N", "VCN_LABEL_SINGULAR_PREFIX", "VCN_LABEL_SINGULAR_ULT", "VCN_NAME_ULT", "VCN_NK", "VCN_NULLABLE_FLAG", "VCN_NULLABLE_FLAG_ULT", "VCN_ORIG_SYSTEM_GROUP", "VCN_SELECT_CLAUSE", "VCN_SESSION_CREATED", "VCN_SESSION_UPDATED", "VCN_SPELL_CHECK_FLAG", "VCN_TRANSACTION_CREATED", "VCN_TRANSACTION_UPDATED", "VCN_UPDATED_BY", "VCN_UPDATED_IN", "VCN_USER_CHANGEABLE_FLAG", "VCN_USER_CHANGEABLE_FLAG_ULT", "VET_ADDITIONAL_WHERE_CLAUSE", "VET_ALIAS", "VET_COLUMN_NAME", "VET_ID", "VET_JOINED_COLUMN_NAME", "VET_REF_COLUMNS", "VET_SEQ", "VET_TBE_JOINED_CODE", "VIW_ADDITIONAL_SELECT_CLAUSE", "VIW_ADDITIONAL_WHERE_CLAUSE", "VIW_CREATE_FLAG", "VIW_DEFINITION", "VIW_EXAMPLE", "VIW_GRANT_DELETE_FLAG", "VIW_GRANT_INSERT_FLAG", "VIW_GRANT_SELECT_FLAG", "VIW_GRANT_UPDATE_FLAG", "VIW_HARD_CODED_FLAG", "VIW_ID", "VIW_LABEL_PLURAL", "VIW_LABEL_SINGULAR", "VIW_NAME", "VIW_ORDER_BY_CLAUSE", "VIW_VET_CODE", "VIW_VET_DEFINITION", "VIW_VET_EXAMPLE", "VIW_VET_ID", "VIW_VET_NAME" })
            {
                this[column] = new EntityField(column);
            }

            // Uses this rather than Current on purpose. While this constructor runs for the first
            // instance, current is still null, so reading Current here would start another
            // construction and recurse without end. The list has a single entry, the VCN_NK
            // column.
            nk = new List<EntityField>(new EntityField[] { this["VCN_NK"] });
            // The order is by string, not by number. For example, index 0 is VCN_COLUMN1, index 1
            // is VCN_COLUMN10 and index 2 is VCN_COLUMN2. Code that reads free columns by position
            // gets VCN_COLUMN10 second, not last.
            freeFields = new List<EntityField>(new EntityField[] { this["VCN_COLUMN1"], this["VCN_COLUMN10"], this["VCN_COLUMN2"], this["VCN_COLUMN3"], this["VCN_COLUMN4"], this["VCN_COLUMN5"], this["VCN_COLUMN6"], this["VCN_COLUMN7"], this["VCN_COLUMN8"], this["VCN_COLUMN9"] });
        }

        public static FenladexViewColumnsVFields Current
        {
            get
            {
                // Lazily builds the one instance. Later calls return the same object, so its
                // EntityField entries and lists are shared by all readers.
                if (current == null)
                {
                    current = new FenladexViewColumnsVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// The view name serves both as the regular table name and as the time-travel table name
        /// below.
        /// </summary>
        public override string TableName { get { return "FENLADEX_VIEW_COLUMNS_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_VIEW_COLUMNS_V"; } }

        /// <summary>
        /// Matches the VCN_ prefix carried by the columns that describe this view's own rows, such
        /// as VCN_ID and VCN_LABEL.
        /// </summary>
        public override string TableShortKey { get { return "vcn"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three flags are false, so the view is reported as read-only even though it carries
        /// creation and update audit columns.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        /// <summary>
        /// No documentation or example text is provided; both return empty strings.
        /// </summary>
        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        /// <summary>
        /// Both labels fall back to the raw view name.
        /// </summary>
        public override string LabelSingular { get { return "FENLADEX_VIEW_COLUMNS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_VIEW_COLUMNS_V"; } }

        /// <summary>
        /// Resolved through Current, so the key is the shared instance's VCN_ID field, even when
        /// this is called on another instance.
        /// </summary>
        public override EntityField PK { get { return Current.vcn_id; } }

        /// <summary>
        /// Reads the same VCN_NK entry that makes up the single-element NK list, so the single
        /// field and the list name the same column.
        /// </summary>
        public override EntityField NaturalKeyField { get { return Current.vcn_nk; } }

        /// <summary>
        /// Uses VCN_LABEL as the display label.
        /// </summary>
        public override EntityField LabelField { get { return Current.vcn_label; } }

        /// <summary>
        /// Returns the shared list itself, not a copy, so any change a caller makes to it is seen
        /// by every other reader.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        /// <summary>
        /// Returns the shared free-column list built in the constructor, with its string-sorted
        /// order.
        /// </summary>
        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// The audit overrides map onto VCN_ columns. The creation group uses matching names:
        /// DateCreated to VCN_DATE_CREATED, CreatedIn to VCN_CREATED_IN and CreatedBy to
        /// VCN_CREATED_BY.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.vcn_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.vcn_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.vcn_created_by; } }

        /// <summary>
        /// Transaction and session creation map to VCN_TRANSACTION_CREATED and VCN_SESSION_CREATED.
        /// </summary>
        public override EntityField AuditTransactionCreated { get { return Current.vcn_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.vcn_session_created; } }

        /// <summary>
        /// The update group does not mirror the override names. AuditDateLastUpdated uses
        /// VCN_DATE_LAST_UPDATED, but the In and By overrides below use VCN_UPDATED_IN and
        /// VCN_UPDATED_BY without LAST.
        /// </summary>
        public override EntityField AuditDateLastUpdated { get { return Current.vcn_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.vcn_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.vcn_updated_by; } }

        /// <summary>
        /// Transaction and session updates map to the _UPDATED columns, VCN_TRANSACTION_UPDATED and
        /// VCN_SESSION_UPDATED.
        /// </summary>
        public override EntityField AuditTransactionLastUpdated { get { return Current.vcn_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.vcn_session_updated; } }

        /// <summary>
        /// The interface dates use the shortened INTRF spelling in their column names,
        /// VCN_DATE_INTRF_CREATED and VCN_DATE_INTRF_LAST_UPDATED.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated { get { return Current.vcn_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.vcn_date_intrf_last_updated; } }

        /// <summary>
        /// The originating-system pair maps to VCN_ORIG_SYSTEM_GROUP and VCN_ORIG_SYSTEM_REFERENCE.
        /// The reference column is one of the five listed ahead of the alphabetical run.
        /// </summary>
        public override EntityField AuditOrigSystemGroup { get { return Current.vcn_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.vcn_orig_system_reference; } }

        /// <summary>
        /// Points at VCN_COLUMN_TYPE, which is kept apart from the ten entries in freeFields.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.vcn_column_type; } }

        /// <summary>
        /// Each freeFields entry is this prefix followed by a number from 1 to 10, for example
        /// VCN_COLUMN + 7 gives VCN_COLUMN7. VCN_COLUMN_TYPE also starts with this prefix but is
        /// not a member of freeFields, so matching by prefix alone would catch it too.
        /// </summary>
        public override string FreeColumnPrefix { get { return "VCN_COLUMN"; } }

        /// <summary>
        /// Returns the backing field as is, so the getter yields null until the protected setter is
        /// called.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Column accessors start here. Each one indexes Current with the exact name registered in
        /// the constructor and returns the shared instance's entry, not this object's.
        /// </summary>
        public EntityField vcn_id { get { return Current["VCN_ID"]; } }

        /// <summary>
        /// Along with VCN_ID above, these accessors follow the five names placed first in the
        /// constructor array. The rest follow its alphabetical order.
        /// </summary>
        public EntityField apn_viw_code { get { return Current["APN_VIW_CODE"]; } }

        public EntityField viw_code { get { return Current["VIW_CODE"]; } }

        public EntityField vcn_name { get { return Current["VCN_NAME"]; } }

        public EntityField vcn_orig_system_reference { get { return Current["VCN_ORIG_SYSTEM_REFERENCE"]; } }

        /// <summary>
        /// The APN_ accessors from here to APN_VIW_PREFIX are grouped by their TBE, VET and VIW
        /// parts in the same order as the constructor.
        /// </summary>
        public EntityField apn_tbe_code { get { return Current["APN_TBE_CODE"]; } }

        public EntityField tbe_code { get { return Current["TBE_CODE"]; } }

        public EntityField tcn_name { get { return Current["TCN_NAME"]; } }

        public EntityField apn_tbe_deployed_flag { get { return Current["APN_TBE_DEPLOYED_FLAG"]; } }

        public EntityField apn_tbe_id { get { return Current["APN_TBE_ID"]; } }

        public EntityField apn_tbe_name { get { return Current["APN_TBE_NAME"]; } }

        public EntityField apn_tbe_prefix { get { return Current["APN_TBE_PREFIX"]; } }

        public EntityField apn_vet_code { get { return Current["APN_VET_CODE"]; } }

        public EntityField apn_vet_id { get { return Current["APN_VET_ID"]; } }

        public EntityField apn_vet_prefix { get { return Current["APN_VET_PREFIX"]; } }

        public EntityField apn_viw_deployed_flag { get { return Current["APN_VIW_DEPLOYED_FLAG"]; } }

        public EntityField apn_viw_id { get { return Current["APN_VIW_ID"]; } }

        public EntityField apn_viw_name { get { return Current["APN_VIW_NAME"]; } }

        public EntityField apn_viw_prefix { get { return Current["APN_VIW_PREFIX"]; } }

        /// <summary>
        /// Standalone flag column. Its MAN_ prefix is shared with no other column in this view.
        /// </summary>
        public EntityField man_apn_changes_allowed_flag { get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; } }

        /// <summary>
        /// TBE_ accessors begin here and run through TBE_PARTITION_FLAG.
        /// </summary>
        public EntityField tbe_attach_documents_flag { get { return Current["TBE_ATTACH_DOCUMENTS_FLAG"]; } }

        public EntityField tbe_c_icon { get { return Current["TBE_C_ICON"]; } }

        public EntityField tbe_c_label { get { return Current["TBE_C_LABEL"]; } }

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

        /// <summary>
        /// TBE_ID sits alphabetically among the TBE_ flags, not beside TBE_CODE, which is listed
        /// near the start.
        /// </summary>
        public EntityField tbe_id { get { return Current["TBE_ID"]; } }

        public EntityField tbe_is_interface_flag { get { return Current["TBE_IS_INTERFACE_FLAG"]; } }

        public EntityField tbe_label_plural { get { return Current["TBE_LABEL_PLURAL"]; } }

        public EntityField tbe_label_plural_ref { get { return Current["TBE_LABEL_PLURAL_REF"]; } }

        public EntityField tbe_label_singular { get { return Current["TBE_LABEL_SINGULAR"]; } }

        public EntityField tbe_label_singular_ref { get { return Current["TBE_LABEL_SINGULAR_REF"]; } }

        public EntityField tbe_name { get { return Current["TBE_NAME"]; } }

        public EntityField tbe_partition_flag { get { return Current["TBE_PARTITION_FLAG"]; } }

        /// <summary>
        /// TCN_ accessors begin here. TCN_NAME is listed earlier, among the first names.
        /// </summary>
        public EntityField tcn_conversion { get { return Current["TCN_CONVERSION"]; } }

        public EntityField tcn_data_length { get { return Current["TCN_DATA_LENGTH"]; } }

        public EntityField tcn_data_length_type { get { return Current["TCN_DATA_LENGTH_TYPE"]; } }

        public EntityField tcn_data_precision { get { return Current["TCN_DATA_PRECISION"]; } }

        public EntityField tcn_data_scale { get { return Current["TCN_DATA_SCALE"]; } }

        public EntityField tcn_data_type { get { return Current["TCN_DATA_TYPE"]; } }

        public EntityField tcn_definition { get { return Current["TCN_DEFINITION"]; } }

        public EntityField tcn_display_control_name { get { return Current["TCN_DISPLAY_CONTROL_NAME"]; } }

        public EntityField tcn_display_filter_flag { get { return Current["TCN_DISPLAY_FILTER_FLAG"]; } }

        public EntityField tcn_display_length_avg { get { return Current["TCN_DISPLAY_LENGTH_AVG"]; } }

        public EntityField tcn_display_length_sd { get { return Current["TCN_DISPLAY_LENGTH_SD"]; } }

        public EntityField tcn_display_lov_flag { get { return Current["TCN_DISPLAY_LOV_FLAG"]; } }

        public EntityField tcn_display_order { get { return Current["TCN_DISPLAY_ORDER"]; } }

        public EntityField tcn_display_record_flag { get { return Current["TCN_DISPLAY_RECORD_FLAG"]; } }

        public EntityField tcn_display_results_flag { get { return Current["TCN_DISPLAY_RESULTS_FLAG"]; } }

        public EntityField tcn_example { get { return Current["TCN_EXAMPLE"]; } }

        /// <summary>
        /// TCN_ID sits between TCN_EXAMPLE and TCN_NULLABLE_FLAG because of the alphabetical order.
        /// </summary>
        public EntityField tcn_id { get { return Current["TCN_ID"]; } }

        public EntityField tcn_nullable_flag { get { return Current["TCN_NULLABLE_FLAG"]; } }

        public EntityField vcn_autocompleted_flag { get { return Current["VCN_AUTOCOMPLETED_FLAG"]; } }

        /// <summary>
        /// First of the ten numbered free columns that the constructor also places in freeFields.
        /// </summary>
        public EntityField vcn_column1 { get { return Current["VCN_COLUMN1"]; } }

        /// <summary>
        /// Follows VCN_COLUMN1 here and in freeFields, matching the string order used throughout.
        /// </summary>
        public EntityField vcn_column10 { get { return Current["VCN_COLUMN10"]; } }

        public EntityField vcn_column2 { get { return Current["VCN_COLUMN2"]; } }

        public EntityField vcn_column3 { get { return Current["VCN_COLUMN3"]; } }

        public EntityField vcn_column4 { get { return Current["VCN_COLUMN4"]; } }

        public EntityField vcn_column5 { get { return Current["VCN_COLUMN5"]; } }

        public EntityField vcn_column6 { get { return Current["VCN_COLUMN6"]; } }

        public EntityField vcn_column7 { get { return Current["VCN_COLUMN7"]; } }

        public EntityField vcn_column8 { get { return Current["VCN_COLUMN8"]; } }

        public EntityField vcn_column9 { get { return Current["VCN_COLUMN9"]; } }

        /// <summary>
        /// Backs FreeColumnType. Despite the shared prefix, it is not one of the free columns.
        /// </summary>
        public EntityField vcn_column_type { get { return Current["VCN_COLUMN_TYPE"]; } }

        public EntityField vcn_confidential_flag { get { return Current["VCN_CONFIDENTIAL_FLAG"]; } }

        /// <summary>
        /// Many VCN_ columns have a separate twin whose name adds _ULT. Each twin is its own
        /// registered entry, and reading one never reads the other.
        /// </summary>
        public EntityField vcn_confidential_flag_ult { get { return Current["VCN_CONFIDENTIAL_FLAG_ULT"]; } }

        public EntityField vcn_conversion { get { return Current["VCN_CONVERSION"]; } }

        public EntityField vcn_conversion_ult { get { return Current["VCN_CONVERSION_ULT"]; } }

        public EntityField vcn_create_flag { get { return Current["VCN_CREATE_FLAG"]; } }

        /// <summary>
        /// Backs AuditCreatedBy. The neighbouring VCN_CREATED_IN backs AuditCreatedIn.
        /// </summary>
        public EntityField vcn_created_by { get { return Current["VCN_CREATED_BY"]; } }

        public EntityField vcn_created_in { get { return Current["VCN_CREATED_IN"]; } }

        public EntityField vcn_data_length { get { return Current["VCN_DATA_LENGTH"]; } }

        public EntityField vcn_data_length_type { get { return Current["VCN_DATA_LENGTH_TYPE"]; } }

        public EntityField vcn_data_length_type_ult { get { return Current["VCN_DATA_LENGTH_TYPE_ULT"]; } }

        public EntityField vcn_data_length_ult { get { return Current["VCN_DATA_LENGTH_ULT"]; } }

        public EntityField vcn_data_precision { get { return Current["VCN_DATA_PRECISION"]; } }

        public EntityField vcn_data_precision_ult { get { return Current["VCN_DATA_PRECISION_ULT"]; } }

        public EntityField vcn_data_scale { get { return Current["VCN_DATA_SCALE"]; } }

        public EntityField vcn_data_scale_ult { get { return Current["VCN_DATA_SCALE_ULT"]; } }

        public EntityField vcn_data_type { get { return Current["VCN_DATA_TYPE"]; } }

        /// <summary>
        /// VCN_DATA_TYPE_COMPLETE and VCN_DATA_TYPE_DOTNET come before VCN_DATA_TYPE_ULT because of
        /// the string order.
        /// </summary>
        public EntityField vcn_data_type_complete { get { return Current["VCN_DATA_TYPE_COMPLETE"]; } }

        public EntityField vcn_data_type_dotnet { get { return Current["VCN_DATA_TYPE_DOTNET"]; } }

        public EntityField vcn_data_type_ult { get { return Current["VCN_DATA_TYPE_ULT"]; } }

        /// <summary>
        /// Backs AuditDateCreated. The three date accessors that follow back the interface and
        /// last-updated audit dates.
        /// </summary>
        public EntityField vcn_date_created { get { return Current["VCN_DATE_CREATED"]; } }

        public EntityField vcn_date_intrf_created { get { return Current["VCN_DATE_INTRF_CREATED"]; } }

        public EntityField vcn_date_intrf_last_updated { get { return Current["VCN_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField vcn_date_last_updated { get { return Current["VCN_DATE_LAST_UPDATED"]; } }

        public EntityField vcn_definition { get { return Current["VCN_DEFINITION"]; } }

        public EntityField vcn_definition_ult { get { return Current["VCN_DEFINITION_ULT"]; } }

        public EntityField vcn_derived_flag { get { return Current["VCN_DERIVED_FLAG"]; } }

        public EntityField vcn_derived_flag_ult { get { return Current["VCN_DERIVED_FLAG_ULT"]; } }

        public EntityField vcn_display_control_name { get { return Current["VCN_DISPLAY_CONTROL_NAME"]; } }

        public EntityField vcn_display_control_name_ult { get { return Current["VCN_DISPLAY_CONTROL_NAME_ULT"]; } }

        /// <summary>
        /// Breaks the _ULT naming pattern. The twin of VCN_DISPLAY_CONTROL_OPTIONS is registered as
        /// VCN_DISPLAY_CONTROL_OPT_ULT, so a lookup built by appending _ULT to the base name would
        /// miss it.
        /// </summary>
        public EntityField vcn_display_control_opt_ult { get { return Current["VCN_DISPLAY_CONTROL_OPT_ULT"]; } }

        public EntityField vcn_display_control_options { get { return Current["VCN_DISPLAY_CONTROL_OPTIONS"]; } }

        public EntityField vcn_display_filter_flag { get { return Current["VCN_DISPLAY_FILTER_FLAG"]; } }

        public EntityField vcn_display_filter_flag_ult { get { return Current["VCN_DISPLAY_FILTER_FLAG_ULT"]; } }

        public EntityField vcn_display_length_avg { get { return Current["VCN_DISPLAY_LENGTH_AVG"]; } }

        public EntityField vcn_display_length_avg_ult { get { return Current["VCN_DISPLAY_LENGTH_AVG_ULT"]; } }

        public EntityField vcn_display_length_sd { get { return Current["VCN_DISPLAY_LENGTH_SD"]; } }

        public EntityField vcn_display_length_sd_ult { get { return Current["VCN_DISPLAY_LENGTH_SD_ULT"]; } }

        public EntityField vcn_display_lov_flag { get { return Current["VCN_DISPLAY_LOV_FLAG"]; } }

        public EntityField vcn_display_lov_flag_ult { get { return Current["VCN_DISPLAY_LOV_FLAG_ULT"]; } }

        public EntityField vcn_display_order { get { return Current["VCN_DISPLAY_ORDER"]; } }

        public EntityField vcn_display_order_ult { get { return Current["VCN_DISPLAY_ORDER_ULT"]; } }

        public EntityField vcn_display_record_flag { get { return Current["VCN_DISPLAY_RECORD_FLAG"]; } }

        public EntityField vcn_display_record_flag_ult { get { return Current["VCN_DISPLAY_RECORD_FLAG_ULT"]; } }

        public EntityField vcn_display_results_flag { get { return Current["VCN_DISPLAY_RESULTS_FLAG"]; } }

        public EntityField vcn_display_results_flag_ult { get { return Current["VCN_DISPLAY_RESULTS_FLAG_ULT"]; } }

        /// <summary>
        /// VCN_DOCUMENTATION has no _ULT twin in this view, unlike VCN_EXAMPLE just below.
        /// </summary>
        public EntityField vcn_documentation { get { return Current["VCN_DOCUMENTATION"]; } }

        public EntityField vcn_example { get { return Current["VCN_EXAMPLE"]; } }

        public EntityField vcn_example_ult { get { return Current["VCN_EXAMPLE_ULT"]; } }

        public EntityField vcn_influences_insert_flag { get { return Current["VCN_INFLUENCES_INSERT_FLAG"]; } }

        /// <summary>
        /// Backs LabelField.
        /// </summary>
        public EntityField vcn_label { get { return Current["VCN_LABEL"]; } }

        public EntityField vcn_label_heading { get { return Current["VCN_LABEL_HEADING"]; } }

        public EntityField vcn_label_heading_i18n { get { return Current["VCN_LABEL_HEADING_I18N"]; } }

        public EntityField vcn_label_heading_ult { get { return Current["VCN_LABEL_HEADING_ULT"]; } }

        public EntityField vcn_label_plural { get { return Current["VCN_LABEL_PLURAL"]; } }

        /// <summary>
        /// The plural and singular labels each come as base, _I18N, FULL_I18N, FULL_ULT, PREFIX and
        /// _ULT variants, all registered separately.
        /// </summary>
        public EntityField vcn_label_plural_full_i18n { get { return Current["VCN_LABEL_PLURAL_FULL_I18N"]; } }

        public EntityField vcn_label_plural_full_ult { get { return Current["VCN_LABEL_PLURAL_FULL_ULT"]; } }

        public EntityField vcn_label_plural_i18n { get { return Current["VCN_LABEL_PLURAL_I18N"]; } }

        public EntityField vcn_label_plural_prefix { get { return Current["VCN_LABEL_PLURAL_PREFIX"]; } }

        public EntityField vcn_label_plural_ult { get { return Current["VCN_LABEL_PLURAL_ULT"]; } }

        public EntityField vcn_label_singular { get { return Current["VCN_LABEL_SINGULAR"]; } }

        public EntityField vcn_label_singular_full_i18n { get { return Current["VCN_LABEL_SINGULAR_FULL_I18N"]; } }

        public EntityField vcn_label_singular_full_ult { get { return Current["VCN_LABEL_SINGULAR_FULL_ULT"]; } }

        public EntityField vcn_label_singular_i18n { get { return Current["VCN_LABEL_SINGULAR_I18N"]; } }

        public EntityField vcn_label_singular_prefix { get { return Current["VCN_LABEL_SINGULAR_PREFIX"]; } }

        public EntityField vcn_label_singular_ult { get { return Current["VCN_LABEL_SINGULAR_ULT"]; } }

        /// <summary>
        /// Twin of VCN_NAME, which is listed among the first five names rather than here.
        /// </summary>
        public EntityField vcn_name_ult { get { return Current["VCN_NAME_ULT"]; } }

        /// <summary>
        /// Backs both NaturalKeyField and the single entry of the NK list.
        /// </summary>
        public EntityField vcn_nk { get { return Current["VCN_NK"]; } }

        public EntityField vcn_nullable_flag { get { return Current["VCN_NULLABLE_FLAG"]; } }

        public EntityField vcn_nullable_flag_ult { get { return Current["VCN_NULLABLE_FLAG_ULT"]; } }

        /// <summary>
        /// Backs AuditOrigSystemGroup.
        /// </summary>
        public EntityField vcn_orig_system_group { get { return Current["VCN_ORIG_SYSTEM_GROUP"]; } }

        public EntityField vcn_select_clause { get { return Current["VCN_SELECT_CLAUSE"]; } }

        /// <summary>
        /// VCN_SESSION_CREATED and VCN_SESSION_UPDATED back the two session audit overrides.
        /// </summary>
        public EntityField vcn_session_created { get { return Current["VCN_SESSION_CREATED"]; } }

        public EntityField vcn_session_updated { get { return Current["VCN_SESSION_UPDATED"]; } }

        public EntityField vcn_spell_check_flag { get { return Current["VCN_SPELL_CHECK_FLAG"]; } }

        /// <summary>
        /// VCN_TRANSACTION_CREATED and VCN_TRANSACTION_UPDATED back the two transaction audit
        /// overrides.
        /// </summary>
        public EntityField vcn_transaction_created { get { return Current["VCN_TRANSACTION_CREATED"]; } }

        public EntityField vcn_transaction_updated { get { return Current["VCN_TRANSACTION_UPDATED"]; } }

        /// <summary>
        /// VCN_UPDATED_BY and VCN_UPDATED_IN back AuditLastUpdatedBy and AuditLastUpdatedIn.
        /// </summary>
        public EntityField vcn_updated_by { get { return Current["VCN_UPDATED_BY"]; } }

        public EntityField vcn_updated_in { get { return Current["VCN_UPDATED_IN"]; } }

        public EntityField vcn_user_changeable_flag { get { return Current["VCN_USER_CHANGEABLE_FLAG"]; } }

        public EntityField vcn_user_changeable_flag_ult { get { return Current["VCN_USER_CHANGEABLE_FLAG_ULT"]; } }

        /// <summary>
        /// VET_ accessors begin here and run through VET_TBE_JOINED_CODE.
        /// </summary>
        public EntityField vet_additional_where_clause { get { return Current["VET_ADDITIONAL_WHERE_CLAUSE"]; } }

        public EntityField vet_alias { get { return Current["VET_ALIAS"]; } }

        public EntityField vet_column_name { get { return Current["VET_COLUMN_NAME"]; } }

        public EntityField vet_id { get { return Current["VET_ID"]; } }

        public EntityField vet_joined_column_name { get { return Current["VET_JOINED_COLUMN_NAME"]; } }

        public EntityField vet_ref_columns { get { return Current["VET_REF_COLUMNS"]; } }

        public EntityField vet_seq { get { return Current["VET_SEQ"]; } }

        public EntityField vet_tbe_joined_code { get { return Current["VET_TBE_JOINED_CODE"]; } }

        /// <summary>
        /// VIW_ accessors begin here. VIW_CODE appears earlier, among the first names.
        /// </summary>
        public EntityField viw_additional_select_clause { get { return Current["VIW_ADDITIONAL_SELECT_CLAUSE"]; } }

        public EntityField viw_additional_where_clause { get { return Current["VIW_ADDITIONAL_WHERE_CLAUSE"]; } }

        public EntityField viw_create_flag { get { return Current["VIW_CREATE_FLAG"]; } }

        public EntityField viw_definition { get { return Current["VIW_DEFINITION"]; } }

        public EntityField viw_example { get { return Current["VIW_EXAMPLE"]; } }

        public EntityField viw_grant_delete_flag { get { return Current["VIW_GRANT_DELETE_FLAG"]; } }

        public EntityField viw_grant_insert_flag { get { return Current["VIW_GRANT_INSERT_FLAG"]; } }

        public EntityField viw_grant_select_flag { get { return Current["VIW_GRANT_SELECT_FLAG"]; } }

        public EntityField viw_grant_update_flag { get { return Current["VIW_GRANT_UPDATE_FLAG"]; } }

        public EntityField viw_hard_coded_flag { get { return Current["VIW_HARD_CODED_FLAG"]; } }

        /// <summary>
        /// VIW_ID sits alphabetically between the flags and the labels.
        /// </summary>
        public EntityField viw_id { get { return Current["VIW_ID"]; } }

        public EntityField viw_label_plural { get { return Current["VIW_LABEL_PLURAL"]; } }

        public EntityField viw_label_singular { get { return Current["VIW_LABEL_SINGULAR"]; } }

        public EntityField viw_name { get { return Current["VIW_NAME"]; } }

        public EntityField viw_order_by_clause { get { return Current["VIW_ORDER_BY_CLAUSE"]; } }

        /// <summary>
        /// The VIW_VET_ group is the last stretch of the alphabetical run.
        /// </summary>
        public EntityField viw_vet_code { get { return Current["VIW_VET_CODE"]; } }

        public EntityField viw_vet_definition { get { return Current["VIW_VET_DEFINITION"]; } }

        public EntityField viw_vet_example { get { return Current["VIW_VET_EXAMPLE"]; } }

        public EntityField viw_vet_id { get { return Current["VIW_VET_ID"]; } }

        /// <summary>
        /// Last accessor. It matches the final name in the constructor array.
        /// </summary>
        public EntityField viw_vet_name { get { return Current["VIW_VET_NAME"]; } }
    }
}

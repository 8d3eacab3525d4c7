/*
 * Describes the read-only FENLADEX_INDEXES_V view to the shared data layer. The constructor
 * registers one EntityField per column name, then picks IDX_NK as the natural key and the ten
 * IDX_COLUMN fields as free fields. A single shared instance, built on the first read of Current,
 * answers every override, and the overrides and named accessors read through Current rather than
 * this. FenladexIndexesVRelations and FenladexIndexColumnsVRelations pass these accessors, idx_id
 * and tbe_id among them, into their EntityRelation joins, so reading them there builds the shared
 * instance if nothing has yet.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexIndexesV' (view FENLADEX_INDEXES_V), as its entity and factory use them.
    /// </summary>
    public class FenladexIndexesVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance behind Current; it stays null until the first read of Current.
        /// </summary>
        private static FenladexIndexesVFields current;

        /// <summary>
        /// Natural-key fields returned by NK; it holds IDX_NK only and is filled once in the
        /// constructor.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// Free fields returned by FreeFields, kept in the order the constructor gives them.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Starts as null because the constructor never assigns it; only the protected setter of
        /// DefaultSelectFields changes it.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexIndexesVFields()
        {
            // Registers each column under its own upper-case name; the accessors below look fields
            // up by the same strings, so their spelling must match this list exactly.
            foreach (string column in new string[] { "IDX_ID", "APN_CODE", "TBE_CODE", "IDX_NAME", "IDX_ORIG_SYSTEM_REFERENCE", "APN_C_PARTITION", "APN_DEPLOYED_FLAG", "APN_ID", "APN_NAME", "APN_PREFIX", "IDX_AUTOCOMPLETED_FLAG", "IDX_COLUMN1", "IDX_COLUMN10", "IDX_COLUMN2", "IDX_COLUMN3", "IDX_COLUMN4", "IDX_COLUMN5", "IDX_COLUMN6", "IDX_COLUMN7", "IDX_COLUMN8", "IDX_COLUMN9", "IDX_COLUMN_TYPE", "IDX_CREATE_FLAG", "IDX_CREATED_BY", "IDX_CREATED_IN", "IDX_DATE_CREATED", "IDX_DATE_INTRF_CREATED", "IDX_DATE_INTRF_LAST_UPDATED", "IDX_DATE_LAST_UPDATED", "IDX_DOCUMENTATION", "IDX_DOCUMENTATION_L", "IDX_LABEL", "IDX_NK", "IDX_ORIG_SYSTEM_GROUP", "IDX_SESSION_CREATED", "IDX_SESSION_UPDATED", "IDX_TRANSACTION_CREATED", "IDX_TRANSACTION_UPDATED", "IDX_UNIQUE_FLAG", "IDX_UPDATED_BY", "IDX_UPDATED_IN", "MAN_APN_CHANGES_ALLOWED_FLAG", "TBE_ATTACH_DOCUMENTS_FLAG", "TBE_CREATE_FLAG", "TBE_DATA_IND", "TBE_DEFAULT_REF_COLUMNS", "TBE_DEFINITION", "TBE_DERIVED_FLAG", "TBE_EXAMPLE", "TBE_GRANT_DELETE_FLAG", "TBE_GRANT_INSERT_FLAG", "TBE_GRANT_SELECT_FLAG", "TBE_GRANT_UPDATE_FLAG", "TBE_ID", "TBE_IS_INTERFACE_FLAG", "TBE_LABEL_PLURAL", "TBE_LABEL_PLURAL_REF", "TBE_LABEL_SINGULAR", "TBE_LABEL_SINGULAR_REF", "TBE_NAME", "TBE_PARTITION_FLAG" })
            {
                this[column] = new EntityField(column);
            }

            // Built with this[...] rather than Current: while the constructor runs, current is
            // still null, so reading Current here would construct another instance, whose
            // constructor would do the same, without end.
            nk = new List<EntityField>(new EntityField[] { this["IDX_NK"] });
            // Kept in the order of the column list, so IDX_COLUMN10 sits second, between
            // IDX_COLUMN1 and IDX_COLUMN2, not last; code that takes a free field by position gets
            // this order.
            freeFields = new List<EntityField>(new EntityField[] { this["IDX_COLUMN1"], this["IDX_COLUMN10"], this["IDX_COLUMN2"], this["IDX_COLUMN3"], this["IDX_COLUMN4"], this["IDX_COLUMN5"], this["IDX_COLUMN6"], this["IDX_COLUMN7"], this["IDX_COLUMN8"], this["IDX_COLUMN9"] });
        }

        public static FenladexIndexesVFields Current
        {
            get
            {
                // The first read builds the instance and stores it; every later read returns that
                // same object, which the overrides and accessors below all consult.
                if (current == null)
                {
                    current = new FenladexIndexesVFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_INDEXES_V"; } }

        /// <summary>
        /// The time-travel name is the same view name, so both names point at FENLADEX_INDEXES_V.
        /// </summary>
        public override string TimeTravelTableName { get { return "FENLADEX_INDEXES_V"; } }

        /// <summary>
        /// The short key idx matches the IDX_ start of the index's own columns in the list.
        /// </summary>
        public override string TableShortKey { get { return "idx"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three flags are false, so this entity reports that it can be neither inserted,
        /// updated nor deleted.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_INDEXES_V"; } }
        public override string LabelPlural { get { return "FENLADEX_INDEXES_V"; } }

        /// <summary>
        /// Key, natural key and label go through Current, so even an instance made with the public
        /// constructor answers with the shared instance's fields.
        /// </summary>
        public override EntityField PK { get { return Current.idx_id; } }

        public override EntityField NaturalKeyField { get { return Current.idx_nk; } }

        public override EntityField LabelField { get { return Current.idx_label; } }

        /// <summary>
        /// Both lists are returned as the shared objects themselves, not copies; a caller that adds
        /// or removes items changes them for every later caller.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// The audit members map the creation and last-update date, place, user, transaction and
        /// session, plus the interface dates and the original-system group and reference, each to
        /// its IDX_ column.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.idx_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.idx_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.idx_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.idx_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.idx_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.idx_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.idx_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.idx_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.idx_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.idx_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.idx_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.idx_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.idx_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.idx_orig_system_reference; } }

        /// <summary>
        /// FreeColumnType points at IDX_COLUMN_TYPE; FreeColumnPrefix below is the common start of
        /// the ten free names, so IDX_COLUMN plus 7 gives IDX_COLUMN7, while IDX_COLUMN_TYPE also
        /// begins with it yet is not in FreeFields.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.idx_column_type; } }

        public override string FreeColumnPrefix { get { return "IDX_COLUMN"; } }

        /// <summary>
        /// Backed by a field that starts null, so reads return null until the protected setter is
        /// used.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// idx_id backs PK and is the field both relation classes join to FenladexIndexColumnsV's
        /// idx_id; like every accessor here it reads through Current by its upper-case column name.
        /// </summary>
        public EntityField idx_id { get { return Current["IDX_ID"]; } }

        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField tbe_code { get { return Current["TBE_CODE"]; } }

        public EntityField idx_name { get { return Current["IDX_NAME"]; } }

        public EntityField idx_orig_system_reference { get { return Current["IDX_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField apn_c_partition { get { return Current["APN_C_PARTITION"]; } }

        public EntityField apn_deployed_flag { get { return Current["APN_DEPLOYED_FLAG"]; } }

        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_name { get { return Current["APN_NAME"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        public EntityField idx_autocompleted_flag { get { return Current["IDX_AUTOCOMPLETED_FLAG"]; } }

        /// <summary>
        /// The ten free columns listed in freeFields; their names are FreeColumnPrefix followed by
        /// 1 to 10.
        /// </summary>
        public EntityField idx_column1 { get { return Current["IDX_COLUMN1"]; } }

        public EntityField idx_column10 { get { return Current["IDX_COLUMN10"]; } }

        public EntityField idx_column2 { get { return Current["IDX_COLUMN2"]; } }

        public EntityField idx_column3 { get { return Current["IDX_COLUMN3"]; } }

        public EntityField idx_column4 { get { return Current["IDX_COLUMN4"]; } }

        public EntityField idx_column5 { get { return Current["IDX_COLUMN5"]; } }

        public EntityField idx_column6 { get { return Current["IDX_COLUMN6"]; } }

        public EntityField idx_column7 { get { return Current["IDX_COLUMN7"]; } }

        public EntityField idx_column8 { get { return Current["IDX_COLUMN8"]; } }

        public EntityField idx_column9 { get { return Current["IDX_COLUMN9"]; } }

        public EntityField idx_column_type { get { return Current["IDX_COLUMN_TYPE"]; } }

        public EntityField idx_create_flag { get { return Current["IDX_CREATE_FLAG"]; } }

        public EntityField idx_created_by { get { return Current["IDX_CREATED_BY"]; } }

        public EntityField idx_created_in { get { return Current["IDX_CREATED_IN"]; } }

        public EntityField idx_date_created { get { return Current["IDX_DATE_CREATED"]; } }

        public EntityField idx_date_intrf_created { get { return Current["IDX_DATE_INTRF_CREATED"]; } }

        public EntityField idx_date_intrf_last_updated { get { return Current["IDX_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField idx_date_last_updated { get { return Current["IDX_DATE_LAST_UPDATED"]; } }

        public EntityField idx_documentation { get { return Current["IDX_DOCUMENTATION"]; } }

        public EntityField idx_documentation_l { get { return Current["IDX_DOCUMENTATION_L"]; } }

        /// <summary>
        /// idx_label backs LabelField, and idx_nk below backs NaturalKeyField and is the only entry
        /// of NK.
        /// </summary>
        public EntityField idx_label { get { return Current["IDX_LABEL"]; } }

        public EntityField idx_nk { get { return Current["IDX_NK"]; } }

        public EntityField idx_orig_system_group { get { return Current["IDX_ORIG_SYSTEM_GROUP"]; } }

        public EntityField idx_session_created { get { return Current["IDX_SESSION_CREATED"]; } }

        public EntityField idx_session_updated { get { return Current["IDX_SESSION_UPDATED"]; } }

        public EntityField idx_transaction_created { get { return Current["IDX_TRANSACTION_CREATED"]; } }

        public EntityField idx_transaction_updated { get { return Current["IDX_TRANSACTION_UPDATED"]; } }

        public EntityField idx_unique_flag { get { return Current["IDX_UNIQUE_FLAG"]; } }

        public EntityField idx_updated_by { get { return Current["IDX_UPDATED_BY"]; } }

        public EntityField idx_updated_in { get { return Current["IDX_UPDATED_IN"]; } }

        /// <summary>
        /// The MAN_ and TBE_ columns from here on, like the APN_ ones above, come with the view
        /// beside the index's IDX_ columns; none of the overrides above uses them.
        /// </summary>
        public EntityField man_apn_changes_allowed_flag { get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; } }

        public EntityField tbe_attach_documents_flag { get { return Current["TBE_ATTACH_DOCUMENTS_FLAG"]; } }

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
        /// tbe_id is the field FenladexIndexesVRelations joins to FenladexTablesV's tbe_id.
        /// </summary>
        public EntityField tbe_id { get { return Current["TBE_ID"]; } }

        public EntityField tbe_is_interface_flag { get { return Current["TBE_IS_INTERFACE_FLAG"]; } }

        public EntityField tbe_label_plural { get { return Current["TBE_LABEL_PLURAL"]; } }

        public EntityField tbe_label_plural_ref { get { return Current["TBE_LABEL_PLURAL_REF"]; } }

        public EntityField tbe_label_singular { get { return Current["TBE_LABEL_SINGULAR"]; } }

        public EntityField tbe_label_singular_ref { get { return Current["TBE_LABEL_SINGULAR_REF"]; } }

        public EntityField tbe_name { get { return Current["TBE_NAME"]; } }

        public EntityField tbe_partition_flag { get { return Current["TBE_PARTITION_FLAG"]; } }
    }
}

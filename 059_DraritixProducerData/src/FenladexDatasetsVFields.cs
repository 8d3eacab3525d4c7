/*
 * Describes the read-only view FENLADEX_DATASETS_V as named EntityField objects keyed by column
 * name, and marks which of them serve as primary key, natural key, label, free columns and audit
 * columns. The constructor registers the columns and then builds the natural-key and free-field
 * lists from them. Current holds one shared instance, built on first access. The role properties
 * and named accessors all read through Current, so a separately constructed instance still hands
 * out the shared instance's fields, and reading any of them builds Current if it does not exist
 * yet.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexDatasetsV' (view FENLADEX_DATASETS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexDatasetsVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance behind Current; it is null until Current is first read, and nothing in
        /// this class resets it.
        /// </summary>
        private static FenladexDatasetsVFields current;

        /// <summary>
        /// Natural-key fields; holds only DST_NK, the same key that NaturalKeyField looks up.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// The ten fields DST_COLUMN1 to DST_COLUMN10. DST_COLUMN_TYPE is left out, although its
        /// name also starts with FreeColumnPrefix.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Backing store for DefaultSelectFields; this class never assigns it, so it stays null
        /// until the protected setter runs.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Columns must be registered before nk and freeFields are built, because both lists fetch
        /// their fields back through the indexer by name.
        /// </summary>
        public FenladexDatasetsVFields()
        {
            // These strings are the keys that every named accessor below looks up, so a renamed
            // column must be renamed in its accessor too, letter for letter.
            foreach (string column in new string[] { "DST_ID", "APN_CODE", "DST_CODE", "DST_ORIG_SYSTEM_REFERENCE", "APN_DEPLOYED_FLAG", "APN_ID", "APN_NAME", "APN_PREFIX", "DST_AUTOCOMPLETED_FLAG", "DST_COLUMN1", "DST_COLUMN10", "DST_COLUMN2", "DST_COLUMN3", "DST_COLUMN4", "DST_COLUMN5", "DST_COLUMN6", "DST_COLUMN7", "DST_COLUMN8", "DST_COLUMN9", "DST_COLUMN_TYPE", "DST_CREATED_BY", "DST_CREATED_IN", "DST_DATE_CREATED", "DST_DATE_INTRF_CREATED", "DST_DATE_INTRF_LAST_UPDATED", "DST_DATE_LAST_UPDATED", "DST_DEFAULT_STRING2DATE_SQL", "DST_DEFAULT_STRING2NUMBER_SQL", "DST_DESCRIPTION", "DST_DOCUMENTATION", "DST_LABEL", "DST_NK", "DST_ORIG_SYSTEM_GROUP", "DST_SESSION_CREATED", "DST_SESSION_UPDATED", "DST_TRANSACTION_CREATED", "DST_TRANSACTION_UPDATED", "DST_UPDATED_BY", "DST_UPDATED_IN", "MAN_APN_CHANGES_ALLOWED_FLAG" })
            {
                this[column] = new EntityField(column);
            }

            nk = new List<EntityField>(new EntityField[] { this["DST_NK"] });
            // The order follows the column array, which lists DST_COLUMN10 right after
            // DST_COLUMN1: index 0 is column 1, index 1 is column 10 and index 2 is column 2.
            freeFields = new List<EntityField>(new EntityField[] { this["DST_COLUMN1"], this["DST_COLUMN10"], this["DST_COLUMN2"], this["DST_COLUMN3"], this["DST_COLUMN4"], this["DST_COLUMN5"], this["DST_COLUMN6"], this["DST_COLUMN7"], this["DST_COLUMN8"], this["DST_COLUMN9"] });
        }

        /// <summary>
        /// The first read runs the constructor and stores the result; every later read returns that
        /// same object.
        /// </summary>
        public static FenladexDatasetsVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDatasetsVFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_DATASETS_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_DATASETS_V"; } }

        /// <summary>
        /// Lower-case form of the DST_ prefix that most columns carry; the APN_ and MAN_ columns do
        /// not start with it.
        /// </summary>
        public override string TableShortKey { get { return "dst"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three write flags are false, so this collection only reads the view.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_DATASETS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_DATASETS_V"; } }

        /// <summary>
        /// PK, NaturalKeyField and LabelField map to DST_ID, DST_NK and DST_LABEL of the shared
        /// instance.
        /// </summary>
        public override EntityField PK { get { return Current.dst_id; } }

        public override EntityField NaturalKeyField { get { return Current.dst_nk; } }

        public override EntityField LabelField { get { return Current.dst_label; } }

        /// <summary>
        /// NK and FreeFields return the shared instance's own lists, the same objects on every
        /// call, so a change made through one caller is seen by all callers.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// All fourteen audit roles from here to AuditOrigSystemReference map to DST_ columns, and
        /// none of them returns null.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.dst_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.dst_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.dst_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.dst_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.dst_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.dst_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.dst_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.dst_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.dst_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.dst_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.dst_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.dst_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.dst_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.dst_orig_system_reference; } }

        /// <summary>
        /// Type column of the free columns; it is not one of the entries of FreeFields.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.dst_column_type; } }

        public override string FreeColumnPrefix { get { return "DST_COLUMN"; } }

        /// <summary>
        /// Unlike the properties above, get and set work on this instance's own field, not on
        /// Current's.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor looks its column up on Current by the exact upper-case name registered in
        /// the constructor.
        /// </summary>
        public EntityField dst_id { get { return Current["DST_ID"]; } }

        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField dst_code { get { return Current["DST_CODE"]; } }

        public EntityField dst_orig_system_reference { get { return Current["DST_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField apn_deployed_flag { get { return Current["APN_DEPLOYED_FLAG"]; } }

        /// <summary>
        /// APN_ID is the field that the relations collection joins to FenladexApplicationsV.apn_id.
        /// </summary>
        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_name { get { return Current["APN_NAME"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        public EntityField dst_autocompleted_flag { get { return Current["DST_AUTOCOMPLETED_FLAG"]; } }

        public EntityField dst_column1 { get { return Current["DST_COLUMN1"]; } }

        public EntityField dst_column10 { get { return Current["DST_COLUMN10"]; } }

        public EntityField dst_column2 { get { return Current["DST_COLUMN2"]; } }

        public EntityField dst_column3 { get { return Current["DST_COLUMN3"]; } }

        public EntityField dst_column4 { get { return Current["DST_COLUMN4"]; } }

        public EntityField dst_column5 { get { return Current["DST_COLUMN5"]; } }

        public EntityField dst_column6 { get { return Current["DST_COLUMN6"]; } }

        public EntityField dst_column7 { get { return Current["DST_COLUMN7"]; } }

        public EntityField dst_column8 { get { return Current["DST_COLUMN8"]; } }

        public EntityField dst_column9 { get { return Current["DST_COLUMN9"]; } }

        public EntityField dst_column_type { get { return Current["DST_COLUMN_TYPE"]; } }

        public EntityField dst_created_by { get { return Current["DST_CREATED_BY"]; } }

        public EntityField dst_created_in { get { return Current["DST_CREATED_IN"]; } }

        public EntityField dst_date_created { get { return Current["DST_DATE_CREATED"]; } }

        public EntityField dst_date_intrf_created { get { return Current["DST_DATE_INTRF_CREATED"]; } }

        public EntityField dst_date_intrf_last_updated { get { return Current["DST_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField dst_date_last_updated { get { return Current["DST_DATE_LAST_UPDATED"]; } }

        public EntityField dst_default_string2date_sql { get { return Current["DST_DEFAULT_STRING2DATE_SQL"]; } }

        public EntityField dst_default_string2number_sql { get { return Current["DST_DEFAULT_STRING2NUMBER_SQL"]; } }

        public EntityField dst_description { get { return Current["DST_DESCRIPTION"]; } }

        public EntityField dst_documentation { get { return Current["DST_DOCUMENTATION"]; } }

        public EntityField dst_label { get { return Current["DST_LABEL"]; } }

        /// <summary>
        /// DST_NK can be reached three ways: through this accessor, through NaturalKeyField and as
        /// the single entry of NK.
        /// </summary>
        public EntityField dst_nk { get { return Current["DST_NK"]; } }

        public EntityField dst_orig_system_group { get { return Current["DST_ORIG_SYSTEM_GROUP"]; } }

        public EntityField dst_session_created { get { return Current["DST_SESSION_CREATED"]; } }

        public EntityField dst_session_updated { get { return Current["DST_SESSION_UPDATED"]; } }

        public EntityField dst_transaction_created { get { return Current["DST_TRANSACTION_CREATED"]; } }

        public EntityField dst_transaction_updated { get { return Current["DST_TRANSACTION_UPDATED"]; } }

        public EntityField dst_updated_by { get { return Current["DST_UPDATED_BY"]; } }

        public EntityField dst_updated_in { get { return Current["DST_UPDATED_IN"]; } }

        public EntityField man_apn_changes_allowed_flag { get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; } }
    }
}

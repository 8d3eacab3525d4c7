/*
 * Describes the read-only view FENLADEX_PARTITION_USERS_V, the one field class here in which every
 * key, label, audit and free-column role maps to a column. The constructor registers thirty-six
 * columns, then builds a one-entry natural-key list from PUR_NK and a ten-entry free-field list
 * from PUR_COLUMN1 to PUR_COLUMN10. Current keeps one shared instance, and the role overrides
 * return that instance's PUR_ fields. The PTN_ and USR_ columns are carried as plain fields and
 * fill no role.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexPartitionUsersV' (view FENLADEX_PARTITION_USERS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexPartitionUsersVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance, created on the first read of Current.
        /// </summary>
        private static FenladexPartitionUsersVFields current;

        /// <summary>
        /// One entry, PUR_NK, the same column that NaturalKeyField names.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// The ten PUR_COLUMN fields, returned by FreeFields.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Backs DefaultSelectFields; nothing in this class assigns it, so it is null until the
        /// protected setter runs.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexPartitionUsersVFields()
        {
            // Thirty-six names, each stored as a field under its own name. PUR_ID,
            // PTN_PARTITION_NUMBER, USR_CODE, PUR_ORIG_SYSTEM_REFERENCE and PTN_DESCRIPTION come
            // first, and the rest follow in ordinal string order. The accessors below read by
            // these exact strings.
            foreach (string column in new string[] { "PUR_ID", "PTN_PARTITION_NUMBER", "USR_CODE", "PUR_ORIG_SYSTEM_REFERENCE", "PTN_DESCRIPTION", "PTN_ID", "PUR_COLUMN1", "PUR_COLUMN10", "PUR_COLUMN2", "PUR_COLUMN3", "PUR_COLUMN4", "PUR_COLUMN5", "PUR_COLUMN6", "PUR_COLUMN7", "PUR_COLUMN8", "PUR_COLUMN9", "PUR_COLUMN_TYPE", "PUR_CREATED_BY", "PUR_CREATED_IN", "PUR_DATE_CREATED", "PUR_DATE_INTRF_CREATED", "PUR_DATE_INTRF_LAST_UPDATED", "PUR_DATE_LAST_UPDATED", "PUR_DOCUMENTATION", "PUR_LABEL", "PUR_NK", "PUR_ORIG_SYSTEM_GROUP", "PUR_SESSION_CREATED", "PUR_SESSION_UPDATED", "PUR_TRANSACTION_CREATED", "PUR_TRANSACTION_UPDATED", "PUR_UPDATED_BY", "PUR_UPDATED_IN", "USR_ID", "USR_LOGON_CODE", "USR_NAME" })
            {
                this[column] = new EntityField(column);
            }

            // Both lists must be built after the loop, because they read back entries the loop
            // stored.
            nk = new List<EntityField>(new EntityField[] { this["PUR_NK"] });
            // Follows the string order of the constructor's array, so PUR_COLUMN10 sits second,
            // between PUR_COLUMN1 and PUR_COLUMN2. Code that picks a free field by its list
            // position gets that order, not numeric order.
            freeFields = new List<EntityField>(new EntityField[] { this["PUR_COLUMN1"], this["PUR_COLUMN10"], this["PUR_COLUMN2"], this["PUR_COLUMN3"], this["PUR_COLUMN4"], this["PUR_COLUMN5"], this["PUR_COLUMN6"], this["PUR_COLUMN7"], this["PUR_COLUMN8"], this["PUR_COLUMN9"] });
        }

        /// <summary>
        /// Creates the instance on the first read and returns the same object on every later read.
        /// </summary>
        public static FenladexPartitionUsersVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexPartitionUsersVFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_PARTITION_USERS_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_PARTITION_USERS_V"; } }

        public override string TableShortKey { get { return "pur"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_PARTITION_USERS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_PARTITION_USERS_V"; } }

        /// <summary>
        /// The key is PUR_ID. USR_ID and PTN_ID are plain fields here, though the partition-user
        /// relations use them to reach the users and partitions views.
        /// </summary>
        public override EntityField PK { get { return Current.pur_id; } }

        public override EntityField NaturalKeyField { get { return Current.pur_nk; } }

        /// <summary>
        /// The label comes from PUR_LABEL, which is the only label-like column.
        /// </summary>
        public override EntityField LabelField { get { return Current.pur_label; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Each audit role reads its matching PUR_ column through the shared instance.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.pur_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.pur_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.pur_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.pur_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.pur_session_created; } }

        /// <summary>
        /// The last-updated roles use shorter column names: AuditLastUpdatedIn reads
        /// PUR_UPDATED_IN, and AuditSessionLastUpdated reads PUR_SESSION_UPDATED.
        /// </summary>
        public override EntityField AuditDateLastUpdated { get { return Current.pur_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.pur_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.pur_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.pur_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.pur_session_updated; } }

        /// <summary>
        /// The interface-date roles use the shortened INTRF column names.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated { get { return Current.pur_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.pur_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.pur_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.pur_orig_system_reference; } }

        /// <summary>
        /// The prefix PUR_COLUMN followed by 1 to 10 spells each name in the free-field list, for
        /// example PUR_COLUMN7. PUR_COLUMN_TYPE also begins with this prefix but is not in that
        /// list; it serves as the type field instead.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.pur_column_type; } }

        public override string FreeColumnPrefix { get { return "PUR_COLUMN"; } }

        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor reads its column from the shared instance by exact name, in the same order
        /// as the constructor's array, so every call returns the same entry.
        /// </summary>
        public EntityField pur_id { get { return Current["PUR_ID"]; } }

        public EntityField ptn_partition_number { get { return Current["PTN_PARTITION_NUMBER"]; } }

        public EntityField usr_code { get { return Current["USR_CODE"]; } }

        public EntityField pur_orig_system_reference { get { return Current["PUR_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField ptn_description { get { return Current["PTN_DESCRIPTION"]; } }

        public EntityField ptn_id { get { return Current["PTN_ID"]; } }

        public EntityField pur_column1 { get { return Current["PUR_COLUMN1"]; } }

        public EntityField pur_column10 { get { return Current["PUR_COLUMN10"]; } }

        public EntityField pur_column2 { get { return Current["PUR_COLUMN2"]; } }

        public EntityField pur_column3 { get { return Current["PUR_COLUMN3"]; } }

        public EntityField pur_column4 { get { return Current["PUR_COLUMN4"]; } }

        public EntityField pur_column5 { get { return Current["PUR_COLUMN5"]; } }

        public EntityField pur_column6 { get { return Current["PUR_COLUMN6"]; } }

        public EntityField pur_column7 { get { return Current["PUR_COLUMN7"]; } }

        public EntityField pur_column8 { get { return Current["PUR_COLUMN8"]; } }

        public EntityField pur_column9 { get { return Current["PUR_COLUMN9"]; } }

        public EntityField pur_column_type { get { return Current["PUR_COLUMN_TYPE"]; } }

        public EntityField pur_created_by { get { return Current["PUR_CREATED_BY"]; } }

        public EntityField pur_created_in { get { return Current["PUR_CREATED_IN"]; } }

        public EntityField pur_date_created { get { return Current["PUR_DATE_CREATED"]; } }

        public EntityField pur_date_intrf_created { get { return Current["PUR_DATE_INTRF_CREATED"]; } }

        public EntityField pur_date_intrf_last_updated { get { return Current["PUR_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField pur_date_last_updated { get { return Current["PUR_DATE_LAST_UPDATED"]; } }

        public EntityField pur_documentation { get { return Current["PUR_DOCUMENTATION"]; } }

        public EntityField pur_label { get { return Current["PUR_LABEL"]; } }

        public EntityField pur_nk { get { return Current["PUR_NK"]; } }

        public EntityField pur_orig_system_group { get { return Current["PUR_ORIG_SYSTEM_GROUP"]; } }

        public EntityField pur_session_created { get { return Current["PUR_SESSION_CREATED"]; } }

        public EntityField pur_session_updated { get { return Current["PUR_SESSION_UPDATED"]; } }

        public EntityField pur_transaction_created { get { return Current["PUR_TRANSACTION_CREATED"]; } }

        public EntityField pur_transaction_updated { get { return Current["PUR_TRANSACTION_UPDATED"]; } }

        public EntityField pur_updated_by { get { return Current["PUR_UPDATED_BY"]; } }

        public EntityField pur_updated_in { get { return Current["PUR_UPDATED_IN"]; } }

        public EntityField usr_id { get { return Current["USR_ID"]; } }

        public EntityField usr_logon_code { get { return Current["USR_LOGON_CODE"]; } }

        public EntityField usr_name { get { return Current["USR_NAME"]; } }
    }
}

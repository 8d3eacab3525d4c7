/*
 * Describes the read-only FENLADEX_INTERACTIONS_V view: the constructor registers eighteen IAN_
 * columns, sets IAN_NK as the only natural-key field and leaves the free-field list empty. A
 * shared instance built on the first read of Current answers every override, and the overrides and
 * accessors read through Current. Key, natural key and label map to IAN_ID, IAN_NK and IAN_LABEL,
 * while all audit and free-column members return null, though the view has date, session and
 * transaction columns of its own.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexInteractionsV' (view FENLADEX_INTERACTIONS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexInteractionsVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance behind Current; it stays null until the first read.
        /// </summary>
        private static FenladexInteractionsVFields current;

        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexInteractionsVFields()
        {
            // Registers each column under its own name; the accessors below must use the same
            // strings to find them.
            foreach (string column in new string[] { "IAN_ACTION", "IAN_DATE_REPORTED", "IAN_ID", "IAN_INTERACTION_NUMBER", "IAN_LABEL", "IAN_LAST_TRANSACTION_NUMBER", "IAN_LOGON_CODE", "IAN_MACHINE", "IAN_MODULE", "IAN_NK", "IAN_ORACLE_AUDIT_SESSIONID", "IAN_ORACLE_SESSION_SERIAL", "IAN_ORACLE_SESSIONID", "IAN_QUERY", "IAN_REQUEST_URL", "IAN_SESSIONID", "IAN_TIME", "IAN_TIME_CS" })
            {
                this[column] = new EntityField(column);
            }

            // Reads through this, not Current: current is still null while this runs, so Current
            // would start another construction that repeats without end. freeFields below is
            // empty, not null, so loops over it get no items.
            nk = new List<EntityField>(new EntityField[] { this["IAN_NK"] });
            freeFields = new List<EntityField>();
        }

        public static FenladexInteractionsVFields Current
        {
            get
            {
                // The first read builds and stores the instance; later reads return that same
                // object.
                if (current == null)
                {
                    current = new FenladexInteractionsVFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_INTERACTIONS_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_INTERACTIONS_V"; } }

        /// <summary>
        /// The short key ian matches the prefix of every column in the list.
        /// </summary>
        public override string TableShortKey { get { return "ian"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three flags are false, so this entity reports no insert, update or delete.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_INTERACTIONS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_INTERACTIONS_V"; } }

        /// <summary>
        /// Key, natural key and label come through Current, so any instance answers with the shared
        /// instance's fields.
        /// </summary>
        public override EntityField PK { get { return Current.ian_id; } }

        public override EntityField NaturalKeyField { get { return Current.ian_nk; } }

        public override EntityField LabelField { get { return Current.ian_label; } }

        /// <summary>
        /// Returns the shared list itself, not a copy; changes a caller makes stay for all later
        /// callers.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Audit members all return null, even though IAN_DATE_REPORTED, IAN_SESSIONID and
        /// IAN_LAST_TRANSACTION_NUMBER exist; the audit mapping does not use them.
        /// </summary>
        public override EntityField AuditDateCreated { get { return null; } }

        public override EntityField AuditCreatedIn { get { return null; } }

        public override EntityField AuditCreatedBy { get { return null; } }

        public override EntityField AuditTransactionCreated { get { return null; } }

        public override EntityField AuditSessionCreated { get { return null; } }

        public override EntityField AuditDateLastUpdated { get { return null; } }

        public override EntityField AuditLastUpdatedIn { get { return null; } }

        public override EntityField AuditLastUpdatedBy { get { return null; } }

        public override EntityField AuditTransactionLastUpdated { get { return null; } }

        public override EntityField AuditSessionLastUpdated { get { return null; } }

        public override EntityField AuditDateInterfaceCreated { get { return null; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return null; } }

        public override EntityField AuditOrigSystemGroup { get { return null; } }

        public override EntityField AuditOrigSystemReference { get { return null; } }

        public override EntityField FreeColumnType { get { return null; } }

        /// <summary>
        /// A null prefix beside an empty FreeFields list: there are no free columns.
        /// </summary>
        public override string FreeColumnPrefix { get { return null; } }

        /// <summary>
        /// The constructor leaves the backing field unset, so this reads null until the protected
        /// setter assigns it.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor reads through Current by the upper-case name from the constructor's list.
        /// </summary>
        public EntityField ian_action { get { return Current["IAN_ACTION"]; } }

        public EntityField ian_date_reported { get { return Current["IAN_DATE_REPORTED"]; } }

        public EntityField ian_id { get { return Current["IAN_ID"]; } }

        public EntityField ian_interaction_number { get { return Current["IAN_INTERACTION_NUMBER"]; } }

        public EntityField ian_label { get { return Current["IAN_LABEL"]; } }

        public EntityField ian_last_transaction_number { get { return Current["IAN_LAST_TRANSACTION_NUMBER"]; } }

        public EntityField ian_logon_code { get { return Current["IAN_LOGON_CODE"]; } }

        public EntityField ian_machine { get { return Current["IAN_MACHINE"]; } }

        public EntityField ian_module { get { return Current["IAN_MODULE"]; } }

        /// <summary>
        /// ian_nk backs NaturalKeyField and is the only entry of NK.
        /// </summary>
        public EntityField ian_nk { get { return Current["IAN_NK"]; } }

        public EntityField ian_oracle_audit_sessionid { get { return Current["IAN_ORACLE_AUDIT_SESSIONID"]; } }

        public EntityField ian_oracle_session_serial { get { return Current["IAN_ORACLE_SESSION_SERIAL"]; } }

        public EntityField ian_oracle_sessionid { get { return Current["IAN_ORACLE_SESSIONID"]; } }

        public EntityField ian_query { get { return Current["IAN_QUERY"]; } }

        public EntityField ian_request_url { get { return Current["IAN_REQUEST_URL"]; } }

        public EntityField ian_sessionid { get { return Current["IAN_SESSIONID"]; } }

        public EntityField ian_time { get { return Current["IAN_TIME"]; } }

        public EntityField ian_time_cs { get { return Current["IAN_TIME_CS"]; } }
    }
}

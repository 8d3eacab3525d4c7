/*
 * Describes the read-only view FENLADEX_ACTIVE_SESSIONS_R. The constructor registers 27 columns by
 * name, and each named property below fetches its field from the shared Current instance using the
 * same upper-case string. Session columns carry the asn short key as a prefix, while CODE, ID and
 * the DB_ and ORACLE_ columns do not. ID is the primary key. There is no natural key, label or
 * audit column, and NK and FreeFields are empty lists rather than null.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexActiveSessionsR' (view FENLADEX_ACTIVE_SESSIONS_R), as its entity and factory use them.
    /// </summary>
    public class FenladexActiveSessionsRFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance, built on the first read of Current.
        /// </summary>
        private static FenladexActiveSessionsRFields current;

        /// <summary>
        /// Created empty in the constructor, and nothing in this class adds to them. NK and
        /// FreeFields return Current's lists themselves, so a caller that adds to one changes it
        /// for every user of the singleton.
        /// </summary>
        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Public, so extra instances can be made. Each one gets its own column entries and lists,
        /// but its PK, NK, FreeFields and named properties still read from Current.
        /// </summary>
        public FenladexActiveSessionsRFields()
        {
            // Registers each column under its exact upper-case name. The properties below look
            // columns up by name, so this string and the property's string must match.
            foreach (string column in new string[] { "ASN_ACTION_LAST", "ASN_DURATION_IN_HOURS", "ASN_LOGON_CODE", "ASN_MACHINE", "ASN_MODULE_FIRST", "ASN_MODULE_LAST", "ASN_QUERY_LAST", "ASN_REQUEST_URL_LAST", "ASN_SESSIONID", "ASN_TIME_FIRST", "ASN_TIME_LAST", "CODE", "DB_ACTION", "DB_CLIENT_IDENTIFIER", "DB_CLIENT_MACHINE", "DB_CLIENT_OSUSER", "DB_CLIENT_PORT", "DB_CLIENT_PROCESS", "DB_CLIENT_PROGRAM", "DB_CLIENT_TERMINAL", "DB_MODULE", "DB_STATUS", "DB_USERNAME", "ID", "ORACLE_AUDSID_LTST", "ORACLE_SESSION_SERIAL_LTST", "ORACLE_SESSIONID_LTST" })
            {
                this[column] = new EntityField(column);
            }

            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// The first call builds the instance, which runs the column registration above; later
        /// calls return it unchanged.
        /// </summary>
        public static FenladexActiveSessionsRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexActiveSessionsRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_ACTIVE_SESSIONS_R"; } }

        /// <summary>
        /// Same as TableName, so time-travel reads go to the same view.
        /// </summary>
        public override string TimeTravelTableName { get { return "FENLADEX_ACTIVE_SESSIONS_R"; } }

        /// <summary>
        /// Short key matching the ASN_ prefix of the session columns.
        /// </summary>
        public override string TableShortKey { get { return "asn"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All writes are refused, so the view can only be read.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_ACTIVE_SESSIONS_R"; } }
        public override string LabelPlural { get { return "FENLADEX_ACTIVE_SESSIONS_R"; } }

        /// <summary>
        /// Reads the id property, which resolves Current["ID"], so the key is the shared instance's
        /// ID column even when called on another instance.
        /// </summary>
        public override EntityField PK { get { return id; } }

        /// <summary>
        /// There is no natural key or label column, so these return null, unlike NK and FreeFields.
        /// </summary>
        public override EntityField NaturalKeyField { get { return null; } }

        public override EntityField LabelField { get { return null; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// No audit columns are mapped, so each audit member and the free-column type and prefix
        /// return null.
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

        public override string FreeColumnPrefix { get { return null; } }

        /// <summary>
        /// Nothing in this class sets the backing field, so this returns null until the protected
        /// setter is used.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each property below returns the field registered for its column, and the case and
        /// spelling of the string are the lookup key.
        /// </summary>
        public EntityField asn_action_last { get { return Current["ASN_ACTION_LAST"]; } }

        public EntityField asn_duration_in_hours { get { return Current["ASN_DURATION_IN_HOURS"]; } }

        public EntityField asn_logon_code { get { return Current["ASN_LOGON_CODE"]; } }

        public EntityField asn_machine { get { return Current["ASN_MACHINE"]; } }

        public EntityField asn_module_first { get { return Current["ASN_MODULE_FIRST"]; } }

        public EntityField asn_module_last { get { return Current["ASN_MODULE_LAST"]; } }

        public EntityField asn_query_last { get { return Current["ASN_QUERY_LAST"]; } }

        public EntityField asn_request_url_last { get { return Current["ASN_REQUEST_URL_LAST"]; } }

        public EntityField asn_sessionid { get { return Current["ASN_SESSIONID"]; } }

        public EntityField asn_time_first { get { return Current["ASN_TIME_FIRST"]; } }

        public EntityField asn_time_last { get { return Current["ASN_TIME_LAST"]; } }

        public EntityField code { get { return Current["CODE"]; } }

        public EntityField db_action { get { return Current["DB_ACTION"]; } }

        public EntityField db_client_identifier { get { return Current["DB_CLIENT_IDENTIFIER"]; } }

        public EntityField db_client_machine { get { return Current["DB_CLIENT_MACHINE"]; } }

        public EntityField db_client_osuser { get { return Current["DB_CLIENT_OSUSER"]; } }

        public EntityField db_client_port { get { return Current["DB_CLIENT_PORT"]; } }

        public EntityField db_client_process { get { return Current["DB_CLIENT_PROCESS"]; } }

        public EntityField db_client_program { get { return Current["DB_CLIENT_PROGRAM"]; } }

        public EntityField db_client_terminal { get { return Current["DB_CLIENT_TERMINAL"]; } }

        public EntityField db_module { get { return Current["DB_MODULE"]; } }

        public EntityField db_status { get { return Current["DB_STATUS"]; } }

        public EntityField db_username { get { return Current["DB_USERNAME"]; } }

        /// <summary>
        /// The ID column, which PK also returns.
        /// </summary>
        public EntityField id { get { return Current["ID"]; } }

        /// <summary>
        /// The three ORACLE_ columns share the _LTST suffix and, like the DB_ columns, have no asn
        /// prefix.
        /// </summary>
        public EntityField oracle_audsid_ltst { get { return Current["ORACLE_AUDSID_LTST"]; } }

        public EntityField oracle_session_serial_ltst { get { return Current["ORACLE_SESSION_SERIAL_LTST"]; } }

        public EntityField oracle_sessionid_ltst { get { return Current["ORACLE_SESSIONID_LTST"]; } }
    }
}

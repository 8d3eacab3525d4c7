/*
 * Describes the read-only view FENLADEX_DB_SESSIONS_R as thirty-nine named EntityField objects
 * keyed by column name. The constructor registers the columns and creates empty natural-key and
 * free-field lists. Current holds one shared instance, built on first access, and the role
 * properties and named accessors read through it. Only the primary key ID is mapped to a role; the
 * natural key, label, free-column and audit roles all return null.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexDbSessionsR' (view FENLADEX_DB_SESSIONS_R), as its entity and factory use them.
    /// </summary>
    public class FenladexDbSessionsRFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance behind Current; it is null until Current is first read.
        /// </summary>
        private static FenladexDbSessionsRFields current;

        /// <summary>
        /// Stays empty, so NK yields zero entries, not null.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// Stays empty; FreeColumnType and FreeColumnPrefix are null to match.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Backing store for DefaultSelectFields; it is never assigned in this class, so it stays
        /// null until the protected setter runs.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Registers every column and then creates the two empty lists; no field is looked up
        /// during construction.
        /// </summary>
        public FenladexDbSessionsRFields()
        {
            // These strings are the keys that the accessors use. SERIALHASH is registered in upper
            // case like the rest, even though its accessor is named serialHash.
            foreach (string column in new string[] { "ID", "CODE", "ACTION", "ACTIVE_FLAG", "AUDSID", "BLOCK_CHANGES", "BLOCK_GETS", "BLOCKING_INSTANCE", "BLOCKING_SESSION", "BLOCKING_SESSION_STATUS", "CLIENT_IDENTIFIER", "CLIENT_INFO", "COMMAND", "CONSISTENT_CHANGES", "CONSISTENT_GETS", "LOGON_TIME", "MACHINE", "MODULE", "OSUSER", "PGA_ALLOC_MEM", "PGA_MAX_MEM", "PGA_USED_MEM", "PHYSICAL_READS", "PORT", "PROCESS", "PROGRAM", "SCHEMANAME", "SECONDS_IN_WAIT", "SERIALHASH", "SERVER", "SID", "SQL_EXEC_START", "SQL_FULLTEXT", "SQL_TRACE_FLAG", "STATE", "TERMINAL", "TRACEFILE", "TYPE", "USERNAME" })
            {
                this[column] = new EntityField(column);
            }

            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// The first read runs the constructor and stores the result; later reads return that same
        /// object.
        /// </summary>
        public static FenladexDbSessionsRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDbSessionsRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_DB_SESSIONS_R"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_DB_SESSIONS_R"; } }

        /// <summary>
        /// The short key is "blocking", which in upper case begins only the three BLOCKING_
        /// columns, not ID, CODE or BLOCK_CHANGES.
        /// </summary>
        public override string TableShortKey { get { return "blocking"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three write flags are false, so this collection only reads the view.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_DB_SESSIONS_R"; } }
        public override string LabelPlural { get { return "FENLADEX_DB_SESSIONS_R"; } }

        /// <summary>
        /// ID of the shared instance, the only role this view maps.
        /// </summary>
        public override EntityField PK { get { return Current.id; } }

        /// <summary>
        /// Returns null here, and so does LabelField, so callers must check before using either.
        /// </summary>
        public override EntityField NaturalKeyField { get { return null; } }

        public override EntityField LabelField { get { return null; } }

        /// <summary>
        /// The list roles return empty lists while the single-field roles return null, so a caller
        /// must loop over the one and null-check the other.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// From here to AuditOrigSystemReference every audit role returns null, so no creation or
        /// update data is tied to a column.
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

        /// <summary>
        /// Both free-column roles are null, in line with the empty FreeFields list.
        /// </summary>
        public override EntityField FreeColumnType { get { return null; } }

        public override string FreeColumnPrefix { get { return null; } }

        /// <summary>
        /// Reads and writes this instance's own field, not the one on Current.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor looks its column up on Current by the exact name registered in the
        /// constructor, so a name typed differently in the two places no longer matches.
        /// </summary>
        public EntityField id { get { return Current["ID"]; } }

        public EntityField code { get { return Current["CODE"]; } }

        public EntityField action { get { return Current["ACTION"]; } }

        public EntityField active_flag { get { return Current["ACTIVE_FLAG"]; } }

        public EntityField audsid { get { return Current["AUDSID"]; } }

        public EntityField block_changes { get { return Current["BLOCK_CHANGES"]; } }

        public EntityField block_gets { get { return Current["BLOCK_GETS"]; } }

        public EntityField blocking_instance { get { return Current["BLOCKING_INSTANCE"]; } }

        public EntityField blocking_session { get { return Current["BLOCKING_SESSION"]; } }

        public EntityField blocking_session_status { get { return Current["BLOCKING_SESSION_STATUS"]; } }

        public EntityField client_identifier { get { return Current["CLIENT_IDENTIFIER"]; } }

        public EntityField client_info { get { return Current["CLIENT_INFO"]; } }

        public EntityField command { get { return Current["COMMAND"]; } }

        public EntityField consistent_changes { get { return Current["CONSISTENT_CHANGES"]; } }

        public EntityField consistent_gets { get { return Current["CONSISTENT_GETS"]; } }

        public EntityField logon_time { get { return Current["LOGON_TIME"]; } }

        public EntityField machine { get { return Current["MACHINE"]; } }

        public EntityField module { get { return Current["MODULE"]; } }

        public EntityField osuser { get { return Current["OSUSER"]; } }

        public EntityField pga_alloc_mem { get { return Current["PGA_ALLOC_MEM"]; } }

        public EntityField pga_max_mem { get { return Current["PGA_MAX_MEM"]; } }

        public EntityField pga_used_mem { get { return Current["PGA_USED_MEM"]; } }

        public EntityField physical_reads { get { return Current["PHYSICAL_READS"]; } }

        public EntityField port { get { return Current["PORT"]; } }

        public EntityField process { get { return Current["PROCESS"]; } }

        public EntityField program { get { return Current["PROGRAM"]; } }

        public EntityField schemaname { get { return Current["SCHEMANAME"]; } }

        public EntityField seconds_in_wait { get { return Current["SECONDS_IN_WAIT"]; } }

        /// <summary>
        /// This is the only accessor not named in lower case. It still looks up SERIALHASH, so
        /// callers must spell it serialHash.
        /// </summary>
        public EntityField serialHash { get { return Current["SERIALHASH"]; } }

        public EntityField server { get { return Current["SERVER"]; } }

        public EntityField sid { get { return Current["SID"]; } }

        public EntityField sql_exec_start { get { return Current["SQL_EXEC_START"]; } }

        public EntityField sql_fulltext { get { return Current["SQL_FULLTEXT"]; } }

        public EntityField sql_trace_flag { get { return Current["SQL_TRACE_FLAG"]; } }

        public EntityField state { get { return Current["STATE"]; } }

        public EntityField terminal { get { return Current["TERMINAL"]; } }

        public EntityField tracefile { get { return Current["TRACEFILE"]; } }

        public EntityField type { get { return Current["TYPE"]; } }

        public EntityField username { get { return Current["USERNAME"]; } }
    }
}

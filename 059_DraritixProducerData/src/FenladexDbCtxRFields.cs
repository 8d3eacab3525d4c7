/*
 * Describes the read-only view FENLADEX_DB_CTX_R as fourteen named EntityField objects keyed by
 * column name. The constructor registers the columns and creates empty natural-key and free-field
 * lists. Current holds one shared instance, built on first access, and the role properties and
 * named accessors read through it. Only the primary key is mapped, to ID; the natural key, label,
 * free-column and audit roles all return null.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexDbCtxR' (view FENLADEX_DB_CTX_R), as its entity and factory use them.
    /// </summary>
    public class FenladexDbCtxRFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance behind Current; it is null until Current is first read.
        /// </summary>
        private static FenladexDbCtxRFields current;

        /// <summary>
        /// Stays empty, so NK yields a list with zero entries rather than null.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// Stays empty as well; FreeColumnType and FreeColumnPrefix are null to match.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Backing store for DefaultSelectFields; it is never assigned in this class, so it stays
        /// null until the protected setter runs.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexDbCtxRFields()
        {
            // These strings are the keys that the accessors below look up; a name changed here
            // must also change in its accessor.
            foreach (string column in new string[] { "CODE", "CSG_LGE_CODE", "ID", "POINT_IN_TIME", "POINT_IN_TIME_NOT_NULL", "SESSION_ACTION", "SESSION_MODULE", "SESSION_QUERY", "SESSION_REMOTE_ADDRESS", "SESSION_REMOTE_HOST", "SESSION_REQUEST_URL", "SESSION_USER_ID", "SESSION_USER_LOGIN", "SESSION_USER_NAME" })
            {
                this[column] = new EntityField(column);
            }

            // The list roles get empty lists while the single-field roles return null, so a caller
            // that reads both must loop over the one and null-check the other.
            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// The first read runs the constructor and stores the result; later reads return that same
        /// object.
        /// </summary>
        public static FenladexDbCtxRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDbCtxRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_DB_CTX_R"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_DB_CTX_R"; } }

        /// <summary>
        /// The short key is "session", although ID, CODE, CSG_LGE_CODE and the two POINT_IN_TIME
        /// columns do not start with it.
        /// </summary>
        public override string TableShortKey { get { return "session"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_DB_CTX_R"; } }
        public override string LabelPlural { get { return "FENLADEX_DB_CTX_R"; } }

        /// <summary>
        /// ID of the shared instance, the only role this view maps.
        /// </summary>
        public override EntityField PK { get { return Current.id; } }

        /// <summary>
        /// Returns null here, and so does LabelField, so callers must check before using either.
        /// </summary>
        public override EntityField NaturalKeyField { get { return null; } }

        public override EntityField LabelField { get { return null; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// From here to AuditOrigSystemReference every audit role returns null; no column of this
        /// view is mapped to one.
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
        /// Reads and writes this instance's own field, not the one on Current.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor looks its column up on Current by the exact name registered in the
        /// constructor.
        /// </summary>
        public EntityField code { get { return Current["CODE"]; } }

        public EntityField csg_lge_code { get { return Current["CSG_LGE_CODE"]; } }

        public EntityField id { get { return Current["ID"]; } }

        public EntityField point_in_time { get { return Current["POINT_IN_TIME"]; } }

        public EntityField point_in_time_not_null { get { return Current["POINT_IN_TIME_NOT_NULL"]; } }

        public EntityField session_action { get { return Current["SESSION_ACTION"]; } }

        public EntityField session_module { get { return Current["SESSION_MODULE"]; } }

        public EntityField session_query { get { return Current["SESSION_QUERY"]; } }

        public EntityField session_remote_address { get { return Current["SESSION_REMOTE_ADDRESS"]; } }

        public EntityField session_remote_host { get { return Current["SESSION_REMOTE_HOST"]; } }

        public EntityField session_request_url { get { return Current["SESSION_REQUEST_URL"]; } }

        public EntityField session_user_id { get { return Current["SESSION_USER_ID"]; } }

        public EntityField session_user_login { get { return Current["SESSION_USER_LOGIN"]; } }

        public EntityField session_user_name { get { return Current["SESSION_USER_NAME"]; } }
    }
}

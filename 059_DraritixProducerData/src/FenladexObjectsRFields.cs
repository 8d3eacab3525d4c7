/*
 * Describes the read-only view FENLADEX_OBJECTS_R. The constructor registers eleven columns under
 * their names and then builds the natural-key list from the OJT_NK entry it has just stored.
 * Current keeps one shared instance, and the key overrides and per-column accessors all read
 * through it. The primary key is OJT_ID and the natural key is OJT_NK, while the plain ID and CODE
 * columns take no key role. No label, audit or free column is mapped, and inserts, updates and
 * deletes are all refused.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexObjectsR' (view FENLADEX_OBJECTS_R), as its entity and factory use them.
    /// </summary>
    public class FenladexObjectsRFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance, built on the first read of Current.
        /// </summary>
        private static FenladexObjectsRFields current;

        /// <summary>
        /// Holds the single OJT_NK field; NK returns this list from the shared instance.
        /// </summary>
        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Backs DefaultSelectFields; nothing in this class assigns it, so it is null until the
        /// protected setter runs.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexObjectsRFields()
        {
            // Eleven names, each registered as a field under its own name. The accessors below
            // look them up by these exact strings, so both must change together.
            foreach (string column in new string[] { "ID", "CODE", "OJT_CREATED", "OJT_ID", "OJT_LAST_DDL_TIME", "OJT_NAME", "OJT_NK", "OJT_OWNER", "OJT_TIMESTAMP", "OJT_TYPE", "OJT_VALID_FLAG" })
            {
                this[column] = new EntityField(column);
            }

            // Must come after the loop, because it reads back the OJT_NK entry the loop stored.
            // Placed above the loop, it would look up a key that is not there yet.
            nk = new List<EntityField>(new EntityField[] { this["OJT_NK"] });
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// Creates the instance once, on the first read, and returns the stored object after that.
        /// </summary>
        public static FenladexObjectsRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexObjectsRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_OBJECTS_R"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_OBJECTS_R"; } }

        public override string TableShortKey { get { return "ojt"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_OBJECTS_R"; } }
        public override string LabelPlural { get { return "FENLADEX_OBJECTS_R"; } }

        /// <summary>
        /// The key is OJT_ID, not the ID column that this view also carries.
        /// </summary>
        public override EntityField PK { get { return Current.ojt_id; } }

        /// <summary>
        /// Names OJT_NK as the natural-key field; it is the same column the one-entry NK list
        /// holds.
        /// </summary>
        public override EntityField NaturalKeyField { get { return Current.ojt_nk; } }

        public override EntityField LabelField { get { return null; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// No audit column is mapped, so each audit role returns null.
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
        /// No free columns exist, so both the type field and the prefix are null, and FreeFields
        /// above is an empty list.
        /// </summary>
        public override EntityField FreeColumnType { get { return null; } }

        public override string FreeColumnPrefix { get { return null; } }

        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor looks its column up by name in the shared instance, so repeated calls and
        /// calls on any instance return the same entry.
        /// </summary>
        public EntityField id { get { return Current["ID"]; } }

        public EntityField code { get { return Current["CODE"]; } }

        public EntityField ojt_created { get { return Current["OJT_CREATED"]; } }

        public EntityField ojt_id { get { return Current["OJT_ID"]; } }

        public EntityField ojt_last_ddl_time { get { return Current["OJT_LAST_DDL_TIME"]; } }

        public EntityField ojt_name { get { return Current["OJT_NAME"]; } }

        public EntityField ojt_nk { get { return Current["OJT_NK"]; } }

        public EntityField ojt_owner { get { return Current["OJT_OWNER"]; } }

        public EntityField ojt_timestamp { get { return Current["OJT_TIMESTAMP"]; } }

        public EntityField ojt_type { get { return Current["OJT_TYPE"]; } }

        public EntityField ojt_valid_flag { get { return Current["OJT_VALID_FLAG"]; } }
    }
}

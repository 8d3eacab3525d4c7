/*
 * Describes the read-only view FENLADEX_DUAL_V, with the three columns DAL_DUMMY, DAL_ID and
 * DAL_NK, for the data layer. The constructor first registers an EntityField per column, then
 * builds the natural-key list from the DAL_NK field it just stored. The static Current property
 * supplies one shared instance that all key lookups read. DAL_ID is the primary key and DAL_NK the
 * natural key, while the label, audit and free-column properties return null.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexDualV' (view FENLADEX_DUAL_V), as its entity and factory use them.
    /// </summary>
    public class FenladexDualVFields : EntityFieldCollection
    {
        /// <summary>
        /// Lazily created by Current and shared by every later call.
        /// </summary>
        private static FenladexDualVFields current;

        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexDualVFields()
        {
            foreach (string column in new string[] { "DAL_DUMMY", "DAL_ID", "DAL_NK" })
            {
                this[column] = new EntityField(column);
            }

            // Runs after the loop so that the indexer finds the DAL_NK field just stored. NK then
            // holds that same object, which NaturalKeyField also returns for the shared instance.
            nk = new List<EntityField>(new EntityField[] { this["DAL_NK"] });
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// Key and field properties all resolve through this instance, so their results do not
        /// depend on which instance they are called on.
        /// </summary>
        public static FenladexDualVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDualVFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_DUAL_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_DUAL_V"; } }

        public override string TableShortKey { get { return "dal"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// The view accepts no inserts, updates or deletes.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_DUAL_V"; } }
        public override string LabelPlural { get { return "FENLADEX_DUAL_V"; } }

        /// <summary>
        /// The primary key is DAL_ID and the natural key below is DAL_NK; both resolve through
        /// Current.
        /// </summary>
        public override EntityField PK { get { return Current.dal_id; } }

        public override EntityField NaturalKeyField { get { return Current.dal_nk; } }

        public override EntityField LabelField { get { return null; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// No audit column is mapped, so this and the audit properties after it return null.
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
        /// Not assigned anywhere in this class, so reads return null until the protected setter is
        /// used.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        public EntityField dal_dummy { get { return Current["DAL_DUMMY"]; } }

        public EntityField dal_id { get { return Current["DAL_ID"]; } }

        public EntityField dal_nk { get { return Current["DAL_NK"]; } }
    }
}

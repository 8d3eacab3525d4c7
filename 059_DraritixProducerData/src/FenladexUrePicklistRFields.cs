/*
 * Describes the read-only view FENLADEX_URE_PICKLIST_R with four registered columns: CODE, ID,
 * URE_ID and URE_LABEL. All of them are reached through one shared instance from Current. URE_ID
 * is named as primary key and URE_LABEL as label. The view reports no natural key, free columns or
 * audit columns: those overrides return null or an empty list.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexUrePicklistR' (view FENLADEX_URE_PICKLIST_R), as its entity and factory use them.
    /// </summary>
    public class FenladexUrePicklistRFields : EntityFieldCollection
    {
        /// <summary>
        /// Created by the first read of Current and reused after that.
        /// </summary>
        private static FenladexUrePicklistRFields current;

        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Unlike the Fields classes that return null for NK and FreeFields, this one makes nk and
        /// freeFields empty lists, so NK and FreeFields can be iterated and yield nothing.
        /// </summary>
        public FenladexUrePicklistRFields()
        {
            // Only these four columns are registered, and the properties at the end look up these
            // exact names.
            foreach (string column in new string[] { "CODE", "ID", "URE_ID", "URE_LABEL" })
            {
                this[column] = new EntityField(column);
            }

            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        public static FenladexUrePicklistRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexUrePicklistRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_URE_PICKLIST_R"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_URE_PICKLIST_R"; } }

        public override string TableShortKey { get { return "ure"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_URE_PICKLIST_R"; } }
        public override string LabelPlural { get { return "FENLADEX_URE_PICKLIST_R"; } }

        /// <summary>
        /// The key is URE_ID, not the column named ID; both are registered, but only URE_ID serves
        /// as PK.
        /// </summary>
        public override EntityField PK { get { return Current.ure_id; } }

        /// <summary>
        /// There is no natural-key field, and NK below returns an empty list, so the two agree that
        /// the view has no natural key.
        /// </summary>
        public override EntityField NaturalKeyField { get { return null; } }

        public override EntityField LabelField { get { return Current.ure_label; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Every audit role returns null, as does FreeColumnType. FreeColumnPrefix is null too, not
        /// an empty string.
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
        /// Nothing here assigns defaultSelectFields, so the getter returns null unless the
        /// protected setter is used.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        public EntityField code { get { return Current["CODE"]; } }

        public EntityField id { get { return Current["ID"]; } }

        public EntityField ure_id { get { return Current["URE_ID"]; } }

        public EntityField ure_label { get { return Current["URE_LABEL"]; } }
    }
}

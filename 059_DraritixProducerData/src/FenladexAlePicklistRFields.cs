/*
 * Describes the read-only view FENLADEX_ALE_PICKLIST_R, with seven columns registered by name in
 * the constructor and read back through named properties on the shared Current instance. The
 * primary key is ALE_ID rather than the ID column, and ALE_LABEL is the label field. There is no
 * natural key, and the audit and free-column members return null, while NK and FreeFields are
 * empty lists.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexAlePicklistR' (view FENLADEX_ALE_PICKLIST_R), as its entity and factory use them.
    /// </summary>
    public class FenladexAlePicklistRFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance, built on the first read of Current.
        /// </summary>
        private static FenladexAlePicklistRFields current;

        /// <summary>
        /// Empty lists created for each instance. NK and FreeFields return Current's lists
        /// themselves, so a caller's additions affect every user of the singleton.
        /// </summary>
        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Public constructor: each instance gets its own column entries, but all properties and
        /// key members read through Current.
        /// </summary>
        public FenladexAlePicklistRFields()
        {
            // Column names are the lookup keys for the named properties, so any entry added here
            // needs a property with the same string.
            foreach (string column in new string[] { "ALE_ID", "ALE_LABEL", "APN_CODE", "APN_PREFIX", "CODE", "ID", "LGE_CODE" })
            {
                this[column] = new EntityField(column);
            }

            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// The first call builds the instance and registers the columns; later calls return the
        /// same object.
        /// </summary>
        public static FenladexAlePicklistRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexAlePicklistRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_ALE_PICKLIST_R"; } }

        /// <summary>
        /// Same name as TableName, so time-travel reads use the same view.
        /// </summary>
        public override string TimeTravelTableName { get { return "FENLADEX_ALE_PICKLIST_R"; } }

        /// <summary>
        /// Short key matching the ALE_ prefix of ALE_ID and ALE_LABEL.
        /// </summary>
        public override string TableShortKey { get { return "ale"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// Writes are refused for this view.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_ALE_PICKLIST_R"; } }
        public override string LabelPlural { get { return "FENLADEX_ALE_PICKLIST_R"; } }

        /// <summary>
        /// The key is ALE_ID from the shared instance, not the ID column that is also registered.
        /// </summary>
        public override EntityField PK { get { return Current.ale_id; } }

        public override EntityField NaturalKeyField { get { return null; } }

        /// <summary>
        /// ALE_LABEL is the label column, while NaturalKeyField above stays null.
        /// </summary>
        public override EntityField LabelField { get { return Current.ale_label; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// No audit columns are mapped, so these and the free-column members return null.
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
        /// Never set in this class, so it is null until assigned through the protected setter.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Backs PK.
        /// </summary>
        public EntityField ale_id { get { return Current["ALE_ID"]; } }

        /// <summary>
        /// Backs LabelField.
        /// </summary>
        public EntityField ale_label { get { return Current["ALE_LABEL"]; } }

        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        /// <summary>
        /// CODE and ID can be read like any other column but are neither key nor label for this
        /// view.
        /// </summary>
        public EntityField code { get { return Current["CODE"]; } }

        public EntityField id { get { return Current["ID"]; } }

        public EntityField lge_code { get { return Current["LGE_CODE"]; } }
    }
}

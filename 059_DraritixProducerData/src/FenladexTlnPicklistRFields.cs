/*
 * Maps the read-only view FENLADEX_TLN_PICKLIST_R to four named EntityField objects and supplies
 * the metadata its base class asks for. The constructor adds the columns, and the typed properties
 * fetch them back by name from the shared Current instance. TLN_ID serves as key and TLN_LABEL as
 * label. The audit, natural-key and free-column hooks all report null or empty lists.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexTlnPicklistR' (view FENLADEX_TLN_PICKLIST_R), as its entity and factory use them.
    /// </summary>
    public class FenladexTlnPicklistRFields : EntityFieldCollection
    {
        /// <summary>
        /// The lazily created shared instance lives here, and every property reads through it.
        /// </summary>
        private static FenladexTlnPicklistRFields current;

        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// The properties of an instance built here still return the fields of the shared Current
        /// instance.
        /// </summary>
        public FenladexTlnPicklistRFields()
        {
            // These names are the keys that the typed properties below look up, and they must
            // match exactly.
            foreach (string column in new string[] { "ID", "CODE", "TLN_ID", "TLN_LABEL" })
            {
                this[column] = new EntityField(column);
            }

            // The natural-key and free-column lists stay empty, and NK and FreeFields return these
            // same objects.
            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// The instance is built on the first read, and each later read returns it.
        /// </summary>
        public static FenladexTlnPicklistRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTlnPicklistRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_TLN_PICKLIST_R"; } }

        /// <summary>
        /// This is identical to TableName.
        /// </summary>
        public override string TimeTravelTableName { get { return "FENLADEX_TLN_PICKLIST_R"; } }

        /// <summary>
        /// The key "tln" is also used by FenladexTranslationsR and FenladexTranslationsSmokeR.
        /// </summary>
        public override string TableShortKey { get { return "tln"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three are false, so the view is closed to insert, update and delete.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_TLN_PICKLIST_R"; } }
        public override string LabelPlural { get { return "FENLADEX_TLN_PICKLIST_R"; } }

        /// <summary>
        /// TLN_ID is the key, not the separate ID column.
        /// </summary>
        public override EntityField PK { get { return Current.tln_id; } }

        public override EntityField NaturalKeyField { get { return null; } }

        public override EntityField LabelField { get { return Current.tln_label; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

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
        /// The backing field is never set in this class and reads null until it is assigned through
        /// the protected setter.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        public EntityField id { get { return Current["ID"]; } }

        public EntityField code { get { return Current["CODE"]; } }

        public EntityField tln_id { get { return Current["TLN_ID"]; } }

        public EntityField tln_label { get { return Current["TLN_LABEL"]; } }
    }
}

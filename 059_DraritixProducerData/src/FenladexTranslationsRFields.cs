/*
 * Maps the read-only view FENLADEX_TRANSLATIONS_R to sixteen named EntityField objects and answers
 * its base class's metadata questions. Next to its TLN_ columns, the view carries columns prefixed
 * ALE_, APN_ and LGE_, each with its own id column. The constructor registers every column, and
 * the typed properties read them back by name through the shared Current instance. TLN_ID is the
 * key, no label column is named, and the audit, natural-key and free-column hooks are all null or
 * empty.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexTranslationsR' (view FENLADEX_TRANSLATIONS_R), as its entity and factory use them.
    /// </summary>
    public class FenladexTranslationsRFields : EntityFieldCollection
    {
        /// <summary>
        /// This holds the shared instance that Current builds on first use.
        /// </summary>
        private static FenladexTranslationsRFields current;

        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Properties of any instance built here still resolve through Current, so they hand out
        /// the shared instance's fields.
        /// </summary>
        public FenladexTranslationsRFields()
        {
            // Each name is the key used by one typed property below, and the spelling must match
            // exactly for the lookup to find it.
            foreach (string column in new string[] { "ID", "CODE", "ALE_ID", "ALE_USABLE_IN_UI_FLAG", "APN_CODE", "APN_DEPLOYED_FLAG", "APN_ID", "APN_PREFIX", "LGE_CODE", "LGE_ID", "TLN_ID", "TLN_RESOURCE_CODE", "TLN_TEXT", "TLN_TEXT_2", "TLN_TEXT_3", "TLN_TEXT_4" })
            {
                this[column] = new EntityField(column);
            }

            // These are empty lists, since the view has no natural-key or free columns, and NK and
            // FreeFields return these same objects.
            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// The instance is created on first read and reused by every later read.
        /// </summary>
        public static FenladexTranslationsRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTranslationsRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_TRANSLATIONS_R"; } }

        /// <summary>
        /// This is the same name as TableName.
        /// </summary>
        public override string TimeTravelTableName { get { return "FENLADEX_TRANSLATIONS_R"; } }

        /// <summary>
        /// The short key "tln" is shared with FenladexTlnPicklistR and FenladexTranslationsSmokeR.
        /// </summary>
        public override string TableShortKey { get { return "tln"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three are false, so the view takes no writes.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_TRANSLATIONS_R"; } }
        public override string LabelPlural { get { return "FENLADEX_TRANSLATIONS_R"; } }

        /// <summary>
        /// The key is TLN_ID; ID, ALE_ID, APN_ID and LGE_ID are ordinary fields here.
        /// </summary>
        public override EntityField PK { get { return Current.tln_id; } }

        public override EntityField NaturalKeyField { get { return null; } }

        /// <summary>
        /// No label field is set, although TLN_TEXT is among the columns.
        /// </summary>
        public override EntityField LabelField { get { return null; } }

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
        /// The backing field is not assigned in this class, so it is null unless it is set through
        /// the protected setter.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        public EntityField id { get { return Current["ID"]; } }

        public EntityField code { get { return Current["CODE"]; } }

        /// <summary>
        /// The ALE_, APN_ and LGE_ properties give typed access to the non-TLN columns registered
        /// in the constructor.
        /// </summary>
        public EntityField ale_id { get { return Current["ALE_ID"]; } }

        public EntityField ale_usable_in_ui_flag { get { return Current["ALE_USABLE_IN_UI_FLAG"]; } }

        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField apn_deployed_flag { get { return Current["APN_DEPLOYED_FLAG"]; } }

        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        public EntityField lge_code { get { return Current["LGE_CODE"]; } }

        public EntityField lge_id { get { return Current["LGE_ID"]; } }

        public EntityField tln_id { get { return Current["TLN_ID"]; } }

        public EntityField tln_resource_code { get { return Current["TLN_RESOURCE_CODE"]; } }

        public EntityField tln_text { get { return Current["TLN_TEXT"]; } }

        public EntityField tln_text_2 { get { return Current["TLN_TEXT_2"]; } }

        public EntityField tln_text_3 { get { return Current["TLN_TEXT_3"]; } }

        public EntityField tln_text_4 { get { return Current["TLN_TEXT_4"]; } }
    }
}

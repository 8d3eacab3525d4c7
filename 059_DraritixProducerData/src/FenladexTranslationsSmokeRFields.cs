/*
 * Maps the read-only view FENLADEX_TRANSLATIONS_SMOKE_R to twenty-three named EntityField objects
 * and answers its base class's metadata questions. The constructor registers the columns, and the
 * typed properties fetch them back by name from the shared Current instance. Unlike its sibling
 * views, this one wires four audit hooks to its own TLN_ columns: created date, creator,
 * last-update date and last updater. Every other audit hook, the natural key, the free columns and
 * the label stay null or empty, and TLN_ID is the key.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexTranslationsSmokeR' (view FENLADEX_TRANSLATIONS_SMOKE_R), as its entity and factory use them.
    /// </summary>
    public class FenladexTranslationsSmokeRFields : EntityFieldCollection
    {
        /// <summary>
        /// The lazily created shared instance is kept here, and all properties read through it.
        /// </summary>
        private static FenladexTranslationsSmokeRFields current;

        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// An instance built directly still answers through Current, so its properties return the
        /// shared instance's fields.
        /// </summary>
        public FenladexTranslationsSmokeRFields()
        {
            // The columns are listed alphabetically, and each name is the key that exactly one
            // typed property below looks up.
            foreach (string column in new string[] { "APN_CODE", "CODE", "ID", "LGE_CODE", "TLN_CREATED_BY", "TLN_DATE_CREATED", "TLN_DATE_LAST_UPDATED", "TLN_GLOSSARY_FLAG", "TLN_ID", "TLN_IE_FLAG", "TLN_IV_FLAG", "TLN_RESOURCE_CODE", "TLN_RESOURCE_CODE_NP", "TLN_RESOURCE_FLAG", "TLN_TEXT", "TLN_TEXT_2", "TLN_TEXT_3", "TLN_TEXT_4", "TLN_TEXT_FLAT", "TLN_TEXT_PROPERTY", "TLN_TEXT_UNESC", "TLN_TRANSLATEABLE_FLAG", "TLN_UPDATED_BY" })
            {
                this[column] = new EntityField(column);
            }

            // These lists stay empty because the view has no natural-key or free columns; NK and
            // FreeFields return these very objects.
            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// The instance is built on the first read, and every later read gets the same one.
        /// </summary>
        public static FenladexTranslationsSmokeRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTranslationsSmokeRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_TRANSLATIONS_SMOKE_R"; } }

        /// <summary>
        /// This is identical to TableName.
        /// </summary>
        public override string TimeTravelTableName { get { return "FENLADEX_TRANSLATIONS_SMOKE_R"; } }

        /// <summary>
        /// The short key "tln" matches FenladexTlnPicklistR and FenladexTranslationsR.
        /// </summary>
        public override string TableShortKey { get { return "tln"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three are false, so although audit columns are mapped below, nothing is written
        /// through this view.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_TRANSLATIONS_SMOKE_R"; } }
        public override string LabelPlural { get { return "FENLADEX_TRANSLATIONS_SMOKE_R"; } }

        /// <summary>
        /// TLN_ID is the key rather than the ID column.
        /// </summary>
        public override EntityField PK { get { return Current.tln_id; } }

        public override EntityField NaturalKeyField { get { return null; } }

        /// <summary>
        /// No label field is named, even with the several TLN_TEXT columns present.
        /// </summary>
        public override EntityField LabelField { get { return null; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// TLN_DATE_CREATED serves as the creation date, and TLN_CREATED_BY below serves as the
        /// creator.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.tln_date_created; } }

        /// <summary>
        /// The "in", transaction and session hooks have no matching column and stay null.
        /// </summary>
        public override EntityField AuditCreatedIn { get { return null; } }

        public override EntityField AuditCreatedBy { get { return Current.tln_created_by; } }

        public override EntityField AuditTransactionCreated { get { return null; } }

        public override EntityField AuditSessionCreated { get { return null; } }

        /// <summary>
        /// TLN_DATE_LAST_UPDATED and TLN_UPDATED_BY fill the two last-update hooks that are mapped.
        /// </summary>
        public override EntityField AuditDateLastUpdated { get { return Current.tln_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return null; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.tln_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return null; } }

        public override EntityField AuditSessionLastUpdated { get { return null; } }

        /// <summary>
        /// None of the interface-date or original-system hooks has a column in this view.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated { get { return null; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return null; } }

        public override EntityField AuditOrigSystemGroup { get { return null; } }

        public override EntityField AuditOrigSystemReference { get { return null; } }

        public override EntityField FreeColumnType { get { return null; } }

        public override string FreeColumnPrefix { get { return null; } }

        /// <summary>
        /// Nothing in this class assigns the backing field, so it reads null unless it is set
        /// through the protected setter.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField code { get { return Current["CODE"]; } }

        public EntityField id { get { return Current["ID"]; } }

        public EntityField lge_code { get { return Current["LGE_CODE"]; } }

        /// <summary>
        /// These four properties are the audit hooks above, reached here by their own names.
        /// </summary>
        public EntityField tln_created_by { get { return Current["TLN_CREATED_BY"]; } }

        public EntityField tln_date_created { get { return Current["TLN_DATE_CREATED"]; } }

        public EntityField tln_date_last_updated { get { return Current["TLN_DATE_LAST_UPDATED"]; } }

        public EntityField tln_glossary_flag { get { return Current["TLN_GLOSSARY_FLAG"]; } }

        public EntityField tln_id { get { return Current["TLN_ID"]; } }

        public EntityField tln_ie_flag { get { return Current["TLN_IE_FLAG"]; } }

        public EntityField tln_iv_flag { get { return Current["TLN_IV_FLAG"]; } }

        public EntityField tln_resource_code { get { return Current["TLN_RESOURCE_CODE"]; } }

        public EntityField tln_resource_code_np { get { return Current["TLN_RESOURCE_CODE_NP"]; } }

        public EntityField tln_resource_flag { get { return Current["TLN_RESOURCE_FLAG"]; } }

        /// <summary>
        /// TLN_TEXT and its variants are separate columns, each with its own property.
        /// </summary>
        public EntityField tln_text { get { return Current["TLN_TEXT"]; } }

        public EntityField tln_text_2 { get { return Current["TLN_TEXT_2"]; } }

        public EntityField tln_text_3 { get { return Current["TLN_TEXT_3"]; } }

        public EntityField tln_text_4 { get { return Current["TLN_TEXT_4"]; } }

        public EntityField tln_text_flat { get { return Current["TLN_TEXT_FLAT"]; } }

        public EntityField tln_text_property { get { return Current["TLN_TEXT_PROPERTY"]; } }

        public EntityField tln_text_unesc { get { return Current["TLN_TEXT_UNESC"]; } }

        public EntityField tln_translateable_flag { get { return Current["TLN_TRANSLATEABLE_FLAG"]; } }

        public EntityField tln_updated_by { get { return Current["TLN_UPDATED_BY"]; } }
    }
}

/*
 * Maps the columns of view FENLADEX_GLOSSARY_TERMS_V to EntityField objects and names which of
 * them are the key, label, audit and free columns. Besides the term's own GTM_ columns, the view
 * carries APN_, GSY_, LGE_ and MAN_ columns. Only GTM_ columns fill a role in the overrides. The
 * constructor stores one field per column name, then builds the natural-key and free-field lists
 * from the stored fields. Every override and column property reads through Current, the instance
 * built on first use. Insert, update and delete are all turned off.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexGlossaryTermsV' (view FENLADEX_GLOSSARY_TERMS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexGlossaryTermsVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance returned by Current; it stays null until Current is first read.
        /// </summary>
        private static FenladexGlossaryTermsVFields current;

        /// <summary>
        /// Natural-key list with a single entry, the GTM_NK field; NK hands it out.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// The ten GTM_COLUMN fields, in the order the constructor lists them; FreeFields hands
        /// them out.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// The constructor never assigns this, so DefaultSelectFields yields null until a value
        /// arrives through its protected setter.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexGlossaryTermsVFields()
        {
            // The first five names come ahead of an otherwise alphabetical list. Each name becomes
            // one EntityField stored under exactly that name, and every lookup and column property
            // below relies on that spelling.
            foreach (string column in new string[] { "GTM_ID", "APN_CODE", "GSY_CODE", "GTM_TERM", "GTM_ORIG_SYSTEM_REFERENCE", "APN_DEPLOYED_FLAG", "APN_ID", "APN_LGE_CODE", "APN_LGE_DESCRIPTION", "APN_LGE_ID", "APN_NAME", "APN_PREFIX", "GSY_DESCRIPTION", "GSY_ID", "GSY_LABEL", "GSY_VOLLEDIGE_CODE", "GTM_COLUMN1", "GTM_COLUMN10", "GTM_COLUMN2", "GTM_COLUMN3", "GTM_COLUMN4", "GTM_COLUMN5", "GTM_COLUMN6", "GTM_COLUMN7", "GTM_COLUMN8", "GTM_COLUMN9", "GTM_COLUMN_TYPE", "GTM_CREATED_BY", "GTM_CREATED_IN", "GTM_DATE_CREATED", "GTM_DATE_INTRF_CREATED", "GTM_DATE_INTRF_LAST_UPDATED", "GTM_DATE_LAST_UPDATED", "GTM_DEFINITION", "GTM_DOCUMENTATION", "GTM_LABEL", "GTM_LANGUAGE_INDEPENDENT_FLAG", "GTM_NK", "GTM_ORIG_SYSTEM_GROUP", "GTM_SESSION_CREATED", "GTM_SESSION_UPDATED", "GTM_TRANSACTION_CREATED", "GTM_TRANSACTION_UPDATED", "GTM_UPDATED_BY", "GTM_UPDATED_IN", "LGE_CODE", "LGE_CODE_ULT", "LGE_DESCRIPTION", "LGE_ID", "MAN_APN_CHANGES_ALLOWED_FLAG" })
            {
                this[column] = new EntityField(column);
            }

            // These lookups must follow the loop, because they read back the fields it has just
            // stored.
            nk = new List<EntityField>(new EntityField[] { this["GTM_NK"] });
            // Sorted as strings, not numbers: GTM_COLUMN10 is at index 1, so GTM_COLUMN2 is at
            // index 2 and GTM_COLUMN9 is last at index 9.
            freeFields = new List<EntityField>(new EntityField[] { this["GTM_COLUMN1"], this["GTM_COLUMN10"], this["GTM_COLUMN2"], this["GTM_COLUMN3"], this["GTM_COLUMN4"], this["GTM_COLUMN5"], this["GTM_COLUMN6"], this["GTM_COLUMN7"], this["GTM_COLUMN8"], this["GTM_COLUMN9"] });
        }

        public static FenladexGlossaryTermsVFields Current
        {
            get
            {
                // The first read builds the instance, and later reads return that same object.
                if (current == null)
                {
                    current = new FenladexGlossaryTermsVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// The same view name serves as both the table and the time-travel table.
        /// </summary>
        public override string TableName { get { return "FENLADEX_GLOSSARY_TERMS_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_GLOSSARY_TERMS_V"; } }

        /// <summary>
        /// Short key gtm, matching the GTM_ prefix of the term's own columns rather than the APN_,
        /// GSY_ or LGE_ ones.
        /// </summary>
        public override string TableShortKey { get { return "gtm"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three return false, so the data layer treats this view as read-only even though it
        /// exposes audit columns.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_GLOSSARY_TERMS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_GLOSSARY_TERMS_V"; } }

        /// <summary>
        /// The primary key is GTM_ID, while the natural key is the separate GTM_NK column.
        /// </summary>
        public override EntityField PK { get { return Current.gtm_id; } }

        public override EntityField NaturalKeyField { get { return Current.gtm_nk; } }

        /// <summary>
        /// The label is GTM_LABEL, not the GSY_LABEL column the view also carries.
        /// </summary>
        public override EntityField LabelField { get { return Current.gtm_label; } }

        /// <summary>
        /// Read through Current, so every caller gets the same list object, even when calling on an
        /// instance made with new.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// All fourteen audit properties point at GTM_ columns; none of the APN_, GSY_, LGE_ or
        /// MAN_ columns takes an audit role.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.gtm_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.gtm_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.gtm_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.gtm_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.gtm_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.gtm_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.gtm_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.gtm_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.gtm_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.gtm_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.gtm_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.gtm_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.gtm_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.gtm_orig_system_reference; } }

        /// <summary>
        /// GTM_COLUMN_TYPE is left out of FreeFields, even though its name also begins with
        /// FreeColumnPrefix.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.gtm_column_type; } }

        /// <summary>
        /// Every FreeFields column name is this prefix followed by a number from 1 to 10, for
        /// example GTM_COLUMN4.
        /// </summary>
        public override string FreeColumnPrefix { get { return "GTM_COLUMN"; } }

        /// <summary>
        /// The getter and setter go to this instance's own field, not through Current, unlike the
        /// other overrides.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each column property looks its field up by name in Current and returns the object the
        /// constructor stored there.
        /// </summary>
        public EntityField gtm_id { get { return Current["GTM_ID"]; } }

        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField gsy_code { get { return Current["GSY_CODE"]; } }

        public EntityField gtm_term { get { return Current["GTM_TERM"]; } }

        public EntityField gtm_orig_system_reference { get { return Current["GTM_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField apn_deployed_flag { get { return Current["APN_DEPLOYED_FLAG"]; } }

        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_lge_code { get { return Current["APN_LGE_CODE"]; } }

        public EntityField apn_lge_description { get { return Current["APN_LGE_DESCRIPTION"]; } }

        public EntityField apn_lge_id { get { return Current["APN_LGE_ID"]; } }

        public EntityField apn_name { get { return Current["APN_NAME"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        public EntityField gsy_description { get { return Current["GSY_DESCRIPTION"]; } }

        /// <summary>
        /// GSY_ID links a term to its glossary: FenladexGlossaryTermsVRelations matches it to
        /// FenladexGlossariesV.gsy_id, and FenladexGlossariesVRelations uses it in the opposite
        /// direction.
        /// </summary>
        public EntityField gsy_id { get { return Current["GSY_ID"]; } }

        public EntityField gsy_label { get { return Current["GSY_LABEL"]; } }

        public EntityField gsy_volledige_code { get { return Current["GSY_VOLLEDIGE_CODE"]; } }

        public EntityField gtm_column1 { get { return Current["GTM_COLUMN1"]; } }

        public EntityField gtm_column10 { get { return Current["GTM_COLUMN10"]; } }

        public EntityField gtm_column2 { get { return Current["GTM_COLUMN2"]; } }

        public EntityField gtm_column3 { get { return Current["GTM_COLUMN3"]; } }

        public EntityField gtm_column4 { get { return Current["GTM_COLUMN4"]; } }

        public EntityField gtm_column5 { get { return Current["GTM_COLUMN5"]; } }

        public EntityField gtm_column6 { get { return Current["GTM_COLUMN6"]; } }

        public EntityField gtm_column7 { get { return Current["GTM_COLUMN7"]; } }

        public EntityField gtm_column8 { get { return Current["GTM_COLUMN8"]; } }

        public EntityField gtm_column9 { get { return Current["GTM_COLUMN9"]; } }

        public EntityField gtm_column_type { get { return Current["GTM_COLUMN_TYPE"]; } }

        public EntityField gtm_created_by { get { return Current["GTM_CREATED_BY"]; } }

        public EntityField gtm_created_in { get { return Current["GTM_CREATED_IN"]; } }

        public EntityField gtm_date_created { get { return Current["GTM_DATE_CREATED"]; } }

        public EntityField gtm_date_intrf_created { get { return Current["GTM_DATE_INTRF_CREATED"]; } }

        public EntityField gtm_date_intrf_last_updated { get { return Current["GTM_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField gtm_date_last_updated { get { return Current["GTM_DATE_LAST_UPDATED"]; } }

        public EntityField gtm_definition { get { return Current["GTM_DEFINITION"]; } }

        public EntityField gtm_documentation { get { return Current["GTM_DOCUMENTATION"]; } }

        public EntityField gtm_label { get { return Current["GTM_LABEL"]; } }

        public EntityField gtm_language_independent_flag { get { return Current["GTM_LANGUAGE_INDEPENDENT_FLAG"]; } }

        public EntityField gtm_nk { get { return Current["GTM_NK"]; } }

        public EntityField gtm_orig_system_group { get { return Current["GTM_ORIG_SYSTEM_GROUP"]; } }

        public EntityField gtm_session_created { get { return Current["GTM_SESSION_CREATED"]; } }

        public EntityField gtm_session_updated { get { return Current["GTM_SESSION_UPDATED"]; } }

        public EntityField gtm_transaction_created { get { return Current["GTM_TRANSACTION_CREATED"]; } }

        public EntityField gtm_transaction_updated { get { return Current["GTM_TRANSACTION_UPDATED"]; } }

        public EntityField gtm_updated_by { get { return Current["GTM_UPDATED_BY"]; } }

        public EntityField gtm_updated_in { get { return Current["GTM_UPDATED_IN"]; } }

        public EntityField lge_code { get { return Current["LGE_CODE"]; } }

        public EntityField lge_code_ult { get { return Current["LGE_CODE_ULT"]; } }

        public EntityField lge_description { get { return Current["LGE_DESCRIPTION"]; } }

        public EntityField lge_id { get { return Current["LGE_ID"]; } }

        /// <summary>
        /// Exposed by name only; no override in this class refers to this column.
        /// </summary>
        public EntityField man_apn_changes_allowed_flag { get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; } }
    }
}

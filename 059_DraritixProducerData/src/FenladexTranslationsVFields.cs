/*
 * Describes the read-only view FENLADEX_TRANSLATIONS_V to the data layer. The constructor
 * registers one EntityField per view column under its column name, then picks the natural-key and
 * free-column fields out of those registered entries. The overrides report names, keys, audit
 * columns and the free-column set. Every override that returns a field reads it through Current,
 * so callers get the fields of the one lazily built shared instance. The lower-case properties are
 * named lookups into that instance, used both by the overrides and by relation definitions such as
 * the one that joins on ale_id.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexTranslationsV' (view FENLADEX_TRANSLATIONS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexTranslationsVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance returned by Current; it stays null until the first read of Current
        /// creates it.
        /// </summary>
        private static FenladexTranslationsVFields current;

        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// The constructor is public, so other instances can be built. The overrides and column
        /// properties below read Current rather than this, so such an instance still hands out the
        /// shared instance's fields.
        /// </summary>
        public FenladexTranslationsVFields()
        {
            // Each column is registered under its exact upper-case name, and the lookups below and
            // the properties at the end use those same strings, so renaming a column means
            // changing it in every place.
            foreach (string column in new string[] { "ALE_ID", "ALE_USABLE_IN_UI_FLAG", "APN_CODE", "APN_DEPLOYED_FLAG", "APN_ID", "APN_LGE_CODE", "APN_LGE_DESCRIPTION", "APN_LGE_ID", "APN_NAME", "APN_PREFIX", "LGE_CODE", "LGE_DESCRIPTION", "LGE_ID", "MAN_APN_CHANGES_ALLOWED_FLAG", "TLN_COLUMN1", "TLN_COLUMN10", "TLN_COLUMN2", "TLN_COLUMN3", "TLN_COLUMN4", "TLN_COLUMN5", "TLN_COLUMN6", "TLN_COLUMN7", "TLN_COLUMN8", "TLN_COLUMN9", "TLN_COLUMN_TYPE", "TLN_CREATED_BY", "TLN_CREATED_IN", "TLN_DATE_CREATED", "TLN_DATE_INTRF_CREATED", "TLN_DATE_INTRF_LAST_UPDATED", "TLN_DATE_LAST_UPDATED", "TLN_DOCUMENTATION", "TLN_GLOSSARY_FLAG", "TLN_ID", "TLN_LABEL", "TLN_LANGUAGE_INDEPENDENT_FLAG", "TLN_NK", "TLN_ORIG_SYSTEM_GROUP", "TLN_ORIG_SYSTEM_REFERENCE", "TLN_RESOURCE_CODE", "TLN_RESOURCE_FLAG", "TLN_SESSION_CREATED", "TLN_SESSION_UPDATED", "TLN_TEXT", "TLN_TEXT_2", "TLN_TEXT_3", "TLN_TEXT_4", "TLN_TEXT_UNESC", "TLN_TRANSACTION_CREATED", "TLN_TRANSACTION_UPDATED", "TLN_TRANSLATEABLE_PARTS_FLAG", "TLN_UPDATED_BY", "TLN_UPDATED_IN" })
            {
                this[column] = new EntityField(column);
            }

            // The natural key is the single field TLN_NK, the same field that NaturalKeyField
            // returns through tln_nk.
            nk = new List<EntityField>(new EntityField[] { this["TLN_NK"] });
            // The free columns are listed in string order, not numeric order, so TLN_COLUMN10 sits
            // at index 1, between TLN_COLUMN1 and TLN_COLUMN2. Code that indexes this list by
            // position must not assume that index n-1 holds column n.
            freeFields = new List<EntityField>(new EntityField[] { this["TLN_COLUMN1"], this["TLN_COLUMN10"], this["TLN_COLUMN2"], this["TLN_COLUMN3"], this["TLN_COLUMN4"], this["TLN_COLUMN5"], this["TLN_COLUMN6"], this["TLN_COLUMN7"], this["TLN_COLUMN8"], this["TLN_COLUMN9"] });
        }

        /// <summary>
        /// The first read runs the constructor and its column registration and stores the result;
        /// every later read returns that same object.
        /// </summary>
        public static FenladexTranslationsVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTranslationsVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// TimeTravelTableName below returns the same name, so both properties point at this one
        /// view.
        /// </summary>
        public override string TableName { get { return "FENLADEX_TRANSLATIONS_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_TRANSLATIONS_V"; } }

        /// <summary>
        /// The short key "tln" matches the prefix of the view's own columns, such as TLN_ID and
        /// TLN_NK.
        /// </summary>
        public override string TableShortKey { get { return "tln"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// Insert, update and delete are all reported as not allowed, so a caller that checks these
        /// flags treats the view as read-only.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        /// <summary>
        /// Both return empty strings rather than null.
        /// </summary>
        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        /// <summary>
        /// Both labels fall back to the raw view name.
        /// </summary>
        public override string LabelSingular { get { return "FENLADEX_TRANSLATIONS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_TRANSLATIONS_V"; } }

        /// <summary>
        /// The primary key is TLN_ID. The view also carries ALE_ID, APN_ID and LGE_ID, but those
        /// are plain columns here and take no key role.
        /// </summary>
        public override EntityField PK { get { return Current.tln_id; } }

        public override EntityField NaturalKeyField { get { return Current.tln_nk; } }

        public override EntityField LabelField { get { return Current.tln_label; } }

        /// <summary>
        /// Returns the shared instance's list object itself, so a caller that adds to it or removes
        /// from it changes the natural key seen by every other caller. FreeFields below behaves the
        /// same way.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Each audit role maps to a TLN_ column: created and last-updated dates, where and by
        /// whom, transaction, session, interface dates, and original-system group and reference.
        /// The last-updated-in and last-updated-by roles use TLN_UPDATED_IN and TLN_UPDATED_BY,
        /// which lack the LAST_ of the date column.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.tln_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.tln_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.tln_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.tln_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.tln_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.tln_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.tln_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.tln_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.tln_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.tln_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.tln_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.tln_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.tln_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.tln_orig_system_reference; } }

        /// <summary>
        /// Free-column names are FreeColumnPrefix plus a number: "TLN_COLUMN" plus "7" gives
        /// TLN_COLUMN7, one of the ten in freeFields. TLN_COLUMN_TYPE also starts with that prefix
        /// but is not one of the free fields.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.tln_column_type; } }

        public override string FreeColumnPrefix { get { return "TLN_COLUMN"; } }

        /// <summary>
        /// Nothing in this class assigns defaultSelectFields, so the getter returns null until the
        /// protected setter is used.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each column property looks its field up by name in Current, so it returns the field that
        /// the shared instance's constructor registered under that name.
        /// </summary>
        public EntityField ale_id { get { return Current["ALE_ID"]; } }

        public EntityField ale_usable_in_ui_flag { get { return Current["ALE_USABLE_IN_UI_FLAG"]; } }

        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField apn_deployed_flag { get { return Current["APN_DEPLOYED_FLAG"]; } }

        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_lge_code { get { return Current["APN_LGE_CODE"]; } }

        public EntityField apn_lge_description { get { return Current["APN_LGE_DESCRIPTION"]; } }

        public EntityField apn_lge_id { get { return Current["APN_LGE_ID"]; } }

        public EntityField apn_name { get { return Current["APN_NAME"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        public EntityField lge_code { get { return Current["LGE_CODE"]; } }

        public EntityField lge_description { get { return Current["LGE_DESCRIPTION"]; } }

        public EntityField lge_id { get { return Current["LGE_ID"]; } }

        public EntityField man_apn_changes_allowed_flag { get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; } }

        public EntityField tln_column1 { get { return Current["TLN_COLUMN1"]; } }

        public EntityField tln_column10 { get { return Current["TLN_COLUMN10"]; } }

        public EntityField tln_column2 { get { return Current["TLN_COLUMN2"]; } }

        public EntityField tln_column3 { get { return Current["TLN_COLUMN3"]; } }

        public EntityField tln_column4 { get { return Current["TLN_COLUMN4"]; } }

        public EntityField tln_column5 { get { return Current["TLN_COLUMN5"]; } }

        public EntityField tln_column6 { get { return Current["TLN_COLUMN6"]; } }

        public EntityField tln_column7 { get { return Current["TLN_COLUMN7"]; } }

        public EntityField tln_column8 { get { return Current["TLN_COLUMN8"]; } }

        public EntityField tln_column9 { get { return Current["TLN_COLUMN9"]; } }

        public EntityField tln_column_type { get { return Current["TLN_COLUMN_TYPE"]; } }

        public EntityField tln_created_by { get { return Current["TLN_CREATED_BY"]; } }

        public EntityField tln_created_in { get { return Current["TLN_CREATED_IN"]; } }

        public EntityField tln_date_created { get { return Current["TLN_DATE_CREATED"]; } }

        public EntityField tln_date_intrf_created { get { return Current["TLN_DATE_INTRF_CREATED"]; } }

        public EntityField tln_date_intrf_last_updated { get { return Current["TLN_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField tln_date_last_updated { get { return Current["TLN_DATE_LAST_UPDATED"]; } }

        public EntityField tln_documentation { get { return Current["TLN_DOCUMENTATION"]; } }

        public EntityField tln_glossary_flag { get { return Current["TLN_GLOSSARY_FLAG"]; } }

        public EntityField tln_id { get { return Current["TLN_ID"]; } }

        public EntityField tln_label { get { return Current["TLN_LABEL"]; } }

        public EntityField tln_language_independent_flag { get { return Current["TLN_LANGUAGE_INDEPENDENT_FLAG"]; } }

        public EntityField tln_nk { get { return Current["TLN_NK"]; } }

        public EntityField tln_orig_system_group { get { return Current["TLN_ORIG_SYSTEM_GROUP"]; } }

        public EntityField tln_orig_system_reference { get { return Current["TLN_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField tln_resource_code { get { return Current["TLN_RESOURCE_CODE"]; } }

        public EntityField tln_resource_flag { get { return Current["TLN_RESOURCE_FLAG"]; } }

        public EntityField tln_session_created { get { return Current["TLN_SESSION_CREATED"]; } }

        public EntityField tln_session_updated { get { return Current["TLN_SESSION_UPDATED"]; } }

        public EntityField tln_text { get { return Current["TLN_TEXT"]; } }

        public EntityField tln_text_2 { get { return Current["TLN_TEXT_2"]; } }

        public EntityField tln_text_3 { get { return Current["TLN_TEXT_3"]; } }

        public EntityField tln_text_4 { get { return Current["TLN_TEXT_4"]; } }

        public EntityField tln_text_unesc { get { return Current["TLN_TEXT_UNESC"]; } }

        public EntityField tln_transaction_created { get { return Current["TLN_TRANSACTION_CREATED"]; } }

        public EntityField tln_transaction_updated { get { return Current["TLN_TRANSACTION_UPDATED"]; } }

        public EntityField tln_translateable_parts_flag { get { return Current["TLN_TRANSLATEABLE_PARTS_FLAG"]; } }

        public EntityField tln_updated_by { get { return Current["TLN_UPDATED_BY"]; } }

        public EntityField tln_updated_in { get { return Current["TLN_UPDATED_IN"]; } }
    }
}

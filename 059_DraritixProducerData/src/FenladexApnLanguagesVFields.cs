/*
 * Describes the columns of the read-only view FENLADEX_APN_LANGUAGES_V as named EntityField
 * objects held on one shared instance. The constructor registers a field for each column name,
 * then builds the natural-key and free-column lists from the fields it just registered. Current
 * creates that instance on first use and returns it afterwards. The key, label, audit and
 * free-column overrides and the per-column accessors all read through Current, so they return the
 * shared fields whichever instance they are called on. FenladexApnLanguagesVRelations pairs
 * apn_id, lge_id and ale_id from here with the matching fields of the application, language and
 * translation field sets.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexApnLanguagesV' (view FENLADEX_APN_LANGUAGES_V), as its entity and factory use them.
    /// </summary>
    public class FenladexApnLanguagesVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance that Current fills on first access; the field-returning overrides and
        /// all accessors below read from it rather than from this.
        /// </summary>
        private static FenladexApnLanguagesVFields current;

        /// <summary>
        /// Fields making up the natural key; here only ALE_NK, the same object NaturalKeyField
        /// returns.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// The ten ALE_COLUMNn fields, kept in the order the constructor lists them.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Stays null unless it is assigned through the protected setter; nothing in this class
        /// assigns it.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Public, so further instances can be made, but their overrides and accessors still hand
        /// out the fields of Current, not their own.
        /// </summary>
        public FenladexApnLanguagesVFields()
        {
            // The list places ALE_COLUMN10 directly after ALE_COLUMN1, and the free-field list
            // below repeats that order.
            foreach (string column in new string[] { "ALE_COLUMN1", "ALE_COLUMN10", "ALE_COLUMN2", "ALE_COLUMN3", "ALE_COLUMN4", "ALE_COLUMN5", "ALE_COLUMN6", "ALE_COLUMN7", "ALE_COLUMN8", "ALE_COLUMN9", "ALE_COLUMN_TYPE", "ALE_CREATED_BY", "ALE_CREATED_IN", "ALE_DATE_CREATED", "ALE_DATE_INTRF_CREATED", "ALE_DATE_INTRF_LAST_UPDATED", "ALE_DATE_LAST_UPDATED", "ALE_DOCUMENTATION", "ALE_ID", "ALE_LABEL", "ALE_NK", "ALE_ORIG_SYSTEM_GROUP", "ALE_ORIG_SYSTEM_REFERENCE", "ALE_SESSION_CREATED", "ALE_SESSION_UPDATED", "ALE_TRANSACTION_CREATED", "ALE_TRANSACTION_UPDATED", "ALE_UPDATED_BY", "ALE_UPDATED_IN", "ALE_USABLE_IN_UI_FLAG", "APN_CODE", "APN_DEPLOYED_FLAG", "APN_ID", "APN_NAME", "APN_PREFIX", "LGE_CODE", "LGE_DESCRIPTION", "LGE_ID", "LGE_LABEL", "MAB_APN_CHANGES_ALLOWED_FLAG" })
            {
                // Each column is stored under its exact upper-case name; the accessors fetch it
                // back with the same string, so the two spellings must match for an accessor to
                // get this field.
                this[column] = new EntityField(column);
            }

            // Built after the loop so that the lookup finds the field already registered; the list
            // holds the same object that ale_nk returns.
            nk = new List<EntityField>(new EntityField[] { this["ALE_NK"] });
            // Order copies the name list: index 0 is ALE_COLUMN1, index 1 is ALE_COLUMN10 and
            // index 2 is ALE_COLUMN2, so from index 2 on a position does not equal the column
            // number minus one.
            freeFields = new List<EntityField>(new EntityField[] { this["ALE_COLUMN1"], this["ALE_COLUMN10"], this["ALE_COLUMN2"], this["ALE_COLUMN3"], this["ALE_COLUMN4"], this["ALE_COLUMN5"], this["ALE_COLUMN6"], this["ALE_COLUMN7"], this["ALE_COLUMN8"], this["ALE_COLUMN9"] });
        }

        /// <summary>
        /// Builds the shared instance on the first read and returns that same object on every later
        /// read.
        /// </summary>
        public static FenladexApnLanguagesVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexApnLanguagesVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// The view name serves as both the normal and the point-in-time table name.
        /// </summary>
        public override string TableName { get { return "FENLADEX_APN_LANGUAGES_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_APN_LANGUAGES_V"; } }

        /// <summary>
        /// Lower-case form of the ALE_ prefix carried by the view's own columns.
        /// </summary>
        public override string TableShortKey { get { return "ale"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// The three write flags are false for this view.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        /// <summary>
        /// Both labels are the view name.
        /// </summary>
        public override string LabelSingular { get { return "FENLADEX_APN_LANGUAGES_V"; } }
        public override string LabelPlural { get { return "FENLADEX_APN_LANGUAGES_V"; } }

        /// <summary>
        /// ALE_ID is the primary key; FenladexApnLanguagesVRelations matches this field against
        /// ale_id of the translations field set.
        /// </summary>
        public override EntityField PK { get { return Current.ale_id; } }

        public override EntityField NaturalKeyField { get { return Current.ale_nk; } }

        public override EntityField LabelField { get { return Current.ale_label; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// The audit overrides map one to one onto the ALE_ audit columns; for example
        /// AuditLastUpdatedIn returns ALE_UPDATED_IN and AuditDateInterfaceCreated returns
        /// ALE_DATE_INTRF_CREATED.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.ale_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.ale_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.ale_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.ale_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.ale_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.ale_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.ale_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.ale_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.ale_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.ale_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.ale_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.ale_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.ale_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.ale_orig_system_reference; } }

        /// <summary>
        /// ALE_COLUMN_TYPE is the type column for the free fields, but it is not itself a member of
        /// FreeFields.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.ale_column_type; } }

        /// <summary>
        /// Prefix shared by the ten free field names; appending 1 to 10 gives each of them, e.g.
        /// ALE_COLUMN plus 7 gives ALE_COLUMN7.
        /// </summary>
        public override string FreeColumnPrefix { get { return "ALE_COLUMN"; } }

        /// <summary>
        /// Unlike the field overrides, this reads the instance's own value, not Current's.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor looks its field up by name on Current at every call; the string must equal
        /// a name the constructor registered.
        /// </summary>
        public EntityField ale_column1 { get { return Current["ALE_COLUMN1"]; } }

        public EntityField ale_column10 { get { return Current["ALE_COLUMN10"]; } }

        public EntityField ale_column2 { get { return Current["ALE_COLUMN2"]; } }

        public EntityField ale_column3 { get { return Current["ALE_COLUMN3"]; } }

        public EntityField ale_column4 { get { return Current["ALE_COLUMN4"]; } }

        public EntityField ale_column5 { get { return Current["ALE_COLUMN5"]; } }

        public EntityField ale_column6 { get { return Current["ALE_COLUMN6"]; } }

        public EntityField ale_column7 { get { return Current["ALE_COLUMN7"]; } }

        public EntityField ale_column8 { get { return Current["ALE_COLUMN8"]; } }

        public EntityField ale_column9 { get { return Current["ALE_COLUMN9"]; } }

        public EntityField ale_column_type { get { return Current["ALE_COLUMN_TYPE"]; } }

        public EntityField ale_created_by { get { return Current["ALE_CREATED_BY"]; } }

        public EntityField ale_created_in { get { return Current["ALE_CREATED_IN"]; } }

        public EntityField ale_date_created { get { return Current["ALE_DATE_CREATED"]; } }

        public EntityField ale_date_intrf_created { get { return Current["ALE_DATE_INTRF_CREATED"]; } }

        public EntityField ale_date_intrf_last_updated { get { return Current["ALE_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField ale_date_last_updated { get { return Current["ALE_DATE_LAST_UPDATED"]; } }

        /// <summary>
        /// ALE_DOCUMENTATION and ALE_USABLE_IN_UI_FLAG are reachable only through their accessors;
        /// no override returns them.
        /// </summary>
        public EntityField ale_documentation { get { return Current["ALE_DOCUMENTATION"]; } }

        public EntityField ale_id { get { return Current["ALE_ID"]; } }

        public EntityField ale_label { get { return Current["ALE_LABEL"]; } }

        public EntityField ale_nk { get { return Current["ALE_NK"]; } }

        public EntityField ale_orig_system_group { get { return Current["ALE_ORIG_SYSTEM_GROUP"]; } }

        public EntityField ale_orig_system_reference { get { return Current["ALE_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField ale_session_created { get { return Current["ALE_SESSION_CREATED"]; } }

        public EntityField ale_session_updated { get { return Current["ALE_SESSION_UPDATED"]; } }

        public EntityField ale_transaction_created { get { return Current["ALE_TRANSACTION_CREATED"]; } }

        public EntityField ale_transaction_updated { get { return Current["ALE_TRANSACTION_UPDATED"]; } }

        public EntityField ale_updated_by { get { return Current["ALE_UPDATED_BY"]; } }

        public EntityField ale_updated_in { get { return Current["ALE_UPDATED_IN"]; } }

        public EntityField ale_usable_in_ui_flag { get { return Current["ALE_USABLE_IN_UI_FLAG"]; } }

        /// <summary>
        /// The APN_, LGE_ and MAB_ columns carry prefixes other than ALE_; apn_id and lge_id are
        /// the fields the relation collection pairs with FenladexApplicationsVFields.apn_id and
        /// FenladexLanguagesVFields.lge_id.
        /// </summary>
        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField apn_deployed_flag { get { return Current["APN_DEPLOYED_FLAG"]; } }

        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_name { get { return Current["APN_NAME"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        public EntityField lge_code { get { return Current["LGE_CODE"]; } }

        public EntityField lge_description { get { return Current["LGE_DESCRIPTION"]; } }

        public EntityField lge_id { get { return Current["LGE_ID"]; } }

        public EntityField lge_label { get { return Current["LGE_LABEL"]; } }

        public EntityField mab_apn_changes_allowed_flag { get { return Current["MAB_APN_CHANGES_ALLOWED_FLAG"]; } }
    }
}

/*
 * Maps the columns of view FENLADEX_FUNCTIONS_V to EntityField objects and tells the data layer
 * which of them are the key, label, audit and free columns. The constructor stores one field per
 * column name through the base indexer. It then builds the natural-key and free-field lists from
 * those stored fields. Every override and every column property reads through Current, the
 * instance built on first use, so callers get the same EntityField objects whichever instance they
 * hold. Insert, update and delete are all turned off, so the view is mapped read-only.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexFunctionsV' (view FENLADEX_FUNCTIONS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexFunctionsVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance returned by Current; it stays null until Current is first read.
        /// </summary>
        private static FenladexFunctionsVFields current;

        /// <summary>
        /// Natural-key list with a single entry, the FTN_NK field; NK hands it out.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// The ten user-defined columns, in the order the constructor lists them; FreeFields hands
        /// them out.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// The constructor never assigns this, so DefaultSelectFields yields null until a value
        /// comes in through its protected setter.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexFunctionsVFields()
        {
            // Each name becomes one EntityField stored under exactly that name, and every lookup
            // below and every column property depends on the same spelling.
            foreach (string column in new string[] { "FTN_CODE", "FTN_COLUMN1", "FTN_COLUMN10", "FTN_COLUMN2", "FTN_COLUMN3", "FTN_COLUMN4", "FTN_COLUMN5", "FTN_COLUMN6", "FTN_COLUMN7", "FTN_COLUMN8", "FTN_COLUMN9", "FTN_COLUMN_TYPE", "FTN_CREATED_BY", "FTN_CREATED_IN", "FTN_DATE_CREATED", "FTN_DATE_INTRF_CREATED", "FTN_DATE_INTRF_LAST_UPDATED", "FTN_DATE_LAST_UPDATED", "FTN_DESCRIPTION", "FTN_DESCRIPTION_I18N", "FTN_DOCUMENTATION", "FTN_ICON_URL", "FTN_ID", "FTN_LABEL", "FTN_NK", "FTN_ORIG_SYSTEM_GROUP", "FTN_ORIG_SYSTEM_REFERENCE", "FTN_SESSION_CREATED", "FTN_SESSION_UPDATED", "FTN_TRANSACTION_CREATED", "FTN_TRANSACTION_UPDATED", "FTN_UPDATED_BY", "FTN_UPDATED_IN" })
            {
                this[column] = new EntityField(column);
            }

            // These lookups run after the loop because they read back fields that the loop has
            // just stored.
            nk = new List<EntityField>(new EntityField[] { this["FTN_NK"] });
            // The order is by string comparison, not by number: FTN_COLUMN10 sits second, between
            // FTN_COLUMN1 and FTN_COLUMN2, so index 1 of FreeFields is column 10 and index 2 is
            // column 2.
            freeFields = new List<EntityField>(new EntityField[] { this["FTN_COLUMN1"], this["FTN_COLUMN10"], this["FTN_COLUMN2"], this["FTN_COLUMN3"], this["FTN_COLUMN4"], this["FTN_COLUMN5"], this["FTN_COLUMN6"], this["FTN_COLUMN7"], this["FTN_COLUMN8"], this["FTN_COLUMN9"] });
        }

        public static FenladexFunctionsVFields Current
        {
            get
            {
                // The first read builds the instance, and later reads return that same object.
                if (current == null)
                {
                    current = new FenladexFunctionsVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// The same view name serves as both the table and the time-travel table.
        /// </summary>
        public override string TableName { get { return "FENLADEX_FUNCTIONS_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_FUNCTIONS_V"; } }

        public override string TableShortKey { get { return "ftn"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three return false, so the data layer treats this view as read-only.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_FUNCTIONS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_FUNCTIONS_V"; } }

        /// <summary>
        /// The primary key is FTN_ID, while the natural key is the separate FTN_NK column.
        /// </summary>
        public override EntityField PK { get { return Current.ftn_id; } }

        public override EntityField NaturalKeyField { get { return Current.ftn_nk; } }

        public override EntityField LabelField { get { return Current.ftn_label; } }

        /// <summary>
        /// Read through Current, so every caller gets the same list object, even when calling on an
        /// instance made with new.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Each audit property maps one creation or last-update fact (date, by, in, transaction,
        /// session, interface dates, origin system) to its FTN_ column.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.ftn_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.ftn_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.ftn_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.ftn_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.ftn_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.ftn_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.ftn_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.ftn_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.ftn_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.ftn_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.ftn_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.ftn_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.ftn_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.ftn_orig_system_reference; } }

        /// <summary>
        /// FTN_COLUMN_TYPE is left out of FreeFields, even though its name also begins with
        /// FreeColumnPrefix.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.ftn_column_type; } }

        /// <summary>
        /// Every FreeFields column name is this prefix followed by a number from 1 to 10, for
        /// example FTN_COLUMN7.
        /// </summary>
        public override string FreeColumnPrefix { get { return "FTN_COLUMN"; } }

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
        public EntityField ftn_code { get { return Current["FTN_CODE"]; } }

        public EntityField ftn_column1 { get { return Current["FTN_COLUMN1"]; } }

        public EntityField ftn_column10 { get { return Current["FTN_COLUMN10"]; } }

        public EntityField ftn_column2 { get { return Current["FTN_COLUMN2"]; } }

        public EntityField ftn_column3 { get { return Current["FTN_COLUMN3"]; } }

        public EntityField ftn_column4 { get { return Current["FTN_COLUMN4"]; } }

        public EntityField ftn_column5 { get { return Current["FTN_COLUMN5"]; } }

        public EntityField ftn_column6 { get { return Current["FTN_COLUMN6"]; } }

        public EntityField ftn_column7 { get { return Current["FTN_COLUMN7"]; } }

        public EntityField ftn_column8 { get { return Current["FTN_COLUMN8"]; } }

        public EntityField ftn_column9 { get { return Current["FTN_COLUMN9"]; } }

        public EntityField ftn_column_type { get { return Current["FTN_COLUMN_TYPE"]; } }

        public EntityField ftn_created_by { get { return Current["FTN_CREATED_BY"]; } }

        public EntityField ftn_created_in { get { return Current["FTN_CREATED_IN"]; } }

        public EntityField ftn_date_created { get { return Current["FTN_DATE_CREATED"]; } }

        public EntityField ftn_date_intrf_created { get { return Current["FTN_DATE_INTRF_CREATED"]; } }

        public EntityField ftn_date_intrf_last_updated { get { return Current["FTN_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField ftn_date_last_updated { get { return Current["FTN_DATE_LAST_UPDATED"]; } }

        public EntityField ftn_description { get { return Current["FTN_DESCRIPTION"]; } }

        public EntityField ftn_description_i18n { get { return Current["FTN_DESCRIPTION_I18N"]; } }

        public EntityField ftn_documentation { get { return Current["FTN_DOCUMENTATION"]; } }

        public EntityField ftn_icon_url { get { return Current["FTN_ICON_URL"]; } }

        /// <summary>
        /// FTN_ID serves as PK, and FenladexFunctionsVRelations matches it against the ftn_id of
        /// FenladexRoleFunctionsV rows.
        /// </summary>
        public EntityField ftn_id { get { return Current["FTN_ID"]; } }

        public EntityField ftn_label { get { return Current["FTN_LABEL"]; } }

        /// <summary>
        /// FTN_NK is both NaturalKeyField and the only entry of NK.
        /// </summary>
        public EntityField ftn_nk { get { return Current["FTN_NK"]; } }

        public EntityField ftn_orig_system_group { get { return Current["FTN_ORIG_SYSTEM_GROUP"]; } }

        public EntityField ftn_orig_system_reference { get { return Current["FTN_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField ftn_session_created { get { return Current["FTN_SESSION_CREATED"]; } }

        public EntityField ftn_session_updated { get { return Current["FTN_SESSION_UPDATED"]; } }

        public EntityField ftn_transaction_created { get { return Current["FTN_TRANSACTION_CREATED"]; } }

        public EntityField ftn_transaction_updated { get { return Current["FTN_TRANSACTION_UPDATED"]; } }

        public EntityField ftn_updated_by { get { return Current["FTN_UPDATED_BY"]; } }

        public EntityField ftn_updated_in { get { return Current["FTN_UPDATED_IN"]; } }
    }
}

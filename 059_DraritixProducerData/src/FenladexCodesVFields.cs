/*
 * Describes the read-only view FENLADEX_CODES_V to the data layer. The constructor registers every
 * column by name, then builds a one-field natural-key list and a ten-field free-column list from
 * the fields it just registered. Key, label, audit and column members all read through the shared
 * instance from Current, so every instance gives the same results. CDE_ID is the primary key,
 * CDE_NK is both the natural key field and the only NK entry, and CDE_LABEL is the label. The
 * CDE_* create, update, session, transaction, interface and origin columns fill the audit roles.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexCodesV' (view FENLADEX_CODES_V), as its entity and factory use them.
    /// </summary>
    public class FenladexCodesVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance built on the first read of Current; the public constructor can make
        /// others, but their members still answer from this one.
        /// </summary>
        private static FenladexCodesVFields current;

        /// <summary>
        /// NK and FreeFields hand out these List instances directly, so a change a caller makes to
        /// one is seen by every later reader.
        /// </summary>
        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexCodesVFields()
        {
            foreach (string column in new string[] { "CDE_ID", "APN_CODE", "CDE_CODE", "CDE_ORIG_SYSTEM_REFERENCE", "APN_DEPLOYED_FLAG", "APN_ID", "APN_NAME", "APN_PREFIX", "CDE_COLUMN1", "CDE_COLUMN10", "CDE_COLUMN2", "CDE_COLUMN3", "CDE_COLUMN4", "CDE_COLUMN5", "CDE_COLUMN6", "CDE_COLUMN7", "CDE_COLUMN8", "CDE_COLUMN9", "CDE_COLUMN_TYPE", "CDE_CREATED_BY", "CDE_CREATED_IN", "CDE_DATE_CREATED", "CDE_DATE_INTRF_CREATED", "CDE_DATE_INTRF_LAST_UPDATED", "CDE_DATE_LAST_UPDATED", "CDE_DESCRIPTION", "CDE_DOCUMENTATION", "CDE_ICON_URL", "CDE_LABEL", "CDE_NK", "CDE_ORIG_SYSTEM_GROUP", "CDE_SESSION_CREATED", "CDE_SESSION_UPDATED", "CDE_TRANSACTION_CREATED", "CDE_TRANSACTION_UPDATED", "CDE_UPDATED_BY", "CDE_UPDATED_IN", "MAN_APN_CHANGES_ALLOWED_FLAG" })
            {
                this[column] = new EntityField(column);
            }

            // Runs after the loop because it reads this["CDE_NK"], which exists only once the loop
            // has registered it.
            nk = new List<EntityField>(new EntityField[] { this["CDE_NK"] });
            // Entries follow the order of the names, not their numbers: FreeFields[0] is
            // CDE_COLUMN1, FreeFields[1] is CDE_COLUMN10 and FreeFields[2] is CDE_COLUMN2, so code
            // that needs column n should match by name rather than by position.
            freeFields = new List<EntityField>(new EntityField[] { this["CDE_COLUMN1"], this["CDE_COLUMN10"], this["CDE_COLUMN2"], this["CDE_COLUMN3"], this["CDE_COLUMN4"], this["CDE_COLUMN5"], this["CDE_COLUMN6"], this["CDE_COLUMN7"], this["CDE_COLUMN8"], this["CDE_COLUMN9"] });
        }

        public static FenladexCodesVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexCodesVFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_CODES_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_CODES_V"; } }

        /// <summary>
        /// The same short key "cde" is used by the FENLADEX_CDE_PICKLIST_R field class.
        /// </summary>
        public override string TableShortKey { get { return "cde"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three are false, so the data layer treats the view as read-only even though audit
        /// columns are mapped below.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_CODES_V"; } }
        public override string LabelPlural { get { return "FENLADEX_CODES_V"; } }

        /// <summary>
        /// PK and LabelField read through Current, so the first read here also creates the shared
        /// instance.
        /// </summary>
        public override EntityField PK { get { return Current.cde_id; } }

        public override EntityField NaturalKeyField { get { return Current.cde_nk; } }

        public override EntityField LabelField { get { return Current.cde_label; } }

        /// <summary>
        /// Returns the shared list holding only the CDE_NK field, the same field that
        /// NaturalKeyField returns.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Each audit role returns one CDE_* column of Current; the update-side roles use the
        /// shorter UPDATED names, so AuditLastUpdatedBy reads CDE_UPDATED_BY.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.cde_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.cde_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.cde_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.cde_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.cde_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.cde_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.cde_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.cde_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.cde_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.cde_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.cde_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.cde_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.cde_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.cde_orig_system_reference; } }

        /// <summary>
        /// CDE_COLUMN_TYPE is the type field for the free columns and is not itself in the
        /// free-column list.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.cde_column_type; } }

        /// <summary>
        /// Each of the ten free-column names is this prefix followed by 1 to 10; CDE_COLUMN_TYPE
        /// also starts with it, so matching on the prefix alone also picks up the type column.
        /// </summary>
        public override string FreeColumnPrefix { get { return "CDE_COLUMN"; } }

        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            // Stays null until assigned through the protected setter; nothing in this class
            // assigns it.
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor reads Current by the exact upper-case name registered in the constructor,
        /// so renaming a column means changing both places.
        /// </summary>
        public EntityField cde_id { get { return Current["CDE_ID"]; } }

        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField cde_code { get { return Current["CDE_CODE"]; } }

        public EntityField cde_orig_system_reference { get { return Current["CDE_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField apn_deployed_flag { get { return Current["APN_DEPLOYED_FLAG"]; } }

        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_name { get { return Current["APN_NAME"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        public EntityField cde_column1 { get { return Current["CDE_COLUMN1"]; } }

        public EntityField cde_column10 { get { return Current["CDE_COLUMN10"]; } }

        public EntityField cde_column2 { get { return Current["CDE_COLUMN2"]; } }

        public EntityField cde_column3 { get { return Current["CDE_COLUMN3"]; } }

        public EntityField cde_column4 { get { return Current["CDE_COLUMN4"]; } }

        public EntityField cde_column5 { get { return Current["CDE_COLUMN5"]; } }

        public EntityField cde_column6 { get { return Current["CDE_COLUMN6"]; } }

        public EntityField cde_column7 { get { return Current["CDE_COLUMN7"]; } }

        public EntityField cde_column8 { get { return Current["CDE_COLUMN8"]; } }

        public EntityField cde_column9 { get { return Current["CDE_COLUMN9"]; } }

        public EntityField cde_column_type { get { return Current["CDE_COLUMN_TYPE"]; } }

        public EntityField cde_created_by { get { return Current["CDE_CREATED_BY"]; } }

        public EntityField cde_created_in { get { return Current["CDE_CREATED_IN"]; } }

        public EntityField cde_date_created { get { return Current["CDE_DATE_CREATED"]; } }

        public EntityField cde_date_intrf_created { get { return Current["CDE_DATE_INTRF_CREATED"]; } }

        public EntityField cde_date_intrf_last_updated { get { return Current["CDE_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField cde_date_last_updated { get { return Current["CDE_DATE_LAST_UPDATED"]; } }

        public EntityField cde_description { get { return Current["CDE_DESCRIPTION"]; } }

        public EntityField cde_documentation { get { return Current["CDE_DOCUMENTATION"]; } }

        public EntityField cde_icon_url { get { return Current["CDE_ICON_URL"]; } }

        public EntityField cde_label { get { return Current["CDE_LABEL"]; } }

        public EntityField cde_nk { get { return Current["CDE_NK"]; } }

        public EntityField cde_orig_system_group { get { return Current["CDE_ORIG_SYSTEM_GROUP"]; } }

        public EntityField cde_session_created { get { return Current["CDE_SESSION_CREATED"]; } }

        public EntityField cde_session_updated { get { return Current["CDE_SESSION_UPDATED"]; } }

        public EntityField cde_transaction_created { get { return Current["CDE_TRANSACTION_CREATED"]; } }

        public EntityField cde_transaction_updated { get { return Current["CDE_TRANSACTION_UPDATED"]; } }

        public EntityField cde_updated_by { get { return Current["CDE_UPDATED_BY"]; } }

        public EntityField cde_updated_in { get { return Current["CDE_UPDATED_IN"]; } }

        public EntityField man_apn_changes_allowed_flag { get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; } }
    }
}

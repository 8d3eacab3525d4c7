/*
 * Describes the read-only view FENLADEX_CURRENT_BLOCKING_LOCKS_R to the shared entity layer. The
 * constructor registers one EntityField per column under its upper-case name and leaves the
 * natural-key and free-field lists empty. Overrides and named getters read through the lazily
 * created shared instance Current. Only the primary key ID is mapped; the label, the natural key,
 * every audit role and the free-column settings return null.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexCurrentBlockingLocksR' (view FENLADEX_CURRENT_BLOCKING_LOCKS_R), as its entity and factory use them.
    /// </summary>
    public class FenladexCurrentBlockingLocksRFields : EntityFieldCollection
    {
        /// <summary>
        /// Backing store for Current; it is null until Current is first read.
        /// </summary>
        private static FenladexCurrentBlockingLocksRFields current;

        /// <summary>
        /// Empty natural-key list, which matches NaturalKeyField returning null.
        /// </summary>
        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Null until it is assigned through the protected setter of DefaultSelectFields; the
        /// constructor does not set it.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexCurrentBlockingLocksRFields()
        {
            // Registers each column under its exact upper-case name. The getters below look fields
            // up by these same strings, so a renamed column must change in both places. The
            // LCK_BL_ and LCK_WS_ columns form parallel sets, and only the BL set has a SID
            // column.
            foreach (string column in new string[] { "ID", "CODE", "LCK_BL_MACHINE", "LCK_BL_OSUSER", "LCK_BL_PROGRAM", "LCK_BL_SERIALHASH", "LCK_BL_SID", "LCK_BL_USERNAME", "LCK_BLOCKING_FLAG", "LCK_MODE_HELD", "LCK_MODE_REQUESTED", "LCK_OBJECT_NAME", "LCK_OBJECT_OWNER", "LCK_OBJECT_ROW_ID", "LCK_SQL_ADDRESS", "LCK_SQL_HASH_VALUE", "LCK_TYPE_CODE", "LCK_TYPE_DESCRIPTION", "LCK_WS_MACHINE", "LCK_WS_OSUSER", "LCK_WS_PROGRAM", "LCK_WS_SERIALHASH", "LCK_WS_USERNAME" })
            {
                this[column] = new EntityField(column);
            }

            // Both lists are created empty rather than left null, so NK and FreeFields return
            // empty lists.
            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// The first read constructs and stores the instance, and later reads return it. The
        /// overrides and getters use this shared instance even when they are called on one built
        /// with new.
        /// </summary>
        public static FenladexCurrentBlockingLocksRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexCurrentBlockingLocksRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_CURRENT_BLOCKING_LOCKS_R"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_CURRENT_BLOCKING_LOCKS_R"; } }

        public override string TableShortKey { get { return "lck"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three flags are false, so the view is declared read-only.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_CURRENT_BLOCKING_LOCKS_R"; } }
        public override string LabelPlural { get { return "FENLADEX_CURRENT_BLOCKING_LOCKS_R"; } }

        /// <summary>
        /// The primary key is the unprefixed ID column, while most other columns carry the LCK_
        /// prefix that matches TableShortKey.
        /// </summary>
        public override EntityField PK { get { return Current.id; } }

        public override EntityField NaturalKeyField { get { return null; } }

        public override EntityField LabelField { get { return null; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// No audit column is mapped. This role and each audit role below return null, as do
        /// FreeColumnType and FreeColumnPrefix.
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

        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each getter below indexes Current by the column's upper-case name string and returns the
        /// field the constructor registered under it.
        /// </summary>
        public EntityField id { get { return Current["ID"]; } }

        public EntityField code { get { return Current["CODE"]; } }

        public EntityField lck_bl_machine { get { return Current["LCK_BL_MACHINE"]; } }

        public EntityField lck_bl_osuser { get { return Current["LCK_BL_OSUSER"]; } }

        public EntityField lck_bl_program { get { return Current["LCK_BL_PROGRAM"]; } }

        public EntityField lck_bl_serialHash { get { return Current["LCK_BL_SERIALHASH"]; } }

        public EntityField lck_bl_sid { get { return Current["LCK_BL_SID"]; } }

        public EntityField lck_bl_username { get { return Current["LCK_BL_USERNAME"]; } }

        public EntityField lck_blocking_flag { get { return Current["LCK_BLOCKING_FLAG"]; } }

        public EntityField lck_mode_held { get { return Current["LCK_MODE_HELD"]; } }

        public EntityField lck_mode_requested { get { return Current["LCK_MODE_REQUESTED"]; } }

        public EntityField lck_object_name { get { return Current["LCK_OBJECT_NAME"]; } }

        public EntityField lck_object_owner { get { return Current["LCK_OBJECT_OWNER"]; } }

        public EntityField lck_object_row_id { get { return Current["LCK_OBJECT_ROW_ID"]; } }

        public EntityField lck_sql_address { get { return Current["LCK_SQL_ADDRESS"]; } }

        public EntityField lck_sql_hash_value { get { return Current["LCK_SQL_HASH_VALUE"]; } }

        public EntityField lck_type_code { get { return Current["LCK_TYPE_CODE"]; } }

        public EntityField lck_type_description { get { return Current["LCK_TYPE_DESCRIPTION"]; } }

        public EntityField lck_ws_machine { get { return Current["LCK_WS_MACHINE"]; } }

        public EntityField lck_ws_osuser { get { return Current["LCK_WS_OSUSER"]; } }

        public EntityField lck_ws_program { get { return Current["LCK_WS_PROGRAM"]; } }

        public EntityField lck_ws_serialHash { get { return Current["LCK_WS_SERIALHASH"]; } }

        public EntityField lck_ws_username { get { return Current["LCK_WS_USERNAME"]; } }
    }
}

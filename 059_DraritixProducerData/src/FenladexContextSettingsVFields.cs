/*
 * Describes the read-only view FENLADEX_CONTEXT_SETTINGS_V to the shared entity layer. The
 * constructor registers one EntityField per view column under its upper-case name, then groups the
 * natural-key and free columns into lists. A lazily created shared instance, reached through
 * Current, is what every override and named getter reads, so they return Current's field objects
 * even when called on an instance built with new. The overrides map the layer's fixed roles, such
 * as primary key, label and audit columns, onto particular columns. The three Can flags mark the
 * view as not insertable, updatable or deletable.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexContextSettingsV' (view FENLADEX_CONTEXT_SETTINGS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexContextSettingsVFields : EntityFieldCollection
    {
        /// <summary>
        /// Backing store for Current; it stays null until Current is first read.
        /// </summary>
        private static FenladexContextSettingsVFields current;

        /// <summary>
        /// Natural-key fields, built once in the constructor and returned by NK; here the list
        /// holds only CSG_NK.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// Free-column fields, built once in the constructor and returned by FreeFields.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Exposed through DefaultSelectFields; the constructor does not assign it, so it is null
        /// until something sets it through the protected setter.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexContextSettingsVFields()
        {
            // Registers each column of the view under its exact upper-case name. The named getters
            // further down look fields up by the same strings, so a column renamed here must be
            // renamed in its getter too.
            foreach (string column in new string[] { "CSG_ID", "USR_CODE", "CSG_ORIG_SYSTEM_REFERENCE", "ALE_ID", "ALE_USABLE_IN_UI_FLAG", "APN_CODE", "APN_DEPLOYED_FLAG", "APN_ID", "APN_NAME", "APN_PREFIX", "CSG_COLUMN1", "CSG_COLUMN10", "CSG_COLUMN2", "CSG_COLUMN3", "CSG_COLUMN4", "CSG_COLUMN5", "CSG_COLUMN6", "CSG_COLUMN7", "CSG_COLUMN8", "CSG_COLUMN9", "CSG_COLUMN_TYPE", "CSG_CONSECUTIVE_FAILED_LOGONS", "CSG_CREATED_BY", "CSG_CREATED_IN", "CSG_DATE_CREATED", "CSG_DATE_FIRST_LOGON", "CSG_DATE_INTRF_CREATED", "CSG_DATE_INTRF_LAST_UPDATED", "CSG_DATE_LAST_FAILED_LOGON", "CSG_DATE_LAST_LOGON", "CSG_DATE_LAST_UPDATED", "CSG_DATE_REPORTING", "CSG_LABEL", "CSG_NK", "CSG_ORIG_SYSTEM_GROUP", "CSG_SESSION_CREATED", "CSG_SESSION_UPDATED", "CSG_TRANSACTION_CREATED", "CSG_TRANSACTION_UPDATED", "CSG_UPDATED_BY", "CSG_UPDATED_IN", "LGE_CODE", "LGE_DESCRIPTION", "LGE_ID", "LGE_ORACLE_NLS_DATE_FORMAT", "LGE_ORACLE_NLS_LANGUAGE", "LGE_ORACLE_NLS_NUMERIC_CHARS", "LGE_ORACLE_NLS_TERRITORY", "USR_ID", "USR_LOGON_CODE", "USR_NAME" })
            {
                this[column] = new EntityField(column);
            }

            // Reads fields the loop just registered, so these two lines must stay after it. The
            // natural key is the single field CSG_NK, the same field NaturalKeyField returns.
            nk = new List<EntityField>(new EntityField[] { this["CSG_NK"] });
            // Lists CSG_COLUMN1 to CSG_COLUMN10 in string order, so CSG_COLUMN10 comes second.
            // CSG_COLUMN_TYPE also starts with the FreeColumnPrefix text but is left out here; it
            // is exposed as FreeColumnType instead.
            freeFields = new List<EntityField>(new EntityField[] { this["CSG_COLUMN1"], this["CSG_COLUMN10"], this["CSG_COLUMN2"], this["CSG_COLUMN3"], this["CSG_COLUMN4"], this["CSG_COLUMN5"], this["CSG_COLUMN6"], this["CSG_COLUMN7"], this["CSG_COLUMN8"], this["CSG_COLUMN9"] });
        }

        /// <summary>
        /// The first read constructs the instance and stores it in current, and later reads return
        /// that stored object. The constructor is public, so other instances can exist, but they
        /// hold fields that the overrides and getters never return.
        /// </summary>
        public static FenladexContextSettingsVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexContextSettingsVFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_CONTEXT_SETTINGS_V"; } }

        /// <summary>
        /// The time-travel name is the same view name that TableName returns.
        /// </summary>
        public override string TimeTravelTableName { get { return "FENLADEX_CONTEXT_SETTINGS_V"; } }

        /// <summary>
        /// The short key matches the prefix of the view's own columns, as in CSG_ID and CSG_NK; the
        /// other columns carry USR_, ALE_, APN_ and LGE_ prefixes instead.
        /// </summary>
        public override string TableShortKey { get { return "csg"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three flags are false, so the entity is declared not insertable, updatable or
        /// deletable.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_CONTEXT_SETTINGS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_CONTEXT_SETTINGS_V"; } }

        /// <summary>
        /// The primary key is CSG_ID. Like the properties below, it reads through Current rather
        /// than this instance.
        /// </summary>
        public override EntityField PK { get { return Current.csg_id; } }

        public override EntityField NaturalKeyField { get { return Current.csg_nk; } }

        /// <summary>
        /// CSG_LABEL serves as the label field.
        /// </summary>
        public override EntityField LabelField { get { return Current.csg_label; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// The audit roles from here on each point to a CSG_ column: creation date, place, user,
        /// transaction and session, then the matching last-update columns, the two CSG_DATE_INTRF_
        /// dates, and the original-system group and reference.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.csg_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.csg_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.csg_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.csg_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.csg_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.csg_date_last_updated; } }

        /// <summary>
        /// Last-updated-in maps to CSG_UPDATED_IN, a column without LAST in its name, unlike
        /// AuditDateLastUpdated.
        /// </summary>
        public override EntityField AuditLastUpdatedIn { get { return Current.csg_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.csg_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.csg_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.csg_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.csg_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.csg_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.csg_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.csg_orig_system_reference; } }

        /// <summary>
        /// The free-column type comes from CSG_COLUMN_TYPE, which is kept out of the free-field
        /// list even though it shares the prefix.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.csg_column_type; } }

        /// <summary>
        /// Prefix shared by the ten free columns, which are CSG_COLUMN followed by a number from 1
        /// to 10.
        /// </summary>
        public override string FreeColumnPrefix { get { return "CSG_COLUMN"; } }

        /// <summary>
        /// The getter returns the backing field as it is, with no fallback when it is null.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each named getter below indexes Current by the column's upper-case name. It returns the
        /// same EntityField object the constructor registered there, whichever instance it is
        /// called on.
        /// </summary>
        public EntityField csg_id { get { return Current["CSG_ID"]; } }

        public EntityField usr_code { get { return Current["USR_CODE"]; } }

        public EntityField csg_orig_system_reference { get { return Current["CSG_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField ale_id { get { return Current["ALE_ID"]; } }

        public EntityField ale_usable_in_ui_flag { get { return Current["ALE_USABLE_IN_UI_FLAG"]; } }

        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField apn_deployed_flag { get { return Current["APN_DEPLOYED_FLAG"]; } }

        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_name { get { return Current["APN_NAME"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        public EntityField csg_column1 { get { return Current["CSG_COLUMN1"]; } }

        public EntityField csg_column10 { get { return Current["CSG_COLUMN10"]; } }

        public EntityField csg_column2 { get { return Current["CSG_COLUMN2"]; } }

        public EntityField csg_column3 { get { return Current["CSG_COLUMN3"]; } }

        public EntityField csg_column4 { get { return Current["CSG_COLUMN4"]; } }

        public EntityField csg_column5 { get { return Current["CSG_COLUMN5"]; } }

        public EntityField csg_column6 { get { return Current["CSG_COLUMN6"]; } }

        public EntityField csg_column7 { get { return Current["CSG_COLUMN7"]; } }

        public EntityField csg_column8 { get { return Current["CSG_COLUMN8"]; } }

        public EntityField csg_column9 { get { return Current["CSG_COLUMN9"]; } }

        public EntityField csg_column_type { get { return Current["CSG_COLUMN_TYPE"]; } }

        public EntityField csg_consecutive_failed_logons { get { return Current["CSG_CONSECUTIVE_FAILED_LOGONS"]; } }

        public EntityField csg_created_by { get { return Current["CSG_CREATED_BY"]; } }

        public EntityField csg_created_in { get { return Current["CSG_CREATED_IN"]; } }

        public EntityField csg_date_created { get { return Current["CSG_DATE_CREATED"]; } }

        public EntityField csg_date_first_logon { get { return Current["CSG_DATE_FIRST_LOGON"]; } }

        public EntityField csg_date_intrf_created { get { return Current["CSG_DATE_INTRF_CREATED"]; } }

        public EntityField csg_date_intrf_last_updated { get { return Current["CSG_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField csg_date_last_failed_logon { get { return Current["CSG_DATE_LAST_FAILED_LOGON"]; } }

        public EntityField csg_date_last_logon { get { return Current["CSG_DATE_LAST_LOGON"]; } }

        public EntityField csg_date_last_updated { get { return Current["CSG_DATE_LAST_UPDATED"]; } }

        public EntityField csg_date_reporting { get { return Current["CSG_DATE_REPORTING"]; } }

        public EntityField csg_label { get { return Current["CSG_LABEL"]; } }

        public EntityField csg_nk { get { return Current["CSG_NK"]; } }

        public EntityField csg_orig_system_group { get { return Current["CSG_ORIG_SYSTEM_GROUP"]; } }

        public EntityField csg_session_created { get { return Current["CSG_SESSION_CREATED"]; } }

        public EntityField csg_session_updated { get { return Current["CSG_SESSION_UPDATED"]; } }

        public EntityField csg_transaction_created { get { return Current["CSG_TRANSACTION_CREATED"]; } }

        public EntityField csg_transaction_updated { get { return Current["CSG_TRANSACTION_UPDATED"]; } }

        public EntityField csg_updated_by { get { return Current["CSG_UPDATED_BY"]; } }

        public EntityField csg_updated_in { get { return Current["CSG_UPDATED_IN"]; } }

        public EntityField lge_code { get { return Current["LGE_CODE"]; } }

        public EntityField lge_description { get { return Current["LGE_DESCRIPTION"]; } }

        public EntityField lge_id { get { return Current["LGE_ID"]; } }

        public EntityField lge_oracle_nls_date_format { get { return Current["LGE_ORACLE_NLS_DATE_FORMAT"]; } }

        public EntityField lge_oracle_nls_language { get { return Current["LGE_ORACLE_NLS_LANGUAGE"]; } }

        public EntityField lge_oracle_nls_numeric_chars { get { return Current["LGE_ORACLE_NLS_NUMERIC_CHARS"]; } }

        public EntityField lge_oracle_nls_territory { get { return Current["LGE_ORACLE_NLS_TERRITORY"]; } }

        public EntityField usr_id { get { return Current["USR_ID"]; } }

        public EntityField usr_logon_code { get { return Current["USR_LOGON_CODE"]; } }

        public EntityField usr_name { get { return Current["USR_NAME"]; } }
    }
}

/*
 * Describes the columns of the FENLADEX_LANGUAGES_V view to the data layer. The constructor
 * registers one EntityField per column name, then builds the natural-key and free-field lists from
 * the entries it has just stored. The base-class overrides say which fields fill the key, label,
 * audit and free-column roles, and that the view takes no inserts, updates or deletes. Every role
 * property and lowercase accessor reads from the shared instance returned by Current, not from the
 * instance it is called on, so all callers see one set of field objects.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexLanguagesV' (view FENLADEX_LANGUAGES_V), as its entity and factory use them.
    /// </summary>
    public class FenladexLanguagesVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance behind Current; it stays null until Current, or any property that goes
        /// through it, is first read.
        /// </summary>
        private static FenladexLanguagesVFields current;

        /// <summary>
        /// Fields that form the natural key; here that is only LGE_NK, the same field
        /// NaturalKeyField returns.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// The ten free columns, kept in the text order of the column array, so LGE_COLUMN10 sits
        /// at index 1, ahead of LGE_COLUMN2.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Backing store for DefaultSelectFields; no code here assigns it, so it stays null until
        /// something sets it through the protected setter.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Public, so further instances can be built, but their role properties and accessors still
        /// answer from Current.
        /// </summary>
        public FenladexLanguagesVFields()
        {
            // Each name is both the lookup key and the column name given to its EntityField; the
            // accessors below look fields up by these exact strings.
            foreach (string column in new string[] { "LGE_ID", "LGE_CODE", "LGE_ORIG_SYSTEM_REFERENCE", "LGE_COLUMN1", "LGE_COLUMN10", "LGE_COLUMN2", "LGE_COLUMN3", "LGE_COLUMN4", "LGE_COLUMN5", "LGE_COLUMN6", "LGE_COLUMN7", "LGE_COLUMN8", "LGE_COLUMN9", "LGE_COLUMN_TYPE", "LGE_CREATED_BY", "LGE_CREATED_IN", "LGE_DATE_CREATED", "LGE_DATE_INTRF_CREATED", "LGE_DATE_INTRF_LAST_UPDATED", "LGE_DATE_LAST_UPDATED", "LGE_DESCRIPTION", "LGE_DESCRIPTION_I18N", "LGE_DOCUMENTATION", "LGE_LABEL", "LGE_NK", "LGE_ORACLE_NLS_DATE_FORMAT", "LGE_ORACLE_NLS_DATE_S_FORMAT", "LGE_ORACLE_NLS_DATE_T_FORMAT", "LGE_ORACLE_NLS_DATE_TS_FORMAT", "LGE_ORACLE_NLS_LANGUAGE", "LGE_ORACLE_NLS_NUMERIC_CHARS", "LGE_ORACLE_NLS_TERRITORY", "LGE_ORIG_SYSTEM_GROUP", "LGE_SESSION_CREATED", "LGE_SESSION_UPDATED", "LGE_TRANSACTION_CREATED", "LGE_TRANSACTION_UPDATED", "LGE_UPDATED_BY", "LGE_UPDATED_IN" })
            {
                this[column] = new EntityField(column);
            }

            // Must run after the loop, because it reads the entries the loop stored under their
            // column names.
            nk = new List<EntityField>(new EntityField[] { this["LGE_NK"] });
            freeFields = new List<EntityField>(new EntityField[] { this["LGE_COLUMN1"], this["LGE_COLUMN10"], this["LGE_COLUMN2"], this["LGE_COLUMN3"], this["LGE_COLUMN4"], this["LGE_COLUMN5"], this["LGE_COLUMN6"], this["LGE_COLUMN7"], this["LGE_COLUMN8"], this["LGE_COLUMN9"] });
        }

        /// <summary>
        /// Creates the shared instance on first access and returns that same instance afterwards.
        /// </summary>
        public static FenladexLanguagesVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexLanguagesVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// The same view name serves as both the normal and the time-travel table name.
        /// </summary>
        public override string TableName { get { return "FENLADEX_LANGUAGES_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_LANGUAGES_V"; } }

        /// <summary>
        /// The short key lge matches the LGE_ prefix carried by every column name above.
        /// </summary>
        public override string TableShortKey { get { return "lge"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three flags are false, which marks the view as read-only for this entity.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_LANGUAGES_V"; } }
        public override string LabelPlural { get { return "FENLADEX_LANGUAGES_V"; } }

        /// <summary>
        /// The primary key is LGE_ID, reached through Current's lge_id accessor.
        /// </summary>
        public override EntityField PK { get { return Current.lge_id; } }

        /// <summary>
        /// NaturalKeyField and NK both resolve to LGE_NK, so the natural key is one column.
        /// </summary>
        public override EntityField NaturalKeyField { get { return Current.lge_nk; } }

        public override EntityField LabelField { get { return Current.lge_label; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Each audit role maps to one LGE_ audit column; the created-in and last-updated-in roles
        /// use LGE_CREATED_IN and LGE_UPDATED_IN.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.lge_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.lge_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.lge_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.lge_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.lge_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.lge_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.lge_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.lge_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.lge_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.lge_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.lge_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.lge_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.lge_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.lge_orig_system_reference; } }

        /// <summary>
        /// LGE_COLUMN_TYPE starts with the free-column prefix below yet is not in FreeFields; it is
        /// reachable only through this role.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.lge_column_type; } }

        /// <summary>
        /// The prefix shared by the ten fields in FreeFields.
        /// </summary>
        public override string FreeColumnPrefix { get { return "LGE_COLUMN"; } }

        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor indexes Current by an uppercase column name that must match a string in
        /// the constructor's array exactly, so it returns the shared field even when called on
        /// another instance.
        /// </summary>
        public EntityField lge_id { get { return Current["LGE_ID"]; } }

        public EntityField lge_code { get { return Current["LGE_CODE"]; } }

        public EntityField lge_orig_system_reference { get { return Current["LGE_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField lge_column1 { get { return Current["LGE_COLUMN1"]; } }

        public EntityField lge_column10 { get { return Current["LGE_COLUMN10"]; } }

        public EntityField lge_column2 { get { return Current["LGE_COLUMN2"]; } }

        public EntityField lge_column3 { get { return Current["LGE_COLUMN3"]; } }

        public EntityField lge_column4 { get { return Current["LGE_COLUMN4"]; } }

        public EntityField lge_column5 { get { return Current["LGE_COLUMN5"]; } }

        public EntityField lge_column6 { get { return Current["LGE_COLUMN6"]; } }

        public EntityField lge_column7 { get { return Current["LGE_COLUMN7"]; } }

        public EntityField lge_column8 { get { return Current["LGE_COLUMN8"]; } }

        public EntityField lge_column9 { get { return Current["LGE_COLUMN9"]; } }

        public EntityField lge_column_type { get { return Current["LGE_COLUMN_TYPE"]; } }

        public EntityField lge_created_by { get { return Current["LGE_CREATED_BY"]; } }

        public EntityField lge_created_in { get { return Current["LGE_CREATED_IN"]; } }

        public EntityField lge_date_created { get { return Current["LGE_DATE_CREATED"]; } }

        public EntityField lge_date_intrf_created { get { return Current["LGE_DATE_INTRF_CREATED"]; } }

        public EntityField lge_date_intrf_last_updated { get { return Current["LGE_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField lge_date_last_updated { get { return Current["LGE_DATE_LAST_UPDATED"]; } }

        public EntityField lge_description { get { return Current["LGE_DESCRIPTION"]; } }

        public EntityField lge_description_i18n { get { return Current["LGE_DESCRIPTION_I18N"]; } }

        public EntityField lge_documentation { get { return Current["LGE_DOCUMENTATION"]; } }

        public EntityField lge_label { get { return Current["LGE_LABEL"]; } }

        /// <summary>
        /// This field is both the NaturalKeyField and the only member of NK.
        /// </summary>
        public EntityField lge_nk { get { return Current["LGE_NK"]; } }

        public EntityField lge_oracle_nls_date_format { get { return Current["LGE_ORACLE_NLS_DATE_FORMAT"]; } }

        public EntityField lge_oracle_nls_date_s_format { get { return Current["LGE_ORACLE_NLS_DATE_S_FORMAT"]; } }

        public EntityField lge_oracle_nls_date_t_format { get { return Current["LGE_ORACLE_NLS_DATE_T_FORMAT"]; } }

        public EntityField lge_oracle_nls_date_ts_format { get { return Current["LGE_ORACLE_NLS_DATE_TS_FORMAT"]; } }

        public EntityField lge_oracle_nls_language { get { return Current["LGE_ORACLE_NLS_LANGUAGE"]; } }

        public EntityField lge_oracle_nls_numeric_chars { get { return Current["LGE_ORACLE_NLS_NUMERIC_CHARS"]; } }

        public EntityField lge_oracle_nls_territory { get { return Current["LGE_ORACLE_NLS_TERRITORY"]; } }

        public EntityField lge_orig_system_group { get { return Current["LGE_ORIG_SYSTEM_GROUP"]; } }

        public EntityField lge_session_created { get { return Current["LGE_SESSION_CREATED"]; } }

        public EntityField lge_session_updated { get { return Current["LGE_SESSION_UPDATED"]; } }

        public EntityField lge_transaction_created { get { return Current["LGE_TRANSACTION_CREATED"]; } }

        public EntityField lge_transaction_updated { get { return Current["LGE_TRANSACTION_UPDATED"]; } }

        public EntityField lge_updated_by { get { return Current["LGE_UPDATED_BY"]; } }

        public EntityField lge_updated_in { get { return Current["LGE_UPDATED_IN"]; } }
    }
}

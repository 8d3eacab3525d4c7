/*
 * Describes the columns of the read-only view FENLADEX_SETTINGS_V as EntityField objects. It also
 * maps its STG_ columns onto the base class's key, label, audit and free-column roles. The
 * constructor registers every column first, then builds the natural-key and free-field lists from
 * those registered entries. All overrides and accessors read from the shared instance returned by
 * Current. A column rename therefore has to be made consistently in the name array, the list
 * construction and the matching accessor.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexSettingsV' (view FENLADEX_SETTINGS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexSettingsVFields : EntityFieldCollection
    {
        /// <summary>
        /// Holds the shared instance; Current fills it on the first read and it is null before
        /// that.
        /// </summary>
        private static FenladexSettingsVFields current;

        /// <summary>
        /// Holds the single STG_NK field, returned through NK.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// Holds the ten STG_COLUMN fields, returned through FreeFields.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Assigned only through the protected setter of DefaultSelectFields and never within this
        /// class, so it stays null until something calls that setter.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexSettingsVFields()
        {
            // The column names are also the indexer keys and the strings the accessors below read
            // back. The list has forty-six entries, made up of three LGE_ columns and forty-three
            // STG_ columns.
            foreach (string column in new string[] { "LGE_CODE", "LGE_DESCRIPTION", "LGE_ID", "STG_AUTHENTICATION_ORDER", "STG_COLUMN1", "STG_COLUMN10", "STG_COLUMN2", "STG_COLUMN3", "STG_COLUMN4", "STG_COLUMN5", "STG_COLUMN6", "STG_COLUMN7", "STG_COLUMN8", "STG_COLUMN9", "STG_COLUMN_TYPE", "STG_CREATED_BY", "STG_CREATED_IN", "STG_DATE_CREATED", "STG_DATE_INTRF_CREATED", "STG_DATE_INTRF_LAST_UPDATED", "STG_DATE_LAST_UPDATED", "STG_DOCUMENTATION", "STG_DUMMY", "STG_ID", "STG_LABEL", "STG_LDAP_DN", "STG_LDAP_DN_SYSTEM", "STG_LDAP_HOST", "STG_LDAP_PORT", "STG_LDAP_SSL_FLAG", "STG_LDAP_WALLET_FILE", "STG_LDAP_WALLET_PWD", "STG_LOGON_MESSAGE", "STG_MAX_AGE_PASSWORD_DAYS", "STG_NK", "STG_ORIG_SYSTEM_GROUP", "STG_ORIG_SYSTEM_REFERENCE", "STG_REGISTER_IAN_FLAG", "STG_REGISTER_TAN_FLAG", "STG_SESSION_CREATED", "STG_SESSION_UPDATED", "STG_SHARED_FLAG", "STG_TRANSACTION_CREATED", "STG_TRANSACTION_UPDATED", "STG_UPDATED_BY", "STG_UPDATED_IN" })
            {
                this[column] = new EntityField(column);
            }

            // This must run after the loop: this["STG_NK"] reads an entry the loop has just
            // registered, and building the list earlier would read a key not yet stored.
            nk = new List<EntityField>(new EntityField[] { this["STG_NK"] });
            // The free columns keep the order of the name array (1, 10, 2 through 9), not numeric
            // order. Any code that walks FreeFields by position sees STG_COLUMN10 second.
            freeFields = new List<EntityField>(new EntityField[] { this["STG_COLUMN1"], this["STG_COLUMN10"], this["STG_COLUMN2"], this["STG_COLUMN3"], this["STG_COLUMN4"], this["STG_COLUMN5"], this["STG_COLUMN6"], this["STG_COLUMN7"], this["STG_COLUMN8"], this["STG_COLUMN9"] });
        }

        /// <summary>
        /// Creates the instance on the first read and reuses it afterwards. Since every override
        /// reads through it, an instance made with the public constructor still returns the shared
        /// instance's fields and lists.
        /// </summary>
        public static FenladexSettingsVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexSettingsVFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_SETTINGS_V"; } }

        /// <summary>
        /// The time-travel name is the same view as TableName.
        /// </summary>
        public override string TimeTravelTableName { get { return "FENLADEX_SETTINGS_V"; } }

        public override string TableShortKey { get { return "stg"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three are false, so the entity is read-only against this view, even though it has
        /// audit columns.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_SETTINGS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_SETTINGS_V"; } }

        /// <summary>
        /// The primary key is STG_ID, not LGE_ID, even though both ID columns are registered.
        /// </summary>
        public override EntityField PK { get { return Current.stg_id; } }

        /// <summary>
        /// The natural-key field is the same STG_NK entry that the nk list holds, so
        /// NaturalKeyField and NK agree.
        /// </summary>
        public override EntityField NaturalKeyField { get { return Current.stg_nk; } }

        public override EntityField LabelField { get { return Current.stg_label; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Unlike the other views, each audit role maps to a real STG_ column. Note that "last
        /// updated in" and "last updated by" use STG_UPDATED_IN and STG_UPDATED_BY, and the session
        /// and transaction roles use the *_UPDATED columns.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.stg_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.stg_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.stg_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.stg_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.stg_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.stg_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.stg_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.stg_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.stg_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.stg_session_updated; } }

        /// <summary>
        /// The interface audit roles use the abbreviated INTRF column names.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated { get { return Current.stg_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.stg_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.stg_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.stg_orig_system_reference; } }

        /// <summary>
        /// STG_COLUMN_TYPE is the type column for the free columns, but it is not itself in
        /// freeFields.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.stg_column_type; } }

        /// <summary>
        /// The prefix is exactly the common start of the ten free-column names; for example,
        /// "STG_COLUMN" + "7" gives the key of stg_column7.
        /// </summary>
        public override string FreeColumnPrefix { get { return "STG_COLUMN"; } }

        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor indexes Current by column name, so it returns the object registered in the
        /// shared instance's constructor. The key, label, audit and free-column overrides above all
        /// resolve through these accessors.
        /// </summary>
        public EntityField lge_code { get { return Current["LGE_CODE"]; } }

        public EntityField lge_description { get { return Current["LGE_DESCRIPTION"]; } }

        public EntityField lge_id { get { return Current["LGE_ID"]; } }

        public EntityField stg_authentication_order { get { return Current["STG_AUTHENTICATION_ORDER"]; } }

        /// <summary>
        /// stg_column1 to stg_column10 return the same objects that freeFields holds, because both
        /// read the shared instance's indexer entries.
        /// </summary>
        public EntityField stg_column1 { get { return Current["STG_COLUMN1"]; } }

        public EntityField stg_column10 { get { return Current["STG_COLUMN10"]; } }

        public EntityField stg_column2 { get { return Current["STG_COLUMN2"]; } }

        public EntityField stg_column3 { get { return Current["STG_COLUMN3"]; } }

        public EntityField stg_column4 { get { return Current["STG_COLUMN4"]; } }

        public EntityField stg_column5 { get { return Current["STG_COLUMN5"]; } }

        public EntityField stg_column6 { get { return Current["STG_COLUMN6"]; } }

        public EntityField stg_column7 { get { return Current["STG_COLUMN7"]; } }

        public EntityField stg_column8 { get { return Current["STG_COLUMN8"]; } }

        public EntityField stg_column9 { get { return Current["STG_COLUMN9"]; } }

        public EntityField stg_column_type { get { return Current["STG_COLUMN_TYPE"]; } }

        public EntityField stg_created_by { get { return Current["STG_CREATED_BY"]; } }

        public EntityField stg_created_in { get { return Current["STG_CREATED_IN"]; } }

        public EntityField stg_date_created { get { return Current["STG_DATE_CREATED"]; } }

        public EntityField stg_date_intrf_created { get { return Current["STG_DATE_INTRF_CREATED"]; } }

        public EntityField stg_date_intrf_last_updated { get { return Current["STG_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField stg_date_last_updated { get { return Current["STG_DATE_LAST_UPDATED"]; } }

        public EntityField stg_documentation { get { return Current["STG_DOCUMENTATION"]; } }

        public EntityField stg_dummy { get { return Current["STG_DUMMY"]; } }

        public EntityField stg_id { get { return Current["STG_ID"]; } }

        public EntityField stg_label { get { return Current["STG_LABEL"]; } }

        public EntityField stg_ldap_dn { get { return Current["STG_LDAP_DN"]; } }

        public EntityField stg_ldap_dn_system { get { return Current["STG_LDAP_DN_SYSTEM"]; } }

        public EntityField stg_ldap_host { get { return Current["STG_LDAP_HOST"]; } }

        public EntityField stg_ldap_port { get { return Current["STG_LDAP_PORT"]; } }

        public EntityField stg_ldap_ssl_flag { get { return Current["STG_LDAP_SSL_FLAG"]; } }

        public EntityField stg_ldap_wallet_file { get { return Current["STG_LDAP_WALLET_FILE"]; } }

        public EntityField stg_ldap_wallet_pwd { get { return Current["STG_LDAP_WALLET_PWD"]; } }

        public EntityField stg_logon_message { get { return Current["STG_LOGON_MESSAGE"]; } }

        public EntityField stg_max_age_password_days { get { return Current["STG_MAX_AGE_PASSWORD_DAYS"]; } }

        /// <summary>
        /// This accessor backs NaturalKeyField and returns the same object that the constructor put
        /// into nk.
        /// </summary>
        public EntityField stg_nk { get { return Current["STG_NK"]; } }

        public EntityField stg_orig_system_group { get { return Current["STG_ORIG_SYSTEM_GROUP"]; } }

        public EntityField stg_orig_system_reference { get { return Current["STG_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField stg_register_ian_flag { get { return Current["STG_REGISTER_IAN_FLAG"]; } }

        public EntityField stg_register_tan_flag { get { return Current["STG_REGISTER_TAN_FLAG"]; } }

        public EntityField stg_session_created { get { return Current["STG_SESSION_CREATED"]; } }

        public EntityField stg_session_updated { get { return Current["STG_SESSION_UPDATED"]; } }

        public EntityField stg_shared_flag { get { return Current["STG_SHARED_FLAG"]; } }

        public EntityField stg_transaction_created { get { return Current["STG_TRANSACTION_CREATED"]; } }

        public EntityField stg_transaction_updated { get { return Current["STG_TRANSACTION_UPDATED"]; } }

        public EntityField stg_updated_by { get { return Current["STG_UPDATED_BY"]; } }

        public EntityField stg_updated_in { get { return Current["STG_UPDATED_IN"]; } }
    }
}

/*
 * Describes the read-only view FENLADEX_USERS_V. The constructor registers one EntityField per
 * column under its upper-case name, then builds the natural-key list from USR_NK and the
 * free-column list from USR_COLUMN1 to USR_COLUMN10. The overrides map keys, label, audit roles
 * and free columns onto those fields, always through the shared instance from Current. The
 * lower-case properties are the name lookups those overrides use, and FenladexUserRolesVRelations
 * joins on usr_id from this class.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexUsersV' (view FENLADEX_USERS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexUsersVFields : EntityFieldCollection
    {
        /// <summary>
        /// Null until the first read of Current builds and stores the instance.
        /// </summary>
        private static FenladexUsersVFields current;

        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// The constructor is public, but every member that returns a field reads Current, so a
        /// separately built instance still returns the shared instance's fields.
        /// </summary>
        public FenladexUsersVFields()
        {
            // The names here must match the strings used by the lookups below and by the column
            // properties at the end.
            foreach (string column in new string[] { "USR_CODE", "USR_COLUMN1", "USR_COLUMN10", "USR_COLUMN2", "USR_COLUMN3", "USR_COLUMN4", "USR_COLUMN5", "USR_COLUMN6", "USR_COLUMN7", "USR_COLUMN8", "USR_COLUMN9", "USR_COLUMN_TYPE", "USR_CREATED_BY", "USR_CREATED_IN", "USR_DATE_CREATED", "USR_DATE_INTRF_CREATED", "USR_DATE_INTRF_LAST_UPDATED", "USR_DATE_LAST_UPDATED", "USR_DATE_PASSWORD_L_CHANGE", "USR_DOCUMENTATION", "USR_EMAIL_ADDRESS", "USR_ID", "USR_LABEL", "USR_LDAP_USER", "USR_LOGON_CODE", "USR_NAME", "USR_NK", "USR_ORIG_SYSTEM_GROUP", "USR_ORIG_SYSTEM_REFERENCE", "USR_PASSWORD", "USR_PHONE_NUMBER", "USR_SESSION_CREATED", "USR_SESSION_UPDATED", "USR_TRANSACTION_CREATED", "USR_TRANSACTION_UPDATED", "USR_UPDATED_BY", "USR_UPDATED_IN" })
            {
                this[column] = new EntityField(column);
            }

            // USR_NK alone forms the natural key, the same field that NaturalKeyField returns.
            nk = new List<EntityField>(new EntityField[] { this["USR_NK"] });
            // The list is in string order, so USR_COLUMN10 is at index 1 and USR_COLUMN2 at index
            // 2; past the first entry, position n-1 does not hold column n.
            freeFields = new List<EntityField>(new EntityField[] { this["USR_COLUMN1"], this["USR_COLUMN10"], this["USR_COLUMN2"], this["USR_COLUMN3"], this["USR_COLUMN4"], this["USR_COLUMN5"], this["USR_COLUMN6"], this["USR_COLUMN7"], this["USR_COLUMN8"], this["USR_COLUMN9"] });
        }

        /// <summary>
        /// The first read runs the constructor; every later read returns the same object.
        /// </summary>
        public static FenladexUsersVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexUsersVFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_USERS_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_USERS_V"; } }

        /// <summary>
        /// The short key "usr" matches the prefix of every registered column.
        /// </summary>
        public override string TableShortKey { get { return "usr"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// Insert, update and delete are all reported as not allowed for this view.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_USERS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_USERS_V"; } }

        /// <summary>
        /// USR_ID is the primary key; USR_CODE and USR_LOGON_CODE are plain columns and take no key
        /// role here.
        /// </summary>
        public override EntityField PK { get { return Current.usr_id; } }

        public override EntityField NaturalKeyField { get { return Current.usr_nk; } }

        public override EntityField LabelField { get { return Current.usr_label; } }

        /// <summary>
        /// Returns the shared list itself, so changing its contents changes NK for every caller;
        /// FreeFields behaves the same way.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Each audit role maps to a USR_ column. The last-updated-in and last-updated-by roles use
        /// USR_UPDATED_IN and USR_UPDATED_BY, and USR_DATE_PASSWORD_L_CHANGE takes no audit role.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.usr_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.usr_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.usr_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.usr_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.usr_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.usr_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.usr_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.usr_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.usr_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.usr_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.usr_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.usr_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.usr_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.usr_orig_system_reference; } }

        /// <summary>
        /// Free-column names are the prefix plus a number: "USR_COLUMN" plus "3" gives USR_COLUMN3.
        /// USR_COLUMN_TYPE also starts with FreeColumnPrefix but is not one of the ten free fields.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.usr_column_type; } }

        public override string FreeColumnPrefix { get { return "USR_COLUMN"; } }

        /// <summary>
        /// Nothing here assigns defaultSelectFields, so the getter returns null until the protected
        /// setter is used.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each property looks its field up by name in Current, so every reader shares the field
        /// objects that the shared instance's constructor registered.
        /// </summary>
        public EntityField usr_code { get { return Current["USR_CODE"]; } }

        public EntityField usr_column1 { get { return Current["USR_COLUMN1"]; } }

        public EntityField usr_column10 { get { return Current["USR_COLUMN10"]; } }

        public EntityField usr_column2 { get { return Current["USR_COLUMN2"]; } }

        public EntityField usr_column3 { get { return Current["USR_COLUMN3"]; } }

        public EntityField usr_column4 { get { return Current["USR_COLUMN4"]; } }

        public EntityField usr_column5 { get { return Current["USR_COLUMN5"]; } }

        public EntityField usr_column6 { get { return Current["USR_COLUMN6"]; } }

        public EntityField usr_column7 { get { return Current["USR_COLUMN7"]; } }

        public EntityField usr_column8 { get { return Current["USR_COLUMN8"]; } }

        public EntityField usr_column9 { get { return Current["USR_COLUMN9"]; } }

        public EntityField usr_column_type { get { return Current["USR_COLUMN_TYPE"]; } }

        public EntityField usr_created_by { get { return Current["USR_CREATED_BY"]; } }

        public EntityField usr_created_in { get { return Current["USR_CREATED_IN"]; } }

        public EntityField usr_date_created { get { return Current["USR_DATE_CREATED"]; } }

        public EntityField usr_date_intrf_created { get { return Current["USR_DATE_INTRF_CREATED"]; } }

        public EntityField usr_date_intrf_last_updated { get { return Current["USR_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField usr_date_last_updated { get { return Current["USR_DATE_LAST_UPDATED"]; } }

        public EntityField usr_date_password_l_change { get { return Current["USR_DATE_PASSWORD_L_CHANGE"]; } }

        public EntityField usr_documentation { get { return Current["USR_DOCUMENTATION"]; } }

        public EntityField usr_email_address { get { return Current["USR_EMAIL_ADDRESS"]; } }

        public EntityField usr_id { get { return Current["USR_ID"]; } }

        public EntityField usr_label { get { return Current["USR_LABEL"]; } }

        public EntityField usr_ldap_user { get { return Current["USR_LDAP_USER"]; } }

        public EntityField usr_logon_code { get { return Current["USR_LOGON_CODE"]; } }

        public EntityField usr_name { get { return Current["USR_NAME"]; } }

        public EntityField usr_nk { get { return Current["USR_NK"]; } }

        public EntityField usr_orig_system_group { get { return Current["USR_ORIG_SYSTEM_GROUP"]; } }

        public EntityField usr_orig_system_reference { get { return Current["USR_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField usr_password { get { return Current["USR_PASSWORD"]; } }

        public EntityField usr_phone_number { get { return Current["USR_PHONE_NUMBER"]; } }

        public EntityField usr_session_created { get { return Current["USR_SESSION_CREATED"]; } }

        public EntityField usr_session_updated { get { return Current["USR_SESSION_UPDATED"]; } }

        public EntityField usr_transaction_created { get { return Current["USR_TRANSACTION_CREATED"]; } }

        public EntityField usr_transaction_updated { get { return Current["USR_TRANSACTION_UPDATED"]; } }

        public EntityField usr_updated_by { get { return Current["USR_UPDATED_BY"]; } }

        public EntityField usr_updated_in { get { return Current["USR_UPDATED_IN"]; } }
    }
}

/*
 * Describes the columns of the FENLADEX_ATTRIBUTE_RULES_V view as EntityField objects and reports
 * its name, keys, label, audit columns and free columns to the entity framework. The constructor
 * registers one field per column name, then builds the natural key list and the free column list
 * from those registered fields. A lazily created shared instance, Current, backs every key, audit
 * and named field property, so reading them on any instance returns the shared instance's fields.
 * The metadata marks the view as not insertable, updatable or deletable.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexAttributeRulesV' (view FENLADEX_ATTRIBUTE_RULES_V), as its entity and factory use them.
    /// </summary>
    public class FenladexAttributeRulesVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance, null until the first read of Current and reused after that.
        /// </summary>
        private static FenladexAttributeRulesVFields current;

        /// <summary>
        /// Natural key list; it holds only the ARE_NK field.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// The ten ARE_COLUMN fields, kept in the order the constructor lists them.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// This class's constructor never sets it, so DefaultSelectFields returns null until its
        /// protected setter is called.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// The constructor is public, so more than one instance can exist, but the key, audit and
        /// named properties of any instance still read from Current.
        /// </summary>
        public FenladexAttributeRulesVFields()
        {
            // The strings in this array are the keys that the indexer and every named property
            // below look up, so a new column needs both an entry here and a property, and a
            // renamed column must change in both places.
            foreach (string column in new string[] { "ARE_ACTION_MOMENT_IND", "ARE_EVENT_IND", "ARE_ID", "APN_CODE", "TBE_CODE", "ARE_CODE", "ARE_ORIG_SYSTEM_REFERENCE", "APN_DEPLOYED_FLAG", "APN_ID", "APN_NAME", "APN_PREFIX", "ARE_ACTION_IND", "ARE_ACTION_SPECIFICATION", "ARE_ACTION_SPECIFICATION_L", "ARE_AUTOCOMPLETED_FLAG", "ARE_COLUMN1", "ARE_COLUMN10", "ARE_COLUMN2", "ARE_COLUMN3", "ARE_COLUMN4", "ARE_COLUMN5", "ARE_COLUMN6", "ARE_COLUMN7", "ARE_COLUMN8", "ARE_COLUMN9", "ARE_COLUMN_TYPE", "ARE_CONSTRAINT_SPECIFICATION", "ARE_CONSTRAINT_SPECIFICATION_L", "ARE_CREATE_FLAG", "ARE_CREATED_BY", "ARE_CREATED_IN", "ARE_DATE_CREATED", "ARE_DATE_INTRF_CREATED", "ARE_DATE_INTRF_LAST_UPDATED", "ARE_DATE_LAST_UPDATED", "ARE_DOCUMENTATION", "ARE_DOCUMENTATION_I18N", "ARE_DOCUMENTATION_L", "ARE_DOCUMENTATION_L_I18N", "ARE_LABEL", "ARE_MESSAGE_PARAMETER1", "ARE_MESSAGE_PARAMETER2", "ARE_MESSAGE_PARAMETER3", "ARE_MESSAGE_PARAMETER4", "ARE_MESSAGE_PARAMETER5", "ARE_NK", "ARE_ORIG_SYSTEM_GROUP", "ARE_SESSION_CREATED", "ARE_SESSION_UPDATED", "ARE_SORTING_ORDER", "ARE_TRANSACTION_CREATED", "ARE_TRANSACTION_UPDATED", "ARE_UPDATED_BY", "ARE_UPDATED_IN", "ARE_USER_MESSAGE", "ARE_USER_MESSAGE_I18N", "ARE_USER_MESSAGE_L", "ARE_USER_MESSAGE_L_I18N", "LAT_CODE", "LAT_ICON_URL", "LAT_LABEL", "LAY_CODE", "LAY_ICON_URL", "LAY_LABEL", "LEY_CODE", "LEY_ICON_URL", "LEY_LABEL", "MAN_APN_CHANGES_ALLOWED_FLAG", "TBE_ATTACH_DOCUMENTS_FLAG", "TBE_CREATE_FLAG", "TBE_DATA_IND", "TBE_DEFAULT_REF_COLUMNS", "TBE_DEFINITION", "TBE_DERIVED_FLAG", "TBE_EXAMPLE", "TBE_GRANT_DELETE_FLAG", "TBE_GRANT_INSERT_FLAG", "TBE_GRANT_SELECT_FLAG", "TBE_GRANT_UPDATE_FLAG", "TBE_ID", "TBE_IS_INTERFACE_FLAG", "TBE_LABEL_PLURAL", "TBE_LABEL_PLURAL_REF", "TBE_LABEL_SINGULAR", "TBE_LABEL_SINGULAR_REF", "TBE_NAME", "TBE_PARTITION_FLAG" })
            {
                this[column] = new EntityField(column);
            }

            // Uses this[...] rather than the are_nk property because that property goes through
            // Current. While Current's getter is still running this constructor, the static field
            // is still null, so the getter would start another construction and recurse without
            // end.
            nk = new List<EntityField>(new EntityField[] { this["ARE_NK"] });
            // The fields are in string order, so ARE_COLUMN10 sits at index 1, before ARE_COLUMN2.
            // Code that reads this list by position must allow for that.
            freeFields = new List<EntityField>(new EntityField[] { this["ARE_COLUMN1"], this["ARE_COLUMN10"], this["ARE_COLUMN2"], this["ARE_COLUMN3"], this["ARE_COLUMN4"], this["ARE_COLUMN5"], this["ARE_COLUMN6"], this["ARE_COLUMN7"], this["ARE_COLUMN8"], this["ARE_COLUMN9"] });
        }

        public static FenladexAttributeRulesVFields Current
        {
            get
            {
                // The static field is assigned only after the constructor returns, so the first
                // read builds the instance and later reads return that same object.
                if (current == null)
                {
                    current = new FenladexAttributeRulesVFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_ATTRIBUTE_RULES_V"; } }

        /// <summary>
        /// Returns the same name as TableName.
        /// </summary>
        public override string TimeTravelTableName { get { return "FENLADEX_ATTRIBUTE_RULES_V"; } }

        /// <summary>
        /// Matches the ARE_ prefix that most of this view's own columns carry.
        /// </summary>
        public override string TableShortKey { get { return "are"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three return false, so the metadata reports the view as read only.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        /// <summary>
        /// Both labels are just the view name.
        /// </summary>
        public override string LabelSingular { get { return "FENLADEX_ATTRIBUTE_RULES_V"; } }
        public override string LabelPlural { get { return "FENLADEX_ATTRIBUTE_RULES_V"; } }

        /// <summary>
        /// PK, NaturalKeyField and LabelField resolve to ARE_ID, ARE_NK and ARE_LABEL.
        /// </summary>
        public override EntityField PK { get { return Current.are_id; } }

        public override EntityField NaturalKeyField { get { return Current.are_nk; } }

        public override EntityField LabelField { get { return Current.are_label; } }

        /// <summary>
        /// Returns Current's List object itself rather than a copy. A caller that adds to it or
        /// removes from it changes the key list that every user of this metadata sees.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        /// <summary>
        /// The same applies here: the list returned is the shared, changeable free field list.
        /// </summary>
        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Several audit properties map onto columns whose names differ from the property names.
        /// For example, AuditLastUpdatedIn reads ARE_UPDATED_IN and AuditTransactionLastUpdated
        /// reads ARE_TRANSACTION_UPDATED.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.are_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.are_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.are_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.are_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.are_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.are_date_last_updated; } }

        public override EntityField AuditLastUpdatedIn { get { return Current.are_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.are_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.are_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.are_session_updated; } }

        public override EntityField AuditDateInterfaceCreated { get { return Current.are_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.are_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.are_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.are_orig_system_reference; } }

        /// <summary>
        /// ARE_COLUMN_TYPE begins with FreeColumnPrefix, but it is not in the free field list.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.are_column_type; } }

        /// <summary>
        /// The ten free columns share this prefix, and so does ARE_COLUMN_TYPE.
        /// </summary>
        public override string FreeColumnPrefix { get { return "ARE_COLUMN"; } }

        /// <summary>
        /// This is the only overridden property that reads this instance's own state instead of
        /// Current's.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each named property returns Current's field for the column string it gives. That string
        /// must match an entry in the constructor's array letter for letter.
        /// </summary>
        public EntityField are_action_moment_ind { get { return Current["ARE_ACTION_MOMENT_IND"]; } }

        public EntityField are_event_ind { get { return Current["ARE_EVENT_IND"]; } }

        /// <summary>
        /// This is the field that PK returns.
        /// </summary>
        public EntityField are_id { get { return Current["ARE_ID"]; } }

        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField tbe_code { get { return Current["TBE_CODE"]; } }

        public EntityField are_code { get { return Current["ARE_CODE"]; } }

        public EntityField are_orig_system_reference { get { return Current["ARE_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField apn_deployed_flag { get { return Current["APN_DEPLOYED_FLAG"]; } }

        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_name { get { return Current["APN_NAME"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        public EntityField are_action_ind { get { return Current["ARE_ACTION_IND"]; } }

        public EntityField are_action_specification { get { return Current["ARE_ACTION_SPECIFICATION"]; } }

        public EntityField are_action_specification_l { get { return Current["ARE_ACTION_SPECIFICATION_L"]; } }

        public EntityField are_autocompleted_flag { get { return Current["ARE_AUTOCOMPLETED_FLAG"]; } }

        /// <summary>
        /// The free column properties follow the same string order as the free field list.
        /// </summary>
        public EntityField are_column1 { get { return Current["ARE_COLUMN1"]; } }

        public EntityField are_column10 { get { return Current["ARE_COLUMN10"]; } }

        public EntityField are_column2 { get { return Current["ARE_COLUMN2"]; } }

        public EntityField are_column3 { get { return Current["ARE_COLUMN3"]; } }

        public EntityField are_column4 { get { return Current["ARE_COLUMN4"]; } }

        public EntityField are_column5 { get { return Current["ARE_COLUMN5"]; } }

        public EntityField are_column6 { get { return Current["ARE_COLUMN6"]; } }

        public EntityField are_column7 { get { return Current["ARE_COLUMN7"]; } }

        public EntityField are_column8 { get { return Current["ARE_COLUMN8"]; } }

        public EntityField are_column9 { get { return Current["ARE_COLUMN9"]; } }

        /// <summary>
        /// This is the field that FreeColumnType returns.
        /// </summary>
        public EntityField are_column_type { get { return Current["ARE_COLUMN_TYPE"]; } }

        public EntityField are_constraint_specification { get { return Current["ARE_CONSTRAINT_SPECIFICATION"]; } }

        public EntityField are_constraint_specification_l { get { return Current["ARE_CONSTRAINT_SPECIFICATION_L"]; } }

        public EntityField are_create_flag { get { return Current["ARE_CREATE_FLAG"]; } }

        public EntityField are_created_by { get { return Current["ARE_CREATED_BY"]; } }

        public EntityField are_created_in { get { return Current["ARE_CREATED_IN"]; } }

        public EntityField are_date_created { get { return Current["ARE_DATE_CREATED"]; } }

        public EntityField are_date_intrf_created { get { return Current["ARE_DATE_INTRF_CREATED"]; } }

        public EntityField are_date_intrf_last_updated { get { return Current["ARE_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField are_date_last_updated { get { return Current["ARE_DATE_LAST_UPDATED"]; } }

        public EntityField are_documentation { get { return Current["ARE_DOCUMENTATION"]; } }

        public EntityField are_documentation_i18n { get { return Current["ARE_DOCUMENTATION_I18N"]; } }

        public EntityField are_documentation_l { get { return Current["ARE_DOCUMENTATION_L"]; } }

        public EntityField are_documentation_l_i18n { get { return Current["ARE_DOCUMENTATION_L_I18N"]; } }

        public EntityField are_label { get { return Current["ARE_LABEL"]; } }

        public EntityField are_message_parameter1 { get { return Current["ARE_MESSAGE_PARAMETER1"]; } }

        public EntityField are_message_parameter2 { get { return Current["ARE_MESSAGE_PARAMETER2"]; } }

        public EntityField are_message_parameter3 { get { return Current["ARE_MESSAGE_PARAMETER3"]; } }

        public EntityField are_message_parameter4 { get { return Current["ARE_MESSAGE_PARAMETER4"]; } }

        public EntityField are_message_parameter5 { get { return Current["ARE_MESSAGE_PARAMETER5"]; } }

        /// <summary>
        /// This is the field that NaturalKeyField returns, and the only member of the nk list.
        /// </summary>
        public EntityField are_nk { get { return Current["ARE_NK"]; } }

        public EntityField are_orig_system_group { get { return Current["ARE_ORIG_SYSTEM_GROUP"]; } }

        public EntityField are_session_created { get { return Current["ARE_SESSION_CREATED"]; } }

        public EntityField are_session_updated { get { return Current["ARE_SESSION_UPDATED"]; } }

        public EntityField are_sorting_order { get { return Current["ARE_SORTING_ORDER"]; } }

        public EntityField are_transaction_created { get { return Current["ARE_TRANSACTION_CREATED"]; } }

        public EntityField are_transaction_updated { get { return Current["ARE_TRANSACTION_UPDATED"]; } }

        public EntityField are_updated_by { get { return Current["ARE_UPDATED_BY"]; } }

        public EntityField are_updated_in { get { return Current["ARE_UPDATED_IN"]; } }

        public EntityField are_user_message { get { return Current["ARE_USER_MESSAGE"]; } }

        public EntityField are_user_message_i18n { get { return Current["ARE_USER_MESSAGE_I18N"]; } }

        public EntityField are_user_message_l { get { return Current["ARE_USER_MESSAGE_L"]; } }

        public EntityField are_user_message_l_i18n { get { return Current["ARE_USER_MESSAGE_L_I18N"]; } }

        /// <summary>
        /// The LAT_, LAY_ and LEY_ columns, like the APN_, MAN_ and TBE_ ones, have no key, label,
        /// audit or free column role here. Only these properties and the indexer reach them.
        /// </summary>
        public EntityField lat_code { get { return Current["LAT_CODE"]; } }

        public EntityField lat_icon_url { get { return Current["LAT_ICON_URL"]; } }

        public EntityField lat_label { get { return Current["LAT_LABEL"]; } }

        public EntityField lay_code { get { return Current["LAY_CODE"]; } }

        public EntityField lay_icon_url { get { return Current["LAY_ICON_URL"]; } }

        public EntityField lay_label { get { return Current["LAY_LABEL"]; } }

        public EntityField ley_code { get { return Current["LEY_CODE"]; } }

        public EntityField ley_icon_url { get { return Current["LEY_ICON_URL"]; } }

        public EntityField ley_label { get { return Current["LEY_LABEL"]; } }

        public EntityField man_apn_changes_allowed_flag { get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; } }

        public EntityField tbe_attach_documents_flag { get { return Current["TBE_ATTACH_DOCUMENTS_FLAG"]; } }

        public EntityField tbe_create_flag { get { return Current["TBE_CREATE_FLAG"]; } }

        public EntityField tbe_data_ind { get { return Current["TBE_DATA_IND"]; } }

        public EntityField tbe_default_ref_columns { get { return Current["TBE_DEFAULT_REF_COLUMNS"]; } }

        public EntityField tbe_definition { get { return Current["TBE_DEFINITION"]; } }

        public EntityField tbe_derived_flag { get { return Current["TBE_DERIVED_FLAG"]; } }

        public EntityField tbe_example { get { return Current["TBE_EXAMPLE"]; } }

        public EntityField tbe_grant_delete_flag { get { return Current["TBE_GRANT_DELETE_FLAG"]; } }

        public EntityField tbe_grant_insert_flag { get { return Current["TBE_GRANT_INSERT_FLAG"]; } }

        public EntityField tbe_grant_select_flag { get { return Current["TBE_GRANT_SELECT_FLAG"]; } }

        public EntityField tbe_grant_update_flag { get { return Current["TBE_GRANT_UPDATE_FLAG"]; } }

        /// <summary>
        /// TBE_ID is a plain field here, not one of this view's keys.
        /// </summary>
        public EntityField tbe_id { get { return Current["TBE_ID"]; } }

        public EntityField tbe_is_interface_flag { get { return Current["TBE_IS_INTERFACE_FLAG"]; } }

        public EntityField tbe_label_plural { get { return Current["TBE_LABEL_PLURAL"]; } }

        public EntityField tbe_label_plural_ref { get { return Current["TBE_LABEL_PLURAL_REF"]; } }

        public EntityField tbe_label_singular { get { return Current["TBE_LABEL_SINGULAR"]; } }

        public EntityField tbe_label_singular_ref { get { return Current["TBE_LABEL_SINGULAR_REF"]; } }

        public EntityField tbe_name { get { return Current["TBE_NAME"]; } }

        public EntityField tbe_partition_flag { get { return Current["TBE_PARTITION_FLAG"]; } }
    }
}

/*
 * Describes the columns of the read-only view FENLADEX_REF_CONSTRAINTS_VV_R as EntityField
 * objects, which the base EntityFieldCollection stores by column name. The constructor registers
 * every column, then builds the natural-key list and the free-column list from the fields it has
 * just stored. Callers reach the shared instance through Current. Every override except
 * DefaultSelectFields, and every named accessor, also reads through Current, so lookups resolve
 * against that one instance even when called on a separately constructed one. The overrides assign
 * the framework's roles (primary key, label, natural key, audit and free columns) to specific RCT_
 * columns and mark the view as closed to insert, update and delete.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexRefConstraintsVvR' (view FENLADEX_REF_CONSTRAINTS_VV_R), as its entity and factory use them.
    /// </summary>
    public class FenladexRefConstraintsVvRFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance, null until the first read of Current builds it; nothing here resets it
        /// afterwards.
        /// </summary>
        private static FenladexRefConstraintsVvRFields current;

        /// <summary>
        /// Natural-key columns, holding only the RCT_NK field. NK hands out this same list object,
        /// so a caller that changes it changes it for every user of Current.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// The ten RCT_COLUMNn free columns in the order the constructor lists them; FreeFields
        /// returns this list object itself, not a copy.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Backing store for DefaultSelectFields. The constructor never assigns it, so it is null
        /// until a value arrives through the protected setter.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Builds a full set of fields for one instance. Even on an instance made this way, the
        /// overrides and named accessors read from Current, so the first such call also creates the
        /// shared instance.
        /// </summary>
        public FenladexRefConstraintsVvRFields()
        {
            // Registers one EntityField per view column under its exact upper-case name. Every
            // later this[...] read and every named accessor depends on the name being spelled
            // identically here.
            foreach (string column in new string[] { "APN_CODE", "APN_ID", "APN_NAME", "APN_OTHER_CODE", "APN_OTHER_ID", "APN_OTHER_NAME", "CODE", "ID", "LDE_CODE", "LDE_LABEL", "RCT_AUTOCOMPLETED_FLAG", "RCT_COLUMN1", "RCT_COLUMN10", "RCT_COLUMN2", "RCT_COLUMN3", "RCT_COLUMN4", "RCT_COLUMN5", "RCT_COLUMN6", "RCT_COLUMN7", "RCT_COLUMN8", "RCT_COLUMN9", "RCT_COLUMN_TYPE", "RCT_CREATE_FLAG", "RCT_CREATED_BY", "RCT_CREATED_IN", "RCT_DATE_CREATED", "RCT_DATE_INTRF_CREATED", "RCT_DATE_INTRF_LAST_UPDATED", "RCT_DATE_LAST_UPDATED", "RCT_DISPLAY_FLAG", "RCT_DOCUMENTATION", "RCT_DOCUMENTATION_L", "RCT_FULL_NAME", "RCT_ID", "RCT_LABEL", "RCT_NAME", "RCT_NK", "RCT_ON_DELETE_IND", "RCT_ORIG_SYSTEM_GROUP", "RCT_ORIG_SYSTEM_REFERENCE", "RCT_ROLE_CODE", "RCT_ROLE_LABEL_FROM", "RCT_ROLE_LABEL_TO", "RCT_SESSION_CREATED", "RCT_SESSION_UPDATED", "RCT_SORTING_ORDER", "RCT_TRANSACTION_CREATED", "RCT_TRANSACTION_UPDATED", "RCT_UPDATED_BY", "RCT_UPDATED_IN", "RCV_SIDE", "TBE_CODE", "TBE_CREATE_FLAG", "TBE_DATA_IND", "TBE_DEFAULT_REF_COLUMNS", "TBE_DEFINITION", "TBE_DERIVED_FLAG", "TBE_EXAMPLE", "TBE_ID", "TBE_IS_INTERFACE_FLAG", "TBE_NAME", "TBE_OTHER_CODE", "TBE_OTHER_CREATE_FLAG", "TBE_OTHER_DATA_IND", "TBE_OTHER_DEFAULT_REF_COLUMNS", "TBE_OTHER_DEFINITION", "TBE_OTHER_DERIVED_FLAG", "TBE_OTHER_EXAMPLE", "TBE_OTHER_ID", "TBE_OTHER_IS_INTERFACE_FLAG", "TBE_OTHER_NAME", "TCN_CONVERSION", "TCN_DATA_LENGTH", "TCN_DATA_LENGTH_TYPE", "TCN_DATA_PRECISION", "TCN_DATA_SCALE", "TCN_DATA_TYPE", "TCN_DEFINITION", "TCN_EXAMPLE", "TCN_ID", "TCN_NAME", "TCN_NULLABLE_FLAG", "TCN_OTHER_CONVERSION", "TCN_OTHER_DATA_LENGTH", "TCN_OTHER_DATA_LENGTH_TYPE", "TCN_OTHER_DATA_PRECISION", "TCN_OTHER_DATA_SCALE", "TCN_OTHER_DATA_TYPE", "TCN_OTHER_DEFINITION", "TCN_OTHER_EXAMPLE", "TCN_OTHER_ID", "TCN_OTHER_NAME", "TCN_OTHER_NULLABLE_FLAG" })
            {
                this[column] = new EntityField(column);
            }

            // These lists are built only after the loop because this["RCT_NK"] reads the field the
            // loop has just stored; moving them above the loop would look up names that are not
            // yet registered.
            nk = new List<EntityField>(new EntityField[] { this["RCT_NK"] });
            // The order follows text, not numbers: "RCT_COLUMN10" comes before "RCT_COLUMN2"
            // because '1' precedes '2' after the shared prefix, so index 1 of this list is column
            // 10. RCT_COLUMN_TYPE is left out and is exposed separately as FreeColumnType.
            freeFields = new List<EntityField>(new EntityField[] { this["RCT_COLUMN1"], this["RCT_COLUMN10"], this["RCT_COLUMN2"], this["RCT_COLUMN3"], this["RCT_COLUMN4"], this["RCT_COLUMN5"], this["RCT_COLUMN6"], this["RCT_COLUMN7"], this["RCT_COLUMN8"], this["RCT_COLUMN9"] });
        }

        /// <summary>
        /// Lazily created shared instance through which every override except DefaultSelectFields,
        /// and every named accessor, resolves its fields.
        /// </summary>
        public static FenladexRefConstraintsVvRFields Current
        {
            get
            {
                // The first read builds the instance; each later read returns that same object, so
                // the same EntityField objects are handed out on every call.
                if (current == null)
                {
                    current = new FenladexRefConstraintsVvRFields();
                }

                return current;
            }
        }

        /// <summary>
        /// TableName and TimeTravelTableName both return the view name, so both roles point at the
        /// same view.
        /// </summary>
        public override string TableName { get { return "FENLADEX_REF_CONSTRAINTS_VV_R"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_REF_CONSTRAINTS_VV_R"; } }

        /// <summary>
        /// Lower-case form of the RCT_ prefix that the view's own columns carry.
        /// </summary>
        public override string TableShortKey { get { return "rct"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three write flags are false, so this collection marks the view as neither
        /// insertable, updatable nor deletable.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        /// <summary>
        /// Documentation and Example carry no text for this view.
        /// </summary>
        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        /// <summary>
        /// There are no separate display labels; both the singular and the plural label repeat the
        /// view name.
        /// </summary>
        public override string LabelSingular { get { return "FENLADEX_REF_CONSTRAINTS_VV_R"; } }
        public override string LabelPlural { get { return "FENLADEX_REF_CONSTRAINTS_VV_R"; } }

        /// <summary>
        /// The primary key is RCT_ID, reached as Current.rct_id and from there as
        /// Current["RCT_ID"], whichever instance the call is made on.
        /// </summary>
        public override EntityField PK { get { return Current.rct_id; } }

        /// <summary>
        /// The single natural-key column is RCT_NK; the list that NK returns holds this same field
        /// object.
        /// </summary>
        public override EntityField NaturalKeyField { get { return Current.rct_nk; } }

        public override EntityField LabelField { get { return Current.rct_label; } }

        /// <summary>
        /// Returns Current's nk list itself, not a copy.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// The creation audit roles map one-to-one onto RCT_DATE_CREATED, RCT_CREATED_IN,
        /// RCT_CREATED_BY, RCT_TRANSACTION_CREATED and RCT_SESSION_CREATED.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.rct_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.rct_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.rct_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.rct_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.rct_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.rct_date_last_updated; } }

        /// <summary>
        /// The role names say LastUpdated, but the columns drop "LAST": AuditLastUpdatedIn reads
        /// RCT_UPDATED_IN and AuditLastUpdatedBy reads RCT_UPDATED_BY, while the date role keeps
        /// RCT_DATE_LAST_UPDATED.
        /// </summary>
        public override EntityField AuditLastUpdatedIn { get { return Current.rct_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.rct_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.rct_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.rct_session_updated; } }

        /// <summary>
        /// The interface audit dates use the shortened INTRF spelling in their column names.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated { get { return Current.rct_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.rct_date_intrf_last_updated; } }

        /// <summary>
        /// The origin-system roles map onto RCT_ORIG_SYSTEM_GROUP and RCT_ORIG_SYSTEM_REFERENCE.
        /// </summary>
        public override EntityField AuditOrigSystemGroup { get { return Current.rct_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.rct_orig_system_reference; } }

        /// <summary>
        /// RCT_COLUMN_TYPE is not one of the FreeFields entries, even though its name begins with
        /// FreeColumnPrefix.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.rct_column_type; } }

        /// <summary>
        /// This prefix is shared by the ten free column names. A starts-with test on it also
        /// matches RCT_COLUMN_TYPE, so the prefix alone does not single out the FreeFields entries.
        /// </summary>
        public override string FreeColumnPrefix { get { return "RCT_COLUMN"; } }

        /// <summary>
        /// Unlike the other overrides, this reads the instance's own field rather than Current's,
        /// so a value set on one instance is not seen through another.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each named accessor looks up its column on Current by exact name, so renaming a column
        /// means changing both the constructor list and the string here.
        /// </summary>
        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_name { get { return Current["APN_NAME"]; } }

        /// <summary>
        /// The APN_OTHER_, TBE_OTHER_ and TCN_OTHER_ columns are separate fields beside their APN_,
        /// TBE_ and TCN_ counterparts with the same suffix; none of them fills a role override.
        /// </summary>
        public EntityField apn_other_code { get { return Current["APN_OTHER_CODE"]; } }

        public EntityField apn_other_id { get { return Current["APN_OTHER_ID"]; } }

        public EntityField apn_other_name { get { return Current["APN_OTHER_NAME"]; } }

        /// <summary>
        /// CODE and ID carry no table prefix and fill no role override.
        /// </summary>
        public EntityField code { get { return Current["CODE"]; } }

        public EntityField id { get { return Current["ID"]; } }

        public EntityField lde_code { get { return Current["LDE_CODE"]; } }

        public EntityField lde_label { get { return Current["LDE_LABEL"]; } }

        public EntityField rct_autocompleted_flag { get { return Current["RCT_AUTOCOMPLETED_FLAG"]; } }

        /// <summary>
        /// RCT_COLUMN1 through RCT_COLUMN10 return the same field objects that the freeFields list
        /// holds.
        /// </summary>
        public EntityField rct_column1 { get { return Current["RCT_COLUMN1"]; } }

        public EntityField rct_column10 { get { return Current["RCT_COLUMN10"]; } }

        public EntityField rct_column2 { get { return Current["RCT_COLUMN2"]; } }

        public EntityField rct_column3 { get { return Current["RCT_COLUMN3"]; } }

        public EntityField rct_column4 { get { return Current["RCT_COLUMN4"]; } }

        public EntityField rct_column5 { get { return Current["RCT_COLUMN5"]; } }

        public EntityField rct_column6 { get { return Current["RCT_COLUMN6"]; } }

        public EntityField rct_column7 { get { return Current["RCT_COLUMN7"]; } }

        public EntityField rct_column8 { get { return Current["RCT_COLUMN8"]; } }

        public EntityField rct_column9 { get { return Current["RCT_COLUMN9"]; } }

        public EntityField rct_column_type { get { return Current["RCT_COLUMN_TYPE"]; } }

        public EntityField rct_create_flag { get { return Current["RCT_CREATE_FLAG"]; } }

        public EntityField rct_created_by { get { return Current["RCT_CREATED_BY"]; } }

        public EntityField rct_created_in { get { return Current["RCT_CREATED_IN"]; } }

        public EntityField rct_date_created { get { return Current["RCT_DATE_CREATED"]; } }

        public EntityField rct_date_intrf_created { get { return Current["RCT_DATE_INTRF_CREATED"]; } }

        public EntityField rct_date_intrf_last_updated { get { return Current["RCT_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField rct_date_last_updated { get { return Current["RCT_DATE_LAST_UPDATED"]; } }

        public EntityField rct_display_flag { get { return Current["RCT_DISPLAY_FLAG"]; } }

        public EntityField rct_documentation { get { return Current["RCT_DOCUMENTATION"]; } }

        public EntityField rct_documentation_l { get { return Current["RCT_DOCUMENTATION_L"]; } }

        public EntityField rct_full_name { get { return Current["RCT_FULL_NAME"]; } }

        /// <summary>
        /// Backs the PK override.
        /// </summary>
        public EntityField rct_id { get { return Current["RCT_ID"]; } }

        /// <summary>
        /// Backs the LabelField override.
        /// </summary>
        public EntityField rct_label { get { return Current["RCT_LABEL"]; } }

        public EntityField rct_name { get { return Current["RCT_NAME"]; } }

        /// <summary>
        /// Backs NaturalKeyField and is the only entry of NK.
        /// </summary>
        public EntityField rct_nk { get { return Current["RCT_NK"]; } }

        public EntityField rct_on_delete_ind { get { return Current["RCT_ON_DELETE_IND"]; } }

        public EntityField rct_orig_system_group { get { return Current["RCT_ORIG_SYSTEM_GROUP"]; } }

        public EntityField rct_orig_system_reference { get { return Current["RCT_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField rct_role_code { get { return Current["RCT_ROLE_CODE"]; } }

        public EntityField rct_role_label_from { get { return Current["RCT_ROLE_LABEL_FROM"]; } }

        public EntityField rct_role_label_to { get { return Current["RCT_ROLE_LABEL_TO"]; } }

        public EntityField rct_session_created { get { return Current["RCT_SESSION_CREATED"]; } }

        public EntityField rct_session_updated { get { return Current["RCT_SESSION_UPDATED"]; } }

        public EntityField rct_sorting_order { get { return Current["RCT_SORTING_ORDER"]; } }

        public EntityField rct_transaction_created { get { return Current["RCT_TRANSACTION_CREATED"]; } }

        public EntityField rct_transaction_updated { get { return Current["RCT_TRANSACTION_UPDATED"]; } }

        public EntityField rct_updated_by { get { return Current["RCT_UPDATED_BY"]; } }

        public EntityField rct_updated_in { get { return Current["RCT_UPDATED_IN"]; } }

        /// <summary>
        /// RCV_SIDE carries its own RCV prefix, unlike the RCT_ columns around it, and fills no
        /// role.
        /// </summary>
        public EntityField rcv_side { get { return Current["RCV_SIDE"]; } }

        public EntityField tbe_code { get { return Current["TBE_CODE"]; } }

        public EntityField tbe_create_flag { get { return Current["TBE_CREATE_FLAG"]; } }

        public EntityField tbe_data_ind { get { return Current["TBE_DATA_IND"]; } }

        public EntityField tbe_default_ref_columns { get { return Current["TBE_DEFAULT_REF_COLUMNS"]; } }

        public EntityField tbe_definition { get { return Current["TBE_DEFINITION"]; } }

        public EntityField tbe_derived_flag { get { return Current["TBE_DERIVED_FLAG"]; } }

        public EntityField tbe_example { get { return Current["TBE_EXAMPLE"]; } }

        public EntityField tbe_id { get { return Current["TBE_ID"]; } }

        public EntityField tbe_is_interface_flag { get { return Current["TBE_IS_INTERFACE_FLAG"]; } }

        public EntityField tbe_name { get { return Current["TBE_NAME"]; } }

        public EntityField tbe_other_code { get { return Current["TBE_OTHER_CODE"]; } }

        public EntityField tbe_other_create_flag { get { return Current["TBE_OTHER_CREATE_FLAG"]; } }

        public EntityField tbe_other_data_ind { get { return Current["TBE_OTHER_DATA_IND"]; } }

        public EntityField tbe_other_default_ref_columns { get { return Current["TBE_OTHER_DEFAULT_REF_COLUMNS"]; } }

        public EntityField tbe_other_definition { get { return Current["TBE_OTHER_DEFINITION"]; } }

        public EntityField tbe_other_derived_flag { get { return Current["TBE_OTHER_DERIVED_FLAG"]; } }

        public EntityField tbe_other_example { get { return Current["TBE_OTHER_EXAMPLE"]; } }

        public EntityField tbe_other_id { get { return Current["TBE_OTHER_ID"]; } }

        public EntityField tbe_other_is_interface_flag { get { return Current["TBE_OTHER_IS_INTERFACE_FLAG"]; } }

        public EntityField tbe_other_name { get { return Current["TBE_OTHER_NAME"]; } }

        public EntityField tcn_conversion { get { return Current["TCN_CONVERSION"]; } }

        public EntityField tcn_data_length { get { return Current["TCN_DATA_LENGTH"]; } }

        public EntityField tcn_data_length_type { get { return Current["TCN_DATA_LENGTH_TYPE"]; } }

        public EntityField tcn_data_precision { get { return Current["TCN_DATA_PRECISION"]; } }

        public EntityField tcn_data_scale { get { return Current["TCN_DATA_SCALE"]; } }

        public EntityField tcn_data_type { get { return Current["TCN_DATA_TYPE"]; } }

        public EntityField tcn_definition { get { return Current["TCN_DEFINITION"]; } }

        public EntityField tcn_example { get { return Current["TCN_EXAMPLE"]; } }

        public EntityField tcn_id { get { return Current["TCN_ID"]; } }

        public EntityField tcn_name { get { return Current["TCN_NAME"]; } }

        public EntityField tcn_nullable_flag { get { return Current["TCN_NULLABLE_FLAG"]; } }

        public EntityField tcn_other_conversion { get { return Current["TCN_OTHER_CONVERSION"]; } }

        public EntityField tcn_other_data_length { get { return Current["TCN_OTHER_DATA_LENGTH"]; } }

        public EntityField tcn_other_data_length_type { get { return Current["TCN_OTHER_DATA_LENGTH_TYPE"]; } }

        public EntityField tcn_other_data_precision { get { return Current["TCN_OTHER_DATA_PRECISION"]; } }

        public EntityField tcn_other_data_scale { get { return Current["TCN_OTHER_DATA_SCALE"]; } }

        public EntityField tcn_other_data_type { get { return Current["TCN_OTHER_DATA_TYPE"]; } }

        public EntityField tcn_other_definition { get { return Current["TCN_OTHER_DEFINITION"]; } }

        public EntityField tcn_other_example { get { return Current["TCN_OTHER_EXAMPLE"]; } }

        public EntityField tcn_other_id { get { return Current["TCN_OTHER_ID"]; } }

        public EntityField tcn_other_name { get { return Current["TCN_OTHER_NAME"]; } }

        public EntityField tcn_other_nullable_flag { get { return Current["TCN_OTHER_NULLABLE_FLAG"]; } }
    }
}

/*
 * Describes the thirty-six columns of FENLADEX_MVE_COLUMNS_R to the data layer by overriding the
 * metadata members of EntityFieldCollection. The constructor registers one EntityField per column
 * name. Current holds a lazily built shared instance that the column properties, PK, NK and
 * FreeFields read through, so they yield the same field objects whichever instance is used. VCN_ID
 * is the key. The table name, short key and flags are constants, and the label, natural-key, audit
 * and free-column members all return null.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexMveColumnsR' (view FENLADEX_MVE_COLUMNS_R), as its entity and factory use them.
    /// </summary>
    public class FenladexMveColumnsRFields : EntityFieldCollection
    {
        /// <summary>
        /// Created by the first read of Current and kept from then on; the public constructor does
        /// not assign it.
        /// </summary>
        private static FenladexMveColumnsRFields current;

        /// <summary>
        /// Stays empty, so NK always returns an empty list unless a caller adds to it.
        /// </summary>
        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexMveColumnsRFields()
        {
            // Thirty-six names, each stored through the base indexer as an EntityField of the same
            // name. Each column property below fetches its field with one of these exact strings,
            // so adding, removing or renaming a column means editing the array and the matching
            // property together.
            foreach (string column in new string[] { "APN_VIW_CODE", "APN_VIW_ID", "APN_VIW_NAME", "APN_VIW_PREFIX", "CODE", "ID", "MDE_CODE", "MDE_ID", "TBE_CODE", "TBE_NAME", "TCN_NAME", "VCN_DATA_LENGTH_TYPE_ULT", "VCN_DATA_LENGTH_ULT", "VCN_DATA_PRECISION_ULT", "VCN_DATA_SCALE_ULT", "VCN_DATA_TYPE_DOTNET", "VCN_DEFINITION_ULT", "VCN_DISPLAY_CONTROL_NAME_ULT", "VCN_DISPLAY_CONTROL_OPT_ULT", "VCN_DISPLAY_FILTER_FLAG_ULT", "VCN_DISPLAY_LOV_FLAG_ULT", "VCN_DISPLAY_ORDER_ULT", "VCN_DISPLAY_RECORD_FLAG_ULT", "VCN_DISPLAY_RESULTS_FLAG_ULT", "VCN_EXAMPLE_ULT", "VCN_ID", "VCN_INFLUENCES_INSERT_FLAG", "VCN_LABEL_HEADING_I18N", "VCN_LABEL_HEADING_ULT", "VCN_LABEL_SINGULAR_FULL_I18N", "VCN_LABEL_SINGULAR_I18N", "VCN_NAME_ULT", "VCN_NULLABLE_FLAG_ULT", "VCN_USER_CHANGEABLE_FLAG_ULT", "VIW_ID", "VIW_NAME" })
            {
                this[column] = new EntityField(column);
            }

            // Both lists start empty and nothing in this class adds to them.
            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// The first call stores a new instance, and later calls return it. The instance that
        /// invoked a column property is not the one it reads from: those properties read from the
        /// stored instance.
        /// </summary>
        public static FenladexMveColumnsRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexMveColumnsRFields();
                }

                return current;
            }
        }

        /// <summary>
        /// Both table names are the same view name, so a time-travel read targets the same object
        /// as a normal read.
        /// </summary>
        public override string TableName { get { return "FENLADEX_MVE_COLUMNS_R"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_MVE_COLUMNS_R"; } }

        public override string TableShortKey { get { return "vcn"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three are false, so the entity reports that no row can be inserted, updated or
        /// deleted through it.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_MVE_COLUMNS_R"; } }
        public override string LabelPlural { get { return "FENLADEX_MVE_COLUMNS_R"; } }

        /// <summary>
        /// The key is the VCN_ID field, not ID, taken from the shared instance.
        /// </summary>
        public override EntityField PK { get { return Current.vcn_id; } }

        public override EntityField NaturalKeyField { get { return null; } }

        /// <summary>
        /// There is no label field, and the natural key above is also null, so only PK identifies a
        /// row.
        /// </summary>
        public override EntityField LabelField { get { return null; } }

        /// <summary>
        /// Returns the shared instance's list itself, so an item added by one caller is seen by all
        /// later callers.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Every audit member from here to AuditOrigSystemReference returns null, so none of the
        /// columns is mapped to creation, update, interface or origin tracking.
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

        /// <summary>
        /// Both free-column members return null, which matches the empty freeFields list.
        /// </summary>
        public override EntityField FreeColumnType { get { return null; } }

        public override string FreeColumnPrefix { get { return null; } }

        /// <summary>
        /// Only the protected setter writes defaultSelectFields, and this class never calls it, so
        /// reads return null until a subclass sets a value.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each column property from here on reads the shared instance by its upper-case column
        /// name and returns the EntityField that the constructor registered under that name.
        /// </summary>
        public EntityField apn_viw_code { get { return Current["APN_VIW_CODE"]; } }

        public EntityField apn_viw_id { get { return Current["APN_VIW_ID"]; } }

        public EntityField apn_viw_name { get { return Current["APN_VIW_NAME"]; } }

        public EntityField apn_viw_prefix { get { return Current["APN_VIW_PREFIX"]; } }

        public EntityField code { get { return Current["CODE"]; } }

        public EntityField id { get { return Current["ID"]; } }

        public EntityField mde_code { get { return Current["MDE_CODE"]; } }

        public EntityField mde_id { get { return Current["MDE_ID"]; } }

        public EntityField tbe_code { get { return Current["TBE_CODE"]; } }

        public EntityField tbe_name { get { return Current["TBE_NAME"]; } }

        public EntityField tcn_name { get { return Current["TCN_NAME"]; } }

        /// <summary>
        /// The VCN_ columns in this block map one to one to names in the constructor's array,
        /// matched by exact spelling.
        /// </summary>
        public EntityField vcn_data_length_type_ult { get { return Current["VCN_DATA_LENGTH_TYPE_ULT"]; } }

        public EntityField vcn_data_length_ult { get { return Current["VCN_DATA_LENGTH_ULT"]; } }

        public EntityField vcn_data_precision_ult { get { return Current["VCN_DATA_PRECISION_ULT"]; } }

        public EntityField vcn_data_scale_ult { get { return Current["VCN_DATA_SCALE_ULT"]; } }

        public EntityField vcn_data_type_dotnet { get { return Current["VCN_DATA_TYPE_DOTNET"]; } }

        public EntityField vcn_definition_ult { get { return Current["VCN_DEFINITION_ULT"]; } }

        public EntityField vcn_display_control_name_ult { get { return Current["VCN_DISPLAY_CONTROL_NAME_ULT"]; } }

        public EntityField vcn_display_control_opt_ult { get { return Current["VCN_DISPLAY_CONTROL_OPT_ULT"]; } }

        public EntityField vcn_display_filter_flag_ult { get { return Current["VCN_DISPLAY_FILTER_FLAG_ULT"]; } }

        public EntityField vcn_display_lov_flag_ult { get { return Current["VCN_DISPLAY_LOV_FLAG_ULT"]; } }

        public EntityField vcn_display_order_ult { get { return Current["VCN_DISPLAY_ORDER_ULT"]; } }

        public EntityField vcn_display_record_flag_ult { get { return Current["VCN_DISPLAY_RECORD_FLAG_ULT"]; } }

        public EntityField vcn_display_results_flag_ult { get { return Current["VCN_DISPLAY_RESULTS_FLAG_ULT"]; } }

        public EntityField vcn_example_ult { get { return Current["VCN_EXAMPLE_ULT"]; } }

        /// <summary>
        /// This is the field that PK returns.
        /// </summary>
        public EntityField vcn_id { get { return Current["VCN_ID"]; } }

        public EntityField vcn_influences_insert_flag { get { return Current["VCN_INFLUENCES_INSERT_FLAG"]; } }

        public EntityField vcn_label_heading_i18n { get { return Current["VCN_LABEL_HEADING_I18N"]; } }

        public EntityField vcn_label_heading_ult { get { return Current["VCN_LABEL_HEADING_ULT"]; } }

        public EntityField vcn_label_singular_full_i18n { get { return Current["VCN_LABEL_SINGULAR_FULL_I18N"]; } }

        public EntityField vcn_label_singular_i18n { get { return Current["VCN_LABEL_SINGULAR_I18N"]; } }

        public EntityField vcn_name_ult { get { return Current["VCN_NAME_ULT"]; } }

        public EntityField vcn_nullable_flag_ult { get { return Current["VCN_NULLABLE_FLAG_ULT"]; } }

        public EntityField vcn_user_changeable_flag_ult { get { return Current["VCN_USER_CHANGEABLE_FLAG_ULT"]; } }

        public EntityField viw_id { get { return Current["VIW_ID"]; } }

        public EntityField viw_name { get { return Current["VIW_NAME"]; } }
    }
}

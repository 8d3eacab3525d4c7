/*
 * Describes the view FENLADEX_VIEWS_WITH_DCT_R as a field collection. The constructor registers
 * one EntityField under each column name, and the lowercase accessors fetch them back by that same
 * name. PK, NK, FreeFields and the accessors all resolve against the lazily built Current
 * instance. Insert, update and delete are refused, and no audit, natural key, label or free column
 * is mapped.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexViewsWithDctR' (view FENLADEX_VIEWS_WITH_DCT_R), as its entity and factory use them.
    /// </summary>
    public class FenladexViewsWithDctRFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance behind Current; null until Current is first read.
        /// </summary>
        private static FenladexViewsWithDctRFields current;

        /// <summary>
        /// Natural key fields; left empty here, so NK gives an empty list unless a caller adds to
        /// it.
        /// </summary>
        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Null until the protected setter of DefaultSelectFields assigns it.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexViewsWithDctRFields()
        {
            // Each name is the key that its accessor below passes to the indexer, so a column
            // renamed here must be renamed in its accessor too, or the two lookups no longer
            // match.
            foreach (string column in new string[] { "APN_TBE_CODE", "APN_VIW_CODE", "CODE", "ID", "TBE_CODE", "TBE_DATA_IND", "TBE_DERIVED_FLAG", "TBE_ID", "TBE_IS_INTERFACE_FLAG", "TBE_NAME", "VIW_CODE", "VIW_ID", "VIW_LABEL_SINGULAR_I18N", "VIW_NAME" })
            {
                this[column] = new EntityField(column);
            }

            // Both lists start empty; NK and FreeFields return the Current instance's lists
            // themselves, so an item one caller adds is seen by every later caller.
            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        public static FenladexViewsWithDctRFields Current
        {
            get
            {
                // The first read constructs the collection and later reads return that same
                // object, so all callers share one set of fields.
                if (current == null)
                {
                    current = new FenladexViewsWithDctRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_VIEWS_WITH_DCT_R"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_VIEWS_WITH_DCT_R"; } }

        public override string TableShortKey { get { return "tbe"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three flags are false, so the entity is read only.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_VIEWS_WITH_DCT_R"; } }
        public override string LabelPlural { get { return "FENLADEX_VIEWS_WITH_DCT_R"; } }

        /// <summary>
        /// Trace: PK reads Current.tbe_id, which looks up key TBE_ID and returns the field the
        /// constructor made for that column.
        /// </summary>
        public override EntityField PK { get { return Current.tbe_id; } }

        /// <summary>
        /// No natural key or label field is named, so both return null.
        /// </summary>
        public override EntityField NaturalKeyField { get { return null; } }

        public override EntityField LabelField { get { return null; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Each audit role returns null: the view maps no column to any of them.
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

        /// <summary>
        /// Only this class and its subclasses can replace the default select list; other callers
        /// can only read it.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Accessors go through Current rather than this, so on an instance made with the public
        /// constructor they still return the shared instance's fields.
        /// </summary>
        public EntityField apn_tbe_code { get { return Current["APN_TBE_CODE"]; } }

        public EntityField apn_viw_code { get { return Current["APN_VIW_CODE"]; } }

        public EntityField code { get { return Current["CODE"]; } }

        public EntityField id { get { return Current["ID"]; } }

        public EntityField tbe_code { get { return Current["TBE_CODE"]; } }

        public EntityField tbe_data_ind { get { return Current["TBE_DATA_IND"]; } }

        public EntityField tbe_derived_flag { get { return Current["TBE_DERIVED_FLAG"]; } }

        public EntityField tbe_id { get { return Current["TBE_ID"]; } }

        public EntityField tbe_is_interface_flag { get { return Current["TBE_IS_INTERFACE_FLAG"]; } }

        public EntityField tbe_name { get { return Current["TBE_NAME"]; } }

        public EntityField viw_code { get { return Current["VIW_CODE"]; } }

        public EntityField viw_id { get { return Current["VIW_ID"]; } }

        public EntityField viw_label_singular_i18n { get { return Current["VIW_LABEL_SINGULAR_I18N"]; } }

        public EntityField viw_name { get { return Current["VIW_NAME"]; } }
    }
}

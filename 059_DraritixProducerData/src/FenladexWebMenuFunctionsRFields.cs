/*
 * Describes the view FENLADEX_WEB_MENU_FUNCTIONS_R as a read-only collection of fourteen fields,
 * registered by column name in the constructor and fetched by the same names through the
 * accessors. All key and list properties resolve through the lazily built Current instance. The
 * key is mim_id, and no audit, natural key, label or free column is mapped.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexWebMenuFunctionsR' (view FENLADEX_WEB_MENU_FUNCTIONS_R), as its entity and factory use them.
    /// </summary>
    public class FenladexWebMenuFunctionsRFields : EntityFieldCollection
    {
        /// <summary>
        /// Holds the one instance that Current builds on first read and then reuses.
        /// </summary>
        private static FenladexWebMenuFunctionsRFields current;

        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Null until assigned through the protected setter of DefaultSelectFields.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexWebMenuFunctionsRFields()
        {
            // Each of the fourteen names becomes the key of one EntityField; the accessors below
            // use these exact strings, so a renamed column must be renamed in its accessor as
            // well.
            foreach (string column in new string[] { "ID", "CODE", "APN_PREFIX", "FTE_CODE", "FTE_IKOON_URL", "MDE_CODE", "MIM_ID", "MIM_ID_PARENT", "MIM_LABEL_MENU", "MIM_SORTEER_VOLGORDE", "MNU_CODE", "MNU_SUB_CODE", "NIVO", "SORTEER_VOLGORDE" })
            {
                this[column] = new EntityField(column);
            }

            // Empty lists; NK and FreeFields return Current's lists, so additions by one caller
            // are shared with all.
            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        public static FenladexWebMenuFunctionsRFields Current
        {
            get
            {
                // Only the first read creates the collection; later reads return that instance.
                if (current == null)
                {
                    current = new FenladexWebMenuFunctionsRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_WEB_MENU_FUNCTIONS_R"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_WEB_MENU_FUNCTIONS_R"; } }

        /// <summary>
        /// Short key mim matches the prefix of the primary key column MIM_ID.
        /// </summary>
        public override string TableShortKey { get { return "mim"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// Inserts, updates and deletes are all refused.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_WEB_MENU_FUNCTIONS_R"; } }
        public override string LabelPlural { get { return "FENLADEX_WEB_MENU_FUNCTIONS_R"; } }

        /// <summary>
        /// Trace: PK reads Current.mim_id, which fetches the field registered under MIM_ID; neither
        /// ID nor MIM_ID_PARENT is the key.
        /// </summary>
        public override EntityField PK { get { return Current.mim_id; } }

        /// <summary>
        /// Neither a natural key nor a label field is set.
        /// </summary>
        public override EntityField NaturalKeyField { get { return null; } }

        public override EntityField LabelField { get { return null; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// All audit roles return null, as the view maps none of them.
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
        /// Can be replaced only from this class or a subclass.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor reads from Current, so an instance made with the public constructor still
        /// returns the shared fields.
        /// </summary>
        public EntityField id { get { return Current["ID"]; } }

        public EntityField code { get { return Current["CODE"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        public EntityField fte_code { get { return Current["FTE_CODE"]; } }

        public EntityField fte_ikoon_url { get { return Current["FTE_IKOON_URL"]; } }

        public EntityField mde_code { get { return Current["MDE_CODE"]; } }

        public EntityField mim_id { get { return Current["MIM_ID"]; } }

        public EntityField mim_id_parent { get { return Current["MIM_ID_PARENT"]; } }

        public EntityField mim_label_menu { get { return Current["MIM_LABEL_MENU"]; } }

        public EntityField mim_sorteer_volgorde { get { return Current["MIM_SORTEER_VOLGORDE"]; } }

        public EntityField mnu_code { get { return Current["MNU_CODE"]; } }

        public EntityField mnu_sub_code { get { return Current["MNU_SUB_CODE"]; } }

        public EntityField nivo { get { return Current["NIVO"]; } }

        public EntityField sorteer_volgorde { get { return Current["SORTEER_VOLGORDE"]; } }
    }
}

/*
 * Describes the view FENLADEX_WEB_MY_FUNCTIONS_R as a read-only collection of six fields,
 * registered by column name in the constructor and fetched by those names through the accessors.
 * Keys and lists resolve through the lazily built Current instance. The plain ID column is the
 * primary key, and no audit, natural key, label or free column is mapped.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexWebMyFunctionsR' (view FENLADEX_WEB_MY_FUNCTIONS_R), as its entity and factory use them.
    /// </summary>
    public class FenladexWebMyFunctionsRFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance, null until Current is first read.
        /// </summary>
        private static FenladexWebMyFunctionsRFields current;

        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexWebMyFunctionsRFields()
        {
            // The six names are the exact keys that the accessors below pass to the indexer, so a
            // column and its accessor must be renamed together.
            foreach (string column in new string[] { "ID", "CODE", "MDE_CODE", "MDE_DESCRIPTION", "MDE_DESCRIPTION_I18N", "RME_CHANGES_ALLOWED_FLAG" })
            {
                this[column] = new EntityField(column);
            }

            // Both start empty and are returned by reference through Current, so additions are
            // seen by every caller.
            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        public static FenladexWebMyFunctionsRFields Current
        {
            get
            {
                // Built once on the first read and reused afterwards.
                if (current == null)
                {
                    current = new FenladexWebMyFunctionsRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_WEB_MY_FUNCTIONS_R"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_WEB_MY_FUNCTIONS_R"; } }

        /// <summary>
        /// Short key mde, though the primary key is the unprefixed ID column.
        /// </summary>
        public override string TableShortKey { get { return "mde"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three write operations are refused.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_WEB_MY_FUNCTIONS_R"; } }
        public override string LabelPlural { get { return "FENLADEX_WEB_MY_FUNCTIONS_R"; } }

        /// <summary>
        /// Trace: PK reads Current.id, which fetches the field registered under ID in the
        /// constructor.
        /// </summary>
        public override EntityField PK { get { return Current.id; } }

        /// <summary>
        /// No natural key or label field is defined for this view.
        /// </summary>
        public override EntityField NaturalKeyField { get { return null; } }

        public override EntityField LabelField { get { return null; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// No audit column is mapped, so every audit role returns null.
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
        /// Null until set through the protected setter, which only this class or a subclass can
        /// call.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Accessors return the shared Current instance's fields, whichever instance they are
        /// called on.
        /// </summary>
        public EntityField id { get { return Current["ID"]; } }

        public EntityField code { get { return Current["CODE"]; } }

        public EntityField mde_code { get { return Current["MDE_CODE"]; } }

        public EntityField mde_description { get { return Current["MDE_DESCRIPTION"]; } }

        public EntityField mde_description_i18n { get { return Current["MDE_DESCRIPTION_I18N"]; } }

        public EntityField rme_changes_allowed_flag { get { return Current["RME_CHANGES_ALLOWED_FLAG"]; } }
    }
}

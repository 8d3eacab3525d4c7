/*
 * Describes the columns of the read-only view FENLADEX_DRARITIX_NEWS_R for the data layer. The
 * constructor registers one EntityField per column name, and the static Current property hands out
 * a single lazily built instance. Key, label, audit and free-column lookups either read from that
 * shared instance or return null. So ID is the key, and the view has no natural key, no label
 * field and no audit columns. Insert, update and delete are all reported as not allowed.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexDraritixNewsR' (view FENLADEX_DRARITIX_NEWS_R), as its entity and factory use them.
    /// </summary>
    public class FenladexDraritixNewsRFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance, built on the first read of Current and returned by every later read.
        /// </summary>
        private static FenladexDraritixNewsRFields current;

        /// <summary>
        /// Natural-key fields; this list stays empty here, so NK has no members for this view.
        /// </summary>
        private readonly List<EntityField> nk;
        private readonly List<EntityField> freeFields;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexDraritixNewsRFields()
        {
            // Each name becomes a key of the collection through the indexer. The typed properties
            // below look fields up by these same strings, so a name changed here must also change
            // there.
            foreach (string column in new string[] { "CODE", "DATE_PUBLISHED", "ENCLOSURE_URL", "ENCLOSURE_URL_HTTPS", "EXCERPT_HTML", "EXCERPT_TXT", "HYPERLINK", "ID", "TITLE" })
            {
                this[column] = new EntityField(column);
            }

            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// The constructor is public, so other instances can exist. The typed properties, PK, NK
        /// and FreeFields all read from this shared instance, so they return its EntityField
        /// objects whichever instance they are called on.
        /// </summary>
        public static FenladexDraritixNewsRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDraritixNewsRFields();
                }

                return current;
            }
        }

        public override string TableName { get { return "FENLADEX_DRARITIX_NEWS_R"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_DRARITIX_NEWS_R"; } }

        public override string TableShortKey { get { return "enclosure"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three are false, so the collection marks the view as read-only.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_DRARITIX_NEWS_R"; } }
        public override string LabelPlural { get { return "FENLADEX_DRARITIX_NEWS_R"; } }

        /// <summary>
        /// Resolves through Current to the field stored under ID.
        /// </summary>
        public override EntityField PK { get { return Current.id; } }

        public override EntityField NaturalKeyField { get { return null; } }

        public override EntityField LabelField { get { return null; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// This and every audit property below return null, because no audit column of the view is
        /// mapped.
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
        /// This class never assigns the backing field, so it holds null until something calls the
        /// protected setter.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        public EntityField code { get { return Current["CODE"]; } }

        public EntityField date_published { get { return Current["DATE_PUBLISHED"]; } }

        public EntityField enclosure_url { get { return Current["ENCLOSURE_URL"]; } }

        public EntityField enclosure_url_https { get { return Current["ENCLOSURE_URL_HTTPS"]; } }

        public EntityField excerpt_html { get { return Current["EXCERPT_HTML"]; } }

        public EntityField excerpt_txt { get { return Current["EXCERPT_TXT"]; } }

        public EntityField hyperlink { get { return Current["HYPERLINK"]; } }

        public EntityField id { get { return Current["ID"]; } }

        public EntityField title { get { return Current["TITLE"]; } }
    }
}

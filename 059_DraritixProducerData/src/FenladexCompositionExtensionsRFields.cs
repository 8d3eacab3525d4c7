/*
 * Describes the rfields entity for the data layer: its queryable table and history table, its
 * primary and natural keys, which CRUD operations are allowed, and which columns can be fetched by
 * name. One shared instance is created lazily through Current. PK, NK, FreeFields and every column
 * accessor read from that instance, so they give the same answer whichever instance they are
 * called on. Column accessors fetch an EntityField through the base collection's string indexer,
 * keyed by the exact column name. Most audit, label and icon hooks return null.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Draritix.Data;
using System.Collections.ObjectModel;



namespace Draritix.Producer.Data
{
    /// <summary>
    /// Field metadata for the rfields entity, built on EntityFieldCollection. The private
    /// constructor means code outside the class gets instances only from Current.
    /// </summary>
    public class FenladexCompositionExtensionsRFields : EntityFieldCollection
    {

        /// <summary>
        /// Primary key field returned by PK. PK reads it from Current rather than from this
        /// instance, so only the shared instance's value counts.
        /// </summary>
        private EntityField pk;
        /// <summary>
        /// Natural-key field list returned by NK, which also reads it through Current.
        /// </summary>
        private List<EntityField> _nk;
        /// <summary>
        /// List returned by FreeFields, read through Current like the key fields.
        /// </summary>
        private List<EntityField> _freeFields;
        /// <summary>
        /// Shared instance handed out by Current. It stays null until Current is first read.
        /// </summary>
        private static FenladexCompositionExtensionsRFields current;
        /// <summary>
        /// Backing store for DefaultSelectFields.
        /// </summary>
        ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Empty private constructor, so only members of this class can create instances.
        /// </summary>
        private FenladexCompositionExtensionsRFields() : base()

        {

        }

        public static FenladexCompositionExtensionsRFields Current
        {
            get
            {
                // Lazy creation: the first read finds null and builds the instance, and every
                // later read returns that same object.
                if (current == null) { current = new FenladexCompositionExtensionsRFields(); }
                return current;
            }
        }

        public override string ApplicationPrefix { get { return "rfields"; } }

        /// <summary>
        /// -1 has every bit set, so -1 &amp; flag equals the flag itself, and the test is true
        /// exactly when the flag constant is nonzero. For example, a flag of 2 gives -1 &amp; 2 =
        /// 2, which is not 0, so the result is true. CanUpdate and CanDelete follow the same
        /// pattern with their own constants.
        /// </summary>
        public override bool CanInsert { get { return 0 != (-1 & Draritix.Data.EntityFieldCollection.EntityCrudOperationsInsert); } }
        public override bool CanUpdate { get { return 0 != (-1 & Draritix.Data.EntityFieldCollection.EntityCrudOperationsUpdate); } }
        public override bool CanDelete { get { return 0 != (-1 & Draritix.Data.EntityFieldCollection.EntityCrudOperationsDelete); } }

        /// <summary>
        /// Goes through Current instead of this, so the answer does not depend on which instance is
        /// asked.
        /// </summary>
        public override EntityField PK { get { return Draritix.Producer.Data.FenladexCompositionExtensionsRFields.Current.pk; } }
        /// <summary>
        /// The natural key is the code column, fetched by name through the code accessor further
        /// down.
        /// </summary>
        public override EntityField NaturalKeyField { get { return Draritix.Producer.Data.FenladexCompositionExtensionsRFields.Current.code; } }
        /// <summary>
        /// No label column and no icon column are mapped for this entity.
        /// </summary>
        public override EntityField LabelField { get { return null; } }
        public override EntityField IconField { get { return null; } }

        /// <summary>
        /// NK and FreeFields hand out the shared instance's lists themselves, not copies, so
        /// changes made by a caller are seen by every other caller.
        /// </summary>
        public override List<EntityField> NK { get { return Draritix.Producer.Data.FenladexCompositionExtensionsRFields.Current._nk; } }
        public override List<EntityField> FreeFields { get { return Draritix.Producer.Data.FenladexCompositionExtensionsRFields.Current._freeFields; } }

        /// <summary>
        /// None of the audit columns is mapped: creation, last update, transaction, session,
        /// interface dates and origin all return null.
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

        /// <summary>
        /// Free columns have no type column. Their names use the rfield_ prefix.
        /// </summary>
        public override EntityField FreeColumnType { get { return null; } }
        public override String FreeColumnPrefix { get { return "rfield_"; } }

        public override EntityField AuditOrigSystemGroup { get { return null; } }
        public override EntityField AuditOrigSystemReference { get { return null; } }

        /// <summary>
        /// The queryable name is rfields. History lives in the differently named fenladex_r_fields
        /// table.
        /// </summary>
        public override String TableName { get { return "rfields"; } }
        /// <summary>
        /// Short key for the rfields table. TableName and TimeTravelTableName differ, so queries
        /// and history go to different tables.
        /// </summary>
        public override String TableShortKey { get { return "ir"; } }
        public override String TimeTravelTableName { get { return "fenladex_r_fields"; } }

        /// <summary>
        /// Returns whatever the protected setter last stored, and stays null until something
        /// assigns it.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get
            {
                return defaultSelectFields;
            }

            protected set
            {
                defaultSelectFields = value;
            }
        }

        public override String Documentation
        {
            get
            {
                return "Meta-information about the attributes (R-fields) part of the entity type identified by the classifications.";
            }
        }

        public override String Example
        {
            get
            {
                // The string holds a newline, so the SQL line comment sits on its own line above a
                // query that filters on classification.
                return "-- Select ACCESS LEVEL relationship fields\nselect * from rfields where classification = 'ACCESS_LEVELS'";
            }
        }

        public override String LabelSingular
        {
            get
            {
                // Display labels. The plural form is written out separately, not derived from the
                // singular.
                return "R-Field";
            }
        }

        public override String LabelPlural
        {
            get
            {
                return "R-Fields";
            }
        }

        /// <summary>
        /// Each column accessor fetches its EntityField from Current through the base collection's
        /// string indexer. The string must match the registered column name exactly, because the
        /// compiler cannot check it.
        /// </summary>
        public EntityField apn_ref_table
        {
            get
            {
                return Current["apn_ref_table"];
            }
        }
        public EntityField code
        {
            get
            {
                // NaturalKeyField returns this same lookup.
                return Current["code"];
            }
        }
        public EntityField dct_author_name
        {
            get
            {
                return Current["dct_author_name"];
            }
        }
        public EntityField dct_classifications
        {
            get
            {
                return Current["dct_classifications"];
            }
        }
        /// <summary>
        /// Names ending in _c, like this one and dct_file_size_c, are separate columns looked up
        /// under their own full names, not derived from the base name.
        /// </summary>
        public EntityField dct_classifications_c
        {
            get
            {
                return Current["dct_classifications_c"];
            }
        }
        public EntityField dct_comment
        {
            get
            {
                return Current["dct_comment"];
            }
        }
        public EntityField dct_date_created
        {
            get
            {
                return Current["dct_date_created"];
            }
        }
        public EntityField dct_date_received
        {
            get
            {
                return Current["dct_date_received"];
            }
        }
        public EntityField dct_date_save_until
        {
            get
            {
                return Current["dct_date_save_until"];
            }
        }
        public EntityField dct_email_address_from
        {
            get
            {
                return Current["dct_email_address_from"];
            }
        }
        public EntityField dct_email_address_to
        {
            get
            {
                return Current["dct_email_address_to"];
            }
        }
        public EntityField dct_file_checksum
        {
            get
            {
                return Current["dct_file_checksum"];
            }
        }
        public EntityField dct_file_content
        {
            get
            {
                // dct_file_content and dct_file_content_blob are two distinct names, so each makes
                // its own indexer lookup.
                return Current["dct_file_content"];
            }
        }
        public EntityField dct_file_content_blob
        {
            get
            {
                return Current["dct_file_content_blob"];
            }
        }
        public EntityField dct_file_name
        {
            get
            {
                return Current["dct_file_name"];
            }
        }
        public EntityField dct_file_size
        {
            get
            {
                return Current["dct_file_size"];
            }
        }
        public EntityField dct_file_size_c
        {
            get
            {
                return Current["dct_file_size_c"];
            }
        }
        public EntityField dct_file_url
        {
            get
            {
                return Current["dct_file_url"];
            }
        }
        public EntityField dct_global_flag
        {
            get
            {
                // Like every accessor here, this one calls the indexer again on each read and does
                // not cache the result in a field.
                return Current["dct_global_flag"];
            }
        }
        public EntityField dct_load_order
        {
            get
            {
                return Current["dct_load_order"];
            }
        }
        public EntityField dct_number_of_characters
        {
            get
            {
                return Current["dct_number_of_characters"];
            }
        }
        public EntityField dct_number_of_pages
        {
            get
            {
                return Current["dct_number_of_pages"];
            }
        }
        public EntityField dct_number_of_tokens
        {
            get
            {
                return Current["dct_number_of_tokens"];
            }
        }
        public EntityField dct_number_of_words
        {
            get
            {
                return Current["dct_number_of_words"];
            }
        }
        public EntityField dct_ocr_applied_flag
        {
            get
            {
                return Current["dct_ocr_applied_flag"];
            }
        }
        public EntityField dct_physical_location
        {
            get
            {
                return Current["dct_physical_location"];
            }
        }
        public EntityField dct_printable_flag
        {
            get
            {
                return Current["dct_printable_flag"];
            }
        }
        public EntityField dct_properties
        {
            get
            {
                return Current["dct_properties"];
            }
        }
        public EntityField dct_ref_nk
        {
            get
            {
                // dct_ref_nk, dct_ref_table and dct_ref_table_label are independent lookups, and
                // none of them is tied to NK or NaturalKeyField in this class.
                return Current["dct_ref_nk"];
            }
        }
        public EntityField dct_ref_table
        {
            get
            {
                return Current["dct_ref_table"];
            }
        }
        public EntityField dct_ref_table_label
        {
            get
            {
                return Current["dct_ref_table_label"];
            }
        }
        public EntityField dct_search
        {
            get
            {
                return Current["dct_search"];
            }
        }
        public EntityField dct_status
        {
            get
            {
                return Current["dct_status"];
            }
        }
        public EntityField dct_thumbnail
        {
            get
            {
                return Current["dct_thumbnail"];
            }
        }
        public EntityField dct_title
        {
            get
            {
                return Current["dct_title"];
            }
        }
        public EntityField dct_type
        {
            get
            {
                return Current["dct_type"];
            }
        }
        public EntityField dct_unique_identification
        {
            get
            {
                return Current["dct_unique_identification"];
            }
        }
        public EntityField dct_version_number
        {
            get
            {
                return Current["dct_version_number"];
            }
        }
        public EntityField id
        {
            get
            {
                // The id column is fetched by name like the others, but PK reads the separate pk
                // field rather than this accessor.
                return Current["id"];
            }
        }
        public EntityField lge_code
        {
            get
            {
                // lge_code and lge_description end the list, and like every accessor they resolve
                // through Current, so they give the same field on any instance.
                return Current["lge_code"];
            }
        }
        public EntityField lge_description
        {
            get
            {
                return Current["lge_description"];
            }
        }

    }

}

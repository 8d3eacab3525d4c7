/*
 * Describes the columns and table settings of one table as a single shared EntityFieldCollection.
 * Current builds the instance on first read and returns that same object afterwards, and the
 * private constructor makes Current the only way to get one. Each column property fetches its
 * EntityField by name through the inherited indexer on Current. Key and list properties also read
 * from Current's fields. The remaining members return fixed strings, flags or null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Column metadata for the fenladex_composition_tmpl_src_r table. There is no label, icon or audit
    /// columns, so those members return null, and callers must handle null before using them.
    /// </summary>
    public class FenladexCompositionTmplSRFields : EntityFieldCollection
    {
        /// <summary>
        /// Holds the one shared instance. It is null until Current is first read and keeps the same
        /// reference after that.
        /// </summary>
        private static FenladexCompositionTmplSRFields current;

        /// <summary>
        /// The null check runs on every read, but only the first read constructs the object. Every
        /// later read returns that stored reference, so all callers share one set of field
        /// metadata.
        /// </summary>
        public static FenladexCompositionTmplSRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexCompositionTmplSRFields();
                }
                return current;
            }
        }

        /// <summary>
        /// Private, so code outside this class cannot create a second instance; it must go through
        /// Current.
        /// </summary>
        private FenladexCompositionTmplSRFields()
        {
        }

        private EntityField pk;
        /// <summary>
        /// Reads pk from Current rather than from this, so whichever reference a caller holds, the
        /// answer comes from the shared instance.
        /// </summary>
        public override EntityField PK
        {
            get { return Current.pk; }
        }

        /// <summary>
        /// The natural key is the code column, fetched through the code property below, which looks
        /// up "code" on Current.
        /// </summary>
        public override EntityField NaturalKeyField
        {
            get { return code; }
        }

        public override EntityField LabelField
        {
            get { return null; }
        }

        public override EntityField IconField
        {
            get { return null; }
        }

        private List<EntityField> _nk;
        /// <summary>
        /// Like PK, this returns the list held by the shared instance, not by the object the caller
        /// used.
        /// </summary>
        public override List<EntityField> NK
        {
            get { return Current._nk; }
        }

        private List<EntityField> _freeFields;
        /// <summary>
        /// Reads the shared instance's list, the same way as NK.
        /// </summary>
        public override List<EntityField> FreeFields
        {
            get { return Current._freeFields; }
        }

        public override EntityField AuditDateCreated
        {
            get { return null; }
        }

        public override EntityField AuditCreatedIn
        {
            get { return null; }
        }

        public override EntityField AuditCreatedBy
        {
            get { return null; }
        }

        public override EntityField AuditTransactionCreated
        {
            get { return null; }
        }

        public override EntityField AuditSessionCreated
        {
            get { return null; }
        }

        public override EntityField AuditDateLastUpdated
        {
            get { return null; }
        }

        public override EntityField AuditLastUpdatedIn
        {
            get { return null; }
        }

        public override EntityField AuditLastUpdatedBy
        {
            get { return null; }
        }

        public override EntityField AuditTransactionLastUpdated
        {
            get { return null; }
        }

        public override EntityField AuditSessionLastUpdated
        {
            get { return null; }
        }

        public override EntityField AuditDateInterfaceCreated
        {
            get { return null; }
        }

        public override EntityField AuditDateInterfaceLastUpdated
        {
            get { return null; }
        }

        public override EntityField FreeColumnType
        {
            get { return null; }
        }

        public override string FreeColumnPrefix
        {
            get { return null; }
        }

        public override EntityField AuditOrigSystemGroup
        {
            get { return null; }
        }

        public override EntityField AuditOrigSystemReference
        {
            get { return null; }
        }

        /// <summary>
        /// Matches the leading "fenladex" of TableName and TableShortKey.
        /// </summary>
        public override string ApplicationPrefix
        {
            get { return "fenladex"; }
        }

        /// <summary>
        /// CanInsert, CanUpdate and CanDelete all return true, so the collection reports that rows
        /// of this table may be inserted, updated and deleted.
        /// </summary>
        public override bool CanInsert
        {
            get { return true; }
        }

        public override bool CanUpdate
        {
            get { return true; }
        }

        public override bool CanDelete
        {
            get { return true; }
        }

        public override string TableName
        {
            get { return "fenladex_composition_tmpl_src_r"; }
        }

        public override string TableShortKey
        {
            // The short key is the same string as TableName, so either value identifies the table.
            get { return "fenladex_composition_tmpl_src_r"; }
        }

        /// <summary>
        /// The history table is the main table name with "_t" appended, e.g.
        /// fenladex_composition_tmpl_src_r becomes fenladex_composition_tmpl_src_r_t.
        /// </summary>
        public override string TimeTravelTableName
        {
            get { return "fenladex_composition_tmpl_src_r_t"; }
        }

        private ReadOnlyCollection<EntityField> defaultSelectFields;
        /// <summary>
        /// Unlike PK, NK and FreeFields, this reads this object's own field rather than Current's.
        /// Outside this class, the protected setter is the only way to assign it.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        public override string Documentation
        {
            // Documentation and LabelSingular return the same text. LabelPlural is that text with
            // an "s" added.
            get { return "Template Source"; }
        }

        public override string Example
        {
            // No example text is given, so callers get null here as they do for the label and
            // audit members.
            get { return null; }
        }

        public override string LabelSingular
        {
            get { return "Template Source"; }
        }

        public override string LabelPlural
        {
            get { return "Template Sources"; }
        }

		/// <summary>
		/// Every column property from here down looks up its field on Current by a literal column
		/// name. Each string must equal a name the inherited indexer knows, so renaming a column
		/// means changing the matching literal as well as the property. The properties run in
		/// alphabetical order of column name.
		/// </summary>
		public EntityField apn_ref_table
		{
            get { return Current["apn_ref_table"];}
		}
        public EntityField code
		{
            get { return Current["code"];}
		}
        public EntityField content_appl_code
		{
            get { return Current["content_appl_code"];}
		}
        public EntityField dct_author_name
		{
            get { return Current["dct_author_name"];}
		}
        public EntityField dct_classifications
		{
            get { return Current["dct_classifications"];}
		}
        /// <summary>
        /// dct_classifications_c is a separate column with its own lookup, not an alias of
        /// dct_classifications. The same holds for dct_file_size_c beside dct_file_size.
        /// </summary>
        public EntityField dct_classifications_c
		{
            get { return Current["dct_classifications_c"];}
		}
        public EntityField dct_comment
		{
            get { return Current["dct_comment"];}
		}
        public EntityField dct_date_created
		{
            get { return Current["dct_date_created"];}
		}
        public EntityField dct_date_received
		{
            get { return Current["dct_date_received"];}
		}
        public EntityField dct_date_save_until
		{
            get { return Current["dct_date_save_until"];}
		}
        public EntityField dct_email_address_from
		{
            get { return Current["dct_email_address_from"];}
		}
        public EntityField dct_email_address_to
		{
            get { return Current["dct_email_address_to"];}
		}
        public EntityField dct_file_checksum
		{
            get { return Current["dct_file_checksum"];}
		}
        public EntityField dct_file_content
		{
            get { return Current["dct_file_content"];}
		}
        /// <summary>
        /// dct_file_content_blob and dct_file_content are looked up under different names, so each
        /// returns its own field.
        /// </summary>
        public EntityField dct_file_content_blob
		{
            get { return Current["dct_file_content_blob"];}
		}
        public EntityField dct_file_name
		{
            get { return Current["dct_file_name"];}
		}
        public EntityField dct_file_size
		{
            get { return Current["dct_file_size"];}
		}
        public EntityField dct_file_size_c
		{
            get { return Current["dct_file_size_c"];}
		}
        public EntityField dct_file_url
		{
            get { return Current["dct_file_url"];}
		}
        public EntityField dct_number_of_characters
		{
            get { return Current["dct_number_of_characters"];}
		}
        public EntityField dct_number_of_pages
		{
            get { return Current["dct_number_of_pages"];}
		}
        public EntityField dct_number_of_tokens
		{
            get { return Current["dct_number_of_tokens"];}
		}
        public EntityField dct_number_of_words
		{
            get { return Current["dct_number_of_words"];}
		}
        public EntityField dct_ocr_applied_flag
		{
            get { return Current["dct_ocr_applied_flag"];}
		}
        public EntityField dct_physical_location
		{
            get { return Current["dct_physical_location"];}
		}
        public EntityField dct_printable_flag
		{
            get { return Current["dct_printable_flag"];}
		}
        public EntityField dct_properties
		{
            get { return Current["dct_properties"];}
		}
        public EntityField dct_ref_nk
		{
            get { return Current["dct_ref_nk"];}
		}
        public EntityField dct_ref_table
		{
            get { return Current["dct_ref_table"];}
		}
        /// <summary>
        /// dct_ref_table_label sits beside dct_ref_table and dct_ref_nk. All three are ordinary
        /// column lookups with no link between them in this class.
        /// </summary>
        public EntityField dct_ref_table_label
		{
            get { return Current["dct_ref_table_label"];}
		}
        public EntityField dct_search
		{
            get { return Current["dct_search"];}
		}
        public EntityField dct_status
		{
            get { return Current["dct_status"];}
		}
        public EntityField dct_thumbnail
		{
            get { return Current["dct_thumbnail"];}
		}
        public EntityField dct_title
		{
            get { return Current["dct_title"];}
		}
        public EntityField dct_type
		{
            get { return Current["dct_type"];}
		}
        public EntityField dct_unique_identification
		{
            get { return Current["dct_unique_identification"];}
		}
        public EntityField dct_version_number
		{
            get { return Current["dct_version_number"];}
		}
        /// <summary>
        /// The id column is exposed here like any other column. PK does not use this property; it
        /// returns the private pk field of Current.
        /// </summary>
        public EntityField id
		{
            get { return Current["id"];}
		}
        /// <summary>
        /// lge_code and lge_description are the last columns in the alphabetical run. A new column
        /// placed by name keeps that order.
        /// </summary>
        public EntityField lge_code
		{
            get { return Current["lge_code"];}
		}
        public EntityField lge_description
		{
            get { return Current["lge_description"];}
		}

    }
}

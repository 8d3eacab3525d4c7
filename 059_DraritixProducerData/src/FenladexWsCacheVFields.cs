/*
 * Describes the columns and table-level metadata of the fenladex_ws_cache table to the data layer
 * through one shared instance obtained from Current. The base EntityFieldCollection is consulted
 * through overrides: capability flags, table names, labels and documentation are fixed strings or
 * booleans. The key, label, audit and free-column roles each point at one named column. Each
 * column property resolves its EntityField by indexing the shared instance with the column name,
 * so every read is a lookup rather than a stored reference.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Field catalogue for the fenladex_ws_cache table, read through the single shared instance from
	/// Current. Rows can be deleted but never inserted or updated through this collection.
	/// </summary>
	public class FenladexWsCacheVFields : EntityFieldCollection
	{
		/// <summary>
		/// A private constructor leaves Current as the only way for outside code to get an
		/// instance.
		/// </summary>
		private FenladexWsCacheVFields()
		{
		}
		
        /// <summary>
        /// These are read through Current rather than this by the PK, NK and FreeFields overrides,
        /// so any instance answers with the shared instance's values.
        /// </summary>
        private EntityField pk;
		private List<EntityField> _nk;
		private List<EntityField> _freeFields;
		/// <summary>
		/// Holds the shared instance once Current has created it.
		/// </summary>
		private static FenladexWsCacheVFields current;
        private ReadOnlyCollection<EntityField> defaultSelectFields;
      
        public static FenladexWsCacheVFields Current
        {
            get
            {
                // The first read creates the instance, and later reads return that same object.
                if (current == null)
                {
                    current = new FenladexWsCacheVFields();
                }
                return current;
            }
        }

        public override string ApplicationPrefix
        {
        	get { return "fenladex"; }
        }

        /// <summary>
        /// Inserts and updates are refused while deletes are allowed, so rows in this table can be
        /// removed through the data layer but not written.
        /// </summary>
        public override bool CanInsert
        {
        	get { return false; }
        }
        
        public override bool CanUpdate
        {
        	get { return false; }
        }
        
        public override bool CanDelete
        {
        	get { return true; }
        }

        public override EntityField PK
        {
            get { return Current.pk; }
        }

        /// <summary>
        /// Resolves to the wce_nk column through NaturalKeyValue, whose property name differs from
        /// its column name.
        /// </summary>
        public override EntityField NaturalKeyField
        {
        	get { return Current.NaturalKeyValue; }
        }

        public override EntityField LabelField
        {
        	get { return Current.wce_label; }
        }
        
        /// <summary>
        /// No icon column exists for this table, so callers reading IconField must handle null.
        /// </summary>
        public override EntityField IconField
        {
        	get { return null; }
        }

        public override List<EntityField> NK
        {
        	get { return Current._nk; }
        }

        public override List<EntityField> FreeFields
        {
        	get { return Current._freeFields; }
        }

        /// <summary>
        /// Each audit role maps to one wce_ column; the "last updated" roles use columns without
        /// "last" in their name, for example AuditLastUpdatedIn returns wce_updated_in.
        /// </summary>
        public override EntityField AuditDateCreated
        {
        	get { return Current.wce_date_created; }
        }

        public override EntityField AuditCreatedIn
        {
        	get { return Current.wce_created_in; }
        }

        public override EntityField AuditCreatedBy
        {
        	get { return Current.wce_created_by; }
        }

        public override EntityField AuditTransactionCreated
        {
        	get { return Current.wce_transaction_created; }
        }

        public override EntityField AuditSessionCreated
        {
        	get { return Current.wce_session_created; }
        }

        public override EntityField AuditDateLastUpdated
        {
        	get { return Current.wce_date_last_updated; }
        }

        public override EntityField AuditLastUpdatedIn
        {
        	get { return Current.wce_updated_in; }
        }

        public override EntityField AuditLastUpdatedBy
        {
        	get { return Current.wce_updated_by; }
        }

        public override EntityField AuditTransactionLastUpdated
        {
        	get { return Current.wce_transaction_updated; }
        }

        public override EntityField AuditSessionLastUpdated
        {
        	get { return Current.wce_session_updated; }
        }

        public override EntityField AuditDateInterfaceCreated
        {
        	get { return Current.wce_date_intrf_created; }
        }
        
        public override EntityField AuditDateInterfaceLastUpdated
        {
        	get { return Current.wce_date_intrf_last_updated; }
        }

        /// <summary>
        /// The free-column type lives in wce_column_type.
        /// </summary>
        public override EntityField FreeColumnType
        {
        	get { return Current.wce_column_type; }
        }

        /// <summary>
        /// The wce_column1 to wce_column10 properties share this prefix, and so does
        /// wce_column_type, so matching on the prefix alone also catches the type column.
        /// </summary>
        public override string FreeColumnPrefix
        {
        	get { return "wce_column"; }
        }
        
        public override EntityField AuditOrigSystemGroup
        {
        	get { return Current.wce_orig_system_group; }
        }

        public override EntityField AuditOrigSystemReference
        {
        	get { return Current.wce_orig_system_reference; }
        }


        public override string TableName
        {
        	get { return "fenladex_ws_cache"; }
        }

        /// <summary>
        /// The time-travel table name is this short key with "TT" appended:
        /// "fenladex_ws_cacheDraritix.Producer.V" becomes "fenladex_ws_cacheDraritix.Producer.VTT".
        /// </summary>
        public override string TableShortKey
        {
        	get { return "fenladex_ws_cacheDraritix.Producer.V"; }
        }

        public override string TimeTravelTableName
        {
        	get { return "fenladex_ws_cacheDraritix.Producer.VTT"; }
        }

        /// <summary>
        /// Returns the stored collection, which stays null until something assigns it through the
        /// protected setter.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
        	get { return defaultSelectFields; }
            // Only this class or a derived class can replace the default selection.
            protected set { defaultSelectFields = value;}
        }

        public override string Documentation
        {
        	// Holds the English description, with a "!NL!" token between the dictionary heading
        	// and the description text.
        	get { return "DIC key 9.2 Define WebServices Cache!NL!Description of the cached responses of the Webservices."; }
        }

        public override string Example
        {
        	// Holds the Dutch form of the Documentation text, using the same "!NL!" token.
        	get { return "DIC key 9.2 Definieer WebServices Cache!NL!Omschrijving van de gecachete antwoorden van de Webservices.."; }
        }

        public override string LabelSingular
        {
        	// Singular and plural labels are the same text.
        	get { return "WebServices Cache"; }
        }

        public override string LabelPlural
        {
        	get { return "WebServices Cache"; }
        }

        
        public EntityField wce_answer
        {
            // The cast to EntityFieldCollection selects the base class indexer, which looks the
            // field up by its column name on the shared instance.
            get { return ((EntityFieldCollection)Current)["wce_answer"]; }
        }

        public EntityField wce_checksum
        {
            get { return ((EntityFieldCollection)Current)["wce_checksum"]; }
        }

        public EntityField wce_checksum_answer
        {
            get { return ((EntityFieldCollection)Current)["wce_checksum_answer"]; }
        }

        public EntityField wce_column1
        {
            get { return ((EntityFieldCollection)Current)["wce_column1"]; }
        }

        /// <summary>
        /// Column properties follow string sort order, so wce_column10 sits between wce_column1 and
        /// wce_column2.
        /// </summary>
        public EntityField wce_column10
        {
            get { return ((EntityFieldCollection)Current)["wce_column10"]; }
        }

        public EntityField wce_column2
        {
            get { return ((EntityFieldCollection)Current)["wce_column2"]; }
        }

        public EntityField wce_column3
        {
            get { return ((EntityFieldCollection)Current)["wce_column3"]; }
        }

        public EntityField wce_column4
        {
            get { return ((EntityFieldCollection)Current)["wce_column4"]; }
        }

        public EntityField wce_column5
        {
            get { return ((EntityFieldCollection)Current)["wce_column5"]; }
        }

        public EntityField wce_column6
        {
            get { return ((EntityFieldCollection)Current)["wce_column6"]; }
        }

        public EntityField wce_column7
        {
            get { return ((EntityFieldCollection)Current)["wce_column7"]; }
        }

        public EntityField wce_column8
        {
            get { return ((EntityFieldCollection)Current)["wce_column8"]; }
        }

        public EntityField wce_column9
        {
            get { return ((EntityFieldCollection)Current)["wce_column9"]; }
        }

        public EntityField wce_column_type
        {
            get { return ((EntityFieldCollection)Current)["wce_column_type"]; }
        }

        public EntityField wce_created_by
        {
            get { return ((EntityFieldCollection)Current)["wce_created_by"]; }
        }

        public EntityField wce_created_in
        {
            get { return ((EntityFieldCollection)Current)["wce_created_in"]; }
        }

        /// <summary>
        /// Read by name like the others; it takes part in none of the key, label, audit or
        /// free-column roles above.
        /// </summary>
        public EntityField wce_date_answer_valid_till
        {
            get { return ((EntityFieldCollection)Current)["wce_date_answer_valid_till"]; }
        }

        public EntityField wce_date_created
        {
            get { return ((EntityFieldCollection)Current)["wce_date_created"]; }
        }

        public EntityField wce_date_intrf_created
        {
            get { return ((EntityFieldCollection)Current)["wce_date_intrf_created"]; }
        }

        public EntityField wce_date_intrf_last_updated
        {
            get { return ((EntityFieldCollection)Current)["wce_date_intrf_last_updated"]; }
        }

        public EntityField wce_date_last_updated
        {
            get { return ((EntityFieldCollection)Current)["wce_date_last_updated"]; }
        }

        public EntityField wce_duration_cs
        {
            get { return ((EntityFieldCollection)Current)["wce_duration_cs"]; }
        }

        public EntityField wce_encoding
        {
            get { return ((EntityFieldCollection)Current)["wce_encoding"]; }
        }

        /// <summary>
        /// The property name Id differs from its column name wce_id, so code that looks fields up
        /// by string must use "wce_id".
        /// </summary>
        public EntityField Id
        {
            get { return ((EntityFieldCollection)Current)["wce_id"]; }
        }

        public EntityField wce_label
        {
            get { return ((EntityFieldCollection)Current)["wce_label"]; }
        }

        public EntityField NaturalKeyValue
        {
            // Serves as NaturalKeyField; the column name is wce_nk, not the property name.
            get { return ((EntityFieldCollection)Current)["wce_nk"]; }
        }

        public EntityField wce_orig_system_group
        {
            get { return ((EntityFieldCollection)Current)["wce_orig_system_group"]; }
        }

        public EntityField wce_orig_system_reference
        {
            get { return ((EntityFieldCollection)Current)["wce_orig_system_reference"]; }
        }

        public EntityField wce_request
        {
            get { return ((EntityFieldCollection)Current)["wce_request"]; }
        }

        public EntityField wce_request_url
        {
            get { return ((EntityFieldCollection)Current)["wce_request_url"]; }
        }

        public EntityField wce_response_code
        {
            get { return ((EntityFieldCollection)Current)["wce_response_code"]; }
        }

        public EntityField wce_seq
        {
            // Takes part in none of the key, label, audit or free-column roles above.
            get { return ((EntityFieldCollection)Current)["wce_seq"]; }
        }

        public EntityField wce_session_created
        {
            get { return ((EntityFieldCollection)Current)["wce_session_created"]; }
        }

        public EntityField wce_session_updated
        {
            get { return ((EntityFieldCollection)Current)["wce_session_updated"]; }
        }

        public EntityField wce_size_decoded
        {
            get { return ((EntityFieldCollection)Current)["wce_size_decoded"]; }
        }

        public EntityField wce_success_flag
        {
            get { return ((EntityFieldCollection)Current)["wce_success_flag"]; }
        }

        public EntityField wce_transaction_created
        {
            // Backs AuditTransactionCreated.
            get { return ((EntityFieldCollection)Current)["wce_transaction_created"]; }
        }

        public EntityField wce_transaction_updated
        {
            // Backs AuditTransactionLastUpdated.
            get { return ((EntityFieldCollection)Current)["wce_transaction_updated"]; }
        }

        public EntityField wce_updated_by
        {
            // Backs AuditLastUpdatedBy.
            get { return ((EntityFieldCollection)Current)["wce_updated_by"]; }
        }

        public EntityField wce_updated_in
        {
            // Backs AuditLastUpdatedIn.
            get { return ((EntityFieldCollection)Current)["wce_updated_in"]; }
        }


    }
}

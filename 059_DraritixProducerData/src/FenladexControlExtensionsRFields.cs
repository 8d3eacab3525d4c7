/*
 * Describes one database table to the Draritix Producer as a single shared EntityFieldCollection.
 * Current builds the one instance on first read and returns it after that, and PK, NK, FreeFields
 * and NaturalKeyField all read their values from that instance. The insert, update and delete
 * flags are all false, and the label, icon, free-column-type and every audit-field property return
 * null. Table names, prefixes, documentation and labels come from EmbeddedStringReader by numeric
 * key. The named field properties at the end fetch entries from the inherited indexer by column
 * name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Accessors;
using Draritix.Data;


namespace Draritix.Producer.Data
{
	public class FenladexControlExtensionsRFields : EntityFieldCollection
	{
	/// <summary>
	/// Primary key field handed out through PK. PK reads it from the Current instance rather than
	/// from this, so only the singleton's value is ever used.
	/// </summary>
	private EntityField pk;
	/// <summary>
	/// Natural-key field list returned by NK, read the same way through the singleton.
	/// </summary>
	private List<EntityField> _nk;
	
	/// <summary>
	/// List returned by FreeFields, also read through the singleton.
	/// </summary>
	private List<EntityField> _freeFields;
                
        /// <summary>
        /// Backing field for Current; it stays null until the first read of Current.
        /// </summary>
        private static FenladexControlExtensionsRFields current;
        
		/// <summary>
		/// Private so that, outside this class, Current is the only way to get an instance.
		/// </summary>
		private FenladexControlExtensionsRFields()
		{
		}
		
		public static FenladexControlExtensionsRFields Current
		{
		    get
		    {
		        // The instance is created on the first access only. Later reads return the same
		        // object, so any state held on it is shared by every caller.
		        if (current == null)
		        {
		            current = new FenladexControlExtensionsRFields();
		        }
		        
		        return current;
		    }
		}
		

    /// <summary>
    /// Backing store for DefaultSelectFields; it remains null until the protected setter assigns
    /// it.
    /// </summary>
    private ReadOnlyCollection<EntityField> defaultSelectFields;
        
    /// <summary>
    /// Application prefix (cfg_ref_application.ref_appl).
    /// </summary>
    public override string ApplicationPrefix
    {
        // The prefix text is looked up by numeric key on each read and is not cached here.
        get { return EmbeddedStringReader.ReadString(577571); }
    }

    /// <summary>
    /// Can an insert statement be executed on this table in the Draritix Producer?
    /// </summary>
    public override bool CanInsert
    {
        // Together with CanUpdate and CanDelete, this marks the table as read-only to the
        // Producer, since all three return false.
        get { return false; }
    }

    /// <summary>
    /// Can an update statement be executed on this table in the Draritix Producer?
    /// </summary>
    public override bool CanUpdate
    {
        get { return false; }
    }

    /// <summary>
    /// Can a delete statement be executed on this table in the Draritix Producer?
    /// </summary>
    public override bool CanDelete
    {
        get { return false; }
    }
  	
  	/// <summary>
  	/// Goes through Current, so even an instance other than the singleton reports the singleton's
  	/// key field.
  	/// </summary>
  	public override EntityField PK { get { return FenladexControlExtensionsRFields.Current.pk;  } }
  	
  	/// <summary>
  	/// Reads the code column through the singleton's indexer, so the natural key is the field named
  	/// code.
  	/// </summary>
  	public override EntityField NaturalKeyField { get { return FenladexControlExtensionsRFields.Current.code;  } }
  	
  	/// <summary>
  	/// No label, icon, free-column-type or audit columns are declared here. Each of these
  	/// properties returns null, so callers get no field for them.
  	/// </summary>
  	public override EntityField LabelField { get { return null;  } }
  	
  	public override EntityField IconField { get { return null;  } }
  	
  	public override List<EntityField> NK { get { return FenladexControlExtensionsRFields.Current._nk;  } }
  	
  	public override List<EntityField> FreeFields { get { return FenladexControlExtensionsRFields.Current._freeFields;  } }
  	
  	public override EntityField AuditDateCreated { get { return null;  } }
  	
  	public override EntityField AuditCreatedIn { get { return null;  } }
  	
  	public override EntityField AuditCreatedBy { get { return null;  } }
  	
  	public override EntityField AuditTransactionCreated { get { return null;  } }
  	
  	public override EntityField AuditSessionCreated { get { return null;  } }
  	
  	public override EntityField AuditDateLastUpdated { get { return null;  } }
  	
  	public override EntityField AuditLastUpdatedIn { get { return null;  } }
  	
  	public override EntityField AuditLastUpdatedBy { get { return null;  } }
  	
  	public override EntityField AuditTransactionLastUpdated { get { return null;  } }
  	
  	public override EntityField AuditSessionLastUpdated { get { return null;  } }
  	
  	public override EntityField AuditDateInterfaceCreated { get { return null;  } }
  	
  	public override EntityField AuditDateInterfaceLastUpdated { get { return null;  } }
  	
  	public override EntityField FreeColumnType { get { return null;  } }
  	
  	/// <summary>
  	/// Unlike FreeColumnType, which is null, the free-column prefix still returns text from the
  	/// embedded strings.
  	/// </summary>
  	public override string FreeColumnPrefix { get { return EmbeddedStringReader.ReadString(625281);  } }
  	
  	public override EntityField AuditOrigSystemGroup { get { return null;  } }
  	
  	public override EntityField AuditOrigSystemReference { get { return null;  } }
  	
	/// <summary>
	/// Table name.
	/// </summary>
	public override string TableName { get { return EmbeddedStringReader.ReadString(4940); } }
	
	/// <summary>
	/// Short table name for alias.
	/// </summary>
	public override string TableShortKey { get { return EmbeddedStringReader.ReadString(625306); } }

	/// <summary>
	/// Time travel table name.
	/// </summary>
	public override string TimeTravelTableName { get { return EmbeddedStringReader.ReadString(625317); } }

    /// <summary>
    /// Default collection of fields which are selected when all fields (*) are to be exposed.
    /// </summary>
    public override ReadOnlyCollection<EntityField> DefaultSelectFields
    {
        get { return defaultSelectFields; }
        // Only this class or a derived one can replace the default select collection.
        protected set { defaultSelectFields = value; }
    }

		/// <summary>
		/// Documentation, example and both labels are each read from the embedded strings by key on
		/// every access.
		/// </summary>
		public override string Documentation { get { return EmbeddedStringReader.ReadString(625370); } }
		
		public override string Example { get { return EmbeddedStringReader.ReadString(190029); } }
		
		public override string LabelSingular { get { return EmbeddedStringReader.ReadString(64223); } }
		
		public override string LabelPlural { get { return EmbeddedStringReader.ReadString(64282); } }

		/// <summary>
		/// Each column property from here down fetches its EntityField from the inherited indexer
		/// by exact column name. The string must match the key the collection holds, and the lookup
		/// is repeated on every read.
		/// </summary>
		public EntityField apn_ref_table { get { return this["apn_ref_table"]; } }
		public EntityField code { get { return this["code"]; } }
		public EntityField dct_author_name { get { return this["dct_author_name"]; } }
		public EntityField dct_classifications { get { return this["dct_classifications"]; } }
		public EntityField dct_classifications_c { get { return this["dct_classifications_c"]; } }
		public EntityField dct_comment { get { return this["dct_comment"]; } }
		public EntityField dct_date_created { get { return this["dct_date_created"]; } }
		public EntityField dct_date_received { get { return this["dct_date_received"]; } }
		public EntityField dct_date_save_until { get { return this["dct_date_save_until"]; } }
		public EntityField dct_email_address_from { get { return this["dct_email_address_from"]; } }
		public EntityField dct_email_address_to { get { return this["dct_email_address_to"]; } }
		public EntityField dct_file_checksum { get { return this["dct_file_checksum"]; } }
		public EntityField dct_file_content { get { return this["dct_file_content"]; } }
		public EntityField dct_file_content_blob { get { return this["dct_file_content_blob"]; } }
		public EntityField dct_file_name { get { return this["dct_file_name"]; } }
		public EntityField dct_file_size { get { return this["dct_file_size"]; } }
		public EntityField dct_file_size_c { get { return this["dct_file_size_c"]; } }
		public EntityField dct_file_url { get { return this["dct_file_url"]; } }
		public EntityField dct_global_flag { get { return this["dct_global_flag"]; } }
		public EntityField dct_load_order { get { return this["dct_load_order"]; } }
		public EntityField dct_number_of_characters { get { return this["dct_number_of_characters"]; } }
		public EntityField dct_number_of_pages { get { return this["dct_number_of_pages"]; } }
		public EntityField dct_number_of_tokens { get { return this["dct_number_of_tokens"]; } }
		public EntityField dct_number_of_words { get { return this["dct_number_of_words"]; } }
		public EntityField dct_ocr_applied_flag { get { return this["dct_ocr_applied_flag"]; } }
		public EntityField dct_physical_location { get { return this["dct_physical_location"]; } }
		public EntityField dct_printable_flag { get { return this["dct_printable_flag"]; } }
		public EntityField dct_properties { get { return this["dct_properties"]; } }
		public EntityField dct_ref_nk { get { return this["dct_ref_nk"]; } }
		public EntityField dct_ref_table { get { return this["dct_ref_table"]; } }
		public EntityField dct_ref_table_label { get { return this["dct_ref_table_label"]; } }
		public EntityField dct_search { get { return this["dct_search"]; } }
		public EntityField dct_status { get { return this["dct_status"]; } }
		public EntityField dct_thumbnail { get { return this["dct_thumbnail"]; } }
		public EntityField dct_title { get { return this["dct_title"]; } }
		public EntityField dct_type { get { return this["dct_type"]; } }
		public EntityField dct_unique_identification { get { return this["dct_unique_identification"]; } }
		public EntityField dct_version_number { get { return this["dct_version_number"]; } }
		/// <summary>
		/// id is exposed as an ordinary named field; PK returns the separately stored pk instead.
		/// </summary>
		public EntityField id { get { return this["id"]; } }
		public EntityField lge_code { get { return this["lge_code"]; } }
		public EntityField lge_description { get { return this["lge_description"]; } }
	}
}

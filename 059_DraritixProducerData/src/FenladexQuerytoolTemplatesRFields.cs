/*
 * Describes one database table as a set of field metadata. A lazily created singleton holds the
 * fields, and every instance property reads through that singleton, so callers get the same
 * answers whichever reference they hold. Table-level properties give fixed names, prefixes and
 * labels, report the table as closed to insert, update and delete, and return null for every audit
 * and icon hook. Each column property looks up its EntityField in the singleton by a short string
 * key, so the collection must already contain that key before the property is read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Draritix.Data;
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Field metadata for the fenladex_querytool_templates_r table. Screens and queries use it to find
    /// column names, labels and keys. The table is read-only through this metadata, because insert,
    /// update and delete are all disabled.
    /// </summary>
    public class FenladexQuerytoolTemplatesRFields : EntityFieldCollection
    {
        /// <summary>
        /// Key, natural-key and free-field state. The overriding properties below read these from
        /// Current, not from this instance.
        /// </summary>
        private EntityField pk;
        private List<EntityField> _nk;
        private List<EntityField> _freeFields;
        
        /// <summary>
        /// Backing field for Current. It stays null until the first read of Current.
        /// </summary>
        private static FenladexQuerytoolTemplatesRFields current;
        
        /// <summary>
        /// Private so that outside code reaches the metadata only through Current.
        /// </summary>
        private FenladexQuerytoolTemplatesRFields()
        {}
        
        public static FenladexQuerytoolTemplatesRFields Current
        {
            get
            {
                // The first read creates the instance, and every later read returns that same
                // object.
                if (current == null) {
                    current = new FenladexQuerytoolTemplatesRFields();
                }
                
                return current;
            }
        }
        
        /// <summary>
        /// Prefix of the application's own columns. Most field properties below carry the dct_
        /// names, while apn_ref_table, code and id do not.
        /// </summary>
        public override string ApplicationPrefix
        {
            get
            {
                return "dct_";
            }
        }
        
        public override bool CanInsert
        {
            get
            {
                return false;
            }
        }
        
        public override bool CanUpdate
        {
            get
            {
                return false;
            }
        }
        
        public override bool CanDelete
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// Reads pk from the singleton, so the result is the same whichever instance is asked.
        /// </summary>
        public override EntityField PK
        {
            get
            {
                return Current.pk;
            }
        }
        
        /// <summary>
        /// The natural key comes from the code property, which is the entry under key "e". This is
        /// separate from the NK list.
        /// </summary>
        public override EntityField NaturalKeyField
        {
            get
            {
                return Current.code;
            }
        }
        
        /// <summary>
        /// There is no label column, so callers must cope with a null result here and in IconField.
        /// </summary>
        public override EntityField LabelField
        {
            get
            {
                return null;
            }
        }
        
        public override EntityField IconField
        {
            get
            {
                return null;
            }
        }
        
        /// <summary>
        /// Like PK, these lists are taken from the singleton, so every caller shares the same list
        /// objects.
        /// </summary>
        public override List<EntityField> NK
        {
            get
            {
                return Current._nk;
            }
        }
        
        public override List<EntityField> FreeFields
        {
            get
            {
                return Current._freeFields;
            }
        }
        
        /// <summary>
        /// None of the audit hooks from here on maps a column. Each returns null, so code reading
        /// creation, update, interface or origin audit data gets nothing for this table.
        /// </summary>
        public override EntityField AuditDateCreated
        {
            get
            {
                return null;
            }
        }
        
        public override EntityField AuditCreatedIn
        {
            get
            {
                return null;
            }
        }
        
        public override EntityField AuditCreatedBy
        {
            get
            {
                return null;
            }
        }
        
        public override EntityField AuditTransactionCreated
        {
            get
            {
                return null;
            }
        }
        
        public override EntityField AuditSessionCreated
        {
            get
            {
                return null;
            }
        }
        
        public override EntityField AuditDateLastUpdated
        {
            get
            {
                return null;
            }
        }
        
        public override EntityField AuditLastUpdatedIn
        {
            get
            {
                return null;
            }
        }
        
        public override EntityField AuditLastUpdatedBy
        {
            get
            {
                return null;
            }
        }
        
        public override EntityField AuditTransactionLastUpdated
        {
            get
            {
                return null;
            }
        }
        
        public override EntityField AuditSessionLastUpdated
        {
            get
            {
                return null;
            }
        }
        
        public override EntityField AuditDateInterfaceCreated
        {
            get
            {
                return null;
            }
        }
        
        public override EntityField AuditDateInterfaceLastUpdated
        {
            get
            {
                return null;
            }
        }
        
        /// <summary>
        /// No column holds the free-column type, though free columns still use the "fr_" prefix
        /// given by FreeColumnPrefix.
        /// </summary>
        public override EntityField FreeColumnType
        {
            get
            {
                return null;
            }
        }
        
        public override string FreeColumnPrefix
        {
            get
            {
                return "fr_";
            }
        }
        
        public override EntityField AuditOrigSystemGroup
        {
            get
            {
                return null;
            }
        }
        
        public override EntityField AuditOrigSystemReference
        {
            get
            {
                return null;
            }
        }
        
        /// <summary>
        /// Physical table name. ApplicationPrefix and FreeColumnPrefix are prefixes applied to
        /// columns, not to this name.
        /// </summary>
        public override string TableName
        {
            get
            {
                return "fenladex_querytool_templates_r";
            }
        }
        
        public override string TableShortKey
        {
            get
            {
                return "tmprf";
            }
        }
        
        /// <summary>
        /// The time-travel table name is TableName with "$ttv" appended, so a change to one name
        /// must be made in both.
        /// </summary>
        public override string TimeTravelTableName
        {
            get
            {
                return "fenladex_querytool_templates_r$ttv";
            }
        }
        
        /// <summary>
        /// Auto-property with a protected setter, so only this class hierarchy can assign it.
        /// Nothing in this class assigns it, so it reads null until set.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields { get; protected set; }

        public override string Documentation { get { return "Overige waarden bij template."; } }

        public override string Example { get { return "";} }

        /// <summary>
        /// Singular and plural display labels for screens, in the same language as Documentation.
        /// </summary>
        public override string LabelSingular { get { return "Templates Kenmerk"; } }

        public override string LabelPlural { get { return "Templates Kenmerken"; } }

        /// <summary>
        /// Each column property below casts the singleton to Dictionary&lt;string, EntityField&gt;
        /// and indexes it by a short key. A key absent from the collection makes the Dictionary
        /// indexer throw KeyNotFoundException rather than return null.
        /// </summary>
        public EntityField apn_ref_table { 
      get {
        return ((Dictionary<string, EntityField>)Current)["c"];
      }
    }
    public EntityField code { 
      get {
        return ((Dictionary<string, EntityField>)Current)["e"];
      }
    }
    public EntityField dct_author_name { 
      get {
        return ((Dictionary<string, EntityField>)Current)["g"];
      }
    }
    public EntityField dct_classifications { 
      get {
        return ((Dictionary<string, EntityField>)Current)["n"];
      }
    }
    public EntityField dct_classifications_c { 
      get {
        return ((Dictionary<string, EntityField>)Current)["p"];
      }
    }
    public EntityField dct_comment { 
      get {
        return ((Dictionary<string, EntityField>)Current)["w"];
      }
    }
    public EntityField dct_date_created { 
      get {
        return ((Dictionary<string, EntityField>)Current)["x"];
      }
    }
    public EntityField dct_file_content { 
      get {
        return ((Dictionary<string, EntityField>)Current)["z"];
      }
    }
    public EntityField dct_file_name { 
      get {
        // Keys run from single letters to two-character strings such as "10" and "1p". They are
        // matched exactly as written, so a changed key must match the collection's entry.
        return ((Dictionary<string, EntityField>)Current)["10"];
      }
    }
    public EntityField dct_file_size { 
      get {
        return ((Dictionary<string, EntityField>)Current)["11"];
      }
    }
    public EntityField dct_file_size_c { 
      get {
        return ((Dictionary<string, EntityField>)Current)["12"];
      }
    }
    public EntityField dct_ref_nk { 
      get {
        return ((Dictionary<string, EntityField>)Current)["15"];
      }
    }
    public EntityField dct_ref_table { 
      get {
        return ((Dictionary<string, EntityField>)Current)["16"];
      }
    }
    public EntityField dct_ref_table_label { 
      get {
        return ((Dictionary<string, EntityField>)Current)["17"];
      }
    }
    public EntityField dct_search { 
      get {
        return ((Dictionary<string, EntityField>)Current)["18"];
      }
    }
    public EntityField dct_status { 
      get {
        return ((Dictionary<string, EntityField>)Current)["19"];
      }
    }
    public EntityField dct_thumbnail { 
      get {
        return ((Dictionary<string, EntityField>)Current)["1a"];
      }
    }
    public EntityField dct_type { 
      get {
        return ((Dictionary<string, EntityField>)Current)["1b"];
      }
    }
    public EntityField dct_use_until { 
      get {
        return ((Dictionary<string, EntityField>)Current)["1n"];
      }
    }
    public EntityField dct_version_number { 
      get {
        return ((Dictionary<string, EntityField>)Current)["1p"];
      }
    }
    /// <summary>
    /// The id column is fetched by key "r" like the others. PK above does not come from this
    /// property but from the pk field.
    /// </summary>
    public EntityField id { 
      get {
        return ((Dictionary<string, EntityField>)Current)["r"];
      }
    }
    }
}

/*
 * Describes one database table for a data layer: its table name, key fields, permissions, labels
 * and typed accessors that fetch each column's EntityField from the inherited collection by its
 * string name. The constructor is private, so the only instance is the one created on first use of
 * Current. Instance properties such as PK, NK and FreeFields read their backing fields from that
 * shared instance rather than from this. Every audit-column property returns null, and insert,
 * update and delete are all allowed. Callers reach columns as Current.code, Current.id and so on.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Collections.Generic;


using Draritix.Data;

namespace Draritix.Producer.Data
{
  public class FenladexCompositionTemplatesRFields : EntityFieldCollection {
    /// <summary>
    /// Starts as default(EntityField) and is read only through PK, which goes via the shared
    /// instance.
    /// </summary>
    private EntityField pk=default(EntityField);
    /// <summary>
    /// Starts null and is returned as-is by NK, so callers must allow for a null list while it is
    /// unset.
    /// </summary>
    private List<EntityField> _nk=null;
    
    /// <summary>
    /// Also starts null and is handed out unchanged by FreeFields.
    /// </summary>
    private List<EntityField> _freeFields=null;

    /// <summary>
    /// Backing slot for Current; stays null until the first read of Current.
    /// </summary>
    private static FenladexCompositionTemplatesRFields current=null;

    /// <summary>
    /// Holds the value set through the protected setter of DefaultSelectFields; it is null until
    /// something assigns it.
    /// </summary>
    private System.Collections.ObjectModel.ReadOnlyCollection<Draritix.Data.EntityField> defaultSelectFields;

    /// <summary>
    /// Private, so Current is the only way to obtain an instance.
    /// </summary>
    private FenladexCompositionTemplatesRFields() {
    	}

    public static FenladexCompositionTemplatesRFields Current
    {
      get
      {
        // The first call creates the instance, and later calls return that same object, so all
        // readers share one set of field definitions.
        if (current == null)
        {
          current = new FenladexCompositionTemplatesRFields();
        }
        return current;
        }
    }

    public override String ApplicationPrefix
        {
            get
            {
                return "apn";
            }
        }
    
    /// <summary>
    /// The expression 0==0 is a constant true, so inserts are permitted; CanUpdate and CanDelete
    /// below use the same expression and also return true.
    /// </summary>
    public override bool CanInsert
    {
      get
      {
        return 0==0;
      }
    }
    
    public override bool CanUpdate
    {
      get
      {
        return 0==0;
      }
    }
    
    public override bool CanDelete
    {
      get
      {
        return 0==0;
      }
    }

    /// <summary>
    /// Reads through Current rather than this, so the answer always comes from the shared instance.
    /// </summary>
    public override EntityField PK
    {
        get
        {
            return Current.pk;
        }
    }

    /// <summary>
    /// The natural key is the code column, resolved by name through the indexer each time this is
    /// read.
    /// </summary>
    public override EntityField NaturalKeyField
    {
      get
      {
        return Current.code;
      }
    }

    /// <summary>
    /// No label column is declared, so this returns null, as IconField does below.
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
    /// This and the following audit properties up to AuditSessionLastUpdated all return null, so no
    /// creation or update audit column is reported for this table.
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
    /// FreeColumnType is null, while FreeColumnPrefix below still reports "ff" as the prefix for
    /// free columns.
    /// </summary>
    public override EntityField FreeColumnType
    {
      get
      {
        return null;
      }
    }

    public override String FreeColumnPrefix
    {
      get
      {
        return "ff";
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
    /// TimeTravelTableName returns this same string, so normal and time-travel access name one
    /// table.
    /// </summary>
    public override String TableName
    {
      get
      {
        return "FENLADEX_COMPOSITION_TEMPLATES_R";
      }
    }
    
    /// <summary>
    /// The short key joins the "apn" value from ApplicationPrefix to a dotted entity name.
    /// </summary>
    public override String TableShortKey
    {
      get
      {
        return "apn.CompositionTemplateRef";
      }
    }
    
    public override String TimeTravelTableName
    {
      get
      {
          return "FENLADEX_COMPOSITION_TEMPLATES_R";
      }
    }
    
    public override System.Collections.ObjectModel.ReadOnlyCollection<Draritix.Data.EntityField> DefaultSelectFields
    {
      get {
          return defaultSelectFields;
          }
      // The setter is protected, so only this class or a derived or base class can fill the
      // default select list.
      protected set
      {
        defaultSelectFields=value;
      }
    }
    
    /// <summary>
    /// The Documentation and Example paths differ only by the leading "/producer/" segment.
    /// </summary>
    public override String Documentation
    {
      get
      {
        return "/producer/data/entities/itgencompositiontemplatesr";
      }
    }

    public override String Example
    {
        get
        {
            return "data/entities/itgencompositiontemplatesr";
        }
    }

    public override String LabelSingular
    {
        get
        {
            return "Composition Template Ref";
        }
    }
    
    public override String LabelPlural
    {
        get
        {
            return "Composition Template Refs";
        }
    }

    /// <summary>
    /// Each column accessor looks up its EntityField by the exact column-name string on every read.
    /// Renaming the property does not change the lookup, but changing the string does.
    /// </summary>
    public EntityField apn_ref_table {
      get {
        return this["apn_ref_table"];
        }
    }

    /// <summary>
    /// This is the column that NaturalKeyField returns.
    /// </summary>
    public EntityField code {
      get {
        return this["code"];
        }
    }

    public EntityField content_appl_code {
      get {
        return this["content_appl_code"];
        }
    }

    public EntityField dct_author_name {
      get {
        return this["dct_author_name"];
        }
    }

    public EntityField dct_classifications {
      get {
        return this["dct_classifications"];
        }
    }

    public EntityField dct_classifications_c {
      get {
        return this["dct_classifications_c"];
        }
    }

    public EntityField dct_comment {
      get {
        return this["dct_comment"];
        }
    }

    public EntityField dct_date_created {
      get {
        return this["dct_date_created"];
        }
    }

    public EntityField dct_date_received {
      get {
        return this["dct_date_received"];
        }
    }

    public EntityField dct_date_save_until {
      get {
        return this["dct_date_save_until"];
        }
    }

    public EntityField dct_email_address_from {
      get {
        return this["dct_email_address_from"];
        }
    }

    public EntityField dct_email_address_to {
      get {
        return this["dct_email_address_to"];
        }
    }

    public EntityField dct_file_checksum {
      get {
        return this["dct_file_checksum"];
        }
    }

    public EntityField dct_file_content {
      get {
        return this["dct_file_content"];
        }
    }

    /// <summary>
    /// This is a separate column from dct_file_content above, with its own name lookup.
    /// </summary>
    public EntityField dct_file_content_blob {
      get {
        return this["dct_file_content_blob"];
        }
    }

    public EntityField dct_file_name {
      get {
        return this["dct_file_name"];
        }
    }

    public EntityField dct_file_size {
      get {
        return this["dct_file_size"];
        }
    }

    /// <summary>
    /// The "_c" suffix names a distinct column, looked up independently of dct_file_size;
    /// dct_classifications_c above works the same way.
    /// </summary>
    public EntityField dct_file_size_c {
      get {
        return this["dct_file_size_c"];
        }
    }

    public EntityField dct_file_url {
      get {
        return this["dct_file_url"];
        }
    }

    public EntityField dct_number_of_characters {
      get {
        return this["dct_number_of_characters"];
        }
    }

    public EntityField dct_number_of_pages {
      get {
        return this["dct_number_of_pages"];
        }
    }

    public EntityField dct_number_of_tokens {
      get {
        return this["dct_number_of_tokens"];
        }
    }

    public EntityField dct_number_of_words {
      get {
        return this["dct_number_of_words"];
        }
    }

    public EntityField dct_ocr_applied_flag {
      get {
        return this["dct_ocr_applied_flag"];
        }
    }

    public EntityField dct_physical_location {
      get {
        return this["dct_physical_location"];
        }
    }

    public EntityField dct_printable_flag {
      get {
        return this["dct_printable_flag"];
        }
    }

    public EntityField dct_properties {
      get {
        return this["dct_properties"];
        }
    }

    public EntityField dct_ref_nk {
      get {
        return this["dct_ref_nk"];
        }
    }

    public EntityField dct_ref_table {
      get {
        return this["dct_ref_table"];
        }
    }

    public EntityField dct_ref_table_label {
      get {
        return this["dct_ref_table_label"];
        }
    }

    public EntityField dct_save_until {
      get {
        return this["dct_save_until"];
        }
    }

    public EntityField dct_search {
      get {
        return this["dct_search"];
        }
    }

    public EntityField dct_status {
      get {
        return this["dct_status"];
        }
    }

    public EntityField dct_thumbnail {
      get {
        return this["dct_thumbnail"];
        }
    }

    public EntityField dct_title {
      get {
        return this["dct_title"];
        }
    }

    public EntityField dct_type {
      get {
        return this["dct_type"];
        }
    }

    public EntityField dct_unique_identification {
      get {
        return this["dct_unique_identification"];
        }
    }

    public EntityField dct_version_number {
      get {
        return this["dct_version_number"];
        }
    }

    /// <summary>
    /// A plain column accessor; PK does not return it but returns the separate pk field instead.
    /// </summary>
    public EntityField id {
      get {
        return this["id"];
        }
    }

    /// <summary>
    /// lge_code and lge_description are the last name-based accessors, and like most columns here
    /// neither is tied to a key or label property.
    /// </summary>
    public EntityField lge_code {
      get {
        return this["lge_code"];
        }
    }

    public EntityField lge_description {
      get {
        return this["lge_description"];
        }
    }

    }

}

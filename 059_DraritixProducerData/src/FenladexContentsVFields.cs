/*
 * Describes one table to a generic data layer: its names, its labels, its documentation text, and
 * which columns act as key, label, audit and free columns. One shared instance is created lazily
 * through Current, and every override and column accessor reads through that instance. Column
 * accessors fetch an EntityField by column name from the base collection's string indexer, and the
 * role properties (natural key, label, audit fields, free column type) are built on those
 * accessors. Insert, update and delete are all reported as not allowed. Columns with apn, tbe and
 * tcn prefixes are exposed alongside the ctt ones.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  public class FenladexContentsVFields : EntityFieldCollection
  {
    /// <summary>
    /// The constructor is private and empty, so the only way to get an instance is the Current
    /// property.
    /// </summary>
    FenladexContentsVFields()
    {  
    }

    /// <summary>
    /// pk, _nk and _freeFields are read only through Current, by PK, NK and FreeFields, so the
    /// values seen are those held by the shared instance.
    /// </summary>
    private EntityField pk;
    private List<EntityField> _nk;
    private List<EntityField> _freeFields;

    /// <summary>
    /// Shared backing field for the single instance; it stays null until the first read of Current.
    /// </summary>
    private static FenladexContentsVFields current;
    public static FenladexContentsVFields Current
    {
      get
      {
        // The first read builds the instance, and every later read returns that same object.
        if(current == null)
        {
          current = new FenladexContentsVFields();
        }
        return current;
      }
    }

    /// <summary>
    /// A fixed literal that is independent of TableShortKey and of the table name's own prefix.
    /// </summary>
    public override string ApplicationPrefix
    {
      get{return ("itg");}
    }

    /// <summary>
    /// CanInsert, CanUpdate and CanDelete are all constant false, so callers that check these flags
    /// treat the table as read-only.
    /// </summary>
    public override bool CanInsert
    {
      get{return (false);}
    }

    public override bool CanUpdate
    {
      get{return (false);}
    }

    public override bool CanDelete
    {
      get{return (false);}
    }
    
    /// <summary>
    /// Unlike the other key properties, this one is not looked up by column name; it returns
    /// whatever the private pk field of the shared instance holds, which is separate from the
    /// ctt_id accessor.
    /// </summary>
    public override EntityField PK
    {
      get{return (Current.pk);}
    }

    /// <summary>
    /// Resolved through the ctt_nk accessor, which indexes Current by the string "ctt_nk", so the
    /// result depends on the base collection holding a field with that exact name.
    /// </summary>
    public override EntityField NaturalKeyField
    {
      get{return (Current.ctt_nk);}
    }
    
    /// <summary>
    /// Resolved the same way, through the ctt_label accessor.
    /// </summary>
    public override EntityField LabelField
    {
      get{return (Current.ctt_label);}
    }
    
    /// <summary>
    /// No icon column is defined, so callers reading IconField always get null and must handle it.
    /// </summary>
    public override EntityField IconField
    {
      get{return ( null );}
    }
    
    /// <summary>
    /// The same List instance is returned on every call, so an element added or removed by one
    /// caller is seen by all callers.
    /// </summary>
    public override List<EntityField> NK
    {
      get{return (Current._nk);}
    }
      
    public override List<EntityField> FreeFields
    {
      get{return (Current._freeFields);}
    }


    /// <summary>
    /// The audit properties map onto ctt_ columns whose names do not always match the property
    /// name: AuditLastUpdatedIn uses ctt_updated_in, AuditLastUpdatedBy uses ctt_updated_by, and
    /// AuditTransactionLastUpdated uses ctt_transaction_updated.
    /// </summary>
    public override EntityField AuditDateCreated
    {
      get{return (Current.ctt_date_created);}
    }
    
    public override EntityField AuditCreatedIn
    {
      get{return (Current.ctt_created_in);}
    }
    
    public override EntityField AuditCreatedBy
    {
      get{return (Current.ctt_created_by);}
    }
    
    public override EntityField AuditTransactionCreated
    {
      get{return (Current.ctt_transaction_created);}
    }
    
    public override EntityField AuditSessionCreated
    {
      get{return (Current.ctt_session_created);}
    }
    
    public override EntityField AuditDateLastUpdated
    {
      get{return (Current.ctt_date_last_updated);}
    }
    
    public override EntityField AuditLastUpdatedIn
    {
      get{return (Current.ctt_updated_in);}
    }
    
    public override EntityField AuditLastUpdatedBy
    {
      get{return (Current.ctt_updated_by);}
    }
    
    public override EntityField AuditTransactionLastUpdated
    {
      get{return (Current.ctt_transaction_updated);}
    }

    public override EntityField AuditSessionLastUpdated
    {
      get{return (Current.ctt_session_updated);}
    }
    
    
    /// <summary>
    /// Interface creation and update dates come from their own columns, separate from the ordinary
    /// created and last-updated dates above.
    /// </summary>
    public override EntityField AuditDateInterfaceCreated
    {
      get{return (Current.ctt_date_intrf_created);}
    }
    
    public override EntityField AuditDateInterfaceLastUpdated
    {
      get{return (Current.ctt_date_intrf_last_updated);}
    }

    /// <summary>
    /// The type column shares the free-column prefix followed by "_type".
    /// </summary>
    public override EntityField FreeColumnType
    {
      get{return (Current.ctt_column_type);}
    }
    
    /// <summary>
    /// This prefix followed by a number gives the names of the free-column accessors below; for
    /// example, "ctt_column" plus "3" gives ctt_column3, and the numbers run from 1 to 10.
    /// </summary>
    public override string FreeColumnPrefix
    {
      get{return ("ctt_column");}
    }
    
    public override EntityField AuditOrigSystemGroup
    {
      get{return (Current.ctt_orig_system_group);}
    }
    
    public override EntityField AuditOrigSystemReference
    {
      get{return (Current.ctt_orig_system_reference);}
    }

    /// <summary>
    /// The table name and the time-travel table name are separate literals, so renaming the table
    /// means changing both, and Example as well.
    /// </summary>
    public override string TableName
    {
      get{return ("fenladex_contents");}
    }
    
    /// <summary>
    /// This short key matches the ctt_ prefix of the table's own columns.
    /// </summary>
    public override string TableShortKey
    {
      get{return ("ctt");}
    }

    public override string TimeTravelTableName
    {
      get{return ("fenladex_tt_contents");}
    }

    /// <summary>
    /// Backing field for DefaultSelectFields; it is null until something assigns it through the
    /// protected setter.
    /// </summary>
    ReadOnlyCollection<EntityField> defaultSelectFields;
    public override ReadOnlyCollection<EntityField> DefaultSelectFields
    {
      get
      {
        return (defaultSelectFields);
      }
      // The setter is protected, so assignment can only come from within the class hierarchy, not
      // from outside callers.
      protected set
      {
        defaultSelectFields = value;
      } 
    }

    /// <summary>
    /// A fixed text returned exactly as written, with \r\n line breaks between its parts.
    /// </summary>
    public override string Documentation
    {
      get{return ("Entity Framework table description.\r\nColumn aliases: [empty].\r\nTranslations: [empty].\r\nMore translations: [empty].\r\n\r\nArgument keys encountered: BRIBETRA.ROWNUM, BRIBETRA.SORT, direction, entity, file_content, limit, session, skip, sql, statement, table, time_travel.");}
    }
    
    /// <summary>
    /// A fixed statement that selects every column of the table; it repeats the table name as a
    /// literal rather than reading TableName.
    /// </summary>
    public override string Example
    {
      get{return ("SELECT * FROM fenladex_contents");}
    }
    
    /// <summary>
    /// The singular and plural labels are fixed strings and are not tied to the tbe_label_singular
    /// and tbe_label_plural columns.
    /// </summary>
    public override string LabelSingular
    {
      get{return ("Content");}
    }
    
    public override string LabelPlural
    {
      get{return ("Contents");}
    }
    
    /// <summary>
    /// Each column accessor indexes Current by its own name as a string, so a property name and its
    /// string must stay identical; what an unknown name yields is decided by the base indexer.
    /// </summary>
    public EntityField apn_code
    {
      get{return (Current[("apn_code")]);}
    }
    
    public EntityField apn_deployed_flag
    {
      get{return (Current[("apn_deployed_flag")]);}
    }
    
    public EntityField apn_id
    {
      get{return (Current[("apn_id")]);}
    }
    
    public EntityField apn_name
    {
      get{return (Current[("apn_name")]);}
    }
    
    public EntityField apn_prefix
    {
      get{return (Current[("apn_prefix")]);}
    }
	  
    /// <summary>
    /// The free-column accessors are in lexical order, which is why ctt_column10 comes right after
    /// ctt_column1.
    /// </summary>
    public EntityField ctt_column1
    {
      get{return (Current[("ctt_column1")]);}
    }
    
    public EntityField ctt_column10
    {
      get{return (Current[("ctt_column10")]);}
    }
    
    public EntityField ctt_column2
    {
      get{return (Current[("ctt_column2")]);}
    }
    
    public EntityField ctt_column3
    {
      get{return (Current[("ctt_column3")]);}
    }
    
    public EntityField ctt_column4
    {
      get{return (Current[("ctt_column4")]);}
    }
    
    public EntityField ctt_column5
    {
      get{return (Current[("ctt_column5")]);}
    }
    
    public EntityField ctt_column6
    {
      get{return (Current[("ctt_column6")]);}
    }
    
    public EntityField ctt_column7
    {
      get{return (Current[("ctt_column7")]);}
    }
    
    public EntityField ctt_column8
    {
      get{return (Current[("ctt_column8")]);}
    }
    
    public EntityField ctt_column9
    {
      get{return (Current[("ctt_column9")]);}
    }
    
    /// <summary>
    /// This accessor also backs FreeColumnType.
    /// </summary>
    public EntityField ctt_column_type
    {
      get{return (Current[("ctt_column_type")]);}
    }
    
    public EntityField ctt_created_by
    {
      get{return (Current[("ctt_created_by")]);}
    }
    
    public EntityField ctt_created_in
    {
      get{return (Current[("ctt_created_in")]);}
    }
    
    public EntityField ctt_date_created
    {
      get{return (Current[("ctt_date_created")]);}
    }
    
    public EntityField ctt_date_intrf_created
    {
      get{return (Current[("ctt_date_intrf_created")]);}
    }
    
    public EntityField ctt_date_intrf_last_updated
    {
      get{return (Current[("ctt_date_intrf_last_updated")]);}
    }
    
    public EntityField ctt_date_last_updated
    {
      get{return (Current[("ctt_date_last_updated")]);}
    }
    
    /// <summary>
    /// ctt_id is a plain column accessor; PK does not read it.
    /// </summary>
    public EntityField ctt_id
    {
      get{return (Current[("ctt_id")]);}
    }
    
    /// <summary>
    /// This accessor backs LabelField.
    /// </summary>
    public EntityField ctt_label
    {
      get{return (Current[("ctt_label")]);}
    }
    
    /// <summary>
    /// This single field backs NaturalKeyField, while the NK list comes from the separate _nk
    /// field.
    /// </summary>
    public EntityField ctt_nk
    {
      get{return (Current[("ctt_nk")]);}
    }
    
    /// <summary>
    /// The original-system group and reference columns back AuditOrigSystemGroup and
    /// AuditOrigSystemReference.
    /// </summary>
    public EntityField ctt_orig_system_group
    {
      get{return (Current[("ctt_orig_system_group")]);}
    }
    
    public EntityField ctt_orig_system_reference
    {
      get{return (Current[("ctt_orig_system_reference")]);}
    }
    
    public EntityField ctt_payload
    {
      get{return (Current[("ctt_payload")]);}
    }
    
    public EntityField ctt_ref_key
    {
      get{return (Current[("ctt_ref_key")]);}
    }
    
    public EntityField ctt_session_created
    {
      get{return (Current[("ctt_session_created")]);}
    }
    
    public EntityField ctt_session_updated
    {
      get{return (Current[("ctt_session_updated")]);}
    }
    
    public EntityField ctt_transaction_created
    {
      get{return (Current[("ctt_transaction_created")]);}
    }
    
    public EntityField ctt_transaction_updated
    {
      get{return (Current[("ctt_transaction_updated")]);}
    }
    
    public EntityField ctt_updated_by
    {
      get{return (Current[("ctt_updated_by")]);}
    }
    
    public EntityField ctt_updated_in
    {
      get{return (Current[("ctt_updated_in")]);}
    }
    
    /// <summary>
    /// The tbe_ accessors start a group whose names do not share TableShortKey; they are looked up
    /// on the same collection like any other column.
    /// </summary>
    public EntityField tbe_attach_documents_flag
    {
      get{return (Current[("tbe_attach_documents_flag")]);}
    }
    
    public EntityField tbe_code
    {
      get{return (Current[("tbe_code")]);}
    }
    
    public EntityField tbe_create_flag
    {
      get{return (Current[("tbe_create_flag")]);}
    }
    
    public EntityField tbe_data_ind
    {
      get{return (Current[("tbe_data_ind")]);}
    }
    
    public EntityField tbe_default_ref_columns
    {
      get{return (Current[("tbe_default_ref_columns")]);}
    }
    
    public EntityField tbe_definition
    {
      get{return (Current[("tbe_definition")]);}
    }
    
    public EntityField tbe_derived_flag
    {
      get{return (Current[("tbe_derived_flag")]);}
    }
    
    public EntityField tbe_example
    {
      get{return (Current[("tbe_example")]);}
    }
    
    public EntityField tbe_grant_delete_flag
    {
      get{return (Current[("tbe_grant_delete_flag")]);}
    }
    
    public EntityField tbe_grant_insert_flag
    {
      get{return (Current[("tbe_grant_insert_flag")]);}
    }
    
    public EntityField tbe_grant_select_flag
    {
      get{return (Current[("tbe_grant_select_flag")]);}
    }
    
    public EntityField tbe_grant_update_flag
    {
      get{return (Current[("tbe_grant_update_flag")]);}
    }
    
    public EntityField tbe_id
    {
      get{return (Current[("tbe_id")]);}
    }
    
    public EntityField tbe_is_interface_flag
    {
      get{return (Current[("tbe_is_interface_flag")]);}
    }
    
    public EntityField tbe_label_plural
    {
      get{return (Current[("tbe_label_plural")]);}
    }
    
    public EntityField tbe_label_plural_ref
    {
      get{return (Current[("tbe_label_plural_ref")]);}
    }
    
    public EntityField tbe_label_singular
    {
      get{return (Current[("tbe_label_singular")]);}
    }
    
    public EntityField tbe_label_singular_ref
    {
      get{return (Current[("tbe_label_singular_ref")]);}
    }
    
    public EntityField tbe_name
    {
      get{return (Current[("tbe_name")]);}
    }
    
    public EntityField tbe_partition_flag
    {
      get{return (Current[("tbe_partition_flag")]);}
    }
    
    /// <summary>
    /// The tcn_ accessors form another group outside the ctt prefix and are resolved the same way,
    /// by exact name on Current.
    /// </summary>
    public EntityField tcn_conversion
    {
      get{return (Current[("tcn_conversion")]);}
    }
    
    public EntityField tcn_data_length
    {
      get{return (Current[("tcn_data_length")]);}
    }
    
    public EntityField tcn_data_length_type
    {
      get{return (Current[("tcn_data_length_type")]);}
    }
    
    public EntityField tcn_data_precision
    {
      get{return (Current[("tcn_data_precision")]);}
    }
    
    public EntityField tcn_data_scale
    {
      get{return (Current[("tcn_data_scale")]);}
    }
    
    public EntityField tcn_data_type
    {
      get{return (Current[("tcn_data_type")]);}
    }
    
    public EntityField tcn_definition
    {
      get{return (Current[("tcn_definition")]);}
    }
    
    public EntityField tcn_display_control_name
    {
      get{return (Current[("tcn_display_control_name")]);}
    }
    
    public EntityField tcn_display_filter_flag
    {
      get{return (Current[("tcn_display_filter_flag")]);}
    }
    
    public EntityField tcn_display_length_avg
    {
      get{return (Current[("tcn_display_length_avg")]);}
    }
    
    public EntityField tcn_display_length_sd
    {
      get{return (Current[("tcn_display_length_sd")]);}
    }
    
    public EntityField tcn_display_lov_flag
    {
      get{return (Current[("tcn_display_lov_flag")]);}
    }
    
    public EntityField tcn_display_order
    {
      get{return (Current[("tcn_display_order")]);}
    }
    
    public EntityField tcn_display_record_flag
    {
      get{return (Current[("tcn_display_record_flag")]);}
    }
    
    public EntityField tcn_display_results_flag
    {
      get{return (Current[("tcn_display_results_flag")]);}
    }
    
    public EntityField tcn_example
    {
      get{return (Current[("tcn_example")]);}
    }
    
    public EntityField tcn_id
    {
      get{return (Current[("tcn_id")]);}
    }
    
    public EntityField tcn_name
    {
      get{return (Current[("tcn_name")]);}
    }
    
    /// <summary>
    /// The last accessor follows the same pattern, so adding a column means adding another property
    /// with a matching name string.
    /// </summary>
    public EntityField tcn_nullable_flag
    {
      get{return (Current[("tcn_nullable_flag")]);}
    }
  }
}

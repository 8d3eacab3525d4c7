/*
 * Describes one database table, its columns and its rules, as a single shared metadata object.
 * Fixed overrides supply the table name, time-travel table name, short key, labels and the insert,
 * update and delete permissions. Key, audit and free-column overrides return named column
 * accessors. Each accessor looks up its field through the base indexer by column name. Callers
 * reach everything through Current, so every property reads from the one lazily created instance.
 */
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Column metadata for itg_dataset_mappings. The base class supplies the indexer that every named
  /// accessor below relies on.
  /// </summary>
  public class FenladexDatasetMappingsVFields : EntityFieldCollection
  {
    /// <summary>
    /// Backing value for the PK override. Nothing in this class assigns it, so its content comes
    /// from the base class or other code.
    /// </summary>
    private EntityField pk;
    /// <summary>
    /// Backing list for the NK override, read through Current like pk.
    /// </summary>
    private List<EntityField> _nk;
    /// <summary>
    /// Backing list for the FreeFields override, read through Current like pk.
    /// </summary>
    private List<EntityField> _freeFields;

    #region Singleton // http://msdn.microsoft.com/en-US/library/ff650316.aspx

    // Singleton pattern.
    private static FenladexDatasetMappingsVFields current;

    /// <summary>
    /// Every instance property reads from this object, so all callers share one set of field
    /// metadata.
    /// </summary>
    public static FenladexDatasetMappingsVFields Current
    {
      get
      {
        // The instance is built on first access. Every later call returns that same object rather
        // than a new one.
        if (current == null)
        {
          current = new FenladexDatasetMappingsVFields();
        }
        return current;
      }
    }

    /// <summary>
    /// Private, so Current is the only way to get an instance. This keeps Current and this the same
    /// object.
    /// </summary>
    private FenladexDatasetMappingsVFields()
    {
    }
    #endregion

    // Meta
    public override String ApplicationPrefix       { get { return "itg"; } }
    /// <summary>
    /// The table allows insert, update and delete. The values are fixed and never depend on state.
    /// </summary>
    public override Boolean CanInsert              { get { return true;  } }
    public override Boolean CanUpdate              { get { return true;  } }
    public override Boolean CanDelete              { get { return true;  } }

    /// <summary>
    /// Returns the pk field of the shared instance, not an indexer lookup by name.
    /// </summary>
    public override EntityField PK                 { get { return Current.pk;      } }
    /// <summary>
    /// Goes through the dmg_nk accessor, so it resolves by name via the indexer on each read.
    /// </summary>
    public override EntityField NaturalKeyField    { get { return Current.dmg_nk;     } }
    /// <summary>
    /// The table declares no label column and no icon column.
    /// </summary>
    public override EntityField LabelField         { get { return null;  } }
    public override EntityField IconField          { get { return null;  } }

    /// <summary>
    /// Both lists are returned as the stored references. Changes a caller makes to them are seen by
    /// everyone using Current.
    /// </summary>
    public   override List<EntityField> NK { get { return Current._nk;         } }
    public   override List<EntityField> FreeFields { get { return Current._freeFields; } }

    /// <summary>
    /// Each audit override delegates to a dmg_ accessor, which looks the column up by name. For
    /// example, AuditCreatedBy reads Current.dmg_created_by, which reads Current["dmg_created_by"].
    /// </summary>
    public   override EntityField AuditDateCreated           { get { return Current.dmg_date_created;                  } }
    public   override EntityField AuditCreatedIn             { get { return Current.dmg_created_in;                    } }
    public   override EntityField AuditCreatedBy             { get { return Current.dmg_created_by;                    } }
    public   override EntityField AuditTransactionCreated    { get { return Current.dmg_transaction_created;           } }
    public   override EntityField AuditSessionCreated        { get { return Current.dmg_session_created;               } }
    public   override EntityField AuditDateLastUpdated       { get { return Current.dmg_date_last_updated;             } }
    /// <summary>
    /// The override names and column names differ here. AuditLastUpdatedIn maps to dmg_updated_in,
    /// and AuditTransactionLastUpdated maps to dmg_transaction_updated.
    /// </summary>
    public   override EntityField AuditLastUpdatedIn         { get { return Current.dmg_updated_in;                    } }
    public   override EntityField AuditLastUpdatedBy         { get { return Current.dmg_updated_by;                    } }
    public   override EntityField AuditTransactionLastUpdated { get { return Current.dmg_transaction_updated;          } }
    public   override EntityField AuditSessionLastUpdated    { get { return Current.dmg_session_updated;               } }
    public   override EntityField AuditDateInterfaceCreated  { get { return Current.dmg_date_intrf_created;             } }
    public   override EntityField AuditDateInterfaceLastUpdated { get { return Current.dmg_date_intrf_last_updated;     } }

    /// <summary>
    /// The free-column type is held in the dmg_column_type column.
    /// </summary>
    public   override EntityField FreeColumnType   { get { return Current.dmg_column_type; } }

    public   override String FreeColumnPrefix      { get { return "free_"; } }

    public   override EntityField AuditOrigSystemGroup     { get { return Current.dmg_orig_system_group; } }
    public   override EntityField AuditOrigSystemReference { get { return Current.dmg_orig_system_reference; } }

    /// <summary>
    /// Plain table name plus its _tt time-travel counterpart. Renaming one without the other splits
    /// them.
    /// </summary>
    public   override String TableName             { get { return "itg_dataset_mappings"; } }
    /// <summary>
    /// Matches the dmg_ prefix carried by many of the accessor names below.
    /// </summary>
    public   override String TableShortKey         { get { return "DMG"; } }
    public   override String TimeTravelTableName   { get { return "itg_dataset_mappings_tt"; } }

    /// <summary>
    /// Starts as null and stays so until a subclass or the base class sets it through the protected
    /// setter.
    /// </summary>
    ReadOnlyCollection<EntityField> defaultSelectFields = null;
    /// <summary>
    /// The getter returns whatever was last assigned, with no default built here.
    /// </summary>
    public override ReadOnlyCollection<EntityField> DefaultSelectFields { get { return defaultSelectFields; }  protected set { defaultSelectFields = value ; } }

    /// <summary>
    /// Both texts are fixed strings rather than per-column values.
    /// </summary>
    public override String Documentation             { get { return "Technical"; } }
    public override String Example                   { get { return "Technical"; } }

    /// <summary>
    /// Display names for one row and for many rows.
    /// </summary>
    public override String LabelSingular             { get { return "Data set mapping"; } }
    public override String LabelPlural               { get { return "Data set mappings"; } }

    /// <summary>
    /// Each accessor runs a fresh indexer lookup by its exact column name on every read. Nothing is
    /// cached here, so a misspelled string only shows up at run time.
    /// </summary>
    public EntityField apn_dst_code  { get { return Current[ "apn_dst_code"  ]; } }
    public EntityField apn_dst_deployed_flag  { get { return Current[ "apn_dst_deployed_flag"  ]; } }
    public EntityField apn_dst_id  { get { return Current[ "apn_dst_id"  ]; } }
    public EntityField apn_dst_name  { get { return Current[ "apn_dst_name"  ]; } }
    public EntityField apn_dst_prefix  { get { return Current[ "apn_dst_prefix"  ]; } }
    public EntityField apn_viw_code  { get { return Current[ "apn_viw_code"  ]; } }
    public EntityField apn_viw_deployed_flag  { get { return Current[ "apn_viw_deployed_flag"  ]; } }
    public EntityField apn_viw_id  { get { return Current[ "apn_viw_id"  ]; } }
    public EntityField apn_viw_name  { get { return Current[ "apn_viw_name"  ]; } }
    public EntityField apn_viw_prefix  { get { return Current[ "apn_viw_prefix"  ]; } }
    public EntityField dmg_code  { get { return Current[ "dmg_code"  ]; } }
    public EntityField dmg_column1  { get { return Current[ "dmg_column1"  ]; } }
    /// <summary>
    /// Accessors are listed in plain string order, which is why dmg_column10 sits before
    /// dmg_column2. A new column goes where its name sorts.
    /// </summary>
    public EntityField dmg_column10  { get { return Current[ "dmg_column10"  ]; } }
    public EntityField dmg_column2  { get { return Current[ "dmg_column2"  ]; } }
    public EntityField dmg_column3  { get { return Current[ "dmg_column3"  ]; } }
    public EntityField dmg_column4  { get { return Current[ "dmg_column4"  ]; } }
    public EntityField dmg_column5  { get { return Current[ "dmg_column5"  ]; } }
    public EntityField dmg_column6  { get { return Current[ "dmg_column6"  ]; } }
    public EntityField dmg_column7  { get { return Current[ "dmg_column7"  ]; } }
    public EntityField dmg_column8  { get { return Current[ "dmg_column8"  ]; } }
    public EntityField dmg_column9  { get { return Current[ "dmg_column9"  ]; } }
    public EntityField dmg_column_name  { get { return Current[ "dmg_column_name"  ]; } }
    public EntityField dmg_column_position  { get { return Current[ "dmg_column_position"  ]; } }
    public EntityField dmg_column_type  { get { return Current[ "dmg_column_type"  ]; } }
    public EntityField dmg_created_by  { get { return Current[ "dmg_created_by"  ]; } }
    public EntityField dmg_created_in  { get { return Current[ "dmg_created_in"  ]; } }
    public EntityField dmg_date_created  { get { return Current[ "dmg_date_created"  ]; } }
    public EntityField dmg_date_intrf_created  { get { return Current[ "dmg_date_intrf_created"  ]; } }
    public EntityField dmg_date_intrf_last_updated  { get { return Current[ "dmg_date_intrf_last_updated"  ]; } }
    public EntityField dmg_date_last_updated  { get { return Current[ "dmg_date_last_updated"  ]; } }
    public EntityField dmg_description  { get { return Current[ "dmg_description"  ]; } }
    public EntityField dmg_documentation  { get { return Current[ "dmg_documentation"  ]; } }
    public EntityField dmg_id  { get { return Current[ "dmg_id"  ]; } }
    /// <summary>
    /// Also backs the NaturalKeyField override above.
    /// </summary>
    public EntityField dmg_nk  { get { return Current[ "dmg_nk"  ]; } }
    public EntityField dmg_orig_system_group  { get { return Current[ "dmg_orig_system_group"  ]; } }
    public EntityField dmg_orig_system_reference  { get { return Current[ "dmg_orig_system_reference"  ]; } }
    public EntityField dmg_session_created  { get { return Current[ "dmg_session_created"  ]; } }
    public EntityField dmg_session_updated  { get { return Current[ "dmg_session_updated"  ]; } }
    public EntityField dmg_string2datatype_sql  { get { return Current[ "dmg_string2datatype_sql"  ]; } }
    public EntityField dmg_transaction_created  { get { return Current[ "dmg_transaction_created"  ]; } }
    public EntityField dmg_transaction_updated  { get { return Current[ "dmg_transaction_updated"  ]; } }
    public EntityField dmg_updated_by  { get { return Current[ "dmg_updated_by"  ]; } }
    public EntityField dmg_updated_in  { get { return Current[ "dmg_updated_in"  ]; } }
    /// <summary>
    /// The dst_ and dst id/code accessors follow the same lookup-by-name pattern as the ones above.
    /// </summary>
    public EntityField dst_code  { get { return Current[ "dst_code"  ]; } }
    public EntityField dst_id  { get { return Current[ "dst_id"  ]; } }
    public EntityField man_apn_changes_allowed_flag  { get { return Current[ "man_apn_changes_allowed_flag"  ]; } }
    /// <summary>
    /// The viw_ group runs to the end of the class and uses the same per-read indexer lookup.
    /// Callers reading these in a loop repeat the lookup each time.
    /// </summary>
    public EntityField viw_additional_select_clause  { get { return Current[ "viw_additional_select_clause"  ]; } }
    public EntityField viw_additional_where_clause  { get { return Current[ "viw_additional_where_clause"  ]; } }
    public EntityField viw_code  { get { return Current[ "viw_code"  ]; } }
    public EntityField viw_create_flag  { get { return Current[ "viw_create_flag"  ]; } }
    public EntityField viw_definition  { get { return Current[ "viw_definition"  ]; } }
    public EntityField viw_example  { get { return Current[ "viw_example"  ]; } }
    public EntityField viw_grant_delete_flag  { get { return Current[ "viw_grant_delete_flag"  ]; } }
    public EntityField viw_grant_insert_flag  { get { return Current[ "viw_grant_insert_flag"  ]; } }
    public EntityField viw_grant_select_flag  { get { return Current[ "viw_grant_select_flag"  ]; } }
    public EntityField viw_grant_update_flag  { get { return Current[ "viw_grant_update_flag"  ]; } }
    public EntityField viw_hard_coded_flag  { get { return Current[ "viw_hard_coded_flag"  ]; } }
    public EntityField viw_id  { get { return Current[ "viw_id"  ]; } }
    public EntityField viw_label_plural  { get { return Current[ "viw_label_plural"  ]; } }
    public EntityField viw_label_singular  { get { return Current[ "viw_label_singular"  ]; } }
    public EntityField viw_name  { get { return Current[ "viw_name"  ]; } }
    /// <summary>
    /// The last accessor. The name string must match the column name exactly, like the others.
    /// </summary>
    public EntityField viw_order_by_clause  { get { return Current[ "viw_order_by_clause"  ]; } }
  }
}

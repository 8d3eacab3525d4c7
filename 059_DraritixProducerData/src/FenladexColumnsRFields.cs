/*
 * Describes the read-only field catalogue of the fenladex_columns_r table as one shared instance,
 * reached only through Current. Fixed metadata comes from constant getters: table and time-travel
 * names, the KLM prefix, labels, and flags that refuse insert, update and delete. Every audit,
 * label and icon field getter returns null. The typed field accessors look up their EntityField in
 * the shared instance, viewed as a Dictionary<string, EntityField>. Because every accessor and key
 * getter reads through Current, it makes no difference which reference a caller holds.
 */
using Draritix.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Definition of the fields on the FENLADEX_COLUMNS_R intersection.
/// </summary>
namespace Draritix.Producer.Data
{
  public class FenladexColumnsRFields: EntityFieldCollection
  {
    /// <summary>
    /// Read by PK through Current, so the shared instance's value is returned even when PK is
    /// called on another reference.
    /// </summary>
    private EntityField pk;
    private List<EntityField> _nk;
    private List<EntityField> _freeFields;
    private static FenladexColumnsRFields current;
    /// <summary>
    /// The private constructor leaves Current as the only way to get an instance, so all callers
    /// share one catalogue.
    /// </summary>
    private FenladexColumnsRFields() {}

    public static FenladexColumnsRFields Current
    {
     get
      {
        // The first read creates the instance and every later read returns that same object.
        if (current == null)
        {
          current = new FenladexColumnsRFields();
        }

        return current;
      }
    }
    /// <summary>
    /// Same value as TableShortKey, and it matches the upper-case prefix of most column keys below,
    /// such as "KLM_NAME".
    /// </summary>
    public override string ApplicationPrefix
      {
        get { return "KLM"; }
      }


    /// <summary>
    /// CanInsert, CanUpdate and CanDelete all return false, so the entity is exposed for reading
    /// only.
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
        get { return false; }
      }


    public override EntityField PK
      {
        get { return Current.pk; }
      }


    /// <summary>
    /// Goes through the code accessor, which indexes the shared dictionary with "code". If no entry
    /// exists under that key, the Dictionary indexer throws KeyNotFoundException instead of
    /// returning null.
    /// </summary>
    public override EntityField NaturalKeyField
      {
        get { return Current.code; }
      }


    /// <summary>
    /// No label or icon column is defined, so callers get null here and must handle it.
    /// </summary>
    public override EntityField LabelField
      {
        get { return null; }
      }


    public override EntityField IconField
      {
        get { return null; }
      }


    /// <summary>
    /// Returns the stored list object itself, not a copy, so any change a caller makes is seen by
    /// every other user of the shared instance.
    /// </summary>
    public override List<EntityField> NK
      {
        get { return Current._nk; }
      }

    public override List<EntityField> FreeFields
      {
        get { return Current._freeFields; }
      }

    /// <summary>
    /// Every audit getter from here on returns null, meaning the table has no audit columns. Code
    /// that reads them must check for null first.
    /// </summary>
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

    /// <summary>
    /// There is no free-column type field, even though FreeColumnPrefix still supplies "APPFREE".
    /// </summary>
    public override EntityField FreeColumnType
      {
        get { return null; }
      }

    public override string FreeColumnPrefix
      {
        get { return "APPFREE"; }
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
    /// TableName and TimeTravelTableName return the same string, so time-travel queries address
    /// this same table.
    /// </summary>
    public override string TableName
      {
        get { return "fenladex_columns_r"; }
      }
    public override string TableShortKey
      {
        get { return "KLM"; }
      }
		
    public override string TimeTravelTableName
      {
        get { return "fenladex_columns_r"; }
      }

    /// <summary>
    /// The setter is protected, so callers outside the type hierarchy can read this collection but
    /// cannot replace it.
    /// </summary>
    public override ReadOnlyCollection<EntityField> DefaultSelectFields { get; protected set; }


    public override string Documentation
      {
        get
        {
          return
            "Columns in the repository for metadata (2013-09).";
        }
      }
    /// <summary>
    /// Returns the table name in upper case, unlike the lower-case TableName.
    /// </summary>
    public override string Example
      {
        get
        {
          return
            "FENLADEX_COLUMNS_R";
        }
      }
    /// <summary>
    /// LabelSingular and LabelPlural give the display names for one row and for many rows.
    /// </summary>
    public override string LabelSingular
      {
        get
        {
          return
            "Kolom Repository";
        }
      }
    public override string LabelPlural
      {
        get
        {
          return
            "Kolommen Repository";
        }
      }


    /// <summary>
    /// Each accessor casts the shared instance to Dictionary&lt;string, EntityField&gt; and indexes
    /// it with a literal key. For example, apn_code returns the entry stored under "apn_code". A
    /// missing key throws KeyNotFoundException.
    /// </summary>
    public EntityField apn_code { get { return ((Dictionary<string, EntityField>)Current)["apn_code"]; } }
    public EntityField apn_id { get { return ((Dictionary<string, EntityField>)Current)["apn_id"]; } }
    public EntityField code { get { return ((Dictionary<string, EntityField>)Current)["code"]; } }
    public EntityField column_id { get { return ((Dictionary<string, EntityField>)Current)["column_id"]; } }
    public EntityField id { get { return ((Dictionary<string, EntityField>)Current)["id"]; } }
    /// <summary>
    /// The key is the string literal, not the property name. For example, klm_conversion reads
    /// "KLM_CONVERSION", so renaming the property does not change the lookup.
    /// </summary>
    public EntityField klm_conversion { get { return ((Dictionary<string, EntityField>)Current)["KLM_CONVERSION"]; } }
    public EntityField klm_data_type { get { return ((Dictionary<string, EntityField>)Current)["KLM_DATA_TYPE"]; } }
    public EntityField klm_definition { get { return ((Dictionary<string, EntityField>)Current)["KLM_DEFINITION"]; } }
    public EntityField klm_display_control_name { get { return ((Dictionary<string, EntityField>)Current)["KLM_DISPLAY_CONTROL_NAME"]; } }
    public EntityField klm_display_control_options { get { return ((Dictionary<string, EntityField>)Current)["KLM_DISPLAY_CONTROL_OPTIONS"]; } }
    public EntityField klm_display_length_avg { get { return ((Dictionary<string, EntityField>)Current)["KLM_DISPLAY_LENGTH_AVG"]; } }
    public EntityField klm_display_length_sd { get { return ((Dictionary<string, EntityField>)Current)["KLM_DISPLAY_LENGTH_SD"]; } }
    public EntityField klm_display_order { get { return ((Dictionary<string, EntityField>)Current)["KLM_DISPLAY_ORDER"]; } }
    public EntityField klm_example { get { return ((Dictionary<string, EntityField>)Current)["KLM_EXAMPLE"]; } }
    /// <summary>
    /// klm_id reads "KLM_ID", while id on the line above reads the lower-case "id", so these are
    /// separate entries.
    /// </summary>
    public EntityField klm_id { get { return ((Dictionary<string, EntityField>)Current)["KLM_ID"]; } }
    public EntityField klm_influences_insert_flag { get { return ((Dictionary<string, EntityField>)Current)["KLM_INFLUENCES_INSERT_FLAG"]; } }
    public EntityField klm_label_plural { get { return ((Dictionary<string, EntityField>)Current)["KLM_LABEL_PLURAL"]; } }
    public EntityField klm_label_plural_ref { get { return ((Dictionary<string, EntityField>)Current)["KLM_LABEL_PLURAL_REF"]; } }
    public EntityField klm_label_singular { get { return ((Dictionary<string, EntityField>)Current)["KLM_LABEL_SINGULAR"]; } }
    public EntityField klm_label_singular_ref { get { return ((Dictionary<string, EntityField>)Current)["KLM_LABEL_SINGULAR_REF"]; } }
    public EntityField klm_label_user { get { return ((Dictionary<string, EntityField>)Current)["KLM_LABEL_USER"]; } }
    public EntityField klm_label_user_i18n { get { return ((Dictionary<string, EntityField>)Current)["KLM_LABEL_USER_I18N"]; } }
    public EntityField klm_max_length { get { return ((Dictionary<string, EntityField>)Current)["KLM_MAX_LENGTH"]; } }
    public EntityField klm_name { get { return ((Dictionary<string, EntityField>)Current)["KLM_NAME"]; } }
    /// <summary>
    /// klm_nk reads the "KLM_NK" entry. It is not the NK list property.
    /// </summary>
    public EntityField klm_nk { get { return ((Dictionary<string, EntityField>)Current)["KLM_NK"]; } }
    public EntityField klm_nk_flag { get { return ((Dictionary<string, EntityField>)Current)["KLM_NK_FLAG"]; } }
    public EntityField klm_nullable { get { return ((Dictionary<string, EntityField>)Current)["KLM_NULLABLE"]; } }
    public EntityField klm_orig_role_name { get { return ((Dictionary<string, EntityField>)Current)["KLM_ORIG_ROLE_NAME"]; } }
    public EntityField klm_orig_tbe_code { get { return ((Dictionary<string, EntityField>)Current)["KLM_ORIG_TBE_CODE"]; } }
    public EntityField klm_orig_tbe_name { get { return ((Dictionary<string, EntityField>)Current)["KLM_ORIG_TBE_NAME"]; } }
    public EntityField klm_orig_tcn_name { get { return ((Dictionary<string, EntityField>)Current)["KLM_ORIG_TCN_NAME"]; } }
    public EntityField klm_precision { get { return ((Dictionary<string, EntityField>)Current)["KLM_PRECISION"]; } }
    public EntityField klm_primary_key { get { return ((Dictionary<string, EntityField>)Current)["KLM_PRIMARY_KEY"]; } }
    public EntityField klm_scale { get { return ((Dictionary<string, EntityField>)Current)["KLM_SCALE"]; } }
    public EntityField klm_sql_spec { get { return ((Dictionary<string, EntityField>)Current)["KLM_SQL_SPEC"]; } }
    public EntityField klm_type_ws { get { return ((Dictionary<string, EntityField>)Current)["KLM_TYPE_WS"]; } }
    public EntityField klm_view_column_name { get { return ((Dictionary<string, EntityField>)Current)["KLM_VIEW_COLUMN_NAME"]; } }
    /// <summary>
    /// The tbl_ keys mix casing. For example, tbl_ownerHash looks up "tbl_OWNERHASH", so the stored
    /// key must match that exact spelling.
    /// </summary>
    public EntityField tbl_definition { get { return ((Dictionary<string, EntityField>)Current)["tbl_DEFINITION"]; } }
    public EntityField tbl_example { get { return ((Dictionary<string, EntityField>)Current)["tbl_EXAMPLE"]; } }
    public EntityField tbl_name { get { return ((Dictionary<string, EntityField>)Current)["tbl_NAME"]; } }
    public EntityField tbl_object_type { get { return ((Dictionary<string, EntityField>)Current)["tbl_OBJECT_TYPE"]; } }
    public EntityField tbl_ownerHash { get { return ((Dictionary<string, EntityField>)Current)["tbl_OWNERHASH"]; } }
    public EntityField tbl_short { get { return ((Dictionary<string, EntityField>)Current)["tbl_SHORT"]; } }
    public EntityField tbl_type { get { return ((Dictionary<string, EntityField>)Current)["tbl_TYPE"]; } }
    /// <summary>
    /// The viw_ accessors follow the same mixed casing. For example, viw_label_plural_i18n reads
    /// "viw_LABEL_PLURAL_I18N".
    /// </summary>
    public EntityField viw_code { get { return ((Dictionary<string, EntityField>)Current)["viw_CODE"]; } }
    public EntityField viw_id { get { return ((Dictionary<string, EntityField>)Current)["viw_ID"]; } }
    public EntityField viw_label_plural { get { return ((Dictionary<string, EntityField>)Current)["viw_LABEL_PLURAL"]; } }
    public EntityField viw_label_plural_i18n { get { return ((Dictionary<string, EntityField>)Current)["viw_LABEL_PLURAL_I18N"]; } }
    public EntityField viw_label_singular { get { return ((Dictionary<string, EntityField>)Current)["viw_LABEL_SINGULAR"]; } }
    public EntityField viw_label_singular_i18n { get { return ((Dictionary<string, EntityField>)Current)["viw_LABEL_SINGULAR_I18N"]; } }
    public EntityField viw_name { get { return ((Dictionary<string, EntityField>)Current)["viw_NAME"]; } }
  }
}

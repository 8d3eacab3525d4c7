/*
 * Describes the columns of the fenladex_module_parameters_v view to generic data code through one
 * shared instance of an EntityFieldCollection subclass. Every override and every column property
 * reads through the static Current property, so the first access creates the single instance and
 * later accesses reuse it. Column properties look up an EntityField by its column name through the
 * inherited indexer. The key and list overrides come from private members of that same instance.
 * The audit, label and free column overrides map the base class's generic roles onto specific mpr_
 * columns, and the string overrides supply table names, the short key and display labels.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Draritix.Data;

namespace Draritix.Producer.Data
  {
  /// <summary>
  /// Field set for the fenladex_module_parameters_v view. Generic data code reads table names, keys,
  /// audit columns and free columns from here instead of hard-coding them.
  /// </summary>
  public class FenladexModuleParametersVFields : EntityFieldCollection
    {
    /// <summary>
    /// Private, so outside code cannot create more instances and must go through Current.
    /// </summary>
    private FenladexModuleParametersVFields()
      {
      }

    #region Property Current

    /// <summary>
    /// Lazily creates the shared instance on first read and returns that same object on each later
    /// read.
    /// </summary>
    public static FenladexModuleParametersVFields Current
      {
      get
        {
        // Only the first read finds current null and constructs the instance; later reads go
        // straight to the return.
        if (current == null)
          {
          current = new FenladexModuleParametersVFields();
          }

        return current;
        }
      }

    #endregion Property Current
    

    /// <summary>
    /// Application prefix for this view; the table and time travel names below both start with it.
    /// </summary>
    public override string ApplicationPrefix => "fenladex";

    #region Properties CanInsert, CanUpdate, CanDelete

    /// <summary>
    /// All three flags are true, so generic code treats the view as open to insert, update and
    /// delete.
    /// </summary>
    public override bool CanInsert => true;
    public override bool CanUpdate => true;
    public override bool CanDelete => true;

    #endregion Properties CanInsert, CanUpdate, CanDelete

    #region Properties PK, NaturalKeyField, Label, Icon, Audit, AuditTimes

    /// <summary>
    /// Returns the pk member of the shared instance; like the other overrides here, it reads
    /// through Current rather than this.
    /// </summary>
    public override EntityField PK
      {
      get
        {
        return FenladexModuleParametersVFields.Current.pk;
        }
      }

    /// <summary>
    /// The natural key column is mpr_nk, resolved by name through the mpr_nk property below.
    /// </summary>
    public override EntityField NaturalKeyField
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_nk;
        }
      }

    /// <summary>
    /// Records of this view are labelled by the mpr_label column.
    /// </summary>
    public override EntityField LabelField
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_label;
        }
      }
    /// <summary>
    /// No icon column is mapped for this view, so callers get null.
    /// </summary>
    public override EntityField IconField => null;
    
    /// <summary>
    /// Returns the shared instance's _nk list itself, not a copy, so any change a caller makes to
    /// it is seen by every other reader.
    /// </summary>
    public override List<EntityField> NK
      {
      get
        {
        return FenladexModuleParametersVFields.Current._nk;
        }
      }

    /// <summary>
    /// Same as NK, but returns the shared _freeFields list.
    /// </summary>
    public override List<EntityField> FreeFields
      {
      get
        {
        return FenladexModuleParametersVFields.Current._freeFields;
        }
      }

    /// <summary>
    /// The creation audit roles map in turn onto mpr_date_created, mpr_created_in, mpr_created_by,
    /// mpr_transaction_created and mpr_session_created.
    /// </summary>
    public override EntityField AuditDateCreated
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_date_created;
        }
      }

    public override EntityField AuditCreatedIn
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_created_in;
        }
      }

    public override EntityField AuditCreatedBy
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_created_by;
        }
      }

    public override EntityField AuditTransactionCreated
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_transaction_created;
        }
      }

    public override EntityField AuditSessionCreated
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_session_created;
        }
      }

    /// <summary>
    /// Update audit roles; last updated in and by map to the shorter names mpr_updated_in and
    /// mpr_updated_by, so their column names do not mirror the role names.
    /// </summary>
    public override EntityField AuditDateLastUpdated
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_date_last_updated;
        }
      }

    public override EntityField AuditLastUpdatedIn
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_updated_in;
        }
      }

    public override EntityField AuditLastUpdatedBy
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_updated_by;
        }
      }

    public override EntityField AuditTransactionLastUpdated
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_transaction_updated;
        }
      }

    public override EntityField AuditSessionLastUpdated
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_session_updated;
        }
      }

    /// <summary>
    /// The interface timestamps use the abbreviated intrf column names.
    /// </summary>
    public override EntityField AuditDateInterfaceCreated
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_date_intrf_created;
        }
      }

    public override EntityField AuditDateInterfaceLastUpdated
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_date_intrf_last_updated;
        }
      }

    #endregion Properties PK, NaturalKeyField, Label, Icon, Audit, AuditTimes

    #region Properties FreeColumn*

    /// <summary>
    /// mpr_column_type is the type column for the free columns mpr_column1 through mpr_column10.
    /// </summary>
    public override EntityField FreeColumnType
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_column_type;
        }
      }

    /// <summary>
    /// The ten free columns below share this prefix, and so does mpr_column_type.
    /// </summary>
    public override string FreeColumnPrefix => "mpr_column";

    #endregion Properties FreeColumn*

    #region Properties AuditOrigSystem*

    /// <summary>
    /// The origin system roles map to mpr_orig_system_group and mpr_orig_system_reference.
    /// </summary>
    public override EntityField AuditOrigSystemGroup
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_orig_system_group;
        }
      }

    public override EntityField AuditOrigSystemReference
      {
      get
        {
        return FenladexModuleParametersVFields.Current.mpr_orig_system_reference;
        }
      }

    #endregion Properties AuditOrigSystem*

    /// <summary>
    /// The view name; TimeTravelTableName below names a separate table ending in _tt.
    /// </summary>
    public override string TableName => "fenladex_module_parameters_v";

    /// <summary>
    /// The mpr short key is the prefix of this view's own columns, while columns such as apn_, mde_
    /// and mle_ carry other prefixes.
    /// </summary>
    public override string TableShortKey => "mpr";
    public override string TimeTravelTableName => "fenladex_module_parameters_tt";


    /// <summary>
    /// Backing field for DefaultSelectFields; it stays null until the protected setter runs.
    /// </summary>
    private ReadOnlyCollection<EntityField> defaultSelectFields;

    public override ReadOnlyCollection<EntityField> DefaultSelectFields
      {
      get
        {
        return defaultSelectFields;
        }

      // Protected, so only this class or a derived one can replace the list; public readers get
      // only the read-only collection.
      protected set
        {
        defaultSelectFields = value;
        }
      }

    public override string Documentation => "";
    public override string Example => "";

    /// <summary>
    /// Singular and plural display names for records of this view.
    /// </summary>
    public override string LabelSingular => "Module Param";
    public override string LabelPlural => "Module Parameters";

    #region Fields

    /// <summary>
    /// Each column property indexes the shared instance by the column name on every read, and each
    /// property name matches the string it looks up.
    /// </summary>
    public EntityField apn_code => Current["apn_code"];

    public EntityField apn_deployed_flag => Current["apn_deployed_flag"];

    public EntityField apn_id => Current["apn_id"];

    public EntityField apn_name => Current["apn_name"];

    public EntityField apn_prefix => Current["apn_prefix"];

    public EntityField man_apn_changes_allowed_flag => Current["man_apn_changes_allowed_flag"];

    public EntityField mde_code => Current["mde_code"];

    public EntityField mde_description => Current["mde_description"];

    public EntityField mde_id => Current["mde_id"];

    public EntityField mde_implementation_name => Current["mde_implementation_name"];

    public EntityField mle_code => Current["mle_code"];

    public EntityField mle_description => Current["mle_description"];

    public EntityField mle_id => Current["mle_id"];

    public EntityField mpr_autocompleted_flag => Current["mpr_autocompleted_flag"];

    /// <summary>
    /// Listed in text order, so mpr_column10 sits between mpr_column1 and mpr_column2.
    /// </summary>
    public EntityField mpr_column1 => Current["mpr_column1"];

    public EntityField mpr_column10 => Current["mpr_column10"];

    public EntityField mpr_column2 => Current["mpr_column2"];

    public EntityField mpr_column3 => Current["mpr_column3"];

    public EntityField mpr_column4 => Current["mpr_column4"];

    public EntityField mpr_column5 => Current["mpr_column5"];

    public EntityField mpr_column6 => Current["mpr_column6"];

    public EntityField mpr_column7 => Current["mpr_column7"];

    public EntityField mpr_column8 => Current["mpr_column8"];

    public EntityField mpr_column9 => Current["mpr_column9"];

    public EntityField mpr_column_type => Current["mpr_column_type"];

    public EntityField mpr_created_by => Current["mpr_created_by"];

    public EntityField mpr_created_in => Current["mpr_created_in"];

    public EntityField mpr_data_type => Current["mpr_data_type"];

    public EntityField mpr_date_created => Current["mpr_date_created"];

    public EntityField mpr_date_intrf_created => Current["mpr_date_intrf_created"];

    public EntityField mpr_date_intrf_last_updated => Current["mpr_date_intrf_last_updated"];

    public EntityField mpr_date_last_updated => Current["mpr_date_last_updated"];

    public EntityField mpr_default_value_expression => Current["mpr_default_value_expression"];

    public EntityField mpr_definition => Current["mpr_definition"];

    public EntityField mpr_documentation => Current["mpr_documentation"];

    public EntityField mpr_id => Current["mpr_id"];

    public EntityField mpr_label => Current["mpr_label"];

    public EntityField mpr_name => Current["mpr_name"];

    /// <summary>
    /// Backs the NaturalKeyField override above.
    /// </summary>
    public EntityField mpr_nk => Current["mpr_nk"];

    public EntityField mpr_nullable_flag => Current["mpr_nullable_flag"];

    public EntityField mpr_orig_system_group => Current["mpr_orig_system_group"];

    public EntityField mpr_orig_system_reference => Current["mpr_orig_system_reference"];

    public EntityField mpr_session_created => Current["mpr_session_created"];

    public EntityField mpr_session_updated => Current["mpr_session_updated"];

    public EntityField mpr_sorting_order => Current["mpr_sorting_order"];

    public EntityField mpr_transaction_created => Current["mpr_transaction_created"];

    public EntityField mpr_transaction_updated => Current["mpr_transaction_updated"];

    public EntityField mpr_updated_by => Current["mpr_updated_by"];

    /// <summary>
    /// Several of the mpr_ columns above back the audit, label and free column overrides.
    /// </summary>
    public EntityField mpr_updated_in => Current["mpr_updated_in"];
    #endregion Fields

    #region Members

    /// <summary>
    /// Instance members read only through Current, by the PK, NK and FreeFields overrides.
    /// </summary>
    private EntityField pk;
    private List<EntityField> _nk;
    private List<EntityField> _freeFields;

    /// <summary>
    /// Holds the single instance once Current has created it and is null before that first read.
    /// </summary>
    private static FenladexModuleParametersVFields current;
    #endregion Members
    }
  }

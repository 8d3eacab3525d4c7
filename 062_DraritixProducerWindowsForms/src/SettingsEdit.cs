/*
 * Defines a details editor for settings view entities. A static constructor builds one shared
 * cell-definition collection holding a single default group of settings fields, and each field
 * gets options read as an integer from embedded data. Every instance hands that collection, plus a
 * string read from embedded data, to the generic base editor. Overrides convert grid items to
 * entities, run a privilege query when the document initializes, and supply the help topic and
 * icon. Exceptions in conversion and initialization go to the shared handler instead of
 * propagating.
 */
using System;

using Infragistics.Win.UltraWinGrid;

using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Producer.Windows.Forms.Properties;

using Draritix.Data;

using Draritix.Windows.Forms;

using Lookups;

namespace Draritix.Producer.Windows.Forms 
{
  /// <summary>
  /// Detail editor for Settings V.
  /// </summary>
  public class SettingsEdit : DetailsEditBase<FenladexSettingsVCollection, FenladexSettingsVEntity, FenladexSettingsVFactory, FenladexSettingsVFields, FenladexSettingsVRelations>
  {   
    /// <summary>
    /// Shared by every instance and built once in the static constructor, which runs before the
    /// first instance is created.
    /// </summary>
    private static DetailsEditCellDefinitionCollection cellDefinitions;
    
    static SettingsEdit()
    {
      cellDefinitions = new DetailsEditCellDefinitionCollection();
      
      // All thirteen fields are added to this one group, in the order of the calls below.
      DetailsEditColumnDefinition defaultGroup = cellDefinitions.DefaultGroup.Add();

      // Each options value is an Int32 read at an embedded-data offset and cast to the options
      // type. The offsets rise by 8 per field.
      defaultGroup.Add(FenladexSettingsVFields.Current.stg_shared_flag, options: (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(28396));
      defaultGroup.Add(FenladexSettingsVFields.Current.stg_register_tan_flag, options: (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(28404));
      defaultGroup.Add(FenladexSettingsVFields.Current.stg_register_ian_flag, options: (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(28412));
      defaultGroup.Add(FenladexSettingsVFields.Current.stg_max_age_password_days, options: (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(28420));
      defaultGroup.Add(FenladexSettingsVFields.Current.stg_authentication_order, options: (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(28428));
      defaultGroup.Add(FenladexSettingsVFields.Current.stg_ldap_dn_system, options: (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(28436));
      defaultGroup.Add(FenladexSettingsVFields.Current.stg_ldap_dn, options: (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(28444));
      defaultGroup.Add(FenladexSettingsVFields.Current.stg_ldap_host, options: (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(28452));
      defaultGroup.Add(FenladexSettingsVFields.Current.stg_ldap_port, options: (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(28460));
      defaultGroup.Add(FenladexSettingsVFields.Current.stg_ldap_ssl_flag, options: (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(28468));
      defaultGroup.Add(FenladexSettingsVFields.Current.stg_ldap_wallet_file, options: (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(28476));
      defaultGroup.Add(FenladexSettingsVFields.Current.stg_ldap_wallet_pwd, options: (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(28484));
      defaultGroup.Add(FenladexSettingsVFields.Current.stg_logon_message, options: (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(28492));
    }
    
    /// <summary>
    /// The same embedded string is used later as the key for the privilege query in
    /// InitializeDocument.
    /// </summary>
    public SettingsEdit()
      : base(cellDefinitions, EmbeddedStringReader.ReadString(44389))
    {
    }

    public override string HelpTopic {
      get {
        return EmbeddedStringReader.ReadString(44332);
      }
    }

    /// <summary>
    /// A null item returns null without calling the base. If the base conversion throws, the
    /// exception goes to the handler and null is returned, so callers must accept null.
    /// </summary>
    protected override FilterObject ConvertDataItemToEntity(object dataItem)
    {
      try
      {
        if (dataItem == null)
        {
          return null;
        }
        else
        {
          return base.ConvertDataItemToEntity(dataItem);
        }
      }
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception,
                                                      true);
      }

      return null;
    }

    protected override void InitializeDocument()
    {
      try
      {
        bool privileged;
        // The query uses the same embedded string that the constructor passes to the base.
        UtilityBase.Current.IsUserPrivileged(EmbeddedStringReader.ReadString(44389), out privileged);
      }
      catch (Exception exc)
      {
        UtilityBase.Current.HandleUnexpectedException(exc,
                                                      true);
      }
    }
    
    public override System.Drawing.Image IconSmall
    {
      get
      {
        // Small icon taken from the project's resources.
        return Resources.settings_16;
      }
    }
  }
}

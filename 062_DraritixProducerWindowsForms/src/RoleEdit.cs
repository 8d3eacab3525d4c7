namespace Draritix.Producer.Windows.Forms
{
  using System;
  using System.Windows.Forms;
  using System.Drawing;
  using Draritix.Data;
  using Draritix.Producer.Data;

  /// <summary>
  /// Edit screen for entity Role.
  /// </summary>
  public class RoleEdit : DetailsEditBase<FenladexRolesVCollection, FenladexRolesVEntity, FenladexRolesVFactory, FenladexRolesVFields, FenladexRolesVRelations>
  {
    /// <summary>
    /// Cell definitions shared by Role instances - the layout
    /// on the screen of the data from Role - per default master
    /// data combined with the editing components.
    /// </summary>
    private static DetailsEditCellDefinitionCollection cellDefinitions;

    /// <summary>
    /// Initialisation of the per default layout of the Role edit screen.
    /// </summary>
    static RoleEdit() 
    {
      // Runs once per type, so every RoleEdit instance shares this layout; changing
      // cellDefinitions later changes every open Role edit screen.
      cellDefinitions = new DetailsEditCellDefinitionCollection();

      // All fields sit in one column of the default group, kept in the order of the Add calls
      // below.
      DetailsEditColumnDefinition detailsEditColumnDefinition =
        cellDefinitions.DefaultGroup.Add();

      // The options are combined with +, which equals a bitwise OR only while the two values share
      // no bits.
      detailsEditColumnDefinition.Add(FenladexRolesVFields.Current.rle_code, 
         null, null, null, DetailsEditFieldOptions.LabelTop | DetailsEditFieldOptions.ContentTypeManual, null, null, null, null, null, null, true, LabelPrefixImageType.None);
      detailsEditColumnDefinition.Add(FenladexRolesVFields.Current.rle_description, 
        null, null, null, DetailsEditFieldOptions.LabelTop | DetailsEditFieldOptions.ContentTypeManual, null, null, null, null, null, null, true, LabelPrefixImageType.None);
      detailsEditColumnDefinition.Add(FenladexRolesVFields.Current.rle_ldap_group, 
        null, null, null, DetailsEditFieldOptions.LabelTop | DetailsEditFieldOptions.ContentTypeManual, null, null, null, null, null, null, true, LabelPrefixImageType.None);
      detailsEditColumnDefinition.Add(FenladexRolesVFields.Current.rle_change_all_apn_flag, 
        null, null, null, DetailsEditFieldOptions.LabelTop | DetailsEditFieldOptions.ContentTypeManual, null, null, null, null, null, null, true, LabelPrefixImageType.None);
      detailsEditColumnDefinition.Add(FenladexRolesVFields.Current.rle_see_all_apn_flag, 
        null, null, null, DetailsEditFieldOptions.LabelTop | DetailsEditFieldOptions.ContentTypeManual, null, null, null, null, null, null, true, LabelPrefixImageType.None);
      detailsEditColumnDefinition.Add(FenladexRolesVFields.Current.rle_ldap_group, 
        null, null, null, DetailsEditFieldOptions.LabelTop | DetailsEditFieldOptions.ContentTypeManual, null, null, null, null, null, null, true, LabelPrefixImageType.None);
      detailsEditColumnDefinition.Add(FenladexRolesVFields.Current.rle_documentation, 
        null, null, null, DetailsEditFieldOptions.LabelTop | DetailsEditFieldOptions.ContentTypeManual, null, null, null, null, null, null, true, LabelPrefixImageType.None);


    }

    /// <summary>
    /// Create a Role edit screen using the per default
    /// per default  cell definitions.
    /// </summary>
    public RoleEdit() : 
      base(cellDefinitions, "RolEdit") 
    {
    }

    /// <summary>
    /// Retrieves the help topic for this edit screen.
    /// </summary>
    public override string HelpTopic 
    {
      get 
      {
        return "RolEdit";
      }
    }

    /// <summary>
    /// Convert a data item as found in the UltraDataSource and listview, as well as
    /// in the second parameter of the events to an Entity (to get the children).
    /// 
    /// This implementation supports the data from BusinessEntityConsultList as well as
    /// generic data sources.
    /// </summary>
    /// <param name="dataItem">Data item to convert</param>
    /// <returns>Entity for the dataItem</returns>
    protected override FilterObject ConvertDataItemToEntity(object dataItem)
    {
      // A null data item returns null without calling the base conversion.
      try
      {
        // Retrieve the current filtered row into the form.
        //
        return dataItem != null
          ? base.ConvertDataItemToEntity(dataItem)
          : null;
      }
      catch (Exception exc)
      {
        // Exceptions are reported here and not rethrown, so callers get null for a failed
        // conversion as well as for a null item.
        Boolean dummy = UtilityBase.Current.HandleUnexpectedException(exc);
      }

      // Reached only after an exception was handled.
      return null;
    }

    /// <summary>
    /// Perform any operations required before the document has 
    /// been initialized and added to the existing set of open  documents.
    /// </summary>
    protected override void InitializeDocument() 
    {
      // Exceptions from the privilege check are reported and swallowed, so initialization of the
      // document still continues.
      try 
      {
        // Check if user can use the current editor.
        //
        Boolean isReadonly = false;
        // Uses the same key as the base constructor and HelpTopic.
        if (UtilityBase.Current.IsUserPrivileged("RolEdit", out isReadonly)) 
        {
        }
      }
      catch (Exception exc) 
      {
        Boolean dummy = UtilityBase.Current.HandleUnexpectedException(exc);
      }
    }

    /// <summary>
    /// Implement the icon small image getter.
    /// </summary>
    public override Image IconSmall
    {
      get
      {
        return Draritix.Producer.Windows.Forms.Properties.Resources.frm_rle_all;
      }
    }
  }
}

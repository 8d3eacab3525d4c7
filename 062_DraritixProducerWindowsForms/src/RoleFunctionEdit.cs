namespace Draritix.Producer.Windows.Forms
{
  using System;
  using System.Windows.Forms;
  using System.Drawing;
  using Draritix.Data;
  using Draritix.Producer.Data;

  /// <summary>
  /// Edit screen for entity Role function.
  /// </summary>
  public class RoleFunctionEdit : DetailsEditBase<FenladexRoleFunctionsVCollection, FenladexRoleFunctionsVEntity, FenladexRoleFunctionsVFactory, FenladexRoleFunctionsVFields, FenladexRoleFunctionsVRelations>
  {
    /// <summary>
    /// Cell definitions shared by Role function instances - the layout
    /// on the screen of the data from Role function - per default master
    /// data combined with the editing components.
    /// </summary>
    private static DetailsEditCellDefinitionCollection cellDefinitions;

    /// <summary>
    /// Initialisation of the per default layout of the Role function edit screen.
    /// </summary>
    static RoleFunctionEdit() 
    {
      // Runs once per type, so all RoleFunctionEdit instances share this layout; changes to
      // cellDefinitions reach every open screen.
      cellDefinitions = new DetailsEditCellDefinitionCollection();

      // One column in the default group holds the fields, in the order of the Add calls below.
      DetailsEditColumnDefinition detailsEditColumnDefinition =
        cellDefinitions.DefaultGroup.Add();

      // The role code is chosen from a picklist built by the role picklist factory, with rle_label
      // passed before rle_code.
      detailsEditColumnDefinition.Add(FenladexRoleFunctionsVFields.Current.rle_code, 
         null, null, null, DetailsEditFieldOptions.LabelTop | DetailsEditFieldOptions.ContentTypeManual, null, null, null, null, null, null, true, LabelPrefixImageType.None, 
         new PicklistOptions(DataContext.Current.FenladexRlePicklistRFactory, FenladexRlePicklistRFields.Current.rle_label, FenladexRlePicklistRFields.Current.rle_code));    
      // The function code is chosen from a picklist built by the function picklist factory, with
      // ftn_label passed before ftn_code.
      detailsEditColumnDefinition.Add(FenladexRoleFunctionsVFields.Current.ftn_code, 
         null, null, null, DetailsEditFieldOptions.LabelTop | DetailsEditFieldOptions.ContentTypeManual, null, null, null, null, null, null, true, LabelPrefixImageType.None,
         new PicklistOptions(DataContext.Current.FenladexFtnPicklistRFactory, FenladexFtnPicklistRFields.Current.ftn_label, FenladexFtnPicklistRFields.Current.ftn_code));
      detailsEditColumnDefinition.Add(FenladexRoleFunctionsVFields.Current.rfn_changes_allowed_flag, 
        null, null, null, DetailsEditFieldOptions.LabelTop | DetailsEditFieldOptions.ContentTypeManual, null, null, null, null, null, null, true, LabelPrefixImageType.None);
      detailsEditColumnDefinition.Add(FenladexRoleFunctionsVFields.Current.rfn_documentation, 
        null, null, null, DetailsEditFieldOptions.LabelTop | DetailsEditFieldOptions.ContentTypeManual, null, null, null, null, null, null, true, LabelPrefixImageType.None);


    }

    /// <summary>
    /// Create a Role function edit screen using the per default
    /// per default  cell definitions.
    /// </summary>
    public RoleFunctionEdit() : 
      base(cellDefinitions, "RolFtnEdit") 
    {
    }

    /// <summary>
    /// Retrieves the help topic for this edit screen.
    /// </summary>
    public override string HelpTopic 
    {
      get 
      {
        return "RolFtnEdit";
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
      // A null data item returns null without calling the base conversion; an exception from the
      // base is reported and also ends in null.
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
        if (UtilityBase.Current.IsUserPrivileged("RolFtnEdit", out isReadonly)) 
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
        return Draritix.Producer.Windows.Forms.Properties.Resources.role_function_16;
      }
    }
  }
}

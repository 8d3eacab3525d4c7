using System;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// User interface for CodePropertyGrid.
  /// </summary>
  public class CodePropertyGrid : Draritix.Producer.Windows.Forms.PropertyGridBase<
      Draritix.Producer.Data.FenladexCodesVCollection,
      Draritix.Producer.Data.FenladexCodesVEntity,
      Draritix.Producer.Data.FenladexCodesVFactory,
      Draritix.Producer.Data.FenladexCodesVFields,
      Draritix.Producer.Data.FenladexCodesVRelations>
  {

    #region Constructor and refresh of the user interface

    /// <summary>
    /// Initialization of the cell definitions specific to this property grid.
    /// </summary>
    static CodePropertyGrid()
    {
      cellDefinitions = new PropertyCategoryDefinitionCollection();

      var propertyCategoryDefinitionFENLADEX_GENERAL = cellDefinitions.Add("FENLADEX_GENERAL", Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_general);

      propertyCategoryDefinitionFENLADEX_GENERAL.Add(Draritix.Producer.Data.FenladexCodesVFields.Current.apn_code, null, Draritix.Producer.Windows.Forms.PropertyFieldOptions.MustBePresentOnBlankInsert,
                                           null, null, null, null, null,
                                           Draritix.Producer.Data.DataContext.Current.FenladexApnPicklistRFactory, Draritix.Producer.Data.FenladexApnPicklistRFields.Current.apn_label, Draritix.Producer.Data.FenladexApnPicklistRFields.Current.apn_code,
                                           null, (bool?) null, false, null);
      propertyCategoryDefinitionFENLADEX_GENERAL.Add(Draritix.Producer.Data.FenladexCodesVFields.Current.cde_code, null, Draritix.Producer.Windows.Forms.PropertyFieldOptions.MustBePresentOnBlankInsert, null, null, null, null, null, null, null, null, null, (bool?) null, false, null);
      propertyCategoryDefinitionFENLADEX_GENERAL.Add(Draritix.Producer.Data.FenladexCodesVFields.Current.cde_description, null, Draritix.Producer.Windows.Forms.PropertyFieldOptions.MustBePresentOnBlankInsert, null, null, null, null, null, null, null, null, null, (bool?) null, false, null);
      propertyCategoryDefinitionFENLADEX_GENERAL.Add(Draritix.Producer.Data.FenladexCodesVFields.Current.cde_icon_url, null, Draritix.Producer.Windows.Forms.PropertyFieldOptions.MustBePresentOnBlankInsert, null, null, null, null, null, null, null, null, null, (bool?) null, false, null);
      propertyCategoryDefinitionFENLADEX_GENERAL.Add(Draritix.Producer.Data.FenladexCodesVFields.Current.cde_documentation, null, Draritix.Producer.Windows.Forms.PropertyFieldOptions.MustBePresentOnBlankInsert, null, null, null, null, null, null, null, null, null, (bool?) null, false, null);
    }

    /// <summary>
    /// The (default) cell definitions for this collection.
    /// </summary>
    private static PropertyCategoryDefinitionCollection cellDefinitions;

    /// <summary>
    /// Initializes a new instance of the 'CodePropertyGrid' class.
    /// </summary>
    public CodePropertyGrid()
      : base(cellDefinitions, "Code")
    {
    }

    /// <summary>
    /// The current factory.
    /// </summary>
    public override Draritix.Producer.Data.FenladexCodesVFactory Factory
    {
      get
      {
        return DataContext.Current.FenladexCodesVFactory;
      }
    }

    /// <summary>
    /// Help topic for this user interface.
    /// </summary>
    public override string HelpTopic
    {
      get
      {
        return "Code";
      }
    }

    /// <summary>
    /// Convert a generic object to the corresponding entity.
    /// </summary>
    /// <param name="dataItem">The generic object to be converted, typically a row from a data grid.</param>
    /// <returns>The entity representation of the row.</returns>
    protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
    {
      try
      {
        if (dataItem == null)
        {
          return null;
        }

        return base.ConvertDataItemToEntity(dataItem);
      }
      catch (Exception exception)
      {
        var handled = UtilityBase.Current.HandleUnexpectedException(exception, false, null, true, null);
      }

      return null;
    }

    /// <summary>
    /// Initialize document as a whole, checking the privileges of the user.
    /// </summary>
    protected override void InitializeDocument()
    {
      try
      {
        bool readOnly = false;
        var allowed = UtilityBase.Current.IsUserPrivileged("Code", out readOnly);
      }
      catch (Exception exception)
      {
        var handled = UtilityBase.Current.HandleUnexpectedException(exception, false, null, true, null);
      }
    }

    #endregion
  }
}

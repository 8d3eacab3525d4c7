/*
 * Defines the property grid for code-value records. A static constructor builds one category,
 * "FENLADEX_GENERAL", holding six field definitions, and every instance hands that shared
 * collection to the base grid together with the name "CodeValue". The Factory and HelpTopic
 * overrides supply the data factory and help key. Item-to-entity conversion defers to the base
 * after a null check. Exceptions thrown there or during the privilege check are passed to the
 * shared unexpected-exception handler.
 */
using System;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// User interface for CodeValuePropertyGrid.
  /// </summary>
  public class CodeValuePropertyGrid : Draritix.Producer.Windows.Forms.PropertyGridBase<
      Draritix.Producer.Data.FenladexCodeValuesVCollection,
      Draritix.Producer.Data.FenladexCodeValuesVEntity,
      Draritix.Producer.Data.FenladexCodeValuesVFactory,
      Draritix.Producer.Data.FenladexCodeValuesVFields,
      Draritix.Producer.Data.FenladexCodeValuesVRelations>
  {

    #region Constructor and refresh of the user interface

    /// <summary>
    /// Initialization of the cell definitions specific to this property grid.
    /// </summary>
    static CodeValuePropertyGrid()
    {
      // The static constructor runs once, before the type is first used, so cellDefinitions is
      // already filled when any instance constructor passes it to the base. All instances
      // therefore share this one collection.
      cellDefinitions = new PropertyCategoryDefinitionCollection();

      var propertyCategoryDefinitionFENLADEX_GENERAL = cellDefinitions.Add("FENLADEX_GENERAL", Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_general);

      // cde_code is the only field given a picklist: the FenladexCdePicklistRFactory plus its
      // cde_label and cde_code fields. The other five fields pass null in those positions.
      propertyCategoryDefinitionFENLADEX_GENERAL.Add(Draritix.Producer.Data.FenladexCodeValuesVFields.Current.cde_code, null, Draritix.Producer.Windows.Forms.PropertyFieldOptions.MustBePresentOnBlankInsert,
                                           null, null, null, null, null,
                                           Draritix.Producer.Data.DataContext.Current.FenladexCdePicklistRFactory, Draritix.Producer.Data.FenladexCdePicklistRFields.Current.cde_label, Draritix.Producer.Data.FenladexCdePicklistRFields.Current.cde_code,
                                           null, (bool?) null, false, null);
      // Each remaining field is added with MustBePresentOnBlankInsert and no further options,
      // apart from the explicit false and the null-valued nullable bool.
      propertyCategoryDefinitionFENLADEX_GENERAL.Add(Draritix.Producer.Data.FenladexCodeValuesVFields.Current.cve_code, null, Draritix.Producer.Windows.Forms.PropertyFieldOptions.MustBePresentOnBlankInsert, null, null, null, null, null, null, null, null, null, (bool?) null, false, null);
      propertyCategoryDefinitionFENLADEX_GENERAL.Add(Draritix.Producer.Data.FenladexCodeValuesVFields.Current.cve_description, null, Draritix.Producer.Windows.Forms.PropertyFieldOptions.MustBePresentOnBlankInsert, null, null, null, null, null, null, null, null, null, (bool?) null, false, null);
      propertyCategoryDefinitionFENLADEX_GENERAL.Add(Draritix.Producer.Data.FenladexCodeValuesVFields.Current.cve_sorting_order, null, Draritix.Producer.Windows.Forms.PropertyFieldOptions.MustBePresentOnBlankInsert, null, null, null, null, null, null, null, null, null, (bool?) null, false, null);
      propertyCategoryDefinitionFENLADEX_GENERAL.Add(Draritix.Producer.Data.FenladexCodeValuesVFields.Current.cve_icon_url, null, Draritix.Producer.Windows.Forms.PropertyFieldOptions.MustBePresentOnBlankInsert, null, null, null, null, null, null, null, null, null, (bool?) null, false, null);
      propertyCategoryDefinitionFENLADEX_GENERAL.Add(Draritix.Producer.Data.FenladexCodeValuesVFields.Current.cve_documentation, null, Draritix.Producer.Windows.Forms.PropertyFieldOptions.MustBePresentOnBlankInsert, null, null, null, null, null, null, null, null, null, (bool?) null, false, null);
    }

    /// <summary>
    /// The (default) cell definitions for this collection.
    /// </summary>
    private static PropertyCategoryDefinitionCollection cellDefinitions;

    /// <summary>
    /// Initializes a new instance of the 'CodeValuePropertyGrid' class.
    /// </summary>
    public CodeValuePropertyGrid()
      : base(cellDefinitions, "CodeValue")
    {
    }

    /// <summary>
    /// The current factory.
    /// </summary>
    public override Draritix.Producer.Data.FenladexCodeValuesVFactory Factory
    {
      get
      {
        // The factory is read through DataContext.Current each time the property is accessed.
        // Nothing is cached in this grid.
        return DataContext.Current.FenladexCodeValuesVFactory;
      }
    }

    /// <summary>
    /// Help topic for this user interface.
    /// </summary>
    public override string HelpTopic
    {
      get
      {
        // The help key nests CodeValue under Code, unlike the plain "CodeValue" name passed to the
        // base constructor.
        return "Code::CodeValue";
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
        // A null item returns null at once, so the base conversion is never called with null.
        if (dataItem == null)
        {
          return null;
        }

        return base.ConvertDataItemToEntity(dataItem);
      }
      catch (Exception exception)
      {
        // If the handler returns, control falls through to the final return, so the caller also
        // receives null when conversion fails.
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
        // The privilege lookup uses the same "CodeValue" key given to the base constructor.
        // readOnly is filled by the call through its out parameter.
        var allowed = UtilityBase.Current.IsUserPrivileged("CodeValue", out readOnly);
      }
      catch (Exception exception)
      {
        // Exceptions from the privilege check go to the same handler, with the same arguments as
        // in ConvertDataItemToEntity.
        var handled = UtilityBase.Current.HandleUnexpectedException(exception, false, null, true, null);
      }
    }

    #endregion
  }
}

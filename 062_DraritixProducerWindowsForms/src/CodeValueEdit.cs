/*
 * Provides a details editor for code values whose six fields are declared once, in the static
 * constructor, into a cell-definition collection shared by every instance and handed to the base
 * class. Each field's options and a boolean flag come from embedded data read by numeric key, not
 * from literals. Errors in item conversion and document initialization go to the shared
 * unexpected-exception handler instead of propagating.
 */
using System;
using System.Drawing;
using System.Drawing.Design;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Data;

using Draritix.Producer.Data;


namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Details editor for the fenladex_cve_codes_vw (Code Values, Codes) data type.
  /// </summary>
  public class CodeValueEdit : DetailsEditBase<FenladexCodeValuesVCollection, FenladexCodeValuesVEntity, FenladexCodeValuesVFactory, FenladexCodeValuesVFields, FenladexCodeValuesVRelations>
  {
    /// <summary>
    /// Filled once per type by the static constructor, which runs before any instance constructor
    /// passes it to the base.
    /// </summary>
    private static DetailsEditCellDefinitionCollection cellDefinitions;
    static CodeValueEdit()
    {
      cellDefinitions = new DetailsEditCellDefinitionCollection();

      // All six fields are added to this one column of the default group.
      DetailsEditColumnDefinition column = cellDefinitions.DefaultGroup.Add();

      // Only cde_code gets picklist options, built on the picklist factory with its label and code
      // fields; the other five fields share the generic options.
      AddField(column, FenladexCodeValuesVFields.Current.cde_code, 26088, 26092, new PicklistOptions(DataContext.Current.FenladexCdePicklistRFactory, FenladexCdePicklistRFields.Current.cde_label, FenladexCdePicklistRFields.Current.cde_code, null, null, null, null, Lookups.ImageHolder.Value));
      AddField(column, FenladexCodeValuesVFields.Current.cve_code, 26096, 26100, Lookups.GenericUIOptionsHolder.Value);
      AddField(column, FenladexCodeValuesVFields.Current.cve_description, 26104, 26108, Lookups.GenericUIOptionsHolder.Value);
      AddField(column, FenladexCodeValuesVFields.Current.cve_sorting_order, 26112, 26116, Lookups.GenericUIOptionsHolder.Value);
      AddField(column, FenladexCodeValuesVFields.Current.cve_icon_url, 26120, 26124, Lookups.GenericUIOptionsHolder.Value);
      AddField(column, FenladexCodeValuesVFields.Current.cve_documentation, 26128, 26132, Lookups.GenericUIOptionsHolder.Value);
    }

    /// <summary>
    /// Adds a field to the column, reading its options and flag from the embedded lookup data.
    /// </summary>
    private static DetailsEditFieldDefinition AddField(DetailsEditColumnDefinition column, EntityField field, int optionsKey, int flagKey, IGenericUIComponentOptions componentOptions)
    {
      // The integer read here is cast to DetailsEditFieldOptions when the field is added.
      int fieldOptions = Lookups.EmbeddedDataReader.ReadInt32(optionsKey);

      // Both sizes start as null and keep whatever value the reset helper gives them.
      int? firstSize = null;
      Lookups.NullableIntReset.ResetNullableInt(ref firstSize);
      int? secondSize = null;
      Lookups.NullableIntReset.ResetNullableInt(ref secondSize);

      // Any nonzero value gives true and zero gives false, so this flag is never null even though
      // its type allows it.
      bool? flag = Lookups.EmbeddedDataReader.ReadInt32(flagKey) != 0;

      LabelPrefixImageType? labelPrefixImageType = null;
      Lookups.LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref labelPrefixImageType);

      // The parameters not computed above are passed as null.
      return column.Add(field, null, null, null, (DetailsEditFieldOptions)fieldOptions, firstSize, secondSize, null, null, null, null, flag, labelPrefixImageType, componentOptions);
    }

    /// <summary>
    /// Creates a new CodeValueEdit control
    /// </summary>
    public CodeValueEdit() : base(cellDefinitions, Globals.TopicCveCodes)
    {
      // Intentionally left empty
    }

    public override string HelpTopic
    {
      // The help topic text is read from embedded strings by key each time the property is read.
      get { return Lookups.EmbeddedStringReader.ReadString(41899); }
    }


    /// <summary>
    /// Converts a list item to an entity instance.
    /// </summary>
    /// <param name="dataItem">The list item to convert.</param>
    protected override FilterObject ConvertDataItemToEntity(object dataItem)
    {
      try
      {
        // A null item returns null without reaching the base conversion.
        if (dataItem == null)
        {
          return null;
        }

        return base.ConvertDataItemToEntity(dataItem);
      }
      catch (Exception ex)
      {
        // After the handler runs, control continues past the catch block, so a failed conversion
        // returns null.
        bool allowContinue = UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(26068) != 0, null, Lookups.EmbeddedDataReader.ReadInt32(26072) != 0, Lookups.StringHolder.Value);
      }

      // Reached only when an exception was caught above.
      return null;
    }

    /// <summary>
    /// Checks the privileges of the user on this topic.
    /// </summary>
    protected override void InitializeDocument()
    {
      // A failure during the privilege check is handed to the shared handler and is not rethrown.
      try
      {
        bool isColleagueComponentEditLicensed = false;
        if (UtilityBase.Current.IsUserPrivileged(Globals.TopicCveCodes, out isColleagueComponentEditLicensed))
        {
          // Intentionally left empty.
        }

      }
      catch (Exception ex)
      {
       bool allowContinue = UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(26080) != 0, null, Lookups.EmbeddedDataReader.ReadInt32(26084) != 0, Lookups.StringHolder.Value);
      }
    }

    /// <summary>
    /// Gets a small icon for this component.
    /// </summary>
    public override Image IconSmall
    {
      get
      {
        // Returns the frm_cve_all image from the project's resources.
        return Draritix.Producer.Windows.Forms.Properties.Resources.frm_cve_all;
      }
    }
    
  }
}

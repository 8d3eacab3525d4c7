/*
 * Supplies the edit screen for logging parameter values: its field layout, its help topic and a
 * guarded conversion of the selected data item.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Windows.Forms;
using Resources = Draritix.Producer.Windows.Forms.Properties.Resources;

namespace Draritix.Producer.Windows.Forms
{
  public class LoggingParameterValuesEdit
    : DetailsEditBase<FenladexLggParameterValuesVCollection,
 FenladexLggParameterValuesVEntity,
 FenladexLggParameterValuesVFactory,
 FenladexLggParameterValuesVFields,
 FenladexLggParameterValuesVRelations,
 FenladexLggParameterValuesVEntityInformation>
  {
    protected override DetailsEditCellDefinitionCollection GetCellDefinitions()
    {
      // Adds one default group with three fields. Only the sequence field gets explicit options
      // (read, insert and update); the code and value fields take the defaults of Add.
      DetailsEditCellDefinitionCollection definitions = new DetailsEditCellDefinitionCollection(ownerClass, executionOptionsClass);

      #region Column(s) of {Logging Parameter Values} view
      var lpvfView = definitions.DefaultGroup.Add(ownerClass, executionOptionsClass);

      lpvfView.Add(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lgg_seq, options: DetailsEditFieldOptions.Read | DetailsEditFieldOptions.Insert | DetailsEditFieldOptions.Update);
      lpvfView.Add(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_code);
      lpvfView.Add(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_value);
      #endregion Column(s) of {Logging Parameter Values} view

      return definitions;
    }

    public override string HelpTopic
    {
      get { return "fenladex_producer_logging_paramter_value_edit"; }
    }

    /// <summary>
    /// A null item returns null without calling the base. An exception from the base is reported to
    /// the error helper and also yields null, so callers must check for null rather than catch.
    /// </summary>
    protected override QueryObject ConvertDataItemToEntity(object dataItem)
    {
      try
      {
        if (dataItem != null)
        {
          return base.ConvertDataItemToEntity(dataItem);
        }
      }
      catch (Exception f)
      {
        // Handling of exceptions.
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, f);
      }

      return null;
    }
  }
}

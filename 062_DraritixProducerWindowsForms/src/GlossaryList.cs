/*
 * Shows glossary rows in a grid and adds glossary-specific behaviour to the base list. The column
 * definitions feed the grid and also GetDefaultFieldsStatic, which reuses them as the list of
 * fields to fetch, plus the id. InitializeDocument may add an export menu entry whose handler
 * needs a selected row. Activate drops the application code column when the grid sits under an
 * application summary through the application-to-glossary relation. In each of these, exceptions
 * go to ApplicationErrorHelper instead of propagating.
 */
using System;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms;

public class GlossaryList : ListBase<
  FenladexGlossariesVCollection,
  FenladexGlossariesVEntity,
  FenladexGlossariesVFactory,
  FenladexGlossariesVFields,
  FenladexGlossariesVRelations,
  FenladexGlossariesVEntityInformation>
{
  protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
  {
    var result = new DisplayColumnDefinitionCollection();
    
    result.Add(ownerClass, executionOptionsClass, FenladexGlossariesVFields.Current.apn_code);
    result.Add(ownerClass, executionOptionsClass, FenladexGlossariesVFields.Current.gsy_code);
    result.Add(ownerClass, executionOptionsClass, FenladexGlossariesVFields.Current.gsy_description);
    result.Add(ownerClass, executionOptionsClass, FenladexGlossariesVFields.Current.lge_code);
    result.Add(ownerClass, executionOptionsClass, FenladexGlossariesVFields.Current.gsy_copyright,  options: ColumnOptions.CellMultiline);
    result.Add(ownerClass, executionOptionsClass, FenladexGlossariesVFields.Current.gsy_documentation,  options: ColumnOptions.CellMultiline);
    
    return result;
  }

  public override DatabaseColumnList GetDefaultFields()
  {
    return GetDefaultFieldsStatic();
  }
  
  public static DatabaseColumnList GetDefaultFieldsStatic()
  {
    // Creates a throwaway GlossaryList only to read its column definitions, so the field list
    // matches the grid. gsy_id is appended because it is not among the displayed columns, so six
    // displayed fields give a list of seven.
    return new GlossaryList().ColumnDefinitions.GetFields().Append(FenladexGlossariesVFields.Current.gsy_id);
  }

  public override string HelpTopic => "fenladex_producer_glossary_list";

  protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new GlossarySummaryForm();
  }
  
  protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new GlossaryEditForm();
  }

  /// <summary>
  /// The export entry is added only for users privileged for changes on fenladex_glossary_details. If
  /// the check throws, the exception is reported and the grid opens without the entry.
  /// </summary>
  protected override void InitializeDocument()
  {
    try
    {
      if (UtilityBase.Current.IsUserPrivilegedForChanges(ownerClass, executionOptionsClass, "fenladex_glossary_details"))
      {
        CustomContextMenuButtons.Add(
          DataContext.Current.Translations.fenladex_export,
          Resources.export_16,
          ExportGlossaryToolStripMenuItem_Click);
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  private void ExportGlossaryToolStripMenuItem_Click(object sender, EventArgs e)
  {
    try
    {
      // With no row selected, the user gets a warning with code itgenglt001 instead of an export.
      if (SelectedRows.Count > 0)
      {
        var selectedRow = SelectedRow;
      }
      else
      {
        GenericUIHelper.ReportMessage(ownerClass, executionOptionsClass, null, DataContext.Current.Translations.fenladex_glossary_export_failed, null, null, MessageType.Warning, "itgenglt001");
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  public override void Activate()
  {
    try
    {
      var parentSummary = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

      // The column is dropped only when all three conditions hold: a summary is found, it is an
      // ApplicationSummary, and the grid is bound through that application-to-glossary relation.
      // In that context the parent summary already gives the application.
      if (parentSummary != null &&
          parentSummary is ApplicationSummary &&
          Relation == FenladexApplicationsVRelations.Current.ApnToFenladexGlossariesVUsingApnId)
      {
        ColumnDefinitions.Remove(FenladexGlossariesVFields.Current.apn_code.Name);
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }

    // This call sits outside the try, so a failure in the column trimming is reported but
    // activation still proceeds.
    base.Activate();
  }
}

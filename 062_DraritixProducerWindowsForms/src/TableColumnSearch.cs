/*
 * Search panel over the table-column view. On the first read, CellDefinitions builds one search
 * column of five fields and caches it in an instance field. The protected setter can replace that
 * cache, and setting null makes the next read build it again. Activate runs the base activation,
 * and on the first call only it sets needsRefetch to true. Any exception is passed to the shared
 * handler and is not rethrown.
 */
namespace Draritix.Producer.Windows.Forms
{
  using SysTabBook;

  using System;
  using System.Drawing;
  using System.Windows.Forms;

  using Infragistics.Win;
  using Infragistics.Win.UltraWinGrid;

  using Draritix.Producer.Data;
  using Draritix.Data;
  using Draritix.Data.Product;

  using Draritix.Windows.Forms;
  using Draritix.Windows.ToolbarsManager;


  /// <summary>
  /// A search panel for table columns.
  /// </summary>
  public class TableColumnSearch : SearchPanelBase<FenladexTableColumnsVCollection, FenladexTableColumnsVEntity, FenladexTableColumnsVFactory, FenladexTableColumnsVFields, FenladexTableColumnsVRelations, Lists.TableColumnList>, Draritix.Windows.Forms.IDocument
  {
    // Content should be retrieved only once.

    private bool isBound = false;

    /// <summary>
    /// Stays null until CellDefinitions is first read. After that it holds the cached definitions.
    /// </summary>
    private SearchCellDefinitionCollection cellDefinitions;

    /// <summary>
    /// Initializes a new instance of the &lt;see cref="TableColumnSearch"&gt; class.
    /// </summary>
    public TableColumnSearch()
      : base(Properties.Resources.Language.SearchTitle_TableColumns)
    {
    }

  #region CellDefinitions

    /// <inheritDoc />
    public override SearchCellDefinitionCollection CellDefinitions
    {
      get
      {
        // The definitions are built lazily, once per instance, unless the setter later clears
        // them.
        if (cellDefinitions == null)
        {
          // The same owner and options are passed to the collection and to every Add call below.
          GlobalState owner = GlobalState.ForAuto();
          ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);
          cellDefinitions = new SearchCellDefinitionCollection(owner, executionOptions);

          SearchGroupDefinition groupDefinition = cellDefinitions.DefaultGroup;

          SearchColumnDefinition columnDefinition;

          // A single column in the default group holds all five search fields.
          columnDefinition = groupDefinition.Add(owner, executionOptions);
          // The application code is matched as exact text. It uses a label from the Data resources
          // and picklist options built over the applications factory with its apn_label and
          // apn_code fields.
          columnDefinition.Add(owner, executionOptions, FenladexTableColumnsVFields.Current.apn_code, null, null, Draritix.Producer.Data.Properties.Resources.FieldLabel_FenladexApplicationsVApnCode, new PicklistOptions(DataContext.Current.FenladexApplicationsVFactory, FenladexApplicationsVFields.Current.apn_label, FenladexApplicationsVFields.Current.apn_code), SearchFieldOptions.ExactText);
          columnDefinition.Add(owner, executionOptions, FenladexTableColumnsVFields.Current.apn_name, null, null, null, null, SearchFieldOptions.Phonetic | SearchFieldOptions.Between, null, null, null, null, null, null, null, null);

          // The table code is matched as exact text. Its options are a text-with-button setup over
          // the tables factory, tied to tbe_code.
          columnDefinition.Add(owner, executionOptions, FenladexTableColumnsVFields.Current.tbe_code, null, null, Draritix.Producer.Data.Properties.Resources.FieldLabel_FenladexTablesVTbeCode, new TextWithButtonOptions(DataContext.Current.FenladexTablesVFactory, null, null, null, null, null, null, null, FenladexTablesVFields.Current.tbe_code), SearchFieldOptions.ExactText);
          columnDefinition.Add(owner, executionOptions, FenladexTableColumnsVFields.Current.tbe_name, null, null, null, null, SearchFieldOptions.Phonetic | SearchFieldOptions.Between, null, null, null, null, null, null, null, null);

          // The column name, like the other names, allows phonetic and range (Between) searching.
          columnDefinition.Add(owner, executionOptions, FenladexTableColumnsVFields.Current.tcn_name, null, null, null, null, SearchFieldOptions.Phonetic | SearchFieldOptions.Between, null, null, null, null, null, null, null, null);
        }

        return cellDefinitions;
      }

      protected set
      {
        cellDefinitions = value;
      }
    }
  #endregion CellDefinitions

    public override string HelpTopic
    {
      get
      {
        return null;
      }
    }

    /// <inheritDoc />
    public override void Activate()
    {
      try
      {
        base.Activate();

        // Only the first activation sets needsRefetch. Later calls leave it as the base left it.
        if (!isBound)
        {
          needsRefetch = true;
          isBound = true;
        }
      }
      catch (Exception eException)
      {
        // The handler's result is discarded. Activate returns normally after any failure.
        Boolean result = UtilityBase.Current.HandleUnexpectedException(eException);
      }
    }

    /// <summary>
    /// Gets the small icon to present in the tab page title.
    /// </summary>
    /// <value>
    /// The small size (16 x 16 pixels).
    /// </value>
    public override Image IconSmall
    {
      get
      {
        return Properties.Resources.table_column_16;
      }
    }
  }
}

/*
 * Search panel over the table view. On the first read, CellDefinitions builds one search column of
 * four fields, two for the application and two for the table, and caches it per instance. A null
 * set through the protected setter makes the next read rebuild it. Activate runs the base
 * activation, and on the first call only it sets needsRefetch to false. Any exception goes to the
 * shared handler and is swallowed.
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
  /// A search panel for tables.
  /// </summary>
  public class TableSearch : SearchPanelBase<FenladexTablesVCollection, FenladexTablesVEntity, FenladexTablesVFactory, FenladexTablesVFields, FenladexTablesVRelations, Lists.TableList>, Draritix.Windows.Forms.IDocument
  {
    // Content should be retrieved only once.

    private bool isBound = false;

    /// <summary>
    /// Null until the first read of CellDefinitions, then the cached collection.
    /// </summary>
    private SearchCellDefinitionCollection cellDefinitions;

    /// <summary>
    /// Initializes a new instance of the &lt;see cref="TableSearch"&gt; class.
    /// </summary>
    public TableSearch()
      : base(Properties.Resources.Language.SearchTitle_Tables)
    {
    }

  #region CellDefinitions

    /// <inheritDoc />
    public override SearchCellDefinitionCollection CellDefinitions
    {
      get
      {
        // The definitions are built only while this field is null.
        if (cellDefinitions == null)
        {
          GlobalState owner = GlobalState.ForAuto();
          ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);
          cellDefinitions = new SearchCellDefinitionCollection(owner, executionOptions);

          SearchGroupDefinition groupDefinition = cellDefinitions.DefaultGroup;

          SearchColumnDefinition columnDefinition;

          // One column in the default group carries all four fields.
          columnDefinition = groupDefinition.Add(owner, executionOptions);
          // The application code is matched as exact text, with picklist options over the
          // applications factory and a resource label.
          columnDefinition.Add(owner, executionOptions, FenladexTablesVFields.Current.apn_code, null, null, Draritix.Producer.Data.Properties.Resources.FieldLabel_FenladexApplicationsVApnCode, new PicklistOptions(DataContext.Current.FenladexApplicationsVFactory, FenladexApplicationsVFields.Current.apn_label, FenladexApplicationsVFields.Current.apn_code), SearchFieldOptions.ExactText);
          columnDefinition.Add(owner, executionOptions, FenladexTablesVFields.Current.apn_name, null, null, null, null, SearchFieldOptions.Phonetic | SearchFieldOptions.Between, null, null, null, null, null, null, null, null);

          // Unlike the application code, the table code gets exact-text matching with no picklist
          // or button options.
          columnDefinition.Add(owner, executionOptions, FenladexTablesVFields.Current.tbe_code, null, null, null, null, SearchFieldOptions.ExactText, null, null, null, null, null, null, null, null);
          // The table name allows phonetic and range (Between) searching.
          columnDefinition.Add(owner, executionOptions, FenladexTablesVFields.Current.tbe_name, null, null, null, null, SearchFieldOptions.Phonetic | SearchFieldOptions.Between, null, null, null, null, null, null, null, null);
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

        // This flag makes the needsRefetch assignment happen on the first activation only.
        if (!isBound)
        {
          needsRefetch = false;
          isBound = true;
        }
      }
      catch (Exception eException)
      {
        // The result is ignored, so an exception never leaves Activate.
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
        return Properties.Resources.dir_viw;
      }
    }
  }
}

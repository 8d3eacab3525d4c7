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

  using ApplicationList = Draritix.Producer.Windows.Forms.Lists.ApplicationList;

  /// <summary>
  /// A search panel for applications.
  /// </summary>
  public class ApplicationSearch : SearchPanelBase<FenladexApplicationsVCollection, FenladexApplicationsVEntity, FenladexApplicationsVFactory, FenladexApplicationsVFields, FenladexApplicationsVRelations, ApplicationList>, Draritix.Windows.Forms.IDocument
  {
    // Content should be retrieved only once.

    private bool isBound = false;

    /// <summary>
    /// Shared by every ApplicationSearch instance, so all panels of this kind use the same
    /// definition object and changing it affects all of them.
    /// </summary>
    private static SearchCellDefinitionCollection cellDefinitions;

    /// <summary>
    /// Initializes the static custom search definition instance.
    /// </summary>
    static ApplicationSearch()
    {
      // Built once per process in the static constructor, before any instance is created; later
      // instances reuse it.
      GlobalState owner = GlobalState.ForAuto();
      ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);
      cellDefinitions = new SearchCellDefinitionCollection(owner, executionOptions);

      SearchGroupDefinition groupDefinition = cellDefinitions.DefaultGroup;

      SearchColumnDefinition columnDefinition;

      columnDefinition = groupDefinition.Add(owner, executionOptions);
      // Application code is matched exactly, while the name below allows phonetic and between
      // matching, so a near-miss code finds nothing.
      columnDefinition.Add(owner, executionOptions, FenladexApplicationsVFields.Current.apn_code, null, null, null, null, SearchFieldOptions.ExactText, null, null, null, null, null, null, null, null);
      columnDefinition.Add(owner, executionOptions, FenladexApplicationsVFields.Current.apn_name, null, null, null, null, SearchFieldOptions.Phonetic | SearchFieldOptions.Between, null, null, null, null, null, null, null, null);
    }

    /// <summary>
    /// Initializes a new instance of the &lt;see cref="ApplicationSearch"&gt; class.
    /// </summary>
    public ApplicationSearch()
      : base(Properties.Resources.Language.SearchTitle_Applications)
    {
    }

    public override string HelpTopic
    {
      get
      {
        // No help topic is given for this panel.
        return null;
      }
    }

    /// <inheritDoc />
    public override void Activate()
    {
      try
      {
        base.Activate();

        // Runs only on the first activation; later activations leave needsRefetch as the base
        // class set it.
        if (!isBound)
        {
          // Set to false on first activation, so no fetch is forced when the panel is first shown.
          needsRefetch = false;
          isBound = true;
        }
      }
      catch (Exception eException)
      {
        // Exceptions from activation are handed to the shared handler and not rethrown, so the
        // caller never sees them; the returned flag is not used.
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
        return Properties.Resources.application_16;
      }
    }
  }
}

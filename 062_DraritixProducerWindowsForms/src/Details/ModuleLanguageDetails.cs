using System;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms.Details
{
  public class ModuleLanguageDetails :
    DetailsBase<FenladexModuleLanguagesVCollection, FenladexModuleLanguagesVEntity, FenladexModuleLanguagesVFactory, FenladexModuleLanguagesVFields, FenladexModuleLanguagesVRelations>
  {
    private static DetailsCellDefinitionCollection cellDefinitions;

    static ModuleLanguageDetails()
    {
      cellDefinitions = new DetailsCellDefinitionCollection();

      DetailsColumnDefinition detailsColumnDefinition = cellDefinitions.DefaultGroup.Add();

      detailsColumnDefinition.Add(FenladexModuleLanguagesVFields.Current.mle_code, options: DetailsFieldOptions.None);
      detailsColumnDefinition.Add(FenladexModuleLanguagesVFields.Current.mle_description, options: DetailsFieldOptions.None);
      detailsColumnDefinition.Add(FenladexModuleLanguagesVFields.Current.mle_icon_url, options: DetailsFieldOptions.None);
    }

    /// <summary>
    /// Create a instance of this class.
    /// </summary>
    public ModuleLanguageDetails()
      : base(cellDefinitions, "imml")
    { }

    #region application context functions

    /// <summary>
    /// The help topic for this Details.
    /// </summary>
    public override string HelpTopic
    {
      get
      {
        return "Technical data browser: View languages used in module documentation.";
      }
    }

    /// <summary>
    /// Create a instance of the edit details document for the default edit action.
    /// </summary>
    /// <returns>Reference to a instance of the edit details document for the default details action
    protected override IDetailsEditBaseForm CreateEditForm()
    {
      return new ModuleLanguageEditForm();
    }

    /// <summary>
    /// Create a instance of the summary details document for initialization of the summary lists.
    /// </summary>
    /// <returns>Reference to a summary document for the default details action or reference to null to eleminate summary functionality.
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new ModuleLanguageSummaryForm();
    }

    /// <summary>
    /// Initialize the details document.
    /// </summary>
    /// <exception cref="Exception" type="Already reported error to the user so should be handled as 'OperationCancelled">Something goes wrong.</exception>
    protected override void InitializeDocument()
    {
      // verify access rights before showing this document
      try
      {
        bool userHasRights = true;
        bool userPrivileged = UtilityBase.Current.IsUserPrivileged(DetailsName, out userHasRights);
      }
      catch (Exception ex)
      {
        bool expectedException = UtilityBase.Current.HandleUnexpectedException(
                                    ex,
                                    // errormessage to user grid, this window
                                    true,
                                    null,
                                    true,
                                    Logging.LogDefaults.Categories.UiActions.DetailsDocumentInitialize);
        throw new Exception((expectedException ? "ReportedError" : "OperationCancelled"));
      }
    }

    #endregion application context functions

    /// <summary>
    /// Get the small icon for this document.
    /// </summary>
    public override Image IconSmall
    {
      get
      {
        return Resources.module_language_16;
      }
    }
  }
}

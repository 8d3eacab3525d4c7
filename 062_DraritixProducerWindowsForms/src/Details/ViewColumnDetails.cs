/*
 * Defines a read-only details document for view-column records. A static constructor builds one
 * cell definition collection, shared by all instances, that lists thirty view-column fields, each
 * marked ReadOnly. The instance constructor passes that collection and a privilege name to
 * DetailsBase. The overrides supply the edit and summary forms, the help topic and the small icon,
 * and an initialization step that checks the user's privilege and routes any exception to the
 * shared handler.
 */
using System;
using Draritix.Producer.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Windows.Forms.Details
{
  /// <summary>
  /// Represents a list of view columns.
  /// </summary>
  public class ViewColumnDetails : DetailsBase<FenladexViewColumnsVCollection, FenladexViewColumnsVEntity, FenladexViewColumnsVFactory, FenladexViewColumnsVFields, FenladexViewColumnsVRelations>
  {

    /// <summary>
    /// Filled once by the static constructor and handed to the base by every instance, so a change
    /// to it affects all ViewColumnDetails documents at once.
    /// </summary>
    static private DetailsCellDefinitionCollection cellDefinitions;

    /// <summary>
    /// Runs once before the type is first used, so cellDefinitions is complete before any instance
    /// constructor passes it to the base class.
    /// </summary>
    static ViewColumnDetails()
    {
      cellDefinitions = new DetailsCellDefinitionCollection();

      // All fields below go, in the order of the Add calls, into this single column definition
      // created in the default group.
      DetailsColumnDefinition defaultGroup = cellDefinitions.DefaultGroup.Add();

      // Each of the thirty entries uses DetailsFieldOptions.ReadOnly, so this list marks no field
      // as editable.
      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_name
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_data_type
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_data_length
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_data_length_type
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_data_precision
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_data_scale
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_label_singular
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_label_singular_prefix
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_label_plural
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_label_plural_prefix
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_label_heading
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_display_order_ult
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_display_length_avg
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_display_length_sd
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_definition
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_example
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_conversion
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_create_flag
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_nullable_flag
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_display_filter_flag
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_display_results_flag
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_display_lov_flag
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_display_record_flag
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_confidential_flag
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_derived_flag
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_user_changeable_flag
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_influences_insert_flag
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_select_clause
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_documentation
      , DetailsFieldOptions.ReadOnly
      );

      defaultGroup.Add
      (
        FenladexViewColumnsVFields.Current.vcn_autocompleted_flag
      , DetailsFieldOptions.ReadOnly
      );
    }

    /// <summary>
	/// Initiates a new details document for this type.
	/// </summary>
	public ViewColumnDetails()
    : base
    (
      cellDefinitions
    , "SpecificationIngenAdviserView"
    )
    {
    }


    /// <summary>
    /// The help topic to display in the help system.
    /// </summary>
    public override string HelpTopic
    {
      // Verbatim string key handed to the help system; it must match the name the help content
      // uses for this topic.
      get { return @"ViewColumnOverview"; }
    }

    /// <summary>
    /// Creates a new edit form on every call rather than reusing one.
    /// </summary>
    protected override IDetailsEditBaseForm CreateEditForm()
    {
        return new ViewColumnEditForm();
    }


    /// <summary>
    /// Creates a new summary form on every call, mirroring CreateEditForm.
    /// </summary>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new ViewColumnSummaryForm();
    }


    /// <summary>
    /// Initializes the document, checking the privileges of the current user.
    /// </summary>
    protected override void InitializeDocument()
    {
      // Guards the privilege lookup so that a failure is reported to the user instead of escaping
      // from document initialization.
      try
      {
        // The starting value true is overwritten, because IsUserPrivileged assigns the out
        // parameter.
        bool IsPrivileged = true;

        bool success;

        // Uses the same privilege name, "SpecificationIngenAdviserView", that the constructor
        // passes to the base class.
        success
          = UtilityBase.Current.IsUserPrivileged(@"SpecificationIngenAdviserView", out IsPrivileged);
      }
      catch (Exception exception)
      {
        // Any exception from the lookup goes to the shared handler with showErrorToUser set and
        // the screen-display resource message, and is not rethrown; the handler's return value is
        // stored in a local.
        bool ignore =
          UtilityBase.Current.HandleUnexpectedException(exception, showErrorToUser: true, customErrorMessage: Draritix.Producer.Windows.Forms.Properties.Resources.UnexpectedExceptionWhenDisplayingScreen);
      }
    }

    /// <summary>
    /// Small icon that the base document or its host uses for this document type.
    /// </summary>
    public override System.Drawing.Image IconSmall
    {
      get
      {
        // Reads the image from the project's generated resource class each time the property is
        // accessed.
        return Draritix.Producer.Windows.Forms.Properties.Resources.view_column_16;
      }
    }

  } // class

} // namespace

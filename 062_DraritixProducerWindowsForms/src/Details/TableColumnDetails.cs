/*
 * Defines a details view for table-column records, bound to the Fenladex table-columns entity,
 * collection, factory, fields and relations types through the DetailsBase generic arguments. A
 * static constructor builds one cell definition list for the whole process: a single column in the
 * default group, holding every listed field with only the DataBind option. Each instance passes
 * that shared list and the key "INVP_TABLE_COLUMN_DTLS" to the base constructor. The overrides add
 * a help topic, factories for the edit and summary forms, a privilege check when the document
 * initializes, and a small icon. Warning 649 (a field never assigned) is turned off for the file
 * and turned back on after the namespace closes.
 */
#pragma warning disable 649
namespace Draritix.Producer.Windows.Forms.Details
{
  /// <summary>
  /// Windows form displaying the details of a TableColumn.
  /// </summary>
  
  public class TableColumnDetails
    : DetailsBase<
      Draritix.Producer.Data.FenladexTableColumnsVCollection,
      Draritix.Producer.Data.FenladexTableColumnsVEntity,
      Draritix.Producer.Data.FenladexTableColumnsVFactory,
      Draritix.Producer.Data.FenladexTableColumnsVFields,
      Draritix.Producer.Data.FenladexTableColumnsVRelations>
  {
    /// <summary>
    /// Holds the cell layout shared by every instance; it is assigned only in the static
    /// constructor and never replaced afterwards. Because all forms receive this same object, any
    /// change made to it through one instance would show up in every other TableColumnDetails.
    /// </summary>
    private static DetailsCellDefinitionCollection cellDefinitions;

    /// <summary>
    /// Explicit static constructor to tell C# compiler not to mark type as BeforeFieldInit.
    /// </summary>
    static TableColumnDetails()
    {
      // The static constructor runs before the first instance is created, so the base constructor
      // never receives a null collection here. It also runs only once per application domain,
      // which keeps the field list below from being duplicated when several forms are opened.
      cellDefinitions = new DetailsCellDefinitionCollection();

      // Every field below goes into this one column of the default group, and the order of the Add
      // calls is the order in which the fields are registered. Moving a line changes that order;
      // putting a field in another column would take a separate Add on the group.
      DetailsColumnDefinition group = cellDefinitions.DefaultGroup.Add();
      // Only the field and DetailsFieldOptions.DataBind carry values; the casts on null pick one
      // Add overload out of several, and new int?() and new LabelPrefixImageType?() are null
      // nullable values. Each row therefore leaves labels, widths, handlers, images and the
      // related entity field to the defaults that overload applies. Fields come from the singleton
      // FenladexTableColumnsVFields.Current, so every row refers to the same field objects the
      // data layer exposes.
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.apn_code, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_name, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_legacy_name, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_data_type, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_data_length, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_data_length_type, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_data_precision, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_data_scale, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_label_singular, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_label_plural, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_label_singular_ref, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_label_plural_ref, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_label_heading, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      // Rows from here on for the flag fields use exactly the same arguments as the text and
      // number fields above, so no field gets special rendering or handling from this list. Any
      // such handling would have to come from the options and arguments passed in that row.
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_create_flag, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_definition, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_definition_manual, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_example, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_add_order, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_conversion, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_documentation, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_nullable_flag, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_confidential_flag, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_user_changeable_flag, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_translatable_flag, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_derived_flag, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_display_order, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_display_control_name, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_display_control_options, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_display_length_avg, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_display_length_sd, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_display_filter_flag, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_display_results_flag, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_display_lov_flag, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_display_record_flag, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
      // This is the last registered field. A new field is added by appending another Add call with
      // the same argument shape, and its position in this list sets its place within the column.
      group.Add(Draritix.Producer.Data.FenladexTableColumnsVFields.Current.tcn_default_value_expression, (string) null, (string) null, DetailsFieldOptions.DataBind, (string) null, new int?(), new int?(), (string) null, (Draritix.Data.EntityField) null, (GetContentEventHandler) null, (global::System.Drawing.Image) null, new LabelPrefixImageType?());
    }

    /// <summary>
    /// Instantiation.
    /// </summary>
    public TableColumnDetails()
      : base(TableColumnDetails.cellDefinitions, "INVP_TABLE_COLUMN_DTLS")
    {
    }

    /// <summary>
    /// Gives a fixed topic name for every instance, whatever record is shown. It matches the edit
    /// form's class name, not the privilege key passed to the base constructor, so renaming one
    /// does not require renaming the other.
    /// </summary>
    public override string HelpTopic
    {
      // A constant string literal; it never returns null or an empty value.
      get { return "TableColumnEditForm"; }
    }

    /// <summary>
    /// Creates the edit form.
    /// </summary>
    /// <returns>Edit form.</returns>
    protected override IDetailsEditBaseForm CreateEditForm()
    {
      // Returns a new edit form on every call and keeps no reference here, so any caching or reuse
      // of that form is up to the caller.
      return new TableColumnEditForm();
    }

    /// <summary>
    /// Creates the summary form.
    /// </summary>
    /// <returns>Summary form.</returns>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      // Like CreateEditForm, this builds a new summary form each time it is called and does not
      // store it.
      return new TableColumnSummaryForm();
    }

    /// <summary>
    /// Initializes the document and checks the user's privileges.
    /// </summary>
    protected override void InitializeDocument()
    {
      // Wraps the privilege lookup so that any exception it throws is handed to the shared utility
      // handler and does not leave this override. A failing lookup is reported there, and
      // initialization then returns normally.
      try
      {
        // Uses the same key string as the base constructor call; if the key changes, both places
        // must change together. The out flag is taken as a discard, so nothing in this method
        // branches on its value.
        UtilityBase.Current.IsUserPrivileged("INVP_TABLE_COLUMN_DTLS", out bool _);
      }
      catch (global::System.Exception exc)
      {
        // Passes the caught exception with true as the second argument, the same
        // UtilityBase.Current instance used for the privilege lookup. No exception is rethrown
        // here, so the caller of InitializeDocument sees a normal return.
        UtilityBase.Current.HandleUnexpectedException(exc, true);
      }
    }

    /// <summary>
    /// Provides a small icon for the data form.
    /// </summary>
    public override global::System.Drawing.Image IconSmall
    {
      // Reads the 16-pixel table-column image from the project's resources on each access. No copy
      // is stored in this class.
      get { return Draritix.Producer.Windows.Forms.Properties.Resources.table_column_16; }
    }
  }
}
#pragma warning restore 649

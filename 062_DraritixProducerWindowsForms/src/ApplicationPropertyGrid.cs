/*
 * Defines a property grid for the applications view. A static constructor builds one shared
 * category of field definitions, and every definition in it is marked read-only. Each instance
 * hands that set to the generic PropertyGridBase together with the key "ApplicationPropertyGrid".
 * The base class is parameterised with the collection, entity, factory, fields and relations types
 * of the same view, and this class supplies the factory, a help topic key, a data item conversion
 * and a document initialization step. The language code field is the one definition tied to a
 * second view: it names the languages factory, two of its fields and a static callback that builds
 * the filter for its list of values. Exceptions in conversion and initialization go to
 * UtilityBase.Current.HandleUnexpectedException and are not rethrown.
 */
using System;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;


namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Property grid for searching, editing and saving applications.
  /// </summary>
  public class ApplicationPropertyGrid : PropertyGridBase<FenladexApplicationsVCollection, FenladexApplicationsVEntity, FenladexApplicationsVFactory, FenladexApplicationsVFields, FenladexApplicationsVRelations>
  {
    /// <summary>
    /// Shared by every instance of the grid. It is filled once by the static constructor and passed
    /// to the base in each instance constructor, so a change to it affects all grids of this type.
    /// </summary>
    private static PropertyCategoryDefinitionCollection cellDefinitions;

    /// <summary>
    /// Constructor.
    /// </summary>
    static ApplicationPropertyGrid()
    {
      // The static constructor runs once, before the first instance is created or a static member
      // is used. That guarantees the collection is complete by the time the instance constructor
      // passes it to the base.
      cellDefinitions = new PropertyCategoryDefinitionCollection();
      
      // Creates the single category, keyed "FenladexGeneralBusinessObject", with its caption taken
      // from the translation keys of the current data context. All field definitions below are
      // added to this one category object.
      PropertyCategoryDefinition fenladexGeneralPropertyCategoryDefinition =
        cellDefinitions.Add("FenladexGeneralBusinessObject", Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_general);

      // Each definition in this block passes a field from FenladexApplicationsVFields.Current,
      // PropertyFieldOptions.ReadOnly and true as the fourteenth argument, with the remaining
      // arguments null. apn_code is also the field that lge_code_GetFilterObject reads from the
      // current item.
      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_code, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_prefix, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_name, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      // Unlike its neighbours, this definition fills four more arguments: the languages factory,
      // its lge_label and lge_code fields, and the lge_code_GetFilterObject callback. Because the
      // callback is a static method, it can be referenced here inside the static constructor even
      // though it is declared further down.
      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.lge_code, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, Draritix.Producer.Data.DataContext.Current.FenladexApnLanguagesVFactory, Draritix.Producer.Data.FenladexApnLanguagesVFields.Current.lge_label, Draritix.Producer.Data.FenladexApnLanguagesVFields.Current.lge_code, lge_code_GetFilterObject, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_deployed_flag, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_include_calc_value_flag, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_include_calc_value_prefix, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_include_nk_column_flag, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      // From here the apn_c_ fields follow the same argument pattern as the fields above; only the
      // field object passed changes.
      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_identity, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_date_created, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_created_by, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_created_in, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_date_last_updated, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_updated_by, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_updated_in, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_transaction_created, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_transaction_updated, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_orig_system_reference, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_orig_system_group, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_date_intrf_created, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_date_intrf_last_updated, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_column_type, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_column_prefix, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_number_free_columns, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_h_identity, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_h_event, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_h_date_starts, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_h_date_ends, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_h_active_when_filled, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_session_created, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_session_updated, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_documentation, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_code_column_postfix, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_autocompleted_flag, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_code_view_name_template, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_code_view_template, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_flag_column_postfix, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_flag_value_no, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_flag_value_yes, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_table_name_code_cache, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_table_name_codes, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_table_name_code_values, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_table_name_interactions, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_table_name_transactions, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_proc_log_are, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_copyright, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_expression_point_in_time, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_expr_set_point_in_time, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_expr_set_session_info, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_expr_unset_session_info, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_expr_restricted_logon, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_expr_effective_date, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_ansi_joins_flag, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_nk_postfix_value, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_nk_prefix_value, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_nk_separator_value, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_cvs_header, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_cvs_name, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_expr_register_interaction, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_expr_translate_keys, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_expr_get_all_translations, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_std_where_clause_view, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_std_select_clause_view, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_nk, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_expr_get_last_identity, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_expr_session_user_identity, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_dotnet_namespace, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_label, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_icon, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_c_partition, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);

      // This is the last definition of the category. A new field added after it that follows the
      // pattern but leaves out ReadOnly would be the only definition in this grid without that
      // option.
      fenladexGeneralPropertyCategoryDefinition
        .Add(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_icon_url, null, PropertyFieldOptions.ReadOnly, null, null, null, null, null, null, null, null, null, null, true, null);
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public ApplicationPropertyGrid()
      : base(cellDefinitions, "ApplicationPropertyGrid")
    { }

    /// <summary>
    /// Retrieves the factory for applications.
    /// </summary>
    public override FenladexApplicationsVFactory Factory
    {
        // The getter keeps no reference of its own. The factory is looked up on every access.
        get
        {
            // The factory is read from DataContext.Current each time, so the grid always uses the
            // factory of whichever data context is current when the base asks for it.
            return Draritix.Producer.Data.DataContext.Current.FenladexApplicationsVFactory;
        }
    }

    /// <summary>
    /// Help into the application for this business object.
    /// </summary>
    public override string HelpTopic
    {
      // A fixed key, the name of the view, returned to the base as the help topic. It is a
      // different string from the "ApplicationPropertyGrid" key given to the base constructor.
      get { return "FenladexApplicationsV"; }
    }

    /// <summary>
    /// Converts an object from the property grid to an entity.
    /// </summary>
    /// <param name="dataItem">Object of property grid</param>
    /// <returns>The index field of the entity or <c>null</c> when a new entity (<c>dataItem = null</c>) should be added.</returns>
    protected override FilterObject ConvertDataItemToEntity(object dataItem)
    {
      // A failed conversion is reported through the shared handler and then falls through to the
      // final return. Callers get null instead of an exception.
      try
      {
        // A null data item short-circuits to null, which by this method's documented contract
        // means a new entity is to be added. Only non-null items reach the base conversion.
        return dataItem == null ? null : base.ConvertDataItemToEntity(dataItem);
      }
      catch (Exception exception)
      {
        // The handler receives the exception and the flag true. Once it returns, control leaves
        // the catch block and reaches the return below.
        bool handled = UtilityBase.Current.HandleUnexpectedException(exception, true);
      }

      // Reached only after an exception, because both branches of the conditional return inside
      // the try. The null returned here is the same value a null data item yields, so the result
      // alone does not separate the two cases.
      return null;
    }

    /// <summary>
    /// Initialization to the document which is openend in the application.
    /// </summary>
    protected override void InitializeDocument()
    {
      // Any exception from the privilege check is caught and reported here, so initializing the
      // document does not propagate it to the caller.
      try
      {
        // The initial false is replaced during the call, because a C# out argument is always
        // assigned by the method it is passed to.
        bool privileged = false;
        // Queries the shared utility with the same key the base constructor received. The method
        // returns one flag and sets the other through the out parameter, and both are held in
        // locals of this block.
        bool visible = UtilityBase.Current.IsUserPrivileged("ApplicationPropertyGrid", out privileged);
      }
      catch (Exception exception)
      {
        // Uses the same reporting path as ConvertDataItemToEntity. After the handler returns, the
        // method ends normally.
        bool handled = UtilityBase.Current.HandleUnexpectedException(exception, true);
      }
    }

    /// <summary>
    /// Determines the filter object of the possible list of values in this dialog.
    /// </summary>
    /// <param name="sender">Sender of this event.</param>
    /// <param name="e">Event details.</param>
    /// <returns>The languages of the current application, sorted by language code.</returns>
    private static FilterObject lge_code_GetFilterObject(object sender, GetPropertyGridFilterObjectEventArgs e)
    {
      // A new filter is built on every call, so conditions from an earlier item never carry over
      // to the next list of languages.
      FilterObject result =
        new FilterObject();

      // When the grid has no current item, no application condition is added and only the sort
      // below applies. The language list is then not limited to one application.
      if (e.PropertyGridBase.Item != null)
      {
        // Reads the application code from the row shown in the grid, using the field of the
        // applications view rather than the languages view.
        string currentProperty = e.PropertyGridBase.Item.GetField<string>(Draritix.Producer.Data.FenladexApplicationsVFields.Current.apn_code);
        // Compares that code with apn_code of the languages view. For example, an item whose
        // apn_code is "X1" produces the condition apn_code Equals "X1" on the languages view, so
        // only languages linked to that application are offered.
        result.Add(Draritix.Producer.Data.FenladexApnLanguagesVFields.Current.apn_code, CompareOperator.Equals, currentProperty);
      }

      // The sort is added whether or not an item is present, so the list is always ordered by
      // lge_code ascending.
      result.AddSort(Draritix.Producer.Data.FenladexApnLanguagesVFields.Current.lge_code, SortDirection.Ascending);

      // The filter goes back to the caller of the callback as the method's result, with zero or
      // one condition and exactly one sort.
      return result;
    }
  }
}

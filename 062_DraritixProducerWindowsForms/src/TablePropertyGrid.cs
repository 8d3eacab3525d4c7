/*
 * Shows one row of the FENLADEX_TABLES_V view as read-only properties in a property grid. A static
 * constructor builds a single shared definition collection with one general category, and every
 * instance hands that collection and the view name to the base grid. The grid fetches data through
 * the Factory override. Data items are turned into entities with null returned on null input or on
 * any exception, and document setup asks whether the user is privileged for the view. Failures in
 * both paths go to the shared exception handler instead of propagating.
 */
using System;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Generic.API;
using Draritix.Producer.Data;
using Draritix.Producer.Data.Core;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The generic arguments tie the base grid to the FenladexTablesV collection, entity, factory,
  /// fields and relations types, so every field definition added below has to come from
  /// FenladexTablesVFields.
  /// </summary>
  public class TablePropertyGrid : PropertyGridBase<FenladexTablesVCollection, FenladexTablesVEntity, FenladexTablesVFactory, FenladexTablesVFields, FenladexTablesVRelations>
  {
    /// <summary>
    /// Shared by every instance and built once by the static constructor, so any change to it shows
    /// up in all grids of this type.
    /// </summary>
    static PropertyCategoryDefinitionCollection cellDefinitions;

    /// <summary>
    /// Runs once before the type is first used and reads DataContext.Current, so the data context
    /// and its translation keys must be ready by then; an exception here would leave the type
    /// unusable for the rest of the process.
    /// </summary>
    static TablePropertyGrid()
    {
      cellDefinitions = new PropertyCategoryDefinitionCollection();
      // Every field below goes into this one category, keyed "FenladexResultset" and titled with
      // the translated general label.
      PropertyCategoryDefinition generalCategory = 
        cellDefinitions.Add("FenladexResultset", DataContext.Current.TranslationKeys.fenladex_general);

      // Besides Readonly, this field gets the APN picklist factory with its label and code fields,
      // the lookup shape also used for tbe_data_ind; plain fields pass null in those slots.
      PropertyFieldDefinition apn_codePropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.apn_code, null, PropertyFieldOptions.Readonly, null, null, null, null, null, DataContext.Current.FenladexApnPicklistRFactory, FenladexApnPicklistRFields.Current.apn_label, FenladexApnPicklistRFields.Current.apn_code, null);
      // Each plain field passes PropertyFieldOptions.Readonly and nulls for every other option, so
      // none of these values can be edited in the grid.
      PropertyFieldDefinition tbe_codePropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_code, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_namePropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_name, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_legacy_namePropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_legacy_name, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_default_ref_columnsPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_default_ref_columns, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_label_singularPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_label_singular, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_label_pluralPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_label_plural, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_label_singular_refPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_label_singular_ref, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_label_plural_refPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_label_plural_ref, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);

      PropertyFieldDefinition tbe_create_flagPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_create_flag, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_autocompleted_flagPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_autocompleted_flag, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_is_interface_flagPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_is_interface_flag, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_create_history_flagPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_create_history_flag, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_derived_flagPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_derived_flag, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_show_history_flagPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_show_history_flag, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_partition_flagPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_partition_flag, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_number_rowsPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_number_rows, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      // Go by the field argument and not the variable name: this definition is for tbe_definition,
      // and the one named erd_documentation two lines down is for tbe_documentation.
      PropertyFieldDefinition tbe_documentationPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_definition, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_examplePropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_example, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_erd_documentationPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_documentation, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_grant_select_flagPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_grant_select_flag, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_grant_insert_flagPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_grant_insert_flag, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_grant_update_flagPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_grant_update_flag, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_grant_delete_flagPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_grant_delete_flag, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      PropertyFieldDefinition tbe_attach_documents_flagPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_attach_documents_flag, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
      // Lookup field: the TBE data LOV factory supplies the label and code fields that pair with
      // tbe_data_ind.
      PropertyFieldDefinition tbe_data_indPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_data_ind, null, PropertyFieldOptions.Readonly, null, null, null, null, null, DataContext.Current.FenladexLovTbeDataRFactory, FenladexLovTbeDataRFields.Current.label, FenladexLovTbeDataRFields.Current.code, null);
      PropertyFieldDefinition tbe_icon_urlPropertyFieldDefinition = generalCategory.Add(FenladexTablesVFields.Current.tbe_icon_url, null, PropertyFieldOptions.Readonly, null, null, null, null, null, null, null);
    }

    /// <summary>
    /// Passes the shared definitions and the view name that also keys the privilege check and the
    /// help topic.
    /// </summary>
    public TablePropertyGrid():
      base(cellDefinitions, "FENLADEX_TABLES_V")
    {

    }

    /// <summary>
    /// Reads DataContext.Current on each access, so it returns the factory of whatever context is
    /// current at that moment.
    /// </summary>
    public override FenladexTablesVFactory Factory { get { return DataContext.Current.FenladexTablesVFactory; } }

    public override string HelpTopic { get { return "T_FENLADEX_TABLES_V"; } }

    /// <summary>
    /// Returns null both for a null data item and for any failure during base conversion, so
    /// callers must expect null rather than an exception.
    /// </summary>
    protected override FilterObject ConvertDataItemToEntity(object dataItem)
    {
      try
      {
        // A null item skips the base conversion entirely.
        return dataItem == null ? null
          : base.ConvertDataItemToEntity(dataItem);
      }
      catch (Exception dataDeletedException)
      {
        // The exception goes to the shared handler with true as its second argument and is not
        // rethrown; control falls through to return null.
        bool done = UtilityBase.Current.HandleUnexpectedException(dataDeletedException, true);
      }

      return null;
    }

    protected override void InitializeDocument()
    {
      try
      {
        // Must be initialised before it is passed as an out argument to the privilege query.
        bool privileged = false;
        // Asks whether the current user is privileged for the FENLADEX_TABLES_V view, the same
        // name passed to the base constructor.
        bool hasPrivileges = UtilityBase.Current.IsUserPrivileged("FENLADEX_TABLES_V", out privileged);
      }
      catch (Exception e)
      {
        // Unlike ConvertDataItemToEntity, this call passes only the exception, and the exception
        // is not rethrown, so a failed check leaves initialisation completing normally.
        bool done = UtilityBase.Current.HandleUnexpectedException(e);
      }
    }
  }
}

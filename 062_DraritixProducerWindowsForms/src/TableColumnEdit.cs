/*
 * Provides the Windows Forms detail editor for one table-column record, built on the generic
 * DetailsEditBase with this column's collection, entity, factory, fields and relations types. A
 * static constructor builds a single collection of cell definitions, one per column field, all in
 * the default group. The instance constructor passes that shared collection and the key
 * "table_column" to the base class, which works from those definitions. The overrides add a help
 * topic, a small icon, a null-tolerant conversion of list items to filter entities, and a
 * privilege lookup when the document starts. Both overridden methods that can fail send exceptions
 * to UtilityBase.Current.HandleUnexpectedException instead of letting them propagate.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Referentietabel Table bewerken.
  /// </summary>
  public class TableColumnEdit : DetailsEditBase<FenladexTableColumnsVCollection, FenladexTableColumnsVEntity, FenladexTableColumnsVFactory, FenladexTableColumnsVFields, FenladexTableColumnsVRelations>
  {
    #region Fields

    /// <summary>
    /// Holds the field layout for the editor. It is static and readonly, so it is filled once in
    /// the static constructor, and every TableColumnEdit instance passes this same collection
    /// object to its base class.
    /// </summary>
    private static readonly DetailsEditCellDefinitionCollection cellDefinitions;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// C# runs this once, before the first instance is created or any static member is used, so
    /// cellDefinitions is always filled before the instance constructor reads it. Each Add call
    /// appends one field's cell definition to the group, in the order the calls appear. Apart from
    /// the field, the plain fields all pass the same arguments: no options, label width
    /// LABEL_LENGTH_DIFFUSE, content width CONTENT_LENGTH_200, four nulls and true.
    /// </summary>
    static TableColumnEdit()
    {
      cellDefinitions =
        new DetailsEditCellDefinitionCollection();

      // Add definition to default group.
      {
        // Only one group is used. The group comes from the collection's DefaultGroup, and every
        // field below goes into it through this groupDefinition variable.
        DetailsEditColumnDefinition groupDefinition = cellDefinitions.DefaultGroup.Add();

        // Column name, the first field added to the group. It is a plain field:
        // DetailsEditFieldOptions.None and no PicklistOptions argument.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_name,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Legacy name uses exactly the same arguments as the name field. Only the field descriptor
        // differs.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_legacy_name,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // The data type is entered through a pick list rather than typed freely. The list reads
        // rows from FenladexLovDataTypeRFactory, shows each row's label and stores its code.
        // quickMask is set only on the fields that have a pick list.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_data_type,
            null,
            null,
            null,
            DetailsEditFieldOptions.quickMask,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true,
            null,
            new PicklistOptions(
              DataContext.Current.FenladexLovDataTypeRFactory,
              FenladexLovDataTypeRFields.Current.label,
              FenladexLovDataTypeRFields.Current.code))
          ;

        // Data length, precision and scale come next, in that order. Each is a plain field with no
        // pick list.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_data_length,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Second pick-list field, marked quickMask like tcn_data_type. Its PicklistOptions has the
        // same factory, label field and code field, so it offers the same rows and stores the same
        // code values as the data type list.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_data_length_type,
            null,
            null,
            null,
            DetailsEditFieldOptions.quickMask,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true,
            null,
            new PicklistOptions(
              DataContext.Current.FenladexLovDataTypeRFactory,
              FenladexLovDataTypeRFields.Current.label,
              FenladexLovDataTypeRFields.Current.code))
          ;

        // Precision uses the same plain settings as data length.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_data_precision,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Scale ends the type-related fields, which run from data type through scale.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_data_scale,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Start of the label fields: singular, plural, their "_ref" variants, then heading. All
        // five are plain fields with the same widths.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_label_singular,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_label_plural,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // The "_ref" label variants follow directly after the singular and plural labels.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_label_singular_ref,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_label_plural_ref,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Heading label, the last of the label fields, added after the reference labels.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_label_heading,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Create flag, added here with the standard widths and no pick list. It sits apart from
        // the other "_flag" fields, which come after documentation.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_create_flag,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Definition and manual definition are added next to each other, with the same settings as
        // the fields above.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_definition,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_definition_manual,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Example, add order, conversion and documentation follow as four more plain fields.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_example,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Add order is a plain field like the others, with no pick list.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_add_order,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_conversion,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Documentation is the last field before the run of flag fields.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_documentation,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Nullable, user-changeable, confidential, translatable and derived flags follow in that
        // order. Each is passed the same arguments as the text fields, with no field-specific
        // option.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_nullable_flag,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_user_changeable_flag,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_confidential_flag,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_translatable_flag,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Derived flag ends this run of flags. The display-related fields follow it.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_derived_flag,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Display order, control name and control options are the first of the display-related
        // fields.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_display_order,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_display_control_name,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_display_control_options,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Average and "sd" display lengths are added as two separate plain fields, one after the
        // other.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_display_length_avg,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_display_length_sd,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Four display flags follow: filter, results, lov and record. They keep the same argument
        // pattern as every other non-pick-list field.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_display_filter_flag,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_display_results_flag,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_display_lov_flag,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_display_record_flag,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;

        // Default value expression is the last definition added, so it ends the group's field
        // list. After this block the static constructor returns with the collection complete.
        groupDefinition
          .Add(
            FenladexTableColumnsVFields.Current.tcn_default_value_expression,
            null,
            null,
            null,
            DetailsEditFieldOptions.None,
            DetailsEditCellDefinitionCollection.LABEL_LENGTH_DIFFUSE,
            DetailsEditCellDefinitionCollection.CONTENT_LENGTH_200,
            null,
            null,
            null,
            null,
            true)
          ;
      }
    }

    /// <summary>
    /// Passes the shared static definitions and the key "table_column". The same string is given to
    /// IsUserPrivileged in InitializeDocument.
    /// </summary>
    public TableColumnEdit()
      : base(cellDefinitions, "table_column")
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Returns a fixed topic string on every read. Nothing is computed from instance state.
    /// </summary>
    public override string HelpTopic
    {
      get { return "edit_reference_table_column"; }
    }

    #endregion Properties

    /// <summary>
    /// Convert a dataitem from a list to an entity usable as filter in collections.
    /// </summary>
    protected override FilterObject ConvertDataItemToEntity(object dataItem)
    {
      // The try covers both the null test and the base call, so an exception from the base
      // conversion is handled here and does not reach the caller.
      try
      {
        // A null data item returns null at once, without calling the base implementation.
        if (dataItem == null)
        {
          return null;
        }
        else
        {
          return base.ConvertDataItemToEntity(dataItem);
        }
      }
      catch (Exception e)
      {
        // The handler's return value is stored, but control then falls through to the final
        // return. A failed conversion therefore gives null, the same result as a null input.
        bool error = UtilityBase.Current.HandleUnexpectedException(e);
      }
      return null;
    }

    /// <summary>
    /// Runs the privilege lookup for "table_column" when the document is initialized. The answer
    /// comes back through the out parameter changeable.
    /// </summary>
    protected override void InitializeDocument()
    {
      try
      {
        bool changeable = false;

        // IsUserPrivileged writes its answer into changeable through the out argument. The
        // variable is local and goes out of scope when the try block ends.
        UtilityBase.Current.IsUserPrivileged(
          "table_column",
          out changeable);
      }
      catch (Exception e)
      {
        // Exceptions from the privilege lookup are passed to the handler and not rethrown, so
        // InitializeDocument returns normally even when the lookup fails.
        bool error = UtilityBase.Current.HandleUnexpectedException(e);
      }
    }

    #region UI and Globalization Logic.

    /// <summary>
    /// Returns the 16-pixel table_column image from the project's resources, read through the
    /// generated Properties.Resources class on each access.
    /// </summary>
    public override Image IconSmall
    {
      get
      {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.table_column_16;
      }
    }

    #endregion UI and Globalization Logic.
  }
}

/*
 * Sets up a property grid for view-column records. A static constructor builds one shared category
 * collection, and every instance hands it to the base grid together with the entity name
 * "FenladexViewColumnsV". The Factory property gives the base grid its data source, and the
 * protected overrides hook into the base grid's lifecycle. The tbe_code field's selection list is
 * narrowed at run time by tbe_code_GetFilterObject, which reads apn_tbe_code from the grid's
 * current item. Exceptions raised in these overrides go to
 * UtilityBase.Current.HandleUnexpectedException and are not rethrown.
 */
using System;
using Draritix.Producer.Data;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
/// <summary>
/// The five type arguments bind the base grid to the collection, entity, factory, fields and
/// relations types of one record kind. They must stay consistent with the
/// FenladexViewColumnsVFactory returned by the Factory override below.
/// </summary>
public class ViewColumnPropertyGrid
        :
       PropertyGridBase <FenladexViewColumnsVCollection, FenladexViewColumnsVEntity, FenladexViewColumnsVFactory, FenladexViewColumnsVFields, FenladexViewColumnsVRelations>
{

    /// <summary>
    /// The cell definitions.
    /// </summary>

    static private PropertyCategoryDefinitionCollection cellDefinitions;

    /// <summary>
    /// Constructor sets up as needed the categories and fields for the different property categories.
    /// </summary>
    static ViewColumnPropertyGrid()
    {
        // The collection is built once, when the type is first used, and every instance passes
        // this same object to the base constructor. Any change made to it after startup would
        // therefore reach every grid of this kind.
        cellDefinitions = new PropertyCategoryDefinitionCollection();

        // Every field below goes into this single "General" category, whose title comes from a
        // translation key rather than a literal. The definition returned by Add is the target of
        // all the later Add calls, so they register fields into it in the order written.
        PropertyCategoryDefinition propertyCategoryDefinition
            =
            cellDefinitions.Add("General", DataContext.Current.TranslationKeys.fenladex_general)
            ;

        // vcn_name is one of only two fields marked IsNotNullable; tbe_code is the other, and
        // every other field in this constructor uses IsNullable. Its remaining slots are null and
        // its final flag is false, the same shape as most fields here.
        propertyCategoryDefinition.Add
            (
                FenladexViewColumnsVFields.Current.vcn_name,
                null,
                PropertyFieldOptions.IsNotNullable,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false
            );

        // Unlike the plain fields, vcn_data_type fills three extra slots: the data-type factory,
        // that factory's label field and its code field. These sit in positions that are null for
        // the plain fields. apn_tbe_code further down uses the same three-slot pattern with the
        // picklist factory.
        propertyCategoryDefinition.Add
            (
                FenladexViewColumnsVFields.Current.vcn_data_type,
                null,
                PropertyFieldOptions.IsNullable,
                null,
                null,
                null,
                null,
                null,
                DataContext.Current.FenladexLovDataTypeRFactory,
                FenladexLovDataTypeRFields.Current.label,
                FenladexLovDataTypeRFields.Current.code,
                null,
                null,
                false
            );

        // The single-line calls use the same argument shape as the multi-line plain calls. Only
        // the field and the nullability option are set, with every other slot null and the final
        // flag false, so either layout can be used without changing behaviour.
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_data_length, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);

        propertyCategoryDefinition.Add
            (
                FenladexViewColumnsVFields.Current.vcn_data_length_type,
                null,
                PropertyFieldOptions.IsNullable,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false
            );

        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_data_precision, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_data_scale, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        // The label fields (singular, plural, their prefixes and the heading) are all registered
        // as plain nullable fields. None of them gets a lookup or a filter callback.
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_label_singular, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);

        propertyCategoryDefinition.Add
            (
                FenladexViewColumnsVFields.Current.vcn_label_singular_prefix,
                null,
                PropertyFieldOptions.IsNullable,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false
            );

        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_label_plural, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);

        propertyCategoryDefinition.Add
            (
                FenladexViewColumnsVFields.Current.vcn_label_plural_prefix,
                null,
                PropertyFieldOptions.IsNullable,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false
            );

        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_label_heading, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_create_flag, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_definition, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_example, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_conversion, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_documentation, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_nullable_flag, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_user_changeable_flag, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);

        propertyCategoryDefinition.Add
            (
                FenladexViewColumnsVFields.Current.vcn_confidential_flag,
                null,
                PropertyFieldOptions.IsNullable,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false
            );

        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_derived_flag, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);

        propertyCategoryDefinition.Add
            (
                FenladexViewColumnsVFields.Current.vcn_autocompleted_flag,
                null,
                PropertyFieldOptions.IsNullable,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false
            );

        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_influences_insert_flag, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_spell_check_flag, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        // vcn_display_order is registered as a plain nullable field like its neighbours. Nothing
        // in this class validates or sorts by it.
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_display_order, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);

        propertyCategoryDefinition.Add
            (
                FenladexViewColumnsVFields.Current.vcn_display_control_name,
                null,
                PropertyFieldOptions.IsNullable,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false
            );

        propertyCategoryDefinition.Add
            (
                FenladexViewColumnsVFields.Current.vcn_display_control_options,
                null,
                PropertyFieldOptions.IsNullable,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false
            );

        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_display_length_avg, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_display_length_sd, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);

        propertyCategoryDefinition.Add
            (
                FenladexViewColumnsVFields.Current.vcn_display_filter_flag,
                null,
                PropertyFieldOptions.IsNullable,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false
            );

        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_display_results_flag, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_display_lov_flag, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_display_record_flag, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);
        propertyCategoryDefinition.Add(FenladexViewColumnsVFields.Current.vcn_select_clause, null, PropertyFieldOptions.IsNullable, null, null, null, null, null, null, null, null, null, null, false);

        // apn_tbe_code gets a lookup to the picklist factory through its label and code fields.
        // Its value is also what tbe_code_GetFilterObject reads, so what is stored here decides
        // which tables the tbe_code field offers.
        propertyCategoryDefinition.Add
            (
                FenladexViewColumnsVFields.Current.apn_tbe_code,
                null,
                PropertyFieldOptions.IsNullable,
                null,
                null,
                null,
                null,
                null,
                DataContext.Current.FenladexApnPicklistRFactory,
                FenladexApnPicklistRFields.Current.apn_label,
                FenladexApnPicklistRFields.Current.apn_code,
                null,
                null,
                false
            );

        // tbe_code uses the longer overload with an extra TextWithButtonOptions argument. It also
        // passes NotSpecifiedString in the sixth slot and the static filter callback in the
        // twelfth. The options point at the tables factory, with its tbe_code field as the last
        // argument. Because the callback reads the current item, the choices shown depend on that
        // item's apn_tbe_code at the moment the filter is requested.
        propertyCategoryDefinition.Add
            (
                FenladexViewColumnsVFields.Current.tbe_code,
                null,
                PropertyFieldOptions.IsNotNullable,
                null,
                null,
                IpsModules.UACF.Data.MetaData.NotSpecifiedString,
                null,
                null,
                null,
                null,
                null,
                tbe_code_GetFilterObject,
                null,
                false,
                new TextWithButtonOptions
                    (
                        DataContext.Current.FenladexTablesVFactory,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        FenladexTablesVFields.Current.tbe_code
                    )
            );

        // tcn_name uses the same overload and the same NotSpecifiedString value but passes null
        // where tbe_code passes its filter callback. Its table-column choices are therefore not
        // narrowed by the tbe_code chosen above.
        propertyCategoryDefinition.Add
            (
                FenladexViewColumnsVFields.Current.tcn_name,
                null,
                PropertyFieldOptions.IsNullable,
                null,
                null,
                IpsModules.UACF.Data.MetaData.NotSpecifiedString,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false,
                new TextWithButtonOptions
                    (
                        DataContext.Current.FenladexTableColumnsVFactory,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        FenladexTableColumnsVFields.Current.tcn_name
                    )
            );
    }

    /// <summary>
    /// Constructor.
    /// </summary>

    public ViewColumnPropertyGrid()
        :
        base(cellDefinitions, "FenladexViewColumnsV")
    {
    }

    /// <summary>
    /// The underlying factory.
    /// </summary>

    public override FenladexViewColumnsVFactory Factory
    {
        get
        {
            // The factory is read from DataContext.Current on every access rather than cached. The
            // base grid therefore gets the factory of whichever context is current at the time of
            // the call.
            return DataContext.Current.FenladexViewColumnsVFactory;
        }
    }

    /// <summary>
    /// The help topic.
    /// </summary>

    override public string HelpTopic
    {
        get
        {
            return "Views#ViewColumns";
        }
    }


    /// <summary>
    /// Converts the data item (the underlying datarow of the gridbase-grid) into an entity.
    /// </summary>
    /// 
    /// <param name="dataItem">The data item. The current datarow of the grid of a DataSet.</param>
    /// 
    /// <returns>The entity.</returns>

    override protected FilterObject ConvertDataItemToEntity(object dataItem)
    {
        try
        {
            // A null data item returns null straight away, without calling the base conversion.
            // Callers must therefore handle a null entity, for example when the grid has no
            // current row.
            if (dataItem == null)
            {
                return null;
            }
            else
            {
                // Any exception thrown by the base conversion is caught below, so the caller gets
                // null instead of an exception.
                return base.ConvertDataItemToEntity(dataItem);
            }
        }
        catch (Exception ex)
        {
            // The handler's boolean result is stored but not used to change the outcome. Either
            // way, control falls through to the final return.
            bool errorIsHandled = UtilityBase.Current.HandleUnexpectedException(ex);
        }

        // Both branches inside the try return a value, so this line is reached only after an
        // exception has been caught.
        return null;
    }

    /// <summary>
    /// Initializes the document after the construction of the control.
    /// </summary>

    override protected void InitializeDocument()
    {
        try
        {
            bool isUserPrivileged = false;

            // The privilege check passes the same entity name that the instance constructor gives
            // to the base grid. The boolean result reports whether the check itself succeeded, and
            // the out parameter carries the privilege flag.
            bool succeeded
                =
                UtilityBase.Current.IsUserPrivileged
                    (
                        "FenladexViewColumnsV",
                        out isUserPrivileged
                    );

            if (succeeded)
            {
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the privilege check are reported and swallowed, so document
            // initialization does not fail when the check throws.
            bool errorIsHandled = UtilityBase.Current.HandleUnexpectedException(ex);
        }
    }

    /// <summary>
    /// Filter on the tables.
    /// </summary>

    static private FilterObject tbe_code_GetFilterObject
        (object sender, GetPropertyGridFilterObjectEventArgs e)
    {
        // A new filter is built on every call, and the method is static and reads only from e. No
        // filter state carries over between grids or between calls.
        FilterObject filterObject = new FilterObject();

        // When the grid has no current item, no condition is added. The filter then only sorts, so
        // every table is offered in ascending tbe_code order.
        if (e.PropertyGridBase.Item != null)
        {
            // With a current item, only tables whose apn_code equals that item's apn_tbe_code
            // remain. For example, if the item's apn_tbe_code holds P, only tables with apn_code P
            // are listed. If apn_tbe_code is empty or null, the match is whatever the FilterObject
            // equality does with that value.
            filterObject.Add
                (
                    FenladexTablesVFields.Current.apn_code,
                    CompareOperator.Equals,
                    e.PropertyGridBase.Item.GetField
                        (
                            FenladexViewColumnsVFields
                            .Current.apn_tbe_code
                        ),
                    null,
                    LogicalOperator.Or,
                    EquationOperation.None
                );
        }


        // The sort is added on both paths, so the list is ordered by tbe_code whether or not a
        // condition was added.
        filterObject.AddSort(FenladexTablesVFields.Current.tbe_code, SortDirection.Ascending);

        return filterObject;
    }

}
}

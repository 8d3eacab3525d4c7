/*
 * Defines the detail entry form for view records. A static constructor builds one cell-definition
 * collection: a single column in the default group holding 38 view fields, each marked required,
 * readonly or neither, plus one picklist. Every instance hands that same collection and the
 * DetailsEditViews module function to the generic base class. The class also supplies a fixed help
 * topic key and a small icon. ConvertDataItemToEntity and InitializeDocument route any exception
 * to the shared UtilityBase handler instead of letting it propagate.
 */
namespace Draritix.Producer.Windows.Forms
{
    using System;

    //INVTAG_START:Using

    using Draritix.Producer.ExceptionHandling;

    using Draritix.Producer.Data;
    using Draritix.Producer.Windows.Forms;
    using Draritix.Windows.Forms;
    using Draritix.Producer.Windows.Forms.Properties;
    using System.Drawing;
    using System.Windows.Forms;
    
    using Draritix.Data;

    //INVTAG_END
    
    /// <summary>
    /// Class for detail data entry of the 'View' entity.
    /// </summary>
    public class ViewEdit : DetailsEditBase<FenladexViewsVCollection, FenladexViewsVEntity, FenladexViewsVFactory, FenladexViewsVFields, FenladexViewsVRelations>
    {
        /// <summary>
        /// Default definition of the edit cells.
        /// </summary>
	    private static DetailsEditCellDefinitionCollection cellDefinitions;

        // INVTAG_START:cellDefinitions

        static ViewEdit()
        {
            // The static constructor runs once, before the first ViewEdit is created, so every
            // instance's constructor passes this same collection reference to the base.
            cellDefinitions = new DetailsEditCellDefinitionCollection();

            // All field definitions below are added to this one column definition taken from the
            // collection's default group. Moving a line therefore changes the order of the Add
            // calls on that column.
            DetailsEditColumnDefinition columnDefinition = cellDefinitions.DefaultGroup.Add();

            // apn_code is the only field given a picklist. It is built from the
            // FenladexApnPicklistR factory using that entity's apn_label and apn_code fields, with
            // Suggest as the auto-complete mode. It is also one of the seven fields marked
            // IsRequired.
            columnDefinition.Add(FenladexViewsVFields.Current.apn_code, null, null, null,
                DetailsEditFieldOptions.IsRequired, null, null, null, null, null, null, false, LabelPrefixImageType.None,
                new PicklistOptions(
                    DataContext.Current.FenladexApnPicklistRFactory,
                    FenladexApnPicklistRFields.Current.apn_label,
                    FenladexApnPicklistRFields.Current.apn_code,
                    null,
                    null,
                    null,
                    null,
                    DataPickListDataAutoCompleteMode.Suggest));

            // This field and the five label fields after it carry IsRequired and no picklist.
            // Together with apn_code they form the full set of required fields in this form.
            columnDefinition.Add(FenladexViewsVFields.Current.viw_code, null, null, null,
                DetailsEditFieldOptions.IsRequired, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_name, null, null, null,
                DetailsEditFieldOptions.IsRequired, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_label_singular, null, null, null,
                DetailsEditFieldOptions.IsRequired, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_label_plural, null, null, null,
                DetailsEditFieldOptions.IsRequired, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_label_singular_ref, null, null, null,
                DetailsEditFieldOptions.IsRequired, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_label_plural_ref, null, null, null,
                DetailsEditFieldOptions.IsRequired, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            // The three clause fields (where, select and order by) use
            // DetailsEditFieldOptions.None, so they are neither required nor readonly.
            columnDefinition.Add(FenladexViewsVFields.Current.viw_additional_where_clause, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_additional_select_clause, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_order_by_clause, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            // The create and temp-table flags are plain editable fields with no options.
            columnDefinition.Add(FenladexViewsVFields.Current.viw_create_flag, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_create_temp_table_flag, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            // viw_hard_coded_flag is the first of only three readonly fields; the other two are
            // viw_example and viw_documentation.
            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_flag, null, null, null,
                DetailsEditFieldOptions.IsReadonly, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            // The optimizer hint is optional and editable like the clause fields.
            columnDefinition.Add(FenladexViewsVFields.Current.viw_optimizer_hint, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            // viw_definition stays editable, while the example and documentation fields that
            // follow it are readonly.
            columnDefinition.Add(FenladexViewsVFields.Current.viw_definition, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            // Marked IsReadonly, like viw_documentation on the next definition.
            columnDefinition.Add(FenladexViewsVFields.Current.viw_example, null, null, null,
                DetailsEditFieldOptions.IsReadonly, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_documentation, null, null, null,
                DetailsEditFieldOptions.IsReadonly, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            // The four grant flags (select, insert, update, delete) all use
            // DetailsEditFieldOptions.None.
            columnDefinition.Add(FenladexViewsVFields.Current.viw_grant_select_flag, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_grant_insert_flag, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_grant_update_flag, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_grant_delete_flag, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            // The icon URL is an optional editable text field.
            columnDefinition.Add(FenladexViewsVFields.Current.viw_icon_url, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            // This field and definitions 2 through 16 make sixteen hard-coded definition fields,
            // all with DetailsEditFieldOptions.None and no picklist.
            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition2, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition3, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition4, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition5, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition6, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition7, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition8, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition9, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition10, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition11, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition12, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition13, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition14, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition15, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

            // Last definition in the column. The false argument and LabelPrefixImageType.None are
            // passed identically for all 38 fields.
            columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition16, null, null, null,
                DetailsEditFieldOptions.None, null, null, null, null, null, null, false, LabelPrefixImageType.None, null);

        }

        // INVTAG_END

        /// <summary>
        /// Constructor based on the cell definitions above.
        /// </summary>
        public ViewEdit() : base(cellDefinitions, ModuleFunctions.DetailsEditViews)
        {
        }

        /// <summary>
        /// URL to the help. 
        /// </summary>
        /// <value>
        /// URL to the help for this element. 
        /// </value>
        /// <remarks>
        /// This is implicitly used by function key F1.
        /// </remarks>
        public override string HelpTopic
        {
            // The getter returns a constant, so every instance reports the same topic no matter
            // which record is loaded.
            get
            {
                return "view.edit";
            }
        }

        // INVTAG_START:ConvertDataItemToEntity

        /// <summary>
        /// Converts the specified data item to an entity.
        /// </summary>
        /// <param name="dataItem">The data item.</param>
        /// <returns>The filled entity.</returns>
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            // Only the null check and the base call are inside the try. Any exception from the
            // base conversion lands in the catch below.
            try
            {
                // A null data item short-circuits here, so the base conversion is never called
                // with null from this override.
                if (dataItem == null)
                {
                    return null;
                }

                // The base result is returned unchanged, typed as FilterObject as the override
                // signature requires.
                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                // The exception goes to the shared handler with false as its second argument.
                // Whatever the handler returns, control falls through to the final return null.
                bool ignoreException = UtilityBase.Current.HandleUnexpectedException(ex, false);

                //ignore exception!

            }

            // This is reached only after a caught exception. Callers therefore get null both for a
            // null data item and for a failed conversion, and must handle null in both cases.
            return null;
        }

        // INVTAG_END

        // INVTAG_START:InitializeDocument

        /// <summary>
        /// Initialiseer de window vóór het opstarten.
        /// </summary>
        protected override void InitializeDocument()
        {
            // Any exception raised while querying privileges is caught below, so none leaves this
            // method.
            try
            {
                bool hasExecutePrivilege = false;
                // Asks the shared utility about the current user's privilege for the same module
                // function the constructor passes to the base. The execute privilege comes back
                // through the out argument.
                bool isPrivileged =
                    UtilityBase.Current.IsUserPrivileged(
                        ModuleFunctions.DetailsEditViews,
                        out hasExecutePrivilege);
            }
            catch (Exception ex)
            {
                // Same handling as in ConvertDataItemToEntity: the exception is passed to the
                // shared handler with false and then swallowed.
                bool ignoreException = UtilityBase.Current.HandleUnexpectedException(ex, false);
                //ignore exception
            }
        }
        // INVTAG_END

        /// <summary>
        /// Gets icon for small size.
        /// </summary>
        public override Image IconSmall
        {
            // Reads the view_16 image from the project's generated Properties resources each time
            // the getter is called.
            get { return Resources.view_16; }
        }

    }
}

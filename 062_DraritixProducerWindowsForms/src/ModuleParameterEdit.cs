/*
 * Defines a details window that shows one module parameter row with every field read-only. The
 * static constructor builds a single cell-definition collection once, and every instance hands
 * that shared collection, together with the module-parameter-details privilege, to the generic
 * base window. Two fields are shown through picklists, which look up a label for the stored code.
 * Both overrides that can fail send exceptions to the shared handler instead of rethrowing, so the
 * window keeps running.
 */
using System;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Detail window for parameter of a module.
    /// </summary>
    public class ModuleParameterEdit
        : DetailsEditBase<FenladexModuleParametersVCollection, FenladexModuleParametersVEntity, FenladexModuleParametersVFactory, FenladexModuleParametersVFields, FenladexModuleParametersVRelations>
    {
        /// <summary>
        /// Shared by all instances, so it is built once in the static constructor and then passed
        /// to the base on each construction.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// Static constructor to add all the columns and controls.
        /// </summary>
        static ModuleParameterEdit()
        {
            // Runs once, before the first window is created, so every later window reuses these
            // definitions rather than rebuilding them.
            cellDefinitions = new DetailsEditCellDefinitionCollection();

            //  Add a group containing the fields of the table being edited by the Details Window.
            DetailsEditColumnDefinition columnDefinition = cellDefinitions.DefaultGroup.Add();

            // The code value is taken from the module usages field set, and the picklist shows the
            // matching label from the module picklist source in place of the raw code.
            columnDefinition.Add(FenladexModuleViewUsagesVFields.Current.mde_code, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null,
                new PicklistOptions(DataContext.Current.FenladexMdePicklistRFactory,
                    FenladexMdePicklistRFields.Current.mde_label, FenladexMdePicklistRFields.Current.mde_code, null, null, null, null, null));
                
            columnDefinition.Add(FenladexModuleParametersVFields.Current.mpr_name, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null,
                null);

            columnDefinition.Add(FenladexModuleParametersVFields.Current.mpr_definition, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null,
                null);

            // The stored data type code is shown as its label by looking it up in the data type
            // list of values.
            columnDefinition.Add(FenladexModuleParametersVFields.Current.mpr_data_type, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null,
                new PicklistOptions(DataContext.Current.FenladexLovDataTypeRFactory,
                    FenladexLovDataTypeRFields.Current.label, FenladexLovDataTypeRFields.Current.code, null, null, null, null, null));

            columnDefinition.Add(FenladexModuleParametersVFields.Current.mpr_nullable_flag, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null,
                null);

            columnDefinition.Add(FenladexModuleParametersVFields.Current.mpr_default_value_expression, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null,
                null);

            columnDefinition.Add(FenladexModuleParametersVFields.Current.mpr_documentation, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null,
                null);
        }

        /// <summary>
        /// Initializes a new detail window for parameters.
        /// </summary>
        public ModuleParameterEdit()
            : base(cellDefinitions, Privilege.GlobalModuleParameterDetails)
        {
        }

        /// <summary>
        /// Help topic to show using the standard F1 help option.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // The same help topic is returned whatever row is displayed.
                return Iterator.HelpTopics.ParameterWconLov;
            }
        }

        /// <summary>
        /// Gestion of the DataItem to entity conversion.
        /// </summary>
        /// <param name="dataItem">Entity DataItem</param>
        /// <returns>Corresponding FilterObject</returns>
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // A null item returns null straight away, so the base conversion never sees null.
                if (dataItem == null)
                {
                    return null;
                }

                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception exception)
            {
                // Any exception from the base conversion is reported through the shared handler,
                // and the method then falls through to return null.
                if (UtilityBase.Current.HandleUnexpectedException(exception, true, null, false, null))
                {
                    //  Nothing.
                }
            }

            // Reached only after an exception has been caught and handled.
            return null;
        }

        /// <summary>
        /// Checks whether the user holds the privilege for these details.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                bool isUserPrivileged = false;
                bool returnValue;

                // Checks the same privilege that the constructor passes to the base window.
                returnValue = UtilityBase.Current.IsUserPrivileged(Privilege.GlobalModuleParameterDetails, out isUserPrivileged);

                if (returnValue)
                {
                    //  Nothing.
                }
            }
            catch (Exception exception)
            {
                // Exceptions are reported through the handler and not rethrown, so initialization
                // finishes even when the privilege check fails.
                if (UtilityBase.Current.HandleUnexpectedException(exception, false, null, true, null))
                {
                    //  Nothing.
                }
            }
        }

        /// <summary>
        /// Small icon associated with this object.
        /// </summary>
        public override Image IconSmall
        {
            get
            {
                // The window supplies no small icon.
                return null;
            }
        }
    }
}

/*
 * Provides a details-edit form for module view usage records, built on a generic base class typed
 * to the matching collection, entity, factory, fields and relations types. A static constructor
 * builds one cell definition collection, shared by every instance, before any instance is created.
 * It holds a single column in the default group with ten fields: mde_code and viw_code use
 * picklist options and the other eight share generic UI options. AddField reads each field's
 * options and flag from embedded data by integer key. The instance constructor hands these
 * definitions and the function name to the base class, and the overrides supply the help topic,
 * icon, entity conversion and document setup.
 */
using System;
using System.Drawing;

using System.Windows.Forms;

using Lookups;

namespace Draritix.Producer.Windows.Forms
{
    public class ModuleViewUsageEdit : DetailsEditBase<
        Draritix.Producer.Data.FenladexModuleViewUsagesVCollection, 
            Draritix.Producer.Data.FenladexModuleViewUsagesVEntity, 
            Draritix.Producer.Data.FenladexModuleViewUsagesVFactory, 
            Draritix.Producer.Data.FenladexModuleViewUsagesVFields, 
            Draritix.Producer.Data.FenladexModuleViewUsagesVRelations>
    {
        /// <summary>
        /// Filled once by the static constructor, so every instance receives the same collection
        /// through the base constructor.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        public override string HelpTopic
        {
            get
            {
                // Same string as the function name passed to the base constructor and to the
                // privilege check in InitializeDocument.
                return "templates_and_modules_concepts";
            }
        }

        #region Cell definitions

        static ModuleViewUsageEdit()
        {
            cellDefinitions = new DetailsEditCellDefinitionCollection();
            DetailsEditColumnDefinition column = cellDefinitions.DefaultGroup.Add();

            // Fields go into the column in the order these calls run. This picklist reads from
            // FenladexMdePicklistRFactory using its mde_label and mde_code fields, and the four
            // nulls leave those optional arguments unset.
            AddField(column, Draritix.Producer.Data.FenladexModuleViewUsagesVFields.Current.mde_code, 27904, 27908,
                new PicklistOptions(
                    Draritix.Producer.Data.DataContext.Current.FenladexMdePicklistRFactory,
                    Draritix.Producer.Data.FenladexMdePicklistRFields.Current.mde_label,
                    Draritix.Producer.Data.FenladexMdePicklistRFields.Current.mde_code,
                    null, null, null, null, ImageHolder.Value));

            // Same pattern as the mde_code picklist, drawn from FenladexViwPicklistRFactory with
            // viw_label and viw_code.
            AddField(column, Draritix.Producer.Data.FenladexModuleViewUsagesVFields.Current.viw_code, 27912, 27916,
                new PicklistOptions(
                    Draritix.Producer.Data.DataContext.Current.FenladexViwPicklistRFactory,
                    Draritix.Producer.Data.FenladexViwPicklistRFields.Current.viw_label,
                    Draritix.Producer.Data.FenladexViwPicklistRFields.Current.viw_code,
                    null, null, null, null, ImageHolder.Value));

            // Key pairs step by 8 from field to field, and each flag key is its options key plus
            // 4. For example, mve_sorting_order reads options from 27920 and its flag from 27924.
            AddField(column, Draritix.Producer.Data.FenladexModuleViewUsagesVFields.Current.mve_sorting_order, 27920, 27924, GenericUIOptionsHolder.Value);
            AddField(column, Draritix.Producer.Data.FenladexModuleViewUsagesVFields.Current.mve_select_flag, 27928, 27932, GenericUIOptionsHolder.Value);
            AddField(column, Draritix.Producer.Data.FenladexModuleViewUsagesVFields.Current.mve_insert_flag, 27936, 27940, GenericUIOptionsHolder.Value);
            AddField(column, Draritix.Producer.Data.FenladexModuleViewUsagesVFields.Current.mve_update_flag, 27944, 27948, GenericUIOptionsHolder.Value);
            AddField(column, Draritix.Producer.Data.FenladexModuleViewUsagesVFields.Current.mve_delete_flag, 27952, 27956, GenericUIOptionsHolder.Value);
            AddField(column, Draritix.Producer.Data.FenladexModuleViewUsagesVFields.Current.mve_lookup_flag, 27960, 27964, GenericUIOptionsHolder.Value);
            AddField(column, Draritix.Producer.Data.FenladexModuleViewUsagesVFields.Current.mve_create_flag, 27968, 27972, GenericUIOptionsHolder.Value);
            AddField(column, Draritix.Producer.Data.FenladexModuleViewUsagesVFields.Current.mve_documentation, 27976, 27980, GenericUIOptionsHolder.Value);
        }

        /// <summary>
        ///   Adds a field definition for <paramref name="field"/> to <paramref name="column"/>.
        /// </summary>
        private static void AddField(DetailsEditColumnDefinition column, Draritix.Data.EntityField field, int optionsKey, int flagKey, IGenericUIComponentOptions componentOptions)
        {
            // The Int32 stored under optionsKey is cast directly to the DetailsEditFieldOptions
            // enum.
            DetailsEditFieldOptions fieldOptions = (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(optionsKey);

            int? firstLimit = null;
            // Both limits start as null and are passed by reference, so column.Add gets whatever
            // ResetNullableInt leaves in them.
            NullableIntReset.ResetNullableInt(ref firstLimit);

            int? secondLimit = null;
            NullableIntReset.ResetNullableInt(ref secondLimit);

            // Any nonzero stored value gives true and zero gives false. For example, 5 becomes
            // true, so this nullable flag is never null here.
            bool? flag = EmbeddedDataReader.ReadInt32(flagKey) != 0;

            LabelPrefixImageType? labelPrefixImageType = null;
            LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref labelPrefixImageType);

            // Only the options, the two limits, the flag, the label image type and the component
            // options are supplied. Every other argument is null.
            column.Add(field, null, null, null, fieldOptions, firstLimit, secondLimit, null, null, null, null, flag, labelPrefixImageType, componentOptions);
        }

        #endregion

        #region Partial Methods

        protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // A null data item returns null without reaching the base conversion.
                if (dataItem == null)
                {
                    return null;
                }
                else
                {
                    return base.ConvertDataItemToEntity(dataItem);
                }
            }
            catch (Exception ex)
            {
                // The exception is rethrown only when HandleUnexpectedException returns true.
                // Otherwise control falls through to the final return.
                if (UtilityBase.Current.HandleUnexpectedException(ex))
                    throw;
            }
            finally
            {
            }

            // Reached only after an exception was handled and not rethrown.
            return null;
        }

        protected override void InitializeDocument()
        {
            try
            {
                bool isInspector;
                // Asks whether the user is privileged for the same function name and also receives
                // isInspector as an out value. Any exception is routed through
                // HandleUnexpectedException.
                if (UtilityBase.Current.IsUserPrivileged("templates_and_modules_concepts", out isInspector))
                {
                }
            }
            catch (Exception ex)
            {
                if (UtilityBase.Current.HandleUnexpectedException(ex))
                    throw;

            }
            finally
            {
            }
        }

        #endregion

        #region Constructors

        //------------------------------------------------------------------------------
        // Constructor: ModuleViewUsageEdit
        //------------------------------------------------------------------------------
        /// <summary>
        ///   A constructor of <see cref="ModuleViewUsageEdit">ModuleViewUsageEdit</see> objects.
        /// </summary>
        public ModuleViewUsageEdit()
            : base(
              cellDefinitions: cellDefinitions,
              function: "templates_and_modules_concepts")
        {
        }

        #endregion

        #region Shared methods

        //------------------------------------------------------------------------------
        // Method: IconSmall
        //------------------------------------------------------------------------------
        /// <summary>
        ///   Property <strong>IconSmall</strong> returns the small icon for this control.
        /// </summary>
        public override Image IconSmall
        {
            get
            {
                // Comes from the project's embedded resources as module_view_usage_16.
                return Draritix.Producer.Windows.Forms.Properties.Resources.module_view_usage_16;
            }
        }
        #endregion
    }
}

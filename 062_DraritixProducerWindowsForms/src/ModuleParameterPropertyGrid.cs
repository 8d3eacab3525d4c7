/*
 * Sets up a property grid for module-parameter rows: which fields it shows, in which category, and
 * with what options. It also gives the grid its row factory and help topic, and converts grid
 * items to entities. A static constructor builds one category collection, shared by every
 * instance, with a single general category holding ten fields. For every field, the option flags
 * and a trailing boolean come from integers read out of embedded data at fixed offsets. The
 * instance constructor passes that collection and an embedded string to the base class. Each
 * override catches every exception and passes it to the shared unexpected-exception handler.
 */
using System;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Presents the details of one <see cref="FenladexModuleParametersVEntity"/>.
    /// </summary>
    ///
    public class ModuleParameterPropertyGrid:
      PropertyGridBase
      <
        FenladexModuleParametersVCollection,
        FenladexModuleParametersVEntity,
        FenladexModuleParametersVFactory,
        FenladexModuleParametersVFields,
        FenladexModuleParametersVRelations
      >
    {
        /// <summary>
        /// Category layout shared by all instances of this grid; it is filled once, in the static
        /// constructor, before any constructor can pass it to the base class.
        /// </summary>
        private static PropertyCategoryDefinitionCollection
          cellDefinitions;

        /// <summary>
        /// The runtime runs this once per type, before the first instance is created or a static
        /// member is used, so every grid reuses the same definitions.
        /// </summary>
        static ModuleParameterPropertyGrid()
        {
            // The collection must exist before the general category is added to it, and that
            // category must exist before any field can be attached.
            cellDefinitions =
               new PropertyCategoryDefinitionCollection();

            // The category takes a display name read from embedded strings plus a translation key,
            // so the visible caption can differ from the stored name.
            PropertyCategoryDefinition
              categoryGeneral =
                cellDefinitions.Add
                (Lookups.EmbeddedStringReader.ReadString(32899),
                 DataContext.Current.TranslationKeys.fenladex_general);

            // Each field uses the same pattern: a nullable flag starts as null, is handed by
            // reference to the shared resetter, and whatever the resetter leaves in it becomes the
            // reset argument of the following Add call.
            bool? apnCodeReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref apnCodeReset);

            // The options argument is an embedded integer cast to PropertyFieldOptions, and the
            // second-to-last argument becomes true for any non-zero embedded integer. A read of 0
            // gives false, and 1 or -1 gives true.
            categoryGeneral.Add
              (FenladexModuleParametersVFields.Current.apn_code,
               null,
               (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33676),
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               apnCodeReset,
               Lookups.EmbeddedDataReader.ReadInt32(33680) != 0,
               Lookups.GenericUIOptionsHolder.Value);

            bool? mdeCodeReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref mdeCodeReset);

            // Unlike the plain fields, this Add fills the three slots after the options block with
            // another view's factory, its label field and its code field. The stored mde_code is
            // thereby tied to a picklist keyed on mde_code with mde_label beside it.
            categoryGeneral.Add
              (FenladexModuleParametersVFields.Current.mde_code,
               null,
               (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33684),
               null,
               null,
               null,
               null,
               null,
               DataContext.Current.FenladexMdePicklistRFactory,
               FenladexMdePicklistRFields.Current.mde_label,
               FenladexMdePicklistRFields.Current.mde_code,
               null,
               mdeCodeReset,
               Lookups.EmbeddedDataReader.ReadInt32(33688) != 0,
               Lookups.GenericUIOptionsHolder.Value);

            bool? mprNameReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref mprNameReset);

            // The name field is added as a plain field, with null in every slot except the field,
            // options, reset, flag and UI options.
            categoryGeneral.Add
              (FenladexModuleParametersVFields.Current.mpr_name,
               null,
               (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33692),
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               mprNameReset,
               Lookups.EmbeddedDataReader.ReadInt32(33696) != 0,
               Lookups.GenericUIOptionsHolder.Value);

            bool? mprDefinitionReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref mprDefinitionReset);

            categoryGeneral.Add
              (FenladexModuleParametersVFields.Current.mpr_definition,
               null,
               (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33700),
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               mprDefinitionReset,
               Lookups.EmbeddedDataReader.ReadInt32(33704) != 0,
               Lookups.GenericUIOptionsHolder.Value);

            bool? mprSortingOrderReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref mprSortingOrderReset);

            // The sorting-order field is plain like the name. Its options and flag come from their
            // own pair of embedded offsets, so they can differ from those of the neighbouring
            // fields.
            categoryGeneral.Add
              (FenladexModuleParametersVFields.Current.mpr_sorting_order,
               null,
               (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33708),
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               mprSortingOrderReset,
               Lookups.EmbeddedDataReader.ReadInt32(33712) != 0,
               Lookups.GenericUIOptionsHolder.Value);

            bool? mprDataTypeReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref mprDataTypeReset);

            // Like mde_code, the data type is linked to a second view: its factory, label field
            // and code field fill the picklist slots, with label and code taken from that
            // list-of-values view.
            categoryGeneral.Add
              (FenladexModuleParametersVFields.Current.mpr_data_type,
               null,
               (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33716),
               null,
               null,
               null,
               null,
               null,
               DataContext.Current.FenladexLovDataTypeRFactory,
               FenladexLovDataTypeRFields.Current.label,
               FenladexLovDataTypeRFields.Current.code,
               null,
               mprDataTypeReset,
               Lookups.EmbeddedDataReader.ReadInt32(33720) != 0,
               Lookups.GenericUIOptionsHolder.Value);

            bool? mprNullableFlagReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref mprNullableFlagReset);

            categoryGeneral.Add
              (FenladexModuleParametersVFields.Current.mpr_nullable_flag,
               null,
               (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33724),
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               mprNullableFlagReset,
               Lookups.EmbeddedDataReader.ReadInt32(33728) != 0,
               Lookups.GenericUIOptionsHolder.Value);

            bool? mprDefaultValueExpressionReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref mprDefaultValueExpressionReset);

            categoryGeneral.Add
              (FenladexModuleParametersVFields.Current.mpr_default_value_expression,
               null,
               (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33732),
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               mprDefaultValueExpressionReset,
               Lookups.EmbeddedDataReader.ReadInt32(33736) != 0,
               Lookups.GenericUIOptionsHolder.Value);

            bool? mprDocumentationReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref mprDocumentationReset);

            categoryGeneral.Add
              (FenladexModuleParametersVFields.Current.mpr_documentation,
               null,
               (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33740),
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               mprDocumentationReset,
               Lookups.EmbeddedDataReader.ReadInt32(33744) != 0,
               Lookups.GenericUIOptionsHolder.Value);

            bool? mprAutocompletedFlagReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref mprAutocompletedFlagReset);

            // This last Add completes the category. A field that is never added here has no row in
            // the grid, whatever the entity contains.
            categoryGeneral.Add
              (FenladexModuleParametersVFields.Current.mpr_autocompleted_flag,
               null,
               (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33748),
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               mprAutocompletedFlagReset,
               Lookups.EmbeddedDataReader.ReadInt32(33752) != 0,
               Lookups.GenericUIOptionsHolder.Value);
        }

        /// <summary>
        /// Initializes <see cref="ModuleParameterPropertyGrid"/>.
        /// </summary>
        public ModuleParameterPropertyGrid()
          : base(cellDefinitions,
                 Lookups.EmbeddedStringReader.ReadString(41170))
        {
        }

        /// <summary>
        /// Returns a factory for the rows in this view.
        /// </summary>
        public override FenladexModuleParametersVFactory Factory
        {
            // The factory is read from the current data context on every get rather than cached,
            // so it follows whatever context is current at that moment.
            get { return DataContext.Current.FenladexModuleParametersVFactory; }
        }

        /// <summary>
        /// Help topic of this property grid.
        /// </summary>
        public override string HelpTopic
        {
            // The topic string is read from embedded strings on each access.
            get { return Lookups.EmbeddedStringReader.ReadString(47958); }
        }

        /// <summary>
        /// Direct link of XamDataGrid-like item to an Entity object.
        /// </summary>
        /// 
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            // Any exception from the base conversion is reported to the handler, and the method
            // then falls through to return null. A caller therefore gets null both for a null item
            // and for a failed conversion.
            try
            {
                // A null item returns null at once, without calling the base conversion.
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
                // Reporting goes through the shared utility instance, so the handling policy lives
                // there and not in this grid.
                bool handled =
                  UtilityBase.Current.HandleUnexpectedException(ex);
            }
            return null;
        }

        /// <summary>
        /// Checks whether the user is privileged for this grid.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                bool hasAccess =
                  false;

                // The privilege query is keyed by an embedded string that differs from the one
                // passed to the base constructor. It returns one boolean and writes a second one
                // to hasAccess through the out parameter.
                bool userPrivileged =
                  UtilityBase.Current.IsUserPrivileged
                    (Lookups.EmbeddedStringReader.ReadString(43793),
                      out hasAccess);

                if (userPrivileged)
                {
                }
            }
            catch (Exception ex)
            {
                bool handled =
                  UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }
    }
}

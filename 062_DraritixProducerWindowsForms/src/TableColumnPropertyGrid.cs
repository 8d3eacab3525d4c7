/*
 * Defines a Windows Forms property grid for one table-column entity type by supplying a generic
 * base grid with its field layout, factory, help topic and entity conversion. A static constructor
 * builds one category definition collection, holding a single "General" category with 35 browsable
 * fields. Every instance passes that shared collection and the entity name "FenladexTableColumnsV"
 * to the base constructor. Data items become filter objects through the base conversion, with null
 * input returned early and exceptions sent to a shared handler. InitializeDocument asks whether
 * the user is privileged for the same entity name, using the same try and handler pattern.
 */
using System;

using System.Windows.Forms;

using Draritix.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class that represents the base property grid for Fenladex Table Columns V.
    /// </summary>
    public class TableColumnPropertyGrid : PropertyGridBase<FenladexTableColumnsVCollection, FenladexTableColumnsVEntity, FenladexTableColumnsVFactory, FenladexTableColumnsVFields, FenladexTableColumnsVRelations>
    {
        /// <summary>
        /// Definitions of the categories and its elements.
        /// </summary>
        static PropertyCategoryDefinitionCollection cellDefinitions;

        /// <summary>
        /// Initializes the category definitions of the property grid.
        /// </summary>
        static TableColumnPropertyGrid()
        {
            // The static constructor runs once, before the first instance is created or any static
            // member is used, so every grid instance shares the collection built here, and a
            // change to it would reach all of them. DataContext.Current and
            // ApplicationConfigurationSettings are read at that moment, when the type is first
            // used, not each time a grid is created. If any call here throws, the type fails to
            // initialize, and each later attempt to construct the grid raises
            // TypeInitializationException instead of running this code again.
            cellDefinitions = new PropertyCategoryDefinitionCollection();
            // Holds the one category returned by Add("General", ...), which is labelled with a
            // translation key, and all 35 field definitions below are added to it. Every field
            // gets the same fifteen-argument shape: the field, null,
            // PropertyFieldOptions.Browsable, the column-name translation setting in the
            // fourteenth position, and null everywhere else. The data type field is the one
            // exception: positions nine to eleven carry the data-type lookup factory with its
            // label and code fields, so only that field is given a lookup source. A new field in
            // this category needs one more Add call on this variable in the same shape.
            PropertyCategoryDefinition categoryDefinition;
      
            // Category General.
            categoryDefinition = cellDefinitions.Add("General", DataContext.Current.TranslationKeys.fenladex_general);

            // Name.
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_name
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Legacy name.
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_legacy_name
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Data Type
            categoryDefinition.Add(
                FenladexTableColumnsVFields.Current.tcn_data_type,
                null,
                PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , DataContext.Current.FenladexLovDataTypeRFactory
                , FenladexLovDataTypeRFields.Current.label
                , FenladexLovDataTypeRFields.Current.code
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null);

            // Data Length
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_data_length
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                ,  ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Data Length Type
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_data_length_type
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Data Precision
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_data_precision
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Data Scale
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_data_scale
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Label singular
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_label_singular
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Label plural
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_label_plural
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Label singular ref
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_label_singular_ref
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Label plural ref
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_label_plural_ref
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Label heading
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_label_heading
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Create flag
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_create_flag
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Definition
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_definition
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Manual definition
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_definition_manual
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Example
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_example
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Add order
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_add_order
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Conversion
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_conversion
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Documentation
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_documentation
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Nullable flag
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_nullable_flag
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // User changeable flag
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_user_changeable_flag
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Confidential flag
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_confidential_flag
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Translatable flag
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_translatable_flag
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Derived flag
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_derived_flag
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Spell check flag
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_spell_check_flag
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Display order
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_display_order
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Display control name
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_display_control_name
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Display control options
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_display_control_options
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Display length avg
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_display_length_avg
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Display length sd
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_display_length_sd
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Display filter flag
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_display_filter_flag
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Display results flag
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_display_results_flag
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Display lov flag
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_display_lov_flag
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Display record flag
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_display_record_flag
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );

            // Default value expression
            categoryDefinition.Add(
                  FenladexTableColumnsVFields.Current.tcn_default_value_expression
                , null
                , PropertyFieldOptions.Browsable
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , null
                , ApplicationConfigurationSettings.UserInterfaceTranslateColumnNames
                , null
            );
        }

        /// <summary>
        /// Creates an instance for the property grid.
        /// </summary>
        public TableColumnPropertyGrid()
            : base(cellDefinitions, "FenladexTableColumnsV")
        {
        }

        /// <summary>
        /// Gets the factory used for construction and initialization of instances.
        /// </summary>
        public override FenladexTableColumnsVFactory Factory
        {
            // The getter does a fresh lookup through DataContext.Current on every read, and no
            // field caches the result. Whatever factory the current data context holds when the
            // property is read is the one returned, so replacing the context or its factory takes
            // effect on the next read without rebuilding the grid.
            get { return DataContext.Current.FenladexTableColumnsVFactory; }
        }

        /// <summary>
        /// Gets the help topic to add for the Help|F1.
        /// </summary>
        public override string HelpTopic
        {
            // Returns a fixed string built from the same entity name that the constructor and the
            // privilege check use. It does not vary with the selected record, the user or the data
            // context. Renaming the entity in the constructor or in InitializeDocument does not
            // update this string, so it has to be changed by hand to stay in step.
            get { return "FenladexTableColumnsV_?.htm"; }
        }

        /// <summary>
        /// Converts the data item into the relevant entity.
        /// </summary>
        /// <param name="dataItem">Data item to be converted.</param>
        /// <returns>
        /// The filter object with the current record.
        /// </returns>
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            // Both the null check and the base conversion run inside this try. An exception raised
            // by the inherited conversion therefore goes first to the shared handler below instead
            // of passing straight to whoever asked for the conversion.
            try
            {
                // Null input returns null before the base method is called, so the inherited
                // conversion is only ever reached with a non-null data item.
                if (dataItem == null)
                {
                    return null;
                }

                // Any non-null item is converted by the inherited logic unchanged. This override
                // adds only two things around it: the early null return and the exception
                // handling.
                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                // The handler receives the exception, two null arguments and the two constants
                // declared at the end of the class: RethrowException, which is false, and
                // ExceptionMessageBox, which is true. InitializeDocument passes the same constants
                // in the same positions, so editing either constant changes the handling of both
                // methods together.
                UtilityBase.Current.HandleUnexpectedException(
                        ex
                      , RethrowException
                          , null
                          , ExceptionMessageBox
                      , null);
            }
            // Reached only when the handler returns instead of throwing. The caller then gets
            // null, the same result as for a null data item, so from outside a failed conversion
            // cannot be told apart from a missing item.
            return null;
        }

        /// <summary>
        /// This method is called when the form is loaded and all privileges are known.
        /// </summary>
        protected override void InitializeDocument()
        {
            // Wraps the privilege lookup in the same try and handler pattern as
            // ConvertDataItemToEntity, so an exception thrown while checking privileges is
            // reported through the shared handler with the same two flags.
            try
            {
                // IsUserPrivileged must assign this out argument before it returns normally, as C#
                // requires for every out parameter, so this starting value of false is overwritten
                // on each normal return and only matters to the code that reads it.
                bool privileged = false;
                // The privilege check uses the same entity name, "FenladexTableColumnsV", that is
                // passed to the base constructor, so both refer to the same entity. If that name
                // changes, both places must be updated together.
                bool authorized = UtilityBase.Current.IsUserPrivileged("FenladexTableColumnsV", out privileged);
            }
            catch (Exception ex)
            {
                // Uses the same argument order and constants as the handler call in
                // ConvertDataItemToEntity. The method has no return value, so if the handler does
                // not rethrow, the method ends once the handler returns.
                UtilityBase.Current.HandleUnexpectedException(
                      ex
                    , RethrowException
                    , null
                    , ExceptionMessageBox
                    , null
                    );
            }
        }

        /// <summary>
        /// Whether a reported exception leaves the method: it does not, the grid goes on without it.
        /// </summary>
        private const bool RethrowException = false;

        /// <summary>
        /// Whether a reported exception is shown to the user.
        /// </summary>
        private const bool ExceptionMessageBox = true;
    }
}

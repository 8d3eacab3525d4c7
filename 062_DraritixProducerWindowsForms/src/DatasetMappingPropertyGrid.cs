/*
 * Sets up a property grid for the dataset-mapping view with one "General" category of eight
 * fields. The static constructor builds the definitions once into a static collection, and every
 * instance passes that collection to PropertyGridBase together with the key "dataset_mapping_v".
 * Two fields are linked to lookup sources: dst_code to the datasets view and viw_code to the view
 * picklist. Unlike the languages grid, neither has a filter callback, so their lists do not depend
 * on the current item. The same key string is used again for the privilege check in
 * InitializeDocument.
 */
using System;
using Draritix.Data;
using Infragistics.Win;
using System.Windows.Forms;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class DatasetMappingPropertyGrid
        : PropertyGridBase<FenladexDatasetMappingsVCollection, FenladexDatasetMappingsVEntity, FenladexDatasetMappingsVFactory, FenladexDatasetMappingsVFields, FenladexDatasetMappingsVRelations>
    {
        // Various settings.
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        static DatasetMappingPropertyGrid()
        {
            cellDefinitions = new PropertyCategoryDefinitionCollection();

            // Every field below is added to this single category, in the order it is listed.
            PropertyCategoryDefinition category = cellDefinitions.Add("General", DataContext.Current.TranslationKeys.fenladex_general);

            category.Add(FenladexDatasetMappingsVFields.Current.dmg_description, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                null, null, null, 
                null, null, true);
            category.Add(FenladexDatasetMappingsVFields.Current.dmg_documentation, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                null, null, null, 
                null, null, true);
            // The description, documentation, code, position, name and SQL fields all pass null
            // lookup arguments and share the same options value.
            category.Add(FenladexDatasetMappingsVFields.Current.dmg_code, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                null, null, null, 
                null, null, true);
            // dst_code draws its lookup from the datasets view factory, using dst_label and
            // dst_code from that view.
            category.Add(FenladexDatasetMappingsVFields.Current.dst_code, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                DataContext.Current.FenladexDatasetsVFactory, FenladexDatasetsVFields.Current.dst_label, FenladexDatasetsVFields.Current.dst_code, 
                null, null, true);

            // viw_code draws its lookup from the view picklist factory with its viw_label and
            // viw_code fields; the null that follows means no filter callback.
            category.Add(FenladexDatasetMappingsVFields.Current.viw_code, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                DataContext.Current.FenladexViwPicklistRFactory, FenladexViwPicklistRFields.Current.viw_label, FenladexViwPicklistRFields.Current.viw_code, 
                null, null, true);
            category.Add(FenladexDatasetMappingsVFields.Current.dmg_column_position, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                null, null, null, 
                null, null, true);
            category.Add(FenladexDatasetMappingsVFields.Current.dmg_column_name, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                null, null, null, 
                null, null, true);
            category.Add(FenladexDatasetMappingsVFields.Current.dmg_string2datatype_sql, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                null, null, null, 
                null, null, true);
        }

        /// <summary>
        /// The key "dataset_mapping_v" must match the one passed to IsUserPrivileged below.
        /// </summary>
        public DatasetMappingPropertyGrid() : base(cellDefinitions,"dataset_mapping_v")
        {
        }

        //
        // Factory for this grid.
        //

        public override FenladexDatasetMappingsVFactory Factory
        {
            get
            {
                // Fetched from DataContext.Current on every access.
                return DataContext.Current.FenladexDatasetMappingsVFactory;
            }
        }

        //
        // Help topic
        //

        public override string HelpTopic { get { return "topic_framework_administratie_toepassing_dataset_mappings"; } }

        //
        // Conversion from the data item to an entity.
        //

        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // Null input gives null without calling the base conversion.
                if (dataItem == null)
                    return null;

                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception e)
            {
                // After the error is reported, execution reaches the final return null, so a
                // failure looks to the caller like an empty selection.
                UtilityBase.Current.HandleUnexpectedException(e, true, null, false);
            }

            return null;
        }

        //
        // Initialize the document.
        //

        protected override void InitializeDocument()
        {
            // Exceptions from the privilege lookup are reported and not rethrown.
            try
            {
                bool privileged = false;
                // Uses the same key given to the base constructor.
                UtilityBase.Current.IsUserPrivileged("dataset_mapping_v", out privileged);
            }
            catch (Exception e)
            {
                UtilityBase.Current.HandleUnexpectedException(e, true, null, false);
            }
        }
    }
}

/*
 * Sets up a property grid for the dataset view with one "General" category of seven fields. The
 * definitions are built once by the static constructor and shared across instances, then passed to
 * PropertyGridBase with the key "dataset_v". Only apn_code has a lookup source, the application
 * picklist, and it has no filter callback. The other overrides return the dataset factory and a
 * help topic, and wrap conversion and privilege checking so that exceptions are reported rather
 * than thrown.
 */
using System;
using Draritix.Data;
using Infragistics.Win;
using System.Windows.Forms;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class DatasetPropertyGrid
        : PropertyGridBase<FenladexDatasetsVCollection, FenladexDatasetsVEntity, FenladexDatasetsVFactory, FenladexDatasetsVFields, FenladexDatasetsVRelations>
    {
        // Various settings.
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        static DatasetPropertyGrid()
        {
            cellDefinitions = new PropertyCategoryDefinitionCollection();

            // This single category holds every field, in the order added.
            PropertyCategoryDefinition category = cellDefinitions.Add("General", DataContext.Current.TranslationKeys.fenladex_general);

            category.Add(FenladexDatasetsVFields.Current.dst_description, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                null, null, null, 
                null, null, true);
            category.Add(FenladexDatasetsVFields.Current.dst_documentation, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                null, null, null, 
                null, null, true);
            // The description, documentation and code fields have no lookup source.
            category.Add(FenladexDatasetsVFields.Current.dst_code, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                null, null, null, 
                null, null, true);
            // apn_code is the only field here with a lookup, taken from the application picklist's
            // apn_label and apn_code fields.
            category.Add(FenladexDatasetsVFields.Current.apn_code, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                DataContext.Current.FenladexApnPicklistRFactory, FenladexApnPicklistRFields.Current.apn_label, FenladexApnPicklistRFields.Current.apn_code, 
                null, null, true);

            // The flag and the two default SQL fields are plain entries with the same options
            // value.
            category.Add(FenladexDatasetsVFields.Current.dst_autocompleted_flag, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                null, null, null, 
                null, null, true);
            category.Add(FenladexDatasetsVFields.Current.dst_default_string2date_sql, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                null, null, null, 
                null, null, true);
            category.Add(FenladexDatasetsVFields.Current.dst_default_string2number_sql, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                null, null, null, 
                null, null, true);
        }

        /// <summary>
        /// Passes the shared definitions and "dataset_v", the same key the privilege check uses.
        /// </summary>
        public DatasetPropertyGrid() : base(cellDefinitions,"dataset_v")
        {
        }

        //
        // Factory for this grid.
        //

        public override FenladexDatasetsVFactory Factory
        {
            get
            {
                // Resolved through DataContext.Current on each read.
                return DataContext.Current.FenladexDatasetsVFactory;
            }
        }

        //
        // Help topic
        //

        public override string HelpTopic { get { return "topic_administratie_toepassing_datasets"; } }

        //
        // Conversion from the data item to an entity.
        //

        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // A null data item yields null without reaching the base conversion.
                if (dataItem == null)
                    return null;

                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception e)
            {
                // The error is reported and the method then returns null.
                UtilityBase.Current.HandleUnexpectedException(e, true, null, false);
            }

            return null;
        }

        //
        // Initialize the document.
        //

        protected override void InitializeDocument()
        {
            // A failure in the privilege check is reported and swallowed, so initialization does
            // not abort.
            try
            {
                bool privileged = false;
                UtilityBase.Current.IsUserPrivileged("dataset_v", out privileged);
            }
            catch (Exception e)
            {
                UtilityBase.Current.HandleUnexpectedException(e, true, null, false);
            }
        }
    }
}

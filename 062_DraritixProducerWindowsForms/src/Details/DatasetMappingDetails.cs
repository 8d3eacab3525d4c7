using System;

using Draritix.Producer.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data.Query.Schema;
using Lookups;

namespace Draritix.Producer.Windows.Forms.Details
{
    #region Details

    /// <summary>
    /// Centralizes the definition of allows to manage fenladex_dataset_mappings_v in the application.
    /// </summary>
    public class DatasetMappingDetails: DetailsBase<FenladexDatasetMappingsVCollection, FenladexDatasetMappingsVEntity, FenladexDatasetMappingsVFactory, FenladexDatasetMappingsVFields, FenladexDatasetMappingsVRelations>
    {
		private static DetailsCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// Runs once per type before first use and fills the static collection that all mapping
        /// screens share, so a change here applies to every instance.
        /// </summary>
        static DatasetMappingDetails()
        {
            cellDefinitions = new DetailsCellDefinitionCollection();

            DetailsColumnDefinition columnDefinition;

            // All eight mapping fields sit in a single column of the default group, in the order
            // added below.
            columnDefinition = cellDefinitions.DefaultGroup.Add();
            // The options for each field come from an embedded flag value cast to
            // DetailsFieldOptions; unused arguments stay null.
            columnDefinition.Add(FenladexDatasetMappingsVFields.Current.dmg_description, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48504), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexDatasetMappingsVFields.Current.dmg_documentation, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48508), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexDatasetMappingsVFields.Current.dmg_code, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48512), null, null, null, null, null, null, null, null);
			// dst_code links the mapping to its dataset and viw_code links it to a view; both are
			// shown as plain fields alongside the mapping's own fields.
			columnDefinition.Add(FenladexDatasetMappingsVFields.Current.dst_code, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48516), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexDatasetMappingsVFields.Current.viw_code, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48520), null, null, null, null, null, null, null, null);
			// The column position and column name come before the conversion SQL field.
			columnDefinition.Add(FenladexDatasetMappingsVFields.Current.dmg_column_position, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48524), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexDatasetMappingsVFields.Current.dmg_column_name, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48528), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexDatasetMappingsVFields.Current.dmg_string2datatype_sql, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48532), null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public DatasetMappingDetails()
			: base(cellDefinitions, "dataset_mapping")
        {
        }

		/// <summary>
		/// Link to the help.
		/// </summary>
		public override string HelpTopic
		{
			get
			{
				return "view_dataset_mapping";
			}
		}

		/// <summary>
		/// Instantiates a new edit form in which an instance of the details can be managed.
		/// </summary>
		protected override IDetailsEditBaseForm CreateEditForm()
		{
			// Each call returns a new edit form.
			return new DatasetMappingEditForm();
		}
		
		/// <summary>
		/// Instantiates a new summary form in which all instances of these details can be managed.
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm()
		{
			return new DatasetMappingSummaryForm();
		}
        
		/// <summary>
		/// Initializes the layout and rights for this document producer.
		/// </summary>
		protected override void InitializeDocument()
        {
            try
            {
                bool isPrivileged = false;

                // The key "dataset_mapping" is the same one given to the base constructor and the
                // prefix of the help topic, so all three should be kept aligned.
                UtilityBase.Current.IsUserPrivileged("dataset_mapping", out isPrivileged);
            }
            catch (Exception exception)
            {
                // Both boolean arguments are embedded flag values, where nonzero means true. The
                // exception is handled here and not rethrown, so InitializeDocument always returns
                // normally.
                UtilityBase.Current.HandleUnexpectedException(exception, EmbeddedDataReader.GetFlagValue(48496) != 0, null, EmbeddedDataReader.GetFlagValue(48500) != 0, StringHolder.Empty2);
            }
        }
    }
    #endregion
}

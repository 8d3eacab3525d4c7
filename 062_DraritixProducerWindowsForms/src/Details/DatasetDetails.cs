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
    /// Centralizes the definition of allows to manage fenladex_datasets_v in the application.
    /// </summary>
    public class DatasetDetails: DetailsBase<FenladexDatasetsVCollection, FenladexDatasetsVEntity, FenladexDatasetsVFactory, FenladexDatasetsVFields, FenladexDatasetsVRelations>
    {
		private static DetailsCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// Runs once per type before first use. The collection is static, so every dataset screen
        /// shares these definitions, and changes made to them at run time affect all instances.
        /// </summary>
        static DatasetDetails()
        {
            cellDefinitions = new DetailsCellDefinitionCollection();

            DetailsColumnDefinition columnDefinition;

            // One column in the default group holds all seven dataset fields, added in the order
            // listed below.
            columnDefinition = cellDefinitions.DefaultGroup.Add();
            // Each field's options are read from an embedded flag value and cast to
            // DetailsFieldOptions; the other arguments are null.
            columnDefinition.Add(FenladexDatasetsVFields.Current.dst_description, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48464), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexDatasetsVFields.Current.dst_documentation, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48468), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexDatasetsVFields.Current.dst_code, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48472), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexDatasetsVFields.Current.apn_code, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48476), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexDatasetsVFields.Current.dst_autocompleted_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48480), null, null, null, null, null, null, null, null);
			// The two default conversion SQL fields are listed last.
			columnDefinition.Add(FenladexDatasetsVFields.Current.dst_default_string2date_sql, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48484), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexDatasetsVFields.Current.dst_default_string2number_sql, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48488), null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public DatasetDetails()
			: base(cellDefinitions, "dataset")
        {
        }

		/// <summary>
		/// Link to the help.
		/// </summary>
		public override string HelpTopic
		{
			get
			{
				// The help topic is the key with a "view_" prefix.
				return "view_dataset";
			}
		}

		/// <summary>
		/// Instantiates a new edit form in which an instance of the details can be managed.
		/// </summary>
		protected override IDetailsEditBaseForm CreateEditForm()
		{
			// A new edit form is created on every call; none is cached here.
			return new DatasetEditForm();
		}
		
		/// <summary>
		/// Instantiates a new summary form in which all instances of these details can be managed.
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm()
		{
			return new DatasetSummaryForm();
		}
        
		/// <summary>
		/// Initializes the layout and rights for this document producer.
		/// </summary>
		protected override void InitializeDocument()
        {
            try
            {
                bool isPrivileged = false;

                // The key "dataset" matches the one passed to the base constructor; keep the two
                // literals in step.
                UtilityBase.Current.IsUserPrivileged("dataset", out isPrivileged);
            }
            catch (Exception exception)
            {
                // The two flags are embedded values compared with zero to produce booleans.
                // Exceptions are handled here and not rethrown, so a failure during initialization
                // does not propagate to the caller.
                UtilityBase.Current.HandleUnexpectedException(exception, EmbeddedDataReader.GetFlagValue(48456) != 0, null, EmbeddedDataReader.GetFlagValue(48460) != 0, StringHolder.Empty2);
            }
        }
    }
    #endregion
}

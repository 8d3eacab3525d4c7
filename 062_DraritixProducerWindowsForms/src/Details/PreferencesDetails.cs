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
    /// Centralizes the definition of allows to manage fenladex_context_settings_v in the application.
    /// </summary>
    public class PreferencesDetails: DetailsBase<FenladexContextSettingsVCollection, FenladexContextSettingsVEntity, FenladexContextSettingsVFactory, FenladexContextSettingsVFields, FenladexContextSettingsVRelations>
    {
		private static DetailsCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// Runs once per type before first use, so every instance shares one set of cell
        /// definitions.
        /// </summary>
        static PreferencesDetails()
        {
            cellDefinitions = new DetailsCellDefinitionCollection();

            DetailsColumnDefinition columnDefinition;

            // All fields go into a single column of the default group, added in the order listed
            // below.
            columnDefinition = cellDefinitions.DefaultGroup.Add();
            // Each field's options come from an embedded flag value cast to DetailsFieldOptions;
            // the remaining arguments are left null.
            columnDefinition.Add(FenladexContextSettingsVFields.Current.usr_name, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48432), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexContextSettingsVFields.Current.lge_code, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48436), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexContextSettingsVFields.Current.csg_date_reporting, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48440), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexContextSettingsVFields.Current.csg_date_first_logon, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48444), null, null, null, null, null, null, null, null);
			columnDefinition.Add(FenladexContextSettingsVFields.Current.csg_date_last_logon, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48448), null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public PreferencesDetails()
			: base(cellDefinitions, "preferences")
        {
        }

		/// <summary>
		/// Link to the help.
		/// </summary>
		public override string HelpTopic
		{
			get
			{
				// The topic name follows the "view_" plus key pattern used by the other detail
				// screens.
				return "view_preferences";
			}
		}

		/// <summary>
		/// Instantiates a new edit form in which an instance of the details can be managed.
		/// </summary>
		protected override IDetailsEditBaseForm CreateEditForm()
		{
			return new PreferencesEditForm();
		}
		
		/// <summary>
		/// Instantiates a new summary form in which all instances of these details can be managed.
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm()
		{
			return new PreferencesSummaryForm();
		}
        
		/// <summary>
		/// Initializes the layout and rights for this document producer.
		/// </summary>
		protected override void InitializeDocument()
        {
            try
            {
                bool isPrivileged = false;

                // Uses the same "preferences" key that the constructor passes to the base class,
                // so both should change together.
                UtilityBase.Current.IsUserPrivileged("preferences", out isPrivileged);
            }
            catch (Exception exception)
            {
                // Both boolean arguments come from embedded flag values, where any nonzero value
                // counts as true. Errors are reported here and not rethrown, so initialization
                // returns normally.
                UtilityBase.Current.HandleUnexpectedException(exception, EmbeddedDataReader.GetFlagValue(48424) != 0, null, EmbeddedDataReader.GetFlagValue(48428) != 0, StringHolder.Empty2);
            }
        }

		/// <summary>
		/// A small icon displayed for instances of these details.
		/// </summary>
		public override System.Drawing.Image IconSmall
		{
			get
			{
				// The 16-pixel preferences icon from the project resources.
				return Properties.Resources.preferences_16;
			}
		}        
    }
    #endregion
}

using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Controls;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Producer.Windows.Forms.Services;

namespace Draritix.Producer.Windows.Forms.Details
{
	/// <summary>
	/// Detail view over FenladexDatasetRowsV records; every field is read-only, so changes go through
	/// the form returned by CreateEditForm.
	/// </summary>
	public class DatasetRowDetails : DetailsBase<FenladexDatasetRowsVCollection, FenladexDatasetRowsVEntity, FenladexDatasetRowsVFactory, FenladexDatasetRowsVFields, FenladexDatasetRowsVRelations>
	{
		/// <summary>
		/// Static, so all instances share one definition set, built once by the static constructor
		/// before the first instance exists.
		/// </summary>
		private static DetailsCellDefinitionCollection cellDefinitions;

		/// <summary>
		/// Constructor.
		/// Standard initiatisation using cell definitions.
		/// </summary>
		static DatasetRowDetails()
		{
			cellDefinitions = new DetailsCellDefinitionCollection();

			DetailsColumnDefinitionCollection dg = cellDefinitions.DefaultGroup;


			// The single column of the default group; fields appear in the order they are added
			// here.
			DetailsColumnDefinition dgcol1 = dg.Add();
			dgcol1.Add(FenladexDatasetRowsVFields.Current.dst_code, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexDatasetRowsVFields.Current.drw_phase, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexDatasetRowsVFields.Current.drw_seq, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexDatasetRowsVFields.Current.drw_documentation, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexDatasetRowsVFields.Current.drw_payload_column1, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexDatasetRowsVFields.Current.drw_payload_column2, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexDatasetRowsVFields.Current.drw_payload_column3, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexDatasetRowsVFields.Current.drw_payload_column4, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexDatasetRowsVFields.Current.drw_payload_column5, null, null, DetailsFieldOptions.ReadOnly);
		}

		/// <summary>
		/// Constructor with cell definitions.
		/// </summary>
		public DatasetRowDetails()
			: base(cellDefinitions, "FenladexDatasetRowsV")
		{
		}

		/// <summary>
		/// Determines the help topic to show.
		/// </summary>
		public override string HelpTopic => "App_Datasets_FenladexDatasetRowsV";

		/// <summary>
		/// Each call returns a new form instance.
		/// </summary>
		protected override IDetailsEditBaseForm CreateEditForm()
		{
			return new DatasetRowEditForm();
		}

		protected override ISummaryBaseForm CreateSummaryForm()
		{
			return new DatasetRowSummaryForm();
		}

		/// <summary>
		/// Initialiseert de opgehaalde gegevens.
		/// </summary>
		protected override void InitializeDocument()
		{
			try
			{
				// Controleer of de gebruiker de juiste privileges heeft. Indien niet, leid af.
				bool privilegesSufficient;
				// Only the out flag is read; any return value of the call is ignored.
				UtilityBase.Current.IsUserPrivileged("FenladexDatasetRowsV", out privilegesSufficient);
				// When the user lacks the privilege, the method leaves early.
				if (!privilegesSufficient)
				{
					return;
				}
			}
			catch (Exception ex)
			{
				// Exceptions are handed to the shared handler rather than rethrown, so a failing
				// privilege check does not stop the view from opening.
				UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, string.Empty);
			}
		}
	} // class DatasetRowDetails
} // namespace

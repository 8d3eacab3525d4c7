/*
 * Builds a read-only detail view over FenladexIndexColumnsV records, using the same pattern as the
 * other DetailsBase subclasses. The static constructor runs once and fills one shared set of cell
 * definitions: five read-only fields in a single default-group column. Every instance hands that
 * set to the base together with the name "FenladexIndexColumnsV". The overrides give a help topic,
 * the index_column_16 icon, a new edit form and summary form on each call, and a privilege check
 * during document initialization.
 */
using System;
using System.Drawing;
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
	public class IndexColumnDetails : DetailsBase<FenladexIndexColumnsVCollection, FenladexIndexColumnsVEntity, FenladexIndexColumnsVFactory, FenladexIndexColumnsVFields, FenladexIndexColumnsVRelations>
	{
		/// <summary>
		/// Filled once by the static constructor and shared by all instances. Because of this,
		/// every IndexColumnDetails shows the same five cells.
		/// </summary>
		private static DetailsCellDefinitionCollection cellDefinitions;

		/// <summary>
		/// Constructor.
		/// Standard initiatisation using cell definitions.
		/// </summary>
		static IndexColumnDetails()
		{
			cellDefinitions = new DetailsCellDefinitionCollection();

			DetailsColumnDefinitionCollection dg = cellDefinitions.DefaultGroup;


			// The fields appear in the order they are added, ending with icn_position. Each is
			// marked ReadOnly, and both middle arguments are null.
			DetailsColumnDefinition dgcol1 = dg.Add();
			dgcol1.Add(FenladexIndexColumnsVFields.Current.apn_idx_code, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexIndexColumnsVFields.Current.tbe_idx_code, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexIndexColumnsVFields.Current.idx_name, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexIndexColumnsVFields.Current.tcn_name, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexIndexColumnsVFields.Current.icn_position, null, null, DetailsFieldOptions.ReadOnly);
		}

		/// <summary>
		/// Constructor with cell definitions.
		/// </summary>
		public IndexColumnDetails()
			: base(cellDefinitions, "FenladexIndexColumnsV")
		{
		}

		/// <summary>
		/// Determines the help topic to show.
		/// </summary>
		public override string HelpTopic => "App_Datasets_FenladexIndexColumnsV";

		protected override IDetailsEditBaseForm CreateEditForm()
		{
			return new IndexColumnEditForm();
		}

		protected override ISummaryBaseForm CreateSummaryForm()
		{
			return new IndexColumnSummaryForm();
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
				// If the user lacks the privilege for "FenladexIndexColumnsV", the method returns
				// early. If the check throws, the exception is handled in the catch below instead
				// of propagating to the caller.
				UtilityBase.Current.IsUserPrivileged("FenladexIndexColumnsV", out privilegesSufficient);
				if (!privilegesSufficient)
				{
					return;
				}
			}
			catch (Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, string.Empty);
			}
		}

		public override Image IconSmall => Draritix.Producer.Windows.Forms.Properties.Resources.index_column_16;
	} // class IndexColumnDetails
} // namespace

/*
 * Builds a read-only detail view over FenladexFunctionsV records on top of DetailsBase. The static
 * constructor fills one shared set of cell definitions: four read-only fields in a single column
 * of the default group. The instance constructor passes that set to the base with the name
 * "FenladexFunctionsV". The overrides supply a help topic, a small icon, new edit and summary
 * forms, and a privilege check when the document is initialized.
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
	public class FunctionDetails : DetailsBase<FenladexFunctionsVCollection, FenladexFunctionsVEntity, FenladexFunctionsVFactory, FenladexFunctionsVFields, FenladexFunctionsVRelations>
	{
		/// <summary>
		/// Shared by every instance. The static constructor fills it before the first instance is
		/// created, so the base constructor never receives null here.
		/// </summary>
		private static DetailsCellDefinitionCollection cellDefinitions;

		/// <summary>
		/// Constructor.
		/// Standard initiatisation using cell definitions.
		/// </summary>
		static FunctionDetails()
		{
			cellDefinitions = new DetailsCellDefinitionCollection();

			DetailsColumnDefinitionCollection dg = cellDefinitions.DefaultGroup;


			// All four fields go into this one column in the order they are added. Each passes
			// null for both middle arguments.
			DetailsColumnDefinition dgcol1 = dg.Add();
			dgcol1.Add(FenladexFunctionsVFields.Current.ftn_code, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexFunctionsVFields.Current.ftn_description, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexFunctionsVFields.Current.ftn_icon_url, null, null, DetailsFieldOptions.ReadOnly);
			dgcol1.Add(FenladexFunctionsVFields.Current.ftn_documentation, null, null, DetailsFieldOptions.ReadOnly);
		}

		/// <summary>
		/// Constructor with cell definitions.
		/// </summary>
		public FunctionDetails()
			: base(cellDefinitions, "FenladexFunctionsV")
		{
		}

		/// <summary>
		/// Determines the help topic to show.
		/// </summary>
		public override string HelpTopic => "App_Datasets_FenladexFunctionsV";

		protected override IDetailsEditBaseForm CreateEditForm()
		{
			return new FunctionEditForm();
		}

		protected override ISummaryBaseForm CreateSummaryForm()
		{
			return new FunctionSummaryForm();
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
				// The out flag decides the early return. Any exception thrown by the check is
				// caught below and passed to HandleUnexpectedException, so it does not leave this
				// method.
				UtilityBase.Current.IsUserPrivileged("FenladexFunctionsV", out privilegesSufficient);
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

		public override Image IconSmall => Draritix.Producer.Windows.Forms.Properties.Resources.function_16;
	} // class FunctionDetails
} // namespace

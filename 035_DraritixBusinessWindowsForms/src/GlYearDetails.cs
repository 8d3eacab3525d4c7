using System.Windows.Forms;
using Draritix.Data;
using Draritix.Business.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Dialogs;
using Draritix.Producer.Windows.Forms.Dialogs.Results;

namespace Draritix.Business.Windows.Forms
{
	/// <summary>
	/// Summary description for BusGlYearsRDetails.
	/// </summary>
public class GlYearDetails : DetailsBase<BusGlYearsRCollection, BusGlYearsREntity, BusGlYearsRFactory, BusGlYearsRFields, BusGlYearsRRelations, BusGlYearsREntityInformation> 
{
	/// <summary>
	/// CTor
	/// </summary>
		public GlYearDetails()
		{
		}

		/// <summary>
		/// Returns the defined cell definitions.
		/// </summary>
		/// <returns></returns>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// Builds the field layout of the ledger year details screen, in one column in the
			// order of the Add calls.
			var lResult = new DetailsCellDefinitionCollection(owner, executionOptions);

				DetailsColumnDefinition lCol = lResult.DefaultGroup.Add(owner, executionOptions);

					lCol.Add(owner, executionOptions, BusGlYearsRFields.Current.gyr_code);
					lCol.Add(owner, executionOptions, BusGlYearsRFields.Current.gyr_name);
					// The "date" argument formats the creation date; the other fields take no
					// format.
					lCol.Add(owner, executionOptions, BusGlYearsRFields.Current.gyr_date_created, null, null, default(DetailsFieldOptions), "date");
					lCol.Add(owner, executionOptions, BusGlYearsRFields.Current.gyr_partition);

			return lResult;
		}

		/// <summary>
		/// The HTML help topic or file to open when F1 has been pressed or the help button has been clicked.
		/// Web addresses (http://...) are also possible.
		/// If NULL no help will be shown.
		/// </summary>
		public override string HelpTopic
		{
			get
			{
				// Returning null means no help is shown for this screen.
				return null;
			}
		}
	}
}

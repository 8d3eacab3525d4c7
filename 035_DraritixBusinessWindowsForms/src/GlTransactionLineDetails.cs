/*
 * Builds the details layout for a general-ledger transaction line record. GetCellDefinitions puts
 * every field into one column of the default group, and HelpTopic returns null.
 */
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
	/// Summary description for BusGlTransactionLinesRDetails.
	/// </summary>
public class GlTransactionLineDetails : DetailsBase<BusGlTransactionLinesRCollection, BusGlTransactionLinesREntity, BusGlTransactionLinesRFactory, BusGlTransactionLinesRFields, BusGlTransactionLinesRRelations, BusGlTransactionLinesREntityInformation> 
{
	/// <summary>
	/// CTor
	/// </summary>
		public GlTransactionLineDetails()
		{
		}

		/// <summary>
		/// Returns the defined cell definitions.
		/// </summary>
		/// <returns></returns>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// owner and executionOptions come from DetailsBase and are passed to the collection
			// and to every column and field definition created below.
			var lResult = new DetailsCellDefinitionCollection(owner, executionOptions);

				// This is the only column created, so the layout has no other groups or columns.
				DetailsColumnDefinition lCol = lResult.DefaultGroup.Add(owner, executionOptions);

			// Fields are listed in the order of these calls, so reordering the lines changes where
			// each field appears.
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.gtn_code);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.gte_line_number);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.gte_description);
			// The three middle arguments stay null or default, and the last one names a format:
			// "date" here, and "currency" for the two amount fields below.
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.gte_date_created, null, null, default(DetailsFieldOptions), "date");
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.cry_gl_name);
			// Each amount follows the name of its own currency field: gte_gl_amount after
			// cry_gl_name, and gte_src_amount after cry_src_name.
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.gte_gl_amount, null, null, default(DetailsFieldOptions), "currency");
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.cry_src_name);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.gte_src_amount, null, null, default(DetailsFieldOptions), "currency");
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.gat_code);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.gat_name);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.gyr_code);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.gpd_code);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.cce_code);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.cce_name);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.cut_code);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.cut_name);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.ogn_code);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.ogn_name);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.pjt_code);
			lCol.Add(owner, executionOptions, BusGlTransactionLinesRFields.Current.pjt_name);

			// The caller gets back the whole collection, with its default group holding the single
			// column.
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
				return null;
			}
		}
	}
}

/*
 * Defines the details layout for one dataset-row record on top of the generic DetailsBase.
 * GetCellDefinitions builds a Default group with a single column, adds nine fields in a fixed
 * order and returns a new collection every time it runs. HelpTopic returns a constant help key.
 */
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

using Draritix.Producer.Data;
using Draritix.Producer.Data.Tools;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Data.Providers;
using Draritix.Producer.Windows.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary description for DatasetRowDetails.
	/// </summary>
	public class DatasetRowDetails : DetailsBase<Draritix.Producer.Data.FenladexDatasetRowsVCollection, Draritix.Producer.Data.FenladexDatasetRowsVEntity, Draritix.Producer.Data.FenladexDatasetRowsVFactory, Draritix.Producer.Data.FenladexDatasetRowsVFields, Draritix.Producer.Data.FenladexDatasetRowsVRelations, FenladexDatasetRowsVEntityInformation>
	{
		#region Class Definition

		/// <summary>
		/// CellDefinitions
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// ownerClass and executionOptionsClass come from the base class and go unchanged into
			// the collection, its column and every field.
			DetailsCellDefinitionCollection cdc = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);

			// Cell definitions for the Tab 'Default'.
			DetailsColumnDefinition cdcolDefault = cdc.DefaultGroup.Add(ownerClass, executionOptionsClass);
			// dst_code, drw_phase and drw_seq are added first, so they come before the
			// documentation and payload fields in the column.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetRowsVFields.Current.dst_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetRowsVFields.Current.drw_phase, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetRowsVFields.Current.drw_seq, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetRowsVFields.Current.drw_documentation, null, null, DetailsFieldOptions.None, null);
			// The five payload columns are added one by one, 1 through 5, each with three null
			// arguments and DetailsFieldOptions.None; no loop builds them, so changing their
			// number means editing these calls.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetRowsVFields.Current.drw_payload_column1, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetRowsVFields.Current.drw_payload_column2, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetRowsVFields.Current.drw_payload_column3, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetRowsVFields.Current.drw_payload_column4, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetRowsVFields.Current.drw_payload_column5, null, null, DetailsFieldOptions.None, null);
			return cdc;
		}

		/// <summary>
		/// A constant help key, the same for every dataset row.
		/// </summary>
		public override string HelpTopic
		{
			get { return "fenladex_producer_dataset_row_details"; }
		}
		#endregion Class Definition
	}
}

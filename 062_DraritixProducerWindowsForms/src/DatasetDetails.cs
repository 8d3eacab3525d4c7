/*
 * Defines the details layout for one dataset record on top of the generic DetailsBase.
 * GetCellDefinitions builds a Default group with one column, adds seven fields in a fixed order
 * and returns a new collection each time. HelpTopic returns a constant help key.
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
	/// Summary description for DatasetDetails.
	/// </summary>
	public class DatasetDetails : DetailsBase<Draritix.Producer.Data.FenladexDatasetsVCollection, Draritix.Producer.Data.FenladexDatasetsVEntity, Draritix.Producer.Data.FenladexDatasetsVFactory, Draritix.Producer.Data.FenladexDatasetsVFields, Draritix.Producer.Data.FenladexDatasetsVRelations, FenladexDatasetsVEntityInformation>
	{
		#region Class Definition

		/// <summary>
		/// CellDefinitions
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// ownerClass and executionOptionsClass are inherited and passed unchanged to the
			// collection, the column and each field.
			DetailsCellDefinitionCollection cdc = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);

			// Cell definitions for the Tab 'Default'.
			DetailsColumnDefinition cdcolDefault = cdc.DefaultGroup.Add(ownerClass, executionOptionsClass);
			// Description and documentation are added before dst_code and apn_code, so they enter
			// the column first; the code fields do not lead here.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetsVFields.Current.dst_description, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetsVFields.Current.dst_documentation, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetsVFields.Current.dst_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetsVFields.Current.apn_code, null, null, DetailsFieldOptions.None, null);
			// Every field, including this flag and the two SQL fields after it, gets three null
			// arguments and DetailsFieldOptions.None, so none is set up differently from the
			// others.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetsVFields.Current.dst_autocompleted_flag, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetsVFields.Current.dst_default_string2date_sql, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexDatasetsVFields.Current.dst_default_string2number_sql, null, null, DetailsFieldOptions.None, null);
			return cdc;
		}

		/// <summary>
		/// A constant help key that is the same for every dataset shown.
		/// </summary>
		public override string HelpTopic
		{
			get { return "fenladex_producer_dataset_details"; }
		}
		#endregion Class Definition
	}
}

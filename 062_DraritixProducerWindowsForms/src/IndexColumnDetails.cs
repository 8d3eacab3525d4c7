/*
 * Defines the details layout for one index-column record on top of the generic DetailsBase.
 * GetCellDefinitions adds five fields from FenladexIndexColumnsVFields.Current to a single column
 * in one Default group and returns a new collection on each call. HelpTopic returns a constant
 * help key.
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
	/// Summary description for IndexColumnDetails.
	/// </summary>
	public class IndexColumnDetails : DetailsBase<Draritix.Producer.Data.FenladexIndexColumnsVCollection, Draritix.Producer.Data.FenladexIndexColumnsVEntity, Draritix.Producer.Data.FenladexIndexColumnsVFactory, Draritix.Producer.Data.FenladexIndexColumnsVFields, Draritix.Producer.Data.FenladexIndexColumnsVRelations, FenladexIndexColumnsVEntityInformation>
	{
		#region Class Definition

		/// <summary>
		/// CellDefinitions
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// ownerClass and executionOptionsClass are inherited and passed to the collection, its
			// column and each field.
			DetailsCellDefinitionCollection cdc = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);

			// Cell definitions for the Tab 'Default'.
			DetailsColumnDefinition cdcolDefault = cdc.DefaultGroup.Add(ownerClass, executionOptionsClass);
			// Fields enter the column in call order: apn_idx_code, tbe_idx_code, idx_name,
			// tcn_name, then icn_position. Each gets three null arguments and
			// DetailsFieldOptions.None.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexIndexColumnsVFields.Current.apn_idx_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexIndexColumnsVFields.Current.tbe_idx_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexIndexColumnsVFields.Current.idx_name, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexIndexColumnsVFields.Current.tcn_name, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexIndexColumnsVFields.Current.icn_position, null, null, DetailsFieldOptions.None, null);
			return cdc;
		}

		/// <summary>
		/// A fixed help key that is the same for every index column shown.
		/// </summary>
		public override string HelpTopic
		{
			get { return "fenladex_producer_index_column_details"; }
		}
		#endregion Class Definition
	}
}

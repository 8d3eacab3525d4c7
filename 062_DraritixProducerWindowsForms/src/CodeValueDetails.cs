/*
 * Defines the details layout for one code-value record on top of the generic DetailsBase.
 * GetCellDefinitions creates one Default group with a single column, adds six fields from
 * FenladexCodeValuesVFields.Current in a fixed order and returns a new collection on every call.
 * HelpTopic returns a constant help key.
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
	/// Summary description for CodeValueDetails.
	/// </summary>
	public class CodeValueDetails : DetailsBase<Draritix.Producer.Data.FenladexCodeValuesVCollection, Draritix.Producer.Data.FenladexCodeValuesVEntity, Draritix.Producer.Data.FenladexCodeValuesVFactory, Draritix.Producer.Data.FenladexCodeValuesVFields, Draritix.Producer.Data.FenladexCodeValuesVRelations, FenladexCodeValuesVEntityInformation>
	{
		#region Class Definition

		/// <summary>
		/// CellDefinitions
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// The same inherited ownerClass and executionOptionsClass go into the collection, its
			// column and every field.
			DetailsCellDefinitionCollection cdc = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);

			// Cell definitions for the Tab 'Default'.
			DetailsColumnDefinition cdcolDefault = cdc.DefaultGroup.Add(ownerClass, executionOptionsClass);
			// Each field gets null for the three optional arguments and DetailsFieldOptions.None.
			// Call order sets field order: cde_code, then cve_code, description, sorting order,
			// icon URL and documentation.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexCodeValuesVFields.Current.cde_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexCodeValuesVFields.Current.cve_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexCodeValuesVFields.Current.cve_description, null, null, DetailsFieldOptions.None, null);
			// cve_sorting_order is added as an ordinary field; this layout does not use its value
			// to order anything.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexCodeValuesVFields.Current.cve_sorting_order, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexCodeValuesVFields.Current.cve_icon_url, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexCodeValuesVFields.Current.cve_documentation, null, null, DetailsFieldOptions.None, null);
			return cdc;
		}

		/// <summary>
		/// A fixed help key, returned unchanged for every record.
		/// </summary>
		public override string HelpTopic
		{
			get { return "fenladex_producer_code_value_details"; }
		}
		#endregion Class Definition
	}
}

/*
 * Defines the details layout for one code record on top of the generic DetailsBase.
 * GetCellDefinitions builds a Default group with one column, adds five fields in a fixed order and
 * returns a new collection on each call. HelpTopic returns a constant help key.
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
	/// Summary description for CodeDetails.
	/// </summary>
	public class CodeDetails : DetailsBase<Draritix.Producer.Data.FenladexCodesVCollection, Draritix.Producer.Data.FenladexCodesVEntity, Draritix.Producer.Data.FenladexCodesVFactory, Draritix.Producer.Data.FenladexCodesVFields, Draritix.Producer.Data.FenladexCodesVRelations, FenladexCodesVEntityInformation>
	{
		#region Class Definition

		/// <summary>
		/// CellDefinitions
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// The inherited ownerClass and executionOptionsClass are passed to the collection, its
			// column and each field.
			DetailsCellDefinitionCollection cdc = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);

			// Cell definitions for the Tab 'Default'.
			DetailsColumnDefinition cdcolDefault = cdc.DefaultGroup.Add(ownerClass, executionOptionsClass);
			// Each field comes from FenladexCodesVFields.Current with three null arguments and
			// DetailsFieldOptions.None. Fields enter the column in call order, so apn_code comes
			// first, cde_code second and cde_documentation last.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexCodesVFields.Current.apn_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexCodesVFields.Current.cde_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexCodesVFields.Current.cde_description, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexCodesVFields.Current.cde_icon_url, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexCodesVFields.Current.cde_documentation, null, null, DetailsFieldOptions.None, null);
			return cdc;
		}

		/// <summary>
		/// A constant help key that does not depend on the record shown.
		/// </summary>
		public override string HelpTopic
		{
			get { return "fenladex_producer_code_details"; }
		}
		#endregion Class Definition
	}
}

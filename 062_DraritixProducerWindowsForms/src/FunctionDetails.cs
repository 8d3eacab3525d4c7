/*
 * Defines the details layout for one function record on top of the generic DetailsBase.
 * GetCellDefinitions adds four fields from FenladexFunctionsVFields.Current to a single column in
 * one Default group and returns a new collection each call. HelpTopic returns a constant help key.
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
	/// Summary description for FunctionDetails.
	/// </summary>
	public class FunctionDetails : DetailsBase<Draritix.Producer.Data.FenladexFunctionsVCollection, Draritix.Producer.Data.FenladexFunctionsVEntity, Draritix.Producer.Data.FenladexFunctionsVFactory, Draritix.Producer.Data.FenladexFunctionsVFields, Draritix.Producer.Data.FenladexFunctionsVRelations, FenladexFunctionsVEntityInformation>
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
			// Each field gets three null arguments and DetailsFieldOptions.None. Call order sets
			// field order: code, description, icon URL, documentation.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexFunctionsVFields.Current.ftn_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexFunctionsVFields.Current.ftn_description, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexFunctionsVFields.Current.ftn_icon_url, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexFunctionsVFields.Current.ftn_documentation, null, null, DetailsFieldOptions.None, null);
			return cdc;
		}

		/// <summary>
		/// A fixed help key that does not vary with the function shown.
		/// </summary>
		public override string HelpTopic
		{
			get { return "fenladex_producer_function_details"; }
		}
		#endregion Class Definition
	}
}

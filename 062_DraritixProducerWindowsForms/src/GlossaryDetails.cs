/*
 * Defines the details layout for one glossary record on top of the generic DetailsBase.
 * GetCellDefinitions builds one Default group with a single column, adds six fields in a fixed
 * order and returns a new collection on every call. HelpTopic returns a constant help key.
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
	/// Summary description for GlossaryDetails.
	/// </summary>
	public class GlossaryDetails : DetailsBase<Draritix.Producer.Data.FenladexGlossariesVCollection, Draritix.Producer.Data.FenladexGlossariesVEntity, Draritix.Producer.Data.FenladexGlossariesVFactory, Draritix.Producer.Data.FenladexGlossariesVFields, Draritix.Producer.Data.FenladexGlossariesVRelations, FenladexGlossariesVEntityInformation>
	{
		#region Class Definition

		/// <summary>
		/// CellDefinitions
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// ownerClass and executionOptionsClass are inherited and shared by the collection, its
			// column and all six fields.
			DetailsCellDefinitionCollection cdc = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);

			// Cell definitions for the Tab 'Default'.
			DetailsColumnDefinition cdcolDefault = cdc.DefaultGroup.Add(ownerClass, executionOptionsClass);
			// Each field comes from FenladexGlossariesVFields.Current with three null arguments
			// and DetailsFieldOptions.None; apn_code is added before gsy_code, so it enters the
			// column first.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexGlossariesVFields.Current.apn_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexGlossariesVFields.Current.gsy_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexGlossariesVFields.Current.gsy_description, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexGlossariesVFields.Current.lge_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexGlossariesVFields.Current.gsy_copyright, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexGlossariesVFields.Current.gsy_documentation, null, null, DetailsFieldOptions.None, null);
			return cdc;
		}

		/// <summary>
		/// A constant help key returned for every glossary.
		/// </summary>
		public override string HelpTopic
		{
			get { return "fenladex_producer_glossary_details"; }
		}
		#endregion Class Definition
	}
}

/*
 * Defines the details layout for one glossary-term record on top of the generic DetailsBase.
 * GetCellDefinitions builds a Default group with a single column, adds six fields in a fixed order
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
	/// Summary description for GlossaryTermDetails.
	/// </summary>
	public class GlossaryTermDetails : DetailsBase<Draritix.Producer.Data.FenladexGlossaryTermsVCollection, Draritix.Producer.Data.FenladexGlossaryTermsVEntity, Draritix.Producer.Data.FenladexGlossaryTermsVFactory, Draritix.Producer.Data.FenladexGlossaryTermsVFields, Draritix.Producer.Data.FenladexGlossaryTermsVRelations, FenladexGlossaryTermsVEntityInformation>
	{
		#region Class Definition

		/// <summary>
		/// CellDefinitions
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// The inherited ownerClass and executionOptionsClass go unchanged into the collection,
			// the column and every field.
			DetailsCellDefinitionCollection cdc = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);

			// Cell definitions for the Tab 'Default'.
			DetailsColumnDefinition cdcolDefault = cdc.DefaultGroup.Add(ownerClass, executionOptionsClass);
			// Here gsy_code is added before apn_code, the reverse of the glossary layout, so the
			// two views list these fields in different orders.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexGlossaryTermsVFields.Current.gsy_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexGlossaryTermsVFields.Current.apn_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexGlossaryTermsVFields.Current.gtm_term, null, null, DetailsFieldOptions.None, null);
			// The flag is added with the same null arguments and DetailsFieldOptions.None as the
			// text fields around it.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexGlossaryTermsVFields.Current.gtm_language_independent_flag, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexGlossaryTermsVFields.Current.gtm_definition, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexGlossaryTermsVFields.Current.gtm_documentation, null, null, DetailsFieldOptions.None, null);
			return cdc;
		}

		/// <summary>
		/// A constant help key; the term part is written as one word, and any lookup must use
		/// exactly this spelling.
		/// </summary>
		public override string HelpTopic
		{
			get { return "fenladex_producer_glossaryterm_details"; }
		}
		#endregion Class Definition
	}
}

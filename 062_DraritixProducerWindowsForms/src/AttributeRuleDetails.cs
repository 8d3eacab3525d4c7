/*
 * Defines the details layout for one attribute-rule record. It plugs six view-specific types into
 * the generic DetailsBase and overrides two of its members. GetCellDefinitions builds one Default
 * group with a single column, fills that column with seventeen fields in a fixed sequence, and
 * returns the result. HelpTopic returns a constant key. Both overrides read only the inherited
 * ownerClass and executionOptionsClass and literals, so they can be called in any order, and each
 * call to GetCellDefinitions builds a fresh collection.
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
	/// Summary description for AttributeRuleDetails.
	/// </summary>
	public class AttributeRuleDetails : DetailsBase<Draritix.Producer.Data.FenladexAttributeRulesVCollection, Draritix.Producer.Data.FenladexAttributeRulesVEntity, Draritix.Producer.Data.FenladexAttributeRulesVFactory, Draritix.Producer.Data.FenladexAttributeRulesVFields, Draritix.Producer.Data.FenladexAttributeRulesVRelations, FenladexAttributeRulesVEntityInformation>
	{
		#region Class Definition

		/// <summary>
		/// CellDefinitions
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// The inherited ownerClass and executionOptionsClass are passed unchanged to the
			// collection, to its column and to every field, so all three levels get the same owner
			// and options.
			DetailsCellDefinitionCollection cdc = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);

			// Cell definitions for the Tab 'Default'.
			DetailsColumnDefinition cdcolDefault = cdc.DefaultGroup.Add(ownerClass, executionOptionsClass);
			// Every field comes from the static FenladexAttributeRulesVFields.Current instance and
			// is added with null for the three optional arguments and DetailsFieldOptions.None.
			// Fields enter the column in the order of these calls, so moving a line reorders them;
			// tbe_code, apn_code and are_code come first.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.tbe_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.apn_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_code, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_sorting_order, null, null, DetailsFieldOptions.None, null);
			// The indicator and flag fields get the same null arguments and
			// DetailsFieldOptions.None as the text fields, so nothing here treats them
			// differently.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_event_ind, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_action_ind, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_action_moment_ind, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_create_flag, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_constraint_specification, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_action_specification, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_user_message, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_documentation, null, null, DetailsFieldOptions.None, null);
			// The five message-parameter fields are added one by one, 1 through 5; no loop builds
			// them, so adding or removing one means editing these calls directly.
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_message_parameter1, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_message_parameter2, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_message_parameter3, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_message_parameter4, null, null, DetailsFieldOptions.None, null);
			cdcolDefault.Add(ownerClass, executionOptionsClass, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.are_message_parameter5, null, null, DetailsFieldOptions.None, null);
			// Nothing is cached, so a caller that needs the same definitions twice gets two
			// separate collections.
			return cdc;
		}

		/// <summary>
		/// A fixed help key, the same whatever record is shown; anything that looks up help by this
		/// key must match the spelling exactly.
		/// </summary>
		public override string HelpTopic
		{
			get { return "fenladex_producer_attribute_rule_details"; }
		}
		#endregion Class Definition
	}
}

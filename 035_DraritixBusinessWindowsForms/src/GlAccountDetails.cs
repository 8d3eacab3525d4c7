/*
 * Chooses the fields of a general-ledger account that appear in its details view. It does this by
 * overriding the cell-definition hook of the generic DetailsBase, which is typed with the
 * account's collection, entity, factory, fields, relations and entity-information classes.
 * GetCellDefinitions builds a new definition collection, opens one column in its default group and
 * adds seventeen fields to it in a fixed sequence. Every field uses the owner and execution
 * options held by the base.
 */
namespace Draritix.Business.Windows.Forms
{
using System.Windows.Forms;
using System.ComponentModel;
using Draritix.Producer.Windows.Forms;
using Draritix.Business.Data;

/// <summary>
/// Details for GL_ACCOUNT
/// 
/// Description of the gl account.
/// </summary>
public class GlAccountDetails : DetailsBase<
	BusGlAccountsRCollection,
	BusGlAccountsREntity,
	BusGlAccountsRFactory,
	BusGlAccountsRFields,
	BusGlAccountsRRelations,
	BusGlAccountsREntityInformation >
	{
		/// <summary>
		/// Returns a collection of cells with their properties.
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
			{
				// A new collection is created on each call, so nothing is carried over between
				// calls. It takes the owner and execution options inherited from the base class.
				DetailsCellDefinitionCollection
				definitions = new DetailsCellDefinitionCollection(this.owner, this.executionOptions);
				// Only one column is created, inside the default group, so every field added below
				// lands in this single column.
				DetailsColumnDefinition
				definition =  definitions.DefaultGroup.Add(this.owner, this.executionOptions);
				
			 				// Fields are added in the listed sequence. The account's own fields
			 				// come first, then the default code and name pairs for cce and cut,
			 				// then the vce pair. Every call here uses the plain overload with no
			 				// extra arguments.
			 				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.gat_code);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.gat_name);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.gat_blocked_flag);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.gat_compress_flag);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.gat_short_name);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.gat_balance_side_ind);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.gat_balance_type_ind);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.gat_type_ind);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.gat_reporting_group);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.gat_use_cut_ind);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.gat_use_cce_ind);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.cce_default_code);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.cce_default_name);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.cut_default_code);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.cut_default_name);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.vce_code);
				definition.Add(this.owner, this.executionOptions, BusGlAccountsRFields.Current.vce_name);
				
				return definitions;
			}

			/// <summary>
			/// Gets the help topic.
			/// </summary>
			public override string HelpTopic
				{ get { return null; }}
			
	}
}

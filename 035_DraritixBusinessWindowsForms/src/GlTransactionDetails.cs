/*
 * Chooses the fields shown in the details view of a general-ledger transaction. It builds one
 * column in the default group with the transaction code and date, the code and name of its
 * journal, and its partition.
 */
namespace Draritix.Business.Windows.Forms
{
using System.Windows.Forms;
using Draritix.Producer.Windows.Forms;
using Draritix.Business.Data;

/// <summary>
/// Details for GL_TRANSACTION
/// </summary>
public class GlTransactionDetails : DetailsBase<
	BusGlTransactionsRCollection,
	BusGlTransactionsREntity,
	BusGlTransactionsRFactory,
	BusGlTransactionsRFields,
	BusGlTransactionsRRelations,
	BusGlTransactionsREntityInformation >
	{
		/// <summary>
		/// Returns a collection of cells with their properties.
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
			{
				DetailsCellDefinitionCollection
				definitions = new DetailsCellDefinitionCollection(this.owner, this.executionOptions);
				DetailsColumnDefinition
				definition =  definitions.DefaultGroup.Add(this.owner, this.executionOptions);
				
			 				definition.Add(this.owner, this.executionOptions, BusGlTransactionsRFields.Current.gtn_code);
				// Only the transaction date uses the extended overload, with two nulls, default
				// DetailsFieldOptions and the string "date". This matches how date fields are
				// added in the journal and period details.
				definition.Add(this.owner, this.executionOptions, BusGlTransactionsRFields.Current.gtn_date, null, null, default(DetailsFieldOptions), "date");
				// The journal code and name are taken from BusGlTransactionsRFields, the
				// transaction's own field set, not from the journal's fields.
				definition.Add(this.owner, this.executionOptions, BusGlTransactionsRFields.Current.gjl_code);
				definition.Add(this.owner, this.executionOptions, BusGlTransactionsRFields.Current.gjl_name);
				definition.Add(this.owner, this.executionOptions, BusGlTransactionsRFields.Current.gtn_partition);
				
				return definitions;
			}

			/// <summary>
			/// Gets the help topic.
			/// </summary>
			public override string HelpTopic
				{ get { return null; }}
			
	}
}

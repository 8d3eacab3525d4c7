/*
 * Defines a grid list of BusGlTransactionsREntity rows for the ListBase framework.
 * GetColumnDefinitions picks the columns, CreateSummaryForm supplies the summary form, and
 * DefaultQueryObject gives the starting query. The owner and executionOptions values held by the
 * base class are passed into every column and sort call.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using Draritix.Producer;
using Draritix.Producer.Windows.Forms;
using Draritix.Data;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using Draritix.Basics;
using Draritix.Business.Data;
namespace Draritix.Business.Windows.Forms
{
	/// <summary>List control which supports displaying a list of GlTransactionEntity instances</summary>
	public class GlTransactionList : Draritix.Producer.Windows.Forms.ListBase<BusGlTransactionsRCollection, BusGlTransactionsREntity, BusGlTransactionsRFactory, BusGlTransactionsRFields, BusGlTransactionsRRelations, BusGlTransactionsREntityInformation>
	{
		/// <summary>Gets the definition of the columns to display.</summary>
		protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
		{
			DisplayColumnDefinitionCollection fields = new DisplayColumnDefinitionCollection();

			// Checked each time the columns are built, so the partition column follows the current
			// partition selection in CacheManager.
			if (CacheManager.Current.HasMultiplePartitionsSelected)
			{
				// Added before the others so that, when shown, the partition is the leading
				// column.
				fields.Add(owner, executionOptions, BusGlTransactionsRFields.Current.gtn_partition);
			}

			fields.Add(owner, executionOptions, BusGlTransactionsRFields.Current.gtn_code);
			// Only this column is given the "date" format. The others are added without a format
			// argument.
			fields.Add(owner, executionOptions, BusGlTransactionsRFields.Current.gtn_date, format: "date");
			fields.Add(owner, executionOptions, BusGlTransactionsRFields.Current.gjl_code);
			fields.Add(owner, executionOptions, BusGlTransactionsRFields.Current.gjl_name);

			return fields;
		}

		public override string HelpTopic => null;

		/// <summary>
		/// Creates a new Form to display a summary of the rows displayed in this list.
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
		{
			return new GlTransactionSummaryForm(owner, executionOptions);
		}

		protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
		{
			// Returns null, so this list supplies no add or edit form.
			return null;
		}

		public override QueryObject DefaultQueryObject
		{
			get
			{
				// A new query is built on every get, sorted by id alone and with no filter.
				// Changes made to one returned query do not carry into the next.
				QueryObject queryObject = new QueryObject();
				queryObject.AddSort(owner, executionOptions, BusGlTransactionsRFields.Current.id);
				return queryObject;
			}
		}
	}
}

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
	/// <summary>List control which supports displaying a list of PartitionEntity instances</summary>
	public class PartitionList : Draritix.Producer.Windows.Forms.ListBase<BusPartitionsRCollection, BusPartitionsREntity, BusPartitionsRFactory, BusPartitionsRFields, BusPartitionsRRelations, BusPartitionsREntityInformation>
	{
		/// <summary>Gets the definition of the columns to display.</summary>
		protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
		{
			// This list has no partition column, because each row is itself a partition.
			DisplayColumnDefinitionCollection fields = new DisplayColumnDefinitionCollection();

			fields.Add(owner, executionOptions, BusPartitionsRFields.Current.ptn_code);
			fields.Add(owner, executionOptions, BusPartitionsRFields.Current.ptn_name);
			// The creation date is shown with the "date" display format.
			fields.Add(owner, executionOptions, BusPartitionsRFields.Current.ptn_date_created, format: "date");

			return fields;
		}

		public override string HelpTopic => null;

		/// <summary>
		/// Creates a new Form to display a summary of the rows displayed in this list.
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
		{
			return new PartitionSummaryForm(owner, executionOptions);
		}

		/// <summary>
		/// This list supplies no add or edit form.
		/// </summary>
		protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
		{
			return null;
		}

		/// <summary>
		/// Every read builds a new query object, so changing one returned object does not affect
		/// later reads.
		/// </summary>
		public override QueryObject DefaultQueryObject
		{
			get
			{
				QueryObject queryObject = new QueryObject();
				// Id is the default sort order.
				queryObject.AddSort(owner, executionOptions, BusPartitionsRFields.Current.id);
				return queryObject;
			}
		}
	}
}

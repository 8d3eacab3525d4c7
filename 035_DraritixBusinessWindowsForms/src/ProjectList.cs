/*
 * Defines a grid list of BusProjectsREntity rows, with its columns, summary form and default
 * query. The base class supplies the owner and executionOptions values used in each call here.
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
	/// <summary>List control which supports displaying a list of ProjectEntity instances</summary>
	public class ProjectList : Draritix.Producer.Windows.Forms.ListBase<BusProjectsRCollection, BusProjectsREntity, BusProjectsRFactory, BusProjectsRFields, BusProjectsRRelations, BusProjectsREntityInformation>
	{
		/// <summary>Gets the definition of the columns to display.</summary>
		protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
		{
			DisplayColumnDefinitionCollection fields = new DisplayColumnDefinitionCollection();

			// The partition column is added only when more than one partition is selected, and it
			// is re-checked each time the columns are built.
			if (CacheManager.Current.HasMultiplePartitionsSelected)
			{
				fields.Add(owner, executionOptions, BusProjectsRFields.Current.pjt_partition);
			}

			// Code and name are always shown, in this order, after any partition column.
			fields.Add(owner, executionOptions, BusProjectsRFields.Current.pjt_code);
			fields.Add(owner, executionOptions, BusProjectsRFields.Current.pjt_name);

			return fields;
		}

		public override string HelpTopic => null;

		/// <summary>
		/// Creates a new Form to display a summary of the rows displayed in this list.
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
		{
			return new ProjectSummaryForm(owner, executionOptions);
		}

		protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
		{
			// Returns null, so no add or edit form is supplied for projects.
			return null;
		}

		public override QueryObject DefaultQueryObject
		{
			get
			{
				// A new query is created on each get and sorted by id alone. Nothing is filtered,
				// so every row the base loads stays in the list.
				QueryObject queryObject = new QueryObject();
				queryObject.AddSort(owner, executionOptions, BusProjectsRFields.Current.id);
				return queryObject;
			}
		}
	}
}

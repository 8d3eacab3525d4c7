/*
 * Defines a grid list of BusOrganizationsREntity rows, with its columns, summary form and default
 * query. A partition column is added only when the cache reports that more than one partition is
 * selected. Code, name and creation date are always shown, in that order.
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
	/// <summary>List control which supports displaying a list of OrganizationEntity instances</summary>
	public class OrganizationList : Draritix.Producer.Windows.Forms.ListBase<BusOrganizationsRCollection, BusOrganizationsREntity, BusOrganizationsRFactory, BusOrganizationsRFields, BusOrganizationsRRelations, BusOrganizationsREntityInformation>
	{
		/// <summary>Gets the definition of the columns to display.</summary>
		protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
		{
			DisplayColumnDefinitionCollection fields = new DisplayColumnDefinitionCollection();

			// Read on each call, so a change in partition selection shows up the next time the
			// columns are built.
			if (CacheManager.Current.HasMultiplePartitionsSelected)
			{
				// When present, this column comes first, ahead of the code.
				fields.Add(owner, executionOptions, BusOrganizationsRFields.Current.ogn_partition);
			}

			fields.Add(owner, executionOptions, BusOrganizationsRFields.Current.ogn_code);
			fields.Add(owner, executionOptions, BusOrganizationsRFields.Current.ogn_name);
			// The creation date is the only column given the "date" format.
			fields.Add(owner, executionOptions, BusOrganizationsRFields.Current.ogn_date_created, format: "date");

			return fields;
		}

		public override string HelpTopic => null;

		/// <summary>
		/// Creates a new Form to display a summary of the rows displayed in this list.
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
		{
			return new OrganizationSummaryForm(owner, executionOptions);
		}

		protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
		{
			// Returns null, so this list offers no add or edit form.
			return null;
		}

		public override QueryObject DefaultQueryObject
		{
			get
			{
				// Each get builds a fresh query sorted by id only, with no filter applied.
				QueryObject queryObject = new QueryObject();
				queryObject.AddSort(owner, executionOptions, BusOrganizationsRFields.Current.id);
				return queryObject;
			}
		}
	}
}

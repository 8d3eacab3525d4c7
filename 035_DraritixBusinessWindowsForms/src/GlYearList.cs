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
	/// <summary>List control which supports displaying a list of GlYearEntity instances</summary>
	public class GlYearList : Draritix.Producer.Windows.Forms.ListBase<BusGlYearsRCollection, BusGlYearsREntity, BusGlYearsRFactory, BusGlYearsRFields, BusGlYearsRRelations, BusGlYearsREntityInformation>
	{
		/// <summary>Gets the definition of the columns to display.</summary>
		protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
		{
			DisplayColumnDefinitionCollection fields = new DisplayColumnDefinitionCollection();

			// The partition column comes first and only when several partitions are selected,
			// since a single partition would show the same value on every row.
			if (CacheManager.Current.HasMultiplePartitionsSelected)
			{
				fields.Add(owner, executionOptions, BusGlYearsRFields.Current.gyr_partition);
			}

			// The code is the only column besides the optional partition.
			fields.Add(owner, executionOptions, BusGlYearsRFields.Current.gyr_code);

			return fields;
		}

		public override string HelpTopic => null;

		/// <summary>
		/// Creates a new Form to display a summary of the rows displayed in this list.
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
		{
			return new GlYearSummaryForm(owner, executionOptions);
		}

		/// <summary>
		/// No add or edit form is supplied for this list.
		/// </summary>
		protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
		{
			return null;
		}

		/// <summary>
		/// Each read returns a fresh query object, so a caller's changes never leak into later
		/// reads.
		/// </summary>
		public override QueryObject DefaultQueryObject
		{
			get
			{
				QueryObject queryObject = new QueryObject();
				// Id is the default sort order.
				queryObject.AddSort(owner, executionOptions, BusGlYearsRFields.Current.id);
				return queryObject;
			}
		}
	}
}

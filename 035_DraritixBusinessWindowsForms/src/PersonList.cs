using System;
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
	/// <summary>List control which supports displaying a list of PersonEntity instances</summary>
	public class PersonList : Draritix.Producer.Windows.Forms.ListBase<BusPersonsRCollection, BusPersonsREntity, BusPersonsRFactory, BusPersonsRFields, BusPersonsRRelations, BusPersonsREntityInformation>
	{
		/// <summary>Gets the definition of the columns to display.</summary>
		protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
		{
			DisplayColumnDefinitionCollection fields = new DisplayColumnDefinitionCollection();

			// The partition column is added first, and only when several partitions are selected,
			// so rows from different partitions can be told apart.
			if (CacheManager.Current.HasMultiplePartitionsSelected)
			{
				fields.Add(owner, executionOptions, BusPersonsRFields.Current.psn_partition);
			}

			// This column uses the field named code, not a psn_-prefixed field as the other
			// columns do.
			fields.Add(owner, executionOptions, BusPersonsRFields.Current.code);
			fields.Add(owner, executionOptions, BusPersonsRFields.Current.psn_first_name);
			fields.Add(owner, executionOptions, BusPersonsRFields.Current.psn_last_name);
			// Both the birth date and the creation date use the "date" display format.
			fields.Add(owner, executionOptions, BusPersonsRFields.Current.psn_date_birth, format: "date");
			fields.Add(owner, executionOptions, BusPersonsRFields.Current.psn_date_created, format: "date");

			return fields;
		}

		public override string HelpTopic => null;

		/// <summary>
		/// Creates a new Form to display a summary of the rows displayed in this list.
		/// </summary>
		protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
		{
			return new PersonSummaryForm(owner, executionOptions);
		}

		/// <summary>
		/// This list supplies no add or edit form.
		/// </summary>
		protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
		{
			return null;
		}

		/// <summary>
		/// Binds the list to the given partition, optionally through a relation and data item.
		/// Exceptions are passed to the application error handler rather than thrown to the caller.
		/// </summary>
		public void SetDataSource(BusPartitionsREntity entity, EntityRelation relation = null, object dataItem = null)
		{
			try
			{
				SetDataSourceObject(entity, relation, dataItem);
			}
			catch (Exception ex)
			{
				ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
			}
		}

		/// <summary>
		/// A new query object is built on each read, sorted by id.
		/// </summary>
		public override QueryObject DefaultQueryObject
		{
			get
			{
				QueryObject queryObject = new QueryObject();
				queryObject.AddSort(owner, executionOptions, BusPersonsRFields.Current.id);
				return queryObject;
			}
		}

		/// <summary>
		/// Returns null when the partition or its id is null, or when an exception occurs.
		/// Otherwise it returns a query object that keeps the persons of this partition alone, with no sort added.
		/// </summary>
		public QueryObject Convert(BusPartitionsREntity source)
		{
			try
			{
				if (source == null) return null;
				if (source.id == null) return null;
				QueryObject queryObject = new QueryObject();
				queryObject.AddFilter(owner, executionOptions, BusPersonsRFields.Current.psn_partition, CompareOperator.Equals, source.ptn_code);
				return queryObject;
			}
			catch (Exception ex)
			{
				// The exception is reported and null is returned, so callers must handle a null
				// result.
				ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
				return null;
			}
		}
	}
}

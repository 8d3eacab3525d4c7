/*
 * Gives delete, update and single-entity fetch for FenladexLoggingVEntity, keyed either on lgg_id
 * or on lgg_seq, through FactoryBase. Each of the six key methods builds its own FilterObject with
 * one Filter on that field. The Filter's compare operator, logical operator and equation operation
 * are read from FilterOperatorCodes.EmbeddedDataReader.ReadInt32 and cast to their enum types. The
 * filter is then handed to the base Delete, Update or FetchSingle. Fields and relations come from
 * shared Current instances.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	///		Factory class for the creation and management of 'FenladexLoggingVEntity' instances.
	///	</summary>
	public class FenladexLoggingVFactory : FactoryBase<FenladexLoggingVEntity, FenladexLoggingVCollection, FenladexLoggingVFields, FenladexLoggingVRelations>
	{
		#region Class Member Declarations

		/// <summary>
		///		Constructs an instance of the 'FenladexLoggingVFactory' class.
		///	</summary>
		public FenladexLoggingVFactory() : base()
		{
			// Nothing is done beyond the base constructor.
			return;
		}

		#endregion

		#region Key based methods

		/// <summary>
		///		Deletes an existing 'FenladexLoggingVEntity' object.
		///	</summary>

		public int DeleteUsingPK(decimal? lgg_id)
		{
			// The filter is local to this call, so repeated deletes never share conditions.
			FilterObject filter = new FilterObject();
			// Compares EntityFields.lgg_id with lgg_id, using operator values read for 206808,
			// 206812 and 206816. A null key is passed into the Filter unchanged.
			Filter targetFilter = filter.Add(new Filter(EntityFields.lgg_id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206808), lgg_id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206812), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206816)));
			// Delete's boolean argument is a non-zero test on the value read for 206820. The base
			// method's int result is returned as it is.
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206820) != 0);
		}

		/// <summary>
		///		Updates an existing 'FenladexLoggingVEntity' object.
		///	</summary>

		public int UpdateUsingPK(decimal? lgg_id, FenladexLoggingVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.lgg_id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206824), lgg_id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206828), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206832)));
			// The update gets newEntity plus a boolean that is true only when the value read for
			// 206836 is non-zero.
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206836) != 0);
		}

		/// <summary>
		///		Returns a 'FenladexLoggingVEntity' object, which can be used to perform related actions.
		///	</summary>

		public FenladexLoggingVEntity FetchUsingPK(decimal? lgg_id)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.lgg_id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206840), lgg_id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206844), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206848)));
			// Returns FetchSingle's result for the lgg_id filter, so the no-match and many-match
			// cases follow FactoryBase.
			return FetchSingle(filter);
		}

		/// <summary>
		/// Same steps as DeleteUsingPK, with the condition on lgg_seq and its own read arguments
		/// from 206852.
		/// </summary>
		public int DeleteUsingNK(decimal? lgg_seq)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.lgg_seq, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206852), lgg_seq, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206856), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206860)));
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206864) != 0);
		}

		/// <summary>
		/// Update by lgg_seq. The value read for 206880 decides the boolean passed to Update.
		/// </summary>
		public int UpdateUsingNK(decimal? lgg_seq, FenladexLoggingVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.lgg_seq, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206868), lgg_seq, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206872), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206876)));
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206880) != 0);
		}

		/// <summary>
		/// Fetch by lgg_seq with a single-condition filter.
		/// </summary>
		public FenladexLoggingVEntity FetchUsingNK(decimal? lgg_seq)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.lgg_seq, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206884), lgg_seq, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206888), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206892)));
			return FetchSingle(filter);
		}

		#endregion

		/// <summary>
		///		Creates a new 'FenladexLoggingVEntity' instance.
		///	</summary>

		public override FenladexLoggingVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// A new entity is built from the given point in time, field list and value list on
			// every call.
			return new FenladexLoggingVEntity(pointInTime, fields, values);
		}

		/// <summary>
		///		Type safe property to access fields.
		///	</summary>

		public override FenladexLoggingVFields EntityFields
		{
			// The fields definition is shared through FenladexLoggingVFields.Current.
			get { return FenladexLoggingVFields.Current; }
		}

		/// <summary>
		///		Type safe property to access relations.
		///	</summary>

		public override FenladexLoggingVRelations Relations
		{
			// Relations come from the shared FenladexLoggingVRelations.Current instance.
			get { return FenladexLoggingVRelations.Current; }
		}
	}
}

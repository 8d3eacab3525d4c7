/*
 * Gives key-based delete, update and single-entity fetch for FenladexLicensesVEntity on top of
 * FactoryBase. Each key method builds a new FilterObject holding one Filter on one field (Id,
 * lce_seq or lce_orig_system_reference). The filter's compare operator, logical operator and
 * equation operation are read as integers from FilterOperatorCodes.EmbeddedDataReader and cast to
 * those enum types. The filter then goes to the base Delete, Update or FetchSingle. Field
 * definitions and relations come from the shared Current instances, CreateEntity builds entities
 * from field and value lists, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	///		Factory class for the creation and management of 'FenladexLicensesVEntity' instances.
	///	</summary>
	public class FenladexLicensesVFactory : FactoryBase<FenladexLicensesVEntity, FenladexLicensesVCollection, FenladexLicensesVFields, FenladexLicensesVRelations>
	{
		#region Class Member Declarations

		/// <summary>
		///		Constructs an instance of the 'FenladexLicensesVFactory' class.
		///	</summary>
		public FenladexLicensesVFactory() : base()
		{
			// The body adds nothing beyond base construction, so any setup the factory needs
			// happens in FactoryBase.
			return;
		}

		#endregion

		#region Key based methods

		/// <summary>
		///		Deletes an existing 'FenladexLicensesVEntity' object.
		///	</summary>

		public int DeleteUsingPK(decimal? lce_id)
		{
			// A new FilterObject is made on every call, so conditions from earlier calls never
			// carry over into this one.
			FilterObject filter = new FilterObject();
			// Compares EntityFields.Id with lce_id, not a field named after the parameter. The
			// three operator values come from ReadInt32 with the arguments 206676, 206680 and
			// 206684, which step by 4. A null lce_id is put into the Filter as it is.
			Filter targetFilter = filter.Add(new Filter(EntityFields.Id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206676), lce_id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206680), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206684)));
			// The boolean passed to Delete is true when the value read for 206688 is non-zero and
			// false when it is zero. The int from the base Delete is returned unchanged.
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206688) != 0);
		}

		/// <summary>
		///		Updates an existing 'FenladexLicensesVEntity' object.
		///	</summary>

		public int UpdateUsingPK(decimal? lce_id, FenladexLicensesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// Same filter shape as the delete by Id, but it reads its own arguments (206692 to
			// 206700), so no operator value is shared between the two methods.
			Filter targetFilter = filter.Add(new Filter(EntityFields.Id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206692), lce_id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206696), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206700)));
			// newEntity goes with the filter to the base Update, and the boolean comes from the
			// same non-zero test as in the delete.
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206704) != 0);
		}

		/// <summary>
		///		Returns a 'FenladexLicensesVEntity' object, which can be used to perform related actions.
		///	</summary>

		public FenladexLicensesVEntity FetchUsingPK(decimal? lce_id)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.Id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206708), lce_id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206712), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206716)));
			// FetchSingle gets the one-condition filter, and its result is returned as it is; what
			// happens with no match or several matches is decided in FactoryBase.
			return FetchSingle(filter);
		}

		/// <summary>
		/// Built like DeleteUsingPK, but the condition is on the lce_seq field instead of Id.
		/// </summary>
		public int DeleteUsingNK(decimal? lce_seq)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.lce_seq, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206720), lce_seq, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206724), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206728)));
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206732) != 0);
		}

		/// <summary>
		/// Update keyed on lce_seq. Its read arguments run from 206736 to 206748, with the last one
		/// turned into the boolean for Update.
		/// </summary>
		public int UpdateUsingNK(decimal? lce_seq, FenladexLicensesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.lce_seq, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206736), lce_seq, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206740), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206744)));
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206748) != 0);
		}

		/// <summary>
		/// Fetches by lce_seq and returns whatever FetchSingle yields for that filter.
		/// </summary>
		public FenladexLicensesVEntity FetchUsingNK(decimal? lce_seq)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.lce_seq, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206752), lce_seq, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206756), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206760)));
			return FetchSingle(filter);
		}

		/// <summary>
		/// The string lce_orig_system_reference is put into the Filter as the compared value, with
		/// no trimming or case change here.
		/// </summary>
		public int DeleteUsingUkOrig(string lce_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.lce_orig_system_reference, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206764), lce_orig_system_reference, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206768), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206772)));
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206776) != 0);
		}

		/// <summary>
		/// Update keyed on lce_orig_system_reference, with the same steps as the other update
		/// methods.
		/// </summary>
		public int UpdateUsingUkOrig(string lce_orig_system_reference, FenladexLicensesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.lce_orig_system_reference, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206780), lce_orig_system_reference, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206784), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206788)));
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206792) != 0);
		}

		/// <summary>
		/// Fetch keyed on lce_orig_system_reference; its read arguments end at 206804.
		/// </summary>
		public FenladexLicensesVEntity FetchUsingUkOrig(string lce_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.lce_orig_system_reference, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206796), lce_orig_system_reference, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206800), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206804)));
			return FetchSingle(filter);
		}

		#endregion

		/// <summary>
		///		Creates a new 'FenladexLicensesVEntity' instance.
		///	</summary>

		public override FenladexLicensesVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Each call makes a new entity, handing pointInTime, fields and values straight to its
			// constructor with no caching or checks here.
			return new FenladexLicensesVEntity(pointInTime, fields, values);
		}

		/// <summary>
		///		Type safe property to access fields.
		///	</summary>

		public override FenladexLicensesVFields EntityFields
		{
			// The fields definition is shared through FenladexLicensesVFields.Current, not created
			// per factory.
			get { return FenladexLicensesVFields.Current; }
		}

		/// <summary>
		///		Type safe property to access relations.
		///	</summary>

		public override FenladexLicensesVRelations Relations
		{
			// Relations come from the shared FenladexLicensesVRelations.Current instance.
			get { return FenladexLicensesVRelations.Current; }
		}
	}
}

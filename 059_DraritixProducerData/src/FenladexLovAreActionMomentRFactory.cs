/*
 * Gives delete, update and single-entity fetch for FenladexLovAreActionMomentREntity through
 * FactoryBase, with every key method filtering on the string field code. The PK and NK method
 * pairs build the same one-Filter FilterObject on code. They differ only in the ReadInt32
 * arguments used to get the compare operator, logical operator, equation operation and the boolean
 * for Delete and Update. Each filter is passed to the base Delete, Update or FetchSingle. Fields
 * and relations come from the shared Current instances.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	///		Factory class for the creation and management of 'FenladexLovAreActionMomentREntity' instances.
	///	</summary>
	public class FenladexLovAreActionMomentRFactory : FactoryBase<FenladexLovAreActionMomentREntity, FenladexLovAreActionMomentRCollection, FenladexLovAreActionMomentRFields, FenladexLovAreActionMomentRRelations>
	{
		#region Class Member Declarations

		/// <summary>
		///		Constructs an instance of the 'FenladexLovAreActionMomentRFactory' class.
		///	</summary>
		public FenladexLovAreActionMomentRFactory() : base()
		{
			// Construction is left entirely to FactoryBase.
			return;
		}

		#endregion

		#region Key based methods

		/// <summary>
		///		Deletes an existing 'FenladexLovAreActionMomentREntity' object.
		///	</summary>

		public int DeleteUsingPK(string code)
		{
			// A new FilterObject on each call keeps this delete's condition apart from those of
			// other calls.
			FilterObject filter = new FilterObject();
			// The code string is the compared value as given, and a null or empty code is not
			// checked here. The operator values come from ReadInt32 with 206896, 206900 and
			// 206904.
			Filter targetFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206896), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206900), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206904)));
			// The value read for 206908 gives true when non-zero and false when zero. Delete's int
			// result is returned unchanged.
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206908) != 0);
		}

		/// <summary>
		///		Updates an existing 'FenladexLovAreActionMomentREntity' object.
		///	</summary>

		public int UpdateUsingPK(string code, FenladexLovAreActionMomentREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206912), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206916), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206920)));
			// Passes the code filter and newEntity to the base Update, with the boolean read for
			// 206924.
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206924) != 0);
		}

		/// <summary>
		///		Returns a 'FenladexLovAreActionMomentREntity' object, which can be used to perform related actions.
		///	</summary>

		public FenladexLovAreActionMomentREntity FetchUsingPK(string code)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206928), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206932), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206936)));
			// Whatever FetchSingle yields for the code filter is returned; how it handles no match
			// or several matches is decided in FactoryBase.
			return FetchSingle(filter);
		}

		/// <summary>
		/// Filters on the same code field as DeleteUsingPK, but reads its operator values with the
		/// arguments 206940 to 206948.
		/// </summary>
		public int DeleteUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206940), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206944), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206948)));
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206952) != 0);
		}

		/// <summary>
		/// Same code-field filter as UpdateUsingPK, with its own arguments 206956 to 206968.
		/// </summary>
		public int UpdateUsingNK(string code, FenladexLovAreActionMomentREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206956), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206960), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206964)));
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206968) != 0);
		}

		/// <summary>
		/// Fetch on the code field, using the read arguments 206972 to 206980.
		/// </summary>
		public FenladexLovAreActionMomentREntity FetchUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206972), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206976), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206980)));
			return FetchSingle(filter);
		}
		#endregion

		/// <summary>
		///		Creates a new 'FenladexLovAreActionMomentREntity' instance.
		///	</summary>

		public override FenladexLovAreActionMomentREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Builds a new entity each time from pointInTime, fields and values, without caching
			// or checks.
			return new FenladexLovAreActionMomentREntity(pointInTime, fields, values);
		}

		/// <summary>
		///		Type safe property to access fields.
		///	</summary>

		public override FenladexLovAreActionMomentRFields EntityFields
		{
			// The fields definition is shared through FenladexLovAreActionMomentRFields.Current.
			get { return FenladexLovAreActionMomentRFields.Current; }
		}

		/// <summary>
		///		Type safe property to access relations.
		///	</summary>

		public override FenladexLovAreActionMomentRRelations Relations
		{
			// Relations come from the shared FenladexLovAreActionMomentRRelations.Current instance.
			get { return FenladexLovAreActionMomentRRelations.Current; }
		}
	}
}

/*
 * Gives delete, update and single-entity fetch for FenladexLovAreActionREntity through
 * FactoryBase, keyed on the string field code. Both the PK and the NK methods put one Filter on
 * code into a new FilterObject. Its compare operator, logical operator and equation operation are
 * cast from integers read through FilterOperatorCodes.EmbeddedDataReader.ReadInt32, and the filter
 * goes to the base Delete, Update or FetchSingle. Fields and relations come from the shared
 * Current instances.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	///		Factory class for the creation and management of 'FenladexLovAreActionREntity' instances.
	///	</summary>
	public class FenladexLovAreActionRFactory : FactoryBase<FenladexLovAreActionREntity, FenladexLovAreActionRCollection, FenladexLovAreActionRFields, FenladexLovAreActionRRelations>
	{
		#region Class Member Declarations

		/// <summary>
		///		Constructs an instance of the 'FenladexLovAreActionRFactory' class.
		///	</summary>
		public FenladexLovAreActionRFactory() : base()
		{
			// No work here beyond what FactoryBase's constructor does.
			return;
		}

		#endregion

		#region Key based methods

		/// <summary>
		///		Deletes an existing 'FenladexLovAreActionREntity' object.
		///	</summary>

		public int DeleteUsingPK(string code)
		{
			// Each delete starts from an empty FilterObject, so conditions from other calls never
			// mix in.
			FilterObject filter = new FilterObject();
			// EntityFields.code is compared with the code argument as given. The operators come
			// from the values read for 206984, 206988 and 206992.
			Filter targetFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206984), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206988), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206992)));
			// The boolean for Delete is true only when the value read for 206996 is non-zero. The
			// int from Delete is returned unchanged.
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(206996) != 0);
		}

		/// <summary>
		///		Updates an existing 'FenladexLovAreActionREntity' object.
		///	</summary>

		public int UpdateUsingPK(string code, FenladexLovAreActionREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207000), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207004), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207008)));
			// newEntity and the code filter go to Update, with a boolean that is a non-zero test
			// on the value read for 207012.
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207012) != 0);
		}

		/// <summary>
		///		Returns a 'FenladexLovAreActionREntity' object, which can be used to perform related actions.
		///	</summary>

		public FenladexLovAreActionREntity FetchUsingPK(string code)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207016), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207020), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207024)));
			// FetchSingle's result for the code filter is returned as it is.
			return FetchSingle(filter);
		}

		/// <summary>
		/// The same code-field filter as DeleteUsingPK, with read arguments 207028 to 207040.
		/// </summary>
		public int DeleteUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207028), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207032), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207036)));
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207040) != 0);
		}

		/// <summary>
		/// Same shape as UpdateUsingPK on the code field, reading 207044 to 207056.
		/// </summary>
		public int UpdateUsingNK(string code, FenladexLovAreActionREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207044), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207048), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207052)));
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207056) != 0);
		}

		/// <summary>
		/// Fetch on code, with the operator values read for 207060, 207064 and 207068.
		/// </summary>
		public FenladexLovAreActionREntity FetchUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			Filter targetFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207060), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207064), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(207068)));
			return FetchSingle(filter);
		}
		#endregion

		/// <summary>
		///		Creates a new 'FenladexLovAreActionREntity' instance.
		///	</summary>

		public override FenladexLovAreActionREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// A new entity is made per call from the supplied point in time, fields and values.
			return new FenladexLovAreActionREntity(pointInTime, fields, values);
		}

		/// <summary>
		///		Type safe property to access fields.
		///	</summary>

		public override FenladexLovAreActionRFields EntityFields
		{
			// The fields definition is shared through FenladexLovAreActionRFields.Current.
			get { return FenladexLovAreActionRFields.Current; }
		}

		/// <summary>
		///		Type safe property to access relations.
		///	</summary>

		public override FenladexLovAreActionRRelations Relations
		{
			// Relations come from the shared FenladexLovAreActionRRelations.Current instance.
			get { return FenladexLovAreActionRRelations.Current; }
		}
	}
}

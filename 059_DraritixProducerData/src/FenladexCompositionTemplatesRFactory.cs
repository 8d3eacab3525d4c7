using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data {
	/// <summary>
	/// Factory to fetch, update and delete FenladexCompositionTemplatesREntity rows.
	/// </summary>
	public class FenladexCompositionTemplatesRFactory : FactoryBase<FenladexCompositionTemplatesREntity, FenladexCompositionTemplatesRCollection, FenladexCompositionTemplatesRFields, FenladexCompositionTemplatesRRelations> {
		/// <summary>Deletes rows which are matched by the primary key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int DeleteUsingPK(decimal? id)
		{
			// The compare, logical and equation operators are not literals here. Each is read as a
			// 32-bit value from FilterOperatorCodes.EmbeddedDataReader at its own offset, and the
			// value is cast to the framework enum.
			FilterObject filter = new FilterObject();
			// Offsets step by 4, one Int32 per read. Each method uses its own run of four offsets,
			// 202612 to 202624 here, and the next method starts at 202628. An edited or copied
			// line must keep the offset that belongs to its slot.
			Filter filterId = filter.Add(new Filter(EntityFields.id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202612), id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202616), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202620)));
			// The fourth read is turned into the flag passed to Delete: any nonzero stored value
			// gives true and zero gives false. The returned count can be zero when nothing matches
			// the id.
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202624) != 0);
		}
		/// <summary>Updates rows which are matched by the primary key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int UpdateUsingPK(decimal? id, FenladexCompositionTemplatesREntity newEntity)
		{
			// Same filter shape as DeleteUsingPK, but built from offsets 202628 to 202640 rather
			// than the delete's run, so the two methods can differ only through the stored values.
			FilterObject filter = new FilterObject();
			Filter filterId = filter.Add(new Filter(EntityFields.id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202628), id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202632), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202636)));
			// The flag comes from a nonzero test on the last read of this block. Update applies
			// newEntity to every row the filter matches.
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202640) != 0);
		}
		/// <summary>Fetches the row which is matched by the primary key fields passed in.</summary>
		/// <returns>The matching entity.</returns>
		public FenladexCompositionTemplatesREntity FetchUsingPK(decimal? id)
		{
			// The fetch reads only three offsets, 202644 to 202652, because FetchSingle takes no
			// flag.
			FilterObject filter = new FilterObject();
			Filter filterId = filter.Add(new Filter(EntityFields.id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202644), id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202648), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202652)));
			// id is nullable and goes into the filter unchanged. How a null id is compared depends
			// on the stored operator and on the framework.
			return FetchSingle(filter);
		}
		/// <summary>Deletes rows which are matched by the unique key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int DeleteUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			// The code key has a single field, so the filter holds one entry, as the id variant
			// does. Its operators come from offsets 202656 to 202664.
			Filter filterCode = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202656), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202660), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202664)));
			// The flag comes from a nonzero test on offset 202668.
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202668) != 0);
		}
		/// <summary>Updates rows which are matched by the unique key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int UpdateUsingNK(string code, FenladexCompositionTemplatesREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// Offsets 202672 to 202680 are used for this filter, and 202684 for the update flag.
			Filter filterCode = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202672), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202676), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202680)));
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202684) != 0);
		}
		/// <summary>Fetches the row which is matched by the unique key fields passed in.</summary>
		/// <returns>The matching entity.</returns>
		public FenladexCompositionTemplatesREntity FetchUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			// Offsets 202688 to 202696 are used here. This run ends the block for this class, and
			// the next factory continues at 202700.
			Filter filterCode = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202688), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202692), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202696)));
			return FetchSingle(filter);
		}
		/// <summary>Creates a new type specific entity object.</summary>
		public override FenladexCompositionTemplatesREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Called by the base factory to turn a row's field definitions and values into this
			// entity type. pointInTime is passed through as given.
			return new FenladexCompositionTemplatesREntity(pointInTime, fields, values);
		}
		/// <summary>Gets the static fields instance of FenladexCompositionTemplatesREntity.</summary>
		public override FenladexCompositionTemplatesRFields EntityFields
		{
			get { return FenladexCompositionTemplatesRFields.Current; }
		}
		/// <summary>Gets the static relations instance of FenladexCompositionTemplatesREntity.</summary>
		public override FenladexCompositionTemplatesRRelations Relations
		{
			get { return FenladexCompositionTemplatesRRelations.Current; }
		}
	}
}

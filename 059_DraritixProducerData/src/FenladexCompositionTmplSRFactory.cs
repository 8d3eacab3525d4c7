using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data {
	/// <summary>
	/// Factory to fetch, update and delete FenladexCompositionTmplSREntity rows.
	/// </summary>
	public class FenladexCompositionTmplSRFactory : FactoryBase<FenladexCompositionTmplSREntity, FenladexCompositionTmplSRCollection, FenladexCompositionTmplSRFields, FenladexCompositionTmplSRRelations> {
		/// <summary>Deletes rows which are matched by the primary key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int DeleteUsingPK(decimal? id)
		{
			FilterObject filter = new FilterObject();
			// This factory reads its operators from the run that starts at 202700, straight after
			// the templates factory ends at 202696. Each Int32 read advances the offset by 4.
			Filter filterId = filter.Add(new Filter(EntityFields.id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202700), id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202704), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202708)));
			// The delete flag is true for any nonzero stored value at offset 202712.
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202712) != 0);
		}
		/// <summary>Updates rows which are matched by the primary key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int UpdateUsingPK(decimal? id, FenladexCompositionTmplSREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// Offsets 202716 to 202724 are used for the id filter of the update.
			Filter filterId = filter.Add(new Filter(EntityFields.id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202716), id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202720), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202724)));
			// Every row that matches the filter receives newEntity. The flag is read from offset
			// 202728.
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202728) != 0);
		}
		/// <summary>Fetches the row which is matched by the primary key fields passed in.</summary>
		/// <returns>The matching entity.</returns>
		public FenladexCompositionTmplSREntity FetchUsingPK(decimal? id)
		{
			FilterObject filter = new FilterObject();
			// FetchSingle takes no flag, so only three offsets are read, 202732 to 202740.
			Filter filterId = filter.Add(new Filter(EntityFields.id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202732), id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202736), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202740)));
			return FetchSingle(filter);
		}
		/// <summary>Deletes rows which are matched by the unique key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int DeleteUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			// The code filter draws on offsets 202744 to 202752, and the flag is read from 202756.
			Filter filterCode = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202744), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202748), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202752)));
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202756) != 0);
		}
		/// <summary>Updates rows which are matched by the unique key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int UpdateUsingNK(string code, FenladexCompositionTmplSREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// Offsets 202760 to 202772 cover this update: three operators, then the flag.
			Filter filterCode = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202760), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202764), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202768)));
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202772) != 0);
		}
		/// <summary>Fetches the row which is matched by the unique key fields passed in.</summary>
		/// <returns>The matching entity.</returns>
		public FenladexCompositionTmplSREntity FetchUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			// Offsets 202776 to 202784 end this class's block. The contents factory continues at
			// 202788.
			Filter filterCode = filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202776), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202780), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202784)));
			return FetchSingle(filter);
		}
		/// <summary>Creates a new type specific entity object.</summary>
		public override FenladexCompositionTmplSREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// The base factory calls this to build each row of this entity type from its field
			// definitions and values.
			return new FenladexCompositionTmplSREntity(pointInTime, fields, values);
		}
		/// <summary>Gets the static fields instance of FenladexCompositionTmplSREntity.</summary>
		public override FenladexCompositionTmplSRFields EntityFields
		{
			get { return FenladexCompositionTmplSRFields.Current; }
		}
		/// <summary>Gets the static relations instance of FenladexCompositionTmplSREntity.</summary>
		public override FenladexCompositionTmplSRRelations Relations
		{
			get { return FenladexCompositionTmplSRRelations.Current; }
		}
	}
}

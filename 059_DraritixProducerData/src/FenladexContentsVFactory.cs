/*
 * Fetches, updates and deletes rows of the FenladexContentsV entity by three keys: the ctt_id
 * column, the four columns apn_code, tbe_code, tcn_name and ctt_ref_key together, and
 * ctt_orig_system_reference. Each key method takes the same path. It builds a fresh FilterObject
 * and adds one Filter per key column, reading that filter's compare, logical and equation
 * operators from FilterOperatorCodes.EmbeddedDataReader at fixed offsets. It then hands the filter
 * to the inherited Delete, Update or FetchSingle. The column handles come from the EntityFields
 * override, so every key method depends on it returning the shared fields instance.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data {
	/// <summary>
	/// Factory to fetch, update and delete FenladexContentsVEntity rows.
	/// </summary>
	public class FenladexContentsVFactory : FactoryBase<FenladexContentsVEntity, FenladexContentsVCollection, FenladexContentsVFields, FenladexContentsVRelations> {
		/// <summary>Deletes rows which are matched by the primary key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int DeleteUsingPK(decimal? ctt_id)
		{
			// A new FilterObject is made on every call, so no filter state is kept on the factory
			// between requests.
			FilterObject filter = new FilterObject();
			// The operators are read from the embedded reader, not written as literals. Each call
			// site has its own offsets, rising by four per Int32 read (202788, 202792, 202796
			// here), so changing an offset changes which stored value this filter gets. ctt_id is
			// passed on as given, with no null check, so a null key reaches the Filter unchanged.
			Filter filterCttId = filter.Add(new Filter(EntityFields.ctt_id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202788), ctt_id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202792), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202796)));
			// The second argument to Delete is true only when the Int32 stored at offset 202800 is
			// nonzero. The stored value decides this flag, not this method. The returned row count
			// comes straight from the base Delete.
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202800) != 0);
		}
		/// <summary>Updates rows which are matched by the primary key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int UpdateUsingPK(decimal? ctt_id, FenladexContentsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterCttId = filter.Add(new Filter(EntityFields.ctt_id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202804), ctt_id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202808), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202812)));
			// Uses the same filter shape as the delete by ctt_id, with its own offsets 202804 to
			// 202816. newEntity supplies the new values, and the count is what the base Update
			// returns.
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202816) != 0);
		}
		/// <summary>Fetches the row which is matched by the primary key fields passed in.</summary>
		/// <returns>The matching entity.</returns>
		public FenladexContentsVEntity FetchUsingPK(decimal? ctt_id)
		{
			FilterObject filter = new FilterObject();
			Filter filterCttId = filter.Add(new Filter(EntityFields.ctt_id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202820), ctt_id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202824), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202828)));
			// The result is whatever FetchSingle returns for this filter. This method adds no
			// handling of its own for no match or several matches.
			return FetchSingle(filter);
		}
		/// <summary>Deletes rows which are matched by the unique key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int DeleteUsingNK(string apn_code, string tbe_code, string tcn_name, decimal? ctt_ref_key)
		{
			FilterObject filter = new FilterObject();
			// The four key columns are added in the order apn_code, tbe_code, tcn_name,
			// ctt_ref_key, and each carries its own logical operator read from the table. How the
			// four conditions combine depends on those stored values and on FilterObject, so
			// reordering the adds may change the built condition.
			Filter filterApnCode = filter.Add(new Filter(EntityFields.apn_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202832), apn_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202836), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202840)));
			Filter filterTbeCode = filter.Add(new Filter(EntityFields.tbe_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202844), tbe_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202848), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202852)));
			Filter filterTcnName = filter.Add(new Filter(EntityFields.tcn_name, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202856), tcn_name, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202860), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202864)));
			Filter filterCttRefKey = filter.Add(new Filter(EntityFields.ctt_ref_key, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202868), ctt_ref_key, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202872), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202876)));
			// This method reads thirteen values at offsets 202832 through 202880: three operators
			// for each of the four columns, then one for the delete flag.
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202880) != 0);
		}
		/// <summary>Updates rows which are matched by the unique key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int UpdateUsingNK(string apn_code, string tbe_code, string tcn_name, decimal? ctt_ref_key, FenladexContentsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterApnCode = filter.Add(new Filter(EntityFields.apn_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202884), apn_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202888), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202892)));
			Filter filterTbeCode = filter.Add(new Filter(EntityFields.tbe_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202896), tbe_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202900), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202904)));
			Filter filterTcnName = filter.Add(new Filter(EntityFields.tcn_name, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202908), tcn_name, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202912), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202916)));
			Filter filterCttRefKey = filter.Add(new Filter(EntityFields.ctt_ref_key, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202920), ctt_ref_key, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202924), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202928)));
			// Mirrors the four-column delete, using offsets 202884 through 202932. All four key
			// values must be supplied; a null one is passed into its Filter as is.
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202932) != 0);
		}
		/// <summary>Fetches the row which is matched by the unique key fields passed in.</summary>
		/// <returns>The matching entity.</returns>
		public FenladexContentsVEntity FetchUsingNK(string apn_code, string tbe_code, string tcn_name, decimal? ctt_ref_key)
		{
			FilterObject filter = new FilterObject();
			Filter filterApnCode = filter.Add(new Filter(EntityFields.apn_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202936), apn_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202940), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202944)));
			Filter filterTbeCode = filter.Add(new Filter(EntityFields.tbe_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202948), tbe_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202952), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202956)));
			Filter filterTcnName = filter.Add(new Filter(EntityFields.tcn_name, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202960), tcn_name, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202964), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202968)));
			Filter filterCttRefKey = filter.Add(new Filter(EntityFields.ctt_ref_key, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202972), ctt_ref_key, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202976), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202980)));
			// Reads twelve values at offsets 202936 through 202980, three per column. There is no
			// flag read here because FetchSingle takes only the filter.
			return FetchSingle(filter);
		}
		/// <summary>Deletes rows which are matched by the unique key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int DeleteUsingUkOrig(string ctt_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			// The third key is the single column ctt_orig_system_reference, so one Filter is
			// enough. It reads offsets 202984 to 202992 for the operators and 202996 for the
			// delete flag.
			Filter filterCttOrigSystemReference = filter.Add(new Filter(EntityFields.ctt_orig_system_reference, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202984), ctt_orig_system_reference, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202988), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202992)));
			return Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(202996) != 0);
		}
		/// <summary>Updates rows which are matched by the unique key fields passed in.</summary>
		/// <returns>Amount of rows affected.</returns>
		public int UpdateUsingUkOrig(string ctt_orig_system_reference, FenladexContentsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterCttOrigSystemReference = filter.Add(new Filter(EntityFields.ctt_orig_system_reference, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203000), ctt_orig_system_reference, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203004), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203008)));
			// Same single-column filter as the delete by ctt_orig_system_reference, with offsets
			// 203000 to 203012. The last value again becomes the boolean passed to Update.
			return Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203012) != 0);
		}
		/// <summary>Fetches the row which is matched by the unique key fields passed in.</summary>
		/// <returns>The matching entity.</returns>
		public FenladexContentsVEntity FetchUsingUkOrig(string ctt_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter filterCttOrigSystemReference = filter.Add(new Filter(EntityFields.ctt_orig_system_reference, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203016), ctt_orig_system_reference, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203020), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203024)));
			// Uses offsets 203016 to 203024, with no flag read. Like the other fetches, it returns
			// the FetchSingle result unchanged.
			return FetchSingle(filter);
		}
		/// <summary>Creates a new type specific entity object.</summary>
		public override FenladexContentsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Builds the typed entity from the point in time, the field definitions and the
			// values, passing both lists on as given.
			return new FenladexContentsVEntity(pointInTime, fields, values);
		}
		/// <summary>Gets the static fields instance of FenladexContentsVEntity.</summary>
		public override FenladexContentsVFields EntityFields
		{
			// Returns the shared Current instance instead of a new object, so every Filter built
			// above refers to the same field objects.
			get { return FenladexContentsVFields.Current; }
		}
		/// <summary>Gets the static relations instance of FenladexContentsVEntity.</summary>
		public override FenladexContentsVRelations Relations
		{
			// Returns the shared Current relations instance, in the same way EntityFields returns
			// the shared fields.
			get { return FenladexContentsVRelations.Current; }
		}
	}
}

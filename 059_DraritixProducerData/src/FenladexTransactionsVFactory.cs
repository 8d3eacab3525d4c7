using System;
using System.Collections.Generic;

using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{


/// <summary> Represents the factory to create new FenladexTransactionsVCollection objects. </summary>
public class FenladexTransactionsVFactory : FactoryBase<FenladexTransactionsVEntity, FenladexTransactionsVCollection, FenladexTransactionsVFields, FenladexTransactionsVRelations>
{
	/// <summary> The name of the table that the factory reads, which the privileges on it are named by.</summary>
	public static string DefaultTableName => FenladexTransactionsVFields.Current.TableName;

	/// <summary> CTor</summary>
	public FenladexTransactionsVFactory()
	{
		// empty
	}
	/// <summary>
	/// Deletes entity data using the primary key as the search criterium. 
	/// </summary>
	/// <returns>The number of deleted entities</returns>
	public int DeleteUsingPK( Nullable<Decimal> tan_id )
	{
		// Transactions use tan_id as the primary key; the operators are read from embedded data at
		// offsets unique to this method.
		FilterObject toReturn = new FilterObject();
		// Only the side effect of adding the filter to toReturn matters; the local filter variable
		// is not read again.
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.tan_id, (CompareOperator)EmbeddedDataReader.ReadInt32(212456), tan_id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212460), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212464) ));
		// A nonzero embedded value makes the delete flag true, and zero makes it false.
		return base.Delete( toReturn, EmbeddedDataReader.ReadInt32(212468) != 0 );
	}

	/// <summary>
	/// Updates entity data using the primary key as the search criterium. 
	/// </summary>
	/// <returns>The number of updated entities</returns>
	public int UpdateUsingPK( Nullable<Decimal> tan_id, FenladexTransactionsVEntity newEntity )
	{
		// The update targets the row whose tan_id equals the given value under the embedded
		// compare operator.
		FilterObject toReturn = new FilterObject();
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.tan_id, (CompareOperator)EmbeddedDataReader.ReadInt32(212472), tan_id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212476), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212480) ));
		// The returned count may be zero when no row matches; callers should check it rather than
		// assume success.
		return base.Update( toReturn, newEntity, EmbeddedDataReader.ReadInt32(212484) != 0  );
	}

	/// <summary>
	/// Obtains a filled entity using the primary key as the search criterium. 
	/// </summary>
	public FenladexTransactionsVEntity FetchUsingPK( Nullable<Decimal> tan_id )
	{
		FilterObject toReturn = new FilterObject();
		// A null tan_id goes straight into the filter; the result then depends on how the embedded
		// operator treats null.
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.tan_id, (CompareOperator)EmbeddedDataReader.ReadInt32(212488), tan_id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212492), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212496) ));
		return base.FetchSingle( toReturn );
	}

	/// <summary>
	/// Deletes entity data using the natural key as the search criterium. 
	/// </summary>
	/// <returns>The number of deleted entities</returns>
	public int DeleteUsingNK( Nullable<Decimal> tan_transaction_number )
	{
		FilterObject toReturn = new FilterObject();
		// The natural key is tan_transaction_number, a decimal distinct from tan_id; mixing the
		// two selects different rows.
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.tan_transaction_number, (CompareOperator)EmbeddedDataReader.ReadInt32(212500), tan_transaction_number, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212504), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212508) ));
		// If transaction numbers repeat, this can delete several rows, and the count returned says
		// how many.
		return base.Delete( toReturn, EmbeddedDataReader.ReadInt32(212512) != 0 );
	}

	/// <summary>
	/// Updates entity data using the natural key as the search criterium. 
	/// </summary>
	/// <returns>The number of updated entities</returns>
	public int UpdateUsingNK( Nullable<Decimal> tan_transaction_number, FenladexTransactionsVEntity newEntity )
	{
		FilterObject toReturn = new FilterObject();
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.tan_transaction_number, (CompareOperator)EmbeddedDataReader.ReadInt32(212516), tan_transaction_number, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212520), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212524) ));
		// The flag is true exactly when the embedded int at this offset is nonzero.
		return base.Update( toReturn, newEntity, EmbeddedDataReader.ReadInt32(212528) != 0  );
	}

	/// <summary>
	/// Obtains a filled entity using the natural key as the search criterium. 
	/// </summary>
	public FenladexTransactionsVEntity FetchUsingNK( Nullable<Decimal> tan_transaction_number )
	{
		FilterObject toReturn = new FilterObject();
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.tan_transaction_number, (CompareOperator)EmbeddedDataReader.ReadInt32(212532), tan_transaction_number, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212536), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212540) ));
		// FetchSingle returns one entity, so the transaction number is expected to identify at
		// most one row.
		return base.FetchSingle( toReturn );
	}
	
	/// <summary>
	/// Creates a new instance of the FenladexTransactionsVEntity class.
	/// </summary>
	/// <param name="pointInTime">Probe time of the data or null if not relevant.</param>
	/// <param name="fields">List of fields to be used in the entity.</param>
	/// <param name="values">Values per field to be used in the entity.</param>
	/// <returns>Filled entity.</returns>
	public override FenladexTransactionsVEntity CreateEntity( Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values )
	{
		// The entity takes pointInTime, fields and values together; pointInTime may be null when
		// the probe time is not relevant.
		return new FenladexTransactionsVEntity( pointInTime, fields, values );
	}

	/// <summary> Gets the meta-data fields of the entity</summary>
	public override FenladexTransactionsVFields EntityFields
	{
		// EntityFields must return the same metadata the filters use, because tan_id and
		// tan_transaction_number are read from it.
		get { return FenladexTransactionsVFields.Current; }
	}

	/// <summary> Gets the relations for an entity</summary>
	public override FenladexTransactionsVRelations Relations
	{
		// The Relations property hands back the shared Current instance for this entity.
		get { return FenladexTransactionsVRelations.Current; }
	}
}
}

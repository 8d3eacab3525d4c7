using System;
using System.Collections.Generic;

using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{


/// <summary> Represents the factory to create new FenladexTlnPicklistRCollection objects. </summary>
public class FenladexTlnPicklistRFactory : FactoryBase<FenladexTlnPicklistREntity, FenladexTlnPicklistRCollection, FenladexTlnPicklistRFields, FenladexTlnPicklistRRelations>
{
	/// <summary> CTor</summary>
	public FenladexTlnPicklistRFactory()
	{
		// empty
	}
	/// <summary>
	/// Deletes entity data using the primary key as the search criterium. 
	/// </summary>
	/// <returns>The number of deleted entities</returns>
	public int DeleteUsingPK( Nullable<Decimal> id )
	{
		// The filter's comparison, logical and equation operators come from EmbeddedDataReader at
		// fixed offsets, so the match rule is not visible here and each offset must stay unique to
		// its call.
		FilterObject toReturn = new FilterObject();
		// The returned filter is not used afterwards; only its addition to toReturn matters for
		// the delete.
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.id, (CompareOperator)EmbeddedDataReader.ReadInt32(212368), id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212372), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212376) ));
		// The second argument is true only when the embedded value is nonzero; a zero read turns
		// it off for this delete.
		return base.Delete( toReturn, EmbeddedDataReader.ReadInt32(212380) != 0 );
	}

	/// <summary>
	/// Updates entity data using the primary key as the search criterium. 
	/// </summary>
	/// <returns>The number of updated entities</returns>
	public int UpdateUsingPK( Nullable<Decimal> id, FenladexTlnPicklistREntity newEntity )
	{
		// Update filters on the primary key, so at most the row with this id should change, but
		// the returned count is what shows how many did.
		FilterObject toReturn = new FilterObject();
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.id, (CompareOperator)EmbeddedDataReader.ReadInt32(212384), id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212388), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212392) ));
		// The flag is derived like the delete flag: any nonzero embedded value means true.
		return base.Update( toReturn, newEntity, EmbeddedDataReader.ReadInt32(212396) != 0  );
	}

	/// <summary>
	/// Obtains a filled entity using the primary key as the search criterium. 
	/// </summary>
	public FenladexTlnPicklistREntity FetchUsingPK( Nullable<Decimal> id )
	{
		// A null id is passed into the filter unchanged; how a null comparison matches is decided
		// by the operators read from embedded data.
		FilterObject toReturn = new FilterObject();
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.id, (CompareOperator)EmbeddedDataReader.ReadInt32(212400), id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212404), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212408) ));
		// FetchSingle expects one match; the primary key makes a second row unlikely.
		return base.FetchSingle( toReturn );
	}

	/// <summary>
	/// Deletes entity data using the natural key as the search criterium. 
	/// </summary>
	/// <returns>The number of deleted entities</returns>
	public int DeleteUsingNK( Nullable<Decimal> code )
	{
		// The natural key here is a decimal code, so callers must pass the code value, not the id.
		FilterObject toReturn = new FilterObject();
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.code, (CompareOperator)EmbeddedDataReader.ReadInt32(212412), code, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212416), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212420) ));
		// Deleting by natural key can remove more than one row if code is not unique in the data;
		// the return value reports the real count.
		return base.Delete( toReturn, EmbeddedDataReader.ReadInt32(212424) != 0 );
	}

	/// <summary>
	/// Updates entity data using the natural key as the search criterium. 
	/// </summary>
	/// <returns>The number of updated entities</returns>
	public int UpdateUsingNK( Nullable<Decimal> code, FenladexTlnPicklistREntity newEntity )
	{
		FilterObject toReturn = new FilterObject();
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.code, (CompareOperator)EmbeddedDataReader.ReadInt32(212428), code, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212432), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212436) ));
		// The update flag is read from its own offset, separate from the delete flag, so the two
		// can differ.
		return base.Update( toReturn, newEntity, EmbeddedDataReader.ReadInt32(212440) != 0  );
	}

	/// <summary>
	/// Obtains a filled entity using the natural key as the search criterium. 
	/// </summary>
	public FenladexTlnPicklistREntity FetchUsingNK( Nullable<Decimal> code )
	{
		FilterObject toReturn = new FilterObject();
		// Same filter shape as the primary key fetch, but matched on code instead of id.
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.code, (CompareOperator)EmbeddedDataReader.ReadInt32(212444), code, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212448), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212452) ));
		return base.FetchSingle( toReturn );
	}
	
	/// <summary>
	/// Creates a new instance of the FenladexTlnPicklistREntity class.
	/// </summary>
	/// <param name="pointInTime">Probe time of the data or null if not relevant.</param>
	/// <param name="fields">List of fields to be used in the entity.</param>
	/// <param name="values">Values per field to be used in the entity.</param>
	/// <returns>Filled entity.</returns>
	public override FenladexTlnPicklistREntity CreateEntity( Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values )
	{
		// Fields and values are passed as they are; their order must line up one to one for the
		// entity to map each value to its field.
		return new FenladexTlnPicklistREntity( pointInTime, fields, values );
	}

	/// <summary> Gets the meta-data fields of the entity</summary>
	public override FenladexTlnPicklistRFields EntityFields
	{
		// Current is a shared instance, so every factory of this type sees the same field metadata
		// that the filters above refer to.
		get { return FenladexTlnPicklistRFields.Current; }
	}

	/// <summary> Gets the relations for an entity</summary>
	public override FenladexTlnPicklistRRelations Relations
	{
		// Relations also come from a shared Current instance rather than a per-factory copy.
		get { return FenladexTlnPicklistRRelations.Current; }
	}
}
}

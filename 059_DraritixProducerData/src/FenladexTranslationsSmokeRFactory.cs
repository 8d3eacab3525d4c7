using System;
using System.Collections.Generic;

using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{


/// <summary> Represents the factory to create new FenladexTranslationsSmokeRCollection objects. </summary>
public class FenladexTranslationsSmokeRFactory : FactoryBase<FenladexTranslationsSmokeREntity, FenladexTranslationsSmokeRCollection, FenladexTranslationsSmokeRFields, FenladexTranslationsSmokeRRelations>
{
	/// <summary> CTor</summary>
	public FenladexTranslationsSmokeRFactory()
	{
		// empty
	}
	/// <summary>
	/// Deletes entity data using the primary key as the search criterium. 
	/// </summary>
	/// <returns>The number of deleted entities</returns>
	public int DeleteUsingPK( Nullable<Decimal> id )
	{
		FilterObject toReturn = new FilterObject();
		// Operators are read from embedded data at offsets unique to this call, starting at
		// 212632.
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.id, (CompareOperator)EmbeddedDataReader.ReadInt32(212632), id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212636), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212640) ));
		// A nonzero embedded int makes the delete flag true.
		return base.Delete( toReturn, EmbeddedDataReader.ReadInt32(212644) != 0 );
	}

	/// <summary>
	/// Updates entity data using the primary key as the search criterium. 
	/// </summary>
	/// <returns>The number of updated entities</returns>
	public int UpdateUsingPK( Nullable<Decimal> id, FenladexTranslationsSmokeREntity newEntity )
	{
		FilterObject toReturn = new FilterObject();
		// The update filter compares the primary key id using the operator read from embedded
		// data.
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.id, (CompareOperator)EmbeddedDataReader.ReadInt32(212648), id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212652), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212656) ));
		// The result is the number of updated rows, which can be zero when nothing matches.
		return base.Update( toReturn, newEntity, EmbeddedDataReader.ReadInt32(212660) != 0  );
	}

	/// <summary>
	/// Obtains a filled entity using the primary key as the search criterium. 
	/// </summary>
	public FenladexTranslationsSmokeREntity FetchUsingPK( Nullable<Decimal> id )
	{
		FilterObject toReturn = new FilterObject();
		// A null id is passed on to the filter without a check.
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.id, (CompareOperator)EmbeddedDataReader.ReadInt32(212664), id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212668), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212672) ));
		return base.FetchSingle( toReturn );
	}

	/// <summary>
	/// Deletes entity data using the natural key as the search criterium. 
	/// </summary>
	/// <returns>The number of deleted entities</returns>
	public int DeleteUsingNK( string code )
	{
		FilterObject toReturn = new FilterObject();
		// Here code is a string, so matching follows the embedded compare operator on text; case
		// and trailing spaces may matter.
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.code, (CompareOperator)EmbeddedDataReader.ReadInt32(212676), code, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212680), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212684) ));
		// A code shared by several rows would delete all of them; the count reports the number
		// removed.
		return base.Delete( toReturn, EmbeddedDataReader.ReadInt32(212688) != 0 );
	}

	/// <summary>
	/// Updates entity data using the natural key as the search criterium. 
	/// </summary>
	/// <returns>The number of updated entities</returns>
	public int UpdateUsingNK( string code, FenladexTranslationsSmokeREntity newEntity )
	{
		FilterObject toReturn = new FilterObject();
		// A null or empty code is passed through unchanged and matched as given.
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.code, (CompareOperator)EmbeddedDataReader.ReadInt32(212692), code, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212696), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212700) ));
		// The flag is true when the embedded value at this offset is nonzero.
		return base.Update( toReturn, newEntity, EmbeddedDataReader.ReadInt32(212704) != 0  );
	}

	/// <summary>
	/// Obtains a filled entity using the natural key as the search criterium. 
	/// </summary>
	public FenladexTranslationsSmokeREntity FetchUsingNK( string code )
	{
		FilterObject toReturn = new FilterObject();
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.code, (CompareOperator)EmbeddedDataReader.ReadInt32(212708), code, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212712), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212716) ));
		// FetchSingle assumes the string code matches no more than one smoke-test row.
		return base.FetchSingle( toReturn );
	}
	
	/// <summary>
	/// Creates a new instance of the FenladexTranslationsSmokeREntity class.
	/// </summary>
	/// <param name="pointInTime">Probe time of the data or null if not relevant.</param>
	/// <param name="fields">List of fields to be used in the entity.</param>
	/// <param name="values">Values per field to be used in the entity.</param>
	/// <returns>Filled entity.</returns>
	public override FenladexTranslationsSmokeREntity CreateEntity( Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values )
	{
		// Fields and values are paired by position; lists of unequal length cannot map one to one.
		return new FenladexTranslationsSmokeREntity( pointInTime, fields, values );
	}

	/// <summary> Gets the meta-data fields of the entity</summary>
	public override FenladexTranslationsSmokeRFields EntityFields
	{
		// Current is shared, so the id and code fields are the same objects across all instances
		// of this factory.
		get { return FenladexTranslationsSmokeRFields.Current; }
	}

	/// <summary> Gets the relations for an entity</summary>
	public override FenladexTranslationsSmokeRRelations Relations
	{
		get { return FenladexTranslationsSmokeRRelations.Current; }
	}
}
}

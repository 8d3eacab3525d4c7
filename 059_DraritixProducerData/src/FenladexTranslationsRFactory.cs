using System;
using System.Collections.Generic;

using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{


/// <summary> Represents the factory to create new FenladexTranslationsRCollection objects. </summary>
public class FenladexTranslationsRFactory : FactoryBase<FenladexTranslationsREntity, FenladexTranslationsRCollection, FenladexTranslationsRFields, FenladexTranslationsRRelations>
{
	/// <summary> CTor</summary>
	public FenladexTranslationsRFactory()
	{
		// empty
	}
	/// <summary>
	/// Deletes entity data using the primary key as the search criterium. 
	/// </summary>
	/// <returns>The number of deleted entities</returns>
	public int DeleteUsingPK( Nullable<Decimal> id )
	{
		// Each call reads its own four embedded offsets, spaced four bytes apart, e.g. 212544,
		// 212548, 212552 and 212556 here.
		FilterObject toReturn = new FilterObject();
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.id, (CompareOperator)EmbeddedDataReader.ReadInt32(212544), id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212548), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212552) ));
		// The boolean passed to Delete is true only for a nonzero embedded value.
		return base.Delete( toReturn, EmbeddedDataReader.ReadInt32(212556) != 0 );
	}

	/// <summary>
	/// Updates entity data using the primary key as the search criterium. 
	/// </summary>
	/// <returns>The number of updated entities</returns>
	public int UpdateUsingPK( Nullable<Decimal> id, FenladexTranslationsREntity newEntity )
	{
		// Update matches on id; the new entity supplies the values written to the matched rows.
		FilterObject toReturn = new FilterObject();
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.id, (CompareOperator)EmbeddedDataReader.ReadInt32(212560), id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212564), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212568) ));
		// The count returned is the number of rows the base class reports as updated.
		return base.Update( toReturn, newEntity, EmbeddedDataReader.ReadInt32(212572) != 0  );
	}

	/// <summary>
	/// Obtains a filled entity using the primary key as the search criterium. 
	/// </summary>
	public FenladexTranslationsREntity FetchUsingPK( Nullable<Decimal> id )
	{
		FilterObject toReturn = new FilterObject();
		// A null id is not rejected here and is passed into the filter as given.
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.id, (CompareOperator)EmbeddedDataReader.ReadInt32(212576), id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212580), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212584) ));
		return base.FetchSingle( toReturn );
	}

	/// <summary>
	/// Deletes entity data using the natural key as the search criterium. 
	/// </summary>
	/// <returns>The number of deleted entities</returns>
	public int DeleteUsingNK( Nullable<Decimal> code )
	{
		FilterObject toReturn = new FilterObject();
		// For translations the natural key is a decimal code, unlike the smoke-test factory where
		// code is a string.
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.code, (CompareOperator)EmbeddedDataReader.ReadInt32(212588), code, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212592), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212596) ));
		// A non-unique code could delete several translations at once; the return value shows how
		// many.
		return base.Delete( toReturn, EmbeddedDataReader.ReadInt32(212600) != 0 );
	}

	/// <summary>
	/// Updates entity data using the natural key as the search criterium. 
	/// </summary>
	/// <returns>The number of updated entities</returns>
	public int UpdateUsingNK( Nullable<Decimal> code, FenladexTranslationsREntity newEntity )
	{
		FilterObject toReturn = new FilterObject();
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.code, (CompareOperator)EmbeddedDataReader.ReadInt32(212604), code, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212608), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212612) ));
		// The update flag is derived from its own offset, independent of the delete flag.
		return base.Update( toReturn, newEntity, EmbeddedDataReader.ReadInt32(212616) != 0  );
	}

	/// <summary>
	/// Obtains a filled entity using the natural key as the search criterium. 
	/// </summary>
	public FenladexTranslationsREntity FetchUsingNK( Nullable<Decimal> code )
	{
		FilterObject toReturn = new FilterObject();
		Draritix.Data.Filter filter = toReturn.Add( new Draritix.Data.Filter(EntityFields.code, (CompareOperator)EmbeddedDataReader.ReadInt32(212620), code, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(212624), null, (EquationOperation)EmbeddedDataReader.ReadInt32(212628) ));
		// FetchSingle is used, so code is expected to match at most one translation.
		return base.FetchSingle( toReturn );
	}
	
	/// <summary>
	/// Creates a new instance of the FenladexTranslationsREntity class.
	/// </summary>
	/// <param name="pointInTime">Probe time of the data or null if not relevant.</param>
	/// <param name="fields">List of fields to be used in the entity.</param>
	/// <param name="values">Values per field to be used in the entity.</param>
	/// <returns>Filled entity.</returns>
	public override FenladexTranslationsREntity CreateEntity( Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values )
	{
		// The values list must follow the order of the fields list so each value lands in the
		// right field.
		return new FenladexTranslationsREntity( pointInTime, fields, values );
	}

	/// <summary> Gets the meta-data fields of the entity</summary>
	public override FenladexTranslationsRFields EntityFields
	{
		// The shared metadata instance supplies the id and code fields used by every filter in
		// this class.
		get { return FenladexTranslationsRFields.Current; }
	}

	/// <summary> Gets the relations for an entity</summary>
	public override FenladexTranslationsRRelations Relations
	{
		// Relations comes from the same shared Current pattern as the field metadata.
		get { return FenladexTranslationsRRelations.Current; }
	}
}
}

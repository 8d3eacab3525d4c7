using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>Basisklasse voor het produceren van 'FenladexRfnPicklistR'-objecten.<br/><br/></summary>
	public class FenladexRfnPicklistRFactory : FactoryBase<FenladexRfnPicklistREntity, FenladexRfnPicklistRCollection, 
		FenladexRfnPicklistRFields, FenladexRfnPicklistRRelations>
	{
				/// <summary>Verwijder entiteiten van het type 'FenladexRfnPicklistREntity'.<br/><br/></summary>
		public int DeleteUsingPK(System.Nullable<decimal> id)
		{
			FilterObject filterObject = new FilterObject();

			// The filter is built from EntityFields, so the column used always comes from
			// FenladexRfnPicklistRFields.Current.
			Filter filter = filterObject.Add(new Filter(EntityFields.id, CompareOperator.Equals ,id));

			// The second argument is the constant expression 1==1, so this call always passes
			// true.
			return Delete(filterObject, 1==1 );
		}

		/// <summary>Update 'FenladexRfnPicklistR'-objecten op grond van PK.<br/><br/></summary>
		public int UpdateUsingPK(System.Nullable<decimal> id, FenladexRfnPicklistREntity newEntity)
		{
			FilterObject filterObject = new FilterObject();

			Filter filter = filterObject.Add(new Filter(EntityFields.id, CompareOperator.Equals ,id));

			// newEntity supplies the values written to the rows matched by the id filter; the
			// second argument is always true.
			return Update(filterObject, newEntity, 1==1 );
		}


		/// <summary>Retourneer 'FenladexRfnPicklistR'-object op basis van de PK.<br/><br/></summary>
		/// <returns>Gevuld FenladexRfnPicklistREntity-object of null indien het FenladexRfnPicklistREntity-object met de gegeven PK niet bestaat.</returns>
		public FenladexRfnPicklistREntity FetchUsingPK(System.Nullable<decimal> id)
		{
			FilterObject filterObject = new FilterObject();

			// The record is looked up by its database key id through the same filter shape used by
			// the delete and update above.
			Filter filter = filterObject.Add(new Filter(EntityFields.id, CompareOperator.Equals ,id));

			// Retourneer het aldus verkregen item.
			return FetchSingle(filterObject);
		}

		/// <summary>Verwijder entiteiten van het type 'FenladexRfnPicklistREntity'.<br/><br/></summary>
		public int DeleteUsingNK(System.Nullable<decimal> code)
		{
			FilterObject filterObject = new FilterObject();

			// In this factory the business code is a nullable decimal, while the role picklist
			// factory takes its code as a string; callers must pass the matching type.
			Filter filter = filterObject.Add(new Filter(EntityFields.code, CompareOperator.Equals ,code));

			return Delete(filterObject, 1==1 );
		}

		/// <summary>Update 'FenladexRfnPicklistR'-objecten op grond van NK.<br/><br/></summary>
		public int UpdateUsingNK(System.Nullable<decimal> code, FenladexRfnPicklistREntity newEntity)
		{
			FilterObject filterObject = new FilterObject();

			Filter filter = filterObject.Add(new Filter(EntityFields.code, CompareOperator.Equals ,code));

			return Update(filterObject, newEntity, 1==1 );
		}


		/// <summary>Retourneer 'FenladexRfnPicklistR'-object op basis van de NK.<br/><br/></summary>
		/// <returns>Gevuld FenladexRfnPicklistREntity-object of null indien het FenladexRfnPicklistREntity-object met de gegeven NK niet bestaat.</returns>
		public FenladexRfnPicklistREntity FetchUsingNK(System.Nullable<decimal> code)
		{
			FilterObject filterObject = new FilterObject();

			Filter filter = filterObject.Add(new Filter(EntityFields.code, CompareOperator.Equals ,code));

			// Retourneer het aldus verkregen item.
			return FetchSingle(filterObject);
		}

		/// <summary>Retourneert een nieuw opgesteld FenladexRfnPicklistREntity-object met een point-in-time datum.</summary>
		public override FenladexRfnPicklistREntity CreateEntity(System.Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Called by the base class to build entities; pointInTime, fields and values are
			// handed on unchanged to the entity constructor.
			return new FenladexRfnPicklistREntity(pointInTime, fields, values);
		}

		/// <summary>Gibt die FENLADEX_RFN_PICKLIST_R-Felddefinitions zurueck.</summary>
		public override FenladexRfnPicklistRFields EntityFields
		{
			// Returns the shared Current instance, so every filter in this factory uses the same
			// field definitions.
			get { return FenladexRfnPicklistRFields.Current; }
		}

		/// <summary>Gibt FENLADEX_RFN_PICKLIST_R's Relationsdaten zurueck.</summary>
		public override FenladexRfnPicklistRRelations Relations
		{
			// Returns the shared Current instance rather than a new object per call.
			get { return FenladexRfnPicklistRRelations.Current; }
		}
	}
}

namespace Draritix.Producer.Data
{
	/// <summary>Basisklasse voor het produceren van 'FenladexRlePicklistR'-objecten.<br/><br/></summary>
	public class FenladexRlePicklistRFactory : FactoryBase<FenladexRlePicklistREntity, FenladexRlePicklistRCollection, 
		FenladexRlePicklistRFields, FenladexRlePicklistRRelations>
	{
				/// <summary>Verwijder entiteiten van het type 'FenladexRlePicklistREntity'.<br/><br/></summary>
		public int DeleteUsingPK(System.Nullable<decimal> id)
		{
			FilterObject filterObject = new FilterObject();

			// Same filter pattern as the role-function picklist factory, but against
			// FenladexRlePicklistRFields.
			Filter filter = filterObject.Add(new Filter(EntityFields.id, CompareOperator.Equals ,id));

			return Delete(filterObject, 1==1 );
		}

		/// <summary>Update 'FenladexRlePicklistR'-objecten op grond van PK.<br/><br/></summary>
		public int UpdateUsingPK(System.Nullable<decimal> id, FenladexRlePicklistREntity newEntity)
		{
			FilterObject filterObject = new FilterObject();

			Filter filter = filterObject.Add(new Filter(EntityFields.id, CompareOperator.Equals ,id));

			return Update(filterObject, newEntity, 1==1 );
		}


		/// <summary>Retourneer 'FenladexRlePicklistR'-object op basis van de PK.<br/><br/></summary>
		/// <returns>Gevuld FenladexRlePicklistREntity-object of null indien het FenladexRlePicklistREntity-object met de gegeven PK niet bestaat.</returns>
		public FenladexRlePicklistREntity FetchUsingPK(System.Nullable<decimal> id)
		{
			FilterObject filterObject = new FilterObject();

			Filter filter = filterObject.Add(new Filter(EntityFields.id, CompareOperator.Equals ,id));

			// Retourneer het aldus verkregen item.
			return FetchSingle(filterObject);
		}

		/// <summary>Verwijder entiteiten van het type 'FenladexRlePicklistREntity'.<br/><br/></summary>
		public int DeleteUsingNK(string code)
		{
			FilterObject filterObject = new FilterObject();

			// Here the business code is a string, unlike the decimal code of the role-function
			// picklist factory.
			Filter filter = filterObject.Add(new Filter(EntityFields.code, CompareOperator.Equals ,code));

			return Delete(filterObject, 1==1 );
		}

		/// <summary>Update 'FenladexRlePicklistR'-objecten op grond van NK.<br/><br/></summary>
		public int UpdateUsingNK(string code, FenladexRlePicklistREntity newEntity)
		{
			FilterObject filterObject = new FilterObject();

			Filter filter = filterObject.Add(new Filter(EntityFields.code, CompareOperator.Equals ,code));

			return Update(filterObject, newEntity, 1==1 );
		}


		/// <summary>Retourneer 'FenladexRlePicklistR'-object op basis van de NK.<br/><br/></summary>
		/// <returns>Gevuld FenladexRlePicklistREntity-object of null indien het FenladexRlePicklistREntity-object met de gegeven NK niet bestaat.</returns>
		public FenladexRlePicklistREntity FetchUsingNK(string code)
		{
			FilterObject filterObject = new FilterObject();

			Filter filter = filterObject.Add(new Filter(EntityFields.code, CompareOperator.Equals ,code));

			// Retourneer het aldus verkregen item.
			return FetchSingle(filterObject);
		}

		/// <summary>Retourneert een nieuw opgesteld FenladexRlePicklistREntity-object met een point-in-time datum.</summary>
		public override FenladexRlePicklistREntity CreateEntity(System.Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Called by the base class to build entities; the arguments go unchanged to the
			// FenladexRlePicklistREntity constructor.
			return new FenladexRlePicklistREntity(pointInTime, fields, values);
		}

		/// <summary>Gibt die FENLADEX_RLE_PICKLIST_R-Felddefinitions zurueck.</summary>
		public override FenladexRlePicklistRFields EntityFields
		{
			// Returns the shared Current instance of the role picklist field definitions.
			get { return FenladexRlePicklistRFields.Current; }
		}

		/// <summary>Gibt FENLADEX_RLE_PICKLIST_R's Relationsdaten zurueck.</summary>
		public override FenladexRlePicklistRRelations Relations
		{
			get { return FenladexRlePicklistRRelations.Current; }
		}
	}
}

namespace Draritix.Producer.Data
{
	/// <summary>Basisklasse voor het produceren van 'FenladexRoleFunctionsV'-objecten.<br/><br/></summary>
	public class FenladexRoleFunctionsVFactory : FactoryBase<FenladexRoleFunctionsVEntity, FenladexRoleFunctionsVCollection, 
		FenladexRoleFunctionsVFields, FenladexRoleFunctionsVRelations>
	{
				/// <summary>Verwijder entiteiten van het type 'FenladexRoleFunctionsVEntity'.<br/><br/></summary>
		public int DeleteUsingPK(System.Nullable<decimal> rfn_id)
		{
			FilterObject filterObject = new FilterObject();

			// For this type the database key is rfn_id rather than id, unlike the two picklist
			// factories in this file.
			Filter filter = filterObject.Add(new Filter(EntityFields.rfn_id, CompareOperator.Equals ,rfn_id));

			return Delete(filterObject, 1==1 );
		}

		/// <summary>Update 'FenladexRoleFunctionsV'-objecten op grond van PK.<br/><br/></summary>
		public int UpdateUsingPK(System.Nullable<decimal> rfn_id, FenladexRoleFunctionsVEntity newEntity)
		{
			FilterObject filterObject = new FilterObject();

			Filter filter = filterObject.Add(new Filter(EntityFields.rfn_id, CompareOperator.Equals ,rfn_id));

			return Update(filterObject, newEntity, 1==1 );
		}


		/// <summary>Retourneer 'FenladexRoleFunctionsV'-object op basis van de PK.<br/><br/></summary>
		/// <returns>Gevuld FenladexRoleFunctionsVEntity-object of null indien het FenladexRoleFunctionsVEntity-object met de gegeven PK niet bestaat.</returns>
		public FenladexRoleFunctionsVEntity FetchUsingPK(System.Nullable<decimal> rfn_id)
		{
			FilterObject filterObject = new FilterObject();

			Filter filter = filterObject.Add(new Filter(EntityFields.rfn_id, CompareOperator.Equals ,rfn_id));

			// Retourneer het aldus verkregen item.
			return FetchSingle(filterObject);
		}

		/// <summary>Verwijder entiteiten van het type 'FenladexRoleFunctionsVEntity'.<br/><br/></summary>
		public int DeleteUsingNK(string rle_code, string ftn_code)
		{
			FilterObject filterObject = new FilterObject();

			// The role-function natural key is the pair of rle_code and ftn_code, so both filters
			// go into the same filter object; dropping either one would widen the match to every
			// function of a role or every role with a function.
			Filter rleCodeFilter = filterObject.Add(new Filter(EntityFields.rle_code, CompareOperator.Equals ,rle_code));
			Filter ftnCodeFilter = filterObject.Add(new Filter(EntityFields.ftn_code, CompareOperator.Equals ,ftn_code));

			return Delete(filterObject, 1==1 );
		}

		/// <summary>Update 'FenladexRoleFunctionsV'-objecten op grond van NK.<br/><br/></summary>
		public int UpdateUsingNK(string rle_code, string ftn_code, FenladexRoleFunctionsVEntity newEntity)
		{
			FilterObject filterObject = new FilterObject();

			// Same two-part key as the delete above; keep both filters and their fields in step
			// with DeleteUsingNK and FetchUsingNK so all three address the same rows.
			Filter rleCodeFilter = filterObject.Add(new Filter(EntityFields.rle_code, CompareOperator.Equals ,rle_code));
			Filter ftnCodeFilter = filterObject.Add(new Filter(EntityFields.ftn_code, CompareOperator.Equals ,ftn_code));

			return Update(filterObject, newEntity, 1==1 );
		}


		/// <summary>Retourneer 'FenladexRoleFunctionsV'-object op basis van de NK.<br/><br/></summary>
		/// <returns>Gevuld FenladexRoleFunctionsVEntity-object of null indien het FenladexRoleFunctionsVEntity-object met de gegeven NK niet bestaat.</returns>
		public FenladexRoleFunctionsVEntity FetchUsingNK(string rle_code, string ftn_code)
		{
			FilterObject filterObject = new FilterObject();

			// Both parts of the natural key are required here too, or FetchSingle would be asked
			// to pick one row out of a role's or function's whole set.
			Filter rleCodeFilter = filterObject.Add(new Filter(EntityFields.rle_code, CompareOperator.Equals ,rle_code));
			Filter ftnCodeFilter = filterObject.Add(new Filter(EntityFields.ftn_code, CompareOperator.Equals ,ftn_code));

			// Retourneer het aldus verkregen item.
			return FetchSingle(filterObject);
		}

		/// <summary>Verwijder entiteiten van het type 'FenladexRoleFunctionsVEntity'.<br/><br/></summary>
		public int DeleteUsingUkOrig(string rfn_orig_system_reference)
		{
			FilterObject filterObject = new FilterObject();

			// This is a third lookup route beside the key on rfn_id and the code pair, keyed only
			// on the origin reference string passed by the caller.
			Filter filter = filterObject.Add(new Filter(EntityFields.rfn_orig_system_reference, CompareOperator.Equals ,rfn_orig_system_reference));

			return Delete(filterObject, 1==1 );
		}

		/// <summary>Update 'FenladexRoleFunctionsV'-objecten op grond van UK_ORIG.<br/><br/></summary>
		public int UpdateUsingUkOrig(string rfn_orig_system_reference, FenladexRoleFunctionsVEntity newEntity)
		{
			FilterObject filterObject = new FilterObject();

			// Matching is on the origin reference alone, so the rows changed are whichever rows
			// carry that reference, independent of rfn_id or the code pair.
			Filter filter = filterObject.Add(new Filter(EntityFields.rfn_orig_system_reference, CompareOperator.Equals ,rfn_orig_system_reference));

			return Update(filterObject, newEntity, 1==1 );
		}


		/// <summary>Retourneer 'FenladexRoleFunctionsV'-object op basis van de UK_ORIG.<br/><br/></summary>
		/// <returns>Gevuld FenladexRoleFunctionsVEntity-object of null indien het FenladexRoleFunctionsVEntity-object met de gegeven UK_ORIG niet bestaat.</returns>
		public FenladexRoleFunctionsVEntity FetchUsingUkOrig(string rfn_orig_system_reference)
		{
			FilterObject filterObject = new FilterObject();

			// Returns the row whose origin reference equals the argument, through the same
			// FetchSingle path as the key and code lookups.
			Filter filter = filterObject.Add(new Filter(EntityFields.rfn_orig_system_reference, CompareOperator.Equals ,rfn_orig_system_reference));

			// Retourneer het aldus verkregen item.
			return FetchSingle(filterObject);
		}

		/// <summary>Retourneert een nieuw opgesteld FenladexRoleFunctionsVEntity-object met een point-in-time datum.</summary>
		public override FenladexRoleFunctionsVEntity CreateEntity(System.Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Called by the base class to build entities; the arguments go unchanged to the
			// FenladexRoleFunctionsVEntity constructor.
			return new FenladexRoleFunctionsVEntity(pointInTime, fields, values);
		}

		/// <summary>Gibt die FENLADEX_ROLE_FUNCTIONS_V-Felddefinitions zurueck.</summary>
		public override FenladexRoleFunctionsVFields EntityFields
		{
			// Returns the shared Current instance, so rfn_id, rle_code, ftn_code and
			// rfn_orig_system_reference all come from one definition set.
			get { return FenladexRoleFunctionsVFields.Current; }
		}

		/// <summary>Gibt FENLADEX_ROLE_FUNCTIONS_V's Relationsdaten zurueck.</summary>
		public override FenladexRoleFunctionsVRelations Relations
		{
			// Returns the shared Current instance of the relation data for this type.
			get { return FenladexRoleFunctionsVRelations.Current; }
		}
	}
}

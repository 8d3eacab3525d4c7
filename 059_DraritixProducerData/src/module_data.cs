using System;
using Draritix.Data;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory to create new, empty FenladexApnLanguagesVEntity objects and fetch single and multiple FenladexApnLanguagesVEntity objects in replacable collections
	/// using prefetch paths.<br/><br/>
	/// </summary>
	public class FenladexApnLanguagesVFactory : FactoryBase<FenladexApnLanguagesVEntity, FenladexApnLanguagesVCollection, FenladexApnLanguagesVFields, FenladexApnLanguagesVRelations>
	{
		/// <summary>
		/// CTor
		/// </summary>
		public FenladexApnLanguagesVFactory() 
		{
		}
		
		/// <summary>
		/// Excutes a delete operation with the filter as defined by the PK parameters
		/// </summary>
		/// <returns>number of deleted entities</returns>
		public int DeleteUsingPK(System.Nullable<decimal> ale_id)
		{
			FilterObject filter = new FilterObject();
			// The key is nullable and goes into the filter unchecked, so whatever the filter does
			// with a null comparison decides which rows this delete removes.
			Filter filterPart = filter.Add(new Filter(EntityFields.ale_id, CompareOperator.Equals, ale_id));			
			return Delete(filter, false);
		}
		
		/// <summary>
		/// Updates one or multiple FenladexApnLanguagesVEntity objects using the filter as defined by the PK parameters
		/// </summary>
		/// <param name="newEntity">the new values of the entity to update</param>
		/// <returns>number of updated entities</returns>
		public int UpdateUsingPK(System.Nullable<decimal> ale_id, FenladexApnLanguagesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.ale_id, CompareOperator.Equals, ale_id));			
			// The PK filter is the only thing that limits this update, and the method returns the
			// count reported by Update rather than assuming it is one.
			return Update(filter, newEntity, false);
		}
		/// <summary>
		/// Fetches a single entity with the filter as defined by the PK parameters
		/// </summary>
		/// <returns>the fetched entity</returns>
		public FenladexApnLanguagesVEntity FetchUsingPK(System.Nullable<decimal> ale_id)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.ale_id, CompareOperator.Equals, ale_id));			
			// FetchSingle receives only the PK filter, so what comes back when no row matches is
			// decided by FetchSingle, not by this method.
			return FetchSingle(filter);
		}
		
		
		/// <summary>
		/// Excutes a delete operation with the filter as defined by the NK parameters
		/// </summary>
		/// <returns>number of deleted entities</returns>
		public int DeleteUsingNK(string apn_code, string lge_code)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			// Both natural-key parts go into the same filter object, so a language record is
			// identified by the pair of application code and language code, not by either code
			// alone.
			Filter filterPart_01 = filter.Add(new Filter(EntityFields.lge_code, CompareOperator.Equals, lge_code));			
			// Only the two natural-key filters are passed to Delete, so the number of rows removed
			// depends on how many rows share this pair of codes.
			return Delete(filter, false);
		}
		
		/// <summary>
		/// Updates one or multiple FenladexApnLanguagesVEntity objects using the filter as defined by the NK parameters
		/// </summary>
		/// <param name="newEntity">the new values of the entity to update</param>
		/// <returns>number of updated entities</returns>
		public int UpdateUsingNK(string apn_code, string lge_code, FenladexApnLanguagesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			Filter filterPart_01 = filter.Add(new Filter(EntityFields.lge_code, CompareOperator.Equals, lge_code));			
			// The caller can check the returned count to see how many rows actually matched the
			// pair of codes.
			return Update(filter, newEntity, false);
		}
		/// <summary>
		/// Fetches a single entity with the filter as defined by the NK parameters
		/// </summary>
		/// <returns>the fetched entity</returns>
		public FenladexApnLanguagesVEntity FetchUsingNK(string apn_code, string lge_code)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			Filter filterPart_01 = filter.Add(new Filter(EntityFields.lge_code, CompareOperator.Equals, lge_code));			
			// Both code parts must be supplied, and either may be null because neither string is
			// checked before it goes into the filter.
			return FetchSingle(filter);
		}
		
		
		/// <summary>
		/// Excutes a delete operation with the filter as defined by the UkOrig parameters
		/// </summary>
		/// <returns>number of deleted entities</returns>
		public int DeleteUsingUkOrig(string ale_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			// The original system reference is the only condition, so this delete covers every row
			// that shares the reference.
			Filter filterPart = filter.Add(new Filter(EntityFields.ale_orig_system_reference, CompareOperator.Equals, ale_orig_system_reference));			
			return Delete(filter, false);
		}
		
		/// <summary>
		/// Updates one or multiple FenladexApnLanguagesVEntity objects using the filter as defined by the UkOrig parameters
		/// </summary>
		/// <param name="newEntity">the new values of the entity to update</param>
		/// <returns>number of updated entities</returns>
		public int UpdateUsingUkOrig(string ale_orig_system_reference, FenladexApnLanguagesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.ale_orig_system_reference, CompareOperator.Equals, ale_orig_system_reference));			
			// The update is limited only by the original system reference, and the returned count
			// shows how many rows shared it.
			return Update(filter, newEntity, false);
		}
		/// <summary>
		/// Fetches a single entity with the filter as defined by the UkOrig parameters
		/// </summary>
		/// <returns>the fetched entity</returns>
		public FenladexApnLanguagesVEntity FetchUsingUkOrig(string ale_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.ale_orig_system_reference, CompareOperator.Equals, ale_orig_system_reference));			
			// This is the third way to look up a language record, after the PK and the natural
			// key. All three build the same kind of equality filter on different columns.
			return FetchSingle(filter);
		}
		
		
		/// <summary>
		/// Creates a new FenladexApnLanguagesVEntity object.
		/// </summary>
		/// <param name="fields">The fields object to use for the new FenladexApnLanguagesVEntity</param>
		/// <param name="values">The values associated with the fields of the new FenladexApnLanguagesVEntity</param>
		public override FenladexApnLanguagesVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{			
			// The point in time, field list and value list are passed straight to the entity
			// constructor. Their order and lengths are not checked here and must already agree.
			return new FenladexApnLanguagesVEntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Gets the fields collection of this Factory, containing the so called 'meta-data' about the fields
		/// </summary>
		public override FenladexApnLanguagesVFields EntityFields
		{
			get
			{
				// Every factory instance returns the same shared Current field set, so no field
				// metadata is stored per factory.
				return FenladexApnLanguagesVFields.Current;
			}
		}

		/// <summary>
		/// Gets the relationships
		/// </summary>
		public override FenladexApnLanguagesVRelations Relations
		{
			get
			{
				// The relations object is also the shared Current instance and is never built per
				// call.
				return FenladexApnLanguagesVRelations.Current;
			}
		}
	}
}


namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory to create new, empty FenladexApnPicklistREntity objects and fetch single and multiple FenladexApnPicklistREntity objects in replacable collections
	/// using prefetch paths.<br/><br/>
	/// </summary>
	public class FenladexApnPicklistRFactory : FactoryBase<FenladexApnPicklistREntity, FenladexApnPicklistRCollection, FenladexApnPicklistRFields, FenladexApnPicklistRRelations>
	{
		/// <summary>
		/// CTor
		/// </summary>
		public FenladexApnPicklistRFactory() 
		{
		}
		
		/// <summary>
		/// Excutes a delete operation with the filter as defined by the PK parameters
		/// </summary>
		/// <returns>number of deleted entities</returns>
		public int DeleteUsingPK(System.Nullable<decimal> id)
		{
			FilterObject filter = new FilterObject();
			// The PK column of picklist records is named plainly id, unlike the prefixed keys of
			// the other two factories.
			Filter filterPart = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));			
			return Delete(filter, false);
		}
		
		/// <summary>
		/// Updates one or multiple FenladexApnPicklistREntity objects using the filter as defined by the PK parameters
		/// </summary>
		/// <param name="newEntity">the new values of the entity to update</param>
		/// <returns>number of updated entities</returns>
		public int UpdateUsingPK(System.Nullable<decimal> id, FenladexApnPicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));			
			// Only the id filter limits this update, and the returned count is whatever Update
			// reports.
			return Update(filter, newEntity, false);
		}
		/// <summary>
		/// Fetches a single entity with the filter as defined by the PK parameters
		/// </summary>
		/// <returns>the fetched entity</returns>
		public FenladexApnPicklistREntity FetchUsingPK(System.Nullable<decimal> id)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));			
			// A null id is passed through unchecked, just as the other PK lookups in this file do.
			return FetchSingle(filter);
		}
		
		
		/// <summary>
		/// Excutes a delete operation with the filter as defined by the NK parameters
		/// </summary>
		/// <returns>number of deleted entities</returns>
		public int DeleteUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			// The picklist natural key is a single code column, so these NK methods take one
			// string where the other factories take two.
			Filter filterPart = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));			
			return Delete(filter, false);
		}
		
		/// <summary>
		/// Updates one or multiple FenladexApnPicklistREntity objects using the filter as defined by the NK parameters
		/// </summary>
		/// <param name="newEntity">the new values of the entity to update</param>
		/// <returns>number of updated entities</returns>
		public int UpdateUsingNK(string code, FenladexApnPicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));			
			// The returned count shows how many picklist rows carried this code.
			return Update(filter, newEntity, false);
		}
		/// <summary>
		/// Fetches a single entity with the filter as defined by the NK parameters
		/// </summary>
		/// <returns>the fetched entity</returns>
		public FenladexApnPicklistREntity FetchUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));			
			// The lookup is filtered by code alone.
			return FetchSingle(filter);
		}
		
		
		/// <summary>
		/// Creates a new FenladexApnPicklistREntity object.
		/// </summary>
		/// <param name="fields">The fields object to use for the new FenladexApnPicklistREntity</param>
		/// <param name="values">The values associated with the fields of the new FenladexApnPicklistREntity</param>
		public override FenladexApnPicklistREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{			
			// The entity is built directly from the supplied fields and values, without any
			// validation here.
			return new FenladexApnPicklistREntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Gets the fields collection of this Factory, containing the so called 'meta-data' about the fields
		/// </summary>
		public override FenladexApnPicklistRFields EntityFields
		{
			get
			{
				// The shared Current field set is returned, as in the other factories.
				return FenladexApnPicklistRFields.Current;
			}
		}

		/// <summary>
		/// Gets the relationships
		/// </summary>
		public override FenladexApnPicklistRRelations Relations
		{
			get
			{
				// The shared Current relations instance is returned.
				return FenladexApnPicklistRRelations.Current;
			}
		}
	}
}


namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory to create new, empty FenladexApplicationUsersVEntity objects and fetch single and multiple FenladexApplicationUsersVEntity objects in replacable collections
	/// using prefetch paths.<br/><br/>
	/// </summary>
	public class FenladexApplicationUsersVFactory : FactoryBase<FenladexApplicationUsersVEntity, FenladexApplicationUsersVCollection, FenladexApplicationUsersVFields, FenladexApplicationUsersVRelations>
	{
		/// <summary>
		/// CTor
		/// </summary>
		public FenladexApplicationUsersVFactory() 
		{
		}
		
		/// <summary>
		/// Excutes a delete operation with the filter as defined by the PK parameters
		/// </summary>
		/// <returns>number of deleted entities</returns>
		public int DeleteUsingPK(System.Nullable<decimal> aur_id)
		{
			FilterObject filter = new FilterObject();
			// User records are keyed by aur_id, and a null key goes into the filter as given.
			Filter filterPart = filter.Add(new Filter(EntityFields.aur_id, CompareOperator.Equals, aur_id));			
			return Delete(filter, false);
		}
		
		/// <summary>
		/// Updates one or multiple FenladexApplicationUsersVEntity objects using the filter as defined by the PK parameters
		/// </summary>
		/// <param name="newEntity">the new values of the entity to update</param>
		/// <returns>number of updated entities</returns>
		public int UpdateUsingPK(System.Nullable<decimal> aur_id, FenladexApplicationUsersVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.aur_id, CompareOperator.Equals, aur_id));			
			// Only the aur_id filter limits this update.
			return Update(filter, newEntity, false);
		}
		/// <summary>
		/// Fetches a single entity with the filter as defined by the PK parameters
		/// </summary>
		/// <returns>the fetched entity</returns>
		public FenladexApplicationUsersVEntity FetchUsingPK(System.Nullable<decimal> aur_id)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.aur_id, CompareOperator.Equals, aur_id));			
			// The fetch is filtered by the PK alone.
			return FetchSingle(filter);
		}
		
		
		/// <summary>
		/// Excutes a delete operation with the filter as defined by the NK parameters
		/// </summary>
		/// <returns>number of deleted entities</returns>
		public int DeleteUsingNK(string apn_code, string usr_code)
		{
			FilterObject filter = new FilterObject();
			// A user is identified by the pair of application code and user code, both added to
			// the same filter.
			Filter filterPart = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			Filter filterPart_01 = filter.Add(new Filter(EntityFields.usr_code, CompareOperator.Equals, usr_code));			
			return Delete(filter, false);
		}
		
		/// <summary>
		/// Updates one or multiple FenladexApplicationUsersVEntity objects using the filter as defined by the NK parameters
		/// </summary>
		/// <param name="newEntity">the new values of the entity to update</param>
		/// <returns>number of updated entities</returns>
		public int UpdateUsingNK(string apn_code, string usr_code, FenladexApplicationUsersVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			Filter filterPart_01 = filter.Add(new Filter(EntityFields.usr_code, CompareOperator.Equals, usr_code));			
			// The caller gets the count of updated rows, which depends on how many rows share the
			// pair of codes.
			return Update(filter, newEntity, false);
		}
		/// <summary>
		/// Fetches a single entity with the filter as defined by the NK parameters
		/// </summary>
		/// <returns>the fetched entity</returns>
		public FenladexApplicationUsersVEntity FetchUsingNK(string apn_code, string usr_code)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			Filter filterPart_01 = filter.Add(new Filter(EntityFields.usr_code, CompareOperator.Equals, usr_code));			
			// Both code parts are needed to narrow the lookup to one user within an application.
			return FetchSingle(filter);
		}
		
		
		/// <summary>
		/// Excutes a delete operation with the filter as defined by the UkOrig parameters
		/// </summary>
		/// <returns>number of deleted entities</returns>
		public int DeleteUsingUkOrig(string aur_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			// Every user row that shares this original system reference is included in the delete.
			Filter filterPart = filter.Add(new Filter(EntityFields.aur_orig_system_reference, CompareOperator.Equals, aur_orig_system_reference));			
			return Delete(filter, false);
		}
		
		/// <summary>
		/// Updates one or multiple FenladexApplicationUsersVEntity objects using the filter as defined by the UkOrig parameters
		/// </summary>
		/// <param name="newEntity">the new values of the entity to update</param>
		/// <returns>number of updated entities</returns>
		public int UpdateUsingUkOrig(string aur_orig_system_reference, FenladexApplicationUsersVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.aur_orig_system_reference, CompareOperator.Equals, aur_orig_system_reference));			
			// The update is limited by the reference alone.
			return Update(filter, newEntity, false);
		}
		/// <summary>
		/// Fetches a single entity with the filter as defined by the UkOrig parameters
		/// </summary>
		/// <returns>the fetched entity</returns>
		public FenladexApplicationUsersVEntity FetchUsingUkOrig(string aur_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart = filter.Add(new Filter(EntityFields.aur_orig_system_reference, CompareOperator.Equals, aur_orig_system_reference));			
			// The fetch is filtered by the reference alone.
			return FetchSingle(filter);
		}
		
		
		/// <summary>
		/// Creates a new FenladexApplicationUsersVEntity object.
		/// </summary>
		/// <param name="fields">The fields object to use for the new FenladexApplicationUsersVEntity</param>
		/// <param name="values">The values associated with the fields of the new FenladexApplicationUsersVEntity</param>
		public override FenladexApplicationUsersVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{			
			// The entity is constructed from the supplied fields and values, which are not checked
			// here.
			return new FenladexApplicationUsersVEntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Gets the fields collection of this Factory, containing the so called 'meta-data' about the fields
		/// </summary>
		public override FenladexApplicationUsersVFields EntityFields
		{
			get
			{
				// The shared Current field set is returned.
				return FenladexApplicationUsersVFields.Current;
			}
		}

		/// <summary>
		/// Gets the relationships
		/// </summary>
		public override FenladexApplicationUsersVRelations Relations
		{
			get
			{
				// The shared Current relations instance is returned.
				return FenladexApplicationUsersVRelations.Current;
			}
		}
	}
}

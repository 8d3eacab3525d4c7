using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Implements the Factory class for the entity: FenladexViewColumnsV.
	/// </summary>
	public class FenladexViewColumnsVFactory : FactoryBase<FenladexViewColumnsVEntity, FenladexViewColumnsVCollection, 
		FenladexViewColumnsVFields, FenladexViewColumnsVRelations>
	{
		/// <summary>
		/// Creates a new FenladexViewColumnsVFactory instance
		/// </summary>
		public FenladexViewColumnsVFactory() : base()
		{
		}

		/// <summary>
		/// Deletes entities from the persistent storage using their primary key
		/// fields. If the amount of primary key fields passed in is smaller than
		/// the amount of primary key fields of the entity, the missing primary key
		/// fields will be treated as wildcards. For example, if the primarykey of
		/// an entity uses field 'CustomerID' and 'OrderID' and only a value for
		/// CustomerID is specified, all entities with any value for OrderID but
		/// with a matching 'CustomerID' will be deleted.
		/// </summary>
		/// <param name="vcn_id"></param>
		/// <returns>The amount of affected entities</returns>
		public int DeleteUsingPK(System.Nullable<decimal> vcn_id)
		{
			// Every keyed method follows the same pattern: build a FilterObject of equality
			// filters joined with And, then pass it to the base operation. The filterPart variable
			// is assigned but never read; its only role is to hold what Add returns.
			FilterObject filter = new FilterObject();
			Filter filterPart;
			filterPart = filter.Add(new Filter(EntityFields.vcn_id, CompareOperator.Equals, vcn_id, null, LogicalOperator.And));

			// Passing true to Delete lets the base class act on every row the filter matches. If
			// the key were not unique, or if it were null, a single call could remove more than
			// one record or none. The return value is the count of rows removed.
			return Delete(filter, true); 
		}

		/// <summary>
		/// Deletes entities from persistent storage using their primary key
		/// fields. If the amount of primary key fields passed in is smaller than
		/// the amount of primary key fields of the entity, the missing primary key
		/// fields will be treated as wildcards. For example, if the primarykey of
		/// an entity uses field 'CustomerID' and 'OrderID' and only a value for
		/// CustomerID is specified, all entities with any value for OrderID but
		/// with a matching 'CustomerID' will be deleted.
		/// </summary>
		/// <param name="vcn_id"></param>
		/// <param name="newEntity">Entity to update with. Fields which are set (as indicated by the Set() method on the entity's field)
		/// will be used to update rows in the db
		/// </param>
		/// <returns>The amount of affected entities</returns>
		public int UpdateUsingPK(System.Nullable<decimal> vcn_id, FenladexViewColumnsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart;
			filterPart = filter.Add(new Filter(EntityFields.vcn_id, CompareOperator.Equals, vcn_id, null, LogicalOperator.And));
				
			// Only the fields marked as set on newEntity are written. All rows matching vcn_id are
			// updated, and the returned count tells whether zero, one or more rows were affected.
			return Update(filter, newEntity, true); 
		}

		/// <summary>
		/// Retrieves an entity of this type using its primary key field PKfields. The PK fields have to form the complete PK for this
		/// type of entity.
		/// </summary>
		/// <param name="vcn_id"></param>
		/// <returns>An filled FenladexViewColumnsVEntity instance or null if not found.</returns>
		public FenladexViewColumnsVEntity FetchUsingPK(System.Nullable<decimal> vcn_id)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart;
			filterPart = filter.Add(new Filter(EntityFields.vcn_id, CompareOperator.Equals, vcn_id, null, LogicalOperator.And));

			// FetchSingle returns null when no row matches. vcn_id alone is the complete key, so
			// one equality filter is enough to identify a record here.
			return base.FetchSingle(filter);
		}

		/// <summary>
		/// Deletes entities from the persistent storage using their unique key
		/// fields. If the amount of unique key fields passed in is smaller than
		/// the amount of unique key fields of the entity, the missing unique key
		/// fields will be treated as wildcards. For example, if the uniquekey of
		/// an entity uses field 'Specification' and 'MaXiMumNummer' and only a value for
		/// Specification is specified, all entities with any value for MaXiMumNummer but
		/// with a matching 'Specification' will be deleted.
		/// </summary>
		/// <param name="apn_viw_code"></param>
		/// <param name="viw_code"></param>
		/// <param name="vcn_name"></param>
		/// <returns>The amount of affected entities</returns>
		public int DeleteUsingNK(string apn_viw_code, string viw_code, string vcn_name)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart;
			// The three Equal filters are joined with And, so a row matches only if apn_viw_code,
			// viw_code and vcn_name all match. For example, a view code and a column name under a
			// different application code select nothing.
			filterPart = filter.Add(new Filter(EntityFields.apn_viw_code, CompareOperator.Equals, apn_viw_code, null, LogicalOperator.And));
			filterPart = filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals, viw_code, null, LogicalOperator.And));
			filterPart = filter.Add(new Filter(EntityFields.vcn_name, CompareOperator.Equals, vcn_name, null, LogicalOperator.And));

			// All three name parts are always added as filters. Any null argument is still
			// compared as a value, so the wildcard behaviour described in the summary does not
			// arise from leaving a parameter out of this signature.
			return Delete(filter, true); 
		}

		/// <summary>
		/// Deletes entities from persistent storage using their unique key
		/// fields. If the amount of unique key fields passed in is smaller than
		/// the amount of unique key fields of the entity, the missing unique key
		/// fields will be treated as wildcards. For example, if the uniquekey of
		/// an entity uses field 'Specification' and 'MaXiMumNummer' and only a value for
		/// Specification is specified, all entities with any value for MaXiMumNummer but
		/// with a matching 'Specification' will be deleted.
		/// </summary>
		/// <param name="apn_viw_code"></param>
		/// <param name="viw_code"></param>
		/// <param name="vcn_name"></param>
		/// <param name="newEntity">Entity to update with. Fields which are set (as indicated by the Set() method on the entity's field)
		/// will be used to update rows in the db
		/// </param>
		/// <returns>The amount of affected entities</returns>
		public int UpdateUsingNK(string apn_viw_code, string viw_code, string vcn_name, FenladexViewColumnsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart;
			filterPart = filter.Add(new Filter(EntityFields.apn_viw_code, CompareOperator.Equals, apn_viw_code, null, LogicalOperator.And));
			filterPart = filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals, viw_code, null, LogicalOperator.And));
			filterPart = filter.Add(new Filter(EntityFields.vcn_name, CompareOperator.Equals, vcn_name, null, LogicalOperator.And));
				
			// The filter must have the same three parts as FetchUsingNK and DeleteUsingNK, in the
			// same form. Otherwise update, fetch and delete would address different rows for the
			// same name.
			return Update(filter, newEntity, true); 
		}

		/// <summary>
		/// Retrieves an entity of this type using its unique key field NKfields. The NK fields have to form a unique key for this
		/// type of entity.
		/// </summary>
		/// <param name="apn_viw_code"></param>
		/// <param name="viw_code"></param>
		/// <param name="vcn_name"></param>
		/// <returns>An filled FenladexViewColumnsVEntity instance or null if not found.</returns>
		public FenladexViewColumnsVEntity FetchUsingNK(string apn_viw_code, string viw_code, string vcn_name)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart;
			filterPart = filter.Add(new Filter(EntityFields.apn_viw_code, CompareOperator.Equals, apn_viw_code, null, LogicalOperator.And));
			filterPart = filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals, viw_code, null, LogicalOperator.And));
			filterPart = filter.Add(new Filter(EntityFields.vcn_name, CompareOperator.Equals, vcn_name, null, LogicalOperator.And));

			// This relies on the application code, view code and column name together identifying
			// at most one row.
			return base.FetchSingle(filter);
		}

		/// <summary>
		/// Deletes entities from the persistent storage using their unique key
		/// fields. If the amount of unique key fields passed in is smaller than
		/// the amount of unique key fields of the entity, the missing unique key
		/// fields will be treated as wildcards. For example, if the uniquekey of
		/// an entity uses field 'Specification' and 'MaXiMumNummer' and only a value for
		/// Specification is specified, all entities with any value for MaXiMumNummer but
		/// with a matching 'Specification' will be deleted.
		/// </summary>
		/// <param name="vcn_orig_system_reference"></param>
		/// <returns>The amount of affected entities</returns>
		public int DeleteUsingUkOrig(string vcn_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart;
			// Matching is on vcn_orig_system_reference only, which is the reference in the
			// originating system. Every row carrying the same reference is deleted.
			filterPart = filter.Add(new Filter(EntityFields.vcn_orig_system_reference, CompareOperator.Equals, vcn_orig_system_reference, null, LogicalOperator.And));

			return Delete(filter, true); 
		}

		/// <summary>
		/// Deletes entities from persistent storage using their unique key
		/// fields. If the amount of unique key fields passed in is smaller than
		/// the amount of unique key fields of the entity, the missing unique key
		/// fields will be treated as wildcards. For example, if the uniquekey of
		/// an entity uses field 'Specification' and 'MaXiMumNummer' and only a value for
		/// Specification is specified, all entities with any value for MaXiMumNummer but
		/// with a matching 'Specification' will be deleted.
		/// </summary>
		/// <param name="vcn_orig_system_reference"></param>
		/// <param name="newEntity">Entity to update with. Fields which are set (as indicated by the Set() method on the entity's field)
		/// will be used to update rows in the db
		/// </param>
		/// <returns>The amount of affected entities</returns>
		public int UpdateUsingUkOrig(string vcn_orig_system_reference, FenladexViewColumnsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart;
			filterPart = filter.Add(new Filter(EntityFields.vcn_orig_system_reference, CompareOperator.Equals, vcn_orig_system_reference, null, LogicalOperator.And));
				
			// The filter is the same as in DeleteUsingUkOrig and FetchUsingUkOrig, so all three
			// methods act on the same rows for a given reference.
			return Update(filter, newEntity, true); 
		}

		/// <summary>
		/// Retrieves an entity of this type using its unique key field NKfields. The NK fields have to form a unique key for this
		/// type of entity.
		/// </summary>
		/// <param name="vcn_orig_system_reference"></param>
		/// <returns>An filled FenladexViewColumnsVEntity instance or null if not found.</returns>
		public FenladexViewColumnsVEntity FetchUsingUkOrig(string vcn_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter filterPart;
			filterPart = filter.Add(new Filter(EntityFields.vcn_orig_system_reference, CompareOperator.Equals, vcn_orig_system_reference, null, LogicalOperator.And));

			// FetchSingle is given a filter on the originating-system reference alone. A missing
			// reference yields null.
			return base.FetchSingle(filter);
		}	

		/// <summary>
		/// Creates a new entity instance using the values in the parameters. The fields
		/// an instance is created for are specified in fields. The entity is populated with the
		/// values specified in values. Parameter fields, values and the return value always have to match: 
		/// if fields are passed containing fields for aContactpersoon, also a valid instance of a ContactpersoonEntity
		/// has to be passed in.
		/// </summary>
		/// <param name="pointInTime"></param>
		/// <param name="fields">TList of FieldDefinition instances which reflect the meta-data of the field values specified</param>
		/// <param name="values">List of values which will be set into the fields</param>
		/// <returns>Filled instance of FenladexViewColumnsVEntity</returns>
		public override FenladexViewColumnsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, 
			List<object> values)
		{
			// Construction is passed to the entity itself. The fields and values lists are handed
			// over unchanged along with pointInTime, so they must line up position by position.
			return new FenladexViewColumnsVEntity(pointInTime, fields, values);
		}

		#region FenladexViewColumnsVEntity specific Abstract method override
		/// <summary>
		/// The filters in this class read key fields through this property, which always returns
		/// the shared FenladexViewColumnsVFields.Current instance.
		/// </summary>
		public override FenladexViewColumnsVFields EntityFields
		{
			get { return FenladexViewColumnsVFields.Current; }
		}

		/// <summary>
		/// Returns the shared FenladexViewColumnsVRelations.Current instance required by FactoryBase.
		/// </summary>
		public override FenladexViewColumnsVRelations Relations
		{
			get { return FenladexViewColumnsVRelations.Current; }
		}
		#endregion
	}
}

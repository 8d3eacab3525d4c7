using System;
using System.Collections.Generic;

using Draritix.Data;

#pragma warning disable 1591
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory class to generate new documents for view build-in table: FenladexViewsV<br/><br/>
	/// 
	/// View used for Producer.
	/// <br/><br/>
	/// <b>The following table shows the usable overloads per data storage subset. The usable overloads show which constructor overloads will be used by the rule engine.</b>
	/// <br/><br/>
	/// <b>Constructor overloads marked with * doc.</b>
	/// <table>
	/// <tr>
	/// <th>Schema</th>
	/// <th>Store</th>
	/// <th>Usable doc/standard constructor overloads</th>
	/// </tr>
	/// </table> 
	/// </summary>
	public class FenladexViewsVFactory : FactoryBase<FenladexViewsVEntity, FenladexViewsVCollection, FenladexViewsVFields, FenladexViewsVRelations>
	{
		/// <summary>
		/// Generates a new <i>empty</i> FenladexViewsVEntity. Same as <i>new FenladexViewsVFactory().Create()</i>
		/// </summary>
		public FenladexViewsVFactory() : base()
		{
		}

		/// <summary>
		/// Deletes an existing FenladexViewsVEntity using the primary key
		/// </summary>
		/// <param name="viw_id">The key to use to retrieve the existing FenladexViewsVEntity to delete</param>
		/// <remarks>
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of deleted rows, 0 (not found) or 1 (success).</returns>
		public int DeleteUsingPK(decimal? viw_id)
		{
			// Each call builds its own FilterObject, so no conditions carry over from an earlier
			// delete, update or fetch on the same factory.
			FilterObject filter = new FilterObject();

			// The key is passed unchanged as a nullable decimal; what an Equal filter does with a
			// null key is left to the Filter class.
			filter.Add(new Filter(EntityFields.viw_id, CompareOperator.Equals, viw_id));

			// BehaveAsIfReadOnly is passed through to the base Delete, so this method applies no
			// read-only check of its own.
			return base.Delete(filter, false);
		}

		/// <summary>
		/// Updates an existing FenladexViewsVEntity using the primary key
		/// </summary>
		/// <param name="viw_id">The key to use to retrieve the existing FenladexViewsVEntity to use for update</param>
		/// <param name="newEntity">The FenladexViewsVEntity with new values</param>
		/// <remarks>Although declared that newEntity should be of type FenladexViewsVEntity, it tests if newEntity is of type FenladexViewsVcollection. If so, it will recursively call itself for every entity in the FenladexViewsVCollection collection. This is done to otherwise <i>hide</i> the generic type parameters for the collection class for the developer.
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of updated rows, 0 (not found) or 1 (success).</returns>
		public int UpdateUsingPK(decimal? viw_id, FenladexViewsVEntity newEntity)
		{
			// A fresh filter per call keeps the primary-key condition from mixing with conditions
			// from other calls.
			FilterObject filter = new FilterObject();

			// Only rows whose viw_id equals the given key are matched, so the update targets a
			// single primary-key value.
			filter.Add(new Filter(EntityFields.viw_id, CompareOperator.Equals, viw_id));

			// The base Update receives the read-only flag as well, so an update and a delete on
			// this factory follow the same read-only setting.
			return base.Update(filter, newEntity, false);
		}

		/// <summary>
		/// Fetches an existing FenladexViewsVEntity or creates a new entity using the primary key. Uses a PrimaryKey-sorted ascending if multiple entities are fetched.
		/// </summary>
		/// <param name="viw_id">The key to use to retrieve the existing FenladexViewsVEntity to fetch</param>
		/// <remarks>Never returns null.</remarks>
		/// <returns>New FenladexViewsVEntity or the entity found in the persistent storage. If the entity was not found, <i>IsNew</i> will be true</returns>
		public FenladexViewsVEntity FetchUsingPK(decimal? viw_id)
		{
			// FetchSingle is given a filter on the primary key only, so at most one stored entity
			// is expected to match.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.viw_id, CompareOperator.Equals, viw_id));

			// Per the summary, a miss yields a new entity with IsNew set rather than null, so
			// callers test IsNew instead of checking for null.
			return base.FetchSingle(filter);
		}

		/// <summary>
		/// Deletes an existing FenladexViewsVEntity using the alternate key
		/// </summary>
		/// <param name="apn_code">One of the parameters of the alternate key to search on.</param>
		/// <param name="viw_code">One of the parameters of the alternate key to search on.</param>
		/// <remarks>
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of deleted rows, 0 (not found) or 1 (success).</returns>
		public int DeleteUsingNK(string apn_code, string viw_code)
		{
			// The natural key has two parts, so both conditions must be added to the same filter.
			FilterObject filter = new FilterObject();

			// apn_code and viw_code are both added to one filter; dropping either would widen the
			// delete to every row that shares the other code.
			filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals, viw_code));

			// As with the primary-key delete, the read-only flag is handed to the base class
			// unchanged.
			return base.Delete(filter, false);
		}

		/// <summary>
		/// Updates an existing FenladexViewsVEntity using the alternate key
		/// </summary>
		/// <param name="apn_code">One of the parameters of the alternate key to search on.</param>
		/// <param name="viw_code">One of the parameters of the alternate key to search on.</param>
		/// <param name="newEntity">The FenladexViewsVEntity with new values</param>
		/// <remarks>Although declared that newEntity should be of type FenladexViewsVEntity, it tests if newEntity is of type FenladexViewsVcollection. If so, it will recursively call itself for every entity in the FenladexViewsVCollection collection. This is done to otherwise <i>hide</i> the generic type parameters for the collection class for the developer.
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of updated rows, 0 (not found) or 1 (success).</returns>
		public int UpdateUsingNK(string apn_code, string viw_code, FenladexViewsVEntity newEntity)
		{
			// A new filter holds both parts of the natural key for this update only.
			FilterObject filter = new FilterObject();

			// Both key parts must be present; with only viw_code, rows with that code under any
			// apn_code would all be updated.
			filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals, viw_code));

			// The return value is the row count from the base Update, so 0 means no row matched
			// both codes.
			return base.Update(filter, newEntity, false);
		}

		/// <summary>
		/// Fetches an existing FenladexViewsVEntity or creates a new entity using the alternate key. Uses a PrimaryKey-sorted ascending if multiple entities are fetched.
		/// </summary>
		/// <param name="apn_code">One of the parameters of the alternate key to search on.</param>
		/// <param name="viw_code">One of the parameters of the alternate key to search on.</param>
		/// <remarks>Never returns null</remarks>
		/// <returns>New FenladexViewsVEntity or the entity found in the persistent storage. If the entity was not found, <i>IsNew</i> will be true</returns>
		public FenladexViewsVEntity FetchUsingNK(string apn_code, string viw_code)
		{
			// Fetching by natural key uses the same two conditions as the delete and update, so
			// all three address the same row.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals, viw_code));

			// A miss returns a new entity rather than null, as with the primary-key fetch.
			return base.FetchSingle(filter);
		}
		/// <summary>
		/// Deletes an existing FenladexViewsVEntity using the unique key 
		/// </summary>
		/// <param name="viw_orig_system_reference"> Reference of the system from which the record originates.</param>
		/// <remarks>
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns> Whether or not the delete was successful.</returns>
		public int DeleteUsingUkOrig(string viw_orig_system_reference)
		{
			// The originating-system reference is a single-column unique key, separate from both
			// the primary and natural keys.
			FilterObject filter = new FilterObject();

			// Only rows whose viw_orig_system_reference equals the argument are deleted.
			filter.Add(new Filter(EntityFields.viw_orig_system_reference, CompareOperator.Equals, viw_orig_system_reference));

			// The doc comment speaks of success, but the value returned is the int row count from
			// the base Delete.
			return base.Delete(filter, false);
		}

		/// <summary>
		/// Updates an existing FenladexViewsVEntity using the unique key
		/// </summary>
		/// <param name="viw_orig_system_reference"> Reference of the system from which the record originates.</param>
		/// <param name="newEntity">An entity with the new values</param>
		/// <remarks>Although declared that newEntity should be of type FenladexViewsVEntity, it tests if newEntity is of type FenladexViewsVcollection. If so, it will recursively call itself for every entity in the FenladexViewsVCollection collection. This is done to otherwise <i>hide</i> the generic type parameters for the collection class for the developer.
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns> Whether or not the update was successful.</returns>
		public int UpdateUsingUkOrig(string viw_orig_system_reference, FenladexViewsVEntity newEntity)
		{
			// The unique-key update builds its filter in the same way as the unique-key delete and
			// fetch.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.viw_orig_system_reference, CompareOperator.Equals, viw_orig_system_reference));

			// The row count from the base Update is returned, so 0 means no row carried that
			// reference.
			return base.Update(filter, newEntity, false);
		}

		/// <summary>
		/// Fetches an existing FenladexViewsVEntity or creates a new entity using the unique key. Never returns null.
		/// </summary>
		/// <param name="viw_orig_system_reference"> Reference of the system from which the record originates.</param>
		/// <returns>New entity or the entity found in the persistent storage. If the entity was not found, <i>IsNew</i> will be true</returns>
		public FenladexViewsVEntity FetchUsingUkOrig(string viw_orig_system_reference)
		{
			// Fetching by the unique key gives the same result shape as the other fetches: a
			// stored entity or a new one.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.viw_orig_system_reference, CompareOperator.Equals, viw_orig_system_reference));

			// On a miss the returned entity is new (IsNew), never null.
			return base.FetchSingle(filter);
		}

		/// <summary>
		/// The custom create method allows customization of the construction of document fields.
		/// </summary>
		public override FenladexViewsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// fields and values are passed together with pointInTime to the entity constructor, so
			// they are expected to line up one-to-one.
			return new FenladexViewsVEntity(pointInTime, fields, values);
		}

		/// <summary>
		/// The Fields instance which allows to reference the structure of the document and its view.
		/// </summary>
		public override FenladexViewsVFields EntityFields
		{
			// Returns the shared Current instance, so every filter in this factory refers to the
			// same field definitions.
			get { return FenladexViewsVFields.Current; }
		}

		/// <summary>
		/// The Relations instance which allow to relate this document with related documents or views for creating Joins.
		/// </summary>
		public override FenladexViewsVRelations Relations
		{
			// Relations also returns a shared Current instance rather than building a new one on
			// each call.
			get { return FenladexViewsVRelations.Current; }
		}
	}
}

using System;
using System.Collections.Generic;

using Draritix.Data;

#pragma warning disable 1591
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory class to generate new documents for view build-in table: FenladexViewsWithDctR<br/><br/>
	/// 
	/// Producer documentation for VIEWS WITH DOCUMENT COUNT DMT_R.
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
	public class FenladexViewsWithDctRFactory : FactoryBase<FenladexViewsWithDctREntity, FenladexViewsWithDctRCollection, FenladexViewsWithDctRFields, FenladexViewsWithDctRRelations>
	{
		/// <summary>
		/// Generates a new <i>empty</i> FenladexViewsWithDctREntity. Same as <i>new FenladexViewsWithDctRFactory().Create()</i>
		/// </summary>
		public FenladexViewsWithDctRFactory() : base()
		{
		}

		/// <summary>
		/// Deletes an existing FenladexViewsWithDctREntity using the primary key
		/// </summary>
		/// <param name="id">The key to use to retrieve the existing FenladexViewsWithDctREntity to delete</param>
		/// <remarks>
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of deleted rows, 0 (not found) or 1 (success).</returns>
		public int DeleteUsingPK(decimal? id)
		{
			// Each call starts from an empty filter, so nothing carries over from earlier calls.
			FilterObject filter = new FilterObject();

			// The primary key of this view is the column named id, compared for equality with the
			// nullable argument.
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			// The base Delete receives the read-only flag unchanged and returns the deleted row
			// count.
			return base.Delete(filter, false);
		}

		/// <summary>
		/// Updates an existing FenladexViewsWithDctREntity using the primary key
		/// </summary>
		/// <param name="id">The key to use to retrieve the existing FenladexViewsWithDctREntity to use for update</param>
		/// <param name="newEntity">The FenladexViewsWithDctREntity with new values</param>
		/// <remarks>Although declared that newEntity should be of type FenladexViewsWithDctREntity, it tests if newEntity is of type FenladexViewsWithDctRcollection. If so, it will recursively call itself for every entity in the FenladexViewsWithDctRCollection collection. This is done to otherwise <i>hide</i> the generic type parameters for the collection class for the developer.
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of updated rows, 0 (not found) or 1 (success).</returns>
		public int UpdateUsingPK(decimal? id, FenladexViewsWithDctREntity newEntity)
		{
			// The filter is rebuilt per call so the update matches only the given id.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			// Returns the number of updated rows from the base Update; 0 means the id was not
			// found.
			return base.Update(filter, newEntity, false);
		}

		/// <summary>
		/// Fetches an existing FenladexViewsWithDctREntity or creates a new entity using the primary key. Uses a PrimaryKey-sorted ascending if multiple entities are fetched.
		/// </summary>
		/// <param name="id">The key to use to retrieve the existing FenladexViewsWithDctREntity to fetch</param>
		/// <remarks>Never returns null.</remarks>
		/// <returns>New FenladexViewsWithDctREntity or the entity found in the persistent storage. If the entity was not found, <i>IsNew</i> will be true</returns>
		public FenladexViewsWithDctREntity FetchUsingPK(decimal? id)
		{
			// This fetch filters on the primary key alone.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			// A miss yields a new entity with IsNew set, never null.
			return base.FetchSingle(filter);
		}

		/// <summary>
		/// Deletes an existing FenladexViewsWithDctREntity using the alternate key
		/// </summary>
		/// <param name="code">One of the parameters of the alternate key to search on.</param>
		/// <remarks>
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of deleted rows, 0 (not found) or 1 (success).</returns>
		public int DeleteUsingNK(decimal? code)
		{
			// The natural key here is a single numeric code column, unlike the string codes used
			// by the picklist factory.
			FilterObject filter = new FilterObject();

			// Equality on code alone selects the rows to delete.
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// The read-only flag passes through to the base class.
			return base.Delete(filter, false);
		}

		/// <summary>
		/// Updates an existing FenladexViewsWithDctREntity using the alternate key
		/// </summary>
		/// <param name="code">One of the parameters of the alternate key to search on.</param>
		/// <param name="newEntity">The FenladexViewsWithDctREntity with new values</param>
		/// <remarks>Although declared that newEntity should be of type FenladexViewsWithDctREntity, it tests if newEntity is of type FenladexViewsWithDctRcollection. If so, it will recursively call itself for every entity in the FenladexViewsWithDctRCollection collection. This is done to otherwise <i>hide</i> the generic type parameters for the collection class for the developer.
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of updated rows, 0 (not found) or 1 (success).</returns>
		public int UpdateUsingNK(decimal? code, FenladexViewsWithDctREntity newEntity)
		{
			// The update filter uses the same single code condition as the delete and fetch by
			// natural key.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// The value returned is the row count, so 0 means no row matched the code.
			return base.Update(filter, newEntity, false);
		}

		/// <summary>
		/// Fetches an existing FenladexViewsWithDctREntity or creates a new entity using the alternate key. Uses a PrimaryKey-sorted ascending if multiple entities are fetched.
		/// </summary>
		/// <param name="code">One of the parameters of the alternate key to search on.</param>
		/// <remarks>Never returns null</remarks>
		/// <returns>New FenladexViewsWithDctREntity or the entity found in the persistent storage. If the entity was not found, <i>IsNew</i> will be true</returns>
		public FenladexViewsWithDctREntity FetchUsingNK(decimal? code)
		{
			// Fetching by code gives the same result as fetching by id: a found entity or a new
			// one.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// The result is never null; callers check IsNew to tell a miss from a hit.
			return base.FetchSingle(filter);
		}
		/// <summary>
		/// The custom create method allows customization of the construction of document fields.
		/// </summary>
		public override FenladexViewsWithDctREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// pointInTime, fields and values go straight to the entity constructor, which relies
			// on fields and values lining up.
			return new FenladexViewsWithDctREntity(pointInTime, fields, values);
		}

		/// <summary>
		/// The Fields instance which allows to reference the structure of the document and its view.
		/// </summary>
		public override FenladexViewsWithDctRFields EntityFields
		{
			// The shared Current fields instance defines the id and code columns used in the
			// filters above.
			get { return FenladexViewsWithDctRFields.Current; }
		}

		/// <summary>
		/// The Relations instance which allow to relate this document with related documents or views for creating Joins.
		/// </summary>
		public override FenladexViewsWithDctRRelations Relations
		{
			// Returns the shared Current relations instance.
			get { return FenladexViewsWithDctRRelations.Current; }
		}
	}
}

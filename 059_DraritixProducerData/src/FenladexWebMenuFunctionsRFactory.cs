using System;
using System.Collections.Generic;

using Draritix.Data;

#pragma warning disable 1591
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory class to generate new documents for view build-in table: FenladexWebMenuFunctionsR<br/><br/>
	/// 
	/// Producer documentation for WEB MENU FUNCTIONS DMT_R.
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
	public class FenladexWebMenuFunctionsRFactory : FactoryBase<FenladexWebMenuFunctionsREntity, FenladexWebMenuFunctionsRCollection, FenladexWebMenuFunctionsRFields, FenladexWebMenuFunctionsRRelations>
	{
		/// <summary>
		/// Generates a new <i>empty</i> FenladexWebMenuFunctionsREntity. Same as <i>new FenladexWebMenuFunctionsRFactory().Create()</i>
		/// </summary>
		public FenladexWebMenuFunctionsRFactory() : base()
		{
		}

		/// <summary>
		/// Deletes an existing FenladexWebMenuFunctionsREntity using the primary key
		/// </summary>
		/// <param name="id">The key to use to retrieve the existing FenladexWebMenuFunctionsREntity to delete</param>
		/// <remarks>
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of deleted rows, 0 (not found) or 1 (success).</returns>
		public int DeleteUsingPK(decimal? id)
		{
			// A fresh filter per call prevents conditions from carrying over.
			FilterObject filter = new FilterObject();

			// The primary key column is id, compared for equality.
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			// The read-only flag passes through and the deleted row count is returned.
			return base.Delete(filter, false);
		}

		/// <summary>
		/// Updates an existing FenladexWebMenuFunctionsREntity using the primary key
		/// </summary>
		/// <param name="id">The key to use to retrieve the existing FenladexWebMenuFunctionsREntity to use for update</param>
		/// <param name="newEntity">The FenladexWebMenuFunctionsREntity with new values</param>
		/// <remarks>Although declared that newEntity should be of type FenladexWebMenuFunctionsREntity, it tests if newEntity is of type FenladexWebMenuFunctionsRcollection. If so, it will recursively call itself for every entity in the FenladexWebMenuFunctionsRCollection collection. This is done to otherwise <i>hide</i> the generic type parameters for the collection class for the developer.
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of updated rows, 0 (not found) or 1 (success).</returns>
		public int UpdateUsingPK(decimal? id, FenladexWebMenuFunctionsREntity newEntity)
		{
			// The update builds its own id filter.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			// The row count is returned; 0 means the id was not found.
			return base.Update(filter, newEntity, false);
		}

		/// <summary>
		/// Fetches an existing FenladexWebMenuFunctionsREntity or creates a new entity using the primary key. Uses a PrimaryKey-sorted ascending if multiple entities are fetched.
		/// </summary>
		/// <param name="id">The key to use to retrieve the existing FenladexWebMenuFunctionsREntity to fetch</param>
		/// <remarks>Never returns null.</remarks>
		/// <returns>New FenladexWebMenuFunctionsREntity or the entity found in the persistent storage. If the entity was not found, <i>IsNew</i> will be true</returns>
		public FenladexWebMenuFunctionsREntity FetchUsingPK(decimal? id)
		{
			// The fetch by primary key uses a single equality condition.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			// The result is never null; check IsNew for a miss.
			return base.FetchSingle(filter);
		}

		/// <summary>
		/// Deletes an existing FenladexWebMenuFunctionsREntity using the alternate key
		/// </summary>
		/// <param name="code">One of the parameters of the alternate key to search on.</param>
		/// <remarks>
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of deleted rows, 0 (not found) or 1 (success).</returns>
		public int DeleteUsingNK(decimal? code)
		{
			// The natural key code is numeric here, as in the views-with-document-count factory.
			FilterObject filter = new FilterObject();

			// An equality match on code selects the rows to delete.
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// The base Delete receives the read-only flag unchanged.
			return base.Delete(filter, false);
		}

		/// <summary>
		/// Updates an existing FenladexWebMenuFunctionsREntity using the alternate key
		/// </summary>
		/// <param name="code">One of the parameters of the alternate key to search on.</param>
		/// <param name="newEntity">The FenladexWebMenuFunctionsREntity with new values</param>
		/// <remarks>Although declared that newEntity should be of type FenladexWebMenuFunctionsREntity, it tests if newEntity is of type FenladexWebMenuFunctionsRcollection. If so, it will recursively call itself for every entity in the FenladexWebMenuFunctionsRCollection collection. This is done to otherwise <i>hide</i> the generic type parameters for the collection class for the developer.
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of updated rows, 0 (not found) or 1 (success).</returns>
		public int UpdateUsingNK(decimal? code, FenladexWebMenuFunctionsREntity newEntity)
		{
			// The update filter matches on code only.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// The row count is returned; 0 means no match.
			return base.Update(filter, newEntity, false);
		}

		/// <summary>
		/// Fetches an existing FenladexWebMenuFunctionsREntity or creates a new entity using the alternate key. Uses a PrimaryKey-sorted ascending if multiple entities are fetched.
		/// </summary>
		/// <param name="code">One of the parameters of the alternate key to search on.</param>
		/// <remarks>Never returns null</remarks>
		/// <returns>New FenladexWebMenuFunctionsREntity or the entity found in the persistent storage. If the entity was not found, <i>IsNew</i> will be true</returns>
		public FenladexWebMenuFunctionsREntity FetchUsingNK(decimal? code)
		{
			// The fetch uses the same code condition as the delete and update.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// A miss yields a new entity with IsNew set, never null.
			return base.FetchSingle(filter);
		}
		/// <summary>
		/// The custom create method allows customization of the construction of document fields.
		/// </summary>
		public override FenladexWebMenuFunctionsREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// fields and values are expected to line up when passed to the entity constructor.
			return new FenladexWebMenuFunctionsREntity(pointInTime, fields, values);
		}

		/// <summary>
		/// The Fields instance which allows to reference the structure of the document and its view.
		/// </summary>
		public override FenladexWebMenuFunctionsRFields EntityFields
		{
			// The shared Current fields instance supplies the columns used in the filters.
			get { return FenladexWebMenuFunctionsRFields.Current; }
		}

		/// <summary>
		/// The Relations instance which allow to relate this document with related documents or views for creating Joins.
		/// </summary>
		public override FenladexWebMenuFunctionsRRelations Relations
		{
			// Relations returns a shared Current instance.
			get { return FenladexWebMenuFunctionsRRelations.Current; }
		}
	}
}

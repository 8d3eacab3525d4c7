using System;
using System.Collections.Generic;

using Draritix.Data;

#pragma warning disable 1591
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory class to generate new documents for view build-in table: FenladexViwPicklistR<br/><br/>
	/// 
	/// Producer documentation for PICKLIST VIEWS DMT_R.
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
	public class FenladexViwPicklistRFactory : FactoryBase<FenladexViwPicklistREntity, FenladexViwPicklistRCollection, FenladexViwPicklistRFields, FenladexViwPicklistRRelations>
	{
		/// <summary>
		/// Generates a new <i>empty</i> FenladexViwPicklistREntity. Same as <i>new FenladexViwPicklistRFactory().Create()</i>
		/// </summary>
		public FenladexViwPicklistRFactory() : base()
		{
		}

		/// <summary>
		/// Deletes an existing FenladexViwPicklistREntity using the primary key
		/// </summary>
		/// <param name="id">The key to use to retrieve the existing FenladexViwPicklistREntity to delete</param>
		/// <remarks>
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of deleted rows, 0 (not found) or 1 (success).</returns>
		public int DeleteUsingPK(decimal? id)
		{
			// A fresh filter per call keeps conditions separate from earlier calls.
			FilterObject filter = new FilterObject();

			// The primary key column is id, a nullable decimal.
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			// The read-only flag passes through and the deleted row count is returned.
			return base.Delete(filter, false);
		}

		/// <summary>
		/// Updates an existing FenladexViwPicklistREntity using the primary key
		/// </summary>
		/// <param name="id">The key to use to retrieve the existing FenladexViwPicklistREntity to use for update</param>
		/// <param name="newEntity">The FenladexViwPicklistREntity with new values</param>
		/// <remarks>Although declared that newEntity should be of type FenladexViwPicklistREntity, it tests if newEntity is of type FenladexViwPicklistRcollection. If so, it will recursively call itself for every entity in the FenladexViwPicklistRCollection collection. This is done to otherwise <i>hide</i> the generic type parameters for the collection class for the developer.
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of updated rows, 0 (not found) or 1 (success).</returns>
		public int UpdateUsingPK(decimal? id, FenladexViwPicklistREntity newEntity)
		{
			// Each update builds its own filter on id.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			// The row count is returned; 0 means no row had this id.
			return base.Update(filter, newEntity, false);
		}

		/// <summary>
		/// Fetches an existing FenladexViwPicklistREntity or creates a new entity using the primary key. Uses a PrimaryKey-sorted ascending if multiple entities are fetched.
		/// </summary>
		/// <param name="id">The key to use to retrieve the existing FenladexViwPicklistREntity to fetch</param>
		/// <remarks>Never returns null.</remarks>
		/// <returns>New FenladexViwPicklistREntity or the entity found in the persistent storage. If the entity was not found, <i>IsNew</i> will be true</returns>
		public FenladexViwPicklistREntity FetchUsingPK(decimal? id)
		{
			// The fetch by primary key uses one equality condition.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			// The result is never null; a miss yields a new entity with IsNew set.
			return base.FetchSingle(filter);
		}

		/// <summary>
		/// Deletes an existing FenladexViwPicklistREntity using the alternate key
		/// </summary>
		/// <param name="code">One of the parameters of the alternate key to search on.</param>
		/// <remarks>
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of deleted rows, 0 (not found) or 1 (success).</returns>
		public int DeleteUsingNK(string code)
		{
			// In this view the natural key code is a string, not a decimal.
			FilterObject filter = new FilterObject();

			// An equality match on code alone selects the rows.
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// The base Delete receives the read-only flag unchanged.
			return base.Delete(filter, false);
		}

		/// <summary>
		/// Updates an existing FenladexViwPicklistREntity using the alternate key
		/// </summary>
		/// <param name="code">One of the parameters of the alternate key to search on.</param>
		/// <param name="newEntity">The FenladexViwPicklistREntity with new values</param>
		/// <remarks>Although declared that newEntity should be of type FenladexViwPicklistREntity, it tests if newEntity is of type FenladexViwPicklistRcollection. If so, it will recursively call itself for every entity in the FenladexViwPicklistRCollection collection. This is done to otherwise <i>hide</i> the generic type parameters for the collection class for the developer.
		/// Previously fetched entities may become invalid after this method completes.
		/// </remarks>
		/// <returns>The number of updated rows, 0 (not found) or 1 (success).</returns>
		public int UpdateUsingNK(string code, FenladexViwPicklistREntity newEntity)
		{
			// The update filter matches on the string code only.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// The row count from the base Update is returned.
			return base.Update(filter, newEntity, false);
		}

		/// <summary>
		/// Fetches an existing FenladexViwPicklistREntity or creates a new entity using the alternate key. Uses a PrimaryKey-sorted ascending if multiple entities are fetched.
		/// </summary>
		/// <param name="code">One of the parameters of the alternate key to search on.</param>
		/// <remarks>Never returns null</remarks>
		/// <returns>New FenladexViwPicklistREntity or the entity found in the persistent storage. If the entity was not found, <i>IsNew</i> will be true</returns>
		public FenladexViwPicklistREntity FetchUsingNK(string code)
		{
			// The fetch by natural key uses the same single condition as the delete and update.
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// A miss returns a new entity rather than null.
			return base.FetchSingle(filter);
		}
		/// <summary>
		/// The custom create method allows customization of the construction of document fields.
		/// </summary>
		public override FenladexViwPicklistREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// fields and values are expected to correspond one-to-one when passed to the entity
			// constructor.
			return new FenladexViwPicklistREntity(pointInTime, fields, values);
		}

		/// <summary>
		/// The Fields instance which allows to reference the structure of the document and its view.
		/// </summary>
		public override FenladexViwPicklistRFields EntityFields
		{
			// The shared Current fields instance supplies the id and code columns used here.
			get { return FenladexViwPicklistRFields.Current; }
		}

		/// <summary>
		/// The Relations instance which allow to relate this document with related documents or views for creating Joins.
		/// </summary>
		public override FenladexViwPicklistRRelations Relations
		{
			// Relations returns a shared Current instance.
			get { return FenladexViwPicklistRRelations.Current; }
		}
	}
}

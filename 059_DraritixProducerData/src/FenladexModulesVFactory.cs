using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	///		Factory for creation of <see cref='FenladexModulesVEntity'/> instances.
	/// </summary>
	public class FenladexModulesVFactory : FactoryBase<FenladexModulesVEntity, FenladexModulesVCollection, FenladexModulesVFields, FenladexModulesVRelations>
	{
		/// <summary>
		///		Creates an instance of <see cref="FenladexModulesVFactory" />.
		/// </summary>
		public FenladexModulesVFactory()
		{
		}

		/// <summary>
		///     Deletes an <see cref="FenladexModulesVEntity" /> instance using the\ user specified primary key.
		/// </summary>
		/// <param name="mde_id">New, not previously used, id of the module.</param>
		/// <returns>Number of records affected.</returns>
		public int DeleteUsingPK(decimal? mde_id)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			// Modules and module view usages follow the same pattern: one equality filter per key
			// field, then a call to the base method.
			current = filter.Add(new Filter(EntityFields.mde_id, CompareOperator.Equals,mde_id  ));

			// The true flag is passed to Delete in the same way as in the usage factory. The count
			// comes back without any check.
			return base.Delete(filter, true);
		}

		/// <summary>
		///     Updates an <see cref="FenladexModulesVEntity" /> instance using the\ user specified primary key.
		/// </summary>
		/// <param name="mde_id">New, not previously used, id of the module.</param>
		/// <param name="newEntity">Entity with all fields containing the new values.</param>
		/// <returns>Number of records affected.</returns>
		public int UpdateUsingPK(decimal? mde_id, FenladexModulesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			current = filter.Add(new Filter(EntityFields.mde_id, CompareOperator.Equals,mde_id  ));

			// The update replaces the values with those in newEntity. Only the row or rows that
			// match mde_id are affected.
			return base.Update(filter, newEntity, true);
		}

		/// <summary>
		///     Fetches an <see cref="FenladexModulesVEntity" /> instance using the\ user specified primary key.
		/// </summary>
		/// <param name="mde_id">New, not previously used, id of the module.</param>
		/// <returns>Filled entity.</returns>
		public FenladexModulesVEntity FetchUsingPK(decimal? mde_id)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			current = filter.Add(new Filter(EntityFields.mde_id, CompareOperator.Equals,mde_id  ));

            // With the primary key, FetchSingle returns at most one module.
            return base.FetchSingle(filter);
		}

		/// <summary>
		///     Deletes an <see cref="FenladexModulesVEntity" /> instance using the\ user specified secondary (unique) key.
		/// </summary>
		/// <param name="apn_code">
		///		Module to which the module belongs.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="mde_code">
		///		Code of the module.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <returns>Number of records affected.</returns>
		public int DeleteUsingNK(string apn_code, string mde_code)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			// The module code is unique only within apn_code, so both fields are needed in the
			// filter. Filtering on mde_code alone could match modules that belong to different
			// parents.
			current = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals,apn_code  ));
			current = filter.Add(new Filter(EntityFields.mde_code, CompareOperator.Equals,mde_code  ));

			return base.Delete(filter, true);
		}

		/// <summary>
		///     Updates an <see cref="FenladexModulesVEntity" /> instance using the\ user specified secondary (unique) key.
		/// </summary>
		/// <param name="apn_code">
		///		Module to which the module belongs.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="mde_code">
		///		Code of the module.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="newEntity">Entity with all fields containing the new values.</param>
		/// <returns>Number of records affected.</returns>
		public int UpdateUsingNK(string apn_code, string mde_code, FenladexModulesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			// The update must use the same two-field key as the delete and the fetch, so that all
			// three operations address the same record.
			current = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals,apn_code  ));
			current = filter.Add(new Filter(EntityFields.mde_code, CompareOperator.Equals,mde_code  ));

			return base.Update(filter, newEntity, true);
		}

		/// <summary>
		///     Fetches an <see cref="FenladexModulesVEntity" /> instance using the\ user specified secondary (unique) key.
		/// </summary>
		/// <param name="apn_code">
		///		Module to which the module belongs.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="mde_code">
		///		Code of the module.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <returns>Filled entity.</returns>
		public FenladexModulesVEntity FetchUsingNK(string apn_code, string mde_code)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			// Both codes are limited to 10 characters of text.
			current = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals,apn_code  ));
			current = filter.Add(new Filter(EntityFields.mde_code, CompareOperator.Equals,mde_code  ));

            return base.FetchSingle(filter);
		}

		/// <summary>
		///     Deletes an <see cref="FenladexModulesVEntity" /> instance using the\ user specified unique index.
		/// </summary>
		/// <param name="mde_orig_system_reference">
		///		Unique reference in the source system.<br />
		///		<br />
		///		<i>
		///			This field is 'protected'. It cannot be updated when already set<br />
		///			and it might be overwritten by synchronizations.<br />
		///		</i>
		///		<br />
		///		Length and format: 100 (Text)
		///</param>
		/// <returns>Number of records affected.</returns>
		public int DeleteUsingUkOrig(string mde_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			// The module reference is limited to 100 characters, compared with 150 for usages.
			current = filter.Add(new Filter(EntityFields.mde_orig_system_reference, CompareOperator.Equals,mde_orig_system_reference  ));

			return base.Delete(filter, true);
		}

		/// <summary>
		///     Updates an <see cref="FenladexModulesVEntity" /> instance using the\ user specified unique index.
		/// </summary>
		/// <param name="mde_orig_system_reference">
		///		Unique reference in the source system.<br />
		///		<br />
		///		<i>
		///			This field is 'protected'. It cannot be updated when already set<br />
		///			and it might be overwritten by synchronizations.<br />
		///		</i>
		///		<br />
		///		Length and format: 100 (Text)
		///</param>
		/// <param name="newEntity">Entity with all fields containing the new values.</param>
		/// <returns>Number of records affected.</returns>
		public int UpdateUsingUkOrig(string mde_orig_system_reference, FenladexModulesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			// The reference is protected and can be overwritten by synchronizations. As a result,
			// it may not stay stable as a key for an update.
			current = filter.Add(new Filter(EntityFields.mde_orig_system_reference, CompareOperator.Equals,mde_orig_system_reference  ));

			return base.Update(filter, newEntity, true);
		}

		/// <summary>
		///     Fetches an <see cref="FenladexModulesVEntity" /> instance using the\ user specified unique index.
		/// </summary>
		/// <param name="mde_orig_system_reference">
		///		Unique reference in the source system.<br />
		///		<br />
		///		<i>
		///			This field is 'protected'. It cannot be updated when already set<br />
		///			and it might be overwritten by synchronizations.<br />
		///		</i>
		///		<br />
		///		Length and format: 100 (Text)
		///</param>
		/// <returns>Filled entity.</returns>
		public FenladexModulesVEntity FetchUsingUkOrig(string mde_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			// FetchSingle relies on the unique index on the reference to return at most one row.
			current = filter.Add(new Filter(EntityFields.mde_orig_system_reference, CompareOperator.Equals,mde_orig_system_reference  ));

            return base.FetchSingle(filter);
		}

		/// <summary>
		///		Creates an <see cref="FenladexModulesVEntity"/> instance from
		///		the given field definitions and values.
		/// </summary>
		/// <returns>Entity holding the values.</returns>
		public override FenladexModulesVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// The entity is built straight from the given definitions and values, with no
			// validation in this method.
			return new FenladexModulesVEntity(pointInTime, fields, values);
		}

		/// <summary>
		///		Provides access to the field definitions for <see cref="FenladexModulesVEntity"/>.
		/// </summary>
		public override FenladexModulesVFields EntityFields
		{
			// This is the shared Current instance that every filter in this factory uses.
			get { return FenladexModulesVFields.Current; }
		}
		
		/// <summary>
		///		Provides access to the relations for <see cref="FenladexModulesVEntity"/>.
		/// </summary>
		public override FenladexModulesVRelations Relations
		{
			get { return FenladexModulesVRelations.Current; }
		}
	}
}

using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	///		Factory for creation of <see cref='FenladexModuleViewUsagesVEntity'/> instances.
	/// </summary>
	public class FenladexModuleViewUsagesVFactory : FactoryBase<FenladexModuleViewUsagesVEntity, FenladexModuleViewUsagesVCollection, FenladexModuleViewUsagesVFields, FenladexModuleViewUsagesVRelations>
	{
		/// <summary>
		///		Creates an instance of <see cref="FenladexModuleViewUsagesVFactory" />.
		/// </summary>
		public FenladexModuleViewUsagesVFactory()
		{
		}

		/// <summary>
		///     Deletes an <see cref="FenladexModuleViewUsagesVEntity" /> instance using the\ user specified primary key.
		/// </summary>
		/// <param name="mve_id">New, not previously used, id for the module view usage.</param>
		/// <returns>Number of records affected.</returns>
		public int DeleteUsingPK(decimal? mve_id)
		{
			// Each call builds its own filter, so no filter state is shared between calls on the
			// same factory instance.
			FilterObject filter = new FilterObject();
			Filter       current;

			// The mve_id argument goes into the filter as it is, with no check for null
			// beforehand. What a null id matches is decided by the Filter and the base class, not
			// by this method.
			current = filter.Add(new Filter(EntityFields.mve_id, CompareOperator.Equals,mve_id  ));

			// The true argument is passed to the base Delete for every key kind in this factory.
			// The returned count is not checked here, so a zero result is handed back to the
			// caller unchanged.
			return base.Delete(filter, true);
		}

		/// <summary>
		///     Updates an <see cref="FenladexModuleViewUsagesVEntity" /> instance using the\ user specified primary key.
		/// </summary>
		/// <param name="mve_id">New, not previously used, id for the module view usage.</param>
		/// <param name="newEntity">Entity with all fields containing the new values.</param>
		/// <returns>Number of records affected.</returns>
		public int UpdateUsingPK(decimal? mve_id, FenladexModuleViewUsagesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			// This uses the same equality filter on the primary key as the delete. The update
			// therefore touches exactly the rows that DeleteUsingPK would remove.
			current = filter.Add(new Filter(EntityFields.mve_id, CompareOperator.Equals,mve_id  ));

			// newEntity is expected to carry all fields with their new values. The method does not
			// merge it with the stored record. The count of affected rows is returned without any
			// check.
			return base.Update(filter, newEntity, true);
		}

		/// <summary>
		///     Fetches an <see cref="FenladexModuleViewUsagesVEntity" /> instance using the\ user specified primary key.
		/// </summary>
		/// <param name="mve_id">New, not previously used, id for the module view usage.</param>
		/// <returns>Filled entity.</returns>
		public FenladexModuleViewUsagesVEntity FetchUsingPK(decimal? mve_id)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			current = filter.Add(new Filter(EntityFields.mve_id, CompareOperator.Equals,mve_id  ));

            // FetchSingle is used because the primary key identifies at most one record. How it
            // behaves when no row matches is decided in the base class.
            return base.FetchSingle(filter);
		}

		/// <summary>
		///     Deletes an <see cref="FenladexModuleViewUsagesVEntity" /> instance using the\ user specified secondary (unique) key.
		/// </summary>
		/// <param name="apn_mde_code">
		///		Module code of the module being applied in which the view is used.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="mde_code">
		///		Module code for which the view is used.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="apn_viw_code">
		///		Module view code of the module being applied in which the view is used.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="viw_code">
		///		Module view code for which the view is used.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <returns>Number of records affected.</returns>
		public int DeleteUsingNK(string apn_mde_code, string mde_code, string apn_viw_code, string viw_code)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			// The filter gets all four codes of the secondary key, each compared with Equal.
			// Leaving out any one of them would widen the match beyond a single usage record.
			current = filter.Add(new Filter(EntityFields.apn_mde_code, CompareOperator.Equals,apn_mde_code  ));
			current = filter.Add(new Filter(EntityFields.mde_code, CompareOperator.Equals,mde_code  ));
			current = filter.Add(new Filter(EntityFields.apn_viw_code, CompareOperator.Equals,apn_viw_code  ));
			current = filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals,viw_code  ));

			return base.Delete(filter, true);
		}

		/// <summary>
		///     Updates an <see cref="FenladexModuleViewUsagesVEntity" /> instance using the\ user specified secondary (unique) key.
		/// </summary>
		/// <param name="apn_mde_code">
		///		Module code of the module being applied in which the view is used.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="mde_code">
		///		Module code for which the view is used.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="apn_viw_code">
		///		Module view code of the module being applied in which the view is used.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="viw_code">
		///		Module view code for which the view is used.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="newEntity">Entity with all fields containing the new values.</param>
		/// <returns>Number of records affected.</returns>
		public int UpdateUsingNK(string apn_mde_code, string mde_code, string apn_viw_code, string viw_code, FenladexModuleViewUsagesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			// The same four-part filter is built here as in DeleteUsingNK. Changing the set of
			// fields in one method without the others would make update, fetch and delete select
			// different rows.
			current = filter.Add(new Filter(EntityFields.apn_mde_code, CompareOperator.Equals,apn_mde_code  ));
			current = filter.Add(new Filter(EntityFields.mde_code, CompareOperator.Equals,mde_code  ));
			current = filter.Add(new Filter(EntityFields.apn_viw_code, CompareOperator.Equals,apn_viw_code  ));
			current = filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals,viw_code  ));

			// A delete, update or fetch by the secondary key only stays a single-record operation
			// if the four codes together are unique.
			return base.Update(filter, newEntity, true);
		}

		/// <summary>
		///     Fetches an <see cref="FenladexModuleViewUsagesVEntity" /> instance using the\ user specified secondary (unique) key.
		/// </summary>
		/// <param name="apn_mde_code">
		///		Module code of the module being applied in which the view is used.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="mde_code">
		///		Module code for which the view is used.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="apn_viw_code">
		///		Module view code of the module being applied in which the view is used.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <param name="viw_code">
		///		Module view code for which the view is used.
		///		<br />
		///		Length and format: 10 (Text)
		///</param>
		/// <returns>Filled entity.</returns>
		public FenladexModuleViewUsagesVEntity FetchUsingNK(string apn_mde_code, string mde_code, string apn_viw_code, string viw_code)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			// Each code is limited to 10 characters of text. A longer value cannot equal any
			// stored code.
			current = filter.Add(new Filter(EntityFields.apn_mde_code, CompareOperator.Equals,apn_mde_code  ));
			current = filter.Add(new Filter(EntityFields.mde_code, CompareOperator.Equals,mde_code  ));
			current = filter.Add(new Filter(EntityFields.apn_viw_code, CompareOperator.Equals,apn_viw_code  ));
			current = filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals,viw_code  ));

            // This returns a single entity. It relies on the combination of the four codes being
            // unique.
            return base.FetchSingle(filter);
		}

		/// <summary>
		///     Deletes an <see cref="FenladexModuleViewUsagesVEntity" /> instance using the\ user specified unique index.
		/// </summary>
		/// <param name="mve_orig_system_reference">
		///		Unique reference in the source system.<br />
		///		<br />
		///		<i>
		///			This field is 'protected'. It cannot be updated when already set<br />
		///			and it might be overwritten by synchronizations.<br />
		///		</i>
		///		<br />
		///		Length and format: 150 (Text)
		///</param>
		/// <returns>Number of records affected.</returns>
		public int DeleteUsingUkOrig(string mve_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			// The source-system reference is limited to 150 characters for usages, compared with
			// 100 for modules.
			current = filter.Add(new Filter(EntityFields.mve_orig_system_reference, CompareOperator.Equals,mve_orig_system_reference  ));

			return base.Delete(filter, true);
		}

		/// <summary>
		///     Updates an <see cref="FenladexModuleViewUsagesVEntity" /> instance using the\ user specified unique index.
		/// </summary>
		/// <param name="mve_orig_system_reference">
		///		Unique reference in the source system.<br />
		///		<br />
		///		<i>
		///			This field is 'protected'. It cannot be updated when already set<br />
		///			and it might be overwritten by synchronizations.<br />
		///		</i>
		///		<br />
		///		Length and format: 150 (Text)
		///</param>
		/// <param name="newEntity">Entity with all fields containing the new values.</param>
		/// <returns>Number of records affected.</returns>
		public int UpdateUsingUkOrig(string mve_orig_system_reference, FenladexModuleViewUsagesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			// The reference is protected and can be overwritten by synchronizations. Because of
			// that, an update keyed on it may find no row after a sync has changed the value.
			current = filter.Add(new Filter(EntityFields.mve_orig_system_reference, CompareOperator.Equals,mve_orig_system_reference  ));

			// The return value is the number of records affected. A count of zero means no usage
			// carried this reference.
			return base.Update(filter, newEntity, true);
		}

		/// <summary>
		///     Fetches an <see cref="FenladexModuleViewUsagesVEntity" /> instance using the\ user specified unique index.
		/// </summary>
		/// <param name="mve_orig_system_reference">
		///		Unique reference in the source system.<br />
		///		<br />
		///		<i>
		///			This field is 'protected'. It cannot be updated when already set<br />
		///			and it might be overwritten by synchronizations.<br />
		///		</i>
		///		<br />
		///		Length and format: 150 (Text)
		///</param>
		/// <returns>Filled entity.</returns>
		public FenladexModuleViewUsagesVEntity FetchUsingUkOrig(string mve_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter       current;

			current = filter.Add(new Filter(EntityFields.mve_orig_system_reference, CompareOperator.Equals,mve_orig_system_reference  ));

            return base.FetchSingle(filter);
		}

		/// <summary>
		///		Creates an <see cref="FenladexModuleViewUsagesVEntity"/> instance from
		///		the given field definitions and values.
		/// </summary>
		/// <returns>Entity holding the values.</returns>
		public override FenladexModuleViewUsagesVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// The pointInTime value is handed to the entity unchanged. The fields and values lists
			// are passed together and are expected to line up by position.
			return new FenladexModuleViewUsagesVEntity(pointInTime, fields, values);
		}

		/// <summary>
		///		Provides access to the field definitions for <see cref="FenladexModuleViewUsagesVEntity"/>.
		/// </summary>
		public override FenladexModuleViewUsagesVFields EntityFields
		{
			// All filters in this class read their field definitions through this property. Every
			// call gets the shared Current instance rather than a new one.
			get { return FenladexModuleViewUsagesVFields.Current; }
		}
		
		/// <summary>
		///		Provides access to the relations for <see cref="FenladexModuleViewUsagesVEntity"/>.
		/// </summary>
		public override FenladexModuleViewUsagesVRelations Relations
		{
			get { return FenladexModuleViewUsagesVRelations.Current; }
		}
	}
}

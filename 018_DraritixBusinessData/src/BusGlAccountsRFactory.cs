using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Business.Data
{
    /// <summary>
    /// <summary>Ledger accounts</summary>
    /// </summary>
	public class BusGlAccountsRFactory : FactoryBase<BusGlAccountsREntity, BusGlAccountsRCollection, BusGlAccountsRFields, BusGlAccountsRRelations>
    {
		/// <summary>
		/// Delete using the primary key. Please check the parameters and entity model and database model for correctness.
		/// </summary>
		public long DeleteUsingPK(string id)
		{
			// The second argument is the method name, so each call carries a caller state tagged
			// with the operation that created it.
			GlobalState callerState = GlobalState.ForAuto(string.Empty, "DeleteUsingPK");
			ExecutionOptions? options = null;

			// The filter compares only the id field for equality. The long result of Delete is
			// handed straight back to the caller.
			var query = new QueryObject();
			query.AddFilter(callerState, options, new SimpleFilter(callerState, options, EntityFields.id, CompareOperator.Equals, id));
			return Delete(callerState, options, query);
		}

		/// <summary>
		/// Update using the primary key. Please check the parameters and entity model and database model for correctness.
		/// </summary>
		public long UpdateUsingPK(string id, BusGlAccountsREntity newEntity)
		{
			GlobalState callerState = GlobalState.ForAuto(string.Empty, "UpdateUsingPK");
			ExecutionOptions? options = null;

			// newEntity is applied to whatever rows match the id filter. Nothing here checks that
			// the id inside newEntity agrees with the id argument.
			var query = new QueryObject();
			query.AddFilter(callerState, options, new SimpleFilter(callerState, options, EntityFields.id, Draritix.Data.CompareOperator.Equals, id));
			return Update(callerState, options, query, newEntity);
		}

		/// <summary>
		/// Fetch using the primary key. Please check the parameters and entity model and database model for correctness.
		/// </summary>
		public BusGlAccountsREntity FetchUsingPK(string id)
		{
			GlobalState callerState = GlobalState.ForAuto(string.Empty, "FetchUsingPK");
			ExecutionOptions? options = null;

			// FetchSingle gets one equality filter on id. The same callerState and null options
			// are passed to the filter and to the fetch.
			var query = new QueryObject();
			query.AddFilter(callerState, options, new SimpleFilter(callerState, options, EntityFields.id, CompareOperator.Equals, id));
			return FetchSingle(callerState, options, query);
		}

		/// <summary>
		/// Delete using the natural key. Please check the parameters and entity model and database model for correctness.
		/// </summary>
		public long DeleteUsingNK(string code)
		{
			// Same pattern as the primary-key delete, but the match is on the code field instead
			// of id.
			GlobalState callerState = GlobalState.ForAuto(string.Empty, "DeleteUsingNK");
			ExecutionOptions? options = null;

			// If several rows share the code, all of them match this filter.
			var query = new QueryObject();
			query.AddFilter(callerState, options, new SimpleFilter(callerState, options, EntityFields.code, CompareOperator.Equals, code));
			return Delete(callerState, options, query);
		}

		/// <summary>
		/// Update using the natural key. Please check the parameters and entity model and database model for correctness.
		/// </summary>
		public long UpdateUsingNK(string code, BusGlAccountsREntity newEntity)
		{
			GlobalState callerState = GlobalState.ForAuto(string.Empty, "UpdateUsingNK");
			ExecutionOptions? options = null;

			// The update matches on code. newEntity is not checked against the code argument.
			var query = new QueryObject();
			query.AddFilter(callerState, options, new SimpleFilter(callerState, options, EntityFields.code, Draritix.Data.CompareOperator.Equals, code));
			return Update(callerState, options, query, newEntity);
		}

		/// <summary>
		/// Fetch using the natural key. Please check the parameters and entity model and database model for correctness.
		/// </summary>
		public BusGlAccountsREntity FetchUsingNK(string code)
		{
			GlobalState callerState = GlobalState.ForAuto(string.Empty, "FetchUsingNK");
			ExecutionOptions? options = null;

			// The single-row fetch relies on code being unique. Nothing here enforces that.
			var query = new QueryObject();
			query.AddFilter(callerState, options, new SimpleFilter(callerState, options, EntityFields.code, CompareOperator.Equals, code));
			return FetchSingle(callerState, options, query);
		}




            /// <summary>
            /// pointInTime may be null. The fields and values are passed unchanged to the entity
            /// constructor.
            /// </summary>
            public override BusGlAccountsREntity CreateEntity(DateTime? pointInTime, System.Collections.Generic.List<FieldDefinition> fields, System.Collections.Generic.List<object> values)
            {
                return new BusGlAccountsREntity(pointInTime, fields, values);
            }


            /// <summary>
            /// This returns the shared Current instance. The id and code columns used in every
            /// filter above come from it.
            /// </summary>
            public override BusGlAccountsRFields EntityFields
            {
                get { return BusGlAccountsRFields.Current; }
            }

            /// <summary>
            /// This returns the shared Current relations instance, not a new object per call.
            /// </summary>
            public override BusGlAccountsRRelations Relations
            {
                get { return BusGlAccountsRRelations.Current; }
            }
    }
}

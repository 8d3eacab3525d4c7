using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides helper routines to query and manipulate FenladexSamplesVEntity.
    /// </summary>
    [GeneratedCode("Draritix.Data.Generator", null)]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    public class FenladexSamplesVFactory : FactoryBase<FenladexSamplesVEntity, FenladexSamplesVCollection,  FenladexSamplesVFields, FenladexSamplesVRelations>
    {
        #region Delete/Update/Fetch using primary key

		/// <summary>
		/// Deletes the entity using primary key.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="executionOptions">Execution options.</param>
		/// <param name="smp_id">The smp_id.</param>
		/// <returns>Number of entities deleted.</returns>
		public long DeleteUsingPK(GlobalState owner, ExecutionOptions executionOptions, decimal? smp_id)
		{
			QueryObject cleanupQueryObject = new QueryObject();
			cleanupQueryObject.AddFilter(
				owner, executionOptions,
				new SimpleFilter(
					owner, executionOptions,
                    EntityFields.smp_id,
					CompareOperator.Equals, smp_id
				)
			);

			return Delete(owner, executionOptions, cleanupQueryObject, false);
		}

        /// <summary>
        /// Updates the entity using primary key.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="smp_id">The smp_id.</param>
        /// <param name="newEntity">The new entity.</param>
        /// <returns>Number of entities updated.</returns>
        public long UpdateUsingPK(GlobalState owner, ExecutionOptions executionOptions, decimal? smp_id, FenladexSamplesVEntity newEntity)
        {
            QueryObject cleanupQueryObject = new QueryObject();
            cleanupQueryObject.AddFilter(
                owner, executionOptions,
                new SimpleFilter(
                    owner, executionOptions,
                    EntityFields.smp_id,
                    CompareOperator.Equals, smp_id
                )
            );

            return Update(owner, executionOptions, cleanupQueryObject, newEntity, false);
        }

        /// <summary>
        /// Fetches the entity using primary key.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="smp_id">The smp_id.</param>
        /// <returns>Entity found.</returns>
        public FenladexSamplesVEntity FetchUsingPK(GlobalState owner, ExecutionOptions executionOptions, decimal? smp_id)
        {
            QueryObject cleanupQueryObject = new QueryObject();
            cleanupQueryObject.AddFilter(
                owner, executionOptions,
                new SimpleFilter(
                    owner, executionOptions,
                    EntityFields.smp_id,
                    CompareOperator.Equals, smp_id
                )
            );

            return FetchSingle(owner, executionOptions, cleanupQueryObject, false);
        }
        #endregion

        #region Delete/Update/Fetch using natural key

		/// <summary>
		/// Deletes the entity using natural key.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="executionOptions">Execution options.</param>
		/// <param name="smp_seq">The smp_seq.</param>
		/// <returns>Number of entities deleted.</returns>
		public long DeleteUsingNK(GlobalState owner, ExecutionOptions executionOptions, decimal? smp_seq)
		{
			QueryObject cleanupQueryObject = new QueryObject();
			cleanupQueryObject.AddFilter(
				owner, executionOptions,
				new SimpleFilter(
					owner, executionOptions,
                    EntityFields.smp_seq,
					CompareOperator.Equals, smp_seq
				)
			);

			return Delete(owner, executionOptions, cleanupQueryObject, false);
		}

        /// <summary>
        /// Updates the entity using natural key.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="smp_seq">The smp_seq.</param>
        /// <param name="newEntity">The new entity.</param>
        /// <returns>Number of entities updated.</returns>
        public long UpdateUsingNK(GlobalState owner, ExecutionOptions executionOptions, decimal? smp_seq, FenladexSamplesVEntity newEntity)
        {
            QueryObject cleanupQueryObject = new QueryObject();
            cleanupQueryObject.AddFilter(
                owner, executionOptions,
                new SimpleFilter(
                    owner, executionOptions,
                    EntityFields.smp_seq,
                    CompareOperator.Equals, smp_seq
                )
            );

            return Update(owner, executionOptions, cleanupQueryObject, newEntity, false);
        }

        /// <summary>
        /// Fetches the entity using natural key.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="smp_seq">The smp_seq.</param>
        /// <returns>Entity found.</returns>
        public FenladexSamplesVEntity FetchUsingNK(GlobalState owner, ExecutionOptions executionOptions, decimal? smp_seq)
        {
            QueryObject cleanupQueryObject = new QueryObject();
            cleanupQueryObject.AddFilter(
                owner, executionOptions,
                new SimpleFilter(
                    owner, executionOptions,
                    EntityFields.smp_seq,
                    CompareOperator.Equals, smp_seq
                )
            );

            return FetchSingle(owner, executionOptions, cleanupQueryObject, false);
        }
        #endregion

        ///<inheritdoc />
        public override FenladexSamplesVEntity CreateEntity(GlobalState owner, ExecutionOptions executionOptions, DateTime? pointInTime, DatabaseColumnDefinitionCollection fields, IEnumerable<object> values)
        {
            return new FenladexSamplesVEntity(owner, executionOptions, pointInTime, fields, values);
        }

        ///<inheritdoc />
        public override FenladexSamplesVFields EntityFields
        {
            get { return FenladexSamplesVFields.Current; }
        }

        ///<inheritdoc />
        public override FenladexSamplesVRelations Relations
        {
            get { return FenladexSamplesVRelations.Current; }
        }
    }
}

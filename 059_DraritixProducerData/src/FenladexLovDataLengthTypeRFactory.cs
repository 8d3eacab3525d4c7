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
    /// Provides helper routines to query and manipulate FenladexLovDataLengthTypeREntity.
    /// </summary>
    [GeneratedCode("Draritix.Data.Generator", null)]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    public class FenladexLovDataLengthTypeRFactory : FactoryBase<FenladexLovDataLengthTypeREntity, FenladexLovDataLengthTypeRCollection,  FenladexLovDataLengthTypeRFields, FenladexLovDataLengthTypeRRelations>
    {
        #region Delete/Update/Fetch using primary key

		/// <summary>
		/// Deletes the entity using primary key.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="executionOptions">Execution options.</param>
		/// <param name="code">The code.</param>
		/// <returns>Number of entities deleted.</returns>
		public long DeleteUsingPK(GlobalState owner, ExecutionOptions executionOptions, string code)
		{
			QueryObject cleanupQueryObject = new QueryObject();
			cleanupQueryObject.AddFilter(
				owner, executionOptions,
				new SimpleFilter(
					owner, executionOptions,
                    EntityFields.code,
					CompareOperator.Equals, code
				)
			);

			return Delete(owner, executionOptions, cleanupQueryObject, false);
		}

        /// <summary>
        /// Updates the entity using primary key.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="code">The code.</param>
        /// <param name="newEntity">The new entity.</param>
        /// <returns>Number of entities updated.</returns>
        public long UpdateUsingPK(GlobalState owner, ExecutionOptions executionOptions, string code, FenladexLovDataLengthTypeREntity newEntity)
        {
            QueryObject cleanupQueryObject = new QueryObject();
            cleanupQueryObject.AddFilter(
                owner, executionOptions,
                new SimpleFilter(
                    owner, executionOptions,
                    EntityFields.code,
                    CompareOperator.Equals, code
                )
            );

            return Update(owner, executionOptions, cleanupQueryObject, newEntity, false);
        }

        /// <summary>
        /// Fetches the entity using primary key.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="code">The code.</param>
        /// <returns>Entity found.</returns>
        public FenladexLovDataLengthTypeREntity FetchUsingPK(GlobalState owner, ExecutionOptions executionOptions, string code)
        {
            QueryObject cleanupQueryObject = new QueryObject();
            cleanupQueryObject.AddFilter(
                owner, executionOptions,
                new SimpleFilter(
                    owner, executionOptions,
                    EntityFields.code,
                    CompareOperator.Equals, code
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
		/// <param name="code">The code.</param>
		/// <returns>Number of entities deleted.</returns>
		public long DeleteUsingNK(GlobalState owner, ExecutionOptions executionOptions, string code)
		{
			QueryObject cleanupQueryObject = new QueryObject();
			cleanupQueryObject.AddFilter(
				owner, executionOptions,
				new SimpleFilter(
					owner, executionOptions,
                    EntityFields.code,
					CompareOperator.Equals, code
				)
			);

			return Delete(owner, executionOptions, cleanupQueryObject, false);
		}

        /// <summary>
        /// Updates the entity using natural key.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="code">The code.</param>
        /// <param name="newEntity">The new entity.</param>
        /// <returns>Number of entities updated.</returns>
        public long UpdateUsingNK(GlobalState owner, ExecutionOptions executionOptions, string code, FenladexLovDataLengthTypeREntity newEntity)
        {
            QueryObject cleanupQueryObject = new QueryObject();
            cleanupQueryObject.AddFilter(
                owner, executionOptions,
                new SimpleFilter(
                    owner, executionOptions,
                    EntityFields.code,
                    CompareOperator.Equals, code
                )
            );

            return Update(owner, executionOptions, cleanupQueryObject, newEntity, false);
        }

        /// <summary>
        /// Fetches the entity using natural key.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="code">The code.</param>
        /// <returns>Entity found.</returns>
        public FenladexLovDataLengthTypeREntity FetchUsingNK(GlobalState owner, ExecutionOptions executionOptions, string code)
        {
            QueryObject cleanupQueryObject = new QueryObject();
            cleanupQueryObject.AddFilter(
                owner, executionOptions,
                new SimpleFilter(
                    owner, executionOptions,
                    EntityFields.code,
                    CompareOperator.Equals, code
                )
            );

            return FetchSingle(owner, executionOptions, cleanupQueryObject, false);
        }
        #endregion

        ///<inheritdoc />
        public override FenladexLovDataLengthTypeREntity CreateEntity(GlobalState owner, ExecutionOptions executionOptions, DateTime? pointInTime, DatabaseColumnDefinitionCollection fields, IEnumerable<object> values)
        {
            return new FenladexLovDataLengthTypeREntity(owner, executionOptions, pointInTime, fields, values);
        }

        ///<inheritdoc />
        public override FenladexLovDataLengthTypeRFields EntityFields
        {
            get { return FenladexLovDataLengthTypeRFields.Current; }
        }

        ///<inheritdoc />
        public override FenladexLovDataLengthTypeRRelations Relations
        {
            get { return FenladexLovDataLengthTypeRRelations.Current; }
        }
    }
}

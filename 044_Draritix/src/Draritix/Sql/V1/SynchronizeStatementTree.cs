/*
 * Prepares a SYNCHRONIZE or COMPARE statement from its parse tree and bulk-inserts rows on behalf
 * of that statement. OnPrepare runs first and reads the grammar context into fields: the
 * identified-by columns, ignore-null flags, resolve rules, sync action and direction, returning
 * mode, trigger blocks, the insert/update/delete sub-statements with their row limits and excluded
 * columns, and the left and right data sources. It throws as soon as a clause is missing,
 * inconsistent or unlicensed. Through IPSqlExecutionHost it exposes its variable index, active
 * scope, provider manager and query plan state to PSql code. InsertBulkIsolated sends rows to a
 * provider's bulk insert through DmlBatchExecutor and charges row failures to the shared
 * SyncBudgets.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
namespace Draritix.Sql.V1
{
	internal partial class SynchronizeStatementTree : StatementTree<DraritixSQL.SynchronizeStatementContext>, IPSqlExecutionHost
	{
		/// <summary>
		/// Tags each ResultSet this class builds, such as the per-part result sets in
		/// InsertBulkIsolated.
		/// </summary>
		private const QueryTreeType QUERY_TREE_TYPE = QueryTreeType.Synchronize;

		/// <summary>
		/// Maximum number of changed values.
		/// </summary>
		private const int TRACE_MAX_UPDATE_VALUES = 10;

		/// <summary>
		/// Maximum length of compacted values.
		/// </summary>
		private const int TRACE_MAX_UPDATE_VALUE_LENGTH = 100;

		/// <summary>
		/// Explicit interface member backed by the variableIndex field, so code holding the
		/// IPSqlExecutionHost can read and advance the index kept by this instance.
		/// </summary>
		int IPSqlExecutionHost.VariableIndex
		{
			get { return variableIndex; }
			set { variableIndex = value; }
		}

		/// <summary>
		/// Starts as the execution environment's PSqlScope, assigned in the constructor; users of
		/// the host interface may replace it.
		/// </summary>
		PSqlScope IPSqlExecutionHost.ActiveScope
		{
			get { return activeScope; }
			set { activeScope = value; }
		}

		/// <summary>
		/// Hands the base class Manager to host users; it is the same manager used in OnPrepare to
		/// build data sources and parse table identifiers.
		/// </summary>
		IProviderManager IPSqlExecutionHost.ProviderManager
		{
			get { return Manager; }
		}

		public ParameterList Parameters { get; private set; }

		QueryPlanState IPSqlExecutionHost.QueryPlanState
		{
			get { return QueryPlanState; }
		}

		/// <summary>
		/// Raw parse nodes copied from the context in OnPrepare without evaluation; they are
		/// whatever the grammar labels hold.
		/// </summary>
		private DraritixSQL.NumericConstantContext MaxBatchSizeRowsExpression { get; set; }
		private DraritixSQL.ContinueOnErrorsClauseContext ContinueOnErrorsClause { get; set; }

		private DraritixSQL.NumericConstantContext MaxParallelDegreeExpression { get; set; }

		/// <summary>
		/// Cashed name of the catalog identified by <see cref="LeftTableName"/>, <see cref="LeftSchemaName"/> and <see cref="LeftCatalogName"/>.
		/// </summary>
		/// <remarks>Might be <c>null</c> or empty when the table reference is not fully identified.</remarks>
		public string LeftCatalogName { get; private set; }

		/// <summary>
		/// Cashed name of the schema identified by <see cref="LeftTableName"/>, <see cref="LeftSchemaName"/> and <see cref="LeftCatalogName"/>.
		/// </summary>
		/// <remarks>Might be <c>null</c> or empty when the table reference is not fully identified.</remarks>
		public string LeftSchemaName { get; private set; }

		/// <summary>
		/// Cashed name of the table identified by <see cref="LeftTableName"/>, <see cref="LeftSchemaName"/> and <see cref="LeftCatalogName"/>.
		/// </summary>
		/// <remarks>Might be <c>null</c> or empty when the table reference is not fully identified.</remarks>
		public string LeftTableName { get; private set; }
		/// <summary>
		/// Filled together with the other Left names by ParseFullTableIdentifier in OnPrepare. In a
		/// distributed database, a non-empty full name with an empty data container name is
		/// rejected.
		/// </summary>
		public string LeftFullTableName { get; set; }
		private string LeftDataContainerName { get; set; }

		/// <summary>
		/// The right side is filled the same way as the left, from rightTableSpec, and passes the
		/// same distributed-alias check.
		/// </summary>
		private string RightCatalogName { get; set; }
		private string RightSchemaName { get; set; }
		private string RightTableName { get; set; }
		private string RightFullTableName { get; set; }
		private string RightDataContainerName { get; set; }

		private int variableIndex;

		private PSqlScope activeScope;
		/// <summary>
		/// True when the statement carries PARALLEL; OnPrepare then requires the
		/// DraritixSqlParallel module licence.
		/// </summary>
		private bool parallelClausePresent;

		/// <summary>
		/// Trigger bodies keyed by (action, moment, direction). OnPrepare rejects a second trigger
		/// with the same key, so each key holds at most one block. The capacity of 9 only sizes the
		/// dictionary at the start; it can still grow.
		/// </summary>
		private Dictionary<(TriggerAction, TriggerMoment, TriggerDirection), DraritixSQL.PSqlBlockNoBatchSeparatorContext> triggerCodeBlocks       = new Dictionary<(TriggerAction, TriggerMoment, TriggerDirection), DraritixSQL.PSqlBlockNoBatchSeparatorContext>(9);
		private DataSourceTree                                                                                              leftPrimaryDataSource;
		private DataSourceTree                                                                                              rightPrimaryDataSource;
		/// <summary>
		/// Columns from the IDENTIFIED BY clause, converted once in OnPrepare.
		/// </summary>
		private AliasedColumn[]                                                                                             identifiedByColumns;
		private Dictionary<(TriggerAction, TriggerMoment, TriggerDirection), (ProjectionMeta, int)>                         triggerProjections;

		/// <summary>
		/// Set together from the IGNORE NULLS clause; OnPrepare shows the mapping for each keyword.
		/// </summary>
		private bool ignoreNullsOnValues;
		private bool ignoreNullsOnIdentifiedBy;

		/// <summary>
		/// Sorted columns from RESOLVE BY, or null when that clause has no column list.
		/// </summary>
		private (string, string, SortDirection)[] resolveByColumns;

		/// <summary>
		/// Null unless RESOLVE BY contains PREFER. For a both-ways sync, OnPrepare requires this or
		/// resolveByColumns to be set.
		/// </summary>
		private ResolveUsing? resolveUsing;
		private SyncAction     syncAction;
		private SyncDirection  syncDirection;
		/// <summary>
		/// Null when the statement has no RETURNING clause.
		/// </summary>
		private CompareReturning? compareReturning;

		/// <summary>
		/// Flag set of the DML kinds the statement may perform, built in OnPrepare from the WITH
		/// sub-statements or defaulted.
		/// </summary>
		private DmlAction dmlAction;

		/// <summary>
		/// Excluded-column lists. Because of the ?. before Select, each stays null whenever
		/// GetColumns yields null.
		/// </summary>
		private AliasedColumn[] doNotInsertFields;
		private AliasedColumn[] doNotUpdateFields;

		private AliasedColumn[] doNotForCompareUpdateFields;

		private DraritixSQL.SynchronizeInsertStatementContext synchronizeInsertStatement;
		private DraritixSQL.SynchronizeUpdateStatementContext synchronizeUpdateStatement;
		private DraritixSQL.SynchronizeDeleteStatementContext synchronizeDeleteStatement;

		(long? MaxRows, bool Strict) insertMaxRows = (null, false);
		(long? MaxRows, bool Strict) updateMaxRows = (null, false);
		(long? MaxRows, bool Strict) deleteMaxRows = (null, false);
		(long? MaxRows, bool Strict) totalMaxRows  = (null, false);

		/// <summary>
		/// Only passes its arguments to the base class and seeds the active scope. All parsing
		/// happens in OnPrepare.
		/// </summary>
		public SynchronizeStatementTree(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			IProviderManager manager,
			ExecutionEnvironment executionEnvironment,
			QueryPlanState queryPlanState)
			: base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
		{
			activeScope = ExecutionEnvironment.PSqlScope;
		}

		protected override StatementTree<DraritixSQL.SynchronizeStatementContext> OnPrepare(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			DraritixSQL.SynchronizeStatementContext context)
		{
			// A null parse context is reported as a system error, since nothing below can run
			// without it.
			if (context == null)
			{
				throw new DraritixSystemException(
					owner,
					executionOptions,
					"itgendid310",
					"No context.");
			}

			// Turns the IDENTIFIED BY column list into an array before any other clause is read.
			identifiedByColumns = TransformToExpression.GetColumns(
				owner,
				executionOptions,
				sqlExecutionStep,
				context.identifiedByMultipleClause().columnList()).ToArray();

			MaxBatchSizeRowsExpression  = context.batchsize;
			ContinueOnErrorsClause      = context.continueOnErrorsClause();
			MaxParallelDegreeExpression = context.maxDegree;

			parallelClausePresent = context.PARALLEL() != null;

			// The licence is checked only when PARALLEL is present, so statements without it never
			// consult LicenseUtility.
			if (parallelClausePresent && !LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlParallel"))
			{
				throw new DraritixLicenceException(
					owner,
					executionOptions,
					"itgensse042",
					Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sse042_msg"),
					Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sse042_hint"));
			}

			DraritixSQL.SynchronizeIgnoreNullsClauseContext ignoreNullsClause = context.synchronizeIgnoreNullsClause();

			// Mapping from clause to (values, identified-by): no clause gives (false,false), ALL
			// gives (true,true), IDENTIFIED gives (false,true), VALUES gives (true,false), and a
			// clause with none of these keywords falls back to (true,true).
			if (ignoreNullsClause == null)
			{
				(ignoreNullsOnValues, ignoreNullsOnIdentifiedBy) = (false, false);
			}
			else if (ignoreNullsClause.ALL() != null)
			{
				(ignoreNullsOnValues, ignoreNullsOnIdentifiedBy) = (true, true);
			}
			else if (ignoreNullsClause.IDENTIFIED() != null)
			{
				(ignoreNullsOnValues, ignoreNullsOnIdentifiedBy) = (false, true);
			}
			else if (ignoreNullsClause.VALUES() != null)
			{
				(ignoreNullsOnValues, ignoreNullsOnIdentifiedBy) = (true, false);
			}
			else
			{
				(ignoreNullsOnValues, ignoreNullsOnIdentifiedBy) = (true, true);
			}

			// resolveByClause() is re-read on the second branch; the ?. guard here already ensures
			// it is non-null there.
			resolveByColumns = context.resolveByClause()?.sortedColumnList() != null
				? TransformToExpression.GetSortedColumns(owner, executionOptions, sqlExecutionStep, context.resolveByClause().sortedColumnList()).ToArray()
				: null;

			if (context.resolveByClause()?.PREFER() != null)
			{
				// PREFER LEFT gives Left; PREFER without LEFT always gives Right.
				resolveUsing = context.resolveByClause().LEFT() != null
					? ResolveUsing.Left
					: ResolveUsing.Right;
			}
			else
			{
				resolveUsing = null;
			}

			// synchronize is tested first, so if both keywords were present the action would be
			// Sync. Anything else is a system error.
			if (context.synchronize() != null)
			{
				syncAction = SyncAction.Sync;
			}
			else if (context.COMPARE() != null)
			{
				syncAction = SyncAction.Compare;
			}
			else
			{
				throw new DraritixSystemException(
					owner,
					executionOptions,
					"itgensql244",
					"Unknown sync action.");
			}

			// TO means a one-way sync into the right side, and AND means both ways. Trigger
			// directions below depend on this value, so it has to be set before the trigger loop.
			if (context.TO() != null)
			{
				syncDirection = SyncDirection.ToRight;
			}
			else if (context.AND() != null)
			{
				syncDirection = SyncDirection.BothWays;
			}
			else
			{
				throw new DraritixSystemException(
					owner,
					executionOptions,
					"itgensql245",
					"Unknown sync direction.");
			}

			if (context.RETURNING() != null)
			{
				// RETURNING needs SQL or DIFFERENCES; a bare RETURNING is treated as a system
				// error, not left null.
				if (context.SQL() != null)
				{
					compareReturning = CompareReturning.SQL;
				}
				else if (context.DIFFERENCES() != null)
				{
					compareReturning = CompareReturning.Differences;
				}
				else
				{
					throw new DraritixSystemException(
						owner,
						executionOptions,
						"itgensql246",
						"Unknown returning clause.");
				}
			}
			else
			{
				compareReturning = null;
			}

			DraritixSQL.SynchronizeTriggersContext triggers = context.synchronizeTriggers();

			if (triggers != null)
			{
				// Each trigger is turned into a (moment, action, direction) key, and its PSql
				// block is stored under that key.
				foreach (DraritixSQL.SynchronizeTriggerContext trigger in triggers.synchronizeTrigger())
				{
					TriggerMoment moment;

					if (trigger.BEFORE() != null)
					{
						moment = TriggerMoment.Before;
					}
					else if (trigger.INSTEAD() != null)
					{
						moment = TriggerMoment.InsteadOf;
					}
					else if (trigger.AFTER() != null)
					{
						moment = TriggerMoment.After;
					}
					else
					{
						throw new DraritixSystemException(
							owner,
							executionOptions,
							"itgenpse198",
							"Unknown trigger moment.");
					}

					TriggerAction action;

					if (trigger.INSERT() != null)
					{
						action = TriggerAction.Insert;
					}
					else if (trigger.UPDATE() != null)
					{
						action = TriggerAction.Update;
					}
					else if (trigger.DELETE() != null)
					{
						action = TriggerAction.Delete;
					}
					else
					{
						throw new DraritixSystemException(
							owner,
							executionOptions,
							"itgenpse199",
							"Unknown trigger action.");
					}

					TriggerDirection direction;

					// An explicit LEFT or RIGHT wins. Without one, a one-way sync defaults to
					// OnRight, while a both-ways sync raises pse203, because the side would be
					// ambiguous.
					if (trigger.LEFT() != null)
					{
						direction = TriggerDirection.OnLeft;
					}
					else if (trigger.RIGHT() != null)
					{
						direction = TriggerDirection.OnRight;
					}
					else if (syncDirection == SyncDirection.ToRight)
					{
						direction = TriggerDirection.OnRight;
					}
					else if (syncDirection == SyncDirection.BothWays)
					{
						string momentName = moment.GetName(owner, executionOptions);
						string actionName = action.GetName(owner, executionOptions);

						throw new DraritixSqlException(
							owner,
							executionOptions,
							"itgenpse203",
							StringifyFormat.FormatSafe(
								Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pse203_msg_par2"),
								momentName,
								actionName));
					}
					else
					{
						throw new DraritixSystemException(
							owner,
							executionOptions,
							"itgenpse204",
							"Unexpected sync direction.");
					}

					(TriggerAction, TriggerMoment, TriggerDirection) triggerKey = (action, moment, direction);

					// Example: in a one-way sync, two "BEFORE INSERT" triggers without a side both
					// map to (Insert, Before, OnRight), so the second one fails here with pse200.
					if (triggerCodeBlocks.ContainsKey(triggerKey))
					{
						string momentName    = moment.GetName(owner, executionOptions);
						string actionName    = action.GetName(owner, executionOptions);
						string directionName = direction.GetName(owner, executionOptions);

						throw new DraritixSqlException(
							owner,
							executionOptions,
							"itgenpse200",
							StringifyFormat.FormatSafe(
								Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pse200_msg_par3"),
								momentName,
								actionName,
								directionName));
					}

					triggerCodeBlocks.AddSafe(
						owner,
						executionOptions,
						triggerKey,
						trigger.pSqlBlockNoBatchSeparator());
				}
			}

			DraritixSQL.SynchronizeIudStatementContext iudStatement = context.synchronizeIudStatement();

			// Each sub-statement is null when the IUD part or that specific statement is absent.
			// The ?. lets statements without an IUD part reach the defaults below.
			synchronizeInsertStatement = iudStatement?.synchronizeInsertStatement();
			synchronizeUpdateStatement = iudStatement?.synchronizeUpdateStatement();
			synchronizeDeleteStatement = iudStatement?.synchronizeDeleteStatement();

			// The overall limit comes from context.limit. Each per-action limit receives null when
			// its sub-statement is missing.
			totalMaxRows  = ParseMaxRows(owner, executionOptions, sqlExecutionStep, context.limit);
			insertMaxRows = ParseMaxRows(owner, executionOptions, sqlExecutionStep, synchronizeInsertStatement?.synchronizeMaxRowsStatement());
			updateMaxRows = ParseMaxRows(owner, executionOptions, sqlExecutionStep, synchronizeUpdateStatement?.synchronizeMaxRowsStatement());
			deleteMaxRows = ParseMaxRows(owner, executionOptions, sqlExecutionStep, synchronizeDeleteStatement?.synchronizeMaxRowsStatement());

			// With WITH, dmlAction is the union of the sub-statements present; for example, INSERT
			// plus DELETE gives Insert | Delete. WITH with no sub-statement is rejected.
			if (iudStatement != null && iudStatement.WITH() != null)
			{
				dmlAction = DmlAction.Undefined;

				if (synchronizeInsertStatement != null)
				{
					dmlAction |= DmlAction.Insert;
				}

				if (synchronizeUpdateStatement != null)
				{
					dmlAction |= DmlAction.Update;
				}

				if (synchronizeDeleteStatement != null)
				{
					dmlAction |= DmlAction.Delete;
				}

				if (dmlAction == DmlAction.Undefined)
				{
					throw new ValidationException(
						owner,
						executionOptions,
						"itgensql247",
						Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql247_user_message"),
						Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql247_hint"));
				}
			}
			else
			{
				// Without WITH, the default is Insert | Update, so Delete is included only when it
				// is requested explicitly.
				dmlAction = DmlAction.Insert | DmlAction.Update;
			}

			// Each list is the excluded columns of its sub-statement, wrapped as AliasedColumn.
			// The update statement supplies two separate lists, one for the update and one for
			// comparing.
			doNotInsertFields           = TransformToExpression.GetColumns(owner, executionOptions, sqlExecutionStep, synchronizeInsertStatement?.insertExceptColumnList)?.Select(column => new AliasedColumn(column)).ToArray();
			doNotUpdateFields           = TransformToExpression.GetColumns(owner, executionOptions, sqlExecutionStep, synchronizeUpdateStatement?.updateExceptColumnList)?.Select(column => new AliasedColumn(column)).ToArray();
			doNotForCompareUpdateFields = TransformToExpression.GetColumns(owner, executionOptions, sqlExecutionStep, synchronizeUpdateStatement?.updateIgnoringColumnList)?.Select(column => new AliasedColumn(column)).ToArray();

			DraritixSQL.TableSpecContext leftTableSpec  = context.leftDataSource;
			DraritixSQL.TableSpecContext rightTableSpec = context.rightDataSource;

			// A both-ways sync must say how conflicts are settled, either with RESOLVE BY columns
			// or with PREFER. This is checked before any table is resolved.
			if (syncDirection == SyncDirection.BothWays && resolveByColumns == null && !resolveUsing.HasValue)
			{
				throw new ValidationException(
					owner,
					executionOptions,
					"itgensql258",
					Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql258_user_message"),
					Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql258_hint"));
			}

			if (leftTableSpec == null)
			{
				throw new ValidationException(
					owner,
					executionOptions,
					"itgensql235",
					Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql235_user_message"),
					Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql235_hint"));
			}

			// The table spec is visited before QueryTree.CreateFrom builds the data source. The
			// result is cast to DataSourceTree, so a spec that yields another QueryTree type would
			// throw InvalidCastException.
			VisitTableSpec(leftTableSpec);

			leftPrimaryDataSource = (DataSourceTree)QueryTree.CreateFrom(
				owner,
				executionOptions,
				sqlExecutionStep,
				Manager,
				leftTableSpec,
				ExecutionEnvironment,
				QueryPlanState,
				null);

			(LeftCatalogName, LeftSchemaName, LeftTableName, LeftFullTableName, LeftDataContainerName) = TransformToExpression.ParseFullTableIdentifier(
				owner,
				executionOptions,
				sqlExecutionStep,
				Manager,
				leftTableSpec.fullTableIdentifier(),
				leftTableSpec.distributedAliasDirective());

			// In a distributed database a named table must carry a data container alias. The hint
			// lists the active non-empty aliases, in the manager's order of preference.
			if (!string.IsNullOrEmpty(LeftFullTableName) && string.IsNullOrEmpty(LeftDataContainerName) && Manager.GetIsDistributedDatabase(owner, executionOptions))
			{
				string availableAliases = StringifyFormat.JoinNull(
					", ",
					Manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
						.Select(x => x.Key)
						.Where(x => !string.IsNullOrEmpty(x)));

				throw new ValidationException(
					owner,
					executionOptions,
					"itgendid210",
					Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did210_user_message"),
					StringifyFormat.FormatSafe(
						Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did210_hint_par2"),
						LeftFullTableName,
						availableAliases));
			}

			if (rightTableSpec == null)
			{
				throw new ValidationException(
					owner,
					executionOptions,
					"itgensql236",
					Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql236_user_message"),
					Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql236_hint"));
			}

			// Same order as the left side: visit, build the data source, parse the identifier,
			// then run the distributed alias check.
			VisitTableSpec(rightTableSpec);

			rightPrimaryDataSource = (DataSourceTree)QueryTree.CreateFrom(
				owner,
				executionOptions,
				sqlExecutionStep,
				Manager,
				rightTableSpec,
				ExecutionEnvironment,
				QueryPlanState,
				null);

			(RightCatalogName, RightSchemaName, RightTableName, RightFullTableName, RightDataContainerName) = TransformToExpression.ParseFullTableIdentifier(
				owner,
				executionOptions,
				sqlExecutionStep,
				Manager,
				rightTableSpec.fullTableIdentifier(),
				rightTableSpec.distributedAliasDirective());

			if (!string.IsNullOrEmpty(RightFullTableName) && string.IsNullOrEmpty(RightDataContainerName) && Manager.GetIsDistributedDatabase(owner, executionOptions))
			{
				string availableAliases = StringifyFormat.JoinNull(
					", ",
					Manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
						.Select(x => x.Key)
						.Where(x => !string.IsNullOrEmpty(x)));

				throw new ValidationException(
					owner,
					executionOptions,
					"itgendid211",
					Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did211_user_message"),
					StringifyFormat.FormatSafe(
						Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did211_hint_par2"),
						RightFullTableName,
						availableAliases));
			}

			// Returns this same instance, now holding all the prepared state, as the prepared
			// tree.
			return this;
		}

		#region Time instrumentation (public methods only)

		/// <summary>
		/// Multiplying by 1000 before dividing keeps sub-second precision. For example, a
		/// difference of 25,000,000 ticks at a Frequency of 10,000,000 gives 2,500 ms.
		/// </summary>
		private static long ElapsedMs(long startTimestamp)
		{
			return (Stopwatch.GetTimestamp() - startTimestamp) * 1000L / Stopwatch.Frequency;
		}

		#endregion

		/// <summary>
		/// Bulk-inserts the rows of inputResultSet through DmlBatchExecutor. Failures are charged
		/// to budgets.ErrorBudget rather than returned, and the change in budget use is recorded
		/// under operation.
		/// </summary>
		private (ActionResultStatus, InsertResponse) InsertBulkIsolated(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			IDataProvider provider,
			EntityFieldCollection fields,
			ResultSet inputResultSet,
			long? maxBatchSizeRows,
			string partitionCode,
			int maxBatchRetryCount,
			int retryBatchIntervalMs,
			long retryMaxBatchAcceptableFailedRows,
			SyncBudgets budgets,
			SyncOperation operation,
			long firstOrdinal)
		{
			// The rows are materialized once, because they are indexed here and handed on as a
			// list. Ordinals run on from firstOrdinal; for example, 100 with three rows gives 100,
			// 101, 102.
			List<ISparseArray> inputRows = inputResultSet.Data.ToList();

			long[] inputOrdinals = new long[inputRows.Count];

			for (int rowIndex = 0; rowIndex < inputRows.Count; rowIndex++)
			{
				inputOrdinals[rowIndex] = firstOrdinal + rowIndex;
			}

			// Snapshot of the error budget before execution, so the failures added by this call
			// can be measured afterwards.
			long error = budgets.ErrorBudget.Used;

			// Union of the used positions across all input rows, sorted ascending. Every part
			// result set shares this one array, even when its own rows use fewer positions.
			int[] batchPositionsInUse = inputRows
				.SelectMany(_row => _row.GetUsedPositions())
				.Distinct()
				.OrderBy(_position => _position)
				.ToArray();

			long numberOfInsertedRows = DmlBatchExecutor.Execute(
				owner,
				executionOptions,
				inputRows,
				inputOrdinals,
				provider.InsertBulkFailureMode,
				part =>
				{
					// Each part the executor passes in is wrapped in a fresh ResultSet. It shares
					// the input's Fields and the combined positions, and only its Data changes.
					ResultSet partResultSet = new ResultSet(
						owner,
						executionOptions,
						Manager,
						"itgensql718",
						QUERY_TREE_TYPE,
						inputResultSet.Fields.Count,
						0L);

					partResultSet.Fields         = inputResultSet.Fields;
					partResultSet.Data           = part.ToList();
					partResultSet.PositionsInUse = batchPositionsInUse;

					(ActionResultStatus actionResultStatus, InsertResponse insertReturnValue) =
						provider.InsertBulk(
							owner,
							executionOptions,
							sqlExecutionStep,
							fields,
							partResultSet,
							maxBatchSizeRows,
							partitionCode,
							maxBatchRetryCount,
							retryBatchIntervalMs,
							retryMaxBatchAcceptableFailedRows);

					// A non-success status is raised as DraritixSqlException instead of being
					// returned, so the failure leaves the callback and goes into
					// DmlBatchExecutor.Execute.
					if (!actionResultStatus.IsSuccessState())
					{
						throw new DraritixSqlException(
							owner,
							executionOptions,
							"itgensql251",
							Helpers.Translations.GetTranslationOfKey(
								owner,
								executionOptions,
								"fenladex_sql_sql251_user_message"));
					}

					// Hands this part's provider response back to DmlBatchExecutor.Execute.
					return insertReturnValue;
				},
				budgets.ErrorBudget,
				_row => BulkModificationBudget.RowValuesAsJson(
					_row,
					inputResultSet.Fields));

			// Despite its name, this is the number of failures the budget recorded during this
			// call. For example, Used 4 before and 7 after gives 3, which is added to the failures
			// for operation.
			long numberOfInsertedRowsRecorded = budgets.ErrorBudget.Used - error;

			budgets.AddFailures(
				operation,
				numberOfInsertedRowsRecorded);

			// Once Execute has returned, the status is always Successful, with the executor's
			// inserted count. Row failures are visible only through budgets.
			return (
				ActionResultStatus.Successful,
				new InsertResponse(
					null,
					numberOfInsertedRows,
					null));
		}
	}
}

/*
 * Wraps one query tree as a plan that is built lazily and then reused. The first call that needs
 * the plan runs the tree once through a Lazy and keeps the resulting FirehoseResultSet in
 * _cachedPlan. Each public accessor (fields, field count, audit information, low-cost flag, plan
 * description, rows) calls ForcePlan first, so callers may use them in any order. Fetch and
 * FetchAsync pull rows from the cached result set and pass each one through CorrectAndCheckData or
 * its async counterpart, which normalises and validates it. Failures are recorded as the last
 * error on the per-execution state and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
	/// <summary>
	/// Holds the tree, its parameters and filters, and the per-execution state used both to build
	/// the plan and later to enumerate its data.
	/// </summary>
	public class QueryPlan
		: IQueryPlan
	{
		private IProviderManager _providerManager;
		/// <summary>
		/// Copy of the lazy value, set by ForcePlan; it is null until ForcePlan has run at least
		/// once.
		/// </summary>
		private FirehoseResultSet _cachedPlan;
		/// <summary>
		/// Created with the default Lazy constructor, which is thread-safe and runs the factory at
		/// most once; a factory exception is cached and rethrown on every later Value access.
		/// </summary>
		private Lazy<FirehoseResultSet> _lazyCachedPlan;
		private QueryObject _additionalFilters;
		private ParameterList _parameters;
		private IQueryStatePerExecution _queryStatePerExecution;
		private readonly QueryTree _queryTree;

		/// <summary>
		/// Builds the plan directly from the constructor arguments; a constructor exception
		/// propagates unchanged to the caller.
		/// </summary>
		internal static QueryPlan
		FromSqlParse(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			QueryTree queryTree,
			IProviderManager providerManager,
			ParameterList parameters, 
			QueryObject additionalFilters,
			string sqlQueryText,
			IQueryStatePerExecution queryStatePerExecution)
		{
			try
			{
				return
					new QueryPlan(
						owner,
						executionOptions,
						sqlExecutionStep,
						queryTree,
						providerManager,
						parameters,
						additionalFilters,
						sqlQueryText,
						queryStatePerExecution
					 );
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Plan of the query tree for the state of planning of its statement.
		/// </summary>
		internal static QueryPlan
		CreateFrom(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			QueryTree queryTree,
			IProviderManager providerManager,
			ParameterList parameters,
			QueryObject additionalFilters,
			QueryPlanState queryPlanState,
			IQueryStatePerExecution queryStatePerExecution)
			=> FromSqlParse(owner, executionOptions, sqlExecutionStep, queryTree, providerManager, parameters, additionalFilters, null, queryStatePerExecution);

		/// <summary>
		/// Plan of the query tree for the state of planning of its statement, as
		/// <see cref="CreateFrom"/>.
		/// </summary>
		internal static QueryPlan
		CreateHopefullyOptimalPlan(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			QueryTree queryTree,
			IProviderManager providerManager,
			ParameterList parameters,
			QueryObject additionalFilters,
			QueryPlanState queryPlanState,
			IQueryStatePerExecution queryStatePerExecution)
			=> CreateFrom(owner, executionOptions, sqlExecutionStep, queryTree, providerManager, parameters, additionalFilters, queryPlanState, queryStatePerExecution);

		/// <summary>
		/// The constructor does not run the query tree; it only stores the inputs and prepares the
		/// lazy factory that runs it.
		/// </summary>
		internal
		QueryPlan(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			QueryTree queryTree,
			IProviderManager providerManager,
			ParameterList parameters,
			QueryObject additionalFilters,
			string sqlQueryText,
			IQueryStatePerExecution queryStatePerExecution)
		{
			try
			{
				_providerManager = providerManager;
				_parameters = parameters;
				_additionalFilters = additionalFilters;
				_queryTree = queryTree;
				// When the caller supplies no per-execution state, one is created here from the
				// owner, options and provider manager, so later calls can assume
				// _queryStatePerExecution is set.
				_queryStatePerExecution =
					queryStatePerExecution
						?? new QueryStatePerExecutionFixedDate(
							owner,
							executionOptions,
							providerManager,
							".ctor");

				// The factory captures owner, executionOptions and sqlExecutionStep from the
				// constructor, so the tree runs with these values even when ForcePlan is given
				// others. _parameters and _additionalFilters are read only when the factory first
				// runs.
				_lazyCachedPlan =
					new Lazy<FirehoseResultSet>(() => {
						// The counter is incremented before Execute, so a build that throws is
						// still counted; because Lazy caches the exception, this happens once per
						// instance.
						sqlExecutionStep.Counters.Increment(SqlExecutionCounterKind.PlanBuilds);

						return
							_queryTree.Execute(
								owner,
								executionOptions,
								sqlExecutionStep,
								_parameters,
								_additionalFilters,
								null,
								_queryStatePerExecution);
					});
			}
			catch (Exception e)
			{
				// If the failure happened before _queryStatePerExecution was assigned, the
				// helper's null check turns this call into a no-op.
				SetQueryStatePerExecutionLastError(
					owner,
					executionOptions,
					e);

				throw;
			}
		}

		internal QueryTree QueryTree => _queryTree;

		/// <summary>
		/// Becomes true only after the factory has returned a result set; a factory that threw
		/// leaves it false.
		/// </summary>
		internal bool CachedPlanContainsValue => _lazyCachedPlan.IsValueCreated;

		private void
		SetQueryStatePerExecutionLastError(
			GlobalState owner,
			ExecutionOptions executionOptions,
			Exception exceptionCaught)
		{
			// Skips recording when there is no exception or no state to record it on, so callers
			// in catch blocks need no checks of their own. Nested calls each catch and record, so
			// one failure can be passed to SetLastError several times on its way up.
			if (exceptionCaught != null && _queryStatePerExecution != null)
			{
				_queryStatePerExecution.SetLastError(
					owner,
					executionOptions,
					exceptionCaught);
			}
		}
		/// <summary>
		/// Column definitions of the result set, obtained by building the plan if needed.
		/// </summary>
		public
		SqlColumnDefinitionCollection
		GetFields(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep)
		{
			try
			{
				ForcePlan(
					owner,
					executionOptions,
					sqlExecutionStep);

				// Guards against ForcePlan returning without assigning _cachedPlan, and reports it
				// as a system error with its own code.
				if (_cachedPlan == null)
				{
					throw new DraritixSystemException(
						owner,
						executionOptions,
						"itgenqpn001",
						"No cache plan after forcing plan.");
				}

				return _cachedPlan.Fields;
			}
			catch (Exception e)
			{
				SetQueryStatePerExecutionLastError(
					owner,
					executionOptions,
					e);

				throw;
			}
		}

		/// <summary>
		/// Returns the description produced by the cached result set after the plan has been built.
		/// </summary>
		internal
		SqlExecutionPlanNode
		GetPlanDescription(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep)
		{
			try
			{
				ForcePlan(
					owner,
					executionOptions,
					sqlExecutionStep);

				return _cachedPlan.DescribePlan(
					owner,
					executionOptions);
			}
			catch (Exception e)
			{
				SetQueryStatePerExecutionLastError(
					owner,
					executionOptions,
					e);

				throw;
			}
		}

		/// <summary>
		/// Runs the query tree when it has not run yet and gives the result set it produced.
		/// </summary>
		internal
		FirehoseResultSet
		RefreshCurrentFirehose(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep)
			=> GetFirehoseResultSetForTest(owner, executionOptions, sqlExecutionStep);

		/// <summary>
		/// Builds the plan if needed and returns the cached result set itself, with no row
		/// checking; RefreshCurrentFirehose delegates to this method.
		/// </summary>
		internal
		FirehoseResultSet
		GetFirehoseResultSetForTest(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep)
		{
			try
			{
				ForcePlan(
					owner,
					executionOptions,
					sqlExecutionStep);

				return _cachedPlan;
			}
			catch (Exception e)
			{
				SetQueryStatePerExecutionLastError(
					owner,
					executionOptions,
					e);

				throw;
			}
		}

		/// <summary>
		/// Counts the columns by going through GetFields, so it builds the plan on first use like
		/// every other accessor.
		/// </summary>
		public
		int
		GetFieldCount(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep)
		{
			try
			{
				return
					GetFields(
						owner,
						executionOptions,
						sqlExecutionStep).Count;
			}
			catch (Exception e)
			{
				SetQueryStatePerExecutionLastError(
					owner,
					executionOptions,
					e);

				throw;
			}
		}

		/// <summary>
		/// Brings _cachedPlan up to date with the lazy value, running the query tree on the first
		/// call.
		/// </summary>
		[MemberNotNull("cachedPlan")]
		private
		void
		ForcePlan(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep)
		{
			try
			{
				// When the value already exists, reading it is cheap, so no trace activity is
				// opened.
				if (_lazyCachedPlan.IsValueCreated)
				{
					_cachedPlan = _lazyCachedPlan.Value;
				}
				else
				{
					// Only a call that finds no value yet opens a trace activity, so the trace
					// covers the actual tree execution. Two concurrent first callers may both open
					// an activity, but Lazy still runs the tree once.
					using (TraceActivity.Start(
						owner,
						executionOptions,
						"Execute query tree",
						System.Diagnostics.ActivityKind.Internal))
					{
						_cachedPlan = _lazyCachedPlan.Value;
					}
				}
			}
			catch (Exception e)
			{
				SetQueryStatePerExecutionLastError(
					owner,
					executionOptions,
					e);

				throw;
			}
		}

		/// <summary>
		/// Synchronous row fetch for a SQL statement. The returned sequence is lazy: rows are
		/// produced, checked and disposed only while the caller enumerates.
		/// </summary>
		public
		IEnumerable<ISparseArray>
		Fetch(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			string sqlStatement)
		{
			try
			{
				ForcePlan(
					owner,
					executionOptions,
					sqlExecutionStep);

				if (_cachedPlan == null)
				{
					throw new DraritixSystemException(
						owner,
						executionOptions,
						"itgenqpn002",
						"No cache plan after forcing plan.");
				}

				SparseArrayPool
				sparseArrayPool =
					executionOptions.GetSparseArrayObjectPool();

				// The async data enumerator is adapted with ToBlockingEnumerable, so each MoveNext
				// by the consumer blocks the calling thread until the next row or the cancellation
				// token.
				IEnumerable<ISparseArray>
				data =
					_cachedPlan.GetDataEnumerator(
						owner,
						executionOptions,
						_queryStatePerExecution,
						sqlExecutionStep,
						sparseArrayPool)
					.ToBlockingEnumerable(executionOptions.CancellationToken);

				// CorrectAndCheckData is an iterator, so this try/catch only sees errors raised
				// while setting up the sequence. Errors raised while iterating are recorded inside
				// the iterator itself.
				return
					CorrectAndCheckData(
						owner,
						executionOptions,
						sqlExecutionStep,
						sparseArrayPool,
						data,
						sqlStatement,
						_cachedPlan.DisplayName)
					.Finally(
						owner,
						executionOptions,
						_ =>
						{
							// The callback releases the blocking adapter when Finally invokes it,
							// but only if that adapter implements IDisposable.
							if (data is IDisposable disposable)
							{
								DraritixTrace.WriteLine(
									owner,
									executionOptions,
									"Disposing the query plan data.",
									"itgendsp009");

								disposable.Dispose();
							}
						});
			}
			catch (Exception e)
			{
				SetQueryStatePerExecutionLastError(
					owner,
					executionOptions,
					e);

				throw;
			}
		}

		/// <summary>
		/// Async counterpart of Fetch. Its setup runs on the first MoveNextAsync, because the
		/// method body is an async iterator.
		/// </summary>
		public
		async
		IAsyncEnumerable<ISparseArray>
		FetchAsync(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			string sqlStatement)
		{
			SparseArrayPool
			sparseArrayPool;

			string
			displayName;

			IAsyncEnumerable<ISparseArray>
			data;

			// A yield return may not sit in a try block that has a catch clause, so setup and
			// error recording happen here and the yielding loop is placed after the try.
			try
			{
				ForcePlan(
					owner,
					executionOptions,
					sqlExecutionStep);

				if (_cachedPlan == null)
				{
					throw new DraritixSystemException(
						owner,
						executionOptions,
						"itgenqpn008",
						"No cache plan after forcing plan.");
				}

				sparseArrayPool =
					executionOptions.GetSparseArrayObjectPool();

				displayName =
					_cachedPlan.DisplayName;

				data =
					_cachedPlan.GetDataEnumerator(
						owner,
						executionOptions,
						_queryStatePerExecution,
						sqlExecutionStep,
						sparseArrayPool);
			}
			catch (Exception e)
			{
				SetQueryStatePerExecutionLastError(
					owner,
					executionOptions,
					e);

				throw;
			}

			// Wraps the raw async data in checking, then attaches a cleanup callback for the raw
			// sequence.
			IAsyncEnumerable<ISparseArray>
			checkedData =
				CorrectAndCheckDataAsync(
					owner,
					executionOptions,
					sqlExecutionStep,
					sparseArrayPool,
					data,
					sqlStatement,
					displayName)
				.Finally(
					owner,
					executionOptions,
					async (Exception _) =>
					{
						// IAsyncDisposable is preferred. The return stops an object that
						// implements both interfaces from also being disposed synchronously.
						if (data is IAsyncDisposable asyncDisposable)
						{
							DraritixTrace.WriteLine(
								owner,
								executionOptions,
								"Disposing the query plan data.",
								"itgendsp032");

							await asyncDisposable.DisposeAsync()
								.ConfigureAwait(false);

							return;
						}

						if (data is IDisposable disposable)
						{
							DraritixTrace.WriteLine(
								owner,
								executionOptions,
								"Disposing the query plan data.",
								"itgendsp033");

							disposable.Dispose();
						}
					});

			// The cancellation token is applied to the checked sequence as well as to the inner
			// enumerator that CorrectAndCheckDataAsync creates.
			await foreach (ISparseArray row in checkedData
				.WithCancellation(executionOptions.CancellationToken)
				.ConfigureAwait(false))
			{
				yield return row;
			}
		}

		/// <summary>
		/// Row fetch used with a variable row and with old, new and source rows plus their field
		/// sets, which are all passed on to GetDataEnumerator. No SQL statement text is available
		/// here.
		/// </summary>
		public
		IEnumerable<ISparseArray>
		Fetch(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			ISparseArray pSqlVariableRow,
			SqlColumnDefinitionCollection oldNewTriggerFields,
			ISparseArray oldTriggerRow,
			ISparseArray newTriggerRow,
			SqlColumnDefinitionCollection sourceTriggerFields,
			ISparseArray sourceTriggerRow)
		{
			try
			{
				ForcePlan(
					owner,
					executionOptions,
					sqlExecutionStep);

				if (_cachedPlan == null)
				{
					throw new DraritixSystemException(
						owner,
						executionOptions,
						"itgenqpn003",
						"No cache plan after forcing plan.");
				}

				// Passed to CheckRow as the statement text, so checks in this path run without
				// statement text.
				string sqlStatement = null;

				SparseArrayPool
				sparseArrayPool =
					executionOptions.GetSparseArrayObjectPool();

				IEnumerable<ISparseArray>
				data =
					_cachedPlan.GetDataEnumerator(
						owner,
						executionOptions,
						_queryStatePerExecution,
						sqlExecutionStep,
						sparseArrayPool,
						pSqlVariableRow,
						oldNewTriggerFields,
						oldTriggerRow,
						newTriggerRow,
						sourceTriggerFields,
						sourceTriggerRow)
							.ToBlockingEnumerable(executionOptions.CancellationToken);

				return
					CorrectAndCheckData(
							owner,
							executionOptions,
							sqlExecutionStep,
							sparseArrayPool,
							data,
							sqlStatement,
							_cachedPlan.DisplayName)
						.Finally(
							owner,
							executionOptions,
							_ =>
							{
								if (data is IDisposable disposable)
								{
									DraritixTrace.WriteLine(
										owner,
										executionOptions,
										"Disposing the query plan data.",
										"itgendsp010");

									disposable.Dispose();
								}
							});
			}
			catch (Exception e)
			{
				SetQueryStatePerExecutionLastError(
					owner,
					executionOptions,
					e);

				throw;
			}
		}

		/// <summary>
		/// Iterator that walks the raw rows, turns each one into a SparseArray and validates it
		/// against the plan's fields before yielding it. Nothing in the body runs until the caller
		/// starts enumerating; a null data sequence then yields no rows.
		/// </summary>
		IEnumerable<ISparseArray>
		CorrectAndCheckData(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			SparseArrayPool sparseArrayPool,
			IEnumerable<ISparseArray> data,
			string sqlStatement,
			string fullQualifiedName)
		{
			if (data != null)
			{
				// Zero-based position passed to CheckRow; the first row is checked as 0 and the
				// second as 1.
				long
				rowNumber = 0L;

				bool
				dataAvailable = true;

				var
				objectDefinition = null as ObjectDefinition;

				IEnumerator<ISparseArray>
				dataEnumerator = null;

				try
				{
					// The enumerator is taken inside the try, so the finally block disposes it
					// even if GetFields or a later step throws.
					dataEnumerator =
						data.GetEnumerator();

					SqlColumnDefinitionCollection
					fields =
						GetFields(
							owner,
							executionOptions,
							sqlExecutionStep);

					// The loop ends when MoveNext returns false. Failures from MoveNext are
					// recorded separately from failures in the conversion and check of a row.
					while (dataAvailable)
					{
						try
						{
							dataAvailable =
								dataEnumerator.MoveNext();
						}
						catch (Exception itgenqpn005)
						{
							SetQueryStatePerExecutionLastError(
								owner,
								executionOptions,
								itgenqpn005);

							throw;
						}

						if (dataAvailable)
						{
							ISparseArray
							frse01;

							try
							{
								ISparseArray
								sparseArray =
									dataEnumerator.Current;

								// A MultiSparseArray is copied into a SparseArray taken from the
								// pool, so the consumer always receives a plain SparseArray.
								if (sparseArray is MultiSparseArray multiSparseArray)
								{
									frse01 =
										SparseArray.CreateWithPooling(
											owner,
											executionOptions,
											multiSparseArray,
											sparseArrayPool);
								}
								else
								{
									// A plain SparseArray is passed on as it is; any other
									// ISparseArray implementation is rejected below.
									if (sparseArray is SparseArray sparseArraySimple)
									{
										frse01 = sparseArraySimple;
									}
									else
									{
										throw
											new DraritixSystemException(
												owner,
												executionOptions,
												"itgensql730",
												"Unexpected sparse array type.");
									}
								}

								// Validates the row against the fields with no object definition,
								// in select mode, under the mode that requires values to belong to
								// the column definitions; a failure is recorded and rethrown by
								// the catch below.
								SqlUtility.CheckRow(
									owner,
									executionOptions,
									sqlExecutionStep,
									_providerManager,
									frse01,
									fields,
									rowNumber,
									objectDefinition,
									sqlStatement,
									false,
									"select",
									fullQualifiedName,
									"itgenqpn006",
									SqlUtility.Rst004Mode.ValuesMustBeInColumnDefinition);
							}
							catch (Exception itgenqpn007)
							{
								SetQueryStatePerExecutionLastError(
									owner,
									executionOptions,
									itgenqpn007);

								throw;
							}

							// The yield sits outside the inner try/catch, because yield return is
							// not allowed in a try block that has a catch clause; it is allowed
							// here, inside the outer try/finally.
							yield return frse01;

							// Runs only when the consumer asks for the next row, so an abandoned
							// enumeration never advances the count.
							rowNumber++;
						}
					}
				}
				finally
				{
					// Exceptions thrown while disposing the enumerator are swallowed, so they
					// cannot replace an exception already propagating from the loop.
					try
					{
						if (dataEnumerator != null)
						{
							DraritixTrace.WriteLine(
								owner,
								executionOptions,
								"Disposing the query plan enumerator.",
								"itgendsp001");

							dataEnumerator.Dispose();
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}

		/// <summary>
		/// Async version of CorrectAndCheckData with the same conversion, row numbering, checking
		/// and error recording rules.
		/// </summary>
		async
		IAsyncEnumerable<ISparseArray>
		CorrectAndCheckDataAsync(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			SparseArrayPool sparseArrayPool,
			IAsyncEnumerable<ISparseArray> data,
			string sqlStatement,
			string fullQualifiedName)
		{
			if (data != null)
			{
				long
				rowNumber = 0L;

				bool
				dataAvailable = true;

				var
				objectDefinition = null as ObjectDefinition;

				IAsyncEnumerator<ISparseArray>
				dataEnumerator = null;

				try
				{
					// The enumerator receives the execution's cancellation token, so the source
					// can stop waiting for rows when the execution is cancelled.
					dataEnumerator =
						data.GetAsyncEnumerator(executionOptions.CancellationToken);

					SqlColumnDefinitionCollection
					fields =
						GetFields(
							owner,
							executionOptions,
							sqlExecutionStep);

					while (dataAvailable)
					{
						try
						{
							dataAvailable =
								await dataEnumerator.MoveNextAsync().ConfigureAwait(false);
						}
						catch (Exception itgenqpn008)
						{
							SetQueryStatePerExecutionLastError(
								owner,
								executionOptions,
								itgenqpn008);

							throw;
						}

						if (dataAvailable)
						{
							ISparseArray
							frse01;

							try
							{
								ISparseArray
								sparseArray =
									dataEnumerator.Current;

								if (sparseArray is MultiSparseArray multiSparseArray)
								{
									frse01 =
										SparseArray.CreateWithPooling(
											owner,
											executionOptions,
											multiSparseArray,
											sparseArrayPool);
								}
								else
								{
									if (sparseArray is SparseArray sparseArraySimple)
									{
										frse01 = sparseArraySimple;
									}
									else
									{
										throw
											new DraritixSystemException(
												owner,
												executionOptions,
												"itgensql875",
												"Unexpected sparse array type.");
									}
								}

								SqlUtility.CheckRow(
									owner,
									executionOptions,
									sqlExecutionStep,
									_providerManager,
									frse01,
									fields,
									rowNumber,
									objectDefinition,
									sqlStatement,
									false,
									"select",
									fullQualifiedName,
									"itgenqpn010",
									SqlUtility.Rst004Mode.ValuesMustBeInColumnDefinition);
							}
							catch (Exception itgenqpn010)
							{
								SetQueryStatePerExecutionLastError(
									owner,
									executionOptions,
									itgenqpn010);

								throw;
							}

							yield return frse01;

							rowNumber++;
						}
					}
				}
				finally
				{
					try
					{
						if (dataEnumerator != null)
						{
							DraritixTrace.WriteLine(
								owner,
								executionOptions,
								"Disposing the query plan enumerator.",
								"itgendsp031");

							// Disposal is awaited inside the finally block; as in the synchronous
							// version, any exception from it is swallowed.
							await dataEnumerator.DisposeAsync().ConfigureAwait(false);
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}

		/// <summary>
		/// Returns the audit information carried by the cached result set, building the plan on
		/// first use.
		/// </summary>
		public
		ResultSetAuditInformation
		GetAuditInformation(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep)
		{
			try
			{
				ForcePlan(
					owner,
					executionOptions,
					sqlExecutionStep);

				if (_cachedPlan == null)
				{
					throw new DraritixSystemException(
						owner,
						executionOptions,
						"itgenqpn009",
						"No cache plan after forcing plan.");
				}

				return _cachedPlan.AuditInformation;
			}
			catch (Exception e)
			{
				SetQueryStatePerExecutionLastError(
					owner,
					executionOptions,
					e);

				throw;
			}
		}

		/// <summary>
		/// Reports the cached result set's low-cost flag; reading it builds the plan if that has
		/// not happened yet.
		/// </summary>
		public
		bool
		GetIsLowCostFetch(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep)
		{
			try
			{
				ForcePlan(
					owner,
					executionOptions,
					sqlExecutionStep);

				if (_cachedPlan == null)
				{
					throw new DraritixSystemException(
						owner,
						executionOptions,
						"itgenqpn004",
						"No cache plan after forcing plan.");
				}

				return _cachedPlan.IsLowCostFetch;
			}
			catch (Exception e)
			{
				SetQueryStatePerExecutionLastError(
					owner,
					executionOptions,
					e);

				throw;
			}
		}
	}
}

/*
 * Produces rows for data-dictionary views as lazy sequences of pooled sparse arrays: relation
 * constraints with their partition results, table read statuses, provider catalog/schema pairs and
 * plan cache entries. Each nested class is both the sequence and its own enumerator and keeps an
 * integer state: 0 means ready to start, 1 means a row was just yielded, -3 and -4 mean an outer
 * or inner source enumerator is open, -1 means finished or busy, and -2 marks an object
 * GetEnumerator may reuse. GetEnumerator copies the public input fields into private working
 * fields before MoveNext runs. MoveNext opens its source enumerators on the first call, closes
 * them once exhausted, and leaves clean-up to Dispose when an exception escapes.
 */
namespace Draritix.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class DataDictionaryProvider
	: GenericServiceDataProvider
	{
		/// <summary>
		/// Iterate over all analysed constraints.
		/// </summary>
		private sealed partial class ank
			: 
			global::System.Collections.Generic.IEnumerable<global::Draritix.Data.ISparseArray>,
			global::System.Collections.IEnumerable,
			global::System.Collections.Generic.IEnumerator<global::Draritix.Data.ISparseArray>,
			global::System.Collections.IEnumerator,
			global::System.IDisposable
		{
			/// <summary>
			/// Walks every relation of the session's analysis and, inside each, its partition
			/// results, yielding one 19-value row per pair, so a relation with three partitions
			/// produces three rows.
			/// </summary>
			bool global::System.Collections.IEnumerator.MoveNext()
			{
				// Set before every normal return, so the finally block calls Dispose only when an
				// exception leaves this method mid-step.
				bool finished = false;
				try
				{
					switch (ogn)
					{
						case 0:
							{
								// Leaving state 0 first means a repeated call after setup falls
								// into the default case instead of running setup again.
								ogn = -1;
								var connectionManager = manager as global::Draritix.Data.ConnectionManager;

								// With no ConnectionManager, or no analysis session for it, the
								// sequence is empty and nothing is opened.
								var analysis = connectionManager is not null ? global::Draritix.Data.RelationAnalysisSessions.Get(connectionManager) : null;

								if (analysis is null)
								{
									finished = true;
									return false;
								}

								ogu = analysis.Analysis.Relations.GetEnumerator();
								// -3 records that the relation enumerator is open; the loop below
								// reads the first relation.
								ogn = -3;
								break;
							}
						case 1:
							// Resuming after a yielded row: continue with the partition results of
							// the same relation.
							ogn = -4;
							break;
						default:
							finished = true;
							return false;
					}

					while (true)
					{
						if (ogn == -4)
						{
							if (ogw.MoveNext())
							{
								var partitionResult = ogw.Current;
								// The partition verdict wins over the relation's own verdict when
								// a result exists; the problem value is the sum of two counts,
								// e.g. ValuesWithoutParent 3 plus ValuesWithDifferingAttribute 2
								// gives 5; exceptions are listed by RowId, falling back to
								// ReferencedValue, joined with ", ". Without a result these
								// columns are null.
								ogo = global::Draritix.Data.SparseArray.CreateWithPooling(owner, executionOptions, 19, sparseArrayPool, ogv.Id, ogv.Kind.ToString(), ogv.ChildTable, string.Join(", ", ogv.ChildColumns), ogv.ParentTable, string.Join(", ", ogv.ParentColumns), ogv.Guarantee.ToString(), ogv.Description, ogv.DeclaredByDriver, ogv.Selected, ogv.NotTestableReason, ogv.Statement?.Link, ogv.Statement?.Quote, partitionResult?.Partition, (partitionResult?.Verdict ?? ogv.Verdict).ToString(), partitionResult?.FilledValues, partitionResult is null ? null : (object)(partitionResult.ValuesWithoutParent + partitionResult.ValuesWithDifferingAttribute), partitionResult is null ? null : string.Join(", ", partitionResult.Exceptions.Select(ar => ar.RowId ?? ar.ReferencedValue)), partitionResult?.Rows);

								// State 1 makes the next call resume the partition loop rather
								// than repeat setup.
								ogn = 1;
								finished = true;
								return true;
							}

							// Partition results are used up: ogy drops back to -3, where only the
							// relation enumerator stays open, and the next relation is read.
							ogy();
							ogw = null;
							ogv = null;
						}

						if (!ogu.MoveNext())
						{
							break;
						}

						ogv = ogu.Current;

						// Results are ordered by Partition ignoring case, so "a", "B", "c" keep
						// that order; an empty Results map becomes a single null entry so the
						// relation still yields one row with only its own fields.
						global::System.Collections.Generic.IReadOnlyList<global::Draritix.Data.RelationPartitionResult> partitionResults = ogv.Results.Count != 0
							? ogv.Results.Values
								.Cast<global::Draritix.Data.RelationPartitionResult>()
								.OrderBy(ar => ar.Partition, StringComparer.OrdinalIgnoreCase)
								.ToList()
							: new global::Draritix.Data.RelationPartitionResult[] { null };

						ogw = partitionResults.GetEnumerator();
						ogn = -4;
					}

					// Every relation is consumed: close the relation enumerator before reporting
					// the end.
					ogx();
					ogu = null;
					finished = true;
					return false;
				}
				finally
				{
					// Reached only when an exception interrupts a step; Dispose then takes over
					// clean-up.
					if (!finished)
					{
						((global::System.IDisposable)this).Dispose();
					}
				}
			}

			/// <summary>
			/// Sets -1 before disposing, so the object counts as finished even if the relation
			/// enumerator's Dispose throws.
			/// </summary>
			private void ogx()
			{
				ogn = -1;
				if (ogu is not null)
				{
					ogu.Dispose();
				}
			}

			/// <summary>
			/// Returns to -3 because the relation enumerator is still open after the partition
			/// enumerator is closed.
			/// </summary>
			private void ogy()
			{
				ogn = -3;
				if (ogw is not null)
				{
					ogw.Dispose();
				}
			}

			global::Draritix.Data.ISparseArray global::System.Collections.Generic.IEnumerator<global::Draritix.Data.ISparseArray>.Current
			{
				[global::System.Diagnostics.DebuggerHidden]
				get { return ogo; }
			}

			[global::System.Diagnostics.DebuggerHidden]
			void global::System.Collections.IEnumerator.Reset()
			{
				// A pass cannot be rewound; call GetEnumerator again for a new one.
				throw new global::System.NotSupportedException();
			}

			object global::System.Collections.IEnumerator.Current
			{
				[global::System.Diagnostics.DebuggerHidden]
				get { return ogo; }
			}

			[global::System.Diagnostics.DebuggerHidden]
			global::System.Collections.Generic.IEnumerator<global::Draritix.Data.ISparseArray> global::System.Collections.Generic.IEnumerable<global::Draritix.Data.ISparseArray>.GetEnumerator()
			{
				ank generated_method_impl;
				// This object is reused only if it has never been enumerated and the caller is on
				// the creating thread; otherwise a fresh instance at state 0 keeps separate or
				// concurrent passes apart.
				if (ogn == -2
					&& ogp == global::System.Environment.CurrentManagedThreadId)
				{
					ogn = 0;
					generated_method_impl = this;
				}
				else
				{
					generated_method_impl = new ank(0);
				}

				// MoveNext reads only these private copies, so reassigning the public inputs later
				// does not affect a pass already handed out.
				generated_method_impl.owner = this.ogr;
				generated_method_impl.executionOptions = this.ogs;
				generated_method_impl.manager = this.ogq;
				generated_method_impl.sparseArrayPool = this.ogt;
				return generated_method_impl;
			}

			[global::System.Diagnostics.DebuggerHidden]
			global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
			{
				// The non-generic path shares the generic one, including its reuse rule.
				return ((global::System.Collections.Generic.IEnumerable<global::Draritix.Data.ISparseArray>)this).GetEnumerator();
			}
		}

		/// <summary>
		/// Iterate over the table statuses of the relation analysis.
		/// </summary>
		private sealed class anl
			: 
			global::System.Collections.Generic.IEnumerable<global::Draritix.Data.ISparseArray>,
			global::System.Collections.IEnumerable,
			global::System.Collections.Generic.IEnumerator<global::Draritix.Data.ISparseArray>,
			global::System.Collections.IEnumerator,
			global::System.IDisposable
		{
			/// <summary>
			/// Position in the sequence; only -3 and 1 mean the table status enumerator is open.
			/// </summary>
			private int generated_state;
			private global::Draritix.Data.ISparseArray generated_method_result;
			private int generated_thread;
			private global::Draritix.Data.IProviderManager manager;
			/// <summary>
			/// The public inputs ohc, ohd, ohe and ohf are filled by the creator and copied into
			/// the private fields by GetEnumerator.
			/// </summary>
			public global::Draritix.Data.IProviderManager ohc;
			private global::Draritix.Basics.GlobalState owner;
			public global::Draritix.Basics.GlobalState ohd;
			private global::Draritix.Basics.ExecutionOptions executionOptions;
			public global::Draritix.Basics.ExecutionOptions ohe;
			private global::Draritix.Data.SparseArrayPool sparseArrayPool;
			public global::Draritix.Data.SparseArrayPool ohf;
			/// <summary>
			/// Open only in states -3 and 1; cleared on exhaustion and in Dispose.
			/// </summary>
			private global::System.Collections.Generic.IEnumerator<global::Draritix.Data.RelationTableStatus> tableStatusEnumerator;

			[global::System.Diagnostics.DebuggerHidden]
			public anl(int __state)
			{
				this.generated_state = __state;
				// Remembered so GetEnumerator can reuse this object only on the thread that
				// created it.
				this.generated_thread = global::System.Environment.CurrentManagedThreadId;
			}

			[global::System.Diagnostics.DebuggerHidden]
			void global::System.IDisposable.Dispose()
			{
				// States -3 and 1 are the ones with an open enumerator; at -1 it is already closed
				// or never opened, so nothing is disposed twice.
				var state = this.generated_state;
				if (state == -3
					|| state == 1)
				{
					try
					{
					}
					finally
					{
						DisposeTableStatusEnumerator();
					}
				}

				this.tableStatusEnumerator = default;
				// -2 lets GetEnumerator reuse this object on the creating thread.
				this.generated_state = -2;
			}

			/// <summary>
			/// Yields one nine-value row per table status of the session's relation analysis, in
			/// the order GetTableStatuses returns them.
			/// </summary>
			bool global::System.Collections.IEnumerator.MoveNext()
			{
				bool finished = false;
				try
				{
					switch (this.generated_state)
					{
						case 0:
							{
								this.generated_state = -1;
								var connectionManager = this.manager as global::Draritix.Data.ConnectionManager;

								// Without a ConnectionManager or an analysis session the sequence
								// is empty.
								var analysis = connectionManager is not null ? global::Draritix.Data.RelationAnalysisSessions.Get(connectionManager) : null;

								if (analysis is null)
								{
									finished = true;
									return false;
								}

								this.tableStatusEnumerator = analysis.Analysis.GetTableStatuses().GetEnumerator();
								this.generated_state = -3;
								break;
							}
						case 1:
							// Back to -3 so that an exception while reading the next status still
							// leads Dispose to close the enumerator.
							this.generated_state = -3;
							break;
						default:
							finished = true;
							return false;
					}

					if (this.tableStatusEnumerator.MoveNext())
					{
						var tableStatus = this.tableStatusEnumerator.Current;
						// Columns in order: partition, table, rows read and total, pages read,
						// calls made, the complete and abandoned flags, and the completion time.
						this.generated_method_result = global::Draritix.Data.SparseArray.CreateWithPooling(owner, executionOptions, 9, sparseArrayPool, tableStatus.Partition, tableStatus.Table, tableStatus.RowsRead, tableStatus.RowsTotal, tableStatus.PagesRead, tableStatus.CallsMade, tableStatus.Complete, tableStatus.Abandoned, tableStatus.CompletedUtc);

						this.generated_state = 1;
						finished = true;
						return true;
					}

					// Closing here sets -1, so a later Dispose finds nothing left to close.
					DisposeTableStatusEnumerator();
					this.tableStatusEnumerator = default;
					finished = true;
					return false;
				}
				finally
				{
					if (!finished)
					{
						((global::System.IDisposable)this).Dispose();
					}
				}
			}

			/// <summary>
			/// Sets -1 before disposing, so a second Dispose call skips this enumerator.
			/// </summary>
			private void DisposeTableStatusEnumerator()
			{
				generated_state = -1;
				if (tableStatusEnumerator is not null)
				{
					tableStatusEnumerator.Dispose();
				}
			}

			global::Draritix.Data.ISparseArray global::System.Collections.Generic.IEnumerator<global::Draritix.Data.ISparseArray>.Current
			{
				[global::System.Diagnostics.DebuggerHidden]
				get { return this.generated_method_result; }
			}

			[global::System.Diagnostics.DebuggerHidden]
			void global::System.Collections.IEnumerator.Reset()
			{
				throw new global::System.NotSupportedException();
			}

			object global::System.Collections.IEnumerator.Current
			{
				[global::System.Diagnostics.DebuggerHidden]
				get { return this.generated_method_result; }
			}

			[global::System.Diagnostics.DebuggerHidden]
			global::System.Collections.Generic.IEnumerator<global::Draritix.Data.ISparseArray> global::System.Collections.Generic.IEnumerable<global::Draritix.Data.ISparseArray>.GetEnumerator()
			{
				anl generated_method_impl;
				if (this.generated_state == -2
					&& this.generated_thread == global::System.Environment.CurrentManagedThreadId)
				{
					this.generated_state = 0;
					generated_method_impl = this;
				}
				else
				{
					generated_method_impl = new anl(0);
				}

				generated_method_impl.owner = this.ohd;
				generated_method_impl.executionOptions = this.ohe;
				generated_method_impl.manager = this.ohc;
				generated_method_impl.sparseArrayPool = this.ohf;
				return generated_method_impl;
			}

			[global::System.Diagnostics.DebuggerHidden]
			global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
			{
				return ((global::System.Collections.Generic.IEnumerable<global::Draritix.Data.ISparseArray>)this).GetEnumerator();
			}
		}

		/// <summary>
		/// Iterate over the catalogs and schemas of all active data containers.
		/// </summary>
		private sealed class anm
			: 
			global::System.Collections.Generic.IEnumerable<global::Draritix.Data.ISparseArray>,
			global::System.Collections.IEnumerable,
			global::System.Collections.Generic.IEnumerator<global::Draritix.Data.ISparseArray>,
			global::System.Collections.IEnumerator,
			global::System.IDisposable
		{
			private int generated_state;
			private global::Draritix.Data.ISparseArray generated_method_result;
			private int generated_thread;
			private global::Draritix.Data.ObjectDefinition objectDefinition;
			public global::Draritix.Data.ObjectDefinition ohl;
			private global::Draritix.Basics.GlobalState owner;
			public global::Draritix.Basics.GlobalState ohm;
			private global::Draritix.Basics.ExecutionOptions executionOptions;
			public global::Draritix.Basics.ExecutionOptions ohn;
			private global::Draritix.Basics.SqlExecutionStep sqlExecutionStep;
			public global::Draritix.Basics.SqlExecutionStep oho;
			private global::Draritix.Data.IProviderManager manager;
			public global::Draritix.Data.IProviderManager ohp;
			private global::Draritix.Data.QueryObject queryObject;
			public global::Draritix.Data.QueryObject ohq;
			private global::Draritix.Data.SparseArrayPool sparseArrayPool;
			public global::Draritix.Data.SparseArrayPool ohr;
			/// <summary>
			/// Reset to 0 at setup and incremented each time MoveNext resumes after a yielded row.
			/// </summary>
			private int rowIndex;
			/// <summary>
			/// Read once per pass; when false, providers that KnownProviders reports as OS-level
			/// are skipped.
			/// </summary>
			private bool allowAccessToOsProperties;
			private global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<string, global::Draritix.Data.IDataProvider>> dataProviderEnumerator;
			private global::Draritix.Data.IDataProvider currentDataProvider;
			/// <summary>
			/// List&lt;T&gt;.Enumerator is a struct held by value; default means no catalog/schema
			/// list is being walked.
			/// </summary>
			private global::System.Collections.Generic.List<global::System.Linq.IGrouping<(string CatalogName, string SchemaName), global::Draritix.Data.ObjectDefinition>>.Enumerator catalogSchemaEnumerator;

			[global::System.Diagnostics.DebuggerHidden]
			public anm(int __state)
			{
				this.generated_state = __state;
				this.generated_thread = global::System.Environment.CurrentManagedThreadId;
			}

			[global::System.Diagnostics.DebuggerHidden]
			void global::System.IDisposable.Dispose()
			{
				// Nested finally blocks close the catalog/schema enumerator first (states -4 and
				// 1) and then the provider enumerator (also at -3), so the provider enumerator is
				// closed even if the inner close throws.
				var state = this.generated_state;
				if (state == -4
					|| state == -3
					|| state == 1)
				{
					try
					{
						if (state == -4
							|| state == 1)
						{
							try
							{
							}
							finally
							{
								DisposeCatalogSchemaEnumerator();
							}
						}
					}
					finally
					{
						DisposeDataProviderEnumerator();
					}
				}

				this.dataProviderEnumerator = default;
				this.currentDataProvider = default;
				this.catalogSchemaEnumerator = default;
				this.generated_state = -2;
			}

			/// <summary>
			/// For each active data container, in preference order and after the query's filters on
			/// the provider columns, yields one row per distinct catalog and schema pair among its
			/// object definitions.
			/// </summary>
			bool global::System.Collections.IEnumerator.MoveNext()
			{
				bool finished = false;
				try
				{
					switch (this.generated_state)
					{
						case 0:
							{
								this.generated_state = -1;
								// objectDefinition may be null; then each TryWhere below receives
								// null for its column definition.
								var databaseColumnDefinitionCollection = this.objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

								this.rowIndex = 0;
								// Six chained TryWhere calls, one per PROVIDER_* column, each
								// pairing the column found by name with the selector reading the
								// matching provider property; how each filter applies is decided
								// inside TryWhere.
								var dataProviders = manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep).TryWhere(owner, executionOptions, queryObject, databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true), ar => ar.Value.Name).TryWhere(owner, executionOptions, queryObject, databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION", true), ar => ar.Value.Description).TryWhere(owner, executionOptions, queryObject, databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME", true), ar => ar.Value.ShortName).TryWhere(owner, executionOptions, queryObject, databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true), ar => ar.Value.DataContainerAlias).TryWhere(owner, executionOptions, queryObject, databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID", true), ar => ar.Value.DataContainerId).TryWhere(owner, executionOptions, queryObject, databaseColumnDefinitionCollection?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID", true), ar => ar.Value.ObjectId);

								this.allowAccessToOsProperties = global::Draritix.Basics.LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);
								this.dataProviderEnumerator = dataProviders.GetEnumerator();
								this.generated_state = -3;
								break;
							}
						case 1:
							// Resume in the catalog/schema loop of the provider that produced the
							// previous row.
							this.generated_state = -4;
							this.rowIndex++;
							break;
						default:
							finished = true;
							return false;
					}

					while (true)
					{
						if (this.generated_state == -4)
						{
							if (this.catalogSchemaEnumerator.MoveNext())
							{
								var catalogSchema = this.catalogSchemaEnumerator.Current;
								// Eight values: the six provider identity fields, then the group
								// key's catalog and schema names.
								this.generated_method_result = global::Draritix.Data.SparseArray.CreateWithPooling(owner, executionOptions, 8, sparseArrayPool, currentDataProvider.Name, currentDataProvider.Description, currentDataProvider.ShortName, currentDataProvider.DataContainerAlias, currentDataProvider.DataContainerId, currentDataProvider.ObjectId, catalogSchema.Key.CatalogName, catalogSchema.Key.SchemaName);

								this.generated_state = 1;
								finished = true;
								return true;
							}

							// This provider's pairs are used up: close the list and clear the
							// provider before reading the next one.
							DisposeCatalogSchemaEnumerator();
							this.catalogSchemaEnumerator = default;
							this.currentDataProvider = null;
						}

						if (!this.dataProviderEnumerator.MoveNext())
						{
							break;
						}

						var dataProviderPair = this.dataProviderEnumerator.Current;
						this.currentDataProvider = dataProviderPair.Value;
						// && binds tighter than ||, so the OS-level test applies only when OS
						// properties are not allowed, while a null result from A skips the
						// provider in every case.
						if (!this.allowAccessToOsProperties && global::Draritix.Basics.KnownProviders.IsOsLevelProvider(owner, executionOptions, currentDataProvider.Name)
							|| DataDictionaryProvider.A(owner, executionOptions, sqlExecutionStep, this.currentDataProvider) is null)
						{
							this.currentDataProvider = null;
							continue;
						}

						// A is called again here; a null result or null Values falls back to an
						// empty sequence, which yields no rows for this provider.
						var objectDefinitionsCatalogAndSchema = DataDictionaryProvider
							.A(owner, executionOptions, sqlExecutionStep, this.currentDataProvider)
							?.Values ?? Enumerable.Empty<global::Draritix.Data.ObjectDefinition>();

						// Grouping on the (catalog, schema) tuple lists each pair once, however
						// many objects share it.
						var catalogSchemas = objectDefinitionsCatalogAndSchema
							.GroupBy(ar => (ar.CatalogName, ar.SchemaName))
							.ToList();

						// Sorts by catalog, then schema, with the default culture-aware string
						// comparer: (A, x), (A, y), (B, a); null names sort before any text.
						catalogSchemas.Sort((ar, @as) =>
						{
							var comparison = Comparer<string>.Default.Compare(ar.Key.CatalogName, @as.Key.CatalogName);
							if (comparison != 0)
							{
								return comparison;
							}

							return Comparer<string>.Default.Compare(ar.Key.SchemaName, @as.Key.SchemaName);
						});

						// -4 makes the next loop pass read from this list.
						this.catalogSchemaEnumerator = catalogSchemas.GetEnumerator();
						this.generated_state = -4;
					}

					// No providers remain: close their enumerator before reporting the end.
					DisposeDataProviderEnumerator();
					this.dataProviderEnumerator = default;
					finished = true;
					return false;
				}
				finally
				{
					if (!finished)
					{
						((global::System.IDisposable)this).Dispose();
					}
				}
			}

			/// <summary>
			/// Sets -1 so Dispose, which checks the state, does not close this enumerator again.
			/// </summary>
			private void DisposeDataProviderEnumerator()
			{
				generated_state = -1;
				if (dataProviderEnumerator is not null)
				{
					dataProviderEnumerator.Dispose();
				}
			}

			/// <summary>
			/// Returns to -3 because the provider enumerator is still open after the inner list
			/// closes.
			/// </summary>
			private void DisposeCatalogSchemaEnumerator()
			{
				generated_state = -3;
				catalogSchemaEnumerator.Dispose();
			}

			global::Draritix.Data.ISparseArray global::System.Collections.Generic.IEnumerator<global::Draritix.Data.ISparseArray>.Current
			{
				[global::System.Diagnostics.DebuggerHidden]
				get { return this.generated_method_result; }
			}

			[global::System.Diagnostics.DebuggerHidden]
			void global::System.Collections.IEnumerator.Reset()
			{
				throw new global::System.NotSupportedException();
			}

			object global::System.Collections.IEnumerator.Current
			{
				[global::System.Diagnostics.DebuggerHidden]
				get { return this.generated_method_result; }
			}

			[global::System.Diagnostics.DebuggerHidden]
			global::System.Collections.Generic.IEnumerator<global::Draritix.Data.ISparseArray> global::System.Collections.Generic.IEnumerable<global::Draritix.Data.ISparseArray>.GetEnumerator()
			{
				anm generated_method_impl;
				if (this.generated_state == -2
					&& this.generated_thread == global::System.Environment.CurrentManagedThreadId)
				{
					this.generated_state = 0;
					generated_method_impl = this;
				}
				else
				{
					generated_method_impl = new anm(0);
				}

				generated_method_impl.owner = this.ohm;
				generated_method_impl.executionOptions = this.ohn;
				generated_method_impl.sqlExecutionStep = this.oho;
				generated_method_impl.manager = this.ohp;
				generated_method_impl.sparseArrayPool = this.ohr;
				generated_method_impl.objectDefinition = this.ohl;
				generated_method_impl.queryObject = this.ohq;
				return generated_method_impl;
			}

			[global::System.Diagnostics.DebuggerHidden]
			global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
			{
				return ((global::System.Collections.Generic.IEnumerable<global::Draritix.Data.ISparseArray>)this).GetEnumerator();
			}
		}

		/// <summary>
		/// Iterate over all plan cache entries.
		/// </summary>
		private sealed partial class ann
			: 
			global::System.Collections.Generic.IEnumerable<global::Draritix.Data.ISparseArray>,
			global::System.Collections.IEnumerable,
			global::System.Collections.Generic.IEnumerator<global::Draritix.Data.ISparseArray>,
			global::System.Collections.IEnumerator,
			global::System.IDisposable
		{
			/// <summary>
			/// Position in the sequence; Dispose treats -3 and 1 as the states with an open cache
			/// enumerator.
			/// </summary>
			private int ohz;
			private global::Draritix.Data.ISparseArray oia;
			private int oib;
			/// <summary>
			/// oic and the other public fields hold the inputs supplied by the creator.
			/// </summary>
			public global::Draritix.Data.DataDictionaryProvider oic;
			private global::Draritix.Basics.GlobalState owner;
			public global::Draritix.Basics.GlobalState oid;
			private global::Draritix.Basics.ExecutionOptions executionOptions;
			public global::Draritix.Basics.ExecutionOptions oie;
			private global::Draritix.Data.SparseArrayPool sparseArrayPool;
			public global::Draritix.Data.SparseArrayPool oif;

			/// <summary>
			/// Enumerator over the plan cache entries, keyed by string.
			/// </summary>
			private global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<string, global::Draritix.Data.QueryPlanCacheEntry>> oig;

			private global::System.Collections.Generic.KeyValuePair<string, global::Draritix.Data.QueryPlanCacheEntry> oih;

			/// <summary>
			/// oii, oij, oik and oil are working fields; Dispose clears the reference-typed ones.
			/// </summary>
			private global::Draritix.Data.QueryPlanCacheEntry oii;

			private global::Draritix.Data.QueryPlanExecutionStatistics[] oij;

			private global::Draritix.Data.QueryPlanStatistics[] oik;

			private int oil;

			[global::System.Diagnostics.DebuggerHidden]
			public ann(int __state)
			{
				this.ohz = __state;
				// Remembered for the same-thread reuse rule the other sequences apply.
				this.oib = global::System.Environment.CurrentManagedThreadId;
			}

			[global::System.Diagnostics.DebuggerHidden]
			void global::System.IDisposable.Dispose()
			{
				// In states -3 and 1 oim is called inside a finally; afterwards every working
				// reference is cleared, so the cache entries and statistics arrays are no longer
				// held, and the state becomes -2.
				var state = this.ohz;
				if (state == -3
					|| state == 1)
				{
					try
					{
					}
					finally
					{
						oim();
					}
				}

				this.oig = default;
				this.oih = default;
				this.oii = default;
				this.oij = default;
				this.oik = default;
				this.ohz = -2;
			}
		}
	}

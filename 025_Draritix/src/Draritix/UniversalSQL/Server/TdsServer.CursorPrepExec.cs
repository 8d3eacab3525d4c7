/*
 * Handles an sp_cursorprepexec RPC call: it runs the SQL statement, after optional rewriting,
 * through the data context's connection manager and streams the result back as TDS tokens
 * describing a server cursor. The statement and its parameters pass through QueryRewriter and are
 * then executed. The result fields become column metadata with a hidden ROWSTAT column appended,
 * followed by table name, column info, done-in-proc, return status, output return values and a
 * closing DoneProc. If execution throws, an error token and an error Done are yielded instead. The
 * tracing activity and execution steps opened along the way are closed in finally blocks, which
 * also run when the consumer stops enumerating early.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using AddressBlocking;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;
using ErrorToken = Microsoft.Data.Tools.TdsLib.Tokens.Error.ErrorToken;
using CekTableInfo = Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata.CekTableInfo;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Payloads;
using RpcRequest = Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColInfo;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneInProc;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneProc;
using Microsoft.Data.Tools.TdsLib.Tokens.EnvChange;
using Microsoft.Data.Tools.TdsLib.Tokens.LoginAck;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnStatus;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnValue;
using Microsoft.Data.Tools.TdsLib.Tokens.TabName;
using Antlr4.Runtime.Misc;

namespace Draritix.UniversalSQL.Server;

public partial class TdsServer : IDisposable
{
	/// <summary>
	/// See https://learn.microsoft.com/en-us/sql/relational-databases/system-stored-procedures/sp-cursorprepexec-transact-sql.
	/// </summary>
	internal async IAsyncEnumerable<Token> ExecuteSpCursorPrepExec(
		GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
		TdsServerContext tdsServerContext, string messageId, string? sqlStatement, bool includePreparedStatementHandle, bool noMetaData, CloudAccessFlags? scrollOptions, bool isRowCountRef, CloudArea? concurrencyControlOptions, int? fetchRowCount, bool isLastRpc, RpcRequest.TableValuedParameters tableValuedParameters, bool cursorReturnMetadata, SpanInformation? apiCallSpanStartInformation, System.Threading.CancellationToken ownCancellationToken, System.Threading.CancellationToken enumeratorCancellationToken = default)
	{
		// Set to true here and never changed; it is passed to the rewriter and recorded in traces
		// and exception data.
		var isRpc2 = true;

		// These calls run before the try block, so a failure here propagates before any activity
		// has been started.
		var dataContext = await ServerHelper.GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false);
		var connectionManager = dataContext.DataContext.GetConnectionManager(owner, executionOptions);

		// Cancels when either the caller's own token or the token given to the enumerator is
		// cancelled; the using declaration disposes it when iteration ends or the enumerator is
		// disposed.
		using var linkedCancellation =
			System.Threading.CancellationTokenSource.CreateLinkedTokenSource(
				ownCancellationToken,
				enumeratorCancellationToken);

		// This linked token is what the execution sees, via localExecutionOptions.
		var cancellationToken = linkedCancellation.Token;

		// The activity may be null, hence the null-conditional calls; the outer finally ends it.
		var activity =
			executionOptions.StartActivityLocked(
				owner,
				"Stored Procedure Cursor Prepare Execute", "universalsql", "db", null, "itgenusr082");

		activity?.SetLabel("tdsconnectionid", ConnectionId.ToString());
		activity?.SetLabel("tdsmessageid", messageId);

		try
		{
			// These labels record the statement as received, before any rewriting below replaces
			// sqlStatement.
			apiCallSpanStartInformation?.SetLabel("statement", sqlStatement!);
			executionOptions.GetActivityTransactionUnlocked(owner)?.SetLabel("statement", sqlStatement!);

			// Counted once per call, whether or not execution later succeeds.
			ServerHelper.ServerConnectionStatistics.IncrementRemoteProcedureCalls(
				owner,
				executionOptions,
				sqlStatement!);

			activity?.SetLabel("statement", sqlStatement!);

			DraritixTrace.WriteLine(
				owner,
				executionOptions,
				$"Execute sp_cursorprepexec from RPC request: {sqlStatement}",
				category: "itgenusr083", 
				level: LoggingLevel.Debug,
				tags: LoggingTags.UniversalSqlServerTags);

			_ = StaticContext.Config;

			var tdsVersion2 =
					ServerHelper.ServerConnectionStatistics.GetTdsVersion(
						owner,
						executionOptions);

			Draritix.Data.ParameterList? preparameters;

			try
			{
				// The parameter list is built once, from the table-valued parameters as received,
				// and is the list passed to the execution.
				preparameters = tableValuedParameters.GetParameterList(
					owner,
					executionOptions);
			}
			catch (Exception ex)
			{
				// Attaches the escaped statement and parameter text to the exception's Data, then
				// rethrows with throw; so the original stack trace is kept.
				ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-escaped", StringifyFormat.GetCSharpEscaped(owner, executionOptions, sqlStatement));
				ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-parameters", tableValuedParameters!.ToString()!);

				throw;
			}

			DateTime start = DateTime.UtcNow;

			// Root step for this call, with the statement cleaned to a limit of 4000; the inner
			// finally ends it.
			var executionStep = new SqlExecutionStep(
				owner,
				executionOptions,
				sqlExecutionStep,
				"Root",
				Draritix.Basics.ExtensionMethods.CleanString(sqlStatement!, owner, executionOptions, 4000)!,
				null,
				null,
				null,
				start,
				null, null, null, null, null);

			try
			{
				var beforePreprocessing = DateTime.UtcNow;

				// Item1 is the number of rewrites, Item2 the resulting statement and Item3 the
				// resulting table-valued parameters.
				var preprocessedTuple = QueryRewriter.QueryRewriting(
					owner,
					executionOptions,
					this.ServerHelper,
					tdsServerContext,
					sqlStatement,
					isRpc2,
					tableValuedParameters);

				// Only logs when at least one rewrite happened; for example 3 rewrites taking 12
				// ms log "3 times in 12 ms".
				if (preprocessedTuple.Item1 != 0)
				{
					var preprocessTimeImprovement = DateTime.UtcNow - beforePreprocessing;
					var preprocessTimeImprovementMilliseconds = preprocessTimeImprovement.TotalMilliseconds;

					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						$"The SQL statement was rewritten {preprocessedTuple.Item1:N0} times in {preprocessTimeImprovementMilliseconds:N0} ms.",
						category: "itgenusr087",
						level: LoggingLevel.Debug,
						tags: LoggingTags.UniversalSqlServerTags,
						durationMs: preprocessTimeImprovementMilliseconds,
						quantity: preprocessedTuple.Item1);
				}

				// From here on the rewritten statement and parameters are used.
				sqlStatement = preprocessedTuple.Item2;
				tableValuedParameters = preprocessedTuple.Item3;

				DraritixTrace.WriteLine(
					owner,
					executionOptions,
					$"The SQL statement was NOT handled by the pre-processor. Execute the statement on the open database using Draritix UniversalSQL (RPC: {isRpc2}).",
					category: "itgenusr088",
					level: LoggingLevel.Debug,
					tags: LoggingTags.UniversalSqlServerTags);

				// The flag, provider alias and cancellation token are set on this clone, which is
				// the options object passed to the execution; the other calls keep using
				// executionOptions.
				var localExecutionOptions = executionOptions.Clone(owner, executionOptions, "ExecuteSpCursorPrepExec");
				localExecutionOptions.Data["itgeneon006-Draritix.Basics.NeedsFqnMapping"] = true;

				// For master the clone's CallingProviderAlias is left unchanged; any other
				// database name becomes the alias.
				if (tdsServerContext.CurrentDatabase != "master")
				{
					localExecutionOptions.CallingProviderAlias = tdsServerContext.CurrentDatabase;
				}
				
				localExecutionOptions.CancellationToken = cancellationToken;

				var nativeStartTime = System.DateTime.UtcNow;

				// Child of the root step, labelled with the parameter list; it is ended only on
				// the success path.
				var nativeExecutionStep = new SqlExecutionStep(
					owner,
					executionOptions,
					executionStep,
					"Native UniversalSQL execution",
					preparameters?.ToString(owner, executionOptions, true, true, false),
					null,
					null,
					null,
					nativeStartTime,
					null, null, null, null, null);

				Draritix.Data.YieldedResultSet queryResult;
				bool queryFailed;
				// Records the outcome because yield return is not allowed inside a catch block, so
				// the error token is stored and yielded after the try.
				ErrorToken? queryError = null;

				try
				{
					queryResult =
						connectionManager.ExecuteSqlStatementUsingSqlEngine(
							owner,
							localExecutionOptions,
							sqlStatement!,
							preparameters,
							null,
							null);

					queryFailed = false;
				}
				catch (Exception ex)
				{
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-is-rpc", isRpc2);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-escaped", StringifyFormat.GetCSharpEscaped(owner, executionOptions, sqlStatement));
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-parameters", tableValuedParameters!.ToString()!);
					ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-sql-statement", sqlStatement!);

					var errorToken = new ErrorToken(
						owner,
						executionOptions,
						49003,
						0,
						16,
						Draritix.Basics.ExtensionMethods.GetAllMessages(ex, owner, executionOptions, false)!,
						ServerHelper.ServerHostName,
						null,
						1,
						sqlStatement!,
						ex);

					// HandleError runs before the error token is sent to the client.
					HandleError(
						owner,
						executionOptions,
						connectionManager,
						errorToken,
						ex);

					// Assigning null satisfies definite assignment and makes the result check
					// below fall through to the failure branch.
					queryResult = null!;
					queryFailed = true;
					queryError = errorToken;
				}

				// Three outcomes: a result set, a caught failure, or a null result without an
				// exception, which only writes a trace.
				if (queryResult is not null)
				{
					// Returns a task whose tuple holds catalog, schema, table and the requested
					// column names.
					var statement = ResolveDatabaseObjectKeys(
						owner,
						executionOptions,
						sqlExecutionStep,
						tdsServerContext,
						sqlStatement!);

					var fromDataTask = await statement.ConfigureAwait(false);

					var catalogName = fromDataTask.Item1;
					var schemaName = fromDataTask.Item2;
					var tableName = fromDataTask.Item3;
					var requestedColumnNames = fromDataTask.Item4;

					// One extra slot is reserved for the ROWSTAT column added after the loop.
					var colInfos =
						new List<ColumnDataInfo>(queryResult.Fields.Count + 1);

					// Maps each field's Position to its index in colInfos; fields with no column
					// info are skipped and do not advance the index. For fields at positions 0, 1,
					// 2 where position 1 gets null, the map is {0→0, 2→1}.
					var columnPositionMap = new Dictionary<int, int>(
						queryResult.Fields.Count);

					int columnIndex = 0;

					try
					{
						foreach (var field in queryResult.Fields)
						{
							// A field counts as read-only when its name matches a requested column
							// name, ignoring case.
							var readOnly =
								requestedColumnNames.Any(b => string.Equals(b, field.Name, StringComparison.OrdinalIgnoreCase));

							var columnDataInfo =
								ServerHelper.GetColumnDataInfoFromField(
									owner,
									executionOptions,
									tdsVersion2,
									field,
									readOnly);

							if (columnDataInfo != null)
							{
								columnPositionMap.AddSafe(owner, executionOptions, field.Position, columnIndex);
								colInfos.Add(columnDataInfo);

								columnIndex++;
							}
						}
					}
					catch (Exception ex)
					{
						ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-is-rpc", isRpc2);
						ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-escaped", StringifyFormat.GetCSharpEscaped(owner, executionOptions, sqlStatement));
						ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-parameters", tableValuedParameters!.ToString()!);

						throw;
					}

					// ROWSTAT is always the last column: an Int4 of length 4, after all field
					// columns.
					colInfos.Add(
						new ColumnDataInfo(
							"ROWSTAT",
							0,
							new ColumnTypeInfo(ColumnDataType.Int4, 4, null, null, null, null, null),
							null,
							null,
							false,
							false,
							0,
							false,
							false,
							false,
							false,
							false,
							false,
							false,
							false));

					// True only if no field was skipped and each position equals its index;
					// positions 0, 1, 2 all kept give true, while the skipped example above gives
					// false because the counts differ (2 vs 3).
					bool allPositionsMatch =
						columnPositionMap.Count == queryResult.Fields.Count &&
						columnPositionMap.All(b => b.Key == b.Value);

					// Built even when noMetaData is set, because MakeDataRows below needs it.
					var colMetadataToken = new ColMetadataToken(
						null!,
						colInfos);

					// When no metadata is requested, a no-metadata placeholder is yielded instead
					// of the column list.
					if (!noMetaData)
					{
						yield return colMetadataToken;
					}
					else
					{
						yield return ColMetadataToken.ForNoMetadata();
					}

					// A single three-part name, which the column property tokens reference as
					// table sequence 1.
					var tableNameToken = new TabNameToken(
						[
							catalogName,
							schemaName,
							tableName
						]);

					yield return tableNameToken;

					// One property token per result field, numbered from 1, followed by one for
					// ROWSTAT.
					var colNameInfos = new List<ColPropertyToken>(queryResult.Fields.Count + 1);
					byte colNo = 1;

					try
					{
						foreach (var field in queryResult.Fields)
						{
							var readOnly =
								requestedColumnNames.Any(b => string.Equals(b, field.Name, StringComparison.OrdinalIgnoreCase));

							// Requested columns are marked as key columns; the others carry no
							// status flag.
							var colInfo =
								new ColPropertyToken(
									colNo,                                                      // col num
									1,                                                          // table name token sequence number
									readOnly ? ColPropertyStatus.Key : ColPropertyStatus.None,
									null);

							colNameInfos.Add(colInfo);

							colNo++;
						}
					}
					catch (Exception ex)
					{
						ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-escaped", StringifyFormat.GetCSharpEscaped(owner, executionOptions, sqlStatement));
						ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-parameters", tableValuedParameters!.ToString()!);

						throw;
					}

					// One extra column name info token for ROWSTAT.
					colNameInfos.Add(
						new ColPropertyToken(
							colNo,                               // col num
							0,                                   // table name token sequence number
							ColPropertyStatus.Hidden |
							ColPropertyStatus.Expression,
							null));

					yield return new ColInfoToken(colNameInfos);

					// columnIndex counts only the fields that produced column info, so ROWSTAT is
					// not included.
					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						$"Draritix UniversalSQL returned {columnIndex:N0} col infos.",
						category: "itgenusr089",
						level: LoggingLevel.Debug,
						tags: LoggingTags.UniversalSqlServerTags,
						quantity: columnIndex);

					{
						// Reports a completed select with a row count of zero before the
						// procedure's return status.
						uint doneRowCount = 0;

						yield return new DoneInProcToken(
							Microsoft.Data.Tools.TdsLib.Tokens.Done.DoneStatus.DoneMore |
							Microsoft.Data.Tools.TdsLib.Tokens.Done.DoneStatus.DoneFinal |
							Microsoft.Data.Tools.TdsLib.Tokens.Done.DoneStatus.DoneCount,
							(ushort)Microsoft.Data.Tools.TdsLib.Tokens.Done.StatementToken.Select,
							(ulong)doneRowCount);
					}

					// Return status 0 is sent ahead of the output values.
					yield return new ReturnStatusToken(0);

					{
						// This Int4 column only supplies type information shared by every return
						// value below; it is built with the TdsVersion property.
						var rowCountColumn =
							TdsDataModel.NewInt4Column(
								owner,
								executionOptions,
								TdsVersion,
								string.Empty,
								true);

						int fetchCount;

						// fetchRowCount is used only when both flags are set; otherwise the count
						// is 20. Both flags with fetchRowCount 50 give 50, both flags with null
						// give 20, and Premium alone gives 20.
						if (scrollOptions.HasValue &&
						    scrollOptions.Value.HasFlag(CloudAccessFlags.Premium) &&
							scrollOptions.Value.HasFlag(CloudAccessFlags.Standard))
						{
							fetchCount =
								fetchRowCount
								?? 20;
						}
						else
						{
							fetchCount = 20;
						}

						// Builds the cursor over the query result using the caller's execution
						// step, the fetch count and the column position mapping.
						var cursorResult =
							tdsServerContext.MakeDataRows(
								owner,
								executionOptions,
								sqlExecutionStep!,
								queryResult,
								sqlStatement,
								tableValuedParameters,
								fetchCount,
								colMetadataToken,
								allPositionsMatch,
								columnPositionMap,
								cursorReturnMetadata);

						// The cursor's name, description and column names come from the resolved
						// schema, table and requested columns.
						cursorResult.CursorName = schemaName;
						cursorResult.CursorDescription = tableName;
						cursorResult.ColumnNames = requestedColumnNames;

						// Output values are yielded in the order of the procedure's output
						// parameters: the optional prepared handle, the cursor id, scroll options,
						// concurrency options and the optional row count.
						if (includePreparedStatementHandle)
						{
							yield return
								new ReturnValueToken(
									0x0d,
									"",
									1, // Out
									rowCountColumn.UserType,
									rowCountColumn.Nullable,
									rowCountColumn.CaseSensitive,
									rowCountColumn.Updateable,
									rowCountColumn.Identity,
									rowCountColumn.Computed,
									rowCountColumn.FixedLenCLRType,
									rowCountColumn.Encrypted,
									rowCountColumn.TypeInfo,
									rowCountColumn.CryptoMetadata,
									cursorResult.HandleId);
						}

						yield return new ReturnValueToken(
							0x0d,
							"",
							1, // Out
							rowCountColumn.UserType,
							rowCountColumn.Nullable,
							rowCountColumn.CaseSensitive,
							rowCountColumn.Updateable,
							rowCountColumn.Identity,
							rowCountColumn.Computed,
							rowCountColumn.FixedLenCLRType,
							rowCountColumn.Encrypted,
							rowCountColumn.TypeInfo,
							rowCountColumn.CryptoMetadata,
							cursorResult.CursorId);
						
						// A missing value is sent as -1; otherwise the flags' integer value is
						// sent.
						yield return new ReturnValueToken(
							0x0d,
							"",
							1, // Out
							rowCountColumn.UserType,
							rowCountColumn.Nullable,
							rowCountColumn.CaseSensitive,
							rowCountColumn.Updateable,
							rowCountColumn.Identity,
							rowCountColumn.Computed,
							rowCountColumn.FixedLenCLRType,
							rowCountColumn.Encrypted,
							rowCountColumn.TypeInfo,
							rowCountColumn.CryptoMetadata,
							scrollOptions == null ? -1 : (int)scrollOptions.Value);

						// Only the low four bits are returned; for example 0x2004 becomes 4, and a
						// missing value becomes -1.
						yield return new ReturnValueToken(
							0x0d,
							"",
							1, // Out
							rowCountColumn.UserType,
							rowCountColumn.Nullable,
							rowCountColumn.CaseSensitive,
							rowCountColumn.Updateable,
							rowCountColumn.Identity,
							rowCountColumn.Computed,
							rowCountColumn.FixedLenCLRType,
							rowCountColumn.Encrypted,
							rowCountColumn.TypeInfo,
							rowCountColumn.CryptoMetadata,
							concurrencyControlOptions == null ? -1 : (int)concurrencyControlOptions & 0xf);

						if (isRowCountRef)
						{
							// A batch is fetched only when the Premium flag is set; otherwise the
							// row count is reported as -1.
							int rowCount = scrollOptions.HasValue && scrollOptions.Value.HasFlag(CloudAccessFlags.Premium)
								? cursorResult.FetchBatch(owner, executionOptions, sqlExecutionStep)
								: -1;

							yield return new ReturnValueToken(
								0x0d,
								"",
								1, // Out
								rowCountColumn.UserType,
								rowCountColumn.Nullable,
								rowCountColumn.CaseSensitive,
								rowCountColumn.Updateable,
								rowCountColumn.Identity,
								rowCountColumn.Computed,
								rowCountColumn.FixedLenCLRType,
								rowCountColumn.Encrypted,
								rowCountColumn.TypeInfo,
								rowCountColumn.CryptoMetadata,
								rowCount);
						}
					}

					// The last RPC closes with DoneFinal; otherwise DoneRpcInBatch tells the
					// client more RPC results follow.
					if (isLastRpc)
					{
						yield return new DoneProcToken(
							Microsoft.Data.Tools.TdsLib.Tokens.Done.DoneStatus.DoneFinal,
							(ushort)Microsoft.Data.Tools.TdsLib.Tokens.Done.StatementToken.StoredProcedure,
							0);
					}
					else
					{
						yield return new DoneProcToken(
							Microsoft.Data.Tools.TdsLib.Tokens.Done.DoneStatus.DoneRpcInBatch,
							(ushort)Microsoft.Data.Tools.TdsLib.Tokens.Done.StatementToken.StoredProcedure,
							0);
					}

					// Measured from nativeStartTime, so it includes any time the consumer spent
					// between yields.
					var afterStart = System.DateTime.UtcNow - nativeStartTime;
					var afterStartMilliseconds = afterStart.TotalMilliseconds;

					// The native step is ended only here, on the success path.
					nativeExecutionStep.End(owner, executionOptions, null, null, null, null, null, null);

					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						$"The UniversalSQL statement (RPC: {isRpc2}) was executed in {afterStartMilliseconds:N0} ms: {sqlStatement}",
						category: "itgenusr090", 
						level: LoggingLevel.Debug,
						tags: LoggingTags.UniversalSqlServerTags,
						durationMs: afterStartMilliseconds);
				}
				else if (queryFailed)
				{
					// The failure path yields only the error and an error Done with zero counts,
					// without a DoneProc.
					yield return queryError!;
					yield return new DoneToken(Microsoft.Data.Tools.TdsLib.Tokens.Done.DoneStatus.DoneError, 0, 0);
				}
				else
				{
					// No tokens are yielded in this case.
					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						"Draritix UniversalSQL returned no yielded result set.",
						category: "itgenusr091", 
						level: LoggingLevel.Debug,
						tags: LoggingTags.UniversalSqlServerTags);
				}
			}
			finally
			{
				// Also runs when the consumer disposes the enumerator before reaching the end.
				executionStep?.End(owner, executionOptions, null, null, null, null, null, null);
			}
		}
		finally
		{
			// Ends the activity whichever way the enumeration finishes.
			executionOptions.EndActivitySpanLocked(owner, activity);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;

using Draritix.Data;

using Draritix.Basics;

#pragma warning disable SYSLIB0001 // Type or member is obsolete

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provider for Exact Online functionality.
/// The provider combines sub-providers for the Exact Online API, such as REST and XML.
/// </summary>
public partial class ExactOnlineProvider: IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement, IPreemptiveLoadSource, IFileManagementProvider, IFileManagementWebAddressProvider
  {
    /// <summary>
    /// Executes a pass-through SQL action returning a table on the sub-providers.
    ///
    /// Only sub-providers which are open are considered for determining the result.
    /// </summary>
    /// <param name="owner">Owner of the connection requesting the execution.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL Step builders.</param>
    /// <param name="actionSql">SQL of the action.</param>
    /// <param name="parameters">Parameters to the action.</param>
    /// <param name="callSafeNameOverrule">Overrule for the call safe name.</param>
    /// <param name="originMethod">Originating method.</param>
    /// <param name="originLineNumber">Originating line number.</param>
    /// <returns>Status and result set of the action.</returns>
    public (ActionResultStatus, ResultSet)  PassthroughSqlActionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string callSafeNameOverrule = null, string originMethod = null, int? originLineNumber = default)
        {
          ResultSet results = null;

          // Stays Undefined only if the provider is open and the loop never runs; after the loop
          // it is always overwritten by the aggregate.
          ActionResultStatus resultStatus = ActionResultStatus.Incapable;

          // When the provider is not open, no sub-provider is contacted and the call reports Ok
          // with a null result set, so callers must accept a null result even on an Ok status.
          if (IsOpened)
            {
              var subProviderResults = new List<SubProviderResult>();

              // The SQL is passed by reference, so selection may rewrite it. Only the text left
              // after this call is sent to the sub-providers, which is why selection has to run
              // before the loop.
              var subProviders = this.SelectProviders(owner, executionOptions, ref actionSql);

              // Sub-providers run one after another, in the order that selection returns them. A
              // failure in one does not stop the ones after it.
              foreach (var subProvider in subProviders)
                {
                  // This is reset on every pass so that an exception from an earlier sub-provider
                  // is never recorded against a later one.
                  Exception lastException = null;

                  // Exceptions are caught here and not rethrown. A failing sub-provider surfaces
                  // only through its entry in the results list and through the aggregated status.
                  try
                    {
                      (resultStatus, results) = subProvider.PassthroughSqlActionTable(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule);
                    }
                  catch (Exception e)
                    {
                      // The simplified exception is what gets stored, not the original one.
                      lastException = ErrorConstants.SimplifyException(owner, executionOptions, e);
                      resultStatus = ActionResultStatus.Error;
                      results = null;
                    }
                  finally
                    {
                      // The entry is added in finally, so every selected sub-provider gets exactly
                      // one entry, whether it succeeded or threw.
                      subProviderResults.Add(new SubProviderResult(subProvider.Name, resultStatus, results, lastException));
                    }
                }

              // Only the status is combined across sub-providers. The result set returned is
              // whatever the loop left in results.
              resultStatus = AggregateSubProviderStatus(owner, executionOptions, subProviderResults);
            }
          else
            {
              // This is logged at the basic level, because the caller still receives Ok and would
              // otherwise have no sign that nothing was run.
              DraritixTrace.WriteLine(owner, executionOptions, "Pass-through scalar SQL action table not possible since provider not open.", "itgeneor658", LoggingLevel.Info);

              results = null;
              // Ok rather than a failure, so a closed provider does not fail the calling step.
              resultStatus = ActionResultStatus.Successful;
            }

          // The pair is always returned, with no exception escaping from the sub-provider calls.
          return (resultStatus, results);
        }

      /// <summary>
      /// Executes asynchronously a pass-through SQL action returning a table on the sub-providers.
      ///
      /// Only sub-providers which are open are considered for determining the result.
      /// </summary>
      /// <param name="owner">Owner of the connection requesting the execution.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <param name="sqlExecutionStep">SQL Step builders.</param>
      /// <param name="actionSql">SQL of the action.</param>
      /// <param name="parameters">Parameters to the action.</param>
      /// <param name="callSafeNameOverrule">Overrule for the call safe name.</param>
      /// <param name="originMethod">Originating method.</param>
      /// <param name="originLineNumber">Originating line number.</param>
      /// <returns>Status and result set of the action.</returns>
      public async Task<(ActionResultStatus, ResultSet)>  PassthroughSqlActionTableAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string callSafeNameOverrule = null, string originMethod = null, int? originLineNumber = default)
        {
          ResultSet results = null;

          ActionResultStatus resultStatus = ActionResultStatus.Incapable;

          if (IsOpened)
            {
              var subProviderResults = new List<SubProviderResult>();

              // As in the synchronous variant, selection may rewrite the SQL, and it must happen
              // before any sub-provider is called.
              var subProviders = this.SelectProviders(owner, executionOptions, ref actionSql);

              // Each call is awaited before the next one starts, so sub-providers never run
              // concurrently.
              foreach (var subProvider in subProviders)
                {
                  Exception lastException = null;

                  // ConfigureAwait(false) means the continuation does not return to the caller's
                  // synchronization context. Code after the await must not depend on that context.
                  try
                    {
                      (resultStatus, results) = await subProvider.PassthroughSqlActionTableAsync(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule).ConfigureAwait(false);
                    }
                  catch (Exception e)
                    {
                      lastException = ErrorConstants.SimplifyException(owner, executionOptions, e);
                      resultStatus = ActionResultStatus.Error;
                      results = null;
                    }
                  finally
                    {
                      // The entry is recorded in finally so that the aggregation sees one entry
                      // per sub-provider, including those that threw.
                      subProviderResults.Add(new SubProviderResult(subProvider.Name, resultStatus, results, lastException));
                    }
                }

              // Only the status is aggregated. The result set is the one left by the loop.
              resultStatus = AggregateSubProviderStatus(owner, executionOptions, subProviderResults);
            }
          else
            {
              DraritixTrace.WriteLine(owner, executionOptions, "Pass-through scalar SQL action table not possible since provider not open.", "itgeneor900", LoggingLevel.Info);

              results = null;
              // A closed provider yields Ok with null results, the same as in the synchronous
              // variant.
              resultStatus = ActionResultStatus.Successful;
            }

          return (resultStatus, results);
        }

      /// <summary>
      /// Executes asynchronously a pass-through SQL action returning a yielded table on the sub-providers.
      ///
      /// Only sub-providers which are open are considered for determining the result.
      /// </summary>
      /// <param name="owner">Owner of the connection requesting the execution.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <param name="sqlExecutionStep">SQL Step builders.</param>
      /// <param name="actionSql">SQL of the action.</param>
      /// <param name="parameters">Parameters to the action.</param>
      /// <param name="callSafeNameOverrule">Overrule for the call safe name.</param>
      /// <returns>Status and yielded result set of the action.</returns>
      public async Task<(ActionResultStatus, YieldedResultSet)> PassthroughSqlActionTableYieldAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string callSafeNameOverrule = null)
        {
          YieldedResultSet results = null;

          ActionResultStatus resultStatus = ActionResultStatus.Incapable;

          if (IsOpened)
            {
              var subProviderResults = new List<ProviderYieldedResultTuple> ();

              var subProviders = this.SelectProviders(owner, executionOptions, ref actionSql);

              foreach (var subProvider in subProviders)
                {
                  Exception lastException = null;

                  try
                    {
                      (resultStatus, results) = await subProvider.PassthroughSqlActionTableYieldAsync(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule).ConfigureAwait(false);
                    }
                  catch (Exception e)
                    {
                      lastException = ErrorConstants.SimplifyException(owner, executionOptions, e);
                      resultStatus = ActionResultStatus.Error;
                      results = null;
                    }
                  finally
                    {
                      // The entry is recorded in finally, so failures are counted in the
                      // aggregation.
                      subProviderResults.Add(new ProviderYieldedResultTuple(subProvider.Name, resultStatus, results, lastException));
                    }
                }

              resultStatus = AggregateSubProviderStatus(owner, executionOptions, subProviderResults);
            }
          else
            {
              DraritixTrace.WriteLine(owner, executionOptions, "Pass-through SQL action not possible since provider not open.", "itgeneor901", LoggingLevel.Info);

              results = null;
              resultStatus = ActionResultStatus.Successful;
            }

          return (resultStatus, results);
        }

      /// <summary>
      /// Builds a pass-through statement for counting rows for a result set for a SQL statement using this provider.
      /// </summary>
      /// <param name="owner">Owner of the connection requesting the statement building.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <param name="sqlStatement">SQL statement in source format.</param>
      /// <returns>Count rows statement or null in case paging is not supported.</returns>
      public string  BuildPassthroughRowCountStatement(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement)
        {
          // Null signals that this provider offers no pass-through row count statement.
          return null;
        }

      /// <summary>
      /// Builds a pass-through statement for retrieval a result set for a SQL statement using this provider.
      /// </summary>
      /// <param name="owner">Owner of the connection requesting the statement building.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <param name="sqlStatement">SQL statement in source format.</param>
      /// <param name="startIndex">Zero-based start index.</param>
      /// <param name="maxRowCount">Maximum number of rows requested in page.</param>
      /// <returns>Paging statement and parameter list or null in case paging is not supported.</returns>
      public (string, ParameterList, string)? BuildPassthroughPagedStatement(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement, long startIndex, long maxRowCount)
        {
          // Null signals that paging is not supported, so callers must fall back to handling the
          // full result.
          return null;
        }

      /// <summary>
      /// Indicates if the data in this data provider is static, i.e. does not depend of the parameters used in the query predicate.
      /// </summary>
      public bool  IsDataModelStatic => RestProvider.IsDataModelStatic
                                             ? XmlProvider?.IsDataModelStatic ?? false
                                             : false;

      /// <summary>
      /// The preferred full label in singular for this provider.
      /// </summary>
      /// <param name="owner">Owner of the connection requesting the statement building.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <returns>Full label for UI in singular.</returns>
      public string GetPartitionsLabelSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Labels come from the REST sub-provider only. The XML sub-provider is not consulted.
      return RestProvider.GetPartitionsLabelSingular(owner, executionOptions);
    }

      /// <summary>
      /// The preferred full label in plural for this provider.
      /// </summary>
      /// <param name="owner">Owner of the connection requesting the statement building.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <returns>Label for UI in plural.</returns>
      public string  GetPartitionsLabelPlural(GlobalState owner, ExecutionOptions executionOptions)
    {
      return RestProvider.GetPartitionsLabelPlural(owner, executionOptions);
    }

      /// <summary>
      /// The preferred roll-up label for this provider.
      /// </summary>
      /// <param name="owner">Owner of the connection requesting the statement building.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <returns>Roll-up label for UI in plural.</returns>
      public string  GetPartitionsRollupLabel(GlobalState owner, ExecutionOptions executionOptions)
    {
      return RestProvider.GetPartitionsRollupLabel(owner, executionOptions);
    }

      /// <summary>
      /// The preferred master roll-up label for this provider.
      /// </summary>
      /// <param name="owner">Owner of the connection requesting the statement building.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <returns>Master roll-up label for UI in plural.</returns>
      public string  GetPartitionsMasterRollupLabel(GlobalState owner, ExecutionOptions executionOptions)
    {
      return RestProvider.GetPartitionsMasterRollupLabel(owner, executionOptions);
    }

      /// <summary>
      /// The preferred label in singular for this provider for the UI.
      /// </summary>
      /// <param name="owner">Owner of the connection requesting the statement building.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <returns>Label for UI in singular.</returns>
      public string  GetPreferredUiLabelSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
      return RestProvider.GetPreferredUiLabelSingular(owner, executionOptions);
    }

      /// <summary>
      /// The preferred label in plural for this provider for the UI.
      /// </summary>
      /// <param name="owner">Owner of the connection requesting the statement building.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <returns>Label for UI in plural.</returns>
      public string  GetPreferredUiLabelPlural(GlobalState owner, ExecutionOptions executionOptions)
    {
      return RestProvider.GetPreferredUiLabelPlural(owner, executionOptions);
    }

      /// <summary>
      /// The preferred label in selector for this provider for the UI.
      /// </summary>
      /// <param name="owner">Owner of the connection requesting the statement building.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <returns>Label for UI selector.</returns>
      public string  GetPreferredUiLabelSelector(GlobalState owner, ExecutionOptions executionOptions)
    {
      return RestProvider.GetPreferredUiLabelSelector(owner, executionOptions);
    }

      /// <summary>
      /// Partition support is taken from the REST sub-provider alone.
      /// </summary>
      public bool  SupportsPartitions => RestProvider.SupportsPartitions;
      public bool  SupportsNoSelectedPartitions => RestProvider.SupportsNoSelectedPartitions;
      public bool  SupportsMultipleSelectedPartitions => RestProvider.SupportsMultipleSelectedPartitions;

#pragma warning disable CA1822 // Mark members as static
    /// <summary>
    /// The column is appended to the given list and also returned, so the caller can adjust it
    /// further.
    /// </summary>
    private DatabaseColumn AddDatabaseColumn(GlobalState owner, ExecutionOptions executionOptions, int position, DatabaseColumnList columns, string name)
      {
        // Every column added this way is typed as a string, with a varchar2 data type, whatever
        // the source data holds.
        var column = new DatabaseColumn(owner, executionOptions, position, name, "string", "varchar2");
        columns.Add(column);
        return column;
      }
#pragma warning restore CA1822 // Mark members as static
  }

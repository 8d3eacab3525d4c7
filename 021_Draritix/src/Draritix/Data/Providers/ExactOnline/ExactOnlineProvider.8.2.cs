using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline
{
    public partial class ExactOnlineProvider : IConnectionDataProvider, ISupportsOAuth, IDocumentManagement
    {
        /// <summary>
        /// Runs the statement on every target provider in turn. A provider that throws does not
        /// stop the others; its simplified exception is recorded instead. EvaluateExecutionStatus
        /// then decides the overall status from all records. The row count returned is that of the
        /// last provider that returned normally, or -1 if none did or this provider is not open.
        /// </summary>
        public (ActionResultStatus status, long rowsAffected) PassthroughSqlAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule)
        {
            ActionResultStatus status;

            long rowsAffected;

            // When the provider is not open, nothing is sent to any provider and nothing is
            // thrown. The caller gets Failed and -1.
            if (!IsOpened)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Pass-through SQL action not possible since provider not open.", "itgeneor656");

                rowsAffected = -1;
                
                status = ActionResultStatus.Error;
            } else
            {
                rowsAffected = -1;
                
                status = ActionResultStatus.Successful;

                List<ProviderActionResult> executedWriters = new List<ProviderActionResult>();

                // actionSql is passed by ref, so every provider receives the text as
                // GetTargetProviders leaves it.
                foreach (IConnectionDataProvider provider in GetTargetProvidersForAction(owner, executionOptions, ref actionSql))
                {
                    Exception? exception = null;

                    try
                    {
                        (status, rowsAffected) = provider.PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule);
                    } catch (Exception ex)
                    {
                        // The exception is captured rather than rethrown, so the loop goes on with
                        // the next provider.
                        exception = ErrorConstants.SimplifyException(owner, executionOptions, ex);
                    } finally
                    {
                        // This runs on success and failure alike, so each provider gets exactly
                        // one record.
                        executedWriters.Add(
                                new ProviderActionResult(
                                    provider.Name,
                                    status,
                                    null,
                                    exception
                                )
                            );
                    }

                }

                // The last provider's status is replaced by the combined result.
                status = EvaluateExecutionStatus(owner, executionOptions, executedWriters);
            }

            return (status, rowsAffected);
        }

        /// <summary>
        /// Same pattern as PassthroughSqlAction. The scalar returned comes from the last provider
        /// that returned normally, or is null otherwise.
        /// </summary>
        public (ActionResultStatus status, object? scalar) PassthroughSqlActionScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule = null)
        {
            ActionResultStatus status;

            object? scalar;

            if (!IsOpened)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Pass-through scalar SQL action not possible since provider not open.", "itgeneor657");
                scalar = null;
                
                status = ActionResultStatus.Error;
            }
            else
            {
                scalar = null;
                
                status = ActionResultStatus.Successful;

                List<ProviderActionResult> executedWriters = new List<ProviderActionResult>();

                foreach (IConnectionDataProvider provider in GetTargetProvidersForAction(owner, executionOptions, ref actionSql))
                {
                    Exception? exception = null;

                    try
                    {
                        (status, scalar) = provider.PassthroughSqlActionScalar(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule);
                    }
                    catch (Exception ex)
                    {
                        exception = ErrorConstants.SimplifyException(owner, executionOptions, ex);
                    }
                    finally
                    {
                        executedWriters.Add(
                                new ProviderActionResult(
                                    provider.Name,
                                    status,
                                    null,
                                    exception
                                )
                            );
                    }

                }

                status = EvaluateExecutionStatus(owner, executionOptions, executedWriters);
            }

            return (status, scalar);
        }

        /// <summary>
        /// Same pattern, with yielded results recorded in ProviderYieldedActionResult.
        /// </summary>
        public (ActionResultStatus status, YieldedResultSet? resultSet) PassthroughSqlActionTableYield(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule = null)
        {
            ActionResultStatus status;

            YieldedResultSet? resultSet;

            if (!IsOpened)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Pass-through SQL action not possible since provider not open.", "itgeneor659");

                resultSet = null;
                
                status = ActionResultStatus.Error;
            }
            else
            {
                resultSet = null;
                
                status = ActionResultStatus.Successful;

                List<ProviderYieldedActionResult> executedWriters = new List<ProviderYieldedActionResult>();

                foreach (IConnectionDataProvider provider in GetTargetProvidersForAction(owner, executionOptions, ref actionSql))
                {
                    Exception? exception = null;

                    try
                    {
                        (status, resultSet) = provider.PassthroughSqlActionTableYield(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule);
                    }
                    catch (Exception ex)
                    {
                        exception = ErrorConstants.SimplifyException(owner, executionOptions, ex);
                    }
                    finally
                    {
                        executedWriters.Add(
                                new ProviderYieldedActionResult(
                                    provider.Name,
                                    status,
                                    resultSet,
                                    exception
                                )
                            );
                    }

                }

                status = EvaluateExecutionStatus(owner, executionOptions, executedWriters);
            }

            return (status, resultSet);
        }

        /// <summary>
        /// Creates a string column with database type varchar2 at the given position and adds it to
        /// columns. The caller receives the same instance to adjust further.
        /// </summary>
        private DatabaseColumn AddVarchar2Column(GlobalState owner, ExecutionOptions executionOptions, int position, DatabaseColumnList columns, string name)
        {
            DatabaseColumn column = new DatabaseColumn(owner, executionOptions, position, name, "string", "varchar2");
            
            columns.Add(column);
            
            return column;
        }

        /// <summary>
        /// The status and partitions returned are those of the REST provider.
        /// </summary>
        public (ActionResultStatus status, PartitionInfo? resultSet) GetPartitionsCached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable = true, bool allowRetrieval = true)
        {
            (ActionResultStatus restStatus, PartitionInfo? restPartitions) = RestProvider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, failWhenPartitionListNotAvailable, allowRetrieval);
            
            (ActionResultStatus xmlStatus, PartitionInfo? xmlPartitions) = XmlProvider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, failWhenPartitionListNotAvailable, allowRetrieval);

            {
                // The returned partition info points at this provider instead of the REST provider
                // that produced it.
                if (restPartitions != null)
                {
                    restPartitions.Provider = this;
                }
            }

            return (restStatus, restPartitions);
        }

        /// <summary>
        /// The underlying REST/OData 3 and OData 4 providers have their own caches, hence this class can just delegate the request for divisions to that provider.
        /// </summary>
        protected (ActionResultStatus status, PartitionInfo resultSet) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
        {
            return (ActionResultStatus.Successful, null);
        }
    }
}

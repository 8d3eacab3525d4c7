/*
 * Forwards pass-through SQL actions and partition lookups of the Exact Online provider to its
 * sub-providers. A SQL action runs on each target provider chosen by GetTargetProvidersForAction,
 * and each outcome is recorded as a SubProviderResult. AggregateSubProviderStatus then combines
 * those records into one status. Partition lookups go to the REST provider, and also to the XML
 * provider when one is set. Only the REST partitions are returned, with this provider set as their
 * owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline
{
    public partial class ExactOnlineProvider : IConnectionDataProvider, ISupportsOAuth, IDocumentManagement
    {
        public (ActionResultStatus resultStatus, YieldedResultSet?) PassthroughSqlActionTableYield(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule = null)
        {
            ActionResultStatus status;

            YieldedResultSet? resultSet;

            // Nothing is tried when the provider is not open, so the caller gets Error and no
            // result set.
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

                List<SubProviderResult> executedWriters = new List<SubProviderResult>();

                // actionSql is passed by ref, so each provider receives the SQL as
                // GetTargetProvidersForAction leaves it.
                foreach (IConnectionDataProvider provider in GetTargetProvidersForAction(owner, executionOptions, ref actionSql))
                {
                    Exception? exception = null;

                    // Status and result set are overwritten on each pass, so the returned result
                    // set is the one from the last provider in the loop.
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
                        // Runs on success and failure alike. After an exception, status still
                        // holds its value from before this call, so the failure shows in the
                        // exception field of the record.
                        executedWriters.Add(
                                new SubProviderResult(
                                    provider.Name,
                                    status,
                                    null,
                                    exception
                                )
                            );
                    }

                }

                // The per-provider records are combined into the final status, replacing whatever
                // status the last provider returned.
                status = AggregateSubProviderStatus(owner, executionOptions, executedWriters);
            }

            return (status, resultSet);
        }

        /// <summary>
        /// Creates a column at the given position with type string and database type varchar2,
        /// appends it to columns and returns it so the caller can adjust it further.
        /// </summary>
        private DatabaseColumn AddVarchar2Column(GlobalState owner, ExecutionOptions executionOptions, int position, DatabaseColumnList columns, string name)
        {
            DatabaseColumn column = new DatabaseColumn(owner, executionOptions, position, name, "string", "varchar2");
            
            columns.Add(column);
            
            return column;
        }

        public (ActionResultStatus status, PartitionInfo? resultSet) GetPartitionsCached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable = true, bool allowRetrieval = true)
        {
            (ActionResultStatus restStatus, PartitionInfo? restPartitions) = RestProvider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, failWhenPartitionListNotAvailable, allowRetrieval);
            
            if (XmlProvider != null)
            {
                (ActionResultStatus xmlStatus, PartitionInfo? xmlPartitions) = XmlProvider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, failWhenPartitionListNotAvailable, allowRetrieval);
            }

            {
                // The REST partitions are marked as belonging to this provider before they are
                // returned, and the returned status also comes from the REST provider alone.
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

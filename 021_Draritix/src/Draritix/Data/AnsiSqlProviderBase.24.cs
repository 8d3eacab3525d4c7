/*
 * Builds SQL statements for a query and then runs them asynchronously, passing the build step's
 * outputs straight into execution.
 */
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data
{
    public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider
        , IDdlProvider
        , IDdlLockProvider
        , IDdlStreamingProvider
        , ISlowStatementProbes
    {
        /// <summary>
        /// The fetchSingle and addPrimaryKeyField flags are only forwarded to statement building,
        /// not to execution.
        /// </summary>
        private async Task<ResultSet> FetchResultSetAsync(
          Draritix.Basics.GlobalState owner,
          Draritix.Basics.ExecutionOptions executionOptions,
          Draritix.Basics.SqlExecutionStep sqlExecutionStep,
          EntityFieldCollection entityFields,
          QueryObject queryObject,
          bool fetchSingle,
          bool addPrimaryKeyField)
        {
            // Execution receives the query object returned here rather than the caller's
            // queryObject, so whatever the build step returns is what actually runs.
            var (statementText, statementLabel, statements, effectiveQueryObject) = BuildSqlStatements(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                queryObject,
                fetchSingle,
                addPrimaryKeyField
            );

            // ConfigureAwait(false) lets the continuation skip the captured synchronization
            // context.
            return await ExecuteSqlStatementsAsync(
                owner,
                executionOptions,
                sqlExecutionStep,
                effectiveQueryObject,
                statementText,
                statementLabel,
                statements
            ).ConfigureAwait(false);
        }
    }
}

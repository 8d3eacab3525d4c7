using System;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;

using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Querying;
using Draritix.Data.Remote;
using Draritix.Data.Types;
using Draritix.Types;

using System.Data;
using System.Text;

using Oracle.ManagedDataAccess.Client;

namespace Draritix.Data.Windows.Providers.OracleManaged
{
  public partial class OracleManagedProvider
  : AnsiSqlProviderBaseAutoResolve
    {
      /// <summary>
      /// Creates a view with the definition <paramref name="viewDefinition"/> and the name <paramref name="nonStandardizedViewName"/>.
      /// </summary>
      /// <param name="owner">Owner instance.</param>
      /// <param name="executionOptions">Connect, Prepare or Execution cycle.</param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="nonStandardizedViewName">Naem of the view to create.</param>
      /// <param name="viewDefinition">Definition of the view.</param>
      /// <param name="replaceWhenExists">Replace the view when it already exists.</param>
      /// <param name="rowsAffected">Number of rows after assignment impact.</param>
      /// <returns>Action status.</returns>
      public override ActionResultStatus MaintainView(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string nonStandardizedViewName, string viewDefinition, bool replaceWhenExists, out long rowsAffected)
      {
        // Tracing runs before validation, so a call with a missing name or definition is still
        // logged before it throws.
        if (replaceWhenExists)
          DraritixTrace.WriteLine(owner, executionOptions, "Replace definition of view '" + nonStandardizedViewName + "'.", "itgenora159");
        else
          DraritixTrace.WriteLine(owner, executionOptions, "Define view '" + nonStandardizedViewName + "'.", "itgenora160");

        // Null and empty are both rejected; a whitespace-only name passes this check.
        if (string.IsNullOrEmpty(nonStandardizedViewName))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenora060", "View name is missing.");
        }

        if (string.IsNullOrEmpty(viewDefinition))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenora061", "View definition is missing.");
        }

        if (IsOpened)
        {
          // Rows affected is always -1 here; DDL reports no row count, and the pass-through result
          // only supplies the status.
          rowsAffected = -1;

          ActionResultStatus result;

          // The standardized name drives both the lock key and the escaped identifier, so two
          // spellings that standardize alike contend for the same lock.
          string viewName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedViewName, true);

          string escapedTableName =
            GetEscapedIdentifier
            (
              owner
            , executionOptions
            , sqlExecutionStep
            , viewName
            , false // prefix
            , false // reformat
            );

          // Serializes DDL per standardized view name; string.Intern yields one shared instance
          // per name, so concurrent calls for the same view in this process wait for each other
          // while different views proceed in parallel.
          lock (string.Intern("ddl" + viewName))
          {
            StringBuilder sql = new StringBuilder(512);

            if (replaceWhenExists)
              sql.Append("create or replace view ");
            else
              sql.Append("create view ");

            // The definition is appended verbatim after "as", so it must be a complete select
            // statement; a trailing semicolon or terminator ends up inside the executed text.
            sql
              .AppendLine(escapedTableName)
              .AppendLine("as")
              .Append(viewDefinition)
              ;

            string sqlToExecute = sql.ToString();

            // Only the status of the pass-through result is kept; the view name is passed along
            // for its use.
            result = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sqlToExecute, null, viewName).Item1;
          }

          return result;
        }
        else
        {
          // A closed provider does not throw; it logs a warning and returns FAIL, unlike a missing
          // name or definition, which throw.
          DraritixTrace.WriteLine(owner, executionOptions, "Maintain view not possible since provider not open.", "itgenora166", loggingLevel: LoggingLevel.Warning);

          rowsAffected = -1;
          return ActionResultStatus.Error;
        }
      }

      /// <summary>
      /// Gets / sets the bulk copy timeout in seconds.
      /// </summary>
      private int BulkCopyTimeoutSeconds
      {
        get { return bulkCopyTimeoutSeconds; }
        set { bulkCopyTimeoutSeconds = value; }
      }

      /// <summary>
      /// Inserts the records in <paramref name="inputResultSet"/>.
      /// </summary>
      /// <param name="owner">The owner.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="entityFields">Fields of the entity to insert into, obtained by describe.</param>
      /// <param name="inputResultSet">Data to insert.</param>
      /// <param name="maxBatchSizeRows">Maximum amount of rows in bulk action.</param>
      /// <param name="partitionCode">Code to make the batch unique.</param>
      /// <param name="maxBatchRetryCount">Maximum amount of retries per batch.</param>
      /// <param name="retryBatchIntervalMs">Amount of milliseconds between retries per batch.</param>
      /// <param name="retryMaxBatchAcceptableFailedRows">Amount of rows [0, 1] which fail for the entire action to be acceptable.</param>
      /// <returns>Action result status and insert response.</returns>
      public override (ActionResultStatus, InsertResponse) InsertBulk
      (
        GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , EntityFieldCollection entityFields
      , ResultSet inputResultSet
      , long? maxBatchSizeRows
      , string partitionCode
      , int maxBatchRetryCount
      , int retryBatchIntervalMs
      , long retryMaxBatchAcceptableFailedRows
    )
      {
        // No Oracle-specific bulk path is taken; the base implementation handles batching, retries
        // and the failed-row threshold.
        return base.InsertBulk(owner, executionOptions, sqlExecutionStep, entityFields, inputResultSet, maxBatchSizeRows, partitionCode, maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRows);
    } // InsertBulk

    private OracleBulkCopy CreateBulkCopy(GlobalState owner, ExecutionOptions executionOptions, IDbConnection connectionNative)
    {
      // Only the managed driver's connection type is accepted; any other IDbConnection
      // implementation throws rather than returning null.
      if (connectionNative is OracleConnection oc)
      {
        return new OracleBulkCopy(oc);
      }
      throw new DraritixSystemException(owner, executionOptions, "itgenora167", "Unexpected connection type.");
    }
  }
}

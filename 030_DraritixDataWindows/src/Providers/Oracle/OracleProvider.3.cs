using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Linq;
using System.Linq.Expressions;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Queryable;
using Draritix.Data.Query;
using Draritix.Data.Providers.Oracle;
using Draritix.SqlParser;
using Draritix.Data.Query.Metadata;
using Draritix.Data.Providers.Primitives;
using Draritix.Data.Windows.Types;

namespace Draritix.Data.Windows.Providers.Oracle
{
  public partial class OracleProvider : AnsiSqlProviderBaseAutoResolve
  {
    /// <summary>
    ///   Database data reader fetch size bytes.
    /// </summary>
    public int DataReaderFetchSizeBytes
    {
      // Values of 0 or below mean no fetch size is pushed to readers.
      get => dataReaderFetchSizeBytes;

      private

      set => dataReaderFetchSizeBytes = value;
    }

    /// <summary>
    ///   When accessing an LOB at a disconnected segment, then return null.
    /// </summary>
    public bool ReturnNullOnOra22288
    {
      get;

      private

      set;
    }

    /// <summary>
    ///    Provides native database specific command to support name customization.
    /// </summary>
    /// <param name="owner">        Global execution state.</param>
    /// <param name="executionOptions">Options to use for SQL statement execution.</param>
    /// <param name="connection">   Connection to use in command creation.</param>
    /// <param name="sqlExecutionStep">statement</param>
    /// <param name="statementSpecificTimeoutSec">Optional statement specific timeout.</param>
    protected override DbCommand CreateCommand(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, int? statementSpecificTimeoutSec)
    {
      if (connection
        ==
        null)
      {
        throw
          new DraritixSystemException(
            owner
          , executionOptions
          , "itgenora010"
          , "No connection.");
      }

      DbConnection dbConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

      // A pooled connection can be handed out closed, so the logon runs before a command is
      // created on it.
      if (dbConnection.State != ConnectionState.Open)
      {
        PooledConnectionLogin(owner, executionOptions, sqlExecutionStep, connection, new Credentials(owner, executionOptions, GetUserLogOnCode(owner, executionOptions), Password, Database.SourceFileLastModifiedUtc));
      }

      DbCommand result = dbConnection.CreateCommand();

      // Registering right after creation lets a cancellation request reach the command while it
      // runs.
      DbCommandCancellation.Register(owner, executionOptions, result);

      if (result
        !=
        null)
      {
        // Binding by name matches placeholders to parameters by name instead of by position.
        // Normalised or reused names depend on this.
        OracleAssemblyFacade.SetParameterBindByName(result, true);

        // Commands inside an open transaction must be enlisted explicitly, or they run outside it.
        if (ActiveTransaction
          !=
          null)
        {
          result.Transaction = ActiveTransaction;
        }

        // Timeout precedence is the statement-specific value, then the provider-wide
        // CommandTimeoutSec, and otherwise the driver's own default stays in place.
        if (statementSpecificTimeoutSec.HasValue)
        {
          DraritixTrace
            .WriteLine(
              owner
            , executionOptions
            , "Using Oracle SQL command-specific timeout of " + statementSpecificTimeoutSec.Value.ToString("N0") + " sec."
            , "itgenora117"
            , null
            , null
            , null
            , null
            , LoggingLevel.Info);

          result.CommandTimeout
            =
            statementSpecificTimeoutSec.Value;
        }
        else if (CommandTimeoutSec.HasValue)
        {
          result.CommandTimeout = CommandTimeoutSec.Value;
        }
        else
        {
          result.CommandTimeout
            =
            result.CommandTimeout;
        }

      }

      return
        result;
    }

    /// <summary>
    ///    Provides native database specific parameter to support name customization and native type support.
    ///
    ///    Is also extended to support conversion of a text with more than 3000 characters to an actual CLOB type. 
    /// </summary>
    /// <param name="owner">        Global execution state.</param>
    /// <param name="executionOptions">Options to use for SQL statement execution.</param>
    /// <param name="entityField">  Entity field information.</param>
    /// <param name="command">      DBCommand to use in DbParameter creation.</param>
    /// <param name="counter">      Counter value such as a sequence number of the argument in the SqlCommand.</param>
    /// <param name="val">          Value to pass as the parameter.</param>
    /// <param name="existingObjectNames">Names already defined in the DBCommand.</param>
    /// <param name="parameterPostfix">Postfix to use for the parameter name.</param>
    protected override IDbDataParameter CreateParameter(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn entityField, IDbCommand command, string counter, object val, string parameterPostfix, HashSet<string> existingObjectNames)
    {
      var result = command.CreateParameter();

      // The name is prefix, postfix and counter joined without separators. For example, postfix
      // "p" and counter "3" give the prefix followed by "p3".
      string parameterName = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", SqlPrefixParameter, parameterPostfix, counter);

      // Normalising against the names already on the command keeps parameter names unique within
      // it.
      result.ParameterName = DataUtility.NormalizeParameterName(owner, executionOptions, parameterName, existingObjectNames, SqlPrefixParameter, "c");

      switch (entityField.DatabaseDataType)
      {
        case "clob":

          // The cast assumes a "clob" column carries text. The CLOB type is set only for non-empty
          // text; null or empty values keep the default type and become DBNull or an empty string
          // below.
          if (!string.IsNullOrEmpty((string)val))
          {
            OracleAssemblyFacade.SetOracleTypeClob(result);
          }

          break;

        case "blob":

          OracleAssemblyFacade.SetOracleTypeBlob(result);

          break;

        default:

          // Booleans are stored as the single characters Y and N, so true binds "Y" and false
          // binds "N".
          if (val is bool)
          {
            bool @bool = (bool)val;

            result.Value = @bool ? "Y" : "N";
          }
          else if (val is string stringValue
                   &&
                   !string.IsNullOrEmpty(stringValue)
                   &&
                   stringValue.Length > 3000)
          {
            OracleAssemblyFacade.SetOracleTypeClob(result);
          }

          break;

      }

      // Only the boolean branch assigns a value, so every other case, including CLOB and BLOB
      // typed ones, receives the raw value here.
      if (result.Value == null)
      {
        result.Value = val;
      }

      // A null val ends up as DBNull, so the statement binds SQL NULL rather than failing with a
      // missing parameter.
      if (result.Value == null)
      {
        result.Value = DBNull.Value;
      }

      return result;
    }

    /// <summary>
    ///    Provides native database specific parameter, overruled by the one that does not take an original parameter.
    ///
    ///    Is also extended to support conversion of a text with more than 3000 characters to an actual CLOB type. 
    /// </summary>
    /// <param name="owner">        Global execution state.</param>
    /// <param name="executionOptions">Options to use for SQL statement execution.</param>
    /// <param name="command">      DBCommand to use in DbParameter creation.</param>
    /// <param name="originalParameter">Original parameter in case a the parameters have been renamed.</param>
    /// <param name="parameterName">Name to use.</param>
    /// <param name="val">          Value to pass as the parameter.</param>
    /// <param name="existingObjectNames">Names already defined in the DBCommand.</param>
    protected override IDbDataParameter CreateParameter(GlobalState owner, ExecutionOptions executionOptions, IDbCommand command, Parameter originalParameter, string parameterName, object val, HashSet<string> existingObjectNames)
    {
      // Both a source parameter and a name are required, because error reports quote the source
      // parameter's name.
      if (originalParameter == null)
      {
        throw
          new DraritixSystemException(
              owner
            , executionOptions
            , "itgenora026"
            , "Missing parameter.");
      }

      if (string.IsNullOrEmpty(parameterName))
      {
        throw
          new DraritixSystemException(
              owner
            , executionOptions
            , "itgenora027"
            , "Missing counter.");
      }

      var retval = command.CreateParameter();

      retval.ParameterName = DataUtility.NormalizeParameterName(owner, executionOptions, parameterName, existingObjectNames, SqlPrefixParameter, "c");

      // BLOB and CLOB branches only set the Oracle type and leave Value null, so the fallback
      // below assigns the byte array or text itself.
      if (val is byte[])
      {
        try
        {
          OracleAssemblyFacade.SetOracleTypeBlob(retval);
        }
        catch (Exception setOracleTypeBlobProblem)
        {
          throw
            new DraritixSystemException(
                owner
              , executionOptions
              , "itgenora025"
              , "Can not set type of BLOB parameter."
              , exception:
                  setOracleTypeBlobProblem
              , parameterName:
                  originalParameter.Name);
        }
      }
      else if (val is string str)
      {
        try
        {
          // Same 3000-character threshold as the column-based overload. Shorter text falls through
          // and is bound as a plain string by the fallback below.
          if (!string.IsNullOrEmpty(str)
              &&
              str.Length > 3000)
          {
            try
            {
              OracleAssemblyFacade.SetOracleTypeClob(retval);
            }
            catch (Exception setOracleTypeBlobProblem)
            {
              throw
                new DraritixSystemException(
                    owner
                  , executionOptions
                  , "itgenora024"
                  , "Can not set type of BLOB parameter."
                  , exception:
                      setOracleTypeBlobProblem
                  , parameterName:
                      originalParameter.Name);
            }

          }
        }
        catch (Exception se)
        {
          throw
            new DraritixSystemException(
                owner
              , executionOptions
              , "itgenora014"
              , "Can not set value of string parameter."
              , exception:
                  se
              , parameterName:
                  originalParameter.Name);
        }
      }
      else if (val is bool b)
      {
        try
        {
          // Same Y/N mapping as the column-based overload, so both paths store booleans
          // identically.
          retval.Value = (b ? "Y" : "N");
        }
        catch (Exception bex)
        {
          throw
            new DraritixSystemException(
                owner
              , executionOptions
              , "itgenora023"
              , "Can not set value of boolean parameter."
              , exception:
                  bex
              , parameterName:
                  originalParameter.Name);
        }
      }
      else if (val is Guid)
      {
        Guid guid = (Guid)val;

        // Format "N" gives 32 hex digits without hyphens or braces, so the GUID is bound as a
        // 32-character string.
        retval.Value = guid.ToString("N");
      }
      else if (val is ushort)
      {
        ushort @ushort = (ushort)val;

        retval.Value = @ushort;
      }
      else if (val is uint)
      {
        uint @uint = (uint)val;

        retval.Value = @uint;
      }
      else if (val is ulong)
      {
        ulong ulong_ = (ulong)val;

        retval.Value = ulong_;
      }
      else if (val is short)
      {
        short short_ = (short)val;

        retval.Value = short_;
      }
      else if (val is int)
      {
        int int_ = (int)val;

        retval.Value = int_;
      }
      else if (val is long)
      {
        long long_ = (long)val;

        retval.Value = long_;
      }
      else
      {
        try
        {
          retval.Value = val;
        }
        catch (Exception ex)
        {
          throw
            new DraritixSystemException(
                owner
              , executionOptions
              , "itgenora021"
              , "Can not set value of standard parameter."
              , exception:
                  ex
              , parameterName:
                  originalParameter.Name);
        }
      }

      // Reached when a branch only set a type, or when the value itself was null. Keeping this
      // order means the Oracle type is fixed before the value is attached.
      if (retval.Value == null)
      {
        try
        {
          retval.Value = val;
        }
        catch (Exception ex)
        {
          throw
            new DraritixSystemException(
                owner
              , executionOptions
              , "itgenora020"
              , "Can not set value of parameter."
              , exception:
                  ex
              , parameterName:
                  originalParameter.Name);
        }
      }

      // A parameter whose Value is null is treated by ADO.NET as not supplied, so a null input is
      // sent as DBNull to bind SQL NULL.
      if (retval.Value == null)
      {
        try
        {
          retval.Value = DBNull.Value;
        }
        catch (Exception ex)
        {
          throw
            new DraritixSystemException(
                owner
              , executionOptions
              , "itgenora019"
              , "Can not nullify of parameter."
              , exception:
                  ex
              , parameterName:
                  originalParameter.Name);
        }
      }

      return
        retval;
    }

    /// <summary>
    /// Defines additional properties for a data reader.
    /// </summary>
    /// <param name="owner">  Global execution state.</param>
    /// <param name="executionOptions">Options to use for SQL statement execution.</param>
    /// <param name="dataReader">Interface towards the data reader.</param>
    protected override void SetDataReaderProperties(GlobalState owner, ExecutionOptions executionOptions, IDataReader dataReader)
    {
      if (dataReader == null)
      {
        throw
          new DraritixSystemException(
              owner
            , executionOptions
            , "itgenora146"
            , "Missing data reader.");
      }

      // Zero or a negative value leaves the driver's default fetch size unchanged.
      if (DataReaderFetchSizeBytes
          >
          0)
      {
        // The fetch size applies per reader. Larger values trade memory per statement for fewer
        // round trips.
        OracleAssemblyFacade.SetFetchSize(dataReader, DataReaderFetchSizeBytes);
      }
    }

    /// <summary>
    ///   Collect provider specific attributes.
    /// </summary>
    /// <param name="owner">Global execution state.</param>
    /// <param name="executionOptions">Options to use for SQL statement execution.</param>
    /// <param name="sqlExecutionStep">Statement to collect metadata for.</param>
    /// <returns>Known attributes.</returns>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      ProviderAttributes retval = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

      // Defaults to false, so LOB access at a disconnected segment raises the error unless this is
      // switched on.
      retval.Add(
          owner
        , executionOptions
        , new ProviderAttribute<bool>(
              owner
            , executionOptions
            , sqlExecutionStep
            , typeof(OracleProvider)
            , "return-null-on-ora-22288"
            , null
            , "{res:fenladex_pae_return_null_on_ora_22288_desc}"
            , null
            , (_owner, _executionOptions, _sqlExecutionStep) => false
            , GetReturnNullOnOra22288
            , SetReturnNullOnOra22288
            , true
            , true
            , true));

      retval.Add(
          owner
        , executionOptions
        , new ProviderAttribute<bool>(
              owner
            , executionOptions
            , sqlExecutionStep
            , typeof(OracleProvider)
            , "connection-string-statement-cache-size-add"
            , null
            , "{res:fenladex_pae_connection_string_statement_cache_size_add_desc}"
            , null
            , (_owner, _executionOptions, _sqlExecutionStep) => true
            , GetAddStatementCacheSizeToConnectionString
            , SetAddStatementCacheSizeToConnectionString
            , true
            , true
            , true));

      // Defaults to a statement cache of 250 entries. The separate add flag controls whether it is
      // written into the connection string at all.
      retval.Add(
          owner
        , executionOptions
        , new ProviderAttribute<int>(
              owner
            , executionOptions
            , sqlExecutionStep
            , typeof(OracleProvider)
            , "connection-string-statement-cache-size-value"
            , null
            , "{res:fenladex_pae_connection_string_statement_cache_size_value_desc}"
            , null
            , (_owner, _executionOptions, _sqlExecutionStep) => 250
            , GetStatementCacheSizeInConnectionString
            , SetStatementCacheSizeInConnectionString
            , true
            , true
            , true));

      retval.Add(
          owner
        , executionOptions
        , new ProviderAttribute<bool>(
              owner
            , executionOptions
            , sqlExecutionStep
            , typeof(OracleProvider)
            , "connection-string-self-tuning-add"
            , null
            , "{res:fenladex_pae_connection_string_self_tuning_add_desc}"
            , null
            , (_owner, _executionOptions, _sqlExecutionStep) => true
            , GetAddSelfTuningToConnectionString
            , SetAddSelfTuningToConnectionString
            , true
            , true
            , true));

      retval.Add(
          owner
        , executionOptions
        , new ProviderAttribute<bool>(
              owner
            , executionOptions
            , sqlExecutionStep
            , typeof(OracleProvider)
            , "connection-string-self-tuning-value"
            , null
            , "{res:fenladex_pae_connection_string_self_tuning_value_desc}"
            , null
            , (_owner, _executionOptions, _sqlExecutionStep) => true
            , GetSelfTuningValueToConnectionString
            , SetSelfTuningValueToConnectionString
            , true
            , true
            , true));

      // Defaults to 300 seconds and is read and written through the command timeout accessors.
      retval.Add(
          owner
        , executionOptions
        , new ProviderAttribute<int>(
              owner
            , executionOptions
            , sqlExecutionStep
            , typeof(OracleProvider)
            , "bulk-insert-timeout-sec"
            , null
            , "{res:fenladex_pae_bulk_insert_timeout_sec_desc}"
            , null
            , (_owner, _executionOptions, _sqlExecutionStep) => 300
            , GetCommandTimeoutSeconds
            , SetCommandTimeoutSeconds
            , true
            , true
            , true));

      // The default is 5 * 1024 * 1024 = 5,242,880 bytes per round trip.
      retval.Add(
          owner
        , executionOptions
        , new ProviderAttribute<int>(
              owner
            , executionOptions
            , sqlExecutionStep
            , typeof(OracleProvider)
            , "data-reader-fetch-size-bytes"
            , null
            , "Amount of row data in bytes which the database is asked to hand over per round trip. A larger value uses more memory per statement and needs fewer round trips over the network."
            , null
            , (_owner, _executionOptions, _sqlExecutionStep) => 5 * 1024 * 1024
            , GetDataReaderFetchSizeBytes
            , SetDataReaderFetchSizeBytes
            , true
            , true
            , true));

      // Defaults to 30 seconds.
      retval.Add(
          owner
        , executionOptions
        , new ProviderAttribute<int>(
              owner
            , executionOptions
            , sqlExecutionStep
            , typeof(OracleProvider)
            , "ddl-lock-timeout-sec"
            , null
            , "{res:fenladex_pae_ddl_lock_timeout_sec_desc}"
            , null
            , (_owner, _executionOptions, _sqlExecutionStep) => 30
            , GetDdlLockTimeoutSec
            , SetDdlLockTimeoutSec
            , true
            , true
            , true));

      return retval;
    }

    /// <summary>
    /// Maps Oracle logon exceptions to a logon message code; otherwise defers to the base classification.
    /// </summary>
    /// <param name="owner">              Global execution state.</param>
    /// <param name="executionOptions">Options to use for SQL statement execution.</param>
    /// <param name="ex">         Exception raised by the logon attempt.</param>
    /// <param name="messageCode">Logon error code.</param>
    /// <param name="messageText">Message text, taken from <see cref="Exception.Message"/> when recognised.</param>
    /// <returns><c>true</c> when the exception was recognised as a logon failure.</returns>
    protected override bool TryClassifyLogOnException(
        GlobalState owner
      , ExecutionOptions executionOptions
      , Exception ex
      , out string messageCode
      , out string messageText)
    {
      // Recognised Oracle logon errors report the exception's own message. Anything else goes to
      // the generic classification of the base class.
      if (OracleErrorUtility.TryGetLogOnMessageCode(ex, out messageCode))
      {
        messageText = ex.Message;
        return true;
      }

      return base.TryClassifyLogOnException(
          owner
        , executionOptions
        , ex
        , out messageCode
        , out messageText);
    }

    /// <summary>
    /// Determines whether an Oracle exception indicates that the application logon was lost.
    /// </summary>
    /// <param name="owner">              Global execution state.</param>
    /// <param name="executionOptions">Options to use for SQL statement execution.</param>
    /// <param name="ex">         Exception raised by the data access.</param>
    /// <returns><c>true</c> when the exception indicates a lost logon.</returns>
    protected override bool ExceptionIndicatesLostApplicationLogOn(
        GlobalState owner
      , ExecutionOptions executionOptions
      , Exception ex)
    {
      // Only the Oracle-specific error check decides this. The base implementation is not
      // consulted.
      return OracleErrorUtility.ExceptionIndicatesLostApplicationLogOn(ex);
    }

    /// <summary>
    ///   After pooled logon, enables <c>DBMS_OUTPUT</c> buffering on an open session.
    /// </summary>
    public override bool OnAfterPooledConnectionLogin(
        GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , IConnection connection)
    {
      var command = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);
      // Buffering is enabled only on a session that is actually open. A closed or missing
      // connection skips straight to the base handling.
      if (command
        !=
        null
        &&
        command.State == ConnectionState.Open)
      {
        using (var dbmsOneCommand = command.CreateCommand())
        {
          // A NULL buffer size asks DBMS_OUTPUT for an unbounded buffer, so long output is not cut
          // off by a size limit. The leading marker identifies the statement in traces.
          dbmsOneCommand.CommandText = "/* itgenora811 */ begin dbms_output.enable(buffer_size => NULL); end;";
          dbmsOneCommand.CommandType = CommandType.Text;

          // The session I/O scope records the call in execution statistics. It is completed
          // exactly once on each path.
          using (var sessionIO = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", dbmsOneCommand.CommandText, (string) null, (ObjectDefinition) null, "Session environment",
                   (ParameterList) null, (ExecutionStatistics) null, (string) null))
          {
            try
            {
              dbmsOneCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
              // The failure is recorded with its messages and code before the original exception
              // is rethrown unchanged.
              sessionIO.Complete(owner, executionOptions, false, ex.GetAllMessages(owner, executionOptions), ex.GetMessageCode(owner, executionOptions, "itgenora811"), 0L, 1);
              throw;
            }

            // Success is recorded with zero rows and one call, and only when ExecuteNonQuery did
            // not throw.
            sessionIO.Complete(owner, executionOptions, true, null, null, 0L, 1);
          }
        }
      }

      // The base handling runs after buffering is enabled, and its result is what the caller
      // receives.
      return base.OnAfterPooledConnectionLogin(owner, executionOptions, sqlExecutionStep, connection);
    }

    private static object ParseEnumValue(object dependencyObjectInstance, string fullyQualifiedTypeName, string name)
    {
      // The enum type is looked up in the same assembly as the given instance's type. A missing
      // type throws InvalidOperationException, and Enum.Parse throws for a name that is not
      // defined.
      return Enum.Parse(dependencyObjectInstance.GetType().Assembly.GetType(fullyQualifiedTypeName) ?? throw new InvalidOperationException($"Type '{fullyQualifiedTypeName}' not found in the Oracle.DataAccess.Client assembly."), name);
    }

    /// <summary>
    ///   After a command, schedules draining of the <c>DBMS_OUTPUT</c> buffer when handlers for written output are registered.
    /// </summary>
    /// <param name="owner">        Global execution state.</param>
    /// <param name="executionOptions">Options to use for SQL statement execution.</param>
    /// <param name="command">      Command that was executed.</param>
    public override void OnAfterCommand(GlobalState owner, ExecutionOptions executionOptions, IDbCommand command)
    {
      // Base processing comes first, so the buffer is drained only after the shared after-command
      // steps.
      base.OnAfterCommand(owner, executionOptions, command);

      // Without registered output handlers no drain is scheduled, which avoids an extra round trip
      // per command.
      if (!Manager.HasDbmsOutputWrittenHandlers(owner, executionOptions))
      {
        return;
      }

      ScheduleDbmsOutputDrain(owner, executionOptions, command);
    }
  }
}

using System;
using System.Data;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Principal;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Oracle;
using Draritix.Data.Query;

using Oracle.ManagedDataAccess.Client;

namespace Draritix.Data.Windows.Providers.OracleManaged
{
  /// <summary>
  /// Driver for the Oracle database via <see href="https://www.nuget.org/packages/Oracle.ManagedDataAccess"/>.
  /// </summary>
  public partial class OracleManagedProvider
    : AnsiSqlProviderBaseAutoResolve
  {
    /// <summary>
    /// Run before a connection closes.
    /// </summary>
    /// <param name="owner">Administration of a single, to the executing administration owning, connection administration.</param>
    /// <param name="executionOptions">Modifications to the execution, allowing customization of result and performance.</param>
    /// <param name="sqlExecutionStep">Step in execution for which the step context is required.</param>
    /// <param name="connection">Abstract database connection.</param>
    public override void OnBeforeClose(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
    {
      // The base close logic runs before the handler is detached. Any message raised during that
      // logic is still registered.
      base.OnBeforeClose(owner, executionOptions, sqlExecutionStep, connection);

      // Unsubscribes the handler that OnAfterPooledConnectionLogin adds, so each subscription is
      // paired with a removal. A connection that is not an OracleConnection is left untouched.
      if (connection.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep) is OracleConnection oracleConnection)
      {
        oracleConnection.InfoMessage -= OnInfoMessage;
      }
    } // OnBeforeClose

    /// <summary>
    /// Runs before executing a command before executing a pooled connection for a login.    
    /// </summary>
    /// <param name="owner">Administration of a single, to the executing administration owning, connection administration.</param>
    /// <param name="executionOptions">Model part which is related to the driver being used as provider. The provider is the layer which sends the Sql statement to the database by combining the model with its abilities like pagination.</param>
    /// <param name="sqlExecutionStep">Step in execution for which the step context is required.</param>
    /// <param name="connection">Previously opened, pooled connection.</param>
    public override bool OnAfterPooledConnectionLogin(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
    {
      if (connection.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep) is OracleConnection oracleConnection)
      {
        // Module and action identify the session while it is being initialised. They remain set
        // after this method returns, because nothing here resets them.
        oracleConnection.ModuleName = @"OnAfterLogin";
        oracleConnection.ActionName = @"init";

        string clientInfo = null;

        if (SetClientIdAsDraritixSessionId)
        {
          UserInformation userInformation = GetUserInformation(owner, executionOptions);

          // If no user information is available, the null-conditional yields null. String
          // concatenation treats null as empty, so the value still starts with "@bribetra:" followed by
          // the session id.
          clientInfo = userInformation?.FullNameAndCompany + @"@bribetra:" + Manager.SessionId;
        }

        // This runs after the session id branch. When both flags are set, the application name
        // overwrites the user and session value.
        if (SetClientInfoAsDraritixApplication)
        {
          clientInfo = Application.GetApplicationNameWithVersion(owner, executionOptions);
        }

        // Oracle limits the client information to 64 characters.
        clientInfo = clientInfo?.CutOutWithEllipsis(64);

        // When neither flag is set, clientInfo stays null and is assigned as null.
        oracleConnection.ClientInfo = clientInfo;

        // Subscribed before the two session commands below, so messages raised by them already
        // reach RegisterDatabaseMessage.
        oracleConnection.InfoMessage += OnInfoMessage;

        // The timeout is an int interpolated as text, so no quoting is needed. The "itgenora810"
        // tag in the statement matches the code passed to GetMessageCode below. This lets a logged
        // statement be tied to its error code.
        string ddlLockTimeoutCommandText =
            $@"/* itgenora810 */ alter session set ddl_lock_timeout={DdlLockTimeoutSec}"; ;

        using (OracleCommand command = oracleConnection.CreateCommand())
        {
          command.CommandText = ddlLockTimeoutCommandText;
          command.CommandType = CommandType.Text;

          // Each session command runs inside its own IO scope so that it is logged with its text
          // and outcome like any other statement.
          using (SessionIOScope io =
            BeginSessionIO(
              owner, executionOptions, sqlExecutionStep
              , "READ"
              , command.CommandText
              , null // design
              , null // list
              , "Session environment"
              , null // parameter list
              , null // statistics
              , null // DML type
              )
          )
          {
            // On failure the scope is completed as unsuccessful, and the exception is rethrown so
            // the login itself fails. In that case the dbms_output command below never runs.
            try
            {
              command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
              io.Complete(
                owner, executionOptions
                , false
                , ex.GetAllMessages(
                    owner, executionOptions
                    , false
                    , null
                    , true
                    , true, true, true
                    ), ex.GetMessageCode(owner, executionOptions, "itgenora810")
                , 0
                , 1
              );

              throw;
            }

            // Reached only when ExecuteNonQuery succeeded, so Complete is called exactly once per
            // scope.
            io.Complete(
              owner, executionOptions
              , true
              , null
              , null
              , 0
              , 1
            );
          }
        }

        // A NULL buffer_size asks dbms_output for an unlimited buffer, so large server output is
        // not cut off. This runs only after the DDL lock timeout was set successfully.
        string enableDbmsOutputCommandText =
          $@"/* itgenora811 */ begin dbms_output.enable(buffer_size => NULL); end;";

        using (OracleCommand command = oracleConnection.CreateCommand())
        {
          command.CommandText = enableDbmsOutputCommandText;
          command.CommandType = CommandType.Text;

          using (SessionIOScope io =
            BeginSessionIO(
              owner, executionOptions, sqlExecutionStep
              , "READ"
              , command.CommandText
              , null // design
              , null // list
              , "Session environment"
              , null // parameter list
              , null // statistics
              , null // DML type
              )
          )
          {
            try
            {
              command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
              io.Complete(
                owner, executionOptions
                , false
                , ex.GetAllMessages(
                    owner, executionOptions
                    , false
                    , null
                    , true
                    , true, true, true
                    ), ex.GetMessageCode(owner, executionOptions, "itgenora811")
                , 0
                , 1
              );

              throw;
            }

            io.Complete(
              owner, executionOptions
              , true
              , null
              , null
              , 0
              , 1
            );
          }
        }
      }

      // The base hook runs for every connection, including ones that are not an OracleConnection,
      // and its result is returned unchanged.
      return base.OnAfterPooledConnectionLogin(owner, executionOptions, sqlExecutionStep, connection);
    } // OnAfterPooledConnectionLogin

    /// <summary>
    /// Event in which a message is raised by the database indendent of the result of a procedure.
    /// </summary>
    private void OnInfoMessage(object sender, OracleInfoMessageEventArgs e)
    {
      // The event carries no execution context. The message is therefore registered with
      // autoGlobalState and defaultExecutionOptions instead of the state of the command that
      // caused it.
      if (e != null)
      {
        DatabaseMessage databaseMessage =
          new DatabaseMessage(autoGlobalState, defaultExecutionOptions, DatabaseMessageType.Notification, e.Source, null, e.Message);

        RegisterDatabaseMessage(autoGlobalState, defaultExecutionOptions, databaseMessage);
      }
    } // OnInfoMessage

    /// <summary>
    /// Number of bytes of row data the database is asked to hand over per round trip.
    /// </summary>
    public int DataReaderFetchSizeBytes
    {
      get
      {
        return dataReaderFetchSizeBytes;
      }
      private set
      {
        dataReaderFetchSizeBytes = value;
      }
    }

    /// <summary>
    /// Whether to return null on ORA-22288.
    /// </summary>
    public bool ReturnNullOnOra22288
    {
      get
      {
        // The three flags are stored in the reservedFlag fields. They are changed only through the
        // private setters, which the attribute setters below presumably use.
        return reservedFlagOne;
      }
      private set
      {
        reservedFlagOne = value;
      }
    }

    /// <summary>
    /// Whether to set the client information (V$SESSION.CLIENT_INFO) as the user and Draritix session identifier.
    /// </summary>
    public bool SetClientIdAsDraritixSessionId
    {
      get
      {
        return reservedFlagTwo;
      }
      private set
      {
        reservedFlagTwo = value;
      }
    }

    /// <summary>
    /// Whether to set the client information (V$SESSION.CLIENT_INFO) as the Draritix application.
    /// </summary>
    public bool SetClientInfoAsDraritixApplication
    {
      get
      {
        return reservedFlagThree;
      }
      private set
      {
        reservedFlagThree = value;
      }
    }

    /// <summary>
    /// Get driver technical configuration settings.
    /// </summary>
    /// <param name="owner">Administration of a single, to the executing administration owning, connection administration.</param>
    /// <param name="executionOptions">Modifications to the execution, allowing customization of result and performance.</param>
    /// <param name="sqlExecutionStep">Step in execution for which the step context is required.</param>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // The base attributes are collected first and the Oracle settings are appended to them. The
      // lambdas supply the defaults: bulk insert timeout 300 s, statement cache size 250, DDL lock
      // timeout 30 s, all boolean flags true except return-null-on-ora-22288, which defaults to
      // false.
      ProviderAttributes providerAttributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

      providerAttributes
        .Add(owner, executionOptions,
          new ProviderAttribute<int>(
            owner, executionOptions, sqlExecutionStep,
            typeof (OracleManagedProvider),
            @"bulk-insert-timeout-sec", null, "{res:fenladex_pae_bulk_insert_timeout_sec_desc}", null,
            (GlobalState gsOwner, ExecutionOptions emExecutionOptions, SqlExecutionStep _sqlExecutionStep) =>
              300,
            GetBulkCopyTimeoutSeconds, // getter
            SetBulkCopyTimeoutSeconds // setter
          )
        );

      providerAttributes
        .Add(owner, executionOptions,
          new ProviderAttribute<bool>(
            owner, executionOptions, sqlExecutionStep,
            typeof(OracleManagedProvider),
            @"client-id-as-draritix-session-id", null, "{res:fenladex_pae_client_id_as_draritix_session_id_desc}", null,
            (GlobalState gsOwner, ExecutionOptions emExecutionOptions, SqlExecutionStep _sqlExecutionStep) =>
              true,
            GetClientIdAsSessionId, // getter
            SetClientIdAsSessionId // setter
          )
        );

      providerAttributes
        .Add(owner, executionOptions,
          new ProviderAttribute<bool>(
            owner, executionOptions, sqlExecutionStep,
            typeof(OracleManagedProvider),
            @"client-info-as-draritix-application", null, "{res:fenladex_pae_client_info_as_draritix_application_desc}", null,
            (GlobalState gsOwner, ExecutionOptions emExecutionOptions, SqlExecutionStep _sqlExecutionStep) =>
              true,
            GetClientInfoAsApplication, // getter
            SetClientInfoAsApplication // setter
          )
        );

      providerAttributes
        .Add(owner, executionOptions,
          new ProviderAttribute<bool>(
            owner, executionOptions, sqlExecutionStep,
            typeof(OracleManagedProvider),
            @"connection-string-self-tuning-add", null, "{res:fenladex_pae_connection_string_self_tuning_add_desc}", null,
            (GlobalState gsOwner, ExecutionOptions emExecutionOptions, SqlExecutionStep _sqlExecutionStep) =>
              true,
            GetAddSelfTuningToConnectionString, // getter
            SetAddSelfTuningToConnectionString // setter
          )
        );

      providerAttributes
        .Add(owner, executionOptions,
          new ProviderAttribute<bool>(
            owner, executionOptions, sqlExecutionStep,
            typeof(OracleManagedProvider),
            @"connection-string-self-tuning-value", null, "{res:fenladex_pae_connection_string_self_tuning_value_desc}", null,
            (GlobalState gsOwner, ExecutionOptions emExecutionOptions, SqlExecutionStep _sqlExecutionStep) =>
              true,
            GetSelfTuningValueToConnectionString, // getter
            SetSelfTuningValueToConnectionString // setter
          )
        );

      providerAttributes
        .Add(owner, executionOptions,
          new ProviderAttribute<bool>(
            owner, executionOptions, sqlExecutionStep,
            typeof(OracleManagedProvider),
            @"connection-string-statement-cache-size-add", null, "{res:fenladex_pae_connection_string_statement_cache_size_add_desc}", null,
            (GlobalState gsOwner, ExecutionOptions emExecutionOptions, SqlExecutionStep _sqlExecutionStep) =>
              true,
            GetAddStatementCacheSizeToConnectionString, // getter
            SetAddStatementCacheSizeToConnectionString // setter
          )
        );

      providerAttributes
        .Add(owner, executionOptions,
          new ProviderAttribute<int>(
            owner, executionOptions, sqlExecutionStep,
            typeof(OracleManagedProvider),
            @"connection-string-statement-cache-size-value", null, "{res:fenladex_pae_connection_string_statement_cache_size_value_desc}", null,
            (GlobalState gsOwner, ExecutionOptions emExecutionOptions, SqlExecutionStep _sqlExecutionStep) =>
              250,
            GetStatementCacheSizeInConnectionString, // getter
            SetStatementCacheSizeInConnectionString // setter
          )
        );

      // Default fetch size is 5 * 1024 * 1024 = 5,242,880 bytes per round trip.
      providerAttributes
        .Add(owner, executionOptions,
          new ProviderAttribute<int>(
            owner, executionOptions, sqlExecutionStep,
            typeof(OracleManagedProvider),
            @"data-reader-fetch-size-bytes", null, @"Amount of row data in bytes which the database is asked to hand over per round trip. A larger value uses more memory per statement and needs fewer round trips over the network.", null,
            (GlobalState gsOwner, ExecutionOptions emExecutionOptions, SqlExecutionStep _sqlExecutionStep) =>
              5 * 1024 * 1024
            ,
            GetDataReaderFetchSizeBytes, // getter
            SetDataReaderFetchSizeBytes // setter
          )
        );

      // This value is the DdlLockTimeoutSec inserted into the alter session statement after each
      // pooled login.
      providerAttributes
        .Add(owner, executionOptions,
          new ProviderAttribute<int>(
            owner, executionOptions, sqlExecutionStep,
            typeof(OracleManagedProvider),
            @"ddl-lock-timeout-sec", null, "{res:fenladex_pae_ddl_lock_timeout_sec_desc}", null,
            (GlobalState gsOwner, ExecutionOptions emExecutionOptions, SqlExecutionStep _sqlExecutionStep) =>
              30,
            GetDdlLockTimeoutSec, // getter
            SetDdlLockTimeoutSec // setter
          )
        );

      providerAttributes
        .Add(owner, executionOptions,
          new ProviderAttribute<bool>(
            owner, executionOptions, sqlExecutionStep,
            typeof(OracleManagedProvider),
            @"return-null-on-ora-22288", null, "{res:fenladex_pae_return_null_on_ora_22288_desc}", null,
            (GlobalState gsOwner, ExecutionOptions emExecutionOptions, SqlExecutionStep _sqlExecutionStep) =>
              false,
            GetReturnNullOnOra22288, // getter
            SetReturnNullOnOra22288 // setter
          )
        );

      return providerAttributes;
    } // GetProviderAttributes

    /// <summary>
    /// Determines whether a retry must be done in the specified connection after a certain error.
    /// </summary>
    /// <param name="owner">Administration of a single, to the executing administration owning, connection administration.</param>
    /// <param name="executionOptions">Model part which is related to the driver being used as provider. The provider is the layer which sends the Sql statement to the database by combining the model with its abilities like pagination.</param>
    /// <param name="sqlExecutionStep">Step in execution for which the step context is required.</param>
    /// <param name="connection">Abstract database connection.</param>
    /// <param name="ex">Exception thrown from the executed database commands.</param>
    /// <param name="defaultMessageCode">Default error code for the provider's database.</param>
    /// <param name="convertedException">Write-only after this function has returned, normally the same value as the provided exception with optionally a class update.</param>
    protected override bool MustRetryOnException(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ref Connection connection, Exception ex, string defaultMessageCode, out Exception convertedException)
    {
      // The order of checks matters. Recovering a lost application log on wins over every other
      // classification, and a partially installed database is never retried even if its message
      // also looks like a connection loss.
      if (MustRetryToRecoverApplicationLogOn(owner, executionOptions, connection, ex))
      {
        convertedException=ex;
        return true;
      }

      // This check always returns false, so such an error is never retried.
      if (OracleErrorUtility.MessageIndicatesPartiallyInstalledDatabase(ex.Message))
      {
        // The listed tools receive the original exception. All other applications get a
        // DraritixSqlException built from the parsed Oracle message, with the original kept as
        // inner exception.
        if (Application.GetMyApp(owner, executionOptions) == Application.DraritixProducerQueryTool
          || Application.GetMyApp(owner, executionOptions) == Application.DraritixProducerDataLoader
          || Application.GetMyApp(owner, executionOptions) == Application.ObtaRelHubWindows
          || Application.GetMyApp(owner, executionOptions) == Application.ObtaRelHubCore
          )
        {
          convertedException = ex;
        }
        else
        {
          var (messageText, messageCode, numberString) = OracleErrorUtility.GetMessageCode(owner, executionOptions, ex);

          convertedException =
            new DraritixSqlException(
              owner, executionOptions,
              messageText,
              messageCode,
              numberString,
              null, null, ex
            );
        }

        return false;
      }

      // A lost connection is retried with the exception passed on unchanged. Anything not matched
      // here is left to the base class.
      if (IsConnectionLoss(ex))
      {
        convertedException = ex;
        return true;
      }

      return base.MustRetryOnException(owner, executionOptions, sqlExecutionStep, ref connection, ex, defaultMessageCode, out convertedException);
    } // MustRetryOnException

    /// <summary>
    /// Classifies the reason for a failing try-renew/new application log on.
    /// </summary>
    /// <param name="owner">Administration of a single, to the executing administration owning, connection administration.</param>
    /// <param name="executionOptions">Model part which is related to the driver being used as provider. The provider is the layer which sends the Sql statement to the database by combining the model with its abilities like pagination.</param>
    /// <param name="ex">Exception thrown from the executed database commands.</param>
    /// <param name="messageCode">Message code for the log on exception.</param>
    /// <param name="messageText">Message text for the log on exception.</param>
    protected override bool TryClassifyLogOnException(
      GlobalState owner, ExecutionOptions executionOptions, Exception ex, out string messageCode, out string messageText)
    {
      // Only Oracle log on errors are classified here, with the exception's own message as text.
      // Other errors fall through to the base class.
      if (OracleErrorUtility.TryGetLogOnMessageCode(ex, out messageCode))
      {
        messageText = ex.Message;
        return true;
      }

      return base.TryClassifyLogOnException(owner, executionOptions, ex, out messageCode, out messageText);
    } // TryClassifyLogOnException

    /// <summary>
    /// Whether an exception shows that a session's log on is lost.
    /// </summary>
    protected override bool ExceptionIndicatesLostApplicationLogOn(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
    {
      // The decision is left entirely to OracleErrorUtility. The owner and options are not used.
      return OracleErrorUtility.ExceptionIndicatesLostApplicationLogOn(ex);
    } // ExceptionIndicatesLostApplicationLogOn

    /// <summary>
    /// Whether an exception or one of its inner exceptions shows that the connection itself is lost.
    /// </summary>
    private static bool IsConnectionLoss(Exception ex)
    {
      // The error number is checked only for an OracleException, while the message text is checked
      // for any exception type.
      if (ex is OracleException oracleException && OracleErrorUtility.IsConnectionLossErrorNumber(oracleException.Number))
      {
        return true;
      }

      if (OracleErrorUtility.MessageIndicatesConnectionLoss(ex.Message))
      {
        return true;
      }

      // Recurses along the InnerException chain. It stops with false at the first exception
      // without an inner one, so a wrapped Oracle error deep in the chain is still found.
      return ex.InnerException != null && IsConnectionLoss(ex.InnerException);
    } // IsConnectionLoss

    /// <summary>
    /// Build a statement which delivers rows 'startIndex' (1-based, first row with 1) up to 'startIndex' + 'maxRowCount' (exclusive).
    /// </summary>
    /// <param name="owner">Administration of a single, to the executing administration owning, connection administration.</param>
    /// <param name="executionOptions">Model part which is related to the driver being used as provider. The provider is the layer which sends the Sql statement to the database by combining the model with its abilities like pagination.</param>
    /// <param name="sqlStatement">SQL statement which must deliver BuildPassthroughPagedStatement with anonymous parameters in a UTF-8 readable format with '?' as anonymous place haolders.</param>
    /// <param name="startIndex">Zero-based first requested row.</param>
    /// <param name="maxRowCount">Number of rows requested.</param>
    /// <returns>Tuple: sqlPagedStatement, parameterList, nameQuotes.. For unsupported pagination the function provides 'null'.</returns>
    public override (string, ParameterList, string)? BuildPassthroughPagedStatement(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement, long startIndex, long maxRowCount)
    {
      // Paging is delegated to the shared Oracle utility, together with this provider's
      // SqlPrefixParameter, so both Oracle drivers produce the same paged SQL.
      return OracleProviderUtility.BuildPassthroughPagedStatement(owner, executionOptions, SqlPrefixParameter, sqlStatement, startIndex, maxRowCount);
    } // BuildPassthroughPagedStatement
  } // class OracleManagedProvider
} // namespace

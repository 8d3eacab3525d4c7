#nullable enable

using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.AdoNet.Helpers;

namespace Draritix.Data
{
    /// <summary>
    /// Represents a SQL statement or stored procedure to execute against a data source.
    /// </summary>
    public class DraritixCommand : DbCommand
    {
        #region Fields

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly DbParameterCollection _dbParameters = new DraritixParameterCollection();

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DbConnection? _connection;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string? _commandText;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _commmandTimeout;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CommandType _commandType;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DbTransaction? _transaction;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private UpdateRowSource _updatedRowSource;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _designTimeVisible;

        #endregion Fields

        /// <summary>
        /// As in the factory, type initialization sets up the engine before any command can
        /// execute, even when the command is created directly rather than through the factory.
        /// </summary>
        static DraritixCommand()
        {
            GlobalState globalState = GlobalState.FromBootState();
            ExecutionOptions options = ExecutionOptions.GetDefaultExecutionOptions(globalState, AssemblyHolder.LoadedAssembly);

            InternalHelper.EnsureInitialized(globalState, options);
        }

        /// <summary>
        /// Initializes a new instance of the Draritix.Data.DraritixCommand class.
        /// </summary>
        public DraritixCommand()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Draritix.Data.DraritixCommand class with the specified connection.
        /// </summary>
        /// <param name="connection">An Draritix.Data.DraritixConnection object that represents the connection to the data source.</param>
        public DraritixCommand(DraritixConnection connection)
        {
            GlobalState globalState  = GlobalState.ForAuto();
            ExecutionOptions options = ExecutionOptions.Current;

            try
            {
                // The connection is stored through the Connection property, which goes through the
                // DbConnection override; any failure is rethrown as a database exception.
                Connection = (DbConnection)connection;
            }
            catch (Exception exception)
            {
                this.ThrowDbException(globalState, options, exception);

                throw;
            }
        }

        /// <summary>
        /// This cast assumes the assigned connection is a DraritixConnection. A null connection or
        /// another DbConnection type throws here, and the execute methods convert that into a
        /// database exception.
        /// </summary>
        private DraritixConnection CurrentConnection => ((DraritixConnection)Connection!);

        /// <summary>
        /// Gets or sets the <see cref="DbConnection" /> used by this instance.
        /// </summary>
        /// <value>The connection to the data source.</value>
        protected override DbConnection? DbConnection
        {
            get => _connection;
            set => _connection = value;
        }

        /// <summary>
        /// Gets or sets the text command to run against the data source.
        /// </summary>
        /// <value>The text command to execute.</value>
        public override string? CommandText
        {
            get => _commandText;
            set => _commandText = value;
        }

        /// <summary>
        /// Gets or sets the wait time before terminating the attempt to execute a command and generating an error.
        /// </summary>
        /// <value>The time in seconds to wait for the command to execute.</value>
        public override int CommandTimeout
        {
            get => _commmandTimeout;
            set => _commmandTimeout = value;
        }

        /// <summary>
        /// Gets or sets a value indicating how the <see cref="CommandText" /> property is to be interpreted.
        /// </summary>
        /// <value>One of the <see cref="CommandType" /> values.</value>
        public override CommandType CommandType
        {
            get => _commandType;
            set => _commandType = value;
        }

        /// <summary>
        /// Gets the collection of <see cref="DbParameter" /> objects.
        /// </summary>
        /// <value>The parameters of the SQL statement or stored procedure.</value>
        protected override DbParameterCollection DbParameterCollection => _dbParameters;

        /// <summary>
        /// Gets or sets the <see cref="DbTransaction" /> within which this <see cref="DbCommand" /> object executes.
        /// </summary>
        /// <value>The transaction within which a DbCommand object of a .NET Framework data provider executes. The default value is a null reference (Nothing in Visual Basic).</value>
        protected override DbTransaction? DbTransaction
        {
            get => _transaction;
            set => _transaction = value;
        }

        /// <summary>
        /// Gets or sets how command results are applied to the DataRow when used by the Update method of a DbDataAdapter.
        /// </summary>
        /// <value>One of the <see cref="UpdateRowSource" /> values.</value>
        public override UpdateRowSource UpdatedRowSource
        {
            get => _updatedRowSource;
            set => _updatedRowSource = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the command object should be visible in a customized interface control.
        /// </summary>
        /// <value><c>true</c> if the command object should be visible in a control; otherwise <c>false</c>. The default is <c>false</c>.</value>
        public override bool DesignTimeVisible
        {
            get => _designTimeVisible;
            set => _designTimeVisible = value;
        }

        /// <summary>
        /// Attempts to cancel the execution of an <see cref="DbCommand" />.
        /// </summary>
        public override void Cancel()
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="DbParameter" /> object.
        /// </summary>
        /// <returns>A <see cref="DbParameter" /> object.</returns>
        protected override DbParameter CreateDbParameter()
        {
            return new DraritixParameter();
        }

        /// <summary>
        /// Releases the resources used by the command.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Executes a command with no results against a data source.
        /// </summary>
        /// <returns>The number of rows affected by the command.</returns>
        public override int ExecuteNonQuery()
        {
            ExecutionOptions options = ExecutionOptions.Current;

            GlobalState globalState = GlobalState.ForAuto();

            if (InternalTrace.TraceEnabled)
            {
                InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Entry);
            }

            try
            {
                string        sql        = ValidCommandText(globalState, options);
                ParameterList parameters = ProjectParameters(globalState, options, Parameters);

                // The engine reports the affected-row count as a long.
                long rowsAffected = CurrentConnection.DataContext.ConnectionManager.PassthroughSqlAction(globalState, options, sql, parameters, null, null);

                // ADO.NET returns an int, so counts above int.MaxValue are clamped rather than
                // wrapped: a count of 3,000,000,000 is returned as 2147483647.
                if (rowsAffected > int.MaxValue)
                {
                    return int.MaxValue;
                }

                return (int)rowsAffected;
            }
            catch (Exception exception)
            {
                this.ThrowDbException(globalState, options, exception);

                throw;
            }
            finally
            {
                if (InternalTrace.TraceEnabled)
                {
                    InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Exit);
                }
            }
        }

        /// <summary>
        /// Executes the command text against the connection.
        /// </summary>
        /// <param name="behavior">An instance of <see cref="CommandBehavior" />.</param>
        /// <returns>An <see cref="DbDataReader" />.</returns>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            GlobalState globalState  = GlobalState.ForAuto();
            ExecutionOptions options = ExecutionOptions.Current;

            if (InternalTrace.TraceEnabled)
            {
                InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Entry);
            }

            try
            {
                string        sql        = ValidCommandText(globalState, options);
                ParameterList parameters = ProjectParameters(globalState, options, Parameters);

                // The execute methods never consult CommandBehavior, the command timeout or the
                // transaction; they run through the engine's passthrough calls on the connection's
                // data context.
                var result = CurrentConnection.DataContext.ConnectionManager.PassthroughSqlActionTableYield(globalState, options, sql, parameters);

                // The reader takes the same state and options, so the rows it reads later are tied
                // to this call's context.
                return new ObtaRelReader(globalState, options, result);
            }
            catch (Exception exception)
            {
                this.ThrowDbException(globalState, options, exception);

                throw;
            }
            finally
            {
                if (InternalTrace.TraceEnabled)
                {
                    InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Exit);
                }
            }
        }

        /// <summary>
        /// Executes the query, and returns the first column of the first row in the result set returned by the query. All other columns and rows are ignored.
        /// </summary>
        /// <returns>The first column of the first row in the result set.</returns>
        public override object? ExecuteScalar()
        {
            ExecutionOptions options = ExecutionOptions.Current;

            GlobalState globalState = GlobalState.ForAuto();

            if (InternalTrace.TraceEnabled)
            {
                InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Entry);
            }

            try
            {
                string        sql        = ValidCommandText(globalState, options);
                ParameterList parameters = ProjectParameters(globalState, options, Parameters);

                return CurrentConnection.DataContext.ConnectionManager.PassthroughSqlActionScalar(globalState, options, sql, parameters, null, null);
            }
            catch (Exception exception)
            {
                this.ThrowDbException(globalState, options, exception);

                throw;
            }
            finally
            {
                if (InternalTrace.TraceEnabled)
                {
                    InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Exit);
                }
            }
        }

        /// <summary>
        /// Creates a prepared version of the command on an instance of <see cref="DbCommand" />.
        /// </summary>
        public override void Prepare()
        {
        }

        /// <summary>
        /// Throws the exception as a <see cref="DbException" />, with the details of the connection.
        /// </summary>
        private void ThrowDbException(GlobalState globalState, ExecutionOptions options, Exception exception)
        {
            (_connection as DraritixConnection)?.AddConnectionDetailsToException(globalState, options, exception);

            DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, exception, nameof(DraritixCommand));
        }

        [Localizable(false)]
        private string ValidCommandText(GlobalState globalState, ExecutionOptions options)
        {
            // Text is sent as it is, and TableDirect becomes a "table" statement built from the
            // name (for example, Orders becomes "table Orders"). StoredProcedure is rejected with
            // an UnsupportedFeature error, and any other value is treated as plain text.
            return CommandType switch
            {
                CommandType.Text        => CommandText!,
                CommandType.TableDirect => $"table {CommandText}",
                CommandType.StoredProcedure => throw new DraritixSqlException(
                    globalState,
                    options,
                    "UnsupportedFeature",
                    StringifyFormat.FormatSafe(
                        DataContext.Current.ConnectionManager.GetTranslationOfKey(globalState, options, "Unsupported command type: {0}"),
                        CommandType)),
                _ => CommandText!
            };
        }

        private ParameterList ProjectParameters(
            GlobalState           globalState,
            ExecutionOptions options,
            DbParameterCollection parameters)
        {
            // A shared empty-collection marker short-circuits to a shared parameter list, so the
            // common no-parameter path skips building a list.
            if (ReferenceEquals(parameters, DbParameterCollectionHolder.Collection))
            {
                return ParameterListHolder.Parameters;
            }

            // The list is pre-sized to the parameter count, and the parameters are added in
            // collection order.
            ParameterList result = new ParameterList(parameters.Count);

            foreach (DbParameter parameter in parameters)
            {
                object value = parameter.Value;
                // Each ADO.NET DbType is mapped to the engine's .NET type name, so typed values
                // are passed through with their declared types. A DbType the mapper cannot handle
                // fails here, before the SQL runs.
                string dataType =
                    DotnetDataType.GetDotnetDataTypeFromAdoNetType(globalState, options, parameter.DbType);

                result.Add(
                    globalState,
                    options,
                    parameter.ParameterName,
                    dataType,
                    value);
            }

            return result;
        }
    }
}

// Stand-in for the Oracle driver for .NET Framework (Oracle.ManagedDataAccess.Client and .Types): the ADO.NET shapes that
// 030's Oracle managed provider calls, over the framework's base classes, and Oracle's decimal over System.Decimal. No
// Oracle server and no wire protocol stand behind it: opening a connection fails with an OracleException, as a driver
// that reaches no server does.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Types;

namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType
    {
        Blob,
        Clob,
        Decimal,
        Int16,
        Int32,
        Int64,
        Varchar2,
        Date,
        TimeStamp
    }

    public sealed class OracleClientFactory : DbProviderFactory
    {
        public static readonly OracleClientFactory Instance = new OracleClientFactory();

        public override DbConnection CreateConnection() => new OracleConnection();

        public override DbCommand CreateCommand() => new OracleCommand();

        public override DbParameter CreateParameter() => new OracleParameter();
    }

    public sealed class OracleConnection : DbConnection
    {
        private ConnectionState state = ConnectionState.Closed;

        public OracleConnection()
        {
        }

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public event OracleInfoMessageEventHandler InfoMessage;

        public string ModuleName { get; set; }

        public string ActionName { get; set; }

        public string ClientInfo { get; set; }

        /// <summary>
        /// Empty here, where Oracle's driver gives the host, instance and service of the open
        /// connection.
        /// </summary>
        public string HostName => string.Empty;

        public string InstanceName => string.Empty;

        public string ServiceName => string.Empty;

        public int StatementCacheSize => 0;

        public override string ConnectionString { get; set; }

        public override string Database => string.Empty;

        public override string DataSource => string.Empty;

        public override string ServerVersion => string.Empty;

        public override ConnectionState State => state;

        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();

        public override void Close() => state = ConnectionState.Closed;

        public override void Open() => throw new OracleException(12541, "ORA-12541: no Oracle server is reachable from the stand-in of the Oracle driver.");

        public new OracleCommand CreateCommand() => new OracleCommand { Connection = this };

        protected override DbCommand CreateDbCommand() => CreateCommand();

        /// <summary>
        /// Gives a transaction even on a closed connection, which Oracle's driver refuses with an
        /// InvalidOperationException.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => new OracleTransaction(this, isolationLevel);
    }

    public delegate void OracleInfoMessageEventHandler(object sender, OracleInfoMessageEventArgs eventArgs);

    public sealed class OracleInfoMessageEventArgs : EventArgs
    {
        public OracleInfoMessageEventArgs(string source, string message)
        {
            Source = source;
            Message = message;
        }

        public string Source { get; }

        public string Message { get; }
    }

    public sealed class OracleTransaction : DbTransaction
    {
        private readonly OracleConnection connection;

        internal OracleTransaction(OracleConnection connection, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            IsolationLevel = isolationLevel;
        }

        public override IsolationLevel IsolationLevel { get; }

        protected override DbConnection DbConnection => connection;

        /// <summary>
        /// Commit and Rollback do nothing here, where Oracle's driver ends the transaction on the
        /// server.
        /// </summary>
        public override void Commit()
        {
        }

        public override void Rollback()
        {
        }
    }

    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();

        public override string CommandText { get; set; }

        public override int CommandTimeout { get; set; }

        /// <summary>
        /// Unset, this stays at the enum's zero rather than CommandType.Text, the default of
        /// Oracle's driver.
        /// </summary>
        public override CommandType CommandType { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OracleConnection Connection { get; set; }

        public new OracleTransaction Transaction { get; set; }

        public new OracleParameterCollection Parameters => parameters;

        public long FetchSize { get; set; }

        public int InitialLOBFetchSize { get; set; }

        public bool BindByName { get; set; }

        public int ArrayBindCount { get; set; }

        protected override DbConnection DbConnection
        {
            get => Connection;
            set => Connection = (OracleConnection)value;
        }

        protected override DbParameterCollection DbParameterCollection => parameters;

        protected override DbTransaction DbTransaction
        {
            get => Transaction;
            set => Transaction = (OracleTransaction)value;
        }

        public override void Cancel()
        {
        }

        /// <summary>
        /// Every execute throws ORA-03114 here, where Oracle's driver runs the statement on the
        /// server.
        /// </summary>
        public override int ExecuteNonQuery() => throw NotConnected();

        public override object ExecuteScalar() => throw NotConnected();

        public override void Prepare()
        {
        }

        public new OracleParameter CreateParameter() => new OracleParameter();

        protected override DbParameter CreateDbParameter() => CreateParameter();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => throw NotConnected();

        private static OracleException NotConnected() => new OracleException(3114, "ORA-03114: not connected to Oracle.");
    }

    public sealed class OracleParameter : DbParameter
    {
        public override DbType DbType { get; set; }

        /// <summary>
        /// Set apart from DbType here; in Oracle's driver, setting either one sets the other.
        /// </summary>
        public OracleDbType OracleDbType { get; set; }

        /// <summary>
        /// Unset, this stays at zero rather than ParameterDirection.Input, the default of Oracle's
        /// driver.
        /// </summary>
        public override ParameterDirection Direction { get; set; }

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; }

        public override string SourceColumn { get; set; }

        public override DataRowVersion SourceVersion { get; set; }

        public override bool SourceColumnNullMapping { get; set; }

        public override object Value { get; set; }

        public override int Size { get; set; }

        public override void ResetDbType() => DbType = DbType.String;
    }

    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<DbParameter> items = new List<DbParameter>();

        public override int Count => items.Count;

        public override object SyncRoot => items;

        public override int Add(object value)
        {
            items.Add((DbParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear() => items.Clear();

        public override bool Contains(object value) => items.Contains((DbParameter)value);

        public override bool Contains(string value) => IndexOf(value) >= 0;

        public override void CopyTo(Array array, int index) => ((System.Collections.ICollection)items).CopyTo(array, index);

        public override System.Collections.IEnumerator GetEnumerator() => items.GetEnumerator();

        public override int IndexOf(object value) => items.IndexOf((DbParameter)value);

        public override int IndexOf(string parameterName) => items.FindIndex(item => item.ParameterName == parameterName);

        public override void Insert(int index, object value) => items.Insert(index, (DbParameter)value);

        public override void Remove(object value) => items.Remove((DbParameter)value);

        public override void RemoveAt(int index) => items.RemoveAt(index);

        public override void RemoveAt(string parameterName) => items.RemoveAt(IndexOf(parameterName));

        protected override DbParameter GetParameter(int index) => items[index];

        protected override DbParameter GetParameter(string parameterName) => items[IndexOf(parameterName)];

        protected override void SetParameter(int index, DbParameter value) => items[index] = value;

        protected override void SetParameter(string parameterName, DbParameter value) => items[IndexOf(parameterName)] = value;
    }

    /// <summary>
    /// A reader of Oracle rows; the stand-in's commands never open one, as no server answers them.
    /// </summary>
    public abstract class OracleDataReader : DbDataReader
    {
        public long FetchSize { get; set; }

        public abstract OracleDecimal GetOracleDecimal(int i);
    }

    public sealed class OracleException : DbException
    {
        public OracleException(int number, string message)
            : base(message)
        {
            Number = number;
        }

        public int Number { get; }

        public string DataSource => string.Empty;

        public string Procedure => string.Empty;

        public bool IsRecoverable => false;
    }

    public sealed class OracleBulkCopy : IDisposable
    {
        public OracleBulkCopy(OracleConnection connection)
        {
            Connection = connection;
        }

        public OracleConnection Connection { get; }

        public void Dispose()
        {
        }
    }
}

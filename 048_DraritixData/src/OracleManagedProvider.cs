/*
 * Provides Oracle connectivity for an ANSI-SQL provider base through the Oracle managed ADO.NET
 * client. It supplies fixed identity strings and Oracle-specific pieces: commands opened on the
 * active connection with name binding, parameters whose CLR values are mapped to Oracle types, row
 * reading that normalises NULLs, and a database version query. CreateCommand prepares the command
 * object, BuildActionCommand attaches SQL text, parameters and transaction to it, and
 * ReadDataReader fills a ResultSet. MustRetry treats a fixed set of connection-loss error prefixes
 * as retryable before deferring to the base rules.
 */
using System;
using System.Data.Common;
using Draritix.Configuration;
using Draritix.Data.Exceptions;
using Oracle.ManagedDataAccess.Client;

namespace Draritix.Data
{
    /// <summary>
    /// Ansi-SQL like Oracle connectivity on .NET on base of the ADO.NET provider facilities for Oracle Managed Driver.
    /// </summary>
    public class OracleManagedProvider : AnsiSqlProviderBase
    {
        /// <summary>
        /// Create new instance of <see cref="OracleManagedProvider"/>.
        /// </summary>
        public OracleManagedProvider()
        {
            // The check runs on every construction and targets the assembly of the runtime type,
            // so a derived class would have its own assembly checked.
            BuildValidator.ValidateAssemblyBuildStatus(GetType().Assembly);
        }
        
        /// <summary>
        /// Name of the provider.
        /// </summary>
        public override string Name
        {
            get { return "OracleManaged"; }
        }

        /// <summary>
        /// Format for a SQL parameter.
        /// </summary>
        public override string SqlParameterFormat
        {
            // The first placeholder takes the postfix and the second the counter, so postfix "p"
            // and counter "3" give ":p3".
            get { return ":{0}{1}"; }
        }

        /// <summary>
        /// Name of the virtual index column.
        /// </summary>
        public override string VirtualIndexColumnName
        {
            get { return ""; }
        }

        public override string ProviderName
        {
            get { return "Oracle.DataAccess.Client"; }
        }

        public override string ProviderFactoryTypeName
        {
            get { return "Oracle.DataAccess.Client.OracleClientFactory"; }
        }

        /// <summary>
        /// The full name of the .NET assembly for client database connectivity
        /// followed with the required version parameter.
        /// 
        /// Used to find client assemblies which are not in GAC and not in path.
        /// </summary>
        public override string AssemblyFullNameWithVersionParameter
        {
            get { return "Oracle.DataAccess.Client, Culture=neutral, PublicKeyToken=89b483f429c47342"; }
        }

        /// <summary>
        /// Name of the assembly.
        /// </summary>
        public override string AssemblyName { get { return "Oracle.DataAccess.dll"; } }

        /// <summary>
        /// Title of the provider.
        /// </summary>
        public override string ProviderTitle
        {
            get { return "Oracle database"; }
        }

        /// <summary>
        /// Descriptive text of the provider.
        /// </summary>
        public override string ProviderDescription
        {
            get { return "Oracle database"; }
        }

        /// <summary>
        /// Determines whether this provider can open a connection.
        /// This may not always work for non-hardcoded knowledge of ADO.NET providers.
        /// </summary>
        public override bool CanOpenConnection()
        {
            // The match is a case-sensitive substring test on the configured provider name, so any
            // name containing "OracleManaged" qualifies.
            return Settings.ProviderName.Contains("OracleManaged");
        }

        protected override string GetDatabaseVersion()
        {
            ResultSet resultSet;

            // The result is read only when the passthrough call reports Success; every other
            // status falls through to return null.
            if (ActionResultStatus.Success == PassthroughSqlActionTable("select BANNER from v$version", null, out resultSet))
            {
                if (resultSet != null)
                {
                    if (resultSet.Result != null)
                    {
                        var retval = new System.Text.StringBuilder();

                        // Only the first column is read. Each row is followed by a newline, so
                        // banners "A" and "B" give "A\nB\n".
                        int fieldNo = 0;
   
                        foreach (var row in resultSet.Result)
                        {
                            retval.Append(row[fieldNo]);
                            retval.Append('\n');
                        }

                        return retval.ToString();
                    }
                }
            }

            // Null covers a failed query, a null result set and a null row list alike.
            return null;
        }

        protected override void ReadDataReader( ResultSet result, System.Data.IDataReader dataReader )
        {
            // This runs before any row is read because the switch below indexes result.Fields by
            // reader column position.
            EnumerateFields(dataReader, result);

            int fieldCount = dataReader.FieldCount;

            while (dataReader.Read())
            {
                // A new array is needed for each row because every record is kept in
                // result.Result.
                object[] record = new object[fieldCount];

                // fieldCount instead of result.Fields.Count for performance on projections (SELECT a, b FROM c).
                for (int fieldNo = 0; fieldNo < fieldCount; fieldNo++)
                {
                    object convertedValue;

                    // Type names are matched exactly as written, and any type not listed falls
                    // through to a plain GetValue.
                    switch (result.Fields[fieldNo].InternalDataType)
                    {
                        case "number":
                        case "double precision":
                        case "float":
                            // Numeric columns are read through OracleAssemblyFacade instead of the
                            // generic GetValue.
                            convertedValue = OracleAssemblyFacade.GetOracleDecimal(dataReader, fieldNo);
                            break;
                        case "character varying":
                        case "character":
                        case "text":
                        case "name":
                            convertedValue = dataReader.GetValue(fieldNo);
                            // Text columns never come back as null: a database NULL or a null
                            // value becomes an empty string, so the DBNull check below does not
                            // affect them.
                            if (null == convertedValue || convertedValue is DBNull)
                            {
                                convertedValue = string.Empty;
                            }
                            break;
                        default:
                            convertedValue = dataReader.GetValue(fieldNo);
                            break;
                    }

                    // In the remaining branches, a database NULL becomes a CLR null in the stored
                    // record.
                    if (convertedValue is DBNull)
                    {
                        convertedValue = null;
                    }

                    record[fieldNo] = convertedValue;
                }

                result.Result.Add(record);
            }

            // The reader is closed once the last row is consumed.
            dataReader.Close();
        }

        protected override void BuildActionCommand(ref string
            actionSql, ParameterList parameters, System.Data.IDbCommand command)
        {
            if (null == parameters)
            {
                // With an empty list, the loop below adds no parameters.
                parameters = new ParameterList();
            }

            command.CommandText = actionSql;

            foreach (Parameter parameter in parameters)
            {
                // The three-argument overload uses the key as the bind name unchanged, without
                // applying SqlParameterFormat.
                System.Data.IDbDataParameter dataParameter = CreateParameter(command, parameter.Key, parameter.Value);

                command.Parameters.Add(dataParameter);
            }

            if (Manager.IsTransactionActive)
            {
                // The command joins the active transaction only while the manager reports one as
                // active.
                command.Transaction = ActiveTransaction;
            }

            OracleCommand oracleCommand = (OracleCommand)command;
            // The cast means this method works only with Oracle commands. A value of -1 makes the
            // driver fetch LOB contents in full along with each row.
            oracleCommand.InitialLOBFetchSize = -1;
        }

        protected override System.Data.IDbCommand CreateCommand()
        {
            // A missing connection, or one in any state other than Open, triggers OpenConnection
            // before a command is created.
            if (ActiveConnection == null || ActiveConnection.State != System.Data.ConnectionState.Open)
            {
                OpenConnection();
            }

            var retval = (OracleCommand)ActiveConnection.CreateCommand();

            // With BindByName set, parameters are matched to placeholders by name rather than by
            // the order in which they are added.
            retval.BindByName = true; // For SP calls

            if (null != ActiveTransaction)
            {
                retval.Transaction = (OracleTransaction)ActiveTransaction;
            }

            return retval;
        }

        protected override System.Data.IDbDataParameter CreateParameter( EntityField entityField, System.Data.IDbCommand command, string counter, object val, string parameterPostfix )
        {
            OracleParameter parameter = (OracleParameter)command.CreateParameter();

            // For example, postfix "w" and counter "0" give the name ":w0".
            parameter.ParameterName = String.Format(SqlParameterFormat, parameterPostfix, counter);

            switch (entityField.InternalFieldType)
            {
                case "character varying":
                {
                    string tmp = (string)val;

                    // Null or empty strings keep the driver's default type, so the type is
                    // inferred from the value assigned below.
                    if (!String.IsNullOrEmpty(tmp))
                    {
                        parameter.OracleDbType = OracleDbType.Varchar2;
                    }
                }
                break;

                case "number":
                    parameter.OracleDbType = OracleDbType.Decimal;
                    break;
                    
                default:
                    if (val is bool)
                    {
                        // True and false are sent as the expression visitor's boolean constants,
                        // so bound values match the literals that visitor uses.
                        parameter.Value = (bool)val ? AnsiSqlExpressionEvaluationVisitor.BooleanTrue : AnsiSqlExpressionEvaluationVisitor.BooleanFalse;
                    }
                    // Use <DBNull.Value> instead of <null> for an empty boolean because the type of <null> ins not clear and not nullable..
                    else if (val is bool?)
                    {
                        bool? tmpNull = (bool?)val;

                        parameter.Value = tmpNull.HasValue ?(tmpNull.Value ? AnsiSqlExpressionEvaluationVisitor.BooleanTrue : AnsiSqlExpressionEvaluationVisitor.BooleanFalse ):DBNull.Value;
                    }
                    else if (val is string)
                    {
                        string tmp = (string)val;

                        if (!string.IsNullOrEmpty(tmp))
                        {
                            // Only strings longer than 4000 characters become Clob. A string of
                            // 4001 characters is sent as Clob, while one of exactly 4000 keeps the
                            // default type.
                            if (tmp.Length > 4000)
                            {
                                parameter.OracleDbType = OracleDbType.Clob;
                            }
                        }
                    }
                    break;
            }

            // Only the boolean branches set a value earlier. Every other case copies val here.
            if (null == parameter.Value)
            {
                // Normal as below.
                parameter.Value = val;
            }

            // A null val ends up as DBNull.Value, so it binds as SQL NULL rather than as a missing
            // value.
            if (null == parameter.Value)
            {
                parameter.Value = DBNull.Value;
            }
            
            return parameter;
        }

        protected override System.Data.IDbDataParameter CreateParameter(System.Data.IDbCommand command, string counter, object val)
        {
            OracleParameter parameter = (OracleParameter)command.CreateParameter();

            // The counter is used unchanged as the parameter name; no format is applied.
            parameter.ParameterName = counter;

            if (val is byte[])
            {
                // Byte arrays are typed as Blob. Their value is assigned by the null check below.
                parameter.OracleDbType = OracleDbType.Blob;
            }
            else if(val is string)
            {
                string tmp = (string)val;

                if (!string.IsNullOrEmpty(tmp))
                {
                    if (tmp.Length > 4000)
                    {
                        parameter.OracleDbType = OracleDbType.Clob;
                    }
                }
            }
            else if (val is bool)
            {
                // Booleans are translated the same way as in the entity-field overload, so both
                // paths bind identical values.
                parameter.Value = (bool)val ? AnsiSqlExpressionEvaluationVisitor.BooleanTrue : AnsiSqlExpressionEvaluationVisitor.BooleanFalse;
            }
            else if (val is bool?)
            {
                bool? tmpNull = (bool?)val;

                parameter.Value = tmpNull.HasValue ? (tmpNull.Value ? AnsiSqlExpressionEvaluationVisitor.BooleanTrue : AnsiSqlExpressionEvaluationVisitor.BooleanFalse) : DBNull.Value;
            }
            else
            {
                parameter.Value = val;
            }
            
            if (null == parameter.Value)
            {
                // Normal as below.
                parameter.Value = val;
            }

            // As in the other overload, a null val is bound as DBNull.Value.
            if (null == parameter.Value)
            {
                parameter.Value = DBNull.Value;
            }

            return parameter;
        }

        protected override void SetDataReaderProperties(System.Data.IDataReader dataReader)
        {
            // The cast requires an Oracle data reader. The fetch size is set each time a reader is
            // prepared, before its rows are read.
            OracleAssemblyFacade.SetFetchSize((OracleDataReader)dataReader, 32768); // Optimize performance at each table read; mostly per data reader opening.
        }

        protected override bool MustRetry(Exception ex, out Exception convertedException)
        {
            // Matching is on the message prefix only. A match returns the original exception
            // unchanged as convertedException and asks for a retry. All other errors are judged by
            // the base class.
            if (ex.Message.StartsWith("ORA-03127:") // New request is not allowed to start because error has occurred on server or user cancel request.
                || ex.Message.StartsWith("ORA-00028:") // Your session has been killed
                || ex.Message.StartsWith("ORA-03113:") // End-of-file on communication channel
                || ex.Message.StartsWith("ORA-03114:") // Not connected to ORACLE
                || ex.Message.StartsWith("ORA-03135:") // Connection lost contact
                || ex.Message.StartsWith("ORA-03146:") // Invalid buffer length for TTC field
                || ex.Message.StartsWith("ORA-12514:") // Listen
                || ex.Message.StartsWith("ORA-12528:") // Listen
                )
            {
                convertedException = ex;

                return true;
            }

            return base.MustRetry(ex, out convertedException);
        }
    }
}

using System;
using Draritix.Configuration;
using System.Data;
using System.Text;

// ReSharper disable once CheckNamespace
namespace Draritix.Data
{
	/// <summary>
	/// Connects to regular Oracle databases.
	/// </summary>
	public class OracleProvider
		: AnsiSqlProviderBase
	{
		/// <summary>
		/// Use very large output buffer for SELECT, to avoid many roundtrips during retrieval of large numbers of records.
		/// </summary>
		private const Int32 ORACLE_DATA_READER_FETCH_SIZE = 5 * 1024 * 1024;

		/// <summary>
		/// Initializes a new instance of the Oracle provider class.
		/// </summary>
		public OracleProvider()
		{
		    BuildValidator.ValidateAssemblyBuildStatus(this.GetType().Assembly);
		}

		/// <summary>
		/// Returns the name of the provider.
		/// </summary>
		public override String Name
		{
			// Compared case-insensitively elsewhere only for ProviderName, not this display name.
			get { return "Oracle"; }
		}

		/// <summary>
		/// Defines the format of query parameters.
		/// </summary>
		public override String SqlParameterFormat
		{
			// Parameters are written as a colon followed by the two format arguments;
			// CreateParameter passes the postfix first and the counter second.
			get { return ":{0}{1}"; }
		}

		/// <summary>
		/// Defines the name of the pseudo column to hold index positions.
		/// </summary>
		public override String VirtualIndexColumnName
		{
			get { return "ROWNUM"; }
		}

		/// <summary>
		/// Defines the name of the database providing this connection, like Oracle.
		/// </summary>
		public override String ProviderName
		{
			get { return "System.Data.OracleClient"; }
		}

		/// <summary>
		/// Defines the name of the database provider factory type.
		/// </summary>
		/// <remarks>
		/// System.Data.OracleClient.OracleClientFactory.OracleClientFactory
		/// System.Data.SQLite.SQLiteFactoryPublic.theFactory
		/// FirebirdSql.Data.FirebirdClient.FirebirdClientFactory.Instance
		/// MySQLProviderFactory
		/// Oracle.ManagedDataAccess.Client.OracleClientFactory.OracleClientFactory
		/// </remarks>
		public override String ProviderFactoryTypeName
		{
            // https://docs.oracle.com/en/database/oracle/oracle-data-access-components/12.2.0.1/odpnt/ProviderDependentImplUnmanaged.html
			// https://docs.oracle.com/en/database/oracle/oracle-data-access-components/12.2.0.1/odpnt/SysdataAccClientOracleClientFactory.html
			get { return "System.Data.OracleClient.OracleClientFactory.OracleClientFactory"; }
		}

		/// <summary>
		/// Defines the name of the fulle assembly name including version, like Oracle.
		/// </summary>
		public override String AssemblyFullNameWithVersionParameter
		{
			get { return @"System.Data.OracleClient, Version=0.0.0.0, Culture=neutral, PublicKeyToken=00000000000000000000"; }
		}

		/// <summary>
		/// Defines the name of the assembly holding the database provider.
		/// </summary>
		public override String AssemblyName
		{
			get { return "Oracle.DataAccess"; }
		}

        /// <summary>
        /// Returns the title of the provider to show in the user interface.
        /// </summary>
        public override String ProviderTitle
		{
            get
            {
                return @"Oracle";
            }
        }

        /// <summary>
        /// Returns a description of the provider to show in the user interface.
        /// </summary>
        public override String ProviderDescription
		{
            get
            {
                return @"Oracle";
            }
        }

        /// <summary>
        /// Checks wether this provider can open a connection with the provided parameters.
        /// </summary>
        public override Boolean CanOpenConnection()
        {
            // The connection is accepted only when the configured provider name matches
            // ProviderName, ignoring case.
            return (String.Equals(
                this.Settings.ProviderName,
                this.ProviderName,
                StringComparison.OrdinalIgnoreCase
                ));
        }

        /// <summary>
        /// Detects the database version.
        /// </summary>
        /// <returns>Version of the database.</returns>
        protected override String GetDatabaseVersion()
        {
            ResultSet resultSet;

            // V$VERSION can return several banner rows; each is joined into a single string.
            var resultstatus =
                this.PassthroughSqlActionTable(
                    "SELECT banner FROM V$VERSION",
                    null,
                    out resultSet
                );

            if (resultstatus == ActionResultStatus.Successful)
            {
                if (resultSet != null && resultSet.Result != null)
                {
                    var stringBuilder = new StringBuilder();
                    var column = 0;

                    foreach (var values in resultSet.Result)
                    {
                        // Only the first column of each row is used. Every banner is followed by a
                        // space, so the result ends with one trailing space.
                        stringBuilder.Append(values[column]);
                        stringBuilder.Append((Char)' ');
                    }

                    return stringBuilder.ToString();
                }
            }

            // Null is returned when the query fails or returns no result set, so callers must
            // handle a missing version.
            return null;
        }

        /// <summary>
        /// Return the column for the given field index.
        /// </summary>
        /// <param name="result">Result sheets with database output.</param>
		/// <param name="dataReader">DataReader to retrieve values from.</param>
        protected override void ReadDataReader(ResultSet result, IDataReader dataReader)
        {
            // Fields are enumerated first because the switch below reads each column's
            // InternalDataType from result.Fields.
            this.EnumerateFields(dataReader, result);
            var fieldCount = dataReader.FieldCount;

            while (dataReader.Read())
            {
                var row = new Object[fieldCount];

                for (var i = 0; i < fieldCount; i++)
                {
                    Object rawValue;
                    var dataType = result.Fields[i].InternalDataType;

                    // A null data type falls through to the default case instead of throwing in
                    // the switch.
                    switch (dataType ?? "")
                    {
                        case "BINARY_FLOAT":
                        case "BINARY_DOUBLE":
                        case "NUMBER":
                            // Numeric columns go through the facade so values are rounded to
                            // decimal precision. BINARY_FLOAT and BINARY_DOUBLE are included, so
                            // this relies on GetOracleDecimal accepting those columns.
                            rawValue =
                                OracleAssemblyFacade.GetOracleDecimal(
                                    dataReader,
                                    i
                                );
                            break;

                            // CHAR
                        case "CHAR":
                        case "NCHAR":
                        case "VARCHAR2":
                        case "NVARCHAR2":
                            rawValue = dataReader.GetValue(i);

                            // Character columns never yield null: Oracle stores empty strings as
                            // NULL, so NULL is mapped back to an empty string here.
                            if (rawValue == DBNull.Value || rawValue == null)
                            {
                                rawValue = String.Empty;
                            }

                            break;

                        default:
                            rawValue = dataReader.GetValue(i);
                            break;
                    }

                    // Any remaining DBNull becomes a plain null in the row array.
                    if (rawValue == DBNull.Value)
                    {
                        rawValue = null;
                    }

                    row[i] = rawValue;
                }

                result.Result.Add(row);
            }

            // The reader is closed here, so callers must not use it after this method returns.
            dataReader.Close();
        }


        /// <summary>
        /// Builds the command against the database.
        /// </summary>
		/// <param name="actionSql">Action to invoke against the database.</param>
		/// <param name="parameters">Parameters passed as part of the SQL or as ADO.NET parameters.</param>
        /// <param name="command">Command instance on which to invoke the parameters.</param>
        protected override void BuildActionCommand(ref String actionSql, ParameterList parameters, IDbCommand command)
        {
            // A null parameter list is treated as empty, so a command without parameters still
            // gets built.
            if (parameters == null)
			{
				// someone has passed null as a parameter. We generate an empty list for him, instead of throwing an error
				parameters = new ParameterList();
			}

			command.CommandText = actionSql;

			foreach (var param in parameters)
			{
				var dvParam = CreateParameter(command, param.Key, param.Value);
				command.Parameters.Add(dvParam);
			}

			// Enlists the command in the active transaction when the manager reports one.
			if (Manager.IsTransactionActive)
			{
				command.Transaction = ActiveTransaction;
			}

            // Cannot use this for OracleDataAdapter.
            //
            // For OracleDataAdapter:
            // http://stackoverflow.com/questions/2761439/oracle-clob-incomplete-retrieval-ora-01406
            OracleAssemblyFacade.SetInitialLOBFetchSize(command, 0);
        }

        /// <summary>
        /// Create a command for the current thread
        /// </summary>
        /// <returns>IDbCommand with a valid connection.</returns>
        protected override IDbCommand CreateCommand()
        {
            if (ActiveConnection == null ||
                ActiveConnection.State != ConnectionState.Open)
            {
                OpenConnection();
            }

            // BindByName is turned on so parameters bind by name rather than by position in the
            // Parameters collection.
            var command = ActiveConnection.CreateCommand();

			if (command != null)
			{
			    OracleAssemblyFacade.SetParameterBindByName(command, true);
			}

			if (ActiveTransaction != null)
			{
				command.Transaction = ActiveTransaction;
			}

			return command;
        }

        /// <summary>
        /// Creates a field for the database.
        /// </summary>
        /// <param name="entityField">Field with type information.</param>
        /// <param name="command"></param>
        /// <param name="counter"></param>
        /// <param name="val"></param>
        /// <param name="parameterPostfix"></param>
        /// <returns></returns>
        protected override IDbDataParameter CreateParameter(EntityField entityField, IDbCommand command, String counter,
                                                            Object val, String parameterPostfix)
		{
			var commandParameter = command.CreateParameter();
			commandParameter.ParameterName = String.Format(SqlParameterFormat, parameterPostfix, counter);

			switch (entityField.InternalFieldType)
			{
				case "Attachment":
					{
						// Only a non-empty attachment string is typed as CLOB; a null or empty one
						// keeps the default type and is bound as given or as DBNull.
						var vlaue = val as String;

						if (String.IsNullOrEmpty(vlaue) == false)
						{
							commandParameter.SetOracleTypeClob();
						}

						break;
					}
				case "Image":
					{
						// Image fields are always typed as BLOB, even when the value is null.
						commandParameter.SetOracleTypeBlob();

						break;
					}
				default:
					{
						if (val is Boolean)
						{
							// Booleans are stored as the single characters Y and N, and a null
							// nullable Boolean as DBNull.
							commandParameter.Value = ((Boolean)val ? "Y" : "N");
						}
						else if (val is Boolean?)
						{
							// Must work for both C#-is and C#-as for nullable Boolean comparison.
							var value = (Boolean?)val;
							commandParameter.Value = (value.HasValue)
														? (value.Value ? "Y" : "N")
														: (Object)DBNull.Value;
						}
						else if (val is String)
						{
							var stringVal = val as String;

							if (String.IsNullOrEmpty(stringVal) == false)
							{
								// Strings longer than 1000 characters are sent as CLOB; example: a
								// 1001-character string is a CLOB, a 1000-character one is not.
								if (stringVal.Length > 1000 /* CLOB threshold */)
								{
									commandParameter.SetOracleTypeClob();
								}
							}
						}

						break;
					}
			}

			// Branches that only set a type leave Value unset, so the original value is assigned
			// here; a remaining null becomes DBNull.
			if (commandParameter.Value == null)
			{
				commandParameter.Value = val;
			}

			if (commandParameter.Value == null)
			{
				commandParameter.Value = DBNull.Value;
			}

			return commandParameter;
		}

        /// <summary>
        /// Creates a field for the database.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="counter"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        protected override IDbDataParameter CreateParameter(IDbCommand command, String counter, Object val)
		{
			var commandParameter = command.CreateParameter();
			// This overload uses the key as the parameter name unchanged, so the caller must
			// supply the colon-prefixed name.
			commandParameter.ParameterName = counter;

			// Byte arrays are always typed as BLOB; the value itself is assigned by the null check
			// below.
			if (val is Byte[])
			{
				commandParameter.SetOracleTypeBlob();
			}
			else if (val is String)
			{
				var clobString = val as String;

				if (String.IsNullOrEmpty(clobString) == false)
				{
					if (clobString.Length > 1000 /* CLOB threshold */)
					{
						commandParameter.SetOracleTypeClob();
					}
				}
			}
			else if (val is Boolean)
			{
				commandParameter.Value = ((Boolean)val ? "Y" : "N");
			}
			else if (val is Boolean?)
			{
				// Must work for both C#-is and C#-as for nullable Boolean comparison.
				var value = (Boolean?)val;
				commandParameter.Value = (value.HasValue)
											 ? (value.Value ? "Y" : "N")
											 : (Object)DBNull.Value;
			}
			else
			{
				// Other values are passed through unchanged; a null still becomes DBNull below.
				commandParameter.Value = val;
			}

			if (commandParameter.Value == null)
			{
				commandParameter.Value = val;
			}

			if (commandParameter.Value == null)
			{
				commandParameter.Value = DBNull.Value;
			}

			return commandParameter;
		}

        /// <summary>
        /// Sets data reader properties.
        /// </summary>
        /// <param name="dataReader">New data reader to configure.</param>
        protected override void SetDataReaderProperties(IDataReader dataReader)
		{
			//  set data reader fetch size http://stackoverflow.com/questions/3284713/paging-in-oracle-with-fetch-size-and-closing-statements
			OracleAssemblyFacade.SetFetchSize(dataReader, ORACLE_DATA_READER_FETCH_SIZE);
		}

        /// <summary>
        /// Determines if the problem can be fixed by retrying; for example any deadlock or slow commit triggered by contention.
        /// </summary>
        /// <param name="ex">Exception thrown.</param>
        /// <param name="convertedException">Exception converted to the data access or Framework exception type.</param>
        /// <returns>Indication if the problem must be retried.</returns>
        protected override Boolean MustRetry(Exception ex, out Exception convertedException)
		{
			// Matching is by message prefix, so the message must begin with the ORA code; wrapped
			// or localized messages fall through to the base class check.
			if (ex.Message.StartsWith("ORA-00018"))
			{
				convertedException = ex;

				// System limitation: Maximum number of sessions reached.
				return true;
			}

			if (ex.Message.StartsWith("ORA-00020"))
			{
				convertedException = ex;

				// System limitation: Maximum number of processes reached.
				return true;
			}

			if (ex.Message.StartsWith("ORA-00060"))
			{
				convertedException = ex;

				// Deadlock detected
				return true;
			}

			if (ex.Message.StartsWith("ORA-01105"))
			{
				convertedException = ex;

				// Mount required for archive log.
				return true;
			}

			if (ex.Message.StartsWith("ORA-12518"))
			{
				convertedException = ex;

				// TNS:listener could not hand off client connection
				return true;
			}

		    if (ex.Message.StartsWith("ORA-12516"))
		    {
		        convertedException = ex;

                // Tns:listener could not find available handler with matching protocol stack
		        return true;
		    }

		    if (ex.Message.StartsWith("ORA-01033"))
			{
				convertedException = ex;

				// Startup or shutdown is in progress.
				return true;
			}

			// Codes not listed here are left to the base class, which also sets
			// convertedException.
			return base.MustRetry(ex, out convertedException);
		}
	}
}

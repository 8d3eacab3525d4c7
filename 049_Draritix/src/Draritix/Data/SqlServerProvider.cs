using System;

namespace Draritix.Data
{
	/// <summary>
	/// Provides for access to SQL Server databases.
	/// </summary>
	public class SqlServerProvider : AnsiSqlProviderBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public SqlServerProvider()
		{
			Draritix.Configuration.BuildValidator.ValidateAssemblyBuildStatus(GetType().Assembly);
		}

		/// <summary>
		/// Name of the provider.
		/// </summary>
		public override string Name => "SqlServer";

		/// <summary>
		/// Format of the parameters in the SQL.
		/// </summary>
		public override string SqlParameterFormat => "@{0}";

		/// <summary>
		/// Name of the virtual index column.
		/// </summary>
		public override string VirtualIndexColumnName => "@i";

		#region Driver

		/// <summary>
		/// Name of the provider in the providers list via System.Data.DataTable dt = DbProviderFactories.GetFactoryClasses();
		/// </summary>
		public override string ProviderName => "Microsoft.Data.SqlClient";

		/// <summary>
		/// Type name of the factory of this provider.
		/// </summary>
		public override string ProviderFactoryTypeName => "Microsoft.Data.SqlClient.SqlClientFactory";

		/// <summary>
		/// Returns the assembly qualified name required to load the connection.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public override string AssemblyFullNameWithVersionParameter => "Microsoft.Data.SqlClient, Version=5.1.1.0, Culture=neutral, PublicKeyToken=23ec7fc2d6eaa4a5";

		/// <summary>
		/// Name of the driver in a .NET runtime.
		/// </summary>
		public override string AssemblyName => "Microsoft.Data.SqlClient";

		/// <summary>
		/// Title of this provider.
		/// </summary>
		public override string ProviderTitle => "SQL Server";

		/// <summary>
		/// Description of this provider.
		/// </summary>
		public override string ProviderDescription => "SQL Server";

		#endregion Driver

		/// <summary>
		/// Checks whether this provider can open a DbConnection.
		/// </summary>
		/// <returns>True if this provider can open connections.</returns>
		public override bool CanOpenConnection()
		{
			bool result = string.Equals(Settings.ProviderName, ProviderName, StringComparison.InvariantCultureIgnoreCase);

			return result;
		}

		/// <summary>
		/// Determines the database version in use by the provider.
		/// </summary>
		/// <returns>The database version in use or null if unknown..</returns>
		protected override string GetDatabaseVersion()
		{
			ActionResultStatus ars = PassthroughSqlActionScalar("SELECT @@VERSION", null, out object result);

			if (ars == ActionResultStatus.Data)
			{
				return DataUtility.ConvertToString(result);
			}

			return null;
		}

		/// <summary>
		/// Processes the datarows in the data reader.
		/// </summary>
		/// <param name="result">Result set description to use.</param>
		/// <param name="dataReader">Data reader reading rows to use.</param>
		protected override void ReadDataReader(ResultSet result, System.Data.IDataReader dataReader)
		{
			EnumerateFields(dataReader, result);

			int fieldCount = dataReader.FieldCount;

			while (dataReader.Read())
			{
				object[] values = new object[fieldCount];

				for (int i = 0; i < fieldCount; i++)
				{
					string type = result.Fields[i].DataType;
					object convertedForType;

					switch (type)
					{
						case "String":
							convertedForType = dataReader.GetValue(i);

							if (convertedForType == System.DBNull.Value
								|| convertedForType == null)
							{
								convertedForType = string.Empty;
							}
							else
							{
								convertedForType = convertedForType.ToString();
							}

							break;
						default:
							convertedForType = dataReader.GetValue(i);
							break;
					}

					if (convertedForType == System.DBNull.Value)
					{
						convertedForType = null;
					}

					values[i] = convertedForType;
				}

				result.Result.Add(values);
			}

			dataReader.Close();
		}
	}
}

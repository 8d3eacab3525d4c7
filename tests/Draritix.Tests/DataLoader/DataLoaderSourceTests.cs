using System;
using System.IO;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Windows.Forms;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.DataLoader;

/// <summary>
/// The Data Loader's sources (062's DataLoaderHelper, which the data loader's column mapping and its run read; WPF does
/// not run here, so the windows are left out), behind the licence checks (<see cref="Sql.StubLicence"/>), on the
/// PostgreSQL test database logged on through the Producer's connection manager: a source's SQL statement gives the
/// columns and the rows of its result, a table's name the columns of the table, and a source without a statement or
/// table has none.
/// </summary>
[TestClass]
public class DataLoaderSourceTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DataLoaderSourceTests));

    [TestMethod]
    public void ASourceGivesTheColumnsAndRowsOfItsStatementOrTable()
    {
        ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataLoaderSourceTests));
        Data.DataLayerStart.NameTestHostAsDataHub(owner, executionOptions);
        string folder = Directory.CreateTempSubdirectory("draritix-loader").FullName;
        Environment.SetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_DATABASES_FOLDER, folder);
        File.WriteAllText(Path.Combine(folder, "settings.json"), $$"""
            {"version": "5", "default": "Local\\draritix_test", "groups": [{"name": "Local", "databases": [
             {"name": "draritix_test", "dataContainers": [{"alias": "pg", "provider": "PostgreSql", "connectionString": "{{Hub.HubRun.ConnectionString}}"}]}]}]}
            """);
        using (var connection = new Npgsql.NpgsqlConnection(Hub.HubRun.ConnectionString))
        {
            connection.Open();
            using var command = new Npgsql.NpgsqlCommand("drop table if exists loader_planets; create table loader_planets (id integer primary key, name text); insert into loader_planets values (1, 'Mercury'), (2, 'Venus'), (3, 'Earth')", connection);
            command.ExecuteNonQuery();
        }

        ConnectionManager connectionManager = Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions);
        IUserInteraction userInteraction = GenericUIHelper.UserInteraction;
        TextReader input = Console.In;
        try
        {
            // The log-on asks nothing: the database's data container holds its credentials.
            GenericUIHelper.UserInteraction = new ConsoleUserInteraction(owner, executionOptions, true);
            Console.SetIn(new StringReader(string.Empty));
            using (Sql.StubLicence.Install(owner, executionOptions))
            {
                // The provider of the database, as the program's utility registers the providers when it starts.
                connectionManager.RegisterProvider<Draritix.Data.Providers.PostgreSql.PostgreSqlProvider>(owner, executionOptions, null, 10, () => true, null, true);
                connectionManager.ReadSettingsFromFiles(owner, executionOptions, SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions), false, true, true, true);
                connectionManager.SetDatabaseFullName(owner, executionOptions, @"Local\draritix_test");
                connectionManager.Open(owner, executionOptions, new CredentialsContainer(), true, out _);

                var statement = new DataSourceInfo { SqlStatement = "select id, name from loader_planets where id >= 2 order by id" };
                CollectionAssert.AreEqual(new[] { "id", "name" }, DataLoaderHelper.GetColumns(owner, executionOptions, statement).Select(c => c.Name.ToLowerInvariant()).ToArray());
                ResultSet rows = DataLoaderHelper.GetDataForSource(owner, executionOptions, statement).ToResultSet(owner, executionOptions, null, null);
                CollectionAssert.AreEqual(new[] { "Venus", "Earth" }, rows.Data.Select(row => rows.GetFieldValueFromRow<string>(owner, executionOptions, "name", row)).ToArray());

                var table = new DataSourceInfo { TableName = "loader_planets" };
                CollectionAssert.AreEquivalent(new[] { "id", "name" }, DataLoaderHelper.GetColumns(owner, executionOptions, table).Select(c => c.Name.ToLowerInvariant()).ToArray());

                Assert.IsNull(DataLoaderHelper.GetColumns(owner, executionOptions, new DataSourceInfo()));
                Assert.ThrowsExactly<DraritixSystemException>(() => DataLoaderHelper.GetDataForSource(owner, executionOptions, null));
            }
        }
        finally
        {
            GenericUIHelper.UserInteraction = userInteraction;
            Console.SetIn(input);
            connectionManager.Close(owner, executionOptions);
        }
    }
}

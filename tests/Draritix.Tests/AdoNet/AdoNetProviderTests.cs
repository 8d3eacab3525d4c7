using System.Data.Common;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Tests.Sql;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Npgsql;

namespace Draritix.Tests.AdoNet;

/// <summary>
/// The ADO.NET provider (041) is found through DbProviderFactories as its sample registers it. Its start runs the early
/// compatibility checks, which reach the maker's cloud: the run's stand-in of the Customer Service answers them
/// (stubs/CustomerService), so the factory is handed out. A connection's open then meets its licence check, which no
/// key passes.
/// </summary>
[TestClass]
public class AdoNetProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(AdoNetProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(AdoNetProviderTests));

    [TestMethod]
    public void FactoryStartsAndTheOpenIsRefusedByTheLicenceCheck()
    {
        // Registering reads the factory's Instance, which starts the provider.
        DbProviderFactories.RegisterFactory("Draritix.AdoNet", typeof(DraritixClientFactory));
        using DbConnection connection = DbProviderFactories.GetFactory("Draritix.AdoNet").CreateConnection();

        Assert.IsInstanceOfType<DraritixConnection>(connection);

        connection.ConnectionString = "provider=PostgreSql;Host=127.0.0.1;Port=5432;Username=draritix;Password=draritix";

        Exception refused = Assert.Throws<Exception>(connection.Open);

        List<Exception> chain = [];
        for (Exception exception = refused; exception != null; exception = exception.InnerException)
        {
            chain.Add(exception);
        }

        Assert.AreEqual("itgenlic106", chain.OfType<DraritixLicenceException>().First().MessageCode, refused.ToString());
        Assert.AreEqual(System.Data.ConnectionState.Closed, connection.State);
    }

    /// <summary>
    /// Behind the licence checks (the open begins with its steps after its licence check, and the product's own test
    /// licence system is installed for the test, see <see cref="StubLicence"/>), a connection of the factory that
    /// DbProviderFactories hands out, naming the PostgreSQL provider in its connection string, opens on the PostgreSQL
    /// test database and reads the rows of a select through its data reader.
    /// </summary>
    [TestMethod]
    public void OpensBehindTheLicenceCheckAndReadsRows()
    {
        using (var pg = new NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable"))
        {
            pg.Open();
            using var create = new NpgsqlCommand("drop table if exists adonet_planets; create table adonet_planets (id integer primary key, name text not null); insert into adonet_planets values (1, 'Mercury'), (2, 'Venus'), (3, 'Earth')", pg);
            create.ExecuteNonQuery();
        }

        DbProviderFactories.RegisterFactory("Draritix.AdoNet", typeof(DraritixClientFactory));
        using var connection = (DraritixConnection)DbProviderFactories.GetFactory("Draritix.AdoNet").CreateConnection();
        // The database's own keywords in their other spellings: the provider's connection reads "database" and "Password" itself.
        connection.ConnectionString = "provider=PostgreSql;Host=127.0.0.1;Port=5432;DB=draritix_test;Username=draritix;PWD=draritix;SSL Mode=Disable";

        using var licence = StubLicence.Install(owner, executionOptions);
        string user = null;
        connection.OpenAfterLicenceCheck(owner, executionOptions, ConnectionString.GetConnectionAttributes(owner, executionOptions, null, null, connection.ConnectionString, "DraritixConnection"), ref user);

        Assert.AreEqual(System.Data.ConnectionState.Open, connection.State);

        using DbCommand command = connection.CreateCommand();
        command.CommandText = "select id, name from adonet_planets where id >= 2 order by id";
        using DbDataReader reader = command.ExecuteReader();

        List<string> rows = [];
        while (reader.Read())
        {
            rows.Add($"{reader.GetValue(0)} {reader.GetString(reader.GetOrdinal("name"))}");
        }

        CollectionAssert.AreEqual(new[] { "2 Venus", "3 Earth" }, rows);
    }

    /// <summary>
    /// The connection string that a connection opens with is split into its pairs: a quoted value with a doubled quote
    /// is read whole, with one quote, also when further pairs follow it.
    /// </summary>
    [TestMethod]
    public void QuotedValueWithADoubledQuoteIsReadWhole()
    {
        ConnectionStringAttributes attributes = ConnectionString.GetConnectionAttributes(owner, executionOptions, null, null,
            "provider=PostgreSql;Password='dra''ritix';Host=127.0.0.1", "DraritixConnection");

        Assert.IsTrue(attributes.TryGetValue("Password", out object password));
        Assert.AreEqual("dra'ritix", password);
        Assert.IsTrue(attributes.TryGetValue("Host", out object host));
        Assert.AreEqual("127.0.0.1", host);
    }
}

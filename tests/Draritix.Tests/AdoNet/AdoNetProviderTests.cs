using System.Data.Common;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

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
    [TestMethod]
    public void FactoryStartsAndTheOpenIsRefusedByTheLicenceCheck()
    {
        // Registering reads the factory's Instance, which starts the provider.
        DbProviderFactories.RegisterFactory("Draritix.AdoNet", typeof(DraritixClientFactory));
        DbConnection connection = DbProviderFactories.GetFactory("Draritix.AdoNet").CreateConnection();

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
}

using System.Data.Common;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.AdoNet;

/// <summary>
/// The ADO.NET provider (041) is found through DbProviderFactories as its sample registers it. Its start
/// runs the early compatibility checks, which need the maker's cloud to be reachable; it is not reachable
/// from here, so the start refuses, and the factory is not handed out.
/// </summary>
[TestClass]
public class AdoNetProviderTests
{
    [TestMethod]
    public void FactoryStartRefusesWhenTheCloudIsNotReachable()
    {
        // Registering reads the factory's Instance, which starts the provider.
        Exception refused = Assert.Throws<Exception>(() =>
        {
            DbProviderFactories.RegisterFactory("Draritix.AdoNet", typeof(DraritixClientFactory));
            DbProviderFactories.GetFactory("Draritix.AdoNet");
        });

        List<Exception> chain = [];
        for (Exception exception = refused; exception != null; exception = exception.InnerException)
        {
            chain.Add(exception);
        }

        Assert.AreEqual("itgensuy025", chain.OfType<ValidationException>().First().MessageCode);
    }
}

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Core.Providers.Os;
using Draritix.Data.Providers.Dummy;
using Draritix.Data.Providers.MySql;
using Draritix.Data.Providers.Odbc;
using Draritix.Data.Providers.Oracle;
using Draritix.Data.Providers.PostgreSql;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// Providers are registered with the connection manager by name, as the provider registration of the data core does
/// after its licence check, and then found by that name.
/// </summary>
[TestClass]
public class ProviderRegistrationTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(ProviderRegistrationTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(ProviderRegistrationTests));

    /// <summary>
    /// A registered service provider is active at once and is found by its name, in any case.
    /// </summary>
    [TestMethod]
    public void RegisteredProviderIsFoundByName()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);

        ProviderRegistrations registrations = connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Os"] = typeof(OsProvider) });
        connectionManager.RegisterProviders(owner, executionOptions, null, registrations);

        Assert.IsInstanceOfType<OsProvider>(connectionManager.GetActiveDataProviderByName(owner, executionOptions, "os"));
        Assert.IsInstanceOfType<DataDictionaryProvider>(connectionManager.GetActiveDataProviderByName(owner, executionOptions, "DataDictionary"));
    }

    /// <summary>
    /// The program's registration of the data core registers the provider classes of the build under the names that
    /// data containers give, so that a connection of such a type opens its provider.
    /// </summary>
    [TestMethod]
    public void ProgramRegistrationFindsProvidersByConnectionType()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);

        Draritix.Data.Core.Providers.Providers.Register(owner, executionOptions, null, connectionManager, false, null);

        Assert.IsInstanceOfType<OracleCoreProvider>(connectionManager.InstantiateProvider(owner, executionOptions, "OracleManaged"));
        Assert.IsInstanceOfType<DummyProvider>(connectionManager.InstantiateProvider(owner, executionOptions, "Dummy"));
        Assert.IsInstanceOfType<OdbcProvider>(connectionManager.InstantiateProvider(owner, executionOptions, "odbc"));
        Assert.IsInstanceOfType<PostgreSqlProvider>(connectionManager.InstantiateProvider(owner, executionOptions, "PostgreSql"));
        Assert.IsInstanceOfType<MySqlProvider>(connectionManager.InstantiateProvider(owner, executionOptions, "MySql"));
    }

    /// <summary>
    /// A handling order is taken by one provider only; registering the same provider again changes nothing.
    /// </summary>
    [TestMethod]
    public void HandlingOrderIsTakenOnce()
    {
        var registrations = new ProviderRegistrations();
        registrations.Add(owner, executionOptions, new ProviderRegistration("Os", typeof(OsProvider), 10, null, false));
        registrations.Add(owner, executionOptions, new ProviderRegistration("OS", typeof(OsProvider), 10, null, false));

        var ex = Assert.ThrowsExactly<DraritixSystemException>(() => registrations.Add(owner, executionOptions, new ProviderRegistration("DataDictionary", typeof(DataDictionaryProvider), 10, null, false)));

        Assert.AreEqual("itgenprn002", ex.MessageCode);
        Assert.AreEqual(1, registrations.Count());
    }

    /// <summary>
    /// A provider whose licence function refuses is registered but not opened, and cannot be instantiated; an unknown
    /// name is refused as well.
    /// </summary>
    [TestMethod]
    public void UnlicensedOrUnknownProviderIsRefused()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);

        connectionManager.RegisterProvider(owner, executionOptions, null, 20, typeof(OsProvider), () => false, null, "Os", false);

        Assert.IsNull(connectionManager.GetActiveDataProviderByName(owner, executionOptions, "Os"));
        Assert.AreEqual("itgencmr014", Assert.ThrowsExactly<DraritixLicenceException>(() => connectionManager.InstantiateProvider(owner, executionOptions, "Os")).MessageCode);
        Assert.AreEqual("itgencmr013", Assert.ThrowsExactly<DraritixSystemException>(() => connectionManager.InstantiateProvider(owner, executionOptions, "NoSuchProvider")).MessageCode);
    }
}

using System.Reflection;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.ExactOnline;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// Exact Online's REST provider (021's SaaS families): registered and instantiated by its name ExactOnlineRest,
/// as a REST provider of a combined Exact Online provider of its own, it lists its tables from the generated registrations
/// that the files hold and refuses the list with its own check (itgeneor551), as most of the registrations are in no file.
/// The listing needs no request to the service and comes after the open's licence checks, which no licence passes here:
/// the combined provider, registered and instantiated by its name ExactOnlineAll with its three sub-providers (whose
/// settings it merges), refuses its open there.
/// </summary>
[TestClass]
public class ExactOnlineProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(ExactOnlineProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(ExactOnlineProviderTests));

    [TestMethod]
    public void TheRestProviderRefusesItsTableListWithFewerThanSixtyTables()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["ExactOnlineRest"] = typeof(ExactOnlineRestProvider) }));
        var provider = (ExactOnlineRestProvider)connectionManager.InstantiateProvider(owner, executionOptions, "ExactOnlineRest");

        DraritixSystemException refusal = Assert.ThrowsExactly<DraritixSystemException>(() => provider.GetDataContainerMetadata(owner, executionOptions, null));

        StringAssert.StartsWith(refusal.Message, "itgeneor551: Not all Exact Online REST objects have been loaded. Expected at least 60 objects");
    }

    [TestMethod]
    public void TheCombinedProviderRefusesToOpenWithoutALicence()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        Draritix.Data.Core.Providers.Providers.Register(owner, executionOptions, null, connectionManager, false, null);
        var provider = (ExactOnlineProvider)connectionManager.InstantiateProvider(owner, executionOptions, "ExactOnlineAll");

        DraritixLicenceException refusal = Assert.ThrowsExactly<DraritixLicenceException>(() => provider.Open(owner, executionOptions, null, null, null, null, nameof(ExactOnlineProviderTests), false, out _));

        Assert.AreEqual("itgenlic546", refusal.MessageCode);
    }

    [TestMethod]
    public void AFailedLoadOfTheGlAccountsOfADivisionIsNotKeptForTheNextLookup()
    {
        var backingProvider = DispatchProxy.Create<IDmlProvider, FailingFetch>();
        var glAccounts = new ExactOnlineGlAccounts();

        // Each lookup fetches again and fails with its own error, instead of the first error kept in the cache.
        for (var lookup = 1; lookup <= 2; lookup++)
        {
            InvalidOperationException failure = Assert.ThrowsExactly<InvalidOperationException>(() => glAccounts.GetDivisionGlAccounts(owner, executionOptions, backingProvider, 1, false, false, null, false, false, null, false, null));

            Assert.AreEqual($"fetch {lookup}", failure.Message);
        }
    }

    /// <summary>
    /// A backing provider whose every fetch fails, each with its own number.
    /// </summary>
    public class FailingFetch : DispatchProxy
    {
        private int fetches;

        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args)
            => targetMethod?.Name == nameof(IDmlProvider.Fetch) ? throw new InvalidOperationException($"fetch {++fetches}") : null;
    }
}

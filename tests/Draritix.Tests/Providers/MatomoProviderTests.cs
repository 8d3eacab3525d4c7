using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Matomo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Matomo provider, registered and instantiated by its name as the program does, against a loopback stand-in of a
/// Matomo server (the server address that CheckUrls turns into the API URL points at 127.0.0.1, and the API token is
/// the password). No file registers its reporting tables; its jobs are the procedures of its package Matomo, called
/// here as the SQL engine calls a pipelined table function, behind the licence check of the statement.
/// </summary>
[TestClass]
public class MatomoProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(MatomoProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(MatomoProviderTests));

    /// <summary>
    /// The provider with the token of the account, as the open sets it.
    /// </summary>
    public sealed class LoopbackMatomoProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : MatomoProvider(owner, executionOptions, sqlExecutionStep)
    {
        internal void Use(string server, string token)
        {
            SetServerName(owner, executionOptions, server);
            CheckUrls(owner, executionOptions, null);
            Password = token;
        }

        /// <summary>
        /// The rows of a procedure of the package Matomo, called with the arguments as the SQL engine calls it.
        /// </summary>
        internal List<object[]> Call(string procedure, Dictionary<string, object> arguments)
        {
            PredefinedPackageFunction function = GetPsqlPackages(owner, executionOptions, null)["Matomo"].Functions[procedure];
            var rows = (IEnumerable<ISparseArray>)function.FunctionProjection(owner, executionOptions, null, SparseArrayPool.NoPooling, null, arguments, this, null);

            return rows.Select(row => Enumerable.Range(0, function.Fields.Count).Select(i => row[i]).ToArray()).ToList();
        }
    }

    private static LoopbackMatomoProvider Open(LoopbackService service)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Matomo"] = typeof(LoopbackMatomoProvider) }));
        var provider = (LoopbackMatomoProvider)connectionManager.InstantiateProvider(owner, executionOptions, "Matomo");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        provider.Use(service.Url + "/", "tok-1");

        return provider;
    }

    [TestMethod]
    public void RecordHitPostsTheHitWithTheTokenAndReportsItAccepted()
    {
        using var service = new LoopbackService(_ => (204, "text/plain", ""));
        LoopbackMatomoProvider provider = Open(service);

        List<object[]> rows = provider.Call("RecordHit", new Dictionary<string, object> { ["id_site"] = 3, ["url"] = "https://shop.example/order", ["revenue"] = 1234.5d });

        CollectionAssert.AreEqual(new object[] { 204, true }, rows.Single().Take(2).ToArray());
        LoopbackRequest request = service.Requests.Single();
        Assert.AreEqual("POST /matomo.php HTTP/1.1", request.RequestLine);
        CollectionAssert.IsSubsetOf(new[] { "rec=1", "token_auth=tok-1", "idsite=3", "revenue=1234.5" }, request.Body.Split('&'));
    }

    [TestMethod]
    public void ARefusedHitIsReportedAsNotAccepted()
    {
        using var service = new LoopbackService(_ => (400, "application/json", """{"result":"error","message":"An unexpected website was found in the request: website id was set to '3'."}"""));
        LoopbackMatomoProvider provider = Open(service);

        List<object[]> rows = provider.Call("RecordHit", new Dictionary<string, object> { ["id_site"] = 3 });

        CollectionAssert.AreEqual(new object[] { 400, false }, rows.Single().Take(2).ToArray());
        StringAssert.Contains((string)rows.Single()[2], "unexpected website");
    }
}

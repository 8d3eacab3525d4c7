using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.AfasOnline;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The AFAS Online provider, registered and instantiated by name as the program does, against a loopback stand-in of
/// the App Connector (its base URL points at the stand-in, its token is the connection's). The open of a connection
/// provider needs a licence that nothing grants here, so the steps after the open run behind that check.
/// </summary>
[TestClass]
public class AfasOnlineProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(AfasOnlineProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(AfasOnlineProviderTests));

    /// <summary>
    /// The AFAS Online provider with the stand-in as its API.
    /// </summary>
    public sealed class LoopbackAfasOnlineProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : AfasOnlineProvider(owner, executionOptions, sqlExecutionStep)
    {
        internal static string BaseUrl;

        public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
            SetApiBaseUrl(owner, executionOptions, BaseUrl);
        }

        /// <summary>
        /// The token of the connection, as the open sets it, and the steps after the open.
        /// </summary>
        internal void OpenWith(string token)
        {
            Password = token;
            IsOpened = true;
            OnAfterOpenInternal(owner, executionOptions, null, null);
            IsAfterOpened = true;
        }
    }

    /// <summary>
    /// The open reads the metainfo of the token, whose group names the user's role, and then the Profit version with
    /// the same token.
    /// </summary>
    [TestMethod]
    public void OpenReadsMetainfoAndThenProfitVersionWithTheToken()
    {
        using var service = new LoopbackService(request => (200, "application/json", request.Target.Contains("metainfo")
            ? """{"info":{"envid":"O12345AA","appName":"Draritix","group":"O12345AA.Draritix"},"getConnectors":[],"updateConnectors":[]}"""
            : """{"version":"1.2.3"}"""));
        LoopbackAfasOnlineProvider.BaseUrl = service.Url + "/profitrestservices";

        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["AfasOnline"] = typeof(LoopbackAfasOnlineProvider) }));
        var provider = (LoopbackAfasOnlineProvider)connectionManager.InstantiateProvider(owner, executionOptions, "AfasOnline");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        provider.ProviderAttributes.Single(a => a.Code == "subscription").SetValue(owner, executionOptions, null, provider.Manager, 12345, ProviderAttributeNewValueOrigin.ConnectionString);
        provider.CheckUrls(owner, executionOptions, null);
        string token = $"<token><version>1</version><data>{Guid.NewGuid():N}</data></token>";

        provider.OpenWith(token);

        Assert.HasCount(2, service.Requests);
        StringAssert.Contains(service.Requests[1].Target, "profitversion");
        string authorization = "AfasToken " + Convert.ToBase64String(Encoding.UTF8.GetBytes(token));
        CollectionAssert.AreEqual(new[] { authorization, authorization }, service.Requests.Select(r => r.Headers["Authorization"]).ToArray());
    }
}

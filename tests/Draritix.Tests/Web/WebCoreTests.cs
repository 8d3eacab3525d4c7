using System.Net;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Web.Core;
using Draritix.Web.Core.BotScoring;
using Draritix.Web.Core.ResponseCache;
using Draritix.Web.Core.TestEndpoint;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Web;

/// <summary>
/// The web core as a server joins it: a minimal web application on this machine with the endpoints of the web core.
/// </summary>
[TestClass]
public class WebCoreTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(WebCoreTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(WebCoreTests));

    /// <summary>
    /// The heartbeat endpoint answers a GET with a successful heartbeat of the node, naming the source it was given.
    /// </summary>
    [TestMethod]
    public async Task HeartbeatEndpointAnswersForTheNode()
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        builder.Services.AddHttpContextAccessor();

        await using var app = builder.Build();
        app.MapDraritixHeartbeatEndpoint("node-under-test", new HeartbeatEndpointConfig { Enable = true });
        await app.StartAsync();

        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.Single();
        using var client = new HttpClient { BaseAddress = new Uri(address) };

        using var response = await client.GetAsync("/heartbeat?source=unit-test");
        var body = await response.Content.ReadAsStringAsync();

        Assert.AreEqual(HttpStatusCode.OK, response.StatusCode, body);
        using var json = JsonDocument.Parse(body);
        var root = json.RootElement;
        Assert.AreEqual("node-under-test", root.GetProperty("InstanceIdentification").GetString(), body);
        Assert.AreEqual("unit-test", root.GetProperty("Source").GetString(), body);
        Assert.IsTrue(root.GetProperty("Successful").GetBoolean(), body);
        Assert.AreEqual("itgentte019", root.GetProperty("MessageCode").GetString(), body);

        await app.StopAsync();
    }

    /// <summary>
    /// A cluster back after a whole idle window lands in the slot of its last active period: that period's requests feed the
    /// baseline, then each skipped period as zero.
    /// </summary>
    [TestMethod]
    public void ClusterBaselineTakesTheLastPeriodAfterAWholeIdleWindow()
    {
        var cluster = new ClusterEntry(1, 12, 0.5);

        cluster.Window.Record(100, RequestResourceKind.Page, false, false, 1);
        cluster.Window.Record(101, RequestResourceKind.Page, false, false, 2);
        cluster.Window.Record(160, RequestResourceKind.Page, false, false, 3);

        // Seeded with the 2 requests of period 10, then halved for each of the five empty periods 11 to 15.
        Assert.AreEqual(0.0625, cluster.Baseline);
    }

    /// <summary>
    /// The forwarded prefix is believed only when the original-for header names a known proxy, as the forwarded headers
    /// middleware writes it; a client that sends the header itself names another address.
    /// </summary>
    [TestMethod]
    public void ForwardedPrefixIsBelievedOnlyFromAKnownProxy()
    {
        var forwardedHeadersConfig = new ForwardedHeadersConfig { UseKestrelHeaderForwarding = true, ForwardedHeaders = ForwardedHeaders.XForwardedFor, KnownProxies = ["192.0.2.10"] };
        var services = new ServiceCollection()
            .Configure<ForwardedHeadersOptions>(options => Draritix.Web.Core.ConfigurationUtility.ConfigureHeaderForwarding(owner, executionOptions, options, forwardedHeadersConfig))
            .BuildServiceProvider();
        var httpContext = new DefaultHttpContext { RequestServices = services };
        httpContext.Request.Headers[ForwardedPrefix.HeaderName] = "/tenant/";

        httpContext.Request.Headers["X-Original-For"] = "203.0.113.7:50000";
        Assert.IsFalse(ForwardedPrefix.TryGetTrustedPrefix(owner, executionOptions, httpContext, out _));

        httpContext.Request.Headers["X-Original-For"] = "192.0.2.10:50000";
        Assert.IsTrue(ForwardedPrefix.TryGetTrustedPrefix(owner, executionOptions, httpContext, out var prefix));
        Assert.AreEqual("/tenant", prefix);
    }

    /// <summary>
    /// The response cache keeps apart two keys of 101 to 128 characters that differ only after their first 100: the second
    /// request gets its own answer, not the one cached under the first key.
    /// </summary>
    [TestMethod]
    public async Task ResponseCacheKeepsApartLongKeysWithTheSameStart()
    {
        // The cache reads the session of the request; a server registers its state helper at its start.
        if (!Helpers.StateIsResolved)
        {
            DependencyInjectionContainer.RegisterType<IStateHelper, SharedStateHelper>(owner, executionOptions, nameof(WebCoreTests));
        }

        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        builder.Services.AddHttpContextAccessor();

        await using var app = builder.Build();
        app.UseDraritixResponseCache(options =>
        {
            options.ODataResponseCacheDirectory = Directory.CreateTempSubdirectory("draritix-response-cache").FullName;
            options.OnBegin = (o, e, context, maxAge, overridden) =>
                Task.FromResult(new ResponseCacheInfo(o, e, new string('k', 100) + "-" + context.Request.Query["v"].ToString(), 3600, true, null));
        });
        app.MapGet("/report", (HttpContext context) => context.Request.Query["v"].ToString());
        await app.StartAsync();

        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.Single();
        using var client = new HttpClient { BaseAddress = new Uri(address) };

        Assert.AreEqual("one", await client.GetStringAsync("/report?v=one"));
        Assert.AreEqual("two", await client.GetStringAsync("/report?v=two"));

        await app.StopAsync();
    }
}

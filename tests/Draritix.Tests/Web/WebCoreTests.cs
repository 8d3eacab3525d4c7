using System.Net;
using System.Text.Json;
using Draritix.Web.Core.BotScoring;
using Draritix.Web.Core.TestEndpoint;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Web;

/// <summary>
/// The web core as a server joins it: a minimal web application on this machine with the endpoints of the web core.
/// </summary>
[TestClass]
public class WebCoreTests
{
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
}

using System.Net;
using System.Text.Json;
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
}

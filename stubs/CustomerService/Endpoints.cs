// Stand-in for the maker's Customer Service and licence server: the calls that the code makes, answered from the
// request (JSON with PascalCase names, as the client's Newtonsoft contracts in 008 read them). Written from the
// client's callers; the licence validation always refuses.
using System.Net;
using System.Text.Json.Nodes;

namespace Draritix.Stubs.CustomerService;

public static class Endpoints
{
    private static readonly DateTime StartedUtc = System.Diagnostics.Process.GetCurrentProcess().StartTime.ToUniversalTime();

    private static readonly Lock EventsLock = new();

    public static void Map(WebApplication app, string folder, string[] blockedAddresses)
    {
        var logger = app.Logger;

        app.Use(async (context, next) =>
        {
            await next(context);
            logger.LogInformation("{Method} {Host}{Path} {Status}", context.Request.Method, context.Request.Host, context.Request.Path, context.Response.StatusCode);
        });

        // The caller's external address (here the loopback address the call came from) and this machine's clock,
        // from which the client works out its clock's drift.
        app.MapPost("/api/system/myinfo/v4", (HttpContext context) => Results.Json(new
        {
            IpAddress = context.Connection.RemoteIpAddress?.ToString(),
            UtcTime = DateTime.UtcNow,
            NodeName = Environment.MachineName,
            RequestId = context.TraceIdentifier,
            UserAgent = context.Request.Headers.UserAgent.ToString()
        }));

        // Whether an address may use the software: every address is accepted unless the setting BlockedAddresses names
        // it (an address, or a range such as 10.0.0.0/8).
        app.MapPost("/api/system/validate/v5", async (HttpContext context) =>
        {
            var request = await ReadBody(context);
            var text = (string?)request?["IpAddress"];
            var rejectionReasonCode =
                string.IsNullOrEmpty(text) ? "itgenivn023"
                : !IPAddress.TryParse(text, out var address) ? "itgenivn007"
                : IsBlocked(address, blockedAddresses) ? "itgenivn030"
                : null;

            return Results.Json(new
            {
                IpAddress = text,
                IsIpAddressAccepted = rejectionReasonCode == null,
                RejectionReasonCode = rejectionReasonCode,
                RejectionReason = rejectionReasonCode switch
                {
                    null => null,
                    "itgenivn030" => $"The address {text} is on the list of blocked addresses.",
                    _ => $"'{text}' is no address."
                },
                NodeName = Environment.MachineName,
                RequestId = context.TraceIdentifier
            });
        });

        // No broadcast messages; the client may keep this answer for an hour.
        app.MapPost("/api/system/genericmessages/v3", () => Results.Json(new
        {
            GenericMessages = Array.Empty<object>(),
            DateExpiryUtc = DateTime.UtcNow.AddHours(1)
        }));

        // The messages to show the user at the event that the request names (start, after logon): this service has none.
        app.MapPost("/api/system/usermessages/v3", (HttpContext context) => Results.Json(new
        {
            UserMessages = Array.Empty<object>(),
            UtcTime = DateTime.UtcNow,
            NodeName = Environment.MachineName,
            RequestId = context.TraceIdentifier
        }));

        // Logged events are stored one a line in events.jsonl of the stand-in's folder; itgenlcr020 is a code that the
        // client counts as accepted.
        app.MapPost("/api/logging/event/v6", async (HttpContext context) =>
        {
            var startUtc = DateTime.UtcNow;
            var messages = (await ReadBody(context))?["Messages"] as JsonArray ?? [];

            lock (EventsLock)
            {
                File.AppendAllLines(Path.Combine(folder, "events.jsonl"), messages.Select(message => message?.ToJsonString() ?? "null"));
            }

            return Results.Json(new
            {
                ActionStart = startUtc,
                ActionEnd = DateTime.UtcNow,
                MessageCode = "itgenlcr020",
                MessageText = $"{messages.Count} events stored.",
                RowsSuccessful = messages.Count,
                RowsFailed = 0,
                RequestId = context.TraceIdentifier
            });
        });

        // The connectivity test that the client makes after its calls fail.
        app.MapGet("/test", (HttpContext context) => Results.Json(new
        {
            Successful = true,
            NowUtc = DateTime.UtcNow,
            IPAddressRequester = context.Connection.RemoteIpAddress?.ToString(),
            ProcessStartUtc = StartedUtc,
            RequestId = context.TraceIdentifier
        }));

        // The licence server: no key is valid here. itgenlic922 is the code the client itself gives a refusal.
        app.MapPost("/api/license/validate/v1", (HttpContext context) => Results.Json(new
        {
            IsValid = false,
            MessageCode = "itgenlic922",
            MessageText = "The licence key is refused: this is a stand-in of the licence server, which accepts no key.",
            NodeName = Environment.MachineName,
            RequestId = context.TraceIdentifier
        }));
    }

    private static async Task<JsonNode?> ReadBody(HttpContext context)
    {
        try
        {
            return await JsonNode.ParseAsync(context.Request.Body);
        }
        catch (System.Text.Json.JsonException)
        {
            return null;
        }
    }

    private static bool IsBlocked(IPAddress address, string[] blockedAddresses)
    {
        if (address.IsIPv4MappedToIPv6)
        {
            address = address.MapToIPv4();
        }

        return blockedAddresses.Any(blocked =>
            IPNetwork.TryParse(blocked, out var network) ? network.Contains(address)
            : IPAddress.TryParse(blocked, out var one) && one.Equals(address));
    }
}

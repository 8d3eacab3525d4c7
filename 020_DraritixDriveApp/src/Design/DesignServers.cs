using Draritix.Drive.Configuration;

namespace Draritix.Drive.App.Design;

/// <summary>
/// The servers the product reaches instead of them: one authoriser for the services and one catalogue, both of which answer from the scenario.
///
/// The URLs are not internet addresses on purpose: nothing here resolves, so a design window started by accident cannot write anything anywhere real, while the product still uses the same code to reach them.
/// </summary>
public sealed class DesignServers(DesignScenario scenario) : HttpMessageHandler
{
    public const string Connect = "https://connect.design.invalid";

    public const string Credentials = "https://credentials.design.invalid";

    /// <summary>
    /// Both base addresses end up here; only the path is matched, so the host makes no difference
    /// to the answer.
    /// </summary>
    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // A moment, so the wait is shown rather than skipped over.
        await Task.Delay(TimeSpan.FromMilliseconds(400), cancellationToken);

        string path = request.RequestUri?.AbsolutePath ?? string.Empty;
        // Any path not listed gets null and with it a 404, as a real server would for a page it
        // does not have.
        object? answer = path switch
        {
            // The authoriser's description of itself, and where to send the reader from there.
            "/.well-known/openid-configuration" => new { authorization_endpoint = $"{Connect}/authorize", token_endpoint = $"{Connect}/token", registration_endpoint = $"{Connect}/register", userinfo_endpoint = $"{Connect}/userinfo" },

            // The registration of the product as a client.
            "/register" => new { client_id = "draritix-drive-design" },

            // The token the product keeps, for the length it expects to be kept.
            "/token" => new { access_token = "design", refresh_token = "design", expires_in = 31536000 },

            // The account the product shows.
            "/userinfo" => new { name = "John Doe", email = "john.doe@acme.eu" },

            // The databases that can be added.
            "/credentials/api" => new DatabasesAnswer { Data = scenario.Offered },

            // The connections, and the databases each has; the same names as the drive has, everything else is empty.
            var p when p.StartsWith("/credentials/", StringComparison.Ordinal) => (object)new DataContainersAnswer { DataContainers = DesignScenario.Containers(Uri.UnescapeDataString(p.Split('/')[2])) },

            _ => null
        };

        // A request without an address reaches this with an empty path and so also gets the 404.
        if (answer is null)
        {
            return new HttpResponseMessage(System.Net.HttpStatusCode.NotFound) { RequestMessage = request };
        }

        // The answers are anonymous objects or small classes serialised as they are, so their
        // property names are the JSON names the product reads.
        return new HttpResponseMessage(System.Net.HttpStatusCode.OK)
        {
            RequestMessage = request,
            Content = new StringContent(System.Text.Json.JsonSerializer.Serialize(answer), System.Text.Encoding.UTF8, "application/json"),
        };
    }

    private sealed class DatabasesAnswer
    {
        public IReadOnlyList<CredentialsDatabase> Data { get; set; } = [];
    }

    private sealed class DataContainersAnswer
    {
        public IReadOnlyList<CredentialsDataContainer> DataContainers { get; set; } = [];
    }
}

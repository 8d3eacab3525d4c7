namespace Draritix.Basics;

/// <summary>
/// The node of Draritix Customer Service which a product calls for licence, subscription and logging. When
/// absent the production node of the release is used.
/// </summary>
[JsonDocumentation("Settings of the connection of a product with Draritix Customer Service.",
                   Title          = "Customer Service Runtime Settings",
                   AvailableSince = "27.1")]
public class CustomerServiceRuntimeSettings
{
    /// <summary>
    /// The address of the Customer Service node. Fallback: the production node of the release.
    /// </summary>
    [JsonDocumentation("The base address of the Customer Service node which a product calls for licence, "
                       + "subscription and logging, such as https://customerservice.vendor-eu.example. A node "
                       + "outside vendor-eu.example and vendor-com.example is only accepted with an Draritix-owned "
                       + "licence. When absent the production node of the release is used.",
                       Example        = "https://customerservice.vendor-eu.example",
                       Format = "uri",
                       AvailableSince = "27.1")]
    public string? BaseUrl { get; set; }
}

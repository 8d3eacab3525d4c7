using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.TeamViewer.Sessions;

/// <summary>
/// End customer of a session.
/// </summary>
public class EndCustomer (
    string logonCode,
    string fullName,
    string emailAddress
    )
{
    /// <summary>
    ///  Logon code of the end customer entity.
    /// </summary>
    [JsonProperty("customer_id")]
    public string? LogonCode { get; set; } = string.IsNullOrEmpty(logonCode) ? logonCode : logonCode.Truncate(100);

    /// <summary>
    /// Full name of the end customer entity.
    /// </summary>
    [JsonProperty("customer_name")]
    public string? FullName { get; set; } = string.IsNullOrEmpty(fullName) ? fullName : fullName.Truncate(100);

    /// <summary>
    /// Email of the end customer entity.
    /// </summary>
    [JsonProperty("email")]
    public string? Email { get; set; } = string.IsNullOrEmpty(emailAddress) ? emailAddress : emailAddress.Truncate(254);
}

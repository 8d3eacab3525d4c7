using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core.Models;

/// <summary>
/// The body of an error answer in the OData JSON format: <c>{"error": {"code", "message", "details", "innererror"}}</c>.
/// </summary>
public class ODataErrorResponse
{
    /// <summary>
    /// The error.
    /// </summary>
    [JsonPropertyName("error")]
    public ODataError Error { get; set; }
}

/// <summary>
/// An error in the OData JSON format.
/// </summary>
public class ODataError
{
    /// <summary>
    /// The message code.
    /// </summary>
    [JsonPropertyName("code")]
    public string Code { get; set; }

    /// <summary>
    /// The message.
    /// </summary>
    [JsonPropertyName("message")]
    public string Message { get; set; }

    /// <summary>
    /// Further details, each with its own code and message.
    /// </summary>
    [JsonPropertyName("details")]
    public List<ODataDetail> Details { get; set; }

    /// <summary>
    /// The error that caused this one; null when none.
    /// </summary>
    [JsonPropertyName("innererror")]
    public ODataError InnerError { get; set; }
}

/// <summary>
/// A detail of an error in the OData JSON format.
/// </summary>
public class ODataDetail
{
    /// <summary>
    /// The code of the detail.
    /// </summary>
    [JsonPropertyName("code")]
    public string Code { get; set; }

    /// <summary>
    /// The message of the detail.
    /// </summary>
    [JsonPropertyName("message")]
    public string Message { get; set; }
}

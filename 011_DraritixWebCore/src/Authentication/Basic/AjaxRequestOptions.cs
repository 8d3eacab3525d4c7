using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;


namespace Draritix.Web.Core.Authentication.Basic;


/// <summary>
/// Settings for recognising AJAX requests by a header name/value pair, and for whether the
/// WWW-Authenticate header is withheld. HeaderName and HeaderValue default to X-Requested-With and
/// XMLHttpRequest. Suppression is off unless set.
/// </summary>
public class AjaxRequestOptions
{

    /// <summary>
    ///     Name of the header to be sent on AJAX requests to indicate that this is an AJAX request.
    ///     Defaults to X-Requested-With which is used by the JQuery library and also checked
    ///     by default in WebService::IsAJAX.
    /// </summary>
    public string HeaderName { get; set; } = "X-Requested-With";

    /// <summary>
    ///     Value of the header to be sent on AJAX requests to indicate that this is an AJAX request.
    ///     Defaults to XMLHttpRequest which is used by the JQuery library and also checked
    ///     by default in WebService::IsAJAX.
    /// </summary>
    public string HeaderValue { get; set; } = "XMLHttpRequest";

    /// <summary>
    ///     Decides to suppress the WWW-Authenticate HTTP header.
    /// </summary>
    public bool SuppressWwwAuthenticateHeader { get; set; } = false;
}

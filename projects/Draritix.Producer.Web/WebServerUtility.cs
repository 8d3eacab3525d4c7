// The request's part of a web call's execution options, written from its callers in 061's controllers.
using System.Net;
using System.Web;

namespace Draritix.Web
{
    public static class WebServerUtility
    {
        /// <summary>
        /// Execution options of one request, named by its URL, with the caller's address as the user's address.
        /// </summary>
        public static ExecutionOptions GetExecutionOptions(GlobalState owner, HttpRequestBase request, ConnectionManager connectionManager)
        {
            ExecutionOptions result = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, request.RawUrl);
            result.GuiExternalIpV6Address = GetHttpRequestMessageIpV6Address(owner, result, connectionManager, request);
            return result;
        }

        /// <summary>
        /// The address of the caller as IPv6 (an IPv4 address mapped); null when the request has none.
        /// </summary>
        public static IPAddress GetHttpRequestMessageIpV6Address(GlobalState owner, ExecutionOptions executionOptions, ConnectionManager connectionManager, HttpRequestBase request)
        {
            return IPAddress.TryParse(request.UserHostAddress, out IPAddress address) ? address.MapToIPv6() : null;
        }
    }

    /// <summary>
    /// The web application's settings that its requests read.
    /// </summary>
    public class HttpApplicationBase : HttpApplication
    {
        /// <summary>
        /// The access control of the web application; none is configured here, so no request is refused by it.
        /// </summary>
        public static WebApplicationSetting WebApplicationSetting { get; set; }
    }
}

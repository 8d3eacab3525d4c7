/*
 * Runs the per-request checks defined by a web application setting. The HttpContext overload
 * collects the client IPv6 address and port from the execution options and the display URL and
 * HTTP method from the request. It then runs access control before the rate limit, so a request
 * denied by a rule never reaches the rate limiter. Each check writes a debug trace of its inputs,
 * requires a client address, and signals a denial by throwing ValidationException; returning
 * normally means the request may proceed.
 */
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;


namespace Draritix.Web.Core.AccessControl
{
    public static class AccessControlUtility
    {
        /// <summary>
        /// With no setting, no check runs and the request passes. The page argument becomes the
        /// context that both checks match against.
        /// </summary>
        public static async Task CheckAccessControl(GlobalState owner, ExecutionOptions executionOptions, WebApplicationSetting webApplicationSetting, HttpContext httpContext, string page, string userLogOnCode = null, string dataContainerId = null)
        {
            if (webApplicationSetting != null)
            {
                DataContextBase dataContext = DataContextBase.GetCurrent(owner, executionOptions);
                ConnectionManager databaseConnectionManager = dataContext.GetConnectionManager(owner, executionOptions);

                // The client address comes from the execution options, not from the HttpContext
                // connection. When it is null, each check throws DraritixSystemException after
                // tracing.
                IPAddress ipAddressClient = executionOptions.GuiExternalIpV6Address;
                int ipPort = executionOptions.GuiExternalIpV6Port ?? 0;

                // GetDisplayUrl returns the full absolute URL, including scheme, host, path and
                // query string, in its unescaped display form.
                string receivingUrl  = httpContext.Request.GetDisplayUrl();
                string httpVerb      = httpContext.Request.Method;

                // The order matters: awaiting access control first means its ValidationException
                // aborts before any rate limit bookkeeping is done for a denied request.
                await CheckAccessControl(owner, executionOptions, webApplicationSetting, userLogOnCode, dataContainerId, ipAddressClient, page, httpVerb, receivingUrl);
                await CheckRateLimit(   owner, executionOptions, webApplicationSetting, userLogOnCode, dataContainerId, ipAddressClient, page, httpVerb, receivingUrl);
            }
        }


        /// <summary>
        /// Rate limit
        /// </summary>
        /// <exception cref="DraritixSystemException"></exception>
        /// <exception cref="ValidationException"></exception>
        public static async Task CheckRateLimit(GlobalState owner, ExecutionOptions executionOptions, WebApplicationSetting was, string logOnCode, string dataContainerId, IPAddress ipV6AddressClient, string context, string httpVerb, string receivingUrl)
        {
            // The trace is written before the null-address check, so a request without an address
            // still leaves a log line. A null address appends nothing, which shows as "IPv6
            // address ''".
            StringBuilder build = new StringBuilder(240);
            build.Append("Check web application setting rate limits for context '");
            build.Append(context);
            build.Append("'");

            if (!string.IsNullOrEmpty(logOnCode))
            {
                build.Append(", log on code '");
                build.Append(logOnCode);
                build.Append("'");
            }

            if (!string.IsNullOrEmpty(dataContainerId))
            {
                build.Append(", data container ID '");
                build.Append(dataContainerId);
                build.Append("'");
            }

            if (!string.IsNullOrEmpty(executionOptions.CallerClientIdentifier))
            {
                build.Append(", user agent '");
                build.Append(executionOptions.CallerClientIdentifier);
                build.Append("'");
            }

            if (!string.IsNullOrEmpty(httpVerb))
            {
                build.Append(", HTTP verb '");
                build.Append(httpVerb);
                build.Append("'");
            }

            if (!string.IsNullOrEmpty(receivingUrl))
            {
                build.Append(", URL '");
                // Only the traced copy of the URL goes through HttpHelper.AnonymizeUrl; the rate
                // limiter still receives the raw receivingUrl.
                build.Append(HttpHelper.AnonymizeUrl(owner, executionOptions, receivingUrl, false));
                build.Append("'");
            }

            build.Append(" and IPv6 address '");
            build.Append(ipV6AddressClient);
            build.Append("'");
            build.Append(".");

            DraritixTrace.WriteLine(owner, executionOptions, build.ToString(), "itgenwag007", LoggingLevel.Debug);

            // A missing address is treated as a system error rather than a denial, with a code
            // (itgenwag003) distinct from the one access control uses (itgenwag002), so logs show
            // which check raised it.
            if (ipV6AddressClient == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenwag003", "The IPv6 address of the client is required.");
            }

            // Without a RateLimitControl, no rate limit applies.
            if (was.RateLimitControl != null)
            {
                (Boolean blockAccess, RateLimitControlElement blockingElement, long suggestedDelayMillis) = await was.RateLimitControl.AccessAllowed(owner, executionOptions, logOnCode, dataContainerId, ipV6AddressClient, context, httpVerb, receivingUrl);

                // The first tuple value is true when the request must be blocked.
                if (blockAccess)
                {
                    string      errorCode;
                    string      errorMessage;

                    // A positive delay selects itgenwag004 and includes the delay formatted with
                    // N0 in the current culture; for example, 1500 prints as "1,500 ms" under an
                    // English culture. Zero or a negative value selects itgenwag005. A null
                    // blockingElement shows as an empty slot name ''.
                    if (suggestedDelayMillis > 0)
                    {
                        errorCode    = "itgenwag004";
                        errorMessage = $"Rate limit exceeded on slot '{blockingElement?.SlotName}'; recommended delay {suggestedDelayMillis:N0} ms.";
                    }
                    else
                    {
                        errorCode    = "itgenwag005";
                        errorMessage = $"Rate limit exceeded on slot '{blockingElement?.SlotName}'.";
                    }

                    throw new ValidationException(owner, executionOptions, errorCode, errorMessage);
                }
            }
        }


        /// <summary>
        /// Access control
        /// </summary>
        /// <exception cref="DraritixSystemException"></exception>
        /// <exception cref="ValidationException"></exception>
        public static Task CheckAccessControl(GlobalState owner, ExecutionOptions executionOptions, WebApplicationSetting was, string logOnCode, string dataContainerId, IPAddress ipV6AddressClient, string context, string httpVerb, string receivingUrl)
        {
            // Not async: a denial is thrown synchronously at the call, before any Task is
            // returned, so even a caller that does not await sees the exception.
            StringBuilder build = new StringBuilder(240);
            build.Append("Check web application setting access control for context '");
            build.Append(context);
            build.Append("'");

            if (!string.IsNullOrEmpty(logOnCode))
            {
                build.Append(", log on code '");
                build.Append(logOnCode);
                build.Append("'");
            }

            if (!string.IsNullOrEmpty(dataContainerId))
            {
                build.Append(", data container ID '");
                build.Append(dataContainerId);
                build.Append("'");
            }

            build.Append(" and IPv6 address '");
            build.Append(ipV6AddressClient);
            build.Append("'");

            if (!string.IsNullOrEmpty(executionOptions.CallerClientIdentifier))
            {
                build.Append(" by user agent '");
                build.Append(executionOptions.CallerClientIdentifier);
                build.Append("'");
            }
 
            build.Append(".");
            DraritixTrace.WriteLine(owner, executionOptions, build.ToString(), "itgenwag006", LoggingLevel.Debug);

            if (ipV6AddressClient == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenwag002", "The IPv6 address of the client is required.");
            }

            // Only read inside the if-body, where the && guarantees AccessAllowed has run and
            // assigned it.
            AccessControlElement blockingElement;

            // Without an AccessControl list, every request is allowed. The check denies only when
            // AccessAllowed returns false.
            if (was.AccessControl != null 
                && !was.AccessControl.AccessAllowed(owner, executionOptions, logOnCode, dataContainerId, ipV6AddressClient, context, httpVerb, receivingUrl, out blockingElement)
                )
            {
                string errorCode    = null;
                string errorMessage = null;

                // A denial may come without a blocking rule; then both defaults apply. Each field
                // falls back on its own: a rule with ErrorCode "X" and an empty message gives code
                // "X" with message "Unauthorized access."
                if (blockingElement != null)
                {
                    errorCode    = blockingElement.ErrorCode;
                    errorMessage = blockingElement.ErrorMessage;
                }

                if (string.IsNullOrEmpty(errorCode))
                {
                    errorCode = "itgenwag001";
                }

                if (string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = "Unauthorized access.";
                }

                throw new ValidationException(owner, executionOptions, errorCode, errorMessage);
            }

            // Reaching here means the request is allowed.
            return Task.CompletedTask;
        }
    }
}

/*
 * Decides whether a request should get an API-style error answer and holds the JSON profile for
 * error answers. For resolves the options per request from dependency injection, falling back to
 * one shared default instance that has no prefixes, no predicate and the default profile.
 */
using System;
using System.Collections.Generic;

using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Web.Core
{
    public class ErrorAnswerOptions
    {
        private static readonly ErrorAnswerOptions defaultOptions = new ErrorAnswerOptions();
        private readonly List<string> apiPathPrefixes = new List<string>();

        private Func<HttpContext, bool> isApiRequest;
        private bool allRequestsAreApi;
        private ErrorAnswerJsonProfile jsonProfile;

        /// <summary>
        /// The default is a single static instance, so changing it affects every request that has
        /// no registered options.
        /// </summary>
        public static ErrorAnswerOptions Default => defaultOptions;

        public static ErrorAnswerOptions For(HttpContext httpContext)
        {
            return httpContext.RequestServices?.GetService<ErrorAnswerOptions>() ?? Default;
        }

        public List<string> ApiPathPrefixes => apiPathPrefixes;

        public Func<HttpContext, bool> IsApiRequest
        {
            get => isApiRequest;
            set => isApiRequest = value;
        }

        public bool AllRequestsAreApi
        {
            get => allRequestsAreApi;
            set => allRequestsAreApi = value;
        }

        public ErrorAnswerJsonProfile JsonProfile
        {
            get => jsonProfile;
            set => jsonProfile = value;
        }

        /// <summary>
        /// Checked in order: the all-requests flag, then the predicate, then each prefix against
        /// both the original path and the current path, ignoring case. For example, a request for
        /// /api/orders re-executed at /error still matches the prefix /api through its original
        /// path.
        /// </summary>
        public bool IsApi(HttpContext httpContext)
        {
            if (AllRequestsAreApi || (IsApiRequest?.Invoke(httpContext) ?? false))
            {
                return true;
            }

            string path = httpContext.Request.Path.Value ?? string.Empty;
            string originalPath = ErrorAnswer.GetOriginalPath(httpContext) ?? path;

            foreach (string prefix in ApiPathPrefixes)
            {
                if (originalPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) || path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}

using System;
using Draritix.Basics;

#nullable enable

namespace Draritix.Web.Core.IpValidation
{
    /// <summary>
    /// Per-request IP validation inputs.
    /// </summary>
    public sealed class IpValidationRequest
    {
        /// <summary>Configured options.</summary>
        public IpValidationOptions Options { get; init; }

        /// <summary>Request id, used for logging.</summary>
        public string RequestId { get; init; }

        /// <summary>Request path, used for exemptions and denial responses.</summary>
        public string Path { get; init; }

        /// <summary>Normally, the forwarded IP address; or the direct peer when header validation is disabled.</summary>
        public string CallContextCode { get; init; } = string.Empty;

        /// <summary>Normally, the request URL context; or a URL context when API key validation is disabled.</summary>
        public string DisplayContext { get; init; } = string.Empty;

        /// <summary>When validation resolves as failed, whether the request should be denied.</summary>
        public bool FailOnError { get; init; }

        /// <summary>Whether unvalidated requests should be temporarily blocked for public content.</summary>
        public bool ConcernsPublicContent { get; init; }

        /// <summary>API key exception lookup, if API key validation is enabled.</summary>
        public Func<ValidateResponse, string> GetExemption { get; init; }

        /// <summary>Resource string lookup.</summary>
        public required Func<string, string> Translate { get; init; }

        /// <summary>Whether the application considers itself running in a development environment.</summary>
        public Func<bool> IsDevelopment { get; init; }
    }
}

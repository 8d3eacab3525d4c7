/*
 * Holds body-size and header-timeout limits and applies them to Kestrel, with the body limit read
 * from configuration and kept within a fixed ceiling.
 */
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using System;
using System.Globalization;

namespace Draritix.Web.Core;

/// <summary>
/// Conservative request limits to protect web services.
/// </summary>
public static class RequestLimits
{
	public const long DefaultMaximumRequestBodyBytes = 64 * 1024;
	/// <summary>
	/// Configured values above 4,194,304 bytes are not clamped; they are rejected in favour of the
	/// default.
	/// </summary>
	public const long HighestMaximumRequestBodyBytes = 4 * 1024 * 1024;
	public const string MaximumRequestBodyBytesKey = "Draritix:Limits:MaximumRequestBodyBytes";
	public static readonly TimeSpan DefaultRequestHeadersTimeout = TimeSpan.FromSeconds(15);

	public static void Apply(
		KestrelServerLimits limits,
		long maximumRequestBodyBytes,
		TimeSpan? requestHeadersTimeout = null,
		long? maximumConcurrentConnections = null)
	{
		limits.MaxRequestBodySize = maximumRequestBodyBytes;
		limits.RequestHeadersTimeout = requestHeadersTimeout ?? DefaultRequestHeadersTimeout;

		// A null connection limit leaves Kestrel's existing setting untouched.
		if (maximumConcurrentConnections is not null)
		{
			limits.MaxConcurrentConnections = maximumConcurrentConnections;
		}
	}

	public static long GetMaximumRequestBodyBytes(
		IConfiguration configuration,
		string key = MaximumRequestBodyBytesKey,
		long defaultBytes = DefaultMaximumRequestBodyBytes)
	{
		// NumberStyles.None allows digits only, so "-5", " 100" or "1,000" fail to parse, while
		// "0" parses but fails the positive check; all of these return defaultBytes.
		if (!long.TryParse(configuration[key], NumberStyles.None, CultureInfo.InvariantCulture, out var configuredBytes)
			|| configuredBytes <= 0
			|| configuredBytes > HighestMaximumRequestBodyBytes)
		{
			return defaultBytes;
		}

		return configuredBytes;
	}
}

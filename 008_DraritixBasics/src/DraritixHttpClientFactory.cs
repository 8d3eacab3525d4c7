using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading;

namespace Draritix.Basics;

/// <summary>
/// Constructs HTTP(S) clients and messages. This is the only place constructing those.
/// </summary>
public static class DraritixHttpClientFactory
{
    /// <summary>
    /// The lifetime of a pooled connection.
    /// </summary>
    public static readonly TimeSpan POOLED_CONNECTION_LIFETIME = TimeSpan.FromMinutes(2);

    /// <summary>
    /// The default for <see cref="DraritixHttpClientSettings"/>.MaximumAutomaticRedirections.
    /// </summary>
    public const int DEFAULT_MAXIMUM_AUTOMATIC_REDIRECTIONS = 5;

    /// <summary>
    /// 0 until the decompression setting has been logged for the first time; then 1.
    /// </summary>
    private static int decompressionLogged;

    /// <summary>
    /// The automatic decompression methods, as set in the configuration. When none is enabled, this answers
    /// <see cref="DecompressionMethods"/>.None.
    /// </summary>
    public static DecompressionMethods GetAutomaticDecompression()
    {
        // The setting is read on each call, so a handler created after a configuration change
        // picks up the new methods.
        var decompression = RuntimeSettings.Current.Basics.Http.Decompression;

        var result = DecompressionMethods.None;

        if (decompression.GzipEnabled)
        {
            result |= DecompressionMethods.GZip;
        }

        if (decompression.DeflateEnabled)
        {
            result |= DecompressionMethods.Deflate;
        }

        if (decompression.BrotliEnabled)
        {
            result |= DecompressionMethods.Brotli;
        }

        return result;
    }

    /// <summary>
    /// The "Accept-Encoding" header value matching <see cref="GetAutomaticDecompression"/>, or null when neither
    /// gzip, deflate nor brotli is enabled. For diagnostic messages only: <see cref="SocketsHttpHandler"/> sends
    /// the request header itself.
    /// </summary>
    public static string? GetAcceptEncodingHeaderValue()
    {
        var methods = GetAutomaticDecompression();

        var result = new List<string>(3);

        if (methods.HasFlag(DecompressionMethods.GZip))
        {
            result.Add("gzip");
        }

        if (methods.HasFlag(DecompressionMethods.Deflate))
        {
            result.Add("deflate");
        }

        if (methods.HasFlag(DecompressionMethods.Brotli))
        {
            result.Add("br");
        }

        return result.Count == 0 ? null : string.Join(", ", result);
    }

    /// <summary>
    /// Writes the decompression setting to the trace once per process.
    /// </summary>
    private static void LogDecompressionOnce(GlobalState owner, ExecutionOptions executionOptions, DecompressionMethods methods)
    {
        // Exchange makes only the first of several concurrent callers write the trace line; the
        // rest see 1 and return.
        if (Interlocked.Exchange(ref decompressionLogged, 1) != 0)
        {
            return;
        }

        var brotli = methods.HasFlag(DecompressionMethods.Brotli) ? "on" : "off";

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Automatic decompression of HTTP responses: gzip {(methods.HasFlag(DecompressionMethods.GZip) ? "on" : "off")}, deflate {(methods.HasFlag(DecompressionMethods.Deflate) ? "on" : "off")}, Brotli {brotli}. Accept-Encoding: '{GetAcceptEncodingHeaderValue() ?? "(none)"}'.",
            "itgenhhr217",
            LoggingLevel.Info);
    }

    /// <summary>
    /// Constructs an HTTP(S) client with the given settings.
    /// </summary>
    public static HttpClient CreateClient(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DraritixHttpClientSettings settings)
    {
        if (settings == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenhhr197",
                "No HTTP client settings were given.");
        }

        // An infinite client timeout leaves request deadlines to the caller's cancellation token,
        // so the default 100 second client limit cannot cut a run short.
        return new HttpClient(
            CreateHandler(
                owner,
                executionOptions,
                settings),
            disposeHandler: true)
        {
            Timeout = Timeout.InfiniteTimeSpan
        };
    }

    /// <summary>
    /// Constructs the handler underlying a client, for code keeping it longer between runs.
    /// </summary>
    public static HttpMessageHandler CreateHandler(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DraritixHttpClientSettings settings)
    {
        if (settings == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenhhr213",
                "No HTTP client settings were given.");
        }

#if NETFRAMEWORK
        // .NET Framework has no SocketsHttpHandler and no Brotli: its HttpClientHandler, without the pooled connections'
        // lifetime and the connect timeout.
        var handler = new HttpClientHandler
        {
            AutomaticDecompression = GetAutomaticDecompression() & ~DecompressionMethods.Brotli
        };
#else
        var handler = new SocketsHttpHandler
        {
            AutomaticDecompression = GetAutomaticDecompression(),

            PooledConnectionLifetime = POOLED_CONNECTION_LIFETIME
        };
#endif

        LogDecompressionOnce(owner, executionOptions, handler.AutomaticDecompression);

#if !NETFRAMEWORK
        if (settings.ConnectTimeout.HasValue)
        {
            handler.ConnectTimeout = settings.ConnectTimeout.Value;
        }
#endif

        handler.AllowAutoRedirect = settings.AllowAutoRedirect;

        // The redirect bound is only applied when redirects are followed.
        if (settings.AllowAutoRedirect)
        {
            handler.MaxAutomaticRedirections = settings.MaximumAutomaticRedirections;
        }

        // Without a container, cookies are switched off entirely instead of being kept in a
        // handler-private container.
        if (settings.CookieContainer == null)
        {
            handler.UseCookies = false;
        }
        else
        {
            handler.UseCookies = true;
            handler.CookieContainer = settings.CookieContainer;
        }

        handler.DefaultProxyCredentials = CredentialCache.DefaultCredentials;

        // The limit is only raised, never lowered below the handler's own value.
        if (handler.MaxConnectionsPerServer < HttpHelper.RecommendedMinimumConnectionLimit)
        {
            handler.MaxConnectionsPerServer = HttpHelper.RecommendedMinimumConnectionLimit;
        }

#if NETFRAMEWORK
        handler.SslProtocols = HttpHelper.EnabledSslProtocols;
#else
        handler.SslOptions.EnabledSslProtocols = HttpHelper.EnabledSslProtocols;
#endif

        return handler;
    }
}

/*
 * Sets up the ASP.NET Core forwarded-headers middleware from a proxy configuration, logs the
 * options that result, and prints an application title banner. ConfigureHeaderForwarding changes
 * the middleware options only when Kestrel header forwarding is enabled. It checks each known
 * proxy through TryParseKnownProxyAddress, which throws on a malformed entry, and ends by calling
 * LogForwardedHeadersOptions. PrintApplicationTitle has WriteApplicationTitle write the banner to
 * the console, then sends the returned main line to the trace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;

using Draritix.Basics;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.HttpOverrides;

namespace Draritix.Web.Core;

/// <summary>
/// Utility methods for configuration actions.
/// </summary>
public static class ConfigurationUtility
{
  /// <summary>
  /// Configures the X-Forwarded-* middleware based on the supplied proxy configuration.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options for tracing.</param>
  /// <param name="options">Middleware options to update.</param>
  /// <param name="forwardedHeadersConfig">Proxy configuration.</param>
  /// <exception cref="DraritixSystemException">A known proxy value is not a valid IP address.</exception>
  public static void ConfigureHeaderForwarding(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ForwardedHeadersOptions options,
    ForwardedHeadersConfig forwardedHeadersConfig)
  {
    // When forwarding is disabled, the options object is left exactly as received and only a debug
    // trace is written.
    if (forwardedHeadersConfig.UseKestrelHeaderForwarding)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Enabling header forwarding.", "itgencnu003");

      // A missing setting falls back to the enum default, which has no flags set. The prefix flag
      // is then masked out, so XForwardedFor|XForwardedProto|XForwardedPrefix becomes
      // XForwardedFor|XForwardedProto before it is assigned.
      ForwardedHeaders forwardedHeaders = forwardedHeadersConfig.ForwardedHeaders ?? default;
      if (forwardedHeaders.HasFlag(ForwardedHeaders.XForwardedPrefix))
      {
        forwardedHeaders &= ~ForwardedHeaders.XForwardedPrefix;
        DraritixTrace.WriteLine(owner, executionOptions, "Header 'X-Forwarded-Prefix' left to ForwardedPrefix instead of the forwarded-headers middleware.", "itgencnu015");
      }

      options.ForwardedHeaders = forwardedHeaders;
      DraritixTrace.WriteLine(owner, executionOptions, $"Headers to forward: {forwardedHeaders}", "itgencnu004");

      // Without a configured limit, the middleware processes only one forwarded entry.
      int forwardLimit = forwardedHeadersConfig.ForwardLimit ?? 1;
      options.ForwardLimit = forwardLimit;
      DraritixTrace.WriteLine(owner, executionOptions, $"Forward limit: {forwardLimit}", "itgencnu005");

      // Only successfully parsed addresses are counted. Null or blank entries are skipped, and a
      // malformed entry throws, so proxies added before it stay in the options.
      int knownProxyCount = 0;
      foreach (string knownProxyTxt in forwardedHeadersConfig.KnownProxies ?? [])
      {
        IPAddress address = TryParseKnownProxyAddress(owner, executionOptions, knownProxyTxt);
        if (address != null)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Add known proxy #{knownProxyCount:N0}: {address}", "itgencnu006", LoggingLevel.Debug, null, null, null, knownProxyCount);
          // Entries are appended to whatever KnownProxies already holds; they do not replace it.
          options.KnownProxies.Add(address);
          ++knownProxyCount;
        }
      }

      // An empty or absent list only produces a trace message; configuration still continues.
      if (knownProxyCount == 0)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "No known proxies were added. This is only fine when no load balancer is in front of the website.", "itgencnu009");
      }

      int allowedHostCount = 0;
      // Only null or empty host names are skipped. Whitespace-only or padded names are added as
      // they stand, because they are not trimmed.
      foreach (string allowedHost in forwardedHeadersConfig.AllowedHosts ?? [])
      {
        if (!string.IsNullOrEmpty(allowedHost))
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Add allowed host name #{allowedHostCount:N0}: {allowedHost}", "itgencnu007", LoggingLevel.Debug, null, null, null, allowedHostCount);
          options.AllowedHosts.Add(allowedHost);
          ++allowedHostCount;
        }
      }

      if (allowedHostCount == 0)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "No allowed host names were added.", "itgencnu010");
      }

      // The log reflects the final options, including any entries the collections held before this
      // method ran.
      LogForwardedHeadersOptions(owner, executionOptions, options);
    }
    else
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Proxy configuration: Kestrel header forwarding not enabled.", "itgencnu002", LoggingLevel.Debug);
    }
  }

  /// <summary>
  /// Returns null for null or blank input so that the caller skips the entry. Otherwise it returns
  /// a parsed address or throws.
  /// </summary>
  private static IPAddress TryParseKnownProxyAddress(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string knownProxyTxt)
  {
    string normalized = knownProxyTxt?.Trim();
    if (string.IsNullOrEmpty(normalized))
    {
      return null;
    }

    if (!IPAddress.TryParse(normalized, out IPAddress address) ||
        (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork &&
         address.ToString() != normalized))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        validationCode: "itgencnu011",
        errorMessage: $"The known proxy '{normalized}' is not a complete IP address.",
        kindRequest: "Specify each known proxy as one complete IPv4 or IPv6 address, such as '192.0.2.10' or '2001:db8::10'; a network such as '192.0.2.0/24' is not supported.",
        parameter1: normalized);
    }

    if (address.IsIPv4MappedToIPv6)
    {
      address = address.MapToIPv4();
    }

    return address;
  }

  /// <summary>
  /// Logs the effective X-Forwarded-* middleware configuration.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options for tracing.</param>
  /// <param name="options">Configured middleware options.</param>
  public static void LogForwardedHeadersOptions(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ForwardedHeadersOptions options)
  {
    // Each collection is flattened to comma-joined text so the full configuration fits in a single
    // trace line.
    string knownProxies = StringifyFormat.JoinNull(", ", ((IEnumerable<IPAddress>)options.KnownProxies).Select(a => a.GetDatabaseString(false)));
    string allowedHosts = StringifyFormat.JoinNull(", ", (IEnumerable<string>)options.AllowedHosts);
    string knownIpNetworks = StringifyFormat.JoinNull(", ", ((IEnumerable<System.Net.IPNetwork>)options.KnownIPNetworks).Select(a => a.ToString()));

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Proxy configuration loaded: forward limit {options.ForwardLimit}" +
      $", forwarded headers: {options.ForwardedHeaders}" +
      $", known proxies: {knownProxies}" +
      $", allowed hosts: {allowedHosts}" +
      $", known IP networks: {knownIpNetworks}" +
      $", required header symmetry: {options.RequireHeaderSymmetry}" +
      $", forwarded for header name: {options.ForwardedForHeaderName}" +
      $", forwarded host header name: {options.ForwardedHostHeaderName}" +
      $", forwarded proto header name: {options.ForwardedProtoHeaderName}" +
      $", forwarded prefix header name: {options.ForwardedPrefixHeaderName}" +
      $", original for header name: {options.OriginalForHeaderName}" +
      $", original host header name: {options.OriginalHostHeaderName}" +
      $", original proto header name: {options.OriginalProtoHeaderName}" +
      $", original prefix header name: {options.OriginalPrefixHeaderName}" +
      $".",
      "itgencnu008");
  }

  /// <summary>
  /// Prints the application title.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options for tracing.</param>
  public static void PrintApplicationTitle(GlobalState owner, ExecutionOptions executionOptions)
  {
    // GetExecutingAssembly returns the assembly that contains this code, so the title and version
    // shown belong to this library rather than the entry application.
    Assembly dataAssembly = Assembly.GetExecutingAssembly();

    string applicationTitle = Application.GetApplicationNameWithVersion(owner, executionOptions, false, dataAssembly);
    // The banner goes straight to the console. Only its main line is returned and traced at Info
    // level, so the log still records the title.
    string applicationLine = ConfigurationUtility.WriteApplicationTitle(Console.Out, owner, executionOptions, applicationTitle);

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      applicationLine,
      "itgencnu012",
      LoggingLevel.Info);
  }

  /// <summary>
  /// Writes the application title.
  /// </summary>
  /// <param name="writer">Writer for the information.</param>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options for tracing.</param>
  /// <param name="applicationNameVersion">Name and version of the application.</param>
  /// <returns>The application title line that has been written.</returns>
  public static string WriteApplicationTitle(TextWriter writer, GlobalState owner, ExecutionOptions executionOptions, string applicationNameVersion)
  {
    string format2 =
      TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_copyright_message_par3", "(C) Copyright {0}-{1} {2}, the Netherlands. All rights reserved.").FormatSafe(
        2004,
        DateTime.UtcNow.Year,
        "Draritix Software BV");

    string format3 = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_application_title_format_utc", "*** {0} on {1} (UTC) ***");

    // The timestamp pattern quotes its separators so that the current culture cannot change them.
    // It always renders as day-month-year followed by 24-hour time.
    string mainLine = format3.FormatSafe(applicationNameVersion, DateTime.UtcNow.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"));

    // Empty line to clearly separate the application title from all further messages.
    writer.WriteLine(string.Empty);
    writer.WriteLine(mainLine);

    // The server description line is optional; when it is null, no line is written.
    string serverDescriptionLine = ServerDescription.GetLine(owner, executionOptions);
    if (serverDescriptionLine != null)
    {
      writer.WriteLine(serverDescriptionLine);
    }

    // Empty line to clearly separate the title from the copyright message.
    writer.WriteLine(string.Empty);
    writer.WriteLine(format2);

    // Empty line to clearly separate the application title from all further messages.
    writer.WriteLine(string.Empty);

    // Flushing pushes the banner out before any later console or log output.
    writer.Flush();

    return mainLine;
  }
}

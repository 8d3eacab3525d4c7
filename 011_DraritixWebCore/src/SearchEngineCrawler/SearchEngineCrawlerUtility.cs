using Draritix.Basics;
using static Draritix.Basics.Helpers;
using Draritix.Web.Core.IpValidation;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Web.Core.SearchEngineCrawler
{
  /// <summary>
  /// Determines which search engine an IP address belongs to, using the crawler address ranges published by various providers in the format of
  /// <a href="https://developers.google.com/static/crawling/ipranges/common-crawlers.json">https://developers.google.com/static/crawling/ipranges/common-crawlers.json</a>.
  /// The lists are downloaded at most once per day, cached on disk and held in memory.
  /// When a list cannot be downloaded, the previously cached or loaded version is used.
  /// </summary>
  public static class SearchEngineCrawlerUtility
  {
    /// <summary>
    /// Lists are re-downloaded only when the cached copy is at least this many days old; passed on
    /// to the download helper.
    /// </summary>
    private const int DAYS_BETWEEN_DOWNLOADS = 1;

    // Shortest prefix lengths accepted from a list; broader ranges are ignored.
    private const int MINIMUM_PREFIX_LENGTH_IPV4 = 16;
    /// <summary>
    /// A list entry shorter than these lengths is counted as ignored and never matches, so an
    /// overly broad range cannot mark a large part of the address space as a crawler.
    /// </summary>
    private const int MINIMUM_PREFIX_LENGTH_IPV6 = 32;

    /// <summary>
    /// Get the search engine an IP address belongs to, using the union of the configured crawler IP lists in the format of
    /// <a href="https://developers.google.com/static/crawling/ipranges/common-crawlers.json">https://developers.google.com/static/crawling/ipranges/common-crawlers.json</a>.
    /// When these files cannot be downloaded, the previously downloaded files on this web server are used with a warning in the log.
    /// Refreshes run in the background; lookups use the ranges loaded before until the refresh completes.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="ipValidationConfig">
    /// Configuration from user properties in section <c>IpValidation</c>; list <c>SearchEngineCrawlerUrls</c> with one URL per crawler IP list, JSON format such as
    /// <a href="https://developers.google.com/search/apis/ipranges/googlebot.json">https://developers.google.com/search/apis/ipranges/googlebot.json</a>, with the same shape as
    /// <a href="https://developers.google.com/static/crawling/ipranges/common-crawlers.json">https://developers.google.com/static/crawling/ipranges/common-crawlers.json</a>.
    /// Empty or absent list to use the default lists.
    /// </param>
    /// <param name="ipAddress">IP address.</param>
    /// <returns>Search engine or <c>null</c>.</returns>
    public static string GetSearchEngine(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IBasicProviderManager manager,
      IpValidationConfig ipValidationConfig,
      IPAddress ipAddress)
    {
      if (ipAddress == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenivn225", "IP address missing.");
      }

      // Blank entries are dropped first, so a configuration holding only blank URLs also falls
      // back to the default lists.
      var configuredUrls =
        (ipValidationConfig?.SearchEngineCrawlerUrls?.Where(_url => !string.IsNullOrWhiteSpace(_url)).ToArray())
          ?? Array.Empty<string>();

      // The lists passed here are used only for the first synchronous load and for later
      // refreshes; once loaded, the in-memory ranges are shared by all callers whatever
      // configuration they pass.
      return Init(owner, executionOptions, manager, configuredUrls.Length != 0 ? configuredUrls : DEFAULT_URLS).FindEngine(owner, executionOptions, ipAddress);
    }

    // The engine is the host of the list URL; the cache file name adds the final path segment
    // when a host publishes more than one list.

    internal static string GetEngineName(string url)
    {
      // A string that is not an absolute URL is used as its own engine name instead of failing.
      return Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.Host : url;
    }

    internal static string GetCacheName(string url, string engine)
    {
      var qualifier = Uri.TryCreate(url, UriKind.Absolute, out var uri)
        ? System.IO.Path.GetFileNameWithoutExtension(uri.AbsolutePath)
        : string.Empty;

      // These qualifiers map to the bare host name, so a host's main list and a non-URL entry
      // share one cache file; any other file name, such as "special-crawlers", gets its own file
      // so lists of the same host do not overwrite each other.
      switch (qualifier)
      {
        case "":
        case "common-crawlers":
        case "bingbot":
        case "applebot":
        case "duckduckbot":
          return engine;

        default:
          return engine + "-" + qualifier;
      }
    }

    // Key: address family followed by the network bits in binary.
    internal static string GetKey(GlobalState owner, ExecutionOptions executionOptions, string prefixText)
    {
      if (string.IsNullOrWhiteSpace(prefixText))
      {
        return null;
      }

      var parts = prefixText.Trim().Split('/');
      // Input with more than one slash or an unparseable address is rejected; returning null makes
      // the caller count the entry as ignored.
      if (parts.Length > 2 || !IPAddress.TryParse(parts[0], out var network))
      {
        return null;
      }

      var isIpV4 = network.AddressFamily == AddressFamily.InterNetwork;
      var maximumLength = isIpV4 ? 32 : 128;
      // Without a "/length" part the entry is a single host, ie. a full-length prefix of 32 or 128
      // bits.
      var length = maximumLength;
      if (parts.Length == 2 && !int.TryParse(parts[1], out length))
      {
        return null;
      }

      if (length < (isIpV4 ? MINIMUM_PREFIX_LENGTH_IPV4 : MINIMUM_PREFIX_LENGTH_IPV6) || length > maximumLength)
      {
        return null;
      }

      return (isIpV4 ? "4:" : "6:")
        + NetworkUtility.IpAddressToBinaryPrefix(owner, executionOptions, network, length);
    }

    internal static HashSet<string> ParseKeys(GlobalState owner, ExecutionOptions executionOptions, string json, out int ignoredCount)
    {
      var result = new HashSet<string>();
      ignoredCount = 0;

      // A document without a "prefixes" array yields no keys and no ignored entries; JSON that
      // cannot be parsed throws and is handled by the caller.
      if (JObject.Parse(json)["prefixes"] is not JArray prefixes)
      {
        return result;
      }

      foreach (var prefix in prefixes)
      {
        // Entries may be objects with "ipv4Prefix" or "ipv6Prefix", or plain strings; anything
        // else becomes null and is ignored.
        var prefixText = prefix is JObject prefixObject
          ? prefixObject.Value<string>("ipv4Prefix") ?? prefixObject.Value<string>("ipv6Prefix")
          : prefix.Type == JTokenType.String ? prefix.Value<string>() : null;

        var key = GetKey(owner, executionOptions, prefixText);
        if (key == null)
        {
          ignoredCount++;
          continue;
        }

        result.Add(key);
      }

      return result;
    }

    // Downloads a crawler IP list when the cached copy is outdated and returns the cached content.

    private static string DownloadList(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IBasicProviderManager manager,
      string url,
      string engine)
    {
      var publicCacheFolder = Draritix.Basics.Helpers.Environment.GetPublicCacheFolder(owner, executionOptions);
      var cachedListName = GetCacheName(url, engine);

      var cachedFileName = Path.Combine(
        publicCacheFolder,
        FileBasicUtility.GetNormalizedFileName(owner, executionOptions, $"search-engine-crawlers-{cachedListName}.json") ?? "search-engine-crawlers.json");

      var checkFileName = Path.Combine(
        publicCacheFolder,
        FileBasicUtility.GetNormalizedFileName(owner, executionOptions, $"search-engine-crawlers-{cachedListName}.sig") ?? "search-engine-crawlers.sig");

      try
      {
        // Failure here is only logged, so the file cached by an earlier download is read below.
        HttpHelper.DownloadAndUpdateFileFromUrl(
          owner,
          executionOptions,
          manager,
          url,
          cachedFileName,
          checkFileName,
          false,
          "File whose creation time is used by Draritix software as a signature to signal the age of the linked file with the address ranges of a search engine.",
          DAYS_BETWEEN_DOWNLOADS);
      }
      catch (Exception downloadException)
      {
        DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, downloadException.GetNoExecutionOptionsHandlerId(), false);

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"The address ranges of search engine '{engine}' can not be downloaded from '{url}', use the previous download. Cause: {downloadException.ToStringWithData(owner, executionOptions)}",
          "itgenivn222",
          LoggingLevel.Warning,
          eventSeverity: LoggingTags.MaxMindTags);
      }
      
      try
      {
        // Even after download the file can be missing when there is no internet connection or the host is not ready.
        return FileBasicUtility.CheckFileExists(owner, executionOptions, cachedFileName)
          ? FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, cachedFileName)
          : null;
      }
      catch (Exception accessException) when (FileBasicUtility.IsAccessDeniedException(owner, executionOptions, accessException))
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"The address ranges of search engine '{engine}' can not be read as '{DeviceInfoUtility.UserLogonCode}' from '{cachedFileName}'. Cause: {accessException.ToStringWithData(owner, executionOptions)}",
          "itgenivn223",
          LoggingLevel.Warning,
          eventSeverity: LoggingTags.MaxMindTags);

        return null;
      }
    }

    // Combines the key sets of all lists per engine; lists without a current download
    // fall back to the keys of the previously loaded instance.

    private static CrawlerNetworks Load(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IBasicProviderManager manager,
      string[] urls,
      CrawlerNetworks previous)
    {
      var start = DateTime.UtcNow;
      var keysByEngine = new Dictionary<string, HashSet<string>>();

      var ignored = 0;
      var missing = 0;

      foreach (var url in urls)
      {
        var engine = GetEngineName(url);
        var keys = new HashSet<string>();
        var json = DownloadList(owner, executionOptions, manager, url, engine);
        
        if (!string.IsNullOrEmpty(json))
        {
          try
          {
            keys = ParseKeys(owner, executionOptions, json, out var ignoredForList);
            ignored += ignoredForList;
          }
          catch (JsonException jsonException)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"The address ranges of search engine '{engine}' are no JSON of the expected shape. Cause: {jsonException.GetMessageWithData(owner, executionOptions)}",
              "itgenivn226",
              LoggingLevel.Warning,
              eventSeverity: LoggingTags.MaxMindTags);
          }
        }
        
        // A list without a current download keeps the keys of the previous load
        // (ie. rate limiting or an incomplete download must not drop a search engine).
        if (keys.Count == 0)
        {
          missing++;
          if (previous != null && previous.KeysByEngine.TryGetValue(engine, out var previousKeys))
          {
            // The previous set is shared with the new instance and may be extended by UnionWith
            // below.
            keys = previousKeys;
          }
        }
        
        // Several lists of the same host are merged into one engine's key set.
        if (keysByEngine.TryGetValue(engine, out var keyList))
        {
          keyList.UnionWith(keys);
        }
        else
        {
          keysByEngine[engine] = keys;
        }
      }

      // An incomplete load makes the next refresh come after the retry interval instead of a day.
      var result = new CrawlerNetworks(keysByEngine, missing == 0);

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Address ranges of search engine crawlers: {result.Count:N0} ranges from {urls.Length:N0} lists, {missing:N0} lists without a current download, {ignored:N0} entries ignored.",
        "itgenivn221",
        LoggingLevel.Info,
        elapsedMilliseconds: (DateTime.UtcNow - start).TotalMilliseconds,
        iterations: result.Count,
        eventSeverity: LoggingTags.MaxMindTags);

      return result;
    }
    
    // Lookup by prefix: longest prefix first, only over the distinct lengths present.

    public sealed class CrawlerNetworks
    {
      public CrawlerNetworks(Dictionary<string, HashSet<string>> keysByEngine, bool isComplete)
      {
        KeysByEngine = keysByEngine;
        IsComplete = isComplete;
        EngineByKey = new Dictionary<string, string>();
        var lengthsIpv4 = new HashSet<int>();
        var lengthsIpv6 = new HashSet<int>();

        foreach (var keys in keysByEngine)
        {
          foreach (var key in keys.Value)
          {
            // When two engines publish the same range, the first engine in dictionary order keeps
            // it.
            EngineByKey.TryAdd(key, keys.Key);
            (key[0] == '4' ? lengthsIpv4 : lengthsIpv6).Add(key.Length - 2);
          }
        }

        // Longest prefix first so the most specific range wins.
        PrefixLengthsIpV4 = lengthsIpv4.OrderByDescending(_length => _length).ToArray();
        PrefixLengthsIpV6 = lengthsIpv6.OrderByDescending(_length => _length).ToArray();
      }

      /// <summary>
      /// Key sets by engine.
      /// </summary>
      public Dictionary<string, HashSet<string>> KeysByEngine { get; }

      /// <summary>
      /// Whether every list had a current download.
      /// </summary>
      public bool IsComplete { get; }
      
      /// <summary>
      /// Keys with engine.
      /// </summary>
      public Dictionary<string, string> EngineByKey { get; }

      /// <summary>
      /// Prefix lengths of <c>EngineByKey</c> keys without the '4:' or '6:' prefix, IPv4 only, descending.
      /// </summary>
      public int[] PrefixLengthsIpV4 { get; }
      
      /// <summary>
      /// Prefix lengths of <c>EngineByKey</c> keys without the '4:' or '6:' prefix, IPv6 only, descending.
      /// </summary>
      public int[] PrefixLengthsIpV6 { get; }
      
      /// <summary>
      /// Number of network ranges.
      /// </summary>
      public int Count => EngineByKey.Count;
      
      public string FindEngine(GlobalState owner, ExecutionOptions executionOptions, IPAddress ipAddress)
      {
        // IPv4 addresses are handled as IPv4-mapped IPv6 addresses.
        var asIpv6 = ipAddress.AddressFamily == AddressFamily.InterNetwork
          ? ipAddress.MapToIPv6()
          : ipAddress;

        var isIpv4 = asIpv6.IsIPv4MappedToIPv6;
        var prefixLengths = isIpv4 ? PrefixLengthsIpV4 : PrefixLengthsIpV6;
        if (prefixLengths.Length == 0)
        {
          return null;
        }

        // Computes the bits once at the longest length; shorter candidates are prefixes of this
        // string.
        var binary = NetworkUtility.IpAddressToBinaryPrefix(owner, executionOptions, asIpv6, prefixLengths[0]);
        var keyPrefix = isIpv4 ? "4:" : "6:";
        
        foreach (var prefixLength in prefixLengths)
        {
          // Only lengths present in the loaded ranges are tried, so each lookup costs at most one
          // dictionary hit per distinct length.
          if (EngineByKey.TryGetValue(keyPrefix + binary[..prefixLength], out var engine))
          {
            return engine;
          }
        }
        
        return null;
      }
    }
    
    // Default lists are those of documented search engines and crawlers; all share the same JSON shape.
    
    private static readonly string[] DEFAULT_URLS =
    [
      "https://developers.google.com/static/crawling/ipranges/common-crawlers.json",
      "https://developers.google.com/static/crawling/ipranges/special-crawlers.json",
      "https://developers.google.com/static/crawling/ipranges/user-triggered-fetchers.json",
      "https://developers.google.com/static/crawling/ipranges/user-triggered-fetchers-google.json",
      
      "https://www.bing.com/toolbox/bingbot.json",
      "https://search.developer.apple.com/applebot.json",
      "https://duckduckgo.com/duckduckbot.json",

      "https://openai.com/gptbot.json",
      "https://openai.com/searchbot.json",
      "https://openai.com/chatgpt-user.json",

      "https://claude.com/crawling/bots.json",
      
      "https://www.perplexity.ai/perplexitybot.json",
      "https://www.perplexity.ai/perplexity-user.json",
      "https://mistral.ai/mistralai-user-ips.json",
      "https://index.commoncrawl.org/ccbot.json",
    ];

    // Only one refresh runs at a time; lookups never wait on a refresh.
    
    private static readonly object initLocker = new();

    /// <summary>
    /// Volatile so a lookup sees the complete instance published by a background refresh.
    /// </summary>
    private static volatile CrawlerNetworks networks = null;

    private static readonly TimeSpan refreshInterval = TimeSpan.FromDays(1);
    private static readonly TimeSpan retryInterval = TimeSpan.FromMinutes(10);

    /// <summary>
    /// Accessed through Interlocked so the 64-bit tick value is never torn on 32-bit platforms.
    /// </summary>
    private static long nextRefreshTicksUtc;
    private static int refreshRunning;

    // The first load is synchronous so the first lookup already gets a real answer.
    
    private static CrawlerNetworks Init(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, string[] urls)
    {
      var current = networks;

      if (current == null)
      {
        lock (initLocker)
        {
          // Checked again under the lock so concurrent first calls load only once.
          current = networks;

          if (current == null)
          {
            current = Load(owner, executionOptions, manager, urls, null);
            ScheduleNextRefresh(current);
            networks = current;
          }
        }
      }
      else if (DateTime.UtcNow.Ticks >= Interlocked.Read(ref nextRefreshTicksUtc)
        && Interlocked.CompareExchange(ref refreshRunning, 1, 0) == 0)
      {
        StartRefresh(owner, executionOptions, urls, current);
      }

      return current;
    }

    private static void StartRefresh(GlobalState owner, ExecutionOptions executionOptions, string[] urls, CrawlerNetworks current)
    {
      // Postpone the next attempt by the retry interval, so a failing refresh is not retried on every call.
      Interlocked.Exchange(ref nextRefreshTicksUtc, (DateTime.UtcNow + retryInterval).Ticks);

#pragma warning disable CS4014
      Task.Run(() =>
      {
        // Background refresh must not inherit the calling work as parent.
        System.Diagnostics.Activity.Current = null;

        try
        {
          // Runs without the provider manager, since the request that triggered it may already be
          // finished.
          var loaded = Load(owner, executionOptions, null, urls, current);

          ScheduleNextRefresh(loaded);
          // Published only after scheduling, and only on success, so a failing refresh keeps the
          // ranges loaded before.
          networks = loaded;
        }
        catch (Exception refreshException)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Refresh of the address ranges of search engine crawlers failed; the ranges loaded before stay in use until the next attempt at {new DateTime(Interlocked.Read(ref nextRefreshTicksUtc), DateTimeKind.Utc):yyyy-MM-dd HH:mm} UTC. Cause: {refreshException.GetMessageWithData(owner, executionOptions)}",
            "itgenivn224",
            LoggingLevel.Warning,
            eventSeverity: LoggingTags.MaxMindTags);
        }
        finally
        {
          // Released in finally so an exception cannot block all later refreshes.
          Interlocked.Exchange(ref refreshRunning, 0);
        }
      });
#pragma warning restore CS4014
    }

    // When a list lacks a current download, retry after the retry interval instead of the refresh interval.
    
    private static void ScheduleNextRefresh(CrawlerNetworks loaded)
    {
      Interlocked.Exchange(ref nextRefreshTicksUtc, (DateTime.UtcNow + (loaded.IsComplete ? refreshInterval : retryInterval)).Ticks);
    }
  }
}

/*
 * Decides whether an IP address or autonomous system number appears in SpamHaus DROP data, which
 * is kept in memory as three dictionaries. On first use, Init loads all three lists under a lock.
 * For each list, DownloadList refreshes a cache file and reads it back, ParseList reads the NDJSON
 * line by line, and built-in resource text replaces anything that yields no entries. The
 * dictionaries are bundled into one SpamHausLists object that is published through a volatile
 * field, so a check takes one reference and uses it without locking. Once the refresh time passes,
 * the next check starts a background reload that swaps in a new object, while shared Interlocked
 * counters feed GetStatistics and a periodic trace.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;

namespace Draritix.Web.Core.SpamHaus;

/// <summary>
/// SpamHaus utilities.
/// </summary>
public static class SpamHausUtility
{
  /// <summary>
  /// Passed to the download helper for every list; the in-memory reload interval is the separate
  /// refreshInterval field.
  /// </summary>
  const int DAYS_BETWEEN_DOWNLOADS = 1;
  /// <summary>
  /// ParseList reads each downloaded text line by line, so every line must hold one complete JSON
  /// object.
  /// </summary>
  const string URL_SRC_IPV4_DROP = "https://www.spamhaus.org/drop/drop_v4.json";
  const string URL_SRC_IPV6_DROP = "https://www.spamhaus.org/drop/drop_v6.json";
  const string URL_SRC_ASN_DROP = "https://www.spamhaus.org/drop/asndrop.json";

  /// <summary>
  /// One list with SpamHaus ranges. Swapped as a whole so a reader never
  /// sees a half-filled dictionary.
  /// </summary>
  private sealed class SpamHausLists
  {
    /// <summary>
    /// Takes over the three filled dictionaries, which must stay unchanged from here on because
    /// checks read them without locks. The prefix ranges are computed once here, so each IP lookup
    /// only loops over lengths that actually occur.
    /// </summary>
    public SpamHausLists(
      Dictionary<string, SpamHausDropIpV4> ipV4,
      Dictionary<string, SpamHausDropIpV6> ipV6,
      Dictionary<string, SpamHausDropAsn> asn)
    {
      IpV4 = ipV4;
      IpV6 = ipV6;
      Asn = asn;

      (IpV4PrefixUsedMin, IpV4PrefixUsedMax) =
        SpamHausUtility.GetPrefixLengthRange(ipV4.Values.Select(x => x.PrefixLength));
      (IpV6PrefixUsedMin, IpV6PrefixUsedMax) =
        SpamHausUtility.GetPrefixLengthRange(ipV6.Values.Select(x => x.PrefixLength));
    }

    /// <summary>
    /// Keyed by each entry's Key, as stored by ParseList.
    /// </summary>
    public Dictionary<string, SpamHausDropIpV4> IpV4 { get; }
    /// <summary>
    /// Smallest and largest nonzero IPv4 prefix length in IpV4; for an empty list they are 1 and 0,
    /// so the lookup loop runs zero times.
    /// </summary>
    public int IpV4PrefixUsedMin { get; }
    public int IpV4PrefixUsedMax { get; }

    public Dictionary<string, SpamHausDropIpV6> IpV6 { get; }
    public int IpV6PrefixUsedMin { get; }
    public int IpV6PrefixUsedMax { get; }

    public Dictionary<string, SpamHausDropAsn> Asn { get; }
  }

  /// <summary>
  /// Null until the first successful load, then replaced as a whole by Init or by the refresh task;
  /// volatile, so a thread that reads the reference sees a fully built object.
  /// </summary>
  private static volatile SpamHausLists? lists = null;
  /// <summary>
  /// Serializes only the first load; refreshes do not take this lock.
  /// </summary>
  private static readonly object initLocker = new();
  /// <summary>
  /// UTC ticks after which a check may start a refresh; 0 until the first load sets it. It is
  /// accessed through Interlocked because a 64-bit read or write is not atomic on every platform.
  /// </summary>
  private static long nextRefreshTicksUtc = 0;
  /// <summary>
  /// Set to 1 while a refresh task runs and 0 otherwise; it is claimed with CompareExchange, so at
  /// most one refresh runs at a time.
  /// </summary>
  private static int refreshRunning = 0;
  /// <summary>
  /// Measured from the end of the first load, or from the start of each refresh.
  /// </summary>
  private static readonly TimeSpan refreshInterval = TimeSpan.FromDays(1);

  /// <summary>
  /// Fills storage from the downloaded or cached file, and falls back to the built-in text when
  /// that yields nothing. Anything that fails outside the handled parse error is logged, registered
  /// and rethrown, including a failing parse of the built-in text.
  /// </summary>
  private static void InitList<T>(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IBasicProviderManager? manager,
    Dictionary<string, T> storage,
    int downloadIntervalDays,
    string filenamePrefix,
    string url,
    string listDescription,
    string fallbackText)
    where T : SpamHausListItem
  {
    DateTime start = DateTime.UtcNow;

    try
    {
      // Uses the normalized name when the helper returns one, otherwise the raw prefix plus
      // extension, inside the public cache folder; the signature path below is built the same way.
      string fileName =
        Path.Combine(
          Draritix.Basics.Helpers.Environment.GetPublicCacheFolder(owner, executionOptions),
          FileBasicUtility.GetNormalizedFileName(
            owner,
            executionOptions,
            filenamePrefix + ".ndjson") ?? filenamePrefix + ".ndjson");

      string signatureFileNamePath =
        Path.Combine(
          Draritix.Basics.Helpers.Environment.GetPublicCacheFolder(owner, executionOptions),
          FileBasicUtility.GetNormalizedFileName(
            owner,
            executionOptions,
            filenamePrefix + ".sig") ?? filenamePrefix + ".sig");

      // Returns either the file text or fallbackText itself; the comparisons with fallbackText
      // below tell which source is being parsed.
      string jsonText = DownloadList(owner, executionOptions, manager, downloadIntervalDays, fileName, signatureFileNamePath, url, listDescription, fallbackText);

      // The filter on the catch below lets a parse error in the built-in text escape to the outer
      // catch instead of parsing the same text again.
      try
      {
        ParseList(owner, executionOptions, storage, jsonText);
      }
      catch (Exception ex)
        when (jsonText != fallbackText)
      {
        Basics.DraritixTrace.WriteLine(owner, executionOptions, $"{listDescription} can not be parsed, use static fallback. Cause: {ex.ToStringWithData(owner, executionOptions)}", "itgenshy015", LoggingLevel.Warning);

        // Entries parsed before the failing line are dropped, so only the fallback is used.
        storage.Clear();
      }

      // An empty result means the downloaded file was corrupt or there was
      // no internet and no usable cache: use the built-in fallback.
      if (storage.Count == 0 && jsonText != fallbackText)
      {
        Basics.DraritixTrace.WriteLine(owner, executionOptions, $"{listDescription} holds no entries, use static fallback.", "itgenshy015", LoggingLevel.Warning);

        // If this also throws, the outer catch handles it; if it yields no entries, storage stays
        // empty and lookups of this kind match nothing.
        ParseList(owner, executionOptions, storage, fallbackText);
      }

      int count = storage.Count;
      double duration = (DateTime.UtcNow - start).TotalMilliseconds;

      Basics.DraritixTrace.WriteLine(owner, executionOptions, $"SpamHaus {listDescription} initialized with {count:N0} entries.", "itgenshy009", LoggingLevel.Debug, durationMilliseconds: duration, recordCount: count);
    }
    catch (Exception ex)
    {
      // Counts whatever was added before the failure, so the trace shows how far the list got.
      int count = storage.Count;
      double duration = (DateTime.UtcNow - start).TotalMilliseconds;

      Basics.DraritixTrace.WriteLine(owner, executionOptions, $"SpamHaus {listDescription} failed completely: {ex}", "itgenshy020", LoggingLevel.Error, durationMilliseconds: duration, recordCount: count);

      // Fatal: no list at all, not even the built-in fallback. Escalate instead
      // of failing silent.
      SecurityEventRegistration.Register(owner, executionOptions, "itgenshy010", $"SpamHaus {listDescription} failed completely: {ex.Message}", listDescription);

      // The URL travels up through Load. On the first load, the error reaches the caller of the
      // check; during a refresh, the task logs it and keeps the old lists.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spamhaus-preload-url", url);
      throw;
    }
  }

  /// <summary>
  /// Returns the text to parse: the cache file after a download attempt, or fallbackText when that
  /// file is missing, empty or unreadable for lack of access. Errors from the download step are
  /// logged and registered but not thrown, so an earlier cached copy can still be used.
  /// </summary>
  private static string DownloadList(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IBasicProviderManager? manager,
    int downloadIntervalDays,
    string fileName,
    string signatureFileNamePath,
    string url,
    string listDescription,
    string fallbackText)
  {
    string comment = "File whose creation time is used by Draritix software as a signature to signal the age of the linked file with SpamHaus entries.";

    // The first catch below takes the access-denied path when any exception in the inner chain is
    // access denied, so wrapped errors count as well.
    try
    {
      HttpHelper.DownloadAndUpdateFileFromUrl(
        owner,
        executionOptions,
        manager,
        url,
        fileName,
        signatureFileNamePath,
        false,
        comment,
        downloadIntervalDays);

      // The helper returned without error but no file exists, so there is neither a new nor an
      // earlier copy; the fallback is returned without trying to read.
      if (!FileBasicUtility.CheckFileExists(owner, executionOptions, fileName))
      {
        Basics.DraritixTrace.WriteLine(owner, executionOptions, $"{listDescription} can not be downloaded, use static fallback.", "itgenshy001", LoggingLevel.Warning);

        return fallbackText;
      }
    }
    catch (Exception ex)
      when (IsAccessDeniedAlongInnerExceptions(owner, executionOptions, ex))
    {
      // The cache folder is readable, but writing there is denied (locked file
      // or read-only share).
      Basics.DraritixTrace.WriteLine(owner, executionOptions, $"{listDescription} can not be saved as '{DeviceInfoUtility.UserLogonCode}' in '{fileName}', use the previous download or else the static fallback. Cause: {ex.ToStringWithData(owner, executionOptions)}", "itgenshy018", LoggingLevel.Warning);

      SecurityEventRegistration.Register(owner, executionOptions, "itgenshy003", $"{listDescription} can not be saved as '{DeviceInfoUtility.UserLogonCode}' in the cache folder: {ex.Message}", listDescription);
    }
    catch (Exception ex)
    {
      Basics.DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, ex.GetNoExecutionOptionsHandlerId(), false);

      Basics.DraritixTrace.WriteLine(owner, executionOptions, $"{listDescription} can not be downloaded, use the previous download or else the static fallback. Cause: {ex.ToStringWithData(owner, executionOptions)}", "itgenshy017", LoggingLevel.Warning);

      SecurityEventRegistration.Register(owner, executionOptions, "itgenshy002", $"{listDescription} can not be downloaded from SpamHaus: {ex.Message}", listDescription);
    }

    // Reached after a successful download and after both catch paths; a non-empty cached file,
    // even from an earlier run, wins over the built-in text.
    return TryReadList(owner, executionOptions, fileName, listDescription) ?? fallbackText;
  }

  /// <summary>
  /// Returns null for a missing file, an empty file or an access-denied read, and the caller then
  /// substitutes the fallback; any other read error propagates through DownloadList into InitList's
  /// outer catch.
  /// </summary>
  private static string? TryReadList(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string fileName,
    string listDescription)
  {
    try
    {
      if (!FileBasicUtility.CheckFileExists(owner, executionOptions, fileName))
      {
        return null;
      }

      string result = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, fileName);

      return
        string.IsNullOrEmpty(result) ? null : result;
    }
    catch (Exception ex)
      when (FileBasicUtility.IsAccessDeniedException(owner, executionOptions, ex))
    {
      Basics.DraritixTrace.WriteLine(owner, executionOptions, $"{listDescription} can not be read as '{DeviceInfoUtility.UserLogonCode}' from '{fileName}', use static fallback. Cause: {ex.ToStringWithData(owner, executionOptions)}", "itgenshy019", LoggingLevel.Warning);

      return null;
    }
  }

  /// <summary>
  /// Walks from ex inward through InnerException until one link is access denied; for example, a
  /// denied error wrapped two levels deep returns true on the third pass.
  /// </summary>
  private static bool IsAccessDeniedAlongInnerExceptions(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Exception ex)
  {
    for (Exception? current = ex; current != null; current = current.InnerException)
    {
      if (
        FileBasicUtility.IsAccessDeniedException(
          owner,
          executionOptions,
          current))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Adds each entry of the NDJSON text to storage under its Key, skipping blank lines and lines
  /// that deserialize to null. Invalid JSON on any line throws from the serializer and aborts the
  /// parse, leaving the entries added so far in storage.
  /// </summary>
  private static void ParseList<T>(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Dictionary<string, T> storage,
    string ndjson)
    where T : SpamHausListItem
  {
    // One serializer serves every line, and each line gets its own JsonTextReader, so one line
    // yields at most one object.
    JsonSerializer serializer = new JsonSerializer();

    // Each line of the NDJSON file contains one SpamHaus list entry.
    using (StringReader reader = new StringReader(ndjson))
    {
      while (reader.ReadLine() is { } line)
      {
        if (string.IsNullOrEmpty(line))
        {
          continue;
        }

        using (JsonTextReader jsonReader = new JsonTextReader(new StringReader(line)))
        {
          T? obj = serializer.Deserialize<T>(jsonReader);

          // SpamHaus writes a metadata object with a "type" at the end of the
          // list; it is no list entry, so skip it.
          if (obj != null && string.IsNullOrEmpty(obj.Type))
          {
            string key = obj.Key;

            if (string.IsNullOrEmpty(key))
            {
              // One entry without a key aborts the whole parse. InitList then drops the parsed
              // entries and uses the fallback.
              throw new DraritixSystemException(owner, executionOptions, "itgenshy005", "The key is missing.");
            }

            // A repeated key is handed to AddOrKeepUntyped, whose handling decides which entry
            // stays.
            storage.AddOrKeepUntyped(owner, executionOptions, key, obj);
          }
        }
      }
    }
  }

  /// <summary>
  /// Bandwidth of the prefix lengths of one address family.
  /// </summary>
  internal static (int Min, int Max) GetPrefixLengthRange(IEnumerable<int> prefixLengths)
  {
    // Zero lengths are excluded, so they never pull the minimum down; for example, lengths 0, 16
    // and 24 give (16, 24).
    int[] bounded = prefixLengths.Where(x => x != 0).ToArray();

    if (bounded.Length == 0)
    {
      // No list: an empty range loops zero times and reports no match.
      return (1, 0);
    }

    return (bounded.Min(), bounded.Max());
  }

  /// <summary>
  /// Loads IPv4, IPv6 and ASN, in that order, into new dictionaries. Nothing shared changes until
  /// the caller publishes the result, so an exception in any list stops the remaining lists and
  /// leaves the current lists in place. The capacities are only sizing hints.
  /// </summary>
  private static SpamHausLists Load(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IBasicProviderManager? manager)
  {
    // The timestamps between the lists give each list its own duration in the trace below.
    DateTime t0 = DateTime.UtcNow;

    var ipV4 = new Dictionary<string, SpamHausDropIpV4>(1500);

    InitList(owner, executionOptions, manager, ipV4, DAYS_BETWEEN_DOWNLOADS, "spamhaus-drop-ipv4", URL_SRC_IPV4_DROP, "Drop IPv4 List", Properties.Resources.SpamhausDropIpV4);

    DateTime t1 = DateTime.UtcNow;

    var ipV6 = new Dictionary<string, SpamHausDropIpV6>(100);

    InitList(owner, executionOptions, manager, ipV6, DAYS_BETWEEN_DOWNLOADS, "spamhaus-drop-ipv6", URL_SRC_IPV6_DROP, "Drop IPv6 List", Properties.Resources.SpamhausDropIpV6);

    DateTime t2 = DateTime.UtcNow;

    var asn = new Dictionary<string, SpamHausDropAsn>(500);

    InitList(owner, executionOptions, manager, asn, DAYS_BETWEEN_DOWNLOADS, "spamhaus-drop-asn", URL_SRC_ASN_DROP, "Drop ASN List", Properties.Resources.SpamhausDropAsn);

    DateTime t3 = DateTime.UtcNow;

    // Built only after all three InitList calls have returned; the constructor derives the prefix
    // ranges from the finished dictionaries.
    var result = new SpamHausLists(ipV4, ipV6, asn);

    DraritixTrace.WriteLine(owner, executionOptions, $"SpamHaus initialization: {ipV4.Count:N0} IPv4 entries, {ipV6.Count:N0} IPv6 entries, {asn.Count:N0} ASN entries.", "itgenshy014", LoggingLevel.Debug);

    Basics.DraritixTrace.WriteLine(owner, executionOptions, $"SpamHaus initialization completed: IPv4 {(t1 - t0).TotalMilliseconds:N0} ms, IPv6 {(t2 - t1).TotalMilliseconds:N0} ms, ASN {(t3 - t2).TotalMilliseconds:N0} ms.", "itgenshy012", LoggingLevel.Debug);

    // The prefix range describes the lists just loaded, not the previous load:
    // trace it on every (re)load so a wider prefix of a refresh is visible.
    Basics.DraritixTrace.WriteLine(owner, executionOptions, $"SpamHaus ranges: IPv4 prefix bits {result.IpV4PrefixUsedMin}-{result.IpV4PrefixUsedMax}, IPv6 prefix bits {result.IpV6PrefixUsedMin}-{result.IpV6PrefixUsedMax}.", "itgenshy013", LoggingLevel.Debug);

    return result;
  }

  /// <summary>
  /// Returns the current lists, loading them synchronously on the first call; later calls return at
  /// once and at most start a background refresh.
  /// </summary>
  private static SpamHausLists Init(
    GlobalState? owner,
    ExecutionOptions? executionOptions,
    IBasicProviderManager? manager)
  {
    SpamHausLists? result = lists;

    if (result == null)
    {
      lock (initLocker)
      {
        // Read again under the lock, because another thread may have published while this one
        // waited, and loading twice would repeat all downloads.
        result = lists;

        if (result == null)
        {
          using (SessionScope.EnterProcessWork())
          {
            result = Load(owner, executionOptions, manager);
          }

          // Counted after loading: a slow initial load delays the first refresh.
          Interlocked.Exchange(ref nextRefreshTicksUtc, (DateTime.UtcNow + refreshInterval).Ticks);

          // Published last, after the load and the refresh time are both set. If Load throws,
          // lists stays null and the next call retries the full load.
          lists = result;
        }
      }
    }
    else if (DateTime.UtcNow.Ticks >= Interlocked.Read(ref nextRefreshTicksUtc)
        && Interlocked.CompareExchange(ref refreshRunning, 1, 0) == 0)
    {
      // Count the next attempt first, so a failing or slow refresh does not
      // re-download the lists on every check.
      StartRefresh(owner, executionOptions);
    }

    // Init runs before a check counts itself, so this sum is 0 on the very first call, which
    // therefore traces; it traces again when the sum reaches 1000, 2000 and so on.
    long checkCount = Interlocked.Read(ref asnCheckCount) + Interlocked.Read(ref ipV4CheckCount) + Interlocked.Read(ref ipV6CheckCount);

    // Counters are race-free, but no lock is taken: the modulo can occasionally
    // skip or double a log line.
    if (checkCount % 1000 == 0)
    {
      Basics.DraritixTrace.WriteLine(owner, executionOptions, $"SpamHaus check statistics: {Interlocked.Read(ref asnCheckCount):N0} ASN total ({Interlocked.Read(ref asnCheckDropCount):N0} drop, {Interlocked.Read(ref asnCheckAcceptCount):N0} accept), {Interlocked.Read(ref ipV4CheckCount):N0} IPv4 total ({Interlocked.Read(ref ipV4CheckDropCount):N0} drop, {Interlocked.Read(ref ipV4CheckAcceptCount):N0} accept), {Interlocked.Read(ref ipV6CheckCount):N0} IPv6 total ({Interlocked.Read(ref ipV6CheckDropCount):N0} drop, {Interlocked.Read(ref ipV6CheckAcceptCount):N0} accept).", "itgenshy011", LoggingLevel.Debug);
    }

    return result;
  }

  /// <summary>
  /// The caller must already have set refreshRunning to 1. The task resets it in finally, so a
  /// failed load still allows the next attempt once the refresh time passes again.
  /// </summary>
  private static void StartRefresh(GlobalState? owner, ExecutionOptions? executionOptions)
  {
    Interlocked.Exchange(ref nextRefreshTicksUtc, (DateTime.UtcNow + refreshInterval).Ticks);

    // Detach from the calling activity, so the refresh does not show up
    // under the calling work.
    _ = Task.Run(() =>
    {
      Activity.Current = null;

      using (SessionScope.EnterProcessWork())
      {
        try
        {
          // Replaces the lists with one write, and checks already holding the old object finish on
          // it. The refresh passes no provider manager, whatever the triggering call had.
          lists = Load(owner, executionOptions, null);
        }
        catch (Exception ex)
        {
          // Old lists stay in use.
          Basics.DraritixTrace.WriteLine(owner, executionOptions, $"SpamHaus refresh failed; the lists loaded before stay in use until the next attempt at {new DateTime(Interlocked.Read(ref nextRefreshTicksUtc), DateTimeKind.Utc):yyyy-MM-dd HH:mm} UTC. Cause: {ex.GetMessageWithData(owner, executionOptions)}", "itgenshy016", LoggingLevel.Warning);
        }
        finally
        {
          Interlocked.Exchange(ref refreshRunning, 0);
        }
      }
    });
  }

  /// <summary>
  /// Finds an exact ASN (Autonomous System Number) match in the SpamHaus
  /// ASN-DROP list.
  /// </summary>
  /// <param name="owner">Draritix owner.</param>
  /// <param name="executionOptions">Draritix execution options.</param>
  /// <param name="manager">Security providers.</param>
  /// <param name="autonomousSystemNumber">ASN (Autonomous System Number).</param>
  public static bool IsDroppedAsn(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager? manager, int? autonomousSystemNumber)
  {
    // Init runs before the null check, so a call without a number can still trigger the first load
    // or a refresh. A null number counts toward the total but neither as a drop nor as an accept.
    SpamHausLists s = Init(owner, executionOptions, manager);

    Interlocked.Increment(ref asnCheckCount);

    if (!autonomousSystemNumber.HasValue)
    {
      return false;
    }

    // Keys are the number as text; for example, ASN 12345 is looked up under the key "12345".
    bool result = s.Asn.TryGetValue(autonomousSystemNumber.Value.ToString(), out _);

    if (result)
    {
      Interlocked.Increment(ref asnCheckDropCount);

      return result;
    }

    Interlocked.Increment(ref asnCheckAcceptCount);

    return result;
  }

  /// <summary>
  /// Executes a check on an IP-address against SpamHaus.
  /// </summary>
  /// <param name="owner">Draritix owner.</param>
  /// <param name="executionOptions">Draritix execution options.</param>
  /// <param name="manager">Security providers.</param>
  /// <param name="ipV4OrV6Address">IP address.</param>
  /// <param name="callContextCode">Draritix tag of the call context used to check.</param>
  public static bool IsDroppedIpAddress(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager? manager, IPAddress? ipV4OrV6Address, string? callContextCode)
  {
    // Unlike IsDroppedAsn, a missing address is an error, thrown before any load.
    if (ipV4OrV6Address == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenshy007", "IP address missing.", null, null, callContextCode);
    }

    try
    {
      SpamHausLists s = Init(owner, executionOptions, manager);

      if (ipV4OrV6Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
      {
        ipV4OrV6Address = ipV4OrV6Address.MapToIPv6();
      }

      if (ipV4OrV6Address.IsIPv4MappedToIPv6)
      {
        Interlocked.Increment(ref ipV4CheckCount);

        IPAddress ipV4Address;

        if (ipV4OrV6Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
        {
          // Converted back, so the IPv4 list is searched with the 4-byte address.
          ipV4Address = ipV4OrV6Address.MapToIPv4()!;
        }
        else
        {
          ipV4Address = ipV4OrV6Address;
        }

        // The prefix text is built once, up to the longest length in use, and each candidate key
        // is a leading substring of it.
        string binaryPrefix = NetworkUtility.IpAddressToBinaryPrefix(owner, executionOptions, ipV4Address, s.IpV4PrefixUsedMax);

        try
        {
          // Tries every length from the shortest to the longest in use and stops at the first key
          // present; with a range of 16 to 24, at most nine lookups run. An empty list gives the
          // range 1 to 0, so no lookup runs and the address is accepted.
          for (int prefixLength = s.IpV4PrefixUsedMin; prefixLength <= s.IpV4PrefixUsedMax; prefixLength++)
          {
            try
            {
              string key = binaryPrefix.Substring(0, prefixLength);

              bool exists = s.IpV4.TryGetValue(key, out _);

              if (exists)
              {
                Interlocked.Increment(ref ipV4CheckDropCount);

                return true;
              }
            }
            catch (Exception ex)
            {
              // This catch records the failing length and the outer one the whole prefix text;
              // both rethrow, and the outermost catch adds the address and the context.
              ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spamhaus-ipv4-prefix", prefixLength);
              throw;
            }
          }
        }
        catch (Exception ex)
        {
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spamhaus-ipv4-left", binaryPrefix);
          throw;
        }

        Interlocked.Increment(ref ipV4CheckAcceptCount);

        return false;
      }
      else
      {
        // Every address that is not IPv4-mapped, including other IPv6 forms, is checked against
        // the IPv6 list.
        Interlocked.Increment(ref ipV6CheckCount);

        // SpamHaus stores ranges starting at the subnet base address, so the
        // network prefix is matched: host bits must not disturb a match.
        string prefixKey = NetworkUtility.IpAddressToBinaryPrefix(owner, executionOptions, ipV4OrV6Address, s.IpV6PrefixUsedMax);

        try
        {
          // Uses the same shortest-first search as the IPv4 path, bounded by the IPv6 range.
          for (int prefixLength = s.IpV6PrefixUsedMin; prefixLength <= s.IpV6PrefixUsedMax; prefixLength++)
          {
            try
            {
              string key = prefixKey.Substring(0, prefixLength);

              bool exists = s.IpV6.TryGetValue(key, out _);

              if (exists)
              {
                Interlocked.Increment(ref ipV6CheckDropCount);

                return true;
              }
            }
            catch (Exception ex)
            {
              ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spamhaus-ipv6-prefix", prefixLength);
              throw;
            }
          }
        }
        catch (Exception ex)
        {
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spamhaus-ipv6-left", prefixKey);
          throw;
        }

        Interlocked.Increment(ref ipV6CheckAcceptCount);

        return false;
      }
    }
    catch (Exception ex)
    {
      // Annotates every exception from this method after the null check, load failures included;
      // for IPv4 input, the address recorded here is the mapped IPv6 form, because the variable
      // was reassigned.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spamhaus-ip-family", ipV4OrV6Address.AddressFamily);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spamhaus-ip-address", ipV4OrV6Address.ToString());
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spamhaus-ip-context-code", callContextCode);
      throw;
    }
  }

  /// <summary>
  /// Per-list lookup statistics for the security-events summary.
  /// </summary>
  public static IReadOnlyList<(string List, int Entries, long Total, long Dropped, long Accepted)> GetStatistics()
  {
    // Reads the published lists without triggering a load, so entry counts are 0 before the first
    // load. The counters are read one by one, so Total need not equal Dropped plus Accepted in a
    // single result.
    SpamHausLists? loaded = lists;

    return
    [
      (
        "asn-drop",
        loaded?.Asn.Count ?? 0,
        Interlocked.Read(ref asnCheckCount),
        Interlocked.Read(ref asnCheckDropCount),
        Interlocked.Read(ref asnCheckAcceptCount)),
      (
        "drop-v4",
        loaded?.IpV4.Count ?? 0,
        Interlocked.Read(ref ipV4CheckCount),
        Interlocked.Read(ref ipV4CheckDropCount),
        Interlocked.Read(ref ipV4CheckAcceptCount)),
      (
        "drop-v6",
        loaded?.IpV6.Count ?? 0,
        Interlocked.Read(ref ipV6CheckCount),
        Interlocked.Read(ref ipV6CheckDropCount),
        Interlocked.Read(ref ipV6CheckAcceptCount))
    ];
  }

  /// <summary>
  /// Process-wide lookup counters, changed only through Interlocked; totals are counted per call
  /// and drop or accept per result.
  /// </summary>
  private static long asnCheckCount = 0;
  private static long asnCheckDropCount = 0;
  private static long asnCheckAcceptCount = 0;

  private static long ipV4CheckCount = 0;
  private static long ipV4CheckDropCount = 0;
  private static long ipV4CheckAcceptCount = 0;

  private static long ipV6CheckCount = 0;
  private static long ipV6CheckDropCount = 0;
  private static long ipV6CheckAcceptCount = 0;
}

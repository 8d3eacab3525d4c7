using System.Collections.Concurrent;

namespace Draritix.Basics
{
  /// <summary>
  /// Session I/Os share the same strings (dictionary, server name, warning types, PX code, ...) across a user
  /// session, and would hold their own copies of each. This dedups the low-cardinality strings into one shared instance
  /// each, and dedups further strings within bundles of the oldest history.
  /// </summary>
  public static class LoggedSessionIOStrings
  {
    private const int FieldCount = 15;
    /// <summary>
    /// Caps each field's table at 128 distinct values, so a high-cardinality field cannot make the
    /// process-wide tables grow without bounds.
    /// </summary>
    private const int MaximumPerField = 128;

    static int bundleThreshold = 10000;

    /// <summary>The number of newest items in the history that are never bundled; bundling only happens once the history holds more.</summary>
    public static int BundleThreshold
    {
      get => bundleThreshold;
      set => bundleThreshold = value;
    }

    static int bundleSize = 1000;

    /// <summary>The number of completed oldest items bundled together — a bundle's members share the same string instances.</summary>
    public static int BundleSize
    {
      get => bundleSize;
      set => bundleSize = value;
    }

    private static ConcurrentDictionary<string, string>[] NewTables()
    {
      var tables = new ConcurrentDictionary<string, string>[FieldCount];
      for (int i = 0; i < tables.Length; i++)
        tables[i] = new ConcurrentDictionary<string, string>(StringComparer.Ordinal);
      return tables;
    }

    /// <summary>
    /// Static and shared by every session, one table per field index from ShareLowCardinality.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string>[] _sharedTables = NewTables();

    private static string? Share(int field, string? value)
    {
      if (string.IsNullOrEmpty(value))
        return value;

      ConcurrentDictionary<string, string> table = _sharedTables[field];

      if (table.TryGetValue(value, out string? shared))
        return shared;

      // Once a table is full, a further distinct value stays as its own instance: the tables are not meant to grow without bounds.
      return table.Count < MaximumPerField ? table.GetOrAdd(value, value) : value;
    }

    /// <summary>Swaps the low-cardinality strings of a session I/O for the shared instances.</summary>
    public static void ShareLowCardinality(LoggedSessionIO sessionIO)
    {
      // Field indexes must stay distinct and below FieldCount; each selects its own table.
      sessionIO.Partition = Share(0, sessionIO.Partition);
      sessionIO.Action = Share(1, sessionIO.Action);
      sessionIO.DataContainerAlias = Share(2, sessionIO.DataContainerAlias);
      sessionIO.ErrorMessageCode = Share(3, sessionIO.ErrorMessageCode);
      sessionIO.CallSafeName = Share(4, sessionIO.CallSafeName);
      sessionIO.LicenseContractCode = Share(5, sessionIO.LicenseContractCode);
      sessionIO.LicenseKeyIdentifier = Share(6, sessionIO.LicenseKeyIdentifier);
      sessionIO.ProviderName = Share(7, sessionIO.ProviderName);
      sessionIO.Draretro = Share(8, sessionIO.Draretro);
      sessionIO.GuiModuleName = Share(9, sessionIO.GuiModuleName);
      sessionIO.GuiModuleVersion = Share(10, sessionIO.GuiModuleVersion);
      sessionIO.GuiAction = Share(11, sessionIO.GuiAction);
      sessionIO.MachineNameFull = Share(12, sessionIO.MachineNameFull);
      sessionIO.ExecutableName = Share(13, sessionIO.ExecutableName);
      sessionIO.UserAgent = Share(14, sessionIO.UserAgent);
    }

    private static string? Share(Dictionary<string, string> table, string? value)
    {
      if (string.IsNullOrEmpty(value))
        return value;

      // Deduping within a bundle only: no shared static tables that would pin a session's memory and grow without bounds.
      return table.TryGetValue(value, out string? shared) ? shared : (table[value] = value);
    }

    /// <summary>
    /// Bundles: the strings of a bundle's session I/Os share the same (single per bundle) instances, and the session I/Os
    /// are marked as bundled.
    /// </summary>
    public static void ShareWithinBundle(IReadOnlyList<LoggedSessionIO> bundle)
    {
      // One table across all fields of the bundle, so equal text in different fields also shares
      // one instance.
      var table = new Dictionary<string, string>(StringComparer.Ordinal);

      foreach (LoggedSessionIO sio in bundle)
      {
        sio.Url = Share(table, sio.Url);
        sio.ClientId = Share(table, sio.ClientId);
        sio.Iuid = Share(table, sio.Iuid);
        sio.SessionId = Share(table, sio.SessionId);
        sio.BillingId = Share(table, sio.BillingId);
        sio.BillingReference = Share(table, sio.BillingReference);
        sio.BillingPoolIdentityId = Share(table, sio.BillingPoolIdentityId);
        sio.PoolIdentity = Share(table, sio.PoolIdentity);
        sio.UserName = Share(table, sio.UserName);
        sio.PSqlLocation = Share(table, sio.PSqlLocation);
        sio.StringsBundled = true;
      }
    }

    /// <summary>
    /// Bundles the oldest completed, not yet bundled items in groups of BundleSize, leaving the newest BundleThreshold
    /// items alone. Returns the number bundled.
    /// </summary>
    public static int BundleOldest(IReadOnlyList<LoggedSessionIO> keptOldestFirst)
    {
      // Read once so a concurrent setter cannot change the values mid-walk.
      int threshold = BundleThreshold;
      int size = BundleSize;

      if (threshold <= 0 || size <= 0 || keptOldestFirst.Count <= threshold)
        return 0;

      // Example: 12500 items and a threshold of 10000 give stop = 2500, so at most the 2500 oldest
      // are looked at, giving two bundles of 1000 and 500 left unbundled.
      int stop = keptOldestFirst.Count - threshold; // The newest BundleThreshold items are never bundled.
      var bundle = new List<LoggedSessionIO>(size);
      int bundled = 0;

      for (int i = 0; i < stop; i++)
      {
        LoggedSessionIO sio = keptOldestFirst[i];

        // Bundles never contain incomplete items: session I/Os become completed out of order.
        if (sio.StringsBundled || !sio.IsCompleted)
          continue;

        bundle.Add(sio);

        if (bundle.Count == size)
        {
          ShareWithinBundle(bundle);
          bundled += bundle.Count;
          // A new list rather than Clear, keeping the handed-over bundle intact.
          bundle = new List<LoggedSessionIO>(size);
        }
      }

      // A leftover smaller than a bundle stays unbundled.
      return bundled;
    }
  }
}

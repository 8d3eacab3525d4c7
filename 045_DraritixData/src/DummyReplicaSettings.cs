using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The Dummy driver feeds <c>SELECT</c> queries from NDJSON files on a disk, under a dummy replica folder.
///
/// When the Dummy driver is selected but no replica folder was configured explicitly, a folder next to the
/// application executable is detected automatically.
/// </summary>
public static class DummyReplicaSettings
{
    /// <summary>
    /// Folder name of the dummy replicas, searched next to the application executable when no folder is configured.
    /// </summary>
    public const string DefaultFolderName = "DummyData";

    /// <summary>
    /// Attribute of a Dummy data container holding the dummy replica folders.
    /// </summary>
    public const string DataFoldersAttributeCode = "dummy-data-folders";

    /// <summary>
    /// Attribute of a Dummy data container allowing the manipulation of queries within a dummy source.
    /// </summary>
    public const string AllTablesWritableAttributeCode = "dummy-data-writable";

    /// <summary>
    /// Attribute of a Dummy data container controlling the rebasing of dates.
    /// </summary>
    public const string RebaseAttributeCode = "dummy-rebase";

    /// <summary>
    /// Attribute of a Dummy data container holding extra catalogs.
    /// </summary>
    public const string ReferenceFoldersAttributeCode = "dummy-reference-folders";

    /// <summary>
    /// Name of the catalog holding the reference folders.
    /// </summary>
    public const string ReferenceCatalogName = "Reference";

    /// <summary>
    /// Name of the dummy replica demo Service Manager of the Estate core model.
    /// </summary>
    public const string EstateDemoDatabaseName = "Estate demo (Dummy)";

    /// <summary>
    /// Name of the dummy replica demo Service Manager of the Studio core model.
    /// </summary>
    public const string StudioDemoDatabaseName = "Studio demo (Dummy)";

    /// <summary>
    /// Folders of the extra Reference catalog; a blank attribute yields none, otherwise only listed
    /// folders that exist are kept.
    /// </summary>
    public static string[] GetReferenceFolders(string attributeValue)
    {
      return string.IsNullOrWhiteSpace(attributeValue)
        ? [ ]
        : GetFolders(attributeValue);
    }

    /// <summary>
    /// An unset attribute leaves all tables read-only.
    /// </summary>
    public static bool GetAllTablesWritable(bool? attributeValue)
    {
      return attributeValue ?? false;
    }

    /// <summary>
    /// The rebase attribute is passed through unchanged, null included.
    /// </summary>
    public static string GetRebase(string attributeValue)
    {
      return attributeValue;
    }

    /// <summary>
    /// Detected folders only: no configured attribute is consulted, so the result depends on a
    /// folder next to the executable.
    /// </summary>
    public static string[] GetDataFolders()
    {
      return GetDataFolders(attributeValue: null);
    }

    /// <summary>
    /// Configured folders win over detection; a configured list whose folders all lack yields an
    /// empty array, without falling back to the detected folder.
    /// </summary>
    public static string[] GetDataFolders(string attributeValue)
    {
      if (!string.IsNullOrWhiteSpace(attributeValue))
      {
        return GetFolders(attributeValue);
      }

      // The folder holding the dummy replicas, when found next to the application executable. Its presence switches
      // the Dummy driver on; its absence switches it off.
      string detectedFolder = Path.Combine (AppContext.BaseDirectory, DefaultFolderName);
      return Directory.Exists (detectedFolder)
        ? [ detectedFolder ]
        : [ ];
    }

    /// <summary>
    /// Folders listed in the attribute value that do not exist.
    /// </summary>
    public static string[] GetMissingFolders(string attributeValue)
    {
      if (string.IsNullOrWhiteSpace(attributeValue))
      {
        return [ ];
      }

      // A semicolon anywhere makes it the only separator, so "a;b,c" yields "a" and "b,c"; commas
      // split only when no semicolon occurs.
      char separator = attributeValue.IndexOf(';') >= 0 ? ';' : ',';

      // Must split the same way as GetFolders, so the missing folders are exactly those GetFolders
      // drops.
      return attributeValue.Split(separator, StringSplitOptions.RemoveEmptyEntries)
                           .Select(folder => folder.Trim())
                           .Where(folder => folder.Length > 0 && !Directory.Exists(folder))
                           .ToArray();
    }

    /// <summary>
    /// Entries are trimmed and blanks dropped; nonexistent folders are left out silently, see
    /// GetMissingFolders to report them.
    /// </summary>
    private static string[] GetFolders(string attributeValue)
    {
      char separator = attributeValue.IndexOf(';') >= 0 ? ';' : ',';

      return attributeValue.Split(separator, StringSplitOptions.RemoveEmptyEntries)
                           .Select(folder => folder.Trim())
                           .Where(folder => folder.Length > 0 && Directory.Exists(folder))
                           .ToArray();
    }

    /// <summary>
    /// Returns null for a container that is not serializable, has no connection string, or whose
    /// attribute is absent or blank.
    /// </summary>
    public static string GetDataFoldersAttribute(DataContainer dataContainer)
    {
      SerializableDataContainer serializableDataContainer = dataContainer as SerializableDataContainer;

      if (serializableDataContainer == null || string.IsNullOrEmpty(serializableDataContainer.ConnectionString))
      {
        return null;
      }

      List<ConnectionStringPair> pairs = ConnectionString.SplitIntoPairs (serializableDataContainer.ConnectionString);
      string dummyDataFolders = null;

      // No break: when the attribute repeats, the last occurrence wins.
      foreach (ConnectionStringPair connectionStringPair in pairs)
      {
        // Names compare trimmed and case-insensitive; values are used as found.
        if (string.Equals(connectionStringPair.Name?.Trim(), DataFoldersAttributeCode, StringComparison.OrdinalIgnoreCase))
        {
          dummyDataFolders = connectionStringPair.Value;
        }
      }

      return !string.IsNullOrWhiteSpace(dummyDataFolders)
        ? dummyDataFolders
        : null;
    }

    /// <summary>
    /// Whether the Dummy driver is enabled, so operational when the folder holding the dummy replicas is next to the
    /// application executable.
    /// </summary>
    public static bool IsEnabled
    {
      get
      {
        // Checks the disk on every read, so the result follows the folder appearing or vanishing
        // at runtime.
        return GetDataFolders().Length > 0;
      }
    }

    /// <summary>
    /// Whether the Dummy driver is accepted instead of Oracle, which requires it to be enabled.
    /// </summary>
    /// <param name="providerName">Name of the data provider, case-sensitive.</param>
    public static bool IsAcceptedInsteadOfOracle(string providerName)
    {
      // Only the exact, case-sensitive name "Dummy" qualifies.
      return IsDummyProviderName(providerName)
             && IsEnabled;
    }

    /// <summary>
    /// Whether the Dummy driver of a data container is accepted instead of Oracle, which requires its dummy replica folders
    /// to be found.
    /// </summary>
    /// <param name="dataContainer">Data container, or <c>null</c>, in which case it is not accepted.</param>
    public static bool IsAcceptedInsteadOfOracle(DataContainer dataContainer)
    {
      // Uses the container's own folders, falling back to detection when its attribute is blank.
      return dataContainer != null
             && IsDummyProviderName(dataContainer.ProviderName)
             && GetDataFolders(GetDataFoldersAttribute(dataContainer)).Length > 0;
    }

    /// <summary>
    /// Whether the dummy replica provider is enabled.
    /// </summary>
    public static bool IsAcceptedInsteadOfOracle(IDataProvider provider)
    {
      return provider is IDummyReplicaDataProvider dummyReplicaDataProvider
             && dummyReplicaDataProvider.IsReplicaEnabled;
    }

    private static bool IsDummyProviderName(string providerName)
    {
      return string.Equals(providerName, "Dummy", StringComparison.Ordinal);
    }

    /// <summary>
    /// Whether a folder contains the dummy replica tables of the core model.
    /// </summary>
    public static bool HoldsEstateTables(string folder)
    {
      // Only the top folder is searched; a file named like bubs_x.ndjson suffices.
      return Directory.EnumerateFiles (folder, "bubs_*.ndjson", SearchOption.TopDirectoryOnly)
                       .Any ();
    }

    /// <summary>
    /// Whether a folder contains the dummy replica tables of the producer model.
    /// </summary>
    public static bool HoldsStudioTables(string folder)
    {
      // A folder holding Estate tables counts as Estate only.
      return File.Exists (Path.Combine (folder, "fenladex_users_v.ndjson")) && !HoldsEstateTables (folder);
    }

    /// <summary>
    /// Demo Service Managers, built from the dummy replica folders holding the tables of a core model.
    /// Which models are generated depends upon the content of the folders.
    /// </summary>
    public static SerializableDefinedDatabases CreateDemoDatabases(GlobalState owner, ExecutionOptions executionOptions)
    {
      return CreateDemoDatabases (owner, executionOptions, GetDataFolders ());
    }

    /// <summary>
    /// Returns null when there are no folders or none holds a recognised model, so callers must
    /// handle null rather than an empty group.
    /// </summary>
    public static SerializableDefinedDatabases CreateDemoDatabases(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<string> folders)
    {
      if (folders.Count == 0)
      {
        return null;
      }

      ObservableCollection<SerializableDatabase> databases = new ObservableCollection<SerializableDatabase>();
      // Both demo databases share one connection string covering all folders, not only the folders
      // of their own model.
      string connectionString = GetDemoConnectionString (folders);

      // Both models can appear at once when different folders hold each set of tables.
      if (folders.Any(HoldsEstateTables))
      {
        databases.Add (CreateDemoDatabase (
                         owner,
                         executionOptions,
                         EstateDemoDatabaseId,
                         EstateDemoDatabaseName,
                         "Draritix Estate on the Dummy driver, with invented data replicated from the Estate data layer. Read-only.",
                         1010,
                         connectionString));
      }

      if (folders.Any(HoldsStudioTables))
      {
        databases.Add (CreateDemoDatabase (
                         owner,
                         executionOptions,
                         StudioDemoDatabaseId,
                         StudioDemoDatabaseName,
                         "Draritix Studio on the Dummy driver, with invented data replicated from the Producer data layer. Read-only.",
                         1020,
                         connectionString));
      }

      // Folders existing but holding neither model still produce no group.
      if (databases.Count == 0)
      {
        return null;
      }

      SerializableDatabaseGroup dummyDatabaseGroup = new SerializableDatabaseGroup (
                                                       owner,
                                                       executionOptions,
                                                       SerializableDatabaseGroup.GroupVariousDefaultId,
                                                       ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation (owner, executionOptions, "{res:fenladex_various}"),
                                                       7000,
                                                       null,
                                                       null,
                                                       null,
                                                       "various_16.png",
                                                       "various_32.png",
                                                       databases);

      return new SerializableDefinedDatabases
             {
               DatabaseGroups = { dummyDatabaseGroup }
             };
    }

    /// <summary>
    /// Folders are joined by semicolons, which GetFolders then splits on; a folder name holding a
    /// semicolon or a quote would break the value. Writable is forced off to match the read-only
    /// containers.
    /// </summary>
    public static string GetDemoConnectionString(IEnumerable<string> folders)
    {
      return $"{DataFoldersAttributeCode}=\"{string.Join (';', folders)}\";{AllTablesWritableAttributeCode}=false;{RebaseAttributeCode}=\"1\"";
    }

    /// <summary>
    /// Id of the dummy replica demo Service Manager of the Estate core model.
    /// </summary>
    public static readonly Guid EstateDemoDatabaseId = new Guid ("6f1d0e0a-7c3b-5a52-9d3e-3b7a1c2e4d01");

    /// <summary>
    /// Id of the dummy replica demo Service Manager of the Studio (Producer) core model.
    /// </summary>
    public static readonly Guid StudioDemoDatabaseId = new Guid ("6f1d0e0a-7c3b-5a52-9d3e-3b7a1c2e4d02");

    /// <summary>
    /// The container is read-only in both editabilities, in line with the "Read-only" description
    /// and the writable flag in the connection string.
    /// </summary>
    private static SerializableDatabase CreateDemoDatabase(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      Guid             id,
      string           name,
      string           description,
      int              sortOrder,
      string           connectionString)
    {
      DataContainer dataContainer = new SerializableDataContainer (
                                      owner,
                                      executionOptions,
                                      10,
                                      "Dummy",
                                      connectionString,
                                      true,
                                      true,
                                      null,
                                      null,
                                      Editability.ReadOnly,
                                      Editability.ReadOnly,
                                      null,
                                      null,
                                      null,
                                      null);

      return new SerializableDatabase (
               owner,
               executionOptions,
               id,
               name,
               description,
               null,
               sortOrder,
               AuthenticationMode.Application,
               AuthenticationMode.Default,
               false,
               false,
               [ dataContainer ],
               null,
               null,
               null,
               null,
               "dummy_provider_16.png",
               false,
               null,
               null,
               null);
    }
}

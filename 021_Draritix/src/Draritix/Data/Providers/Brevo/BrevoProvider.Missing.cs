using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Brevo;

/// <summary>
/// The members of the Brevo provider (formerly Sendinblue) that its files call, assign or its base holds abstract and
/// that no file declares, written from those callers. Its tables come from the specification, as for the other families
/// on SwaggerHttpProvider. No file registers the package of its procedures (TrackEvent, TrackLink, TrackPage,
/// InsertNote) or the setting of its automation key: both are absent, so the procedures are called by nothing.
/// </summary>
public partial class BrevoProvider
{
  // The tables that the static constructor (BrevoProvider.StaticDefinitions.cs) fills.
  private static readonly (string, string, string, string, string, string)[] TableColumnReferences;
  private static readonly (string, IReadOnlyList<string>, string, string, IReadOnlyList<string>, ForeignKeyKind, string)[] ForeignKeyDefinitions;
  private static readonly ProviderGlossary Glossary;
  private static readonly DateTime DRIVER_CREATED_ON;
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON;
  private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON;
  private static readonly Dictionary<string, string> ObjectNameAliases;
  private static readonly Dictionary<string, string> INTERKIT_TO_API_COLUMNS;
  private static readonly string[] SkippedOperationPrefixes;
  private static readonly (string, bool)[] ContactEndpoints;
  private static readonly (string, bool)[] CompanyEndpoints;
  private static readonly (string, bool)[] DealEndpoints;
  private static readonly Dictionary<string, Dictionary<string, string[]>> PathParameterMap;

  // The arguments of the procedures, under the names of the JSON keys of their requests.
  private const string EmailColumn = "email";
  private const string EventKey = "event";
  private const string propertiesKey = "properties";
  private const string eventDataKey = "eventdata";
  private const string linkKey = "link";
  private const string pageKey = "page";
  private const string TextTypeName = "text";
  private const string contactIdsKey = "contactIds";
  private const string dealIdsKey = "dealIds";
  private const string CompanyIdsColumn = "companyIds";

  /// <summary>
  /// The key of the automation (tracker) calls, sent as the ma-key header.
  /// </summary>
  private string AutomationKey { get; set; }

  private FileManagementTree fileManagementTree;

  public BrevoProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// The name in KnownProviders, where the service still stands under its former name.
  /// </summary>
  public override string Name => "Sendinblue";

  public override string DisplayName => "Brevo";

  protected override string MainCatalog => "Brevo";

  public override ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions) => Glossary;

  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

  public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

  public override int DiscoveryGroupSortingOrder => 3000;

  public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

  public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

  public override int DiscoveryDatabaseSortingOrder => 3120;

  /// <summary>
  /// No file gives the licence answer of this service's objects: none counts as licensed (the fetch refuses them
  /// with the licence message).
  /// </summary>
  public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

  /// <summary>
  /// The JSON object at the path relative to the API's address (the file tree's reads of a file and a record).
  /// </summary>
  private JObject GetJsonObject(GlobalState owner, ExecutionOptions executionOptions, string relativeUrl)
    => GetAndDeserializeJson<JObject>(owner, executionOptions, null, relativeUrl, null, null, null, HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource), true, false, null, out _);

  /// <summary>
  /// The content at a download address that the service answered (a file's fileUrl), fetched without the API's
  /// authentication.
  /// </summary>
  private byte[] DownloadContent(GlobalState owner, ExecutionOptions executionOptions, string url)
    => GetBytes(owner, executionOptions, null, url, null, null, "application/octet-stream", null, HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource), false, true, false, "crm/files", null, true, null, out _);

  /// <summary>
  /// The files of the CRM as a file tree (BrevoFileTreeSource), made on the first file operation and kept.
  /// </summary>
  private FileManagementTree FileManagement => fileManagementTree ??= new FileManagementTree(new BrevoFileTreeSource(this));

  public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
    => FileManagement.ListFolder(owner, executionOptions, folderPath);

  public byte[] ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string version, long offset, int length)
    => FileManagement.ReadFile(owner, executionOptions, filePath, version, offset, length);

  public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion)
    => FileManagement.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);

  public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
    => FileManagement.CreateFolder(owner, executionOptions, folderPath);

  public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path)
    => FileManagement.Delete(owner, executionOptions, path);

  public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath)
    => FileManagement.Move(owner, executionOptions, sourcePath, targetPath);

  public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor)
    => FileManagement.GetChanges(owner, executionOptions, cursor);

  public bool IsReadOnly(GlobalState owner, ExecutionOptions executionOptions)
    => FileManagement.IsReadOnly;
}

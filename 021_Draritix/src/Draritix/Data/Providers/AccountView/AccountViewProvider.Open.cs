using System.Collections.Concurrent;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Providers.Foxpro;

namespace Draritix.Data.Providers.AccountView;

/// <summary>
/// The settings of the AccountView provider and its open: the data dictionary (DCT_FILE, DCT_FLD) and the list of
/// administrations (ADM_LIST) are read from the system tables location, each administration's tables from its own
/// folder, all through a backing Foxpro provider.
/// </summary>
public partial class AccountViewProvider
{
  /// <summary>
  /// Constructor.
  /// </summary>
  public AccountViewProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  public override Guid DiscoveryGroupId => Guid.Empty;

  public override string DiscoveryGroupName => "AccountView";

  public override int DiscoveryGroupSortingOrder => 2000;

  public override string DiscoveryGroupIconResourceName16 => null;

  public override string DiscoveryGroupIconResourceName32 => null;

  public override int DiscoveryDatabaseSortingOrder => 1000;

  protected override string MainCatalog => "AccountView";

  public override string PartitionCodeColumnName => "PARTITION_CODE";

  public override string PartitionNameColumnName => "PARTITION_NAME";

  public override ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions) => glossary;

  /// <summary>
  /// Prefix of the resource keys of the column labels.
  /// </summary>
  private const string ColumnLabelPrefix = "fenladex_accountview_";

  private readonly object initLock = new object();
  private readonly object providersLock = new object();
  private bool dataContainerIdResolved;
  private string dataContainerId;

  /// <summary>
  /// Backing provider on the system tables location.
  /// </summary>
  private FoxproProvider dataDictionaryProvider;

  /// <summary>
  /// Backing providers of the administrations, by partition code.
  /// </summary>
  private ConcurrentDictionary<string, FoxproProvider> partitionProviders;

  /// <summary>
  /// Codes of the selected administrations; null for all.
  /// </summary>
  private string[] SelectedPartitionCodes { get; set; }

  /// <summary>
  /// Folder of the system tables: the data dictionary and the list of administrations.
  /// </summary>
  private string SystemDatabasesLocationPath { get; set; }

  /// <summary>
  /// Whether administrations whose folder is not found are listed too.
  /// </summary>
  private bool IgnoreInaccessibleDatabases { get; set; }

  /// <summary>
  /// Whether fields that are not active become columns too.
  /// </summary>
  private bool IncludeInactiveFields { get; set; }

  /// <summary>
  /// Folders searched for an administration's folder under its last folder name.
  /// </summary>
  public string[] DatabaseSearchDirectoryList { get; private set; }

  private bool MemoReaderErrorHandlingIgnoreMalformedMemoValue { get; set; } = true;

  private long MemoReadMaxFailuresPerTable { get; set; } = 100L;

  /// <summary>
  /// Encoding of the text values of the tables.
  /// </summary>
  private string DatabaseTextEncodingDefaultEncodingName { get; set; } = "windows-1252";

  private bool? DatabaseFileNameSearchIgnoreCase { get; set; }

  private string DatabaseDirectory { get; set; }

  private string DatabaseDbcPath { get; set; }

  private bool? ignoreCaseOverride;

  private bool logEnabled;

  private long _queryOffset;

  private void setDatabaseDirectories(GlobalState owner, ExecutionOptions executionOptions, string[] value) => DatabaseDirectory = value?.FirstOrDefault();

  private void setDatabaseDbcPath(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value) => DatabaseDbcPath = value;

  public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    result.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(AccountViewProvider), "system-tables-location", "System Tables Location", "Folder of the system tables: the data dictionary and the list of administrations.", null, (c, d, _sqlExecutionStep) => null, GetSystemLocationPath, SetSystemLocationPath, true, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 10, null, true, false, true, false, false, ProviderAttributeValueKind.DirectoryList, null, false));
    result.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(AccountViewProvider), "include-inaccessible-databases", "Include Inaccessible Databases", "Include the administrations whose folder is not found.", null, (c, d, _sqlExecutionStep) => false, GetIncludeInaccessibleDb, SetIncludeInaccessibleDb, true, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 20, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));
    result.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(AccountViewProvider), "include-inactive-fields", "Include Inactive Fields", "Include the fields that the data dictionary marks inactive as columns.", null, (c, d, _sqlExecutionStep) => false, GetIncludeInactiveFields, SetIncludeInactiveFields, true, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 30, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));
    result.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(AccountViewProvider), "database-search-directories", "Database Search Directories", "Folders searched for the folder of an administration under its last folder name, separated by semicolons.", null, (c, d, _sqlExecutionStep) => null, (c, d, _sqlExecutionStep) => StringifyFormat.JoinNull(";", DatabaseSearchDirectoryList), (c, d, _sqlExecutionStep, value) => { DatabaseSearchDirectoryList = FileUtility.SplitDirectoryList(value); }, true, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 40, null, true, false, true, false, false, ProviderAttributeValueKind.DirectoryList, null, false));

    return result;
  }

  /// <summary>
  /// Opens the backing provider on the system tables location and selects the administrations.
  /// </summary>
  protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
  {
    base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

    if (string.IsNullOrEmpty(SystemDatabasesLocationPath) || !Directory.Exists(SystemDatabasesLocationPath))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenacw053", $"The AccountView system tables location '{SystemDatabasesLocationPath}' does not exist.");
    }

    dataDictionaryProvider = CreateFoxproProvider(owner, executionOptions, sqlExecutionStep, SystemDatabasesLocationPath);

    SetDataContainerId(owner, executionOptions, () => DetermineDataContainerId(owner, executionOptions));

    SelectedPartitionCodes = GetPartitionsCached(owner, executionOptions, sqlExecutionStep).resultSet?.SelectedPartitionCodes.ToArray();
  }

  /// <summary>
  /// The backing provider on the system tables location.
  /// </summary>
  private FoxproProvider AccountViewDefaultDataDictionary(GlobalState owner, ExecutionOptions executionOptions)
  {
    return dataDictionaryProvider
      ?? throw new DraritixSystemException(owner, executionOptions, "itgenacw037", "Missing Foxpro backing provider.");
  }

  /// <summary>
  /// Creates the backing provider on the folder of an administration, the AV_DATABASE_DIRECTORY_PATH tag of its
  /// partition.
  /// </summary>
  private FoxproProvider CreatePartitionProvider(GlobalState owner, ExecutionOptions executionOptions, string partitionCode, SqlExecutionStep sqlExecutionStep)
  {
    Partition partition = null;

    if (GetPartitionsCached(owner, executionOptions, sqlExecutionStep).resultSet?.Partitions.TryGet(owner, executionOptions, partitionCode, out partition) != true)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenacw029", $"Unknown AccountView partition '{partitionCode}'.");
    }

    string folder = partition.Tags?.FirstOrDefault(i => i.DomainCode == "AV_DATABASE_DIRECTORY_PATH")?.Code;

    if (string.IsNullOrEmpty(folder))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenacw052", $"Account view partition directory missing for partition '{partitionCode}'.");
    }

    return CreateFoxproProvider(owner, executionOptions, sqlExecutionStep, folder);
  }

  /// <summary>
  /// Creates a backing provider on the tables of a folder, with the text encoding of this provider.
  /// </summary>
  private FoxproProvider CreateFoxproProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string folder)
  {
    var attributes = new ConnectionStringAttributes(owner, executionOptions);
    attributes.AddOrReplace(owner, executionOptions, FoxproProvider.ConstantAttributeNameTableDatabaseLocationPath, folder, nameof(AccountViewProvider), nameof(AccountViewProvider), false);

    var provider = new FoxproProvider(owner, executionOptions, sqlExecutionStep)
    {
      TextEncoding = CodePagesEncodingProvider.Instance.GetEncoding(DatabaseTextEncodingDefaultEncodingName) ?? Encoding.GetEncoding(DatabaseTextEncodingDefaultEncodingName)
    };

    provider.Initialize(owner, executionOptions, sqlExecutionStep, Manager, attributes);

    return provider;
  }
}

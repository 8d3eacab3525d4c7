using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Newtonsoft.Json;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.AfasOnline;

/// <summary>
/// The update connector an object writes to (its Tag, or else the connector of its table name): the connector, its
/// element in the body of an update, and the nested object whose fields it takes (null for the connector's own).
/// </summary>
internal sealed record UpdateTarget(string ConnectorName, string UpdConnectorElement, string ObjectName);

/// <summary>
/// The answer of profitversion (GetProfitVersion reads its Version).
/// </summary>
public class ProfitVersion
{
    [JsonProperty("version")]
    public string Version { get; set; }
}

/// <summary>
/// The file management the provider claims (IFileManagementProvider). No file holds a file tree of AFAS Online: the tree
/// has no folders and no files, and it can only be read.
/// </summary>
public partial class AfasOnlineProvider
{
    // The values of the setting environment-type (CheckUrls takes one of them; DetermineEnvironmentType gives them for the
    // first letter of the metadata's environment). No file gives their text: they are the environments' names.
    private const string ProductionEnvironmentType = "production";
    private const string AcceptanceEnvironmentType = "acceptance";
    private const string TestEnvironmentType = "test";
    private const string CourseEnvironmentType = "course";

    /// <summary>
    /// The pattern of the authorization group of the token that holds the user's code in its group user. No file gives
    /// that form: the pattern matches nothing, so no code is taken from the group.
    /// </summary>
    private static readonly Regex userCodePattern = new Regex("(?!)(?<user>)");

    // The fields of the settings (SubscriptionNumber ... ForceCacheBinaryConnectorsIndefinitely) and of the metadata read
    // at the open (MetaInfo and its authorization group).
    private int? subscriptionNumber;
    private string environmentType;
    private bool forceCacheBinaryConnectors;
    private int metadataRetrievalMaxTries;
    private int metadataRetrievalParallelMax;
    private bool forceCacheBinaryConnectorsIndefinitely;
    private string userLogonCode;
    private Metainfo.RootObject metaInfoCache;
    private string authorizationGroup;

    /// <summary>
    /// The token the connection gives (the base's password), which the provider reads under its own Password.
    /// </summary>
    private string ajng
    {
        get => base.Password;
        set => base.Password = value;
    }

    /// <summary>
    /// The filter of a get connector that AFAS applies itself. No file gives AFAS's operator types (the OperatorType of
    /// the Filtering models): no filter is sent, and the filters apply client side.
    /// </summary>
    private string CreateAfasMetaFilter(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
        => null;

    /// <summary>
    /// The columns of a get connector that its order takes: all of them, in their order.
    /// </summary>
    private static bool IsOrderbyCandidate(DatabaseColumn column) => column != null;

    private static int GetOrdinalForOrderby(DatabaseColumn column) => column.Position;

    private FileManagementTree fileTree;

    private FileManagementTree FileTree => fileTree ??= new FileManagementTree(new NoFileTree(this));

    public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
        => FileTree.ListFolder(owner, executionOptions, folderPath);

    public byte[] ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string version, long offset, int length)
        => FileTree.ReadFile(owner, executionOptions, filePath, version, offset, length);

    public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion)
        => FileTree.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);

    public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
        => FileTree.CreateFolder(owner, executionOptions, folderPath);

    public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path)
        => FileTree.Delete(owner, executionOptions, path);

    public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath)
        => FileTree.Move(owner, executionOptions, sourcePath, targetPath);

    public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor)
        => FileTree.GetChanges(owner, executionOptions, cursor);

    public bool IsReadOnly(GlobalState owner, ExecutionOptions executionOptions)
        => FileTree.IsReadOnly;

    /// <summary>
    /// The file tree of AFAS Online, which no file holds: nothing to list or read.
    /// </summary>
    private sealed class NoFileTree(AfasOnlineProvider provider) : FileTreeSource(provider, "AFAS Online")
    {
        public override IEnumerable<FileTreeItem> ListChildren(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode folder)
            => Array.Empty<FileTreeItem>();

        public override byte[] ReadContent(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode file)
            => null;
    }
}

using System;
using System.Collections.Generic;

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
/// The file management the provider claims (IFileManagementProvider). No file holds a file tree of AFAS Online: the tree
/// has no folders and no files, and it can only be read.
/// </summary>
public partial class AfasOnlineProvider
{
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

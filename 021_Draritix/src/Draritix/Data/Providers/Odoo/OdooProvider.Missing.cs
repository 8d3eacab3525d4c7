using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;

namespace Draritix.Data.Providers.Odoo;

/// <summary>
/// The file management the provider claims (IFileManagementProvider), on the tree its field fileManagementTree holds. No
/// file holds a file tree of Odoo: the tree has no folders and no files, and it can only be read.
/// </summary>
public partial class OdooProvider
{
    private FileManagementTree FileTree => fileManagementTree ??= new FileManagementTree(new NoFileTree(this));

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
    /// The file tree of Odoo, which no file holds: nothing to list or read.
    /// </summary>
    private sealed class NoFileTree(OdooProvider provider) : FileTreeSource(provider, "Odoo")
    {
        public override IEnumerable<FileTreeItem> ListChildren(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode folder)
            => Array.Empty<FileTreeItem>();

        public override byte[] ReadContent(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode file)
            => null;
    }
}

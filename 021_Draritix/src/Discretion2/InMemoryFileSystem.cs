namespace Discretion2;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Draritix.Data;

/// <summary>
/// In-memory file system per user of the Dummy driver: a tree of files and folders with versioned file content and
/// a log of changed folders.
/// </summary>
/// <remarks>
/// Files of the sample file tree serve their content on demand until they are written: writing to such a file
/// materializes its content.
/// </remarks>
sealed class InMemoryFileSystem
{
    /// <summary>
    /// One instance per user log-on code, compared case-insensitively. Entries are never removed,
    /// so the content lasts as long as the process.
    /// </summary>
    static readonly Dictionary<string, InMemoryFileSystem> _filesystems = new(StringComparer.OrdinalIgnoreCase);

    long _versionCounter;
    /// <summary>
    /// The root is keyed by the empty string, which Parent returns for top-level paths.
    /// </summary>
    readonly SortedDictionary<string, FileNode> _nodes = new(StringComparer.OrdinalIgnoreCase) { [""] = new() { Path = string.Empty, IsFolder = true, CreatedUtc = DateTime.UtcNow, ModifiedUtc = DateTime.UtcNow } };
    readonly List<string> _changedFolders = [];
    readonly object _syncLock = new();

    public static InMemoryFileSystem GetInstance(string userLogOnCode)
    {
        // Locks the shared dictionary, so concurrent first calls for a user get the same instance.
        lock (_filesystems)
        {
            if (!_filesystems.TryGetValue(userLogOnCode, out InMemoryFileSystem? result))
            {
                result = new();
                _filesystems[userLogOnCode] = result;
            }
            return result;
        }
    }

    InMemoryFileSystem()
    {
        // Parents come before their children because CreateFolder and WriteFile reject a missing
        // parent folder.
        CreateFolder("Documents");
        CreateFolder("Documents/Reports");
        CreateFolder("Pictures");
        WriteFile("Documents/Readme.txt", "Files of the Dummy driver of Draritix UniversalSQL, shown by Draritix Drive."u8.ToArray());
        WriteFile("Documents/Reports/Turnover 2026.csv", "month;turnover\r\n2026-01;12500\r\n2026-02;13750\r\n2026-03;11900\r\n"u8.ToArray());
        // 3 MB and 17 bytes with a byte pattern of period 251.
        WriteFile("Pictures/Pattern.bin", Enumerable.Range(0, 3 * 1024 * 1024 + 17).Select(index => (byte)(index % 251)).ToArray());
        CreateFolder("Samples");
        // Set after CreateFolder, so Samples starts as an ordinary empty folder and its children
        // appear on first access.
        _nodes["Samples"].PendingExpansionPath = string.Empty; // expanded from the root of the sample file tree on first access
        // The seed writes are not reported as changes. A cursor taken now starts at position 0.
        _changedFolders.Clear();
    }

    /// <summary>
    /// A new file always gets a version, so each seeded file receives a tag "v1", "v2" and so on.
    /// </summary>
    void WriteFile(string filePath, byte[] content) => WriteFile(filePath, offset: 0, expectedFileSize: content.Length, content, createVersion: true);

    static string Parent(string path)
    {
        int separatorIndex = path.LastIndexOf('/');
        // "a/b/c" gives "a/b" and "a" gives the root "".
        return separatorIndex < 0 ? string.Empty : path[..separatorIndex];
    }

    /// <summary>
    /// A sample file reports the size of its source, because its Content stays empty until the
    /// first write.
    /// </summary>
    static FileManagementEntry AsEntry(FileNode node) => new(node.Path, node.IsFolder, node.IsFolder ? 0 : node.SampleSource?.Length ?? node.Content.LongLength, node.CreatedUtc, node.ModifiedUtc, node.VersionTag, null);

    bool FolderExists(string path)
    {
        // Expands virtual ancestors first, so a folder inside the sample tree is found.
        Materialize(path);
        return _nodes.TryGetValue(path, out FileNode? node) && node.IsFolder;
    }

    /// <summary>Expands the pending virtual folders among the ancestors of the <paramref name="path"/>.</summary>
    void Materialize(string path)
    {
        // Only ancestors are expanded: for "Samples/x" it checks "" and "Samples" but not
        // "Samples/x" itself. A trailing "/" adds that step.
        string current = string.Empty;
        foreach (string element in path.Split('/'))
        {
            if (_nodes.TryGetValue(current, out FileNode? node) && node.PendingExpansionPath != null)
                Materialize(node);

            current = current.Length == 0 ? element : current + "/" + element;
        }
    }

    void Materialize(FileNode node)
    {
        string materializationPath = node.PendingExpansionPath ?? string.Empty;
        // Cleared before the entries are added, so each virtual folder is expanded only once.
        node.PendingExpansionPath = null;

        foreach ((string name, IByteSource? content) in FileTree.GetEntries(materializationPath))
        {
            string childPath = node.Path + "/" + name;
            string childMaterializationPath = materializationPath.Length == 0 ? name : materializationPath + "/" + name;
            // An existing node is kept. Child folders get their own pending path, so expansion
            // goes one level per access.
            if (!_nodes.ContainsKey(childPath))
                _nodes[childPath] = new()
                {
                    Path = childPath,
                    IsFolder = content == null,
                    SampleSource = content,
                    VersionTag = content == null ? null : "sample",
                    PendingExpansionPath = content == null ? childMaterializationPath : null,
                    CreatedUtc = node.CreatedUtc,
                    ModifiedUtc = node.CreatedUtc
                };
        }
    }

    /// <summary>Lists the entries of a folder: null when the folder does not exist.</summary>
    public IReadOnlyList<FileManagementEntry>? ListFolder(string folderPath)
    {
        lock (_syncLock)
        {
            if (!FolderExists(folderPath))
                return null;

            // The trailing "/" also expands the listed folder itself.
            Materialize(folderPath + "/");

            return
              [.. _nodes.Values.Where(node => node.Path.Length > 0 && string.Equals(Parent(node.Path), folderPath, StringComparison.OrdinalIgnoreCase)).Select(AsEntry)
                  ];
        }
    }

    /// <summary>Reads the specified byte range of an existing file: null when the path is no file or the version is unknown.</summary>
    /// <returns>The content read: fewer bytes than the <paramref name="byteCount"/> at the end of the file.</returns>
    public byte[]? ReadBytes(string filePath, string? version, long offset, int byteCount)
    {
        lock (_syncLock)
        {
            Materialize(filePath);

            if (!_nodes.TryGetValue(filePath, out FileNode? node) || node.IsFolder)
                return null;

            // A sample file is served from its source only for its current tag "sample". Any other
            // version is not found.
            if (node.SampleSource != null && (version == null || version == node.VersionTag))
                return node.SampleSource.Read(offset, byteCount);

            byte[] content;
            if (version == null || version == node.VersionTag)
                content = node.Content;
            else if (node.Variants.TryGetValue(version, out byte[]? volume))
                content = volume;
            else
                return null;

            // An offset at or past the end or a non-positive count gives an empty array, not null.
            if (offset >= content.Length || byteCount <= 0)
                return [];

            // A 100-byte file read at offset 90 for 50 bytes gives 10 bytes.
            byte[] result = new byte[(int)Math.Min(byteCount, content.Length - offset)];
            Array.Copy(content, offset, result, 0, result.Length);

            return result;
        }
    }

    /// <summary>
    /// Writes the bytes of <paramref name="content"/> at the specified <paramref name="offset"/>, creating the file
    /// when it does not exist yet.
    /// </summary>
    /// <param name="expectedFileSize">The total file size: the file content is resized to this size.</param>
    /// <param name="createVersion">True to start a new version, keeping the content of the previous version: always the case for a new file.</param>
    /// <returns>The file entry after the write, or null when the parent folder is missing, the <paramref name="filePath"/> is occupied by a folder or the size is too large.</returns>
    public FileManagementEntry? WriteFile(string filePath, long offset, long expectedFileSize, byte[] content, bool createVersion)
    {
        lock (_syncLock)
        {
            // Sizes above int.MaxValue are rejected because the content is a single byte array
            // resized with an int size.
            if (!FolderExists(Parent(filePath)) || FolderExists(filePath) || expectedFileSize > int.MaxValue)
                return null;

            DateTime now = DateTime.UtcNow;
            // A sample file materializes its content on the first write.
            if (_nodes.TryGetValue(filePath, out FileNode? seededFile) && seededFile.SampleSource != null)
            {
                // At most expectedFileSize bytes of the sample are taken. The tag stays "sample",
                // so a versioned write keeps this content under that tag.
                seededFile.Content = seededFile.SampleSource.Read(0, (int)Math.Min(expectedFileSize, seededFile.SampleSource.Length));
                seededFile.SampleSource = null;
            }

            if (!_nodes.TryGetValue(filePath, out FileNode? node))
            {
                node = new() { Path = filePath, IsFolder = false, CreatedUtc = now };
                _nodes[filePath] = node;
                // A new file always starts a version, so it gets a tag and its folder is
                // signalled.
                createVersion = true;
            }
            else if (createVersion && node.VersionTag != null)
            {
                // The old array moves to Variants and a clone becomes the current content, so the
                // write below leaves the kept version intact. Without createVersion the current
                // version is written in place.
                node.Variants[node.VersionTag] = node.Content; // keep the previous version content
                node.Content = (byte[])node.Content.Clone();
            }

            // Array.Resize truncates or pads with zero bytes.
            if (node.Content.Length != expectedFileSize)
            {
                byte[] resized = node.Content;
                Array.Resize(ref resized, (int)expectedFileSize);
                node.Content = resized;
            }

            // Copies only what fits below expectedFileSize: with size 10, offset 8 and 5 bytes of
            // content, 2 bytes are copied.
            Array.Copy(content, 0, node.Content, offset, Math.Max(0, Math.Min(content.Length, expectedFileSize - offset)));

            if (createVersion)
            {
                // The counter is shared by all files of one user, so tags are unique within the
                // instance.
                node.VersionTag = $"v{++_versionCounter}";
                // Only versioned writes are logged as changes. In-place writes update just the
                // modification time.
                SignalChanged(Parent(filePath));
            }

            node.ModifiedUtc = now;

            return AsEntry(node);
        }
    }

    /// <summary>Creates a folder: null when the parent folder is unknown or the path is occupied.</summary>
    public FileManagementEntry? CreateFolder(string folderPath)
    {
        lock (_syncLock)
        {
            // The root cannot be created. Any existing file or folder at the path blocks creation.
            if (folderPath.Length == 0 || !FolderExists(Parent(folderPath)) || _nodes.ContainsKey(folderPath))
                return null;

            DateTime now = DateTime.UtcNow;
            FileNode node = new() { Path = folderPath, IsFolder = true, CreatedUtc = now, ModifiedUtc = now };
            _nodes[folderPath] = node;
            SignalChanged(Parent(folderPath));

            return AsEntry(node);
        }
    }

    List<string> Subtree(string path)
    {
        // The "/" suffix keeps "Doc" from matching "Documents". The result is a copy, so callers
        // may modify _nodes while iterating it.
        return [.. _nodes.Keys.Where(nodePath => string.Equals(nodePath, path, StringComparison.OrdinalIgnoreCase) || nodePath.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase))];
    }

    /// <summary>Deletes a file or folder, recursively.</summary>
    public bool DeleteTree(string path)
    {
        lock (_syncLock)
        {
            // Expands ancestors first, so entries of the sample tree can be deleted too.
            Materialize(path);

            // The root cannot be deleted.
            if (path.Length == 0 || !_nodes.ContainsKey(path))
                return false;

            foreach (string nodePath in Subtree(path))
                _nodes.Remove(nodePath);

            SignalChanged(Parent(path));

            return true;
        }
    }

    /// <summary>Moves a file or folder to another path, recursively.</summary>
    public FileManagementEntry? MoveTree(string path, string name)
    {
        lock (_syncLock)
        {
            Materialize(path);
            Materialize(name);

            // Rejects an occupied target, a missing target parent and moving into its own subtree,
            // such as "A" to "A/B".
            if (path.Length == 0 || !_nodes.ContainsKey(path) || _nodes.ContainsKey(name) || !FolderExists(Parent(name)) || name.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase))
                return null;

            foreach (string nodePath in Subtree(path))
            {
                FileNode node = _nodes[nodePath];
                _nodes.Remove(nodePath);
                // Moving "A" to "B" turns "A/x" into "B/x".
                node.Path = name + nodePath[path.Length..];
                _nodes[node.Path] = node;
            }

            SignalChanged(Parent(path));
            SignalChanged(Parent(name));

            return AsEntry(_nodes[name]);
        }
    }

    /// <summary>Folders changed since the <paramref name="cursor"/>, with the cursor for the next call: none without a cursor.</summary>
    public FileManagementChanges GetChanges(string? cursor)
    {
        lock (_syncLock)
        {
            // The cursor is an index into the change log and is clamped into range. A missing or
            // unparsable cursor gives the current end, so no folders are returned.
            int position = cursor != null && int.TryParse(cursor, out int parsed) ? Math.Max(0, Math.Min(parsed, _changedFolders.Count)) : _changedFolders.Count;

            // Duplicates are dropped case-insensitively, keeping first occurrences in order.
            List<string> folders = [.. _changedFolders.Skip(position).Distinct(StringComparer.OrdinalIgnoreCase)];
            int newPosition = _changedFolders.Count;

            return new(folders, newPosition.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Entries are only appended after construction, so earlier cursor positions stay valid.
    /// </summary>
    void SignalChanged(string folderPath) => _changedFolders.Add(folderPath);

    sealed class FileNode
    {
        public string Path { get; set; } = string.Empty;
        public bool IsFolder { get; set; }
        public byte[] Content { get; set; } = [];
        public string? VersionTag { get; set; }
        public DateTime CreatedUtc { get; set; }
        public DateTime ModifiedUtc { get; set; }

        /// <summary>Content of earlier versions by version tag.</summary>
        public Dictionary<string, byte[]> Variants { get; } = new(StringComparer.Ordinal);

        /// <summary>Sample file that serves its content on demand: null once written or for other files and folders.</summary>
        public IByteSource? SampleSource { get; set; }

        /// <summary>
        /// Path in the sample file tree to expand into this virtual folder on first access: null when expanded or not virtual.
        /// </summary>
        public string? PendingExpansionPath { get; set; }
    }
}

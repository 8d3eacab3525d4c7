/*
 * Presents several file-management providers, each mounted under a path prefix, as one tree: the
 * top folders are built from the prefixes, and any path below a prefix is handed to the provider
 * that owns it, with the prefix stripped. Each public operation runs its private Core method
 * inside a DriveTrace span. Core methods resolve the owner through FindOwner, which hides excluded
 * top folders and counts each resolved prefix in useCounts. Changing operations also go through
 * GetChangeableOwner, and provider results are given their prefix again by WithPrefix. Change
 * polling joins each provider's cursor into one combined cursor string.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Drive.Repository;

namespace Drive;

internal sealed class DriveConnector
{
    private const string InvalidTargetCode = "itgendrv002";
    private const string ChangesOffCode = "itgendrv004";
    /// <summary>
    /// Separators of the combined cursor: one line per provider, each line holding the prefix, a
    /// tab, then that provider's own cursor.
    /// </summary>
    private const char CursorSeparator = '\n';
    private const char CursorPrefixSeparator = '\t';
    internal const string ProcessorName = "Draritix Drive";

    private readonly GlobalState globalState;
    private readonly ExecutionOptions executionOptions;
    /// <summary>
    /// Order matters: FindOwner takes the first prefix that matches, and an empty prefix matches
    /// every path, so it hides any prefix listed after it.
    /// </summary>
    private readonly List<(string Prefix, IFileManagementProvider Provider)> providers;
    private readonly bool fileChangeConfigured;
    /// <summary>
    /// Keyed by prefix, ignoring case; if two connections share a prefix, the later one's
    /// exclusions replace the earlier ones, while both stay in providers.
    /// </summary>
    private readonly Dictionary<string, IReadOnlySet<string>> excludedFolders = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Counts how often each prefix was resolved by FindOwner; read through GetUseCount.
    /// </summary>
    private readonly ConcurrentDictionary<string, long> useCounts = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The version reported as processor version in the file properties.
    /// </summary>
    private static readonly string ProcessorVersion = typeof(DriveConnector).Assembly.GetName().Version?.ToString() ?? "0.0.0.0";

    public DriveConnector(GlobalState gs, ExecutionOptions eo, IEnumerable<(string Prefix, IFileManagementProvider Provider, IReadOnlySet<string> Excluded)> connections, bool fileChangeConfigured)
    {
        globalState = gs;
        executionOptions = eo;
        // Materialised once so both the provider list and the exclusion map are built from the
        // same items.
        var connectionList = connections.ToList();
        providers = connectionList.Select(c => (c.Prefix, c.Provider)).ToList();
        foreach (var c in connectionList)
        {
            excludedFolders[c.Prefix] = c.Excluded;
        }
        this.fileChangeConfigured = fileChangeConfigured;
    }

    /// <summary>
    /// Counts are keyed by prefix, so queryPath must be a prefix; a prefix never resolved gives 0.
    /// </summary>
    public long GetUseCount(string queryPath) => useCounts.GetValueOrDefault(queryPath);

    /// <summary>
    /// Execution options whose cause is the current Drive cause, or else one
    /// formatted from the operation and its argument.
    /// </summary>
    private ExecutionOptions CreateExecutionOptions(string operation, string? argument = null)
    {
        // An ambient DriveCause wins; otherwise the cause is built from the operation and path,
        // such as "download" and the file path.
        var cause = DriveCause.Current ?? DriveCause.Format(operation, argument);

        return executionOptions.CloneWithGuiAction(globalState, executionOptions, cause, "Scoped");
    }

    public IReadOnlyList<(string Name, bool Default, bool Native)> ListChildFolders(string prefix)
    {
        // First throws if no connection has this prefix.
        var provider = providers.First(c => string.Equals(c.Prefix, prefix, StringComparison.OrdinalIgnoreCase)).Provider;
        var excluded = excludedFolders.GetValueOrDefault(prefix) ?? new HashSet<string>();
        var defaults = GetDefaultPartitions(provider);

        // Lists the provider's root with the unscoped options; a null listing counts as empty.
        // Default is true unless the folder is excluded, and Native is true when the name matches
        // a default partition.
        return (provider.ListFolder(globalState, executionOptions, string.Empty) ?? Array.Empty<FileManagementEntry>())
            .Where(entry => entry.IsFolder)
            .Select(entry =>
            {
                var e = entry;

                return (e.Name, !excluded.Contains(e.Name),
                    defaults.Any(partition => IsNameMatch(e.Name, partition)));
            })
            .ToList();
    }

    private string[] GetDefaultPartitions(IFileManagementProvider provider)
    {
        // Only a GenericProvider reports partitions; any other provider has no default partitions.
        if (provider is not GenericProvider genericProvider)
        {
            return Array.Empty<string>();
        }

        // A failed status is treated as having no default partitions, not as an error.
        var (status, partitions) = genericProvider.GetPartitionsCached(globalState, executionOptions, null, false, false);
        if (!status.IsSuccessState())
        {
            return Array.Empty<string>();
        }

        return partitions?.DefaultPartitions ?? Array.Empty<string>();
    }

    /// <summary>
    /// Matches the partition name exactly or followed by a space, ignoring case: for partition
    /// "Sales", "sales EU" matches but "SalesEU" does not.
    /// </summary>
    internal static bool IsNameMatch(string name, string partition)
    {
        return name.Equals(partition, StringComparison.OrdinalIgnoreCase)
            || name.StartsWith(partition + " ", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The rows to show for a folder path: the top folders are the databases
    /// and connections, the remainder is their file system; the empty
    /// path starts at the top too.
    /// </summary>
    public IReadOnlyList<FileManagementEntry>? ListFolder(string path) =>
        DriveTrace.InSpan<IReadOnlyList<FileManagementEntry>?>(globalState, executionOptions, "Drive list folder", "itgendrv025", () => ListFolderCore(path));

    private IReadOnlyList<FileManagementEntry>? ListFolderCore(string path)
    {
        var owner = FindOwner(path);
        if (owner != null)
        {
            var (prefix, provider, inner) = owner.Value;
            // Exclusions name top folders of a connection, so they only filter the connection root
            // (empty inner); deeper paths inside excluded folders never get here because FindOwner
            // returns null for them.
            var excluded = inner.Length != 0
                ? new HashSet<string>()
                : excludedFolders.GetValueOrDefault(prefix) ?? new HashSet<string>();
            var listed = provider.ListFolder(globalState, CreateExecutionOptions("explorer", path), inner);
            if (listed == null)
            {
                return null;
            }

            return listed
                .Where(entry => !excluded.Contains(entry.Name))
                .Select(entry => WithPrefix(prefix, entry))
                .ToList();
        }

        // No connection owns the path, so it lies above the prefixes. With prefixes "db/a" and
        // "db/b", path "db" gives start "db/" and rows "db/a" and "db/b"; the empty path gives one
        // row, "db".
        var start = path.Length == 0 ? string.Empty : path + "/";
        var below = providers
            .Where(c => c.Prefix.StartsWith(start, StringComparison.OrdinalIgnoreCase) && c.Prefix.Length > start.Length)
            .Select(c => c.Prefix[start.Length..].Split('/')[0])
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();
        // Null marks a path that neither a connection nor any prefix above one contains.
        if (below.Count == 0)
        {
            return null;
        }

        return below
            .Select(name => new FileManagementEntry(start + name, true, 0, DateTime.MinValue, DateTime.MinValue, null, null))
            .ToList();
    }

    public byte[]? ReadFile(string path, string version, long offset, int length)
    {
        return DriveTrace.InSpan(globalState, executionOptions, "Drive read file", "itgendrv026", () => ReadFileCore(path, version, offset, length));
    }

    private byte[]? ReadFileCore(string path, string version, long offset, int length)
    {
        var owner = FindOwner(path);
        // A connection root is a folder, so there is nothing to read there.
        if (owner == null || owner.Value.Inner.Length == 0)
        {
            return null;
        }

        return owner.Value.Provider.ReadFile(globalState, CreateExecutionOptions("download", path), owner.Value.Inner, version, offset, length);
    }

    public FileManagementEntry? WriteFile(string path, long offset, long size, byte[] data, bool newVersion)
    {
        return DriveTrace.InSpan(globalState, executionOptions, "Drive write file", "itgendrv027", () => WriteFileCore(path, offset, size, data, newVersion));
    }

    private FileManagementEntry? WriteFileCore(string path, long offset, long size, byte[] data, bool newVersion)
    {
        // Throws ValidationException when changes are off or the path is a connection root, not
        // found or excluded.
        var (prefix, provider, inner) = GetChangeableOwner(path);

        return WithPrefix(prefix, provider.WriteFile(globalState, CreateExecutionOptions("upload", path), inner, offset, size, data, newVersion));
    }

    public FileManagementEntry? CreateFolder(string path)
    {
        return DriveTrace.InSpan<FileManagementEntry?>(globalState, executionOptions, "Drive create folder", "itgendrv028", () => CreateFolderCore(path));
    }

    private FileManagementEntry? CreateFolderCore(string path)
    {
        var (prefix, provider, inner) = GetChangeableOwner(path);

        return WithPrefix(prefix, provider.CreateFolder(globalState, CreateExecutionOptions("newfolder", path), inner));
    }

    public void DeleteItem(string path)
    {
        DriveTrace.InSpan(globalState, executionOptions, "Drive delete", "itgendrv029", () => DeleteItemCore(path));
    }

    private void DeleteItemCore(string path)
    {
        var (_, provider, inner) = GetChangeableOwner(path);

        provider.Delete(globalState, CreateExecutionOptions("delete", path), inner);
    }

    public FileManagementEntry? MoveItem(string sourcePath, string targetPath)
    {
        return DriveTrace.InSpan<FileManagementEntry?>(globalState, executionOptions, "Drive move", "itgendrv030", () => MoveItemCore(sourcePath, targetPath));
    }

    private FileManagementEntry? MoveItemCore(string sourcePath, string targetPath)
    {
        var (prefix, provider, inner) = GetChangeableOwner(sourcePath);
        // The target is checked the same way, so a move onto a connection root or into an excluded
        // folder also throws.
        var (targetPrefix, _, targetInner) = this.GetChangeableOwner(targetPath);
        if (!string.Equals(prefix, targetPrefix, StringComparison.OrdinalIgnoreCase))
        {
            throw new ValidationException(globalState, executionOptions, InvalidTargetCode, "'" + sourcePath + "' cannot be moved to '" + targetPath + "': files only move within one connection.");
        }

        return WithPrefix(prefix, provider.Move(this.globalState, CreateExecutionOptions("move", sourcePath), inner, targetInner));
    }

    public FileManagementChanges GetChanges(string? cursor)
    {
        return DriveTrace.InSpan(globalState, executionOptions, "Drive get changes", "itgendrv031", () => GetChangesCore(cursor));
    }

    private FileManagementChanges GetChangesCore(string? cursor)
    {
        // Lines without a tab are dropped; splitting into at most two parts keeps any later tab
        // inside the provider's cursor. A prefix repeated in the cursor makes ToDictionary throw.
        var cursors = (cursor ?? string.Empty)
            .Split(CursorSeparator, StringSplitOptions.RemoveEmptyEntries)
            .Select(line => line.Split(CursorPrefixSeparator, 2))
            .Where(parts => parts.Length == 2)
            .ToDictionary(parts => parts[0], parts => parts[1], StringComparer.OrdinalIgnoreCase);
        var changedFolders = new List<string>();
        var nextCursors = new List<string>();
        foreach (var (prefix, provider) in providers)
        {
            // With no cursor every provider starts fresh with null; with a cursor, a prefix
            // missing from it also gets null.
            var changes = provider.GetChanges(globalState, CreateExecutionOptions("poller", null), cursor == null ? null : cursors.GetValueOrDefault(prefix));
            changedFolders.AddRange(changes.ChangedFolderPaths.Select(folderPath => CombinePath(prefix, folderPath)));
            // Every provider adds a line, so the next combined cursor always holds an entry per
            // connection.
            nextCursors.Add(prefix + CursorPrefixSeparator + changes.Cursor);
        }

        return new FileManagementChanges(changedFolders, string.Join(CursorSeparator, nextCursors));
    }

    public string? GetWebAddress(string path)
    {
        var owner = FindOwner(path);
        // Only providers that implement IFileManagementWebAddressProvider give addresses, and
        // connection roots never do.
        if (owner?.Provider is not IFileManagementWebAddressProvider web || owner.Value.Inner.Length <= 0)
        {
            return null;
        }

        return web.GetWebAddress(globalState, executionOptions, owner.Value.Inner);
    }

    /// <summary>
    /// True only when changes are configured and at least one provider is writable; with no
    /// providers at all, All is true and this is false.
    /// </summary>
    public bool CanChange => fileChangeConfigured && !providers.All(IsConnectionReadOnly);

    /// <summary>
    /// An empty prefix means the provider is mounted at the root. ("db", "x/y") gives "db/x/y";
    /// ("db", "") gives "db".
    /// </summary>
    private static string CombinePath(string prefix, string path)
    {
        if (prefix.Length == 0)
        {
            return path;
        }

        return path.Length == 0 ? prefix : prefix + "/" + path;
    }

    /// <summary>
    /// Folders keep their properties as they are; files get the processor properties added.
    /// </summary>
    private static FileManagementEntry WithPrefix(string prefix, FileManagementEntry entry)
    {
        return new FileManagementEntry(
            CombinePath(prefix, entry.Path),
            entry.IsFolder,
            entry.Size,
            entry.CreatedUtc,
            entry.ModifiedUtc,
            entry.Version,
            entry.IsFolder ? entry.Properties : WithProcessorProperties(entry.Properties));
    }

    /// <summary>
    /// Copies the properties, so the provider's dictionary is left as it was; the two processor
    /// keys overwrite any same-named keys.
    /// </summary>
    internal static IReadOnlyDictionary<string, string> WithProcessorProperties(IReadOnlyDictionary<string, string> fileProperties)
    {
        return new Dictionary<string, string>(fileProperties)
        {
            ["Draritix.Drive.ProcessorName"] = ProcessorName,
            ["Draritix.Drive.ProcessorVersion"] = ProcessorVersion
        };
    }

    /// <summary>
    /// For prefix "db", path "db/docs/a.txt" gives inner "docs/a.txt", "db" gives "", and "dbx/a"
    /// does not match because the prefix must be followed by "/".
    /// </summary>
    private (string Prefix, IFileManagementProvider Provider, string Inner)? FindOwner(string path)
    {
        foreach (var (prefix, provider) in providers)
        {
            var inner = prefix.Length == 0
                ? path
                : string.Equals(path, prefix, StringComparison.OrdinalIgnoreCase)
                    ? string.Empty
                    : path.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase)
                        ? path[(prefix.Length + 1)..]
                        : null;
            if (inner == null)
            {
                continue;
            }

            // If the first folder under the prefix is excluded, the search stops with null,
            // without trying later providers and without counting a use.
            if (inner.Length > 0
                && excludedFolders.GetValueOrDefault(prefix)?.Contains(inner.Split('/')[0]) == true)
            {
                return null;
            }

            // Counted only once a path is resolved, so rejected or unmatched paths leave the
            // counts unchanged.
            useCounts.AddOrUpdate(prefix, 1, (_, count) => count + 1);

            return (prefix, provider, inner);
        }

        return null;
    }

    private (string Prefix, IFileManagementProvider Provider, string Inner) GetChangeableOwner(string path)
    {
        if (!fileChangeConfigured)
        {
            throw new ValidationException(globalState, executionOptions, ChangesOffCode,
                "'" + path + "' cannot be changed: changes are switched off in the advanced settings of " + ProcessorName + ".");
        }

        var owner = FindOwner(path);
        // Requires a resolved owner with a non-empty inner path, which rules out connection roots.
        if (owner is { Inner.Length: > 0 })
        {
            return owner.Value;
        }

        throw new ValidationException(globalState, executionOptions, InvalidTargetCode,
            "'" + path + "' cannot be changed: the top folders are the databases and connections, of which only the content can change.");
    }

    /// <summary>
    /// Used as a method group by CanChange; each call asks the provider anew.
    /// </summary>
    private bool IsConnectionReadOnly((string Prefix, IFileManagementProvider Provider) connection)
    {
        return connection.Provider.IsReadOnly(globalState, executionOptions);
    }
}

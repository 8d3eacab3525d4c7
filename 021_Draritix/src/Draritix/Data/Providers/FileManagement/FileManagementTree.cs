using System.Security.Cryptography;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data.Providers.FileManagement;

/// <summary>
/// RAM-Verzeichnisbaum für die Dateiverwaltung eines Providers.
/// </summary>
/// <remarks>
/// <para>
/// The source (<see cref="FileTreeSource"/>) only knows its items; paths, folders and cached contents are kept by
/// this tree.
/// </para>
/// </remarks>
public sealed class FileManagementTree
{
    /// <summary>
    /// Maximum RAM for content.
    /// </summary>
    private const long MaximumCacheBytes = 256 * 1024 * 1024;

    /// <summary>
    /// Version of a file that was created empty and has not been uploaded to the source yet.
    /// </summary>
    private const string PendingEmptyFileVersion = "PendingEmptyFile";

    /// <summary>
    /// Weak keys: the table does not keep a provider alive.
    /// </summary>
    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, FileManagementTree> TreesByProvider = new();

    private readonly FileTreeSource source;

    /// <summary>
    /// Sum of the content lengths in cacheOrder.
    /// </summary>
    private long cacheBytes;

    /// <summary>
    /// Mirrors unreadableUntil.Count.
    /// </summary>
    private int leftOutFileCount;

    /// <summary>
    /// Caps simultaneous calls to <see cref="FileTreeSource.ReadContent"/> to <see cref="FileTreeSource.MaximumConcurrentReads"/>.
    /// </summary>
    private readonly SemaphoreSlim readGate;

    /// <summary>
    /// Guards all collections and the cache. Remote calls other than ReadThrough's are made while
    /// it is held.
    /// </summary>
    private readonly object gate = new();

    /// <summary>
    /// Normalized path to the entry that was shown to explorers.
    /// </summary>
    private readonly Dictionary<string, FileTreeNode> nodes = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Partially received writes per path.
    /// </summary>
    private readonly Dictionary<string, ChunkedWrite> pendingWrites = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Content in RAM per fingerprint; most recently used content at the front.
    /// </summary>
    private readonly LinkedList<(string Fingerprint, byte[] Content)> cacheOrder = new();

    /// <summary>
    /// Last listed folders with the fingerprint of their listing.
    /// </summary>
    private readonly LinkedList<(string Path, string Fingerprint, bool IsPolled)> recentListings = new();

    /// <summary>
    /// Last processed 'changed' cursor.
    /// </summary>
    private DateTime lastChangesUtc = DateTime.MinValue;

    /// <summary>
    /// Paths of files that are empty because they were just created.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The marker lives in RAM: a file is only handed to the source once it holds content. Until then, the file
    /// is kept locally so that it stays visible in the folder listing.
    /// </para>
    /// </remarks>
    private readonly HashSet<string> pendingEmptyFiles = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Paths of folders whose listing changed since the last answered cursor.
    /// </summary>
    private readonly HashSet<string> changedFolderPaths = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Measured size per fingerprint.
    /// </summary>
    private readonly Dictionary<string, long> resolvedSizes = new(StringComparer.Ordinal);
    /// <summary>
    /// Time of a failed read per fingerprint.
    /// </summary>
    private readonly Dictionary<string, DateTime> unreadableUntil = new(StringComparer.Ordinal);
    /// <summary>
    /// One shared read per fingerprint while it runs.
    /// </summary>
    private readonly Dictionary<string, Lazy<byte[]>> inFlightReads = new(StringComparer.Ordinal);

    /// <summary>
    /// Creates the tree for a source and registers it for the source's provider.
    /// </summary>
    public FileManagementTree(FileTreeSource source)
    {
        this.source = source;
        // Zero or negative limits still allow one read.
        readGate = new SemaphoreSlim(Math.Max(1, source.MaximumConcurrentReads));

        // Remove then Add under a lock, because Add throws on an existing key; the newest tree for
        // a provider replaces the older one.
        lock (TreesByProvider)
        {
            TreesByProvider.Remove(source.Provider);
            TreesByProvider.Add(source.Provider, this);
        }
    }

    /// <summary>
    /// Readable without gate.
    /// </summary>
    public int LeftOutFileCount => Volatile.Read(ref leftOutFileCount);

    /// <summary>
    /// Files of the given provider that have been left out of the listings for now.
    /// </summary>
    public static int LeftOutFilesOf(object provider) =>
        TreesByProvider.TryGetValue(provider, out var tree) ? tree.LeftOutFileCount : 0;

    /// <summary>
    /// Folder with path, children and owning entry.
    /// </summary>
    public IReadOnlyList<FileManagementEntry>? ListFolder(
        GlobalState    owner,
        ExecutionOptions executionOptions,
        string         folderPath)
    {
        lock (gate)
        {
            FileTreeNode? folder = null;
            
            if (folderPath.Length > 0)
            {
                // This may list parent folders to find the node.
                folder = ResolveNode(owner, executionOptions, folderPath);
                
                if (folder is not { IsFolder: true })
                {
                    // Missing paths and files give null.
                    return null;
                }
            }

            // The root, an empty path, is listed with a null folder.
            var children = ListChildren(owner, executionOptions, folderPath, folder);
            RememberListing(folderPath, folder, children);

            return children;
        }
    }

    /// <summary>
    /// Reads file content with path and version.
    /// </summary>
    public byte[]? ReadFile(
        GlobalState    owner,
        ExecutionOptions executionOptions,
        string         filePath,
        string?        version,
        long           offset,
        int            length)
    {
        // With more than one concurrent read allowed, the remote read runs outside the gate.
        if (source.MaximumConcurrentReads > 1)
        {
            return ReadFileConcurrently(owner, executionOptions, filePath, offset, length);
        }
        
        lock (gate)
        {
            var node = ResolveNode(owner, executionOptions, filePath);
            
            if (node == null || node.IsFolder)
            {
                return null;
            }

            var content = GetContent(owner, executionOptions, node);
            
            if (content == null)
            {
                return null;
            }

            // Reads at or past the end, or with no length, return no bytes.
            if (offset >= content.Length || length <= 0)
            {
                return Array.Empty<byte>();
            }

            // Example: 100 bytes, offset 90, length 50 gives 10 bytes.
            var size = (int) Math.Min(length, content.Length - offset);
            var result = new byte[size];
            Array.Copy(content, offset, result, 0, size);

            return result;
        }
    }

    /// <summary>
    /// Writes chunked content and returns the entry when complete.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A write of the Explorer arrives several times for the same path, with increasing offset.
    /// Interim chunks are buffered in RAM until the whole file has arrived. Only then is the content passed to
    /// <see cref="FileTreeSource.WriteFile"/> once. Callers receive an interim result for unfinished chunks.
    /// </para>
    /// <para>
    /// 'newVersion=true' starts a new buffer. With <see cref="FileTreeSource.IsReadOnly"/> an exception is thrown
    /// rather than writing.
    /// </para>
    /// </remarks>
    public FileManagementEntry WriteFile(
        GlobalState    owner,
        ExecutionOptions executionOptions,
        string         filePath,
        long           offset,
        long           size,
        byte[]         data,
        bool           newVersion)
    {
        lock (gate)
        {
            var (parentPath, name) = Split(filePath);
            // The parent is resolved, possibly by listing, before the read-only check. A missing
            // parent throws NotChangeable on any source.
            var parent = ResolveFolder(owner, executionOptions, parentPath, filePath);
            
            // Checked before buffering, so that no chunk for a read-only source is kept.
            if (source.IsReadOnly)
            {
                throw source.NotChangeable(owner, executionOptions, filePath);
            }

            // ValidationException, so that the Explorer shows a message and creates no event viewer error.
            if (size > source.MaximumFileBytes || offset < 0 || offset + data.Length > size)
            {
                // Negative sizes are also rejected: offset is at least 0, so offset + data.Length
                // exceeds any size below 0.
                throw new ValidationException(owner, executionOptions,
                                              "itgenfmt007",
                                              $"'{filePath}' of {size:N0} bytes cannot be stored; {source.PlatformName} takes files of at most {source.MaximumFileBytes:N0} bytes here.");
            }

            // A new buffer is started on newVersion, when there is no buffer, or when the
            // announced size differs; partial data of an older size is discarded.
            if (newVersion ||
                !pendingWrites.TryGetValue(filePath, out var write) ||
                write.Content.Length != size)
            {
                write = new ChunkedWrite(new byte[size]);
                pendingWrites[filePath] = write;
            }

            Array.Copy(data, 0, write.Content, offset, data.Length);
            // Received counts bytes, and the write is complete once the count reaches size.
            // Example: size 10,000,000 with chunks of 4,000,000, 4,000,000 and 2,000,000 completes
            // on the third chunk.
            write.Received += data.Length;

            // The interim entry has no version and is not stored in nodes; the source sees nothing
            // yet.
            if (write.Received < size)
            {
                return new FileManagementEntry(
                                               filePath, false, size, DateTime.UtcNow, DateTime.UtcNow, null,
                                               null);
            }

            // The buffer is removed before uploading, so after a failed upload the next chunk for
            // this path starts a new buffer.
            pendingWrites.Remove(filePath);
            
            return UploadWrittenFile(owner, executionOptions, filePath, parent, name, write.Content);
        }
    }

    /// <summary>
    /// Creates a folder.
    /// </summary>
    public FileManagementEntry CreateFolder(
        GlobalState    owner,
        ExecutionOptions executionOptions,
        string         folderPath)
    {
        lock (gate)
        {
            var (parentPath, name) = Split(folderPath);
            var parent = ResolveFolder(owner, executionOptions, parentPath, folderPath);
            
            EnsureNameIsAvailable(owner, executionOptions, parentPath, folderPath, null);

            var item = source.CreateFolder(owner, executionOptions, parent, name, folderPath);
            var node = PutNode(folderPath, item, parent);

            return Describe(node);
        }
    }

    /// <summary>
    /// Deletes a file or a folder and its descendants.
    /// </summary>
    public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        lock (gate)
        {
            var node = ResolveNode(owner, executionOptions, path)
                       ?? throw source.NotChangeable(owner, executionOptions, path);

            // Pending empty files were never handed to the source, so only local state is removed.
            if (!pendingEmptyFiles.Contains(path))
            {
                source.Delete(owner, executionOptions, node);
            }

            // This also removes descendants, their cached content and their pending markers.
            RemoveNode(path);
            source.ForgetCachedResponses(owner, executionOptions);
        }
    }

    /// <summary>
    /// Moves or renames a file or folder.
    /// </summary>
    public FileManagementEntry Move(
        GlobalState    owner,
        ExecutionOptions executionOptions,
        string         sourcePath,
        string         targetPath)
    {
        lock (gate)
        {
            var node = ResolveNode(owner, executionOptions, sourcePath)
                    ?? throw source.NotChangeable(owner, executionOptions, sourcePath);
            var (targetParentPath, targetName) = Split(targetPath);
            
            var targetParent = ResolveFolder(owner, executionOptions, targetParentPath, targetPath);
            
            EnsureNameIsAvailable(
                                  owner, executionOptions, targetParentPath, targetPath, sourcePath);

            if (pendingEmptyFiles.Contains(sourcePath))
            {
                // If there is nothing to move remotely, stay fully local.
                RemoveNode(sourcePath);
                // Added only after RemoveNode. In a rename that changes only case, the target
                // equals the source when case is ignored, and RemoveNode would clear a marker
                // added earlier.
                pendingEmptyFiles.Add(targetPath);

                return Describe(PutNode(targetPath, new FileTreeItem(targetName, false, PendingEmptyFileVersion)
                    { CreatedUtc = node.Item.CreatedUtc, ModifiedUtc = DateTime.UtcNow }, targetParent));
            }

            // A null result means the source cannot move this item. RemoveNode also drops
            // descendants of a moved folder; they are listed again under the target when needed.
            var lifted = source.Move(owner, executionOptions, node, targetParent, targetName, targetPath);
            if (lifted != null)
            {
                RemoveNode(sourcePath);
                source.ForgetCachedResponses(owner, executionOptions);

                return Describe(PutNode(targetPath, lifted, targetParent));
            }

            // Folders have no copy fallback.
            if (node.IsFolder)
            {
                throw source.NotChangeable(owner, executionOptions, sourcePath);
            }

            // The source cannot move the file itself: copy its content to the target and delete the original.
            var content = GetContent(owner, executionOptions, node) 
                       ?? throw source.NotFoundAfterChange(owner, executionOptions, sourcePath);
            
            // The upload happens before the delete, so a failed upload leaves the original in
            // place.
            var written = UploadWrittenFile(owner, executionOptions, targetPath, targetParent, targetName, content);

            source.Delete(owner, executionOptions, node);
            RemoveNode(sourcePath);
            source.ForgetCachedResponses(owner, executionOptions);

            return written;
        }
    }

    /// <summary>
    /// Calculates the changed folder paths since the cursor.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Within the change interval of the source, only the folders already known to have changed are reported.
    /// Otherwise the source is asked for changed folders; when it cannot tell, the most recently listed polled
    /// folders are listed again and compared with their previous listing.
    /// </para>
    /// </remarks>
    public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor)
    {
        lock (gate)
        {
            var now    = DateTime.UtcNow;
            
            // A null or unparsable cursor is treated like a first call. Cursors use the round-trip
            // "o" format.
            if (cursor == null || !DateTime.TryParseExact(cursor, "o", global::System.Globalization.CultureInfo.InvariantCulture, global::System.Globalization.DateTimeStyles.RoundtripKind, out var since))
            {
                // The first call has no version to compare against; the answer is the current cursor with an empty path list.
                return new FileManagementChanges(Array.Empty<string>(), now.ToString("o", global::System.Globalization.CultureInfo.InvariantCulture));
            }

            // Within the interval, the cursor comes back unchanged so the next call asks from the
            // same point. lastChangesUtc starts at MinValue, so the first parsed cursor always
            // reaches the source.
            if (now - lastChangesUtc < source.ChangeInterval)
            {
                var pending0 = changedFolderPaths.ToList();
                changedFolderPaths.Clear();

                return new FileManagementChanges(pending0, cursor);
            }

            // Set before the source is asked, so a failing call still waits out the change
            // interval.
            lastChangesUtc = now;

            var sinceSeen = recentListings
                            .Select(ChangedNode)
                            .OfType<FileTreeNode>()
                            .ToList();
            
            // Pending paths are copied before clearing. Paths that the listings below add to
            // changedFolderPaths are left for a later call.
            var result = new HashSet<string>(changedFolderPaths, StringComparer.OrdinalIgnoreCase);
            changedFolderPaths.Clear();
            
            var changed = source.GetChangedFolders(owner, executionOptions, since, sinceSeen);

            var maxModified    = since;
                    
            if (changed.HasValue)
            {
                if (changed.Value.Paths.Count > 0)
                {
                    // Cached source responses are dropped only when folders actually changed.
                    source.ForgetCachedResponses(owner, executionOptions);
                }

                result.UnionWith(changed.Value.Paths);
                
                // The cursor moves to the newest modification reported, never before 'since' and
                // not to now. Changes after that time are asked for again.
                maxModified = changed.Value.AskedUtc > since
                    ? changed.Value.AskedUtc
                    : since;

                return new FileManagementChanges(result.ToList(), maxModified.ToString("o", global::System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                // When the source cannot tell the changed folders, continue with the last seen listings.
                source.ForgetCachedResponses(owner, executionOptions);
                
                // Check the most recently seen polled listings for changes, up to a maximum.
                foreach (
                    var (path, seenFingerprint, polled) in
                    recentListings.Where(l => l.IsPolled).Take(source.ChangeFolderLimit)
                                  .ToList())
                {
                    // The loop runs over a copy because RememberListing reorders recentListings.
                    // The root has an empty path and no node; a non-root path no longer known is
                    // skipped.
                    var node     = path.Length == 0 ? null :
                                   nodes.TryGetValue(path, out var known) ? known : null;

                    if (path.Length > 0 && node == null)
                    {
                        continue;
                    }

                    var children = ListChildren(owner, executionOptions, path, node);
                    
                    if (string.Equals(Fingerprint(children), seenFingerprint, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    result.Add(path);
                    // The new fingerprint is stored, so the same change is not reported twice.
                    RememberListing(path, node, children);
                }
            }

            // In the fallback, the cursor moves to now.
            return new FileManagementChanges(result.ToList(), now.ToString("o", global::System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Whether the provider allows no writing operations.
    /// </summary>
    public bool IsReadOnly => source.IsReadOnly;

    /// <summary>
    /// Address that explorers may follow for a file with path, without content lookup.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The tree passes the question to the source.
    /// </para>
    /// </remarks>
    public string? GetWebAddress(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        lock (gate)
        {
            var node = ResolveNode(owner, executionOptions, path);

            return node == null ? null : source.GetWebAddress(owner, executionOptions, node);
        }
    }

    /// <summary>
    /// Name made safe for the file management: without path and control characters, without a trailing dot.
    /// </summary>
    public static string SafeName(string raw)
    {
        var builder = new StringBuilder(raw.Length);
        
        foreach (char c in raw)
        {
            // Control characters and \ / : * ? " < > | become '_'; for example "Q1: a/b?" becomes
            // "Q1_ a_b_".
            builder.Append(c < 0x20 || "\\/:*?\"<>|".IndexOf(c) >= 0 ? '_' : c);
        }

        // "Report..." becomes "Report"; "..." becomes empty and ends as "_".
        var result = builder.ToString().Trim().TrimEnd('.');
        
        if (result.Length > 120)
        {
            // Cutting at 120 characters can expose a trailing dot or space, so these are trimmed
            // again.
            result = result.Substring(0, 120).TrimEnd('.', ' ');
        }

        return result.Length > 0 ? result : "_";
    }

    /// <summary>
    /// Name with a short hash of <paramref name="key"/> when names collide.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The hash is placed before the file extension. The sequence number of <see cref="UniqueName"/> stays for
    /// the case where two items have the same key.
    /// </para>
    /// </remarks>
    public static string HashedName(string name, bool isFile, string key)
    {
        using var md5 = MD5.Create();
        
        // The first 4 hash bytes give 8 lowercase hex characters; the same key always gives the
        // same suffix.
        var hash = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(key)), 0, 4)
                               .Replace("-", string.Empty).ToLowerInvariant();
        
        var dot  = isFile ? name.LastIndexOf('.') : -1;

        // The hash goes before an extension, so "report.pdf" becomes "report-<hash>.pdf". For
        // ".profile" the dot is at 0, so the hash is appended.
        return dot > 0 && name.Length - dot <= 10 && name.IndexOf(' ', dot) < 0
            ? name.Substring(0, dot) + "-" + hash + name.Substring(dot)
            : name + "-" + hash;
    }

    /// <summary>
    /// Name that is not in <paramref name="siblings"/>, through ' (2)' plus file extension on conflicts.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A file extension counts as such only if it has at most 10 characters including the dot and contains no space.
    /// </para>
    /// </remarks>
    public static string UniqueName(ICollection<string> siblings, string name, bool isFile)
    {
        var dot = isFile ? name.LastIndexOf('.') : -1;
        // An extension has at most 10 characters including the dot and no space; a leading dot is
        // not one.
        var extension = dot > 0 && name.Length - dot <= 10 && name.IndexOf(' ', dot) < 0 ? name.Substring(dot) : string.Empty;
        var stem      = dot > 0 && extension.Length > 0 ? name.Substring(0, dot) : name;

        var result = name;
        var nr     = 2;
        
        // Example: with "a.txt" taken, the result is "a (2).txt", then "a (3).txt". Matching
        // follows the comparer of siblings.
        while (siblings.Contains(result))
        {
            result = $"{stem} ({nr}){extension}";
            nr++;
        }

        return result;
    }

    /// <summary>
    /// Sibling names are resolved to unique file management paths.
    /// </summary>
    private List<FileManagementEntry> ListChildren(
        GlobalState    owner,
        ExecutionOptions executionOptions,
        string         folderPath,
        FileTreeNode?  folder)
    {
        var entries = new List<FileManagementEntry>();
        var taken   = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // Listed once; the index i ties each item to its safe name.
        var items = source.ListChildren(owner, executionOptions, folder).ToList();
        
        var safeNames = items
                       .Select(f => SafeName(f.Name)).ToArray();
        
        // Counted case-insensitively, matching how nodes and taken compare paths.
        var duplicates = safeNames
                        .GroupBy(v => v, StringComparer.OrdinalIgnoreCase)
                        .ToDictionary(v => v.Key, y => y.Count(), StringComparer.OrdinalIgnoreCase);

        // Unknown file sizes are resolved within a budget per listing. A file whose size could not be resolved in
        // time is listed as is, and its folder is reported as changed, so that a later listing supplies the size.
        var asOf         = DateTime.UtcNow;
        var sizeDeferred = false;

        for (var i = 0; i < items.Count; i++)
        {
            var item = items[i];
            var safe = safeNames[i];

            // Every member of a clashing group gets a hash, so a name does not depend on which
            // item came first. Without an Id, the key uses the position i and holds only while the
            // source order stays the same.
            var clash = duplicates[safe] > 1
                ? HashedName(
                             safe, !item.IsFolder, item.Id ?? $"{folderPath}/{safe}#{i}")
                : safe;

            // UniqueName covers the clashes that remain: items with the same key, or a hashed name
            // equal to another plain name.
            clash = UniqueName(taken, clash, !item.IsFolder);
            taken.Add(clash);

            var path = folderPath.Length == 0 ? clash : folderPath + "/" + clash;

            // A file size of 0 is treated as unknown here and may cost a content read.
            if (!item.IsFolder && item.Size == 0)
            {
                var status = ResolveSize(owner, executionOptions, path, item, folder, asOf);
                
                // A file that cannot be read is left out of the listing.
                if (status == SizeResolution.Left)
                {
                    continue;
                }

                sizeDeferred |= status == SizeResolution.Deferred;
            }

            entries.Add(Describe(PutNode(path, item, folder)));
        }

        if (sizeDeferred)
        {
            // Let the 'changed' path know that the answered listing will change.
            changedFolderPaths.Add(folderPath);
        }

        // Files just created empty, which the source does not list yet, are shown as well.
        foreach (var path in pendingEmptyFiles.Where(
                                                     p => string.Equals(Split(p).Item1, folderPath, StringComparison.OrdinalIgnoreCase))
                                              .ToList())
        {
            var name = Split(path).Item2;
            // Skipped when the source already lists the name or the node has been dropped.
            if (taken.Contains(name) || !nodes.TryGetValue(path, out var node))
            {
                continue;
            }

            entries.Add(Describe(node));
        }

        return entries;
    }

    /// <summary>
    /// Resolves the real size of a listed file without known size and remembers it per version.
    /// </summary>
    /// <returns>
    /// <see cref="SizeResolution.Left"/> when reading the file failed (see <see cref="RememberUnreadable"/>); such a
    /// file must stay out of the listing. <see cref="SizeResolution.Deferred"/> when the time budget of the listing
    /// has expired.
    /// </returns>
    private SizeResolution ResolveSize(
        GlobalState    owner,
        ExecutionOptions executionOptions,
        string         path,
        FileTreeItem   item,
        FileTreeNode?  folder,
        DateTime       asOf)
    {
        // This node only provides the fingerprint and is not stored.
        var node    = new FileTreeNode(path, item, folder);
        var version = FingerprintOf(node);

        if (resolvedSizes.TryGetValue(version, out var size))
        {
            item.Size = size;
            
            return SizeResolution.Resolved;
        }

        // Also check the known nodes of the same version.
        if (nodes.TryGetValue(path, out var cached) && cached.Item.Size > 0 &&
            string.Equals(FingerprintOf(cached), version, StringComparison.Ordinal))
        {
            item.Size = cached.Item.Size;
            
            return SizeResolution.Resolved;
        }

        // The stored value is the time of the failed read, and the file stays out until that time
        // plus UnreadableRetryInterval. Example: a failure at 12:00 with a 10-minute interval
        // retries on the first listing after 12:10.
        if (unreadableUntil.TryGetValue(version, out var untilUtc))
        {
            if (DateTime.UtcNow - untilUtc < source.UnreadableRetryInterval)
            {
                return SizeResolution.Left;
            }
            
            unreadableUntil.Remove(version);
            
            // The counter mirrors unreadableUntil.Count so LeftOutFileCount can be read without
            // gate.
            Volatile.Write(ref leftOutFileCount, unreadableUntil.Count);
        }

        // Past the budget, the size is left for a later listing.
        if (DateTime.UtcNow - asOf > source.SizeListingBudget)
        {
            return SizeResolution.Deferred;
        }

        // This wait happens while gate is held. ReadThrough releases readGate before it takes
        // gate, so the two locks are never taken in opposite order.
        readGate.Wait(executionOptions.CancellationToken);
        
        byte[]? content;
        
        try
        {
            content = source.ReadContent(owner, executionOptions, node);
        }
        catch (ValidationException exception) when (!executionOptions.CancellationToken.IsCancellationRequested)
        {
            return RememberUnreadable(owner, executionOptions, path, version,
                                      "refused its content with " + exception.MessageCode, "itgenfmt010");
        }
        finally
        {
            readGate.Release();
        }
        
        // Null content is treated like a refused read.
        if (content == null)
        {
            return RememberUnreadable(owner, executionOptions, path, version,
                                      "has no content", "itgenfmt011");
        }

        var length = content.Length;
        // An empty file records 0 here, so later listings of the same version resolve from
        // resolvedSizes without reading again.
        resolvedSizes[version] = length;
        item.Size              = length;

        // Empty and oversized contents are measured but not cached.
        if (length > 0 && length <= source.MaximumFileBytes)
        {
            Remember(version, content);
        }

        return SizeResolution.Resolved;
    }

    private SizeResolution RememberUnreadable(
        GlobalState     owner,
        ExecutionOptions executionOptions,
        string          path,
        string          version,
        string          reason,
        string          messageCode)
    {
        var now = DateTime.UtcNow;
        unreadableUntil[version] = now;
        Volatile.Write(ref leftOutFileCount, unreadableUntil.Count);

        var retryAsOf = now + source.UnreadableRetryInterval;
        
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions,
                                                  $"'{path}' is left out of the listings until {retryAsOf:yyyy-MM-dd HH:mm:ss} UTC: {source.PlatformName} {reason}.",
                                                  messageCode,
                                                  Draritix.Basics.LoggingLevel.Warning);

        return SizeResolution.Left;
    }

    /// <summary>
    /// Records a node for a path.
    /// </summary>
    /// <remarks>
    /// <para>
    /// When an item is replaced by one with a different version or id, content stored for the path is dropped.
    /// </para>
    /// <para>
    /// When the version stays the same and the new listing has no size for a file, the previously known size is
    /// kept.
    /// </para>
    /// </remarks>
    private FileTreeNode PutNode(string path, FileTreeItem item, FileTreeNode? parent)
    {
        var node = new FileTreeNode(path, item, parent);
        
        if (nodes.TryGetValue(path, out var previous))
        {
            // A different version or id drops every cached version of this path.
            if (!string.Equals(previous.Item.Version, item.Version, StringComparison.Ordinal) ||
                !string.Equals(previous.Item.Id, item.Id, StringComparison.Ordinal))
            {
                DropContent(path);
            }
            else if (!item.IsFolder && item.Size == 0)
            {
                // This changes the passed item, which the new node already references.
                item.Size = previous.Item.Size;
            }
        }

        nodes[path] = node;
        
        return node;
    }

    private void RememberListing(string path, FileTreeNode? folder, List<FileManagementEntry> children)
    {
        // The old entry is removed before AddFirst, so each path appears once and the list stays
        // in most-recently-listed order.
        for (var node = recentListings.First; node != null; node = node.Next)
        {
            if (string.Equals(node.Value.Path, path, StringComparison.OrdinalIgnoreCase))
            {
                recentListings.Remove(node);
                
                break;
            }
        }

        recentListings.AddFirst((path, Fingerprint(children), source.IsPolled(folder, children)));

        // Keep a limited number of recently listed folders.
        while (recentListings.Count > 4 * source.ChangeFolderLimit)
        {
            // With ChangeFolderLimit at 0, nothing stays remembered.
            recentListings.RemoveLast();
        }
    }

    /// <summary>
    /// Fingerprint of a file management listing: path, size, modification time, version and properties of its entries.
    /// </summary>
    private static string Fingerprint(IEnumerable<FileManagementEntry> entries)
    {
        var builder    = new StringBuilder();
        
        // Sorted so the source's listing order does not change the fingerprint; each line looks
        // like "Docs/a.txt|12|ticks|v1|key=value".
        foreach (var entry in entries.OrderBy(j => j.Path, StringComparer.OrdinalIgnoreCase))
        {
            builder.Append(entry.Path).Append('|')
                   .Append(entry.Size)
                   .Append('|').Append(entry.ModifiedUtc.Ticks)
                   .Append('|').Append(entry.Version);
            
            foreach (var property in entry.Properties.OrderBy(k => k.Key, StringComparer.Ordinal))
            {
                builder.Append('|').Append(property.Key).Append('=').Append(property.Value);
            }

            builder.Append('\n');
        }
        
        return builder.ToString();
    }

    private FileTreeNode? ResolveNode(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        // On a miss, the parent is listed to fill nodes, recursively from the top down. The path
        // must use the safe, unique names produced by listing, not raw source names.
        if (nodes.TryGetValue(path, out var known))
        {
            return known;
        }

        var (parentPath, _) = Split(path);
        
        FileTreeNode? parent = null;
        
        if (parentPath.Length > 0)
        {
            parent = ResolveNode(owner, executionOptions, parentPath);
            
            if (parent == null || !parent.IsFolder)
            {
                return null;
            }
        }

        ListChildren(owner, executionOptions, parentPath, parent);

        return nodes.TryGetValue(path, out var node) ? node : null;
    }

    private FileTreeNode? ResolveFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath, string forDescription)
    {
        if (folderPath.Length == 0)
        {
            return null;
        }

        var node = ResolveNode(owner, executionOptions, folderPath);
        
        if (node == null || !node.IsFolder)
        {
            throw source.NotChangeable(owner, executionOptions, forDescription);
        }

        return node;
    }

    /// <param name="except">Path that may keep this name (for example the source of a move).</param>
    private void EnsureNameIsAvailable(
        GlobalState    owner,
        ExecutionOptions executionOptions,
        string         folderPath,
        string         targetPath,
        string?        except)
    {
        // This may list the target folder.
        var existing = ResolveNode(owner, executionOptions, targetPath);
        
        // except allows a rename that changes only case, since both lookup and comparison ignore
        // case.
        if (existing == null || string.Equals(targetPath, except, StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        throw new ValidationException(owner, executionOptions,
                                      "itgenfmt008",
                                      $"'{targetPath}' cannot be used: '{folderPath}' already holds that name.");
    }

    /// <summary>
    /// Uploads a complete write once: a non-empty file is written to the source, a new zero-byte file stays pending.
    /// </summary>
    private FileManagementEntry UploadWrittenFile(
        GlobalState    owner,
        ExecutionOptions executionOptions,
        string         filePath,
        FileTreeNode?  parent,
        string         name,
        byte[]         content)
    {
        // An existing non-pending file is overwritten through storedItem; a pending empty file
        // counts as new.
        var previous   = nodes.TryGetValue(filePath, out var known) && !known.IsFolder && !pendingEmptyFiles.Contains(filePath);
        var storedItem = previous ? known : null;
        
        // Empty content for a file the source already holds is still uploaded.
        if (content.Length == 0 && storedItem == null)
        {
            // A remote source only knows a file once it holds content: a zero-byte file stays local until then.
            var now  = DateTime.UtcNow;
            var item = new FileTreeItem(name, false, PendingEmptyFileVersion)
                       { CreatedUtc = now, ModifiedUtc = now };
            
            pendingEmptyFiles.Add(filePath);
            
            return Describe(PutNode(filePath, item, parent));
        }

        // The marker is cleared before the upload, so the source call decides the file's state
        // from here on.
        pendingEmptyFiles.Remove(filePath);

        var stored = source.WriteFile(owner, executionOptions, parent, name, storedItem, content, filePath);
        
        // Size and times that the source leaves unset are filled from the written content and the
        // clock.
        if (stored.Size == 0)
        {
            stored.Size = content.Length;
        }

        if (stored.ModifiedUtc == default)
        {
            stored.ModifiedUtc = DateTime.UtcNow;
            stored.CreatedUtc = stored.CreatedUtc == default ? stored.ModifiedUtc : stored.CreatedUtc;
        }

        source.ForgetCachedResponses(owner, executionOptions);

        // Old versions are dropped and the written content is cached under the new fingerprint, so
        // the next read needs no remote call.
        DropContent(filePath);
        var node = PutNode(filePath, stored, parent);
        Remember(FingerprintOf(node), content);

        return Describe(node);
    }

    private byte[]? ReadFileConcurrently(
        GlobalState    owner,
        ExecutionOptions executionOptions,
        string         filePath,
        long           offset,
        int            length)
    {
        FileTreeNode? node;
        
        string    version;
        Lazy<byte[]>? read = null;
        byte[]?   cached;

        lock (gate)
        {
            node = ResolveNode(owner, executionOptions, filePath);
            
            if (node == null || node.IsFolder)
            {
                return null;
            }

            version = FingerprintOf(node);
            cached  = CachedContent(node, version);

            if (cached == null && !inFlightReads.TryGetValue(version, out read))
            {
                var target = node;
                
                // There is one Lazy per version, so concurrent readers of the same version share a
                // single remote read. The value is taken outside gate.
                read = new Lazy<byte[]>(() => ReadThrough(owner, executionOptions, target, version)!,
                                        LazyThreadSafetyMode.ExecutionAndPublication);
                
                inFlightReads[version] = read;
            }
        }

        // The remote call itself runs outside the gate; concurrent calls for the same version receive one
        // content through 'Lazy'.
        cached ??= read!.Value;

        if (cached == null)
        {
            return null;
        }

        if (offset >= cached.Length || length <= 0)
        {
            return Array.Empty<byte>();
        }

        var size   = (int) Math.Min(length, cached.Length - offset);
        var result = new byte[size];
        
        Array.Copy(cached, offset, result, 0, size);

        return result;
    }

    /// <summary>
    /// Reads content from the source outside <see cref="gate"/> and remembers it.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="readGate"/> caps the number of simultaneous reads to the source. The read is removed from
    /// <see cref="inFlightReads"/> when done.
    /// </para>
    /// </remarks>
    private byte[]? ReadThrough(
        GlobalState    owner,
        ExecutionOptions executionOptions,
        FileTreeNode   node,
        string         version)
    {
        try
        {
            byte[]? content;

            readGate.Wait(executionOptions.CancellationToken);
            
            try
            {
                content = source.ReadContent(owner, executionOptions, node);
            }
            finally
            {
                readGate.Release();
            }

            if (content == null)
            {
                return null;
            }

            // Checked before caching, so oversized content never enters cacheOrder.
            if (content.Length > source.MaximumFileBytes)
            {
                // ValidationException, so that the Explorer shows a message and creates no event viewer error.
                throw new ValidationException(owner, executionOptions,
                                              "itgenfmt009",
                                              $"'{node.Path}' of {content.Length:N0} bytes cannot be read; files of {source.PlatformName} are read up to {source.MaximumFileBytes:N0} bytes here.");
            }

            lock (gate)
            {
                Remember(version, content);

                // The listed size is corrected and the parent is flagged so the next 'changed'
                // call reports it.
                if (node.Item.Size != content.Length)
                {
                    node.Item.Size = content.Length;
                    
                    changedFolderPaths.Add(node.Parent?.Path ?? string.Empty);
                }
            }

            return content;
        }
        finally
        {
            // This runs before the Lazy publishes its value or exception. Callers sharing that
            // Lazy get the same exception, but the next call starts a new read.
            lock (gate)
            {
                inFlightReads.Remove(version);
            }
        }
    }

    /// <summary>
    /// Content from the cache without a remote call; empty for a pending empty file.
    /// </summary>
    private byte[]? CachedContent(FileTreeNode node, string version)
    {
        if (pendingEmptyFiles.Contains(node.Path))
        {
            return Array.Empty<byte>();
        }

        for (var item = cacheOrder.First; item != null; item = item.Next)
        {
            if (!string.Equals(item.Value.Fingerprint, version, StringComparison.Ordinal))
            {
                continue;
            }

            cacheOrder.Remove(item);
            cacheOrder.AddFirst(item);

            return item.Value.Content;
        }

        return null;
    }

    /// <summary>
    /// Content of a node from the cache or from its source.
    /// </summary>
    /// <returns>
    /// A file that was just created empty was never uploaded: its content is empty without a remote call.
    /// </returns>
    private byte[]? GetContent(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode node)
    {
        if (pendingEmptyFiles.Contains(node.Path))
        {
            return Array.Empty<byte>();
        }

        var version = FingerprintOf(node);
        
        for (var item = cacheOrder.First; item != null; item = item.Next)
        {
            if (string.Equals(item.Value.Fingerprint, version, StringComparison.Ordinal))
            {
                cacheOrder.Remove(item);
                cacheOrder.AddFirst(item);
                
                return item.Value.Content;
            }
        }

        var content = source.ReadContent(owner, executionOptions, node);
        
        if (content == null)
        {
            return null;
        }

        if (content.Length > source.MaximumFileBytes)
        {
            // ValidationException, so that the Explorer shows a message and creates no event viewer error.
            throw new ValidationException(owner, executionOptions,
                                          "itgenfmt009",
                                          $"'{node.Path}' of {content.Length:N0} bytes cannot be read; files of {source.PlatformName} are read up to {source.MaximumFileBytes:N0} bytes here.");
        }

        Remember(version, content);

        if (node.Item.Size != content.Length)
        {
            // The listed size may differ from the real one; the next listing of the folder reports the real one.
            node.Item.Size = content.Length;
        
            changedFolderPaths.Add(node.Parent?.Path ?? string.Empty);
        }

        return content;
    }

    private static string FingerprintOf(FileTreeNode node)
    {
        // Parts are separated by newlines so DropContent can match all versions of one path by
        // prefix, for example "Docs/a.txt\n42\nv3". After an id or version change, older content
        // is not found under the new key.
        return $"{node.Path}\n{node.Item.Id}\n{node.Item.Version}";
    }

    private void Remember(string fingerprint, byte[] content)
    {
        // The newest entry goes to the front.
        cacheOrder.AddFirst((fingerprint, content));
        cacheBytes += content.Length;

        // Evicts from the back but keeps the newest entry, so a single content above the cap stays
        // cached alone. Example: 200 MiB cached plus 100 MiB added gives 300 MiB, and the oldest
        // entries go until at most 256 MiB remain.
        while (cacheBytes > MaximumCacheBytes && cacheOrder.Count > 1 && cacheOrder.Last != null)
        {
            cacheBytes -= cacheOrder.Last.Value.Content.Length;
            cacheOrder.RemoveLast();
        }
    }

    private void DropContent(string path)
    {
        // The newline keeps "Docs/a.txt" from matching "Docs/a.txt.bak". The prefix covers every
        // id and version cached for this path.
        var probe = path + "\n";
        
        for (var item = cacheOrder.First; item != null;)
        {
            var next = item.Next;
            
            if (item.Value.Fingerprint.StartsWith(probe, StringComparison.OrdinalIgnoreCase))
            {
                cacheBytes -= item.Value.Content.Length;
                cacheOrder.Remove(item);
            }

            item = next;
        }
    }

    private void RemoveNode(string path)
    {
        var target = path;
        
        // Matches the path and everything under "path/" case-insensitively, so "Docs" does not hit
        // "Docs2". ToList is needed because nodes changes inside the loop.
        foreach (var known in nodes.Keys
                                  .Where(d => string.Equals(d, target, StringComparison.OrdinalIgnoreCase) ||
                                              d.StartsWith(target + "/",           StringComparison.OrdinalIgnoreCase))
                                  .ToList())
        {
            nodes.Remove(known);
            DropContent(known);
            pendingEmptyFiles.Remove(known);
        }
    }

    private FileManagementEntry Describe(FileTreeNode node)
    {
        // Modified falls back to created when the source leaves it unset.
        var modified = node.Item.ModifiedUtc == default ? node.Item.CreatedUtc : node.Item.ModifiedUtc;
        // A copy, so the item's properties stay unchanged.
        var properties = new Dictionary<string, string>(node.Item.Properties);

        if (!node.IsFolder)
        {
            // Only files get these, and values the source set itself are kept.
            if (!properties.ContainsKey("Draritix.Drive.Source"))
            {
                properties["Draritix.Drive.Source"] = source.PlatformName;
            }

            if (!properties.ContainsKey("Draritix.Drive.AdministrationCode") && !string.IsNullOrWhiteSpace(node.Partition))
            {
                properties["Draritix.Drive.AdministrationCode"] = node.Partition;
            }

            if (!properties.ContainsKey("Draritix.Drive.SourceId") && !string.IsNullOrWhiteSpace(node.Id))
            {
                properties["Draritix.Drive.SourceId"] = node.Id;
            }
        }

        return new FileManagementEntry(
            node.Path, node.IsFolder, node.IsFolder ? 0 : node.Item.Size, node.Item.CreatedUtc, modified, node.Item.Version, properties);
    }

    private static (string Path, string Name) Split(string path)
    {
        var slash = path.LastIndexOf('/');
        // "a/b/c" gives ("a/b", "c"); a name without '/' lies in the root.
        return slash < 0 ? (string.Empty, path) : (path.Substring(0, slash), path.Substring(slash + 1));
    }

    /// <summary>
    /// Known node of a remembered listing; none for the root.
    /// </summary>
    private FileTreeNode? ChangedNode((string Path, string Fingerprint, bool IsPolled) listing)
    {
        if (listing.Path.Length == 0)
        {
            return null;
        }

        return nodes.TryGetValue(listing.Path, out var node) ? node : null;
    }

    /// <summary>
    /// Write of which not all chunks have arrived yet.
    /// </summary>
    private sealed class ChunkedWrite
    {
        public ChunkedWrite(byte[] content)
        {
            Content = content;
        }

        public byte[] Content { get; }

        public long Received { get; set; }
    }

    /// <summary>
    /// Outcome of resolving the size of a listed file.
    /// </summary>
    private enum SizeResolution
    {
        /// <summary>
        /// The size is known.
        /// </summary>
        Resolved = 0,
        /// <summary>
        /// The listing budget ran out.
        /// </summary>
        Deferred = 1,
        /// <summary>
        /// The file stays out of the listing.
        /// </summary>
        Left = 2,
    }
}

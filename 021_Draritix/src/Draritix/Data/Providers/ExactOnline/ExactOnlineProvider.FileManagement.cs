/*
 * Exposes Exact Online divisions, document types, documents and their attachments as a browsable
 * file tree, where documents act as folders and attachments as files. Each operation resolves a
 * path through FindCachedEntry to a CacheEntry. Its Cursor kind selects the behaviour,
 * ContinuationToken carries the division, SessionId the row id, and RetryCount the numeric type of
 * a document type folder. Writes go through InsertRow, UpdateRowById and DeleteRowById, then patch
 * the cached entries and row lists so later lookups see the change without a new query. The
 * path-based operations serialize on linkedListLock, while GetChanges polls modified documents to
 * clear cached rows and report the affected paths.
 */
namespace Draritix.Data.Providers.ExactOnline;

using Draritix.Basics;
using Microsoft.OData.Edm;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement, IPreemptiveLoadSource, IFileManagementProvider, IFileManagementWebAddressProvider
{

    /// <summary>
    /// These three members pass the call straight to the REST provider, which must be a
    /// GenericProvider at runtime or the cast throws InvalidCastException.
    /// </summary>
    public virtual string GetRemoteCorrelationIds(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> httpHeaders)
    {
        return ((GenericProvider)RestProvider).GetRemoteCorrelationIds(owner, executionOptions, httpHeaders);
    }

    public virtual bool CanStoreAnswerInHttpMemoryCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object? responseText, ExecutionStatistics executionStatistics)
    {
        return ((GenericProvider)RestProvider).CanStoreAnswerInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, responseText, executionStatistics);
    }

    public virtual bool CanStoreAnswerInHttpDiskCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object? responseText, ExecutionStatistics executionStatistics)
    {
        return ((GenericProvider)RestProvider).CanStoreAnswerInHttpDiskCache(owner, executionOptions, sqlExecutionStep, responseText, executionStatistics);
    }

    /// <summary>
    /// Shared error for any path outside the writable part of the tree, with the path formatted
    /// into the translated message or the given default text.
    /// </summary>
    private static ValidationException CreateReadOnlyPathException(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        return new ValidationException(owner, executionOptions, "itgeneor920", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_eor920_msg_par1", "'{0}' cannot be changed: of the documents of Exact Online only documents in a document type and their attachments can be created, renamed or deleted."), path), null, null, null, null, false, null, null, null, null, null, null, null, null, null, null, null, null);
    }

    /// <summary>
    /// Raised when a write went through but the follow-up query or fetch cannot find the new or
    /// changed row.
    /// </summary>
    private static ValidationException CreatePathNotFoundException(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        return new ValidationException(owner, executionOptions, "itgeneor922", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_eor922_msg_par1", "'{0}' was not found in Exact Online after it was changed."), path), null, null, null, null, false, null, null, null, null, null, null, null, null, null, null, null, null);
    }

    /// <summary>
    /// Subjects are compared case-insensitively, so 'Invoices' collides with an existing
    /// 'invoices'. Callers pass the names produced by NameEntriesUniquely, minus the row being
    /// renamed.
    /// </summary>
    private static void ValidateSubjectUnique(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<string> existingSubjects, string subject, string path)
    {
        if (existingSubjects.Any(existing => string.Equals(existing, subject, StringComparison.OrdinalIgnoreCase)))
        {
            throw new ValidationException(owner, executionOptions, "itgeneor923", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_eor923_msg_par1", "'{0}' cannot be used: a document with that subject already exists in this document type."), path), null, null, null, null, false, null, null, null, null, null, null, null, null, null, null, null, null);
        }
    }

    /// <summary>
    /// The empty path is the root and lists divisions. Any other path must already be known to the
    /// entry cache, and its kind picks the listing. An unknown path or kind yields null rather than
    /// an exception.
    /// </summary>
    public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
    {
        lock (linkedListLock)
        {
            if (folderPath.Length == 0)
            {
                return ListDivisions(owner, executionOptions);
            }

            var node = FindCachedEntry(owner, executionOptions, folderPath);
            return node?.Cursor switch
            {
                EntryKind.NoneKind => ListDocumentTypeFolders(owner, executionOptions, folderPath, node),
                EntryKind.Standard => ListDocumentEntries(owner, executionOptions, folderPath, node),
                EntryKind.Extended => ListAttachmentFiles(owner, executionOptions, folderPath, node),
                EntryKind.Other => ListBankStatementUploads(owner, executionOptions, folderPath, node),
                _ => null,
            };
        }
    }

    public byte[]? ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string? version, long offset, int length)
    {
        lock (linkedListLock)
        {
            // A version string that parses to a (division, attachment id) pair bypasses the path
            // lookup entirely.
            var numberedVersion = ParseAttachmentPath(version);
            if (!numberedVersion.HasValue)
            {
                var node = FindCachedEntry(owner, executionOptions, filePath);
                // Without a usable version only attachment entries are readable; folders and
                // unknown paths return null.
                if (node?.Cursor != EntryKind.Custom)
                {
                    return null;
                }

                numberedVersion = (node.ContinuationToken, node.SessionId);
            }

            var data = GetAttachmentContent(owner, executionOptions, numberedVersion.Value.Item1, numberedVersion.Value.Item2);
            // A missing attachment gives null, while a read past the end or with a non-positive
            // length gives an empty array, so callers can tell the two apart.
            if (data is null || offset >= data.Length || length <= 0)
            {
                return data is null ? null : Array.Empty<byte>();
            }

            // The slice is cut to what remains: for 10 bytes at offset 8 with length 5, Min(5, 2)
            // yields 2 bytes.
            var slice = new byte[(int)Math.Min(length, data.Length - offset)];
            Array.Copy(data, offset, slice, 0, slice.Length);
            return slice;
        }
    }

    public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion)
    {
        lock (linkedListLock)
        {
            var (documentPath, attachmentName) = SplitLastPathSegment(filePath);
            var node = FindCachedEntry(owner, executionOptions, documentPath);
            // Attachments can only be written directly under a document entry, and not under one
            // flagged IsComplete.
            if (node?.Cursor != EntryKind.Extended || node.IsComplete)
            {
                throw CreateReadOnlyPathException(owner, executionOptions, filePath);
            }

            // The size bound is 104857600 bytes, and each chunk must lie inside the declared size.
            // A negative offset or a chunk running past the end is rejected before any buffer is
            // allocated.
            if (size > 104857600 || offset < 0L || offset + data.Length > size)
            {
                throw new ValidationException(owner, executionOptions, "itgeneor924", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_eor924_msg_par3", "'{0}' of {1:N0} bytes cannot be stored; Exact Online takes attachments of at most {2:N0} bytes here."), new object[] { filePath, size, 104857600L }), null, null, null, null, false, null, null, null, null, null, null, null, null, null, null, null, null);
            }

            // Chunks are staged per path in handlersByName. A new buffer of the full declared size
            // starts when a new version is requested, when nothing is staged yet, or when the
            // declared size changed, which discards any earlier partial upload.
            if (newVersion || !handlersByName.TryGetValue(filePath, out var stagedWrite) || stagedWrite.Content.Length != size)
            {
                stagedWrite = new BinaryContent(new byte[size]);
                handlersByName[filePath] = stagedWrite;
            }

            Array.Copy(data, 0, stagedWrite.Content, offset, data.Length);
            // Position counts bytes received, not the highest offset written. With size 10, a
            // 6-byte chunk leaves Position at 6 and returns a partial entry, and a following
            // 4-byte chunk reaches 10 and triggers the upload.
            stagedWrite.Position += data.Length;
            if (stagedWrite.Position < size)
            {
                return new FileManagementEntry(filePath, false, size, DateTime.UtcNow, DateTime.UtcNow, null, null);
            }

            // Removing the staged buffer before uploading means a store that throws leaves nothing
            // staged, and the next write to this path starts a fresh buffer.
            handlersByName.Remove(filePath);
            return StoreAttachment(owner, executionOptions, filePath, node, attachmentName, stagedWrite.Content);
        }
    }

    public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
    {
        lock (linkedListLock)
        {
            // The last path segment becomes the document subject, and the parent must be a
            // document type folder.
            var (parentPath, subject) = SplitLastPathSegment(folderPath);
            var node = FindCachedEntry(owner, executionOptions, parentPath);
            if (node?.Cursor != EntryKind.Standard)
            {
                throw CreateReadOnlyPathException(owner, executionOptions, folderPath);
            }

            // The folder's document rows are loaded once and kept in PendingRows; the new row is
            // appended below so the cached list stays current.
            var existing = node.PendingRows ?? (node.PendingRows = QueryDocumentsOfType(owner, executionOptions, node));
            ValidateSubjectUnique(owner, executionOptions, NameEntriesUniquely(existing).Select(u => u.Item2), subject, folderPath);
            // The id of the inserted row is not taken from InsertRow. Instead the ids present
            // beforehand are recorded, and the new document is the first row matching subject and
            // type whose id was not seen before.
            var before = new HashSet<Guid>(existing.Select(u => u.Id));
            // Type is set from the folder's RetryCount, which holds the numeric document type for
            // that folder.
            InsertRow(owner, executionOptions, node.ContinuationToken, DocumentsEndpointName, [("Subject", "string", subject), ("Type", "int32", node.RetryCount)]);
            var created = QueryRows(owner, executionOptions, node.ContinuationToken, DocumentsEndpointName, DocumentColumnNames, [("Subject", CompareOperator.Equals, subject), ("Type", CompareOperator.Equals, node.RetryCount)]).Select(u => new DocumentRecord(u)).FirstOrDefault(w => !before.Contains(w.Id)) ?? throw CreatePathNotFoundException(owner, executionOptions, folderPath);
            existing.Add(created);
            var createdAt = ToUtcDateTime(created.Created);
            var modifiedAt = ToUtcDateTime(created.Modified ?? created.Created);
            // The new document is registered under its path as a document entry so it can take
            // attachments at once; Modified falls back to Created when empty.
            cacheByName[folderPath] = new CacheEntry { Cursor = EntryKind.Extended, ContinuationToken = node.ContinuationToken, SessionId = created.Id, StartedAt = createdAt, LastSeenAt = modifiedAt, CurrentRow = created };
            return new FileManagementEntry(folderPath, true, 0L, createdAt, modifiedAt, null, null);
        }
    }

    public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        lock (linkedListLock)
        {
            var node = FindCachedEntry(owner, executionOptions, path);
            // Entries flagged IsComplete are protected. For a null node this check is false, and
            // the switch below rejects it.
            if (node?.IsComplete ?? false)
            {
                throw CreateReadOnlyPathException(owner, executionOptions, path);
            }

            switch (node?.Cursor)
            {
                case EntryKind.Extended:
                    DeleteRowById(owner, executionOptions, node.ContinuationToken, DocumentsEndpointName, node.SessionId);
                    // Removing the row from the parent folder's cached list keeps a later
                    // ListFolder from showing the deleted document without a new query.
                    var divisionNode = FindCachedEntry(owner, executionOptions, SplitLastPathSegment(path).Item1);
                    divisionNode?.PendingRows?.RemoveAll(u => u.Id == node.SessionId);
                    break;
                case EntryKind.Custom:
                    DeleteRowById(owner, executionOptions, node.ContinuationToken, DocumentAttachmentFilesEndpointName, node.SessionId);
                    RemoveAttachmentFromCache(node.SessionId);
                    break;
                default:
                    throw CreateReadOnlyPathException(owner, executionOptions, path);
            }

            // The path's own cache entry is invalidated only after a successful remote delete; if
            // DeleteRowById throws, the cache is left as it was.
            InvalidateCachedPath(path);
        }
    }

    public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath)
    {
        lock (linkedListLock)
        {
            var source = FindCachedEntry(owner, executionOptions, sourcePath);
            var sourceFolder = SplitLastPathSegment(sourcePath).Item1;
            var (folder, newSubject) = SplitLastPathSegment(targetPath);
            var targetFolder = FindCachedEntry(owner, executionOptions, folder);
            // Neither the source nor the target's folder may be flagged IsComplete. An unknown
            // target folder passes this check and is rejected by the cases below.
            if ((source?.IsComplete ?? false) || targetFolder?.IsComplete == true)
            {
                throw CreateReadOnlyPathException(owner, executionOptions, sourcePath);
            }

            // A document can only be renamed in place: the target must lie in the same document
            // type folder, compared case-insensitively, and only its subject changes.
            if (source?.Cursor == EntryKind.Extended && string.Equals(sourceFolder, folder, StringComparison.OrdinalIgnoreCase) && targetFolder?.Cursor == EntryKind.Standard)
            {
                var existing = targetFolder.PendingRows ?? (targetFolder.PendingRows = QueryDocumentsOfType(owner, executionOptions, targetFolder));
                var row = existing.FirstOrDefault(u => u.Id == source.SessionId) ?? throw CreatePathNotFoundException(owner, executionOptions, sourcePath);
                // The row being renamed is left out of the uniqueness check, so a rename that only
                // changes letter case, such as 'report' to 'Report', is allowed.
                ValidateSubjectUnique(owner, executionOptions, NameEntriesUniquely(existing).Where(d => !ReferenceEquals(d.Item1, row)).Select(d => d.Item2), newSubject, targetPath);
                UpdateRowById(owner, executionOptions, source.ContinuationToken, DocumentsEndpointName, source.SessionId, [("Subject", "string", newSubject)]);
                row.Subject = newSubject;
                InvalidateCachedPath(sourcePath);
                // The same CacheEntry object moves to the new key, so its division, id and
                // CurrentRow carry over unchanged.
                cacheByName[targetPath] = source;
                return new FileManagementEntry(targetPath, true, 0L, source.StartedAt, DateTime.UtcNow, null, null);
            }

            // Attachments can move to another document only within the same division. The content
            // is stored under the new path first and the source is deleted afterwards, unless the
            // store already replaced it at the same path. The nested
            // Delete takes the same lock again, which a C# lock allows on the same thread.
            if (source?.Cursor == EntryKind.Custom && targetFolder?.Cursor == EntryKind.Extended && targetFolder.ContinuationToken == source.ContinuationToken)
            {
                var data = GetAttachmentContent(owner, executionOptions, source.ContinuationToken, source.SessionId) ?? throw CreatePathNotFoundException(owner, executionOptions, sourcePath);
                // When the target path already maps to this very attachment, StoreAttachment
                // itself deletes that row as the previous version, so the second Delete below is
                // skipped.
                var replacesSource = cacheByName.TryGetValue(targetPath, out var existingTarget) && existingTarget.Cursor == EntryKind.Custom && existingTarget.SessionId == source.SessionId;
                var moved = StoreAttachment(owner, executionOptions, targetPath, targetFolder, newSubject, data);
                if (!replacesSource)
                {
                    Delete(owner, executionOptions, sourcePath);
                }
                return moved;
            }

            throw CreateReadOnlyPathException(owner, executionOptions, sourcePath);
        }
    }

    public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string? cursor)
    {
        // Cursors are round-trip ("o") timestamps. An absent or unparseable cursor starts tracking
        // from now and reports no paths.
        var now = DateTime.UtcNow;
        if (cursor is null || !DateTime.TryParseExact(cursor, "o", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out var since))
        {
            return new FileManagementChanges(Array.Empty<string>(), now.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
        }

        // Calls made within CacheDuration of the last remote check return the same cursor with no
        // paths. This method does not take linkedListLock.
        if (now - lastChangesCheck < CacheDuration)
        {
            return new FileManagementChanges(Array.Empty<string>(), cursor);
        }

        lastChangesCheck = now;
        // Only divisions that have a cached document type folder are queried, once per distinct
        // division.
        var divisionFolders = cacheByName.Where(kv => kv.Value.Cursor == EntryKind.Standard).ToList();
        var affected = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var newest = since;
        foreach (var division in divisionFolders.Select(kv => kv.Value.ContinuationToken).Distinct())
        {
            // The since value is converted to local time before it goes into the filter, which
            // returns rows modified at or after it.
            var changed = QueryRows(owner, executionOptions, division, DocumentsBulkEndpointName, DocumentColumnNames, [("Modified", CompareOperator.MoreThanOrEqual, since.ToLocalTime())]).Select(u => new DocumentRecord(u)).ToList();
            foreach (var row in changed)
            {
                // The next cursor is the newest Modified (or Created) value seen, not the current
                // time. From a cursor of 10:00, rows modified at 10:05 and 10:07 give 10:07, and
                // with no rows the cursor stays at 10:00.
                var modified = ToUtcDateTime(row.Modified ?? row.Created);
                if (modified > newest)
                {
                    newest = modified;
                }

                // A changed row clears the cached rows of each folder in its division whose
                // RetryCount matches its DocumentType, forcing a reload on the next listing. That
                // folder and any cached document entry with the row's id are reported.
                foreach (var folder in divisionFolders.Where(kv => kv.Value.ContinuationToken == division && kv.Value.RetryCount == row.DocumentType))
                {
                    folder.Value.PendingRows = null;
                    affected.Add(folder.Key);
                }

                foreach (var attachments in cacheByName.Where(kv => kv.Value.Cursor == EntryKind.Extended && kv.Value.SessionId == row.Id))
                {
                    affected.Add(attachments.Key);
                }
            }
        }

        // Any reported change also clears the REST provider's HTTP memory cache, so the following
        // listings fetch fresh data.
        if (affected.Count > 0)
        {
            ((GenericProvider)RestProvider).HttpFetchAndCacheStatistics.ResetHttpMemoryCache(owner, executionOptions);
        }

        return new FileManagementChanges(affected.ToList(), newest.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
    }

    public string? GetWebAddress(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        lock (linkedListLock)
        {
            var node = FindCachedEntry(owner, executionOptions, path);
            // For an attachment the link points at its parent document; only document entries
            // produce an address.
            var document = node?.Cursor == EntryKind.Custom ? FindCachedEntry(owner, executionOptions, SplitLastPathSegment(path).Item1) : node;
            if (document?.Cursor != EntryKind.Extended)
            {
                return null;
            }

            var baseUrl = RestProvider.GetApiBaseUrlTrimSlash(owner, executionOptions, null);
            // The document id is written in the braced "B" Guid format next to the division.
            // Without an API base address no link is returned.
            return string.IsNullOrEmpty(baseUrl) ? null : $"{baseUrl}/docs/DocView.aspx?DocumentID={document.SessionId.ToString("B", System.Globalization.CultureInfo.InvariantCulture)}&_Division_={document.ContinuationToken}";
        }
    }

    /// <summary>
    /// Writability is decided per path by each write method, so the provider as a whole reports
    /// itself as writable.
    /// </summary>
    public bool IsReadOnly(GlobalState owner, ExecutionOptions executionOptions)
    {
        return false;
    }

    private FileManagementEntry StoreAttachment(GlobalState owner, ExecutionOptions executionOptions, string filePath, CacheEntry document, string attachmentName, byte[] content)
    {
        // An attachment already cached at this path is the previous version. It is deleted only
        // after the new one is stored and found.
        var previous = cacheByName.TryGetValue(filePath, out var cached) && cached.Cursor == EntryKind.Custom ? cached : null;
        var before = new HashSet<Guid>(GetAttachmentRows(owner, executionOptions, document).Select(u => u.Id));
        InsertRow(owner, executionOptions, document.ContinuationToken, DocumentAttachmentFilesEndpointName, [("Attachment", "byte[]", content), ("Document", "guid", document.SessionId), ("FileName", "string", attachmentName)]);
        // As in CreateFolder, the new attachment is found by comparing ids before and after the
        // insert. A new row with the same file name, compared case-insensitively, is preferred;
        // otherwise any new row is taken.
        var added = GetAttachmentRows(owner, executionOptions, document).Where(u => !before.Contains(u.Id)).ToList();
        var stored = added.FirstOrDefault(u => string.Equals(u.Label, attachmentName, StringComparison.OrdinalIgnoreCase)) ?? added.FirstOrDefault() ?? throw CreatePathNotFoundException(owner, executionOptions, filePath);
        if (previous != null)
        {
            DeleteRowById(owner, executionOptions, document.ContinuationToken, DocumentAttachmentFilesEndpointName, previous.SessionId);
            RemoveAttachmentFromCache(previous.SessionId);
        }

        var now = DateTime.UtcNow;
        // The cache entry records the new attachment id, and RowOffset holds the content length.
        // The bytes are also handed to CacheAttachment under that id.
        cacheByName[filePath] = new CacheEntry { Cursor = EntryKind.Custom, ContinuationToken = document.ContinuationToken, SessionId = stored.Id, StartedAt = now, LastSeenAt = now, RowOffset = content.Length };
        CacheAttachment(stored.Id, content);
        return new FileManagementEntry(filePath, false, content.Length, now, now, BuildAttachmentPath(document.ContinuationToken, stored.Id), document.CurrentRow?.BuildProperties(document.ContinuationToken));
    }

    private List<AttachmentRecord> GetAttachmentRows(GlobalState owner, ExecutionOptions executionOptions, CacheEntry document)
    {
        // Lists the attachment rows of one document in its division, filtered on the document id.
        return QueryRows(owner, executionOptions, document.ContinuationToken, DocumentAttachmentFilesEndpointName, DocumentFileColumnNames, [("Document", CompareOperator.Equals, document.SessionId)]).Select(u => new AttachmentRecord(u)).ToList();
    }
}

/*
 * Presents Exact Online as a browsable folder tree. Divisions give the first-level names, and each
 * division holds folders for its document types plus, when there are any, a folder of bank
 * statement uploads. Documents and uploads appear as folders, and their attachments appear as
 * files. Each listing method records every name it returns in cacheByName as a CacheEntry, where
 * Cursor marks the kind of node and ContinuationToken carries the division code; FindCachedEntry
 * uses this cache to resolve a path by listing its parents on demand. Table access goes through
 * QueryRows and QueryFilteredRows, and the insert, update and delete helpers check that a row
 * changed before clearing the HTTP memory cache. Attachment bytes are kept in an LRU list capped
 * at 256 MiB, and all names are sanitized and made unique case-insensitively.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline
{
    public partial class ExactOnlineProvider
        : IConnectionDataProvider
        , IDataProvider
        , DrabeDexProvider
        , Draritix.Basics.IBasicProviderInfo
        , IDmlProvider
        , ISupportsOAuth
        , IDocumentManagement
        , IPreemptiveLoadSource
        , IFileManagementProvider
        , IFileManagementWebAddressProvider
    {
        /// <summary>
        /// Gives each document a name: its sanitized subject when that is unique in the batch,
        /// "subject (Hid)" when several documents share a sanitized subject case-insensitively, or
        /// just the Hid when the subject is blank. For example, subjects "Invoice" and "invoice"
        /// with Hid 5 and 7 become "Invoice (5)" and "invoice (7)", and a blank subject with Hid 9
        /// becomes "9". Sorting by Hid first keeps the names the same from one listing to the next.
        /// </summary>
        private static System.Collections.Generic.List<(DocumentRecord, string)> NameEntriesUniquely(System.Collections.Generic.IEnumerable<DocumentRecord> documents)
        {
            var sortedDocuments = documents.OrderBy(document => document.Hid).ToList();
            // Counts are keyed by the sanitized subject, the same form looked up in the loop
            // below, so subjects that differ only in forbidden characters or case count as one.
            var subjectCounts = sortedDocuments.Where(document => !string.IsNullOrWhiteSpace(document.Subject))
                .GroupBy(document => SanitizeFileName(document.Subject ?? string.Empty), System.StringComparer.OrdinalIgnoreCase)
                .ToDictionary(group => group.Key, group => group.Count(), System.StringComparer.OrdinalIgnoreCase);
            var result = new System.Collections.Generic.List<(DocumentRecord, string)>();
            // Serves only as the list of names already taken for MakeUniqueName, which settles any
            // clash left over, such as a subject that equals another document's "subject (Hid)"
            // form.
            var entries = new System.Collections.Generic.List<FileManagementEntry>();
            foreach (var document in sortedDocuments)
            {
                var subject = string.IsNullOrWhiteSpace(document.Subject) ? string.Empty : SanitizeFileName(document.Subject);
                var name = subject.Length == 0 ? $"{document.Hid}" : (subjectCounts[subject] > 1 ? $"{subject} ({document.Hid})" : subject);
                name = MakeUniqueName(entries, name);
                entries.Add(new FileManagementEntry(name, true, 0L, default, default, version: null));
                result.Add((document, name));
            }
            return result;
        }

        /// <summary>
        /// Splits at the last slash, so "A/B/c.pdf" gives ("A/B", "c.pdf") and a path without a
        /// slash gives ("", path).
        /// </summary>
        private static (string Parent, string BaseName) SplitLastPathSegment(string path)
        {
            var slashPosition = path.LastIndexOf('/');
            return slashPosition < 0 ? (string.Empty, path) : (path.Substring(0, slashPosition), path.Substring(slashPosition + 1));
        }

        /// <summary>
        /// Removes the entry for path and every entry beneath it, case-insensitively. The path +
        /// "/" test keeps a sibling such as "A/Bx" when "A/B" is removed. ToList takes a snapshot
        /// of the keys before anything is removed.
        /// </summary>
        private void InvalidateCachedPath(string path)
        {
            foreach (var key in cacheByName.Keys.Where(candidate => string.Equals(candidate, path, System.StringComparison.OrdinalIgnoreCase) || candidate.StartsWith(path + "/", System.StringComparison.OrdinalIgnoreCase)).ToList())
                cacheByName.TryRemove(key, out _);
        }

        /// <summary>
        /// Scans the LRU list for the attachment and subtracts its length so that totalBytesRead
        /// keeps matching the bytes held. Only the first match is removed, and an absent id changes
        /// nothing.
        /// </summary>
        private void RemoveAttachmentFromCache(System.Guid attachmentId)
        {
            for (var node = attachmentLruList.First; node != null; node = node.Next)
                if (node.Value.Item1 == attachmentId)
                {
                    totalBytesRead -= node.Value.Item2.Length;
                    attachmentLruList.Remove(node);
                    return;
                }
        }

        /// <summary>
        /// Looks up the table's object definition by name in the connection metadata, throws when
        /// the table is unknown, and wraps the definition as the field collection used by the query
        /// and DML helpers.
        /// </summary>
        private EntityFieldCollection GetTableFields(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string tableName)
        {
            var objectDefinition = GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionsByName(owner, executionOptions, tableName)?.FirstOrDefault();
            if (objectDefinition == null)
                throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgeneor926",
                    "The table '" + tableName + "' is not known to this connection to Exact Online.");
            var combinedObjectDefinition = objectDefinition;
            return new DynamicEntityFieldCollection(owner, executionOptions, null, combinedObjectDefinition.ObjectDefinition);
        }

        /// <summary>
        /// Turns the (column, index name, value) tuples into a ParameterList in the given order,
        /// passing each value as it is.
        /// </summary>
        private static ParameterList BuildParameters(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions,
            (string Column, string IndexName, object Value)[] values)
        {
            var parameters = new ParameterList();
            foreach (var value in values)
            {
                var column = value.Column;
                var indexName = value.IndexName;
                var parameterValue = value.Value;
                parameters.Add(owner, executionOptions, column, indexName, parameterValue, null, false, false);
            }
            return parameters;
        }

        /// <summary>
        /// <c>SELECT</c> a set of columns from an Exact Online table, restricted to one division.
        /// </summary>
        private System.Collections.Generic.List<object[]> QueryRows(Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions, string division, string tableName, string[] columnNames,
            params (string FieldName, CompareOperator Operator, object Value)[] filters)
        {
            // Sets selectColumnsOnly to true, so only the requested columns are fetched.
            return this.QueryFilteredRows(owner, executionOptions, division, tableName, columnNames, true, filters);
        }

        /// <summary>
        /// <c>SELECT</c> rows from an Exact Online table in one division, asking only for the given columns when
        /// <paramref name="selectColumnsOnly"/> is set; returns the values of the given columns.
        /// </summary>
        private System.Collections.Generic.List<object[]> QueryFilteredRows(Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions, string division, string tableName, string[] columnNames, bool selectColumnsOnly,
            params (string FieldName, CompareOperator Operator, object Value)[] filters)
        {
            // The field collection is needed both to build the select list and to resolve filter
            // columns by name.
            var fields = GetTableFields(owner, executionOptions, tableName);
            var query = new QueryObject();
            ActionResultStatus status;
            DatabaseColumnList selectFields;
            // When this is false, no select list is set and full rows come back; the requested
            // columns are still picked out afterwards.
            if (selectColumnsOnly)
            {
                selectFields = new DatabaseColumnList();
                foreach (var columnName in columnNames)
                    selectFields.Add(fields[columnName]);
                query.SelectFields = selectFields;
            }
            // All filters are joined with AND; with no filters the whole table of the division is
            // read.
            foreach (var (fieldName, compareOperator, value) in filters)
                query.AddFilter(owner, executionOptions, fields[fieldName], compareOperator, value, null, LogicalOperator.And, EquationOperation.None);
            // The partition selection must be set before Fetch so that the query runs against this
            // division only.
            SetSelectedPartitions(owner, executionOptions, null, SetPartitionMode.SpecificList, new string[]{division});
            var fetchResult = Fetch(owner, executionOptions, null, fields, query
                , null, false, false, 0, false);
            status = fetchResult.Item1;
            var resultSet = fetchResult.Item2;
            // A failed status or a missing result set throws. An empty result set is not an error
            // and yields an empty list.
            if (!status.IsSuccessState() || resultSet == null)
                throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgeneor927",
                    Draritix.Basics.StringifyFormat.FormatSafe(
                        Draritix.Basics.TranslationsUtility.GetTranslationOfKeyWithDefault(
                            owner, executionOptions, "fenladex_eor927_msg_par3",
                            "Exact Online returned no rows of '{0}' for division '{1}' ({2})."),
                        tableName, division, status));
            // Positions are resolved by name in the result set, so each returned row holds its
            // values in the order of columnNames, whatever order the fetched fields have.
            var positions = columnNames.Select(
                    columnName => resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, columnName))
                .ToArray();
            return resultSet.Data.Select(data => {
                    var row = data;
                    return positions.Select(position => row[position]).ToArray();
                })
                .ToList();
        }

        /// <summary>
        /// <c>INSERT</c> one row into an Exact Online table, in one division.
        /// </summary>
        private void InsertRow(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string division, string tableName,
            params (string FieldName, string IndexName, object Value)[] values)
        {
            var fields = GetTableFields(owner, executionOptions, tableName);
            var parameters = BuildParameters(owner, executionOptions, values);
            SetSelectedPartitions(owner, executionOptions, null, SetPartitionMode.SpecificList, new string[]{division});
            // Insert is judged only by its status here, so success counts as one changed row and
            // failure as zero, which makes the verification below throw.
            var status = Insert(owner, executionOptions, null, fields, parameters, division, null, null).Item1;
            this.VerifyChangeAndResetCache(owner, executionOptions, status.IsSuccessState() ? 1L : 0L, division, tableName);
        }

        /// <summary>
        /// <c>UPDATE</c> one row of an Exact Online table, in one division, by its id.
        /// </summary>
        private void UpdateRowById(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string division, string tableName,
            System.Guid id, params (string FieldName, string IndexName, object Value)[] values)
        {
            var fields = GetTableFields(owner, executionOptions, tableName);
            var parameters = BuildParameters(owner, executionOptions, values);
            var query = new QueryObject();
            query.AddFilter(owner, executionOptions, fields["ID"], CompareOperator.Equals, id, null, LogicalOperator.And, EquationOperation.None);
            SetSelectedPartitions(owner, executionOptions, null, SetPartitionMode.SpecificList, new string[] { division });
            // Item2 of the Update result is the number of changed rows, checked next.
            long changedRows = Update(owner, executionOptions, null, fields, query, parameters, null).Item2;
            this.VerifyChangeAndResetCache(owner, executionOptions, changedRows, division, tableName);
        }

        /// <summary>
        /// <c>DELETE</c> one row of an Exact Online table, in one division, by its id.
        /// </summary>
        private void DeleteRowById(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string division, string tableName,
            System.Guid id)
        {
            var fields = GetTableFields(owner, executionOptions, tableName);
            var query = new QueryObject();
            query.AddFilter(owner, executionOptions, fields["ID"], CompareOperator.Equals, id, null, LogicalOperator.And, EquationOperation.None);
            SetSelectedPartitions(owner, executionOptions, null, SetPartitionMode.SpecificList, new string[] { division });
            // The row is matched on its ID column, as in the update, and the deleted-row count is
            // checked next.
            long changedRows = Delete(owner, executionOptions, null, fields, query).Item2;
            this.VerifyChangeAndResetCache(owner, executionOptions, changedRows, division, tableName);
        }

        /// <summary>
        /// Checks a <c>INSERT/UPDATE/DELETE</c> result and resets the HTTP memory cache.
        /// </summary>
        private void VerifyChangeAndResetCache(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, long changedRows, string division, string tableName)
        {
            // A count of zero or less throws before the cache is touched. Only after a real change
            // is the HTTP memory cache reset, so later reads are not answered with data from
            // before the change.
            if (changedRows <= 0)
                throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgeneor925",
                    Draritix.Basics.StringifyFormat.FormatSafe(
                        Draritix.Basics.TranslationsUtility.GetTranslationOfKeyWithDefault(
                            owner, executionOptions, "fenladex_eor925_msg_par2",
                            "Exact Online changed no row of '{0}' in division '{1}'."),
                        tableName, division));
            ((GenericProvider) RestProvider).HttpFetchAndCacheStatistics.ResetHttpMemoryCache(owner, executionOptions);
        }

        /// <summary>
        /// Lists the divisions as folders, sorted ordinally by code and named "code name", where
        /// the name falls back from company name to description to partition name. For example,
        /// code "100" with company name "North" gives "100 North". Each name is cached as a
        /// NoneKind entry holding the division code.
        /// </summary>
        private System.Collections.Generic.IReadOnlyList<FileManagementEntry> ListDivisions(Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The cached partition list is used, and failure or a missing list is reported as a
            // validation error.
            var partitionsResult = GetPartitionsCached(owner, executionOptions, null);
            ActionResultStatus status = partitionsResult.Item1;
            PartitionInfo partitionInfo = partitionsResult.Item2;
            if (!status.IsSuccessState() || partitionInfo == null)
                throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgeneor921",
                    Draritix.Basics.TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_eor921_msg",
                        "The divisions of Exact Online could not be retrieved."));
            var entries = new System.Collections.Generic.List<FileManagementEntry>();
            foreach (var partition in partitionInfo.Partitions.OrderBy(candidate => candidate.Code, System.StringComparer.Ordinal))
            {
                var name = MakeUniqueName(entries, SanitizeFileName(partition.Code + " " + (partition.CompanyName ?? partition.Description ?? partition.Name)));
                cacheByName[name] = new CacheEntry {
                    Cursor = EntryKind.NoneKind,
                    ContinuationToken = partition.Code
                };
                entries.Add(new FileManagementEntry(name, true, 0L, default, default, version: null));
            }
            return entries;
        }

        /// <summary>
        /// The document type folders of one division, plus a folder for the bank statement uploads when there
        /// are any (case-insensitive unique names).
        /// </summary>
        private System.Collections.Generic.IReadOnlyList<FileManagementEntry> ListDocumentTypeFolders(Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions, string path, ExactOnlineProvider.CacheEntry entry)
        {
            // Maps document type ids to descriptions. A null id counts as 0, and for duplicate ids
            // the first row wins.
            var descriptions = this.QueryRows(owner, executionOptions, entry.ContinuationToken, DocumentTypesEndpointName, new string[]{"ID", "Description"})
                .GroupBy(row => System.Convert.ToInt32(row[0] ?? 0, System.Globalization.CultureInfo.InvariantCulture))
                .ToDictionary(group => group.Key, group => group.First()[1] as string);
            // A single bulk query reads all documents of the division, and grouping them by type
            // decides which type folders exist, so types without documents get no folder.
            var documentGroups = this.QueryRows(owner, executionOptions, entry.ContinuationToken, DocumentsBulkEndpointName, ExactOnlineProvider.DocumentColumnNames)
                .Select(row => new DocumentRecord(row))
                .GroupBy(document => document.DocumentType)
                .ToList();
            var entries = new System.Collections.Generic.List<FileManagementEntry>();
            // Folders are ordered by description, culture-aware and ignoring case; types without a
            // description sort with a null key.
            foreach (var documentGroup in documentGroups.OrderBy(group => descriptions.TryGetValue(group.Key, out var sortDescription) ? sortDescription : null,
                         System.StringComparer.CurrentCultureIgnoreCase))
            {
                // When no description is found, or it is empty, the folder is named after the
                // numeric type, for example "10".
                var folderName = descriptions.TryGetValue(documentGroup.Key, out var description) && !string.IsNullOrEmpty(description)
                    ? description
                    : documentGroup.Key.ToString(System.Globalization.CultureInfo.InvariantCulture);
                // Entries hold full paths; MakeUniqueName compares only the last segment, so
                // uniqueness is per folder.
                var folderPath = path + "/" + MakeUniqueName(entries, SanitizeFileName(folderName));
                // Stores the type in RetryCount and the already fetched documents in PendingRows,
                // so ListDocumentEntries can build the listing without a second query.
                cacheByName[folderPath] = new CacheEntry {
                    Cursor = EntryKind.Standard,
                    ContinuationToken = entry.ContinuationToken,
                    RetryCount = documentGroup.Key,
                    PendingRows = documentGroup.ToList()
                };
                entries.Add(new FileManagementEntry(folderPath, true, 0L, default, default, version: null));
            }
            System.Collections.Generic.List<object[]> uploads;
            try
            {
                // A failure to list the bank statement uploads must not make the whole folder invisible.
                uploads = this.QueryRows(owner, executionOptions, entry.ContinuationToken, BankStatementUploadsEndpointName, ExactOnlineProvider.BankStatementColumnNames);
            }
            catch (Draritix.Basics.ValidationException ex)
            {
                Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions,
                    "The bank statement uploads of division " + entry.ContinuationToken + " are not listed: " + ex.Message, "itgeneor934",
                    Draritix.Basics.LoggingLevel.Warning, null, null, null, null, null, this.Name, null, entry.ContinuationToken);
                uploads = new System.Collections.Generic.List<object[]>();
            }
            // The uploads folder is added only when at least one upload exists. Its rows go into
            // RawRowBuffer with IsComplete set, so ListBankStatementUploads can reuse them.
            if (uploads.Count > 0)
            {
                // The folder name comes from a translation key and is made unique against the
                // document type folders already listed.
                var uploadsPath = path + "/" + MakeUniqueName(entries, SanitizeFileName(
                             ((Draritix.Basics.ITranslator) Draritix.Basics.Helpers.Translations)
                             .GetTranslationOfKey(owner, executionOptions, "fenladex_eol_bank_statement_uploads")));
                cacheByName[uploadsPath] = new CacheEntry {
                    Cursor = EntryKind.Other,
                    ContinuationToken = entry.ContinuationToken,
                    IsComplete = true,
                    RawRowBuffer = uploads
                };
                entries.Add(new FileManagementEntry(uploadsPath, true, 0L, default, default, version: null));
            }
            return entries;
        }

        /// <summary>
        /// The bank statement uploads of one division, each as a folder, oldest upload first.
        /// </summary>
        private System.Collections.Generic.IReadOnlyList<FileManagementEntry> ListBankStatementUploads(Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions, string path, ExactOnlineProvider.CacheEntry entry)
        {
            // Uses the rows buffered by the parent listing when present, and otherwise queries
            // again.
            var uploads = entry.RawRowBuffer ?? this.QueryRows(owner, executionOptions, entry.ContinuationToken, BankStatementUploadsEndpointName, ExactOnlineProvider.BankStatementColumnNames);
            var entries = new System.Collections.Generic.List<FileManagementEntry>();
            // Uploads are ordered oldest first by upload time, with rows lacking a time first, and
            // ties are broken by the row id so the naming is stable.
            foreach (var upload in uploads.OrderBy(row => row[4] as System.DateTime?)
                         .ThenBy(row => row[0] as System.Guid?))
            {
                // Rows whose attachment column holds no Guid are skipped, since the folder needs
                // that id to list and read the file.
                if (!(upload[1] is System.Guid attachmentId))
                    continue;
                var uploaded = ToUtcDateTime(upload[4] as System.DateTime?);
                // When no modification time is present, the upload time is used instead.
                var modified = ToUtcDateTime(upload[5] as System.DateTime? ?? upload[4] as System.DateTime?);
                // The name falls back through the two name columns, then the row id, then the
                // attachment id, each id written as 32 hex digits.
                var fileName = upload[2] as string ?? upload[3] as string ?? (upload[0] as System.Guid?)?.ToString("N") ??
                    attachmentId.ToString("N");
                // A known upload time prefixes the name as "yyyy-MM-dd name"; the default value
                // means unknown, so no prefix is added.
                var folderName = SanitizeFileName(uploaded == default ? fileName : $"{uploaded:yyyy-MM-dd} {fileName}");
                var folderPath = path + "/" + MakeUniqueName(entries, folderName);
                cacheByName[folderPath] = new CacheEntry {
                    Cursor = EntryKind.Extended,
                    ContinuationToken = entry.ContinuationToken,
                    SessionId = attachmentId,
                    StartedAt = uploaded,
                    LastSeenAt = modified,
                    IsComplete = true
                };
                entries.Add(new FileManagementEntry(folderPath, true, 0L, uploaded, modified, version: null));
            }
            return entries;
        }

        /// <summary>
        /// The documents of one document type, each as a folder.
        /// </summary>
        private System.Collections.Generic.IReadOnlyList<FileManagementEntry> ListDocumentEntries(Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions, string path, ExactOnlineProvider.CacheEntry entry)
        {
            // Documents buffered by ListDocumentTypeFolders are reused; otherwise only this type's
            // documents are queried.
            var documents = entry.PendingRows ?? this.QueryDocumentsOfType(owner, executionOptions, entry);
            var entries = new System.Collections.Generic.List<FileManagementEntry>();
            foreach (var namedDocument in NameEntriesUniquely(documents))
            {
                var document = namedDocument.Item1;
                var name = namedDocument.Item2;
                var documentPath = path + "/" + name;
                var created = ToUtcDateTime(document.Created);
                var modified = ToUtcDateTime(document.Modified ?? document.Created);
                // Keeps the document itself in CurrentRow so that ListAttachmentFiles can attach
                // its properties to each file.
                cacheByName[documentPath] = new CacheEntry {
                    Cursor = EntryKind.Extended,
                    ContinuationToken = entry.ContinuationToken,
                    SessionId = document.Id,
                    StartedAt = created,
                    LastSeenAt = modified,
                    CurrentRow = document
                };
                entries.Add(new FileManagementEntry(documentPath, true, 0L, created, modified, version: null));
            }
            return entries;
        }

        /// <summary>
        /// The documents of one document type.
        /// </summary>
        private System.Collections.Generic.List<DocumentRecord> QueryDocumentsOfType(Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions, ExactOnlineProvider.CacheEntry entry)
        {
            // Filters on Type equal to the type id that ListDocumentTypeFolders stored in
            // RetryCount.
            return this.QueryRows(owner, executionOptions, entry.ContinuationToken, DocumentsBulkEndpointName, ExactOnlineProvider.DocumentColumnNames,
                    ("Type", CompareOperator.Equals, entry.RetryCount))
                .Select(row => new DocumentRecord(row))
                .ToList();
        }

        /// <summary>
        /// The attachment files of one document or bank statement upload, ordered by name.
        /// </summary>
        private System.Collections.Generic.IReadOnlyList<FileManagementEntry> ListAttachmentFiles(Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions, string path, ExactOnlineProvider.CacheEntry entry)
        {
            var attachments = this.GetAttachmentRows(owner, executionOptions, entry);
            var entries = new System.Collections.Generic.List<FileManagementEntry>();
            // Files are ordered by label, ignoring case, and then by id, so duplicate labels get
            // numbered the same way every time.
            foreach (var attachment in attachments.OrderBy(candidate => candidate.Label, System.StringComparer.OrdinalIgnoreCase).ThenBy(candidate => candidate.Id))
            {
                // keepExtension is set so that a second "scan.pdf" becomes "scan (2).pdf" rather
                // than "scan.pdf (2)".
                var filePath = path + "/" + MakeUniqueName(entries, SanitizeFileName(attachment.Label ?? attachment.Id.ToString("N")), true);
                // Amount serves as the file size; a null amount gives 0, and any fraction is cut
                // off by the cast to long.
                var size = (long)(attachment.Amount ?? 0);
                // The file inherits the division, dates and completeness of its parent folder, and
                // its size is kept in RowOffset.
                cacheByName[filePath] = new CacheEntry {
                    Cursor = EntryKind.Custom,
                    ContinuationToken = entry.ContinuationToken,
                    SessionId = attachment.Id,
                    StartedAt = entry.StartedAt,
                    LastSeenAt = entry.LastSeenAt,
                    RowOffset = size,
                    IsComplete = entry.IsComplete
                };
                // The extra path is "division/attachment id" as built by BuildAttachmentPath.
                // Properties come from the parent document; folders made by
                // ListBankStatementUploads set no CurrentRow, so their files get none.
                entries.Add(new FileManagementEntry(filePath, false, size, entry.StartedAt, entry.LastSeenAt, BuildAttachmentPath(entry.ContinuationToken, attachment.Id),
                    entry.CurrentRow?.BuildProperties(entry.ContinuationToken)));
            }
            return entries;
        }

        /// <summary>
        /// Resolves a path to its cache entry. On a miss, it first makes sure the parent resolves,
        /// recursing up to the first segment, then lists the parent so its children enter the
        /// cache, and looks again. It returns null when any ancestor or the path itself does not
        /// turn up.
        /// </summary>
        private CacheEntry FindCachedEntry(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string path)
        {
            if (cacheByName.TryGetValue(path, out var entry))
                return entry;
            var slashPosition = path.LastIndexOf('/');
            var parentPath = slashPosition < 0 ? string.Empty : path.Substring(0, slashPosition);
            // An unresolvable parent stops the lookup early, so nothing is listed below a folder
            // that does not exist.
            if (parentPath.Length > 0 && FindCachedEntry(owner, executionOptions, parentPath) == null)
                return null;
            ListFolder(owner, executionOptions, parentPath);
            return cacheByName.TryGetValue(path, out var listedEntry) ? listedEntry : null;
        }

        /// <summary>
        /// The content of an attachment, from the cache or else from Exact Online.
        /// </summary>
        private byte[] GetAttachmentContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string division, System.Guid attachmentId)
        {
            // On a cache hit the node moves to the front of the list, keeping the most recently
            // used attachments at the head, where eviction never reaches first.
            for (var node = attachmentLruList.First; node != null; node = node.Next)
                if (node.Value.Item1 == attachmentId)
                {
                    attachmentLruList.Remove(node);
                    attachmentLruList.AddFirst(node);
                    return node.Value.Item2;
                }
            SetSelectedPartitions(owner, executionOptions, null, SetPartitionMode.SpecificList, new string[]{division});
            // Full rows are fetched, with no select list, and filtered on the attachment id.
            var row = this.QueryFilteredRows(owner, executionOptions, division, DocumentAttachmentFilesEndpointName, new string[]{"AttachmentFromUrl", "Attachment"}, false, ("ID", CompareOperator.Equals, attachmentId))
                .FirstOrDefault();
            // The AttachmentFromUrl bytes are preferred over Attachment. When neither holds bytes
            // the result is null and nothing is cached.
            var content = row != null ? (row[0] as byte[] ?? row[1] as byte[]) : null;
            if (content == null)
                return null;
            CacheAttachment(attachmentId, content);
            return content;
        }

        /// <summary>
        /// Adds the content at the front, then evicts from the tail while the total exceeds 256 MiB
        /// (268,435,456 bytes). At least one entry is always kept, so a single attachment larger
        /// than the cap is still cached, alone.
        /// </summary>
        private void CacheAttachment(System.Guid attachmentId, byte[] content)
        {
            attachmentLruList.AddFirst((attachmentId, content));
            totalBytesRead += content.Length;
            while (totalBytesRead > 256 * 1024 * 1024 && attachmentLruList.Count > 1 && attachmentLruList.Last != null)
            {
                totalBytesRead -= attachmentLruList.Last.Value.Item2.Length;
                attachmentLruList.RemoveLast();
            }
        }

        /// <summary>
        /// Formats the id without hyphens, giving "division/" followed by 32 hex digits, the form
        /// ParseAttachmentPath reads back.
        /// </summary>
        private static string BuildAttachmentPath(string division, System.Guid attachmentId)
        {
            return $"{division}/{attachmentId:N}";
        }

        /// <summary>
        /// Splits at the first slash. The part before it must be non-empty, and everything after it
        /// must be a Guid in that 32-digit form; otherwise, or on null, the result is null.
        /// </summary>
        private static (string Partner, System.Guid DocumentID)? ParseAttachmentPath(string path)
        {
            var slashPosition = path?.IndexOf('/') ?? -1;
            return path != null && slashPosition > 0 && System.Guid.TryParseExact(path.Substring(slashPosition + 1), "N", out var attachmentId)
                ? (path.Substring(0, slashPosition), attachmentId)
                : null;
        }

        /// <summary>
        /// Null becomes default(DateTime). UTC values pass through unchanged, while Local or
        /// Unspecified values are taken as local time and converted to UTC.
        /// </summary>
        private static System.DateTime ToUtcDateTime(System.DateTime? value)
        {
            return value == null ? default : (value.Value.Kind == System.DateTimeKind.Utc ? value.Value : System.DateTime.SpecifyKind(value.Value, System.DateTimeKind.Local).ToUniversalTime());
        }

        /// <summary>
        /// Replaces characters not accepted in file names by an underscore and limits the length to 120 characters.
        /// </summary>
        private static string SanitizeFileName(string name)
        {
            var builder = new System.Text.StringBuilder(name.Length);
            foreach (var character in name)
                builder.Append(character < ' ' || "\\/:*?\"<>|".IndexOf(character) >= 0 ? '_' : character);
            var result = builder.ToString().Trim().TrimEnd('.');
            // Cutting to 120 characters can expose trailing dots or spaces, so they are trimmed
            // again.
            if (result.Length > 120)
                result = result.Substring(0, 120).TrimEnd('.', ' ');
            // A name left empty becomes "_", so callers always receive a usable name.
            return result.Length == 0 ? "_" : result;
        }

        /// <summary>
        /// Makes a name unique among the entries by adding a number, before the file extension when
        /// <paramref name="keepExtension"/> is set.
        /// </summary>
        private static string MakeUniqueName(System.Collections.Generic.List<FileManagementEntry> entries, string name, bool keepExtension = false)
        {
            var dotPosition = keepExtension ? name.LastIndexOf('.') : -1;
            // An extension is recognised only when the dot is not the first character, the
            // extension with its dot is at most 10 characters, and it contains no space. So
            // ".bashrc" and "notes.final draft" are numbered as whole names.
            var hasExtension = dotPosition > 0 && name.Length - dotPosition <= 10 && name.IndexOf(' ', dotPosition) < 0;
            var baseName = hasExtension ? name.Substring(0, dotPosition) : name;
            var extension = hasExtension ? name.Substring(dotPosition) : string.Empty;
            string candidate = name;
            int sequence = 2;
            // Existing names are compared by their last path segment, ignoring case, so lists of
            // full paths and of bare names both work; numbering starts at 2 and counts up until a
            // free name is found.
            while (entries.Any(existing => string.Equals(SplitLastPathSegment(existing.Name).BaseName, candidate, System.StringComparison.OrdinalIgnoreCase)))
            {
                candidate = $"{baseName} ({sequence}){extension}";
                sequence++;
            }
            return candidate;
        }

        /// <summary>
        /// Returns the provider's glossary as it stands; owner and executionOptions are not used.
        /// </summary>
        public ProviderGlossary GetGlossary(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return Glossary;
        }
    }
}

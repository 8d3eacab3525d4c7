/*
 * Presents Knack objects that have file or image upload fields as a browsable tree of collections,
 * records and the files held in those records' fields. GetKnackTables pairs each object's metadata
 * table that carries file contents with a sibling table holding only raw filename, URL and size
 * columns, and builds and caches one KnackTable per object. ListRecordItems reads each
 * collection's record rows and lists the records that hold at least one file, storing their files
 * per field key in the item's Tag. UploadFile writes new content and updates that same dictionary,
 * SelectFreeFileField chooses which empty field a new file goes to, and CreateFileItem builds file
 * entries carrying parent metadata.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Knack.Applications;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Knack
{
    /// <summary>
    /// Provider to consume Knack API.
    /// </summary>
    /// <remarks>
    /// Inspired by https://knackhq.com/docs/rest/reference/getting-started-with-the-rest-api.
    /// </remarks>
    public partial class KnackProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
    {
        private sealed partial class KnackFileTreeSource : Providers.FileManagement.FileTreeSource
        {
            /// <summary>
            /// Columns are laid out as record_id at 0, the optional name column at 1, then three
            /// per file field: filename, data URL and size. With a name column and two file fields,
            /// fileBase is 2, the first field uses 2 to 4 and the second 5 to 7.
            /// </summary>
            private IEnumerable<FileTreeItem> ListRecordItems(GlobalState owner, ExecutionOptions executionOptions, KnackTable collection)
            {
                List<string> columns = new List<string> { "record_id" };

                if (collection.NameColumn != null)
                {
                    columns.Add(collection.NameColumn);
                }

                int fileBase = columns.Count;

                foreach (KnackFileField file in collection.Files)
                {
                    columns.Add(file.FilenamePath);
                    columns.Add(file.DataPath);
                    columns.Add(file.SizePath);
                }

                List<FileTreeItem> records = new List<FileTreeItem>();

                foreach (object[] row in Fetch(owner, executionOptions, collection.CollectionTable, columns, null, null, null, true, null))
                {
                    string recordId = ToText(row[0]);

                    Dictionary<string, KnackFileInfo> uploaded = new Dictionary<string, KnackFileInfo>(StringComparer.Ordinal);

                    for (int k = 0; k < collection.Files.Count; k++)
                    {
                        // Offset of field k's filename; its URL sits at i + 1 and its size at i +
                        // 2.
                        int i = fileBase + k * 3;

                        string dataUrl = ToText(row[i + 1]);

                        // A field counts as holding a file only when its URL is set.
                        if (string.IsNullOrEmpty(dataUrl))
                        {
                            continue;
                        }

                        KnackFileField file = collection.Files[k];
                        // A missing filename falls back to the field key as the displayed name.
                        string name = ToText(row[i]) ?? file.FieldKey;

                        uploaded[file.FieldKey] = new KnackFileInfo(file, name, dataUrl, ToSize(row[i + 2]));
                    }

                    // Records without an id or without any file are left out of the list.
                    if (recordId == null || uploaded.Count == 0)
                    {
                        continue;
                    }

                    // The display name is the name column's text when it is non-blank, otherwise
                    // the record id.
                    string description = collection.NameColumn == null ? null : ToText(row[1]);

                    records.Add(new FileTreeItem(!string.IsNullOrWhiteSpace(description) ? description : recordId, true, RecordTypeName)
                    {
                        Id = recordId,
                        Tag = uploaded
                    });
                }

                return records;
            }

            /// <summary>
            /// Stores the file in the given field of the record and returns its tree item; the
            /// uploaded dictionary is updated so a later SelectFreeFileField call on it sees the
            /// field as taken.
            /// </summary>
            private FileTreeItem UploadFile(
                GlobalState owner,
                ExecutionOptions executionOptions,
                FileTreeNode record,
                KnackTable collection,
                Dictionary<string, KnackFileInfo> uploaded,
                KnackFileField file,
                string fileName,
                byte[] content)
            {
                // Filename and content are written in one update filtered on the record's id.
                Update(
                    owner, executionOptions, collection.ExpandedTable,
                    null,
                    new[] { ("record_id", CompareOperator.Equals, (object)record.Id) },
                    new ValueTuple<string, object>[]
                    {
                        (file.FilenameColumn, fileName),
                        (file.ContentColumn, content)
                    });

                // No URL is available here, so it is left null; the size is the uploaded byte
                // count.
                KnackFileInfo resource = new KnackFileInfo(file, fileName, null, content.Length);

                uploaded[file.FieldKey] = resource;

                FileTreeItem result = CreateFileItem(record, resource);
                // The tick count gives each upload its own version string.
                result.Version = "upload " + DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);

                return result;
            }

            /// <summary>
            /// Reads the DataPath value from the table tagged on the node's grandparent, for the
            /// row whose record_id equals the parent's id.
            /// </summary>
            private string GetParentRecordName(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode record, KnackFileField file)
            {
                FileTreeNode collectionItem = record.Parent;

                // Returns null when the grandparent does not carry a KnackTable; an empty fetch
                // also ends in null via FirstOrDefault.
                if (!(collectionItem?.Parent?.Item.Tag is KnackTable collection))
                {
                    return null;
                }

                return Fetch(owner, executionOptions, collection.CollectionTable, new[] { file.DataPath }, null, null,
                        new[] { ("record_id", CompareOperator.Equals, (object)collectionItem.Id) }, true, null)
                    .Select(row => ToText(row[0]))
                    .FirstOrDefault();
            }

            /// <summary>
            /// The first completed build is kept in cachedTables, even an empty list; a thrown
            /// exception leaves nothing cached, so the next call rebuilds.
            /// </summary>
            private List<KnackTable> GetKnackTables(GlobalState owner, ExecutionOptions executionOptions)
            {
                if (cachedTables != null)
                {
                    return cachedTables;
                }

                Dictionary<string, Applications.Object> identifiers = Provider.LoadObjectsByKey(owner, executionOptions);

                // Candidates are the tables in the objects schema whose Tag is a string holding
                // the object key; Distinct drops entries listed more than once.
                List<ObjectDefinition> documents = Provider.GetDataContainerMetadata(owner, executionOptions, null)
                    .Select(p => p.Value)
                    .Where(o => string.Equals(o.SchemaName, ObjectsSchemaName, StringComparison.OrdinalIgnoreCase) && o.Tag is string)
                    .Distinct()
                    .ToList();

                List<KnackTable> collections = new List<KnackTable>();

                foreach (ObjectDefinition enriched in documents)
                {
                    List<JsonDatabaseColumnDefinition> fields = GetColumns(owner, executionOptions, enriched);

                    // A table counts as a content table when it has file upload columns of kind
                    // "data" with an update path, which is the field key.
                    List<JsonDatabaseColumnDefinition> dataColumns = fields
                        .Where(c => c.SourceAdditionalInfo1 == FileUploadType && c.SourceAdditionalInfo2 == "data" && !string.IsNullOrEmpty(c.UpdatePath))
                        .ToList();

                    if (dataColumns.Count == 0)
                    {
                        continue;
                    }

                    string key = (string)enriched.Tag ?? string.Empty;
                    // The sibling is recognised by its raw URL column: for field key "field_3" it
                    // must expose a column with source path "field_3_raw.url".
                    string urlPath = dataColumns[0].UpdatePath + "_raw.url";

                    // The sibling must be a different definition with the same object key and no
                    // file upload columns at all.
                    ObjectDefinition noenriched = documents.FirstOrDefault(other => !ReferenceEquals(other, enriched)
                        && object.Equals(other.Tag, key)
                        && GetColumns(owner, executionOptions, other).All(c => c.SourceAdditionalInfo1 != FileUploadType)
                        && GetColumns(owner, executionOptions, other).Any(c => c.SourcePath == urlPath));

                    // An object with file contents but no matching sibling stops the whole build.
                    if (noenriched == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenknk062", $"The table without file contents of Knack object '{key}' is missing next to '{enriched.TableName}'.");
                    }

                    List<JsonDatabaseColumnDefinition> recordColumns = GetColumns(owner, executionOptions, noenriched);

                    List<KnackFileField> files = new List<KnackFileField>();

                    foreach (JsonDatabaseColumnDefinition data in dataColumns)
                    {
                        string fieldKey = data.UpdatePath ?? string.Empty;

                        string nameColumn = fields.FirstOrDefault(c => c.SourceAdditionalInfo1 == FileUploadType && c.SourceAdditionalInfo2 == "filename" && c.UpdatePath == fieldKey)?.Name;
                        string filenameColumn = recordColumns.FirstOrDefault(c => c.SourcePath == fieldKey + "_raw.filename")?.Name;
                        string urlColumn = recordColumns.FirstOrDefault(c => c.SourcePath == fieldKey + "_raw.url")?.Name;
                        string sizeColumn = recordColumns.FirstOrDefault(c => c.SourcePath == fieldKey + "_raw.size")?.Name;

                        // A field is offered only when the filename-kind column of the content
                        // table and the filename, URL and size columns of the sibling are all
                        // found; otherwise it is dropped without error.
                        if (nameColumn != null && filenameColumn != null && urlColumn != null && sizeColumn != null)
                        {
                            files.Add(new KnackFileField(fieldKey, filenameColumn, urlColumn, sizeColumn, nameColumn, data.Name));
                        }
                    }

                    // Objects left with no complete file field do not appear in the tree.
                    if (files.Count == 0)
                    {
                        continue;
                    }

                    string identifierKey;
                    identifiers.TryGetValue(key, out Applications.Object knackObject);

                    identifierKey = knackObject?.Identifier;

                    // The object's identifier field supplies record descriptions, preferring its
                    // "_raw" column over the plain one; without an identifier, records are shown
                    // by id.
                    string descriptionColumn = identifierKey == null
                        ? null
                        : recordColumns.FirstOrDefault(c => c.SourcePath == identifierKey + "_raw")?.Name
                            ?? recordColumns.FirstOrDefault(c => c.SourcePath == identifierKey)?.Name;

                    string title = !string.IsNullOrWhiteSpace(knackObject?.Name) ? knackObject.Name : noenriched.TableName;

                    collections.Add(new KnackTable(
                        title,
                        noenriched.GetFullQualifiedName(owner, executionOptions, null),
                        enriched.GetFullQualifiedName(owner, executionOptions, null),
                        descriptionColumn,
                        files));
                }

                // Sorted by title, ignoring case, before caching.
                cachedTables = collections.OrderBy(c => c.CollectionTitle, StringComparer.OrdinalIgnoreCase).ToList();

                return cachedTables;
            }

            /// <summary>
            /// Chooses the field to fill when a new file is added to a record without naming a
            /// field.
            /// </summary>
            private static KnackFileField SelectFreeFileField(GlobalState owner, ExecutionOptions executionOptions, KnackTable collection, Dictionary<string, KnackFileInfo> uploaded, string name)
            {
                // With fields A, B and C where A and B are in uploaded, only C is free and is
                // returned.
                List<KnackFileField> empty = collection.Files.Where(f => !uploaded.ContainsKey(f.FieldKey)).ToList();

                // When every field already holds a file, nothing is free and itgenknk060 is
                // raised.
                if (empty.Count == 0)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenknk060",
                        StringifyFormat.FormatSafe(
                            TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_knk060_msg_par1", "'{0}' cannot be stored: every file and image field of the record already holds a file."),
                            name),
                        TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_knk060_hint", "Please replace one of the files of the record instead."));
                }

                // Two or more free fields make the choice ambiguous, so itgenknk061 is raised with
                // their count.
                if (empty.Count > 1)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenknk061",
                        StringifyFormat.FormatSafe(
                            TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_knk061_msg_par2", "'{0}' cannot be stored: the record has {1:N0} empty file and image fields and the name does not say which to fill."),
                            name,
                            empty.Count),
                        TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_knk061_hint", "Please replace an existing file instead."));
                }

                return empty[0];
            }

            /// <summary>
            /// Keeps only JSON column definitions, the kind whose source path and upload metadata
            /// the matching above relies on.
            /// </summary>
            private static List<JsonDatabaseColumnDefinition> GetColumns(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition document)
            {
                return document.GetFields(owner, executionOptions, null).OfType<JsonDatabaseColumnDefinition>().ToList();
            }

            private static FileTreeItem CreateFileItem(FileTreeNode record, KnackFileInfo value)
            {
                // The id joins record id and field key, e.g. "42/field_3", giving one file entry
                // per field of a record.
                FileTreeItem result = new FileTreeItem(value.Name, false, FileTypeName)
                {
                    Id = record.Id + "/" + value.Mapping.FieldKey,
                    Tag = value,
                    Size = value.Size,
                    Version = value.Version
                };

                // Parent type, code and name come from the collection node above the record and
                // from the record node itself.
                result
                    .Set("Draritix.Drive.ParentType", record.Parent?.Item.Name)
                    .Set("Draritix.Drive.ParentCode", record.Id)
                    .Set("Draritix.Drive.ParentName", record.Item.Name);

                result.Set(
                    "Draritix.Drive.Extra",
                    DocumentProperties.ExtraLine("Field", value.Mapping.FieldKey));

                return result;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;

namespace Draritix.Data.Providers.Knack
{
    /// <summary>
    /// The members of the Knack provider that its files call and no file declares, written from those callers: the two
    /// forms of AddColumn (a column of its own, and the columns of a Knack field), the scenes of the application, the
    /// file view of its file and image fields (the tree of KnackProvider.FileTreeSource.cs: tables, records, files) and the types
    /// that tree reads.
    /// </summary>
    public partial class KnackProvider
    {
        /// <summary>
        /// Schema of the object tables, whose tables the file tree lists.
        /// </summary>
        private const string ObjectsSchemaName = "Objects";

        /// <summary>
        /// The mark (SourceAdditionalInfo1) of the columns of a file or image field, as KnackProvider.FieldColumns.cs sets it.
        /// </summary>
        private const string FileUploadType = "fileupload";

        // The kinds of the file tree's folders and files.
        private const string TableTypeName = "Table";
        private const string RecordTypeName = "Record";
        private const string FileTypeName = "File";

        /// <summary>
        /// Adds a column to the table, numbered when its name is taken (the form of AddUniqueField).
        /// </summary>
        private void AddColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string fieldName, string edmDataType, bool isNullable, JsonGetValueDelegate customValueSelector, string originalName, string unit, string defaultExpression, DataFormat? format, bool? isCustom, string documentation, string enumerationClassName, string relationshipObjectName)
            => AddUniqueField(owner, executionOptions, sqlExecutionStep, objectDefinition, fieldName, edmDataType, isNullable, customValueSelector, originalName, unit, defaultExpression, format, isCustom, documentation, enumerationClassName, relationshipObjectName);

        /// <summary>
        /// Adds the columns of a Knack field to the table (the form of AddFieldColumns).
        /// </summary>
        private void AddColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CacheSettings metadataCacheSettings, ObjectDefinition objectDefinition, Applications.Field field, HashSet<string> existingFieldNames, bool generateBinaryData, string suggestedFieldName)
            => AddFieldColumns(owner, executionOptions, sqlExecutionStep, metadataCacheSettings, objectDefinition, field, existingFieldNames, generateBinaryData, suggestedFieldName);

        /// <summary>
        /// The scenes of the loaded application; none before the open.
        /// </summary>
        private IEnumerable<Applications.Scene> GetScenes(GlobalState owner, ExecutionOptions executionOptions)
            => CurrentApplication?.Scenes ?? Enumerable.Empty<Applications.Scene>();

        /// <summary>
        /// The step the registration takes once every table is registered; no file gives it work.
        /// </summary>
        private void AddODataMetadata(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata)
        {
        }

        /// <summary>
        /// The content at a download address of a file field, fetched without the API's authentication.
        /// </summary>
        private byte[] DownloadFile(GlobalState owner, ExecutionOptions executionOptions, string url)
            => GetBytes(owner, executionOptions, null, url, null, null, "application/octet-stream", null, HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource), false, true, false, "files", null, true, null, out _);

        /// <summary>
        /// The file and image fields of the object tables as a file tree, made on the first file operation and kept.
        /// </summary>
        private FileManagementTree FileManagement => knackFileManagementTree ??= new FileManagementTree(new KnackFileTreeSource(this));

        public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
            => FileManagement.ListFolder(owner, executionOptions, folderPath);

        public byte[] ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string version, long offset, int length)
            => FileManagement.ReadFile(owner, executionOptions, filePath, version, offset, length);

        public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion)
            => FileManagement.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);

        public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
            => FileManagement.CreateFolder(owner, executionOptions, folderPath);

        public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path)
            => FileManagement.Delete(owner, executionOptions, path);

        public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath)
            => FileManagement.Move(owner, executionOptions, sourcePath, targetPath);

        public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor)
            => FileManagement.GetChanges(owner, executionOptions, cursor);

        public bool IsReadOnly(GlobalState owner, ExecutionOptions executionOptions)
            => FileManagement.IsReadOnly;

        /// <summary>
        /// The tree of the file and image fields: a folder per object table that has such fields, a folder per record
        /// that holds a file, and its files.
        /// </summary>
        private sealed partial class KnackFileTreeSource
        {
            /// <summary>
            /// The tables with file fields, built on the first listing (GetKnackTables).
            /// </summary>
            private List<KnackTable> cachedTables;

            public KnackFileTreeSource(KnackProvider provider)
                : base(provider, "Knack")
            {
            }

            /// <summary>
            /// The provider whose tables the tree reads.
            /// </summary>
            private new KnackProvider Provider => (KnackProvider)base.Provider;

            public override IEnumerable<FileTreeItem> ListChildren(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode folder)
            {
                switch (folder?.Kind)
                {
                    case null:
                        return GetKnackTables(owner, executionOptions).Select(t => new FileTreeItem(t.CollectionTitle, true, TableTypeName) { Id = t.CollectionTable, Tag = t });

                    case TableTypeName:
                        return folder.Item.Tag is KnackTable collection ? ListRecordItems(owner, executionOptions, collection) : Array.Empty<FileTreeItem>();

                    case RecordTypeName:
                        return folder.Item.Tag is Dictionary<string, KnackFileInfo> uploaded ? uploaded.Values.Select(value => CreateFileItem(folder, value)) : Array.Empty<FileTreeItem>();
                }

                return Array.Empty<FileTreeItem>();
            }

            public override byte[] ReadContent(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode file)
            {
                string url = (file.Item.Tag as KnackFileInfo)?.DataUrl;

                if (string.IsNullOrEmpty(url))
                {
                    throw new ValidationException(owner, executionOptions, "itgenknk063", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_knk063_msg_par1", "'{0}' cannot be read: Knack answered no download address for the file."), file.Path));
                }

                return Provider.DownloadFile(owner, executionOptions, url);
            }
        }

        /// <summary>
        /// An object table with file or image fields: its title, the table without and the table with the files' contents,
        /// the column that names a record, and its file fields.
        /// </summary>
        private sealed class KnackTable
        {
            public KnackTable(string collectionTitle, string collectionTable, string expandedTable, string nameColumn, List<KnackFileField> files)
            {
                CollectionTitle = collectionTitle;
                CollectionTable = collectionTable;
                ExpandedTable = expandedTable;
                NameColumn = nameColumn;
                Files = files;
            }

            public string CollectionTitle { get; }

            public string CollectionTable { get; }

            public string ExpandedTable { get; }

            public string NameColumn { get; }

            public List<KnackFileField> Files { get; }
        }

        /// <summary>
        /// A file or image field: its key, the filename, address and size columns of the table without contents, and
        /// the filename and content columns of the table with them.
        /// </summary>
        private sealed class KnackFileField
        {
            public KnackFileField(string fieldKey, string filenamePath, string dataPath, string sizePath, string filenameColumn, string contentColumn)
            {
                FieldKey = fieldKey;
                FilenamePath = filenamePath;
                DataPath = dataPath;
                SizePath = sizePath;
                FilenameColumn = filenameColumn;
                ContentColumn = contentColumn;
            }

            public string FieldKey { get; }

            public string FilenamePath { get; }

            public string DataPath { get; }

            public string SizePath { get; }

            public string FilenameColumn { get; }

            public string ContentColumn { get; }
        }

        /// <summary>
        /// The file a record holds in a field: its name, download address and size; its version is its address, which
        /// changes with the file.
        /// </summary>
        private sealed class KnackFileInfo
        {
            public KnackFileInfo(KnackFileField mapping, string name, string dataUrl, long size)
            {
                Mapping = mapping;
                Name = name;
                DataUrl = dataUrl;
                Size = size;
            }

            public KnackFileField Mapping { get; }

            public string Name { get; }

            public string DataUrl { get; }

            public long Size { get; }

            public string Version => DataUrl;
        }
    }
}

namespace Draritix.Data.Providers.GrippCrm
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Draritix.Basics;
    using Draritix.Data.Providers.FileManagement;
    using Draritix.Data.Providers.OData;

    /// <summary>
    /// The types the provider's callers use and no file declares, written from those callers.
    /// </summary>
    public partial class GrippCrmProvider
    {
        /// <summary>
        /// A field Gripp CRM returns, as GrippCrmFiscalYearFieldItems lists them under the names it gives (C the column,
        /// N the name in the answer, Y the data type, S, A and D as the list sets them).
        /// </summary>
        public sealed class FieldItem
        {
            public string C { get; set; }

            public string N { get; set; }

            public int S { get; set; }

            public bool A { get; set; }

            public bool D { get; set; }

            public string Y { get; set; }
        }

        /// <summary>
        /// The file tree, made on its first use.
        /// </summary>
        private FileManagementTree cachedTree;

        /// <summary>
        /// The rows of one JSON token of an answer (one result of a batch, or a result without rows) as the base reads
        /// the rows of a token.
        /// </summary>
        private IEnumerable<NamedArray> EnumerateNamedArrays(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string basePath, List<JsonWalkInfo> allFieldTypes, JsonValueRef token, NamedArrayPool namedArrayPool, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, string partitionCode, string url, string fullQualifiedNameOverrule)
            => ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, basePath, allFieldTypes, token, partitionCode, url, fullQualifiedNameOverrule, namedArrayPool).Select(row => row.Item1);

        /// <summary>
        /// Links a table of an array to the table it is nested in: its column of the parent's id refers to that id.
        /// </summary>
        private static void AddIdField(GrippCrmObjectDefinition childEntity, GrippCrmObjectDefinition parentEntity, string childColumnName, string parentColumnName)
        {
            ForeignKeyDefinition foreignKey = new ForeignKeyDefinition(childEntity.TableName + "_" + childColumnName + "_fk", new[] { childColumnName }, parentEntity.SchemaName, parentEntity.TableName, new[] { parentColumnName }, KeyGuarantee.Declared);

            childEntity.ForeignKeys = (childEntity.ForeignKeys ?? Array.Empty<ForeignKeyDefinition>()).Append(foreignKey).ToArray();
        }

        private sealed partial class GrippCrmFileTree
        {
            /// <summary>
            /// The table of the contents of the files (the object that IsFileContents reads).
            /// </summary>
            private const string FileContentsEndpoint = "FileContents";

            /// <summary>
            /// The table of the files. No file registers the tables of Gripp CRM: the name is that of the files' table
            /// the attachment tables (CompanyFiles ...) link to.
            /// </summary>
            private const string FilesEntity = "Files";

            /// <summary>
            /// The column of an attachment table holding the id of its record (parent_ and the record's id, as
            /// CreateParentIdColumn names it).
            /// </summary>
            private const string ParentIdColumn = "parent_id";

            /// <summary>
            /// The kind of a file of the tree.
            /// </summary>
            private const string FileItemKind = "File";

            private readonly GrippCrmProvider provider;

            /// <summary>
            /// The record folders each file was listed in, by the file's id.
            /// </summary>
            private readonly Dictionary<int, HashSet<string>> recordFolderPaths = new();

            public GrippCrmFileTree(GrippCrmProvider provider)
                : base(provider, "Gripp CRM")
                => this.provider = provider;

            /// <summary>
            /// A kind of record holding files: its folder, its table, the pseudo-column of its link and the tables of its
            /// files.
            /// </summary>
            private sealed record FileOwnerKind(string Folder, string Table, string Link, string[] Attachments);
        }
    }
}

namespace Draritix.Data.Providers.GrippCrm.Request
{
    /// <summary>
    /// A request of a body sent to Gripp CRM (Get); the body is a list of them.
    /// </summary>
    public interface IRequest
    {
    }

    /// <summary>
    /// A parameter of a request (FilterParams, PagingAndOrdering).
    /// </summary>
    public interface IParam
    {
    }
}

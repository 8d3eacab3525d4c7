using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.FileManagement
{
    /// <summary>
    /// Data adapter which exposes the files of a platform as a file tree.
    /// A platform is not required to store actual files:
    /// pages and attachments are stored how they suit the platform.
    /// </summary>
    public abstract class FileTreeSource
    {
        private readonly GenericProvider _provider;

        private readonly string _platformName;

        /// <summary>
        /// Lists the items within a folder of the file tree.
        /// </summary>
        /// <param name="owner">Draritix framework wrappers etc.; not to be used outside of calls.</param>
        /// <param name="executionOptions">Object which can be used to check whether the SQL statement was terminated by the user.</param>
        /// <param name="folder">Folder to list the items of.</param>
        /// <returns>The descriptions of the items within the folder.</returns>
        public abstract IEnumerable<FileTreeItem> ListChildren(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder);

        /// <summary>
        /// Reads the content of a file in the file tree.
        /// </summary>
        /// <param name="owner">Draritix framework wrappers etc.; not to be used outside of calls.</param>
        /// <param name="executionOptions">Object which can be used to check whether the SQL statement was terminated by the user.</param>
        /// <param name="file">File to read the content of.</param>
        /// <returns>The content of the file.</returns>
        public abstract byte[] ReadContent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode file);

        /// <summary>
        /// Creates an instance of the data adapter for a currently open provider
        /// and an open Draritix SQL-connection.
        /// </summary>
        /// <param name="provider">Currently open provider retrieved from the Draritix SQL-connection.</param>
        /// <param name="platformName">Name of the platform, completing 'The files of' and such.</param>
        protected FileTreeSource(GenericProvider provider, string platformName)
        {
            _provider     = provider;
            _platformName = platformName;
        }

        /// <summary>
        /// Currently open provider retrieved from the Draritix SQL-connection.
        /// </summary>
        public GenericProvider Provider => _provider;

        /// <summary>
        /// Name of the platform.
        /// </summary>
        public string PlatformName => _platformName;

        /// <summary>
        /// Whether the platform allows the files to be changed. A data adapter
        /// which changes the files overrides it and the members below.
        /// </summary>
        public virtual bool IsReadOnly => true;

        /// <summary>
        /// Largest size of a file the platform allows.
        /// </summary>
        public virtual long MaximumFileBytes => 104857600;

        /// <summary>
        /// How long the change of a folder waits before the folder is listed again.
        /// </summary>
        public virtual TimeSpan ChangeInterval => TimeSpan.FromMinutes(5);

        /// <summary>
        /// Number of folders of a kind of folder with <see cref="FileTreeProviderFeatures.Polled" /> to
        /// determine the changes of per listing.
        /// </summary>
        public virtual int ChangeFolderLimit => 20;

        /// <summary>
        /// Number of concurrent reads of the lane of the platform, transfers of the
        /// files included.
        /// </summary>
        public virtual int MaximumConcurrentReads => 1;

        /// <summary>
        /// Longest a listing can take until the sizes of the files which could not be read
        /// within the budget are reported as unknown.
        /// </summary>
        public virtual TimeSpan SizeListingBudget => TimeSpan.FromSeconds(30);

        /// <summary>
        /// How long a file of which the content could not be read is reported from its
        /// record alone, before reading its content is tried again at the most.
        /// </summary>
        public virtual TimeSpan UnreadableRetryInterval => TimeSpan.FromHours(1);

        /// <summary>
        /// Whether the changes of a folder are determined by polling. A folder with more
        /// than 500 entries is only polled when it holds at least one file.
        /// </summary>
        public virtual bool IsPolled(FileTreeNode folder, IReadOnlyList<FileManagementEntry> entries)
        {
            // A folder of 500 entries is always polled. One of 501 subfolders and no files is not,
            // and a single file among the 501 makes it polled again.
            if (entries.Count <= 500)
            {
                return true;
            }

            return entries.Any(c => !c.IsFolder);
        }

        /// <summary>
        /// What makes a file changeable, or null when the files cannot be changed at all.
        /// </summary>
        public virtual string ChangeableDescription => null;

        /// <summary>
        /// Creates a folder in the file tree.
        /// </summary>
        /// <param name="owner">Draritix framework wrappers etc.; not to be used outside of calls.</param>
        /// <param name="executionOptions">Object which can be used to check whether the SQL statement was terminated by the user.</param>
        /// <param name="parent">Folder in which the folder is created.</param>
        /// <param name="name">Name of the folder.</param>
        /// <param name="path">Path of the folder, for messages.</param>
        /// <returns>The description of the created folder.</returns>
        public virtual FileTreeItem CreateFolder(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode parent,
            string name,
            string path)
        {
            // The base change members build the error with NotChangeable and throw it here, so an
            // adapter that only reads overrides none of them.
            throw NotChangeable(owner, executionOptions, path);
        }

        /// <summary>
        /// Writes the content of a file in the file tree, creating the file or
        /// replacing its content.
        /// </summary>
        /// <param name="owner">Draritix framework wrappers etc.; not to be used outside of calls.</param>
        /// <param name="executionOptions">Object which can be used to check whether the SQL statement was terminated by the user.</param>
        /// <param name="parent">Folder in which the file is.</param>
        /// <param name="name">Name of the file.</param>
        /// <param name="existing">
        /// File being replaced, or null when the file does not exist yet.
        /// </param>
        /// <param name="content">Content of the file.</param>
        /// <param name="path">Path of the file, for messages.</param>
        /// <returns>The description of the written file.</returns>
        public virtual FileTreeItem WriteFile(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode parent,
            string name,
            FileTreeNode existing,
            byte[] content,
            string path)
        {
            throw NotChangeable(owner, executionOptions, path);
        }

        /// <summary>
        /// Deletes a file or a folder in the file tree.
        /// </summary>
        /// <param name="owner">Draritix framework wrappers etc.; not to be used outside of calls.</param>
        /// <param name="executionOptions">Object which can be used to check whether the SQL statement was terminated by the user.</param>
        /// <param name="node">File or folder to delete.</param>
        public virtual void Delete(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode node)
        {
            throw NotChangeable(owner, executionOptions, node.Path);
        }

        /// <summary>
        /// Moves an item to another folder under another name.
        /// </summary>
        /// <returns>The description of the moved item; null when the item cannot be moved.</returns>
        public virtual FileTreeItem Move(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode node,
            FileTreeNode targetParent,
            string targetName,
            string targetPath)
        {
            // Unlike the other change members, the base returns null here instead of throwing,
            // meaning the item cannot be moved.
            return null;
        }

        /// <summary>
        /// Folders of a kind with <see cref="FileTreeProviderFeatures.Polled" /> which changed
        /// on or after <paramref name="sinceUtc" />, together with the moment the platform was
        /// asked, or null when the platform does not store the time of change of such a
        /// folder and the tree rather has to be browsed.
        /// </summary>
        /// <param name="owner">Draritix framework wrappers etc.; not to be used outside of calls.</param>
        /// <param name="executionOptions">Object which can be used to check whether the SQL statement was terminated by the user.</param>
        /// <param name="sinceUtc">Oldest moment of the change to return the folders of.</param>
        /// <param name="listedFolders">Folders which were listed since the platform was asked the last time.</param>
        /// <returns>The changed folders of a kind; null when unavailable.</returns>
        public virtual (IReadOnlyCollection<string> Paths, DateTime AskedUtc)? GetChangedFolders(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DateTime sinceUtc,
            IReadOnlyList<FileTreeNode> listedFolders)
        {
            // Null tells the caller to browse the tree for changes instead.
            return null;
        }

        /// <summary>
        /// A web address from which the item is opened in its natural form in the platform,
        /// or null when the platform does not store such an address.
        /// </summary>
        public virtual string GetWebAddress(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode node)
        {
            return null;
        }

        /// <summary>
        /// Creates the error which states that the files cannot be changed.
        /// </summary>
        /// <param name="owner">Draritix framework wrappers etc.; not to be used outside of calls.</param>
        /// <param name="executionOptions">Object which can be used to check whether the SQL statement was terminated by the user.</param>
        /// <param name="path">Path of the item, for the message.</param>
        public ValidationException NotChangeable(GlobalState owner, ExecutionOptions executionOptions, string path)
        {
            // With no description, a path a/b on a platform named X gives "'a/b' cannot be
            // changed: the files of X can only be read."
            var reason = ChangeableDescription == null
                ? $"the files of {PlatformName} can only be read."
                : ChangeableDescription;

            // The error is returned, not thrown, so callers decide where to throw it.
            return new ValidationException(owner, executionOptions, "itgenfmt001", $"'{path}' cannot be changed: {reason}");
        }

        /// <summary>
        /// Creates the error which states that an item is not present in the platform after
        /// it was changed.
        /// </summary>
        /// <param name="owner">Draritix framework wrappers etc.; not to be used outside of calls.</param>
        /// <param name="executionOptions">Object which can be used to check whether the SQL statement was terminated by the user.</param>
        /// <param name="path">Path of the item, for the message.</param>
        public ValidationException NotFoundAfterChange(GlobalState owner, ExecutionOptions executionOptions, string path)
        {
            return new ValidationException(
                owner,
                executionOptions,
                "itgenfmt002",
                $"'{path}' was not found in {PlatformName} after it was changed.");
        }

        /// <summary>
        /// Reads all partitions of the platform, ordered on their code.
        /// </summary>
        protected IReadOnlyList<Partition> GetPartitions(GlobalState owner, ExecutionOptions executionOptions)
        {
            var (actionResultStatus, partitions) = Provider.GetPartitionsCached(owner, executionOptions, null, true, true);

            // A failing status and a missing result are both reported as one error that carries
            // the status.
            if (!actionResultStatus.IsSuccessState() || partitions == null)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenfmt003",
                    $"The partitions of {PlatformName} could not be retrieved ({actionResultStatus}).");
            }

            // Codes are ordered ordinally, independent of the server culture, so "b", "A" and "B"
            // come out as "A", "B", "b".
            return partitions.Partitions.OrderBy(c => c.Code, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// Reads the result set of a table of the provider Draritix SQL-connection selected,
        /// with the columns in the order requested whereby only the rows the filters select
        /// are transported from the platform.
        /// </summary>
        /// <param name="owner">Draritix framework wrappers etc.; not to be used outside of calls.</param>
        /// <param name="executionOptions">Object which can be used to check whether the SQL statement was terminated by the user.</param>
        /// <param name="table">Name of the table, for messages.</param>
        /// <param name="columns">Columns to be read, which each platform names its own way.</param>
        /// <param name="partition">Partition to read the table of, or null for the currently selected partitions.</param>
        /// <param name="parameters">Parameters of the table, when the table is parameterised.</param>
        /// <param name="filters">Filters to apply on the table, column, operator and expected value.</param>
        /// <param name="selectColumns">Whether to select only the columns, or all columns of the table.</param>
        /// <param name="maximumRows">Largest number of rows of the result to read, or null for all of them.</param>
        /// <returns>The rows of the table, the values of each row in the order of <paramref name="columns" />.</returns>
        protected List<object[]> Fetch(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string table,
            IReadOnlyList<string> columns,
            string partition = null,
            IReadOnlyList<(string Column, object Value)> parameters = null,
            IReadOnlyList<(string Column, CompareOperator CompareOperator, object Value)> filters = null,
            bool selectColumns = true,
            long? maximumRows = null)
        {
            // An unknown table throws here, before any query is built or any partition is
            // selected.
            var entityFieldCollection = FieldsOf(owner, executionOptions, table);

            var queryObject = new QueryObject
            {
                MaximumNumberOfRows = maximumRows
            };

            // Reading only the requested columns transports only their values of the platform.

            if (selectColumns)
            {
                var selectFields = new DatabaseColumnList(columns.Count);

                foreach (var column in columns)
                {
                    selectFields.Add(entityFieldCollection[column]);
                }

                queryObject.SelectFields = selectFields;
            }

            // Null filters mean no filter at all.
            foreach (var (column, compareOperator, value) in filters ?? Array.Empty<(string Column, CompareOperator CompareOperator, object Value)>())
            {
                queryObject.AddFilter(owner, executionOptions, entityFieldCollection[column], compareOperator, value, null);
            }

            // Only a given partition changes the selection; with null, the partitions currently
            // selected apply. The selection is made right before the fetch that relies on it.
            SetPartition(owner, executionOptions, partition);

            var (actionResultStatus, resultSet, _) = Provider.Fetch(
                owner,
                executionOptions,
                null,
                entityFieldCollection,
                queryObject,
                AsParameters(owner, executionOptions, parameters),
                false,
                false,
                0,
                false);

            // A failed fetch throws instead of returning an empty list, so an empty list means the
            // platform returned no matching rows.
            if (!actionResultStatus.IsSuccessState() || resultSet == null)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenfmt004",
                    $"{PlatformName} returned no rows of {table}{(partition == null ? string.Empty : " for " + partition)} ({actionResultStatus}).");
            }

            // A negative position marks a column missing from the result set. That column is
            // returned as null in every row instead of raising an error.
            var positions = columns.Select(c => resultSet.Fields.GetPositionByColumnNameUnchecked(owner, executionOptions, c)).ToArray();

            // The row limit is also applied to the rows received, so at most maximumRows are
            // returned whatever the platform sends. Take takes an int, so a limit above
            // int.MaxValue is capped there.
            var rows = maximumRows == null
                ? resultSet.Data
                : resultSet.Data.Take((int)Math.Min(maximumRows.Value, int.MaxValue));

            return rows
                .Select(c => positions.Select(d => d < 0 ? null : (object)c[d]).ToArray())
                .ToList();
        }

        /// <summary>
        /// Creates a row in a table of the provider Draritix SQL-connection selected, the
        /// columns set to the values given with the rest generated by the platform, and
        /// returns the column values the platform filled in when it returns any.
        /// </summary>
        /// <returns>The values the platform returned; null when it returned none.</returns>
        protected InsertResponse Insert(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string table,
            string partition,
            IReadOnlyList<(string Column, object Value)> values)
        {
            var entityFieldCollection = FieldsOf(owner, executionOptions, table);

            SetPartition(owner, executionOptions, partition);

            // Null values become an empty parameter list, so Provider.Insert is always passed a
            // list.
            var (actionResultStatus, insertResponse) = Provider.Insert(
                owner,
                executionOptions,
                null,
                entityFieldCollection,
                AsParameters(owner, executionOptions, values) ?? new ParameterList(),
                partition,
                null,
                null);

            // An insert has no row count, so success counts as one changed row and failure raises
            // the no-row error. Success also forgets the cached responses.
            EnsureChanged(owner, executionOptions, actionResultStatus.IsSuccessState() ? 1 : 0, table, partition);

            return insertResponse;
        }

        /// <summary>
        /// Changes the rows of a table of the provider Draritix SQL-connection selected
        /// which match the filters.
        /// </summary>
        protected void Update(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string table,
            string partition,
            IReadOnlyList<(string Column, CompareOperator CompareOperator, object Value)> filters,
            IReadOnlyList<(string Column, object Value)> values)
        {
            var entityFieldCollection = FieldsOf(owner, executionOptions, table);

            var queryObject = NewQuery(owner, executionOptions, entityFieldCollection, filters);

            SetPartition(owner, executionOptions, partition);

            var rowsChanged = Provider.Update(
                owner,
                executionOptions,
                null,
                entityFieldCollection,
                queryObject,
                AsParameters(owner, executionOptions, values) ?? new ParameterList(),
                null).Item2;

            // Zero matched rows is an error, so an update that finds nothing throws instead of
            // passing silently.
            EnsureChanged(owner, executionOptions, rowsChanged, table, partition);
        }

        /// <summary>
        /// Deletes the rows of a table of the provider Draritix SQL-connection selected
        /// which match the filters.
        /// </summary>
        protected void Delete(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string table,
            string partition,
            IReadOnlyList<(string Column, CompareOperator CompareOperator, object Value)> filters)
        {
            var entityFieldCollection = FieldsOf(owner, executionOptions, table);

            var queryObject = NewQuery(owner, executionOptions, entityFieldCollection, filters);

            SetPartition(owner, executionOptions, partition);

            var rowsChanged = Provider.Delete(
                owner,
                executionOptions,
                null,
                entityFieldCollection,
                queryObject).Item2;

            // Likewise, a delete of rows that are already gone throws.
            EnsureChanged(owner, executionOptions, rowsChanged, table, partition);
        }

        /// <summary>
        /// Forgets the responses cached in memory, so the next read retrieves them from
        /// the platform again.
        /// </summary>
        public void ForgetCachedResponses(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This is called after every successful change, so later reads see the change instead
            // of a cached response.
            Provider.HttpFetchAndCacheStatistics.ResetHttpMemoryCache(owner, executionOptions);
        }

        /// <summary>
        /// Moment which a date of a platform expresses, in universal time.
        /// </summary>
        public static DateTime ToUtc(object value)
        {
            // A string with a Z suffix parses as UTC, one with an offset as local time, and one
            // with neither as unspecified.
            DateTime? candidate = value switch
            {
                DateTime c   => c,
                DateTimeOffset c => c.UtcDateTime,
                string c when DateTime.TryParse(c, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var d) => d,
                _ => null
            };

            if (candidate == null)
            {
                // Other types, such as numbers, and unparsable strings give MinValue, the value
                // FileTreeItem treats as unknown.
                return DateTime.MinValue;
            }

            // Unspecified values are taken as server local time, so the result depends on the
            // server time zone. On a server at UTC+2, 12:00 becomes 10:00 UTC.
            return candidate.Value.Kind == DateTimeKind.Utc
                ? candidate.Value
                : DateTime.SpecifyKind(candidate.Value, DateTimeKind.Local).ToUniversalTime();
        }

        /// <summary>
        /// Size which an integer of a platform expresses, zero when unknown.
        /// </summary>
        public static long ToSize(object value)
        {
            // Strings must be whole numbers, so "12.5" gives 0. Other values go through
            // Convert.ToInt64, which rounds half to even (2.5 to 2, 3.5 to 4) and throws for
            // values it cannot convert, such as DBNull.
            return value switch
            {
                null     => 0,
                string c => long.TryParse(c, NumberStyles.Integer, CultureInfo.InvariantCulture, out var size) ? size : 0,
                _        => Convert.ToInt64(value, CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Text which a value of a platform expresses, rendered independent of the culture
        /// of the server.
        /// </summary>
        public static string ToText(object value)
        {
            // Numbers and dates use the invariant culture, so 1234.5 becomes "1234.5" even on a
            // server that writes a decimal comma.
            return value switch
            {
                null                             => null,
                string c                         => c,
                IFormattable c                   => c.ToString(null, CultureInfo.InvariantCulture),
                _                                => value.ToString()
            };
        }

        private EntityFieldCollection FieldsOf(GlobalState owner, ExecutionOptions executionOptions, string table)
        {
            // An unknown table raises a DraritixSystemException, unlike the ValidationException of
            // the other errors here.
            var objectDefinition = Provider.GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, table);

            if (objectDefinition == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenfmt005",
                    $"The table '{table}' is not known to this connection to {PlatformName}.");
            }

            // The field metadata is loaded first when the definition has none, before the field
            // collection is built from the definition.
            if (objectDefinition.GetFields(owner, executionOptions, null).Count == 0)
            {
                Provider.GetObjectMetadata(owner, executionOptions, null, objectDefinition.GetFullQualifiedName(owner, executionOptions, null), true);
            }

            return new DynamicEntityFieldCollection(owner, executionOptions, null, objectDefinition);
        }

        private void SetPartition(GlobalState owner, ExecutionOptions executionOptions, string partition)
        {
            if (partition != null)
            {
                // Exactly one partition is selected.
                Provider.SetSelectedPartitions(owner, executionOptions, null, SetPartitionMode.SpecificList, new[] { partition });
            }
        }

        private void EnsureChanged(GlobalState owner, ExecutionOptions executionOptions, long rowsChanged, string table, string partition)
        {
            // Zero or a negative count raises the error. The cached responses are forgotten only
            // after a change succeeded.
            if (rowsChanged <= 0)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenfmt006",
                    $"{PlatformName} changed no row of {table}{(partition == null ? string.Empty : " in " + partition)}.");
            }

            ForgetCachedResponses(owner, executionOptions);
        }

        private static QueryObject NewQuery(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection entityFieldCollection,
            IReadOnlyList<(string Column, CompareOperator CompareOperator, object Value)> filters)
        {
            var queryObject = new QueryObject();

            // Unlike Fetch, null filters are not accepted here. An empty list adds no filter, so
            // the update or delete is sent without any filter.
            foreach (var (column, compareOperator, value) in filters)
            {
                queryObject.AddFilter(owner, executionOptions, entityFieldCollection[column], compareOperator, value, null);
            }

            return queryObject;
        }

        private static ParameterList AsParameters(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IReadOnlyList<(string Column, object Value)> values)
        {
            // Null gives null. Fetch passes it on as no parameters, while Insert and Update
            // substitute an empty list.
            if (values == null)
            {
                return null;
            }

            var parameterList = new ParameterList();

            foreach (var (column, value) in values)
            {
                parameterList.Add(
                    owner,
                    executionOptions,
                    column,
                    AsInternalDataType(value),
                    value,
                    null,
                    false,
                    false);
            }

            return parameterList;
        }

        private static string AsInternalDataType(object value)
        {
            // Types not listed, null included, are declared as "string", so a float or a short is
            // passed with the string type while int and long keep their own.
            return value switch
            {
                byte[]   => "byte[]",
                bool     => "boolean",
                int      => "int32",
                long     => "int64",
                Guid     => "guid",
                DateTime => "datetime",
                decimal  => "decimal",
                double   => "double",
                _        => "string"
            };
        }
    }
}

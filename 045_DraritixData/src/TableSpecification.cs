/*
 * Holds the description of one database table (names, primary key field, columns, indexes, foreign
 * keys and check constraints) and converts it to and from other forms for a data provider.
 * GetObjectDefinition turns the column list into an ObjectDefinition with positioned fields, and
 * FromObjectDefinition builds a specification back from one. Check validates names and
 * cross-references, throwing at the first problem and ending with the foreign key and check
 * constraint rules. AddIndexes appends indexes to the shared Indexes list based on sample
 * statistics. The fingerprint members serialize the content into tagged text and checksum it for
 * change detection, while naming helpers derive constraint, sequence and prefix names within
 * length limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Newtonsoft.Json.Linq;


namespace Draritix.Data
{
    /// <summary>
    /// Table specification for use with a data provider.
    /// </summary>
    public class TableSpecification
    {
        /// <summary>
        /// Suffix primary key constraint with this surrogate.
        /// </summary>
        private const string SURROGATE_PRIMARY_KEY_CONSTRAINT = "_pk";

        /// <summary>
        /// Suffix sequence with this surrogate.
        /// </summary>
        private const string SURROGATE_SEQUENCE = "_seq";

        /// <summary>
        /// Replace removed parts of strings by this token length at minimum.
        /// </summary>
        private const int MINIMUM_REPLACE_REMOVED_STRING = 10;

        /// <summary>
        /// Substitute removed parts of strings by this token length at minimum.
        /// </summary>
        private const int MINIMUM_SUBSITUTE_REMOVED_STRING = 10;

        /// <summary>
        /// Name of the table (as used in client and query).
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Name of the table within the application.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Name of the application.
        /// </summary>
        public string ApplicationCode { get; set; }

        /// <summary>
        /// The primary key field name, typically _ORA_ROWSTAMP.
        /// </summary>
        public string PrimaryKeyFieldName { get; set; }

        /// <summary>
        /// The primary key field .NET data type, typically integer.
        /// </summary>
        public string PrimaryKeyFieldDotnetDataType { get; set; } = DotnetDataType.Decimal;

        /// <summary>
        /// The primary key field precision, typically 15.
        /// </summary>
        public short? PrimaryKeyFieldPrecision { get; set; } = 15;

        /// <summary>
        /// The primary key field scale, typically 0.
        /// </summary>
        public short? PrimaryKeyFieldScale { get; set; } = 0;

        /// <summary>
        /// Documentation on this table.
        /// Normally obtained from the source or an abstraction thereof.
        /// </summary>
        public string Documentation { get; set; }

        /// <summary>
        /// The context of the table, used for context setting.
        /// </summary>
        public string Context { get; set; }

        /// <summary>
        /// Columns, initially empty.
        /// </summary>
        public List<ColumnSpecification> Columns { get; private set; }

        /// <summary>
        /// Indexes, initially empty.
        /// </summary>
        public List<IndexSpecification> Indexes { get; private set; }

        /// <summary>
        /// Foreign keys, initially empty.
        /// </summary>
        public List<ForeignKeySpecification> ForeignKeys { get; private set; }

        /// <summary>
        /// Check constraints, initially empty.
        /// </summary>
        public List<CheckConstraintSpecification> CheckConstraints { get; private set; }

        /// <summary>
        /// The name of the primary key constraint of a data model, or null for the database's own name.
        /// </summary>
        public string PrimaryKeyName { get; set; }

        /// <summary>
        /// The columns of the primary key of a data model, in their order.
        /// </summary>
        public List<string> PrimaryKeyColumns { get; } = new List<string>();

        /// <summary>
        /// The unique keys of a data model, besides the primary key.
        /// </summary>
        public List<UniqueKeySpecification> UniqueKeys { get; } = new List<UniqueKeySpecification>();

        /// <summary>
        /// The partitioning of a data model's table, or null.
        /// </summary>
        public PartitioningSpecification Partitioning { get; set; }

        /// <summary>
        /// The reference rows of a data model's table, or null.
        /// </summary>
        public TableRowsSpecification Rows { get; set; }

        /// <summary>
        /// Text representation of the specification with counts.
        /// </summary>
        /// <returns>Text.</returns>
        public override string ToString()
        {
            // Builds the parenthesized detail part first so the table name can be put in front of
            // it afterwards. Application, alias and context appear only when non-empty, each
            // passed to AppendSeparated with ", " as separator.
            StringBuilder men = new StringBuilder(128);

            if (!String.IsNullOrEmpty(ApplicationCode))
            {
                men.AppendSeparated($"application ", ", ");
                men.Append(ApplicationCode);
            }

            if (!String.IsNullOrEmpty(Code))
            {
                men.AppendSeparated($"alias ", ", ");
                men.Append(Code);
            }

            if (!String.IsNullOrEmpty(Context))
            {
                men.AppendSeparated($"context ", ", ");
                men.Append(Context);
            }

            // Column and index counts are always written, even when zero, whereas foreign keys and
            // check constraints below only appear when at least one exists.
            men.AppendSeparated(Columns.Count, ", ");
            men.Append(" columns");

            men.AppendSeparated(Indexes.Count, ", ");
            men.Append(" indexes");

            // Skipping empty foreign key and check constraint counts keeps the text short for
            // plain tables.
            if (ForeignKeys.Count > 0)
            {
                men.AppendSeparated(ForeignKeys.Count, ", ");
                men.Append(" foreign keys");
            }

            if (CheckConstraints.Count > 0)
            {
                men.AppendSeparated(CheckConstraints.Count, ", ");
                men.Append(" check constraints");
            }

            // A second builder wraps the details as Name followed by the parenthesized text; with
            // a null Name, Append adds nothing and the text starts with " (".
            StringBuilder meo = new StringBuilder(128);

            meo.Append(Name);
            meo.Append(" (");
            meo.Append(men);
            meo.Append(")");

            return meo.ToString();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="applicationCode">Name of the application.</param>
        /// <param name="name">Name.</param>
        /// <param name="code">Name within the application.</param>
        /// <param name="columns">Columns.</param>
        /// <param name="indexes">Indexes.</param>
        /// <param name="primaryKeyFieldName">The primary key field name, typically _ORA_ROWSTAMP.</param>
        /// <param name="primaryKeyFieldDotnetDataType">The primary key field .NET data type, typically integer.</param>
        /// <param name="primaryKeyFieldPrecision">The primary key field precision, typically 15.</param>
        /// <param name="primaryKeyFieldScale">The primary key field scale, typically 0.</param>
        /// <param name="documentation">Textual documentation on this table.</param>
        /// <param name="context">The context of the table, used for context management.</param>
        public TableSpecification(string applicationCode, string name, string code, IEnumerable<ColumnSpecification> columns, IEnumerable<IndexSpecification> indexes, string primaryKeyFieldName, string primaryKeyFieldDotnetDataType, short? primaryKeyFieldPrecision = null, short? primaryKeyFieldScale = null, string documentation = null, string context = null)
        {
            // Name, Code and ApplicationCode are stored as given, including null or empty values;
            // the naming helpers below fall back between them depending on which are filled.
            this.Name = name;
            this.Code = code;
            this.ApplicationCode = applicationCode;

            // The incoming sequences are copied into new lists, so a lazy enumerable (such as the
            // one FromObjectDefinition builds) is enumerated once, here, and later changes to the
            // caller's collection do not reach this table. Null gives an empty list, so Columns
            // and Indexes are never null after construction.
            Columns = columns != null ? new List<ColumnSpecification>(columns) : new List<ColumnSpecification>();
            Indexes = indexes != null ? new List<IndexSpecification>(indexes) : new List<IndexSpecification>();

            // Foreign keys and check constraints cannot be passed in; callers fill these lists
            // after construction, and Check and the fingerprint read them from there.
            ForeignKeys = new List<ForeignKeySpecification>();
            CheckConstraints = new List<CheckConstraintSpecification>();

            this.PrimaryKeyFieldName = primaryKeyFieldName;
            // Type, precision and scale are assigned unconditionally, so a null argument replaces
            // the property initializers (Decimal, 15 and 0); FromObjectDefinition, for instance,
            // leaves precision and scale null.
            this.PrimaryKeyFieldDotnetDataType = primaryKeyFieldDotnetDataType;
            this.PrimaryKeyFieldPrecision = primaryKeyFieldPrecision;
            this.PrimaryKeyFieldScale = primaryKeyFieldScale;

            this.Documentation = documentation;

            this.Context = context;
        }

        /// <summary>
        /// Interpreting this table specification, generate an object definition instead.
        /// </summary>
        /// <param name="owner">Global communication database.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <param name="includeWithDefaultRule">If columns with defaults must also be included.</param>
        public ObjectDefinition GetObjectDefinition(GlobalState owner, ExecutionOptions executionOptions, bool includeWithDefaultRule)
        {
            // The object definition is named after Name in several positions and gets Code as its
            // short name; the latency and throughput figures are the static defaults from
            // GenericProvider, not values measured for this table.
            ObjectDefinition objectDefinition = new ObjectDefinition(
                owner,
                executionOptions,
                null,
                null,
                Name,
                "table",
                null,
                Name,
                PrimaryKeyFieldName,
                null,
                Name,
                Name,
                null,
                null,
                null,

                null,

                true,
                true,
                true,
                true,

                shortName: Code,
                example: null,
                valid: null,
                isPartitionSpecific: false,
                labelList: null,

                staticAverageAccessLatencyMs: GenericProvider.STATIC_AVG_LATENCY_MS,
                staticAverageFullScanRowsPerMinute: GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                staticAveragePointQueryRowsPerMinute: GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                staticAverageWriteRowsPerMinute: GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                tableFunctionParameterList: null);

            // Position counts only the columns actually emitted, so when a column is skipped for
            // its default rule the following ones move up and positions stay contiguous from 0.
            // Example: columns a, b (with a default rule) and c with includeWithDefaultRule false
            // give a at 0 and c at 1.
            int fieldPosition = 0;

            // Records whether the primary key field came through as a real column; if not, a
            // synthetic field is appended after the loop.
            bool primaryKeyFound = false;

            // Sized to the full column count, an upper bound since columns with default rules may
            // be skipped.
            DatabaseColumnDefinitionCollection fields = new DatabaseColumnDefinitionCollection(Columns.Count);

            foreach (ColumnSpecification column in Columns)
            {
                // Columns with a non-empty DefaultRule are left out unless the caller asks for
                // them; columns without one are always included.
                if (includeWithDefaultRule || String.IsNullOrEmpty(column.DefaultRule))
                {
                    // Only a column whose name equals PrimaryKeyFieldName by plain ordinal string
                    // comparison is marked not user-changeable.
                    bool userChangeable = column.Name != PrimaryKeyFieldName;

                    string columnDatabaseDataType;
                    // An explicit database data type wins; otherwise it is derived in two steps,
                    // first from the textual .NET type name plus nullability to a runtime Type,
                    // then from that Type to the platform's database type.
                    if (!String.IsNullOrEmpty(column.DatabaseDataType))
                    {
                        columnDatabaseDataType = column.DatabaseDataType;
                    }
                    else
                    {
                        Type columnDotnetDataType = DotnetDataType.GetType(owner, executionOptions, column.DotnetDataType, column.Nullable);
                        columnDatabaseDataType = DatabaseDataType.GetDatabaseDataType(owner, executionOptions, columnDotnetDataType);
                    }

                    // Position uses post-increment, so the current count is stored and the counter
                    // then advances for the next emitted column.
                    DatabaseColumn databaseColumn = new DatabaseColumn(owner, executionOptions, column.Name)
                        {
                            DotnetDataType = column.DotnetDataType,
                            DatabaseDataType = columnDatabaseDataType,
                            MaximumLengthCharacters = column.MaximumLengthCharacters,
                            Nullable = column.Nullable,
                            Precision = column.Precision,
                            Scale = column.Scale,
                            Position = fieldPosition++,
                            UserChangeable = userChangeable,
                            DiscretionType = column.DiscretionType
                        };

                    // Documentation and example are only set when present, so empty strings leave
                    // the column's own defaults in place.
                    if (!String.IsNullOrEmpty(column.Documentation))
                    {
                        databaseColumn.SetDocumentation(owner, executionOptions, column.Documentation);
                    }

                    if (!String.IsNullOrEmpty(column.Example))
                    {
                        databaseColumn.SetExample(owner, executionOptions, column.Example);
                    }

                    // The field collection receives columns in table declaration order, matching
                    // the positions assigned above.
                    fields.Add(owner, executionOptions, databaseColumn);

                    // The primary key match here uses SqlUtility.ColumnNameComparer, unlike the
                    // plain comparison used for userChangeable above.
                    if (SqlUtility.ColumnNameComparer.Equals(column.Name, PrimaryKeyFieldName))
                    {
                        primaryKeyFound = true;
                    }
                }
            }

            // A synthetic key field is added when a primary key name is set but no included column
            // matched it, which also happens when the key column was skipped for its default rule.
            // It takes the table's primary key type, precision and scale, is not nullable, comes
            // last and gets no database data type.
            if (!String.IsNullOrEmpty(PrimaryKeyFieldName) &&
                !primaryKeyFound)
            {
                // The primary key was not defined as an actual table column, but as an additional attribute etc.
                DatabaseColumn databaseColumn = new DatabaseColumn(owner, executionOptions, PrimaryKeyFieldName)
                    {
                        DotnetDataType = PrimaryKeyFieldDotnetDataType,
                        MaximumLengthCharacters = null,
                        Nullable = false,
                        Precision = PrimaryKeyFieldPrecision,
                        Scale = PrimaryKeyFieldScale,
                        Position = fieldPosition++,
                        UserChangeable = false
                    };

                fields.Add(owner, executionOptions, databaseColumn);
            }

            // Fields are attached in one call, once the collection is complete.
            objectDefinition.SetFields(owner, executionOptions, fields);

            return objectDefinition;
        }

        /// <summary>
        /// Check this data definition.
        /// </summary>
        /// <param name="owner">Administration object.</param>
        /// <param name="executionOptions">Execution control options.</param>
        /// <param name="provider">Provider.</param>
        /// <exception cref="DraritixSystemException"></exception>
        /// <exception cref="DraritixSqlException"></exception>
        public void Check(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider)
        {
            // Checks run in a fixed order and each throws on its first failure, so a specification
            // with several problems reports only the earliest: missing name, duplicate column
            // names, duplicate index names, unknown index columns, non-indexable index columns,
            // then the foreign key and check constraint rules.
            if (String.IsNullOrEmpty(Name))
            {
                // Disable lines below when being prematurely optimized.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentsn001",
                    $"Table name missing.");
            }

            // Groups columns by name with default string equality, which is case-sensitive, and
            // keeps only names seen more than once, in "name: count" form. Example: columns id, id
            // and name give the single entry "id: 2", while ID and id are not counted as
            // duplicates.
            List<string> columnCount = Columns.GroupBy(e => e.Name)
                .Where(e => e.Count() > 1)
                .Select(e => $"{e.Key}: {e.Count()}")
                .ToList();

            if (columnCount.Any())
            {
                // Disable lines below when being prematurely optimized.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentsn002",
                    $"The table specification for '{Name}' contains duplicate column names: {StringifyFormat.JoinNull(", ", columnCount)}.");
            }

            // The same duplicate test for index names, again case-sensitive.
            List<string> indexCount = Indexes.GroupBy(e => e.Name)
                .Where(e => e.Count() > 1)
                .Select(e => $"{e.Key}: {e.Count()}")
                .ToList();

            if (indexCount.Any())
            {
                // Disable lines below when being prematurely optimized.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentsn003",
                    $"The table specification for '{Name}' contains duplicate index names: {StringifyFormat.JoinNull(", ", indexCount)}.");
            }

            {
                // Set of declared column names for fast membership tests against every column
                // listed in every index; lookups are case-sensitive.
                HashSet<string> hSet = new HashSet<string>(Columns.Select(e => e.Name));

                List<string> uniqueColumnsIndexNames = Indexes
                    .SelectMany(e => e.Columns)
                    .Where(e => !hSet.Contains(e))
                    .ToList();

                if (uniqueColumnsIndexNames.Any())
                {
                    // The known column names are handed to the similarity helper to suggest
                    // alternatives for each unknown name.
                    string[] knownColumns = Columns.Select(e => e.Name).ToArray();

                    StringBuilder unknownColumnsInIndexBuilder = new StringBuilder(256);
                    StringBuilder unknownColumnsSimilarityBuilder = new StringBuilder(256);

                    foreach (var unknownIndexColumnName in uniqueColumnsIndexNames)
                    {
                        // An empty result means no alternative was found, and that name then adds
                        // nothing to the hint text.
                        string similar = unknownIndexColumnName.GetSimilarAlternatives(owner, executionOptions, knownColumns);

                        if (!string.IsNullOrEmpty(similar))
                        {
                            // The first suggestion opens the hint with its heading; later ones are
                            // separated by commas.
                            if (unknownColumnsSimilarityBuilder.Length == 0)
                            {
                                unknownColumnsSimilarityBuilder.Append(
                                    $"Possible alternative column names: ");
                            }
                            else
                            {
                                unknownColumnsSimilarityBuilder.Append(
                                    $", ");
                            }

                            // With more than one unknown name, each suggestion is prefixed by the
                            // name it belongs to so the hint stays readable; with a single unknown
                            // name only the alternatives are shown. Example: unknown custid and
                            // ordr give a hint of the form "custid: ..., ordr: ...".
                            if (uniqueColumnsIndexNames.Count > 1)
                            {
                                unknownColumnsSimilarityBuilder.Append(
                                    unknownIndexColumnName);
                                unknownColumnsSimilarityBuilder.Append(
                                    $": ");
                            }

                            unknownColumnsSimilarityBuilder.Append(
                                similar);
                        }

                        // The main message lists each unknown column followed by the names of the
                        // indexes that use it in parentheses, for example custid (ix_orders_cust).
                        if (unknownColumnsInIndexBuilder.Length != 0)
                        {
                            unknownColumnsInIndexBuilder.Append(", ");
                        }

                        unknownColumnsInIndexBuilder.Append(unknownIndexColumnName);
                        unknownColumnsInIndexBuilder.Append(" (");

                        // Finds every index that references this unknown column, so a name used by
                        // several indexes lists all of them.
                        string indexNamesWithUnknownColumnName = StringifyFormat.JoinNull(", ", 
                            Indexes.Where(e => e.Columns.Contains(unknownIndexColumnName)).Select(e => e.Name)
                                .ToList());

                        unknownColumnsInIndexBuilder.Append(
                            indexNamesWithUnknownColumnName);

                        unknownColumnsInIndexBuilder.Append(")");
                    }

                    // The similarity text may be empty when no alternatives were found; it is
                    // passed as the exception's second text.
                    string unknownColumnsSimilarity = unknownColumnsSimilarityBuilder.ToString();

                    // Disable lines below when being prematurely optimized.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgentsn004",
                        $"The indexes of '{Name}' contain unknown column names: {unknownColumnsInIndexBuilder.ToString()}.",
                        unknownColumnsSimilarity
                    );
                }
            }

            // Only reached once every index column is a declared column. For each index, the
            // provider decides per column whether the platform can index it; the first index with
            // any such column raises an SQL exception whose translated message is filled with the
            // table name and the offending column names.
            foreach (var index in Indexes)
            {
                // Iterates Columns rather than the index's own list, so the reported names follow
                // table declaration order, not index order.
                IEnumerable<string> indexable = Columns
                    .Where(e => index.Columns.Contains(e.Name))
                    .Where(e => !provider.IsColumnIndexable(owner, executionOptions, e))
                    .Select(e => e.Name);

                if (indexable.Any())
                {
                    string indexableText = StringifyFormat.JoinNull(", ", indexable);

                    // Disable lines below when being prematurely optimized.
                    throw new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgentsn005",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tsn005_user_message_par2").FormatSafe(
                            Name,
                            indexableText));
                }
            }

            // The foreign key and check constraint rules run last, only after every column and
            // index check has passed.
            CheckForeignKeysAndCheckConstraints(owner, executionOptions);
        }

        private void CheckForeignKeysAndCheckConstraints(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Duplicate foreign key names and then duplicate check constraint names are rejected
            // first, in the same case-sensitive "name: count" form used for columns.
            List<string> foreignKeyCount = ForeignKeys.GroupBy(g => g.Name)
                .Where(j => j.Count() > 1)
                .Select(k => $"{k.Key}: {k.Count()}")
                .ToList();

            if (foreignKeyCount.Any())
            {
                // Disable lines below when being prematurely optimized.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentsn017",
                    $"The table specification for '{Name}' contains duplicate foreign key names: {StringifyFormat.JoinNull(", ", foreignKeyCount)}.");
            }

            List<string> checkConstraintCount = CheckConstraints.GroupBy(l => l.Name)
                .Where(p => p.Count() > 1)
                .Select(q => $"{q.Key}: {q.Count()}")
                .ToList();

            if (checkConstraintCount.Any())
            {
                // Disable lines below when being prematurely optimized.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentsn018",
                    $"The table specification for '{Name}' contains duplicate check constraint names: {StringifyFormat.JoinNull(", ", checkConstraintCount)}.");
            }

            // Check single specification per item.

            HashSet<string> knownColumnNames = new HashSet<string>(Columns.Select(r => r.Name));

            // Each foreign key must have a name, a referenced table and at least one column; then
            // its column count must equal its referenced column count, and each local column must
            // be declared in this table. The referenced columns are not checked against the other
            // table here.
            foreach (var foreignKey in ForeignKeys)
            {
                if (String.IsNullOrEmpty(foreignKey.Name) ||
                    String.IsNullOrEmpty(foreignKey.ReferencedTableName) ||
                    foreignKey.Columns.Count == 0)
                {
                    // Disable lines below when being prematurely optimized.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgentsn019",
                        $"The foreign key '{foreignKey.Name}' of '{Name}' needs a name, columns and a table to refer to.");
                }

                // Local columns pair up by position with referenced columns, so the counts must
                // match. Example: two local columns referring to one column of customers fail with
                // "2 column(s) which refer to 1 column(s)".
                if (foreignKey.Columns.Count != foreignKey.ReferencedColumns.Count)
                {
                    // Disable lines below when being prematurely optimized.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgentsn020",
                        $"The foreign key '{foreignKey.Name}' of '{Name}' has {foreignKey.Columns.Count:N0} column(s) which refer to {foreignKey.ReferencedColumns.Count:N0} column(s) of '{foreignKey.ReferencedTableName}'.",
                        $"Name as many referenced columns as columns.");
                }

                // Local column names are matched case-sensitively against the declared columns,
                // and the hint lists every known column name.
                List<string> unknownForeignKeyColumnName = foreignKey.Columns
                    .Where(s => !knownColumnNames.Contains(s))
                    .ToList();

                if (unknownForeignKeyColumnName.Any())
                {
                    // Disable lines below when being prematurely optimized.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgentsn021",
                        $"The foreign key '{foreignKey.Name}' of '{Name}' contains unknown column names: {StringifyFormat.JoinNull(", ", unknownForeignKeyColumnName)}.",
                        $"Possible column names: {StringifyFormat.JoinNull(", ", knownColumnNames)}.");
                }
            }

            foreach (var checkConstraint in CheckConstraints)
            {
                // A check constraint needs a name and an expression that is not only whitespace;
                // the expression itself is not parsed here.
                if (String.IsNullOrEmpty(checkConstraint.Name) ||
                    String.IsNullOrWhiteSpace(checkConstraint.Expression))
                {
                    // Disable lines below when being prematurely optimized.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgentsn022",
                        $"The check constraint '{checkConstraint.Name}' of '{Name}' needs a name and a condition.");
                }
            }
        }

        /// <summary>
        /// Fingerprinting on all table specification content for smart change detection.
        /// </summary>
        /// <returns>Fingerprint.</returns>
        public string FingerPrintWithColumnsAndIndexes
        {
            get
            {
                // All six parts are included, so a change to the names, primary key field,
                // columns, indexes, foreign keys or check constraints changes this fingerprint.
                return GetFingerPrint(true, true, true, true, true, true);
            }
        }

        /// <summary>
        /// Calculate the fingerprint, parameterized.
        /// </summary>
        /// <param name="includeApplicationCode">Include the application code?</param>
        /// <param name="includeName">Include the name?</param>
        /// <param name="includeCode">Include the code?</param>
        /// <param name="includePrimaryKeyFieldName">Include the primary key field name?</param>
        /// <param name="includeColumns">Include the columns?</param>
        /// <param name="includeIndexes">Include the indexes?</param>
        /// <returns>Fingerprint.</returns>
        private string GetFingerPrint(bool includeApplicationCode, bool includeName, bool includeCode, bool includePrimaryKeyFieldName, bool includeColumns, bool includeIndexes)
        {
            // Builds tagged text in which every included part is wrapped in its own markers; a
            // null value appends nothing and leaves an empty tag pair, so an empty part and an
            // omitted part give different text.
            StringBuilder men = new StringBuilder(128);

            men.Append("<table>");

            if (includeApplicationCode)
            {
                men.Append("<applicationcode>");
                men.Append(ApplicationCode);
                men.Append("</applicationcode>");
            }

            if (includeName)
            {
                men.Append("<name>");
                men.Append(Name);
                men.Append("</name>");
            }

            if (includeCode)
            {
                men.Append("<pre><code>");
                men.Append(Code);
                men.Append("</code></pre>");
            }

            if (includePrimaryKeyFieldName)
            {
                men.Append("<pk>");
                men.Append(PrimaryKeyFieldName);
                men.Append("</pk>");
            }

            if (includeColumns)
            {
                // Get sorted copy to avoid meddling with the original.
                List<ColumnSpecification> columns = new List<ColumnSpecification>(Columns);
                // Sorting by name makes the fingerprint independent of declaration order: columns
                // b, a and a, b give the same text. Columns and indexes use the default
                // culture-aware string comparer, while foreign keys and checks below use ordinal
                // ordering.
                columns.Sort((n, o) => Comparer<string>.Default.Compare(n.Name, o.Name));

                men.Append("<columns>");
                // Each column contributes its own FingerPrint, and the results are joined with
                // commas.
                men.Append(StringifyFormat.JoinNull(",", columns.Select(p => p.FingerPrint)));
                men.Append("</columns>");
            }

            if (includeIndexes)
            {
                // Get sorted copy to avoid meddling with the original.
                List<IndexSpecification> indexes = new List<IndexSpecification>(Indexes);
                // Indexes get the same treatment: a sorted copy, so the Indexes list keeps its
                // order.
                indexes.Sort((q, r) => Comparer<string>.Default.Compare(q.Name, r.Name));

                men.Append("<indexes>");
                men.Append(StringifyFormat.JoinNull(",", indexes.Select(s => s.FingerPrint)));
                men.Append("</indexes>");

                // Foreign keys and check constraints fall under the index flag, so
                // FingerPrintWithColumns leaves them out too. An empty list writes no tag at all,
                // so a table without them gives the same text as if these parts did not exist.
                if (ForeignKeys.Count > 0)
                {
                    men.Append("<foreignkeys>");

                    // OrderBy yields a new sequence, so ForeignKeys and CheckConstraints keep
                    // their order as well.
                    men.Append(
                        StringifyFormat.JoinNull(",",
                            ForeignKeys.OrderBy(t => t.Name, StringComparer.Ordinal).Select(u => u.FingerPrint)));

                    men.Append("</foreignkeys>");
                }

                if (CheckConstraints.Count > 0)
                {
                    men.Append("<checks>");
                    men.Append(
                        StringifyFormat.JoinNull(",",
                            CheckConstraints.OrderBy(v => v.Name, StringComparer.Ordinal).Select(w => w.FingerPrint)));
                    men.Append("</checks>");
                }
            }

            men.Append("</table>");

            return men.ToString();
        }

        /// <summary>
        /// Fingerprinting on the columns for smart change detection.
        /// </summary>
        /// <returns>Fingerprint.</returns>
        public string FingerPrintWithColumns
        {
            get
            {
                // Leaves out indexes, foreign keys and check constraints, so only changes to the
                // names, primary key field or columns alter this fingerprint.
                return GetFingerPrint(true, true, true, true, true, false);
            }
        }

        /// <summary>
        /// Provides an identification fingerprint of this table specification.
        /// </summary>
        /// <param name="owner">Global communication database.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <returns>Checksum in string notation.</returns>
        public string GetFingerPrintWithColumnsAndIndexesMd5(
            GlobalState owner, ExecutionOptions executionOptions)
        {
            // The tagged text is reduced to a checksum and lowercased, giving a fixed-case string
            // that can be compared directly with a stored fingerprint.
            string fingerPrint = Encryption.DetermineChecksum(owner, executionOptions, FingerPrintWithColumnsAndIndexes).ToLower();

            return fingerPrint;
        }

        /// <summary>
        /// Provides an identification fingerprint of the columns of this table specification.
        /// </summary>
        /// <param name="owner">Global communication database.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <returns>Checksum in string notation.</returns>
        public string GetFingerPrintWithColumnsMd5(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The same reduction as above, but over the columns-only text.
            string fingerPrint = Encryption.DetermineChecksum(owner, executionOptions, FingerPrintWithColumns).ToLower();

            return fingerPrint;
        }

        /// <summary>
        /// Preferred name of the primary key constraint.
        /// </summary>
        /// <param name="maxLength">Longest length for the constraint name.</param>
        /// <param name="forcedApplicationCode">Override the current application code if not null.</param>
        /// <returns>Text.</returns>
        public string GetPreferredPkConstraintName(int maxLength, string forcedApplicationCode)
        {
            // With a Code, the name is an optional application prefix plus Code, where
            // forcedApplicationCode takes precedence over ApplicationCode and either may be
            // absent; without a Code the full Name is used and no prefix is added.
            StringBuilder men = new StringBuilder(64);

            if (!String.IsNullOrEmpty(Code))
            {
                if (!String.IsNullOrEmpty(forcedApplicationCode))
                {
                    men.Append(forcedApplicationCode);
                    men.Append("_");
                }
                else if (!String.IsNullOrEmpty(ApplicationCode))
                {
                    men.Append(ApplicationCode);
                    men.Append("_");
                }

                men.Append(Code);
            }
            else
            {
                men.Append(Name);
            }

            // The base is cut to leave room for "_pk" so the result fits maxLength. Example:
            // ApplicationCode app, Code ord and maxLength 30 give app_ord_pk; with an empty Code
            // and Name orders, the result is orders_pk.
            return men.ToString().SubstringAtMost(0, maxLength - SURROGATE_PRIMARY_KEY_CONSTRAINT.Length) + SURROGATE_PRIMARY_KEY_CONSTRAINT;
        }

        /// <summary>
        /// Preferred name of the sequence, usually for the primary key of the table.
        /// </summary>
        /// <param name="owner">Global communication database.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <param name="maxLength">Longest length for the constraint name.</param>
        /// <returns>Text.</returns>
        public string GetPreferredSequenceName(GlobalState owner, ExecutionOptions executionOptions, int maxLength)
        {
            // Uses the shared prefix, trimmed to leave room for "_seq". Example: app and ord give
            // app_ord_seq. It throws when no prefix can be formed.
            return GetRecommendedPrefixAdditionalObjects(owner, executionOptions).SubstringAtMost(0, maxLength - SURROGATE_SEQUENCE.Length) + SURROGATE_SEQUENCE;
        }

        /// <summary>
        /// Prefix for additional objects related to this table.
        /// </summary>
        /// <param name="owner">Global communication database.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <returns>Text.</returns>
        /// <exception cref="DraritixSystemException"></exception>
        public string GetRecommendedPrefixAdditionalObjects(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Also prefer the actual name over the database code, since the database code can be abbreviated to such
            // an extend that confusion would arise with other applications and tables.

            string prefixAdditionalObjects;
            // The combined ApplicationCode_Code form is used only when both are non-empty;
            // otherwise Name serves as the prefix. This differs from the primary key constraint
            // name, which also accepts Code alone.
            if (!String.IsNullOrEmpty(ApplicationCode) && !String.IsNullOrEmpty(Code))
            {
                // The capacity is exact: both parts plus one underscore.
                StringBuilder men = new StringBuilder(1 + ApplicationCode.Length + Code.Length);

                men.Append(ApplicationCode);
                men.Append("_");
                men.Append(Code);

                prefixAdditionalObjects = men.ToString();
            }
            else
            {
                prefixAdditionalObjects = Name;
            }

            // Throws only when the two codes are not both present and Name is also empty.
            if (String.IsNullOrEmpty(prefixAdditionalObjects))
            {
                // Disable lines below when being prematurely optimized.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentsn006",
                    $"Missing recommended prefix for additional objects.");
            }

            return prefixAdditionalObjects;
        }

        /// <summary>
        /// Retrieve from a sample result set the statistics for whether the columns can and should be indexed.
        /// </summary>
        /// <param name="owner">Global communication database.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <param name="provider">Provider.</param>
        /// <param name="sampleResultSet">Sample result set.</param>
        /// <param name="multiplicatorPartitions">Multiplicator applied to the counts for the number of partitions; at least 1.</param>
        /// <param name="minNotNullCountForIndexes">Minimum not null count for column indexes (ignoring copies).</param>
        /// <param name="minDistinctCountForIndexes">Minimum distinct count for column indexes (ignoring copies).</param>
        /// <param name="leadingColumns">Limited the columns indexed to the listed columns (applied in order). Can be null for no filtering.</param>
        /// <param name="columnNameMapping">Mapping of column names. Can be null.</param>
        public void AddIndexes(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider, ResultSet sampleResultSet, int? multiplicatorPartitions, int minNotNullCountForIndexes = 10, int minDistinctCountForIndexes = 10, string[] leadingColumns = null, ObfuscatedNames columnNameMapping = null)
        {
            // The row count serves only the trace message; a null result set or null data counts
            // as 0.
            int sampleRows = sampleResultSet?.Data?.Count ?? 0;

            // Without sample data, or below without statistics, the method logs and returns,
            // leaving Indexes unchanged.
            if (sampleResultSet == null)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"No sample data available to base indexes upon.",
                    "itgentsn008");

                return;
            }

            ColumnsStatistics columnsStatistics = sampleResultSet.GetColumnsStatistics(owner, executionOptions);

            if (columnsStatistics == null)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"No column statistics available in sample result set to base indexes upon.",
                    "itgentsn016");

                return;
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Add default indexes for performance based upon sample result set with currently {sampleRows:N0} rows.",
                "itgentsn009",
                sampleRows);

            // A missing or non-positive multiplicator is treated as 1, so the scaled counts below
            // are never null and never smaller than the raw counts.
            if (multiplicatorPartitions == null || multiplicatorPartitions < 1)
            {
                multiplicatorPartitions = 1;
            }

            // Statistic keys are 1-based column positions in the result set, hence the minus one
            // when the field definition is looked up. Each column is judged on its own and can add
            // at most one index.
            foreach (KeyValuePair<int, ColumnStatistics> columnStatistic in columnsStatistics)
            {
                DatabaseColumn columnDefinition = sampleResultSet.Fields[columnStatistic.Key - 1];
                string columnName = columnDefinition.Name;

                // Two separate judgements are made: whether the platform can index the column at
                // all, and whether its data type tends to make an index useful.
                bool columnCanBeIndexed = provider.IsColumnIndexable(owner, executionOptions, columnDefinition);
                bool columnCanSolveSingleQueryPerformance;

                // See also GetLikelyApproximatesLowerLimitRowCount.

                switch (columnDefinition.DotnetDataType)
                {
                    // Columns of these types never get an index from this method.
                    case DotnetDataType.Boolean:
                    case DotnetDataType.Decimal:
                    case DotnetDataType.ByteArray:
                    case DotnetDataType.Double:
                    case DotnetDataType.Object:
                    case DotnetDataType.Char:
                    case DotnetDataType.Float:
                    case DotnetDataType.SByte:
                    case DotnetDataType.TimeSpan:
                        // Often not too effective or questionable.
                        columnCanSolveSingleQueryPerformance = false;
                        break;
                    // Date and time columns qualify when their value statistics hold more than 45
                    // entries.
                    case DotnetDataType.DateTime:
                        // Only relevant for MONTHS, DAYS, or HOURS data or more fine grained if restricted scope.
                        columnCanSolveSingleQueryPerformance = columnStatistic.Value.ValueStatistics
                            .Select(e => (e.Key as DateTime?)?.DayOfYear)
                            .Count() > 45;
                        break;
                    case DotnetDataType.String:
                        // Single-character strings are excluded outright; other strings qualify
                        // only when their average estimated size lies strictly between 1 and 100
                        // bytes. Example: an average of 40 qualifies, while 100 does not.
                        if (columnDefinition.MaximumLengthCharacters == 1)
                        {
                            columnCanSolveSingleQueryPerformance = false;
                            break;
                        }

                        // Only relevant for shortish text (under 100 characters seems effective).
                        columnCanSolveSingleQueryPerformance =
                            columnStatistic.Value.AverageEstimateSizeBytes is > 1 and < 100;
                        break;
                    // Any type not listed above qualifies.
                    default:
                        // each value matters
                        columnCanSolveSingleQueryPerformance = true;
                        break;
                }

                // The checks nest so that each failing condition logs its own reason, in the order
                // platform ability, type usefulness, volume and then selectivity.
                if (columnCanBeIndexed)
                {
                    if (columnCanSolveSingleQueryPerformance)
                    {
                        // Both the distinct count and the non-null count are scaled by the
                        // partition multiplicator and must be strictly greater than their
                        // minimums. Example: 5 distinct and 200 non-null values with multiplicator
                        // 4 and both minimums at 10 give 20 > 10 and 800 > 10, so the column
                        // passes.
                        if (columnStatistic.Value.CountDistinctValues * multiplicatorPartitions > minDistinctCountForIndexes
                            && columnStatistic.Value.CountNotNullValues * multiplicatorPartitions > minNotNullCountForIndexes)
                        {
                            // The selectivity test uses the raw counts: distinct values must
                            // exceed 1% of non-null values. Continuing the example, 5 > 0.01 × 200
                            // = 2 passes, while 1 distinct value out of 200 would fail.
                            if (columnStatistic.Value.CountDistinctValues > 0.01 * columnStatistic.Value.CountNotNullValues)
                            {
                                // The index name is built to fit the provider's identifier limit,
                                // with 10 characters of that limit kept back from the table part
                                // for the column part.
                                int maximumIdentifierLength = provider.GetSqlIdentifierMaximumLength(owner, executionOptions);

                                const int capacity = 10;
                                
                                // Example: a limit of 30 leaves 20 characters for the table part.
                                int stringLength = maximumIdentifierLength - capacity;

                                StringBuilder indexNameBuilder = new StringBuilder(maximumIdentifierLength);

                                // With a Code and a Name that fits the budget, the table part is
                                // lowercase ApplicationCode_Code, or just Code. A Name longer than
                                // the budget takes the shortening branch even when a Code exists.
                                // A short Name without a Code is used with its case unchanged.
                                if (!String.IsNullOrEmpty(Code) && Name.Length <= stringLength)
                                {
                                    if (!String.IsNullOrEmpty(ApplicationCode))
                                    {
                                        indexNameBuilder.Append(ApplicationCode.ToLower());
                                        indexNameBuilder.Append("_");
                                    }

                                    indexNameBuilder.Append(Code.ToLower());
                                }
                                else if (Name.Length > stringLength)
                                {
                                    string tableName = Name.ToLower();

                                    // The first five lowercased characters of the checksum of the
                                    // lowercased table name are passed to CutOutWithEllipsis along
                                    // with the budget.
                                    string tableNameChecksum =
                                        Encryption.DetermineChecksum(owner, executionOptions, tableName).Substring(0, 5).ToLower();

                                    indexNameBuilder.Append(
                                        Name.CutOutWithEllipsis(stringLength, tableNameChecksum));
                                }
                                else
                                {
                                    indexNameBuilder.Append(Name);
                                }

                                indexNameBuilder.Append("_");

                                // If the table part plus the column name exceed the limit, the
                                // lowercased column name is shortened, with its own checksum, to
                                // the remaining space. Example: a limit of 30 and table part
                                // sales_ord_ (10 characters) leave 20, so customer_id (11
                                // characters) is kept as is, giving sales_ord_customer_id.
                                if (columnName.Length + indexNameBuilder.Length > maximumIdentifierLength)
                                {
                                    string lowerColumnName = columnName.ToLower();

                                    string lowerColumnNameChecksum =
                                        Encryption.DetermineChecksum(owner, executionOptions, lowerColumnName).Substring(0, 5).ToLower();

                                    string columnNamePart =
                                        lowerColumnName.CutOutWithEllipsis(maximumIdentifierLength - indexNameBuilder.Length, lowerColumnNameChecksum);

                                    indexNameBuilder.Append(
                                        columnNamePart);
                                }
                                else
                                {
                                    indexNameBuilder.Append(columnName);
                                }

                                string indexName = indexNameBuilder.ToString();

                                IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, indexName, false, null);

                                // Leading columns come first in the given order and the analyzed
                                // column last, so each added index is the leading columns plus one
                                // column.
                                if (leadingColumns != null)
                                {
                                    indexSpecification.Columns.AddRange(leadingColumns);
                                }

                                string unobfuscatedColumnName;
                                // The name stored in the index passes through columnNameMapping
                                // when one is given, while the index name and the trace message
                                // use the result set's column name.
                                if (columnNameMapping != null)
                                {
                                    unobfuscatedColumnName = columnNameMapping.GetFromUnobfuscated(owner, executionOptions, columnName);
                                }
                                else
                                {
                                    unobfuscatedColumnName = columnName;
                                }

                                indexSpecification.Columns.Add(unobfuscatedColumnName);
                                // Indexes are appended without looking for an existing index of
                                // the same name; Check rejects duplicate index names later.
                                Indexes.Add(indexSpecification);

                                // The leading column count only selects between the two trace
                                // messages.
                                int leadingColumnsCount = leadingColumns?.Length ?? 0;

                                if (leadingColumnsCount == 0)
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"Add index '{indexName}' for column '{columnName}' ('{unobfuscatedColumnName}').",
                                        "itgentsn010");
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"Add index '{indexName}' for column '{columnName}' ('{unobfuscatedColumnName}'), prefixed by {leadingColumnsCount:N0} leading columns.",
                                        "itgentsn011",
                                        leadingColumnsCount);
                                }
                            }
                            else
                            {
                                // Each rejection path only writes a trace with its own code and
                                // leaves Indexes unchanged.
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Add no index for column '{columnName}' since not forced and insufficient distinct values ({columnStatistic.Value.CountDistinctValues:N0} distinct out of {columnStatistic.Value.CountNotNullValues:N0} not null).",
                                    "itgentsn012",
                                    columnStatistic.Value.CountDistinctValues);
                            }
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Add no index for column '{columnName}' since not forced and insufficient rows ({columnStatistic.Value.CountNotNullValues:N0} not null values).",
                                "itgentsn013",
                                columnStatistic.Value.CountNotNullValues);
                        }
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Add no index for column '{columnName}' since is not expected to be useful for indexing or not feasible.",
                            "itgentsn014");
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Add no index for column '{columnName}' since it can not be indexed on the database platform.",
                        "itgentsn015");
                }
            }
        }

        /// <summary>
        /// Create a table specification from an object definition.
        /// </summary>
        /// <param name="owner">Global communication database.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step. Can be null.</param>
        /// <param name="objectDefinition">Object definition.</param>
        /// <returns>Table specification.</returns>
        /// <exception cref="DraritixSystemException"></exception>
        public static TableSpecification FromObjectDefinition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition)
        {
            // A null object definition throws at once, before any field access.
            if (objectDefinition == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentsn007",
                    $"Missing object definition.");
            }

            string primaryKeyFieldName;
            string primaryKeyDotnetDataType;
            // The primary key is looked up in the field collection by its configured name, so the
            // table gets the field's own name and .NET type. If the key name is empty or no field
            // matches, both stay null, and GetObjectDefinition will then add no synthetic key
            // field.
            if (!String.IsNullOrEmpty(objectDefinition.PrimaryKeyField))
            {
                DatabaseColumn pkDefinition = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                    .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, objectDefinition.PrimaryKeyField, true);

                if (pkDefinition != null)
                {
                    primaryKeyFieldName = pkDefinition.Name;
                    primaryKeyDotnetDataType = pkDefinition.DotnetDataType;
                }
                else
                {
                    primaryKeyFieldName = null;
                    primaryKeyDotnetDataType = null;
                }
            }
            else
            {
                primaryKeyFieldName = null;
                primaryKeyDotnetDataType = null;
            }

            // A lazy projection of every field to a column specification; the constructor copies
            // it into its own list.
            IEnumerable<ColumnSpecification> columns = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                .Select(e => e.GetColumnSpecification(owner, executionOptions));

            // The catalog name becomes the application code and the fully qualified name becomes
            // Name. Code and indexes are left empty, and precision and scale become null instead
            // of the property defaults.
            TableSpecification result = new TableSpecification(
                objectDefinition.CatalogName,
                objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                null,
                columns,
                null,
                primaryKeyFieldName,
                primaryKeyDotnetDataType,
                null,
                null,
                objectDefinition.Documentation
            );

            return result;
        }
    }
}

/*
 * Describes one database object, such as a table, view or table function, for a data provider: its
 * catalog, schema and name, its columns, keys, permissions, labels, documentation and throughput
 * figures. The constructors check the name, the type, the call-safe name and the label rules
 * before storing anything, then create the column collection and set the fully qualified name.
 * SplitFullyQualifiedName and Qualify convert between a dotted, optionally bracketed or quoted
 * name and its parts. GetFullQualifiedName caches what Qualify builds, and assigning TableName or
 * calling SetFullQualifiedName refreshes that cache and pushes it into the column collection.
 * ToolTipText and GetSupportedOperationsLabel turn the stored metadata into display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Object definition as used by the provider and library.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{TableType} {CatalogName}.{SchemaName}.{TableName}")]
    public class ObjectDefinition
    {
        /// <summary>
        /// Resource reference of the colon used as separator.
        /// </summary>
        private const string COLON_SEPARATOR = "{res:fenladex_colon_as_separator}";

        /// <summary>
        /// Administration used when no owner is provided.
        /// </summary>
        protected static readonly GlobalState _owner = GlobalState.ForConstructor("ObjectDefinition");

        /// <summary>
        /// Cached default execution options.
        /// </summary>
        private static ExecutionOptions _defaultExecutionOptions;

        /// <summary>
        /// Default execution options used when none are provided.
        /// </summary>
        protected static ExecutionOptions _executionOptions
        {
            get
            {
                // The backing field is passed by reference, which lets the helper read and write
                // the cached options. The members that receive no options from a caller go through
                // this property: the TableName and TableType accessors and ToString.
                return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(_owner, ref _defaultExecutionOptions, "_executionOptions");
            }
        }

        /// <summary>
        /// Database columns of this table.
        /// </summary>
        private DatabaseColumnDefinitionCollection _fields;

        /// <summary>
        /// The catalog of the table.
        /// </summary>
        private string _catalogName;

        /// <summary>
        /// The schema of the table.
        /// </summary>
        private string _schemaName;

        /// <summary>
        /// Preemptive load specification.
        /// </summary>
        private PreemptiveLoadSpecification _preemptiveLoad;

        /// <summary>
        /// The table name.
        /// </summary>
        private string _tableName;

        /// <summary>
        /// Cached fully qualified name.
        /// </summary>
        private string _fullyQualifiedName;

        /// <summary>
        /// Webhook topic name.
        /// </summary>
        private string _webhookTopic;

        /// <summary>
        /// Webhook key field name.
        /// </summary>
        private string _webhookKeyField;

        /// <summary>
        /// Enable result cache override.
        /// </summary>
        private bool? _resultCache;

        /// <summary>
        /// Open field.
        /// </summary>
        private object _tag;

        /// <summary>
        /// Public source definition.
        /// </summary>
        private string _publicSourceDefinition;

        private string _labelList;
        private string _tableType;
        private string _technicalDocumentation;
        /// <summary>
        /// Static averages are null until a constructor or ApplyStaticThroughputDefaults gives them
        /// a value, and null is what lets ApplyStaticThroughputDefaults fill them.
        /// </summary>
        private int? _staticAverageWriteRowsPerMinute;
        /// <summary>
        /// The write, point query and full scan counters and clock totals here and below are only
        /// stored. This class never updates them, and the copy constructor does not carry them
        /// over, so a copy starts at zero.
        /// </summary>
        private long _rowsWritten;
        private int _writesExecuted;
        private double _rowsWriteTotalClockTimeMs;
        private int? _staticAveragePointQueryRowsPerMinute;
        private int _pointQueriesExecuted;
        private double _pointQueriesExecutionTotalClockTimeMs;
        private int? _staticAverageFullScanRowsPerMinute;
        private long _fullTableScanRowsRetrieved;
        private int _fullTableScansExecuted;
        private double _fullTableScanRowRetrievalTotalClockTimeMs;
        private double? _staticAverageAccessLatencyMs;
        /// <summary>
        /// A measured figure kept apart from the static estimate; the copy constructor does not
        /// copy it either.
        /// </summary>
        private double _measuredAverageAccessLatencyMs;
        private string _description;
        private string _documentation;
        private string _labelSingular;
        private string _labelPlural;
        private DateTime? _creationDateUtc;
        /// <summary>
        /// Readonly and stamped when the instance is built, so a copy made by the copy constructor
        /// gets its own, later moment; exposed as InstanceCreationDateUtc.
        /// </summary>
        private readonly DateTime _instantiationDateUtc = DateTime.UtcNow;
        private DateTime? _lastUpdateDateUtc;
        private long? _estimatedNumberOfRows;
        /// <summary>
        /// No constructor sets this, so it stays null until RowsPerCall is assigned, and the copy
        /// constructor does not copy it.
        /// </summary>
        private int? _rowsPerCall;
        private long? _estimatedSizeBytes;
        private string _callSafeName;
        private string _example;
        private string _shortName;
        /// <summary>
        /// False unless a constructor passes a value. The short constructor never sets it, while
        /// the long constructor defaults its parameter to true.
        /// </summary>
        private bool _clientSideCacheable;
        /// <summary>
        /// Starts true, so an object built with the short constructor, which sets no permissions,
        /// can be selected but not inserted into, updated or deleted from.
        /// </summary>
        private bool _canSelect = true;
        private bool _canDelete;
        private bool _canUpdate;
        private bool _canInsert;
        /// <summary>
        /// Null means unknown; ToolTipText writes a line for it only when a value is present.
        /// </summary>
        private bool? _valid;
        private string _primaryKeyField;
        /// <summary>
        /// The composite key, the key guarantee, the unique and foreign keys, the read equivalent,
        /// the holder name and the row cap flag below have no constructor parameter and are set
        /// only through their properties. The copy constructor copies them afterwards, sharing the
        /// array and lists by reference.
        /// </summary>
        private string[] _compositePrimaryKeyFields;
        private KeyGuarantee _primaryKeyGuarantee;
        private IReadOnlyList<UniqueKeyDefinition> _uniqueKeys;
        private IReadOnlyList<ForeignKeyDefinition> _foreignKeys;
        private string _equivalentForReading;
        private string _holderObjectName;
        private bool _appliesRowCapAfterExactFilters;
        private bool _isPartitionSpecific;
        /// <summary>
        /// Only an object of type 'tablefunction' may hold a non-empty list; both full constructors
        /// throw otherwise.
        /// </summary>
        private TableFunctionParameterList _tableFunctionParameters;

        /// <summary>
        /// Split a fully qualified name into catalog name, schema name and table name.
        /// </summary>
        /// <param name="owner">Administration of application.</param>
        /// <param name="executionOptions">Query options.</param>
        /// <param name="fullyQualifiedName">Name to analyze.</param>
        /// <param name="catalogName">Name of catalog.</param>
        /// <param name="schemaName">Name of schema.</param>
        /// <param name="tableName">Name of table or alias.</param>
        public static void SplitFullyQualifiedName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string fullyQualifiedName,
            out string catalogName,
            out string schemaName,
            out string tableName
        )
        {
            // Null or empty input gives no catalog and no schema, and an empty, non-null table
            // name, without throwing.
            if (string.IsNullOrEmpty(fullyQualifiedName))
            {
                catalogName = null;
                schemaName = null;
                tableName = string.Empty;

                return;
            }

            // Scans the text once, building the current segment in a StringBuilder and closing it
            // at each unescaped dot. The escape state is kept in two flags plus the closing
            // character, so a part may contain dots when it is wrapped in double quotes or square
            // brackets.
            var elements = new List<string>();
            var current = new StringBuilder(100);
            // escapeDetected is true while inside a quoted or bracketed segment. escapeClose
            // records which opener started the escape, so only the matching closer can end it.
            var escapeDetected = false;
            // seenNonWhiteSpace is true only at the very start and right after a separator, and
            // only then can a quote or '[' open an escape. In a[b] the brackets therefore stay as
            // text, while in [a.b] they enclose one part that contains a dot.
            var seenNonWhiteSpace = true;
            var escapeClose = '\0';

            foreach (var character in fullyQualifiedName)
            {
                if (character == '\"')
                {
                    // A quote opens an escape only as the first character of a segment. Otherwise
                    // it closes a quote escape, or it is kept as text.
                    if (seenNonWhiteSpace)
                    {
                        // First character is a quote.
                        escapeDetected = true;
                        escapeClose = character;
                    }
                    else if (escapeDetected && escapeClose == '\"')
                    {
                        // Stop escaping.
                        escapeDetected = false;
                    }
                    else
                    {
                        // Any other quote, such as one inside a bracketed segment or in the middle
                        // of an unquoted part, is kept as text.
                        current.Append(character);
                    }

                    // After any quote the segment is past its start, so a further quote or bracket
                    // in the same segment cannot open a new escape.
                    seenNonWhiteSpace = false;
                }
                else if (character == '[')
                {
                    // A '[' opens an escape only at the start of a segment; elsewhere, as in a[b],
                    // it is ordinary text.
                    if (seenNonWhiteSpace)
                    {
                        // First character is a quote.
                        escapeDetected = true;
                        escapeClose = character;
                    }
                    else
                    {
                        // Don't start escaping mode.
                        current.Append(character);
                    }

                    seenNonWhiteSpace = false;
                }
                else if (character == ']')
                {
                    // Stop escaping.
                    if (escapeDetected && escapeClose == '[')
                    {
                        escapeDetected = false;
                    }
                    else
                    {
                        // A ']' that does not close a bracket escape, including one inside a
                        // quoted segment, is kept as text.
                        current.Append(character);
                    }

                    seenNonWhiteSpace = false;
                }
                else if (character == '.')
                {
                    // Inside an escape a dot belongs to the part, so [my.db].dbo.t splits into
                    // my.db, dbo and t.
                    if (escapeDetected)
                    {
                        current.Append(character);
                        seenNonWhiteSpace = false;
                    }
                    else
                    {
                        // Found separator.
                        elements.Add(current.ToString());
                        // Every unescaped dot closes the segment, even an empty one. So a..b
                        // yields a, an empty schema and b, and a leading dot yields an empty first
                        // element.
                        current.Clear();
                        // Marks the start of the next segment, so a quote or bracket right after
                        // the dot can open an escape.
                        seenNonWhiteSpace = true;
                    }
                }
                else
                {
                    // Every other character, spaces included, is appended as is and ends the
                    // start-of-segment state.
                    current.Append(character);
                    seenNonWhiteSpace = false;
                }
            }

            // Add last one.

            if (current.Length > 0)
            {
                // An empty last segment is dropped. So with a trailing dot, a.b. leaves two
                // elements, schema a and table b.
                elements.Add(current.ToString());
            }

            // Nothing is collected when the input has no dot and nothing was appended, as for []
            // or a pair of double quotes. The raw input then becomes the table name, brackets or
            // quotes included.
            if (elements == null || elements.Count == 0)
            {
                catalogName = null;
                schemaName = null;
                tableName = fullyQualifiedName;
            }
            else if (elements.Count == 1)
            {
                catalogName = null;
                schemaName = null;
                tableName = elements[0];
            }
            else if (elements.Count == 2)
            {
                catalogName = null;
                schemaName = elements[0];
                tableName = elements[1];
            }
            else if (elements.Count == 3)
            {
                catalogName = elements[0];
                schemaName = elements[1];
                tableName = elements[2];
            }
            else
            {
                // Four or more parts, such as a.b.c.d, are rejected with a translated message that
                // includes the whole input.
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                 "itgenodn004",
                    StringifyFormat.FormatSafe(
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odn004_user_message_par1"),
                        fullyQualifiedName
                    )
                );
            }
        }

        /// <summary>
        /// Constructor with all properties.
        /// </summary>
        public ObjectDefinition(
            GlobalState                   owner,
            ExecutionOptions              executionOptions,
            string                        catalogName,
            string                        schemaName,
            string                        tableName,
            string                        tableType,
            string                        description,
            string                        callSafeName,
            string                        primaryKeyField,
            string                        documentation,
            string                        labelSingular,
            string                        labelPlural,
            TableFunctionParameterList    tableFunctionParameterList,
            string                        fullQualifiedName = null,
            string                        technicalDocumentation = null
        )
        {
            // The checks run in a fixed order, so input with several problems reports only the
            // first: missing name, missing type, missing call-safe name, a description without a
            // plural label, an unknown type, then misplaced parameters.
            if (string.IsNullOrEmpty(tableName))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodn012",
                    "Object name must be defined."
                );
            }

            if (string.IsNullOrEmpty(tableType))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodn017",
                    "Object type must be defined."
                );
            }

            if (string.IsNullOrEmpty(callSafeName))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodn013",
                    "Call safe name must be defined for '" + tableName + "'."
                );
            }

            // A description requires a plural label, but a plural label without a description is
            // accepted.
            if (string.IsNullOrEmpty(labelPlural) && !string.IsNullOrEmpty(description))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodn014",
                    "You must provide label plural for '" + callSafeName + "' before specifying a description."
                );
            }

            // The type must be one of KnownObjectType.ObjectDefinitionTypes. The list is joined
            // into the message only when this check fails.
            if (!KnownObjectType.ObjectDefinitionTypes.Contains(tableType))
            {
                string objectDefinitionTypeList = StringifyFormat.JoinNull(", ", KnownObjectType.ObjectDefinitionTypes);

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodn015",
                    StringifyFormat.FormatSafe(
                        "Object type '{0}' of '{1}' should have been one of the pre-defined types: {2}.",
                        tableType,
                        tableName,
                        objectDefinitionTypeList
                    )
                );
            }

            // Outside table functions, an empty parameter list becomes null and a non-empty one is
            // rejected. For example, a view given an empty list ends with TableFunctionParameters
            // null, while one given a parameter throws. A table function keeps its list as given,
            // null or empty included.
            if (tableType != "tablefunction" && tableFunctionParameterList != null)
            {
                if (tableFunctionParameterList.Count == 0)
                {
                    tableFunctionParameterList = null;
                }
                else
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenodn016",
                        "Table function(s) can only be provided when the table '" + tableName + "' is a table function."
                    );
                }
            }

            // Catalog and schema are assigned before TableName because the TableName setter
            // immediately rebuilds the cached qualified name from all three parts.
            CatalogName                 = catalogName;
            SchemaName                  = schemaName;
            TableName                   = tableName;
            TableType                   = tableType;
            Description                 = description;
            CallSafeName                = callSafeName;
            PrimaryKeyField             = primaryKeyField;
            Documentation               = documentation;
            LabelPlural                 = labelPlural;
            LabelSingular               = labelSingular;
            TechnicalDocumentation      = technicalDocumentation;
            TableFunctionParameters     = tableFunctionParameterList;

            // The collection is created only after the setters, so the rebuild inside the
            // TableName setter skips the column update. The next call stores the caller's name, or
            // rebuilds it from the parts when none was given, and pushes it into the new
            // collection.
            _fields                       = new DatabaseColumnDefinitionCollection();
            SetFullQualifiedName(owner, executionOptions, null, fullQualifiedName);
        }

        /// <summary>
        /// Builds a definition with the full metadata, permissions, statistics and webhook
        /// settings. It validates in the same order as the shorter constructor, with its own error
        /// codes, and the copy constructor chains into it.
        /// </summary>
        public ObjectDefinition(
            GlobalState                   owner,
            ExecutionOptions              executionOptions,
            string                        catalogName,
            string                        schemaName,
            string                        tableName,
            string                        tableType,
            string                        description,
            string                        callSafeName,
            string                        primaryKeyField,
            string                        documentation,
            string                        labelSingular,
            string                        labelPlural,
            DateTime?                     creationDateUtc,
            DateTime?                     lastUpdateDateUtc,
            long?                         estimatedNumberOfRows,
            long?                         estimatedSizeBytes,
            bool                          canSelect,
            bool                          canInsert,
            bool                          canUpdate,
            bool                          canDelete,
            string                        shortName,
            string                        example,
            bool?                         valid,
            bool                          isPartitionSpecific,
            string                        labelList,
            double?                       staticAverageAccessLatencyMs,
            int?                          staticAverageFullScanRowsPerMinute,
            int?                          staticAveragePointQueryRowsPerMinute,
            int?                          staticAverageWriteRowsPerMinute,
            TableFunctionParameterList    tableFunctionParameterList,
            string                        fullQualifiedName = null,
            string                        technicalDocumentation = null,
            bool                          clientSideCacheable = true,
            string                        webhookTopic = null,
            string                        webhookKeyField = null,
            bool?                         resultCache = null,
            object                        tag = null,
            string                        publicSourceDefinition = null
            )
        {
            if (string.IsNullOrEmpty(tableName))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodn002",
                    "Object name must be defined."
                );
            }

            if (string.IsNullOrEmpty(tableType))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodn018",
                    "Object type must be defined."
                );
            }

            if (string.IsNullOrEmpty(callSafeName))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodn007",
                    "Call safe name must be defined for '" + tableName + "'."
                );
            }

            // The same plural label rule applies here: a description without a plural label
            // throws, and the reverse is allowed.
            if (string.IsNullOrEmpty(labelPlural) && !string.IsNullOrEmpty(description))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodn008",
                    "You must provide label plural for '" + callSafeName + "' before specifying a description."
                );
            }

            if (!KnownObjectType.ObjectDefinitionTypes.Contains(tableType))
            {
                string objectDefinitionTypeList = StringifyFormat.JoinNull(", ", KnownObjectType.ObjectDefinitionTypes);

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodn001",
                    StringifyFormat.FormatSafe(
                        "Object type '{0}' of '{1}' should have been one of the pre-defined types: {2}.",
                        tableType,
                        tableName,
                        objectDefinitionTypeList
                    )
                );
            }

            // The same parameter rule applies: an empty list on a type other than table function
            // is dropped to null, and a non-empty one throws.
            if (tableType != "tablefunction" && tableFunctionParameterList != null)
            {
                if (tableFunctionParameterList.Count == 0)
                {
                    tableFunctionParameterList = null;
                }
                else
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenodn006",
                        "Table function(s) can only be provided when the table '" + tableName + "' is a table function."
                    );
                }
            }

            // The assignments are in alphabetical order, but CatalogName and SchemaName still
            // precede TableName, and the qualified name rebuilt by the TableName setter depends on
            // that order.
            CallSafeName                          = callSafeName;
            CanDelete                             = canDelete;
            CanInsert                             = canInsert;
            CanSelect                             = canSelect;
            CanUpdate                             = canUpdate;
            CatalogName                           = catalogName;
            ClientSideCacheable                   = clientSideCacheable;
            CreationDateUtc                       = creationDateUtc;
            Description                           = description;
            Documentation                         = documentation;
            EstimatedNumberOfRows                 = estimatedNumberOfRows;
            EstimatedSizeBytes                    = estimatedSizeBytes;
            Example                               = example;
            IsPartitionSpecific                   = isPartitionSpecific;
            LabelList                             = labelList;
            LabelPlural                           = labelPlural;
            LabelSingular                         = labelSingular;
            LastUpdateDateUtc                     = lastUpdateDateUtc;
            PrimaryKeyField                       = primaryKeyField;
            ResultCache                           = resultCache;
            SchemaName                            = schemaName;
            ShortName                             = shortName;
            StaticAverageAccessLatencyMs          = staticAverageAccessLatencyMs;
            StaticAverageFullScanRowsPerMinute    = staticAverageFullScanRowsPerMinute;
            StaticAveragePointQueryRowsPerMinute  = staticAveragePointQueryRowsPerMinute;
            StaticAverageWriteRowsPerMinute       = staticAverageWriteRowsPerMinute;
            TableFunctionParameters               = tableFunctionParameterList;
            TableName                             = tableName;
            TableType                             = tableType;
            Tag                                   = tag;
            TechnicalDocumentation                = technicalDocumentation;
            Valid                                 = valid;
            WebhookKeyField                       = webhookKeyField;
            WebhookTopic                          = webhookTopic;
            PublicSourceDefinition                = publicSourceDefinition;

            // As in the short constructor, the collection exists only after the setters. An
            // explicit qualified name, if given, replaces the one the TableName setter built.
            _fields = new DatabaseColumnDefinitionCollection();
            SetFullQualifiedName(owner, executionOptions, null, fullQualifiedName);
        }

        /// <summary>
        /// Constructor with only an existing ObjectDefinition.
        /// </summary>
        public ObjectDefinition(
            GlobalState         owner,
            ExecutionOptions    executionOptions,
            SqlExecutionStep    sqlExecutionStep,
            ObjectDefinition    objectDefinition
        )
            : this(
                owner,
                executionOptions,
                objectDefinition.CatalogName,
                objectDefinition.SchemaName,
                objectDefinition.TableName,
                objectDefinition.TableType,
                objectDefinition.Description,
                objectDefinition.CallSafeName,
                objectDefinition.PrimaryKeyField,
                objectDefinition.Documentation,
                objectDefinition.LabelSingular,
                objectDefinition.LabelPlural,
                objectDefinition.CreationDateUtc,
                objectDefinition.LastUpdateDateUtc,
                objectDefinition.EstimatedNumberOfRows,
                objectDefinition.EstimatedSizeBytes,
                objectDefinition.CanSelect,
                objectDefinition.CanInsert,
                objectDefinition.CanUpdate,
                objectDefinition.CanDelete,
                objectDefinition.ShortName,
                objectDefinition.Example,
                objectDefinition.Valid,
                objectDefinition.IsPartitionSpecific,
                objectDefinition.LabelList,
                objectDefinition.StaticAverageAccessLatencyMs,
                objectDefinition.StaticAverageFullScanRowsPerMinute,
                objectDefinition.StaticAveragePointQueryRowsPerMinute,
                objectDefinition.StaticAverageWriteRowsPerMinute,
                objectDefinition.TableFunctionParameters,
                objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                objectDefinition.TechnicalDocumentation,
                objectDefinition.ClientSideCacheable,
                objectDefinition.WebhookTopic,
                objectDefinition.WebhookKeyField,
                objectDefinition.ResultCache,
                objectDefinition.Tag,
                objectDefinition.PublicSourceDefinition
            )
        {
            // The source's column collection is shared, not copied, so columns added through
            // either definition appear in both. The empty collection made by the chained
            // constructor, which received the qualified name, is discarded here, so the shared
            // collection keeps the name it already had.
            _fields = objectDefinition._fields;

            // These settings have no constructor parameter, so they are copied after the chained
            // call. RowsPerCall, PreemptiveLoad, the measured latency and the counters are not
            // copied and keep their defaults.
            CompositePrimaryKeyFields = objectDefinition.CompositePrimaryKeyFields;
            PrimaryKeyGuarantee       = objectDefinition.PrimaryKeyGuarantee;
            UniqueKeys                = objectDefinition.UniqueKeys;
            ForeignKeys               = objectDefinition.ForeignKeys;
            EquivalentForReading      = objectDefinition.EquivalentForReading;
            HolderObjectName          = objectDefinition.HolderObjectName;
            AppliesRowCapAfterExactFilters = objectDefinition.AppliesRowCapAfterExactFilters;
        }

        /// <summary>
        /// Fields with definition.
        /// </summary>
        public virtual DatabaseColumnDefinitionCollection GetFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Returns the live collection, so callers that change it change this definition.
            // GetFieldsAsRequiredExpanded and GetCanHaveAllNullValues read columns through this
            // virtual method, so an override changes what they see.
            return _fields;
        }

        /// <summary>
        /// Replaces all fields.
        /// </summary>
        /// <param name="owner">Administration</param>
        /// <param name="fields">New field collection.</param>
        public virtual void SetFields(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumnDefinitionCollection fields)
        {
            // Replaces the reference without renumbering positions or passing the qualified name
            // to the new collection; the name reaches it only at the next SetFullQualifiedName
            // call or TableName assignment. AddField and AddFields dereference the collection, so
            // after a null is stored they throw.
            _fields = fields;
        }

        /// <summary>
        /// Adds a field to the collection.
        /// </summary>
        public void AddField(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn field)
        {
            var currentFields = _fields;

            // Positions are zero-based and follow insertion order, so with three columns present
            // the new one gets 3. The caller's column object is changed before it is added.
            field.Position = currentFields.Count;

            currentFields.Add(owner, executionOptions, field);
        }

        /// <summary>
        /// Add columns.
        /// </summary>
        public void AddFields(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<DatabaseColumn> fieldsToAdd)
        {
            var currentFields = _fields;

            // Numbering continues from the current count, so adding two columns to three existing
            // ones gives positions 3 and 4.
            var position = currentFields.Count;

            foreach (var column in fieldsToAdd)
            {
                column.Position = position++;
            }

            // fieldsToAdd is enumerated twice, once to number the columns and once by AddRange, so
            // it must yield the same column objects both times. A list or array does; a query that
            // creates new columns on each pass would leave the added ones unnumbered.
            currentFields.AddRange(owner, executionOptions, fieldsToAdd);
        }

        /// <summary>
        /// If fields are present.
        /// </summary>
        public bool HasFetchedDelayedFields
        {
            // True only when a collection exists and holds at least one column, so a fresh
            // instance reports false until columns are added.
            get { return _fields != null && _fields.Count > 0; }
        }

        /// <summary>
        /// Fields to be sent explicitly as dependency fields.
        /// </summary>
        public string GetFieldsAsRequiredExpanded(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Skips derived columns and JSON columns that supply their value through GetValue. For
            // each remaining column it takes SourcePath, or Name when SourcePath is empty, and
            // joins them with bare commas. For example, id, a column with SourcePath data.amount
            // and a derived total give id,data.amount; with no qualifying columns the result is an
            // empty string.
            return string.Join(
                ",",
                GetFields(owner, executionOptions, sqlExecutionStep)
                    .Where(k => !k.DerivedValue && !(k is JsonDatabaseColumnDefinition jsonDbDef && jsonDbDef.GetValue != null))
                    .Select(k => !string.IsNullOrEmpty(k.SourcePath) ? k.SourcePath : k.Name)
            );
        }

        /// <summary>
        /// The catalog of the table.
        /// </summary>
        public string CatalogName
        {
            get
            {
                return _catalogName;
            }
            set
            {
                // Unlike the TableName setter, this does not touch the cached qualified name. The
                // cache reflects a new catalog only after a TableName assignment or a
                // SetFullQualifiedName call with no value; the same holds for SchemaName.
                _catalogName = MemoryUtility.StringInternOptional(value, true);
            }
        }

        /// <summary>
        /// The schema of the table.
        /// </summary>
        public string SchemaName
        {
            get
            {
                return _schemaName;
            }
            set
            {
                _schemaName = MemoryUtility.StringInternOptional(value, true);
            }
        }

        /// <summary>
        /// Preemptive load specification.
        /// </summary>
        public PreemptiveLoadSpecification PreemptiveLoad
        {
            get
            {
                return _preemptiveLoad;
            }
            set
            {
                _preemptiveLoad = value;
            }
        }
        
        /// <summary>
        /// The table name.
        /// </summary>
        public string TableName
        {
            get
            {
                // An empty name is thrown rather than returned, so every read, including the
                // Qualify calls made from this class, gets a non-empty name.
                if (string.IsNullOrEmpty(_tableName))
                {
                    throw new DraritixSystemException(_owner, _executionOptions, "itgenodn010", "Table name missing.");
                }

                return _tableName;
            }
            set
            {
                // Every assignment rebuilds the qualified name from the current parts without a
                // provider. It replaces any name set explicitly before, and it is pushed into the
                // columns when a collection exists.
                _tableName = MemoryUtility.StringInternOptional(value, true);

                SetFullQualifiedName(_owner, _executionOptions, null, null);
            }
        }
        
        /// <summary>
        /// Convert the parameters to a fully qualified name escaping if provider is present.
        /// </summary>
        /// <param name="owner">Administration of application.</param>
        /// <param name="executionOptions">Query options.</param>
        /// <param name="sqlExecutionStep">Query execution step.</param>
        /// <param name="catalogName">Draritix SQL catalog.</param>
        /// <param name="schemaName">Draritix SQL schema.</param>
        /// <param name="tableName">Draritix SQL table.</param>
        /// <param name="provider">Optional corresponding provider.</param>
        /// <param name="includeDataContainerAlias">Add data container alias if specified; default <c>True</c>.</param>
        public static string Qualify(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            string                catalogName,
            string                schemaName,
            string                tableName,
            IDataProvider         provider,
            bool                  includeDataContainerAlias = true
        )
        {
            // Wraps the three parts in an ObjectSpecification and delegates to the overload below,
            // so both overloads share one set of checks and escaping rules.
            return Qualify(owner, executionOptions, sqlExecutionStep, new ObjectSpecification(catalogName, schemaName, tableName), provider, includeDataContainerAlias);
        }

        /// <summary>
        /// Convert the parameters to a fully qualified name escaping if provider is present.
        /// </summary>
        /// <param name="owner">Administration of application.</param>
        /// <param name="executionOptions">Query options.</param>
        /// <param name="sqlExecutionStep">Query execution step.</param>
        /// <param name="objectSpecification">Specification of object with catalog, schema, name and alias.</param>
        /// <param name="provider">Optional corresponding provider.</param>
        /// <param name="includeDataContainerAlias">Add data container alias if specified; default <c>True</c>.</param>
        public static string Qualify(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            ObjectSpecification   objectSpecification,
            IDataProvider         provider,
            bool                  includeDataContainerAlias = true
        )
        {
            // Both checks throw before any text is built, so a name is required even when catalog
            // and schema are present.
            if (objectSpecification == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodn009",
                    "Missing object specification."
                );
            }
            else if (string.IsNullOrEmpty(objectSpecification.ObjectName))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodn003",
                    "The table name is required."
                );
            }

            var fullQualifiedName = new StringBuilder(64);

            // Without a provider the catalog is always considered. A provider can leave it out
            // through IsCatalogUsedInFullQualifiedName, and then the catalog is dropped entirely,
            // dot included.
            if (provider == null || provider.IsCatalogUsedInFullQualifiedName)
            {
                if (!string.IsNullOrEmpty(objectSpecification.CatalogName))
                {
                    // A part is wrapped in square brackets when the provider, or without one the
                    // generic fallback, says it needs escaping. The text inside the brackets is
                    // written unchanged.
                    if (provider == null ? GenericProvider.IdentifierNeedsEscapingFallback(owner, executionOptions, objectSpecification.CatalogName) : provider.IdentifierNeedsEscaping(owner, executionOptions, sqlExecutionStep, objectSpecification.CatalogName))
                    {
                        fullQualifiedName.Append('[');
                        fullQualifiedName.Append(objectSpecification.CatalogName);
                        fullQualifiedName.Append(']');
                    }
                    else
                    {
                        fullQualifiedName.Append(objectSpecification.CatalogName);
                    }

                    // The dot follows the catalog directly, so catalog c, schema s and table t
                    // without escaping give c.s.t.
                    fullQualifiedName.Append(".");
                }
            }

            if (provider == null || provider.IsSchemaUsedInFullQualifiedName)
            {
                if (!string.IsNullOrEmpty(objectSpecification.SchemaName))
                {
                    if (provider == null ? GenericProvider.IdentifierNeedsEscapingFallback(owner, executionOptions, objectSpecification.SchemaName) : provider.IdentifierNeedsEscaping(owner, executionOptions, sqlExecutionStep, objectSpecification.SchemaName))
                    {
                        fullQualifiedName.Append('[');
                        fullQualifiedName.Append(objectSpecification.SchemaName);
                        fullQualifiedName.Append(']');
                    }
                    else
                    {
                        fullQualifiedName.Append(objectSpecification.SchemaName);
                    }

                    fullQualifiedName.Append(".");
                }
                else if (!string.IsNullOrEmpty(objectSpecification.CatalogName))
                {
                    fullQualifiedName.Append(".");
                }
            }

            if (!string.IsNullOrEmpty(objectSpecification.ObjectName))
            {
                if (provider == null ? GenericProvider.IdentifierNeedsEscapingFallback(owner, executionOptions, objectSpecification.ObjectName) : provider.IdentifierNeedsEscaping(owner, executionOptions, sqlExecutionStep, objectSpecification.ObjectName))
                {
                    fullQualifiedName.Append('[');
                    fullQualifiedName.Append(objectSpecification.ObjectName);
                    fullQualifiedName.Append(']');
                }
                else
                {
                    fullQualifiedName.Append(objectSpecification.ObjectName);
                }
            }

            // The alias is appended after an '@' only when requested and non-empty, under the same
            // escaping rule, so table t with alias a gives t@a.
            if (includeDataContainerAlias && !string.IsNullOrEmpty(objectSpecification.DataContainerAlias))
            {
                fullQualifiedName.Append('@');

                if (provider == null ? GenericProvider.IdentifierNeedsEscapingFallback(owner, executionOptions, objectSpecification.DataContainerAlias) : provider.IdentifierNeedsEscaping(owner, executionOptions, sqlExecutionStep, objectSpecification.DataContainerAlias))
                {
                    fullQualifiedName.Append('[');
                    fullQualifiedName.Append(objectSpecification.DataContainerAlias);
                    fullQualifiedName.Append(']');
                }
                else
                {
                    fullQualifiedName.Append(objectSpecification.DataContainerAlias);
                }
            }

            return fullQualifiedName.ToString();
        }
        
        /// <summary>
        /// Fully qualified name, outside a statement.
        /// </summary>
        public string GetFullQualifiedName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Passes no execution step and returns the cached value when one exists.
            return GetFullQualifiedName(owner, executionOptions, null);
        }

        /// <summary>
        /// Fully qualified name.
        /// </summary>
        public string GetFullQualifiedName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Built lazily without a provider and then cached. The step passed in has no effect,
            // because Qualify uses it only together with a provider, and later calls return the
            // cached text whatever step they pass.
            if (string.IsNullOrEmpty(_fullyQualifiedName))
            {
                _fullyQualifiedName = Qualify(owner, executionOptions, sqlExecutionStep, CatalogName, SchemaName, TableName, null);
            }

            return _fullyQualifiedName;
        }

        /// <summary>
        /// Setter of fully qualified name.
        /// </summary>
        /// <param name="owner">Administration.</param>
        /// <param name="value">New fully qualified name.</param>
        public void SetFullQualifiedName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
        {
            // Null or empty rebuilds the name from the parts. Any other value is stored as given,
            // without checking it against CatalogName, SchemaName or TableName.
            if (string.IsNullOrEmpty(value))
            {
                value = Qualify(owner, executionOptions, sqlExecutionStep, CatalogName, SchemaName, TableName, null);
            }

            _fullyQualifiedName = value;

            // Skipped while the constructors' property setters run, because the column collection
            // does not exist yet at that point.
            if (_fields != null)
            {
                _fields.SetFullyQualifiedName(owner, executionOptions, _fullyQualifiedName);
            }
        }

        /// <summary>
        /// Webhook topic name.
        /// </summary>
        public string WebhookTopic
        {
            get
            {
                return _webhookTopic;
            }
            set
            {
                _webhookTopic = MemoryUtility.StringInternOptional(value, true);
            }
        }

        /// <summary>
        /// Webhook key field name.
        /// </summary>
        public string WebhookKeyField
        {
            get
            {
                return _webhookKeyField;
            }
            set
            {
                _webhookKeyField = MemoryUtility.StringInternOptional(value, true);
            }
        }

        /// <summary>
        /// Enable result cache override.
        /// </summary>
        public bool? ResultCache
        {
            get
            {
                return _resultCache;
            }
            set
            {
                _resultCache = value;
            }
        }

        /// <summary>
        /// Open field.
        /// </summary>
        public Object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        /// <summary>
        /// Public source definition.
        /// </summary>
        public string PublicSourceDefinition
        {
            get
            {
                return _publicSourceDefinition;
            }
            set
            {
                _publicSourceDefinition = value;
            }
        }

        /// <summary>
        /// Label list.
        /// </summary>
        public string LabelList
        {
            get
            {
                return _labelList;
            }
            set
            {
                _labelList = value;
            }
        }

        /// <summary>
        /// Type of view or table.
        /// </summary>
        public string TableType
        {
            get
            {
                // Like TableName, an empty type is thrown rather than returned. The constructors
                // reject an empty type, so this is reached only when the property is later set to
                // empty.
                if (string.IsNullOrEmpty(_tableType))
                {
                    throw new DraritixSystemException(_owner, _executionOptions, "itgenodn011", "Table name missing.");
                }

                return _tableType;
            }
            set
            {
                // The setter does not check the value against
                // KnownObjectType.ObjectDefinitionTypes; only the constructors do.
                string newTableType = MemoryUtility.StringInternOptional(value, true);

                _tableType = newTableType;
            }
        }

        /// <summary>
        /// Whether the object is a table (system, base or plain), not a view or table function.
        /// </summary>
        public bool MapIsTable => TableType is KnownObjectType.SystemTable or KnownObjectType.BaseTable or KnownObjectType.Table;

        /// <summary>
        /// Technical documentation.
        /// </summary>
        public string TechnicalDocumentation
        {
            get
            {
                return _technicalDocumentation;
            }
            set
            {
                _technicalDocumentation = value;
            }
        }

        /// <summary>
        /// Average write rows per minute.
        /// 
        /// Setter is private.
        /// </summary>
        public int? StaticAverageWriteRowsPerMinute
        {
            get
            {
                return _staticAverageWriteRowsPerMinute;
            }
            // The setter is private, so apart from the constructors only
            // ApplyStaticThroughputDefaults can set this figure; the same holds for the other
            // static averages.
            private set
            {
                _staticAverageWriteRowsPerMinute = value;
            }
        }

        public long RowsWritten
        {
            get
            {
                return _rowsWritten;
            }
            set
            {
                _rowsWritten = value;
            }
        }

        public int WritesExecuted
        {
            get
            {
                return _writesExecuted;
            }
            set
            {
                _writesExecuted = value;
            }
        }

        public double RowsWriteTotalClockTimeMs
        {
            get
            {
                return _rowsWriteTotalClockTimeMs;
            }
            set
            {
                _rowsWriteTotalClockTimeMs = value;
            }
        }

        /// <summary>
        /// Average point query rows per minute.
        /// 
        /// Setter is private.
        /// </summary>
        public int? StaticAveragePointQueryRowsPerMinute
        {
            get
            {
                return _staticAveragePointQueryRowsPerMinute;
            }
            private set
            {
                _staticAveragePointQueryRowsPerMinute = value;
            }
        }

        public int PointQueriesExecuted
        {
            get
            {
                return _pointQueriesExecuted;
            }
            set
            {
                _pointQueriesExecuted = value;
            }
        }

        public double PointQueriesExecutionTotalClockTimeMs
        {
            get
            {
                return _pointQueriesExecutionTotalClockTimeMs;
            }
            set
            {
                _pointQueriesExecutionTotalClockTimeMs = value;
            }
        }

        /// <summary>
        /// Average full scan rows per minute.
        /// 
        /// Setter is private.
        /// </summary>
        public int? StaticAverageFullScanRowsPerMinute
        {
            get
            {
                return _staticAverageFullScanRowsPerMinute;
            }
            private set
            {
                _staticAverageFullScanRowsPerMinute = value;
            }
        }

        public long FullTableScanRowsRetrieved
        {
            get
            {
                return _fullTableScanRowsRetrieved;
            }
            set
            {
                _fullTableScanRowsRetrieved = value;
            }
        }

        public int FullTableScansExecuted
        {
            get
            {
                return _fullTableScansExecuted;
            }
            set
            {
                _fullTableScansExecuted = value;
            }
        }

        public double FullTableScanRowRetrievalTotalClockTimeMs
        {
            get
            {
                return _fullTableScanRowRetrievalTotalClockTimeMs;
            }
            set
            {
                _fullTableScanRowRetrievalTotalClockTimeMs = value;
            }
        }

        /// <summary>
        /// Average access latency.
        /// 
        /// Setter is private.
        /// </summary>
        public double? StaticAverageAccessLatencyMs
        {
            get
            {
                return _staticAverageAccessLatencyMs;
            }
            private set
            {
                _staticAverageAccessLatencyMs = value;
            }
        }

        /// <summary>
        /// Populates the static throughput / access figures that are not set yet.
        /// The per-object values take precedence over the provider defaults; values already set remain in place.
        ///
        /// No table leaves the properties unchanged.
        /// </summary>
        public void ApplyStaticThroughputDefaults(StaticThroughputTable table)
        {
            if (table == null)
            {
                return;
            }

            // The per-object entry is looked up by CallSafeName, not by TableName or the qualified
            // name. When the lookup yields null, each figure falls back to the provider values.
            var perObject = table.FindObject(CallSafeName);
            var ofProvider = table.OfProvider;

            // Each ??= assigns only while the property is null and evaluates its right side only
            // then. With latency already 5, nothing changes. With it null, a per-object 12 wins
            // over the provider value, and with no per-object value the provider value is taken,
            // even a null one. OfProvider is dereferenced only in that last case, so it must be
            // non-null whenever a figure is missing from both the property and the entry.
            StaticAverageAccessLatencyMs ??= perObject?.AccessLatencyMs ?? ofProvider.AccessLatencyMs;
            StaticAverageFullScanRowsPerMinute ??= perObject?.FullScanRowsPerMinute ?? ofProvider.FullScanRowsPerMinute;
            StaticAveragePointQueryRowsPerMinute ??= perObject?.PointQueryRowsPerMinute ?? ofProvider.PointQueryRowsPerMinute;
            StaticAverageWriteRowsPerMinute ??= perObject?.WriteRowsPerMinute ?? ofProvider.WriteRowsPerMinute;
        }

        /// <summary>
        /// Average measured access latency.
        /// </summary>
        public double MeasuredAverageAccessLatencyMs
        {
            get
            {
                return _measuredAverageAccessLatencyMs;
            }
            set
            {
                _measuredAverageAccessLatencyMs = value;
            }
        }

        /// <summary>
        /// Business description.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                string description = MemoryUtility.StringInternOptional(value, true);

                _description = description;
            }
        }

        /// <summary>
        /// Extended documentation.
        /// </summary>
        public string Documentation
        {
            get
            {
                return _documentation;
            }
            set
            {
                _documentation = value;
            }
        }

        /// <summary>
        /// The label on screens and reports for this object as singular.
        /// </summary>
        public string LabelSingular
        {
            get
            {
                return _labelSingular;
            }
            set
            {
                _labelSingular = value;
            }
        }

        /// <summary>
        /// The label on screens and reports for this object as plural.
        /// </summary>
        public string LabelPlural
        {
            get
            {
                return _labelPlural;
            }
            set
            {
                _labelPlural = value;
            }
        }

        /// <summary>
        /// Since when is this object available in the provider.
        /// </summary>
        public DateTime? CreationDateUtc
        {
            get
            {
                return _creationDateUtc;
            }
            set
            {
                _creationDateUtc = value;
            }
        }

        /// <summary>
        /// Moment this instance was created.
        /// </summary>
        public DateTime InstanceCreationDateUtc => _instantiationDateUtc;

        /// <summary>
        /// Since when the object was last updated.
        /// </summary>
        public DateTime? LastUpdateDateUtc
        {
            get
            {
                return _lastUpdateDateUtc;
            }
            set
            {
                _lastUpdateDateUtc = value;
            }
        }

        /// <summary>
        /// Current estimated number of rows.
        /// </summary>
        public long? EstimatedNumberOfRows
        {
            get
            {
                return _estimatedNumberOfRows;
            }
            set
            {
                _estimatedNumberOfRows = value;
            }
        }
        
        /// <summary>
        /// Optional maximum number of rows per call.
        /// </summary>
        public int? RowsPerCall
        {
            get
            {
                return _rowsPerCall;
            }
            set
            {
                _rowsPerCall = value;
            }
        }

        /// <summary>
        /// Current estimated size in bytes.
        /// </summary>
        public long? EstimatedSizeBytes
        {
            get
            {
                return _estimatedSizeBytes;
            }
            set
            {
                _estimatedSizeBytes = value;
            }
        }

        /// <summary>
        /// The name to use in queries.
        /// </summary>
        public string CallSafeName
        {
            get
            {
                return _callSafeName;
            }
            set
            {
                // No check here; only the constructors require a non-empty value, and
                // ApplyStaticThroughputDefaults uses it as its lookup key.
                _callSafeName = value;
            }
        }

        /// <summary>
        /// Example of use.
        /// </summary>
        public string Example
        {
            get
            {
                return _example;
            }
            set
            {
                _example = value;
            }
        }

        /// <summary>
        /// Short name to be displayed.
        /// </summary>
        public string ShortName
        {
            get
            {
                return _shortName;
            }
            set
            {
                _shortName = value;
            }
        }

        /// <summary>
        /// Object can be cached across client objects (client-side cache).
        /// </summary>
        public bool ClientSideCacheable
        {
            get
            {
                return _clientSideCacheable;
            }
            set
            {
                _clientSideCacheable = value;
            }
        }

        /// <summary>
        /// Rows from this table/view can be selected.
        /// </summary>
        public bool CanSelect
        {
            get
            {
                return _canSelect;
            }
            set
            {
                _canSelect = value;
            }
        }

        /// <summary>
        /// Rows from this table can be deleted.
        /// </summary>
        public bool CanDelete
        {
            get
            {
                return _canDelete;
            }
            set
            {
                _canDelete = value;
            }
        }

        /// <summary>
        /// Rows from this table can be updated.
        /// </summary>
        public bool CanUpdate
        {
            get
            {
                return _canUpdate;
            }
            set
            {
                _canUpdate = value;
            }
        }

        /// <summary>
        /// Rows to this table/view can be inserted.
        /// </summary>
        public bool CanInsert
        {
            get
            {
                return _canInsert;
            }
            set
            {
                _canInsert = value;
            }
        }

        /// <summary>
        /// Valid.
        /// </summary>
        public bool? Valid
        {
            get
            {
                return _valid;
            }
            set
            {
                _valid = value;
            }
        }

        /// <summary>
        /// Primary key field or an empty string if no primary key.
        ///
        /// May be a comma separated list of columns.
        ///
        /// When empty string, the value of <c>CompositePrimaryKeyFields</c> may be checked
        /// to determine the composite primary key fields. In that case, the primary
        /// key is the composite populated by <c>CompositePrimaryKeyFields</c>.
        /// </summary>
        public string PrimaryKeyField
        {
            get
            {
                return _primaryKeyField;
            }
            set
            {
                _primaryKeyField = value;
            }
        }

        /// <summary>
        /// Composite primary key fields.
        /// </summary>
        public string[] CompositePrimaryKeyFields
        {
            get
            {
                return _compositePrimaryKeyFields;
            }
            set
            {
                _compositePrimaryKeyFields = value;
            }
        }

        /// <summary>
        /// Strength of primary key guarantee (hard or soft).
        /// </summary>
        public KeyGuarantee PrimaryKeyGuarantee
        {
            get
            {
                return _primaryKeyGuarantee;
            }
            set
            {
                _primaryKeyGuarantee = value;
            }
        }

        /// <summary>
        /// Unique keys (alternate keys) of the object, if any.
        /// </summary>
        public IReadOnlyList<UniqueKeyDefinition> UniqueKeys
        {
            get
            {
                return _uniqueKeys;
            }
            set
            {
                _uniqueKeys = value;
            }
        }

        /// <summary>
        /// Foreign keys of the object, if any.
        /// </summary>
        public IReadOnlyList<ForeignKeyDefinition> ForeignKeys
        {
            get
            {
                return _foreignKeys;
            }
            set
            {
                _foreignKeys = value;
            }
        }

        /// <summary>
        /// Equivalent name of table to use when reading the same data.
        /// </summary>
        public string EquivalentForReading
        {
            get
            {
                return _equivalentForReading;
            }
            set
            {
                _equivalentForReading = value;
            }
        }

        /// <summary>
        /// Name of the holder object that provides this object, if any.
        /// </summary>
        public string HolderObjectName
        {
            get
            {
                return _holderObjectName;
            }
            set
            {
                _holderObjectName = value;
            }
        }

        /// <summary>
        /// Indicates whether the server-side row cap for this object should be applied after exact
        /// filters are consumed by the provider.
        /// </summary>
        public bool AppliesRowCapAfterExactFilters
        {
            get
            {
                return _appliesRowCapAfterExactFilters;
            }
            set
            {
                _appliesRowCapAfterExactFilters = value;
            }
        }

        /// <summary>
        /// Gets the tooltip text.
        /// </summary>
        public virtual string ToolTipText()
        {
            // The text is built in two parts: sb holds the plural label, documentation, example
            // and parameters, and sbHeader holds the metadata lines. The header goes after the
            // body at the end.
            StringBuilder sb = new StringBuilder(64);

            StringBuilder sbHeader = new StringBuilder(0);

            if (!string.IsNullOrEmpty(LabelPlural))
            {
                // The plural label heads the text, and Environment.NewLine is the separator, so
                // each later piece starts on its own line.
                sb.AppendSeparated(LabelPlural, Environment.NewLine);
            }

            if (!string.IsNullOrEmpty(Documentation))
            {
                // CRLF, LF or CR each make the documentation multi-line, which puts it on its own
                // line after the label and colon; a single line follows the colon after a space.
                if (Documentation.Contains("\r\n") || Documentation.Contains("\n") || Documentation.Contains("\r"))
                {
                    // The doubled braces keep the resource reference literal in the format string,
                    // leaving {0}, {1} and {2} as the only placeholders.
                    sb.AppendFormatSeparated("{{res:fenladex_documentation}}{0}{1}{2}", Environment.NewLine, COLON_SEPARATOR, Environment.NewLine, Documentation);
                }
                else
                {
                    sb.AppendFormatSeparated("{{res:fenladex_documentation}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, Documentation);
                }
            }

            if (!string.IsNullOrEmpty(Example))
            {
                // The example follows the same single-line or multi-line layout as the
                // documentation.
                if (Example.Contains("\r\n") || Example.Contains("\n") || Example.Contains("\r"))
                {
                    sb.AppendFormatSeparated("{{res:fenladex_example}}{0}{1}{2}", Environment.NewLine, COLON_SEPARATOR, Environment.NewLine, Example);
                }
                else
                {
                    sb.AppendFormatSeparated("{{res:fenladex_example}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, Example);
                }
            }

            // The parameter section appears only for a non-empty list and is framed by line
            // breaks. Its heading is written once, before the first parameter.
            if (TableFunctionParameters != null && TableFunctionParameters.Any())
            {
                sb.Append(Environment.NewLine);

                bool first = true;

                foreach (TableFunctionParameter tfp in TableFunctionParameters)
                {
                    if (first)
                    {
                        sb.AppendSeparated("{res:fenladex_parameters_supported}" + COLON_SEPARATOR, Environment.NewLine);
                        first = false;
                    }

                    // Each parameter becomes one line starting with '- ': the name, a colon and a
                    // required or optional marker, then the data type and the default value with
                    // commas between them, then the parameter's documentation after ' - '.
                    StringBuilder sbFunction = new StringBuilder(128);

                    sbFunction.Append(Environment.NewLine);

                    sbFunction.Append("- ");
                    sbFunction.Append(tfp.Name);
                    sbFunction.Append(COLON_SEPARATOR);
                    sbFunction.Append(" ");
                    sbFunction.Append(tfp.IsPresenceRequired? "{res:fenladex_required}" : "{res:fenladex_optional}");

                    // An empty data type is skipped, but a default value or documentation is shown
                    // whenever it is non-null, even when it is empty.
                    if (!string.IsNullOrEmpty(tfp.DatabaseDataType))
                    {
                        sbFunction.AppendSeparated("{res:fenladex_database_data_type}", ", ");
                        sbFunction.Append(" ");
                        sbFunction.Append(tfp.DatabaseDataType);
                    }

                    if (tfp.DefaultValue != null)
                    {
                        sbFunction.AppendSeparated("{res:fenladex_default_value}", ", ");
                        sbFunction.Append(" ");
                        sbFunction.Append(tfp.DefaultValue);
                    }

                    if (tfp.Documentation != null)
                    {
                        sbFunction.Append(" - ");
                        sbFunction.Append(tfp.Documentation);
                    }

                    sb.Append(sbFunction);
                }

                sb.Append(Environment.NewLine);
            }

            // Each optional header line is written only when its value is present, so unknown
            // values leave no line at all.
            if (!string.IsNullOrEmpty(ShortName))
            {
                sbHeader.AppendFormatSeparated("{{res:fenladex_table_code}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, ShortName);
            }

            // Nullable values such as Valid, the dates and the estimates are passed as formatting
            // arguments only after HasValue is checked.
            if (Valid.HasValue)
            {
                sbHeader.AppendFormatSeparated("{{res:fenladex_valid_flag}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, Valid);
            }

            if (!string.IsNullOrEmpty(LabelSingular))
            {
                sbHeader.AppendFormatSeparated("{{res:fenladex_label_singular}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, LabelSingular);
            }

            if (CreationDateUtc.HasValue)
            {
                sbHeader.AppendFormatSeparated("{{res:fenladex_date_created}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, CreationDateUtc);
            }

            if (LastUpdateDateUtc.HasValue)
            {
                sbHeader.AppendFormatSeparated("{{res:fenladex_date_last_updated}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, LastUpdateDateUtc);
            }

            if (EstimatedNumberOfRows.HasValue)
            {
                sbHeader.AppendFormatSeparated("{{res:fenladex_estimated_number_of_rows}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, EstimatedNumberOfRows);
            }

            if (EstimatedSizeBytes.HasValue)
            {
                sbHeader.AppendFormatSeparated("{{res:fenladex_estimated_size_bytes}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, EstimatedSizeBytes);
            }

            // The five permission and cache flags are written unconditionally, so the header
            // always receives these lines whatever else is missing.
            sbHeader.AppendFormatSeparated("{{res:fenladex_select_flag}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, CanSelect);
            sbHeader.AppendFormatSeparated("{{res:fenladex_insert_flag}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, CanInsert);
            sbHeader.AppendFormatSeparated("{{res:fenladex_update_flag}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, CanUpdate);
            sbHeader.AppendFormatSeparated("{{res:fenladex_delete_flag}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, CanDelete);
            sbHeader.AppendFormatSeparated("{{res:fenladex_client_side_cacheable}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, ClientSideCacheable);

            if (!string.IsNullOrEmpty(WebhookTopic))
            {
                sbHeader.AppendFormatSeparated("{{res:fenladex_webhook_topic}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, WebhookTopic);
            }

            if (!string.IsNullOrEmpty(WebhookKeyField))
            {
                sbHeader.AppendFormatSeparated("{{res:fenladex_webhook_key_field}}{0} {1}", Environment.NewLine, COLON_SEPARATOR, WebhookKeyField);
            }

            // The separating line break is added only when both parts have text, so no blank line
            // is put before the header when the body is empty.
            if (sbHeader.Length > 0)
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                }
            }

            sb.Append(sbHeader);

            return sb.ToString();
        }

        /// <summary>
        /// If object is partition-specific or life-time.
        /// </summary>
        public bool IsPartitionSpecific
        {
            get
            {
                return _isPartitionSpecific;
            }
            set
            {
                _isPartitionSpecific = value;
            }
        }

        /// <summary>
        /// Parameters of this table function.
        /// </summary>
        public TableFunctionParameterList TableFunctionParameters
        {
            get
            {
                return _tableFunctionParameters;
            }
            set
            {
                _tableFunctionParameters = value;
            }
        }

        /// <summary>
        /// Convert the properties of an object definition to an object specification.
        /// </summary>
        public ObjectSpecification ObjectSpecification
        {
            get
            {
                // A new specification is built from the current parts on each read, so changing it
                // does not change this definition.
                return new ObjectSpecification(CatalogName, SchemaName, TableName);
            }
        }

        /// <summary>
        /// If possible that all fields in a result row for this object definition are <c>DBNull</c>.
        /// </summary>
        public bool GetCanHaveAllNullValues(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Delegates to the collection returned by GetFields, so a subclass that overrides
            // GetFields also changes this answer.
            return GetFields(owner, executionOptions, sqlExecutionStep)
                    .CanHaveAllNullValues;
        }

        public override string ToString()
        {
            // Uses the static owner and options because ToString takes no parameters. For schema
            // s, table f of type tablefunction and no escaping, it gives s.f (tablefunction).
            return GetFullQualifiedName(_owner, _executionOptions, null) + " (" + TableType + ")";
        }

        /// <summary>
        /// Label of all supported operations.
        /// </summary>
        public string GetSupportedOperationsLabel(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Lists operations in the fixed order select, insert, update, delete; when no
            // permission is set the result is an empty string. The owner and options are not used.
            StringBuilder sbOperations = new StringBuilder(128);

            if (CanSelect)
            {
                sbOperations.AppendSeparated("select", ", ");
            }

            if (CanInsert)
            {
                sbOperations.AppendSeparated("insert", ", ");
            }

            if (CanUpdate)
            {
                sbOperations.AppendSeparated("update", ", ");
            }

            if (CanDelete)
            {
                sbOperations.AppendSeparated("delete", ", ");
            }

            return sbOperations.ToString();
        }
    }
}

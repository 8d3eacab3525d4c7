/*
 * Builds a read-only, in-memory copy of SQL Server style catalog views (sys.* and
 * INFORMATION_SCHEMA.*) for a database that has schema objects but no data, taking its input from
 * a CatalogSource. Create hands the source to CatalogBuilder, whose BuildCatalog runs in a fixed
 * order. It numbers schemas first, then tables, views, procedures and functions, then primary key,
 * unique and foreign key constraint objects, and finally turns those entries into named rowsets.
 * Identifiers come from a CatalogIdentifierRegistry that the caller may share. The snapshot keeps
 * the builder's rowset, schema-id and object-id dictionaries and its key-column lists, and answers
 * lookups that return null on a miss, except GetRequiredRowset, which throws.
 */
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Draritix.UniversalSQL.Server.DataModel.Catalog;

/// <summary>
/// Immutable read model over the empty Draritix Database that the compiler validates against.
/// </summary>
public sealed class CatalogSnapshot
{
    /// <summary>
    /// First object identifier assigned to user objects.
    ///
    /// <para>
    /// Microsoft reserves the range below 1,000,000 for internal and system objects.
    /// </para>
    /// </summary>
    public const int FirstUserObjectId = 1_000_000;

    /// <summary>
    /// First schema identifier assigned to user schemas.
    ///
    /// <para>
    /// Schema identifiers 1 to 4 are the Microsoft fixed schemas: dbo, guest, INFORMATION_SCHEMA
    /// and sys. User schemas begin at five.
    /// </para>
    /// </summary>
    public const int FirstUserSchemaId = 5;

    /// <summary>
    /// Schema identifier of the <c>sys</c> schema.
    /// </summary>
    public const int SysSchemaId = 4;

    /// <summary>
    /// Index identifier of the heap structure that each table owns.
    /// </summary>
    public const int HeapIndexId = 0;

    /// <summary>
    /// Index identifier of the primary key index of a table.
    ///
    /// <para>
    /// Indexes one and below denote the clustered index, which no table in the UniversalSQL
    /// server owns, so the primary key index carries the second usable identifier.
    /// </para>
    /// </summary>
    public const int PrimaryKeyIndexId = 2;

    /// <summary>
    /// Index identifier of the first unique key index of a table.
    ///
    /// <para>
    /// Microsoft gives primary key and unique constraints increasing indexes in
    /// <c>sys.key_constraints</c>; unique keys follow the primary key index.
    /// </para>
    /// </summary>
    public const int FirstUniqueKeyIndexId = 3;

    /// <summary>
    /// View name to rowset, built by CatalogBuilder with an OrdinalIgnoreCase comparer, so
    /// "SYS.OBJECTS" and "sys.objects" find the same rowset.
    /// </summary>
    private readonly Dictionary<string, CatalogRowset> rowsets;
    /// <summary>
    /// Case-insensitive schema name to schema id; always holds the four fixed schemas at ids 1 to
    /// 4, plus every schema used by a relation, procedure or function in the source.
    /// </summary>
    private readonly Dictionary<string, int> schemaIds;
    /// <summary>
    /// Keyed by the ObjectKey string; only tables, views, procedures and functions are recorded
    /// here, because constraint objects get their identifiers straight from the registry and never
    /// pass through CreateObjectEntry.
    /// </summary>
    private readonly Dictionary<string, int> objectIds;
    /// <summary>
    /// Primary key columns come first, in sorted table order, followed by unique key columns; see
    /// BuildCatalog for how the list is filled.
    /// </summary>
    private readonly IReadOnlyList<CatalogKeyColumn> keyColumns;
    /// <summary>
    /// One row per column pair of each foreign key whose referenced table exists in the source;
    /// foreign keys to other targets never reach this list.
    /// </summary>
    private readonly IReadOnlyList<CatalogForeignKeyColumn> foreignKeyColumns;

    /// <summary>
    /// Schemas fixed by Microsoft rather than made by DDL.
    /// </summary>
    public static IReadOnlyList<string> FixedSchemaNames { get; } =
    [
        "dbo",
        "guest",
        "INFORMATION_SCHEMA",
        "sys"
    ];

    /// <summary>
    /// Only Create calls this; the arguments are the builder's own collections, stored as given, so
    /// the snapshot reads exactly what BuildCatalog filled.
    /// </summary>
    private CatalogSnapshot(
        Dictionary<string, CatalogRowset> rowsets,
        Dictionary<string, int> schemaIds,
        Dictionary<string, int> objectIds,
        IReadOnlyList<CatalogKeyColumn> keyColumns,
        IReadOnlyList<CatalogForeignKeyColumn> foreignKeyColumns)
    {
        // Each field below keeps a reference handed over by Create; nothing here copies or
        // validates the collections.
        this.rowsets = rowsets;
        this.schemaIds = schemaIds;
        this.objectIds = objectIds;
        this.keyColumns = keyColumns;
        this.foreignKeyColumns = foreignKeyColumns;
    }

    /// <summary>
    /// Every key column of the view set, one row per constraint column.
    /// </summary>
    public IReadOnlyList<CatalogKeyColumn> KeyColumns => keyColumns;

    /// <summary>
    /// Every foreign key column of the view set, one row per constraint column.
    /// </summary>
    public IReadOnlyList<CatalogForeignKeyColumn> ForeignKeyColumns => foreignKeyColumns;

    /// <summary>
    /// All view names in the catalog.
    /// </summary>
    public IEnumerable<string> ViewNames => rowsets.Keys;

    /// <summary>
    /// Rowset by normalized view name.
    /// </summary>
    /// <param name="name">Normalized view name.</param>
    public CatalogRowset? GetRowset(
        string name)
    {
        // A miss yields null rather than throwing; callers that cannot continue without the view
        // use GetRequiredRowset instead.
        return
            rowsets.TryGetValue(
                    name,
                    out CatalogRowset? rowset)
                ? rowset
                : null;
    }

    /// <summary>
    /// Required rowset by normalized view name.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Executing options.</param>
    /// <param name="name">Normalized view name.</param>
    public CatalogRowset GetRequiredRowset(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string name)
    {
        // Delegates to GetRowset and turns a null result into a DraritixSystemException that
        // carries the view name in its message.
        return
            GetRowset(name)
            ?? throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensss076",
                $"Missing catalog view {name}.");
    }

    /// <summary>
    /// Returns the deterministic object identifier of a server object.
    /// </summary>
    /// <param name="serverObject">The server object to find.</param>
    /// <returns>The object identifier, or null when the object is unknown to the snapshot.</returns>
    public int? GetObjectId(
        TdsServerObject serverObject)
    {
        // Rebuilds the same key string that CreateObjectEntry stored, so a lookup succeeds only
        // for a table, view, procedure or function that was in the source; a constraint always
        // gives null here.
        return
            objectIds.TryGetValue(
                    ObjectKey(serverObject),
                    out var id)
                ? id
                : null;
    }

    /// <summary>
    /// Returns the deterministic schema identifier of a schema.
    /// </summary>
    /// <param name="schemaName">The schema to find.</param>
    /// <returns>The schema identifier, or null when the schema is unknown.</returns>
    public int? GetSchemaId(
        string schemaName)
    {
        // The dictionary ignores case, so "DBO" finds the fixed dbo schema with id 1.
        return
            schemaIds.TryGetValue(
                    schemaName,
                    out var id)
                ? id
                : null;
    }

    /// <summary>
    /// Creates a snapshot from a materialized catalog source.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Executing options.</param>
    /// <param name="source">The materialized schema objects.</param>
    /// <param name="identifiers">
    /// Catalog identifier allocator.
    ///
    /// <para>
    /// When null, a fresh one is used and the snapshot is therefore standalone.
    /// </para>
    /// </param>
    public static CatalogSnapshot Create(
        GlobalState owner,
        ExecutionOptions executionOptions,
        CatalogSource source,
        CatalogIdentifierRegistry? identifiers = null)
    {
        // A null registry is replaced by a new one, so the object and schema numbers come from
        // that registry's own allocation rather than one shared with earlier snapshots.
        var builder =
            new CatalogBuilder(
                owner,
                executionOptions,
                source,
                identifiers ?? new CatalogIdentifierRegistry());

        // BuildCatalog runs as the first argument, before the later arguments are read; the four
        // builder properties are the same collection instances it has just filled, so the snapshot
        // receives complete data.
        return
            new CatalogSnapshot(
                builder.BuildCatalog(),
                builder.SchemaIdsByName,
                builder.ObjectIdsByName,
                builder.KeyColumns2,
                builder.ForeignKeyColumns2);
    }

    /// <summary>
    /// Key format is kind, schema and name joined by the control character U+0001, so the schema
    /// and name parts cannot run into each other the way a dot could. Types not listed fall back to
    /// their runtime class name as the kind.
    /// </summary>
    private static string ObjectKey(
        TdsServerObject serverObject)
    {
        // Arms are tried top to bottom and the first type pattern that matches wins; anything
        // outside the four kinds uses GetType().Name so distinct classes still get distinct keys.
        var kind =
            serverObject switch
            {
                TdsServerTable =>
                    "table",
                TdsServerView =>
                    "view",
                TdsServerStoredProcedure =>
                    "procedure",
                TdsServerFunction =>
                    "function",
                _ =>
                    serverObject.GetType().Name
            };

        // Example: a table in schema dbo named Orders gives "table", U+0001, "dbo", U+0001,
        // "Orders"; a view with the same schema and name differs only in the leading kind, so the
        // two get separate identifiers.
        return $"{kind}\u0001{serverObject.SchemaName}\u0001{serverObject.Name}";
    }

    /// <summary>
    /// One row of <c>sys.objects</c>.
    /// </summary>
    private sealed class ObjectEntry
    {
        /// <summary>
        /// Holds every value a row of sys.objects needs. The same entry type also serves as the
        /// constraint object for primary, unique and foreign keys, whose ParentId is the owning
        /// table's object id.
        /// </summary>
        public ObjectEntry(
            int objectId,
            string name,
            int schemaId,
            int parentId,
            string typeCode,
            string typeDescription,
            DateTime createDate,
            DateTime modifyDate)
        {
            ObjectId = objectId;
            Name = name;
            SchemaId = schemaId;
            ParentId = parentId;
            TypeCode = typeCode;
            TypeDescription = typeDescription;
            CreateDate = createDate;
            ModifyDate = modifyDate;
        }

        public int ObjectId { get; }

        public string Name { get; }

        public int SchemaId { get; }

        /// <summary>
        /// Zero for tables, views, procedures and functions (CreateObjectEntry callers pass 0); the
        /// owning table's object id for constraint entries.
        /// </summary>
        public int ParentId { get; }

        public string TypeCode { get; }

        public string TypeDescription { get; }

        public DateTime CreateDate { get; }

        public DateTime ModifyDate { get; }

        /// <summary>
        /// Values follow ObjectColumns position by position: name, object_id, principal_id,
        /// schema_id, parent_object_id, type, type_desc, create_date, modify_date and three flags.
        /// Reordering either list without the other shifts every column in sys.objects and in each
        /// view built by concatenating after it.
        /// </summary>
        public object[] ToRowValues()
        {
            // principal_id is always null and the three trailing flags (is_ms_shipped,
            // is_published, is_schema_published) are always false for every object in this
            // catalog.
            return
            [
                Name,
                ObjectId,
                null,
                SchemaId,
                ParentId,
                TypeCode,
                TypeDescription,
                CreateDate,
                ModifyDate,
                false,
                false,
                false
            ];
        }
    }

    /// <summary>
    /// A unique key of a table with its constraint object and index identifier.
    /// </summary>
    private sealed class UniqueKeyEntry
    {
        /// <summary>
        /// Ties a unique key to the table that owns it, to its own constraint entry (held in
        /// Parent) and to the index id that the key's backing index uses.
        /// </summary>
        public UniqueKeyEntry(
            CatalogRelation relation,
            TdsServerKey key,
            ObjectEntry parent,
            int ordinal)
        {
            Relation = relation;
            Key = key;
            Parent = parent;
            Ordinal = ordinal;
        }

        public CatalogRelation Relation { get; }

        public TdsServerKey Key { get; }

        /// <summary>
        /// This is the unique constraint's own sys.objects entry, not the table's; its ParentId
        /// points at the table.
        /// </summary>
        public ObjectEntry Parent { get; }

        /// <summary>
        /// Equals FirstUniqueKeyIndexId plus the key's position in the table's UniqueKeys list, so
        /// the first key is 3 and the second is 4. It is reused as index_id, stats_id and
        /// unique_index_id.
        /// </summary>
        public int Ordinal { get; }
    }

    /// <summary>
    /// A foreign key of a table with its constraint object and the key it references.
    /// </summary>
    private sealed class ForeignKeyEntry
    {
        /// <summary>
        /// Describes a foreign key whose referenced table was found among the source tables. Parent
        /// is the constraint's own object entry, and ReferencedKey names the primary or unique key
        /// that the referenced columns match.
        /// </summary>
        public ForeignKeyEntry(
            CatalogRelation relation,
            TdsServerForeignKey foreignKey,
            ObjectEntry parent,
            CatalogRelation referencedRelation,
            (string Name, int IndexId)? referencedKey)
        {
            Relation = relation;
            ForeignKey = foreignKey;
            Parent = parent;
            ReferencedRelation = referencedRelation;
            ReferencedKey = referencedKey;
        }

        public CatalogRelation Relation { get; }

        public TdsServerForeignKey ForeignKey { get; }

        public ObjectEntry Parent { get; }

        public CatalogRelation ReferencedRelation { get; }

        /// <summary>
        /// Null when the referenced columns match neither the primary key nor any unique key of the
        /// referenced table; sys.foreign_keys then shows a null key_index_id and INFORMATION_SCHEMA
        /// shows no unique constraint.
        /// </summary>
        public (string Name, int IndexId)? ReferencedKey { get; }
    }

    /// <summary>
    /// Assembles the empty Draritix Database: give every object an identity, then publish
    /// the rowsets the compiler validates against.
    /// </summary>
    private sealed class CatalogBuilder
    {
        /// <summary>
        /// Passed through to DraritixSystemException, view definition generation and
        /// SqlServerSystemType lookups.
        /// </summary>
        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;
        private readonly CatalogSource source;
        /// <summary>
        /// Every object and schema identifier comes from this registry; the builder only chooses
        /// the keys and the order in which they are requested.
        /// </summary>
        private readonly CatalogIdentifierRegistry identifiers;

        /// <summary>
        /// Filled by AddRowset; a second AddRowset call under the same name replaces the earlier
        /// rowset.
        /// </summary>
        private readonly Dictionary<string, CatalogRowset> rowsets =
            new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The constructor only stores its inputs; no identifiers are requested and no rowsets
        /// exist until BuildCatalog runs.
        /// </summary>
        public CatalogBuilder(
            GlobalState owner,
            ExecutionOptions executionOptions,
            CatalogSource source,
            CatalogIdentifierRegistry identifiers)
        {
            this.owner = owner;
            this.executionOptions = executionOptions;
            this.source = source;
            this.identifiers = identifiers;
        }

        /// <summary>
        /// Identifiers keyed by <see cref="CatalogSnapshot.ObjectKey"/>.
        /// </summary>
        internal Dictionary<string, int> ObjectIdsByName { get; } = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Known schema names, including the Microsoft fixed ones.
        /// </summary>
        internal Dictionary<string, int> SchemaIdsByName { get; } = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Key column of every primary and unique key, one row per constraint column.
        /// </summary>
        internal List<CatalogKeyColumn> KeyColumns2 { get; } = [];

        /// <summary>
        /// Foreign key column of the set, one row per constraint column.
        /// </summary>
        internal List<CatalogForeignKeyColumn> ForeignKeyColumns2 { get; } = [];

        /// <summary>
        /// Runs once per builder and returns the filled rowset dictionary. The order matters:
        /// schemas, then top-level objects, then primary keys, then unique keys, then foreign keys,
        /// because each step reads results of the steps before it.
        /// </summary>
        internal Dictionary<string, CatalogRowset> BuildCatalog()
        {
            // Must come first: CreateObjectEntry indexes SchemaIdsByName directly and would throw
            // KeyNotFoundException for any schema not assigned yet.
            AssignSchemaIds();

            // Relations are split on IsTable and sorted by schema and then name, ignoring case, so
            // identifiers are requested in the same order however the source lists its objects.
            var tables = SortByName(source.Relations.Where(relation => relation.IsTable), relation => relation.Relation);
            var views = SortByName(source.Relations.Where(relation => !relation.IsTable), relation => relation.Relation);
            // Procedures and functions are their own server objects, so the selector passed to
            // SortByName returns the item itself.
            var procedures = SortByName(source.Procedures, procedure => procedure);
            var functions = SortByName(source.Functions, function => function);

            // Top-level objects get parent id 0. ToDictionary keys on the CatalogRelation
            // instance, so the same instance appearing twice throws.
            var tableEntries =
                tables.ToDictionary(
                    table => table,
                    table => CreateObjectEntry(table.Relation, 0, "U", "USER_TABLE"));
            var viewEntries =
                views.ToDictionary(
                    view => view,
                    view => CreateObjectEntry(view.Relation, 0, "V", "VIEW"));
            // Type code comes from the procedure itself; GetProcedureTypeDescription maps it to
            // type_desc and falls back to SQL_STORED_PROCEDURE for codes it does not know.
            var procedureEntries =
                procedures
                    .Select(procedure => (Procedure: procedure, Entry: CreateObjectEntry(procedure, 0, procedure.Type, GetProcedureTypeDescription(procedure.Type))))
                    .ToList();
            // Same shape as procedures, using GetFunctionTypeDescription with SQL_SCALAR_FUNCTION
            // as the fallback.
            var functionEntries =
                functions
                    .Select(function => (Function: function, Entry: CreateObjectEntry(function, 0, function.Type, GetFunctionTypeDescription(function.Type))))
                    .ToList();

            // Primary key constraint entry per table; a table with no primary key columns gets no
            // entry, and later steps use ContainsKey on this dictionary to decide whether a
            // primary key exists.
            var keyEntries = new Dictionary<CatalogRelation, ObjectEntry>();

            foreach (var table in tables.Where(table => table.PrimaryKeyColumns.Count > 0))
            {
                var tableEntry = tableEntries[table];

                // Registry key is "PK", schema and table joined by U+0001, so each table has at
                // most one primary key identity. The constraint takes the table's schema, dates
                // and object id as its parent.
                keyEntries[table] =
                    new ObjectEntry(
                        identifiers.GetOrAddObjectId($"PK\u0001{table.Relation.SchemaName}\u0001{table.Relation.Name}"),
                        GetPrimaryKeyName(table),
                        tableEntry.SchemaId,
                        tableEntry.ObjectId,
                        "PK",
                        "PRIMARY_KEY_CONSTRAINT",
                        tableEntry.CreateDate,
                        tableEntry.ModifyDate);
            }

            // Constraint names share one namespace per schema (case-insensitive), so names are
            // tracked by schema name rather than by table.
            var usedNames = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

            // Primary key names are reserved before any unique or foreign key name, so a generated
            // or declared name that collides with one gets a numeric suffix instead of duplicating
            // it.
            foreach (var table in keyEntries.Keys)
            {
                GetUsedNames(usedNames, table).Add(GetPrimaryKeyName(table));
            }

            var uniqueEntries = new List<UniqueKeyEntry>();

            // Unique keys are numbered per table in declaration order; all of them are built
            // before any foreign key because FindReferencedKey searches this list.
            foreach (var table in tables)
            {
                var tableEntry = tableEntries[table];

                for (int index = 0; index < table.UniqueKeys.Count; index++)
                {
                    var key = table.UniqueKeys[index];
                    // A blank key name gets a generated one: table Orders with unique columns Code
                    // and Region yields "UQ_Orders_Code_Region"; if that is already taken in the
                    // schema it becomes "UQ_Orders_Code_Region_2".
                    var name = ReserveConstraintName(GetUsedNames(usedNames, table), key.Name, "UQ", table, key.Columns);
                    var entry =
                        new ObjectEntry(
                            identifiers.GetOrAddObjectId($"UQ\u0001{table.Relation.SchemaName}\u0001{table.Relation.Name}\u0001{name}"),
                            name,
                            tableEntry.SchemaId,
                            tableEntry.ObjectId,
                            "UQ",
                            "UNIQUE_CONSTRAINT",
                            tableEntry.CreateDate,
                            tableEntry.ModifyDate);

                    // Index id is 3 plus the position in UniqueKeys, so it stays in line with the
                    // ordinal loop above.
                    uniqueEntries.Add(new UniqueKeyEntry(table, key, entry, FirstUniqueKeyIndexId + index));
                }
            }

            // Lets a foreign key find its target table by schema and name without regard to case;
            // both parts are upper-cased with the invariant culture.
            var tablesByName = new Dictionary<(string, string), CatalogRelation>();

            foreach (var table in tables)
            {
                // TryAdd keeps the first table when two differ only by case, so later duplicates
                // cannot become foreign key targets.
                tablesByName.TryAdd((table.Relation.SchemaName.ToUpperInvariant(), table.Relation.Name.ToUpperInvariant()), table);
            }

            var foreignKeyEntries = new List<ForeignKeyEntry>();

            foreach (var table in tables)
            {
                var tableEntry = tableEntries[table];

                foreach (var foreignKey in table.ForeignKeys)
                {
                    // Only tables in this source can be referenced; a foreign key to a view or to
                    // a table outside the source is dropped here and appears in no rowset and no
                    // column list.
                    if (!tablesByName.TryGetValue(
                            (foreignKey.ReferencedSchemaName.ToUpperInvariant(), foreignKey.ReferencedTableName.ToUpperInvariant()),
                            out var referenced))
                    {
                        continue;
                    }

                    // A generated name includes the referencing columns, the word "to" and the
                    // target table: Orders(CustomerId) to Customers gives
                    // "FK_Orders_CustomerId_to_Customers".
                    var name =
                        ReserveConstraintName(
                            GetUsedNames(usedNames, table),
                            foreignKey.Name,
                            "FK",
                            table,
                            [.. foreignKey.Columns, "to", referenced.Relation.Name]);
                    // Type code "F" with FOREIGN_KEY_CONSTRAINT, parented on the referencing table
                    // and keyed in the registry by schema, table and the reserved name.
                    var entry =
                        new ObjectEntry(
                            identifiers.GetOrAddObjectId($"FK\u0001{table.Relation.SchemaName}\u0001{table.Relation.Name}\u0001{name}"),
                            name,
                            tableEntry.SchemaId,
                            tableEntry.ObjectId,
                            "F",
                            "FOREIGN_KEY_CONSTRAINT",
                            tableEntry.CreateDate,
                            tableEntry.ModifyDate);

                    // The referenced key is resolved now, against the complete unique key list,
                    // and stored so later rowsets agree on which key each foreign key points at.
                    foreignKeyEntries.Add(
                        new ForeignKeyEntry(
                            table,
                            foreignKey,
                            entry,
                            referenced,
                            FindReferencedKey(referenced, uniqueEntries, foreignKey.ReferencedColumns)));
                }
            }

            // Every object and constraint entry goes into one list sorted by object id, so
            // sys.objects is ordered by identifier rather than by kind.
            var objectEntries =
                tableEntries.Values
                    .Concat(viewEntries.Values)
                    .Concat(procedureEntries.Select(pair => pair.Entry))
                    .Concat(functionEntries.Select(pair => pair.Entry))
                    .Concat(keyEntries.Values)
                    .Concat(uniqueEntries.Select(unique => unique.Parent))
                    .Concat(foreignKeyEntries.Select(foreignKey => foreignKey.Parent))
                    .OrderBy(entry => entry.ObjectId)
                    .ToList();

            // sys.objects and sys.all_objects receive the same rows; all_objects differs only in
            // declaring the three ship/publish flags nullable.
            AddRowset(
                "sys.objects",
                ObjectColumns(),
                objectEntries.Select(entry => entry.ToRowValues()));
            AddRowset(
                "sys.all_objects",
                WithNullability(ObjectColumns(), true, "is_ms_shipped", "is_published", "is_schema_published"),
                objectEntries.Select(entry => entry.ToRowValues()));
            // A sys.tables row is the object row followed by GetTableValues, matching
            // ObjectColumns followed by TableColumns. The Select is lazy and runs inside
            // AddRowset.
            AddRowset(
                "sys.tables",
                ObjectColumns().Concat(TableColumns()),
                tables.Select(table => tableEntries[table].ToRowValues().Concat(GetTableValues(table)).ToArray()));
            AddRowset(
                "sys.views",
                ObjectColumns().Concat(ViewColumns()),
                views.Select(view => viewEntries[view].ToRowValues().Concat(GetViewValues()).ToArray()));
            // sys.all_views loosens seven flag columns to nullable and makes type non-nullable;
            // the inner WithNullability runs first, then the outer one on its result.
            AddRowset(
                "sys.all_views",
                WithNullability(
                    WithNullability(
                        ObjectColumns().Concat(ViewColumns()),
                        true,
                        "is_ms_shipped",
                        "is_published",
                        "is_schema_published",
                        "has_opaque_metadata",
                        "has_unchecked_assembly_data",
                        "with_check_option",
                        "is_date_correlation_view"),
                    false,
                    "type"),
                views.Select(view => viewEntries[view].ToRowValues().Concat(GetViewValues()).ToArray()));
            // Only stored procedures appear in sys.procedures; functions are visible through
            // sys.objects, the module rowsets and the parameter rowsets.
            AddRowset(
                "sys.procedures",
                ObjectColumns().Concat(ProcedureColumns()),
                procedureEntries.Select(pair => pair.Entry.ToRowValues().Concat(GetProcedureValues()).ToArray()));
            // Primary key constraints list unique_index_id 2; unique constraints list their own
            // ordinal, which matches the index ids written to sys.indexes below.
            AddRowset(
                "sys.key_constraints",
                ObjectColumns().Concat(KeyConstraintColumns()),
                keyEntries.Values
                    .Select(entry => entry.ToRowValues().Concat(GetKeyConstraintValues(PrimaryKeyIndexId)).ToArray())
                    .Concat(uniqueEntries.Select(unique => unique.Parent.ToRowValues().Concat(GetKeyConstraintValues(unique.Ordinal)).ToArray())));

            // Tables come first, then views, each in sorted order, and within a relation the rows
            // follow column id.
            var columnRows = new List<object[]>();

            foreach (var (relation, entry) in
                     tables.Select(table => (Relation: table, Entry: tableEntries[table]))
                         .Concat(views.Select(view => (Relation: view, Entry: viewEntries[view]))))
            {
                // GetColumnRows is an iterator, so the type lookups and CatalogColumnFacts calls
                // run here while AddRange consumes it.
                columnRows.AddRange(GetColumnRows(relation, entry));
            }

            // The same list backs both views; AddRowset copies it with ToList, so the two rowsets
            // hold separate lists of the same row arrays.
            AddRowset("sys.columns", ColumnColumns(), columnRows);
            AddRowset("sys.all_columns", ColumnColumns(), columnRows);
            // One sys.types row per SqlServerSystemType.All entry, all placed in the sys schema.
            AddRowset("sys.types", TypeColumns(), SqlServerSystemType.All.Select(GetTypeValues));

            // The index rows are collected once here and also feed sys.partitions and sys.stats
            // through AddStorageRowsets.
            var indexRows = new List<object[]>();
            var indexColumnRows = new List<object[]>();

            foreach (var table in tables)
            {
                var tableEntry = tableEntries[table];

                // Every table gets a heap row with index id 0, type 0, no name and neither unique
                // nor primary, whether or not it has keys.
                indexRows.Add(GetIndexValues(tableEntry.ObjectId, null, HeapIndexId, 0, "HEAP", false, false));

                if (keyEntries.ContainsKey(table))
                {
                    // The primary key index uses id 2 and type 2 NONCLUSTERED, is unique and is
                    // flagged as the primary key; its name matches the constraint's.
                    indexRows.Add(GetIndexValues(tableEntry.ObjectId, GetPrimaryKeyName(table), PrimaryKeyIndexId, 2, "NONCLUSTERED", true, true));

                    // Ordinals are 1-based and serve as both index_column_id and key_ordinal;
                    // GetColumnId throws if a key names a column the table lacks.
                    for (int ordinal = 1; ordinal <= table.PrimaryKeyColumns.Count; ordinal++)
                    {
                        indexColumnRows.Add(
                        [
                            tableEntry.ObjectId,
                            PrimaryKeyIndexId,
                            ordinal,
                            GetColumnId(table, table.PrimaryKeyColumns[ordinal - 1]),
                            (byte)ordinal,
                            (byte)0,
                            false,
                            false,
                            (byte)0
                        ]);
                    }
                }

                // Unique entries are matched to this table by reference, so the same
                // CatalogRelation instance collected earlier must be the one in tables.
                foreach (var unique in uniqueEntries.Where(unique => ReferenceEquals(unique.Relation, table)))
                {
                    // Unique constraint indexes are unique, not primary, and set
                    // is_unique_constraint through the optional eighth argument.
                    indexRows.Add(GetIndexValues(tableEntry.ObjectId, unique.Parent.Name, unique.Ordinal, 2, "NONCLUSTERED", true, false, true));

                    for (int ordinal = 1; ordinal <= unique.Key.Columns.Count; ordinal++)
                    {
                        indexColumnRows.Add(
                        [
                            tableEntry.ObjectId,
                            unique.Ordinal,
                            ordinal,
                            GetColumnId(table, unique.Key.Columns[ordinal - 1]),
                            (byte)ordinal,
                            (byte)0,
                            false,
                            false,
                            (byte)0
                        ]);
                    }
                }
            }

            AddRowset("sys.indexes", IndexColumns(), indexRows);
            AddRowset("sys.index_columns", IndexColumnColumns(), indexColumnRows);
            // Runs after the loop so partitions and statistics cover every heap, primary key and
            // unique index row.
            AddStorageRowsets(indexRows);
            // Rows are the constraint's object row followed by the ten columns of
            // ForeignKeyConstraintColumns, in that order.
            AddRowset(
                "sys.foreign_keys",
                ObjectColumns().Concat(ForeignKeyConstraintColumns()),
                foreignKeyEntries.Select(foreignKey =>
                {
                    // referenced_object_id always resolves because the target was found in
                    // tablesByName, which holds only tables from tableEntries. The two referential
                    // actions are 0 NO_ACTION, and is_system_named is true when the foreign key
                    // declared no name of its own.
                    object[] values =
                    [
                        tableEntries[foreignKey.ReferencedRelation].ObjectId,
                        foreignKey.ReferencedKey?.IndexId,
                        false,
                        false,
                        foreignKey.ForeignKey.IsNotTrusted,
                        (byte)0,
                        "NO_ACTION",
                        (byte)0,
                        "NO_ACTION",
                        string.IsNullOrWhiteSpace(foreignKey.ForeignKey.Name)
                    ];

                    return foreignKey.Parent.ToRowValues().Concat(values).ToArray();
                }));

            // Column pairs are matched by position: the n-th referencing column goes with the n-th
            // referenced column.
            var foreignKeyColumnRows = new List<object[]>();

            foreach (var foreignKey in foreignKeyEntries)
            {
                for (int ordinal = 1; ordinal <= foreignKey.ForeignKey.Columns.Count; ordinal++)
                {
                    // Values follow ForeignKeyColumnColumns: constraint id, 1-based ordinal,
                    // parent table and column id, referenced table and column id.
                    foreignKeyColumnRows.Add(
                    [
                        foreignKey.Parent.ObjectId,
                        ordinal,
                        tableEntries[foreignKey.Relation].ObjectId,
                        GetColumnId(foreignKey.Relation, foreignKey.ForeignKey.Columns[ordinal - 1]),
                        tableEntries[foreignKey.ReferencedRelation].ObjectId,
                        GetColumnId(foreignKey.ReferencedRelation, foreignKey.ForeignKey.ReferencedColumns[ordinal - 1])
                    ]);
                }
            }

            AddRowset("sys.foreign_key_columns", ForeignKeyColumnColumns(), foreignKeyColumnRows);
            // INFORMATION_SCHEMA views are built from the same entries, so constraint names and
            // order agree with the sys views.
            AddInformationSchemaRowsets(tables, keyEntries, uniqueEntries, foreignKeyEntries);

            // KeyColumns2 is filled last, from the same entries, with primary key columns first
            // (isPrimary true, index 2) and unique key columns after (isPrimary false, their own
            // ordinal).
            foreach (var table in tables.Where(table => keyEntries.ContainsKey(table)))
            {
                for (int ordinal = 1; ordinal <= table.PrimaryKeyColumns.Count; ordinal++)
                {
                    KeyColumns2.Add(
                        new CatalogKeyColumn(
                            table.Relation.SchemaName,
                            table.Relation.Name,
                            GetPrimaryKeyName(table),
                            true,
                            table.PrimaryKeyColumns[ordinal - 1],
                            ordinal,
                            PrimaryKeyIndexId));
                }
            }

            foreach (var unique in uniqueEntries)
            {
                for (int ordinal = 1; ordinal <= unique.Key.Columns.Count; ordinal++)
                {
                    KeyColumns2.Add(
                        new CatalogKeyColumn(
                            unique.Relation.Relation.SchemaName,
                            unique.Relation.Relation.Name,
                            unique.Parent.Name,
                            false,
                            unique.Key.Columns[ordinal - 1],
                            ordinal,
                            unique.Ordinal));
                }
            }

            // One CatalogForeignKeyColumn per column pair, carrying the constraint's object id and
            // name, both tables, the trust flag and the matched key name, which is null when none
            // matched.
            foreach (var foreignKey in foreignKeyEntries)
            {
                for (int ordinal = 1; ordinal <= foreignKey.ForeignKey.Columns.Count; ordinal++)
                {
                    ForeignKeyColumns2.Add(
                        new CatalogForeignKeyColumn(
                            foreignKey.Parent.ObjectId,
                            foreignKey.Parent.Name,
                            foreignKey.Relation.Relation.SchemaName,
                            foreignKey.Relation.Relation.Name,
                            foreignKey.ForeignKey.Columns[ordinal - 1],
                            foreignKey.ReferencedRelation.Relation.SchemaName,
                            foreignKey.ReferencedRelation.Relation.Name,
                            foreignKey.ForeignKey.ReferencedColumns[ordinal - 1],
                            ordinal,
                            foreignKey.ForeignKey.IsNotTrusted,
                            foreignKey.ReferencedKey?.Name));
                }
            }

            // Module rowsets need the view and routine entries for object ids and call into the
            // source for definitions and parameters.
            AddModuleRowsets(views, viewEntries, procedureEntries, functionEntries);

            // These views exist with full column lists but no rows, so queries against them find
            // the view and return nothing.
            AddRowset(
                "sys.synonyms",
                ObjectColumns().Concat<CatalogColumn>([new("base_object_name", "nvarchar(1035)", true)]),
                []);
            AddRowset("sys.triggers", TriggerColumns(), []);
            AddRowset("sys.extended_properties", ExtendedPropertyColumns(), []);
            AddRowset("sys.default_constraints", ObjectColumns().Concat(DefaultConstraintColumns()), []);
            AddRowset("sys.check_constraints", ObjectColumns().Concat(CheckConstraintColumns()), []);
            AddRowset("sys.table_types", TypeColumns().Concat(TableTypeColumns()), []);
            // Principals are the last rowset added, after all object-based views.
            AddPrincipals();

            // The caller receives the same dictionary instance the builder has filled, not a copy.
            return rowsets;
        }

        /// <summary>
        /// Storage rowsets: one PRIMARY data space and filegroup, plus one partition per index row
        /// and one statistics row per non-heap index.
        /// </summary>
        private void AddStorageRowsets(
            List<object[]> indexRows)
        {
            // data_space_id 1 here is the value that GetIndexValues writes as each index's
            // data_space_id.
            AddRowset("sys.data_spaces", DataSpaceColumns(), [GetPrimaryDataSpaceValues()]);

            // The filegroup row extends the data space values with guid, log filegroup id and two
            // flags; the spread copies the freshly returned array.
            object[] filegroup = [.. GetPrimaryDataSpaceValues(), null, null, false, false];

            // is_default becomes nullable for sys.filegroups only; sys.data_spaces keeps it
            // non-nullable.
            AddRowset(
                "sys.filegroups",
                WithNullability(DataSpaceColumns(), true, "is_default").Concat(FilegroupColumns()),
                [filegroup]);

            var partitionRows = new List<object[]>();
            var statisticRows = new List<object[]>();

            foreach (var indexRow in indexRows)
            {
                // Positions 0 and 2 are object_id and index_id as laid out by GetIndexValues,
                // which always stores ints there.
                var objectId = (int)(indexRow[0] ?? 0);
                var indexId = (int)(indexRow[2] ?? 0);
                var partitionId = GetPartitionId(objectId, indexId);

                // One partition per index: partition_number 1, hobt_id equal to partition_id, rows
                // 0, no compression.
                partitionRows.Add([partitionId, objectId, indexId, 1, partitionId, 0L, (short)0, (byte)0, "NONE", false, "OFF"]);

                // Heaps have no statistics; primary key and unique indexes each get a statistics
                // row with the index's name and id as stats_id.
                if (indexId != HeapIndexId)
                {
                    statisticRows.Add([objectId, indexRow[1], indexId, false, false, false, false, null, false, false, false, 0, "Sort based statistics", false]);
                }
            }

            AddRowset("sys.partitions", PartitionColumns(), partitionRows);
            AddRowset("sys.stats", StatisticColumns(), statisticRows);
        }

        /// <summary>
        /// Collects module definitions for views, procedures and functions, and parameter rows for
        /// procedures and functions, then publishes four rowsets.
        /// </summary>
        private void AddModuleRowsets(
            List<CatalogRelation> views,
            Dictionary<CatalogRelation, ObjectEntry> viewEntries,
            List<(TdsServerStoredProcedure Procedure, ObjectEntry Entry)> procedureEntries,
            List<(TdsServerFunction Function, ObjectEntry Entry)> functionEntries)
        {
            var parameterRows = new List<object[]>();
            var modules = new List<(int ObjectId, string Definition)>();

            foreach (var view in views)
            {
                // Only relations whose server object is a TdsServerView get a definition; any
                // other view object gets no sys.sql_modules row.
                if (view.Relation is TdsServerView serverView)
                {
                    modules.Add((viewEntries[view].ObjectId, serverView.GetDefinition(owner, executionOptions)));
                }
            }

            foreach (var (procedure, entry) in procedureEntries)
            {
                // Parameters are fetched once and used twice: for the parameter rows and for
                // building the procedure's definition text.
                var parameters = source.GetParameters(procedure);

                parameterRows.AddRange(
                    parameters.Select(parameter => GetParameterValues(entry.ObjectId, parameter.Name, parameter.ParameterId, parameter.TypeInfo, parameter.IsOutput)));
                modules.Add(
                    (entry.ObjectId,
                     procedure.BuildDefinition(
                         owner,
                         executionOptions,
                         parameters.Select(parameter => (parameter.Name, parameter.TypeInfo)))));
            }

            foreach (var (function, entry) in functionEntries)
            {
                var parameters = source.GetParameters(function);

                // A scalar function with a return parameter gets an extra unnamed row with
                // parameter id 0 and is_output true, placed before its ordinary parameters after
                // sorting.
                if (function.IsScalar && function.ReturnParameter != null)
                {
                    parameterRows.Add(GetParameterValues(entry.ObjectId, string.Empty, 0, function.ReturnParameter.Metadata.TypeInfo, true));
                }

                parameterRows.AddRange(
                    parameters.Select(parameter => GetParameterValues(entry.ObjectId, parameter.Name, parameter.ParameterId, parameter.TypeInfo, parameter.IsOutput)));
                modules.Add(
                    (entry.ObjectId,
                     function.GenerateDefinition(
                         owner,
                         executionOptions,
                         parameters.Select(parameter => (parameter.Name, parameter.TypeInfo)))));
            }

            // Definitions are sorted by object id; the flags that follow match ModuleColumns
            // position by position.
            var moduleRows =
                modules
                    .OrderBy(module => module.ObjectId)
                    .Select(module => new object[] { module.ObjectId, module.Definition, true, true, false, false, false, false, null, false, false, false })
                    .ToList();

            // Parameter rows are sorted by object id and then parameter id (positions 0 and 2), so
            // a function's return row at id 0 comes first.
            parameterRows =
                parameterRows
                    .OrderBy(row => (int)(row[0] ?? 0))
                    .ThenBy(row => (int)(row[2] ?? 0))
                    .ToList();

            // sys.parameters and sys.all_parameters share rows, as do sys.sql_modules and
            // sys.all_sql_modules.
            AddRowset("sys.parameters", ParameterColumns(), parameterRows);
            AddRowset("sys.all_parameters", ParameterColumns(), parameterRows);
            AddRowset("sys.sql_modules", ModuleColumns(), moduleRows);
            AddRowset("sys.all_sql_modules", ModuleColumns(), moduleRows);
        }

        /// <summary>
        /// Builds one parameter row in ParameterColumns order; the type comes from
        /// SqlServerSystemType.ForColumn, which may throw for a type it cannot map.
        /// </summary>
        private object[] GetParameterValues(
            int objectId,
            string name,
            int parameterId,
            ColumnTypeInfo typeInfo,
            bool isOutput)
        {
            var type = SqlServerSystemType.ForColumn(owner, executionOptions, typeInfo);

            // Precision falls back to the system type's value; scale falls back to 0 for decimal
            // and numeric and to the type's scale otherwise. is_nullable is always true.
            return
            [
                objectId,
                name,
                parameterId,
                type.SystemTypeId,
                type.UserTypeId,
                GetMaxLength(typeInfo),
                typeInfo.Precision ?? type.Precision,
                typeInfo.Scale ?? (type.Name is "decimal" or "numeric" ? (byte)0 : type.Scale),
                isOutput,
                false,
                false,
                false,
                null,
                0,
                false,
                true,
                null,
                null,
                null,
                null,
                null
            ];
        }

        /// <summary>
        /// Packs object and index ids into one long, object id in the upper bits.
        /// </summary>
        private static long GetPartitionId(
            int objectId,
            int indexId)
        {
            // The shift binds before the OR. Example: object 1,000,000 with index 2 gives
            // 1,000,000 × 65,536 + 2 = 65,536,000,002, and its heap (index 0) gives
            // 65,536,000,000. Ids stay distinct while index ids are below 65,536.
            return (long)objectId << 16 | (uint)indexId;
        }

        /// <summary>
        /// Returns a new array on each call: name PRIMARY, id 1, type FG, is_default true,
        /// is_system false.
        /// </summary>
        private static object[] GetPrimaryDataSpaceValues()
        {
            return ["PRIMARY", 1, "FG", "ROWS_FILEGROUP", true, false];
        }

        /// <summary>
        /// Every fixed principal gets the same constant timestamp for create_date and modify_date,
        /// so these rows do not change between builds.
        /// </summary>
        private void AddPrincipals()
        {
            var created = new DateTime(2003, 4, 8, 9, 10, 42, 287, DateTimeKind.Utc);

            AddRowset(
                "sys.database_principals",
                PrincipalColumns(),
                CatalogPrincipal.Fixed.Select(principal => GetPrincipalValues(principal, created)));
        }

        /// <summary>
        /// Values follow PrincipalColumns; default language, lcid and tenant id are null and the
        /// two flags are false.
        /// </summary>
        private static object[] GetPrincipalValues(
            CatalogPrincipal principal,
            DateTime created)
        {
            return
            [
                principal.Name,
                principal.PrincipalId,
                principal.Type,
                principal.TypeDescription,
                principal.DefaultSchemaName,
                created,
                created,
                principal.OwningPrincipalId,
                principal.Sid,
                false,
                principal.AuthenticationType,
                principal.AuthenticationTypeDescription,
                null,
                null,
                false,
                null
            ];
        }

        /// <summary>
        /// Fills SchemaIdsByName and publishes sys.schemas; it must run before any
        /// CreateObjectEntry call.
        /// </summary>
        private void AssignSchemaIds()
        {
            for (int index = 0; index < FixedSchemaNames.Count; index++)
            {
                // Fixed schemas get ids by their position in FixedSchemaNames: dbo 1, guest 2,
                // INFORMATION_SCHEMA 3, sys 4, which agrees with SysSchemaId.
                SchemaIdsByName[FixedSchemaNames[index]] = index + 1;
            }

            // OrderBy buffers the whole sequence before the loop body runs, so IsUnknownSchema is
            // checked against the fixed schemas only. Distinct keeps the first spelling seen for
            // each case-insensitive name, and that spelling becomes the key and the sys.schemas
            // name.
            foreach (var schemaName in
                     source.Relations.Select(relation => relation.Relation.SchemaName)
                         .Concat(source.Procedures.Select(procedure => procedure.SchemaName))
                         .Concat(source.Functions.Select(function => function.SchemaName))
                         .Where(IsUnknownSchema)
                         .Distinct(StringComparer.OrdinalIgnoreCase)
                         .OrderBy(name => name, StringComparer.OrdinalIgnoreCase))
            {
                // User schemas are requested from the registry in name order; the registry decides
                // the value.
                SchemaIdsByName[schemaName] = identifiers.GetOrAddSchemaId(schemaName);
            }

            // Rows are ordered by id. Fixed schemas use their own id as principal_id, user schemas
            // use 1, so a schema named sales gets principal 1.
            AddRowset(
                "sys.schemas",
                [
                    new("name", "sysname", false),
                    new("schema_id", "int", false),
                    new("principal_id", "int", true)
                ],
                SchemaIdsByName
                    .OrderBy(pair => pair.Value)
                    .Select(pair => new object[] { pair.Key, pair.Value, pair.Value < FirstUserSchemaId ? pair.Value : 1 }));
        }

        /// <summary>
        /// Orders by schema and then name, ignoring case; LINQ OrderBy is stable, so items equal on
        /// both keys keep source order.
        /// </summary>
        private static List<T> SortByName<T>(
            IEnumerable<T> items,
            Func<T, TdsServerObject> objectOf)
        {
            return
                items
                    .OrderBy(item => objectOf(item).SchemaName, StringComparer.OrdinalIgnoreCase)
                    .ThenBy(item => objectOf(item).Name, StringComparer.OrdinalIgnoreCase)
                    .ToList();
        }

        /// <summary>
        /// Requests the object's identifier from the registry under its ObjectKey and records it in
        /// ObjectIdsByName so GetObjectId can find it later. Throws KeyNotFoundException if the
        /// schema was not assigned by AssignSchemaIds.
        /// </summary>
        private ObjectEntry CreateObjectEntry(
            TdsServerObject serverObject,
            int parentId,
            string typeCode,
            string typeDescription)
        {
            var entry =
                new ObjectEntry(
                    identifiers.GetOrAddObjectId(ObjectKey(serverObject)),
                    serverObject.Name,
                    SchemaIdsByName[serverObject.SchemaName],
                    parentId,
                    typeCode,
                    typeDescription,
                    serverObject.CreationDateUtc,
                    serverObject.LastUpdateDateUtc);

            ObjectIdsByName[ObjectKey(serverObject)] = entry.ObjectId;

            return entry;
        }

        /// <summary>
        /// Materialises both sequences at once, so lazy Selects passed by callers run here,
        /// including any exceptions they throw.
        /// </summary>
        private void AddRowset(
            string name,
            IEnumerable<CatalogColumn> columns,
            IEnumerable<object[]> rows)
        {
            rowsets[name] = new CatalogRowset(owner, executionOptions, name, columns.ToList(), rows.ToList());
        }

        /// <summary>
        /// Always "PK_" plus the table name, e.g. "PK_Orders"; the table's own primary key name, if
        /// any, is not consulted.
        /// </summary>
        private static string GetPrimaryKeyName(
            CatalogRelation relation)
        {
            return "PK_" + relation.Relation.Name;
        }

        /// <summary>
        /// Returns the name set for the relation's schema, creating and storing an empty
        /// case-insensitive set on first use.
        /// </summary>
        private static HashSet<string> GetUsedNames(
            Dictionary<string, HashSet<string>> usedNames,
            CatalogRelation relation)
        {
            if (!usedNames.TryGetValue(relation.Relation.SchemaName, out var names))
            {
                names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                usedNames[relation.Relation.SchemaName] = names;
            }

            return names;
        }

        /// <summary>
        /// Picks a constraint name unique within usedNames and reserves it. It uses the preferred
        /// name unless that is blank, else builds prefix_table_parts.
        /// </summary>
        private static string ReserveConstraintName(
            HashSet<string> usedNames,
            string preferredName,
            string prefix,
            CatalogRelation relation,
            IEnumerable<string> parts)
        {
            var baseName =
                !string.IsNullOrWhiteSpace(preferredName)
                    ? preferredName
                    : $"{prefix}_{relation.Relation.Name}_{string.Join("_", parts)}";

            // The base is cut to 120 characters before any suffix is added, so a suffixed name can
            // be a few characters longer than 120.
            if (baseName.Length > 120)
            {
                baseName = baseName.Substring(0, 120);
            }

            var name = baseName;
            int suffix = 2;

            // HashSet.Add both tests and reserves: the first free candidate among base, base_2,
            // base_3 and onward is kept, and the counter starts at 2.
            while (!usedNames.Add(name))
            {
                name = $"{baseName}_{suffix}";
                suffix++;
            }

            return name;
        }

        /// <summary>
        /// Chooses the key a foreign key's referenced columns match: the primary key first, then
        /// the first unique key of the same table, else null.
        /// </summary>
        private static (string Name, int IndexId)? FindReferencedKey(
            CatalogRelation target,
            List<UniqueKeyEntry> uniqueEntries,
            IReadOnlyList<string> referencedColumns)
        {
            // Matching is case-insensitive but order-sensitive: a primary key on (A, B) matches
            // referenced columns (a, b) but not (B, A).
            if (target.PrimaryKeyColumns.Count > 0
                && target.PrimaryKeyColumns.SequenceEqual(referencedColumns, StringComparer.OrdinalIgnoreCase))
            {
                return (GetPrimaryKeyName(target), PrimaryKeyIndexId);
            }

            // Unique keys are matched by table reference and then in list order, so the lowest
            // index id wins when two unique keys have the same columns.
            var unique =
                uniqueEntries.FirstOrDefault(entry =>
                    ReferenceEquals(entry.Relation, target)
                    && entry.Key.Columns.SequenceEqual(referencedColumns, StringComparer.OrdinalIgnoreCase));

            if (unique != null)
            {
                return (unique.Parent.Name, unique.Ordinal);
            }

            return null;
        }

        /// <summary>
        /// Builds TABLE_CONSTRAINTS, KEY_COLUMN_USAGE and REFERENTIAL_CONSTRAINTS from the same
        /// entries used for the sys views, so names agree.
        /// </summary>
        private void AddInformationSchemaRowsets(
            List<CatalogRelation> tables,
            Dictionary<CatalogRelation, ObjectEntry> keyEntries,
            List<UniqueKeyEntry> uniqueEntries,
            List<ForeignKeyEntry> foreignKeyEntries)
        {
            // Every row takes its constraint and table catalog from the source's database name.
            var catalogName = source.DatabaseName;
            var constraintRows = new List<object[]>();
            var keyColumnUsageRows = new List<object[]>();
            var referentialRows = new List<object[]>();

            foreach (var table in tables.Where(table => keyEntries.ContainsKey(table)))
            {
                var constraintName = keyEntries[table].Name;

                // Primary key rows use the name from keyEntries, which is the same "PK_" name used
                // in the sys views; deferrability is always NO.
                constraintRows.Add([catalogName, table.Relation.SchemaName, constraintName, catalogName, table.Relation.SchemaName, table.Relation.Name, "PRIMARY KEY", "NO", "NO"]);

                for (int ordinal = 1; ordinal <= table.PrimaryKeyColumns.Count; ordinal++)
                {
                    // POSITION_IN_UNIQUE_CONSTRAINT is null for primary and unique key columns,
                    // which reference nothing.
                    keyColumnUsageRows.Add([catalogName, table.Relation.SchemaName, constraintName, catalogName, table.Relation.SchemaName, table.Relation.Name, table.PrimaryKeyColumns[ordinal - 1], ordinal, null]);
                }
            }

            foreach (var unique in uniqueEntries)
            {
                var table = unique.Relation;

                constraintRows.Add([catalogName, table.Relation.SchemaName, unique.Parent.Name, catalogName, table.Relation.SchemaName, table.Relation.Name, "UNIQUE", "NO", "NO"]);

                for (int ordinal = 1; ordinal <= unique.Key.Columns.Count; ordinal++)
                {
                    keyColumnUsageRows.Add([catalogName, table.Relation.SchemaName, unique.Parent.Name, catalogName, table.Relation.SchemaName, table.Relation.Name, unique.Key.Columns[ordinal - 1], ordinal, null]);
                }
            }

            foreach (var foreignKey in foreignKeyEntries)
            {
                var table = foreignKey.Relation;

                constraintRows.Add([catalogName, table.Relation.SchemaName, foreignKey.Parent.Name, catalogName, table.Relation.SchemaName, table.Relation.Name, "FOREIGN KEY", "NO", "NO"]);

                for (int ordinal = 1; ordinal <= foreignKey.ForeignKey.Columns.Count; ordinal++)
                {
                    // For foreign keys POSITION_IN_UNIQUE_CONSTRAINT equals the column's own
                    // ordinal, matching the positional pairing in sys.foreign_key_columns.
                    keyColumnUsageRows.Add([catalogName, table.Relation.SchemaName, foreignKey.Parent.Name, catalogName, table.Relation.SchemaName, table.Relation.Name, foreignKey.ForeignKey.Columns[ordinal - 1], ordinal, ordinal]);
                }

                // When no referenced key matched, all three UNIQUE_CONSTRAINT columns are null;
                // otherwise they name the catalog, the referenced table's schema and the matched
                // key.
                referentialRows.Add(
                [
                    catalogName,
                    table.Relation.SchemaName,
                    foreignKey.Parent.Name,
                    foreignKey.ReferencedKey.HasValue ? catalogName : null,
                    foreignKey.ReferencedKey.HasValue ? foreignKey.ReferencedRelation.Relation.SchemaName : null,
                    foreignKey.ReferencedKey?.Name,
                    "SIMPLE",
                    "NO ACTION",
                    "NO ACTION"
                ]);
            }

            AddRowset(
                "INFORMATION_SCHEMA.TABLE_CONSTRAINTS",
                [
                    new("CONSTRAINT_CATALOG", "nvarchar(128)", true),
                    new("CONSTRAINT_SCHEMA", "nvarchar(128)", true),
                    new("CONSTRAINT_NAME", "sysname", false),
                    new("TABLE_CATALOG", "nvarchar(128)", true),
                    new("TABLE_SCHEMA", "nvarchar(128)", true),
                    new("TABLE_NAME", "sysname", true),
                    new("CONSTRAINT_TYPE", "varchar(11)", true),
                    new("IS_DEFERRABLE", "varchar(2)", false),
                    new("INITIALLY_DEFERRED", "varchar(2)", false)
                ],
                constraintRows);
            AddRowset(
                "INFORMATION_SCHEMA.KEY_COLUMN_USAGE",
                [
                    new("CONSTRAINT_CATALOG", "nvarchar(128)", true),
                    new("CONSTRAINT_SCHEMA", "nvarchar(128)", true),
                    new("CONSTRAINT_NAME", "sysname", false),
                    new("TABLE_CATALOG", "nvarchar(128)", true),
                    new("TABLE_SCHEMA", "nvarchar(128)", true),
                    new("TABLE_NAME", "sysname", false),
                    new("COLUMN_NAME", "nvarchar(128)", true),
                    new("ORDINAL_POSITION", "int", false),
                    new("POSITION_IN_UNIQUE_CONSTRAINT", "int", true)
                ],
                keyColumnUsageRows);
            AddRowset(
                "INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS",
                [
                    new("CONSTRAINT_CATALOG", "nvarchar(128)", true),
                    new("CONSTRAINT_SCHEMA", "nvarchar(128)", true),
                    new("CONSTRAINT_NAME", "sysname", false),
                    new("UNIQUE_CONSTRAINT_CATALOG", "nvarchar(128)", true),
                    new("UNIQUE_CONSTRAINT_SCHEMA", "nvarchar(128)", true),
                    new("UNIQUE_CONSTRAINT_NAME", "sysname", true),
                    new("MATCH_OPTION", "varchar(7)", true),
                    new("UPDATE_RULE", "varchar(11)", true),
                    new("DELETE_RULE", "varchar(11)", true)
                ],
                referentialRows);
        }

        /// <summary>
        /// Finds a column by name without regard to case and returns its column id from
        /// CatalogColumnFacts; a key naming a missing column raises DraritixSystemException.
        /// </summary>
        private int GetColumnId(
            CatalogRelation relation,
            string columnName)
        {
            var column =
                relation.Columns.FirstOrDefault(candidate => string.Equals(candidate.Name, columnName, StringComparison.OrdinalIgnoreCase))
                ?? throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenssr643",
                    $"A key of {relation.Relation.SchemaName}.{relation.Relation.Name} names column {columnName}, which the table does not have.");

            return CatalogColumnFacts.GetColumnId(column);
        }

        /// <summary>
        /// Values follow TableColumns position by position. lob_data_space_id is 1 when any column
        /// has max_length -1 and 0 otherwise; max_column_id_used is the column count.
        /// </summary>
        private object[] GetTableValues(
            CatalogRelation relation)
        {
            bool hasMaxLengthColumn = relation.Columns.Any(IsMaxLengthColumn);

            // Fixed settings: uses_ansi_nulls true, lock escalation 0 TABLE, durability 0
            // SCHEMA_AND_DATA, temporal 0 NON_TEMPORAL_TABLE, ledger 0 NON_LEDGER_TABLE.
            return
            [
                hasMaxLengthColumn ? 1 : 0,
                null,
                relation.Columns.Count,
                false,
                true,
                false,
                false,
                false,
                false,
                false,
                0,
                false,
                false,
                (byte)0,
                "TABLE",
                false,
                false,
                (byte)0,
                "SCHEMA_AND_DATA",
                (byte)0,
                "NON_TEMPORAL_TABLE",
                null,
                false,
                false,
                null,
                null,
                null,
                false,
                false,
                null,
                null,
                null,
                (byte)0,
                "NON_LEDGER_TABLE",
                null,
                false
            ];
        }

        /// <summary>
        /// Iterator yielding one sys.columns row per column, in column id order, under the
        /// relation's object id.
        /// </summary>
        private IEnumerable<object[]> GetColumnRows(
            CatalogRelation relation,
            ObjectEntry entry)
        {
            foreach (var column in relation.Columns.OrderBy(column => column.Id))
            {
                var type = SqlServerSystemType.ForColumn(owner, executionOptions, column.Metadata.TypeInfo);
                // Character, binary and varbinary columns are reported as ANSI padded; all other
                // types are not.
                bool isAnsiPadded = type.IsCharacter || type.Name is "binary" or "varbinary";

                // Values follow ColumnColumns. Collation comes from the source only for character
                // types; nullability comes from CatalogColumnFacts, which is also given the
                // primary key column list.
                yield return
                [
                    entry.ObjectId,
                    column.Name,
                    CatalogColumnFacts.GetColumnId(column),
                    type.SystemTypeId,
                    type.UserTypeId,
                    GetMaxLength(column),
                    column.Metadata.TypeInfo.Precision ?? type.Precision,
                    column.Metadata.TypeInfo.Scale ?? (type.Name is "decimal" or "numeric" ? (byte)0 : type.Scale),
                    type.IsCharacter ? source.CollationName : null,
                    CatalogColumnFacts.IsNullable(column, relation.PrimaryKeyColumns),
                    isAnsiPadded,
                    false,
                    false,
                    false,
                    false,
                    false,
                    false,
                    false,
                    false,
                    false,
                    0,
                    0,
                    0,
                    false,
                    false,
                    (byte)0,
                    "NOT_APPLICABLE",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false,
                    false,
                    null,
                    null,
                    false,
                    null,
                    null,
                    false
                ];
            }
        }

        private short GetMaxLength(
            TdsServerColumn column)
        {
            return GetMaxLength(column.Metadata.TypeInfo);
        }

        /// <summary>
        /// Computes max_length. Types whose catalog MaxLength is 8000 use the declared byte length,
        /// or -1 for max; decimal and numeric use a size derived from precision; everything else
        /// uses the type's own MaxLength.
        /// </summary>
        private short GetMaxLength(
            ColumnTypeInfo typeInfo)
        {
            var type = SqlServerSystemType.ForColumn(owner, executionOptions, typeInfo);

            if (type.MaxLength == 8000)
            {
                var lengthBytes = typeInfo.LengthBytes;

                // A declared length counts only when present, not 65535 and at most 8000. Example:
                // varchar(50) with LengthBytes 50 returns 50; a missing length or 65535 falls
                // through to -1.
                if (lengthBytes.HasValue
                    && lengthBytes.Value != 65535
                    && lengthBytes.Value <= 8000)
                {
                    return (short)lengthBytes.Value;
                }

                return -1;
            }

            if (type.Name is "decimal" or "numeric")
            {
                // Precision falls back to the system type's default when the column declares none.
                byte precision = typeInfo.Precision ?? type.Precision;

                // Storage bytes by precision band: decimal(9,2) gives 5, decimal(18,2) gives 9,
                // decimal(28,0) gives 13, decimal(38,4) gives 17.
                return precision switch
                {
                    <= 9 => 5,
                    <= 19 => 9,
                    <= 28 => 13,
                    _ => 17
                };
            }

            return type.MaxLength;
        }

        /// <summary>
        /// Values follow TypeColumns; every built-in type is placed in the sys schema, collation is
        /// given only for character types, and is_user_defined is false.
        /// </summary>
        private object[] GetTypeValues(
            SqlServerSystemType type)
        {
            return
            [
                type.Name,
                type.SystemTypeId,
                type.UserTypeId,
                SysSchemaId,
                null,
                type.MaxLength,
                type.Precision,
                type.Scale,
                type.IsCharacter ? source.CollationName : null,
                type.IsNullable,
                false,
                type.IsAssemblyType,
                0,
                0,
                false
            ];
        }

        /// <summary>
        /// Builds one sys.indexes row in IndexColumns order. data_space_id is 1 (the PRIMARY data
        /// space), fill factor 0, and row and page locks are allowed.
        /// </summary>
        private static object[] GetIndexValues(
            int objectId,
            string? name,
            int indexId,
            byte type,
            string typeDescription,
            bool isUnique,
            bool isPrimaryKey,
            bool isUniqueConstraint = false)
        {
            return
            [
                objectId,
                name,
                indexId,
                type,
                typeDescription,
                isUnique,
                1,
                false,
                isPrimaryKey,
                isUniqueConstraint,
                (byte)0,
                false,
                false,
                false,
                false,
                true,
                true,
                false,
                null,
                null,
                false,
                false,
                false
            ];
        }

        /// <summary>
        /// Eleven fixed values for ViewColumns, with ledger view type 0 NON_LEDGER_VIEW.
        /// </summary>
        private static object[] GetViewValues()
        {
            return [false, false, false, false, false, false, false, false, (byte)0, "NON_LEDGER_VIEW", false];
        }

        private static object[] GetProcedureValues()
        {
            return [false, false, false, false];
        }

        /// <summary>
        /// Fills the three KeyConstraintColumns: the index id, is_system_named false and
        /// is_enforced true.
        /// </summary>
        private static object[] GetKeyConstraintValues(
            int uniqueIndexId)
        {
            return [uniqueIndexId, false, true];
        }

        /// <summary>
        /// Upper-cases the code before matching, so "pc" and "PC" both give CLR_STORED_PROCEDURE;
        /// unknown codes get SQL_STORED_PROCEDURE.
        /// </summary>
        private static string GetProcedureTypeDescription(
            string typeCode)
        {
            return typeCode.ToUpperInvariant() switch
            {
                "P" => "SQL_STORED_PROCEDURE",
                "PC" => "CLR_STORED_PROCEDURE",
                "X" => "EXTENDED_STORED_PROCEDURE",
                "RF" => "REPLICATION_FILTER_PROCEDURE",
                _ => "SQL_STORED_PROCEDURE"
            };
        }

        /// <summary>
        /// Same approach for functions; any code outside the six listed becomes
        /// SQL_SCALAR_FUNCTION.
        /// </summary>
        private static string GetFunctionTypeDescription(
            string typeCode)
        {
            return typeCode.ToUpperInvariant() switch
            {
                "FN" => "SQL_SCALAR_FUNCTION",
                "IF" => "SQL_INLINE_TABLE_VALUED_FUNCTION",
                "TF" => "SQL_TABLE_VALUED_FUNCTION",
                "FS" => "CLR_SCALAR_FUNCTION",
                "FT" => "CLR_TABLE_VALUED_FUNCTION",
                "AF" => "AGGREGATE_FUNCTION",
                _ => "SQL_SCALAR_FUNCTION"
            };
        }

        /// <summary>
        /// Shared leading columns of every object-based view. The row builders depend on this
        /// order, and sys.tables, sys.views and others append their own columns after it.
        /// </summary>
        private static IEnumerable<CatalogColumn> ObjectColumns()
        {
            return
            [
                new("name", "sysname", false),
                new("object_id", "int", false),
                new("principal_id", "int", true),
                new("schema_id", "int", false),
                new("parent_object_id", "int", false),
                new("type", "char(2)", true),
                new("type_desc", "nvarchar(60)", true),
                new("create_date", "datetime", false),
                new("modify_date", "datetime", false),
                new("is_ms_shipped", "bit", false),
                new("is_published", "bit", false),
                new("is_schema_published", "bit", false)
            ];
        }

        /// <summary>
        /// Column order here must match GetTableValues entry for entry.
        /// </summary>
        private static IEnumerable<CatalogColumn> TableColumns()
        {
            return
            [
                new("lob_data_space_id", "int", false),
                new("filestream_data_space_id", "int", true),
                new("max_column_id_used", "int", false),
                new("lock_on_bulk_load", "bit", false),
                new("uses_ansi_nulls", "bit", true),
                new("is_replicated", "bit", true),
                new("has_replication_filter", "bit", true),
                new("is_merge_published", "bit", true),
                new("is_sync_tran_subscribed", "bit", true),
                new("has_unchecked_assembly_data", "bit", false),
                new("text_in_row_limit", "int", true),
                new("large_value_types_out_of_row", "bit", true),
                new("is_tracked_by_cdc", "bit", true),
                new("lock_escalation", "tinyint", true),
                new("lock_escalation_desc", "nvarchar(60)", true),
                new("is_filetable", "bit", true),
                new("is_memory_optimized", "bit", true),
                new("durability", "tinyint", true),
                new("durability_desc", "nvarchar(60)", true),
                new("temporal_type", "tinyint", true),
                new("temporal_type_desc", "nvarchar(60)", true),
                new("history_table_id", "int", true),
                new("is_remote_data_archive_enabled", "bit", true),
                new("is_external", "bit", false),
                new("history_retention_period", "int", true),
                new("history_retention_period_unit", "int", true),
                new("history_retention_period_unit_desc", "nvarchar(10)", true),
                new("is_node", "bit", true),
                new("is_edge", "bit", true),
                new("data_retention_period", "int", true),
                new("data_retention_period_unit", "int", true),
                new("data_retention_period_unit_desc", "nvarchar(10)", true),
                new("ledger_type", "tinyint", true),
                new("ledger_type_desc", "nvarchar(60)", true),
                new("ledger_view_id", "int", true),
                new("is_dropped_ledger_table", "bit", true)
            ];
        }

        private static IEnumerable<CatalogColumn> ViewColumns()
        {
            return
            [
                new("is_replicated", "bit", true),
                new("has_replication_filter", "bit", true),
                new("has_opaque_metadata", "bit", false),
                new("has_unchecked_assembly_data", "bit", false),
                new("with_check_option", "bit", false),
                new("is_date_correlation_view", "bit", false),
                new("is_tracked_by_cdc", "bit", true),
                new("has_snapshot", "bit", true),
                new("ledger_view_type", "tinyint", true),
                new("ledger_view_type_desc", "nvarchar(60)", true),
                new("is_dropped_ledger_view", "bit", true)
            ];
        }

        private static IEnumerable<CatalogColumn> ProcedureColumns()
        {
            return
            [
                new("is_auto_executed", "bit", false),
                new("is_execution_replicated", "bit", true),
                new("is_repl_serializable_only", "bit", true),
                new("skips_repl_constraints", "bit", true)
            ];
        }

        private static IEnumerable<CatalogColumn> KeyConstraintColumns()
        {
            return
            [
                new("unique_index_id", "int", true),
                new("is_system_named", "bit", false),
                new("is_enforced", "bit", true)
            ];
        }

        private static IEnumerable<CatalogColumn> ForeignKeyConstraintColumns()
        {
            return
            [
                new("referenced_object_id", "int", true),
                new("key_index_id", "int", true),
                new("is_disabled", "bit", false),
                new("is_not_for_replication", "bit", false),
                new("is_not_trusted", "bit", false),
                new("delete_referential_action", "tinyint", true),
                new("delete_referential_action_desc", "nvarchar(60)", true),
                new("update_referential_action", "tinyint", true),
                new("update_referential_action_desc", "nvarchar(60)", true),
                new("is_system_named", "bit", false)
            ];
        }

        private static IEnumerable<CatalogColumn> ForeignKeyColumnColumns()
        {
            return
            [
                new("constraint_object_id", "int", false),
                new("constraint_column_id", "int", false),
                new("parent_object_id", "int", false),
                new("parent_column_id", "int", false),
                new("referenced_object_id", "int", false),
                new("referenced_column_id", "int", false)
            ];
        }

        /// <summary>
        /// Column order here must match the row yielded by GetColumnRows.
        /// </summary>
        private static IEnumerable<CatalogColumn> ColumnColumns()
        {
            return
            [
                new("object_id", "int", false),
                new("name", "sysname", true),
                new("column_id", "int", false),
                new("system_type_id", "tinyint", false),
                new("user_type_id", "int", false),
                new("max_length", "smallint", false),
                new("precision", "tinyint", false),
                new("scale", "tinyint", false),
                new("collation_name", "sysname", true),
                new("is_nullable", "bit", true),
                new("is_ansi_padded", "bit", false),
                new("is_rowguidcol", "bit", false),
                new("is_identity", "bit", false),
                new("is_computed", "bit", true),
                new("is_filestream", "bit", false),
                new("is_replicated", "bit", true),
                new("is_non_sql_subscribed", "bit", true),
                new("is_merge_published", "bit", true),
                new("is_dts_replicated", "bit", true),
                new("is_xml_document", "bit", false),
                new("xml_collection_id", "int", false),
                new("default_object_id", "int", false),
                new("rule_object_id", "int", false),
                new("is_sparse", "bit", true),
                new("is_column_set", "bit", true),
                new("generated_always_type", "tinyint", true),
                new("generated_always_type_desc", "nvarchar(60)", true),
                new("encryption_type", "int", true),
                new("encryption_type_desc", "nvarchar(64)", true),
                new("encryption_algorithm_name", "sysname", true),
                new("column_encryption_key_id", "int", true),
                new("column_encryption_key_database_name", "sysname", true),
                new("is_hidden", "bit", true),
                new("is_masked", "bit", false),
                new("graph_type", "int", true),
                new("graph_type_desc", "nvarchar(60)", true),
                new("is_data_deletion_filter_column", "bit", true),
                new("ledger_view_column_type", "int", true),
                new("ledger_view_column_type_desc", "nvarchar(60)", true),
                new("is_dropped_ledger_column", "bit", true)
            ];
        }

        private static IEnumerable<CatalogColumn> TypeColumns()
        {
            return
            [
                new("name", "sysname", false),
                new("system_type_id", "tinyint", false),
                new("user_type_id", "int", false),
                new("schema_id", "int", false),
                new("principal_id", "int", true),
                new("max_length", "smallint", false),
                new("precision", "tinyint", false),
                new("scale", "tinyint", false),
                new("collation_name", "sysname", true),
                new("is_nullable", "bit", true),
                new("is_user_defined", "bit", false),
                new("is_assembly_type", "bit", false),
                new("default_object_id", "int", false),
                new("rule_object_id", "int", false),
                new("is_table_type", "bit", false)
            ];
        }

        /// <summary>
        /// Column order here must match GetIndexValues, and AddStorageRowsets reads positions 0, 1
        /// and 2 of its rows.
        /// </summary>
        private static IEnumerable<CatalogColumn> IndexColumns()
        {
            return
            [
                new("object_id", "int", false),
                new("name", "sysname", true),
                new("index_id", "int", false),
                new("type", "tinyint", false),
                new("type_desc", "nvarchar(60)", true),
                new("is_unique", "bit", true),
                new("data_space_id", "int", true),
                new("ignore_dup_key", "bit", true),
                new("is_primary_key", "bit", true),
                new("is_unique_constraint", "bit", true),
                new("fill_factor", "tinyint", false),
                new("is_padded", "bit", true),
                new("is_disabled", "bit", true),
                new("is_hypothetical", "bit", true),
                new("is_ignored_in_optimization", "bit", true),
                new("allow_row_locks", "bit", true),
                new("allow_page_locks", "bit", true),
                new("has_filter", "bit", true),
                new("filter_definition", "nvarchar(max)", true),
                new("compression_delay", "int", true),
                new("suppress_dup_key_messages", "bit", true),
                new("auto_created", "bit", true),
                new("optimize_for_sequential_key", "bit", true)
            ];
        }

        private static IEnumerable<CatalogColumn> IndexColumnColumns()
        {
            return
            [
                new("object_id", "int", false),
                new("index_id", "int", false),
                new("index_column_id", "int", false),
                new("column_id", "int", false),
                new("key_ordinal", "tinyint", false),
                new("partition_ordinal", "tinyint", false),
                new("is_descending_key", "bit", true),
                new("is_included_column", "bit", true),
                new("column_store_order_ordinal", "tinyint", false)
            ];
        }

        private static IEnumerable<CatalogColumn> TriggerColumns()
        {
            return
            [
                new("name", "sysname", false),
                new("object_id", "int", false),
                new("parent_class", "tinyint", false),
                new("parent_class_desc", "nvarchar(60)", true),
                new("parent_id", "int", false),
                new("type", "char(2)", false),
                new("type_desc", "nvarchar(60)", true),
                new("create_date", "datetime", false),
                new("modify_date", "datetime", false),
                new("is_ms_shipped", "bit", false),
                new("is_disabled", "bit", false),
                new("is_not_for_replication", "bit", false),
                new("is_instead_of_trigger", "bit", false)
            ];
        }

        private static IEnumerable<CatalogColumn> ExtendedPropertyColumns()
        {
            return
            [
                new("class", "tinyint", false),
                new("class_desc", "nvarchar(60)", true),
                new("major_id", "int", false),
                new("minor_id", "int", false),
                new("name", "sysname", false),
                new("value", "sql_variant", true)
            ];
        }

        /// <summary>
        /// Column order here must match GetParameterValues; AddModuleRowsets sorts on positions 0
        /// and 2.
        /// </summary>
        private static IEnumerable<CatalogColumn> ParameterColumns()
        {
            return
            [
                new("object_id", "int", false),
                new("name", "sysname", true),
                new("parameter_id", "int", false),
                new("system_type_id", "tinyint", false),
                new("user_type_id", "int", false),
                new("max_length", "smallint", false),
                new("precision", "tinyint", false),
                new("scale", "tinyint", false),
                new("is_output", "bit", false),
                new("is_cursor_ref", "bit", false),
                new("has_default_value", "bit", false),
                new("is_xml_document", "bit", false),
                new("default_value", "sql_variant", true),
                new("xml_collection_id", "int", false),
                new("is_readonly", "bit", false),
                new("is_nullable", "bit", true),
                new("encryption_type", "int", true),
                new("encryption_type_desc", "nvarchar(64)", true),
                new("encryption_algorithm_name", "sysname", true),
                new("column_encryption_key_id", "int", true),
                new("column_encryption_key_database_name", "sysname", true)
            ];
        }

        private static IEnumerable<CatalogColumn> ModuleColumns()
        {
            return
            [
                new("object_id", "int", false),
                new("definition", "nvarchar(max)", true),
                new("uses_ansi_nulls", "bit", true),
                new("uses_quoted_identifier", "bit", true),
                new("is_schema_bound", "bit", true),
                new("uses_database_collation", "bit", true),
                new("is_recompiled", "bit", true),
                new("null_on_null_input", "bit", true),
                new("execute_as_principal_id", "int", true),
                new("uses_native_compilation", "bit", true),
                new("inline_type", "bit", true),
                new("is_inlineable", "bit", true)
            ];
        }

        private static IEnumerable<CatalogColumn> DefaultConstraintColumns()
        {
            return
            [
                new("parent_column_id", "int", false),
                new("definition", "nvarchar(max)", true),
                new("is_system_named", "bit", false)
            ];
        }

        private static IEnumerable<CatalogColumn> CheckConstraintColumns()
        {
            return
            [
                new("is_disabled", "bit", false),
                new("is_not_for_replication", "bit", false),
                new("is_not_trusted", "bit", false),
                new("parent_column_id", "int", false),
                new("definition", "nvarchar(max)", true),
                new("uses_database_collation", "bit", true),
                new("is_system_named", "bit", false)
            ];
        }

        private static IEnumerable<CatalogColumn> TableTypeColumns()
        {
            return
            [
                new("type_table_object_id", "int", false),
                new("is_memory_optimized", "bit", true)
            ];
        }

        private static IEnumerable<CatalogColumn> DataSpaceColumns()
        {
            return
            [
                new("name", "sysname", false),
                new("data_space_id", "int", false),
                new("type", "char(2)", false),
                new("type_desc", "nvarchar(60)", true),
                new("is_default", "bit", false),
                new("is_system", "bit", true)
            ];
        }

        private static IEnumerable<CatalogColumn> FilegroupColumns()
        {
            return
            [
                new("filegroup_guid", "uniqueidentifier", true),
                new("log_filegroup_id", "int", true),
                new("is_read_only", "bit", true),
                new("is_autogrow_all_files", "bit", true)
            ];
        }

        private static IEnumerable<CatalogColumn> PartitionColumns()
        {
            return
            [
                new("partition_id", "bigint", false),
                new("object_id", "int", false),
                new("index_id", "int", false),
                new("partition_number", "int", false),
                new("hobt_id", "bigint", false),
                new("rows", "bigint", true),
                new("filestream_filegroup_id", "smallint", false),
                new("data_compression", "tinyint", false),
                new("data_compression_desc", "nvarchar(60)", true),
                new("xml_compression", "bit", true),
                new("xml_compression_desc", "varchar(3)", true)
            ];
        }

        private static IEnumerable<CatalogColumn> StatisticColumns()
        {
            return
            [
                new("object_id", "int", false),
                new("name", "nvarchar(128)", true),
                new("stats_id", "int", false),
                new("auto_created", "bit", true),
                new("user_created", "bit", true),
                new("no_recompute", "bit", true),
                new("has_filter", "bit", true),
                new("filter_definition", "nvarchar(max)", true),
                new("is_temporary", "bit", true),
                new("is_incremental", "bit", true),
                new("has_persisted_sample", "bit", true),
                new("stats_generation_method", "int", false),
                new("stats_generation_method_desc", "varchar(80)", false),
                new("auto_drop", "bit", true)
            ];
        }

        private static IEnumerable<CatalogColumn> PrincipalColumns()
        {
            return
            [
                new("name", "sysname", false),
                new("principal_id", "int", false),
                new("type", "char(1)", false),
                new("type_desc", "nvarchar(60)", true),
                new("default_schema_name", "sysname", true),
                new("create_date", "datetime", false),
                new("modify_date", "datetime", false),
                new("owning_principal_id", "int", true),
                new("sid", "varbinary(85)", true),
                new("is_fixed_role", "bit", false),
                new("authentication_type", "int", false),
                new("authentication_type_desc", "nvarchar(60)", true),
                new("default_language_name", "sysname", true),
                new("default_language_lcid", "int", true),
                new("allow_encrypted_value_modifications", "bit", false),
                new("tenant_id", "uniqueidentifier", true)
            ];
        }

        /// <summary>
        /// Returns a lazy sequence of the same columns, rebuilding only those whose name is listed
        /// (case-insensitive) with the given nullability; names that match no column have no
        /// effect.
        /// </summary>
        private static IEnumerable<CatalogColumn> WithNullability(
            IEnumerable<CatalogColumn> columns,
            bool nullable,
            params string[] names)
        {
            return
                columns.Select(column =>
                    names.Contains(column.Name, StringComparer.OrdinalIgnoreCase)
                        ? new CatalogColumn(column.Name, column.TypeName, nullable)
                        : column);
        }

        /// <summary>
        /// True when the schema name, compared without regard to case, has no id yet;
        /// AssignSchemaIds uses it to skip the fixed schemas.
        /// </summary>
        private bool IsUnknownSchema(
            string schemaName)
        {
            return !SchemaIdsByName.ContainsKey(schemaName);
        }

        /// <summary>
        /// A column counts as max-length when GetMaxLength returns -1, which sets lob_data_space_id
        /// in sys.tables.
        /// </summary>
        private bool IsMaxLengthColumn(
            TdsServerColumn column)
        {
            return GetMaxLength(column) == -1;
        }
    }
}

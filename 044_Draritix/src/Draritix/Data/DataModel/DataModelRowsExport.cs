/*
 * Exports the rows of chosen tables from a PostgreSQL database as one JSON file per table, plus an
 * OpenAPI document that describes those files. AddRows checks its input and projects the model,
 * and the base model if given, into specifications. GetTables picks the tables, and GetQuery
 * builds a single statement whose output lines are tagged by kind. The tagged lines are sorted
 * into per-table row lists, sequence values and a measurement time. AddRows then builds the files
 * and writes row specifications, statistics and sequence values into the `model` JSON in place.
 * GetOrderColumns serves both the query's row order and the default key written into each table's
 * specification.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

using Draritix.Basics;
using Draritix.Data.DataModel;

namespace Draritix.Data.DataModel;

public static class DataModelRowsExport
{
    public const string ModeNone = "none";
    /// <summary>
    /// Seed mode needs a base model; only tables that have rows in that base model are exported.
    /// </summary>
    public const string ModeSeed = "seed";
    /// <summary>
    /// All mode exports every table except the data model change tables.
    /// </summary>
    public const string ModeAll = "all";

    /// <summary>
    /// Used as the folder of the rows files, as the property name on each table node, and as the
    /// row-count property in the statistics.
    /// </summary>
    public const string RowsFolder = "rows";

    public const string OpenApiFileSuffix = ".openapi.json";

    /// <summary>
    /// Tags at the start of each query output line: "r" plus a table index (for example "r3"), "s"
    /// for sequence values and "m" for the measurement time.
    /// </summary>
    private const string RowKindPrefix = "r";
    private const string SequencesKind = "s";
    private const string MeasuredAtKind = "m";

    /// <summary>
    /// Returns a map from relative file path to file text, sorted by ordinal path, and fills row
    /// specifications, statistics and sequence values into `model`; `query` must run the statement
    /// and yield its lines.
    /// </summary>
    public static SortedDictionary<string, string> AddRows(
        GlobalState owner,
        ExecutionOptions executionOptions,
        JsonObject model,
        JsonObject? baseModel,
        string mode,
        string platform,
        string? schema,
        Func<string, IEnumerable<string>> query)
    {
        // The comparison is ordinal, so only the exact lowercase "postgresql" passes.
        if (!"postgresql".Equals(platform, StringComparison.Ordinal))
        {
            throw new ValidationException(
                owner, executionOptions,
                "itgendmj071", StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner, executionOptions,
                        "fenladex_dmj071_msg_par1",
                        "Rows are exported from PostgreSQL only, not from '{0}'."),
                    platform));
        }

        if (DataModelRowsExport.ModeSeed == mode && baseModel is null)
        {
            throw new ValidationException(
                owner, executionOptions,
                "itgendmj071", TranslationsUtility.GetTranslationOfKeyWithDefault(
                    owner, executionOptions,
                    "fenladex_dmj071b_msg",
                    "Rows 'seed' need a base model that says which tables have a seed."));
        }

        // Only the first object in the products array is used; a missing array or an array with no
        // object is rejected.
        if (model["products"] is not JsonArray products ||
            products.OfType<JsonObject>().FirstOrDefault() is not { } product)
        {
            throw new ValidationException(
                owner, executionOptions,
                "itgendmj071", TranslationsUtility.GetTranslationOfKeyWithDefault(
                    owner, executionOptions,
                    "fenladex_dmj071c_msg",
                    "The export holds no product."));
        }

        DataModelProductSpecification specification
            = DataModelProjection.Project(owner, executionOptions, model, null, platform, null, null);

        DataModelProductSpecification? baseSpecification = baseModel is null
            ? null
            : DataModelProjection.Project(owner, executionOptions, baseModel, null, platform, null, null);

        List<TableSpecification> tables = GetTables(specification, baseSpecification, mode);

        var files = new SortedDictionary<string, string>(StringComparer.Ordinal);
        // One row list per table, and its position matches the index used in the "r<index>" tag
        // built by GetQuery.
        var lines = tables.Select(_ => new List<string>()).ToArray();

        string? measuredAt = null;
        JsonObject? sequences = null;

        foreach (string line in query(
                     GetQuery(tables, schema)))
        {
            // A line is split at its first tab only, so tabs inside the JSON value stay in the
            // value.
            int tab = line.IndexOf('\t', StringComparison.Ordinal);

            // A line without a tab gets the empty kind, so it reaches the final branch and is
            // dropped.
            string kind = tab < 0 ? "" : line[..tab];

            string json = tab < 0 ? line : line[(tab + 1)..];

            if (kind == DataModelRowsExport.MeasuredAtKind)
            {
                // If several measurement lines arrive, the last one wins.
                measuredAt = json;
            }
            else if (kind == DataModelRowsExport.SequencesKind)
            {
                // Invalid JSON makes JsonNode.Parse throw; valid JSON that is not an object leaves
                // sequences null, so no sequence values are written.
                sequences = JsonNode.Parse(json) as JsonObject;
            }
            else
            {
                // "r12" gives index 12. NumberStyles.None rejects signs and spaces, so "r-1", "r
                // 1" or a bare "r" are ignored, as is any index past the last table.
                if (kind.StartsWith(DataModelRowsExport.RowKindPrefix, StringComparison.Ordinal) &&
                    int.TryParse(kind[DataModelRowsExport.RowKindPrefix.Length..], NumberStyles.None, CultureInfo.InvariantCulture, out int index) &&
                    index < lines.Length)
                {
                    // Rows are kept in arrival order, which the statement sets to table index,
                    // then key order.
                    lines[index].Add(json);
                }
            }
        }

        JsonArray? tablesArray
            = product["tables"] as JsonArray;

        // Maps table names to their nodes in the product; nodes without a name are skipped, and a
        // repeated name makes ToDictionary throw.
        var tableNodes = tablesArray?
            .OfType<JsonObject>()
            .Where(c => DataModelWriter.Text(c["name"]) is not null)
            .ToDictionary(c => DataModelWriter.Text(c["name"])!, StringComparer.Ordinal)
            ?? new Dictionary<string, JsonObject>(StringComparer.Ordinal);

        for (int index = 0; index < tables.Count; index++)
        {
            TableSpecification table
                = tables[index];

            string rowsPath
                = GetRowsPath(table.Name);

            // An empty table gives "[]" and a newline. Two rows give "[", row one plus a comma,
            // row two, and "]", each on its own line, so every row stays on one line.
            files[rowsPath] = lines[index].Count == 0
                ? "[]" + Environment.NewLine
                : "[" + Environment.NewLine +
                  string.Join("," + Environment.NewLine, lines[index]) + Environment.NewLine + "]" + Environment.NewLine;

            // A table with no node in the product still gets its file, but no specification or
            // statistics.
            if (tableNodes.TryGetValue(table.Name, out JsonObject tableNode))
            {
                // The base model's rows settings for the same table name act as the seed, which
                // supplies its key, maintain and removeOthers values.
                tableNode[DataModelRowsExport.RowsFolder] = GetSpecification(
                    table,
                    baseSpecification?.Tables.FirstOrDefault(c => c.Name == table.Name)?.Rows,
                    rowsPath);

                var statistics = new JsonObject
                {
                    [DataModelRowsExport.RowsFolder] = lines[index].Count
                };

                if (measuredAt is not null)
                {
                    statistics["measuredAt"] = measuredAt;
                }

                tableNode["statistics"] = statistics;
            }
        }

        // Only sequences in the product that are also found in the query result by name get a
        // currentValue.
        if (sequences is not null && product["sequences"] is JsonArray sequenceArray)
        {
            foreach (JsonObject sequenceNode in sequenceArray.OfType<JsonObject>())
            {
                if (DataModelWriter.Text(sequenceNode["name"]) is not { } sequenceName)
                {
                    continue;
                }

                JsonNode? sequence
                    = sequences[sequenceName];

                if (sequence is not null)
                {
                    // The value is deep-cloned because a JsonNode that already has a parent cannot
                    // be attached to a second one.
                    sequenceNode["currentValue"] = sequence.DeepClone();
                }
            }
        }

        // A product without a name gives files "model.openapi.json".
        string modelName
            = DataModelWriter.Text(product["name"]) ?? "model";

        // After indented serialization, each "\n" becomes the platform newline, and any "\r\r"
        // this creates from an existing "\r\n" is collapsed. The file then has one newline style
        // and ends with a newline.
        files[modelName + DataModelRowsExport.OpenApiFileSuffix] = GetOpenApi(modelName, tables)
                 .ToJsonString(new JsonSerializerOptions
                 {
                     WriteIndented = true
                 })
                 .Replace("\n", Environment.NewLine)
                 .Replace("\r\r", "\r") + Environment.NewLine;

        return files;
    }

    public static string GetRowsPath(string table)
    {
        // Table "orders" gives "rows/orders/orders.json"; the table name is used as it is in both
        // the folder and the file name.
        return $"{DataModelRowsExport.RowsFolder}/{table}/{table}.json";
    }

    /// <summary>
    /// One statement returning lines of a kind, a tab and a value: the rows of each table as JSON in the order
    /// of their key, then the current values of the sequences, then the time of measurement.
    /// </summary>
    public static string GetQuery(
        IReadOnlyList<TableSpecification> tables,
        string? schema)
    {
        var sb = new StringBuilder();

        // The outer select joins kind, a tab (chr(9)) and the value into one text column, which is
        // the line AddRows splits.
        sb.Append("select u.k || chr(9) || u.r from (");

        for (int index = 0; index < tables.Count; index++)
        {
            TableSpecification table
                = tables[index];

            // Without a schema, the table name is unqualified and resolves through the session's
            // search path.
            string target
                = schema is null
                    ? table.Name
                    : schema + "." + table.Name;

            // Each column goes through the shared row value expression, which is told whether the
            // column is a blob.
            string columns
                = string.Join(
                    ", ",
                    table.Columns.Select(
                        c => DataModelPostgreSqlStatements.GetRowValueExpression(
                                 c.Name,
                                 "blob" == c.DatabaseDataType)));

            string order
                = string.Join(
                    ", ",
                    GetOrderColumns(table)
                        .Select(c => "x." + c));

            // Each table adds a branch where t is its index, n is its row number in key order, k
            // is its "r<index>" tag and r is the row as JSON text. Every branch ends in "union
            // all" so that the sequence and time branches can follow.
            sb.Append($"select {index.ToString(CultureInfo.InvariantCulture)} as t, row_number() over (order by {order}) as n, '{DataModelRowsExport.RowKindPrefix}{index.ToString(CultureInfo.InvariantCulture)}' as k, row_to_json(x)::text as r from (select {columns} from {target}) x union all ");
        }

        // The sequences line takes t equal to the table count, so it sorts after every table's
        // rows.
        sb.Append($"select {tables.Count.ToString(CultureInfo.InvariantCulture)}, 0, '{DataModelRowsExport.SequencesKind}', ({DataModelPostgreSqlStatements.GetSequenceValuesQuery(schema)}) union all ");

        // The measurement time comes last and is taken in UTC at execution, formatted like
        // YYYY-MM-DDTHH:MM:SSZ. With no tables, the statement holds only this line and the
        // sequences line.
        sb.Append($"select {(tables.Count + 1).ToString(CultureInfo.InvariantCulture)}, 0, '{DataModelRowsExport.MeasuredAtKind}', to_char(clock_timestamp() at time zone 'UTC', 'YYYY-MM-DD\"T\"HH24:MI:SS\"Z\"')");

        // Ordering by t and then n gives the line order that AddRows relies on: tables in index
        // order, rows in key order, then sequences, then time.
        sb.Append(") u order by u.t, u.n");

        return sb.ToString();
    }

    /// <summary>
    /// The tables whose rows are exported: for 'all' every table, otherwise the tables that have rows in the
    /// base model; never the tables holding the data model changes.
    /// </summary>
    private static List<TableSpecification> GetTables(
        DataModelProductSpecification specification,
        DataModelProductSpecification? baseSpecification,
        string mode)
    {
        // Any table whose name ends with "data_model_changes" is excluded, whatever its prefix.
        // The ordinal sort fixes the indices that tie row lines to tables.
        return specification.Tables
            .Where(c => !c.Name.EndsWith("data_model_changes", StringComparison.Ordinal))
            .Where(t => mode == DataModelRowsExport.ModeAll ||
                        baseSpecification?.Tables.Any(c => c.Name == t.Name && c.Rows is not null) == true)
            .OrderBy(g => g.Name, StringComparer.Ordinal)
            .ToList();
    }

    /// <summary>
    /// The columns rows are ordered by: the key, so output is stable;
    /// a table without a key is ordered by all columns which are not a blob.
    /// </summary>
    private static List<string> GetOrderColumns(
        TableSpecification table)
    {
        if (table.PrimaryKeyColumns.Count > 0)
        {
            return table.PrimaryKeyColumns.ToList();
        }

        return table.Columns
            .Where(d => "blob" != d.DatabaseDataType)
            .Select(e => e.Name)
            .ToList();
    }

    /// <summary>
    /// Builds the rows specification of one table: its key columns with positions, whether rows are
    /// maintained, an optional removeOthers flag, and the path of its rows file.
    /// </summary>
    private static JsonObject GetSpecification(
        TableSpecification table,
        TableRowsSpecification? seed,
        string file)
    {
        // The seed's key columns are preferred; otherwise the same columns that order the exported
        // rows are used.
        List<string> key
            = seed?.KeyColumns ?? GetOrderColumns(table);

        JsonArray keyNode = new JsonArray();

        for (int index = 0; index < key.Count; index++)
        {
            // Positions step by ten in four digits: the first key column gets "0010", the third
            // gets "0030".
            keyNode.Add(
                new JsonObject
                {
                    ["name"] = key[index],
                    ["position"] = ((index + 1) * 10).ToString(
                                       "0000",
                                       CultureInfo.InvariantCulture)
                });
        }

        // With no seed, rows are maintained only when no immutable column lies outside the key.
        bool maintain = seed?.Maintain
                        ?? !table.Columns.Any(c => c.Immutable && !key.Contains(c.Name));

        JsonObject specification = new JsonObject
        {
            ["key"] = keyNode,
            ["maintain"] = maintain
        };

        // removeOthers is written only when the seed sets it to true; otherwise the property is
        // absent.
        if (true == seed?.RemoveOthers)
        {
            specification["removeOthers"] = true;
        }

        specification["file"] = file;

        return specification;
    }

    /// <summary>
    /// An OpenAPI document describing the rows files: one path per file, each an array of its rows,
    /// and one schema per row type.
    /// The files can be read as a database with the Big Data JSON driver.
    /// </summary>
    public static JsonObject GetOpenApi(
        string productName,
        IEnumerable<TableSpecification> tables)
    {
        var paths = new JsonObject();
        var schemas = new JsonObject();

        // The doubled braces leave a literal "{folder}" placeholder. For product "shop" the result
        // starts
        // "provider=BigDataJson;swagger-specification-files={folder}/shop.openapi.json;directories={folder}/rows".
        string specification
            = $"provider=BigDataJson;swagger-specification-files={{folder}}/{productName}{OpenApiFileSuffix};directories={{folder}}/{RowsFolder};extension=*.json;file-index-maintain=false";

        foreach (TableSpecification table in tables)
        {
            var properties = new JsonObject();

            foreach (ColumnSpecification column in table.Columns)
            {
                // The database type is preferred over the .NET type when choosing the schema.
                JsonObject property
                    = GetSchema(column.DatabaseDataType ?? column.DotnetDataType);

                property["nullable"] = column.Nullable;

                if (column.Documentation is not null)
                {
                    property["description"]
                        = column.Documentation;
                }

                properties[column.Name]
                    = property;
            }

            var schema
                = new JsonObject
                {
                    ["type"] = "object"
                };

            if (table.Documentation is not null)
            {
                schema["description"]
                    = table.Documentation;
            }

            schema["properties"]
                = properties;

            schemas[table.Name]
                = schema;

            // Each table gets a GET path named after it, whose 200 response refers to the table's
            // row schema.
            paths["/" + table.Name]
                = new JsonObject
                {
                    ["get"] =
                        new JsonObject
                        {
                            ["summary"] = "The rows of " + table.Name,
                            ["operationId"] = table.Name,
                            ["responses"]
                                = new JsonObject
                                {
                                    ["200"]
                                        = new JsonObject
                                        {
                                            ["description"]
                                                = "The rows, one per element of the array of the file.",
                                            ["content"]
                                                = new JsonObject
                                                {
                                                    ["application/x-ndjson"]
                                                        = new JsonObject
                                                        {
                                                            ["schema"]
                                                                = new JsonObject
                                                                {
                                                                    ["$ref"]
                                                                        = "#/components/schemas/" + table.Name
                                                                }
                                                        }
                                                }
                                        }
                                }
                        }
                };
        }

        // The example connection string appears both in the description text and as its own
        // extension property.
        return new JsonObject
        {
            ["openapi"] = "3.0.3",
            ["info"]
                = new JsonObject
                {
                    ["title"] = "Rows of " + productName,
                    ["version"] = "1",
                    ["description"] = $"The rows of {productName} exported with its data model by dbms_data_model, a file rows/<table>/<table>.json per table holding a JSON array with one row per line; a binary is written in Base64. Read the folder as a database with the Big Data JSON driver, for instance with the connection string: {specification}",
                    ["x-draritix-connection-string-example"] = specification
                },
            ["paths"] = paths,
            ["components"]
                = new JsonObject
                {
                    ["schemas"] = schemas
                }
        };
    }

    /// <summary>
    /// Maps a column type name to an OpenAPI schema. int16 and int32 both map to int32, and any
    /// unlisted type becomes a plain string.
    /// </summary>
    private static JsonObject GetSchema(string type)
    {
        return type switch
        {
            "int16" or "int32" => new JsonObject
            {
                ["type"] = "integer",
                ["format"] = "int32"
            },
            "int64" => new JsonObject
            {
                ["type"] = "integer",
                ["format"] = "int64"
            },
            "number" => new JsonObject
            {
                ["type"] = "number"
            },
            "double" => new JsonObject
            {
                ["type"] = "number",
                ["format"] = "double"
            },
            "boolean" => new JsonObject
            {
                ["type"] = "boolean"
            },
            "guid" => new JsonObject
            {
                ["type"] = "string",
                ["format"] = "uuid"
            },
            "date" => new JsonObject
            {
                ["type"] = "string",
                ["format"] = "date"
            },
            "datetime" or "datetimeoffset" => new JsonObject
            {
                ["type"] = "string",
                ["format"] = "date-time"
            },
            "blob" => new JsonObject
            {
                ["type"] = "string",
                ["format"] = "byte"
            },
            _ => new JsonObject
            {
                ["type"] = "string"
            }
        };
    }

}

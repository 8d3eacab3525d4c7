/*
 * Turns one product of a JSON data model into a DataModelProductSpecification for a single
 * database platform. Project picks the product through FindProduct and checks the platform against
 * it. It then hands the product to the private Projector, which first fills the parameter values
 * (WithParameters) and then walks sequences, tables, views, code objects, conventions and change
 * sets (Project). Every name and SQL text goes through Bind, which swaps placeholders for
 * parameter values, so parameters must be set before projecting. Static helpers supply the
 * per-platform SQL: literals, default functions, sequence calls and datatype pairs, while
 * GetProductNamesInOrder separately orders product names so dependencies come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

using Draritix.Basics;

namespace Draritix.Data.DataModel;

/// <summary>
/// Entry points and per-platform SQL helpers with no mutable state of their own; each call of
/// Project builds a fresh Projector, which holds everything that changes during one projection.
/// </summary>
public static class DataModelProjection
{

    #region Default functions

    /// <summary>
    /// Per default function and platform the function call to insert in a data definition.
    /// </summary>
    private static readonly Dictionary<string, Dictionary<string, string>> defaultFunctions =
        new Dictionary<string, Dictionary<string, string>>(StringComparer.Ordinal)
        {
            // The timestamp of the clock through which time passes.
            ["current_timestamp"] = new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["postgresql"] = "now()",
                ["sqlserver"] = "sysdatetime()",
                ["oracle"] = "localtimestamp",
                ["mysql"] = "current_timestamp(6)",
            },
            // Always UTC.
            ["current_timestamp_utc"] = new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["postgresql"] = "(now() at time zone 'utc')",
                ["sqlserver"] = "sysutcdatetime()",
                ["oracle"] = "sys_extract_utc(systimestamp)",
                ["mysql"] = "(utc_timestamp(6))",
            },
            // The name of the user of the session.
            ["current_user"] = new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["postgresql"] = "current_user",
                ["sqlserver"] = "suser_sname()",
                ["oracle"] = "user",
                ["mysql"] = "(current_user())",
            },
            ["client_address"] = new Dictionary<string, string>(StringComparer.Ordinal)
            {
                // 'Local' over a UNIX socket, so the response has no missing value.
                ["postgresql"] = "coalesce(host(inet_client_addr()), 'local')",
                ["sqlserver"] = "convert(varchar(48), connectionproperty('client_net_address'))",
                ["oracle"] = "sys_context('userenv', 'ip_address')",
                ["mysql"] = "(substring_index(user(), '@', -1))",
            },
            // A new unique identifier.
            ["new_guid"] = new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["postgresql"] = "gen_random_uuid()",
                ["sqlserver"] = "newid()",
                ["oracle"] = "rawtohex(sys_guid())",
                ["mysql"] = "(uuid())",
            },
        };

    /// <summary>
    /// The names of the functions a model may default a column to.
    /// </summary>
    public static IEnumerable<string> DefaultFunctionNames => defaultFunctions.Keys;

    #endregion

    #region Product

    /// <summary>
    /// Projects a model to the specification of one product for one platform.
    /// </summary>
    public static DataModelProductSpecification Project(
        GlobalState owner,
        ExecutionOptions executionOptions,
        JsonObject model,
        string productName,
        string platform,
        IReadOnlyDictionary<string, string> parameterValues,
        IDataModelFiles files)
    {
        //
        // Selects the product.
        //
        JsonObject product = FindProduct(owner, executionOptions, model, productName);
        
        // A product without a name is projected under an empty name rather than failing.
        string name = DataModelWriter.AsString(product["name"]) ?? "";
        
        //
        // A platform is validated on its own:
        // this error belongs to the projection;
        // the publication checks against the schema one run later.
        //
        if (platform == "all" ||
            !DataModelFormat.Platforms.Contains(platform))
        {
            // 'all' is refused before the list check, whether or not DataModelFormat.Platforms
            // holds it, so the platform passed on is always one concrete name that ResolveSql,
            // GetSqlLiteral and SequenceCall can match.
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendmj050",
                StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_dmj050_msg_par1",
                        "The platform '{0}' is not one of mysql, oracle, postgresql or sqlserver."),
                    platform));
        }

        //
        // A product may be made for a subset of the platforms only.
        //
        JsonArray? productPlatforms = product["platforms"] as JsonArray;
        
        // A missing or empty platforms array allows every platform; otherwise the platform must
        // equal one entry exactly, e.g. platforms ["postgresql", "oracle"] rejects "mysql".
        if (productPlatforms is not null && productPlatforms.Count > 0 &&
            !productPlatforms.Any(d => DataModelWriter.AsString(d) == platform))
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendmj050",
                StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_dmj050b_msg_par3",
                        "The product '{0}' is not made for the platform '{1}'; its platforms are {2}."),
                    name,
                    platform,
                    string.Join(", ", productPlatforms.Select(DataModelWriter.AsString))));
        }

        //
        // Then projects.
        //
        Projector projector = new(
            owner,
            executionOptions,
            product,
            platform,
            files,
            new DataModelProductSpecification(name, platform));
        
        // Parameters must be filled before Project, since every name and SQL text it reads is
        // bound against Specification.Parameters; Substitute leaves unknown placeholders in the
        // text as they stand.
        projector.WithParameters(parameterValues);
        projector.Project();

        // The specification created above was filled in place by the projector.
        return projector.Specification;
    }

    /// <summary>
    /// The product the name selects.
    ///
    /// An empty name selects the only one, if there is one.
    /// </summary>
    public static JsonObject FindProduct(
        GlobalState owner,
        ExecutionOptions executionOptions,
        JsonObject model,
        string productName)
    {
        // Array entries that are not JSON objects are ignored, and a missing products array counts
        // as zero products.
        List<JsonObject> products = (model["products"] as JsonArray)?.OfType<JsonObject>().ToList() ?? [];

        if (string.IsNullOrEmpty(productName))
        {
            // Both zero and two or more products fail here, and the message gives the count and
            // the names, so only a model of exactly one product may omit the name.
            if (products.Count != 1)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgendmj051",
                    StringifyFormat.FormatSafe(
                        TranslationsUtility.GetTranslationOfKeyWithDefault(
                            owner,
                            executionOptions,
                            "fenladex_dmj051_msg_par2",
                            "The model holds {0:N0} products: {1}."),
                        products.Count,
                        string.Join(", ", products.Select(d => DataModelWriter.AsString(d["name"])))),
                    TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_dmj051_hint",
                        "Name the product to act on."));
            }
            
            return products[0];
        }
        
        // Names compare exactly and case-sensitively; with duplicate names the first in model
        // order wins.
        JsonObject? selected = products.FirstOrDefault(
            d => DataModelWriter.AsString(d["name"]) == productName);

        if (selected is null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendmj051",
                StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_dmj051b_msg_par1",
                        "The model holds no product '{0}'."),
                    productName));
        }
        
        return selected;

    }

    /// <summary>
    /// The names of the products in an order each one is defined after all it depends on.
    /// </summary>
    public static List<string> GetProductNamesInOrder(
        JsonObject model)
    {
        // Products are read as in FindProduct: only object entries, and none when the array is
        // missing.
        List<JsonObject> products = (model["products"] as JsonArray)?.OfType<JsonObject>().ToList() ?? [];
        
        // A product without a name is listed as an empty string, so there is one name per product
        // object and the loop below can finish.
        List<string> names = products.Select(d => DataModelWriter.AsString(d["name"]) ?? string.Empty).ToList();
        
        // Only dependencies on products in this model are ordered.
        HashSet<string> inFile = new(names, StringComparer.Ordinal);

        // ordered is the result, placed holds names for dependency checks, and placedIndexes holds
        // positions so two products sharing a name are each placed once.
        List<string> ordered = [];
        HashSet<string> placed = new(StringComparer.Ordinal);
        HashSet<int> placedIndexes = new();
        
        // Each round adds at least one name, either one ready product or the whole remainder, so
        // the loop always ends.
        while (ordered.Count < names.Count)
        {
            int count = ordered.Count;
            
            //
            // A pass places the first one of which all dependencies are placed.
            //
            for (int i = 0; i < products.Count; i++)
            {
                // Scanning from index 0 every round keeps model order among ready products: A
                // dependsOn B, with B and C free, gives round one B (A not ready), round two A,
                // round three C, so [B, A, C].
                if (!placedIndexes.Contains(i) &&
                    (products[i]["dependsOn"] as JsonArray ?? new JsonArray()).Select(DataModelWriter.AsString)
                    .Where(
                        d => d is not null &&
                             inFile.Contains(d)
                    )
                    .Select(d => d!)
                    .All(placed.Contains))
                {
                    // The name and the index are recorded together; break restarts the scan from
                    // the first product.
                    ordered.Add(names[i]);
                    placed.Add(names[i]);
                    placedIndexes.Add(i);
                    break;
                }
            }

            //
            // A cycle places the rest as they are.
            //
            if (ordered.Count == count)
            {
                // When a round places nothing, every remaining product is in a cycle or waits on
                // one, including a product depending on itself; all are appended in model order,
                // e.g. A dependsOn B and B dependsOn A gives [A, B].
                ordered.AddRange(names.Where((d, i) => !placedIndexes.Contains(i)));
            }
        }
        
        return ordered;
    }

    #endregion

    #region Projecting

    /// <summary>
    /// The literal of a value as SQL understands it, or null while it has none.
    /// </summary>
    public static string? GetSqlLiteral(
        JsonNode? value,
        string platform)
    {
        //
        // A literal is a value; an object is an expression, a JSON value a datatype.
        //
        if (value is not JsonValue jsonValue)
        {
            // Objects, arrays and a null node give null, so ProjectColumn falls through to the
            // expression, function and sequence defaults.
            return null;
        }

        // Only numbers, strings and booleans have a literal; each case returns, so reaching the
        // end means another kind.
        switch (jsonValue.GetValueKind())
        {
            case JsonValueKind.Number:
            {
                // As the model wrote it: 2.5, not 2.5000000000000000.
                return jsonValue.ToJsonString();
            }
            case JsonValueKind.String:
            {
                // Single quotes inside the text are doubled, e.g. it's becomes 'it''s'.
                return "'" + jsonValue.GetValue<string>().Replace("'", "''") + "'";
            }
            case JsonValueKind.True:
            case JsonValueKind.False:
            {
                // The two cases share one branch; the kind tells which boolean it was.
                bool value2 = jsonValue.GetValueKind() == JsonValueKind.True;

                // SQL Server and Oracle have no boolean literal.
                return platform switch
                {
                    "sqlserver" => value2 ? "1" : "0",
                    "oracle" => value2 ? "'1'" : "'0'",
                    _ => value2 ? "true" : "false",
                };
            }
        }

        // Any other kind, such as JSON null held in a JsonValue, has no literal.
        return null;
    }

    /// <summary>
    /// The longest length a character string may declare on a platform, or null when not
    /// limited here.
    ///
    /// Only PostgreSQL has such a maximum here.
    /// </summary>
    public static int? GetMaximumVarcharLength(
        string platform)
    {
        // ProjectColumn compares a declared length with this and drops the length when it is
        // larger; other platforms get null and keep any length.
        return platform == "postgresql"
            ? DataModelProjection.PostgreSqlMaximumVarcharLength
            : null;
    }

    /// <summary>
    /// The longest character string PostgreSQL declares: 'varchar(10485760)'.
    /// </summary>
    public const int PostgreSqlMaximumVarcharLength = 10485760;

    /// <summary>
    /// The SQL a function is called through on a platform.
    /// </summary>
    public static string? GetDefaultFunctionText(
        string function,
        string platform)
    {
        // Null when either the function name or the platform is unknown, e.g. ("no_such",
        // "postgresql") gives null, and ProjectColumn then tries the sequence default.
        return defaultFunctions.TryGetValue(function, out Dictionary<string, string>? platforms) &&
               platforms.TryGetValue(platform, out string? text)
            ? text
            : null;
    }

    /// <summary>
    /// The dotnet type and the datatype of a data model type.
    /// </summary>
    public static (string DotnetDataType, string DataType) GetDataTypes(
        string dataType)
    {
        // An unknown type passes through as the datatype with dotnet type string, e.g. "xml" gives
        // ("string", "xml"), and a missing type read as "" gives ("string", "").
        return dataType switch
        {
            "char" => ("string", "char"),
            "varchar2" => ("string", "varchar2"),
            "number" => ("decimal", "number"),
            "int16" => ("int16", "int16"),
            "int32" => ("int32", "int32"),
            "int64" => ("int64", "int64"),
            "double" => ("double", "double"),
            "boolean" => ("boolean", "boolean"),
            "guid" => ("guid", "guid"),
            "date" => ("datetime", "date"),
            "datetime" => ("datetime", "datetime"),
            "datetimeoffset" => ("datetimeoffset", "datetimeoffset"),
            "blob" => ("byte[]", "blob"),
            _ => ("string", dataType)
        };
    }

    #endregion

    #region Model reading

    /// <summary>
    /// Only object entries of an array; any other node, null included, gives an empty sequence, so
    /// callers iterate missing sections without checks.
    /// </summary>
    private static IEnumerable<JsonObject> Array(
        JsonNode? node)
    {
        return node is JsonArray array ? array.OfType<JsonObject>() : [];
    }

    /// <summary>
    /// Entries for which DataModelWriter.AsString gives null are dropped, leaving non-null strings
    /// only.
    /// </summary>
    private static IEnumerable<string> Strings(
        JsonNode? node)
    {
        return node is JsonArray array
            ? array.Select(DataModelWriter.AsString).Where(d => d is not null).Select(d => d!)
            : [];
    }

    /// <summary>
    /// True only for the JSON literal true; a missing flag, false, or a string such as "true" all
    /// read as false.
    /// </summary>
    private static bool Flag(
        JsonNode? d)
    {
        return d is JsonValue value && value.GetValueKind() == JsonValueKind.True;
    }

    /// <summary>
    /// The number's JSON text is parsed in the invariant culture with NumberStyles.Float, so 1e3
    /// gives 1000; a non-number or a value outside decimal's range gives null.
    /// </summary>
    private static decimal? Number(
        JsonNode? d)
    {
        return d is JsonValue value && value.GetValueKind() == JsonValueKind.Number &&
               decimal.TryParse(value.ToJsonString(), NumberStyles.Float, CultureInfo.InvariantCulture,
                   out decimal number)
            ? number
            : null;
    }

    /// <summary>
    /// The value a literal in a model stands for, below the SQL one of a platform.
    /// </summary>
    internal static object? GetNativeValue(
        JsonNode? d)
    {
        // Objects and arrays come back as their JSON text, and a null node gives null.
        if (d is not JsonValue value)
        {
            return d?.ToJsonString();
        }

        // Numbers become decimal through decimal.Parse, which throws OverflowException for a
        // number beyond decimal's range, whereas Number returns null for one; a JSON null gives
        // null.
        return value.GetValueKind() switch
        {
            JsonValueKind.String => value.GetValue<string>(),
            JsonValueKind.Number => decimal.Parse(value.ToJsonString(), NumberStyles.Float,
                CultureInfo.InvariantCulture),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null
        };
    }

    /// <summary>
    /// Used for both onDelete and onUpdate; any other text, or none, maps to NoAction.
    /// </summary>
    private static ForeignKeyDeleteAction ToForeignKeyDeleteAction(
        JsonNode? d)
    {
        return DataModelWriter.AsString(d) switch
        {
            "cascade" => ForeignKeyDeleteAction.Cascade,
            "set_null" => ForeignKeyDeleteAction.SetNull,
            "restrict" => ForeignKeyDeleteAction.Restrict,
            _ => ForeignKeyDeleteAction.NoAction
        };
    }

    #endregion

    #region Projecting

    /// <summary>
    /// Projects a product.
    /// </summary>
    private sealed class Projector
    {
        /// <summary>
        /// Owner and options are passed on to every exception and to the specification constructors
        /// that take them.
        /// </summary>
        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;
        private readonly JsonObject product;
        private readonly string platform;
        /// <summary>
        /// Source of the files that SQL variants and rows may name; ResolveSql and ProjectRows
        /// throw when a file is named and this is null or cannot read it.
        /// </summary>
        private readonly IDataModelFiles? files;
        /// <summary>
        /// Filled by Project from the product's column groups, where a later group of the same name
        /// replaces an earlier one; ReadColumns looks groups up here, so it must be filled before
        /// any table is projected.
        /// </summary>
        private readonly Dictionary<string, JsonObject> columnGroups = new(StringComparer.Ordinal);

        /// <summary>
        /// Set by Project before tables are projected, since ProjectTable reads it for row ids and
        /// ProjectConvention afterwards; null when the product has no conventions object.
        /// </summary>
        private JsonObject? conventions;

        public Projector(
            GlobalState owner,
            ExecutionOptions executionOptions,
            JsonObject product,
            string platform,
            IDataModelFiles? files,
            DataModelProductSpecification specification)
        {
            this.owner = owner;
            this.executionOptions = executionOptions;
            this.product = product;
            this.platform = platform;
            this.files = files;
            this.Specification = specification;
        }

        /// <summary>
        /// The object being filled; it also holds the parameter values that Bind reads.
        /// </summary>
        public DataModelProductSpecification Specification { get; }

        public void WithParameters(
            IReadOnlyDictionary<string, string>? values)
        {
            //
            // Always present, empty unless given.
            //
            this.Specification.Parameters["environment_type"] = "";

            // Each named product parameter starts at its default or ""; unnamed ones are skipped,
            // a later duplicate overwrites, and a parameter named environment_type replaces the
            // empty value above.
            foreach (JsonObject parameter in DataModelProjection.Array(this.product["parameters"]))
            {
                string? name = DataModelWriter.AsString(parameter["name"]);

                if (name is not null)
                {
                    this.Specification.Parameters[name] = DataModelWriter.AsString(parameter["default"]) ?? "";
                }
            }

            if (values is not null)
            {
                foreach (KeyValuePair<string, string> parameter in values)
                {
                    // A given value may only set a known name, environment_type or a product
                    // parameter; an unknown name throws with the known names sorted ordinally.
                    if (!this.Specification.Parameters.ContainsKey(parameter.Key))
                    {
                        throw new ValidationException(
                            this.owner,
                            this.executionOptions,
                            "itgendmj052",
                            StringifyFormat.FormatSafe(
                                TranslationsUtility.GetTranslationOfKeyWithDefault(
                                    this.owner,
                                    this.executionOptions,
                                    "fenladex_dmj052_msg_par3",
                                    "The product '{0}' has no parameter '{1}'; its parameters are {2}."),
                                this.Specification.Name,
                                parameter.Key,
                                string.Join(", ", this.Specification.Parameters.Keys.OrderBy(d => d, StringComparer.Ordinal))));
                    }

                    // A null value is stored as an empty string.
                    this.Specification.Parameters[parameter.Key] = parameter.Value ?? "";
                }
            }
        }

        /// <summary>
        /// Replaces the parameters by the values under a given name.
        /// </summary>
        private string Bind(
            string text)
        {
            // Each match of PlaceholderPattern is handed to Substitute, which returns its
            // replacement.
            return DataModelFormat.PlaceholderPattern.Replace(text, Substitute);
        }

        private string? Bind(
            JsonNode? node)
        {
            string? text = DataModelWriter.AsString(node);

            // A missing property stays null, so callers can choose a fallback with ??.
            return text is null
                ? null
                : this.Bind(text);
        }

        /// <summary>
        /// The SQL text for the platform out of variants per platform, each given inline or in a file.
        ///
        /// A variant for the platform itself wins over one for all platforms.
        /// </summary>
        private string? ResolveSql(
            JsonNode? node,
            string what)
        {
            JsonObject? selected = null;

            // An exact platform match ends the search; an 'all' variant is kept as a fallback, a
            // later 'all' replaces an earlier one, and an exact match anywhere wins, e.g. [all: A,
            // postgresql: B] gives B on postgresql and A on oracle.
            foreach (JsonObject variant in DataModelProjection.Array(node))
            {
                string? variantPlatform = DataModelWriter.AsString(variant["platform"]);

                if (variantPlatform == this.platform)
                {
                    selected = variant;

                    break;
                }

                if (variantPlatform == "all")
                {
                    selected = variant;
                }
            }

            if (selected is null)
            {
                // With neither a matching nor an 'all' variant the result is null, which callers
                // treat as not made, no predicate or no default.
                return null;
            }

            string? file = DataModelWriter.AsString(selected["file"]);

            if (file is not null)
            {
                // A named file wins over inline text; without a files source, or when the read
                // fails, this throws itgendmj023 with 'what' naming the object.
                if (this.files is null ||
                    !this.files.TryRead(file, out string text, out _))
                {
                    throw new ValidationException(
                        this.owner,
                        this.executionOptions,
                        "itgendmj023",
                        StringifyFormat.FormatSafe(
                            TranslationsUtility.GetTranslationOfKeyWithDefault(
                                this.owner,
                                this.executionOptions,
                                "fenladex_dmj023_msg_par2",
                                "The text of {0} cannot be read from '{1}'."),
                            what,
                            file));
                }

                // File text is bound exactly like inline text.
                return this.Bind(text);
            }

            // Without a file, a variant lacking text also gives null.
            return this.Bind(selected["text"]);
        }

        //
        // Projects the model into the product's specification.
        //
        public void Project()
        {
            // The prefix is bound, and stays null when the product has none.
            this.Specification.TablePrefix = this.Bind(this.product["tablePrefix"]);

            this.conventions = this.product["conventions"] as JsonObject;

            foreach (JsonObject group in DataModelProjection.Array(this.product["columnGroups"]))
            {
                string? name = DataModelWriter.AsString(group["name"]);

                if (name is not null)
                {
                    this.columnGroups[name] = group;
                }
            }

            // Sequences keep model order with bound names and null for missing numbers; they are
            // added before tables, so AddRowId and ProjectConvention reuse a sequence of the same
            // name instead of adding a second one.
            foreach (JsonObject sequence in DataModelProjection.Array(this.product["sequences"]))
            {
                SequenceSpecification specification = new(this.Bind(sequence["name"]) ?? "")
                {
                    Start = DataModelProjection.Number(sequence["start"]),
                    Increment = DataModelProjection.Number(sequence["increment"]),
                    Cache = DataModelProjection.Number(sequence["cache"]),
                    CurrentValue = DataModelProjection.Number(sequence["currentValue"]),
                    Documentation = DataModelWriter.AsString(sequence["documentation"]),
                };

                this.Specification.Sequences.Add(specification);
            }

            // Tables are projected in ordinal order of their unbound names, not model order, e.g.
            // "Orders" before "customers" since uppercase letters sort first ordinally.
            foreach (JsonObject table in DataModelProjection.Array(this.product["tables"])
                         .OrderBy(d => DataModelWriter.AsString(d["name"]), StringComparer.Ordinal))
            {
                this.Specification.Tables.Add(this.ProjectTable(table));
            }

            //
            // A view is made only on the platforms its definition holds.
            //
            foreach (JsonObject view in DataModelProjection.Array(this.product["views"]))
            {
                string name = this.Bind(view["name"]) ?? "";

                // The label names the view in the error ResolveSql throws when its file cannot be
                // read.
                string? definition = this.ResolveSql(view["definition"], $"the view '{name}'");

                if (definition is null)
                {
                    // The omission is reported in Notes rather than dropped silently.
                    this.Specification.Notes.Add(
                        $"The view '{name}' has no definition for {this.platform} and is not made.");

                    continue;
                }

                ViewSpecification specification = new(name, definition)
                {
                    Documentation = DataModelWriter.AsString(view["documentation"]),
                };

                // Dependency names are bound like the view's own name.
                specification.DependsOn.AddRange(
                    DataModelProjection.Strings(view["dependsOn"]).Select(this.Bind)!);

                DataModelObjectMembers members = new(name, view);

                // View columns are ordered by position compared as text ordinally, and each bound
                // name goes both to the documentation and to the members.
                foreach (JsonObject column in DataModelProjection.Array(view["columns"])
                             .OrderBy(d => DataModelWriter.AsString(d["position"]), StringComparer.Ordinal))
                {
                    specification.ColumnDocumentation.Add(new KeyValuePair<string, string?>(
                        this.Bind(column["name"]) ?? "",
                        DataModelWriter.AsString(column["documentation"])));

                    members.Columns.Add((this.Bind(column["name"]) ?? "", column));
                }

                // Members are recorded only for views that are made, after the definition check.
                this.Specification.ObjectMembers.Add(members);

                this.Specification.Views.Add(specification);
            }

            //
            // A code object follows the product; like a view, the platforms its definition holds.
            //
            foreach (JsonObject code in DataModelProjection.Array(this.product["code"]))
            {
                string name = this.Bind(code["name"]) ?? "";

                string? definition = this.ResolveSql(code["definition"], $"the code object '{name}'");

                if (definition is null)
                {
                    this.Specification.Notes.Add(
                        $"The code object '{name}' has no definition for {this.platform} and is not made.");

                    continue;
                }

                // The kind is passed on unbound, or as "" when missing, while the table name is
                // bound.
                CodeSpecification specification = new(
                    name,
                    DataModelWriter.AsString(code["kind"]) ?? "",
                    definition)
                {
                    TableName = this.Bind(code["table"]),
                    Documentation = DataModelWriter.AsString(code["documentation"]),
                };

                specification.DependsOn.AddRange(
                    DataModelProjection.Strings(code["dependsOn"]).Select(this.Bind)!);

                this.Specification.Code.Add(specification);
            }

            // Conventions run after all tables and code: they walk Specification.Tables and append
            // generated triggers after the model's own code objects.
            this.ProjectConvention();

            // Change sets in the order of their codes.
            this.Specification.ChangeSets.AddRange(
                DataModelProjection.Array(this.product["changeSets"])
                    .OrderBy(d => DataModelWriter.AsString(d["code"]), StringComparer.Ordinal));
        }

        /// <summary>
        /// The columns of a table, its column groups inserted, in the order they show.
        /// </summary>
        private List<JsonObject> ReadColumns(
            JsonObject table)
        {
            // Each entry carries a first key, a second key and the column; columns are sorted on
            // both keys at the end.
            List<(string Group, string Position, JsonObject Column)> columns = [];

            foreach (JsonObject column in DataModelProjection.Array(table["columns"]))
            {
                // A table's own column uses its position as the first key and an empty second key.
                columns.Add(
                    ((DataModelWriter.AsString(column["position"]) ?? ""), "", column));
            }

            foreach (JsonObject group in DataModelProjection.Array(table["columnGroups"]))
            {
                string? name = DataModelWriter.AsString(group["name"]);

                // A reference to an unknown group name is skipped without a note.
                if (name is null ||
                    !this.columnGroups.TryGetValue(name, out JsonObject? definition))
                {
                    continue;
                }

                string groupPosition = DataModelWriter.AsString(group["position"]) ?? "";

                foreach (JsonObject column in DataModelProjection.Array(definition["columns"]))
                {
                    // All columns of a group share the group's position as first key and use their
                    // own position as second key.
                    columns.Add(
                        (groupPosition,
                            DataModelWriter.AsString(column["position"]) ?? "",
                            column));
                }
            }

            // Ordinal sort on both keys: own columns at "01" and "03" with a group placed at "02"
            // holding a and b give 01, a, b, 03; an own column at the same position as a group
            // comes first, since its second key is empty.
            return columns
                .OrderBy(d => d.Group, StringComparer.Ordinal)
                .ThenBy(d => d.Position, StringComparer.Ordinal)
                .Select(d => d.Column)
                .ToList();
        }

        /// <summary>
        /// A table of the product.
        /// </summary>
        private TableSpecification ProjectTable(
            JsonObject table)
        {
            string name = this.Bind(table["name"]) ?? "";

            TableSpecification specification =
                new TableSpecification(
                    null,
                    name,
                    DataModelWriter.AsString(table["code"]),
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    DataModelWriter.AsString(table["documentation"]),
                    null);

            // Members pair each bound column name with its model JSON, in ReadColumns order.
            DataModelObjectMembers members = new(name, table);

            // Each column is projected, its semantics are recorded and its member entry added; a
            // row-id column inserted later appears only in the table's columns.
            foreach (JsonObject column in this.ReadColumns(table))
            {
                specification.Columns.Add(this.ProjectColumn(name, column));
                this.AddSemantics(name, column);

                members.Columns.Add(((this.Bind(column["name"]) ?? ""), column));
            }

            this.Specification.ObjectMembers.Add(members);

            // With the row-id convention on for the table, any primaryKey in the model is ignored
            // and the key becomes the generated column.
            if (DataModelRowId.IsOn(this.conventions, table))
            {
                this.AddRowId(specification);
            }
            else if (table["primaryKey"] is JsonObject primaryKey)
            {
                specification.PrimaryKeyName = this.Bind(primaryKey["name"]);
                // Key column names are bound in the order the model lists them.
                specification.PrimaryKeyColumns.AddRange(this.Columns(primaryKey["columns"]));

                //
                // A primary key of one column also names that column.
                // A primary key of two or more columns names the columns under PrimaryKeyColumns only;
                // PrimaryKeyFieldName, PrimaryKeyFieldDotnetDataType, PrimaryKeyFieldPrecision and
                // PrimaryKeyFieldScale stay empty in that case.
                //
                if (specification.PrimaryKeyColumns.Count == 1)
                {
                    // When the named column is not among the table's columns, the field name is
                    // still set but the type, precision and scale stay null.
                    ColumnSpecification? primaryKeyColumn = specification.Columns.FirstOrDefault(
                        e => e.Name == specification.PrimaryKeyColumns[0]);

                    specification.PrimaryKeyFieldName = specification.PrimaryKeyColumns[0];
                    specification.PrimaryKeyFieldDotnetDataType =
                        primaryKeyColumn?.DotnetDataType;
                    specification.PrimaryKeyFieldPrecision =
                        primaryKeyColumn?.Precision;
                    specification.PrimaryKeyFieldScale =
                        primaryKeyColumn?.Scale;
                }
            }

            foreach (JsonObject unique in DataModelProjection.Array(table["uniqueKeys"]))
            {
                // A unique key without a name gets an empty one; its columns are bound.
                specification.UniqueKeys.Add(new UniqueKeySpecification(
                    this.Bind(unique["name"]) ?? "",
                    this.Columns(unique["columns"])));
            }

            foreach (JsonObject index in DataModelProjection.Array(table["indexes"]))
            {
                // Index columns are ordered by position compared as text ordinally; the same order
                // gives the index columns and the descending ones.
                List<JsonObject> indexColumns = DataModelProjection.Array(index["columns"])
                    .OrderBy(d => DataModelWriter.AsString(d["position"]), StringComparer.Ordinal)
                    .ToList();

                IndexSpecification specification2 =
                    new(
                        this.owner,
                        this.executionOptions,
                        this.Bind(index["name"]) ?? "",
                        DataModelProjection.Flag(index["unique"]),
                        indexColumns.Select(d => this.Bind(d["name"]) ?? ""))
                    {
                        // The predicate is per-platform SQL like a view definition, null when no
                        // variant fits the platform.
                        Predicate = this.ResolveSql(index["where"], $"the predicate of an index of '{name}'"),
                        Online = DataModelProjection.Flag(index["online"])
                    };

                //
                // Descending only matters for a column an index sorts on.
                //
                foreach (JsonObject indexColumn in indexColumns.Where(
                             d => DataModelProjection.Flag(d["descending"])))
                {
                    // Descending names are bound the same way as the index's column names, so they
                    // match.
                    specification2.DescendingColumns.Add(this.Bind(indexColumn["name"]) ?? "");
                }

                // Included columns come from a plain name list, in model order.
                specification2.IncludedColumns.AddRange(this.Columns(index["include"]));

                specification.Indexes.Add(specification2);
            }

            foreach (JsonObject foreignKey in DataModelProjection.Array(table["foreignKeys"]))
            {
                // One ordered list feeds both the columns and the referenced columns, so the nth
                // column pairs with the nth referenced column.
                List<JsonObject> foreignKeyColumns = DataModelProjection.Array(foreignKey["columns"])
                    .OrderBy(d => DataModelWriter.AsString(d["position"]), StringComparer.Ordinal)
                    .ToList();

                specification.ForeignKeys.Add(new ForeignKeySpecification(
                    this.owner,
                    this.executionOptions,
                    this.Bind(foreignKey["name"]) ?? "",
                    foreignKeyColumns.Select(d => this.Bind(d["name"]) ?? ""),
                    this.Bind(foreignKey["referencedTable"]) ?? "",
                    foreignKeyColumns.Select(d => this.Bind(d["referencedColumn"]) ?? ""),
                    DataModelProjection.ToForeignKeyDeleteAction(foreignKey["onDelete"]))
                {
                    // onUpdate uses the same mapping as onDelete, so a missing value is NoAction.
                    OnUpdate = DataModelProjection.ToForeignKeyDeleteAction(foreignKey["onUpdate"]),
                });
            }

            foreach (JsonObject check in DataModelProjection.Array(table["checks"]))
            {
                string checkName = this.Bind(check["name"]) ?? "";

                string? condition = this.ResolveSql(check["condition"], $"the check '{checkName}'");

                // A check without a condition for the platform is skipped and noted, like a view
                // without a definition.
                if (condition is null)
                {
                    this.Specification.Notes.Add(
                        $"The check '{checkName}' of '{name}' has no condition for {this.platform} and is not made.");

                    continue;
                }

                specification.CheckConstraints.Add(new CheckConstraintSpecification(
                    this.owner,
                    this.executionOptions,
                    checkName,
                    condition));
            }

            if (table["partitioning"] is JsonObject partitioning)
            {
                // The method is passed as written, with "" when missing; the columns are bound.
                specification.Partitioning = new PartitioningSpecification(
                    DataModelWriter.AsString(partitioning["method"]) ?? "",
                    this.Columns(partitioning["columns"]));
            }

            if (table["rows"] is JsonObject rows)
            {
                // Rows come inline or from a file; see ProjectRows.
                specification.Rows = this.ProjectRows(name, rows);
            }

            return specification;
        }

        /// <summary>
        /// A column of a table.
        /// </summary>
        private ColumnSpecification ProjectColumn(
            string tableName,
            JsonObject column)
        {
            string name = this.Bind(column["name"]) ?? "";

            (string dotnetDataType, string dataType) =
                DataModelProjection.GetDataTypes(
                    DataModelWriter.AsString(column["dataType"]) ?? "");

            //
            // A length beyond the platform's maximum is left out.
            //
            int? maximumLength = DataModelProjection.Number(column["maxLength"]) is { } maximumLength2
                ? (int)maximumLength2
                : null;

            // The cast truncates a fraction; on postgresql a length above 10485760 drops to null,
            // e.g. maxLength 20000000 declares no length there, while oracle keeps 20000000.
            if (maximumLength is not null &&
                DataModelProjection.GetMaximumVarcharLength(this.platform) is { } cap &&
                maximumLength > cap)
            {
                maximumLength = null;
            }

            // Casting a decimal to short throws OverflowException when out of range; a fraction is
            // truncated, e.g. 10.9 gives 10.
            short? precision = DataModelProjection.Number(column["precision"]) is { } precision2
                ? (short)precision2
                : null;

            short? scale = DataModelProjection.Number(column["scale"]) is { } scale2
                ? (short)scale2
                : null;

            JsonValue? nullable = column["nullable"] as JsonValue;
            // A column is nullable unless the model says JSON false, so an absent flag means
            // nullable.
            bool isNullable = nullable is null || nullable.GetValueKind() != JsonValueKind.False;

            // The function name is kept unbound and recorded even when no text exists for the
            // platform.
            string? defaultFunction = DataModelWriter.AsString(column["defaultFunction"]);

            string? defaultSequence = this.Bind(column["defaultSequence"]);

            // Precedence is literal default, then per-platform expression, then function text,
            // then sequence call, and the first non-null wins; e.g. default 0 with defaultFunction
            // current_timestamp gives "0", and on mysql a defaultSequence alone gives no rule
            // since SequenceCall returns null.
            string? defaultRule = DataModelProjection.GetSqlLiteral(column["default"], this.platform)
                ?? this.ResolveSql(column["defaultExpression"], $"the default of '{tableName}.{name}'")
                ?? (defaultFunction is not null
                    ? DataModelProjection.GetDefaultFunctionText(defaultFunction, this.platform)
                    : null)
                ?? (defaultSequence is null
                    ? null
                    : this.SequenceCall(defaultSequence));

            // Fill takes the same first two sources, then falls back to the default rule, so a
            // column with only a default fills with that same text.
            string? fillRule = DataModelProjection.GetSqlLiteral(column["fill"], this.platform)
                ?? this.ResolveSql(column["fillExpression"], $"the fill of '{tableName}.{name}'")
                ?? defaultRule;

            // Length is kept only for dotnet type string and precision and scale only for numeric
            // types, so a varchar2 column's precision is dropped; a string example stays text, any
            // other JSON value is passed as its JSON text, e.g. 42 gives "42".
            return new ColumnSpecification(
                    this.owner,
                    this.executionOptions,
                    name,
                    dotnetDataType,
                    dataType,
                    dotnetDataType == "string" ? maximumLength : null,
                    DotnetDataType.IsNumericDataType(dotnetDataType) ? precision : null,
                    DotnetDataType.IsNumericDataType(dotnetDataType) ? scale : null,
                    isNullable,
                    defaultRule,
                    fillRule,
                    null,
                    null,
                    DataModelWriter.AsString(column["documentation"]),
                    (column["example"] as JsonValue) is { } example
                        ? (DataModelWriter.AsString(example) ?? example.ToJsonString())
                        : null)
                {
                    // Identity is passed as written; ProjectConvention later reads it and
                    // DefaultRule to decide whether a key gets a conventional default.
                    Identity = DataModelWriter.AsString(column["identity"]),
                    Immutable = DataModelProjection.Flag(column["immutable"]),
                    DefaultFunction = defaultFunction,
                    DefaultSequenceName = defaultSequence
                };
        }

        /// <summary>
        /// The allowed values and the logical reference of a column of a table, if any.
        /// </summary>
        private void AddSemantics(
            string tableName,
            JsonObject column)
        {
            JsonArray? allowedValues = column["allowedValues"] as JsonArray;

            JsonObject? logicalReference = column["logicalReference"] as JsonObject;

            // A column gets semantics only with a non-empty allowed values array or a logical
            // reference object.
            if ((allowedValues is null || allowedValues.Count == 0) &&
                logicalReference is null)
            {
                return;
            }

            // Reference table and column are bound, each null without a logical reference.
            DataModelColumnSemantics specification =
                new(tableName, this.Bind(column["name"]) ?? "")
                {
                    ReferenceTable = logicalReference is null
                        ? null
                        : this.Bind(logicalReference["table"]),

                    ReferenceColumn = logicalReference is null
                        ? null
                        : this.Bind(logicalReference["column"]),
                };

            // Only object entries count; each value goes through GetNativeValue, so a number
            // becomes decimal and an entry without value adds null.
            foreach (JsonObject allowedValue in DataModelProjection.Array(allowedValues))
            {
                specification.AllowedValues.Add(DataModelProjection.GetNativeValue(allowedValue["value"]));
            }

            this.Specification.Semantics.Add(specification);
        }

        /// <summary>
        /// Adds a row identifier as the primary key of a table, filled from a sequence or,
        /// on MySQL, as identity.
        /// </summary>
        private void AddRowId(
            TableSpecification table)
        {
            (string columnName, string sequenceName, string keyName) =
                DataModelRowId.GetNames(this.conventions);

            // Patterns from the conventions are bound with the table's name and code, e.g.
            // "${table_code}_id" for a table with code "cus" gives "cus_id".
            string columnName2 = this.Bind(columnName, table, null);

            string sequenceName2 = this.Bind(sequenceName, table, null);

            string? identity = null;
            string? defaultRule = null;

            // MySQL gets an identity column and no sequence, since SequenceCall has no expression
            // for it.
            if (this.platform == "mysql")
            {
                identity = "by_default";
            }
            else
            {
                // A sequence of the same name, from the model or from another table whose pattern
                // gives that name, is reused rather than added twice.
                if (!this.Specification.Sequences.Any(e => e.Name == sequenceName2))
                {
                    this.Specification.Sequences.Add(new SequenceSpecification(sequenceName2)
                    {
                        ForTableName = table.Name,
                    });
                }

                defaultRule = this.SequenceCall(sequenceName2);
            }

            // A non-nullable int64 whose default and fill are both the sequence call, null on
            // mysql where Identity takes over.
            ColumnSpecification column = new(
                this.owner,
                this.executionOptions,
                columnName2,
                "int64",
                "int64",
                null,
                null,
                null,
                false,
                defaultRule,
                defaultRule,
                null,
                null,
                "Primary key.",
                null)
            {
                Identity = identity,
                DefaultSequenceName = identity is null ? sequenceName2 : null,
            };

            //
            // The identifier becomes the first column.
            //
            table.Columns.Insert(0, column);

            // Any primary key the table had is replaced, including the single-column field data.
            table.PrimaryKeyName = this.Bind(keyName, table, null);
            table.PrimaryKeyColumns.Clear();
            table.PrimaryKeyColumns.Add(columnName2);
            table.PrimaryKeyFieldName = columnName2;
            table.PrimaryKeyFieldDotnetDataType = "int64";
            table.PrimaryKeyFieldPrecision = null;
            table.PrimaryKeyFieldScale = null;
        }

        /// <summary>
        /// The expression taking the next value of a sequence, or null on a platform without one.
        /// </summary>
        private string? SequenceCall(
            string sequenceName)
        {
            // PostgreSQL gets the name as a string literal with quotes doubled; SQL Server and
            // Oracle get it unquoted; on mysql, or any other platform, the result is null and
            // callers fall back to identity or no default.
            return this.platform switch
            {
                "postgresql" => $"nextval('{sequenceName.Replace("'", "''")}')",
                "sqlserver" => $"next value for {sequenceName}",
                "oracle" => $"{sequenceName}.nextval",
                _ => null
            };
        }

        /// <summary>
        /// The rows of a table, given inline or read from a file.
        /// </summary>
        private TableRowsSpecification ProjectRows(
            string tableName,
            JsonObject rows)
        {
            // Both flags read true only for the JSON literal true.
            TableRowsSpecification specification =
                new()
                {
                    Maintain = DataModelProjection.Flag(rows["maintain"]),
                    RemoveOthers = DataModelProjection.Flag(rows["removeOthers"])
                };

            // Key column names are bound; the row cells below are not.
            specification.KeyColumns.AddRange(this.Columns(rows["key"]));

            JsonArray? values = rows["values"] as JsonArray;

            //
            // Without values inline, the rows may be read from a file.
            //
            if (values is null)
            {
                // The file is read only when values are absent, so inline values win; with
                // neither, Values stays empty.
                string? file = DataModelWriter.AsString(rows["file"]);

                if (file is not null)
                {
                    if (this.files is null ||
                        !this.files.TryRead(file, out string text, out _))
                    {
                        throw new ValidationException(
                            this.owner,
                            this.executionOptions,
                            "itgendmj023",
                            StringifyFormat.FormatSafe(
                                TranslationsUtility.GetTranslationOfKeyWithDefault(
                                    this.owner,
                                    this.executionOptions,
                                    "fenladex_dmj023c_msg_par2",
                                    "The rows of '{0}' cannot be read from '{1}'."),
                                tableName,
                                file));
                    }

                    // DataModelBundle.RowsFromText turns the file's text into the same array form
                    // as inline values.
                    values = DataModelBundle.RowsFromText(this.owner, this.executionOptions, file, text);
                }
            }

            foreach (JsonObject row in DataModelProjection.Array(values))
            {
                Dictionary<string, object?> values2 =
                    new(StringComparer.Ordinal);

                // Cell keys are kept as written, while values go through GetNativeValue, so
                // numbers become decimal and nested objects become JSON text.
                foreach (KeyValuePair<string, JsonNode?> cell in row)
                {
                    values2[cell.Key] = DataModelProjection.GetNativeValue(cell.Value);
                }

                specification.Values.Add(values2);
            }

            return specification;
        }

        /// <summary>
        /// Applies the conventions of the product: the default of single column primary keys
        /// and the triggers of immutable columns.
        /// </summary>
        private void ProjectConvention()
        {
            if (this.conventions is null)
            {
                return;
            }

            // Expected values are "identity" or "sequence"; any other value leaves key defaults
            // alone but immutable triggers still apply.
            string? primaryKeyDefault = DataModelWriter.AsString(this.conventions["primaryKeyDefault"]);

            string? sequencePattern = DataModelWriter.AsString(this.conventions["sequenceName"]);
            string? identityColumnName = DataModelWriter.AsString(this.conventions["identityColumnName"]);

            foreach (TableSpecification table in this.Specification.Tables)
            {
                //
                // Only a single column primary key without a default or identity of its own
                // gets the conventional one.
                //
                if (table.PrimaryKeyColumns.Count == 1 &&
                    (identityColumnName is null ||
                     table.PrimaryKeyColumns[0] == identityColumnName) &&
                    table.Columns.FirstOrDefault(
                        d => d.Name == table.PrimaryKeyColumns[0]) is { DefaultRule: null, Identity: null } principal)
                {
                    // "identity" always gives identity; "sequence" gives identity on mysql too,
                    // since SequenceCall returns null there.
                    if (primaryKeyDefault == "identity" ||
                        (primaryKeyDefault == "sequence" && this.platform == "mysql"))
                    {
                        principal.Identity = "by_default";
                    }
                    else if (primaryKeyDefault == "sequence" && sequencePattern is not null)
                    {
                        // A pattern such as "seq_${table_code}" gives "seq_cus" for a table with
                        // code "cus", or uses the table name when there is no code; without a
                        // pattern, "sequence" leaves the key unchanged.
                        string sequenceName = this.Bind(sequencePattern, table, null);

                        if (!this.Specification.Sequences.Any(
                                d => d.Name == sequenceName))
                        {
                            this.Specification.Sequences.Add(new SequenceSpecification(sequenceName)
                            {
                                ForTableName = table.Name,
                            });
                        }

                        // The name is recorded even though the default rule set next comes from
                        // the same name.
                        principal.DefaultSequenceName = sequenceName;
                        principal.DefaultRule = this.SequenceCall(sequenceName);
                    }
                }
            }

            //
            // A column not changed after insert gets a trigger calling the conventional function,
            // on PostgreSQL only.
            //
            if (this.conventions["immutableTrigger"] is JsonObject immutableTrigger &&
                DataModelWriter.AsString(immutableTrigger["name"]) is { } triggerName)
            {
                string? function =
                    this.ResolveSql(immutableTrigger["function"], "the function of the convention immutableTrigger");

                foreach (TableSpecification table in this.Specification.Tables)
                {
                    foreach (ColumnSpecification column in table.Columns.Where(d => d.Immutable))
                    {
                        // Each immutable column gets its own trigger name through ${column_name}.
                        string triggerName2 = this.Bind(triggerName, table, column);

                        // Without a function for the platform, or off PostgreSQL, each immutable
                        // column is noted and gets no trigger.
                        if (function is null ||
                            this.platform != "postgresql")
                        {
                            this.Specification.Notes.Add(
                                $"The column '{table.Name}.{column.Name}' may not change after insert, but no trigger is made for it on {this.platform}.");

                            continue;
                        }

                        // Table and column names go into the DDL unquoted; the trigger fires only
                        // when the column's new value differs from the old one.
                        CodeSpecification trigger =
                            new(
                                triggerName2,
                                "trigger",
                                $"create trigger {triggerName2} before update of {column.Name} on {table.Name} for each row when (new.{column.Name} is distinct from old.{column.Name}) execute function {function}()")
                            {
                                TableName = table.Name,
                                Generated = true
                            };

                        // The dependency on the function lets consumers place the function before
                        // the trigger.
                        trigger.DependsOn.Add(function);

                        this.Specification.Code.Add(trigger);
                    }
                }
            }
        }

        /// <summary>
        /// A name pattern with the table's name, the table's code (or else its name) and the
        /// column's name filled in, then bound.
        /// </summary>
        private string Bind(
            string pattern,
            TableSpecification table,
            ColumnSpecification? column)
        {
            // Table and column placeholders are replaced first, then parameters bound; the code
            // falls back to the name, and the column name is empty when no column is given.
            return this.Bind(
                    pattern.Replace("${table_name}", table.Name).Replace("${table_code}", table.Code ?? table.Name)
                        .Replace("${column_name}", column?.Name ?? ""));
        }

        //
        // The bound names of the columns in a list.
        //
        private List<string> Columns(
            JsonNode? columns)
        {
            // The list's names are bound one by one; a missing list gives an empty result.
            return DataModelWriter.Array(columns).Select(this.Bind).ToList()!;
        }

        /// <summary>
        /// The value of a parameter, or the placeholder itself when the parameter is unknown.
        /// </summary>
        private string Substitute(
            System.Text.RegularExpressions.Match match)
        {
            // The first group of PlaceholderPattern is the parameter name; an unknown name returns
            // the whole match, leaving the placeholder in the text.
            return this.Specification.Parameters.TryGetValue(match.Groups[1].Value, out string? value)
                ? value
                : match.Value;
        }
    }

    #endregion
}

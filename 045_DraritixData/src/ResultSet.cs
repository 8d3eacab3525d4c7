using System.Text.Json.Serialization;
using System.Xml.Serialization;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Materialized result of a statement or fetch: the metadata of its fields and all its rows in memory,
/// with the audit information of how it was retrieved. See <see cref="YieldedResultSet"/> for the
/// streamed form.
/// </summary>
[JsonDocumentation(
    "Materialised result of a query: its field metadata, its rows and its audit information.",
    Title = "Result Set",
    AvailableSince = "17.32")]
public class ResultSet : IAuditable
{
    private static int objectIdSequence;

    /// <summary>
    /// Constructs an empty result set without fields, for the entity layer.
    /// </summary>
    public ResultSet()
    {
        ObjectId = Interlocked.Increment(ref objectIdSequence);
        Fields = new DatabaseColumnDefinitionCollection();
        Data = new List<ISparseArray>();
        AuditInformation = new ResultSetAuditInformation();
    }

    /// <summary>
    /// Constructs an empty result set.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Connection manager the result set belongs to; null when none.</param>
    public ResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager? manager)
        : this(owner, executionOptions, manager, null, null, 0, 0)
    {
    }

    /// <summary>
    /// Constructs an empty result set with room for the fields.
    /// </summary>
    public ResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager? manager, int fieldCount)
        : this(owner, executionOptions, manager, null, null, fieldCount, 0)
    {
    }

    /// <summary>
    /// Constructs an empty result set, telling where it comes from.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Connection manager the result set belongs to; null when none.</param>
    /// <param name="originCode">Message code of the place the result set is made.</param>
    /// <param name="queryTreeType">Kind of statement the result set comes from; null when unknown.</param>
    /// <param name="fieldCount">Expected number of fields.</param>
    /// <param name="rowCapacity">Expected number of rows.</param>
    public ResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager? manager, string? originCode, QueryTreeType? queryTreeType = null, int fieldCount = 0, long rowCapacity = 0)
    {
        ObjectId = Interlocked.Increment(ref objectIdSequence);
        Manager = manager;
        OriginCode = originCode;
        OriginatingQueryTreeType = queryTreeType;
        Fields = new DatabaseColumnDefinitionCollection(fieldCount);
        Data = new List<ISparseArray>((int)Math.Min(Math.Max(rowCapacity, 0), int.MaxValue));
        AuditInformation = new ResultSetAuditInformation(owner, executionOptions);

        TraceConstruction(owner, executionOptions);
    }

    /// <summary>
    /// Constructs a result set with the fields and rows.
    /// </summary>
    public ResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager? manager, DatabaseColumnDefinitionCollection fields, IEnumerable<ISparseArray> data)
        : this(owner, executionOptions, manager, null, null, fields, data, null)
    {
    }

    /// <summary>
    /// Constructs a result set with the fields and rows, telling where it comes from.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Connection manager the result set belongs to; null when none.</param>
    /// <param name="originCode">Message code of the place the result set is made.</param>
    /// <param name="queryTreeType">Kind of statement the result set comes from; null when unknown.</param>
    /// <param name="fields">Metadata of the fields.</param>
    /// <param name="data">The rows; read once into the result set.</param>
    /// <param name="auditInformation">How the rows were retrieved; new audit information when null.</param>
    public ResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager? manager, string? originCode, QueryTreeType? queryTreeType, DatabaseColumnDefinitionCollection fields, IEnumerable<ISparseArray>? data, ResultSetAuditInformation? auditInformation = null)
    {
        ObjectId = Interlocked.Increment(ref objectIdSequence);
        Manager = manager;
        OriginCode = originCode;
        OriginatingQueryTreeType = queryTreeType;
        Fields = fields ?? new DatabaseColumnDefinitionCollection();
        Data = data == null ? new List<ISparseArray>() : new List<ISparseArray>(data);
        AuditInformation = auditInformation ?? new ResultSetAuditInformation(owner, executionOptions);

        TraceConstruction(owner, executionOptions);
    }

    private void TraceConstruction(GlobalState owner, ExecutionOptions executionOptions)
    {
        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Construct result set #RST{0:N0} from '{1}' with {2:N0} field(s) and {3:N0} row(s).", ObjectId, OriginCode, Fields.Count, Data.Count), "itgenrst001", LoggingLevel.Debug);
    }

    /// <summary>
    /// Identifier of the result set within the process, used in trace lines as #RSTnnn.
    /// </summary>
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    [XmlIgnore]
    public int ObjectId { get; }

    /// <summary>
    /// Connection manager the result set belongs to; null when none.
    /// </summary>
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    [XmlIgnore]
    public IProviderManager? Manager { get; }

    /// <summary>
    /// Message code of the place the result set was made.
    /// </summary>
    [JsonDocumentation("Message code of the place the result set was made.", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(OriginCode))]
    [JsonPropertyName(nameof(OriginCode))]
    public string? OriginCode { get; set; }

    /// <summary>
    /// Kind of statement the result set comes from; null when unknown.
    /// </summary>
    [JsonDocumentation("Kind of statement the result set comes from; absent when unknown.", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(OriginatingQueryTreeType))]
    [JsonPropertyName(nameof(OriginatingQueryTreeType))]
    public QueryTreeType? OriginatingQueryTreeType { get; set; }

    /// <summary>
    /// Metadata of the fields (columns) of the rows.
    /// </summary>
    [JsonDocumentation("Metadata of the fields (columns) of the rows.", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(Fields))]
    [JsonPropertyName(nameof(Fields))]
    public DatabaseColumnDefinitionCollection Fields { get; set; }

    /// <summary>
    /// The rows, each with a value per field position.
    /// </summary>
    [JsonDocumentation("The rows, each with a value per field position.", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(Data))]
    [JsonPropertyName(nameof(Data))]
    public List<ISparseArray> Data { get; set; }

    /// <summary>
    /// The rows, under the name that the callers of another version read them by.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public List<ISparseArray> Result => Data;

    /// <summary>
    /// Audit information of the result set: the statement, the user and connection it ran under, and
    /// how it was retrieved.
    /// </summary>
    [JsonDocumentation("Audit information of this result set: the statement, the user and connection it ran under, and how it was retrieved.", AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(AuditInformation))]
    [JsonPropertyName(nameof(AuditInformation))]
    public ResultSetAuditInformation? AuditInformation { get; set; }

    /// <summary>
    /// Number of fields.
    /// </summary>
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    [XmlIgnore]
    public int FieldCount => Fields.Count;

    /// <summary>
    /// Positions of the fields that hold a value in at least one row, in ascending order; null when every field
    /// may hold one. A writer leaves the other fields out.
    /// </summary>
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    [XmlIgnore]
    public int[]? PositionsInUse { get; set; }

    /// <summary>
    /// Number of rows that the statement of the result set changed; null when it reported none.
    /// </summary>
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    [XmlIgnore]
    public long? RowsAffected { get; set; }

    /// <summary>
    /// Statistics of the values of each column over all rows, keyed by the 1-based position of the column.
    /// </summary>
    public ColumnsStatistics GetColumnsStatistics(GlobalState owner, ExecutionOptions executionOptions)
    {
        var result = new ColumnsStatistics(Fields?.Count ?? 0);

        if (Fields == null || Data == null)
        {
            return result;
        }

        for (int position = 0; position < Fields.Count; position++)
        {
            result.RegisterColumn(owner, executionOptions, position + 1);
        }

        foreach (ISparseArray row in Data)
        {
            if (row == null)
            {
                continue;
            }

            for (int position = 0; position < Fields.Count; position++)
            {
                result.RegisterColumnValue(owner, executionOptions, position + 1, position < row.Length ? row[position] : null);
            }
        }

        return result;
    }

    /// <summary>
    /// Whether a field exists for every name; names compare as column names. No names is true.
    /// </summary>
    public bool GetAllFieldNamesExist(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<string> fieldNames)
    {
        if (fieldNames == null)
        {
            return true;
        }

        return fieldNames.All(name => Fields != null && Fields.Any(field => SqlUtility.ColumnNameComparer.Equals(field.Name, name)));
    }

    /// <summary>
    /// Adds a row.
    /// </summary>
    public void Add(ISparseArray row)
    {
        Data.Add(row);
    }

    /// <summary>
    /// The value of the named field in the row; the default value when the result set has no such field
    /// or the row holds no value for it.
    /// </summary>
    public object? GetFieldValueFromRow(GlobalState owner, ExecutionOptions executionOptions, string fieldName, ISparseArray row, object? defaultValue)
    {
        int position = Fields.GetPositionByColumnNameSafe(owner, executionOptions, fieldName);

        if (position < 0 || row == null || position >= row.Length)
        {
            return defaultValue;
        }

        return row[position] ?? defaultValue;
    }

    /// <summary>
    /// The value of the named field in the row as <typeparamref name="T"/>; the default value when the result set
    /// has no such field or the row holds no value for it.
    /// </summary>
    public T GetFieldValueFromRow<T>(GlobalState owner, ExecutionOptions executionOptions, string fieldName, ISparseArray row, T defaultValue = default!)
    {
        var value = GetFieldValueFromRow(owner, executionOptions, fieldName, row, null);

        if (value == null || value is DBNull)
        {
            return defaultValue;
        }

        // A flag column holds Y or N, which the repositories read as a boolean.
        if (value is string or char && (Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T)) == typeof(bool))
        {
            return (T)(object)DataBasicUtility.ConvertToBoolean(owner, executionOptions, value.ToString());
        }

        return value is T typed ? typed : (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The rows as objects of <typeparamref name="T"/>: each public settable property takes the value of the
    /// column of the same name, converted to the type of the property; properties without such a column keep
    /// their default.
    /// </summary>
    public IEnumerable<T> MapTo<T>(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition? sourceObjectDefinition, EntityFieldCollection? sourceEntityFieldCollection)
        where T : new()
    {
        var properties = typeof(T).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
            .Where(p => p.CanWrite && p.GetIndexParameters().Length == 0)
            .Select(p => (Property: p, Position: Fields.GetPositionByColumnNameSafe(owner, executionOptions, p.Name)))
            .Where(p => p.Position >= 0)
            .ToArray();

        foreach (var row in Data)
        {
            var item = new T();

            foreach (var (property, position) in properties)
            {
                var value = position < row.Length ? row[position] : null;

                if (value == null || value is DBNull)
                {
                    continue;
                }

                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;

                property.SetValue(item, type.IsInstanceOfType(value) ? value : type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture));
            }

            yield return item;
        }
    }

    /// <summary>
    /// The rows as objects of <typeparamref name="T"/> through the column aliases its properties carry
    /// (<see cref="TypeUtility.GetTypeMapping{T}"/>, which refuses a model whose aliases the columns lack).
    /// </summary>
    public IEnumerable<T> MapTo<T>(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition? sourceObjectDefinition = null, EntityFieldCollection? sourceEntityFieldCollection = null)
        where T : new()
    {
        var mapping = TypeUtility.GetTypeMapping<T>(owner, executionOptions, sqlExecutionStep, Fields, sourceObjectDefinition!, sourceEntityFieldCollection!);

        foreach (var row in Data)
        {
            var item = new T();

            foreach (var (position, (_, property)) in mapping)
            {
                var value = position < row.Length ? row[position] : null;

                if (value == null || value is DBNull)
                {
                    continue;
                }

                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;

                // A flag column (Y or N) reads as a boolean, as in GetFieldValueFromRow.
                property.SetValue(item, type.IsInstanceOfType(value) ? value : type.IsEnum ? Enum.ToObject(type, value) : type == typeof(bool) && value is string or char ? DataBasicUtility.ConvertToBoolean(owner, executionOptions, value.ToString()) : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture));
            }

            yield return item;
        }
    }

    /// <summary>
    /// The number of a row as an index in the rows in memory, which hold at most <see cref="int.MaxValue"/> rows.
    /// </summary>
    public static int MapLongRowNumberToIntRowNumber(GlobalState owner, ExecutionOptions executionOptions, long rowNumber)
    {
        if (rowNumber < 0 || rowNumber > int.MaxValue)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenrst060", $"The row number {rowNumber:N0} lies outside the rows a result set holds in memory.");
        }

        return (int)rowNumber;
    }

    /// <summary>
    /// Estimated number of bytes the rows take in memory.
    /// </summary>
    public long GetEstimateSizeBytes(GlobalState owner, ExecutionOptions executionOptions)
    {
        long result = 0;

        foreach (var row in Data)
        {
            if (row != null)
            {
                result += row.GetEstimateSizeBytes(owner, executionOptions);
            }
        }

        return result;
    }

    /// <summary>
    /// The result set as a stream of one partition, read from the rows in memory.
    /// </summary>
    public YieldedResultSet ToYieldedResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, IDataProvider provider)
    {
        var result = new YieldedResultSet(owner, executionOptions, manager, Fields, provider, Data.ToAsyncEnumerable());

        // The rows carry the provider they come from, which the data cache reads of each partition it keeps.
        result.Data = [new PartitionData(owner, executionOptions, provider.DataContainerId, provider.Abbreviation, "DEFAULT", provider, result.Data[0].Data)];

        result.AuditInformation = AuditInformation;

        return result;
    }

    /// <summary>
    /// JSON of the fields and rows in which each field carries its data types and each row its values by field, so that
    /// <see cref="FromJsonDataSet"/> gives the values back with the .NET types of their fields (the data-set JSON of an
    /// export carries no types).
    /// </summary>
    public string ToJsonDataSet(GlobalState owner, ExecutionOptions executionOptions)
    {
        var fields = new Newtonsoft.Json.Linq.JArray(Fields.Select(field => new Newtonsoft.Json.Linq.JObject { ["name"] = field.Name, ["dotnetDataType"] = field.DotnetDataType, ["databaseDataType"] = field.DatabaseDataType }));
        var rows = new Newtonsoft.Json.Linq.JArray(Data.Select(row => new Newtonsoft.Json.Linq.JArray(Fields.Select(field => row == null || field.Position >= row.Length || row[field.Position] == null ? Newtonsoft.Json.Linq.JValue.CreateNull() : Newtonsoft.Json.Linq.JToken.FromObject(row[field.Position])))));

        return new Newtonsoft.Json.Linq.JObject { ["fields"] = fields, ["rows"] = rows }.ToString(Newtonsoft.Json.Formatting.None);
    }

    /// <summary>
    /// The result set that <see cref="ToJsonDataSet"/> wrote: its fields at their positions in the order written, each value
    /// converted to the .NET type of its field. Null for empty JSON.
    /// </summary>
    public static ResultSet? FromJsonDataSet(GlobalState owner, ExecutionOptions executionOptions, string? json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }

        // Dates and decimals are read as the text and number they were written as, and converted by the field's type.
        using var reader = new Newtonsoft.Json.JsonTextReader(new StringReader(json)) { DateParseHandling = Newtonsoft.Json.DateParseHandling.None, FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal };
        var document = Newtonsoft.Json.Linq.JObject.Load(reader);

        var fields = new DatabaseColumnDefinitionCollection();
        var types = new List<Type>();

        foreach (var field in (Newtonsoft.Json.Linq.JArray?)document["fields"] ?? new Newtonsoft.Json.Linq.JArray())
        {
            string? dotnetDataType = (string?)field["dotnetDataType"];
            fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fields.Count, (string?)field["name"], dotnetDataType, (string?)field["databaseDataType"]));
            types.Add(string.IsNullOrEmpty(dotnetDataType) ? typeof(object) : DotnetDataType.GetType(owner, executionOptions, dotnetDataType, true));
        }

        var rows = new List<ISparseArray>();

        foreach (var row in (Newtonsoft.Json.Linq.JArray?)document["rows"] ?? new Newtonsoft.Json.Linq.JArray())
        {
            var values = row.Select((value, position) => value.Type == Newtonsoft.Json.Linq.JTokenType.Null ? null : value.ToObject(types[position])).ToList();
            rows.Add(SparseArray.CreateWithPooling(owner, executionOptions, (SparseArrayPool?)null, (IEnumerable<object>)values));
        }

        return new ResultSet(owner, executionOptions, null, fields, rows);
    }
}

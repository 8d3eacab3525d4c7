/*
 * Holds everything known about one endpoint as read-only values: table location, route and
 * version, HTTP method, result path, parameters, key fields, insert/update/delete mappings, and
 * paging, filtering and sorting switches. The constructor stores each argument as given without
 * validation, so nulls pass straight through to the getters. Columns is the one member that can
 * change after construction. Two members are derived from stored values: IsDataResult tests the
 * result path and ToString builds a short label.
 */
using System;
using Draritix.Data;

namespace App.Discretion;

/// <summary>
/// Bundle of per-endpoint metadata.
/// </summary>
internal sealed class EndpointDefinition
{
    private readonly string schema;
    private readonly string tableName;
    private readonly string route;
    private readonly int version;
    private readonly string method;
    private readonly string resultPath;
    private readonly Draritix.Data.TableFunctionParameterList parameters;
    private readonly string[] parameterPlaceholders;
    private readonly string primaryKeyField;
    private readonly string[] compositePrimaryKeyFields;
    /// <summary>
    /// Each mapping is an optional (entity, detailParameter) pair; a null value means that
    /// operation has no mapping, and the getter passes the null on unchanged.
    /// </summary>
    private readonly (string entity, string detailParameter)? insertMapping;
    private readonly (string entity, string detailParameter)? updateMapping;
    private readonly (string entity, string detailParameter)? deleteMapping;
    private readonly string customFieldEntity;
    private readonly string explode;
    private readonly string[] forwardedFilters;
    private readonly int? limit;
    private readonly bool supportsPaging;
    private readonly bool supportsFiltering;
    private readonly bool supportsSorting;
    private readonly int? defaultTop;
    private readonly string description;
    private readonly string notes;

    internal EndpointDefinition(string schema, string tableName, string route, int version, string method, string resultPath, Draritix.Data.TableFunctionParameterList parameters, string[] parameterPlaceholders, string primaryKeyField, string[] compositePrimaryKeyFields, (string entity, string detailParameter)? insert, (string entity, string detailParameter)? update, (string entity, string detailParameter)? delete, string customFieldEntity, string explode, string[] forwardedFilters, int? limit, bool supportsPaging, bool supportsFiltering, bool supportsSorting, int? defaultTop, string description, string notes)
    {
        this.schema = schema;
        this.tableName = tableName;
        this.route = route;
        this.version = version;
        this.method = method;
        this.resultPath = resultPath;
        this.parameters = parameters;
        // Arrays are stored by reference, not copied, so the getters hand back the caller's own
        // array and later element changes are visible through them.
        this.parameterPlaceholders = parameterPlaceholders;
        this.primaryKeyField = primaryKeyField;
        this.compositePrimaryKeyFields = compositePrimaryKeyFields;
        insertMapping = insert;
        updateMapping = update;
        deleteMapping = delete;
        this.customFieldEntity = customFieldEntity;
        this.explode = explode;
        this.forwardedFilters = forwardedFilters;
        this.limit = limit;
        this.supportsPaging = supportsPaging;
        this.supportsFiltering = supportsFiltering;
        this.supportsSorting = supportsSorting;
        this.defaultTop = defaultTop;
        this.description = description;
        this.notes = notes;
    }

    internal string Schema => schema;

    internal string TableName => tableName;

    internal string Route => route;

    internal int Version => version;

    internal string Method => method;

    internal string ResultPath => resultPath;

    internal Draritix.Data.TableFunctionParameterList Parameters => parameters;

    internal string[] ParameterPlaceholders => parameterPlaceholders;

    internal string PrimaryKeyField => primaryKeyField;

    internal string[] CompositePrimaryKeyFields => compositePrimaryKeyFields;

    internal (string entity, string detailParameter)? InsertMapping => insertMapping;

    internal (string entity, string detailParameter)? UpdateMapping => updateMapping;

    internal (string entity, string detailParameter)? DeleteMapping => deleteMapping;

    internal string CustomFieldEntity => customFieldEntity;

    internal string Explode => explode;

    internal string[] ForwardedFilters => forwardedFilters;

    internal int? Limit => limit;

    internal bool SupportsPaging => supportsPaging;

    internal bool SupportsFiltering => supportsFiltering;

    internal bool SupportsSorting => supportsSorting;

    internal int? DefaultTop => defaultTop;

    internal string Description => description;

    internal string Notes => notes;

    /// <summary>
    /// Not set by the constructor, so it stays null until a caller assigns it.
    /// </summary>
    internal ColumnMapping[] Columns { get; set; }

    /// <summary>
    /// This is an ordinal, case-sensitive prefix test: "data" and "data.items" give true, and
    /// "Data.items" gives false. A null ResultPath throws NullReferenceException.
    /// </summary>
    internal bool IsDataResult => ResultPath.StartsWith("data", StringComparison.Ordinal);

    /// <summary>
    /// With schema "sales", table "orders", version 2 and method "GET", this yields "sales.orders
    /// (v2 GET)".
    /// </summary>
    public override string ToString() => $"{Schema}.{TableName} (v{Version} {Method})";
}

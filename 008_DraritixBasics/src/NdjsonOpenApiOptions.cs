using System;

namespace Draritix.Basics;

/// <summary>
/// The way an adapter describes the table it serves to the world
///
/// Every field that may be left out has a default. Only <see cref="SchemaName"/>
/// and <see cref="TableName"/> must be supplied, because the type alone does not
/// say by which name those are known.
/// </summary>
public sealed class NdjsonOpenApiOptions(string schemaName, string tableName)
{
    /// <summary>
    /// Supplied by the caller, because the type alone does not say by which name the schema is
    /// known.
    /// </summary>
    public string SchemaName
        => schemaName;

    public string TableName
        => tableName;

    /// <summary>
    /// The human readable title of the resource
    /// </summary>
    public string? Title
    {
        get;
        set;
    }

    /// <summary>
    /// The label of a single row
    /// </summary>
    public string? LabelSingular
    {
        get;
        set;
    }

    /// <summary>
    /// The label of the table as a whole
    /// </summary>
    public string? LabelPlural
    {
        get;
        set;
    }

    /// <summary>
    /// The description of the resource
    /// </summary>
    public string? Description
    {
        get;
        set;
    }

    /// <summary>
    /// The summary of the GET operation
    /// </summary>
    public string? OperationSummary
    {
        get;
        set;
    }

    /// <summary>
    /// The mask behind which the serializer writes its files, for instance '*.ndjson'
    /// </summary>
    public string? FileNameMask
    {
        get;
        set;
    }

    /// <summary>
    /// A connection string through which to fetch the table
    /// </summary>
    public string? ConnectionStringExample
    {
        get;
        set;
    }

    /// <summary>
    /// Left at the default enum value unless it is set.
    /// </summary>
    public JsonSerializerFlavour Flavour
    {
        get;
        set;
    }

    public JsonFileKind FileKind
    {
        get;
        set;
    }

    /// <summary>
    /// Defaults to an empty array and not null, so it can be enumerated without a null check.
    /// </summary>
    public Type[] EnumsWrittenAsNames
    {
        get;
        set;
    } = Array.Empty<Type>();

    /// <summary>
    /// Defaults to true: when not set, a property whose value is null is assumed to be left out of
    /// the written output.
    /// </summary>
    public bool NullsOmitted
    {
        get;
        set;
    } = true;

    /// <summary>
    /// The three contact values have non-null defaults, so a specification always has a contact
    /// unless the caller replaces them.
    /// </summary>
    public string ContactName
    {
        get;
        set;
    } = "Draritix B.V.";

    public string ContactEmail
    {
        get;
        set;
    } = "info@draritix.eu";

    public string ContactUrl
    {
        get;
        set;
    } = "https://draritix.eu";
}

using System.Collections.Generic;

namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// Source of the Swagger specification.
/// </summary>
public class SwaggerSource
{
    private readonly string _uniqueIdentifier;
    private readonly string _specificationUrl;
    /// <summary>
    /// The caller's dictionary is kept by reference, not copied, so entries changed through it
    /// later also change what HeaderValues returns.
    /// </summary>
    private readonly Dictionary<string, object> _headerValues;
    private readonly string _version;

    /// <summary>
    /// Creates an instance with given properties.
    /// </summary>
    /// <param name="uniqueIdentifier"><see cref="UniqueIdentifier"/></param>
    /// <param name="specificationUrl"><see cref="SpecificationUrl"/></param>
    /// <param name="headerValues"><see cref="HeaderValues"/></param>
    /// <param name="version"><see cref="Version"/></param>
    public SwaggerSource(
        string uniqueIdentifier,
        string specificationUrl,
        Dictionary<string, object> headerValues,
        string version
    )
    {
        _uniqueIdentifier = uniqueIdentifier;
        _specificationUrl = specificationUrl;
        // A null header dictionary becomes an empty one, so HeaderValues never returns null and
        // callers can enumerate it without a check.
        _headerValues = headerValues ?? [];
        // Stored as given and may be null.
        _version = version;
    }

    /// <summary>
    /// Unique identifier (usually a connection name).
    /// </summary>
    public string UniqueIdentifier
    {
        get
        {
            return _uniqueIdentifier;
        }
    }

    /// <summary>
    /// URL for the Swagger specification.
    /// </summary>
    public string SpecificationUrl
    {
        get
        {
            return _specificationUrl;
        }
    }

    /// <summary>
    /// Header values to be passed to the specification retrieval.
    /// </summary>
    public Dictionary<string, object> HeaderValues
    {
        get
        {
            return _headerValues;
        }
    }

    /// <summary>
    /// Version of the Swagger specification, if only one is supported.
    /// </summary>
    public string Version
    {
        get
        {
            return _version;
        }
    }
}

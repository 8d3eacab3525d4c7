/*
 * Holds a Swagger specification together with the URL it came from and, optionally, statistics
 * about how it was retrieved. Identifier, specification text, parsed NSwag document and version go
 * to the base constructor, while this class keeps the URL and the statistics. The short
 * constructor stores only the URL and leaves every statistics field at its default. The long
 * constructor fills all of them. All state is read-only after construction.
 */
using System;
using System.Net;

namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// Specification for Swagger requests.
/// </summary>
public class SwaggerSpecification : SwaggerSpecificationBase
{
    #region Swagger specification

    /// <summary>
    /// Both constructors assign this field, so it is set whichever one builds the instance.
    /// </summary>
    private readonly string _url;

    /// <summary>
    /// The nullable statistics fields stay null when the short constructor is used. A null download
    /// date or size therefore shows that no retrieval statistics were recorded, rather than a real
    /// zero.
    /// </summary>
    private readonly DateTime? _swaggerSpecificationDownloadDateUtc;
    /// <summary>
    /// Stays false under the short constructor, so false alone cannot tell "not from cache" from
    /// "no statistics recorded".
    /// </summary>
    private readonly bool _swaggerSpecificationRetrievedFromDiskCache;
    private readonly string _swaggerSpecificationLogOnCode;
    private readonly string _swaggerSpecificationResponseContentType;
    private readonly HttpStatusCode? _swaggerSpecificationStatusCode;
    /// <summary>
    /// The size and MD5 fields come as uncleaned and cleaned pairs. The long constructor takes both
    /// sizes as plain ints, so both have values whenever that constructor is used.
    /// </summary>
    private readonly int? _swaggerSpecificationUncleanedSize;
    private readonly string _swaggerSpecificationUncleanedMD5;
    private readonly int? _swaggerSpecificationCleanedSize;
    private readonly string _swaggerSpecificationCleanedMD5;

    /// <summary>
    /// Constructor with given properties.
    /// The default doesn't contain the specification statistics with timing, retrieval, etc.
    /// </summary>
    /// <param name="uniqueIdentifier"><see cref="SwaggerSpecificationBase.UniqueIdentifier"/></param>
    /// <param name="specification"><see cref="SwaggerSpecificationBase.Specification"/></param>
    /// <param name="swaggerDocument"><see cref="SwaggerSpecificationBase._swaggerDocument"/></param>
    /// <param name="url"><see cref="Url"/></param>
    /// <param name="version"><see cref="Version"/></param>
    public SwaggerSpecification(
        string uniqueIdentifier
        , string url
        , string specification
        , NSwag.OpenApiDocument swaggerDocument
        , string version
    ) : base(uniqueIdentifier, specification, swaggerDocument, version)
    {
        // Only the URL is stored here; every statistics field keeps its default value (null or
        // false).
        _url = url;
    }

    /// <summary>
    /// Constructor with given properties.
    /// The statistics with timing, retrieval, etc.
    /// </summary>
    /// <param name="uniqueIdentifier"><see cref="SwaggerSpecificationBase.UniqueIdentifier"/></param>
    /// <param name="specification"><see cref="SwaggerSpecificationBase.Specification"/></param>
    /// <param name="swaggerDocument"><see cref="SwaggerSpecificationBase._swaggerDocument"/></param>
    /// <param name="url"><see cref="SwaggerSpecification._url"/></param>
    /// <param name="swaggerSpecificationResponseContentType">MIME-Type of the Swagger specification, i.e. JSON or YAML</param>
    /// <param name="swaggerSpecificationStatusCode">HTTP return code of the download</param>
    /// <param name="version"><see cref="Version"/></param>
    /// <param name="swaggerSpecificationDownloadDateUtc"><see cref="SwaggerSpecificationDownloadDateUtc"/></param>
    /// <param name="swaggerSpecificationRetrievedFromDiskCache"><see cref="SwaggerSpecificationRetrievedFromDiskCache"/></param>
    /// <param name="swaggerSpecificationLogOnCode"><see cref="SwaggerSpecificationLogOnCode"/></param>
    /// <param name="swaggerSpecificationUncleanedSize"><see cref="SwaggerSpecificationUncleanedSize"/></param>
    /// <param name="swaggerSpecificationUncleanedMD5"><see cref="SwaggerSpecificationUncleanedMD5"/></param>
    /// <param name="swaggerSpecificationCleanedSize"><see cref="SwaggerSpecificationCleanedSize"/></param>
    /// <param name="swaggerSpecificationCleanedMD5"><see cref="SwaggerSpecificationCleanedMD5"/></param>
    public SwaggerSpecification(
        string uniqueIdentifier
        , string url
        , string specification
        , NSwag.OpenApiDocument swaggerDocument
        , string version
        , string swaggerSpecificationResponseContentType
        , HttpStatusCode? swaggerSpecificationStatusCode
        , DateTime swaggerSpecificationDownloadDateUtc
        , bool swaggerSpecificationRetrievedFromDiskCache
        , string swaggerSpecificationLogOnCode
        , int swaggerSpecificationUncleanedSize
        , string swaggerSpecificationUncleanedMD5
        , int swaggerSpecificationCleanedSize
        , string swaggerSpecificationCleanedMD5
    ) : base(uniqueIdentifier, specification, swaggerDocument, version)
    {
        _url = url;
        _swaggerSpecificationResponseContentType = swaggerSpecificationResponseContentType;
        // The parameter is itself nullable, so the status code may be null even when the full set
        // of statistics is supplied.
        _swaggerSpecificationStatusCode = swaggerSpecificationStatusCode;
        // A non-nullable DateTime converts implicitly to DateTime? here, so after this constructor
        // the download date always has a value.
        _swaggerSpecificationDownloadDateUtc = swaggerSpecificationDownloadDateUtc;
        _swaggerSpecificationRetrievedFromDiskCache = swaggerSpecificationRetrievedFromDiskCache;
        _swaggerSpecificationLogOnCode = swaggerSpecificationLogOnCode;
        // The int converts implicitly to int?, so this size is never null after this constructor,
        // and the same holds for the cleaned size below.
        _swaggerSpecificationUncleanedSize = swaggerSpecificationUncleanedSize;
        _swaggerSpecificationUncleanedMD5 = swaggerSpecificationUncleanedMD5;
        _swaggerSpecificationCleanedSize = swaggerSpecificationCleanedSize;
        _swaggerSpecificationCleanedMD5 = swaggerSpecificationCleanedMD5;
    }

    /// <summary>
    /// URL used to connect.
    /// </summary>
    public string Url
    {
        get
        {
            return _url;
        }
    }

    /// <summary>
    /// Null only when the short constructor was used, which makes it a simple check for whether
    /// statistics are present.
    /// </summary>
    public DateTime? SwaggerSpecificationDownloadDateUtc
    {
        get { return _swaggerSpecificationDownloadDateUtc; }
    }

    public bool SwaggerSpecificationRetrievedFromDiskCache
    {
        get { return _swaggerSpecificationRetrievedFromDiskCache; }
    }

    /// <summary>
    /// Passed through as given by the long constructor and null after the short one; nothing here
    /// validates or interprets it.
    /// </summary>
    public string SwaggerSpecificationLogOnCode
    {
        get { return _swaggerSpecificationLogOnCode; }
    }

    public string SwaggerSpecificationResponseContentType
    {
        get { return _swaggerSpecificationResponseContentType; }
    }

    /// <summary>
    /// Unlike the date and sizes, this can be null under either constructor, so a null here does
    /// not show which constructor was used.
    /// </summary>
    public HttpStatusCode? SwaggerSpecificationStatusCode
    {
        get { return _swaggerSpecificationStatusCode; }
    }

    public int? SwaggerSpecificationUncleanedSize
    {
        get { return _swaggerSpecificationUncleanedSize; }
    }

    public string SwaggerSpecificationUncleanedMD5
    {
        get { return _swaggerSpecificationUncleanedMD5; }
    }

    /// <summary>
    /// Null only after the short constructor; read it together with SwaggerSpecificationCleanedMD5,
    /// which the same constructor call sets.
    /// </summary>
    public int? SwaggerSpecificationCleanedSize
    {
        get { return _swaggerSpecificationCleanedSize; }
    }

    public string SwaggerSpecificationCleanedMD5
    {
        get { return _swaggerSpecificationCleanedMD5; }
    }

    #endregion
}

using System;
using NSwag;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Pointers to a cached specification.
/// </summary>
public class SwaggerSpecification : SwaggerSpecificationBase
{
  /// <summary>
  /// Every field except _path stays at its default (null, or false) when the shorter constructor is
  /// used.
  /// </summary>
  private readonly string _path;
  private readonly DateTime? _swaggerSpecificationDownloadDateUtc;
  /// <summary>
  /// False both when the specification did not come from the disk cache and when the shorter
  /// constructor was used, so false alone does not tell which case applies.
  /// </summary>
  private readonly bool _swaggerSpecificationRetrievedFromDiskCache;
  private readonly int? _swaggerSpecificationUncleanedSize;
  /// <summary>
  /// The uncleaned size and MD5 describe the specification before any changes, and the cleaned ones
  /// describe it after cleaning. Both pairs are filled only by the longer constructor.
  /// </summary>
  private readonly string _swaggerSpecificationUncleanedMD5;
  private readonly int? _swaggerSpecificationCleanedSize;
  private readonly string _swaggerSpecificationCleanedMD5;

  /// <summary>
  /// Constructor without extra properties known during the cached specification building.
  /// </summary>
  /// <param name="uniqueIdentifier">Identity for specification.</param>
  /// <param name="path">Disk path.</param>
  /// <param name="specification">Specification contents.</param>
  /// <param name="swaggerDocument">Swagger document.</param>
  public SwaggerSpecification(string uniqueIdentifier, string path, string specification, OpenApiDocument swaggerDocument) :
      base(uniqueIdentifier, specification, swaggerDocument, swaggerDocument?.Info?.Version)
  {
    // Download date, cache flag, sizes and MD5 values are left unset. The matching properties then
    // return null, or false for the cache flag.
    _path = path;
  }
  /// <summary>
  /// Constructor with extra properties known during the cached specification building.
  /// </summary>
  /// <param name="uniqueIdentifier">Identity for specification.</param>
  /// <param name="path">Disk path.</param>
  /// <param name="specification">Specification contents.</param>
  /// <param name="swaggerDocument">Swagger document.</param>
  /// <param name="swaggerSpecificationDownloadDateUtc">Date/time downloaded in UTC.</param>
  /// <param name="swaggerSpecificationRetrievedFromDiskCache">Boolean if retrieved from DiskCache.</param>
  /// <param name="swaggerSpecificationUncleanedSize">Size of specification uncleaned.</param>
  /// <param name="swaggerSpecificationUncleanedMD5">MD5 of specification uncleaned.</param>
  /// <param name="swaggerSpecificationCleanedSize">Size of specification cleaned.</param>
  /// <param name="swaggerSpecificationCleanedMD5">MD5 of specification cleaned.</param>
  public SwaggerSpecification(string   uniqueIdentifier,
                              string   path,
                              string   specification,
                              OpenApiDocument swaggerDocument,
                              DateTime swaggerSpecificationDownloadDateUtc,
                              bool     swaggerSpecificationRetrievedFromDiskCache,
                              int      swaggerSpecificationUncleanedSize,
                              string   swaggerSpecificationUncleanedMD5,
                              int      swaggerSpecificationCleanedSize,
                              string   swaggerSpecificationCleanedMD5) :
      base(uniqueIdentifier, specification, swaggerDocument, swaggerDocument?.Info?.Version)
  {
    // Every argument is required here, so instances built this way always have a value for the
    // nullable date and size properties.
    _path                                       = path;
    _swaggerSpecificationDownloadDateUtc        = swaggerSpecificationDownloadDateUtc;
    _swaggerSpecificationRetrievedFromDiskCache = swaggerSpecificationRetrievedFromDiskCache;
    _swaggerSpecificationUncleanedSize          = swaggerSpecificationUncleanedSize;
    _swaggerSpecificationUncleanedMD5           = swaggerSpecificationUncleanedMD5;
    _swaggerSpecificationCleanedSize            = swaggerSpecificationCleanedSize;
    _swaggerSpecificationCleanedMD5             = swaggerSpecificationCleanedMD5;
  }

  /// <summary>
  /// Disk path.
  /// </summary>
  public string Path => _path;

  /// <summary>
  /// Datetime of download.
  /// </summary>
  public DateTime? SwaggerSpecificationDownloadDateUtc => _swaggerSpecificationDownloadDateUtc;

  /// <summary>
  /// If Yes, then retrieved from disk cache.
  /// </summary>
  public bool SwaggerSpecificationRetrievedFromDiskCache => _swaggerSpecificationRetrievedFromDiskCache;

  /// <summary>
  /// Size of the external specification prior to any changes.
  /// </summary>
  public int? SwaggerSpecificationUncleanedSize => _swaggerSpecificationUncleanedSize;

  /// <summary>
  /// MD5 checksum of the external specification prior to any changes.
  /// </summary>
  public string SwaggerSpecificationUncleanedMD5 => _swaggerSpecificationUncleanedMD5;

  /// <summary>
  /// Size of the specification after cleaning.
  /// </summary>
  public int? SwaggerSpecificationCleanedSize => _swaggerSpecificationCleanedSize;

  /// <summary>
  /// MD5 checksum of the specification after cleaning.
  /// </summary>
  public string SwaggerSpecificationCleanedMD5 => _swaggerSpecificationCleanedMD5;
}

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Swagger source.
/// </summary>
public class SwaggerSource
{
  /// <summary>
  /// Initializes the 'UniqueIdentifier' and 'SpecificationFilePath' properties.
  /// </summary>
  /// <param name="uniqueIdentifier">Unique identifier to assign to the source.</param>
  /// <param name="specificationFilePath">Swagger / OpenAPI specification file path / location.</param>
  public SwaggerSource(string uniqueIdentifier, string specificationFilePath)
  {
    // Values are stored as given with no checks, so null, empty or duplicate identifiers are
    // accepted; callers must keep identifiers unique.
    UniqueIdentifier = uniqueIdentifier;
    SpecificationFilePath = specificationFilePath;
  }


  /// <summary>
  /// Unique identifier of the source.
  /// </summary>
  public string UniqueIdentifier { get; set; }

  /// <summary>
  /// Swagger / OpenAPI specification file location.
  /// </summary>
  public string SpecificationFilePath { get; set; }
}

using System.Collections;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Datatype for the element in the source for the download of the swagger store.
/// </summary>
public class SwaggerSource
{
  /// <summary>
  /// Designates the source of the file names.
  /// </summary>
  public SwaggerSource(string uniqueIdentifier, string specificationFilePath)
  {
    UniqueIdentifier      = uniqueIdentifier;
    SpecificationFilePath = specificationFilePath;
  }

  /// <summary>
  /// Unique identifier of the specification.
  /// </summary>
  public string UniqueIdentifier { get; set; }

  /// <summary>
  /// Complete path to the specification file.
  /// </summary>
  public string SpecificationFilePath { get; set; }
}

/// <summary>
/// Datatype for sources to download the swagger store from.
/// </summary>
public class SwaggerSources : IEnumerable<SwaggerSource>
{
  private readonly SwaggerSource[] _swaggerSources;

  /// <summary>
  /// No source.
  /// </summary>
  public SwaggerSources()
	{
    // Empty rather than null, so Length is 0 and enumeration yields nothing.
    _swaggerSources = new SwaggerSource[0];
  }

  /// <summary>
  /// Instance with a list of sources.
  /// </summary>
  /// <param name="swaggerSources">Sources to use.</param>
  public SwaggerSources(SwaggerSource[] swaggerSources)
  {
    // Keeps the caller's array itself, so later changes to that array are seen here. A null array
    // gives a null Length and an empty enumeration.
    _swaggerSources = swaggerSources;
  }

  /// <summary>
  /// Length of the enumeration.
  /// </summary>
  public int? Length => _swaggerSources?.Length;

  #region IEnumerable
  /// <inheritdoc />
  public IEnumerator<SwaggerSource> GetEnumerator()
  {
    if (_swaggerSources != null)
    {
      foreach (SwaggerSource source in _swaggerSources)
      {
        yield return source;
      }
    }
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }
  #endregion
}

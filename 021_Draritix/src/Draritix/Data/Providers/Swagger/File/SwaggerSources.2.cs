using System;
using System.Collections;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Swagger.File;

public class SwaggerSources
  : IEnumerable<SwaggerSource>
{
  private SwaggerSource[] _swaggerSources;
  
  public SwaggerSources()
  {
    _swaggerSources = Array.Empty<SwaggerSource>();
  }
  
  public SwaggerSources(SwaggerSource[] swaggerSources)
  {
    // Keeps the caller's array by reference, so later changes to it show through; null is
    // accepted.
    _swaggerSources = swaggerSources;
  }


  /// <summary>
  /// Number of sources.
  /// </summary>
  public int? Length => _swaggerSources?.Length;

  /// <summary>
  /// Returns an Enumerator object for a collection.
  /// </summary>
  /// <returns>Enumerator for collection.</returns>
  public IEnumerator<SwaggerSource> GetEnumerator()
  {
    // A null array yields no items here, though Length reports null for it rather than zero.
    if (_swaggerSources != null)
    {
      foreach (SwaggerSource swaggerSource in _swaggerSources)
      {
        yield return swaggerSource;
      }
    }
  }
  
  /// <summary>
  /// Returns an Enumerator object for a collection.
  /// </summary>
  /// <returns>Enumerator for collection.</returns>
  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }
}

using System.Collections;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// Sources of the Swagger specification.
/// </summary>
public class SwaggerSources: IEnumerable<SwaggerSource>
{
    SwaggerSource[] _swaggerSources;

    /// <summary>
    /// Creates an instance with empty properties.
    /// </summary>
    public SwaggerSources()
    {
        _swaggerSources = [];
    }

    /// <summary>
    /// Creates an instance with given properties.
    /// </summary>
    /// <param name="swaggerSources">Sources for Swagger specification.</param>
    public SwaggerSources(
        SwaggerSource[] swaggerSources
    )
    {
        // The array is stored as given and may be null; Length and the enumerator both treat null
        // as empty.
        _swaggerSources = swaggerSources;
    }

    /// <summary>
    /// Number of sources.
    /// </summary>
    public int Length
    {
        get
        {
            return _swaggerSources?.Length ?? 0;
        }
    }

    /// <summary>
    /// Implementation of an <see cref="IEnumerable"/> method.
    /// </summary>
    /// <returns>Enumerator.</returns>
    public IEnumerator<SwaggerSource> GetEnumerator()
    {
        // A null array ends enumeration with no items instead of throwing.
        if (_swaggerSources is null) yield break;

        foreach(var swaggerSource in _swaggerSources)
        {
            // The ! only silences the nullable warning; null entries in the array are still
            // yielded.
            yield return swaggerSource!;
        }
    }

    /// <summary>
    /// Implementation of an <see cref="IEnumerable"/> method.
    /// </summary>
    /// <returns>Enumerator.</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}

using Draritix.Data.Providers.OData;

using NSwag;


namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// Basic support for REST API consumption using Swagger providing queries, inserts, updates and deletes using webservices.
/// 
/// https://github.com/OAI/OpenAPI-Specification/blob/master/versions/2.0.md
/// </summary>
public abstract partial class SwaggerHttpProvider
    : JsonProviderFromHttpWithOAuthBase
    , ISwaggerProvider
    {

    /// <summary>
    /// Determines the base path of the URL to the provided operation.
    /// 
    /// For operations other than GET whose path ends with a parameter, the trailing
    /// parameter segment is removed. For example:
    /// 
    ///     /groupes/{nom}/projects/{project-name}/operations/{build-id}
    /// 
    /// leads to
    /// 
    ///     /groupes/{nom}/projects/{project-name}/operations
    /// 
    /// </summary>
    /// <param name="oop">Operation to get the path.</param>
    /// <returns>Base path without the trailing parameter.</returns>
    internal static string ObtainActualPath(OpenApiOperationDescription oop)
    {
      var path = oop.Path;
      
      // Only the exact method string "get" keeps the full path; any other value has a trailing
      // parameter segment stripped.
      if (oop.Method != "get")
      {
        // Strip the trailing parameter segment.
      
        if (path.EndsWith("}"))
        {
          var lastParenthesisStart = path.LastIndexOf('{');

          // A path that is a single parameter, with '{' at index 0, is returned whole; this also
          // keeps the Substring length below from going negative.
          if (lastParenthesisStart > 0)
          {
            // The slash before the brace is dropped too: "/items/{id}" has '{' at 7, so
            // Substring(0, 6) gives "/items".
            return path.Substring(0, lastParenthesisStart - 1);
          }
        }
      }

      return oop.Path;
    }
  }

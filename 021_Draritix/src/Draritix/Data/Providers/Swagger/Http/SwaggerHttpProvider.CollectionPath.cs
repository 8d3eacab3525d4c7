using Draritix.Basics;
using Draritix.Data.Providers.OData;
using NSwag;

namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// Json data consumer using Http with OAuth enabled to provide a whole set of Swagger resources as tables. 
/// </summary>
public abstract partial class SwaggerHttpProvider: JsonProviderFromHttpWithOAuthBase, ISwaggerProvider, IJsonConsumingProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Path of the collection an operation acts upon. For all but GET operations a trailing path parameter is left out.
    /// </summary>
    /// <param name="operationDescription">Operation.</param>
    /// <returns>Path of the collection.</returns>
    internal static string GetCollectionPath(OpenApiOperationDescription operationDescription)
    {
        // NSwag gives the method in lower case, and the comparison is case-sensitive, so only
        // "get" keeps the full path.
        var path = operationDescription.Path;

        if (operationDescription.Method != "get" && path.EndsWith("}"))
        {
            var parameterStart = path.LastIndexOf('{');

            // A brace at position 0 keeps the whole path, since there is no slash before it to
            // cut.
            if (parameterStart > 0)
            {
                // The -1 also drops the slash before the brace, so "/pets/{petId}" gives "/pets".
                return path.Substring(0, parameterStart - 1);
            }
        }

        return operationDescription.Path;
    }
}

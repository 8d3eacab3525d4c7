namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// Object definition path processing type usd to analyze a service and generate table function definitions.
/// </summary>
public class SwaggerObjectDefinitionPath
{
    /// <summary>
    /// Initializes a new instance of <see cref="SwaggerObjectDefinitionPath"/>.
    /// </summary>
    public SwaggerObjectDefinitionPath(string objectBasePath, string basePath, bool topLevel)
    {
        ObjectBasePath = objectBasePath;
        BasePath = basePath;
        TopLevel = topLevel;
    }

    /// <summary>
    /// Path with origin, base path and object name. 
    /// </summary>
    public string ObjectBasePath { get; set; }

    /// <summary>
    /// The main, nonqualified base address of a service prefix the object path.
    /// </summary>
    public string BasePath { get; set; }

    /// <summary>
    /// Top level Swagger objects, so parents of children.
    /// </summary>
    public bool TopLevel { get; set; }

    /// <inheritdoc/>
    public override string ToString()
    {
        // Null and empty values both print as "(empty)" so a missing path stays visible, e.g.
        // "Base path = (empty); object base path = /orders; top level = True".
        return $"Base path = {(string.IsNullOrEmpty(BasePath) ? "(empty)" : BasePath)}; object base path = {(string.IsNullOrEmpty(ObjectBasePath) ? "(empty)" : ObjectBasePath)}; top level = {TopLevel}";
    }
}

/*
 * Holds one candidate location of an object inside a Swagger response: a base path, the object's
 * own base path, whether it sits at the top level, and optionally the JSON schema property that
 * holds a list. ToString renders these values for diagnostics.
 */
using NJsonSchema;

namespace Draritix.Data.Providers.Swagger
{
    public class SwaggerObjectDefinitionPath
    {
        public SwaggerObjectDefinitionPath(string objectBasePath, string basePath, bool topLevel)
        {
            ObjectBasePath = objectBasePath;
            BasePath = basePath;
            TopLevel = topLevel;
        }

        public string ObjectBasePath { get; set; }
        public string BasePath { get; set; }
        public bool TopLevel { get; set; }
        /// <summary>
        /// The constructor does not set this property, so it stays null until a caller assigns the
        /// list property.
        /// </summary>
        public JsonSchemaProperty ListProperty { get; set; }

        /// <summary>
        /// Null or empty paths are written as "(empty)" so that a missing path can be told apart
        /// from a blank one. For example, an empty BasePath, an ObjectBasePath of "items" and
        /// TopLevel true give "Base path = (empty); object base path = items; top level = True".
        /// </summary>
        public override string ToString()
        {
            string basePath;
            string objectBasePath;
            if (!String.IsNullOrEmpty(BasePath))
            {
                basePath = BasePath;
            }
            else
            {
                basePath = "(empty)";
            }

            if (!String.IsNullOrEmpty(ObjectBasePath))
            {
                objectBasePath = ObjectBasePath;
            }
            else
            {
                objectBasePath = "(empty)";
            }

            return $"Base path = {basePath}; object base path = {objectBasePath}; top level = {TopLevel}";
        }
    }
}

/*
 * Holds one loaded API specification: an identifier, the specification text, the parsed
 * OpenApiDocument and a version. All four values are stored in readonly fields in the constructor
 * and are exposed only through getters.
 */
using NSwag;

namespace Draritix.Data.Providers.Swagger
{
    public class SwaggerSpecificationBase
    {
        private readonly string uniqueIdentifier;
        private readonly string specification;
        private readonly OpenApiDocument swaggerDocument;
        private readonly string version;

        /// <summary>
        /// No argument is checked, so a null passed in here is returned unchanged by the matching
        /// getter.
        /// </summary>
        public SwaggerSpecificationBase(string uniqueIdentifier, string specification, OpenApiDocument swaggerDocument, string version)
        {
            this.uniqueIdentifier = uniqueIdentifier;
            this.specification = specification;
            this.swaggerDocument = swaggerDocument;
            this.version = version;
        }

        public string UniqueIdentifier { get { return uniqueIdentifier; } }

        public string Specification { get { return specification; } }

        public OpenApiDocument SwaggerDocument { get { return swaggerDocument; } }

        public string Version { get { return version; } }
    }
}

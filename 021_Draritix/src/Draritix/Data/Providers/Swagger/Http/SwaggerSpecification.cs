using System.Net;
using NSwag;

namespace Draritix.Data.Providers.Swagger.Http
{
    /// <summary>
    /// Definition of a Swagger specification, either OData and/or Swagger, format JSON, YAML or XML.
    /// </summary>
    public class SwaggerSpecification: SwaggerSpecificationBase
    {
        /// <summary>
        /// Provide a definition of a Swagger specification.
        /// </summary>
        /// <param name="uniqueIdentifier">A unique identifier, to be passed as part of the Http options to identify this specification.</param>
        /// <param name="url">The url to the JSON, YAML, XML or other Swagger specification. May contain an authorization token/user/password.</param>
        /// <param name="specification">Specification in JSON or YAML or XML or ..!</param>
        /// <param name="swaggerDocument">The deserialized OpenAPI document.</param>
        /// <param name="version">Version of the specification.</param>
        public SwaggerSpecification(string uniqueIdentifier, string url, string specification, OpenApiDocument swaggerDocument, string version)
            :
        base(uniqueIdentifier, specification, swaggerDocument, version)
        {
            // Only the url is set here. The download details keep their defaults: the date and
            // both sizes are null, the disk cache flag is false, and the log code and both
            // checksums are null even though they are declared non-nullable.
            this.Url = url;
        }

        /// <summary>
        /// Provide a definition of a Swagger specification.
        /// </summary>
        /// <param name="uniqueIdentifier">A unique identifier, to be passed as part of the Http options to identify this specification.</param>
        /// <param name="url">The url to the JSON, YAML, XML or other Swagger specification. May contain an authorization token/user/password.</param>
        /// <param name="specification">Specification in JSON or YAML or XML or ..!</param>
        /// <param name="swaggerDocument">The deserialized OpenAPI document.</param>
        /// <param name="version">Version of the specification.</param>
        /// <param name="swaggerSpecificationResponseContentType">Content type of response contents.</param>
        /// <param name="swaggerSpecificationStatusCode">Status code of download response.</param>
        /// <param name="swaggerSpecificationDownloadDateUtc">Time of download.</param>
        /// <param name="swaggerSpecificationRetrievedFromDiskCache">Retrieved from cache?</param>
        /// <param name="swaggerSpecificationLogOnCode">Code on which to log all the execution details.</param>
        /// <param name="swaggerSpecificationUncleanedSize">Size in octets of Swagger/OpenAPI document without removals.</param>
        /// <param name="swaggerSpecificationUncleanedMD5">MD5 checksum of Swagger/OpenAPI document without removals.</param>
        /// <param name="swaggerSpecificationCleanedSize">Size in octets of Swagger/OpenAPI document with removals.</param>
        /// <param name="swaggerSpecificationCleanedMD5">MD5 checksum of Swagger/OpenAPI document with removals.</param>
        public SwaggerSpecification(string uniqueIdentifier, string url, string specification, OpenApiDocument swaggerDocument, string version, string? swaggerSpecificationResponseContentType, HttpStatusCode? swaggerSpecificationStatusCode, DateTime swaggerSpecificationDownloadDateUtc, bool swaggerSpecificationRetrievedFromDiskCache, string swaggerSpecificationLogOnCode, int swaggerSpecificationUncleanedSize, string swaggerSpecificationUncleanedMD5, int swaggerSpecificationCleanedSize, string swaggerSpecificationCleanedMD5)
            :
        base(uniqueIdentifier, specification, swaggerDocument, version)
        {
            // Every download detail is set here, so the date and both sizes are never null after
            // this constructor. A null in them marks a specification built with the shorter one.
            Url                                      = url;
            SwaggerSpecificationResponseContentType  = swaggerSpecificationResponseContentType;
            SwaggerSpecificationStatusCode           = swaggerSpecificationStatusCode;
            // The date is stored as given. Its kind is not forced to UTC here.
            SwaggerSpecificationDownloadDateUtc      = swaggerSpecificationDownloadDateUtc;
            SwaggerSpecificationRetrievedFromDiskCache = swaggerSpecificationRetrievedFromDiskCache;
            SwaggerSpecificationLogOnCode            = swaggerSpecificationLogOnCode;
            // The uncleaned pair describes the document before removals and the cleaned pair
            // after. Comparing the pairs tells whether removals changed it.
            SwaggerSpecificationUncleanedSize        = swaggerSpecificationUncleanedSize;
            SwaggerSpecificationUncleanedMD5         = swaggerSpecificationUncleanedMD5;
            SwaggerSpecificationCleanedSize          = swaggerSpecificationCleanedSize;
            SwaggerSpecificationCleanedMD5           = swaggerSpecificationCleanedMD5;
        }

        /// <summary>
        /// Url for the specification and all necessary user, host and token details.
        /// </summary>
        public string Url { get; }
        
        /// <summary>
        /// Download date in UTC of specification.
        /// </summary>
        public DateTime? SwaggerSpecificationDownloadDateUtc { get; }
        
        /// <summary>
        /// Retrieved from disk cache?
        /// </summary>
        public bool SwaggerSpecificationRetrievedFromDiskCache { get; }

        /// <summary>
        /// Code on which to log all the execution details.
        /// </summary>
        public string SwaggerSpecificationLogOnCode { get; }
        
        /// <summary>
        /// Response content-type, especially to determine JSON or XML.
        /// </summary>
        public string? SwaggerSpecificationResponseContentType { get; }
        
        /// <summary>
        /// Http status code when downloading specification, especially to determine JSON or XML definition location.
        /// </summary>
        public HttpStatusCode? SwaggerSpecificationStatusCode { get; }

        /// <summary>
        /// Size in octets of Swagger/OpenAPI document without removals.
        /// </summary>
        public int? SwaggerSpecificationUncleanedSize { get; }
        
        /// <summary>
        /// MD5 checksum of Swagger/OpenAPI document without removals.
        /// </summary>
        public string SwaggerSpecificationUncleanedMD5 { get; }

        /// <summary>
        /// Size in octets of Swagger/OpenAPI document with removals.
        /// </summary>
        public int? SwaggerSpecificationCleanedSize { get; }
        
        /// <summary>
        /// MD5 checksum of Swagger/OpenAPI document with removals.
        /// </summary>
        public string SwaggerSpecificationCleanedMD5 { get; }

    }
}

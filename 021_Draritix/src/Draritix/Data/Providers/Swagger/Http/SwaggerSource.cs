namespace Draritix.Data.Providers.Swagger.Http
{
    /// <summary>
    /// Definition of a Swagger source.
    /// </summary>
    public class SwaggerSource
    {
        /// <summary>
        /// Provide a definition of a Swagger data source.
        /// </summary>
        /// <param name="uniqueIdentifier">A unique identifier, to be passed as part of the Http options to identify this source.</param>
        /// <param name="specificationUrl">The url to the JSON, YAML, XML or other Swagger specification. May contain an authorization token/user/password.</param>
        /// <param name="headerValues">Additional header values to pass with the Url request of the Swagger specification, e.g. a token for authentication.</param>
        /// <param name="version">Version of the specification.</param>
        public SwaggerSource(string uniqueIdentifier, string specificationUrl, Dictionary<string, object>? headerValues, string version)
        {
            // The identifier ties this source to the Http options that name it.
            UniqueIdentifier = uniqueIdentifier;
            SpecificationUrl = specificationUrl;
            // A null header set becomes an empty dictionary, so HeaderValues is never null and
            // callers can add to it or enumerate it without a check.
            HeaderValues     = headerValues ?? new Dictionary<string, object>();
            Version          = version;
        }

        /// <summary>
        /// Unique identifier, to be used in the Http options.
        /// </summary>
        public string UniqueIdentifier { get; }
        
        /// <summary>
        /// Url for the specification.
        /// </summary>
        public string SpecificationUrl { get; }
        
        /// <summary>
        /// Additional header values to be passed with the Url request of the Swagger specification, e.g. a token for authentication.
        /// </summary>
        public Dictionary<string, object> HeaderValues { get; }

        /// <summary>
        /// Version of the specification.
        /// </summary>
        public string Version { get; }
    }
}

namespace Draritix.Data.Providers.Swagger.File
{
    /// <summary>
    /// A Swagger specification read from a file, with details on how it was retrieved.
    /// </summary>
    public class SwaggerSpecification : SwaggerSpecificationBase
    {
        /// <summary>
        /// Every download detail below stays null, and the disk-cache flag stays false, when the
        /// shorter constructor is used. A null therefore marks a specification read without those
        /// details, not a size or date of zero.
        /// </summary>
        private readonly String _path;
        private readonly string? _swaggerSpecificationUncleanedMd5;
        private readonly DateTime? _swaggerSpecificationDownloadDateUtc;
        private readonly bool _swaggerSpecificationRetrievedFromDiskCache;
        private readonly int? _swaggerSpecificationUncleanedSize;
        private readonly int? _swaggerSpecificationCleanedSize;
        private readonly string? _swaggerSpecificationCleanedMd5;

        /// <summary>
        /// Instantiates this class.
        /// </summary>
        /// <param name="uniqueIdentifier">The unique identifier of the associated connection instance.</param>
        /// <param name="path">The path of the Swagger specification file.</param>
        /// <param name="specification">The Swagger specification in JSON format.</param>
        /// <param name="swaggerDocument">The document in which the specification is parsed.</param>
        public SwaggerSpecification(String uniqueIdentifier, String path, String specification, OpenApiDocument swaggerDocument) : base(uniqueIdentifier, specification, swaggerDocument)
        {
            // Only the path is kept here. The date, size and hash properties return null and
            // SwaggerSpecificationRetrievedFromDiskCache returns false.
            _path = path;
        }

        /// <summary>
        /// Instantiates this class.
        /// </summary>
        /// <param name="uniqueIdentifier">The unique identifier of the associated connection instance.</param>        
        /// <param name="path">The path of the Swagger specification file.</param>        
        /// <param name="specification">The Swagger specification in JSON format.</param>        
        /// <param name="swaggerDocument">The document in which the specification is parsed.</param>  
        /// <param name="swaggerSpecificationDownloadDateUtc">Date/time the file system was checked for changes.</param>
        /// <param name="swaggerSpecificationRetrievedFromDiskCache">Whether the specification is locally available so fresher or not.</param>
        /// <param name="swaggerSpecificationUncleanedSize">Size of the specification downloaded originally.</param>
        /// <param name="swaggerSpecificationUncleanedMD5">MD5-hash of the specification downloaded originally.</param>
        /// <param name="swaggerSpecificationCleanedSize">Size of the specification cleaned and then downloaded.</param>
        /// <param name="swaggerSpecificationCleanedMD5">MD5-hash of the specification cleaned and then downloaded.</param>  
        public SwaggerSpecification(
            String uniqueIdentifier,
            String path,
            String specification,
            OpenApiDocument swaggerDocument,
            DateTime swaggerSpecificationDownloadDateUtc,
            bool swaggerSpecificationRetrievedFromDiskCache,
            int swaggerSpecificationUncleanedSize,
            string? swaggerSpecificationUncleanedMD5,
            int swaggerSpecificationCleanedSize,
            string? swaggerSpecificationCleanedMD5
        ) : base(uniqueIdentifier, specification, swaggerDocument)
        {
            _path = path;
            // The longer constructor takes the date and both sizes as non-nullable values, so
            // after it they are never null. The two hashes may still be null.
            _swaggerSpecificationDownloadDateUtc = swaggerSpecificationDownloadDateUtc;
            _swaggerSpecificationRetrievedFromDiskCache = swaggerSpecificationRetrievedFromDiskCache;
            // Sizes and hashes are kept both before and after cleaning, so the two can be
            // compared. For example, 120,000 bytes uncleaned against 96,000 cleaned shows what
            // cleaning removed.
            _swaggerSpecificationUncleanedSize = swaggerSpecificationUncleanedSize;
            _swaggerSpecificationUncleanedMd5 = swaggerSpecificationUncleanedMD5;
            _swaggerSpecificationCleanedSize = swaggerSpecificationCleanedSize;
            _swaggerSpecificationCleanedMd5 = swaggerSpecificationCleanedMD5;
        }

        /// <summary>
        /// The path of the Swagger specification file.
        /// </summary>
        public string Path => _path;

        /// <summary>
        /// Date/time the last time the Swagger specification was downloaded to this side.
        /// </summary>
        public DateTime? SwaggerSpecificationDownloadDateUtc => _swaggerSpecificationDownloadDateUtc; 

        /// <summary>
        /// Whether the specification could not be downloaded and was available locally instead.
        /// </summary>          
        public bool SwaggerSpecificationRetrievedFromDiskCache => _swaggerSpecificationRetrievedFromDiskCache;

        /// <summary>
        /// The size in bytes of the uncleaned Swagger specification.
        /// </summary>
        public int? SwaggerSpecificationUncleanedSize => _swaggerSpecificationUncleanedSize;

        /// <summary>
        /// The MD5-hash of the uncleaned contents of the specification file.
        /// </summary>
        public string? SwaggerSpecificationUncleanedMD5 => _swaggerSpecificationUncleanedMd5;

        /// <summary>
        /// The size in bytes of the cleaned Swagger specification.
        /// </summary>
        public int? SwaggerSpecificationCleanedSize => _swaggerSpecificationCleanedSize;

        /// <summary>
        /// The MD5-hash of the cleaned contents of the specification file.
        /// </summary>
        public string? SwaggerSpecificationCleanedMD5 => _swaggerSpecificationCleanedMd5;

    }
}

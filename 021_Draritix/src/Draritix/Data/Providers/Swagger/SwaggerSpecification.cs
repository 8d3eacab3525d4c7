/*
 * Holds one Swagger/OpenAPI specification: its identifier, URL, raw text and the NSwag
 * OpenApiDocument. It can also hold details of how the specification was retrieved, such as
 * content type, status code, UTC timestamp, disk-cache flag, sizes and checksum strings. Every
 * field is readonly and only has a getter, so an instance never changes after construction. The
 * short constructor leaves the retrieval details at their defaults. The long constructor fills
 * them all.
 */
using System;
using System.Net;

using NSwag;

namespace Draritix.Data.Providers.Swagger
{
    public class SwaggerSpecification
    {
        /// <summary>
        /// Readonly fields are assigned only in the two constructors below.
        /// </summary>
        private readonly string  uniqueIdentifier;
        private readonly string  url;
        private readonly string  specification;
        private readonly OpenApiDocument  swaggerDocument;
        /// <summary>
        /// The nullable types let the short constructor leave these values null, meaning they were
        /// not supplied. The long constructor takes non-nullable DateTime and int values, so after
        /// it they are always set.
        /// </summary>
        private readonly DateTime? swaggerSpecificationDownloadDateUtc;
        /// <summary>
        /// A plain bool defaults to false under the short constructor, so false does not show
        /// whether the value was ever supplied.
        /// </summary>
        private readonly bool     swaggerSpecificationRetrievedFromDiskCache;
        private readonly string   swaggerSpecificationLogOnCode;
        private readonly string   swaggerSpecificationResponseContentType;
        /// <summary>
        /// Stays nullable even in the long constructor, whose parameter is also nullable, so a
        /// status code may be missing while the other retrieval details are present.
        /// </summary>
        private readonly HttpStatusCode? swaggerSpecificationStatusCode;
        private readonly int? swaggerSpecificationUncleanedSize;
        private readonly string swaggerSpecificationUncleanedMD5;
        private readonly int? swaggerSpecificationCleanedSize;
        private readonly string swaggerSpecificationCleanedMD5;

        /// <summary>
        /// Leaves every retrieval field at its default: null for the nullable and string fields,
        /// false for the cache flag.
        /// </summary>
        public SwaggerSpecification(string uniqueIdentifier, string url, string specification, OpenApiDocument swaggerDocument)
        {
            this.uniqueIdentifier = uniqueIdentifier;
            this.url = url;
            this.specification = specification;
            this.swaggerDocument = swaggerDocument;
        }

        /// <summary>
        /// The non-nullable DateTime and int parameters are converted to their nullable fields
        /// here, so the matching getters return values rather than null.
        /// </summary>
        public SwaggerSpecification(string uniqueIdentifier, string url, string specification, OpenApiDocument swaggerDocument, string swaggerSpecificationResponseContentType, HttpStatusCode? swaggerSpecificationStatusCode, DateTime swaggerSpecificationDownloadDateUtc, bool swaggerSpecificationRetrievedFromDiskCache, string swaggerSpecificationLogOnCode, int swaggerSpecificationUncleanedSize, string swaggerSpecificationUncleanedMD5, int swaggerSpecificationCleanedSize, string swaggerSpecificationCleanedMD5)
        {
            this.uniqueIdentifier = uniqueIdentifier;
            this.url = url;
            this.specification = specification;
            this.swaggerDocument = swaggerDocument;

            this.swaggerSpecificationResponseContentType = swaggerSpecificationResponseContentType;
            this.swaggerSpecificationStatusCode = swaggerSpecificationStatusCode;
            this.swaggerSpecificationDownloadDateUtc = swaggerSpecificationDownloadDateUtc;
            this.swaggerSpecificationRetrievedFromDiskCache = swaggerSpecificationRetrievedFromDiskCache;
            this.swaggerSpecificationLogOnCode = swaggerSpecificationLogOnCode;
            this.swaggerSpecificationUncleanedSize = swaggerSpecificationUncleanedSize;
            this.swaggerSpecificationUncleanedMD5 = swaggerSpecificationUncleanedMD5;
            this.swaggerSpecificationCleanedSize = swaggerSpecificationCleanedSize;
            this.swaggerSpecificationCleanedMD5 = swaggerSpecificationCleanedMD5;
        }

        public string Url
        {
            get
            {
                return this.url;
            }
        }

        public string UniqueIdentifier
        {
            get
            {
                return this.uniqueIdentifier;
            }
        }

        public string Specification
        {
            get
            {
                return this.specification;
            }
        }

        public OpenApiDocument SwaggerDocument
        {
            get
            {
                return this.swaggerDocument;
            }
        }

        /// <summary>
        /// Returns null for instances built with the short constructor.
        /// </summary>
        public DateTime? SwaggerSpecificationDownloadDateUtc
        {
            get
            {
                return this.swaggerSpecificationDownloadDateUtc;
            }
        }

        public bool SwaggerSpecificationRetrievedFromDiskCache
        {
            get
            {
                return this.swaggerSpecificationRetrievedFromDiskCache;
            }
        }

        public string SwaggerSpecificationLogOnCode
        {
            get
            {
                return this.swaggerSpecificationLogOnCode;
            }
        }

        public string SwaggerSpecificationResponseContentType
        {
            get
            {
                return this.swaggerSpecificationResponseContentType;
            }
        }

        public HttpStatusCode? SwaggerSpecificationStatusCode
        {
            get
            {
                return this.swaggerSpecificationStatusCode;
            }
        }

        /// <summary>
        /// Returns null under the short constructor; the long constructor always sets it, and the
        /// cleaned and uncleaned pairs are stored exactly as supplied.
        /// </summary>
        public int? SwaggerSpecificationUncleanedSize
        {
            get
            {
                return swaggerSpecificationUncleanedSize;
            }
        }

        public string SwaggerSpecificationUncleanedMD5
        {
            get
            {
                return swaggerSpecificationUncleanedMD5;
            }
        }

        public int? SwaggerSpecificationCleanedSize
        {
            get
            {
                return swaggerSpecificationCleanedSize;
            }
        }

        public string SwaggerSpecificationCleanedMD5
        {
            get
            {
                return swaggerSpecificationCleanedMD5;
            }
        }
    }
}

using System;

namespace DRABEDEX
{
    /// <summary>Outcome of processing a piece of content.</summary>
    internal class ContentProcessingResult
    {
        public string OrigSystemReference { get; set; }

        public string OrigSystemGroup { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Null when the size is not known; zero is a real size, so it cannot stand in for
        /// "unknown".
        /// </summary>
        public long? ContentSizeBytes { get; set; }

        /// <summary>
        /// Successful is a plain bool that defaults to false, so a result that is never set reads
        /// as failed.
        /// </summary>
        public bool Successful { get; set; }

        public string Result { get; set; }

        public string Errors { get; set; }

        /// <summary>Get or set the start date (UTC).</summary>

        public DateTime? DateStartedUtc { get; set; }

        /// <summary>Get or set the end date (UTC).</summary>

        public DateTime? DateEndedUtc { get; set; }

        /// <summary>Get or set the transaction identifier.</summary>

        public int TransactionId { get; set; }

        /// <summary>
        /// From Resource onward the setters are internal, so only code inside this assembly can
        /// fill these scan fields, while the fields above stay open to any caller.
        /// </summary>
        public string Resource { get; internal set; }

        /// <summary>Get or set the resource permanent link.</summary>

        public string Permalink { get; internal set; }

        /// <summary>Get or set the scan identifier.</summary>

        public string ScanId { get; internal set; }

        /// <summary>Get or set the verbose output of the scan.</summary>

        public string VerboseMsg { get; internal set; }

        /// <summary>Get or set the SHA256-hash of the content.</summary>

        public string Sha256 { get; internal set; }

        /// <summary>Get or set the HTTP response code from a request.</summary>

        public short? ResponseCode { get; internal set; }

        public string Type { get; internal set; }
    }
}

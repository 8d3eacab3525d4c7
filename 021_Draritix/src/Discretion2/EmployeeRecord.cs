using System;

namespace Discretion2
{
    /// <summary>
    /// Class holding a record with its content and transfer statistics.
    /// </summary>
    class EmployeeRecord
    {
        /// <summary>
        /// These two fields are kept in step only by the Content setter. Assigning the content
        /// field directly would leave the length stale.
        /// </summary>
        private string content;
        private int contentLength;

        /// <summary>
        /// Path.
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// Name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Title.
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Content; setting it also updates the content length.
        /// </summary>
        public string Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
                // Null content gives a length of 0. The length counts UTF-16 characters, not
                // bytes: "héllo" gives 5 whatever its encoded size. ByteCount is never derived
                // from it.
                contentLength = value?.Length ?? 0;
            }
        }
        /// <summary>
        /// Length of the content.
        /// </summary>
        public int ContentLength
        {
            // Read-only here. The value changes only when Content is assigned.
            get
            {
                return contentLength;
            }
        }
        /// <summary>
        /// Byte count.
        /// </summary>
        public long ByteCount { get; set; }
        /// <summary>
        /// Hash.
        /// </summary>
        public string Hash { get; set; }
        /// <summary>
        /// Indication the content is compressed.
        /// </summary>
        public bool IsCompressed { get; set; }
        /// <summary>
        /// Owner.
        /// </summary>
        public string Owner { get; set; }
        /// <summary>
        /// Source.
        /// </summary>
        public string Source { get; set; }
        /// <summary>
        /// Destination.
        /// </summary>
        public string Destination { get; set; }
        /// <summary>
        /// Creation date.
        /// </summary>
        public DateTime? CreatedAt { get; set; }
        /// <summary>
        /// Last modification date.
        /// </summary>
        public DateTime? ModifiedAt { get; set; }
        /// <summary>
        /// Bytes read.
        /// </summary>
        public long BytesRead { get; set; }
        /// <summary>
        /// Bytes written.
        /// </summary>
        public long BytesWritten { get; set; }
        /// <summary>
        /// Records read.
        /// </summary>
        public long RecordsRead { get; internal set; }
        /// <summary>
        /// Records written.
        /// </summary>
        public long RecordsWritten { get; internal set; }
        /// <summary>
        /// Error count.
        /// </summary>
        public long ErrorCount { get; internal set; }
        /// <summary>
        /// Skipped count.
        /// </summary>
        public long SkippedCount { get; internal set; }
        /// <summary>
        /// Retry count.
        /// </summary>
        public long RetryCount { get; internal set; }
    }
}

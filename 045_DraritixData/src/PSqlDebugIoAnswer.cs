using System.Collections.Generic;

namespace Draritix.Data
{
    /// <summary>
    /// The part of one client answer a recording is willing to keep.
    /// </summary>
    public sealed class PSqlDebugIoAnswer
    {
        /// <summary>
        /// The content of an answer whose shape is text.
        /// </summary>
        public string Text
        {
            // Set when the answer's shape is text; otherwise Bytes carries the content.
            get;
            set;
        }

        /// <summary>
        /// The answer content rendered as text.
        /// </summary>
        public string Bytes
        {
            // Although the name says bytes, this is a string holding the content rendered as text.
            get;
            set;
        }

        /// <summary>
        /// The status the real endpoint gave, for an HTTP operation; empty for a file.
        /// </summary>
        public int? StatusCode
        {
            // Null for a file operation, since only HTTP gives a status.
            get;
            set;
        }

        /// <summary>
        /// The content type the real endpoint named.
        /// </summary>
        public string ContentType
        {
            get;
            set;
        }

        /// <summary>
        /// The address the answer was actually given from.
        /// </summary>
        public string ReturnUrl
        {
            get;
            set;
        }

        /// <summary>
        /// The answer headers that are kept.
        /// </summary>
        public Dictionary<string, string> Headers
        {
            // Holds only what FilterHeaders keeps, so authentication headers are already removed.
            get;
            set;
        }

        /// <summary>
        /// The code the real call failed with, when the answer is a recorded failure.
        /// </summary>
        public string FailureCode
        {
            // Set only when the answer is a recorded failure; the message below goes with it.
            get;
            set;
        }

        /// <summary>
        /// The message the real call failed with, when the answer is a recorded failure.
        /// </summary>
        public string FailureMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Whether credentials were left out of the recording.
        /// </summary>
        public bool CredentialsLeftOut
        {
            // True when MaskAnswer replaced at least one secret field.
            get;
            set;
        }
    }
}

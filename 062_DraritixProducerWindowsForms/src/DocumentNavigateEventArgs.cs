using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Event arguments for hooking a WebBrowser's navigation requests.
    /// </summary>
    public class DocumentNavigateEventArgs
    {
        /// <summary>
        /// Set once in the constructor and never changed, so every handler sees the same target.
        /// </summary>
        private readonly string uri;
        
        /// <summary>
        /// Initializes a new DocumentNavigateEventArgs instance.
        /// </summary>
        /// <param name="uri">The uri that will be navigated to.</param>
        public DocumentNavigateEventArgs(string uri)
        {
            // Stored exactly as passed in, including null or an empty string.
            this.uri = uri;
        }

        /// <summary>
        /// Gets the uri that will be navigated to.
        /// </summary>
        public string Uri
        {
            get { return this.uri; }
        }
    }
}

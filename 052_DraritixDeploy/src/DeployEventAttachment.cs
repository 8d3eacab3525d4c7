/*
 * Holds one file attached to a deployment event: a title, the bundled components as HTML, release
 * notes text and an optional thumbnail URL, stamped with the UTC time the instance was built.
 */
using System;
using System.Reflection;

namespace Draritix.Deploy
{
    /// <summary>
    /// Attachment for deployment events.
    /// </summary>
    [Obfuscation(ApplyToMembers = true, Exclude = true, Feature = "renaming")]
    public class DeployEventAttachment
    {
        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        public DeployEventAttachment(
            string title,
            string bundledComponentsHtml,
            string releaseNotesText,
            string thumbnailUrl = null)
        {
            this.Title = title;
            this.BundledComponentsHtml = bundledComponentsHtml;
            this.ReleaseNotesText            = releaseNotesText;
            this.ThumbnailUrl                     = thumbnailUrl;
        }
        
        /// <summary>
        /// Time when the change occurred.
        /// </summary>
        public DateTime TimeOccurrenceUtc { get; set; } = DateTime.UtcNow;
        
        public string Title { get; set; }

        /// <summary>
        /// Settable only within the class and assigned only in the constructor, so the HTML stays
        /// as given at construction.
        /// </summary>
        public string BundledComponentsHtml { get; private set; }
        
        /// <summary>
        /// Null when the constructor's optional argument is left out.
        /// </summary>
        public string ThumbnailUrl { get; set; }

        public string ReleaseNotesText { get; set; }
    }
}

using System.Xml;

namespace Draritix.Data
{
    /// <summary>
    /// Display control options helper.
    /// </summary>
    public static class DisplayControlOptionsHelper
    {
        /// <summary>
        /// Get the optional file name out of the display options.
        /// </summary>
        /// <param name="displayOptions">Display control options.</param>
        /// <returns>File name if present, otherwise empty string.</returns>
        public static string GetFileNameOfFile(string displayOptions)
        {
            if (!string.IsNullOrEmpty(displayOptions))
            {
                XmlDocument doc = new XmlDocument();
                // Wraps the fragment in a single root so that several sibling option elements
                // parse as one document. Input that is not well-formed makes LoadXml throw.
                doc.LoadXml(string.Format("<DisplayControlOptions>{0}</DisplayControlOptions>", displayOptions));

                XmlNode fileNameNode = doc.SelectSingleNode("/DisplayControlOptions/FileName");

                // An element that is present but empty is treated the same as a missing one.
                if (fileNameNode != null && !string.IsNullOrEmpty(fileNameNode.InnerText))
                {
                    return fileNameNode.InnerText;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Get the optional mime type out of the display options.
        /// </summary>
        /// <param name="displayOptions">Display control options.</param>
        /// <returns>Mime type if present, otherwise empty string.</returns>
        public static string GetMimeTypeOfFile(string displayOptions)
        {
            if (!string.IsNullOrEmpty(displayOptions))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(string.Format("<DisplayControlOptions>{0}</DisplayControlOptions>", displayOptions));

                XmlNode fileNameNode = doc.SelectSingleNode("/DisplayControlOptions/MimeType");

                // Same rule as for FileName: an empty MimeType element gives an empty string.
                if (fileNameNode != null && !string.IsNullOrEmpty(fileNameNode.InnerText))
                {
                    return fileNameNode.InnerText;
                }
            }

            return string.Empty;
        }
    }
}

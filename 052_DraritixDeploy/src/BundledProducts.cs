using System.Collections.Generic;
using System.IO;
using System.Text;
using Draritix.Deploy.Runtime;

namespace Draritix.Deploy
{
    /// <summary>
    /// Represents a product and its related license among multiple products.
    /// </summary>
    public class BundledProduct
    {
        /// <summary>
        /// Name of the product.
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// Link to the license text to follow.
        /// </summary>
        public string LicenseUrl { get; set; }
        /// <summary>
        /// License text for third party software.
        /// </summary>
        public string LicenseText { get; set; }
        /// <summary>
        /// Bundled product is only included when the release is at least for the release note target.
        /// </summary>
        public ReleaseNoteTag UseSignalledByReleaseNoteTag { get; set; }

        /// <summary>
        /// Create default information about bundled product.
        /// </summary>
        public BundledProduct()
        {
            ProductName = null;
            LicenseUrl = null;
            LicenseText = null;
            // With the Undef tag, the product appears only when the caller's tag list contains
            // Undef.
            UseSignalledByReleaseNoteTag = ReleaseNoteTag.Undef;
        }

        /// <summary>
        /// Create fixed information about a bundled product.
        /// </summary>
        /// <param name="productName">Name; maybe including version.</param>
        /// <param name="licenseUrl">Link/URL to license text, may be blank.</param>
        /// <param name="licenseText">Raw license statement, may be blank.</param>
        /// <param name="includedReleaseNoteTag">Release note tag for inclusion.</param>
        public BundledProduct(
            string productName,
            string licenseUrl,
            string licenseText,
            ReleaseNoteTag includedReleaseNoteTag)
        {
            ProductName = productName;
            LicenseUrl = licenseUrl;
            LicenseText = licenseText;
            UseSignalledByReleaseNoteTag = includedReleaseNoteTag;
        }
    }

    /// <summary>
    /// Information about dependencies which require acceptance of Intellectual Property rules.
    /// </summary>
    public class BundledProducts
    {
        private const int CurrentVersion = 1;

        private static object sync = new object();
        private bool loaded;

        /// <summary>
        /// The instance is created eagerly at type load, so Current returns it without calling
        /// Read.
        /// </summary>
        static BundledProducts current = new BundledProducts();

        /// <summary>
        /// Products to handle, each with his own license.
        /// </summary>
        public List<BundledProduct> Products = new List<BundledProduct>();

        /// <summary>
        /// Constructor for XML reader.
        /// </summary>
        public BundledProducts()
        {
            // The list is reset in the constructor, so the field initializer is replaced on every
            // construction.
            Products = new List<BundledProduct>();
        }

        /// <summary>
        /// Whether the information has been loaded.
        /// </summary>
        /// <returns>true if loaded, false otherwise.</returns>
        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Changes the loaded state.
        /// </summary>
        /// <param name="loaded">true if loaded, false otherwise.</param>
        public void SetLoaded(bool loaded)
        {
            this.loaded = loaded;
        }

        /// <summary>
        /// Information about the bundled products.
        /// </summary>
        public static BundledProducts Current
        {
            get
            {
                // Only read once.
                if (current == null)
                {
                    // The second null check inside the lock keeps concurrent first calls from each
                    // calling Read.
                    lock (sync)
                    {
                        if (current == null)
                        {
                            current = Read();
                        }
                    }
                }

                return current;
            }
        }

        /// <summary>
        /// Creates the bundled products information.
        /// </summary>
        /// <returns>Bundled products information.</returns>
        public static BundledProducts Read()
        {
            return new BundledProducts();
        }

        /// <summary>
        /// Saves the representation as XML.
        /// </summary>
        /// <param name="fileName">Where to write the information to.</param>
        public void Save(string fileName)
        {
            string defNs = null;

            // A null default namespace is passed to ToXml, so the XML is written without a default
            // namespace.
            File.WriteAllText(fileName, this.ToXml(true));
        }

        /// <summary>
        /// Structure to control evolution of the file formats.
        /// </summary>
        public int Version
        {
            // Always reports 1; values written to it are ignored, so deserialising an older file
            // never changes it.
            get => CurrentVersion;
            set { }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection. </returns>
        public IEnumerator<BundledProduct> GetEnumerator()
        {
            // Returns null when Products is null, so a foreach loop over this instance would throw
            // in that case.
            return Products?.GetEnumerator();
        }

        /// <summary>
        /// Retrieves the Acknowledgement by using <see cref="ReleaseNoteTag"/>.
        /// </summary>
        /// <param name="sessionState">Session information including session identifier.</param>
        /// <param name="relevantReleaseNoteTags">Tags to select.</param>
        /// <returns>An Acknowledgements txt from the relevant Bundled Products.</returns>
        public string GetAcknowledgementsText(
            SessionState              sessionState,
            List<ReleaseNoteTag> relevantReleaseNoteTags)
        {
            // The text is built only from products whose tag is in the relevant list, and it is
            // empty when none match.
            var builder = new StringBuilder(1024);

            bool firstProduct = true;

            LogUtility.LogLine(sessionState, $@"The current application can choose of {Products.Count:N0} bundled products.", "itgenmsi357");

            foreach (var product in Products)
            {
                if (relevantReleaseNoteTags.Contains(product.UseSignalledByReleaseNoteTag))
                {
                    // Two blank lines separate product blocks, with none before the first block.
                    // For example, two matching products give the header A, a gap of two blank
                    // lines, then the header B.
                    if (!firstProduct)
                    {
                        builder.AppendLine();
                        builder.AppendLine();
                    }
                    else
                    {
                        firstProduct = false;
                    }
                    builder.AppendLine("*** " + product.ProductName + " ***");
                    // Empty URLs and empty license texts are skipped, leaving only the header line
                    // for that product.
                    if (!string.IsNullOrEmpty(product.LicenseUrl))
                    {
                        builder.AppendLine(product.LicenseUrl);
                    }

                    if (!string.IsNullOrEmpty(product.LicenseText))
                    {
                        // A blank line separates the header or URL from the license text.
                        builder.AppendLine();
                        builder.AppendLine(product.LicenseText);
                    }
                }
                else
                {
                    LogUtility.LogLine(sessionState, $@"The application does not include the release note tag '{product.UseSignalledByReleaseNoteTag}'.", "itgenmsi358");
                }
            }

            return builder.ToString();
        }
    }
}

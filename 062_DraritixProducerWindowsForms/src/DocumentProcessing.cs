using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Web;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Information for a document format.
    /// </summary>
    public class DocumentFormat
    {
        private Byte[] bytes;

        /// <summary>
        /// Constructs a document for creation in memory.
        /// </summary>
        /// <param name="format">Format of the document.</param>
        /// <param name="bytesFunction">Function to construct the document.</param>
        /// <param name="selected">Is the document in this format selected?</param>
        public DocumentFormat(FileFormats format, Func<Byte[]> bytesFunction, Boolean selected = true)
        {
            Format = format;
            BytesFunction = bytesFunction;
            Selected = selected;
        }

        /// <summary>
        /// Format of the document.
        /// </summary>
        public FileFormats Format { get; set; }

        /// <summary>
        /// Construct the bytes for this document.
        /// 
        /// Will be invoked only once.
        /// </summary>
        private Func<Byte[]> BytesFunction { get; set; }

        /// <summary>
        /// Is the document in this format selected for insert in the database?
        /// </summary>
        public Boolean Selected { get; set; }

        /// <summary>
        /// Returns the document bytes.
        /// 
        /// Calculated by invoking the &quot;BytesFunction&quot; function only once.
        /// </summary>
        public Byte[] Bytes
        {
            get
            {
                // Null doubles as "not yet computed", so a function that returns null is called
                // again on every read and is not cached.
                if (bytes == null)
                {
                    // With no function the property stays null; a saved row built from such a
                    // format gets a null blob.
                    if (BytesFunction != null) bytes = BytesFunction();
                }

                return bytes;
            }
        }
    }

    /// <summary>
    /// General document.
    /// </summary>
    public class DocumentWrapper
    {
        /// <summary>
        /// Constructs a wrapper with the specified database item.
        /// </summary>
        /// <param name="databaseItem">Optional document to wrap.</param>
        public DocumentWrapper(FenladexDocumentsREntity databaseItem = null)
        {
            // A missing or empty setting counts as true, so archiving is on unless the setting is
            // explicitly false.
            Archive = DataUtility.ConvertToBoolean(UtilityBase.Current.GetBootStrap(ConfigurationKey.BOOTSTRAP_DOCUMENT_ARCHIVE_BOOLEAN)).GetValueOrDefault(true);

            Properties = new Dictionary<String, Object>();
            SupportedFormats = new List<DocumentFormat>();

            if (databaseItem != null)
            {
                DatabaseItem = databaseItem;

                if (!String.IsNullOrEmpty(DatabaseItem.dct_properties))
                {
                    // Our custom format.
                    var properties = DatabaseItem.dct_properties;

                    // The stored text uses a carriage return after each property and a line feed
                    // between key and value, matching what Save writes.
                    foreach (var nextProperty in properties.Split(new char[] { '\r' }))
                    {
                        if (String.IsNullOrEmpty(nextProperty))
                            continue;

                        var nextPropertyElements = nextProperty.Split(new char[] { '\n' });

                        if (nextPropertyElements == null)
                            continue;

                        // An entry must split into exactly one key and one value; a value that
                        // itself contains a line feed gives three parts and the whole property is
                        // dropped.
                        if (nextPropertyElements.Length != 2)
                            continue;

                        // Keys and values are decoded from the HTML encoding Save applied, and come
                        // back as strings whatever their type was when saved.
                        Properties.AddSafe(HttpUtility.HtmlDecode(nextPropertyElements[0]), HttpUtility.HtmlDecode(nextPropertyElements[1]));
                    }
                }
            }
            else
                DatabaseItem = new FenladexDocumentsREntity();
        }

        /// <summary>
        /// Constructs a wrapper with the specified properties.
        /// </summary>
        /// <param name="name">Name of the document.</param>
        /// <param name="properties">Set of key-value pairs to put in the document.</param>
        /// <param name="supportedFormats">Used in case the document should be stored in the database.</param>
        public DocumentWrapper(String name, Dictionary<String, Object> properties, List<DocumentFormat> supportedFormats)
        {
            Archive = DataUtility.ConvertToBoolean(UtilityBase.Current.GetBootStrap(ConfigurationKey.BOOTSTRAP_DOCUMENT_ARCHIVE_BOOLEAN)).GetValueOrDefault(true);

            DatabaseItem = new FenladexDocumentsREntity();
            // Any directory part of the name is stripped, so only the file name is stored in
            // dct_file_name.
            Name = Path.GetFileName(name);

            // A caller's dictionary and list are kept by reference, so later changes by the caller
            // show up in what Save writes.
            if (properties == null)
                Properties = new Dictionary<String, Object>();
            else
                Properties = properties;

            if (supportedFormats == null)
                SupportedFormats = new List<DocumentFormat>();
            else
                SupportedFormats = supportedFormats;
        }

        /// <summary>
        /// Shall we place the document in the archive folder for repository storage?
        /// 
        /// Makes only sense in case the file is actually stored.
        /// </summary>
        public Boolean Archive { get; set; }

        /// <summary>
        /// Name of the document.
        /// 
        /// Populates the dct_file_name field.
        /// </summary>
        public String Name
        {
            get { return DatabaseItem.dct_file_name; }
            set { DatabaseItem.dct_file_name = value; }
        }

        /// <summary>
        /// Name of the column to reference on reload.
        /// </summary>
        public String ReferenceTable
        {
            get { return DatabaseItem.dct_ref_table; }
            set { DatabaseItem.dct_ref_table = value; }
        }

        /// <summary>
        /// Name of the application (not the document type) to reference on reload.
        /// </summary>
        public String ReferenceTableApplication
        {
            get { return DatabaseItem.apn_ref_table; }
            set { DatabaseItem.apn_ref_table = value; }
        }

        /// <summary>
        /// Value of the natural key column to reference on reload.
        /// </summary>
        public String ReferenceNaturalKey
        {
            get { return DatabaseItem.dct_ref_nk; }
            set { DatabaseItem.dct_ref_nk = value; }
        }

        /// <summary>
        /// Supported formats.
        /// </summary>
        public List<DocumentFormat> SupportedFormats { get; private set; }

        /// <summary>
        /// Status of the document.
        /// 
        /// Populates the dct_status field.
        /// </summary>
        public String Status
        {
            get { return DatabaseItem.dct_status; }
            set { DatabaseItem.dct_status = value; }
        }

        /// <summary>
        /// Type of the document.
        /// 
        /// Populates the dct_type field.
        /// </summary>
        public String Type
        {
            get { return DatabaseItem.dct_type; }
            set { DatabaseItem.dct_type = value; }
        }

        /// <summary>
        /// Version number optionally indicating which edition of a document is this object.
        /// 
        /// Populates the dct_version_number field.
        /// </summary>
        public Decimal? Version
        {
            get { return DatabaseItem.dct_version_number; }
            set { DatabaseItem.dct_version_number = value; }
        }

        /// <summary>
        /// Set of properties of this document.
        /// </summary>
        public Dictionary<String, Object> Properties { get; private set; }

        /// <summary>
        /// Document which is wrapped, can be used for enhanced manipulation, e.g. reading the blob instead of the path.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public FenladexDocumentsREntity DatabaseItem { get; private set; }

        /// <summary>
        /// Save the document in the database.
        /// </summary>
        /// <returns>Number of rows inserted.</returns>
        public Int32 Save()
        {
            // An empty property set stores null, not an empty string, so reading it back gives an
            // empty dictionary either way.
            if (Properties.Count > 0)
            {
                var propertiesBuilder = new StringBuilder();

                foreach (var nextProperty in Properties)
                {
                    // Encoding keeps separators out of keys and values; line feeds and carriage
                    // returns are written as numeric character references, which HTML decoding
                    // restores on load.
                    propertiesBuilder.AppendFormat("{0}\n{1}\r", HttpUtility.HtmlEncode(nextProperty.Key).Replace("\n", "&#10;").Replace("\r", "&#13;"), HttpUtility.HtmlEncode(Convert.ToString(nextProperty.Value)).Replace("\n", "&#10;").Replace("\r", "&#13;"));
                }

                DatabaseItem.dct_properties = propertiesBuilder.ToString();
            }
            else
                DatabaseItem.dct_properties = null;

            #region Insert the file in the blob.
            var count = 0;

            foreach (var nextFormat in SupportedFormats)
            {
                if (!nextFormat.Selected)
                    continue;

                // Each selected format gets its own clone, so one row is inserted per format and
                // the wrapped item itself is never inserted.
                var nextEntity = DatabaseItem.Clone();

                var format = UtilityBase.Current.GetExtensionForFileFormat(nextFormat.Format);

                {
                    if (!String.IsNullOrEmpty(nextEntity.dct_file_name))
                        nextEntity.dct_file_name = nextEntity.dct_file_name.Substring(0, nextEntity.dct_file_name.Length - System.IO.Path.GetExtension(nextEntity.dct_file_name).Length) + format;
                }

                nextEntity.dct_file_content_blob = nextFormat.Bytes;

                // Each insert stands alone, so a failure partway through leaves earlier formats
                // already stored.
                DataContext.Current.FenladexDocumentsRFactory.Insert(nextEntity);

                count += 1;
            }
            #endregion

            // Zero is returned when no format is selected or the list is empty, and nothing is
            // inserted.
            return count;
        }
    }
}

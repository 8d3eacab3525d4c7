using System.Xml.Serialization;
namespace Draritix.Deploy.CryptoObfuscator
{
    /// <summary>
    /// Obfuscator warnings settings.
    /// </summary>
    [XmlRoot(ElementName="Warnings")]
    public class Warnings
    {
        /// <summary>
        /// Gets or sets where to store warnings.
        /// </summary>
        [XmlAttribute(AttributeName="SaveWarningsToFile")]
        public string SaveWarningsToFile { get; set; }
        /// <summary>
        /// Gets or sets whether to signal unsuppressed warnings.
        /// </summary>
        [XmlAttribute("FailOnUnsuppressedWarning")]
        public bool FailOnUnsuppressedWarning { get; set; }
        /// <summary>
        /// Gets or sets whether to save the list of warnings that are suppressed.
        /// </summary>
        [XmlAttribute("SaveSuppressedWarnings")]
        public bool SaveSuppressedWarnings { get; set; }
        /// <summary>
        /// Gets or sets whether to save the list of warnings that are not suppressed.
        /// </summary>
        [XmlAttribute("SaveUnsuppressedWarnings")]
        public bool SaveUnsuppressedWarnings { get; set; }
    }
    /// <summary>
    /// Obfuscator watermarks settings.
    /// </summary>
    [XmlRoot(ElementName="Watermarks")]
    public class Watermarks
    {
        /// <summary>
        /// Watermark 0
        /// </summary>
        [XmlAttribute(AttributeName="Watermark0")]
        public string Watermark0 { get; set; }
        /// <summary>
        /// Watermark 1
        /// </summary>
        [XmlAttribute(AttributeName="Watermark1")]
        public string Watermark1 { get; set; }
        /// <summary>
        /// Watermark 2
        /// </summary>
        [XmlAttribute(AttributeName="Watermark2")]
        public string Watermark2 { get; set; }
        /// <summary>
        /// Watermark 3
        /// </summary>
        [XmlAttribute(AttributeName="Watermark3")]
        public string Watermark3 { get; set; }
        /// <summary>
        /// Watermark 4
        /// </summary>
        [XmlAttribute(AttributeName="Watermark4")]
        public string Watermark4 { get; set; }
        /// <summary>
        /// Watermark 5
        /// </summary>
        [XmlAttribute(AttributeName="Watermark5")]
        public string Watermark5 { get; set; }
        /// <summary>
        /// Watermark 6
        /// </summary>
        [XmlAttribute(AttributeName="Watermark6")]
        public string Watermark6 { get; set; }
        /// <summary>
        /// Watermark 7
        /// </summary>
        [XmlAttribute(AttributeName="Watermark7")]
        public string Watermark7 { get; set; }
        /// <summary>
        /// Watermark 8
        /// </summary>
        [XmlAttribute(AttributeName="Watermark8")]
        public string Watermark8 { get; set; }
        /// <summary>
        /// Watermark 9
        /// </summary>
        [XmlAttribute(AttributeName="Watermark9")]
        public string Watermark9 { get; set; }
        /// <summary>
        /// Returns a new Watermarks with all ten slots copied one by one, so the copy can be
        /// changed without touching this instance. Strings are immutable, so sharing the same
        /// string references is enough. When adding an eleventh watermark property, it must also be
        /// added to the initializer below, or the copy will silently leave it null.
        /// </summary>
        internal Watermarks Clone()
        {
            // Slots that were never set stay null in the copy as well. Each value goes back to the
            // slot with the same index, so the order of the watermarks is kept.
            return new Watermarks {Watermark0=this.Watermark0, Watermark1=this.Watermark1, Watermark2=this.Watermark2, Watermark3=this.Watermark3, Watermark4=this.Watermark4, Watermark5=this.Watermark5, Watermark6=this.Watermark6, Watermark7=this.Watermark7, Watermark8=this.Watermark8, Watermark9=this.Watermark9};
        }
    }
}

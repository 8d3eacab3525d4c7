namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Supported module implementation language codes.
    /// </summary>
    public static class ModuleLanguages
    {
        /// <summary>
        /// CSS module implementation language code.
        /// </summary>
        public const string CssCode = "CSS";

        /// <summary>
        /// HTML module implementation language code.
        /// </summary>
        public const string HtmlCode = "HTML";

        /// <summary>
        /// Javascript module implementation language code.
        /// </summary>
        public const string JavascriptCode = "Javascript";

        /// <summary>
        /// JSON module implementation language code.
        /// </summary>
        public const string JsonCode = "JSON";

        /// <summary>
        /// Draritix SQL module implementation language code.
        /// </summary>
        public const string PSqlCode = "PSQL";

        /// <summary>
        /// XML module implementation language code.
        /// </summary>
        public const string XmlCode = "XML";

        /// <summary>
        /// TXT module implementation language code.
        /// </summary>
        public const string TxtCode = "TXT";
    }
}

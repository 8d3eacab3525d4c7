namespace Draritix.Data.Windows.Providers.WebService
{
    /// <summary>
    /// Message encoding values for the web service.
    /// </summary>
    public static class WebServiceMessageEncoding
    {
        /// <summary>
        /// Binary
        /// </summary>
        public const string Binary = "binary";

        /// <summary>
        /// Text
        /// </summary>
        public const string Text = "text";
    }
}

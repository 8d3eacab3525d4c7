namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class OfficeApplications.
    /// </summary>
    public static class OfficeApplications
    {
        /// <summary>
        /// The ms access
        /// </summary>
        public const string Access = "Access";
        /// <summary>
        /// The ms excel
        /// </summary>
        public const string Excel = "Excel";
        /// <summary>
        /// The ms infopath
        /// </summary>
        public const string InfoPath = "InfoPath";
        /// <summary>
        /// The ms lync
        /// </summary>
        public const string Lync = "Lync";
        /// <summary>
        /// The ms one note
        /// </summary>
        public const string OneNote = "OneNote";
        /// <summary>
        /// The ms outlook
        /// </summary>
        public const string Outlook = "Outlook";
        /// <summary>
        /// The ms powerpoint
        /// </summary>
        public const string PowerPoint = "PowerPoint";
        /// <summary>
        /// The ms project
        /// </summary>
        public const string Project = "Project";
        /// <summary>
        /// The ms publisher
        /// </summary>
        public const string Publisher = "Publisher";
        /// <summary>
        /// The ms visio
        /// </summary>
        public const string Visio = "Visio";
        /// <summary>
        /// The ms word
        /// </summary>
        public const string Word = "Word";
        /// <summary>
        /// The unknown
        /// </summary>
        public const string Unknown = "UNKNOWN";

        /// <summary>
        /// The undefined
        /// </summary>
        public const string Undefined = null;
    }
}

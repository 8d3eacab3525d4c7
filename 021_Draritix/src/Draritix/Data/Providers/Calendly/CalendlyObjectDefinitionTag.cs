namespace Draritix.Data.Providers.Calendly
{
    /// <summary>
    /// Definition for a Calendly object, including whether server paging is supported.
    /// </summary>
    public class CalendlyObjectDefinitionTag
    {
        /// <summary>
        /// Whether or not the object supports server paging.
        /// </summary>
        public bool SupportsPaging { get; set; } = false;
    }
}

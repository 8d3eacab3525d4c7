namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Helper for SQL explain plans.
    /// </summary>
    public interface DrabeDexExplainPlanHelper
    {
        /// <summary>
        /// Initializes the helper with the document.
        /// </summary>
        /// <param name="document">Document to operate on.</param>
        void Initialize(QueryToolDocumentViewModel document);
    }
}

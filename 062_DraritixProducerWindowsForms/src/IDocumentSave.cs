namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interfaces a document to save.
    /// </summary>
    public interface IDocumentSave
    {
        /// <summary>
        /// Set the document to save.
        /// </summary>
        /// <param name="document">Document with meta information and content.</param>
        void SetDataSource(DocumentToSave document);
    }
}

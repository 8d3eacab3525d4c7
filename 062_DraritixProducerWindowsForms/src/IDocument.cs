namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A document can be (de)activated and receives an initialization handler.
    /// </summary>
    public interface IDocument
    {
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize(IDocumentManager documentManager);

        /// <remarks>
        /// Activates this instance.
        /// </remarks>
        void Activate();

        /// <remarks>
        /// Deactivates this instance.
        /// </remarks>
        bool Deactivate();
    }
}

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Enum Edit
    /// </summary>
    public enum Edit
    {
        /// <summary>
        /// The delete right
        /// </summary>
        DeleteRight,
        /// <summary>
        /// The delete left
        /// </summary>
        DeleteLeft,
        /// <summary>
        /// The insert down
        /// </summary>
        InsertDown,
        /// <summary>
        /// The insert up
        /// </summary>
        InsertUp,
        /// <summary>
        /// The copy
        /// </summary>
        Copy,
        /// <summary>
        /// The replace
        /// </summary>
        Replace
    }
}

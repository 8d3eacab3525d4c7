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
        Replace,

        /// <summary>
        /// No change
        /// </summary>
        None,

        /// <summary>
        /// The unchanged
        /// </summary>
        Unchanged,

        /// <summary>
        /// The new, only in the actual
        /// </summary>
        New,

        /// <summary>
        /// The updated
        /// </summary>
        Updated,

        /// <summary>
        /// The added at another location
        /// </summary>
        AddedAtOtherLocation,

        /// <summary>
        /// The delete, only in the original
        /// </summary>
        Delete,

        /// <summary>
        /// The insert
        /// </summary>
        Insert,

        /// <summary>
        /// The skip, in both
        /// </summary>
        Skip,

        /// <summary>
        /// No change, as the tree compare names it
        /// </summary>
        Nothing = None
    }
}

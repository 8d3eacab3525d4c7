namespace Discretion2
{
    /// <summary>
    /// Class holding a remote division's definition.
    /// </summary>
    class DivisionRecord
    {
        /// <summary>
        /// Identifier.
        /// </summary>
        public string Identifier { get; set; }
        /// <summary>
        /// Label.
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// Description.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Notes.
        /// </summary>
        public string Notes { get; set; }
        /// <summary>
        /// Reference.
        /// </summary>
        public string Reference { get; set; }
        /// <summary>
        /// Size.
        /// </summary>
        public long Size { get; set; }
        /// <summary>
        /// First position.
        /// </summary>
        public int? FirstPosition { get; set; }
        /// <summary>
        /// Last position.
        /// </summary>
        public int? LastPosition { get; set; }
        /// <summary>
        /// Indication this one is enabled.
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Indication this one is visible.
        /// </summary>
        public bool IsVisible { get; set; }
        /// <summary>
        /// Minimum value.
        /// </summary>
        public int? MinValue { get; set; }
        /// <summary>
        /// Maximum value.
        /// </summary>
        public int? MaxValue { get; set; }
    }
}

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A combo box item.
    /// </summary>
    public class ComboBoxItem
    {
        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label { get; set; }
        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public object Tag { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxItem"/> class.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="tag">The tag.</param>
        public ComboBoxItem(string label, object tag = null)
        {
            Label = label;
            Tag = tag;
        }
    }
}

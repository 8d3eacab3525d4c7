namespace Draritix.Producer {
    using Draritix.Basics;
    using Draritix.Data;

    /// <summary>
    /// A chip in the attribute chooser: one category with how many attributes it holds.
    /// </summary>
    public class AttributeCategoryChipViewModel
    : AsyncNotifyObject {

        /// <summary>
        /// A chip for a category.
        /// </summary>
        /// <param name="category">Category, or <c>null</c> for <i>All</i>.</param>
        /// <param name="label">Label.</param>
        /// <param name="count">Number of attributes in that category.</param>
        /// <param name="forSupport"><i>true</i> if the category is meant for support only.</param>
        public AttributeCategoryChipViewModel(
            ProviderAttributeCategory? category,
            string label,
            int count,
            bool forSupport
            ) {
            // The category stays null for the All chip; Matches skips chips with a null category,
            // so checking All never narrows the list.
            Category     = category;
            Label        = label;
            Count        = count;
            ForSupport   = forSupport;
        }

        /// <summary>
        /// Category. <c>null</c> for <i>All</i>.
        /// </summary>
        public ProviderAttributeCategory? Category { get; }

        /// <summary>
        /// Label shown on the chip.
        /// </summary>
        public string Label { get; }

        /// <summary>
        /// Number of attributes in this category.
        /// </summary>
        public int Count { get; }

        /// <summary>
        /// <i>true</i> if the category is meant for support/diagnostics only.
        /// </summary>
        public bool ForSupport { get; }

        /// <summary>
        /// <i>true</i> if the chip is checked; otherwise, <i>false</i>.
        /// </summary>
        public bool IsChecked
        {
            // Unset, this reads as false, so every chip starts unchecked and the filter shows all
            // categories.
            get => GetValue<bool>(propertyName: nameof(IsChecked));
            set => SetValue<bool>(
                    value
                ,   propertyName: nameof(IsChecked)
                );
        }

        /// <inheritdoc/>
        public override string ToString() {
            // With a label "Network" and a count of 3, this gives "Network (3)".
            return $"{Label} ({Count})";
        }
    }
}

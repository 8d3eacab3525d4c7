namespace Draritix.Producer.Windows.Forms
{
    using System.Windows;

    using Draritix.Data;

    /// <summary>
    /// One chip of the attribute category filter: a provider attribute category, its label as shown
    /// on the chip, how many attributes of the connection it contains, and whether the chip is
    /// selected.
    /// </summary>
    public class AttributeCategoryChipViewModel
        : AsyncDependencyObject
    {
        /// <summary>
        /// No default is given, so a chip starts unchecked and the filter starts unrestricted.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(
                "IsChecked",
                typeof(bool),
                typeof(AttributeCategoryChipViewModel));

        private readonly ProviderAttributeCategory category;

        private readonly string label;

        private readonly int count;

        private readonly bool forSupport;

        public AttributeCategoryChipViewModel(
            ProviderAttributeCategory category,
            string label,
            int count,
            bool forSupport)
        {
            this.category = category;
            // The label already contains the count, formatted by the caller; Count is kept apart
            // for ToString and any binding that needs the number.
            this.label = label;
            this.count = count;
            this.forSupport = forSupport;
        }

        /// <summary>
        /// The provider category the chip filters on; <c>null</c> for the 'All' chip.
        /// </summary>
        public ProviderAttributeCategory Category => category;

        /// <summary>
        /// The label of the chip, including the number of attributes in the connection.
        /// </summary>
        public string Label => label;

        public int Count => count;

        /// <summary>
        /// Whether the chip collects the attributes a support person typically needs, for example
        /// the category flagged with <see cref="ProviderAttributeCategory.CollapseOnLogOn"/>.
        /// </summary>
        public bool ForSupport => forSupport;

        public bool IsChecked
        {
            get => GetValue<bool>(IsCheckedProperty);

            set => SetValue(
                IsCheckedProperty,
                value);
        }

        /// <summary>
        /// The label and count of the chip as shown in the debugger.
        /// </summary>
        public override string ToString()
            => $"{Label} ({Count})";
    }

}

namespace Draritix.Producer.Windows.Forms
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using Draritix.Basics;
    using Draritix.Data;

    /// <summary>
    /// A window to choose and fill in the attributes of a provider connection.
    /// </summary>
    /// <remarks>
    /// The window holds all attributes of the connection in one list, filterable on text, category
    /// chips and whether a value was set.
    /// </remarks>
    public partial class ProviderAttributeChooserWindow
        : ApplicationWindowBase<ProviderAttributeChooserViewModel>
    {
        public ProviderAttributeChooserWindow(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ProviderAttributeChooserViewModel model)
            : base(
                owner,
                executionOptions,
                model)
        {
            if (model is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenpac002",
                    "Model missing.");
            }

            InitializeComponent();

            Name = "WPF_Provider_Attribute_Chooser";
        }

        protected override void OnClosed(
            EventArgs e)
        {
            // Unsubscribing on close releases the rows' references to the view model; the model
            // may be absent, hence the null check.
            Model?.DetachFromRows();

            base.OnClosed(e);
        }

        /// <summary>
        /// Chip check state is not a filter criterion with its own change callback, so the view is
        /// refreshed here on every toggle.
        /// </summary>
        private void OnFilterChipToggled(
            object sender,
            RoutedEventArgs e)
            => Model?.RefreshFilter();
    }

}

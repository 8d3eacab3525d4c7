/*
 * Code-behind for the connection string editing window: it binds the window to the given view
 * model, takes the title and icon from that view model's platform, and closes the window on the
 * close command.
 */
namespace Draritix.Producer.Windows.Forms
{
    using global::System;
    using global::System.Windows;
    using global::System.Windows.Input;
    using global::System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ConnectionStringEditWindow.xaml
    /// </summary>
    public partial class ConnectionStringEditWindow : ApplicationWindowBase
    {
        public ConnectionStringEditWindow(ConnectionStringEditViewModel viewModel = null)
        {
            InitializeComponent();

            // The same instance serves both as the binding source and as the private reference
            // used below.
            DataContext = ViewModel = viewModel;

            // With no view model, which is the default parameter value, the window keeps the title
            // and icon set in its markup.
            if (this.ViewModel != null)
            {
                // The platform name fills the {0} slot of the translated title text.
                this.Title = String.Format(Producer.Data.DataContext.Current.Translations.fenladex_define_props_of_service_0, this.ViewModel.PlatformItem.Name);
                this.Icon = this.ViewModel.PlatformItem.Icon;
            }
        }

        private ConnectionStringEditViewModel ViewModel
        {
            get;
            set;
        }

        private void Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void Close_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Closing is always allowed.
            e.CanExecute = true;
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }
    }
}

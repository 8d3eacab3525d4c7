using System.Windows;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    ///   Window that discovers available data sources.
    /// </summary>
    public partial class AutoDiscoverWindow : ApplicationWindowBase, IApplicationHelper
    {
        public AutoDiscoverWindow()
        {
            InitializeComponent();

            var viewModel =
              new AutoDiscoverViewModel(
                this,
                UtilityBase.Current.UsedSettingsFileName ?? UtilityBase.Current.DraritixDefaultSettingsFile);

            DataContext = ViewModel = viewModel;
        }

        private AutoDiscoverViewModel ViewModel { get; set; }

        /// <summary>
        ///   Starts the discovery when the window is loaded.
        /// </summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e">Event arguments.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.Run();
        }

        /// <summary>
        ///   Shows the connection string edit window.
        /// </summary>
        /// <param name="platformItem">Platform to use.</param>
        /// <param name="connectionItem">Connection item with connectionstring of interest.</param>
        public void ShowConnectionStringWindow(PlatformItem platformItem, ConnectionItem connectionItem)
        {
            var viewModel = new ConnectionStringEditViewModel(platformItem, connectionItem);
            var connectionStringEditWindow = new ConnectionStringEditWindow(viewModel);
            connectionStringEditWindow.Show();
        }
    }
}

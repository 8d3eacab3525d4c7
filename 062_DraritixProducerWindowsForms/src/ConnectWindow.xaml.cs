/*
 * Hosts the connection dialog: a view model passed to the constructor becomes the binding source,
 * receives a command through which it can close the window with a result, and is told which tree
 * node the user picked as the current connection. Cancel closes the window directly, without going
 * through that command.
 */
namespace Draritix.Producer.Windows.Forms
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Draritix.Data;

    /// <summary>
    /// Interaction logic for ConnectWindow.xaml
    /// </summary>
    public partial class ConnectWindow : ApplicationWindowBase
    {
        private RelayCommand closeCommand;


        /// <summary>
        /// Default constructor
        /// </summary>
        public ConnectWindow()
        {
            InitializeComponent();

            DataContext = Model;
        }

        /// <summary>
        /// Constructor dependency injection
        /// </summary>
        /// <param name="model">Model whose data must be shown/changed in the window</param>
        public ConnectWindow(ConnectViewModel model)
        {
            // The model is stored before the null check, and DataContext is set before
            // InitializeComponent so the XAML bindings find the model when they are created.
            Model = model;
            if (Model == null)
                throw new ArgumentNullException("model");
            model.CloseCommand = CloseCommand;

            DataContext = Model;

            InitializeComponent();
        }

        /// <summary>
        /// Close action command that gets triggered by the ViewModel.
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                if (closeCommand == null)
                    closeCommand = new RelayCommand(o => { DialogResult = (o as bool?).GetValueOrDefault(); Close(); });

                return closeCommand;
            }
        }

        private ConnectViewModel Model
        {
            get; set;
        }

        protected override void OnLoaded(RoutedEventArgs e)
        {
            var dummy = this.SetFocusOnFirstInputElement<TextBox>();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            Model.CurrentConnection = e.NewValue as SerializableConnection;
        }
    }
}

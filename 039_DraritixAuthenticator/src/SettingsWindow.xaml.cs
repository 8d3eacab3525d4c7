/*
 * Opens the settings dialog, either with a bare settings model built from the application
 * integration or with a model the caller has prepared, which the base window receives before the
 * XAML loads.
 */
using System.Windows;
using Draritix.Basics;

namespace Draritix.Authenticator
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml.
    /// </summary>
    public partial class SettingsWindow
    {
        public SettingsWindow(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IApplicationIntegration app)
            : this(owner, executionOptions, new SettingsViewModel(owner, executionOptions, app))
        {

        }

        public SettingsWindow(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SettingsViewModel model)
            : base(owner, executionOptions, model)
        {
            // Runs after the base constructor has set DataContext and the helper, so XAML bindings
            // find the model.
            InitializeComponent();
        }
    }
}

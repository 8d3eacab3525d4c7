/*
 * A window that shows one account export model, built through the ribbon window base, and passes
 * hyperlink clicks on to that model.
 */
using ControlzEx.Themes;
using Fluent;
using System.Windows;
using Draritix.Basics;
using Draritix.Authenticator;
using Draritix.Data;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Draritix.Authenticator
{
    /// <summary>
    /// Interaction logic for AccountExportWindow.xaml
    /// </summary>
    public partial class AccountExportWindow : RibbonWindowBase<AccountExportViewModel>
    {
        public AccountExportWindow(GlobalState owner, ExecutionOptions executionOptions, AccountExportViewModel model) : base(owner, executionOptions, model)
        {
            this.InitializeComponent();
        }

        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The event's own URI is not read; the model opens its stored Url, and nothing happens
            // while Model is null.
            Model?.OpenUrlInBrowser();
        }
    }
}

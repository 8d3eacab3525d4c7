/*
 * Shows the model's documents in a themed data grid. On a double-click it hands the selected
 * document and the model's provider to the model's open callback, then closes. If the callback
 * throws, the window stays open and the exception goes to the shared error handler.
 */
#nullable enable
using Infragistics.Windows.DataPresenter;
using Draritix.Basics;
using System;
using System.Windows;
using System.Windows.Input;
using Draritix.Data.Providers.ExactOnline;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interaction logic for ExactOnlineDocumentsWindow.xaml
    /// </summary>
    public partial class ExactOnlineDocumentsWindow : ApplicationWindowBase<ExactOnlineDocumentsViewModel>
    {
        public ExactOnlineDocumentsWindow(GlobalState owner, ExecutionOptions executionOptions, ExactOnlineDocumentsViewModel model): base(owner, executionOptions, model)
        {
            this.InitializeComponent();

            ThemeBootstrap.ApplyToDataPresenter(dataGrid);
            this.Name = "WPF_Exact_Online_Documents";
        }

        private void dataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // If OpenAction is null the window still closes; the selection arrives as null
                // when nothing is selected or the item is not an EolDmsDocument.
                this.Model.OpenAction?.Invoke(
                    this.owner, this.executionOptions,
                    this.Model.Provider,
                    this.dataGrid.SelectedDataItem as EolDmsDocument);

                this.Close();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.owner, this.executionOptions, default, ex);
            }
        }
    }
}

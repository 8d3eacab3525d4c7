/*
 * A start document window that records the user's choice: checking a radio button stores its bound
 * action as the selected action of the group shown in the tab control.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draritix.Producer.Windows.Forms
{
  public partial class StartDocumentWindow : ApplicationWindowBase<StartDocumentViewModel>
  {
    public StartDocumentWindow(GlobalState owner, ExecutionOptions executionOptions, StartDocumentViewModel model)
        : base(owner, executionOptions, model) {
      InitializeComponent();

      this.Name = "WPF_Start_Document";
    }

    /// <summary>
    /// Does nothing when the sender is not a radio button or no group is selected. A data context
    /// that is not an action fails the cast, and the exception is reported, not rethrown.
    /// </summary>
    private void actionRadioButton_Checked(object sender, RoutedEventArgs e) {
      try {
        RadioButton rb = sender as RadioButton;

        if (rb != null) {
          var selectedGroup = groupTabControl.SelectedItem as StartDocumentGroup;

          if (selectedGroup != null) {
            var item = (StartDocumentAction)rb.DataContext;
            selectedGroup.SelectedAction = item;
          }
        }
      }
      catch (Exception exception) {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }
    }
  }
}

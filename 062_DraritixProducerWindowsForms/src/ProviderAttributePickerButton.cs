/*
 * A WPF button lets the user pick the value of the provider attribute bound as its DataContext.
 * When the DataContext changes, it sets a tooltip and automation name that match the attribute's
 * value kind. On click, directory and file kinds open a single-choice system dialog, and list
 * kinds open the directory-list editor window. A chosen value is written back to the wrapper only
 * when its dialog is confirmed.
 */
using System;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Forms;
using Microsoft.Win32;
using Draritix.Basics;
using Draritix.Data;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

// ReSharper disable once CheckNamespace
namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Supports specifying a value from a 'picker button'.
  /// </summary>
  public class ProviderAttributePickerButton : System.Windows.Controls.Button
  {
    /// <summary>
    /// These static fields are shared by all buttons and created once when the type is initialized.
    /// Handlers and pickers use them for messages, logging and dialogs.
    /// </summary>
    private static readonly GlobalState owner = GlobalState.ForAuto();
    private static readonly ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);
    
    /// <summary>
    /// Default constructor.
    /// </summary>
    public ProviderAttributePickerButton()
    {
      // Both handlers return at once unless the DataContext is a ProviderAttributeWrapper.
      this.Click += HandleClick;
      this.DataContextChanged += HandleDataContextChanged;
    }
    
    private void HandleDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
    {
      if (!(this.DataContext is ProviderAttributeWrapper wrapper))
      {
        return;
      }

      string tooltipFormat;
      
      switch (wrapper.ValueKind)
      {
        case ProviderAttributeValueKind.Directory:
          tooltipFormat = TranslationsManual.Untranslated(owner, executionOptions, "fenladex_dde_pick_folder_par1", "Choose a folder for {0}");
          break;
        case ProviderAttributeValueKind.File:
          tooltipFormat = TranslationsManual.Untranslated(owner, executionOptions, "fenladex_dde_pick_file_par1", "Choose a file for {0}");
          break;
        case ProviderAttributeValueKind.FileList:
          tooltipFormat = TranslationsManual.Untranslated(owner, executionOptions, "fenladex_dde_edit_files_par1", "Edit the files of {0}");
          break;
        // The default branch covers DirectoryList and any other kind, so those get the folder-list
        // wording.
        default:
          tooltipFormat = TranslationsManual.Untranslated(owner, executionOptions, "fenladex_dde_edit_folders_par1", "Edit the folders of {0}");
          break;
      }

      // The wrapper label fills the {0} placeholder, and the same text becomes both the tooltip
      // and the accessibility name.
      string tooltip = StringifyFormat.FormatSafe(tooltipFormat, wrapper.Label);
      
      AutomationProperties.SetName(this, tooltip);
      this.ToolTip = tooltip;
    }
    
    private void HandleClick(object sender, System.Windows.RoutedEventArgs e)
    {
      if (!(this.DataContext is ProviderAttributeWrapper wrapper))
      {
        return;
      }
      
      try
      {
        switch (wrapper.ValueKind)
        {
          case ProviderAttributeValueKind.Directory:
            PickLocalDirectoryValue(wrapper);
            break;
          case ProviderAttributeValueKind.File:
            PickLocalFileValue(wrapper);
            break;
          case ProviderAttributeValueKind.DirectoryList:
          case ProviderAttributeValueKind.FileList:
            EditLocalFilesMultiple(wrapper);
            break;
          // Any kind not listed above has no picker. The exception thrown here goes to the catch
          // below and is reported to the user.
          default:
            throw new DraritixSystemException(owner, executionOptions, "itgenpwr003",
              $"The attribute '{wrapper.Code}' has value kind '{wrapper.ValueKind}', for which there is no picker.");
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex
          , false, null, true, null
          , LoggingLevel.Error, null, null);
      }
    }
    
    private static void PickLocalDirectoryValue(ProviderAttributeWrapper wrapper)
    {
      // The WinForms folder dialog is used here, preselected with the current value when it is a
      // string, otherwise empty.
      FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog { Description = wrapper.Label };
      folderBrowserDialog.SelectedPath = wrapper.Value as string ?? String.Empty;
      folderBrowserDialog.ShowNewFolderButton = true;

      using (folderBrowserDialog)
      {
        // Show the dialog and get result.
        if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
        {
          wrapper.Value = folderBrowserDialog.SelectedPath;
        }
      }
    }
    
    private static void PickLocalFileValue(ProviderAttributeWrapper wrapper)
    {
      OpenFileDialog folderBrowserDialog = new OpenFileDialog();

      folderBrowserDialog.Title = wrapper.Label;
      folderBrowserDialog.FileName = wrapper.Value as string ?? String.Empty;
      // Turning off the existence check lets the user enter the name of a file that does not exist
      // yet.
      folderBrowserDialog.CheckFileExists = false;
      folderBrowserDialog.Multiselect = false;
      
      // Show the dialog and get result.
      if (folderBrowserDialog.ShowDialog().GetValueOrDefault())
      {
        wrapper.Value = folderBrowserDialog.FileName;
      }
    }

    private void EditLocalFilesMultiple(ProviderAttributeWrapper wrapper)
    {
      // This local owner hides the static one and ties the editor to the window that contains this
      // button.
      GlobalState owner = GlobalState.ForWpf(System.Windows.Window.GetWindow(this), "ProviderAttributePickerButton");

      // The last argument is true only for FileList, so DirectoryList opens the editor in folder
      // mode.
      DirectoryListEditorViewModel model = new DirectoryListEditorViewModel(owner, executionOptions
        , wrapper.Label, wrapper.ToolTip, wrapper.Value as string
        , wrapper.ValueKind == ProviderAttributeValueKind.FileList
        );

      DirectoryListEditorWindow editor = new DirectoryListEditorWindow(owner, executionOptions, model);

      // The wrapper value is replaced with the editor's combined value only when the dialog result
      // is true.
      if (editor.ShowDialog(owner, executionOptions).GetValueOrDefault())
      {
        wrapper.Value = model.GetValue(owner, executionOptions);
      }
    }
  }
}

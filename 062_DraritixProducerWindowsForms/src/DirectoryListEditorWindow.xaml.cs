/*
 * Hosts the directory list editor view model in a window, rejects a null model and keeps privacy
 * mode off for the window.
 */
using System.Windows.Controls;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Window for editing a folder or file list for data dictionary elements.
/// </summary>
public partial class DirectoryListEditorWindow : ApplicationWindowBase<DirectoryListEditorViewModel>
{
  public DirectoryListEditorWindow(
    GlobalState owner, ExecutionOptions executionOptions,
    DirectoryListEditorViewModel model)
    : base(owner, executionOptions, model)
  {
    // The null check comes after the base constructor call, so the base receives the model before
    // it is rejected.
    if (model == null)
      throw new DraritixSystemException(
        owner, executionOptions, "itgenpwr004", "Model missing."
      );

    InitializeComponent();

    Name = "WPF_Directory_List_Editor";
  }

  protected override bool GetEnablePrivacyMode(GlobalState owner, ExecutionOptions executionOptions)
  {
    return false;
  }
}

using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

using Draritix.Basics;
using Draritix.Producer.Data;


namespace Draritix.Producer.Windows.Forms;

/// <summary>
///   WPF user messages, as a separate window of the user interface.
/// </summary>
public partial class UserMessagesWindow
  : ApplicationWindowBase<UserMessagesViewModel>
{
  /// <summary>
  ///   Instantiates a user messages window instance.
  /// </summary>
  /// <param name="parentOwner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="model">View model to use for the display.</param>
  public UserMessagesWindow(GlobalState parentOwner, ExecutionOptions executionOptions, UserMessagesViewModel model)
    : base(parentOwner, executionOptions, model)
  {
    InitializeComponent();

    // The name sets the window's identity apart from other application windows.
    Name = "WPF_User_Messages";
  }

  /// <summary>
  ///   Whether we have a connection active (hence logged in).
  /// </summary>
  private bool isIsLoggedOn => Producer.Data.DataContext.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions).IsLoggedOn;

  /// <summary>
  /// Privacy mode is enabled only while a connection is logged on, and then only if the base class
  /// also enables it.
  /// </summary>
  protected override bool GetEnablePrivacyMode(GlobalState owner, ExecutionOptions executionOptions)
  {
    return isIsLoggedOn && base.GetEnablePrivacyMode(owner, executionOptions);
  }
}

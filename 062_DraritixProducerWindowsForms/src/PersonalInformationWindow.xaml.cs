using System;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Presents the window which to enter personal information.
  /// </summary>
  public partial class PersonalInformationWindow : ApplicationWindowBase<PersonalInformationViewModel>
  {
    private RelayCommand _skipCommand;

    /// <summary>
    /// Default constructor.
    /// </summary>
    /// <param name="owner">Current state.</param>
    /// <param name="executionOptions">Options.</param>
    public PersonalInformationWindow(GlobalState owner, ExecutionOptions executionOptions)
      : base(owner, executionOptions, null)
    {
      // The parameterless path never assigns SkipCommand, so a view built this way gets no skip
      // action.
      this.InitializeComponent();
      
      this.Name = "WPF_Personal_Information";
    }

    /// <summary>
    /// Constructor expecting a model.
    /// </summary>
    /// <param name="owner">Current state.</param>
    /// <param name="executionOptions">Options.</param>
    /// <param name="model">Model to present.</param>
    public PersonalInformationWindow(GlobalState owner, ExecutionOptions executionOptions
      , PersonalInformationViewModel model)
      : base(owner, executionOptions, model)
    {
      // The model is checked here, after the base constructor has already received it.
      if (model == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenpiw001", "Model missing.");
      }

      // Assigned before InitializeComponent, so bindings made while the window loads already see
      // the skip command.
      this.Model.SkipCommand = this.SkipCommand;
      
      this.InitializeComponent();
    }

    /// <summary>
    /// Invoked upon closing. Override to perform clean up actions.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected override void OnClosed(System.EventArgs e)
    {
      // SkipCommand is cleared after the base close, so the model no longer holds a command bound
      // to this closed window.
      base.OnClosed(e);

      if (this.Model != null)
      {
        this.Model.SkipCommand = null;
      }
    }

    /// <summary> 
    /// Gets the command which is invoked when the user wishes to skip personal information entry.
    /// </summary> 
    public RelayCommand SkipCommand
    {
      get
      {
        if (_skipCommand == null)
        {
          _skipCommand = new RelayCommand(SkipCommand_Execute);
        }

        return _skipCommand;
      }
    }

    /// <summary>
    /// Invoked by the user when the personal information entry is skipped.
    /// </summary>
    private void SkipCommand_Execute(object model)
    {
      // No save, no error.
      
      Exception cancelException = new DraritixSystemException(owner, executionOptions, "itgenpil001", "User skipped the 'Stay Informed - Step 2' window.");
      
      // Skipping is reported at information level only, which keeps it apart from real errors;
      // nothing is saved.
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, cancelException
        , false, null, false, null
        , LoggingLevel.Info, null, null);

      // The window closes directly, bypassing the model's OnRequestClose.
      base.Close();
    }

    /// <summary>
    /// Gets an indication if the escape key is disabled.
    /// </summary>
    protected override bool DisableEscapeKey => true;

    /// <summary>
    /// Returns an indication if privacy mode is enabled.
    /// </summary>
    /// <param name="owner">Current state.</param>
    /// <param name="executionOptions">Options.</param>
    /// <returns>True when the privacy mode is enabled.</returns>
    protected override bool GetEnablePrivacyMode(GlobalState owner, ExecutionOptions executionOptions) => false;
  }
}

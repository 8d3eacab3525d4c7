using System;
using Draritix.Basics;
using Draritix.Data.Interfaces.ExtensionMethods;
namespace Draritix.Producer.Windows.Forms
{

    #region Construction

    /// <summary>
    /// Interaction logic for StayInformedWindow.xaml.
    /// </summary>
    public partial class StayInformedWindow 
      : ApplicationWindowBase<StayInformedViewModel>
    {

        /// Initializes a new instance of the <see cref="StayInformedWindow"/> class.
        public StayInformedWindow(GlobalState owner, ExecutionOptions executionOptions)
          : base(owner, executionOptions, null)
        {
            this.InitializeComponent();

            // And set the name as it was set in the X/T from the XAML.
            this.Name   = "WPF_Stay_Informed";
     
            return;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StayInformedWindow"/> class.
        /// </summary>
        /// <param name="model">The view model.</param>
        public StayInformedWindow(GlobalState owner, ExecutionOptions executionOptions, StayInformedViewModel model)
          : base(owner, executionOptions, model)
        {
            // Comes after the base constructor has already used the model, so a null model fails
            // there before reaching this check.
            if (model == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensiw002", "Model missing.");
            }

            this.InitializeComponent();

            return;
        }

        /// <summary>
        /// Raises the System.Windows.Window.Closed event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        #endregion

        #region Relay Command - Close

        private RelayCommand closeCommand;

        /// <summary>
        /// Gets the CloseCommand.
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                if (closeCommand != null)
                {
                    return closeCommand;
                }

                return closeCommand = new RelayCommand(this.HandleCloseCommand, null);
            }
        }

        /// Event handler for CloseCommand.
        private void HandleCloseCommand(object _)
        {
            // Closing without saving is logged as a warning, shown as an exception, so it appears
            // in the error reporting.
            DraritixSystemException exception = new DraritixSystemException(owner, executionOptions, "itgensiw001", "User closed 'StayInformedWindow'.");
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false, null, false, null, LoggingLevel.Warning);

            this.Close();
        }

        #endregion

        #region Focus Management

        /// <summary>
        /// Escape does nothing here; the dialog closes only through save or the Close button.
        /// </summary>
        protected override bool DisableEscapeKey => true;

        #endregion

        /// <summary>
        /// Privacy mode is always off for this dialog, whatever the user setting is.
        /// </summary>
        protected override bool GetEnablePrivacyMode(GlobalState owner, ExecutionOptions executionOptions)
        {
            return false;
        }
    }

}

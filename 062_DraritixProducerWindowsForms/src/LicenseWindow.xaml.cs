/*
 * A WPF window that displays license information and lets the user drop files onto a grid to load
 * a license through its LicenseViewModel. One constructor passes no model to the base, and the
 * other requires one and moves focus to the close button. On closing, the model decides the
 * DialogResult. Each event handler catches its exceptions and passes them to
 * ApplicationErrorHelper instead of letting them propagate.
 */
using System;
using Draritix.Basics;
namespace Draritix.Producer.Windows.Forms
{
    public partial class LicenseWindow : ApplicationWindowBase<LicenseViewModel>
    {
        public LicenseWindow(GlobalState owner, ExecutionOptions executionOptions)
            : base(owner, executionOptions, null)
        {
            InitializeComponent();

            // Only this constructor assigns Name, and it passes a null model to the base.
            Name = "WPF_License";
        }

        public LicenseWindow(GlobalState owner, ExecutionOptions executionOptions, LicenseViewModel model)
            : base(owner, executionOptions, model)
        {
            // A null model is rejected before InitializeComponent, so the window is never built
            // without one.
            if (null == model)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenlww001", "Model missing.");
            }

            InitializeComponent();

            closeButton.Focus();
        }

        /// <summary>
        /// Privacy mode is turned off for this window whatever the arguments.
        /// </summary>
        protected override bool GetEnablePrivacyMode(GlobalState owner, ExecutionOptions executionOptions)
        {
            return false;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                base.OnClosing(e);

                var model = Model;

                // Model can be null when the first constructor was used; DialogResult is then left
                // unchanged.
                if (null != model)
                {
                    DialogResult = model.WantToContinueAfterClosing();
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        private void UniformGrid_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                // Only file-drop data gets the Copy effect; any other payload shows None, so the
                // user sees it will not be accepted.
                if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
                {
                    e.Effects = System.Windows.DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = System.Windows.DragDropEffects.None;
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        private void UniformGrid_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
                {
                    var filenames = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);

                    // All dropped paths are handed over as one array; errors raised while loading
                    // are caught below and reported.
                    Model.LoadLicenseFromFile(owner, executionOptions, filenames);
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }
    }
}

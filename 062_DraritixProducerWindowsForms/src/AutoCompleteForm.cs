/*
 * Hosts an AutoComplete control in a dialog and turns its two outcome events into a closed form
 * with DialogResult OK or Cancel, which a modal caller can read. The constructor builds the
 * control, makes its Ok button the accept button, subscribes both handlers, and takes the title
 * and icon from shared context. Escape closes the form directly. Exceptions in the constructor and
 * handlers go to the shared unexpected-exception handler instead of propagating.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Form with intelligent query building for the active connection.
    /// </summary>
    public class AutoCompleteForm : Form
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private AutoComplete autoComplete1;

        #endregion Fields

        #region Construction

        public AutoCompleteForm()
        {
            try
            {
                // This must run first, because autoComplete1 is created here; the AcceptButton
                // assignment and event subscriptions below would otherwise hit a null field.
                InitializeComponent();

                // Ok button is the accept button.
                //
                AcceptButton = autoComplete1.OkButton;

                // Add events.
                //
                autoComplete1.AutoCompleteCreated += autoComplete1_AutoCompleteCreated;
                autoComplete1.AutoCompleteCreationCancelled += autoComplete1_AutoCompleteCreationCancelled;

                Text = DataContext.Current.Translations.fenladex_studio_auto_complete;
                Icon = UtilityBase.Current.ApplicationIcon;
            }
            catch (Exception e)
            {
                UtilityBase.Current.HandleUnexpectedException(e);
            }
        }

        #endregion Construction

        #region Event handling

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Escape is intercepted before the default dialog-key handling and closes the form
            // without setting DialogResult; returning true marks the key as consumed, so base
            // processing is skipped.
            switch (keyData)
            {
                case Keys.Escape:
                    {
                        Close();

                        return true;
                    }
            }

            return base.ProcessDialogKey(keyData);
        }

        private void autoComplete1_AutoCompleteCreated(object sender, EventArgs e)
        {
            try
            {
                // DialogResult is set before Close so a modal caller sees OK; the cancel handler
                // below does the same with Cancel.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void autoComplete1_AutoCompleteCreationCancelled(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal, while base.Dispose runs
            // in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion Event handling

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            autoComplete1 = new AutoComplete();
            SuspendLayout();

            // autoCompleteControl1
            //
            autoComplete1.Location = new Point(2, 2);
            autoComplete1.Name = "autoCompleteControl1";
            autoComplete1.Size = new Size(652, 458);
            autoComplete1.TabIndex = 0;

            // AutoCompleteForm
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(656, 464);
            Controls.Add(autoComplete1);
            Name = "AutoCompleteForm";
            Text = "AutoCompleteForm";
            ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}

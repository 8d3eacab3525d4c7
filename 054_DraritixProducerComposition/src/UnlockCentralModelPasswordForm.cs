/*
 * Modal dialog that checks a typed password against the central model's unlock password before it
 * lets an OK close go through. The caller must call SetDataSource with the cache and model before
 * showing it. The designer wires okButton_Click to FormClosing, so the check runs on every close
 * attempt but tests only those whose DialogResult is OK. A match sets
 * ValidatedCentralModelPassword on the cache, and a mismatch shows a warning and cancels the close
 * so the user can try again.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Producer.Composition;

namespace Draritix.Producer.Composition
{
    /// <summary>
    /// Form to ask for unlocking the password for the central model.
    /// </summary>
    public partial class UnlockCentralModelPasswordForm : Form
    {
        private icn_models_v model;
        private ModelCache modelCache;

        /// <summary>
        /// Captions come from the current translations; any failure goes to the shared handler,
        /// leaving the designer's default texts in place.
        /// </summary>
        public UnlockCentralModelPasswordForm()
        {
            try
            {
                InitializeComponent();
                this.Icon = Utility.Current.ApplicationIcon;
                this.Text = DataContext.Current.Translations.fenladex_central_model_password_form;
                this.okButton.Text = DataContext.Current.Translations.fenladex_ok_button;
                this.cancelButton.Text = DataContext.Current.Translations.fenladex_cancel_button;
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, false, null, false);
            }
        }

        public void SetDataSource(ModelCache modelCache, icn_models_v model)
        {
            Debug.Assert(modelCache != null, "modelCache != null");
            Debug.Assert(model != null, "model != null");

            try
            {
                this.modelCache = modelCache;
                this.model = model;
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, false, null, false);
            }
        }

        private void okButton_Click(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Cancel, Escape or other close results skip the check and close the dialog.
                if (DialogResult == DialogResult.OK)
                {
                    if (model.mdl_password_unlock_central_model != passwordTextBox.Text)
                    {
                        DialogResult result = MessageBox.Show(DataContext.Current.Translations.fenladex_invalid_password_user_message, Utility.Current.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning); 
                    
                        // Cancelling the FormClosing event keeps the dialog open.
                        e.Cancel = true;
                    }
                    else
                    {
                        modelCache.ValidatedCentralModelPassword = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, false, null, false);
            }
        }
    }
}

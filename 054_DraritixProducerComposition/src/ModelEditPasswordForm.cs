/*
 * Shows a dialog that asks for a model's edit password before it may be edited. The caller must
 * pass the model cache and model to SetDataSource before the dialog can close with OK. On that
 * close, the FormClosing handler compares the typed text with the model's edit password. A match
 * sets ValidatedEditModePassword on the cache, while a mismatch shows an error and keeps the
 * dialog open. Exceptions go to Utility's handler and are not rethrown.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Composition
{
    public class ModelEditPasswordForm : Form
    {
        /// <summary>
        /// Source of the expected password; it must be set through SetDataSource before an OK close
        /// reads it.
        /// </summary>
        icn_models_v model;
        ModelCache modelCache;

        private IContainer components = null;
        private TextBox textBoxPassword;
        private HelpProvider helpProvider;
        private Button cancelButton;
        private Button okButton;
        private AdvancedLabel explanationLabel;

        public ModelEditPasswordForm()
        {
            try
            {
                InitializeComponent();

                // Runs after InitializeComponent so the icon and translated texts replace the
                // designer's default strings.
                Icon         = Utility.Current.ApplicationIcon;

                Text = Producer.Data.DataContext.Current.Translations.fenladex_model_edit_password_form;

                okButton.Text = Producer.Data.DataContext.Current.Translations.fenladex_ok_button;
                cancelButton.Text = Producer.Data.DataContext.Current.Translations.fenladex_cancel_button;
            }
            catch (Exception ex)
            {
                Boolean isRecommendedToContinue = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        public void SetDataSource(ModelCache modelCache, icn_models_v model)
        {
            // These asserts run only in debug builds; release builds store whatever is passed,
            // including null.
            Debug.Assert(!(modelCache == null));
            Debug.Assert(!(model == null));

            try
            {
                this.modelCache = modelCache;
                this.model = model;
            }
            catch (Exception ex)
            {
                Boolean isRecommendedToContinue = Utility.Current.HandleUnexpectedException(ex);
            }
        }


        private void ModelEditPasswordForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Any result other than Cancel triggers the check, for example the OK button,
                // which is also the AcceptButton for Enter.
                if (!(DialogResult == DialogResult.Cancel))
                {
                    // C# string inequality is an exact ordinal comparison, so case and trailing
                    // spaces must match.
                    if (model.mdl_password_edit_model != textBoxPassword.Text)
                    {
                        DialogResult res = MessageBox.Show(Producer.Data.DataContext.Current.Translations.fenladex_invalid_password_user_message, Utility.Current.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        // Cancelling the close keeps the dialog open for another attempt, and the
                        // cache flag is left unchanged.
                        e.Cancel = true;
                    }
                    else
                    {
                        // Success is recorded on the shared cache rather than on the form, so it
                        // remains after the dialog is disposed.
                        modelCache.ValidatedEditModePassword = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Boolean isRecommendedToContinue = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.textBoxPassword = new TextBox();
            this.helpProvider = new HelpProvider();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.explanationLabel = new AdvancedLabel();
            AdvancedLabel passwordLabel = new AdvancedLabel();
            this.SuspendLayout();
            // 
            // passwordLabel
            // 
            passwordLabel.AutoSize = true;
            passwordLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            passwordLabel.Location = new Point(12, 48);
            passwordLabel.Name = "passwordLabel";
            passwordLabel.Size = new Size(56, 13);
            passwordLabel.TabIndex = 0;
            passwordLabel.Text = "Password:";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.textBoxPassword.Location = new Point(100, 45);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new Size(222, 20);
            this.textBoxPassword.TabIndex = 1;
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "help.chm";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(247, 80);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(166, 80);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // explanationLabel
            // 
            this.explanationLabel.Location = new Point(12, 9);
            this.explanationLabel.Name = "explanationLabel";
            this.explanationLabel.Size = new Size(310, 30);
            this.explanationLabel.TabIndex = 4;
            this.explanationLabel.Text = "Enter the password to edit this model.";
            // 
            // ModelEditPasswordForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(334, 115);
            this.Controls.Add(this.explanationLabel);
            this.Controls.Add(passwordLabel);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModelEditPasswordForm";
            this.Text = "ModelEditPasswordForm";
            this.FormClosing += new FormClosingEventHandler(this.ModelEditPasswordForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

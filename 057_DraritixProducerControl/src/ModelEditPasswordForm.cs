/*
 * Asks for a model's edit password. When the user confirms with OK, it compares the typed text
 * with the model's stored password after decrypting it. SetDataSource must supply the model and
 * cache before the form closes, because FormClosing reads both. A wrong entry keeps the form open
 * and waits longer after each miss, while a correct one marks the cache as validated for edit
 * mode.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Basics;

namespace Draritix.Producer.Control
{
    public class ModelEditPasswordForm : AdvancedForm
    {
        /// <summary>
        /// Model whose mdl_password_edit_model is decrypted and compared at closing; null until
        /// SetDataSource runs.
        /// </summary>
        private iea_models_v model;
        private ModelCache modelCache;

        private const string UseModelSecurityFunctionCode = "fenladex_control_use_model_security";
        /// <summary>
        /// Starting delay in milliseconds, doubled for each consecutive miss in FormClosing.
        /// </summary>
        private const int BaseDelayMilliseconds = 1000;

        /// <summary>
        /// Consecutive wrong entries in this form instance; sets the length of the exponential wait
        /// and returns to zero on success.
        /// </summary>
        private int failedAttempts;

        private System.ComponentModel.IContainer components = null;
        private Draritix.Producer.Windows.Forms.AdvancedTextBox passwordTextBox;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private Draritix.Producer.Windows.Forms.AdvancedLabel instructionsLabel;

        public ModelEditPasswordForm(GlobalState owner, ExecutionOptions executionOptions)
            : base(owner, executionOptions)
        {
            // The access check runs before any control is built, so an exception from it skips
            // InitializeComponent and the translated texts and goes to the error helper.
            try
            {
                ((UtilityBaseCore)Utility.Current).CheckFormFunctionAccess(owner, executionOptions, UseModelSecurityFunctionCode, false, null);

                this.InitializeComponent();

                this.Icon = WindowsUIHelper.GetApplicationVariantIcon(owner, executionOptions);

                this.Text = DataContext.Current.Translations.fenladex_model_edit_password_form;
                this.okButton.Text = DataContext.Current.Translations.fenladex_ok_button;
                this.cancelButton.Text = DataContext.Current.Translations.fenladex_cancel_button;
            }
            catch (Exception ex)
            {
                Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, iea_models_v model)
        {
            // Arguments are checked outside the try, so these exceptions reach the caller rather
            // than the error helper.
            if (modelCache == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmep001", "Model cache cannot be null.");
            }

            if (model == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmep002", "Model cannot be null.");
            }

            try
            {
                this.modelCache = modelCache;
                this.model = model;
            }
            catch (Exception ex)
            {
                Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        private void ModelEditPasswordForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Cancel, or closing the window, leaves DialogResult other than OK, so no check
                // runs and the close goes ahead.
                if (this.DialogResult == DialogResult.OK)
                {
                    if (Utility.Current.DecryptPassword(this.owner, this.executionOptions, this.model.mdl_password_edit_model) != this.passwordTextBox.Text)
                    {
                        this.failedAttempts++;

                        // Waits 1000 * 2^n ms on the calling thread: 2000 ms after the first miss,
                        // 4000 ms after the second, 8000 ms after the third.
                        System.Threading.Thread.Sleep((int)(BaseDelayMilliseconds * Math.Pow(2d, this.failedAttempts)));

                        GenericUIHelper.ReportMessage(this.owner, this.executionOptions, null, DataContext.Current.Translations.fenladex_invalid_password_user_message, null, null, MessageType.Error, "itgenmep003");

                        e.Cancel = true;
                    }
                    else
                    {
                        this.modelCache.ValidatedEditModePassword = true;
                        this.failedAttempts = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure here, including a null model or cache when SetDataSource was never
                // called, also keeps the form open.
                e.Cancel = true;
                Producer.ApplicationErrorHelper.HandleUnexpectedException(this.owner, this.executionOptions, null, ex);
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

        /// <summary>
        /// passwordTextBox masks input with the system password character, Enter and Escape trigger
        /// OK and Cancel through AcceptButton and CancelButton, and FormClosing is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.passwordTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.instructionsLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel passwordLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // passwordLabel
            // 
            passwordLabel.AutoSize = true;
            passwordLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            passwordLabel.Location = new System.Drawing.Point(6, 49);
            passwordLabel.Name = "passwordLabel";
            passwordLabel.Size = new System.Drawing.Size(130, 13);
            passwordLabel.TabIndex = 16;
            passwordLabel.Text = "{res:fenladex_password}";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.passwordTextBox.Location = new System.Drawing.Point(147, 46);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(264, 20);
            this.passwordTextBox.TabIndex = 17;
            this.passwordTextBox.UseSystemPasswordChar = true;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "PATH\\draritix producer.chm";
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(Draritix.Data.SerializableDatabase);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(321, 71);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(90, 23);
            this.cancelButton.TabIndex = 24;
            this.cancelButton.Text = "&Annuleren";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(225, 71);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(90, 23);
            this.okButton.TabIndex = 25;
            this.okButton.Text = "&OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // instructionsLabel
            // 
            this.instructionsLabel.Location = new System.Drawing.Point(6, 9);
            this.instructionsLabel.Name = "instructionsLabel";
            this.instructionsLabel.Size = new System.Drawing.Size(405, 30);
            this.instructionsLabel.TabIndex = 26;
            this.instructionsLabel.Text = "{res:fenladex_enter_model_password}";
            // 
            // ModelEditPasswordForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(416, 101);
            this.Controls.Add(this.instructionsLabel);
            this.Controls.Add(passwordLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModelEditPasswordForm";
            this.Text = "ModelEditPasswordForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModelEditPasswordForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

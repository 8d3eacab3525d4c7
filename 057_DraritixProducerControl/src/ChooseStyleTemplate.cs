/*
 * A dialog offers three style templates as radio buttons, with the first one preselected. OK maps
 * the checked button to an embedded style resource and a name, traces the choice, and passes both
 * to the application's style utility. The dialog closes whether or not applying succeeds. Cancel
 * only closes it, and both handlers report any exception through the application error helper
 * instead of letting it escape.
 */
using Draritix.Producer.Control.Properties;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using System;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Provides a dialog to choose and apply a style template.
    /// </summary>
    public class ChooseStyleTemplate
        :
        AdvancedForm
    {
        /// <summary>
        /// Creates a new instance of the style template dialog.
        /// </summary>
        /// <param name="parentOwner">The parent owner for tracing and timing.</param>
        /// <param name="executionOptions">The execution options instance for the executing statement.</param>
        public ChooseStyleTemplate(Basics.GlobalState parentOwner, Basics.ExecutionOptions executionOptions)
            :
            base(parentOwner, executionOptions)
        {
            // The designer layout must exist before the captions below overwrite its texts with
            // translated ones.
            InitializeComponent();

            Icon = WindowsUIHelper.GetApplicationVariantIcon(parentOwner, executionOptions);
            // The window title combines the application name and the translated apply-style
            // caption through the shared window name format.
            this.Text = Basics.StringifyFormat.FormatSafe(Resources.WindowNameFormat, ApplicationHelper.GetApplicationName(owner, executionOptions), DataContext.Current.Translations.fenladex_apply_style);

            instructionLabel.Text = DataContext.Current.Translations.fenladex_choose_the_style_to_apply;
            draritixStyleRadioButton.Text = DataContext.Current.Translations.fenladex_draritix_style;
            exactStyleRadioButton.Text = DataContext.Current.Translations.fenladex_exact_online_style;
            customStyleRadioButton.Text = DataContext.Current.Translations.fenladex_custom_style;

            // Preselecting a button means OK normally finds one checked. The radio buttons share
            // one panel, so only one can be checked at a time.
            draritixStyleRadioButton.Checked = true;
        }

        void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                byte[] data;
                string name;

                // Each branch pairs a resource byte array with the name passed to
                // ApplyStyleDefinition.
                if (draritixStyleRadioButton.Checked)
                {
                    Basics.DraritixTrace.WriteLine(owner, executionOptions, "Apply Draritix style.", "itgencse002");

                    data = Resources.Draritix_Style;
                    name = "Draritix";
                }
                else if (exactStyleRadioButton.Checked)
                {
                    Basics.DraritixTrace.WriteLine(owner, executionOptions, "Apply Exact Online style.", "itgencse003");

                    data=Resources.Exact_Online_Style;
                    name = "Exact Online";
                }
                else if (customStyleRadioButton.Checked)
                {
                    Basics.DraritixTrace.WriteLine(owner, executionOptions, "Apply custom style.", "itgencse004");

                    data = Resources.Custom_Style;
                    name = "Custom";
                }
                else
                {
                    // Reached only if no button is checked. The exception is caught below and
                    // reported, and the dialog stays open.
                    throw new Basics.DraritixSystemException(owner, executionOptions, "itgencse001", "No style selected to apply.");
                }

                // The finally block closes the dialog even when applying the style throws. That
                // exception still reaches the outer catch to be reported.
                try
                {
                    Utility.Current.ApplyStyleDefinition(owner, executionOptions, name, data);
                }
                finally
                {
                    Close();
                }
            }
            catch (Exception exception1)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception1);
            }
        }

        /// <summary>
        /// Closes the dialog without applying any style.
        /// </summary>
        void cancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception exception1)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception1);
            }
        }

        #region Disposing

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only when disposing explicitly, then lets the base
            // form release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.draritixStyleRadioButton = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.instructionLabel = new Windows.Forms.AdvancedLabel();
            this.exactStyleRadioButton = new System.Windows.Forms.RadioButton();
            this.customStyleRadioButton = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.okButton.Location = new System.Drawing.Point(3, 86);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(100, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(257, 86);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // draritixStyleRadioButton
            // 
            this.draritixStyleRadioButton.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.draritixStyleRadioButton, 2);
            this.draritixStyleRadioButton.Location = new System.Drawing.Point(3, 16);
            this.draritixStyleRadioButton.Name = "draritixStyleRadioButton";
            this.draritixStyleRadioButton.Size = new System.Drawing.Size(95, 17);
            this.draritixStyleRadioButton.TabIndex = 3;
            this.draritixStyleRadioButton.TabStop = true;
            this.draritixStyleRadioButton.Text = "Draritix Style";
            this.draritixStyleRadioButton.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.okButton, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.cancelButton, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.instructionLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.draritixStyleRadioButton, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.exactStyleRadioButton, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.customStyleRadioButton, 0, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(360, 112);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // instructionLabel
            // 
            this.instructionLabel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.instructionLabel, 2);
            this.instructionLabel.Location = new System.Drawing.Point(3, 0);
            this.instructionLabel.Name = "instructionLabel";
            this.instructionLabel.Size = new System.Drawing.Size(172, 13);
            this.instructionLabel.TabIndex = 3;
            this.instructionLabel.Text = "Choose the style you wish to apply.";
            // 
            // exactStyleRadioButton
            // 
            this.exactStyleRadioButton.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.exactStyleRadioButton, 2);
            this.exactStyleRadioButton.Location = new System.Drawing.Point(3, 39);
            this.exactStyleRadioButton.Name = "exactStyleRadioButton";
            this.exactStyleRadioButton.Size = new System.Drawing.Size(78, 17);
            this.exactStyleRadioButton.TabIndex = 4;
            this.exactStyleRadioButton.TabStop = true;
            this.exactStyleRadioButton.Text = "Exact Style";
            this.exactStyleRadioButton.UseVisualStyleBackColor = true;
            // 
            // customStyleRadioButton
            // 
            this.customStyleRadioButton.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.customStyleRadioButton, 2);
            this.customStyleRadioButton.Location = new System.Drawing.Point(3, 62);
            this.customStyleRadioButton.Name = "customStyleRadioButton";
            this.customStyleRadioButton.Size = new System.Drawing.Size(86, 17);
            this.customStyleRadioButton.TabIndex = 4;
            this.customStyleRadioButton.TabStop = true;
            this.customStyleRadioButton.Text = "Custom Style";
            this.customStyleRadioButton.UseVisualStyleBackColor = true;
            // 
            // ChooseStyleTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 136);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximumSize = new System.Drawing.Size(600, 250);
            this.MinimumSize = new System.Drawing.Size(400, 175);
            this.Name = "ChooseStyleTemplate";
            this.Text = "Choose Style Template";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.RadioButton draritixStyleRadioButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private AdvancedLabel instructionLabel;
        private System.Windows.Forms.RadioButton exactStyleRadioButton;
        private System.Windows.Forms.RadioButton customStyleRadioButton;

        #endregion
    }
}

/*
 * Collects a user's name, telephone, e-mail address and feedback text, posts them as a URL-encoded
 * form body over HTTP, and then shows the server's reply in a small modal dialog before closing.
 * The constructor replaces the designer's placeholder text with translated strings and disables
 * the send button. The two TextChanged handlers re-enable that button only once both the name and
 * the feedback text are non-empty. On send, the click handler can add environment details and the
 * latest logging entry, merges the form fields into the metrics dictionary from UtilityBase,
 * encodes everything as UTF-8 and posts it. Any exception while sending or building the reply
 * dialog goes to UtilityBase's unexpected-exception handler and leaves this form open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows.Forms;

using Draritix.Configuration;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Properties;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Form to gather feedback.
    /// </summary>
    public class FeedbackForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Designer component container; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Draritix.Windows.Forms.AdvancedLabel introduction_give_feedbackLabel;
        private Draritix.Windows.Forms.AdvancedLabel your_nameLabel;
        private System.Windows.Forms.TextBox your_nameTextBox;
        private Draritix.Windows.Forms.AdvancedLabel your_feedbackLabel;
        private System.Windows.Forms.RichTextBox your_feedbackRichTextBox;
        private Draritix.Windows.Forms.AdvancedCheckBox include_feedback_informationCheckBox;
        private Draritix.Windows.Forms.AdvancedLabel your_email_address_for_feedbackLabel;
        private System.Windows.Forms.TextBox your_email_address_for_feedbackTextBox;
        private Draritix.Windows.Forms.AdvancedButton send_to_draritixButton;
        private Draritix.Windows.Forms.AdvancedButton cancelButton;
        private System.Windows.Forms.PictureBox product_logoPictureBox;
        private Draritix.Windows.Forms.AdvancedLabel telephoneLabel;
        private System.Windows.Forms.TextBox telephoneTextBox;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FeedbackForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the controls only exist from that point, and
            // each assignment overwrites the designer's placeholder text.
            your_email_address_for_feedbackLabel.Text = DataContext.Current.Translations.fenladex_your_email_address_for_feedback;

            introduction_give_feedbackLabel.Text =
                DataContext.Current.Translations.fenladex_introduction_give_feedback;
            your_feedbackLabel.Text = DataContext.Current.Translations.fenladex_your_feedback;
            your_nameLabel.Text = DataContext.Current.Translations.fenladex_your_name;
            include_feedback_informationCheckBox.Text =
                DataContext.Current.Translations.fenladex_include_feedback_information;
            telephoneLabel.Text =
                DataContext.Current.Translations.fenladex_telephone_number;

            // Window title is the translated feedback title and the application name joined by " -
            // ".
            Text =
                String.Format(
                    "{0} - {1}",
                    DataContext.Current.Translations.fenladex_feedback_window_title,
                    UtilityBase.Current.ApplicationName);

            this.Icon = UtilityBase.Current.ApplicationIcon;
            // Replaces the designer's resource image with the logo supplied by UtilityBase.
            product_logoPictureBox.Image = UtilityBase.Current.ApplicationFeedbackLogo;
            send_to_draritixButton.Text = DataContext.Current.Translations.fenladex_send_to_draritix;
            // Starts disabled because name and feedback are empty; the TextChanged handlers below
            // decide when it becomes clickable.
            send_to_draritixButton.Enabled = false;
        }

        private void send_to_draritixButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Both strings are written after the encoded pairs and stay empty unless a logging
                // cache exists and the checkbox is ticked.
                String applicationFeedback;
                String feedbackSubject;

                if (UtilityBase.Current.LoggingCache != null)
                {
                    if (include_feedback_informationCheckBox.Checked)
                    {
                        StringBuilder environmentVariables = new StringBuilder();

                        // Each environment variable is formatted as " NAME = 'value'" into one
                        // block that becomes the EnvironmentVariables entry below.
                        foreach (System.Collections.DictionaryEntry entry in System.Environment.GetEnvironmentVariables())
                        {
                            environmentVariables.AppendFormatLine(" {0} = '{1}'", entry.Key, entry.Value);
                        }

                        // Builds 13 name=value pairs separated by "; ", each name prefixed with
                        // "Environment.", for example "Environment.ProcessorCount=8".
                        feedbackSubject =
                            String.Format(
                                "Environment.{0}={1}; Environment.{2}={3}; Environment.{4}={5}; Environment.{6}={7}; Environment.{8}={9}; Environment.{10}={11}; Environment.{12}={13}; Environment.{14}={15}; Environment.{16}={17}; Environment.{18}={19}; Environment.{20}={21}; Environment.{22}={23}; Environment.{24}={25}",
                                "MachineName",
                                System.Environment.MachineName,
                                "UserDomainName",
                                System.Environment.UserDomainName,
                                "UserName",
                                System.Environment.UserName,
                                "OSVersion.VersionString",
                                System.Environment.OSVersion.VersionString,
                                "Version",
                                System.Environment.Version,
                                "Is64BitOperatingSystem",
                                System.Environment.Is64BitOperatingSystem,
                                "ProcessorCount",
                                System.Environment.ProcessorCount,
                                "CurrentDirectory",
                                System.Environment.CurrentDirectory,
                                "SystemDirectory",
                                System.Environment.SystemDirectory,
                                "SystemPageSize",
                                System.Environment.SystemPageSize,
                                "WorkingSet",
                                System.Environment.WorkingSet,
                                "EnvironmentVariables",
                                environmentVariables.ToString(),
                                "StackTrace",
                                System.Environment.StackTrace);

                        // The Count check means an empty cache yields an empty string instead of
                        // calling Last() on nothing.
                        applicationFeedback =
                            UtilityBase.Current.LoggingCache.Count > 0 ?
                                UtilityBase.Current.LoggingCache.Last().ToString() :
                                "";
                    }
                    else
                    {
                        feedbackSubject = "";
                        applicationFeedback = "";
                    }
                }
                else
                {
                    feedbackSubject = "";
                    applicationFeedback = "";
                }

                // Harvest assembly information
                Draritix.Configuration.AssemblyInfo assemblyInfo = Draritix.Configuration.AssemblyInfo.FromAssembly(System.Reflection.Assembly.GetExecutingAssembly());
                // The metrics dictionary comes from the executing assembly's info, and the form
                // fields are added to it so they travel in the same body.
                Dictionary<String, object> userbaseMetrics = UtilityBase.Current.GetUserbaseMetrics(assemblyInfo);

                userbaseMetrics.AddSafe("request_type", "feedback");
                userbaseMetrics.AddSafe("feedback_from_name", your_nameTextBox.Text);
                userbaseMetrics.AddSafe("feedback_from_telephone", telephoneTextBox.Text);
                userbaseMetrics.AddSafe("feedback_from_email_address", your_email_address_for_feedbackTextBox.Text);
                userbaseMetrics.AddSafe("feedback_comment", your_feedbackRichTextBox.Text);

                // Tracks the first pair so "&" is written between pairs but not before the first
                // one.
                Boolean first = true;

                StringBuilder anonFormArguments = new StringBuilder();

                foreach (KeyValuePair<string, object> keyValuePair in userbaseMetrics)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        anonFormArguments.Append("&");
                    }

                    // Keys and values are URL-encoded, and Convert.ToString turns a null value
                    // into an empty string. For example, request_type "feedback" followed by
                    // feedback_comment "a b&c" gives
                    // "request_type=feedback&feedback_comment=a+b%26c".
                    anonFormArguments.AppendFormat(
                        "{0}={1}",
                        HttpUtility.UrlEncode(keyValuePair.Key),
                        HttpUtility.UrlEncode(Convert.ToString(keyValuePair.Value)));
                }
                // A line break separates the form pairs from the free-text part that follows.
                anonFormArguments.AppendLine();

                // With subject S and log entry L this writes S, L, S, S in that order. With the
                // checkbox unticked both are empty, so the body ends right after the line break.
                anonFormArguments.AppendFormat(
                    "{0}{1}{0}{0}",
                    feedbackSubject,
                    applicationFeedback);

                byte[] data = Encoding.UTF8.GetBytes(anonFormArguments.ToString());

                // Posts the bytes as form data with a user agent built from the application name
                // and Constants.version; the returned string is shown to the user below.
                String result =
                    DataUtility.PostMessageToUrl(
                        "https://api.draritix.example/feedback",
                        data,
                        String.Format("Draritix.{0}/{1}", UtilityBase.Current.ApplicationName, Constants.version),
                        "application/x-www-form-urlencoded");

                // The confirmation dialog copies this form's width. Height * 2/3 is evaluated left
                // to right in integers, so 600 becomes 1200 / 3 = 400.
                System.Windows.Forms.Form q =
                    new System.Windows.Forms.Form
                    {
                        Icon = UtilityBase.Current.ApplicationIcon,
                        Text = DataContext.Current.Translations.fenladex_your_feedback_was_received,
                        Width = this.Width,
                        Height = this.Height * 2/3,
                        MaximizeBox = false,
                        MinimizeBox = false,
                        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog
                    };

                // One panel fills the dialog: row 0 auto-sizes to the logo, and rows 1 and 2 split
                // the remaining height by percent.
                System.Windows.Forms.TableLayoutPanel tlp =
                   new System.Windows.Forms.TableLayoutPanel
                   {
                       Dock = System.Windows.Forms.DockStyle.Fill,
                       ColumnCount = 1
                   };
                tlp.ColumnStyles.Add(
                    new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
                tlp.ColumnStyles.Add(
                    new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
                tlp.RowCount = 3;
                tlp.RowStyles.Add(
                    new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
                tlp.RowStyles.Add(
                    new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
                tlp.RowStyles.Add(
                    new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));

                tlp.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);

                // Row 0
                System.Windows.Forms.PictureBox ib =
                    new System.Windows.Forms.PictureBox
                        {
                            Anchor = (System.Windows.Forms.AnchorStyles.Top
                                      | System.Windows.Forms.AnchorStyles.Bottom),
                            Location = new System.Drawing.Point(10, 10),
                            Size = new System.Drawing.Size(83, 83),
                            TabIndex = 0,
                            TabStop = false,
                            Image = UtilityBase.Current.ApplicationFeedbackLogo,
                        };

                ib.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);

                tlp.Controls.Add(
                    ib,
                    0, 0);

                tlp.SetColumnSpan(ib, 3);

                // Row 1.
                System.Windows.Forms.Label l =
                   new System.Windows.Forms.Label
                        {
                            Dock = System.Windows.Forms.DockStyle.Fill,
                            Text = String.Format("{0}{1} {2}",
                                DataContext.Current.Translations.fenladex_feedback_received_with_response,
                                DataContext.Current.Translations.fenladex_colon_as_separator,
                                result),
                            TextAlign = System.Drawing.ContentAlignment.BottomLeft,
                        };
                l.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);

                tlp.Controls.Add(
                    l,
                    0, 1);
                tlp.SetColumnSpan(l, 3);

                // Row 2
                System.Windows.Forms.Button editButton =
                   new System.Windows.Forms.Button
                        {
                            Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)),
                            Text = DataContext.Current.Translations.fenladex_ok_button,
                        };

                editButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);

                tlp.Controls.Add(
                    editButton,
                    0, 2);

                // Registering the button as the dialog's cancel button ties the Escape key to it.
                q.CancelButton = editButton;

                q.Controls.Add(tlp);

                // ShowDialog blocks until the confirmation dialog is dismissed.
                System.Windows.Forms.DialogResult dialogResult = q.ShowDialog();

                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here explicitly.
                q.Dispose();

                // The feedback form closes only after a successful post and the confirmation
                // dialog; any earlier exception skips this line.
                this.Close();
            }
            catch (Exception ex)
            {
                // Reports the failure through the application-wide handler. Because Close is not
                // reached, the user's input stays on screen for another attempt.
                UtilityBase.Current.HandleUnexpectedException(
                    ex,
                    true,
                    null,
                    true,
                    "");
            }
        }

        private void your_nameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Sending needs both a name and feedback text; telephone and e-mail stay optional.
            send_to_draritixButton.Enabled =
                !String.IsNullOrEmpty(your_nameTextBox.Text)
                && !String.IsNullOrEmpty(your_feedbackRichTextBox.Text);
        }

        private void your_feedbackRichTextBox_TextChanged(object sender, EventArgs e)
        {
            // Repeats the name handler's rule so the button updates whichever field the user fills
            // in last.
            send_to_draritixButton.Enabled =
                !String.IsNullOrEmpty(your_nameTextBox.Text)
                && !String.IsNullOrEmpty(your_feedbackRichTextBox.Text);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Closes without posting anything.
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from the finalizer
            // path, while the base class is always called.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.introduction_give_feedbackLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.your_nameLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.your_nameTextBox = new System.Windows.Forms.TextBox();
            this.your_feedbackLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.your_feedbackRichTextBox = new System.Windows.Forms.RichTextBox();
            this.include_feedback_informationCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
            this.your_email_address_for_feedbackLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.your_email_address_for_feedbackTextBox = new System.Windows.Forms.TextBox();
            this.send_to_draritixButton = new Draritix.Windows.Forms.AdvancedButton();
            this.cancelButton = new Draritix.Windows.Forms.AdvancedButton();
            this.product_logoPictureBox = new System.Windows.Forms.PictureBox();
            this.telephoneLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.telephoneTextBox = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.product_logoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // introduction_give_feedbackLabel
            // 
            this.introduction_give_feedbackLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.introduction_give_feedbackLabel.Location = new System.Drawing.Point(104, 8);
            this.introduction_give_feedbackLabel.Name = "introduction_give_feedbackLabel";
            this.introduction_give_feedbackLabel.Size = new System.Drawing.Size(394, 304);
            this.introduction_give_feedbackLabel.TabIndex = 6;
            this.introduction_give_feedbackLabel.Text = "translate this text: for feedback, gain your opinion";
            // 
            // your_nameLabel
            // 
            this.your_nameLabel.AutoSize = true;
            this.your_nameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.your_nameLabel.Location = new System.Drawing.Point(8, 344);
            this.your_nameLabel.Name = "your_nameLabel";
            this.your_nameLabel.Size = new System.Drawing.Size(129, 88);
            this.your_nameLabel.TabIndex = 7;
            this.your_nameLabel.Text = "translate this text: your name";
            // 
            // your_nameTextBox
            // 
            this.your_nameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.your_nameTextBox.Location = new System.Drawing.Point(144, 344);
            this.your_nameTextBox.Name = "your_nameTextBox";
            this.your_nameTextBox.Size = new System.Drawing.Size(354, 20);
            this.your_nameTextBox.TabIndex = 0;
            this.your_nameTextBox.TextChanged += new System.EventHandler(this.your_nameTextBox_TextChanged);
            // 
            // your_feedbackLabel
            // 
            this.your_feedbackLabel.AutoSize = true;
            this.your_feedbackLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.your_feedbackLabel.Location = new System.Drawing.Point(8, 120);
            this.your_feedbackLabel.Name = "your_feedbackLabel";
            this.your_feedbackLabel.Size = new System.Drawing.Size(152, 14);
            this.your_feedbackLabel.TabIndex = 5;
            this.your_feedbackLabel.Text = "translate this text: your feedback";
            // 
            // your_feedbackRichTextBox
            // 
            this.your_feedbackRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.your_feedbackRichTextBox.Location = new System.Drawing.Point(144, 120);
            this.your_feedbackRichTextBox.Name = "your_feedbackRichTextBox";
            this.your_feedbackRichTextBox.Size = new System.Drawing.Size(354, 110);
            this.your_feedbackRichTextBox.TabIndex = 2;
            this.your_feedbackRichTextBox.Text = "";
            this.your_feedbackRichTextBox.TextChanged += new System.EventHandler(this.your_feedbackRichTextBox_TextChanged);
            // 
            // include_feedback_informationCheckBox
            // 
            this.include_feedback_informationCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.include_feedback_informationCheckBox.AutoSize = true;
            this.include_feedback_informationCheckBox.Location = new System.Drawing.Point(144, 376);
            this.include_feedback_informationCheckBox.Name = "include_feedback_informationCheckBox";
            this.include_feedback_informationCheckBox.Size = new System.Drawing.Size(56, 472);
            this.include_feedback_informationCheckBox.TabIndex = 3;
            this.include_feedback_informationCheckBox.Text = "translate this text: include feedback information: information useful for support" +
    ", time, environment, full name, ip address";
            this.include_feedback_informationCheckBox.UseVisualStyleBackColor = false;
            // 
            // your_email_address_for_feedbackLabel
            // 
            this.your_email_address_for_feedbackLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.your_email_address_for_feedbackLabel.AutoSize = true;
            this.your_email_address_for_feedbackLabel.Location = new System.Drawing.Point(8, 432);
            this.your_email_address_for_feedbackLabel.Name = "your_email_address_for_feedbackLabel";
            this.your_email_address_for_feedbackLabel.Size = new System.Drawing.Size(136, 56);
            this.your_email_address_for_feedbackLabel.TabIndex = 27;
            this.your_email_address_for_feedbackLabel.Text = "translate this text: your e-mail address for feedback";
            // 
            // your_email_address_for_feedbackTextBox
            // 
            this.your_email_address_for_feedbackTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.your_email_address_for_feedbackTextBox.Location = new System.Drawing.Point(144, 432);
            this.your_email_address_for_feedbackTextBox.Name = "your_email_address_for_feedbackTextBox";
            this.your_email_address_for_feedbackTextBox.Size = new System.Drawing.Size(354, 20);
            this.your_email_address_for_feedbackTextBox.TabIndex = 4;
            // 
            // send_to_draritixButton
            // 
            this.send_to_draritixButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.send_to_draritixButton.Location = new System.Drawing.Point(8, 552);
            this.send_to_draritixButton.Name = "send_to_draritixButton";
            this.send_to_draritixButton.Size = new System.Drawing.Size(128, 40);
            this.send_to_draritixButton.TabIndex = 5;
            this.send_to_draritixButton.Text = "translate this text: send to Draritix";
            this.send_to_draritixButton.UseVisualStyleBackColor = false;
            this.send_to_draritixButton.Click += new System.EventHandler(this.send_to_draritixButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(376, 552);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(128, 40);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "translate this text: cancel";
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // product_logoPictureBox
            // 
            this.product_logoPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.product_logoPictureBox.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.feedback_leeg_413x78;
            this.product_logoPictureBox.Location = new System.Drawing.Point(8, 8);
            this.product_logoPictureBox.Name = "product_logoPictureBox";
            this.product_logoPictureBox.Size = new System.Drawing.Size(88, 304);
            this.product_logoPictureBox.TabIndex = 30;
            this.product_logoPictureBox.TabStop = false;
            // 
            // telephoneLabel
            // 
            this.telephoneLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.telephoneLabel.AutoSize = true;
            this.telephoneLabel.Location = new System.Drawing.Point(8, 392);
            this.telephoneLabel.Name = "telephoneLabel";
            this.telephoneLabel.Size = new System.Drawing.Size(103, 40);
            this.telephoneLabel.TabIndex = 31;
            this.telephoneLabel.Text = "translate this text: telephone";
            // 
            // telephoneTextBox
            // 
            this.telephoneTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.telephoneTextBox.Location = new System.Drawing.Point(144, 392);
            this.telephoneTextBox.Name = "telephoneTextBox";
            this.telephoneTextBox.Size = new System.Drawing.Size(354, 20);
            this.telephoneTextBox.TabIndex = 1;
            // 
            // FeedbackForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(512, 600);
            this.Controls.Add(this.telephoneTextBox);
            this.Controls.Add(this.telephoneLabel);
            this.Controls.Add(this.product_logoPictureBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.send_to_draritixButton);
            this.Controls.Add(this.your_email_address_for_feedbackTextBox);
            this.Controls.Add(this.your_email_address_for_feedbackLabel);
            this.Controls.Add(this.include_feedback_informationCheckBox);
            this.Controls.Add(this.your_feedbackRichTextBox);
            this.Controls.Add(this.your_feedbackLabel);
            this.Controls.Add(this.your_nameTextBox);
            this.Controls.Add(this.your_nameLabel);
            this.Controls.Add(this.introduction_give_feedbackLabel);
            this.MaximumSize = new System.Drawing.Size(768, 1200);
            this.MinimumSize = new System.Drawing.Size(500, 600);
            this.Name = "FeedbackForm";
            this.Text = "FeedbackForm";
            ((System.ComponentModel.ISupportInitialize)(this.product_logoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

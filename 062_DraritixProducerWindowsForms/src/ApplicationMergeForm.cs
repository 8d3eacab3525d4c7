/*
 * Shows a dialog for picking a main, side and base application plus a base time, and passes them
 * to a PatchMerger. The constructor builds the controls, applies translated captions, and fills
 * all three combo boxes from one sorted fetch of application entities. The OK handler checks the
 * selections and the time. It then calls SetBase, SetMain and SetSide, runs Process, and closes
 * the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Windows.Forms.RuleEditor;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Form for merging applications.
    /// </summary>
    public class ApplicationMergeForm : AdvancedForm
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ApplicationMergeForm()
        {
            // Must run first, because every control field stays null until InitializeComponent
            // creates it, so the steps below would throw.
            this.InitializeComponent();

            this.Icon = UtilityBase.Current.ApplicationIcon;
            this.Text = UtilityBase.Current.FormatWindowTitle(DataContext.Current.TranslationKeys.fenladex_studio_merge_applications, Lookups.StringHolder.Value);

            LoadTranslations();

            // Because the items are the entity objects, each box shows their Label property and
            // SelectedItem can be cast straight back to the entity.
            this.applicationSideComboBox.DisplayMember = "Label";
            this.applicationMainComboBox.DisplayMember = "Label";
            this.applicationBaseComboBox.DisplayMember = "Label";

            FenladexApplicationsVFactory factory = DataContext.Current.FenladexApplicationsVFactory;
            FilterObject filter = new FilterObject();
            // Sorting ascending on the first NK field gives all three boxes the same order.
            filter.AddSort(factory.EntityFields.NK[0], SortDirection.Ascending);

            FenladexApplicationsVCollection collection = factory.FetchMulti(filter, false, 0, false);

            foreach (FenladexApplicationsVEntity application in collection.FetchedRows)
            {
                // The same entity instance goes into each box, so choosing one application in two
                // boxes hands that single object to the merger twice. The returned indexes are not
                // read.
                int indexSide = this.applicationSideComboBox.Items.Add(application);
                int indexMain = this.applicationMainComboBox.Items.Add(application);
                int indexBase = this.applicationBaseComboBox.Items.Add(application);
            }
        }

        /// <summary>
        /// Load UI translations from user defined language.
        /// </summary>
        private void LoadTranslations()
        {
            // label1, label2 and label6 are the application captions of the A, B and Base groups,
            // and label5 captions the time picker. These texts replace the designer defaults.
            label1.Text = DataContext.Current.TranslationKeys.fenladex_apn + ":";
            label2.Text = DataContext.Current.TranslationKeys.fenladex_apn + ":";
            label6.Text = DataContext.Current.TranslationKeys.fenladex_apn + ":";
            label5.Text = DataContext.Current.TranslationKeys.fenladex_time + ":";

            button1.Text = DataContext.Current.TranslationKeys.fenladex_continue_processing;
            button2.Text = DataContext.Current.TranslationKeys.fenladex_cancel;
        }

        /// <summary>
        /// Merge applications.
        /// </summary>
        /// <param name="sender">Button event called merge.</param>
        /// <param name="e">Event arguments.</param>
        private void button1_Click(object sender, EventArgs e)
        {

            // An empty box throws out of the Click handler instead of showing a message, and
            // nothing is merged.
            if (this.applicationMainComboBox.SelectedItem == null || this.applicationSideComboBox.SelectedItem == null || this.applicationBaseComboBox.SelectedItem == null)
            {
                throw new Exception("Select every required value.");
            }
            else
            {
                FenladexApplicationsVEntity sideApplication = this.applicationSideComboBox.SelectedItem as FenladexApplicationsVEntity;
                FenladexApplicationsVEntity mainApplication = this.applicationMainComboBox.SelectedItem as FenladexApplicationsVEntity;
                FenladexApplicationsVEntity baseApplication = this.applicationBaseComboBox.SelectedItem as FenladexApplicationsVEntity;
                DateTime baseTime = this.applicationBaseDateTimePicker.Value;

                // A base time later than the current local time returns silently, leaving the form
                // open and nothing merged.
                if (baseTime > DateTime.Now)
                {
                    return;
                }

                // The base is set first, together with its time, and then main and side, so
                // Process runs only after all three are set.
                PatchMerger merger = new PatchMerger();
                merger.SetBase(baseApplication, baseTime);
                merger.SetMain(mainApplication);
                merger.SetSide(sideApplication);
                merger.Process();

                // Reached only if Process returns normally, so if Process throws, the form stays
                // open.
                this.Close();
            }
        }

        /// <summary>
        /// Exit merging.
        /// </summary>
        /// <param name="sender">Button event called cancel.</param>
        /// <param name="e">Event arguments.</param>
        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Cleaning after method call is done.
        /// </summary>
        /// <param name="disposing">True when closing resources, otherwise False.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit Dispose, not from a
            // finalizer.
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
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer supported method. Do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.applicationMainComboBox = new System.Windows.Forms.ComboBox();
            this.applicationSideComboBox = new System.Windows.Forms.ComboBox();
            this.button1 = new Draritix.Windows.Forms.AdvancedButton();
            this.button2 = new Draritix.Windows.Forms.AdvancedButton();
            this.applicationFrom = new Draritix.Windows.Forms.AdvancedGroupBox();
            this.label1 = new Draritix.Windows.Forms.AdvancedLabel();
            this.applicationTo = new Draritix.Windows.Forms.AdvancedGroupBox();
            this.label2 = new Draritix.Windows.Forms.AdvancedLabel();
            this.groupBox1 = new Draritix.Windows.Forms.AdvancedGroupBox();
            this.label5 = new Draritix.Windows.Forms.AdvancedLabel();
            this.label6 = new Draritix.Windows.Forms.AdvancedLabel();
            this.applicationBaseComboBox = new System.Windows.Forms.ComboBox();
            this.applicationBaseDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.applicationFrom.SuspendLayout();
            this.applicationTo.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();

            // 
            // applicationMainComboBox
            // 
            this.applicationMainComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.applicationMainComboBox.FormattingEnabled = true;
            this.applicationMainComboBox.Location = new Point(167, 21);
            this.applicationMainComboBox.Name = "applicationMainComboBox";
            this.applicationMainComboBox.Size = new Size(793, 31);
            this.applicationMainComboBox.TabIndex = 2;
            // 
            // applicationSideComboBox
            // 
            this.applicationSideComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.applicationSideComboBox.FormattingEnabled = true;
            this.applicationSideComboBox.Location = new Point(167, 21);
            this.applicationSideComboBox.Name = "applicationSideComboBox";
            this.applicationSideComboBox.Size = new Size(793, 31);
            this.applicationSideComboBox.TabIndex = 3;
            // 
            // button1
            // 
            this.button1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.button1.AutoSize = true;
            this.button1.Location = new Point(759, 360);
            this.button1.Name = "button1";
            this.button1.Size = new Size(105, 35);
            this.button1.TabIndex = 4;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.DialogResult = DialogResult.Cancel;
            this.button2.Location = new Point(870, 360);
            this.button2.Name = "button2";
            this.button2.Size = new Size(105, 35);
            this.button2.TabIndex = 5;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // applicationFrom
            // 
            this.applicationFrom.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                                                           | AnchorStyles.Top)));
            this.applicationFrom.Controls.Add(this.label1);
            this.applicationFrom.Controls.Add(this.applicationMainComboBox);
            this.applicationFrom.Location = new Point(12, 49);
            this.applicationFrom.Name = "applicationFrom";
            this.applicationFrom.Size = new Size(966, 71);
            this.applicationFrom.TabIndex = 6;
            this.applicationFrom.TabStop = false;
            this.applicationFrom.Text = "Application A";
            // 
            // label1
            // 
            this.label1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
            this.label1.Location = new Point(17, 27);
            this.label1.Name = "label1";
            this.label1.Size = new Size(121, 25);
            this.label1.TabIndex = 4;
            this.label1.Text = "Application:";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // applicationTo
            // 
            this.applicationTo.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                                                         | AnchorStyles.Top)));
            this.applicationTo.Controls.Add(this.label2);
            this.applicationTo.Controls.Add(this.applicationSideComboBox);
            this.applicationTo.Location = new Point(12, 132);
            this.applicationTo.Name = "applicationTo";
            this.applicationTo.Size = new Size(966, 71);
            this.applicationTo.TabIndex = 7;
            this.applicationTo.TabStop = false;
            this.applicationTo.Text = "Application B";
            // 
            // label2
            // 
            this.label2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
            this.label2.Location = new Point(17, 27);
            this.label2.Name = "label2";
            this.label2.Size = new Size(121, 25);
            this.label2.TabIndex = 4;
            this.label2.Text = "Application:";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.applicationBaseComboBox);
            this.groupBox1.Controls.Add(this.applicationBaseDateTimePicker);
            this.groupBox1.Location = new Point(12, 215);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(963, 140);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Base";
            // 
            // label5
            // 
            this.label5.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.label5.Location = new Point(21, 82);
            this.label5.Name = "label5";
            this.label5.Size = new Size(139, 25);
            this.label5.TabIndex = 7;
            this.label5.Text = "Time:";
            this.label5.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.label6.Location = new Point(21, 27);
            this.label6.Name = "label6";
            this.label6.Size = new Size(92, 25);
            this.label6.TabIndex = 6;
            this.label6.Text = "Application:";
            this.label6.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // applicationBaseComboBox
            // 
            this.applicationBaseComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                                   | AnchorStyles.Right)));
            this.applicationBaseComboBox.FormattingEnabled = true;
            this.applicationBaseComboBox.Location = new Point(166, 24);
            this.applicationBaseComboBox.Name = "applicationBaseComboBox";
            this.applicationBaseComboBox.Size = new Size(792, 31);
            this.applicationBaseComboBox.TabIndex = 5;
            // 
            // applicationBaseDateTimePicker
            // 
            this.applicationBaseDateTimePicker.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                                         | AnchorStyles.Right)));
            this.applicationBaseDateTimePicker.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.applicationBaseDateTimePicker.Format = DateTimePickerFormat.Custom;
            this.applicationBaseDateTimePicker.Location = new Point(166, 80);
            this.applicationBaseDateTimePicker.Name = "applicationBaseDateTimePicker";
            this.applicationBaseDateTimePicker.Size = new Size(792, 31);
            this.applicationBaseDateTimePicker.TabIndex = 4;
            // 
            // FormApplicationMerge
            // 
            this.AutoScaleDimensions = new SizeF(9F, 25F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.ClientSize = new Size(989, 411);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.applicationTo);
            this.Controls.Add(this.applicationFrom);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Name = "FormApplicationMerge";
            this.Text = "Merge applications";
            this.applicationFrom.ResumeLayout(false);
            this.applicationTo.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The main box sits in the group captioned "Application A" and the side box in
        /// "Application B".
        /// </summary>
        private ComboBox applicationMainComboBox;
        private ComboBox applicationSideComboBox;
        private Draritix.Windows.Forms.AdvancedButton button1;
        /// <summary>
        /// Serves as the form's CancelButton with DialogResult Cancel, so Esc also closes the
        /// dialog.
        /// </summary>
        private Draritix.Windows.Forms.AdvancedButton button2;
        private AdvancedGroupBox applicationFrom;
        private AdvancedGroupBox applicationTo;
        private Draritix.Windows.Forms.AdvancedLabel label1;
        private Draritix.Windows.Forms.AdvancedLabel label2;
        private AdvancedGroupBox groupBox1;
        private Draritix.Windows.Forms.AdvancedLabel label5;
        private Draritix.Windows.Forms.AdvancedLabel label6;
        private ComboBox applicationBaseComboBox;
        private DateTimePicker applicationBaseDateTimePicker;
        #endregion
    }
}

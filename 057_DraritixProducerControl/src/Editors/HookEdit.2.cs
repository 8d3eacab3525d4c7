/*
 * A Windows Forms editor control for one iea_hooks_v record. InitializeComponent builds a nine-row
 * table of labels, inputs and info buttons, and binds each input to iea_hooks_vBindingSource with
 * OnPropertyChanged, so edits are written into the record as they change. The public SetDataSource
 * stores the record, and the private overload then fills the language list and binds the record.
 * The "..." button reads a chosen dll and stores its path, size, checksum and bytes on the same
 * record, so SetDataSource must run before that button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control.Editors
{
    /// <summary>
    /// Class to edit in an editor.
    /// </summary>
    public class HookEdit : EditorBase
    {
        /// <summary>
        /// The record under edit; SetDataSource sets it, and selectFileButton_Click writes to it
        /// directly rather than through the bound controls.
        /// </summary>
        private iea_hooks_v __EV_iea_hooks_v;
        private AdvancedTextBox hok_descriptionTextBox;
        private BindingSource iea_hooks_vBindingSource;
        /// <summary>
        /// Feeds the language combo box, whose items are key/value pairs: Key is the stored
        /// hok_language and Value is the text shown.
        /// </summary>
        private BindingSource hookCodeLanguageBindingSource;
        private AdvancedTextBox hok_codeTextBox;
        private NumericUpDown hok_load_orderNumericUpDown;
        private CheckBox hok_active_flagCheckBox;
        private ComboBox hok_languageComboBox;
        private AdvancedTextBox hok_definitionTextBox;
        private AdvancedTextBox hok_commentTextBox;
        private AdvancedTextBox hok_location_urlTextBox;
        private Button selectFileButton;
        private InformationButton hok_codeInformationButton;
        private InformationButton hok_load_orderInformationButton;
        private InformationButton hok_languageInformationButton;
        private InformationButton hok_active_flagInformationButton;
        private InformationButton hok_descriptionInformationButton;
        private InformationButton hok_definitionInformationButton;
        private InformationButton hok_commentInformationButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private InformationButton hok_location_urlInformationButton;
        private AdvancedLabel hok_always_load_from_remoteLabel;
        private System.Windows.Forms.CheckBox hok_always_load_from_remoteCheckBox;
        private InformationButton hok_always_load_from_remoteInformationButton;

        /// <summary>
        /// Initialises the editor.
        /// </summary>
        public HookEdit()
        {
            // Errors while the controls are built are reported through the handler instead of
            // thrown, so the constructor still returns if the layout is incomplete.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Sets the data source for the editor.
        /// </summary>
        /// <param name="owner">Object owning the execution; used for resource management.</param>
        /// <param name="executionOptions">Options for performing SQL commands; any regular C#-DBC
        ///          method can be called and will be integrated in the application.</param>
        /// <param name="hook">Data to edit.</param>
        public void SetDataSource(GlobalState    owner,
                                  ExecutionOptions executionOptions,
                                  iea_hooks_v     hook)
        {
            try
            {
                // The record is stored first because the overload below binds
                // iea_hooks_vBindingSource to this field.
                this.__EV_iea_hooks_v = hook;

                SetDataSource(owner: owner,
                              executionOptions: executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        private void SetDataSource(GlobalState    owner,
                                   ExecutionOptions executionOptions)
        {
            try
            {
                // Maps each selectable language value to its translated name; the capacity of 2
                // matches the two entries added below.
                var locations = new Dictionary<iea_hooks_vHok_language, string>(2);

                locations.AddSafe(owner: owner,
                                  executionOptions: executionOptions,
                                  iea_hooks_vHok_language.fenladex_csharp,
                                  DataContext.Current.Translations.fenladex_csharp);
                locations.AddSafe(owner: owner,
                                  executionOptions: executionOptions,
                                  iea_hooks_vHok_language.fenladex_visual_basic,
                                  DataContext.Current.Translations.fenladex_visual_basic);

                // The list is assigned before the record, so the combo box already holds its items
                // when the SelectedValue binding applies the record's hok_language.
                hookCodeLanguageBindingSource.DataSource = locations;

                iea_hooks_vBindingSource.DataSource = this.__EV_iea_hooks_v;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        private void selectFileButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dialog = new OpenFileDialog())
                {
                    dialog.DefaultExt = "dll";
                    dialog.Filter = StringifyFormat.FormatSafe(Properties.Resources.FileDialogFilter,
                                                               DataContext.Current.Translations.fenladex_assemblies,
                                                               "dll");

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // If SetDataSource has not run, the field is null and this line throws;
                        // the catch below reports it. Cancelling the dialog leaves the record
                        // unchanged.
                        __EV_iea_hooks_v.hok_location_url = dialog.FileName;

                        var fileData = FileBasicUtility.ReadAllBytesFromFile(ownerClass, executionOptionsClass, __EV_iea_hooks_v.hok_location_url);

                        // A null read gives a size of 0; a 2,048-byte file gives 2048 from
                        // LongLength.
                        if (fileData != null)
                        {
                            __EV_iea_hooks_v.hok_file_size_bytes = fileData.LongLength;
                        }
                        else
                        {
                            __EV_iea_hooks_v.hok_file_size_bytes = 0;
                        }

                        // The checksum and the content come from the same buffer that gave the
                        // size, so all three describe the same bytes.
                        __EV_iea_hooks_v.hok_checksum = Encryption.DetermineChecksum(ownerClass, executionOptionsClass, fileData);
                        __EV_iea_hooks_v.hok_content = fileData;
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Columns are 150 pixels for labels, the remainder for editors and 22 pixels for info
        /// buttons. Rows 4, 7 and 8 (description, definition, comment) split the height left after
        /// the six 30-pixel rows: (625 − 2×5 padding − 6×30) / 3 = 145 pixels each, which fits a
        /// 139-pixel text box plus its 3-pixel margins. Row 5 holds tableLayoutPanel2, which places
        /// the location text box beside the file button.
        /// </summary>
        private void InitializeComponent()
        {
            this.hok_descriptionTextBox = new AdvancedTextBox();
            iea_hooks_vBindingSource = new System.Windows.Forms.BindingSource(this.components);
            hookCodeLanguageBindingSource = new System.Windows.Forms.BindingSource(this.components);
            hok_codeTextBox = new AdvancedTextBox();
            hok_load_orderNumericUpDown = new System.Windows.Forms.NumericUpDown();
            hok_active_flagCheckBox = new System.Windows.Forms.CheckBox();
            hok_languageComboBox = new System.Windows.Forms.ComboBox();
            hok_definitionTextBox = new AdvancedTextBox();
            hok_commentTextBox = new AdvancedTextBox();
            hok_location_urlTextBox = new AdvancedTextBox();
            selectFileButton = new System.Windows.Forms.Button();
            hok_codeInformationButton = new InformationButton();
            hok_load_orderInformationButton = new InformationButton();
            hok_languageInformationButton = new InformationButton();
            hok_active_flagInformationButton = new InformationButton();
            hok_descriptionInformationButton = new InformationButton();
            hok_definitionInformationButton = new InformationButton();
            hok_commentInformationButton = new InformationButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            hok_location_urlInformationButton = new InformationButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            hok_always_load_from_remoteLabel = new AdvancedLabel();
            hok_always_load_from_remoteCheckBox = new System.Windows.Forms.CheckBox();
            hok_always_load_from_remoteInformationButton = new InformationButton();
            var hok_descriptionLabel = new AdvancedLabel();
            var hok_codeLabel = new AdvancedLabel();
            var hok_load_orderLabel = new AdvancedLabel();
            var hok_active_flagLabel = new AdvancedLabel();
            var hok_languageLabel = new AdvancedLabel();
            var hok_definitionLabel = new AdvancedLabel();
            var hok_commentLabel = new AdvancedLabel();
            var hok_location_urlLabel = new AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)(iea_hooks_vBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(hookCodeLanguageBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(hok_load_orderNumericUpDown)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // hok_descriptionLabel
            // 
            hok_descriptionLabel.AutoSize = true;
            hok_descriptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            hok_descriptionLabel.Location = new System.Drawing.Point(8, 125);
            hok_descriptionLabel.Name = "hok_descriptionLabel";
            hok_descriptionLabel.Size = new System.Drawing.Size(135, 13);
            hok_descriptionLabel.TabIndex = 12;
            hok_descriptionLabel.Text = "{res:fenladex_description}";
            // 
            // hok_codeLabel
            // 
            hok_codeLabel.AutoSize = true;
            hok_codeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            hok_codeLabel.Location = new System.Drawing.Point(8, 5);
            hok_codeLabel.Name = "hok_codeLabel";
            hok_codeLabel.Size = new System.Drawing.Size(101, 13);
            hok_codeLabel.TabIndex = 0;
            hok_codeLabel.Text = "{res:fenladex_code}";
            // 
            // hok_load_orderLabel
            // 
            hok_load_orderLabel.AutoSize = true;
            hok_load_orderLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            hok_load_orderLabel.Location = new System.Drawing.Point(8, 35);
            hok_load_orderLabel.Name = "hok_load_orderLabel";
            hok_load_orderLabel.Size = new System.Drawing.Size(133, 13);
            hok_load_orderLabel.TabIndex = 3;
            hok_load_orderLabel.Text = "{res:fenladex_load_order}";
            // 
            // hok_active_flagLabel
            // 
            hok_active_flagLabel.AutoSize = true;
            hok_active_flagLabel.Location = new System.Drawing.Point(8, 65);
            hok_active_flagLabel.Name = "hok_active_flagLabel";
            hok_active_flagLabel.Size = new System.Drawing.Size(90, 13);
            hok_active_flagLabel.TabIndex = 6;
            hok_active_flagLabel.Text = "{res:fenladex_active}";
            // 
            // hok_languageLabel
            // 
            hok_languageLabel.AutoSize = true;
            hok_languageLabel.Location = new System.Drawing.Point(8, 95);
            hok_languageLabel.Name = "hok_languageLabel";
            hok_languageLabel.Size = new System.Drawing.Size(135, 13);
            hok_languageLabel.TabIndex = 9;
            hok_languageLabel.Text = "{res:fenladex_code_language}";
            // 
            // hok_definitionLabel
            // 
            hok_definitionLabel.AutoSize = true;
            hok_definitionLabel.Location = new System.Drawing.Point(8, 330);
            hok_definitionLabel.Name = "hok_definitionLabel";
            hok_definitionLabel.Size = new System.Drawing.Size(103, 13);
            hok_definitionLabel.TabIndex = 20;
            hok_definitionLabel.Text = "{res:fenladex_definition}";
            // 
            // hok_commentLabel
            // 
            hok_commentLabel.AutoSize = true;
            hok_commentLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            hok_commentLabel.Location = new System.Drawing.Point(8, 475);
            hok_commentLabel.Name = "hok_commentLabel";
            hok_commentLabel.Size = new System.Drawing.Size(123, 13);
            hok_commentLabel.TabIndex = 16;
            hok_commentLabel.Text = "{res:fenladex_comment}";
            // 
            // hok_location_urlLabel
            // 
            hok_location_urlLabel.AutoSize = true;
            hok_location_urlLabel.Location = new System.Drawing.Point(8, 270);
            hok_location_urlLabel.Name = "hok_location_urlLabel";
            hok_location_urlLabel.Size = new System.Drawing.Size(98, 13);
            hok_location_urlLabel.TabIndex = 15;
            hok_location_urlLabel.Text = "{res:fenladex_location}";
            // 
            // hok_descriptionTextBox
            // 
            this.hok_descriptionTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", iea_hooks_vBindingSource, "hok_description", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.hok_descriptionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hok_descriptionTextBox.Location = new System.Drawing.Point(158, 128);
            this.hok_descriptionTextBox.Multiline = true;
            this.hok_descriptionTextBox.Name = "hok_descriptionTextBox";
            this.hok_descriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.hok_descriptionTextBox.Size = new System.Drawing.Size(631, 139);
            this.hok_descriptionTextBox.TabIndex = 13;
            // 
            // iea_hooks_vBindingSource
            // 
            this.iea_hooks_vBindingSource.DataSource = typeof(iea_hooks_v);
            // 
            // hookCodeLanguageBindingSource
            // 
            this.hookCodeLanguageBindingSource.DataSource = typeof(KeyValuePair<string,string>);
            // 
            // hok_codeTextBox
            // 
            this.hok_codeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", iea_hooks_vBindingSource, "hok_code", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.hok_codeTextBox.Location = new System.Drawing.Point(158, 8);
            this.hok_codeTextBox.Name = "hok_codeTextBox";
            this.hok_codeTextBox.Size = new System.Drawing.Size(300, 20);
            this.hok_codeTextBox.TabIndex = 1;
            // 
            // hok_load_orderNumericUpDown
            // 
            this.hok_load_orderNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", iea_hooks_vBindingSource, "hok_load_order", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.hok_load_orderNumericUpDown.Location = new System.Drawing.Point(158, 38);
            this.hok_load_orderNumericUpDown.Name = "hok_load_orderNumericUpDown";
            this.hok_load_orderNumericUpDown.Size = new System.Drawing.Size(121, 20);
            this.hok_load_orderNumericUpDown.TabIndex = 4;
            // 
            // hok_active_flagCheckBox
            // 
            this.hok_active_flagCheckBox.AutoSize = true;
            this.hok_active_flagCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", iea_hooks_vBindingSource, "hok_active_flag", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.hok_active_flagCheckBox.Location = new System.Drawing.Point(158, 68);
            this.hok_active_flagCheckBox.Name = "hok_active_flagCheckBox";
            this.hok_active_flagCheckBox.Size = new System.Drawing.Size(15, 14);
            this.hok_active_flagCheckBox.TabIndex = 7;
            this.hok_active_flagCheckBox.UseVisualStyleBackColor = true;
            // 
            // hok_languageComboBox
            // 
            this.hok_languageComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.hok_languageComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.hok_languageComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", iea_hooks_vBindingSource, "hok_language", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.hok_languageComboBox.DataSource = this.hookCodeLanguageBindingSource;
            this.hok_languageComboBox.DisplayMember = "Value";
            this.hok_languageComboBox.FormattingEnabled = true;
            this.hok_languageComboBox.Location = new System.Drawing.Point(158, 98);
            this.hok_languageComboBox.Name = "hok_languageComboBox";
            this.hok_languageComboBox.Size = new System.Drawing.Size(121, 21);
            this.hok_languageComboBox.TabIndex = 10;
            this.hok_languageComboBox.ValueMember = "Key";
            // 
            // hok_definitionTextBox
            // 
            this.hok_definitionTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", iea_hooks_vBindingSource, "hok_definition", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.hok_definitionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hok_definitionTextBox.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.hok_definitionTextBox.Location = new System.Drawing.Point(158, 333);
            this.hok_definitionTextBox.Multiline = true;
            this.hok_definitionTextBox.Name = "hok_definitionTextBox";
            this.hok_definitionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.hok_definitionTextBox.Size = new System.Drawing.Size(631, 139);
            this.hok_definitionTextBox.TabIndex = 21;
            // 
            // hok_commentTextBox
            // 
            this.hok_commentTextBox.AcceptsReturn = true;
            this.hok_commentTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", iea_hooks_vBindingSource, "hok_comment", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.hok_commentTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hok_commentTextBox.Location = new System.Drawing.Point(158, 478);
            this.hok_commentTextBox.Multiline = true;
            this.hok_commentTextBox.Name = "hok_commentTextBox";
            this.hok_commentTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.hok_commentTextBox.Size = new System.Drawing.Size(631, 139);
            this.hok_commentTextBox.TabIndex = 23;
            // 
            // hok_location_urlTextBox
            // 
            this.hok_location_urlTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", iea_hooks_vBindingSource, "hok_location_url", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.hok_location_urlTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hok_location_urlTextBox.Location = new System.Drawing.Point(3, 5);
            this.hok_location_urlTextBox.Margin = new Padding(3, 5, 3, 3);
            this.hok_location_urlTextBox.Name = "hok_location_urlTextBox";
            this.hok_location_urlTextBox.Size = new System.Drawing.Size(596, 20);
            this.hok_location_urlTextBox.TabIndex = 0;
            // 
            // selectFileButton
            // 
            this.selectFileButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.selectFileButton.Location = new System.Drawing.Point(605, 3);
            this.selectFileButton.Name = "selectFileButton";
            this.selectFileButton.Size = new System.Drawing.Size(29, 23);
            this.selectFileButton.TabIndex = 12;
            this.selectFileButton.Text = "...";
            this.selectFileButton.UseVisualStyleBackColor = true;
            this.selectFileButton.Click += this.selectFileButton_Click;
            // 
            // hok_codeInformationButton
            // 
            this.hok_codeInformationButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.hok_codeInformationButton.DeviatingImage = null;
            this.hok_codeInformationButton.InfoText = "{res:fenladex_hok_code_tip}";
            this.hok_codeInformationButton.Location = new System.Drawing.Point(796, 9);
            this.hok_codeInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.hok_codeInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
            this.hok_codeInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
            this.hok_codeInformationButton.Name = "hok_codeInformationButton";
            this.hok_codeInformationButton.Size = new System.Drawing.Size(20, 20);
            this.hok_codeInformationButton.TabIndex = 2;
            this.hok_codeInformationButton.TabStop = false;
            // 
            // hok_load_orderInformationButton
            // 
            this.hok_load_orderInformationButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.hok_load_orderInformationButton.DeviatingImage = null;
            this.hok_load_orderInformationButton.InfoText = "{res:fenladex_hok_load_order_tip}";
            this.hok_load_orderInformationButton.Location = new System.Drawing.Point(796, 39);
            this.hok_load_orderInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.hok_load_orderInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
            this.hok_load_orderInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
            this.hok_load_orderInformationButton.Name = "hok_load_orderInformationButton";
            this.hok_load_orderInformationButton.Size = new System.Drawing.Size(20, 20);
            this.hok_load_orderInformationButton.TabIndex = 5;
            this.hok_load_orderInformationButton.TabStop = false;
            // 
            // hok_languageInformationButton
            // 
            this.hok_languageInformationButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.hok_languageInformationButton.DeviatingImage = null;
            this.hok_languageInformationButton.InfoText = "{res:fenladex_code_language_tip}";
            this.hok_languageInformationButton.Location = new System.Drawing.Point(796, 99);
            this.hok_languageInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.hok_languageInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
            this.hok_languageInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
            this.hok_languageInformationButton.Name = "hok_languageInformationButton";
            this.hok_languageInformationButton.Size = new System.Drawing.Size(20, 20);
            this.hok_languageInformationButton.TabIndex = 11;
            this.hok_languageInformationButton.TabStop = false;
            // 
            // hok_active_flagInformationButton
            // 
            this.hok_active_flagInformationButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.hok_active_flagInformationButton.DeviatingImage = null;
            this.hok_active_flagInformationButton.InfoText = "{res:fenladex_hok_active_flag_tip}";
            this.hok_active_flagInformationButton.Location = new System.Drawing.Point(796, 69);
            this.hok_active_flagInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.hok_active_flagInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
            this.hok_active_flagInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
            this.hok_active_flagInformationButton.Name = "hok_active_flagInformationButton";
            this.hok_active_flagInformationButton.Size = new System.Drawing.Size(20, 20);
            this.hok_active_flagInformationButton.TabIndex = 8;
            this.hok_active_flagInformationButton.TabStop = false;
            // 
            // hok_descriptionInformationButton
            // 
            this.hok_descriptionInformationButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.hok_descriptionInformationButton.DeviatingImage = null;
            this.hok_descriptionInformationButton.InfoText = "{res:fenladex_hok_description_tip}";
            this.hok_descriptionInformationButton.Location = new System.Drawing.Point(796, 129);
            this.hok_descriptionInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.hok_descriptionInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
            this.hok_descriptionInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
            this.hok_descriptionInformationButton.Name = "hok_descriptionInformationButton";
            this.hok_descriptionInformationButton.Size = new System.Drawing.Size(20, 20);
            this.hok_descriptionInformationButton.TabIndex = 14;
            this.hok_descriptionInformationButton.TabStop = false;
            // 
            // hok_definitionInformationButton
            // 
            this.hok_definitionInformationButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.hok_definitionInformationButton.DeviatingImage = null;
            this.hok_definitionInformationButton.InfoText = "{res:fenladex_hok_definition_tip}";
            this.hok_definitionInformationButton.Location = new System.Drawing.Point(796, 334);
            this.hok_definitionInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.hok_definitionInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
            this.hok_definitionInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
            this.hok_definitionInformationButton.Name = "hok_definitionInformationButton";
            this.hok_definitionInformationButton.Size = new System.Drawing.Size(20, 20);
            this.hok_definitionInformationButton.TabIndex = 22;
            this.hok_definitionInformationButton.TabStop = false;
            // 
            // hok_commentInformationButton
            // 
            this.hok_commentInformationButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.hok_commentInformationButton.DeviatingImage = null;
            this.hok_commentInformationButton.InfoText = "{res:fenladex_hok_comment_tip}";
            this.hok_commentInformationButton.Location = new System.Drawing.Point(796, 479);
            this.hok_commentInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.hok_commentInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
            this.hok_commentInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
            this.hok_commentInformationButton.Name = "hok_commentInformationButton";
            this.hok_commentInformationButton.Size = new System.Drawing.Size(20, 20);
            this.hok_commentInformationButton.TabIndex = 24;
            this.hok_commentInformationButton.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 22F));
            this.tableLayoutPanel1.Controls.Add(this.hok_location_urlInformationButton, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.hok_commentInformationButton, 2, 8);
            this.tableLayoutPanel1.Controls.Add(hok_codeLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(hok_commentLabel, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.hok_definitionInformationButton, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.hok_codeTextBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.hok_codeInformationButton, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.hok_descriptionInformationButton, 2, 4);
            this.tableLayoutPanel1.Controls.Add(hok_definitionLabel, 0, 7);
            this.tableLayoutPanel1.Controls.Add(hok_location_urlLabel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(hok_load_orderLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.hok_languageInformationButton, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.hok_active_flagInformationButton, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.hok_load_orderNumericUpDown, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.hok_load_orderInformationButton, 2, 1);
            this.tableLayoutPanel1.Controls.Add(hok_active_flagLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.hok_active_flagCheckBox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(hok_languageLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.hok_descriptionTextBox, 1, 4);
            this.tableLayoutPanel1.Controls.Add(hok_descriptionLabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.hok_languageComboBox, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.hok_definitionTextBox, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.hok_commentTextBox, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.hok_always_load_from_remoteLabel, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.hok_always_load_from_remoteCheckBox, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.hok_always_load_from_remoteInformationButton, 2, 6);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new Padding(5);
            this.tableLayoutPanel1.RowCount = 9;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(819, 625);
            this.tableLayoutPanel1.TabIndex = 48;
            // 
            // hok_location_urlInformationButton
            // 
            this.hok_location_urlInformationButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.hok_location_urlInformationButton.DeviatingImage = null;
            this.hok_location_urlInformationButton.InfoText = "{res:fenladex_hok_location_url_tip}";
            this.hok_location_urlInformationButton.Location = new System.Drawing.Point(796, 274);
            this.hok_location_urlInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.hok_location_urlInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
            this.hok_location_urlInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
            this.hok_location_urlInformationButton.Name = "hok_location_urlInformationButton";
            this.hok_location_urlInformationButton.Size = new System.Drawing.Size(20, 20);
            this.hok_location_urlInformationButton.TabIndex = 16;
            this.hok_location_urlInformationButton.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoScroll = true;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanel2.Controls.Add(this.selectFileButton, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.hok_location_urlTextBox, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(155, 270);
            this.tableLayoutPanel2.Margin = new Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(637, 30);
            this.tableLayoutPanel2.TabIndex = 49;
            // 
            // hok_always_load_from_remoteLabel
            // 
            this.hok_always_load_from_remoteLabel.AutoSize = true;
            this.hok_always_load_from_remoteLabel.Location = new System.Drawing.Point(7, 300);
            this.hok_always_load_from_remoteLabel.Margin = new Padding(2, 0, 2, 0);
            this.hok_always_load_from_remoteLabel.Name = "hok_always_load_from_remoteLabel";
            this.hok_always_load_from_remoteLabel.Size = new System.Drawing.Size(141, 26);
            this.hok_always_load_from_remoteLabel.TabIndex = 17;
            this.hok_always_load_from_remoteLabel.Text = "{res:fenladex_always_load_from_remote_location}";
            // 
            // hok_always_load_from_remoteCheckBox
            // 
            this.hok_always_load_from_remoteCheckBox.AutoSize = true;
            this.hok_always_load_from_remoteCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", iea_hooks_vBindingSource, "hok_load_always_from_remote", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.hok_always_load_from_remoteCheckBox.Location = new System.Drawing.Point(158, 303);
            this.hok_always_load_from_remoteCheckBox.Name = "hok_always_load_from_remoteCheckBox";
            this.hok_always_load_from_remoteCheckBox.Size = new System.Drawing.Size(15, 14);
            this.hok_always_load_from_remoteCheckBox.TabIndex = 18;
            this.hok_always_load_from_remoteCheckBox.UseVisualStyleBackColor = true;
            // 
            // hok_always_load_from_remoteInformationButton
            // 
            this.hok_always_load_from_remoteInformationButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.hok_always_load_from_remoteInformationButton.DeviatingImage = null;
            this.hok_always_load_from_remoteInformationButton.InfoText = "{res:fenladex_always_load_from_remote_location_tip}";
            this.hok_always_load_from_remoteInformationButton.Location = new System.Drawing.Point(796, 304);
            this.hok_always_load_from_remoteInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.hok_always_load_from_remoteInformationButton.MaximumSize = new System.Drawing.Size(20, 20);
            this.hok_always_load_from_remoteInformationButton.MinimumSize = new System.Drawing.Size(20, 20);
            this.hok_always_load_from_remoteInformationButton.Name = "hok_always_load_from_remoteInformationButton";
            this.hok_always_load_from_remoteInformationButton.Size = new System.Drawing.Size(20, 20);
            this.hok_always_load_from_remoteInformationButton.TabIndex = 19;
            this.hok_always_load_from_remoteInformationButton.TabStop = false;
            // 
            // HookEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "HookEdit";
            this.Size = new System.Drawing.Size(819, 625);
            ((System.ComponentModel.ISupportInitialize)(iea_hooks_vBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(hookCodeLanguageBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(hok_load_orderNumericUpDown)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ResumeLayout(false);
        }
    }
}

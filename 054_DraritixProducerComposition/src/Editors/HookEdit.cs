/*
 * Edits one hook record in a Windows Forms user control. A caller passes the model cache, model
 * and hook to SetDataSource, which stores them and runs LoadData. LoadData fills the language
 * list, binds the hook to every input and refreshes one Locker per lockable field. The
 * designer-built bindings write each edit straight into the shared _editedHook. The browse button
 * loads an assembly file into that same object, setting its path, size, checksum and bytes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Composition.Editors
{
    public class HookEdit : EditorBase
    {
        /// <summary>
        /// One Locker per editable field. Each pairs the input control with its lock icon and with
        /// accessors for the hook's matching lock flag and for hok_from_central_model_flag.
        /// </summary>
        private readonly List<Locker> _controls;
        /// <summary>
        /// The single hook that the bindings, the Lockers and the browse handler all read and
        /// write, so it must be assigned through SetDataSource before any of them run.
        /// </summary>
        private icn_hooks_v _editedHook;

        /// <summary>
        /// Holds the two binding sources so that Dispose can release them.
        /// </summary>
        private IContainer components = null;
        private TextBox _hokDescriptionTextbox;
        private BindingSource hookBindingSource;
        private BindingSource _availableLanguagesBindingSorce;
        private TextBox _hokCodeTextbox;
        private NumericUpDown _hokPrecedenceUpDown;
        private CheckBox _hokIsDisabledCheckBox;
        private ComboBox _hokLanguageCombobox;
        private TextBox _hokDefinitionTextbox;
        private TextBox _hokCommentTextbox;
        private TextBox _hokFileLocationlTextbox;
        private Button btnBrowse;
        private Draritix.Producer.Windows.Forms.InformationButton ibHok_code;
        private Draritix.Producer.Windows.Forms.InformationButton ibHok_load_order;
        private Draritix.Producer.Windows.Forms.InformationButton ibHok_active_flag;
        private Draritix.Producer.Windows.Forms.InformationButton ibHok_language;
        private Draritix.Producer.Windows.Forms.InformationButton ibHok_description;
        private Draritix.Producer.Windows.Forms.InformationButton ibHok_location_url;
        private Draritix.Producer.Windows.Forms.InformationButton ibHok_definition;
        private TableLayoutPanel _hookTableLayoutPanel;
        private TableLayoutPanel _locationTableLayoutPanel;
        private Draritix.Producer.Windows.Forms.InformationButton ibHok_comment;
        private Draritix.Windows.Forms.AdvancedLabel _hokLoadAlwaysLabel;
        private CheckBox _hokLoadAlwaysCheckBox;
        private Draritix.Producer.Windows.Forms.InformationButton ibHok_load_always_remote_flag;
        private PictureBox pbHok_code;
        private PictureBox pbHok_load_order;
        private PictureBox pbHok_active_flag;
        private PictureBox pbHok_language;
        private PictureBox pbHok_description;
        private PictureBox pbHok_location_url;
        private PictureBox pbHok_load_always_remote_flag;
        private PictureBox pbHok_definition;
        private PictureBox pbHok_comment;

        public HookEdit()
        {
            try
            {
                InitializeComponent();

                // The lambdas read _editedHook when they are called, not when they are built, so
                // they follow whichever hook SetDataSource assigns later. The field order matches
                // the table rows from code down to comment.
                _controls = new List<Locker>
                               {
                                   new Locker(this, _hokCodeTextbox, pbHok_code, isLocked => _editedHook.hok_lock_code = isLocked, () => _editedHook.hok_lock_code, () => _editedHook.hok_from_central_model_flag),
                                   new Locker(this, _hokPrecedenceUpDown, pbHok_load_order, isLocked => _editedHook.hok_lock_load_order = isLocked, () => _editedHook.hok_lock_load_order, () => _editedHook.hok_from_central_model_flag),
                                   new Locker(this, _hokIsDisabledCheckBox, pbHok_active_flag, isLocked => _editedHook.hok_lock_active_flag = isLocked, () => _editedHook.hok_lock_active_flag, () => _editedHook.hok_from_central_model_flag),
                                   new Locker(this, _hokLanguageCombobox, pbHok_language, isLocked => _editedHook.hok_lock_language = isLocked, () => _editedHook.hok_lock_language, () => _editedHook.hok_from_central_model_flag),
                                   new Locker(this, _hokDescriptionTextbox, pbHok_description, isLocked => _editedHook.hok_lock_description = isLocked, () => _editedHook.hok_lock_description, () => _editedHook.hok_from_central_model_flag),
                                   new Locker(this, _hokFileLocationlTextbox, pbHok_location_url, isLocked => _editedHook.hok_lock_location_url = isLocked, () => _editedHook.hok_lock_location_url, () => _editedHook.hok_from_central_model_flag),
                                   new Locker(this, _hokLoadAlwaysCheckBox, pbHok_load_always_remote_flag, isLocked => _editedHook.hok_lock_load_always_from_remote = isLocked, () => _editedHook.hok_lock_load_always_from_remote, () => _editedHook.hok_from_central_model_flag),
                                   new Locker(this, _hokDefinitionTextbox, pbHok_definition, isLocked => _editedHook.hok_lock_definition = isLocked, () => _editedHook.hok_lock_definition, () => _editedHook.hok_from_central_model_flag),
                                   new Locker(this, _hokCommentTextbox, pbHok_comment, isLocked => _editedHook.hok_lock_comment = isLocked, () => _editedHook.hok_lock_comment, () => _editedHook.hok_from_central_model_flag),
                               };
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, true);
            }
        } 

        /// <summary>
        /// Must run before the user edits, since the bindings and Lockers work only on the hook
        /// stored here.
        /// </summary>
        public void SetDataSource(
            ModelCache modelCache,
            icn_models_v model, 
            icn_hooks_v hook)
        {
            try
            {
                Model = model;
                ModelCache = modelCache;
                _editedHook = hook;

                LoadData();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, true);
            }
        }

        private void LoadData()
        {
            try
            {
                // The nullable key type matches the item type given to this binding source in
                // InitializeComponent. The Key column becomes the combo box value written to
                // hok_language, and the Value column is the translated display name.
                var availableLanguages = new Dictionary<icn_hooks_vHok_language?, String>();
                availableLanguages.Add(icn_hooks_vHok_language.CSharp, DataContext.Current.Translations.fenladex_csharp);
                availableLanguages.Add(icn_hooks_vHok_language.VisualBasic, DataContext.Current.Translations.fenladex_visual_basic);
                availableLanguages.Add(icn_hooks_vHok_language.JScript, DataContext.Current.Translations.fenladex_jscript);

                // Set before the hook source, so the combo box already holds its three items when
                // the hook's language is bound to SelectedValue.
                _availableLanguagesBindingSorce.DataSource = availableLanguages;

                // Replaces the design-time type with the live hook, which pushes its values into
                // every bound control.
                hookBindingSource.DataSource = _editedHook;

                // Runs after binding, so each Locker reads the newly assigned hook.
                foreach (var control in _controls)
                    control.Update();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, true);
            }
        }
        
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // The filter is formed by filling a resource pattern with the translated label and
                // the assembly extension.
                var dialog = new OpenFileDialog
                {
                    DefaultExt = Properties.Resources.ASSEMBLY_EXTENSION,
                    Filter = String.Format(
                    Properties.Resources.FileDialogFilter, 
                    DataContext.Current.Translations.fenladex_assemblies, 
                    Properties.Resources.ASSEMBLY_EXTENSION)
                };

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The path is stored before the file is read. If ReadAllBytes throws, the hook
                    // keeps the new path while its size, checksum and content stay unchanged.
                    _editedHook.hok_location_url = dialog.FileName;

                    // Reads the whole file into memory. For a 2048-byte file the size becomes
                    // 2048, and the same array feeds both the checksum and hok_content.
                    var fileContent = System.IO.File.ReadAllBytes(_editedHook.hok_location_url);

                    if (fileContent != null)
                    {
                        _editedHook.hok_file_size_bytes = fileContent.Length;
                    }
                    else
                    {
                        _editedHook.hok_file_size_bytes = 0;
                    }

                    _editedHook.hok_checksum = Utility.Current.DetermineChecksum(fileContent);
                    _editedHook.hok_content = fileContent;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, true);
            }
        }

        /// <summary>
        /// Releases the components container here, while base.Dispose handles the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 9-row, 4-column table with a label, an input, a lock icon and an info button
        /// for each field. The location row holds a nested panel with the path box and the browse
        /// button. Every input binds to a hok_ property with OnPropertyChanged, so the hook changes
        /// on each edit rather than on validation.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this._hokDescriptionTextbox = new TextBox();
            this.hookBindingSource = new BindingSource(this.components);
            this._availableLanguagesBindingSorce = new BindingSource(this.components);
            this._hokCodeTextbox = new TextBox();
            this._hokPrecedenceUpDown = new NumericUpDown();
            this._hokIsDisabledCheckBox = new CheckBox();
            this._hokLanguageCombobox = new ComboBox();
            this._hokDefinitionTextbox = new TextBox();
            this._hokCommentTextbox = new TextBox();
            this._hokFileLocationlTextbox = new TextBox();
            this.btnBrowse = new Button();
            this.ibHok_code = new Draritix.Producer.Windows.Forms.InformationButton();
            this.ibHok_load_order = new Draritix.Producer.Windows.Forms.InformationButton();
            this.ibHok_active_flag = new Draritix.Producer.Windows.Forms.InformationButton();
            this.ibHok_language = new Draritix.Producer.Windows.Forms.InformationButton();
            this.ibHok_description = new Draritix.Producer.Windows.Forms.InformationButton();
            this.ibHok_location_url = new Draritix.Producer.Windows.Forms.InformationButton();
            this.ibHok_definition = new Draritix.Producer.Windows.Forms.InformationButton();
            this._hookTableLayoutPanel = new TableLayoutPanel();
            this.ibHok_comment = new Draritix.Producer.Windows.Forms.InformationButton();
            this._locationTableLayoutPanel = new TableLayoutPanel();
            this._hokLoadAlwaysLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this._hokLoadAlwaysCheckBox = new CheckBox();
            this.ibHok_load_always_remote_flag = new Draritix.Producer.Windows.Forms.InformationButton();
            this.pbHok_code = new PictureBox();
            this.pbHok_load_order = new PictureBox();
            this.pbHok_active_flag = new PictureBox();
            this.pbHok_language = new PictureBox();
            this.pbHok_description = new PictureBox();
            this.pbHok_location_url = new PictureBox();
            this.pbHok_load_always_remote_flag = new PictureBox();
            this.pbHok_definition = new PictureBox();
            this.pbHok_comment = new PictureBox();
            Draritix.Windows.Forms.AdvancedLabel lblCode = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel lblLoadOrder = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel lblLanguage = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel lblDisabled = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel lblDescription = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel lblDefinition = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel lblLocation = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel lblComment = new Draritix.Windows.Forms.AdvancedLabel();
            ((ISupportInitialize)(this.hookBindingSource)).BeginInit();
            ((ISupportInitialize)(this._availableLanguagesBindingSorce)).BeginInit();
            ((ISupportInitialize)(this._hokPrecedenceUpDown)).BeginInit();
            this._hookTableLayoutPanel.SuspendLayout();
            this._locationTableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(this.pbHok_code)).BeginInit();
            ((ISupportInitialize)(this.pbHok_load_order)).BeginInit();
            ((ISupportInitialize)(this.pbHok_active_flag)).BeginInit();
            ((ISupportInitialize)(this.pbHok_language)).BeginInit();
            ((ISupportInitialize)(this.pbHok_description)).BeginInit();
            ((ISupportInitialize)(this.pbHok_location_url)).BeginInit();
            ((ISupportInitialize)(this.pbHok_load_always_remote_flag)).BeginInit();
            ((ISupportInitialize)(this.pbHok_definition)).BeginInit();
            ((ISupportInitialize)(this.pbHok_comment)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCode
            // 
            lblCode.AutoSize = true;
            lblCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblCode.Location = new System.Drawing.Point(6, 9);
            lblCode.Name = "lblCode";
            lblCode.Size = new System.Drawing.Size(40, 13);
            lblCode.TabIndex = 0;
            lblCode.Text = "Code:";
            // 
            // lblLoadOrder
            // 
            lblLoadOrder.AutoSize = true;
            lblLoadOrder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblLoadOrder.Location = new System.Drawing.Point(6, 35);
            lblLoadOrder.Name = "lblLoadOrder";
            lblLoadOrder.Size = new System.Drawing.Size(74, 13);
            lblLoadOrder.TabIndex = 4;
            lblLoadOrder.Text = "Load order:";
            // 
            // lblLanguage
            // 
            lblLanguage.AutoSize = true;
            lblLanguage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblLanguage.Location = new System.Drawing.Point(6, 84);
            lblLanguage.Name = "lblLanguage";
            lblLanguage.Size = new System.Drawing.Size(67, 13);
            lblLanguage.TabIndex = 12;
            lblLanguage.Text = "Language:";
            // 
            // lblDisabled
            // 
            lblDisabled.AutoSize = true;
            lblDisabled.Location = new System.Drawing.Point(6, 61);
            lblDisabled.Name = "lblDisabled";
            lblDisabled.Size = new System.Drawing.Size(40, 13);
            lblDisabled.TabIndex = 8;
            lblDisabled.Text = "Active:";
            // 
            // lblDescription
            // 
            lblDescription.AutoSize = true;
            lblDescription.Location = new System.Drawing.Point(6, 108);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new System.Drawing.Size(63, 13);
            lblDescription.TabIndex = 16;
            lblDescription.Text = "Description:";
            // 
            // lblDefinition
            // 
            lblDefinition.AutoSize = true;
            lblDefinition.Location = new System.Drawing.Point(6, 247);
            lblDefinition.Name = "lblDefinition";
            lblDefinition.Size = new System.Drawing.Size(54, 13);
            lblDefinition.TabIndex = 28;
            lblDefinition.Text = "Definition:";
            // 
            // lblLocation
            // 
            lblLocation.AutoSize = true;
            lblLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblLocation.Location = new System.Drawing.Point(6, 180);
            lblLocation.Name = "lblLocation";
            lblLocation.Size = new System.Drawing.Size(60, 13);
            lblLocation.TabIndex = 20;
            lblLocation.Text = "Location:";
            // 
            // lblComment
            // 
            lblComment.AutoSize = true;
            lblComment.Location = new System.Drawing.Point(6, 328);
            lblComment.Name = "lblComment";
            lblComment.Size = new System.Drawing.Size(54, 13);
            lblComment.TabIndex = 32;
            lblComment.Text = "Comment:";
            // 
            // _hokDescriptionTextbox
            // 
            this._hokDescriptionTextbox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this._hokDescriptionTextbox.DataBindings.Add(new Binding("Text", this.hookBindingSource, "hok_description", true, DataSourceUpdateMode.OnPropertyChanged));
            this._hokDescriptionTextbox.Location = new System.Drawing.Point(150, 108);
            this._hokDescriptionTextbox.Multiline = true;
            this._hokDescriptionTextbox.Name = "_hokDescriptionTextbox";
            this._hokDescriptionTextbox.ScrollBars = ScrollBars.Vertical;
            this._hokDescriptionTextbox.Size = new System.Drawing.Size(380, 60);
            this._hokDescriptionTextbox.TabIndex = 17;
            // 
            // hookBindingSource
            // 
            this.hookBindingSource.DataSource = typeof(icn_hooks_v);
            // 
            // _availableLanguagesBindingSorce
            // 
            this._availableLanguagesBindingSorce.DataSource = typeof(KeyValuePair<icn_hooks_vHok_language?, String>);
            // 
            // _hokCodeTextbox
            // 
            this._hokCodeTextbox.DataBindings.Add(new Binding("Text", this.hookBindingSource, "hok_code", true, DataSourceUpdateMode.OnPropertyChanged));
            this._hokCodeTextbox.Location = new System.Drawing.Point(150, 6);
            this._hokCodeTextbox.Name = "_hokCodeTextbox";
            this._hokCodeTextbox.Size = new System.Drawing.Size(200, 20);
            this._hokCodeTextbox.TabIndex = 1;
            // 
            // _hokPrecedenceUpDown
            // 
            this._hokPrecedenceUpDown.DataBindings.Add(new Binding("Value", this.hookBindingSource, "hok_load_order", true, DataSourceUpdateMode.OnPropertyChanged));
            this._hokPrecedenceUpDown.Location = new System.Drawing.Point(150, 32);
            this._hokPrecedenceUpDown.Name = "_hokPrecedenceUpDown";
            this._hokPrecedenceUpDown.Size = new System.Drawing.Size(80, 20);
            this._hokPrecedenceUpDown.TabIndex = 5;
            // 
            // _hokIsDisabledCheckBox
            // 
            this._hokIsDisabledCheckBox.AutoSize = true;
            this._hokIsDisabledCheckBox.DataBindings.Add(new Binding("Checked", this.hookBindingSource, "hok_active_flag", true, DataSourceUpdateMode.OnPropertyChanged));
            this._hokIsDisabledCheckBox.Location = new System.Drawing.Point(150, 61);
            this._hokIsDisabledCheckBox.Name = "_hokIsDisabledCheckBox";
            this._hokIsDisabledCheckBox.Size = new System.Drawing.Size(15, 14);
            this._hokIsDisabledCheckBox.TabIndex = 9;
            this._hokIsDisabledCheckBox.UseVisualStyleBackColor = true;
            // 
            // _hokLanguageCombobox
            // 
            this._hokLanguageCombobox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this._hokLanguageCombobox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this._hokLanguageCombobox.DataBindings.Add(new Binding("SelectedValue", this.hookBindingSource, "hok_language", true, DataSourceUpdateMode.OnPropertyChanged));
            this._hokLanguageCombobox.DataSource = this._availableLanguagesBindingSorce;
            this._hokLanguageCombobox.DisplayMember = "Value";
            this._hokLanguageCombobox.FormattingEnabled = true;
            this._hokLanguageCombobox.Location = new System.Drawing.Point(150, 81);
            this._hokLanguageCombobox.Name = "_hokLanguageCombobox";
            this._hokLanguageCombobox.Size = new System.Drawing.Size(200, 21);
            this._hokLanguageCombobox.TabIndex = 13;
            this._hokLanguageCombobox.ValueMember = "Key";
            // 
            // _hokDefinitionTextbox
            // 
            this._hokDefinitionTextbox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this._hokDefinitionTextbox.DataBindings.Add(new Binding("Text", this.hookBindingSource, "hok_definition", true, DataSourceUpdateMode.OnPropertyChanged));
            this._hokDefinitionTextbox.Location = new System.Drawing.Point(150, 244);
            this._hokDefinitionTextbox.Multiline = true;
            this._hokDefinitionTextbox.Name = "_hokDefinitionTextbox";
            this._hokDefinitionTextbox.ScrollBars = ScrollBars.Vertical;
            this._hokDefinitionTextbox.Size = new System.Drawing.Size(380, 75);
            this._hokDefinitionTextbox.TabIndex = 29;
            // 
            // _hokCommentTextbox
            // 
            this._hokCommentTextbox.AcceptsReturn = true;
            this._hokCommentTextbox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this._hokCommentTextbox.DataBindings.Add(new Binding("Text", this.hookBindingSource, "hok_comment", true, DataSourceUpdateMode.OnPropertyChanged));
            this._hokCommentTextbox.Location = new System.Drawing.Point(150, 325);
            this._hokCommentTextbox.Multiline = true;
            this._hokCommentTextbox.Name = "_hokCommentTextbox";
            this._hokCommentTextbox.ScrollBars = ScrollBars.Vertical;
            this._hokCommentTextbox.Size = new System.Drawing.Size(380, 75);
            this._hokCommentTextbox.TabIndex = 33;
            // 
            // _hokFileLocationlTextbox
            // 
            this._hokFileLocationlTextbox.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this._hokFileLocationlTextbox.DataBindings.Add(new Binding("Text", this.hookBindingSource, "hok_location_url", true, DataSourceUpdateMode.OnPropertyChanged));
            this._hokFileLocationlTextbox.Location = new System.Drawing.Point(3, 5);
            this._hokFileLocationlTextbox.Name = "_hokFileLocationlTextbox";
            this._hokFileLocationlTextbox.Size = new System.Drawing.Size(294, 20);
            this._hokFileLocationlTextbox.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(303, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(74, 23);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // ibHok_code
            // 
            this.ibHok_code.Anchor = AnchorStyles.Left;
            this.ibHok_code.InfoText = "Unique code of the hook.";
            this.ibHok_code.Location = new System.Drawing.Point(560, 7);
            this.ibHok_code.Margin = new Padding(3, 0, 3, 0);
            this.ibHok_code.Name = "ibHok_code";
            this.ibHok_code.Size = new System.Drawing.Size(16, 16);
            this.ibHok_code.TabIndex = 3;
            this.ibHok_code.TabStop = false;
            // 
            // ibHok_load_order
            // 
            this.ibHok_load_order.Anchor = AnchorStyles.Left;
            this.ibHok_load_order.InfoText = "Order in which the hooks are loaded.";
            this.ibHok_load_order.Location = new System.Drawing.Point(560, 34);
            this.ibHok_load_order.Margin = new Padding(3, 0, 3, 0);
            this.ibHok_load_order.Name = "ibHok_load_order";
            this.ibHok_load_order.Size = new System.Drawing.Size(16, 16);
            this.ibHok_load_order.TabIndex = 7;
            this.ibHok_load_order.TabStop = false;
            // 
            // ibHok_active_flag
            // 
            this.ibHok_active_flag.Anchor = AnchorStyles.Left;
            this.ibHok_active_flag.InfoText = "Whether the hook is active.";
            this.ibHok_active_flag.Location = new System.Drawing.Point(560, 60);
            this.ibHok_active_flag.Margin = new Padding(3, 0, 3, 0);
            this.ibHok_active_flag.Name = "ibHok_active_flag";
            this.ibHok_active_flag.Size = new System.Drawing.Size(16, 16);
            this.ibHok_active_flag.TabIndex = 11;
            this.ibHok_active_flag.TabStop = false;
            // 
            // ibHok_language
            // 
            this.ibHok_language.Anchor = AnchorStyles.Left;
            this.ibHok_language.InfoText = "Programming language of the hook.";
            this.ibHok_language.Location = new System.Drawing.Point(560, 83);
            this.ibHok_language.Margin = new Padding(3, 0, 3, 0);
            this.ibHok_language.Name = "ibHok_language";
            this.ibHok_language.Size = new System.Drawing.Size(16, 16);
            this.ibHok_language.TabIndex = 15;
            this.ibHok_language.TabStop = false;
            // 
            // ibHok_description
            // 
            this.ibHok_description.Anchor = AnchorStyles.Left;
            this.ibHok_description.InfoText = "Description of the hook.";
            this.ibHok_description.Location = new System.Drawing.Point(560, 130);
            this.ibHok_description.Margin = new Padding(3, 0, 3, 0);
            this.ibHok_description.Name = "ibHok_description";
            this.ibHok_description.Size = new System.Drawing.Size(16, 16);
            this.ibHok_description.TabIndex = 19;
            this.ibHok_description.TabStop = false;
            // 
            // ibHok_location_url
            // 
            this.ibHok_location_url.Anchor = AnchorStyles.Left;
            this.ibHok_location_url.InfoText = "Location of the assembly containing the hook.";
            this.ibHok_location_url.Location = new System.Drawing.Point(560, 179);
            this.ibHok_location_url.Margin = new Padding(3, 0, 3, 0);
            this.ibHok_location_url.Name = "ibHok_location_url";
            this.ibHok_location_url.Size = new System.Drawing.Size(16, 16);
            this.ibHok_location_url.TabIndex = 23;
            this.ibHok_location_url.TabStop = false;
            // 
            // ibHok_definition
            // 
            this.ibHok_definition.Anchor = AnchorStyles.Left;
            this.ibHok_definition.InfoText = "Definition of the hook.";
            this.ibHok_definition.Location = new System.Drawing.Point(560, 274);
            this.ibHok_definition.Margin = new Padding(3, 0, 3, 0);
            this.ibHok_definition.Name = "ibHok_definition";
            this.ibHok_definition.Size = new System.Drawing.Size(16, 16);
            this.ibHok_definition.TabIndex = 31;
            this.ibHok_definition.TabStop = false;
            // 
            // _hookTableLayoutPanel
            // 
            this._hookTableLayoutPanel.ColumnCount = 4;
            this._hookTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 144F));
            this._hookTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._hookTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 22F));
            this._hookTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            this._hookTableLayoutPanel.Controls.Add(this.ibHok_comment, 3, 8);
            this._hookTableLayoutPanel.Controls.Add(this._locationTableLayoutPanel, 1, 5);
            this._hookTableLayoutPanel.Controls.Add(this.ibHok_definition, 3, 7);
            this._hookTableLayoutPanel.Controls.Add(lblLoadOrder, 0, 1);
            this._hookTableLayoutPanel.Controls.Add(lblLocation, 0, 5);
            this._hookTableLayoutPanel.Controls.Add(this.ibHok_location_url, 3, 5);
            this._hookTableLayoutPanel.Controls.Add(this._hokCodeTextbox, 1, 0);
            this._hookTableLayoutPanel.Controls.Add(this.ibHok_code, 3, 0);
            this._hookTableLayoutPanel.Controls.Add(this.ibHok_description, 3, 4);
            this._hookTableLayoutPanel.Controls.Add(lblDefinition, 0, 7);
            this._hookTableLayoutPanel.Controls.Add(lblComment, 0, 8);
            this._hookTableLayoutPanel.Controls.Add(lblLanguage, 0, 3);
            this._hookTableLayoutPanel.Controls.Add(this.ibHok_active_flag, 3, 2);
            this._hookTableLayoutPanel.Controls.Add(this.ibHok_language, 3, 3);
            this._hookTableLayoutPanel.Controls.Add(this._hokPrecedenceUpDown, 1, 1);
            this._hookTableLayoutPanel.Controls.Add(this.ibHok_load_order, 3, 1);
            this._hookTableLayoutPanel.Controls.Add(lblDisabled, 0, 2);
            this._hookTableLayoutPanel.Controls.Add(this._hokIsDisabledCheckBox, 1, 2);
            this._hookTableLayoutPanel.Controls.Add(lblDescription, 0, 4);
            this._hookTableLayoutPanel.Controls.Add(this._hokDescriptionTextbox, 1, 4);
            this._hookTableLayoutPanel.Controls.Add(lblCode, 0, 0);
            this._hookTableLayoutPanel.Controls.Add(this._hokLanguageCombobox, 1, 3);
            this._hookTableLayoutPanel.Controls.Add(this._hokDefinitionTextbox, 1, 7);
            this._hookTableLayoutPanel.Controls.Add(this._hokCommentTextbox, 1, 8);
            this._hookTableLayoutPanel.Controls.Add(this._hokLoadAlwaysLabel, 0, 6);
            this._hookTableLayoutPanel.Controls.Add(this._hokLoadAlwaysCheckBox, 1, 6);
            this._hookTableLayoutPanel.Controls.Add(this.ibHok_load_always_remote_flag, 3, 6);
            this._hookTableLayoutPanel.Controls.Add(this.pbHok_code, 2, 0);
            this._hookTableLayoutPanel.Controls.Add(this.pbHok_load_order, 2, 1);
            this._hookTableLayoutPanel.Controls.Add(this.pbHok_active_flag, 2, 2);
            this._hookTableLayoutPanel.Controls.Add(this.pbHok_language, 2, 3);
            this._hookTableLayoutPanel.Controls.Add(this.pbHok_description, 2, 4);
            this._hookTableLayoutPanel.Controls.Add(this.pbHok_location_url, 2, 5);
            this._hookTableLayoutPanel.Controls.Add(this.pbHok_load_always_remote_flag, 2, 6);
            this._hookTableLayoutPanel.Controls.Add(this.pbHok_definition, 2, 7);
            this._hookTableLayoutPanel.Controls.Add(this.pbHok_comment, 2, 8);
            this._hookTableLayoutPanel.Dock = DockStyle.Fill;
            this._hookTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._hookTableLayoutPanel.Name = "_hookTableLayoutPanel";
            this._hookTableLayoutPanel.Padding = new Padding(3);
            this._hookTableLayoutPanel.RowCount = 9;
            this._hookTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._hookTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._hookTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._hookTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._hookTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._hookTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._hookTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._hookTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._hookTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._hookTableLayoutPanel.Size = new System.Drawing.Size(590, 420);
            this._hookTableLayoutPanel.TabIndex = 0;
            // 
            // ibHok_comment
            // 
            this.ibHok_comment.Anchor = AnchorStyles.Left;
            this.ibHok_comment.InfoText = "Comment on the hook.";
            this.ibHok_comment.Location = new System.Drawing.Point(560, 355);
            this.ibHok_comment.Margin = new Padding(3, 0, 3, 0);
            this.ibHok_comment.Name = "ibHok_comment";
            this.ibHok_comment.Size = new System.Drawing.Size(16, 16);
            this.ibHok_comment.TabIndex = 35;
            this.ibHok_comment.TabStop = false;
            // 
            // _locationTableLayoutPanel
            // 
            this._locationTableLayoutPanel.ColumnCount = 2;
            this._locationTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._locationTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            this._locationTableLayoutPanel.Controls.Add(this.btnBrowse, 1, 0);
            this._locationTableLayoutPanel.Controls.Add(this._hokFileLocationlTextbox, 0, 0);
            this._locationTableLayoutPanel.Dock = DockStyle.Fill;
            this._locationTableLayoutPanel.Location = new System.Drawing.Point(147, 171);
            this._locationTableLayoutPanel.Name = "_locationTableLayoutPanel";
            this._locationTableLayoutPanel.RowCount = 1;
            this._locationTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._locationTableLayoutPanel.Size = new System.Drawing.Size(380, 30);
            this._locationTableLayoutPanel.TabIndex = 21;
            // 
            // _hokLoadAlwaysLabel
            // 
            this._hokLoadAlwaysLabel.AutoSize = true;
            this._hokLoadAlwaysLabel.Location = new System.Drawing.Point(6, 207);
            this._hokLoadAlwaysLabel.Margin = new Padding(3, 3, 3, 0);
            this._hokLoadAlwaysLabel.Name = "_hokLoadAlwaysLabel";
            this._hokLoadAlwaysLabel.Size = new System.Drawing.Size(135, 26);
            this._hokLoadAlwaysLabel.TabIndex = 24;
            this._hokLoadAlwaysLabel.Text = "Always load from remote location:";
            // 
            // _hokLoadAlwaysCheckBox
            // 
            this._hokLoadAlwaysCheckBox.AutoSize = true;
            this._hokLoadAlwaysCheckBox.DataBindings.Add(new Binding("Checked", this.hookBindingSource, "hok_load_always_from_remote", true, DataSourceUpdateMode.OnPropertyChanged));
            this._hokLoadAlwaysCheckBox.Location = new System.Drawing.Point(150, 207);
            this._hokLoadAlwaysCheckBox.Name = "_hokLoadAlwaysCheckBox";
            this._hokLoadAlwaysCheckBox.Size = new System.Drawing.Size(15, 14);
            this._hokLoadAlwaysCheckBox.TabIndex = 25;
            this._hokLoadAlwaysCheckBox.UseVisualStyleBackColor = true;
            // 
            // ibHok_load_always_remote_flag
            // 
            this.ibHok_load_always_remote_flag.Anchor = AnchorStyles.Left;
            this.ibHok_load_always_remote_flag.InfoText = "Whether the assembly is always loaded from its remote location.";
            this.ibHok_load_always_remote_flag.Location = new System.Drawing.Point(560, 212);
            this.ibHok_load_always_remote_flag.Margin = new Padding(3, 0, 3, 0);
            this.ibHok_load_always_remote_flag.Name = "ibHok_load_always_remote_flag";
            this.ibHok_load_always_remote_flag.Size = new System.Drawing.Size(16, 16);
            this.ibHok_load_always_remote_flag.TabIndex = 27;
            this.ibHok_load_always_remote_flag.TabStop = false;
            // 
            // pbHok_code
            // 
            this.pbHok_code.Anchor = AnchorStyles.Left;
            this.pbHok_code.Image = Properties.Resources.lock_16;
            this.pbHok_code.Location = new System.Drawing.Point(536, 7);
            this.pbHok_code.Margin = new Padding(3, 0, 3, 0);
            this.pbHok_code.MaximumSize = new System.Drawing.Size(16, 16);
            this.pbHok_code.MinimumSize = new System.Drawing.Size(16, 16);
            this.pbHok_code.Name = "pbHok_code";
            this.pbHok_code.Size = new System.Drawing.Size(16, 16);
            this.pbHok_code.TabIndex = 2;
            this.pbHok_code.TabStop = false;
            // 
            // pbHok_load_order
            // 
            this.pbHok_load_order.Anchor = AnchorStyles.Left;
            this.pbHok_load_order.Image = Properties.Resources.lock_16;
            this.pbHok_load_order.Location = new System.Drawing.Point(536, 34);
            this.pbHok_load_order.Margin = new Padding(3, 0, 3, 0);
            this.pbHok_load_order.MaximumSize = new System.Drawing.Size(16, 16);
            this.pbHok_load_order.MinimumSize = new System.Drawing.Size(16, 16);
            this.pbHok_load_order.Name = "pbHok_load_order";
            this.pbHok_load_order.Size = new System.Drawing.Size(16, 16);
            this.pbHok_load_order.TabIndex = 6;
            this.pbHok_load_order.TabStop = false;
            // 
            // pbHok_active_flag
            // 
            this.pbHok_active_flag.Anchor = AnchorStyles.Left;
            this.pbHok_active_flag.Image = Properties.Resources.lock_16;
            this.pbHok_active_flag.Location = new System.Drawing.Point(536, 60);
            this.pbHok_active_flag.Margin = new Padding(3, 0, 3, 0);
            this.pbHok_active_flag.MaximumSize = new System.Drawing.Size(16, 16);
            this.pbHok_active_flag.MinimumSize = new System.Drawing.Size(16, 16);
            this.pbHok_active_flag.Name = "pbHok_active_flag";
            this.pbHok_active_flag.Size = new System.Drawing.Size(16, 16);
            this.pbHok_active_flag.TabIndex = 10;
            this.pbHok_active_flag.TabStop = false;
            // 
            // pbHok_language
            // 
            this.pbHok_language.Anchor = AnchorStyles.Left;
            this.pbHok_language.Image = Properties.Resources.lock_16;
            this.pbHok_language.Location = new System.Drawing.Point(536, 83);
            this.pbHok_language.Margin = new Padding(3, 0, 3, 0);
            this.pbHok_language.MaximumSize = new System.Drawing.Size(16, 16);
            this.pbHok_language.MinimumSize = new System.Drawing.Size(16, 16);
            this.pbHok_language.Name = "pbHok_language";
            this.pbHok_language.Size = new System.Drawing.Size(16, 16);
            this.pbHok_language.TabIndex = 14;
            this.pbHok_language.TabStop = false;
            // 
            // pbHok_description
            // 
            this.pbHok_description.Anchor = AnchorStyles.Left;
            this.pbHok_description.Image = Properties.Resources.lock_16;
            this.pbHok_description.Location = new System.Drawing.Point(536, 130);
            this.pbHok_description.Margin = new Padding(3, 0, 3, 0);
            this.pbHok_description.MaximumSize = new System.Drawing.Size(16, 16);
            this.pbHok_description.MinimumSize = new System.Drawing.Size(16, 16);
            this.pbHok_description.Name = "pbHok_description";
            this.pbHok_description.Size = new System.Drawing.Size(16, 16);
            this.pbHok_description.TabIndex = 18;
            this.pbHok_description.TabStop = false;
            // 
            // pbHok_location_url
            // 
            this.pbHok_location_url.Anchor = AnchorStyles.Left;
            this.pbHok_location_url.Image = Properties.Resources.lock_16;
            this.pbHok_location_url.Location = new System.Drawing.Point(536, 179);
            this.pbHok_location_url.Margin = new Padding(3, 0, 3, 0);
            this.pbHok_location_url.MaximumSize = new System.Drawing.Size(16, 16);
            this.pbHok_location_url.MinimumSize = new System.Drawing.Size(16, 16);
            this.pbHok_location_url.Name = "pbHok_location_url";
            this.pbHok_location_url.Size = new System.Drawing.Size(16, 16);
            this.pbHok_location_url.TabIndex = 22;
            this.pbHok_location_url.TabStop = false;
            // 
            // pbHok_load_always_remote_flag
            // 
            this.pbHok_load_always_remote_flag.Anchor = AnchorStyles.Left;
            this.pbHok_load_always_remote_flag.Image = Properties.Resources.lock_16;
            this.pbHok_load_always_remote_flag.Location = new System.Drawing.Point(536, 212);
            this.pbHok_load_always_remote_flag.Margin = new Padding(3, 0, 3, 0);
            this.pbHok_load_always_remote_flag.MaximumSize = new System.Drawing.Size(16, 16);
            this.pbHok_load_always_remote_flag.MinimumSize = new System.Drawing.Size(16, 16);
            this.pbHok_load_always_remote_flag.Name = "pbHok_load_always_remote_flag";
            this.pbHok_load_always_remote_flag.Size = new System.Drawing.Size(16, 16);
            this.pbHok_load_always_remote_flag.TabIndex = 26;
            this.pbHok_load_always_remote_flag.TabStop = false;
            // 
            // pbHok_definition
            // 
            this.pbHok_definition.Anchor = AnchorStyles.Left;
            this.pbHok_definition.Image = Properties.Resources.lock_16;
            this.pbHok_definition.Location = new System.Drawing.Point(536, 274);
            this.pbHok_definition.Margin = new Padding(3, 0, 3, 0);
            this.pbHok_definition.MaximumSize = new System.Drawing.Size(16, 16);
            this.pbHok_definition.MinimumSize = new System.Drawing.Size(16, 16);
            this.pbHok_definition.Name = "pbHok_definition";
            this.pbHok_definition.Size = new System.Drawing.Size(16, 16);
            this.pbHok_definition.TabIndex = 30;
            this.pbHok_definition.TabStop = false;
            // 
            // pbHok_comment
            // 
            this.pbHok_comment.Anchor = AnchorStyles.Left;
            this.pbHok_comment.Image = Properties.Resources.lock_16;
            this.pbHok_comment.Location = new System.Drawing.Point(536, 355);
            this.pbHok_comment.Margin = new Padding(3, 0, 3, 0);
            this.pbHok_comment.MaximumSize = new System.Drawing.Size(16, 16);
            this.pbHok_comment.MinimumSize = new System.Drawing.Size(16, 16);
            this.pbHok_comment.Name = "pbHok_comment";
            this.pbHok_comment.Size = new System.Drawing.Size(16, 16);
            this.pbHok_comment.TabIndex = 34;
            this.pbHok_comment.TabStop = false;
            // 
            // HookEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._hookTableLayoutPanel);
            this.Name = "HookEdit";
            this.Size = new System.Drawing.Size(590, 420);
            ((ISupportInitialize)(this.hookBindingSource)).EndInit();
            ((ISupportInitialize)(this._availableLanguagesBindingSorce)).EndInit();
            ((ISupportInitialize)(this._hokPrecedenceUpDown)).EndInit();
            this._hookTableLayoutPanel.ResumeLayout(false);
            this._hookTableLayoutPanel.PerformLayout();
            this._locationTableLayoutPanel.ResumeLayout(false);
            this._locationTableLayoutPanel.PerformLayout();
            ((ISupportInitialize)(this.pbHok_code)).EndInit();
            ((ISupportInitialize)(this.pbHok_load_order)).EndInit();
            ((ISupportInitialize)(this.pbHok_active_flag)).EndInit();
            ((ISupportInitialize)(this.pbHok_language)).EndInit();
            ((ISupportInitialize)(this.pbHok_description)).EndInit();
            ((ISupportInitialize)(this.pbHok_location_url)).EndInit();
            ((ISupportInitialize)(this.pbHok_load_always_remote_flag)).EndInit();
            ((ISupportInitialize)(this.pbHok_definition)).EndInit();
            ((ISupportInitialize)(this.pbHok_comment)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

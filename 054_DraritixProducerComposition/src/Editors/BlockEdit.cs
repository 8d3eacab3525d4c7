/*
 * Provides an editor control for one block record. The block's fields are bound through a
 * BindingSource to text boxes and a checkbox on the General and Facts tabs, and the block's fields
 * are listed in a grid on a third tab. The constructor builds the layout, registers a Locker for
 * each lockable control and applies translated captions. SetDataSource must then supply the model
 * cache, model, settings and block, after which Refresh rebinds everything and updates each
 * locker. The Facts buttons turn the block into SQL through Utility.Current.ConstructSql and
 * either copy it or run it in a FactsForm. The constructor, SetDataSource, Refresh and the click
 * handlers pass any exception to Utility.Current.HandleUnexpectedException instead of letting it
 * escape.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Composition.Properties;
using Draritix.Producer.Windows.Forms;
using AdvancedLabel = Draritix.Windows.Forms.AdvancedLabel;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Composition.Editors
{
    public class BlockEdit : EditorBase
    {
        /// <summary>
        /// Holds one Locker per lockable input, each paired with its lock icon; Refresh calls
        /// Update on every entry after rebinding.
        /// </summary>
        private List<Locker> lockers;

        /// <summary>
        /// The record being edited; it stays null until SetDataSource runs, and every locker lambda
        /// and click handler reads it.
        /// </summary>
        private icn_blocks_v block;
        /// <summary>
        /// Database settings, used both to read field rows and to build a new ModelCache when
        /// fields are refreshed.
        /// </summary>
        private icn_database_v settings;

        private IContainer components = null;
        private TabControl tabControl;
        private TabPage tbGeneral;
        private TabPage tbFacts;
        private TextBox tbCode;
        private BindingSource bindingSource;
        private CheckBox cbActive;
        private TextBox tbBusinessObject;
        private Button bShowFacts;
        private Button bCopyQuery;
        private TabPage tbFields;
        private Button bRefreshFields;
        private DataGridView dataGridViewFields;
        private BindingSource bindingSourceFields;
        private RichTextBox tbSelect;
        private RichTextBox tbOrdering;
        private RichTextBox tbFilter;
        private RichTextBox tbComment;
        private InformationButton infoCode;
        private InformationButton infoComment;
        private InformationButton infoOrdering;
        private InformationButton infoBusinessObject;
        private InformationButton infoFilter;
        private InformationButton infoSelect;
        private TableLayoutPanel tableLayoutPanelGeneral;
        private TableLayoutPanel tableLayoutPanelFacts;
        private TableLayoutPanel tableLayoutPanelButtons;
        private TextBox tbPluralLabel;
        private TextBox tbSingularLabel;
        private InformationButton infoSingularLabel;
        private InformationButton infoPluralLabel;
        private InformationButton infoActive;
        private TableLayoutPanel tableLayoutPanelFields;
        private PictureBox pbLockCode;
        private PictureBox pbLockSingularLabel;
        private PictureBox pbLockPluralLabel;
        private PictureBox pbLockActive;
        private PictureBox pbLockComment;
        private PictureBox pbLockBusinessObject;
        private PictureBox pbLockSelect;
        private PictureBox pbLockFilter;
        private PictureBox pbLockOrdering;
        private DataGridViewTextBoxColumn cName;
        private DataGridViewTextBoxColumn cLabelSingular;
        private DataGridViewTextBoxColumn cDatatype;
        private DataGridViewTextBoxColumn cPrecision;
        private DataGridViewTextBoxColumn cScale;
        private DataGridViewTextBoxColumn cMaximumLength;

        public BlockEdit() // required for designer support
        {
            try
            {
                InitializeComponent();  // required for designer support
                lockers = new List<Locker>();

                // Each Locker receives the control, its lock icon, a setter and getter for the
                // block's matching lock flag, and a getter for blk_from_central_model_flag. The
                // lambdas capture the field, not its value, so they see whichever block
                // SetDataSource assigns later; before that call they would dereference null.
                lockers.Add(new Locker(this, tbCode, pbLockCode, (b) => block.blk_lock_code = b, () => block.blk_lock_code, () => block.blk_from_central_model_flag));
                lockers.Add(new Locker(this, tbSingularLabel, pbLockSingularLabel, (b) => block.blk_lock_label_singular = b, () => block.blk_lock_label_singular, () => block.blk_from_central_model_flag));
                lockers.Add(new Locker(this, tbPluralLabel, pbLockPluralLabel, (b) => block.blk_lock_label_plural = b, () => block.blk_lock_label_plural, () => block.blk_from_central_model_flag));
                lockers.Add(new Locker(this, cbActive, pbLockActive, (b) => block.blk_lock_active_flag = b, () => block.blk_lock_active_flag, () => block.blk_from_central_model_flag));
                lockers.Add(new Locker(this, tbComment, pbLockComment, (b) => block.blk_lock_comment = b, () => block.blk_lock_comment, () => block.blk_from_central_model_flag));

                lockers.Add(new Locker(this, tbBusinessObject, pbLockBusinessObject, (b) => block.blk_lock_select_business_object = b, () => block.blk_lock_select_business_object, () => block.blk_from_central_model_flag));
                lockers.Add(new Locker(this, tbSelect, pbLockSelect, (b) => block.blk_lock_select_clause = b, () => block.blk_lock_select_clause, () => block.blk_from_central_model_flag));
                lockers.Add(new Locker(this, tbFilter, pbLockFilter, (b) => block.blk_lock_select_filter_clause = b, () => block.blk_lock_select_filter_clause, () => block.blk_from_central_model_flag));
                lockers.Add(new Locker(this, tbOrdering, pbLockOrdering, (b) => block.blk_lock_select_ordering_clause = b, () => block.blk_lock_select_ordering_clause, () => block.blk_from_central_model_flag));

                // The designer sets no text for these tabs, buttons or grid columns, so the
                // visible captions come only from DataContext.Current.Translations.
                tbGeneral.Text = DataContext.Current.Translations.fenladex_general;
                tbFacts.Text = DataContext.Current.Translations.fenladex_facts;
                tbFields.Text = DataContext.Current.Translations.fenladex_fields;

                bCopyQuery.Text = DataContext.Current.Translations.fenladex_copy_query;
                bShowFacts.Text = DataContext.Current.Translations.fenladex_show_facts;
                bRefreshFields.Text = DataContext.Current.Translations.fenladex_refresh_button;

                cName.HeaderText = DataContext.Current.Translations.fenladex_name;
                cLabelSingular.HeaderText = DataContext.Current.Translations.fenladex_label_singular;
                cDatatype.HeaderText = DataContext.Current.Translations.fenladex_datatype;
                cScale.HeaderText = DataContext.Current.Translations.fenladex_scale;
                cPrecision.HeaderText = DataContext.Current.Translations.fenladex_precision;
                cMaximumLength.HeaderText = DataContext.Current.Translations.fenladex_maximum_length;
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// The order matters: Model and ModelCache are stored on the base first, and settings and
        /// block must be assigned before Refresh, because Refresh reads both.
        /// </summary>
        public void SetDataSource(ModelCache modelCache, icn_models_v model, icn_database_v settings, icn_blocks_v block)
        {
            try
            {
                Model = model;

                this.ModelCache = modelCache;

                this.settings = settings;
                this.block = block;
                Refresh();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Because this private method shares its name with the inherited Control.Refresh, it hides
        /// that method inside this class; calls made from outside still reach the base method.
        /// </summary>
        private void Refresh()
        {
            try
            {
                // Assigning the block instance replaces the designer's typeof(icn_blocks_v)
                // schema, so the bound controls now show and edit this block's values.
                bindingSource.DataSource = this.block;

                // Keeps only the field rows whose blk_id matches this block and orders them by
                // fid_name.
                var fields
                    = Utility.Current.GetFields(settings)
                                         .Where(p => p.blk_id == this.block.blk_id)
                                         .OrderBy(p => p.fid_name)
                    ;

                bindingSourceFields.DataSource = fields;

                // Runs after the data source is replaced so that each lock icon and control
                // reflects the flags of the new block.
                foreach (var locker in lockers)
                {
                    locker.Update();
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Builds the block's SQL and copies only its text as Unicode to the clipboard. The
        /// parameters and field mapping that ConstructSql returns are not placed on the clipboard.
        /// </summary>
        private void bCopyQuery_Click(object sender, EventArgs e)
        {
            try
            {
                ParameterList parameters;
                Dictionary<string, Draritix.Data.FieldDefinition> fieldMapping;

                var sql
                    = Utility.Current.ConstructSql(this.ModelCache, block, out parameters, out fieldMapping);

                Clipboard.SetData(DataFormats.UnicodeText, sql);
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        private void bShowFacts_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens unless CheckConnection returns true.
                if (Utility.Current.CheckConnection())
                {
                    ParameterList parameters;
                    Dictionary<string, Draritix.Data.FieldDefinition> fieldMapping;

                    var sql
                        = Utility.Current.ConstructSql(this.ModelCache, block, out parameters, out fieldMapping);

                    // The SQL, its parameters and the block code are handed to a modal FactsForm,
                    // which is shown with ShowDialog.
                    var nextForm
                        = new FactsForm(Draritix.Basics.GlobalState.ForMethod(nameof(bShowFacts_Click)), Draritix.Basics.ExecutionOptions.Current);

                    nextForm.SetDataSource(Draritix.Basics.GlobalState.ForMethod(nameof(bShowFacts_Click)), Draritix.Basics.ExecutionOptions.Current, sql, parameters, block.blk_code);

                    var result = nextForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }
        /// <summary>
        /// Builds a fresh ModelCache from settings, asks RefreshFields to update this block's
        /// fields, then rebinds the grid. Unlike Refresh, this query has no OrderBy, so rows appear
        /// in the order GetFields returns them.
        /// </summary>
        private void bRefreshFields_Click(object sender, EventArgs e)
        {
            try
            {
                if (Utility.Current.CheckConnection())
                {
                    var modelCache
                        = new ModelCache(settings,
                                ModelCache.Document
                            )
                    ;

                    Utility.Current.RefreshFields(modelCache, block);

                    var fields
                        = Utility.Current.GetFields(settings)
                                         .Where(p => p.blk_id == this.block.blk_id)
                    ;

                    bindingSourceFields.DataSource = fields;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// The components container owns both BindingSources, so disposing it releases them before
        /// the base control is disposed.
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
        /// Designer layout. The General and Facts tabs use four columns: label, input, information
        /// button and lock icon. The Select, Filter and Ordering boxes each take a row of their own
        /// across all four columns and share the spare height 50/25/25 percent. Most bindings push
        /// to the block on every change (OnPropertyChanged), but the two label text boxes use the
        /// default mode, which writes back only on validation.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.tabControl = new TabControl();
            this.tbGeneral = new TabPage();
            this.tableLayoutPanelGeneral = new TableLayoutPanel();
            this.tbPluralLabel = new TextBox();
            this.bindingSource = new BindingSource(this.components);
            this.tbSingularLabel = new TextBox();
            this.tbCode = new TextBox();
            this.infoCode = new InformationButton();
            this.infoComment = new InformationButton();
            this.tbComment = new RichTextBox();
            this.cbActive = new CheckBox();
            this.infoSingularLabel = new InformationButton();
            this.infoPluralLabel = new InformationButton();
            this.infoActive = new InformationButton();
            this.pbLockCode = new PictureBox();
            this.pbLockSingularLabel = new PictureBox();
            this.pbLockPluralLabel = new PictureBox();
            this.pbLockActive = new PictureBox();
            this.pbLockComment = new PictureBox();
            this.tbFacts = new TabPage();
            this.tableLayoutPanelFacts = new TableLayoutPanel();
            this.tableLayoutPanelButtons = new TableLayoutPanel();
            this.bShowFacts = new Button();
            this.bCopyQuery = new Button();
            this.tbBusinessObject = new TextBox();
            this.infoBusinessObject = new InformationButton();
            this.infoOrdering = new InformationButton();
            this.tbOrdering = new RichTextBox();
            this.infoFilter = new InformationButton();
            this.infoSelect = new InformationButton();
            this.tbFilter = new RichTextBox();
            this.tbSelect = new RichTextBox();
            this.pbLockBusinessObject = new PictureBox();
            this.pbLockSelect = new PictureBox();
            this.pbLockFilter = new PictureBox();
            this.pbLockOrdering = new PictureBox();
            this.tbFields = new TabPage();
            this.tableLayoutPanelFields = new TableLayoutPanel();
            this.dataGridViewFields = new DataGridView();
            this.cName = new DataGridViewTextBoxColumn();
            this.cLabelSingular = new DataGridViewTextBoxColumn();
            this.cDatatype = new DataGridViewTextBoxColumn();
            this.cPrecision = new DataGridViewTextBoxColumn();
            this.cScale = new DataGridViewTextBoxColumn();
            this.cMaximumLength = new DataGridViewTextBoxColumn();
            this.bindingSourceFields = new BindingSource(this.components);
            this.bRefreshFields = new Button();
            AdvancedLabel lblCode = new AdvancedLabel();
            AdvancedLabel lblComment = new AdvancedLabel();
            AdvancedLabel lblPluralLabel = new AdvancedLabel();
            AdvancedLabel lblBusinessObject = new AdvancedLabel();
            AdvancedLabel lblSelect = new AdvancedLabel();
            AdvancedLabel lblFilter = new AdvancedLabel();
            AdvancedLabel lblOrdering = new AdvancedLabel();
            AdvancedLabel lblSingularLabel = new AdvancedLabel();
            AdvancedLabel lblActive = new AdvancedLabel();
            this.tabControl.SuspendLayout();
            this.tbGeneral.SuspendLayout();
            this.tableLayoutPanelGeneral.SuspendLayout();
            ((ISupportInitialize)(this.bindingSource)).BeginInit();
            ((ISupportInitialize)(this.pbLockCode)).BeginInit();
            ((ISupportInitialize)(this.pbLockSingularLabel)).BeginInit();
            ((ISupportInitialize)(this.pbLockPluralLabel)).BeginInit();
            ((ISupportInitialize)(this.pbLockActive)).BeginInit();
            ((ISupportInitialize)(this.pbLockComment)).BeginInit();
            this.tbFacts.SuspendLayout();
            this.tableLayoutPanelFacts.SuspendLayout();
            this.tableLayoutPanelButtons.SuspendLayout();
            ((ISupportInitialize)(this.pbLockBusinessObject)).BeginInit();
            ((ISupportInitialize)(this.pbLockSelect)).BeginInit();
            ((ISupportInitialize)(this.pbLockFilter)).BeginInit();
            ((ISupportInitialize)(this.pbLockOrdering)).BeginInit();
            this.tbFields.SuspendLayout();
            this.tableLayoutPanelFields.SuspendLayout();
            ((ISupportInitialize)(this.dataGridViewFields)).BeginInit();
            ((ISupportInitialize)(this.bindingSourceFields)).BeginInit();
            this.SuspendLayout();
            //
            // lblCode
            //
            lblCode.AutoSize = true;
            lblCode.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblCode.Name = "lblCode";
            lblCode.Padding = new Padding(0, 3, 0, 0);
            lblCode.TabIndex = 0;
            lblCode.Text = "Code";
            //
            // lblComment
            //
            lblComment.AutoSize = true;
            lblComment.Name = "lblComment";
            lblComment.Padding = new Padding(0, 3, 0, 0);
            lblComment.TabIndex = 16;
            lblComment.Text = "Comment";
            //
            // lblPluralLabel
            //
            lblPluralLabel.AutoSize = true;
            lblPluralLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblPluralLabel.Name = "lblPluralLabel";
            lblPluralLabel.Padding = new Padding(0, 3, 0, 0);
            lblPluralLabel.TabIndex = 8;
            lblPluralLabel.Text = "Label plural";
            //
            // lblBusinessObject
            //
            lblBusinessObject.AutoSize = true;
            lblBusinessObject.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblBusinessObject.Name = "lblBusinessObject";
            lblBusinessObject.Padding = new Padding(0, 3, 0, 0);
            lblBusinessObject.TabIndex = 0;
            lblBusinessObject.Text = "Business object";
            //
            // lblSelect
            //
            lblSelect.AutoSize = true;
            lblSelect.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblSelect.Name = "lblSelect";
            lblSelect.Padding = new Padding(0, 3, 0, 0);
            lblSelect.TabIndex = 4;
            lblSelect.Text = "Select";
            //
            // lblFilter
            //
            lblFilter.Anchor = AnchorStyles.Left;
            lblFilter.AutoSize = true;
            lblFilter.Name = "lblFilter";
            lblFilter.Padding = new Padding(0, 3, 0, 0);
            lblFilter.TabIndex = 8;
            lblFilter.Text = "Filter";
            //
            // lblOrdering
            //
            lblOrdering.Anchor = AnchorStyles.Left;
            lblOrdering.AutoSize = true;
            lblOrdering.Name = "lblOrdering";
            lblOrdering.Padding = new Padding(0, 3, 0, 0);
            lblOrdering.TabIndex = 12;
            lblOrdering.Text = "Ordering";
            //
            // lblSingularLabel
            //
            lblSingularLabel.AutoSize = true;
            lblSingularLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblSingularLabel.Name = "lblSingularLabel";
            lblSingularLabel.Padding = new Padding(0, 3, 0, 0);
            lblSingularLabel.TabIndex = 4;
            lblSingularLabel.Text = "Label singular";
            //
            // lblActive
            //
            lblActive.AutoSize = true;
            lblActive.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblActive.Name = "lblActive";
            lblActive.Padding = new Padding(0, 3, 0, 0);
            lblActive.TabIndex = 12;
            lblActive.Text = "Active";
            //
            // tabControl
            //
            this.tabControl.Controls.Add(this.tbGeneral);
            this.tabControl.Controls.Add(this.tbFacts);
            this.tabControl.Controls.Add(this.tbFields);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new Point(0, 0);
            this.tabControl.MinimumSize = new Size(400, 300);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(600, 450);
            this.tabControl.TabIndex = 0;
            //
            // tbGeneral
            //
            this.tbGeneral.AutoScroll = true;
            this.tbGeneral.AutoScrollMinSize = new Size(400, 250);
            this.tbGeneral.Controls.Add(this.tableLayoutPanelGeneral);
            this.tbGeneral.Name = "tbGeneral";
            this.tbGeneral.Padding = new Padding(3);
            this.tbGeneral.TabIndex = 0;
            this.tbGeneral.UseVisualStyleBackColor = true;
            //
            // tableLayoutPanelGeneral
            //
            this.tableLayoutPanelGeneral.ColumnCount = 4;
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanelGeneral.Controls.Add(this.tbPluralLabel, 1, 2);
            this.tableLayoutPanelGeneral.Controls.Add(this.tbSingularLabel, 1, 1);
            this.tableLayoutPanelGeneral.Controls.Add(lblCode, 0, 0);
            this.tableLayoutPanelGeneral.Controls.Add(this.tbCode, 1, 0);
            this.tableLayoutPanelGeneral.Controls.Add(this.infoCode, 2, 0);
            this.tableLayoutPanelGeneral.Controls.Add(this.infoComment, 2, 4);
            this.tableLayoutPanelGeneral.Controls.Add(this.tbComment, 1, 4);
            this.tableLayoutPanelGeneral.Controls.Add(lblComment, 0, 4);
            this.tableLayoutPanelGeneral.Controls.Add(lblPluralLabel, 0, 2);
            this.tableLayoutPanelGeneral.Controls.Add(this.cbActive, 1, 3);
            this.tableLayoutPanelGeneral.Controls.Add(lblSingularLabel, 0, 1);
            this.tableLayoutPanelGeneral.Controls.Add(lblActive, 0, 3);
            this.tableLayoutPanelGeneral.Controls.Add(this.infoSingularLabel, 2, 1);
            this.tableLayoutPanelGeneral.Controls.Add(this.infoPluralLabel, 2, 2);
            this.tableLayoutPanelGeneral.Controls.Add(this.infoActive, 2, 3);
            this.tableLayoutPanelGeneral.Controls.Add(this.pbLockCode, 3, 0);
            this.tableLayoutPanelGeneral.Controls.Add(this.pbLockSingularLabel, 3, 1);
            this.tableLayoutPanelGeneral.Controls.Add(this.pbLockPluralLabel, 3, 2);
            this.tableLayoutPanelGeneral.Controls.Add(this.pbLockActive, 3, 3);
            this.tableLayoutPanelGeneral.Controls.Add(this.pbLockComment, 3, 4);
            this.tableLayoutPanelGeneral.Dock = DockStyle.Fill;
            this.tableLayoutPanelGeneral.Name = "tableLayoutPanelGeneral";
            this.tableLayoutPanelGeneral.Padding = new Padding(3);
            this.tableLayoutPanelGeneral.RowCount = 5;
            this.tableLayoutPanelGeneral.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelGeneral.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelGeneral.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelGeneral.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelGeneral.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelGeneral.TabIndex = 0;
            //
            // tbPluralLabel
            //
            this.tbPluralLabel.DataBindings.Add(new Binding("Text", this.bindingSource, "blk_label_plural", true));
            this.tbPluralLabel.Dock = DockStyle.Fill;
            this.tbPluralLabel.Name = "tbPluralLabel";
            this.tbPluralLabel.TabIndex = 9;
            //
            // bindingSource
            //
            this.bindingSource.DataSource = typeof(icn_blocks_v);
            //
            // tbSingularLabel
            //
            this.tbSingularLabel.DataBindings.Add(new Binding("Text", this.bindingSource, "blk_label_singular", true));
            this.tbSingularLabel.Dock = DockStyle.Fill;
            this.tbSingularLabel.Name = "tbSingularLabel";
            this.tbSingularLabel.TabIndex = 5;
            //
            // tbCode
            //
            this.tbCode.DataBindings.Add(new Binding("Text", this.bindingSource, "blk_code", true, DataSourceUpdateMode.OnPropertyChanged));
            this.tbCode.Dock = DockStyle.Fill;
            this.tbCode.Name = "tbCode";
            this.tbCode.TabIndex = 1;
            //
            // infoCode
            //
            this.infoCode.Anchor = AnchorStyles.Left;
            this.infoCode.Margin = new Padding(3);
            this.infoCode.MaximumSize = new Size(16, 16);
            this.infoCode.MinimumSize = new Size(16, 16);
            this.infoCode.Name = "infoCode";
            this.infoCode.Size = new Size(16, 16);
            this.infoCode.TabIndex = 2;
            this.infoCode.TabStop = false;
            //
            // infoComment
            //
            this.infoComment.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.infoComment.Margin = new Padding(3);
            this.infoComment.MaximumSize = new Size(16, 16);
            this.infoComment.MinimumSize = new Size(16, 16);
            this.infoComment.Name = "infoComment";
            this.infoComment.Size = new Size(16, 16);
            this.infoComment.TabIndex = 18;
            this.infoComment.TabStop = false;
            //
            // tbComment
            //
            this.tbComment.AutoWordSelection = true;
            this.tbComment.DataBindings.Add(new Binding("Text", this.bindingSource, "blk_comment", true, DataSourceUpdateMode.OnPropertyChanged));
            this.tbComment.Dock = DockStyle.Fill;
            this.tbComment.Name = "tbComment";
            this.tbComment.TabIndex = 17;
            this.tbComment.Text = "";
            //
            // cbActive
            //
            this.cbActive.AutoSize = true;
            this.cbActive.DataBindings.Add(new Binding("Checked", this.bindingSource, "blk_active_flag", true, DataSourceUpdateMode.OnPropertyChanged));
            this.cbActive.Name = "cbActive";
            this.cbActive.Size = new Size(15, 14);
            this.cbActive.TabIndex = 13;
            this.cbActive.UseVisualStyleBackColor = true;
            //
            // infoSingularLabel
            //
            this.infoSingularLabel.Anchor = AnchorStyles.Left;
            this.infoSingularLabel.Margin = new Padding(3);
            this.infoSingularLabel.MaximumSize = new Size(16, 16);
            this.infoSingularLabel.MinimumSize = new Size(16, 16);
            this.infoSingularLabel.Name = "infoSingularLabel";
            this.infoSingularLabel.Size = new Size(16, 16);
            this.infoSingularLabel.TabIndex = 6;
            this.infoSingularLabel.TabStop = false;
            //
            // infoPluralLabel
            //
            this.infoPluralLabel.Anchor = AnchorStyles.Left;
            this.infoPluralLabel.Margin = new Padding(3);
            this.infoPluralLabel.MaximumSize = new Size(16, 16);
            this.infoPluralLabel.MinimumSize = new Size(16, 16);
            this.infoPluralLabel.Name = "infoPluralLabel";
            this.infoPluralLabel.Size = new Size(16, 16);
            this.infoPluralLabel.TabIndex = 10;
            this.infoPluralLabel.TabStop = false;
            //
            // infoActive
            //
            this.infoActive.Anchor = AnchorStyles.Left;
            this.infoActive.Margin = new Padding(3);
            this.infoActive.MaximumSize = new Size(16, 16);
            this.infoActive.MinimumSize = new Size(16, 16);
            this.infoActive.Name = "infoActive";
            this.infoActive.Size = new Size(16, 16);
            this.infoActive.TabIndex = 14;
            this.infoActive.TabStop = false;
            //
            // pbLockCode
            //
            this.pbLockCode.Image = Resources.lock_16;
            this.pbLockCode.Margin = new Padding(3);
            this.pbLockCode.MaximumSize = new Size(16, 16);
            this.pbLockCode.MinimumSize = new Size(16, 16);
            this.pbLockCode.Name = "pbLockCode";
            this.pbLockCode.Size = new Size(16, 16);
            this.pbLockCode.TabIndex = 3;
            this.pbLockCode.TabStop = false;
            //
            // pbLockSingularLabel
            //
            this.pbLockSingularLabel.Image = Resources.lock_16;
            this.pbLockSingularLabel.Margin = new Padding(3);
            this.pbLockSingularLabel.MaximumSize = new Size(16, 16);
            this.pbLockSingularLabel.MinimumSize = new Size(16, 16);
            this.pbLockSingularLabel.Name = "pbLockSingularLabel";
            this.pbLockSingularLabel.Size = new Size(16, 16);
            this.pbLockSingularLabel.TabIndex = 7;
            this.pbLockSingularLabel.TabStop = false;
            //
            // pbLockPluralLabel
            //
            this.pbLockPluralLabel.Image = Resources.lock_16;
            this.pbLockPluralLabel.Margin = new Padding(3);
            this.pbLockPluralLabel.MaximumSize = new Size(16, 16);
            this.pbLockPluralLabel.MinimumSize = new Size(16, 16);
            this.pbLockPluralLabel.Name = "pbLockPluralLabel";
            this.pbLockPluralLabel.Size = new Size(16, 16);
            this.pbLockPluralLabel.TabIndex = 11;
            this.pbLockPluralLabel.TabStop = false;
            //
            // pbLockActive
            //
            this.pbLockActive.Image = Resources.lock_16;
            this.pbLockActive.Margin = new Padding(3);
            this.pbLockActive.MaximumSize = new Size(16, 16);
            this.pbLockActive.MinimumSize = new Size(16, 16);
            this.pbLockActive.Name = "pbLockActive";
            this.pbLockActive.Size = new Size(16, 16);
            this.pbLockActive.TabIndex = 15;
            this.pbLockActive.TabStop = false;
            //
            // pbLockComment
            //
            this.pbLockComment.Image = Resources.lock_16;
            this.pbLockComment.Margin = new Padding(3);
            this.pbLockComment.MaximumSize = new Size(16, 16);
            this.pbLockComment.MinimumSize = new Size(16, 16);
            this.pbLockComment.Name = "pbLockComment";
            this.pbLockComment.Size = new Size(16, 16);
            this.pbLockComment.TabIndex = 19;
            this.pbLockComment.TabStop = false;
            //
            // tbFacts
            //
            this.tbFacts.AutoScroll = true;
            this.tbFacts.AutoScrollMinSize = new Size(400, 300);
            this.tbFacts.Controls.Add(this.tableLayoutPanelFacts);
            this.tbFacts.Name = "tbFacts";
            this.tbFacts.Padding = new Padding(3);
            this.tbFacts.TabIndex = 1;
            this.tbFacts.UseVisualStyleBackColor = true;
            //
            // tableLayoutPanelFacts
            //
            this.tableLayoutPanelFacts.ColumnCount = 4;
            this.tableLayoutPanelFacts.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanelFacts.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelFacts.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanelFacts.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanelFacts.Controls.Add(lblBusinessObject, 0, 0);
            this.tableLayoutPanelFacts.Controls.Add(this.tableLayoutPanelButtons, 1, 7);
            this.tableLayoutPanelFacts.Controls.Add(this.tbBusinessObject, 1, 0);
            this.tableLayoutPanelFacts.Controls.Add(this.infoBusinessObject, 2, 0);
            this.tableLayoutPanelFacts.Controls.Add(this.infoOrdering, 2, 5);
            this.tableLayoutPanelFacts.Controls.Add(this.tbOrdering, 0, 6);
            this.tableLayoutPanelFacts.Controls.Add(this.infoFilter, 2, 3);
            this.tableLayoutPanelFacts.Controls.Add(this.infoSelect, 2, 1);
            this.tableLayoutPanelFacts.Controls.Add(this.tbFilter, 0, 4);
            this.tableLayoutPanelFacts.Controls.Add(lblFilter, 0, 3);
            this.tableLayoutPanelFacts.Controls.Add(this.tbSelect, 0, 2);
            this.tableLayoutPanelFacts.Controls.Add(lblSelect, 0, 1);
            this.tableLayoutPanelFacts.Controls.Add(lblOrdering, 0, 5);
            this.tableLayoutPanelFacts.Controls.Add(this.pbLockBusinessObject, 3, 0);
            this.tableLayoutPanelFacts.Controls.Add(this.pbLockSelect, 3, 1);
            this.tableLayoutPanelFacts.Controls.Add(this.pbLockFilter, 3, 3);
            this.tableLayoutPanelFacts.Controls.Add(this.pbLockOrdering, 3, 5);
            this.tableLayoutPanelFacts.Dock = DockStyle.Fill;
            this.tableLayoutPanelFacts.Name = "tableLayoutPanelFacts";
            this.tableLayoutPanelFacts.RowCount = 8;
            this.tableLayoutPanelFacts.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelFacts.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelFacts.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanelFacts.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelFacts.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanelFacts.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelFacts.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanelFacts.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelFacts.TabIndex = 0;
            //
            // tableLayoutPanelButtons
            //
            this.tableLayoutPanelButtons.ColumnCount = 3;
            this.tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.Controls.Add(this.bShowFacts, 0, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.bCopyQuery, 1, 0);
            this.tableLayoutPanelButtons.Dock = DockStyle.Fill;
            this.tableLayoutPanelButtons.MaximumSize = new Size(0, 35);
            this.tableLayoutPanelButtons.MinimumSize = new Size(0, 35);
            this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            this.tableLayoutPanelButtons.RowCount = 1;
            this.tableLayoutPanelButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.Size = new Size(400, 35);
            this.tableLayoutPanelButtons.TabIndex = 16;
            //
            // bShowFacts
            //
            this.bShowFacts.Anchor = AnchorStyles.Left;
            this.bShowFacts.Name = "bShowFacts";
            this.bShowFacts.Size = new Size(100, 23);
            this.bShowFacts.TabIndex = 0;
            this.bShowFacts.UseVisualStyleBackColor = true;
            this.bShowFacts.Click += new EventHandler(this.bShowFacts_Click);
            //
            // bCopyQuery
            //
            this.bCopyQuery.Anchor = AnchorStyles.Left;
            this.bCopyQuery.Name = "bCopyQuery";
            this.bCopyQuery.Size = new Size(100, 23);
            this.bCopyQuery.TabIndex = 1;
            this.bCopyQuery.UseVisualStyleBackColor = true;
            this.bCopyQuery.Click += new EventHandler(this.bCopyQuery_Click);
            //
            // tbBusinessObject
            //
            this.tbBusinessObject.DataBindings.Add(new Binding("Text", this.bindingSource, "blk_select_business_object", true, DataSourceUpdateMode.OnPropertyChanged));
            this.tbBusinessObject.Dock = DockStyle.Fill;
            this.tbBusinessObject.Name = "tbBusinessObject";
            this.tbBusinessObject.TabIndex = 1;
            //
            // infoBusinessObject
            //
            this.infoBusinessObject.Anchor = AnchorStyles.Left;
            this.infoBusinessObject.Margin = new Padding(3);
            this.infoBusinessObject.MaximumSize = new Size(16, 16);
            this.infoBusinessObject.MinimumSize = new Size(16, 16);
            this.infoBusinessObject.Name = "infoBusinessObject";
            this.infoBusinessObject.Size = new Size(16, 16);
            this.infoBusinessObject.TabIndex = 2;
            this.infoBusinessObject.TabStop = false;
            //
            // infoOrdering
            //
            this.infoOrdering.Anchor = AnchorStyles.Left;
            this.infoOrdering.Margin = new Padding(3);
            this.infoOrdering.MaximumSize = new Size(16, 16);
            this.infoOrdering.MinimumSize = new Size(16, 16);
            this.infoOrdering.Name = "infoOrdering";
            this.infoOrdering.Size = new Size(16, 16);
            this.infoOrdering.TabIndex = 13;
            this.infoOrdering.TabStop = false;
            //
            // tbOrdering
            //
            this.tbOrdering.AutoWordSelection = true;
            this.tableLayoutPanelFacts.SetColumnSpan(this.tbOrdering, 4);
            this.tbOrdering.DataBindings.Add(new Binding("Text", this.bindingSource, "blk_select_ordering_clause", true, DataSourceUpdateMode.OnPropertyChanged));
            this.tbOrdering.Dock = DockStyle.Fill;
            this.tbOrdering.Name = "tbOrdering";
            this.tbOrdering.TabIndex = 15;
            this.tbOrdering.Text = "";
            //
            // infoFilter
            //
            this.infoFilter.Anchor = AnchorStyles.Left;
            this.infoFilter.Margin = new Padding(3);
            this.infoFilter.MaximumSize = new Size(16, 16);
            this.infoFilter.MinimumSize = new Size(16, 16);
            this.infoFilter.Name = "infoFilter";
            this.infoFilter.Size = new Size(16, 16);
            this.infoFilter.TabIndex = 9;
            this.infoFilter.TabStop = false;
            //
            // infoSelect
            //
            this.infoSelect.Anchor = AnchorStyles.Left;
            this.infoSelect.Margin = new Padding(3);
            this.infoSelect.MaximumSize = new Size(16, 16);
            this.infoSelect.MinimumSize = new Size(16, 16);
            this.infoSelect.Name = "infoSelect";
            this.infoSelect.Size = new Size(16, 16);
            this.infoSelect.TabIndex = 5;
            this.infoSelect.TabStop = false;
            //
            // tbFilter
            //
            this.tbFilter.AutoWordSelection = true;
            this.tableLayoutPanelFacts.SetColumnSpan(this.tbFilter, 4);
            this.tbFilter.DataBindings.Add(new Binding("Text", this.bindingSource, "blk_select_filter_clause", true, DataSourceUpdateMode.OnPropertyChanged));
            this.tbFilter.Dock = DockStyle.Fill;
            this.tbFilter.Name = "tbFilter";
            this.tbFilter.TabIndex = 11;
            this.tbFilter.Text = "";
            //
            // tbSelect
            //
            this.tbSelect.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbSelect.AutoWordSelection = true;
            this.tableLayoutPanelFacts.SetColumnSpan(this.tbSelect, 4);
            this.tbSelect.DataBindings.Add(new Binding("Text", this.bindingSource, "blk_select_clause", true, DataSourceUpdateMode.OnPropertyChanged));
            this.tbSelect.Name = "tbSelect";
            this.tbSelect.TabIndex = 7;
            this.tbSelect.Text = "";
            //
            // pbLockBusinessObject
            //
            this.pbLockBusinessObject.Image = Resources.lock_16;
            this.pbLockBusinessObject.Margin = new Padding(3);
            this.pbLockBusinessObject.MaximumSize = new Size(16, 16);
            this.pbLockBusinessObject.MinimumSize = new Size(16, 16);
            this.pbLockBusinessObject.Name = "pbLockBusinessObject";
            this.pbLockBusinessObject.Size = new Size(16, 16);
            this.pbLockBusinessObject.TabIndex = 3;
            this.pbLockBusinessObject.TabStop = false;
            //
            // pbLockSelect
            //
            this.pbLockSelect.Image = Resources.lock_16;
            this.pbLockSelect.Margin = new Padding(3);
            this.pbLockSelect.MaximumSize = new Size(16, 16);
            this.pbLockSelect.MinimumSize = new Size(16, 16);
            this.pbLockSelect.Name = "pbLockSelect";
            this.pbLockSelect.Size = new Size(16, 16);
            this.pbLockSelect.TabIndex = 6;
            this.pbLockSelect.TabStop = false;
            //
            // pbLockFilter
            //
            this.pbLockFilter.Image = Resources.lock_16;
            this.pbLockFilter.Margin = new Padding(3);
            this.pbLockFilter.MaximumSize = new Size(16, 16);
            this.pbLockFilter.MinimumSize = new Size(16, 16);
            this.pbLockFilter.Name = "pbLockFilter";
            this.pbLockFilter.Size = new Size(16, 16);
            this.pbLockFilter.TabIndex = 10;
            this.pbLockFilter.TabStop = false;
            //
            // pbLockOrdering
            //
            this.pbLockOrdering.Image = Resources.lock_16;
            this.pbLockOrdering.Margin = new Padding(3);
            this.pbLockOrdering.MaximumSize = new Size(16, 16);
            this.pbLockOrdering.MinimumSize = new Size(16, 16);
            this.pbLockOrdering.Name = "pbLockOrdering";
            this.pbLockOrdering.Size = new Size(16, 16);
            this.pbLockOrdering.TabIndex = 14;
            this.pbLockOrdering.TabStop = false;
            //
            // tbFields
            //
            this.tbFields.AutoScroll = true;
            this.tbFields.Controls.Add(this.tableLayoutPanelFields);
            this.tbFields.Name = "tbFields";
            this.tbFields.Padding = new Padding(3);
            this.tbFields.TabIndex = 2;
            this.tbFields.UseVisualStyleBackColor = true;
            //
            // tableLayoutPanelFields
            //
            this.tableLayoutPanelFields.ColumnCount = 1;
            this.tableLayoutPanelFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelFields.Controls.Add(this.dataGridViewFields, 0, 0);
            this.tableLayoutPanelFields.Controls.Add(this.bRefreshFields, 0, 1);
            this.tableLayoutPanelFields.Dock = DockStyle.Fill;
            this.tableLayoutPanelFields.Margin = new Padding(0);
            this.tableLayoutPanelFields.Name = "tableLayoutPanelFields";
            this.tableLayoutPanelFields.RowCount = 2;
            this.tableLayoutPanelFields.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelFields.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanelFields.TabIndex = 0;
            //
            // dataGridViewFields
            //
            this.dataGridViewFields.AllowUserToAddRows = false;
            this.dataGridViewFields.AllowUserToDeleteRows = false;
            this.dataGridViewFields.AllowUserToOrderColumns = true;
            this.dataGridViewFields.AutoGenerateColumns = false;
            this.dataGridViewFields.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewFields.BackgroundColor = Color.White;
            this.dataGridViewFields.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewFields.Columns.AddRange(new DataGridViewColumn[] {
                this.cName,
                this.cLabelSingular,
                this.cDatatype,
                this.cPrecision,
                this.cScale,
                this.cMaximumLength});
            this.dataGridViewFields.DataSource = this.bindingSourceFields;
            this.dataGridViewFields.Dock = DockStyle.Fill;
            this.dataGridViewFields.Name = "dataGridViewFields";
            this.dataGridViewFields.TabIndex = 0;
            //
            // cName
            //
            this.cName.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.cName.DataPropertyName = "fid_name";
            this.cName.Frozen = true;
            this.cName.MinimumWidth = 100;
            this.cName.Name = "cName";
            this.cName.ReadOnly = true;
            this.cName.Width = 200;
            //
            // cLabelSingular
            //
            this.cLabelSingular.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.cLabelSingular.DataPropertyName = "fid_label_singular";
            this.cLabelSingular.MinimumWidth = 100;
            this.cLabelSingular.Name = "cLabelSingular";
            //
            // cDatatype
            //
            this.cDatatype.DataPropertyName = "fid_datatype";
            this.cDatatype.MinimumWidth = 50;
            this.cDatatype.Name = "cDatatype";
            this.cDatatype.ReadOnly = true;
            this.cDatatype.Width = 100;
            //
            // cPrecision
            //
            this.cPrecision.DataPropertyName = "fid_precision";
            this.cPrecision.MinimumWidth = 50;
            this.cPrecision.Name = "cPrecision";
            this.cPrecision.ReadOnly = true;
            //
            // cScale
            //
            this.cScale.DataPropertyName = "fid_scale";
            this.cScale.MinimumWidth = 50;
            this.cScale.Name = "cScale";
            this.cScale.ReadOnly = true;
            //
            // cMaximumLength
            //
            this.cMaximumLength.DataPropertyName = "fid_maximum_length";
            this.cMaximumLength.MinimumWidth = 50;
            this.cMaximumLength.Name = "cMaximumLength";
            this.cMaximumLength.ReadOnly = true;
            this.cMaximumLength.Width = 100;
            //
            // bindingSourceFields
            //
            this.bindingSourceFields.DataSource = typeof(icn_fields_v);
            //
            // bRefreshFields
            //
            this.bRefreshFields.Anchor = AnchorStyles.Left;
            this.bRefreshFields.Margin = new Padding(3);
            this.bRefreshFields.Name = "bRefreshFields";
            this.bRefreshFields.Size = new Size(100, 23);
            this.bRefreshFields.TabIndex = 1;
            this.bRefreshFields.UseVisualStyleBackColor = true;
            this.bRefreshFields.Click += new EventHandler(this.bRefreshFields_Click);
            //
            // BlockEdit
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.tabControl);
            this.MinimumSize = new Size(400, 300);
            this.Name = "BlockEdit";
            this.Size = new Size(600, 450);
            this.tabControl.ResumeLayout(false);
            this.tbGeneral.ResumeLayout(false);
            this.tableLayoutPanelGeneral.ResumeLayout(false);
            this.tableLayoutPanelGeneral.PerformLayout();
            ((ISupportInitialize)(this.bindingSource)).EndInit();
            ((ISupportInitialize)(this.pbLockCode)).EndInit();
            ((ISupportInitialize)(this.pbLockSingularLabel)).EndInit();
            ((ISupportInitialize)(this.pbLockPluralLabel)).EndInit();
            ((ISupportInitialize)(this.pbLockActive)).EndInit();
            ((ISupportInitialize)(this.pbLockComment)).EndInit();
            this.tbFacts.ResumeLayout(false);
            this.tableLayoutPanelFacts.ResumeLayout(false);
            this.tableLayoutPanelFacts.PerformLayout();
            this.tableLayoutPanelButtons.ResumeLayout(false);
            ((ISupportInitialize)(this.pbLockBusinessObject)).EndInit();
            ((ISupportInitialize)(this.pbLockSelect)).EndInit();
            ((ISupportInitialize)(this.pbLockFilter)).EndInit();
            ((ISupportInitialize)(this.pbLockOrdering)).EndInit();
            this.tbFields.ResumeLayout(false);
            this.tableLayoutPanelFields.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridViewFields)).EndInit();
            ((ISupportInitialize)(this.bindingSourceFields)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

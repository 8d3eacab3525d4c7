/*
 * Shows one block's metadata in a tabbed editor and binds the editor's controls to it. The
 * constructor builds the form and fills tab, button and grid header texts from
 * DataContext.Current.Translations. Nothing is bound until SetDataSource stores the database
 * settings and the block, builds a ModelCache and calls LoadBlockData. LoadBlockData fills four
 * binding sources (every block, a corner lookup, the edited block and that block's fields) and
 * then sets the positioning controls from the block's flags. Both event handlers call
 * ApplyBlockSettings, and every method hands any exception to
 * Utility.Current.HandleUnexpectedException along with DesignMode.
 */
using Draritix.Producer.Control.Integration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control.Editors
{
  /// <summary>
  /// Edit a block within an editor.
  /// </summary>
  public partial class BlockEdit : EditorBase
  {
    /// <summary>
    /// The block being edited; it stays null until SetDataSource runs, and LoadBlockData reads it
    /// without a null check.
    /// </summary>
    private iea_blocks_v block;
    /// <summary>
    /// Database settings from SetDataSource; LoadBlockData uses them to fetch every block and every
    /// field.
    /// </summary>
    private iea_database_v database;
    /// <summary>
    /// Built in SetDataSource from the settings and their "Metadata" model entry.
    /// </summary>
    private ModelCache modelCache;
    private System.ComponentModel.IContainer components;
    private TabControl mainTabControl;
    private TabPage generalTab;
    private TabPage factsTab;
    private TabPage displayFlagTab;
    private TextBox generalTextBox1;
    /// <summary>
    /// Binds to the single edited block, unlike blocksBindingSource, which holds the list of all
    /// blocks.
    /// </summary>
    private BindingSource blockBindingSource;
    private CheckBox checkBox1;
    private CheckBox deleteCheckBox;
    private CheckBox updateCheckBox;
    private CheckBox insertCheckBox;
    private TextBox generalTextBox2;
    private TextBox generalTextBox3;
    private Draritix.Windows.Forms.AdvancedLabel anchorLabel;
    private Draritix.Windows.Forms.AdvancedLabel sizeLabel;
    private OrientationAndSizeControl orientationControl;
    private TextBox generalTextBox4;
    private TextBox generalTextBox5;
    private TextBox generalTextBox6;
    private TextBox generalTextBox7;
    private TextBox generalTextBox8;
    private TextBox generalTextBox9;
    private TextBox generalTextBox10;
    private TextBox generalTextBox11;
    private RadioButton anchoredRadioButton;
    private RadioButton absoluteRadioButton;
    private GroupBox anchorGroupBox;
    private GroupBox groupStartPosition;
    private Draritix.Windows.Forms.NullableNumericUpDown widthNumericUpDown;
    private Draritix.Windows.Forms.NullableNumericUpDown heightNumericUpDown;
    private Draritix.Windows.Forms.NullableNumericUpDown depthNumericUpDown;
    private Draritix.Windows.Forms.NullableComboBox originComboBox;
    private Draritix.Windows.Forms.NullableComboBox channelComboBox;
    private Draritix.Windows.Forms.NullableNumericUpDown xOffsetNumericUpDown;
    private Draritix.Windows.Forms.NullableNumericUpDown yOffsetNumericUpDown;
    private Draritix.Windows.Forms.NullableNumericUpDown zOffsetNumericUpDown;
    private BorderAndConstrainControl borderControl;
    private BindingSource blocksBindingSource;
    /// <summary>
    /// Holds the corner-to-label lookup that LoadBlockData builds.
    /// </summary>
    private BindingSource cornerBindingSource;
    private Button showFactsButton;
    private Button copyQueryButton;
    private TabPage fieldsTab;
    private Button refreshButton;
    private DataGridView fieldsGrid;
    /// <summary>
    /// Holds the edited block's fields, filtered and ordered in LoadBlockData.
    /// </summary>
    private BindingSource fieldBindingSource;
    private RichTextBox descriptionRichTextBox1;
    private RichTextBox descriptionRichTextBox2;
    private RichTextBox descriptionRichTextBox3;
    private RichTextBox descriptionRichTextBox4;
    private InformationButton infoButton1;
    private InformationButton infoButton2;
    private InformationButton infoButton3;
    private InformationButton infoButton4;
    private InformationButton infoButton5;
    private InformationButton infoButton6;
    private InformationButton infoButton7;
    private InformationButton infoButton8;
    private InformationButton infoButton9;
    private InformationButton infoButton10;
    private InformationButton infoButton11;
    private InformationButton infoButton12;
    private InformationButton infoButton13;
    private InformationButton infoButton14;
    private InformationButton infoButton15;
    private Draritix.Windows.Forms.AdvancedLabel gridLabel;
    private DataGridViewTextBoxColumn sortExpressionColumn;
    private TableLayoutPanel layoutPanel1;
    private TableLayoutPanel layoutPanel2;
    private TableLayoutPanel layoutPanel3;
    private TableLayoutPanel layoutPanel4;
    private DataGridViewTextBoxColumn nameColumn;
    private DataGridViewTextBoxColumn datatypeColumn;
    private DataGridViewCheckBoxColumn readOnlyColumn;
    private DataGridViewTextBoxColumn expressionColumn;
    private DataGridViewCheckBoxColumn formulaColumn;
    private DataGridViewTextBoxColumn expressionSyncBackColumn;
    private DataGridViewTextBoxColumn precisionColumn;
    private DataGridViewTextBoxColumn scaleColumn;
    private DataGridViewTextBoxColumn maximumLengthColumn;
    private DataGridViewCheckBoxColumn replaceExpressionsColumn;
    private DataGridViewCheckBoxColumn syncBackColumn;
    private DataGridViewTextBoxColumn defaultValueColumn;
    private DataGridViewTextBoxColumn positionColumn;
    private DataGridViewTextBoxColumn listSourceColumn;
    private DataGridViewTextBoxColumn listCodeFieldColumn;
    private DataGridViewTextBoxColumn listValueFieldColumn;
    private DataGridViewComboBoxColumn descriptionOriginColumn;
    private DataGridViewComboBoxColumn descriptionChannelColumn;
    private DataGridViewTextBoxColumn descriptionValueColumn;
    private DataGridViewTextBoxColumn descriptionDisplayTypeColumn;
    private DataGridViewTextBoxColumn labelSingularColumn;
    private TableLayoutPanel layoutPanel5;
    private TableLayoutPanel layoutPanel6;
    private TableLayoutPanel layoutPanel7;
    private TableLayoutPanel layoutPanel8;
    private TableLayoutPanel layoutPanel9;
    /// <summary>
    /// Shown only when the block reports a completed layout, together with the width and X offset
    /// inputs.
    /// </summary>
    private InformationButton blockInfoButton1;
    private InformationButton blockInfoButton2;
    private TableLayoutPanel layoutPanel10;

    /// <summary>
    /// Construct editor for a block.
    /// </summary>
    public BlockEdit()
    {
      // Any failure here, including a missing translation source, goes to the shared handler
      // instead of leaving the constructor, so the editor may still be created with some texts
      // unset.
      try
      {
        // Must run first, because every control assigned below is created by this call.
        InitializeComponent();

        #region Label texts

        // Texts are set once at construction, so a change of translations later is not reflected
        // in an editor that already exists.
        generalTab.Text = DataContext.Current.Translations.fenladex_general;
        factsTab.Text = DataContext.Current.Translations.fenladex_facts;
        fieldsTab.Text = DataContext.Current.Translations.fenladex_fields;
        displayFlagTab.Text = DataContext.Current.Translations.fenladex_display_flag;
        deleteCheckBox                                        .Text = DataContext.Current.Translations.fenladex_delete;
        updateCheckBox                                        .Text = DataContext.Current.Translations.fenladex_update;
        insertCheckBox                                        .Text = DataContext.Current.Translations.fenladex_insert;
        absoluteRadioButton                                   .Text = DataContext.Current.Translations.fenladex_absolute;
        anchoredRadioButton                                   .Text = DataContext.Current.Translations.fenladex_anchored;
        copyQueryButton                                       .Text = DataContext.Current.Translations.fenladex_copy_query;
        showFactsButton                                       .Text = DataContext.Current.Translations.fenladex_show_facts;
        refreshButton                                         .Text = DataContext.Current.Translations.fenladex_refresh_button;

        #endregion Label texts

        #region Grid columns

        // Only the grid column headers are translated; the column data comes from
        // fieldBindingSource.
        nameColumn.HeaderText = DataContext.Current.Translations.fenladex_name;
        labelSingularColumn.HeaderText = DataContext.Current.Translations.fenladex_label_singular;
        datatypeColumn.HeaderText = DataContext.Current.Translations.fenladex_datatype;
        syncBackColumn.HeaderText = DataContext.Current.Translations.fenladex_sync_back;
        scaleColumn.HeaderText = DataContext.Current.Translations.fenladex_scale;
        maximumLengthColumn.HeaderText = DataContext.Current.Translations.fenladex_maximum_length;
        precisionColumn.HeaderText = DataContext.Current.Translations.fenladex_precision;
        expressionColumn.HeaderText = DataContext.Current.Translations.fenladex_expression;
        formulaColumn.HeaderText = DataContext.Current.Translations.fenladex_formula;
        expressionSyncBackColumn.HeaderText = DataContext.Current.Translations.fenladex_expression_sync_back_field;
        replaceExpressionsColumn.HeaderText = DataContext.Current.Translations.fenladex_replace_column_expressions;
        readOnlyColumn.HeaderText = DataContext.Current.Translations.fenladex_read_only;
        defaultValueColumn.HeaderText = DataContext.Current.Translations.fenladex_default_value;
        positionColumn.HeaderText = DataContext.Current.Translations.fenladex_position;
        listCodeFieldColumn.HeaderText = DataContext.Current.Translations.fenladex_list_code_field;
        listValueFieldColumn.HeaderText = DataContext.Current.Translations.fenladex_list_value_field;
        sortExpressionColumn.HeaderText = DataContext.Current.Translations.fenladex_list_sort_expression;
        listSourceColumn.HeaderText = DataContext.Current.Translations.fenladex_list_source;
        descriptionOriginColumn.HeaderText = DataContext.Current.Translations.fenladex_description_origin;
        descriptionChannelColumn.HeaderText = DataContext.Current.Translations.fenladex_description_channel;
        descriptionValueColumn.HeaderText = DataContext.Current.Translations.fenladex_description_value;
        descriptionDisplayTypeColumn.HeaderText = DataContext.Current.Translations.fenladex_description_display_type;

        #endregion Grid columns
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex, false, null, false, this.DesignMode);
      }
    }

    /// <summary>
    /// Set the data source on which to work
    /// </summary>
    /// <param name="settings">Metadata for configiuration.</param>
    /// <param name="block">Block metadata.</param>
    public void SetDataSource(iea_database_v settings, iea_blocks_v block)
    {
      // The settings are used directly, so a null argument ends up in the exception handler rather
      // than being rejected up front.
      try
      {
        // Both fields must be set before LoadBlockData, which reads them.
        database = settings;
        this.block = block;
        // The cache is built from the "Metadata" entry of the settings' models, so that entry has
        // to exist for the block data to load.
        modelCache = new ModelCache(settings, settings.models["Metadata"], this.DesignMode);

        // Called on every SetDataSource call, so passing a different block rebinds all sources to
        // it.
        LoadBlockData();

      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex, false, null, false, this.DesignMode);
      }
    }

    /// <summary>
    /// Refresh all reference and master-detail data for this tab.
    /// </summary>
    void LoadBlockData()
    {
      try
      {
        // Blocks and fields are fetched again from the database settings on every load.
        var allBlocks = Utility.Current.GetBlocks(database);

        // Copies each block into a new List, so the binding source gets a list of its own; the
        // list holds the same block objects, and only the container is new.
        var allBlocks2 = new List<iea_blocks_v>();

        foreach (var otherBlock in allBlocks)
        {
          allBlocks2.Add(otherBlock);
        }

        blocksBindingSource.DataSource = allBlocks2;

        // Maps each of the eight anchor corners to its translated label; Add would throw on a
        // duplicate key, and the eight keys here are all distinct.
        var anchorCorners = new Dictionary<iea_blocks_vBlk_anchor_to_corner?, string>();

        anchorCorners.Add(iea_blocks_vBlk_anchor_to_corner.BACK_BOTTOM_LEFT, DataContext.Current.Translations.fenladex_bottom_left_back);
        anchorCorners.Add(iea_blocks_vBlk_anchor_to_corner.FRONT_BOTTOM_LEFT, DataContext.Current.Translations.fenladex_bottom_left_front);
        anchorCorners.Add(iea_blocks_vBlk_anchor_to_corner.BACK_BOTTOM_RIGHT, DataContext.Current.Translations.fenladex_bottom_right_back);
        anchorCorners.Add(iea_blocks_vBlk_anchor_to_corner.FRONT_BOTTOM_RIGHT, DataContext.Current.Translations.fenladex_bottom_right_front);
        anchorCorners.Add(iea_blocks_vBlk_anchor_to_corner.BACK_TOP_LEFT, DataContext.Current.Translations.fenladex_top_left_back);
        anchorCorners.Add(iea_blocks_vBlk_anchor_to_corner.FRONT_TOP_LEFT, DataContext.Current.Translations.fenladex_top_left_front);
        anchorCorners.Add(iea_blocks_vBlk_anchor_to_corner.BACK_TOP_RIGHT, DataContext.Current.Translations.fenladex_top_right_back);
        anchorCorners.Add(iea_blocks_vBlk_anchor_to_corner.FRONT_TOP_RIGHT, DataContext.Current.Translations.fenladex_top_right_front);

        // Bound as a dictionary, so each item the binding source exposes is a KeyValuePair of
        // corner and label.
        cornerBindingSource.DataSource = anchorCorners;

        // The edited block is bound before the border and orientation controls receive it, so the
        // form's own fields and those child controls show the same object.
        blockBindingSource.DataSource = block;

        this.borderControl.SetDataSource(block);
        this.orientationControl.SetDataSource(block);

        // Exactly one of the two radio buttons is set checked here: fixed position selects
        // absolute, anything else selects anchored.
        if (block.blk_fixed_position)
        {
          absoluteRadioButton.Checked = true;
        }
        else
        {
          anchoredRadioButton.Checked = true;
        }

        // Compared with == true, so both false and null take the else branch and disable the
        // inputs.
        if (block.blk_has_done_layout == true)
        {
          // Only the width and X offset inputs are toggled; the height, depth and Y and Z offset
          // inputs keep whatever state they already had.
          widthNumericUpDown.Enabled = true;
          xOffsetNumericUpDown.Enabled = true;
          blockInfoButton1.Visible = true;
          blockInfoButton2.Visible = true;
        }
        else
        {
          widthNumericUpDown.Enabled = false;
          xOffsetNumericUpDown.Enabled = false;
          blockInfoButton1.Visible = false;
          blockInfoButton2.Visible = false;
        }

        // Fetches every field in the database, then filters them in memory to the ones whose
        // parent is this block.
        var allFields = Utility.Current.GetFields(database);

        // Where and OrderBy are deferred, so the filter and sort run only when the binding source
        // enumerates the result.
        var dataField = allFields.Where(df => df.parent_blk_id == block.blk_id);

        // OrderBy is stable: with display orders 3, 1, 1, the two fields at 1 come first in the
        // order GetFields returned them, and the field at 3 comes last.
        var dataFieldOrdered = dataField.OrderBy(df => df.fld_block_display_order);

        fieldBindingSource.DataSource = dataFieldOrdered;
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex, false, null, false, this.DesignMode);
      }
    }

    /// <summary>
    /// Event handler that re-applies the block settings; any failure goes to the shared handler.
    /// </summary>
    private void OnRefreshRequested(object sender, EventArgs e)
    {
      try
      {
        ApplyBlockSettings();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex, false, null, false, this.DesignMode);
      }
    }

    /// <summary>
    /// Does the same as OnRefreshRequested, so both events lead to one ApplyBlockSettings call
    /// each.
    /// </summary>
    private void OnDataRefreshRequested(object sender, EventArgs e)
    {
      try
      {
        ApplyBlockSettings();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex, false, null, false, this.DesignMode);
      }
    }
  }
}

/*
 * Shows a list of block records in an editable grid and greys out the inactive ones. The static
 * constructor builds one set of column definitions, and every instance shares it. The instance
 * constructor first builds the designer layout, then configures the grid from those definitions
 * and sets the sorting. Data appears only after SetDataSource stores the list and points the
 * binding source at it. Every step catches its own exceptions and passes them to the application
 * error helper.
 */
namespace Draritix.Producer.Control.Editors
{
  using Basics;

  using Draritix.Data;

  using Infragistics.Win.UltraWinGrid;

  using Producer.Windows.Forms;

  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;

  public class BlockList
    :
      EditorBase
  {
    /// <summary>
    /// Built once for the type. The constructor looks up its entries by field name
    /// (blk_active_flag, blk_code), so renaming a field here breaks those lookups.
    /// </summary>
    private static DisplayColumnDefinitionCollection columnDefinitions;

    /// <summary>
    /// Adds fourteen definitions. Each has a field name, a resource caption and a width: 100 for
    /// code and active, 200 for the labels and business object, and 150 for the rest.
    /// </summary>
    static BlockList()
    {
      GlobalState           globalState       = GlobalState.ForEvent(nameof(BlockList));
      ExecutionOptions      executionOptions  = ProducerExecutionOptions.GetExecutionOptions(globalState, null);

      columnDefinitions = new DisplayColumnDefinitionCollection();
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_code"
        , "{res:fenladex_code}"
        , null
        , 100);     
      
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_active_flag"
        , "{res:fenladex_active}"
        , null
        , 100);     
      
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_label_singular"
        , "{res:fenladex_label_singular}"
        , null
        , 200);     
      
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_label_plural"
        , "{res:fenladex_label_plural}"
        , null
        , 200);     
      
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_select_business_object"
        , "{res:fenladex_business_object}"
        , null
        , 200);     
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_download_order"
        , "{res:fenladex_download_order}"
        , null
        , 150);     
      
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_upload_order"
        , "{res:fenladex_upload_order}"
        , null
        , 150);     
      
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_repeat_columns_along"
        , "{res:fenladex_repeat_columns_along}"
        , null
        , 150);     
      
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_repeat_rows_along"
        , "{res:fenladex_repeat_rows_along}"
        , null
        , 150);     
      
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_layout_range"
        , "{res:fenladex_layout_range}"
        , null
        , 150);     
      
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_fixed_position"
        , "{res:fenladex_fixed}"
        , null
        , 150);     
      
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_id_anchor_to"
        , "{res:fenladex_anchor_to_block}"
        , null
        , 150);     
      
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_anchor_to_corner"
        , "{res:fenladex_anchor_to_corner}"
        , null
        , 150);     
      
      columnDefinitions.Add(
        globalState
        , executionOptions
        , null
        , "blk_comment"
        , "{res:fenladex_comment}"
        , null
        , 150);     
    }

    private iea_database_v  EadSettings;

    /// <summary>
    /// This same list is what the binding source shows, so the grid's rows come from it.
    /// </summary>
    private List<iea_blocks_v>             Blocks;

    private UltraGrid       ultraGrid1;
    private System.Windows.Forms.BindingSource BlockBindingSource;

    public BlockList()
    {
      try
      {
        this.InitializeComponent();

        // Must come after InitializeComponent, because ultraGrid1 is created there.
        ultraGrid1.Configure(
          owner: ownerClass
          , executionOptions: executionOptionsClass
          , host: this
          , columnDefinitions: columnDefinitions
          , toolStrip: null
          , exportSettingColumns: null);
        
        // Descending on a boolean puts true first, so active blocks sort ahead of inactive ones.
        // Blocks with the same active value are then ordered by code, ascending.
        ultraGrid1.DisplayLayout.Bands[0].Columns[columnDefinitions["blk_active_flag"].Key].SortIndicator =
          SortIndicator.Descending;

        ultraGrid1.DisplayLayout.Bands[0].Columns[columnDefinitions["blk_code"].Key].SortIndicator =
          SortIndicator.Ascending;

        ultraGrid1.InitializeRow += new InitializeRowEventHandler(this.ultraGrid1_InitializeRow);
      }
      catch (Exception ex)
      {
        // The exception is reported and not rethrown, so the control can still be created with its
        // grid only partly configured.
        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass,
          this.executionOptionsClass,
          null,
          ex);
      }
    }

    /// <summary>
    /// Runs for each row the grid initializes and sets only the row's text colour.
    /// </summary>
    private void ultraGrid1_InitializeRow(object sender, InitializeRowEventArgs e)
    {
      try
      {
        // Only rows with a list position of zero or more are recoloured.
        if (e.Row.ListIndex>=0)
        {
          UltraGridBand readBand = ((UltraGrid)sender).DisplayLayout.Bands[0];

          if (e.Row != null &&
              !e.Row.IsAddRow)
          {
            // The grid's rows come from a list of iea_blocks_v, so the cast expects that type. Any
            // other object would throw, and the catch below handles it.
            var domainTypeNavigation =
              (iea_blocks_v)e.Row.ListObject;

            if (domainTypeNavigation.blk_active_flag)
            {
              e.Row.Appearance.ForeColor = System.Drawing.Color.Black;
            }
            else if (!domainTypeNavigation.blk_active_flag)
            {
              // Inactive blocks are drawn in gray. Active blocks and the add-row stay black.
              e.Row.Appearance.ForeColor = System.Drawing.Color.Gray;
            }
            else
            {
              e.Row.Appearance.ForeColor = System.Drawing.Color.Black;
            }
          }
          else
          {
            e.Row.Appearance.ForeColor = System.Drawing.Color.Black;
          }
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass,
          this.executionOptionsClass,
          null,
          ex);
      }
    }

    /// <summary>
    /// Stores the settings and the list, then binds the list. Errors are reported under the owner
    /// and options passed in here, not the control's own.
    /// </summary>
    public void SetDataSource(
      GlobalState          owner,
      ExecutionOptions     executionOptions,
      iea_database_v       settings,
      List<iea_blocks_v>   blocks)
    {
      try
      {
        this.EadSettings   = settings;
        this.Blocks        = blocks;

        this.InitializeBindings(owner, executionOptions);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          ex);
      }
    }

    private void InitializeBindings(
      GlobalState          owner, 
      ExecutionOptions     executionOptions)
    {
      try
      {
        // Replaces the design-time source, typeof(iea_blocks_v), with the real list. A null list
        // leaves the grid with no rows.
        this.BlockBindingSource.DataSource = this.Blocks;
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          ex);
      }
    }

    /// <summary>
    /// Builds one band with a column for each iea_blocks_v field. Visible positions 0 to 13 show
    /// code, active flag, labels, business object, orders, directions, layout range, fixed
    /// position, anchor fields and comment first, and ids and the remaining fields come after.
    /// </summary>
    private void InitializeComponent()
    {
      Infragistics.Win.UltraWinGrid.UltraGridBand iea_blocks_v_UltraGridBand = new Infragistics.Win.UltraWinGrid.UltraGridBand("iea_blocks_v", -1);
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_id = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_id");
      Infragistics.Win.UltraWinGrid.UltraGridColumn mdl_id = new Infragistics.Win.UltraWinGrid.UltraGridColumn("mdl_id");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_code = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_code");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_label_singular = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_label_singular");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_label_plural = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_label_plural");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_download_order = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_download_order");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_upload_order = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_upload_order");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_select_business_object = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_select_business_object");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_select_clause = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_select_clause");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_select_filter_clause = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_select_filter_clause");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_select_ordering_clause = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_select_ordering_clause");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_primary_key_expression = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_primary_key_expression");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_transaction_expression = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_transaction_expression");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_layout_range = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_layout_range");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_repeat_columns_along = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_repeat_columns_along");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_repeat_columns_direction = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_repeat_columns_direction");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_repeat_rows_along = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_repeat_rows_along");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_repeat_rows_direction = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_repeat_rows_direction");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_active_flag = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_active_flag");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_allow_insert_flag = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_allow_insert_flag");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_allow_update_flag = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_allow_update_flag");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_allow_delete_flag = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_allow_delete_flag");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_fixed_position = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_fixed_position");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_start_position_x = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_start_position_x");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_start_position_xSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_start_position_xSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_start_position_y = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_start_position_y");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_start_position_ySpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_start_position_ySpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_start_position_z = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_start_position_z");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_start_position_zSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_start_position_zSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_id_anchor_to = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_id_anchor_to");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_id_anchor_toSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_id_anchor_toSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_anchor_to_corner = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_anchor_to_corner");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_anchor_to_cornerSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_anchor_to_cornerSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_anchor_offset_x = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_anchor_offset_x");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_anchor_offset_xSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_anchor_offset_xSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_anchor_offset_y = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_anchor_offset_y");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_anchor_offset_ySpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_anchor_offset_ySpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_anchor_offset_z = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_anchor_offset_z");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_anchor_offset_zSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_anchor_offset_zSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_constrain_min_x = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_constrain_min_x");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_constrain_min_xSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_constrain_min_xSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_constrain_max_x = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_constrain_max_x");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_constrain_max_xSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_constrain_max_xSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_constrain_min_y = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_constrain_min_y");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_constrain_min_ySpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_constrain_min_ySpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_constrain_max_y = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_constrain_max_y");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_constrain_max_ySpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_constrain_max_ySpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_constrain_min_z = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_constrain_min_z");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_constrain_min_zSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_constrain_min_zSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_constrain_max_z = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_constrain_max_z");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_constrain_max_zSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_constrain_max_zSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_border_width_left = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_border_width_left");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_border_width_right = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_border_width_right");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_border_width_top = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_border_width_top");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_border_width_bottom = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_border_width_bottom");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_border_width_front = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_border_width_front");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_border_width_frontSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_border_width_frontSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_border_width_behind = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_border_width_behind");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_border_width_behindSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_border_width_behindSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_comment = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_comment");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_named_range_data = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_named_range_data");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_named_range_border = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_named_range_border");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_last_transaction_seen = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_last_transaction_seen");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_current_min_x = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_current_min_x");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_current_min_xSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_current_min_xSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_current_max_x = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_current_max_x");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_current_max_xSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_current_max_xSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_current_min_y = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_current_min_y");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_current_min_ySpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_current_min_ySpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_current_max_y = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_current_max_y");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_current_max_ySpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_current_max_ySpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_current_min_z = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_current_min_z");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_current_min_zSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_current_min_zSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_current_max_z = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_current_max_z");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_current_max_zSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_current_max_zSpecified");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_has_done_layout = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_has_done_layout");
      Infragistics.Win.UltraWinGrid.UltraGridColumn blk_has_done_layoutSpecified = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_has_done_layoutSpecified");
      this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.BlockBindingSource = new System.Windows.Forms.BindingSource(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.BlockBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // ultraGrid1
      // 
      this.ultraGrid1.DataSource = this.BlockBindingSource;
      blk_id.Header.VisiblePosition = 14;
      mdl_id.Header.VisiblePosition = 15;
      blk_code.Header.VisiblePosition = 0;
      blk_label_singular.Header.VisiblePosition = 2;
      blk_label_plural.Header.VisiblePosition = 3;
      blk_download_order.Header.VisiblePosition = 5;
      blk_upload_order.Header.VisiblePosition = 6;
      blk_select_business_object.Header.VisiblePosition = 4;
      blk_select_clause.Header.VisiblePosition = 16;
      blk_select_filter_clause.Header.VisiblePosition = 17;
      blk_select_ordering_clause.Header.VisiblePosition = 18;
      blk_primary_key_expression.Header.VisiblePosition = 19;
      blk_transaction_expression.Header.VisiblePosition = 20;
      blk_layout_range.Header.VisiblePosition = 9;
      blk_repeat_columns_along.Header.VisiblePosition = 21;
      blk_repeat_columns_direction.Header.VisiblePosition = 7;
      blk_repeat_rows_along.Header.VisiblePosition = 22;
      blk_repeat_rows_direction.Header.VisiblePosition = 8;
      blk_active_flag.Header.VisiblePosition = 1;
      blk_allow_insert_flag.Header.VisiblePosition = 23;
      blk_allow_update_flag.Header.VisiblePosition = 24;
      blk_allow_delete_flag.Header.VisiblePosition = 25;
      blk_fixed_position.Header.VisiblePosition = 10;
      blk_start_position_x.Header.VisiblePosition = 26;
      blk_start_position_xSpecified.Header.VisiblePosition = 27;
      blk_start_position_y.Header.VisiblePosition = 28;
      blk_start_position_ySpecified.Header.VisiblePosition = 29;
      blk_start_position_z.Header.VisiblePosition = 30;
      blk_start_position_zSpecified.Header.VisiblePosition = 31;
      blk_id_anchor_to.Header.VisiblePosition = 11;
      blk_id_anchor_toSpecified.Header.VisiblePosition = 32;
      blk_anchor_to_corner.Header.VisiblePosition = 12;
      blk_anchor_to_cornerSpecified.Header.VisiblePosition = 33;
      blk_anchor_offset_x.Header.VisiblePosition = 34;
      blk_anchor_offset_xSpecified.Header.VisiblePosition = 35;
      blk_anchor_offset_y.Header.VisiblePosition = 36;
      blk_anchor_offset_ySpecified.Header.VisiblePosition = 37;
      blk_anchor_offset_z.Header.VisiblePosition = 38;
      blk_anchor_offset_zSpecified.Header.VisiblePosition = 39;
      blk_constrain_min_x.Header.VisiblePosition = 40;
      blk_constrain_min_xSpecified.Header.VisiblePosition = 41;
      blk_constrain_max_x.Header.VisiblePosition = 42;
      blk_constrain_max_xSpecified.Header.VisiblePosition = 43;
      blk_constrain_min_y.Header.VisiblePosition = 44;
      blk_constrain_min_ySpecified.Header.VisiblePosition = 45;
      blk_constrain_max_y.Header.VisiblePosition = 46;
      blk_constrain_max_ySpecified.Header.VisiblePosition = 47;
      blk_constrain_min_z.Header.VisiblePosition = 48;
      blk_constrain_min_zSpecified.Header.VisiblePosition = 49;
      blk_constrain_max_z.Header.VisiblePosition = 50;
      blk_constrain_max_zSpecified.Header.VisiblePosition = 51;
      blk_border_width_left.Header.VisiblePosition = 52;
      blk_border_width_right.Header.VisiblePosition = 53;
      blk_border_width_top.Header.VisiblePosition = 54;
      blk_border_width_bottom.Header.VisiblePosition = 55;
      blk_border_width_front.Header.VisiblePosition = 56;
      blk_border_width_frontSpecified.Header.VisiblePosition = 57;
      blk_border_width_behind.Header.VisiblePosition = 58;
      blk_border_width_behindSpecified.Header.VisiblePosition = 59;
      blk_comment.Header.VisiblePosition = 13;
      blk_named_range_data.Header.VisiblePosition = 60;
      blk_named_range_border.Header.VisiblePosition = 61;
      blk_last_transaction_seen.Header.VisiblePosition = 62;
      blk_current_min_x.Header.VisiblePosition = 63;
      blk_current_min_xSpecified.Header.VisiblePosition = 64;
      blk_current_max_x.Header.VisiblePosition = 65;
      blk_current_max_xSpecified.Header.VisiblePosition = 66;
      blk_current_min_y.Header.VisiblePosition = 67;
      blk_current_min_ySpecified.Header.VisiblePosition = 68;
      blk_current_max_y.Header.VisiblePosition = 69;
      blk_current_max_ySpecified.Header.VisiblePosition = 70;
      blk_current_min_z.Header.VisiblePosition = 71;
      blk_current_min_zSpecified.Header.VisiblePosition = 72;
      blk_current_max_z.Header.VisiblePosition = 73;
      blk_current_max_zSpecified.Header.VisiblePosition = 74;
      blk_has_done_layout.Header.VisiblePosition = 75;
      blk_has_done_layoutSpecified.Header.VisiblePosition = 76;
      iea_blocks_v_UltraGridBand.Columns.AddRange(new object[] {
            blk_id,
            mdl_id,
            blk_code,
            blk_label_singular,
            blk_label_plural,
            blk_download_order,
            blk_upload_order,
            blk_select_business_object,
            blk_select_clause,
            blk_select_filter_clause,
            blk_select_ordering_clause,
            blk_primary_key_expression,
            blk_transaction_expression,
            blk_layout_range,
            blk_repeat_columns_along,
            blk_repeat_columns_direction,
            blk_repeat_rows_along,
            blk_repeat_rows_direction,
            blk_active_flag,
            blk_allow_insert_flag,
            blk_allow_update_flag,
            blk_allow_delete_flag,
            blk_fixed_position,
            blk_start_position_x,
            blk_start_position_xSpecified,
            blk_start_position_y,
            blk_start_position_ySpecified,
            blk_start_position_z,
            blk_start_position_zSpecified,
            blk_id_anchor_to,
            blk_id_anchor_toSpecified,
            blk_anchor_to_corner,
            blk_anchor_to_cornerSpecified,
            blk_anchor_offset_x,
            blk_anchor_offset_xSpecified,
            blk_anchor_offset_y,
            blk_anchor_offset_ySpecified,
            blk_anchor_offset_z,
            blk_anchor_offset_zSpecified,
            blk_constrain_min_x,
            blk_constrain_min_xSpecified,
            blk_constrain_max_x,
            blk_constrain_max_xSpecified,
            blk_constrain_min_y,
            blk_constrain_min_ySpecified,
            blk_constrain_max_y,
            blk_constrain_max_ySpecified,
            blk_constrain_min_z,
            blk_constrain_min_zSpecified,
            blk_constrain_max_z,
            blk_constrain_max_zSpecified,
            blk_border_width_left,
            blk_border_width_right,
            blk_border_width_top,
            blk_border_width_bottom,
            blk_border_width_front,
            blk_border_width_frontSpecified,
            blk_border_width_behind,
            blk_border_width_behindSpecified,
            blk_comment,
            blk_named_range_data,
            blk_named_range_border,
            blk_last_transaction_seen,
            blk_current_min_x,
            blk_current_min_xSpecified,
            blk_current_max_x,
            blk_current_max_xSpecified,
            blk_current_min_y,
            blk_current_min_ySpecified,
            blk_current_max_y,
            blk_current_max_ySpecified,
            blk_current_min_z,
            blk_current_min_zSpecified,
            blk_current_max_z,
            blk_current_max_zSpecified,
            blk_has_done_layout,
            blk_has_done_layoutSpecified});
      this.ultraGrid1.DisplayLayout.BandsSerializer.Add(iea_blocks_v_UltraGridBand);
      this.ultraGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
      this.ultraGrid1.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.BasedOnDataType;
      this.ultraGrid1.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
      this.ultraGrid1.DisplayLayout.UseFixedHeaders = true;
      this.ultraGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ultraGrid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
      this.ultraGrid1.Name = "ultraGrid1";
      this.ultraGrid1.Size = new System.Drawing.Size(700, 650);
      this.ultraGrid1.TabIndex = 0;
      this.ultraGrid1.Text = "ultraGrid1";
      // 
      // BlockBindingSource
      // 
      this.BlockBindingSource.DataSource = typeof(iea_blocks_v);
      // 
      // BlockList
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.ultraGrid1);
      this.Name = "BlockList";
      this.Size = new System.Drawing.Size(700, 650);
      ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.BlockBindingSource)).EndInit();
      this.ResumeLayout(false);

    }
  }
}

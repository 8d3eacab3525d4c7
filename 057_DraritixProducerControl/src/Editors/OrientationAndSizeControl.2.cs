using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

// ReSharper disable once CheckNamespace

namespace Draritix.Producer.Control.Editors
{
  /// <summary>
  /// Control for editing orientation and size.
  /// </summary>
  public class OrientationAndSizeControl
    : AdvancedControl
  {
    /// <summary>
    /// The block being edited. It is assigned only in SetDataSource, read by Fill and written in
    /// place by both selection handlers, so SetDataSource has to run before any selection change
    /// can update it.
    /// </summary>
    private iea_blocks_v block;

    /// <summary>
    /// Constructor.
    /// </summary>
    public OrientationAndSizeControl()
    {
      // A failure while building the designer controls is reported with the class-level owner and
      // options instead of escaping the constructor.
      try
      {
        InitializeComponent();
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass,
          executionOptionsClass,
          null,
          e,
          false
        );
      }
    }

    /// <summary>
    /// Prepares the display elements and operational element.
    /// </summary>
    public void
      SetDataSource(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        iea_blocks_v block
      )
    {
      try
      {
        // The field is set before Fill because Fill reads it, and selection changes raised while
        // the combo boxes are filled write to it.
        this.block = block;

        Fill(owner, executionOptions);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          e,
          false);
      }
    }

    private void
      Fill(
        GlobalState      owner,
        ExecutionOptions executionOptions
      )
    {
      try
      {
        // With no block nothing is loaded; the error code itgenosc001 is reported through the
        // catch below.
        if (this.block == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenosc001", "Block cannot be null.");
        }

        // Both dictionaries hold the same six keys, each a direction letter followed by an axis
        // letter, mapped to the translated text the combo box shows (DisplayMember "Value",
        // ValueMember "Key"). The capacity of 6 matches those entries.
        Dictionary<string, string> columnKeyValuePairs  = new Dictionary<string, string>(6);

        columnKeyValuePairs.AddSafe(owner, executionOptions, "IX", DataContext.Current.Translations.fenladex_increment_along_x);
        columnKeyValuePairs.AddSafe(owner, executionOptions, "IY", DataContext.Current.Translations.fenladex_increment_along_y);
        columnKeyValuePairs.AddSafe(owner, executionOptions, "IZ", DataContext.Current.Translations.fenladex_increment_along_z);

        columnKeyValuePairs.AddSafe(owner, executionOptions, "DX", DataContext.Current.Translations.fenladex_decrement_along_x);
        columnKeyValuePairs.AddSafe(owner, executionOptions, "DY", DataContext.Current.Translations.fenladex_decrement_along_y);
        columnKeyValuePairs.AddSafe(owner, executionOptions, "DZ", DataContext.Current.Translations.fenladex_decrement_along_z);

        Dictionary<string, string> rowKeyValuePairs  = new Dictionary<string, string>(6);

        rowKeyValuePairs.AddSafe(owner, executionOptions, "IX", DataContext.Current.Translations.fenladex_increment_along_x);
        rowKeyValuePairs.AddSafe(owner, executionOptions, "IY", DataContext.Current.Translations.fenladex_increment_along_y);
        rowKeyValuePairs.AddSafe(owner, executionOptions, "IZ", DataContext.Current.Translations.fenladex_increment_along_z);

        rowKeyValuePairs.AddSafe(owner, executionOptions, "DX", DataContext.Current.Translations.fenladex_decrement_along_x);
        rowKeyValuePairs.AddSafe(owner, executionOptions, "DY", DataContext.Current.Translations.fenladex_decrement_along_y);
        rowKeyValuePairs.AddSafe(owner, executionOptions, "DZ", DataContext.Current.Translations.fenladex_decrement_along_z);

        // Each binding source receives one of the two six-entry dictionaries; because both hold
        // identical pairs, the two combo boxes offer the same six choices.
        columnsBindingSource.DataSource = rowKeyValuePairs;
        rowsBindingSource.DataSource = columnKeyValuePairs;

        string columnKey;

        // The column key is built from two enums: the direction supplies the first letter and the
        // axis the second. For example, direction D with axis Y gives "DY", which matches a
        // dictionary key. Any other enum value throws, the catch reports it, and the combo
        // selections are not set.
        switch (block.blk_repeat_columns_direction)
        {
          case iea_blocks_vBlk_repeat_columns_direction.I:
            columnKey = "I";
            break;
          case iea_blocks_vBlk_repeat_columns_direction.D:
            columnKey = "D";
            break;
          default:
            columnKey = "?";
            throw new DraritixSystemException(owner, executionOptions, "itgenosc002", "blk_repeat_columns_direction must be one of 'I' or 'D'.");
        }

        switch (block.blk_repeat_columns_along)
        {
          case iea_blocks_vBlk_repeat_columns_along.X:
            columnKey += "X";
            break;
          case iea_blocks_vBlk_repeat_columns_along.Y:
            columnKey += "Y";
            break;
          case iea_blocks_vBlk_repeat_columns_along.Z:
            columnKey += "Z";
            break;
          default:
            columnKey += "?";
            throw new DraritixSystemException(owner, executionOptions, "itgenosc003", "blk_repeat_columns_along must be one of 'X', 'Y' or 'Z'.");
        }

        string rowKey;

        switch (block.blk_repeat_rows_direction)
        {
          case iea_blocks_vBlk_repeat_rows_direction.I:
            rowKey = "I";
            break;
          case iea_blocks_vBlk_repeat_rows_direction.D:
            rowKey = "D";
            break;
          default:
            rowKey = "?";
            throw new DraritixSystemException(owner, executionOptions, "itgenosc004", "blk_repeat_rows_direction must be one of 'I' or 'D'.");
        }

        switch (block.blk_repeat_rows_along)
        {
          case iea_blocks_vBlk_repeat_rows_along.X:
            rowKey += "X";
            break;
          case iea_blocks_vBlk_repeat_rows_along.Y:
            rowKey += "Y";
            break;
          case iea_blocks_vBlk_repeat_rows_along.Z:
            rowKey += "Z";
            break;
          default:
            rowKey += "?";
            throw new DraritixSystemException(owner, executionOptions, "itgenosc005", "blk_repeat_rows_along must be one of 'X', 'Y' or 'Z'.");
        }

        // Because ValueMember is "Key", setting SelectedValue selects the entry whose key equals
        // the built string.
        columnsComboBox.SelectedValue = columnKey;
        rowsComboBox.SelectedValue = rowKey;
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          e,
          false
        );
      }
    }

    private void
      OrientationAndSizeControlColumnsComboBoxSelectedIndexChanged(
        object sender,
        EventArgs e
      )
    {
      try
      {
        // SelectedValue is the selected entry's two-letter key. It is null or empty when no entry
        // is selected, and in that case the block is left untouched.
        string columnKey = columnsComboBox.SelectedValue as string;

        if (string.IsNullOrEmpty(columnKey))
        {
          return;
        }

        // Every key loaded by Fill has two letters. A value of another length is reported with
        // that length in the message, for example "but is 3".
        if (columnKey.Length != 2)
        {
          throw new DraritixSystemException(ownerClass, executionOptionsClass, "itgenosc006", $"The selected value must have a length of 2 but is {columnKey.Length:N0}.");
        }

        // The first letter sets the direction and the second sets the axis. Neither switch has a
        // default, so a letter outside the listed cases leaves that property as it was.
        switch (columnKey[0])
        {
          case 'D':
            block.blk_repeat_columns_direction = iea_blocks_vBlk_repeat_columns_direction.D;

            break;
          case 'I':
            block.blk_repeat_columns_direction = iea_blocks_vBlk_repeat_columns_direction.I;
            break;
        }

        switch (columnKey[1])
        {
          case 'X':
            block.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.X;
            break;
          case 'Y':
            block.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.Y;
            break;
          case 'Z':
            block.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.Z;
            break;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass,
          executionOptionsClass,
          null,
          ex,
          false
        );
      }
    }

    private void
      OrientationAndSizeControlRowsComboBoxSelectedIndexChanged(
        object    sender,
        EventArgs e
      )
    {
      try
      {
        // Decoding matches the columns handler but targets the row properties; for example, "DX"
        // sets the rows direction to D and the rows axis to X.
        string rowKey = rowsComboBox.SelectedValue as string;

        if (string.IsNullOrEmpty(rowKey))
        {
          return;
        }

        if (rowKey.Length != 2)
        {
          // Unlike the columns handler's message, this one does not include the actual length.
          throw new DraritixSystemException(ownerClass, executionOptionsClass, "itgenosc007", "The selected value must have a length of 2.");
        }

        switch (rowKey[0])
        {
          case 'D':
            block.blk_repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.D;
            break;
          case 'I':
            block.blk_repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.I;
            break;
        }

        switch (rowKey[1])
        {
          case 'X':
            block.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.X;
            break;
          case 'Y':
            block.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.Y;
            break;
          case 'Z':
            block.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.Z;
            break;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass,
          executionOptionsClass,
          null,
          ex,
          false
        );
      }
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.orientationAndSizePictureBox = new System.Windows.Forms.PictureBox();
      this.columnsComboBox = new System.Windows.Forms.ComboBox();
      this.columnsBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.columnsLabel = new AdvancedLabel();
      this.rowsComboBox = new System.Windows.Forms.ComboBox();
      this.rowsBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.rowsLabel = new AdvancedLabel();
      ((System.ComponentModel.ISupportInitialize)(this.orientationAndSizePictureBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.columnsBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rowsBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // orientationAndSizePictureBox
      // 
      this.orientationAndSizePictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.orientationAndSizePictureBox.Image = global::Draritix.Producer.Control.Properties.Resources.orientation_and_size;
      this.orientationAndSizePictureBox.Location = new System.Drawing.Point(0, 0);
      this.orientationAndSizePictureBox.Name = "orientationAndSizePictureBox";
      this.orientationAndSizePictureBox.Size = new System.Drawing.Size(398, 260);
      this.orientationAndSizePictureBox.TabIndex = 1;
      this.orientationAndSizePictureBox.TabStop = false;
      // 
      // columnsComboBox
      // 
      this.columnsComboBox.DataSource = this.columnsBindingSource;
      this.columnsComboBox.DisplayMember = "Value";
      this.columnsComboBox.FormattingEnabled = true;
      this.columnsComboBox.Location = new System.Drawing.Point(102, 11);
      this.columnsComboBox.Name = "columnsComboBox";
      this.columnsComboBox.Size = new System.Drawing.Size(200, 21);
      this.columnsComboBox.TabIndex = 2;
      this.columnsComboBox.ValueMember = "Key";
      this.columnsComboBox.SelectedIndexChanged += new System.EventHandler(this.OrientationAndSizeControlColumnsComboBoxSelectedIndexChanged);
      // 
      // columnsBindingSource
      // 
      this.columnsBindingSource.DataSource = typeof(System.Collections.Generic.KeyValuePair<string, string>);
      // 
      // columnsLabel
      // 
      this.columnsLabel.AutoSize = true;
      this.columnsLabel.Location = new System.Drawing.Point(7, 14);
      this.columnsLabel.Name = "columnsLabel";
      this.columnsLabel.Size = new System.Drawing.Size(247, 13);
      this.columnsLabel.TabIndex = 3;
      this.columnsLabel.Text = "{res:fenladex_columns}";
      this.columnsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // rowsComboBox
      // 
      this.rowsComboBox.DataSource = this.rowsBindingSource;
      this.rowsComboBox.DisplayMember = "Value";
      this.rowsComboBox.FormattingEnabled = true;
      this.rowsComboBox.Location = new System.Drawing.Point(102, 215);
      this.rowsComboBox.Name = "rowsComboBox";
      this.rowsComboBox.Size = new System.Drawing.Size(200, 21);
      this.rowsComboBox.TabIndex = 2;
      this.rowsComboBox.ValueMember = "Key";
      this.rowsComboBox.SelectedIndexChanged += new System.EventHandler(this.OrientationAndSizeControlRowsComboBoxSelectedIndexChanged);
      // 
      // rowsBindingSource
      // 
      this.rowsBindingSource.DataSource = typeof(System.Collections.Generic.KeyValuePair<string, string>);
      // 
      // rowsLabel
      // 
      this.rowsLabel.AutoSize = true;
      this.rowsLabel.Location = new System.Drawing.Point(7, 218);
      this.rowsLabel.Name = "rowsLabel";
      this.rowsLabel.Size = new System.Drawing.Size(230, 13);
      this.rowsLabel.TabIndex = 3;
      this.rowsLabel.Text = "{res:fenladex_rows}";
      this.rowsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // OrientationAndSizeControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.rowsLabel);
      this.Controls.Add(this.columnsLabel);
      this.Controls.Add(this.rowsComboBox);
      this.Controls.Add(this.columnsComboBox);
      this.Controls.Add(this.orientationAndSizePictureBox);
      this.Name = "OrientationAndSizeControl";
      this.Size = new System.Drawing.Size(398, 260);
      ((System.ComponentModel.ISupportInitialize)(this.orientationAndSizePictureBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.columnsBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rowsBindingSource)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    /// <summary>
    /// The picture box is docked to fill the whole control and added to Controls last, so it sits
    /// behind the labels and combo boxes. Each binding source supplies the items for one combo box.
    /// </summary>
    private System.Windows.Forms.PictureBox orientationAndSizePictureBox;
    private System.Windows.Forms.ComboBox columnsComboBox;
    private AdvancedLabel columnsLabel;
    private System.Windows.Forms.BindingSource columnsBindingSource;
    private System.Windows.Forms.ComboBox rowsComboBox;
    private AdvancedLabel rowsLabel;
    private System.Windows.Forms.BindingSource rowsBindingSource;
  }
}

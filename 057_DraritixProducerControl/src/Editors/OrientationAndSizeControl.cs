/*
 * Shows a block's column and row repeat settings in two combo boxes and writes the user's choices
 * back into that block. SetDataSource stores the block in theBlock and calls SynchronizeUi, which
 * fills both combos with six translated entries keyed "0" to "5", turns the block's direction and
 * axis enums into a short string and selects it. The two SelectedIndexChanged handlers read the
 * selected string back, using its first character for the direction enum and its second for the
 * axis enum, and assign them to theBlock. SetDataSource should run before the user picks an entry,
 * because the handlers write to theBlock. Each method catches its exceptions and passes them to
 * Utility.Current.HandleUnexpectedException instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Draritix.Producer.UI;

using iea_blocks_v = Draritix.Producer.ProducerMetadataConnector2.iea_blocks_v;
using iea_blocks_vBlk_repeat_columns_direction = Draritix.Producer.ProducerMetadataConnector2.iea_blocks_vBlk_repeat_columns_direction;
using iea_blocks_vBlk_repeat_columns_along = Draritix.Producer.ProducerMetadataConnector2.iea_blocks_vBlk_repeat_columns_along;
using iea_blocks_vBlk_repeat_rows_direction = Draritix.Producer.ProducerMetadataConnector2.iea_blocks_vBlk_repeat_rows_direction;
using iea_blocks_vBlk_repeat_rows_along = Draritix.Producer.ProducerMetadataConnector2.iea_blocks_vBlk_repeat_rows_along;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control.Editors
{
  /// <summary>
  /// Control to select the orientation and size of a block.
  /// </summary>
  public partial class OrientationAndSizeControl
        : UserControl
    {
        /// <summary>
        /// The block.
        /// </summary>
        private iea_blocks_v theBlock;

        /// <summary>
        /// Initialization in an instance of OrientationAndSizeControl.
        /// </summary>
        public OrientationAndSizeControl()
        {
            // Any failure while building the child controls is reported here, so the constructor
            // itself does not throw.
            try
        {
      InitializeComponent();

        }
        catch (Exception ex)
        {
        Utility.Current.HandleUnexpectedException(ex, false, null, true,
            DataContext.Current.UserSettings.DEBUG);
        }
        }

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <param name="block">The block.</param>
        public void SetDataSource(iea_blocks_v block)
        {
            try
        {
      // The selection handlers later assign fields of theBlock, so this is the block that receives
      // the user's edits.
      theBlock = block;

      // This must come after the assignment above because SynchronizeUi reads the enums from
      // theBlock.
      SynchronizeUi();
        }
        catch (Exception ex)
        {
        Utility.Current.HandleUnexpectedException(ex, false, null, true,
            DataContext.Current.UserSettings.DEBUG);
        }
        }

        /// <summary>
        /// Synchronizes the UI.
        /// </summary>
        private void SynchronizeUi()
        {
            try
        {
      // Both lists have the same keys and translated texts; the key is the value the combos hand
      // to the handlers.
      Dictionary<string, string> initialColumnDirections
        = new Dictionary<string, string>
        {
            { "0", DataContext.Current.Translations.fenladex_increment_along_x },
            { "1", DataContext.Current.Translations.fenladex_increment_along_y },
            { "2", DataContext.Current.Translations.fenladex_increment_along_z },
            { "3", DataContext.Current.Translations.fenladex_decrement_along_x },
            { "4", DataContext.Current.Translations.fenladex_decrement_along_y },
            { "5", DataContext.Current.Translations.fenladex_decrement_along_z },
        };

      Dictionary<string, string> initialRowDirections
        = new Dictionary<string, string>
        {
            { "0", DataContext.Current.Translations.fenladex_increment_along_x },
            { "1", DataContext.Current.Translations.fenladex_increment_along_y },
            { "2", DataContext.Current.Translations.fenladex_increment_along_z },
            { "3", DataContext.Current.Translations.fenladex_decrement_along_x },
            { "4", DataContext.Current.Translations.fenladex_decrement_along_y },
            { "5", DataContext.Current.Translations.fenladex_decrement_along_z },
        };

      // Each binding source gets its own dictionary instance, but because their contents match,
      // both combos offer the same six choices.
      orientationTypeColumnsBindingSource1.DataSource = initialRowDirections;
      BindingInitialDirectionRows.DataSource          = initialColumnDirections;

      // Determines widget column and row flow.
      //
      string columnInitialDirection;

      // The direction gives the first character of the string: BOTTOM_UP gives "1", while
      // LEFT_TO_RIGHT and any other value give an empty string.
      switch (theBlock.blk_repeat_columns_direction)
      {
             case iea_blocks_vBlk_repeat_columns_direction.LEFT_TO_RIGHT:
                 columnInitialDirection = "";
                 break;

             case iea_blocks_vBlk_repeat_columns_direction.BOTTOM_UP:
                 columnInitialDirection = "1";
                 break;

             default:
                 columnInitialDirection = "";
                 break;
         }


      // The axis appends one character: BREADTH "0", HEIGHT "1", DEPTH "2", and anything else
      // appends nothing. For example, LEFT_TO_RIGHT with HEIGHT gives "1", and BOTTOM_UP with
      // BREADTH gives "10".
      switch (theBlock.blk_repeat_columns_along)
      {
             case iea_blocks_vBlk_repeat_columns_along.BREADTH:
                 columnInitialDirection += "0";
                 break;

             case iea_blocks_vBlk_repeat_columns_along.HEIGHT:
                 columnInitialDirection += "1";
                 break;

             case iea_blocks_vBlk_repeat_columns_along.DEPTH:
                 columnInitialDirection += "2";
                 break;

             default:
                 columnInitialDirection += "";
                 break;
         }

      string rowInitialDirection;

      // Rows are encoded exactly like columns, from the row direction and row axis fields.
      switch (theBlock.blk_repeat_rows_direction)
      {
             case iea_blocks_vBlk_repeat_rows_direction.LEFT_TO_RIGHT:
                 rowInitialDirection = "";
                 break;

             case iea_blocks_vBlk_repeat_rows_direction.BOTTOM_UP:
                 rowInitialDirection = "1";
                 break;

             default:
                 rowInitialDirection = "";
                 break;
         }


      switch (theBlock.blk_repeat_rows_along)
      {
             case iea_blocks_vBlk_repeat_rows_along.BREADTH:
                 rowInitialDirection += "0";
                 break;

             case iea_blocks_vBlk_repeat_rows_along.HEIGHT:
                 rowInitialDirection += "1";
                 break;

             case iea_blocks_vBlk_repeat_rows_along.DEPTH:
                 rowInitialDirection += "2";
                 break;

             default:
                 rowInitialDirection += "";
                 break;
         }

      // Setting SelectedValue picks the entry with that value, and a change of selection can raise
      // SelectedIndexChanged, which runs the handlers below against theBlock.
      cboInitialDirectionColumns.SelectedValue = columnInitialDirection;
      cboInitialDirectionRows.SelectedValue    = rowInitialDirection;
        }
        catch (Exception ex)
        {
        Utility.Current.HandleUnexpectedException(ex, false, null, true,
            DataContext.Current.UserSettings.DEBUG);
        }
        }

    private void cboInitialDirectionColumns_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        // A value that is not a string throws at this cast; a null value passes the cast but fails
        // at the indexing below. Both cases end in the catch block.
        string theValue = ((string) cboInitialDirectionColumns.SelectedValue);

        // '0' sets LEFT_TO_RIGHT and '1' sets BOTTOM_UP; any other first character leaves the
        // direction as it was.
        switch (theValue[0])
        {
          case '0':
            {
              theBlock.blk_repeat_columns_direction = iea_blocks_vBlk_repeat_columns_direction.LEFT_TO_RIGHT;
              break;
            }

          case '1':
            {
              theBlock.blk_repeat_columns_direction =
                  iea_blocks_vBlk_repeat_columns_direction.BOTTOM_UP;
              break;
            }
        }


        // The value needs at least two characters. A shorter one throws here after the direction
        // may already be assigned, leaving the block half updated. For example, "12" gives
        // BOTTOM_UP and HEIGHT.
        switch (theValue[1])
        {
          case '0':
            {
              theBlock.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.BREADTH;
              break;
            }

          case '1':
            {
              theBlock.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.HEIGHT;
              break;
            }

          case '2':
            {
              theBlock.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.DEPTH;
              break;
            }
        }
      }
      catch (Exception ex)
      {
        // The exception is not rethrown, so the combo keeps the new selection even if the block
        // was only partly changed.
        Utility.Current.HandleUnexpectedException(ex, false, null, true,
            DataContext.Current.UserSettings.DEBUG);
      }
    }

    /// <summary>
    /// Mirrors the column handler but assigns the row direction and row axis fields.
    /// </summary>
    private void cboInitialDirectionRows_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        string theValue = ( (string)cboInitialDirectionRows.SelectedValue );

        // Same first-character rule as for columns: '0' sets LEFT_TO_RIGHT, '1' sets BOTTOM_UP,
        // and any other character changes nothing.
        switch (theValue[0])
        {
          case '0':
            {
              theBlock.blk_repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.LEFT_TO_RIGHT;
              break;
            }

          case '1':
            {
              theBlock.blk_repeat_rows_direction =
                  iea_blocks_vBlk_repeat_rows_direction.BOTTOM_UP;
              break;
            }
        }


        // A one-character value fails here after the row direction may already be set; "02" gives
        // LEFT_TO_RIGHT and DEPTH.
        switch (theValue[1])
        {
          case '0':
            {
              theBlock.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.BREADTH;
              break;
            }

          case '1':
            {
              theBlock.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.HEIGHT;
              break;
            }

          case '2':
            {
              theBlock.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.DEPTH;
              break;
            }
        }
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex, false, null, true,
            DataContext.Current.UserSettings.DEBUG);
      }
    }
    }
}

/*
 * Holds the block editor's handlers for switching a block between absolute and anchored
 * positioning, building its SQL for the clipboard or a live preview, and reloading its field list.
 * All of them work on the shared `block`, `modelCache` and `database` state of the partial class.
 * Every handler wraps its work in try/catch and passes any exception to
 * `Utility.Current.HandleUnexpectedException`, so errors never leave the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Draritix.Data;


namespace Draritix.Producer.Control.Editors
{
    /// <summary>
    /// Editor a block.
    /// </summary>
    public partial class BlockEdit : EditorBase
    {
        #region properties
        #endregion
        #region medhods
        #region public
        #endregion
        #region private
        /// <summary>
        /// Makes the block's data match the selected mode: the active mode's fields get zero
        /// defaults (TopLeft for the corner) and the other mode's fields are set to null. For
        /// example, switching an anchored block with offset x=5 to absolute nulls that offset and
        /// gives any null start position the value 0.
        /// </summary>
        private void ApplyBlockSettings()
        {
            try
            {
                if (absoluteRadioButton.Checked)
                {                  
                    block.blk_fixed_position = true;
                    // Unchecks the opposite radio button in code, so exactly one mode appears
                    // selected.
                    anchoredRadioButton.Checked = false;

                    // Enables only the group box whose fields were just given non-null values.
                    groupStartPosition.Enabled = true;
                    anchorGroupBox.Enabled = false;

                    // Value fields to non-NULL default value to prevent NULL value errors in binding.
                    block.blk_start_position_x = block.blk_start_position_x ?? 0;
                    block.blk_start_position_y = block.blk_start_position_y ?? 0;
                    block.blk_start_position_z = block.blk_start_position_z ?? 0;

                    // Clearing the anchor target, corner and offsets leaves the block carrying
                    // only absolute-position data.
                    block.blk_anchor_offset_x = null;
                    block.blk_anchor_offset_y = null;
                    block.blk_anchor_offset_z = null;
                    block.blk_id_anchor_to = null;
                    block.blk_anchor_to_corner = null;
                }
                else
                {
                    block.blk_fixed_position = false;
                    absoluteRadioButton.Checked = false;

                    groupStartPosition.Enabled = false;
                    anchorGroupBox.Enabled = true;

                    // Value fields to non-NULL default value to prevent NULL value errors in binding.
                    block.blk_anchor_offset_x = block.blk_anchor_offset_x ?? 0;
                    block.blk_anchor_offset_y = block.blk_anchor_offset_y ?? 0;
                    block.blk_anchor_offset_z = block.blk_anchor_offset_z ?? 0;

                    block.blk_anchor_to_corner = block.blk_anchor_to_corner ?? iea_blocks_vBlk_anchor_to_corner.TopLeft;
                    // Start positions are nulled so an anchored block carries no leftover absolute
                    // coordinates.
                    block.blk_start_position_x = null;
                    block.blk_start_position_y = null;
                    block.blk_start_position_z = null;
                }
            }
            catch (Exception ae)
            {
                Utility.Current.HandleUnexpectedException(ae);
            }

        }

        /// <summary>
        /// Builds the block's SQL from `modelCache` and copies only the statement text. The
        /// parameter list and column maps from the out arguments are not put on the clipboard. No
        /// connection check is made here.
        /// </summary>
        private void CopySqlToClipboard(object sender, EventArgs e)
        {
            try
            {
                Draritix.Data.ParameterList pars;
                Dictionary<string, Draritix.Data.FieldDefinition> outColumns;
                Dictionary<string, Draritix.Data.FieldDefinition> finalStatement_alias_to_nonquoted;

                string sqlToDisplay = Utility.Current.ConstructSql(modelCache, block, out pars, out outColumns, out finalStatement_alias_to_nonquoted);

                Clipboard.SetData(DataFormats.UnicodeText, sqlToDisplay);
            }
            catch (Exception ae)
            {
                Utility.Current.HandleUnexpectedException(ae);
            }
        }

        private void ShowSqlPreview(object sender, EventArgs e)
        {
            try
            {
                // If the connection check fails, nothing is built or shown.
                if (Utility.Current.CheckConnection())
                {
                    Draritix.Data.ParameterList pars;
                    Dictionary<string, Draritix.Data.FieldDefinition> outColumns;
                    Dictionary<string, Draritix.Data.FieldDefinition> finalStatement_alias_to_nonquoted;

                    string finalStatement = Utility.Current.ConstructSql(
                        modelCache, block, out pars, out outColumns, out finalStatement_alias_to_nonquoted);

                    var form = new Draritix.Producer.Control.Editors.FactsForm();

                    Draritix.Producer.Data.DataContext dataContext = Draritix.Producer.Data.DataContext.Current;

                    // Runs the constructed statement with its parameter list through the
                    // passthrough action. The returned table is then bound to the modal preview
                    // form.
                    var readSqlTable = dataContext.ActionProcedures.PassthroughSqlActionTable(finalStatement, pars);

                    form.SetDataSource(readSqlTable);

                    DialogResult dr = form.ShowDialog();
                }
            }
            catch (Exception ae)
            {
                Utility.Current.HandleUnexpectedException(ae);
            }

        }

        private void RefreshFieldList(object sender, EventArgs e)
        {
            try
            {
                if (Utility.Current.CheckConnection())
                {
                    // Fields are refreshed in the model first, so the following `GetFields` call
                    // reads the updated list.
                    Utility.Current.RefreshFields(modelCache, block);

                    // Load fields.
                    List<iea_fields_v> fields = Utility.Current.GetFields(database);

                    // `Where` is lazy, so the binding source gets a filtered sequence that is
                    // evaluated when it is enumerated.
                    var refreshedFields = fields.Where(
                        IsFieldOfEditedBlock);

                    fieldBindingSource.DataSource = refreshedFields;
                }
            }
            catch (Exception ae)
            {
                Utility.Current.HandleUnexpectedException(ae);
            }

        }

        private void HandleFirstEmptyEvent(object sender, EventArgs e)
        {

        }

        private void HandleSecondEmptyEvent(object sender, EventArgs e)
        {

        }
        #endregion
        #endregion

        /// <summary>
        /// The designer `components` container is disposed only when `disposing` is true, not
        /// during finalization. The base class is disposed afterwards in either case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}

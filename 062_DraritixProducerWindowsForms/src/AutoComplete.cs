using System;
using System.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// User control to choose the options for creating auto complete data.
    /// </summary>
    public partial class AutoComplete : UserControl
    {
        #region Special

        /// <summary>
        /// Raised when the auto complete data has been created.
        /// </summary>
        public event EventHandler AutoCompleteCreated;

        /// <summary>
        /// Raised when the creation was cancelled.
        /// </summary>
        public event EventHandler AutoCompleteCreationCancelled;

        #endregion Special

        /// <summary>
        /// Constructor.
        /// </summary>
        public AutoComplete()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The OK Button control; not exposed.
        /// </summary>
        /// <returns>Always null.</returns>
        public Button OkButton
        {
            // Hosts that look for an accept button get null here, so pressing Enter does not
            // trigger OK through this property.
            get { return null; }
        }

        #region GUI Event handlers

        /// <summary>
        /// Copies the indexes flag to its suboptions.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Triggered event.</param>
        private void indexesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking or clearing the parent overwrites all three sub-options, discarding any
            // individual choices made before; changing a sub-option afterwards does not update the
            // parent.
            p_include_idx_pk_flagCheckBox.Checked = indexesCheckBox.Checked;
            p_include_idx_fk_flagCheckBox.Checked = indexesCheckBox.Checked;
            p_include_idx_orig_flagCheckBox.Checked = indexesCheckBox.Checked;
        }

        /// <summary>
        /// Creates the auto complete data with the chosen options.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Triggered event.</param>
        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The argument order here does not follow the on-screen order of the checkboxes;
                // each flag must stay at the position the procedure expects, so reordering or
                // adding options means matching its parameter list.
                DataContext.Current.ActionProcedures.AutoComplete(
                    "SELECT * FROM VALID_EXPRESSION"
                    , p_include_vet_flagCheckBox.Checked
                    , p_include_idx_fk_flagCheckBox.Checked
                    , p_include_idx_pk_flagCheckBox.Checked
                    , p_include_idx_orig_flagCheckBox.Checked
                    , p_include_viw_flagCheckBox.Checked
                    , p_include_rct_flagCheckBox.Checked
                    , p_include_tbe_lov_flagCheckBox.Checked
                    , p_include_viw_lov_flagCheckBox.Checked
                    , p_include_cln_flagCheckBox.Checked
                    , p_include_refcln_lbl_flagCheckBox.Checked
                    , p_include_viw_lbl_flagCheckBox.Checked
                    );

                // Created is raised only after the procedure returns without throwing; on failure
                // the exception goes to the handler and listeners hear nothing.
                if (AutoCompleteCreated != null)
                {
                    AutoCompleteCreated(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Signals that the creation was cancelled.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Triggered event.</param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // An exception thrown by a listener is passed to the shared handler rather than
            // escaping the click.
            try
            {
                // The designer sets DialogResult.Cancel on this button, which only has effect when
                // the control sits on a form; listeners are notified through this event either
                // way.
                if (AutoCompleteCreationCancelled != null)
                {
                    AutoCompleteCreationCancelled(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        #endregion GUI Event handlers
    }
}

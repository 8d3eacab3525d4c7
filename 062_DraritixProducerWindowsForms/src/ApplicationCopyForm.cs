using System;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The selective copy of an application: copies the application into another application code, with the parts of it
    /// that are ticked, as they were at a point in time when one is given, through the repository's procedure
    /// (marga_repo_proc.copy_application).
    /// </summary>
    public class ApplicationCopyForm : AdvancedForm
    {
        /// <summary>
        /// The parts of an application that the copy can include (the repository's short keys, in the procedure's order).
        /// </summary>
        private static readonly string[] Parts = { "apn", "tbe", "tcn", "idx", "icn", "rct", "are", "viw_sc", "viw_hc", "vet", "vcn", "dst", "dmg", "drw", "mde", "mpr", "mve", "tln", "spe", "cde", "cve", "gsy", "gtm", "aur", "ale" };

        private readonly TextBox targetCodeTextBox = new TextBox { Dock = DockStyle.Top };
        private readonly DateTimePicker pointInTimePicker = new DateTimePicker { Dock = DockStyle.Top, ShowCheckBox = true, Checked = false };
        private readonly CheckedListBox partsListBox = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        private string sourceApplicationCode;

        public ApplicationCopyForm()
        {
            Initialize();
        }

        public ApplicationCopyForm(GlobalState parentOwner, ExecutionOptions executionOptions)
            : base(parentOwner, executionOptions)
        {
            Initialize();
        }

        /// <summary>
        /// The application to copy: an application entity, or its code.
        /// </summary>
        public void SetDataSource(object application)
        {
            sourceApplicationCode = application is FenladexApplicationsVEntity entity ? entity.apn_code : Convert.ToString(application);
            Text = DataContext.Current.Translations.fenladex_selective_copy_ellipsis.TrimEnd('.', '\u2026') + " " + sourceApplicationCode;
        }

        private void Initialize()
        {
            Width = 400;
            Height = 560;
            StartPosition = FormStartPosition.CenterParent;

            foreach (string part in Parts)
            {
                partsListBox.Items.Add(part, true);
            }

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var okButton = new Button { Text = DataContext.Current.Translations.fenladex_ok_button };
            var cancelButton = new Button { Text = DataContext.Current.Translations.fenladex_cancel_button, DialogResult = DialogResult.Cancel };

            okButton.Click += OkButton_Click;
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);

            Controls.Add(partsListBox);
            Controls.Add(pointInTimePicker);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = DataContext.Current.Translations.fenladex_point_in_time });
            Controls.Add(targetCodeTextBox);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = DataContext.Current.Translations.fenladex_code });
            Controls.Add(buttons);

            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Copies the application, and closes the form with OK; a failure is reported and leaves the form open.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                var parameters = new ParameterList();

                parameters.Add("p_apn_code_source", sourceApplicationCode);
                parameters.Add("p_apn_code_target", targetCodeTextBox.Text);
                parameters.Add("p_pit_date", pointInTimePicker.Checked ? pointInTimePicker.Value : (DateTime?)null);

                for (int i = 0; i < Parts.Length; i++)
                {
                    parameters.Add("p_incl_" + Parts[i], partsListBox.GetItemChecked(i));
                }

                DataContext.Current.GetConnectionManager(owner, executionOptions).ExecuteAction(owner, executionOptions, null, "marga_repo_proc.copy_application", parameters);

                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }
    }
}

/*
 * A dialog for choosing which parts of a workbook to publish. The constructor fills the labels
 * from the translations and syncs the checkboxes, and SetDataSource stores the workbook. A Publish
 * click passes that workbook and every checkbox state to Utility.Current.PublishToNewWorkbook,
 * then closes the form. SetDataSource must be called before the user clicks Publish, because the
 * click uses _workbook as stored.
 */
using System;
using System.Windows.Forms;

using Microsoft.Office.Interop.Excel;

using Draritix.Producer.Data;

using AboutDialogs;

using WindowsForms = System.Windows.Forms;

namespace Draritix.Producer.Control {
    /// <summary>
    /// Offers the publish workbook form.
    /// </summary>
    public partial class PublishWorkbookForm:
        Form {
        /// <summary>
        /// Set only by SetDataSource and read only by the Publish click handler.
        /// </summary>
        private Workbook _workbook;

        /// <summary>
        /// Initialises the publish workbook form.
        /// </summary>
        public PublishWorkbookForm() {
            try {
                InitializeComponent();

                Icon = Utility.Current.ApplicationIcon;
                // The window title is built by filling WindowNameFormat with the application name
                // and the translated word for publish.
                Text = string.Format(Resources2.WindowNameFormat, Utility.Current.ApplicationName, DataContext.Current.Translations.fenladex_publish);

                lbInformation.Text = DataContext.Current.Translations.fenladex_elements_publish_workbook;
                BtnPublish.Text = DataContext.Current.Translations.fenladex_publish;
                BtnCancel.Text = DataContext.Current.Translations.fenladex_cancel_button;

                CbAll.Text = DataContext.Current.Translations.fenladex_all;
                CbValues.Text = DataContext.Current.Translations.fenladex_values;
                CbFormats.Text = DataContext.Current.Translations.fenladex_formats;
                CbComments.Text = DataContext.Current.Translations.fenladex_comments;
                CbValidations.Text = DataContext.Current.Translations.fenladex_validations;
                CbDocumentProperties.Text = DataContext.Current.Translations.fenladex_document_properties;
                CbFormulas.Text = DataContext.Current.Translations.fenladex_formulas;
                CbNames.Text = DataContext.Current.Translations.fenladex_names;

                // CbAll is already checked by the designer, so this assignment changes nothing and
                // raises no CheckedChanged event.
                CbAll.Checked = true;

                // Because no event fired, this call is what first checks and disables the seven
                // part checkboxes.
                EhFormLoad(this, new EventArgs());
            }
            catch (Exception exception) {
                // If this is reached, the form may still be shown with only some of its labels
                // translated.
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        /// <summary>
        /// Sets the workbook to publish/un-publish.
        /// </summary>
        /// <param name="workbook">Workbook to publish/un-publish.</param>
        public void SetDataSource(Workbook workbook) {
            try {
                _workbook = workbook;
            }
            catch (Exception exception) {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        private void EhPublishButtonClick(object sender, EventArgs e) {
            try {
                // When All is checked, EhFormLoad has already set all seven flags to true, so the
                // callee receives CbAll plus a matching set of flags.
                Utility.Current.PublishToNewWorkbook(_workbook, CbAll.Checked, CbValues.Checked, CbFormats.Checked, CbComments.Checked, CbValidations.Checked, CbDocumentProperties.Checked, CbFormulas.Checked, CbNames.Checked);

                // This runs only if publishing returns normally; on an exception the dialog stays
                // open.
                Close();
            }
            catch (Exception exception) {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        private void EhCancelButtonClick(object sender, EventArgs e) {
            try {
                Close();
            }
            catch (Exception exception) {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        /// <summary>
        /// Also wired to CbAll.CheckedChanged. Unchecking All clears all seven boxes and enables
        /// them for individual choice, and checking All checks and locks them.
        /// </summary>
        private void EhFormLoad(object sender, EventArgs e) {
            CbValues.Checked =
                CbFormats.Checked =
                    CbComments.Checked =
                        CbValidations.Checked =
                            CbDocumentProperties.Checked = CbFormulas.Checked = CbNames.Checked = CbAll.Checked;

            CbValues.Enabled =
                CbFormats.Enabled =
                    CbComments.Enabled =
                        CbValidations.Enabled =
                            CbDocumentProperties.Enabled =
                                CbFormulas.Enabled = CbNames.Enabled = CbAll.Checked == false;
        }
    }
}

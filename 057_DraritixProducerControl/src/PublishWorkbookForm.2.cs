/*
 * Lets the user pick which parts of an Excel workbook to copy into a new workbook, and remembers
 * those picks between uses. The caller builds the form, which checks function access and applies
 * translated texts. It then calls SetDataSource with the source workbook, which also preloads each
 * checkbox from the shared Utility.Current publish settings. Clicking publish writes the checkbox
 * states back to those settings, saves the user settings, and runs the publish with the same
 * flags. Every entry point reports exceptions through ApplicationErrorHelper instead of letting
 * them escape.
 */
using Draritix.Basics;

using Draritix.Producer.Windows.Forms;
using System;
using System.Windows.Forms;

namespace Draritix.Producer.Control
{
    public partial class PublishWorkbookForm : AdvancedForm
    {
        /// <summary>
        /// Source workbook, set only by SetDataSource; it stays null if that call is skipped or
        /// fails, and is then passed as null to the publish.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Workbook workbook;

        /// <summary>
        /// Identifier handed to the access check in the constructor.
        /// </summary>
        private const string FunctionIdentification = "fenladex_control_publish";

        public PublishWorkbookForm(
            GlobalState owner,
            ExecutionOptions executionOptions)
            : base(owner, executionOptions)
        {
            // Any failure here, including a denied access check, is reported and swallowed, so the
            // caller still receives a form object, possibly without initialized controls.
            try
            {
                // Runs before InitializeComponent, so an exception here leaves every control field
                // null.
                Utility.Current.CheckFormFunctionAccess(owner, executionOptions, FunctionIdentification);

                InitializeComponent();

                Icon = WindowsUIHelper.GetApplicationVariantIcon(owner, executionOptions);

                // The title joins the application name and the translated publish label through
                // the resource format string.
                Text = Properties.Resources.WindowNameFormat.FormatSafe(
                    ApplicationHelper.GetApplicationName(owner, executionOptions),
                    Data.DataContext.Current.Translations.fenladex_publish);

                publishButtonLabel.Text = Data.DataContext.Current.Translations.fenladex_elements_publish_workbook;

                publishButton.Text = Data.DataContext.Current.Translations.fenladex_publish;
                cancelButton.Text = Data.DataContext.Current.Translations.fenladex_cancel_button;

                valuesCheckBox.Text = Data.DataContext.Current.Translations.fenladex_values;
                formatsCheckBox.Text = Data.DataContext.Current.Translations.fenladex_formats;
                commentsCheckBox.Text = Data.DataContext.Current.Translations.fenladex_comments;
                validationCheckBox.Text = Data.DataContext.Current.Translations.fenladex_validations;
                docpropsCheckBox.Text = Data.DataContext.Current.Translations.fenladex_document_properties;
                formulasCheckBox.Text = Data.DataContext.Current.Translations.fenladex_formulas;
                namesCheckBox.Text = Data.DataContext.Current.Translations.fenladex_names;
                draritixControlModelCheckBox.Text = Data.DataContext.Current.Translations.fenladex_draritix_control_model;
            }
            catch (System.Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null);
            }
        }

        public void SetDataSource(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            try
            {
                // The handler below catches this throw, so a null workbook is reported rather than
                // propagated, and the workbook field keeps its previous value.
                if (workbook == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenpwf001", "Workbook cannot be null.");
                }

                this.workbook = workbook;

                // Each checkbox mirrors one shared setting, and publishButton_Click writes them
                // back in the same pairing.
                valuesCheckBox.Checked = Utility.Current.PublishValues;
                formatsCheckBox.Checked = Utility.Current.PublishFormatting;
                commentsCheckBox.Checked = Utility.Current.PublishComments;
                validationCheckBox.Checked = Utility.Current.PublishValidations;
                docpropsCheckBox.Checked = Utility.Current.PublishDocumentProperties;
                formulasCheckBox.Checked = Utility.Current.PublishFormulas;
                namesCheckBox.Checked = Utility.Current.PublishNames;
                draritixControlModelCheckBox.Checked = Utility.Current.PublishDraritixControlModel;
            }
            catch (System.Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null);
            }
        }

        private void publishButton_Click(object sender, EventArgs e)
        {
            try
            {
                Utility.Current.PublishValues = valuesCheckBox.Checked;
                Utility.Current.PublishFormatting = formatsCheckBox.Checked;
                Utility.Current.PublishComments = commentsCheckBox.Checked;
                Utility.Current.PublishValidations = validationCheckBox.Checked;
                Utility.Current.PublishDocumentProperties = docpropsCheckBox.Checked;
                Utility.Current.PublishFormulas = formulasCheckBox.Checked;
                Utility.Current.PublishNames = namesCheckBox.Checked;
                Utility.Current.PublishDraritixControlModel = draritixControlModelCheckBox.Checked;

                // Saves the updated choices before publishing, so they persist even if the publish
                // fails.
                ProductUserSettings.GetCurrent(owner, executionOptions).Save(owner, executionOptions);

                // BeginInvoke queues the close on the message loop, so it runs only after this
                // handler, including the publish call below, has returned.
                BeginInvoke(new Action(delegate
                {
                    Close();
                }));

                // The flags are read from the checkboxes again and match the values just stored in
                // the settings.
                Utility.Current.PublishToNewWorkbook(owner, executionOptions, workbook,
                    valuesCheckBox.Checked,
                    formatsCheckBox.Checked,
                    commentsCheckBox.Checked,
                    validationCheckBox.Checked,
                    docpropsCheckBox.Checked,
                    formulasCheckBox.Checked,
                    namesCheckBox.Checked,
                    draritixControlModelCheckBox.Checked
                );

            }
            catch (System.Exception ex)
            {
                // If the publish throws, the close is already queued and the form still closes; if
                // the settings save throws, nothing is queued and the form stays open.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null);
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                // cancelButton is also the form's CancelButton, so pressing Escape reaches this
                // same close.
                Close();
            }
            catch (System.Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null);
            }
        }
    }
}

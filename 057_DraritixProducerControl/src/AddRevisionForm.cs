using System;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer.Data;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// The dialog that asks for a revision when a workbook whose model keeps revisions is closed (ThisAddIn's document
    /// close), declared in no file of the add-in and written from its caller: it takes the workbook and its model cache,
    /// asks the revision's description, and on OK adds the revision (ModelRepository.AddRevision stamps user, host and
    /// time) and saves the workbook's repository, which the caller then does not save again. Revision stays null when no
    /// description is given.
    /// </summary>
    public class AddRevisionForm : Form
    {
        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;
        private readonly TextBox descriptionTextBox;
        private Workbook workbook;
        private ModelCache modelCache;

        public AddRevisionForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            this.owner = owner;
            this.executionOptions = executionOptions;

            Text = DataContext.Current.Translations.fenladex_revision;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(420, 160);

            var descriptionLabel = new Label { Text = DataContext.Current.Translations.fenladex_description, Left = 12, Top = 12, AutoSize = true };
            descriptionTextBox = new TextBox { Left = 12, Top = 32, Width = 396, Height = 80, Multiline = true };
            var okButton = new Button { Text = DataContext.Current.Translations.fenladex_ok, Left = 252, Top = 124, DialogResult = DialogResult.OK };
            var cancelButton = new Button { Text = DataContext.Current.Translations.fenladex_cancel, Left = 333, Top = 124, DialogResult = DialogResult.Cancel };

            okButton.Click += OkClicked;

            Controls.AddRange(new System.Windows.Forms.Control[] { descriptionLabel, descriptionTextBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// The revision added on OK; null until then, and when no description was given.
        /// </summary>
        public iea_revisions_v Revision { get; private set; }

        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, ModelCache modelCache)
        {
            this.workbook = workbook;
            this.modelCache = modelCache;
        }

        private void OkClicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(descriptionTextBox.Text))
            {
                return;
            }

            Revision = ModelRepository.AddRevision(owner, executionOptions, modelCache.Settings);
            Revision.rvn_description = descriptionTextBox.Text;

            Utility.Current.SaveWorkbookRepository(owner, executionOptions, null, workbook);
        }
    }
}

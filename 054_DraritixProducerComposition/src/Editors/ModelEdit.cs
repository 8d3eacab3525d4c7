/*
 * Hosts an editor control for one model record. The control binds text boxes to the model's fields
 * and shows per-field lock icons, the last opened and updated details, and the central document
 * the model is linked to. The constructor builds the controls and creates one Locker per lockable
 * text box. SetDataSource stores the model, cache and settings and then calls Update, which
 * rebinds the boxes, refreshes every Locker and fills the status labels. The import button either
 * removes or imports a central model, depending on whether mdl_document_id is set. Each public
 * step sends exceptions to Utility.Current.HandleUnexpectedException instead of rethrowing them.
 */
using Draritix.Producer.Composition;
using Draritix.Producer.Composition.Properties;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Windows.Forms;
using AdvancedLabel = Draritix.Windows.Forms.AdvancedLabel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Composition.Editors
{
    public class ModelEdit : EditorBase
    {
        /// <summary>
        /// One Locker per lockable text box, kept in insertion order; Update refreshes them in that
        /// order.
        /// </summary>
        private List<Locker> Lockers;

        /// <summary>
        /// Settings row received in SetDataSource; the import button handler passes it to the
        /// Utility remove and import calls.
        /// </summary>
        icn_database_v icn_database_v;

        /// <summary>
        /// Owns the binding source; Dispose releases it.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Every text box binds through this source with OnPropertyChanged, so each edit is written
        /// straight back to whatever object Update assigns as DataSource.
        /// </summary>
        private BindingSource icn_models_vBindingSource;
        private AdvancedLabel headerLabel;
        private AdvancedLabel lastOpenedLabel;
        private AdvancedLabel lastUpdatedLabel;
        private AdvancedLabel explanationLabel;
        private InformationButton codeInformationButton;
        private InformationButton nameInformationButton;
        private InformationButton versionInformationButton;
        private InformationButton authorInformationButton;
        private InformationButton cyteMexrmationButton;
        private InformationButton modelPasswordInformationButton;
        private InformationButton copyrightInformationButton;
        private InformationButton descriptionInformationButton;
        private InformationButton commentInformationButton;
        private TableLayoutPanel mainTableLayoutPanel;
        private TextBox commentBox;
        private TextBox codeBox;
        private TextBox copyrightBox;
        private TextBox nameBox;
        private TextBox versionBox;
        private TextBox authorBox;
        private TextBox companyBox;
        private TextBox descriptionBox;
        private TextBox modelPasswordBox;
        /// <summary>
        /// These PictureBoxes sit in column 1 as lock icons and are handed to the Lockers.
        /// </summary>
        private PictureBox codeLabel;
        private PictureBox nameLabel;
        private PictureBox companyLabel;
        private PictureBox modelPasswordLabel;
        private PictureBox descriptionLabel;
        private PictureBox copyrightLabel;
        private PictureBox commentLabel;
        private PictureBox authorLabel;
        private PictureBox versionLabel;
        private Panel documentPanel;
        private InformationButton documentInformationButton;
        private TableLayoutPanel documentTableLayoutPanel;
        private Button importModelLinkLabel;
        private Label documentInformationLabel;
        private PictureBox centralModelPasswordLabel;
        private TextBox centralModelPasswordBox;
        private InformationButton centralModelPasswordInformationButton;
        private PictureBox instructionsLabel;
        private InformationButton instructionsInformationButton;
        private TextBox instructionsBox;

        public ModelEdit()
        {
            try
            {
                // This must run before the Lockers are built, because they take the boxes and
                // icons created here; before this call those fields are null.
                InitializeComponent();

                importModelLinkLabel.Text = DataContext.Current.Translations.fenladex_composition_specify_master_model;
                // The privilege check is made once here; Update later changes the button's text
                // and image but never its Enabled state.
                importModelLinkLabel.Enabled = Utility.Current.IsUserPrivileged("#ICM019#");

                Lockers = new List<Locker>();

                // Model is read when the lambda runs, not when it is created, so the Lockers can
                // be built before any model is assigned.
                Func<bool> getDocumentIsLinkedToCentralModel = () => ( Model.mdl_document_id != null );

                // Each Locker gets the box, its icon, a setter and getter for the matching lock
                // flag on Model, and the linked-document test.
                Lockers.Add(new Locker(this, codeBox, codeLabel, value => Model.mdl_lock_code = value, () => Model.mdl_lock_code, getDocumentIsLinkedToCentralModel));
                Lockers.Add(new Locker(this, nameBox, nameLabel, value => Model.mdl_lock_name = value, () => Model.mdl_lock_name, getDocumentIsLinkedToCentralModel));
                Lockers.Add(new Locker(this, versionBox, versionLabel, value => Model.mdl_lock_version = value, () => Model.mdl_lock_version, getDocumentIsLinkedToCentralModel));
                Lockers.Add(new Locker(this, authorBox, authorLabel, value => Model.mdl_lock_author = value, () => Model.mdl_lock_author, getDocumentIsLinkedToCentralModel));
                Lockers.Add(new Locker(this, companyBox, companyLabel, value => Model.mdl_lock_company = value, () => Model.mdl_lock_company, getDocumentIsLinkedToCentralModel));
                Lockers.Add(new Locker(this, centralModelPasswordBox, centralModelPasswordLabel, value => Model.mdl_lock_password_unlock_central_model = value, () => Model.mdl_lock_password_unlock_central_model, getDocumentIsLinkedToCentralModel));
                Lockers.Add(new Locker(this, modelPasswordBox, modelPasswordLabel, value => Model.mdl_lock_password_edit_model = value, () => Model.mdl_lock_password_edit_model, getDocumentIsLinkedToCentralModel));
                Lockers.Add(new Locker(this, descriptionBox, descriptionLabel, value => Model.mdl_lock_description = value, () => Model.mdl_lock_description, getDocumentIsLinkedToCentralModel));
                Lockers.Add(new Locker(this, copyrightBox, copyrightLabel, value => Model.mdl_lock_copyright = value, () => Model.mdl_lock_copyright, getDocumentIsLinkedToCentralModel));
                Lockers.Add(new Locker(this, commentBox, commentLabel, value => Model.mdl_lock_comment = value, () => Model.mdl_lock_comment, getDocumentIsLinkedToCentralModel));
                Lockers.Add(new Locker(this, instructionsBox, instructionsLabel, value => Model.mdl_lock_instructions = value, () => Model.mdl_lock_instructions, getDocumentIsLinkedToCentralModel)); // must be after the other ones.

            }
            catch (Exception ex)
            {
                // Construction errors are reported and swallowed, so the control can still be
                // created after a failure here.
                Boolean handled = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Model must be assigned before Update, because Update and the Locker getters read it. A
        /// null model is not checked here.
        /// </summary>
        public void SetDataSource(ModelCache modelCache, icn_models_v model, icn_database_v settings)
        {
            try
            {
                this.Model = model;
                this.ModelCache = modelCache;

                this.icn_database_v = settings;

                Update();
            }
            catch (Exception ex)
            {
                Boolean handled = Utility.Current.HandleUnexpectedException(ex);
            }
        }


        /// <summary>
        /// This private method hides Control.Update, so the Update() calls in this class reach this
        /// method.
        /// </summary>
        void Update()
        {
            try
            {
                // Assigning the new model rebinds every text box to it.
                icn_models_vBindingSource.DataSource = this.Model;

                // The Lockers run after the rebinding, so they see the new model's lock flags.
                foreach (Locker locker in Lockers)
                {
                    locker.Update();
                }

                // The dates are nullable. The "hh" pattern is a 12-hour clock with no AM/PM
                // marker, so a time of 14:05:09 is shown as 02:05:09.
                if (Model.mdl_date_last_opened == null)
                {
                    lastOpenedLabel.Text = DataContext.Current.Translations.fenladex_last_opened_never;
                }
                else
                {
                    // The translated format receives the user, the place and the formatted date as
                    // arguments {0}, {1} and {2}.
                    lastOpenedLabel.Text = string.Format(
                        DataContext.Current.Translations.fenladex_last_opened_format,
                        Model.mdl_last_opened_by,
                        Model.mdl_last_opened_on,
                        Model.mdl_date_last_opened.GetValueOrDefault().ToString("yyyy/MM/dd hh:mm:ss"));
                }

                // This follows the same pattern as the last-opened label, with the null test
                // written the other way round.
                if (Model.mdl_date_last_updated != null)
                {
                    lastUpdatedLabel.Text = string.Format(
                        DataContext.Current.Translations.fenladex_last_updated_format,
                        Model.mdl_last_updated_by,
                        Model.mdl_last_updated_on,
                        Model.mdl_date_last_updated.GetValueOrDefault().ToString("yyyy/MM/dd hh:mm:ss"));
                }
                else
                {
                    lastUpdatedLabel.Text = DataContext.Current.Translations.fenladex_last_updated_never;
                }

                // A linked document is shown as "name (id)"; for example, the name Base with id 12
                // gives "Base (12)". The button then switches to the remove action.
                if (Model.mdl_document_id != null)
                {
                    documentInformationLabel.Text = string.Format("{0} ({1})", Model.mdl_document_name, Model.mdl_document_id);

                    importModelLinkLabel.Text = DataContext.Current.Translations.fenladex_remove_central_model;
                    importModelLinkLabel.Image = Resources.remove_model_16;
                }
                else
                {
                    documentInformationLabel.Text = DataContext.Current.Translations.fenladex_none;

                    importModelLinkLabel.Text = DataContext.Current.Translations.fenladex_import_model;
                    importModelLinkLabel.Image = Resources.import_model_16;
                }

            }
            catch (Exception ex)
            {
                Boolean handled = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Wired to the button's Click event. It chooses removal or import from the current link
        /// state, then asks documentManager, when present, to refresh. This method does not call
        /// Update itself.
        /// </summary>
        private void importLinkLabel_LinkClicked(object sender, EventArgs e)
        {
            try
            {
                if (Model.mdl_document_id != null)
                {
                    Utility.Current.RemoveCentralModel(icn_database_v);
                }
                else
                {
                    Utility.Current.SelectAndImportModel(icn_database_v);
                }

                if (documentManager != null)
                {
                    documentManager.RefreshContent();
                }
            }
            catch (Exception ex)
            {
                Boolean handled = Utility.Current.HandleUnexpectedException(ex);
            }
        }


        /// <summary>
        /// Standard disposal: the designer container is released only on explicit disposal, then
        /// the base control disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout as a four-column table: a 160 px caption, a 26 px lock icon, a
        /// stretching text box and a 30 px information button. Rows 10 to 13 share the spare height
        /// at 25% each for the multi-line boxes. The caption labels are local variables, so no
        /// other code in this class can reach them after this method.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.icn_models_vBindingSource = new BindingSource(this.components);
            this.headerLabel = new AdvancedLabel();
            this.lastOpenedLabel = new AdvancedLabel();
            this.lastUpdatedLabel = new AdvancedLabel();
            this.explanationLabel = new AdvancedLabel();
            this.codeInformationButton = new InformationButton();
            this.nameInformationButton = new InformationButton();
            this.versionInformationButton = new InformationButton();
            this.authorInformationButton = new InformationButton();
            this.cyteMexrmationButton = new InformationButton();
            this.modelPasswordInformationButton = new InformationButton();
            this.copyrightInformationButton = new InformationButton();
            this.descriptionInformationButton = new InformationButton();
            this.commentInformationButton = new InformationButton();
            this.mainTableLayoutPanel = new TableLayoutPanel();
            this.commentBox = new TextBox();
            this.codeBox = new TextBox();
            this.copyrightBox = new TextBox();
            this.nameBox = new TextBox();
            this.versionBox = new TextBox();
            this.authorBox = new TextBox();
            this.companyBox = new TextBox();
            this.descriptionBox = new TextBox();
            this.modelPasswordBox = new TextBox();
            this.codeLabel = new PictureBox();
            this.nameLabel = new PictureBox();
            this.companyLabel = new PictureBox();
            this.modelPasswordLabel = new PictureBox();
            this.descriptionLabel = new PictureBox();
            this.commentLabel = new PictureBox();
            this.authorLabel = new PictureBox();
            this.versionLabel = new PictureBox();
            this.documentPanel = new Panel();
            this.documentTableLayoutPanel = new TableLayoutPanel();
            this.importModelLinkLabel = new Button();
            this.documentInformationLabel = new Label();
            this.documentInformationButton = new InformationButton();
            this.centralModelPasswordLabel = new PictureBox();
            this.centralModelPasswordBox = new TextBox();
            this.centralModelPasswordInformationButton = new InformationButton();
            this.copyrightLabel = new PictureBox();
            this.instructionsLabel = new PictureBox();
            this.instructionsInformationButton = new InformationButton();
            this.instructionsBox = new TextBox();
            AdvancedLabel codeCaptionLabel = new AdvancedLabel();
            AdvancedLabel nameCaptionLabel = new AdvancedLabel();
            AdvancedLabel versionCaptionLabel = new AdvancedLabel();
            AdvancedLabel authorCaptionLabel = new AdvancedLabel();
            AdvancedLabel modelPasswordCaptionLabel = new AdvancedLabel();
            AdvancedLabel descriptionCaptionLabel = new AdvancedLabel();
            AdvancedLabel copyrightCaptionLabel = new AdvancedLabel();
            AdvancedLabel commentCaptionLabel = new AdvancedLabel();
            AdvancedLabel companyCaptionLabel = new AdvancedLabel();
            AdvancedLabel documentCaptionLabel = new AdvancedLabel();
            AdvancedLabel centralModelPasswordCaptionLabel = new AdvancedLabel();
            AdvancedLabel instructionsCaptionLabel = new AdvancedLabel();
            ((ISupportInitialize)(this.icn_models_vBindingSource)).BeginInit();
            this.mainTableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(this.codeLabel)).BeginInit();
            ((ISupportInitialize)(this.nameLabel)).BeginInit();
            ((ISupportInitialize)(this.companyLabel)).BeginInit();
            ((ISupportInitialize)(this.modelPasswordLabel)).BeginInit();
            ((ISupportInitialize)(this.descriptionLabel)).BeginInit();
            ((ISupportInitialize)(this.commentLabel)).BeginInit();
            ((ISupportInitialize)(this.authorLabel)).BeginInit();
            ((ISupportInitialize)(this.versionLabel)).BeginInit();
            this.documentPanel.SuspendLayout();
            this.documentTableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(this.centralModelPasswordLabel)).BeginInit();
            ((ISupportInitialize)(this.copyrightLabel)).BeginInit();
            ((ISupportInitialize)(this.instructionsLabel)).BeginInit();
            this.SuspendLayout();
            //
            // codeCaptionLabel
            //
            codeCaptionLabel.AutoSize = true;
            codeCaptionLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            codeCaptionLabel.Location = new Point(8, 35);
            codeCaptionLabel.Name = "codeCaptionLabel";
            codeCaptionLabel.Padding = new Padding(0, 5, 0, 0);
            codeCaptionLabel.Size = new Size(0, 18);
            codeCaptionLabel.TabIndex = 1;
            codeCaptionLabel.Text = "";
            //
            // nameCaptionLabel
            //
            nameCaptionLabel.AutoSize = true;
            nameCaptionLabel.Location = new Point(8, 61);
            nameCaptionLabel.Name = "nameCaptionLabel";
            nameCaptionLabel.Padding = new Padding(0, 5, 0, 0);
            nameCaptionLabel.Size = new Size(0, 18);
            nameCaptionLabel.TabIndex = 5;
            nameCaptionLabel.Text = "";
            //
            // versionCaptionLabel
            //
            versionCaptionLabel.AutoSize = true;
            versionCaptionLabel.Location = new Point(8, 87);
            versionCaptionLabel.Name = "versionCaptionLabel";
            versionCaptionLabel.Padding = new Padding(0, 5, 0, 0);
            versionCaptionLabel.Size = new Size(0, 18);
            versionCaptionLabel.TabIndex = 9;
            versionCaptionLabel.Text = "";
            //
            // authorCaptionLabel
            //
            authorCaptionLabel.AutoSize = true;
            authorCaptionLabel.Location = new Point(8, 113);
            authorCaptionLabel.Name = "authorCaptionLabel";
            authorCaptionLabel.Padding = new Padding(0, 5, 0, 0);
            authorCaptionLabel.Size = new Size(0, 18);
            authorCaptionLabel.TabIndex = 13;
            authorCaptionLabel.Text = "";
            //
            // modelPasswordCaptionLabel
            //
            modelPasswordCaptionLabel.AutoSize = true;
            modelPasswordCaptionLabel.Location = new Point(8, 226);
            modelPasswordCaptionLabel.Name = "modelPasswordCaptionLabel";
            modelPasswordCaptionLabel.Padding = new Padding(0, 5, 0, 0);
            modelPasswordCaptionLabel.Size = new Size(0, 18);
            modelPasswordCaptionLabel.TabIndex = 29;
            modelPasswordCaptionLabel.Text = "";
            //
            // descriptionCaptionLabel
            //
            descriptionCaptionLabel.AutoSize = true;
            descriptionCaptionLabel.Location = new Point(8, 252);
            descriptionCaptionLabel.Name = "descriptionCaptionLabel";
            descriptionCaptionLabel.Padding = new Padding(0, 5, 0, 0);
            descriptionCaptionLabel.Size = new Size(0, 18);
            descriptionCaptionLabel.TabIndex = 33;
            descriptionCaptionLabel.Text = "";
            //
            // copyrightCaptionLabel
            //
            copyrightCaptionLabel.AutoSize = true;
            copyrightCaptionLabel.Location = new Point(8, 341);
            copyrightCaptionLabel.Name = "copyrightCaptionLabel";
            copyrightCaptionLabel.Padding = new Padding(0, 5, 0, 0);
            copyrightCaptionLabel.Size = new Size(0, 18);
            copyrightCaptionLabel.TabIndex = 37;
            copyrightCaptionLabel.Text = "";
            //
            // commentCaptionLabel
            //
            commentCaptionLabel.AutoSize = true;
            commentCaptionLabel.Location = new Point(8, 430);
            commentCaptionLabel.Name = "commentCaptionLabel";
            commentCaptionLabel.Padding = new Padding(0, 5, 0, 0);
            commentCaptionLabel.Size = new Size(0, 18);
            commentCaptionLabel.TabIndex = 41;
            commentCaptionLabel.Text = "";
            //
            // companyCaptionLabel
            //
            companyCaptionLabel.AutoSize = true;
            companyCaptionLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            companyCaptionLabel.Location = new Point(8, 139);
            companyCaptionLabel.Name = "companyCaptionLabel";
            companyCaptionLabel.Padding = new Padding(0, 5, 0, 0);
            companyCaptionLabel.Size = new Size(0, 18);
            companyCaptionLabel.TabIndex = 17;
            companyCaptionLabel.Text = "";
            //
            // documentCaptionLabel
            //
            documentCaptionLabel.AutoSize = true;
            documentCaptionLabel.Location = new Point(8, 191);
            documentCaptionLabel.Name = "documentCaptionLabel";
            documentCaptionLabel.Padding = new Padding(0, 5, 0, 0);
            documentCaptionLabel.Size = new Size(0, 18);
            documentCaptionLabel.TabIndex = 25;
            documentCaptionLabel.Text = "";
            //
            // centralModelPasswordCaptionLabel
            //
            centralModelPasswordCaptionLabel.AutoSize = true;
            centralModelPasswordCaptionLabel.Location = new Point(8, 165);
            centralModelPasswordCaptionLabel.Name = "centralModelPasswordCaptionLabel";
            centralModelPasswordCaptionLabel.Padding = new Padding(0, 5, 0, 0);
            centralModelPasswordCaptionLabel.Size = new Size(0, 18);
            centralModelPasswordCaptionLabel.TabIndex = 21;
            centralModelPasswordCaptionLabel.Text = "";
            //
            // instructionsCaptionLabel
            //
            instructionsCaptionLabel.AutoSize = true;
            instructionsCaptionLabel.Location = new Point(8, 519);
            instructionsCaptionLabel.Name = "instructionsCaptionLabel";
            instructionsCaptionLabel.Padding = new Padding(0, 5, 0, 0);
            instructionsCaptionLabel.Size = new Size(0, 18);
            instructionsCaptionLabel.TabIndex = 45;
            instructionsCaptionLabel.Text = "";
            //
            // icn_models_vBindingSource
            //
            this.icn_models_vBindingSource.DataSource = typeof(icn_models_v);
            //
            // headerLabel
            //
            this.headerLabel.AutoSize = true;
            this.mainTableLayoutPanel.SetColumnSpan(this.headerLabel, 4);
            this.headerLabel.Location = new Point(8, 5);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Padding = new Padding(0, 5, 0, 0);
            this.headerLabel.Size = new Size(0, 18);
            this.headerLabel.TabIndex = 0;
            this.headerLabel.Text = "";
            //
            // lastOpenedLabel
            //
            this.lastOpenedLabel.AutoSize = true;
            this.mainTableLayoutPanel.SetColumnSpan(this.lastOpenedLabel, 4);
            this.lastOpenedLabel.Location = new Point(8, 628);
            this.lastOpenedLabel.Name = "lastOpenedLabel";
            this.lastOpenedLabel.Padding = new Padding(0, 5, 0, 0);
            this.lastOpenedLabel.Size = new Size(0, 18);
            this.lastOpenedLabel.TabIndex = 49;
            this.lastOpenedLabel.Text = "";
            //
            // lastUpdatedLabel
            //
            this.lastUpdatedLabel.AutoSize = true;
            this.mainTableLayoutPanel.SetColumnSpan(this.lastUpdatedLabel, 4);
            this.lastUpdatedLabel.Location = new Point(8, 647);
            this.lastUpdatedLabel.Name = "lastUpdatedLabel";
            this.lastUpdatedLabel.Padding = new Padding(0, 5, 0, 0);
            this.lastUpdatedLabel.Size = new Size(0, 18);
            this.lastUpdatedLabel.TabIndex = 50;
            this.lastUpdatedLabel.Text = "";
            //
            // explanationLabel
            //
            this.explanationLabel.AutoSize = true;
            this.mainTableLayoutPanel.SetColumnSpan(this.explanationLabel, 4);
            this.explanationLabel.Location = new Point(8, 666);
            this.explanationLabel.Name = "explanationLabel";
            this.explanationLabel.Padding = new Padding(0, 5, 0, 0);
            this.explanationLabel.Size = new Size(0, 18);
            this.explanationLabel.TabIndex = 51;
            this.explanationLabel.Text = "";
            //
            // codeInformationButton
            //
            this.codeInformationButton.Anchor = AnchorStyles.Left;
            this.codeInformationButton.InfoText = "";
            this.codeInformationButton.Location = new Point(568, 39);
            this.codeInformationButton.Margin = new Padding(3, 0, 0, 0);
            this.codeInformationButton.Name = "codeInformationButton";
            this.codeInformationButton.Size = new Size(20, 20);
            this.codeInformationButton.TabIndex = 4;
            this.codeInformationButton.TabStop = false;
            //
            // nameInformationButton
            //
            this.nameInformationButton.Anchor = AnchorStyles.Left;
            this.nameInformationButton.InfoText = "";
            this.nameInformationButton.Location = new Point(568, 65);
            this.nameInformationButton.Margin = new Padding(3, 0, 0, 0);
            this.nameInformationButton.Name = "nameInformationButton";
            this.nameInformationButton.Size = new Size(20, 20);
            this.nameInformationButton.TabIndex = 8;
            this.nameInformationButton.TabStop = false;
            //
            // versionInformationButton
            //
            this.versionInformationButton.Anchor = AnchorStyles.Left;
            this.versionInformationButton.InfoText = "";
            this.versionInformationButton.Location = new Point(568, 91);
            this.versionInformationButton.Margin = new Padding(3, 0, 0, 0);
            this.versionInformationButton.Name = "versionInformationButton";
            this.versionInformationButton.Size = new Size(20, 20);
            this.versionInformationButton.TabIndex = 12;
            this.versionInformationButton.TabStop = false;
            //
            // authorInformationButton
            //
            this.authorInformationButton.Anchor = AnchorStyles.Left;
            this.authorInformationButton.InfoText = "";
            this.authorInformationButton.Location = new Point(568, 117);
            this.authorInformationButton.Margin = new Padding(3, 0, 0, 0);
            this.authorInformationButton.Name = "authorInformationButton";
            this.authorInformationButton.Size = new Size(20, 20);
            this.authorInformationButton.TabIndex = 16;
            this.authorInformationButton.TabStop = false;
            //
            // cyteMexrmationButton
            //
            this.cyteMexrmationButton.Anchor = AnchorStyles.Left;
            this.cyteMexrmationButton.InfoText = "";
            this.cyteMexrmationButton.Location = new Point(568, 143);
            this.cyteMexrmationButton.Margin = new Padding(3, 0, 0, 0);
            this.cyteMexrmationButton.Name = "cyteMexrmationButton";
            this.cyteMexrmationButton.Size = new Size(20, 20);
            this.cyteMexrmationButton.TabIndex = 20;
            this.cyteMexrmationButton.TabStop = false;
            //
            // modelPasswordInformationButton
            //
            this.modelPasswordInformationButton.Anchor = AnchorStyles.Left;
            this.modelPasswordInformationButton.InfoText = "";
            this.modelPasswordInformationButton.Location = new Point(568, 229);
            this.modelPasswordInformationButton.Margin = new Padding(3, 0, 0, 0);
            this.modelPasswordInformationButton.Name = "modelPasswordInformationButton";
            this.modelPasswordInformationButton.Size = new Size(20, 20);
            this.modelPasswordInformationButton.TabIndex = 32;
            this.modelPasswordInformationButton.TabStop = false;
            //
            // copyrightInformationButton
            //
            this.copyrightInformationButton.Anchor = AnchorStyles.Left;
            this.copyrightInformationButton.InfoText = "";
            this.copyrightInformationButton.Location = new Point(568, 375);
            this.copyrightInformationButton.Margin = new Padding(3, 0, 0, 0);
            this.copyrightInformationButton.Name = "copyrightInformationButton";
            this.copyrightInformationButton.Size = new Size(20, 20);
            this.copyrightInformationButton.TabIndex = 40;
            this.copyrightInformationButton.TabStop = false;
            //
            // descriptionInformationButton
            //
            this.descriptionInformationButton.Anchor = AnchorStyles.Left;
            this.descriptionInformationButton.InfoText = "";
            this.descriptionInformationButton.Location = new Point(568, 286);
            this.descriptionInformationButton.Margin = new Padding(3, 0, 0, 0);
            this.descriptionInformationButton.Name = "descriptionInformationButton";
            this.descriptionInformationButton.Size = new Size(20, 20);
            this.descriptionInformationButton.TabIndex = 36;
            this.descriptionInformationButton.TabStop = false;
            //
            // commentInformationButton
            //
            this.commentInformationButton.Anchor = AnchorStyles.Left;
            this.commentInformationButton.InfoText = "";
            this.commentInformationButton.Location = new Point(568, 464);
            this.commentInformationButton.Margin = new Padding(3, 0, 0, 0);
            this.commentInformationButton.Name = "commentInformationButton";
            this.commentInformationButton.Size = new Size(20, 20);
            this.commentInformationButton.TabIndex = 44;
            this.commentInformationButton.TabStop = false;
            //
            // mainTableLayoutPanel
            //
            this.mainTableLayoutPanel.ColumnCount = 4;
            this.mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            this.mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 26F));
            this.mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
            this.mainTableLayoutPanel.Controls.Add(this.lastUpdatedLabel, 0, 17);
            this.mainTableLayoutPanel.Controls.Add(this.lastOpenedLabel, 0, 16);
            this.mainTableLayoutPanel.Controls.Add(this.headerLabel, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(commentCaptionLabel, 0, 12);
            this.mainTableLayoutPanel.Controls.Add(this.commentBox, 2, 12);
            this.mainTableLayoutPanel.Controls.Add(this.codeBox, 2, 1);
            this.mainTableLayoutPanel.Controls.Add(this.copyrightBox, 2, 11);
            this.mainTableLayoutPanel.Controls.Add(this.nameBox, 2, 2);
            this.mainTableLayoutPanel.Controls.Add(this.versionBox, 2, 3);
            this.mainTableLayoutPanel.Controls.Add(this.authorBox, 2, 4);
            this.mainTableLayoutPanel.Controls.Add(this.companyBox, 2, 5);
            this.mainTableLayoutPanel.Controls.Add(this.descriptionBox, 2, 10);
            this.mainTableLayoutPanel.Controls.Add(descriptionCaptionLabel, 0, 10);
            this.mainTableLayoutPanel.Controls.Add(companyCaptionLabel, 0, 5);
            this.mainTableLayoutPanel.Controls.Add(codeCaptionLabel, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(nameCaptionLabel, 0, 2);
            this.mainTableLayoutPanel.Controls.Add(versionCaptionLabel, 0, 3);
            this.mainTableLayoutPanel.Controls.Add(authorCaptionLabel, 0, 4);
            this.mainTableLayoutPanel.Controls.Add(this.modelPasswordBox, 2, 8);
            this.mainTableLayoutPanel.Controls.Add(modelPasswordCaptionLabel, 0, 8);
            this.mainTableLayoutPanel.Controls.Add(this.explanationLabel, 0, 18);
            this.mainTableLayoutPanel.Controls.Add(this.commentInformationButton, 3, 12);
            this.mainTableLayoutPanel.Controls.Add(this.codeInformationButton, 3, 1);
            this.mainTableLayoutPanel.Controls.Add(this.nameInformationButton, 3, 2);
            this.mainTableLayoutPanel.Controls.Add(this.versionInformationButton, 3, 3);
            this.mainTableLayoutPanel.Controls.Add(this.authorInformationButton, 3, 4);
            this.mainTableLayoutPanel.Controls.Add(this.cyteMexrmationButton, 3, 5);
            this.mainTableLayoutPanel.Controls.Add(this.modelPasswordInformationButton, 3, 8);
            this.mainTableLayoutPanel.Controls.Add(this.descriptionInformationButton, 3, 10);
            this.mainTableLayoutPanel.Controls.Add(this.codeLabel, 1, 1);
            this.mainTableLayoutPanel.Controls.Add(this.nameLabel, 1, 2);
            this.mainTableLayoutPanel.Controls.Add(this.companyLabel, 1, 5);
            this.mainTableLayoutPanel.Controls.Add(this.modelPasswordLabel, 1, 8);
            this.mainTableLayoutPanel.Controls.Add(this.descriptionLabel, 1, 10);
            this.mainTableLayoutPanel.Controls.Add(this.commentLabel, 1, 12);
            this.mainTableLayoutPanel.Controls.Add(this.authorLabel, 1, 4);
            this.mainTableLayoutPanel.Controls.Add(this.versionLabel, 1, 3);
            this.mainTableLayoutPanel.Controls.Add(documentCaptionLabel, 0, 7);
            this.mainTableLayoutPanel.Controls.Add(this.documentPanel, 2, 7);
            this.mainTableLayoutPanel.Controls.Add(this.documentInformationButton, 3, 7);
            this.mainTableLayoutPanel.Controls.Add(centralModelPasswordCaptionLabel, 0, 6);
            this.mainTableLayoutPanel.Controls.Add(this.centralModelPasswordLabel, 1, 6);
            this.mainTableLayoutPanel.Controls.Add(this.centralModelPasswordBox, 2, 6);
            this.mainTableLayoutPanel.Controls.Add(this.centralModelPasswordInformationButton, 3, 6);
            this.mainTableLayoutPanel.Controls.Add(copyrightCaptionLabel, 0, 11);
            this.mainTableLayoutPanel.Controls.Add(this.copyrightLabel, 1, 11);
            this.mainTableLayoutPanel.Controls.Add(this.copyrightInformationButton, 3, 11);
            this.mainTableLayoutPanel.Controls.Add(instructionsCaptionLabel, 0, 13);
            this.mainTableLayoutPanel.Controls.Add(this.instructionsLabel, 1, 13);
            this.mainTableLayoutPanel.Controls.Add(this.instructionsInformationButton, 3, 13);
            this.mainTableLayoutPanel.Controls.Add(this.instructionsBox, 2, 13);
            this.mainTableLayoutPanel.Dock = DockStyle.Fill;
            this.mainTableLayoutPanel.Location = new Point(0, 0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            this.mainTableLayoutPanel.Padding = new Padding(5);
            this.mainTableLayoutPanel.RowCount = 22;
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this.mainTableLayoutPanel.Size = new Size(600, 700);
            this.mainTableLayoutPanel.TabIndex = 0;
            //
            // commentBox
            //
            this.commentBox.DataBindings.Add(new Binding("Text", this.icn_models_vBindingSource, "mdl_comment", true, DataSourceUpdateMode.OnPropertyChanged));
            this.commentBox.Dock = DockStyle.Fill;
            this.commentBox.Location = new Point(194, 433);
            this.commentBox.Multiline = true;
            this.commentBox.Name = "commentBox";
            this.commentBox.ScrollBars = ScrollBars.Vertical;
            this.commentBox.Size = new Size(368, 83);
            this.commentBox.TabIndex = 43;
            //
            // codeBox
            //
            this.codeBox.DataBindings.Add(new Binding("Text", this.icn_models_vBindingSource, "mdl_code", true, DataSourceUpdateMode.OnPropertyChanged));
            this.codeBox.Dock = DockStyle.Fill;
            this.codeBox.Location = new Point(194, 38);
            this.codeBox.Name = "codeBox";
            this.codeBox.Size = new Size(368, 20);
            this.codeBox.TabIndex = 3;
            //
            // copyrightBox
            //
            this.copyrightBox.DataBindings.Add(new Binding("Text", this.icn_models_vBindingSource, "mdl_copyright", true, DataSourceUpdateMode.OnPropertyChanged));
            this.copyrightBox.Dock = DockStyle.Fill;
            this.copyrightBox.Location = new Point(194, 344);
            this.copyrightBox.Multiline = true;
            this.copyrightBox.Name = "copyrightBox";
            this.copyrightBox.ScrollBars = ScrollBars.Vertical;
            this.copyrightBox.Size = new Size(368, 83);
            this.copyrightBox.TabIndex = 39;
            //
            // nameBox
            //
            this.nameBox.DataBindings.Add(new Binding("Text", this.icn_models_vBindingSource, "mdl_name", true, DataSourceUpdateMode.OnPropertyChanged));
            this.nameBox.Dock = DockStyle.Fill;
            this.nameBox.Location = new Point(194, 64);
            this.nameBox.Name = "nameBox";
            this.nameBox.Size = new Size(368, 20);
            this.nameBox.TabIndex = 7;
            //
            // versionBox
            //
            this.versionBox.DataBindings.Add(new Binding("Text", this.icn_models_vBindingSource, "mdl_version", true, DataSourceUpdateMode.OnPropertyChanged));
            this.versionBox.Dock = DockStyle.Fill;
            this.versionBox.Location = new Point(194, 90);
            this.versionBox.Name = "versionBox";
            this.versionBox.Size = new Size(368, 20);
            this.versionBox.TabIndex = 11;
            //
            // authorBox
            //
            this.authorBox.DataBindings.Add(new Binding("Text", this.icn_models_vBindingSource, "mdl_author", true, DataSourceUpdateMode.OnPropertyChanged));
            this.authorBox.Dock = DockStyle.Fill;
            this.authorBox.Location = new Point(194, 116);
            this.authorBox.Name = "authorBox";
            this.authorBox.Size = new Size(368, 20);
            this.authorBox.TabIndex = 15;
            //
            // companyBox
            //
            this.companyBox.DataBindings.Add(new Binding("Text", this.icn_models_vBindingSource, "mdl_company", true, DataSourceUpdateMode.OnPropertyChanged));
            this.companyBox.Dock = DockStyle.Fill;
            this.companyBox.Location = new Point(194, 142);
            this.companyBox.Name = "companyBox";
            this.companyBox.Size = new Size(368, 20);
            this.companyBox.TabIndex = 19;
            //
            // descriptionBox
            //
            this.descriptionBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.descriptionBox.DataBindings.Add(new Binding("Text", this.icn_models_vBindingSource, "mdl_description", true, DataSourceUpdateMode.OnPropertyChanged));
            this.descriptionBox.Location = new Point(194, 255);
            this.descriptionBox.Multiline = true;
            this.descriptionBox.Name = "descriptionBox";
            this.descriptionBox.ScrollBars = ScrollBars.Vertical;
            this.descriptionBox.Size = new Size(368, 83);
            this.descriptionBox.TabIndex = 35;
            //
            // modelPasswordBox
            //
            this.modelPasswordBox.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.modelPasswordBox.DataBindings.Add(new Binding("Text", this.icn_models_vBindingSource, "mdl_password_edit_model", true, DataSourceUpdateMode.OnPropertyChanged));
            this.modelPasswordBox.Location = new Point(194, 229);
            this.modelPasswordBox.Name = "modelPasswordBox";
            this.modelPasswordBox.Size = new Size(368, 20);
            this.modelPasswordBox.TabIndex = 31;
            this.modelPasswordBox.UseSystemPasswordChar = true;
            //
            // codeLabel
            //
            this.codeLabel.Anchor = AnchorStyles.Left;
            this.codeLabel.Image = Resources.lock_16;
            this.codeLabel.Location = new Point(168, 40);
            this.codeLabel.MaximumSize = new Size(16, 16);
            this.codeLabel.MinimumSize = new Size(16, 16);
            this.codeLabel.Name = "codeLabel";
            this.codeLabel.Size = new Size(16, 16);
            this.codeLabel.TabIndex = 2;
            this.codeLabel.TabStop = false;
            //
            // nameLabel
            //
            this.nameLabel.Anchor = AnchorStyles.Left;
            this.nameLabel.Image = Resources.unlock_16;
            this.nameLabel.Location = new Point(168, 66);
            this.nameLabel.MaximumSize = new Size(16, 16);
            this.nameLabel.MinimumSize = new Size(16, 16);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new Size(16, 16);
            this.nameLabel.TabIndex = 6;
            this.nameLabel.TabStop = false;
            //
            // companyLabel
            //
            this.companyLabel.Anchor = AnchorStyles.Left;
            this.companyLabel.Image = Resources.unlock_16;
            this.companyLabel.Location = new Point(168, 144);
            this.companyLabel.MaximumSize = new Size(16, 16);
            this.companyLabel.MinimumSize = new Size(16, 16);
            this.companyLabel.Name = "companyLabel";
            this.companyLabel.Size = new Size(16, 16);
            this.companyLabel.TabIndex = 18;
            this.companyLabel.TabStop = false;
            //
            // modelPasswordLabel
            //
            this.modelPasswordLabel.Anchor = AnchorStyles.Left;
            this.modelPasswordLabel.Image = Resources.unlock_16;
            this.modelPasswordLabel.Location = new Point(168, 231);
            this.modelPasswordLabel.MaximumSize = new Size(16, 16);
            this.modelPasswordLabel.MinimumSize = new Size(16, 16);
            this.modelPasswordLabel.Name = "modelPasswordLabel";
            this.modelPasswordLabel.Size = new Size(16, 16);
            this.modelPasswordLabel.TabIndex = 30;
            this.modelPasswordLabel.TabStop = false;
            //
            // descriptionLabel
            //
            this.descriptionLabel.Anchor = AnchorStyles.Left;
            this.descriptionLabel.Image = Resources.unlock_16;
            this.descriptionLabel.Location = new Point(168, 288);
            this.descriptionLabel.MaximumSize = new Size(16, 16);
            this.descriptionLabel.MinimumSize = new Size(16, 16);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new Size(16, 16);
            this.descriptionLabel.TabIndex = 34;
            this.descriptionLabel.TabStop = false;
            //
            // commentLabel
            //
            this.commentLabel.Anchor = AnchorStyles.Left;
            this.commentLabel.Image = Resources.unlock_16;
            this.commentLabel.Location = new Point(168, 466);
            this.commentLabel.MaximumSize = new Size(16, 16);
            this.commentLabel.MinimumSize = new Size(16, 16);
            this.commentLabel.Name = "commentLabel";
            this.commentLabel.Size = new Size(16, 16);
            this.commentLabel.TabIndex = 42;
            this.commentLabel.TabStop = false;
            //
            // authorLabel
            //
            this.authorLabel.Anchor = AnchorStyles.Left;
            this.authorLabel.Image = Resources.unlock_16;
            this.authorLabel.Location = new Point(168, 118);
            this.authorLabel.MaximumSize = new Size(16, 16);
            this.authorLabel.MinimumSize = new Size(16, 16);
            this.authorLabel.Name = "authorLabel";
            this.authorLabel.Size = new Size(16, 16);
            this.authorLabel.TabIndex = 14;
            this.authorLabel.TabStop = false;
            //
            // versionLabel
            //
            this.versionLabel.Anchor = AnchorStyles.Left;
            this.versionLabel.Image = Resources.unlock_16;
            this.versionLabel.Location = new Point(168, 92);
            this.versionLabel.MaximumSize = new Size(16, 16);
            this.versionLabel.MinimumSize = new Size(16, 16);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new Size(16, 16);
            this.versionLabel.TabIndex = 10;
            this.versionLabel.TabStop = false;
            //
            // documentPanel
            //
            this.documentPanel.Controls.Add(this.documentTableLayoutPanel);
            this.documentPanel.Dock = DockStyle.Fill;
            this.documentPanel.Location = new Point(191, 191);
            this.documentPanel.Margin = new Padding(0);
            this.documentPanel.Name = "documentPanel";
            this.documentPanel.Size = new Size(374, 35);
            this.documentPanel.TabIndex = 27;
            //
            // documentTableLayoutPanel
            //
            this.documentTableLayoutPanel.ColumnCount = 2;
            this.documentTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.documentTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.documentTableLayoutPanel.Controls.Add(this.importModelLinkLabel, 0, 0);
            this.documentTableLayoutPanel.Controls.Add(this.documentInformationLabel, 1, 0);
            this.documentTableLayoutPanel.Dock = DockStyle.Fill;
            this.documentTableLayoutPanel.Location = new Point(0, 0);
            this.documentTableLayoutPanel.Name = "documentTableLayoutPanel";
            this.documentTableLayoutPanel.RowCount = 1;
            this.documentTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.documentTableLayoutPanel.Size = new Size(374, 35);
            this.documentTableLayoutPanel.TabIndex = 0;
            //
            // importModelLinkLabel
            //
            this.importModelLinkLabel.Anchor = AnchorStyles.Left;
            this.importModelLinkLabel.AutoSize = true;
            this.importModelLinkLabel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.importModelLinkLabel.Image = Resources.import_model_16;
            this.importModelLinkLabel.Location = new Point(3, 6);
            this.importModelLinkLabel.Name = "importModelLinkLabel";
            this.importModelLinkLabel.Size = new Size(28, 23);
            this.importModelLinkLabel.TabIndex = 0;
            this.importModelLinkLabel.Text = "";
            this.importModelLinkLabel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.importModelLinkLabel.UseVisualStyleBackColor = true;
            this.importModelLinkLabel.Click += new EventHandler(this.importLinkLabel_LinkClicked);
            //
            // documentInformationLabel
            //
            this.documentInformationLabel.Anchor = AnchorStyles.Left;
            this.documentInformationLabel.AutoSize = true;
            this.documentInformationLabel.Location = new Point(37, 11);
            this.documentInformationLabel.Name = "documentInformationLabel";
            this.documentInformationLabel.Size = new Size(0, 13);
            this.documentInformationLabel.TabIndex = 1;
            this.documentInformationLabel.Text = "";
            //
            // documentInformationButton
            //
            this.documentInformationButton.Anchor = AnchorStyles.Left;
            this.documentInformationButton.InfoText = "";
            this.documentInformationButton.Location = new Point(568, 198);
            this.documentInformationButton.Margin = new Padding(3, 0, 0, 0);
            this.documentInformationButton.Name = "documentInformationButton";
            this.documentInformationButton.Size = new Size(20, 20);
            this.documentInformationButton.TabIndex = 28;
            this.documentInformationButton.TabStop = false;
            //
            // centralModelPasswordLabel
            //
            this.centralModelPasswordLabel.Anchor = AnchorStyles.Left;
            this.centralModelPasswordLabel.Image = Resources.unlock_16;
            this.centralModelPasswordLabel.Location = new Point(168, 170);
            this.centralModelPasswordLabel.MaximumSize = new Size(16, 16);
            this.centralModelPasswordLabel.MinimumSize = new Size(16, 16);
            this.centralModelPasswordLabel.Name = "centralModelPasswordLabel";
            this.centralModelPasswordLabel.Size = new Size(16, 16);
            this.centralModelPasswordLabel.TabIndex = 22;
            this.centralModelPasswordLabel.TabStop = false;
            //
            // centralModelPasswordBox
            //
            this.centralModelPasswordBox.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.centralModelPasswordBox.DataBindings.Add(new Binding("Text", this.icn_models_vBindingSource, "mdl_password_unlock_central_model", true, DataSourceUpdateMode.OnPropertyChanged));
            this.centralModelPasswordBox.Location = new Point(194, 168);
            this.centralModelPasswordBox.Name = "centralModelPasswordBox";
            this.centralModelPasswordBox.Size = new Size(368, 20);
            this.centralModelPasswordBox.TabIndex = 23;
            this.centralModelPasswordBox.UseSystemPasswordChar = true;
            //
            // centralModelPasswordInformationButton
            //
            this.centralModelPasswordInformationButton.Anchor = AnchorStyles.Left;
            this.centralModelPasswordInformationButton.InfoText = "";
            this.centralModelPasswordInformationButton.Location = new Point(568, 169);
            this.centralModelPasswordInformationButton.Margin = new Padding(3, 0, 0, 0);
            this.centralModelPasswordInformationButton.Name = "centralModelPasswordInformationButton";
            this.centralModelPasswordInformationButton.Size = new Size(20, 20);
            this.centralModelPasswordInformationButton.TabIndex = 24;
            this.centralModelPasswordInformationButton.TabStop = false;
            //
            // copyrightLabel
            //
            this.copyrightLabel.Anchor = AnchorStyles.Left;
            this.copyrightLabel.Image = Resources.unlock_16;
            this.copyrightLabel.Location = new Point(168, 377);
            this.copyrightLabel.MaximumSize = new Size(16, 16);
            this.copyrightLabel.MinimumSize = new Size(16, 16);
            this.copyrightLabel.Name = "copyrightLabel";
            this.copyrightLabel.Size = new Size(16, 16);
            this.copyrightLabel.TabIndex = 38;
            this.copyrightLabel.TabStop = false;
            //
            // instructionsLabel
            //
            this.instructionsLabel.Anchor = AnchorStyles.Left;
            this.instructionsLabel.Image = Resources.unlock_16;
            this.instructionsLabel.Location = new Point(168, 555);
            this.instructionsLabel.MaximumSize = new Size(16, 16);
            this.instructionsLabel.MinimumSize = new Size(16, 16);
            this.instructionsLabel.Name = "instructionsLabel";
            this.instructionsLabel.Size = new Size(16, 16);
            this.instructionsLabel.TabIndex = 46;
            this.instructionsLabel.TabStop = false;
            //
            // instructionsInformationButton
            //
            this.instructionsInformationButton.Anchor = AnchorStyles.Left;
            this.instructionsInformationButton.InfoText = "";
            this.instructionsInformationButton.Location = new Point(568, 553);
            this.instructionsInformationButton.Margin = new Padding(3, 0, 0, 0);
            this.instructionsInformationButton.Name = "instructionsInformationButton";
            this.instructionsInformationButton.Size = new Size(20, 20);
            this.instructionsInformationButton.TabIndex = 48;
            this.instructionsInformationButton.TabStop = false;
            //
            // instructionsBox
            //
            this.instructionsBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.instructionsBox.DataBindings.Add(new Binding("Text", this.icn_models_vBindingSource, "mdl_instructions", true, DataSourceUpdateMode.OnPropertyChanged));
            this.instructionsBox.Location = new Point(194, 522);
            this.instructionsBox.Multiline = true;
            this.instructionsBox.Name = "instructionsBox";
            this.instructionsBox.ScrollBars = ScrollBars.Vertical;
            this.instructionsBox.Size = new Size(368, 83);
            this.instructionsBox.TabIndex = 47;
            //
            // ModelEdit
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new Size(500, 600);
            this.Controls.Add(this.mainTableLayoutPanel);
            this.MinimumSize = new Size(500, 600);
            this.Name = "ModelEdit";
            this.Size = new Size(600, 700);
            ((ISupportInitialize)(this.icn_models_vBindingSource)).EndInit();
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            ((ISupportInitialize)(this.codeLabel)).EndInit();
            ((ISupportInitialize)(this.nameLabel)).EndInit();
            ((ISupportInitialize)(this.companyLabel)).EndInit();
            ((ISupportInitialize)(this.modelPasswordLabel)).EndInit();
            ((ISupportInitialize)(this.descriptionLabel)).EndInit();
            ((ISupportInitialize)(this.commentLabel)).EndInit();
            ((ISupportInitialize)(this.authorLabel)).EndInit();
            ((ISupportInitialize)(this.versionLabel)).EndInit();
            this.documentPanel.ResumeLayout(false);
            this.documentTableLayoutPanel.ResumeLayout(false);
            this.documentTableLayoutPanel.PerformLayout();
            ((ISupportInitialize)(this.centralModelPasswordLabel)).EndInit();
            ((ISupportInitialize)(this.copyrightLabel)).EndInit();
            ((ISupportInitialize)(this.instructionsLabel)).EndInit();
            this.ResumeLayout(false);
        }

    }
}

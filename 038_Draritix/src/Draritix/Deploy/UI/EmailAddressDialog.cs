/*
 * Runs one page of a WinForms installer wizard that collects a business email address and a user
 * language and stores both in the shared StaticValues record. Initialize pulls the stored settings
 * and a suggested address into the controls and binds the language list. It also loads the banner
 * and rescales the layout. Each text change re-validates the address, which decides whether Next
 * is enabled and what the button says. Back, Next and Cancel each copy the fields back through
 * SaveUserRecord before asking the WixSharp shell to navigate, and a language choice re-translates
 * the page and rebuilds the language list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Installer;
using Draritix.Deploy.Runtime;
using Microsoft.Deployment.WindowsInstaller;
using WixSharp;

namespace Draritix.Deploy.UI
{
    /// <summary>
    ///     Present the form from the standard Wix Setup. Just use it as the Form instance for the
    ///     WUI using ManagedProject.UI="my_assembly.dll";MyDialog" in the WixSharp project.
    /// </summary>
    public class EmailAddressDialog : DraritixManagedForm
    {
        /// <summary>
        /// Gets key to the translation for the title of the dialog.
        /// </summary>
        protected override string TitleKey => "fenladex_msi_welcomedlg_title";

        /// <summary>
        /// Container that owns the ErrorProvider created in InitializeComponent, so Dispose
        /// releases it along with the form.
        /// </summary>
        private IContainer components = null;
        private PictureBox image;
        private Panel imgPanel;
        private Button backButton;
        private Button nextButton;
        private Button cancelButton;
        private Label emailAddressTitleLabel;
        private Panel textPanel;
        private Panel bottomPanel;
        private Panel bottomBorder;
        private TableLayoutPanel tableLayoutPanel;
        private TextBox emailAddressTextBox;
        private Label emailAddressLabel;
        private Label languageCodeLabel;
        private TableLayoutPanel tableLayoutPanel1;
        private Button supportButton;
        private ComboBox languageComboBox;
        /// <summary>
        /// Defaults to true and is overwritten in Initialize from StaticValues, where an unset
        /// value also means true.
        /// </summary>
        private bool isEmailAddressRequired = true;
        private ErrorProvider errorProvider1;
        /// <summary>
        /// Like isEmailAddressRequired, true until Initialize reads StaticValues; false makes the
        /// page advance without showing the address fields.
        /// </summary>
        private bool isEmailAddressVisible = true;

        /// <summary>
        /// Create a new email address dialog.
        /// </summary>
        public EmailAddressDialog()
        {
            // Logs through SessionState from the base class before any control exists, so nothing
            // here may touch the designer fields.
            LogUtility.LogLine(
               SessionState,
               "Initialize email address dialog.",
               "itgenmsi744");

            InitializeComponent();
        }

        /// <summary>
        /// Load the translations.
        /// </summary>
        public override void LoadTranslations()
        {
            // Replaces the bracketed placeholder texts set in InitializeComponent with
            // translations for the current StaticValues language; it runs again after each
            // language change.
            emailAddressTitleLabel.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_bus_emailaddr");

            // ValidateFields later swaps this label for the required or optional wording, so this
            // text holds only until the next validation.
            emailAddressLabel.Text = Runtime.Translations.GetTranslationOfKeyForLabel(SessionState, StaticValues, "fenladex_msi_your_bus_emailaddr");
            languageCodeLabel.Text = Runtime.Translations.GetTranslationOfKeyForLabel(SessionState, StaticValues, "fenladex_msi_language");

            // Override the default values.
            //
            backButton.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_wixuiback");
            // ValidateFields overwrites this text on every run with the accelerator or skip text,
            // so this value shows only until the next validation.
            nextButton.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_wixuinext");
            cancelButton.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_wixuicancel");

            supportButton.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_support");
        }

        /// <summary>
        /// Get/sets if the email address is required.
        /// </summary>
        public bool IsEmailAddressRequired
        {
            get
            {
                return isEmailAddressRequired;
            }
            set
            {
                isEmailAddressRequired = value;
            }
        }

        /// <summary>
        /// Get/sets if the email address should be visible.
        /// </summary>
        public bool IsEmailAddressVisible
        {
            get
            {
                return isEmailAddressVisible;
            }
            set
            {
                isEmailAddressVisible = value;
            }
        }

        /// <summary>
        /// Initialize the email address dialog.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            LogUtility.LogLine(
                SessionState,
                "Load control 'EmailAddressDialog'.",
                "itgenmsi259");

            // A null setting counts as not configured, so the page is shown and the address is
            // required unless StaticValues says otherwise.
            IsEmailAddressVisible = StaticValues.IsEmailAddressVisible ?? true;
            IsEmailAddressRequired = StaticValues.IsEmailAddressRequired ?? true;

            if (! IsEmailAddressVisible)
            {
                // Silently skip this dialog...

                LogUtility.LogLine(
                    SessionState,
                    "Email dialog can be skipped.",
                    "itgenmsi258");

                // Asks the shell to move past this page; the remaining setup below still runs on
                // this form.
                WixDI.ShellGoNext(SessionState);
            }

            // Prefills the first address from the sorted list, or null (shown as empty) when there
            // is none; assigning Text raises TextChanged, which already runs ValidateFields once.
            emailAddressTextBox.Text = StaticValues.GetEmailAddressesSorted(SessionState, false).FirstOrDefault();

            emailAddressLabel.Visible = IsEmailAddressVisible;
            emailAddressTextBox.Visible = IsEmailAddressVisible;

            // The list is bound to a Dictionary, whose items are KeyValuePair entries, so the
            // display text comes from Value and the stored language code from Key.
            languageComboBox.DisplayMember = "Value";
            languageComboBox.ValueMember = "Key";
            // OnPropertyChanged writes every new SelectedValue straight into
            // StaticValues.UserLanguageCode, not only when focus leaves the combo box.
            languageComboBox.DataBindings.Add("SelectedValue", StaticValues, "UserLanguageCode", true, DataSourceUpdateMode.OnPropertyChanged);
            languageComboBox.SelectedValue = StaticValues.UserLanguageCode;
            // Builds the data source with the current user language first in the list, so the top
            // entry matches UserLanguageCode.
            SetupBestFittingUserLanguage();
            // SelectionChangeCommitted fires only for user choices, so the list rebuilds done in
            // code, including the one inside the handler, do not re-enter it.
            languageComboBox.SelectionChangeCommitted += languageComboBox_SelectionChangeCommitted;

            // Falls back to the standard dialog bitmap from the installer resources when no custom
            // banner for this step applies.
            BannerImageLoader.ApplyBannerOrFallback(SessionState, StaticValues, BannerImageKind.Dialog, WelcomeDlgStep.step0email, image, WixDI.GetResourceBitmap(SessionState, STANDARD_DIALOG_BITMAP_NAME));

            // Starts Next in the state the current prefilled address allows, and the same rule is
            // then kept up by emailAddressTextBox_TextChanged.
            nextButton.Enabled = ValidateFields();

            {
                var firstControl = new Control[]
                {
                    emailAddressTextBox
                };

                // Puts the caret in the address field so the user can type at once.
                SetFocus(firstControl);
            }

            // Must run after the banner is set, since it reads the dimensions of image.Image.
            FixLayoutProportions();
        }

        /// <summary>
        /// Resizes the button strip to fit the scaled button height and gives the remaining height
        /// to the image panel. Example with a 23-pixel button: 23 * 2.3 = 52.9 truncates to 52,
        /// growth is 52 - 49 = 3, the strip moves up from 312 to 309 and is 52 high, and imgPanel
        /// becomes 361 - 52 = 309 high.
        /// </summary>
        private void FixLayoutProportions()
        {
            int heightOfWindow = (int)(nextButton.Height * 2.3);

            {
                int growth = heightOfWindow - bottomPanel.Height;

                this.bottomPanel.Top -= growth;
                this.bottomPanel.Height = heightOfWindow;

                this.imgPanel.Height = this.ClientRectangle.Height - this.bottomPanel.Height;
            }

            // Proportional logo width - only works correct if the company logo is of the size of the installer standard banner; otherwise also constant.
            //
            {
                // The float casts keep the ratio fractional; integer division would round, for
                // example, a 100 by 200 image to 0.
                float aspectRatio = (float)image.Image.Width / (float)image.Image.Height;

                // Keeps the picture undistorted under StretchImage: a 100 by 200 image in a
                // 300-pixel-high box gets width 150.
                image.Width = (int)(image.Height * aspectRatio);

                {
                    // Places the text column 5 pixels right of the image and 5 short of the right
                    // edge: with width 494 and image width 150, Left is 155 and Width is 334.
                    textPanel.Left = image.Right + 5;
                    textPanel.Width = bottomPanel.Width - image.Width - 10;
                }
            }
        }

        /// <summary>
        /// Invoked when the 'Cancel' button is triggered.
        /// </summary>
        /// <param name="sender">The action that triggers exiting the Wix processing.</param>
        /// <param name="e">Parameters defining further details for the exit operation.</param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // The try block keeps any failure from leaving the click handler; it is logged
            // instead, and if an earlier step throws the shell cancel is not reached.
            try
            {
                LogUtility.LogLine(
                    SessionState,
                    "Button 'Cancel' on email address dialog.",
                    "itgenmsi746");

                var customData = new Dictionary<String, Object>();
                // Lets StaticValues add its own entries to the dictionary before it is sent with
                // the cancel message.
                StaticValues.DecorateLogData(SessionState, customData);

                CustomerServiceUtility.LogMessage(SessionState, StaticValues, LoggingLevel.Info,
                                                               StaticValues.NonElevatedUserName,
                                                               StaticValues.OfficeUserInformation,
                                                               StaticValues.DiscoveredEmailAddresses,
                                                               StaticValues.GetProductNameWithoutMarksDefaulted(SessionState),
                                                               StaticValues.GetProductVersionDefaulted(SessionState),
                                                               StaticValues.GetProductBuildDefaulted(SessionState),
                                                               StaticValues.Draretro,
                                                               "itgenmsi024",
                                                               $"Cancel email dialog of installer.",
                                                               customData);

                // Stores what was typed even when the user cancels, without validating it first.
                SaveUserRecord();

                WixDI.ShellCancel(SessionState);
            }
            catch (Exception ex)
            {
                LogUtility.LogLine(SessionState, $"Cancel button failed on email dialog: {ex}", "itgenmsj494");
            }
        }

        /// <summary>
        /// Invoked when the 'Next' button is triggered.
        /// </summary>
        /// <param name="sender">The action that triggers exiting the Wix processing.</param>
        /// <param name="e">Parameters defining further details for the exit operation.</param>
        private void nextButton_Click(object sender, EventArgs e)
        {
            try
            {
                LogUtility.LogLine(
                    SessionState,
                    "Button 'Next' on email address dialog.",
                    "itgenmsi747");

                // ValidateFields also lowercases and trims the text, so the saved address is
                // normalized; an invalid address returns here without saving or navigating.
                if (!ValidateFields())
                {
                    return;
                }

                SaveUserRecord();

                WixDI.ShellGoNext(SessionState);
            }
            catch (Exception ex)
            {
                LogUtility.LogLine(SessionState, $"Next button failed on email dialog: {ex}", "itgenmsj493");
            }
        }

        /// <summary>
        /// Copies the address and language from the controls into StaticValues and persists them;
        /// all three navigation handlers call it before they move the shell.
        /// </summary>
        private void SaveUserRecord()
        {
            LogUtility.LogLine(
                SessionState,
                "Save control 'EmailAddressDialog'.",
                "itgenmsi261");

            StaticValues.UserEmailAddress = emailAddressTextBox.Text;

            // The as cast gives null when no language entry is selected, and that null is stored
            // as is.
            StaticValues.UserLanguageCode = languageComboBox.SelectedValue as string;

            StaticValues.Save(SessionState, "itgenmsi029", $"Save user record from EmailAddressDialog.");
        }

        /// <summary>
        /// Invoked when the 'Back' button is triggered.
        /// </summary>
        /// <param name="sender">The action that triggers exiting the Wix processing.</param>
        /// <param name="e">Parameters defining further details for the exit operation.</param>
        private void backButton_Click(object sender, EventArgs e)
        {
            try
            {
                LogUtility.LogLine(
                    SessionState,
                    "Button 'Back' on email address dialog.",
                    "itgenmsi748");

                // Back saves without validating, so an unfinished or invalid address is kept for
                // when the user returns.
                SaveUserRecord();

                WixDI.ShellGoPrev(SessionState);
            }
            catch (Exception ex)
            {
                LogUtility.LogLine(SessionState, $"Back button failed on email dialog: {ex}", "itgenmsj497");
            }
        }

        /// <summary>
        /// Normalizes the address text, checks it under the required or optional rule, shows or
        /// clears the error icon, sets the Next text and label wording, and returns whether the
        /// page may be left. It has no other input, so the result equals the address check alone.
        /// </summary>
        private bool ValidateFields()
        {
            LogUtility.LogLine(
                SessionState,
                "Validate record on email address dialog.",
                "itgenmsi749");

            // Take it serious!
            //
            if (!string.IsNullOrEmpty(emailAddressTextBox.Text))
            {
                // Changing Text here raises TextChanged again, so validation runs once more
                // nested; the second pass finds the text already lowercased and trimmed, and
                // setting the same text raises no further event.
                emailAddressTextBox.Text = emailAddressTextBox.Text?.ToLower();
                emailAddressTextBox.Text = emailAddressTextBox.Text?.Trim();
            }

            bool isValid = true;

            string nextButtonText = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_next_accel");

            bool emailAddressValid;

            string emailAddressMessageCode;

            // A required address must pass the cached business-address check; the outcome supplies
            // both the verdict and the code used to pick the error text.
            if (IsEmailAddressRequired)
            {
                EmailValidationOutcome outcome = Runtime.SystemUtility.IsBusinessEmailAddressCached(
                    SessionState,
                    StaticValues,
                    emailAddressTextBox.Text,
                    true,
                    false,
                    false,
                    false,
                    false,
                    false,
                    false,
                    false,
                    StaticValues.IpAddressV6);

                emailAddressValid = outcome.IsValid;
                emailAddressMessageCode = outcome.MessageCode;

                emailAddressLabel.Text = Runtime.Translations.GetTranslationOfKeyForRequiredLabel(SessionState, StaticValues, "fenladex_msi_your_bus_emailaddr");
            }
            else
            {
                if (string.IsNullOrEmpty(emailAddressTextBox.Text))
                {
                    // An empty optional address is accepted and the Next button is relabelled with
                    // the skip translation.
                    nextButtonText = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_skip");
                    emailAddressValid = true;
                    emailAddressMessageCode = "itgenmsj398";
                }
                else
                {
                    // A typed optional address only needs a valid format, and an invalid one
                    // reports its own message code.
                    emailAddressValid = Runtime.SystemUtility.IsValidEmailAddressFormat(SessionState, emailAddressTextBox.Text);
                    emailAddressMessageCode = "itgenmsj267";
                }

                emailAddressLabel.Text = Runtime.Translations.GetTranslationOfKeyForLabel(SessionState, StaticValues, "fenladex_msi_opt_email_address");
            }

            if (emailAddressValid)
            {
                // Passing null clears any error icon left on the text box by an earlier failed
                // check.
                this.SetError(SessionState, errorProvider1, emailAddressTextBox, null);
            }
            else
            {
                this.SetError(
                    SessionState,
                    errorProvider1,
                    emailAddressTextBox,
                    Runtime.Translations.GetValidationText(
                        SessionState,
                        StaticValues,
                        emailAddressMessageCode,
                        "fenladex_msi_email_business_msg",
                        "fenladex_msi_email_business_hint"));
            }

            isValid &= emailAddressValid;
            // The button text is set on every run, so it switches between the accelerator and skip
            // wording as the field empties or fills.
            nextButton.Text = nextButtonText;

            LogUtility.LogLine(
                SessionState,
                $"Record on email address dialog is valid: {isValid}.",
                "itgenmsj529");

            return isValid;
        }

        /// <summary>
        /// Invoked when the text of the email address changes.
        /// </summary>
        /// <param name="sender">The field for which the action triggered.</param>
        /// <param name="e">Parameters defining further details for the change.</param>
        private void emailAddressTextBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Next is enabled only while the current text passes ValidateFields, so a click on
                // Next normally meets an already valid field.
                nextButton.Enabled = ValidateFields();
            }
            catch (Exception ex)
            {
                LogUtility.LogLine(SessionState, $"Changed text failed on email dialog: {ex}", "itgenmsj502");
            }
        }

        /// <summary>
        /// Invoked when the 'Support' button is triggered.
        /// </summary>
        /// <param name="sender">The action that triggers opening support.</param>
        /// <param name="e">Parameters defining further details for the operation.</param>
        private void supportButton_Click(object sender, EventArgs e)
        {
            try
            {
                LogUtility.LogLine(
                    SessionState,
                    "Button 'Support' on email address dialog.",
                    "itgenmsj427");

                // Opens the support page through the banner loader instance, using settings from
                // StaticValues.
                BannerImageLoader.GetInstance().OpenMsiSupportUrl(SessionState, StaticValues);
            }
            catch (Exception ex)
            {
                LogUtility.LogLine(SessionState, $"Support button failed on email dialog: {ex}", "itgenmsj496");
            }
        }

        /// <summary>
        /// Fires when the user commits a language selection.
        /// </summary>
        /// <param name="sender">The field for which the action triggered.</param>
        /// <param name="e">Parameters defining further details for the selection.</param>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private void languageComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            {
                try
                {
                    string selectedLanguageCode = languageComboBox.SelectedValue as string;

                    // Does nothing when no string code is selected, so StaticValues keeps its
                    // previous language.
                    if (selectedLanguageCode != null)
                    {
                        StaticValues.UserLanguageCode = selectedLanguageCode;

                        // Re-translating resets the button and label texts, including Next, which
                        // keeps the plain next wording until ValidateFields runs again.
                        LoadTranslations();

                        this.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, TitleKey);

                        // The dialog may be hosted inside another control; only a parent Form gets
                        // the translated title, other parents are just logged.
                        var parentForm = Parent as Form;

                        if (parentForm != null)
                        {
                            parentForm.Text = Text;
                        }
                        else
                        {
                            LogUtility.LogLine(
                                SessionState,
                                "Not updating form title since the parent is of type '" + Parent?.GetType().FullName + "'.",
                                "itgenmsj408");
                        }

                        // Rebuilds the list so the new choice moves to the top and all language
                        // names appear in the newly chosen language.
                        SetupBestFittingUserLanguage();
                    }
                }
                catch (Exception ex)
                {
                    LogUtility.LogLine(SessionState, $"Language change failed on email dialog: {ex}", "itgenmsj495");
                }
            }
        }

        /// <summary>
        /// Setup the language combobox.
        /// </summary>
        private void SetupBestFittingUserLanguage()
        {
            // Maps each display language code to the text shown in the combo box; codes must be
            // unique, because Dictionary.Add throws on a repeated key.
            var bindingPerDisplayLcid =
                new Dictionary<string, string>(
                        Draritix.Deploy.Runtime.KnownLanguages.DisplayLanguages
                            .Length);

            string deviceLanguageCode = Runtime.SystemUtility.GetDefaultLanguageCode(SessionState);

            var selectedCountry = Runtime.CountryInfo.All.FirstOrDefault(c => c.IsoCode == StaticValues.CountryIsoCode);
            // A country with one language contributes that language as the third-ranked
            // suggestion.
            string languageCodeForSingleLanguageCountry = selectedCountry.SingleLanguageCode;

            foreach (var (code, text, indirectText) in Draritix.Deploy.Runtime.KnownLanguages.DisplayLanguages.Select(
                         lc =>
                         {
                             // Looks up the translation key for the language; when none is found,
                             // both names fall back to that empty or null key and the code is
                             // shown instead.
                             string r = Runtime.KnownLanguages.GetResourceCode(SessionState, lc);

                             string translatedLanguage;
                             string translationOfTranslatedLanguage;

                             if (!string.IsNullOrEmpty(r) && r != null)
                             {
                                 translatedLanguage = Runtime.Translations.GetTranslationOfKeyOrDefault(SessionState, StaticValues, r, r);
                                 // Second lookup of the same key, with the language code itself
                                 // passed as the extra last argument.
                                 translationOfTranslatedLanguage = Runtime.Translations.GetTranslationOfKeyOrDefault(SessionState, StaticValues, r, r, lc);
                             }
                             else
                             {
                                 translatedLanguage = r;
                                 translationOfTranslatedLanguage = r;
                             }

                             return (lc, translatedLanguage, translationOfTranslatedLanguage);
                         }).OrderBy((lc) =>
                         {
                             // Ranks the current user language 1, the device language 2, the
                             // single-language country's language 3 and all others 999. Example:
                             // user de, device en, country language fr gives de, en, fr first,
                             // then the rest sorted by their translated names.
                             if (lc.Item1 == StaticValues.UserLanguageCode)
                             {
                                 return 1;
                             }

                             if (lc.Item1 == deviceLanguageCode)
                             {
                                 return 2;
                             }

                             if (lc.Item1 == languageCodeForSingleLanguageCountry)
                             {
                                 return 3;
                             }

                             return 999;
                         })
                         .ThenBy(it => it.translatedLanguage)
                         .ThenBy(it => it.translationOfTranslatedLanguage))
            {
                string languageDisplayText;

                // Shows both names when they differ, for example "A (B)"; a single name when they
                // match or the second is empty; the bare code when both names are empty.
                if (text != indirectText && !string.IsNullOrEmpty(indirectText))
                {
                    languageDisplayText = $"{text} ({indirectText})";
                }
                else if (text != null && !string.IsNullOrEmpty(text))
                {
                    languageDisplayText = text;
                }
                else
                {
                    languageDisplayText = code;
                }

                bindingPerDisplayLcid.Add(code, languageDisplayText);
            }

            // Assigning a new BindingSource replaces the whole list; with DisplayMember and
            // ValueMember from Initialize each entry shows its text and yields its code.
            this.languageComboBox.DataSource =
                new BindingSource(bindingPerDisplayLcid, null);
        }

        /// <summary>
        /// Dispose of a component.
        /// </summary>
        /// <param name="disposing">On True dispose internal components.</param>
        protected override void Dispose(bool disposing)
        {
            // Only a managed dispose releases the container and the ErrorProvider it holds; the
            // base call always runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize all components on the email address form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.imgPanel = new Panel();
            this.textPanel = new Panel();
            this.tableLayoutPanel = new TableLayoutPanel();
            this.emailAddressTitleLabel = new Label();
            this.emailAddressLabel = new Label();
            this.emailAddressTextBox = new TextBox();
            this.languageCodeLabel = new Label();
            this.languageComboBox = new ComboBox();
            this.image = new PictureBox();
            this.bottomPanel = new Panel();
            this.bottomBorder = new Panel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.backButton = new Button();
            this.nextButton = new Button();
            this.cancelButton = new Button();
            this.supportButton = new Button();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.imgPanel.SuspendLayout();
            this.textPanel.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(this.image)).BeginInit();
            this.bottomPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            //
            // imgPanel
            //
            this.imgPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.imgPanel.Controls.Add(this.textPanel);
            this.imgPanel.Controls.Add(this.image);
            this.imgPanel.Location = new System.Drawing.Point(0, 0);
            this.imgPanel.Name = "imgPanel";
            this.imgPanel.Size = new Size(494, 312);
            this.imgPanel.TabIndex = 4;
            //
            // textPanel
            //
            this.textPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.textPanel.Controls.Add(this.tableLayoutPanel);
            this.textPanel.Location = new System.Drawing.Point(162, 12);
            this.textPanel.Name = "textPanel";
            this.textPanel.Size = new Size(326, 294);
            this.textPanel.TabIndex = 4;
            //
            // tableLayoutPanel
            //
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.emailAddressTitleLabel, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.emailAddressLabel, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.emailAddressTextBox, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.languageCodeLabel, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.languageComboBox, 0, 4);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel1";
            this.tableLayoutPanel.RowCount = 6;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new Size(326, 294);
            this.tableLayoutPanel.TabIndex = 5;
            //
            // emailAddressTitleLabel
            //
            this.emailAddressTitleLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left
              | AnchorStyles.Right)));
            this.emailAddressTitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.emailAddressTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.emailAddressTitleLabel.Location = new System.Drawing.Point(3, 0);
            this.emailAddressTitleLabel.Name = "emailAddressTitleLabel";
            this.emailAddressTitleLabel.Size = new Size(320, 61);
            this.emailAddressTitleLabel.TabIndex = 0;
            this.emailAddressTitleLabel.Text = "[fenladex_msi_bus_emailaddr]";
            // 
            // emailAddressLabel
            // 
            this.emailAddressLabel.AutoSize = true;
            this.emailAddressLabel.Location = new System.Drawing.Point(0, 103);
            this.emailAddressLabel.Margin = new Padding(0, 3, 0, 1);
            this.emailAddressLabel.Name = "emailAddressLabel";
            this.emailAddressLabel.Size = new Size(157, 13);
            this.emailAddressLabel.TabIndex = 1;
            this.emailAddressLabel.Text = "[fenladex_msi_your_bus_emailaddr]";
            //
            // emailAddressTextBox
            //
            this.emailAddressTextBox.Location = new System.Drawing.Point(3, 120);
            this.emailAddressTextBox.Name = "emailAddressTextBox";
            this.emailAddressTextBox.Margin = new Padding(3, 3, 20, 3);
            this.emailAddressTextBox.Size = new Size(300, 20);
            this.emailAddressTextBox.TabIndex = 2;
            this.emailAddressTextBox.TextChanged += emailAddressTextBox_TextChanged;
            //
            // languageCodeLabel
            //
            this.languageCodeLabel.AutoSize = true;
            this.languageCodeLabel.Location = new System.Drawing.Point(0, 146);
            this.languageCodeLabel.Margin = new Padding(0, 3, 0, 1);
            this.languageCodeLabel.Name = "languageCodeLabel";
            this.languageCodeLabel.Size = new Size(107, 13);
            this.languageCodeLabel.TabIndex = 1;
            this.languageCodeLabel.Text = "[fenladex_msi_language]";
            //
            // languageComboBox
            //
            this.languageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.languageComboBox.FormattingEnabled = true;
            this.errorProvider1.SetIconPadding(this.languageComboBox, 2);
            this.languageComboBox.Location = new System.Drawing.Point(3, 163);
            this.languageComboBox.Name = "languageComboBox";
            this.languageComboBox.Size = new Size(300, 21);
            this.languageComboBox.TabIndex = 3;
            //
            // image
            //
            this.image.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)));
            this.image.BackColor = System.Drawing.Color.White;
            this.image.Location = new System.Drawing.Point(0, 0);
            this.image.Name = "image";
            this.image.Size = new Size(156, 312);
            this.image.SizeMode = PictureBoxSizeMode.StretchImage;
            this.image.TabIndex = 0;
            this.image.TabStop = false;
            //
            // bottomPanel
            //
            this.bottomPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.bottomPanel.BackColor = SystemColors.Control;
            this.bottomPanel.Controls.Add(this.bottomBorder);
            this.bottomPanel.Controls.Add(this.tableLayoutPanel1);
            this.bottomPanel.Location = new System.Drawing.Point(0, 312);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new Size(494, 49);
            this.bottomPanel.TabIndex = 1;
            //
            // bottomBorder
            //
            this.bottomBorder.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.bottomBorder.BorderStyle = BorderStyle.FixedSingle;
            this.bottomBorder.Location = new System.Drawing.Point(0, 0);
            this.bottomBorder.Name = "bottomBorder";
            this.bottomBorder.Size = new Size(494, 1);
            this.bottomBorder.TabIndex = 5;
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 14F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.backButton, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.nextButton, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.cancelButton, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.supportButton, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "bottomButtonPanel";
            this.tableLayoutPanel1.Padding = new Padding(4);
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(494, 49);
            this.tableLayoutPanel1.TabIndex = 6;
            //
            // backButton
            //
            this.backButton.Anchor = ((AnchorStyles)(AnchorStyles.Right));
            this.backButton.AutoSize = true;
            this.backButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.backButton.Location = new System.Drawing.Point(101, 13);
            this.backButton.MinimumSize = new Size(100, 23);
            this.backButton.Name = "backButton";
            this.backButton.Size = new Size(120, 23);
            this.backButton.TabIndex = 0;
            this.backButton.Text = "[fenladex_msi_wixuiback]";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += backButton_Click;
            //
            // nextButton
            //
            this.nextButton.Anchor = ((AnchorStyles)(AnchorStyles.Right));
            this.nextButton.AutoSize = true;
            this.nextButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.nextButton.Location = new System.Drawing.Point(227, 13);
            this.nextButton.MinimumSize = new Size(100, 23);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new Size(116, 23);
            this.nextButton.TabIndex = 0;
            this.nextButton.Text = "[fenladex_msi_wixuinext]";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += nextButton_Click;
            //
            // cancelButton
            //
            this.cancelButton.Anchor = ((AnchorStyles)(AnchorStyles.Right));
            this.cancelButton.AutoSize = true;
            this.cancelButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cancelButton.Location = new System.Drawing.Point(363, 13);
            this.cancelButton.MinimumSize = new Size(100, 23);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(128, 23);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "[fenladex_msi_wixuicancel]";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += cancelButton_Click;
            //
            // supportButton
            //
            this.supportButton.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.supportButton.AutoSize = true;
            this.supportButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.supportButton.Location = new System.Drawing.Point(3, 13);
            this.supportButton.MinimumSize = new Size(100, 23);
            this.supportButton.Name = "supportButton";
            this.supportButton.Size = new Size(100, 23);
            this.supportButton.TabIndex = 1;
            this.supportButton.TabStop = false;
            this.supportButton.Text = "[fenladex_msi_support]";
            this.supportButton.UseVisualStyleBackColor = true;
            this.supportButton.Click += supportButton_Click;
            //
            // errorProvider1
            //
            this.errorProvider1.ContainerControl = this;
            //
            // EmailAddressDialog
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new Size(494, 361);
            this.Controls.Add(this.imgPanel);
            this.Controls.Add(this.bottomPanel);
            this.Name = "EmailAddressDialog";
            this.imgPanel.ResumeLayout(false);
            this.textPanel.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((ISupportInitialize)(this.image)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Builds and saves a settings pane where the user edits their own profile: e-mail address, names,
 * phone numbers, gender, profile URLs, preferred support engineer and two mailing options. On its
 * first call, Activate builds an 18-row table, fills each text box, radio button and check box
 * from the current GlobalUserSettings, and copies the same value into a matching persisted*
 * snapshot field. Save does nothing until Activate has built the controls. After that it compares
 * each control with its snapshot, writes only the values that differ onto the settings object,
 * saves the application settings once if anything changed, and then refreshes the snapshots. The
 * _isInitialised flag is the state that links the two methods. Exceptions in either method are
 * handed to ApplicationErrorHelper and not passed to the caller, and Save returns true on every
 * path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Versioning;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Settings pane for the user's own profile. The controls are built on the first Activate, not
    /// in the constructor. The value of each field at build time, or at the last save, is kept in a persisted* field so
    /// that Save writes only the settings the user actually changed.
    /// </summary>
    public class PersonalInformationConfigurationPane : AdvancedControl, IConfigurationPane, IDocument
    {
        /// <summary>
        /// Activate sets this to true near its end, once every control exists. After that, later
        /// Activate calls return at once, so edits not yet saved survive a tab switch. Until then,
        /// Save returns early, because the control fields are still null. If Activate throws before
        /// setting it, the flag stays false and the next Activate builds the pane again from the
        /// start.
        /// </summary>
        private bool _isInitialised;

        /// <summary>
        /// The three gender flags mirror the radio buttons as they were at load or at the last
        /// save. Activate sets at most one of them to true; the others keep their default false.
        /// Save compares all three against the buttons to detect a change.
        /// </summary>
        private bool persistedGenderMale;
        private bool persistedGenderFemale;
        private bool persistedGenderUnspecified;
        /// <summary>
        /// The persisted* strings hold the values read from the settings when the pane was built,
        /// or written at the last save. They are assigned in Activate and refreshed after each
        /// save, so Save compares against the values last loaded or written.
        /// </summary>
        private string persistedFirstName;
        private string persistedLastName;
        private string persistedEmailAddress;
        private string persistedJobTitle;
        private string persistedPhoneMobile;
        private string persistedSkype;
        private string persistedPhoneWork;
        private string persistedUrlLinkedIn;
        private string persistedUrlXing;
        private string persistedUrlFacebook;
        private string persistedUrlTwitter;
        private string persistedUrlWebsite;
        private string persistedUrlBlog;
        private string persistedUrlRss;
        private string persistedPreferedSupportEngineer;
        /// <summary>
        /// Unlike the text snapshots, the two check box snapshots can never hold null. Activate
        /// fills them with the stored flag, or with true when the stored value is null.
        /// </summary>
        private bool persistedSendNews;
        private bool persistedSendSupportMessages;

        /// <summary>
        /// Holds the three gender radio buttons. Because they share this one parent, checking one
        /// button unchecks the other two.
        /// </summary>
        private FlowLayoutPanel genderPane;
        private RadioButton rbtnGenderMale;
        private RadioButton rbtnGenderFemale;
        private RadioButton rbtnGenderUnspecified;
        /// <summary>
        /// Lowercases letters as they are typed. Save runs its text through
        /// EmailUtility.GetCleanedEmailAddress before comparing or storing it.
        /// </summary>
        private TextBox txtEmail;
        private TextBox txtFirstName;
        private TextBox txtLastName;
        private TextBox txtJobTitle;
        private TextBox txtPhoneMobile;
        private TextBox txtSkype;
        private TextBox txtPhoneWork;
        private TextBox txtUrlLinkedIn;
        private TextBox txtXing;
        private TextBox txtUrlFacebook;
        private TextBox txtUrlTwitter;
        private TextBox txtUrlWebsite;
        private TextBox txtUrlBlog;
        private TextBox txtUrlRss;
        private TextBox txtPreferedSupportEngineer;
        /// <summary>
        /// Activate may hide the two check boxes from users without the matching privilege. They
        /// still exist, and Save still compares them.
        /// </summary>
        private CheckBox chkBoxSendNews;
        private CheckBox chkBoxSendSupportMessages;

        /// <summary>
        /// Nothing is built here. The first call to Activate creates the controls and fills the
        /// snapshots.
        /// </summary>
        public PersonalInformationConfigurationPane()
        {
        }

        /// <summary>
        /// Manager.
        /// </summary>
        public IDocumentManager DocumentManager { get; private set; }

        #region IDocument Members

        /// <summary>
        /// Tests if initializes <see cref="DocumentManager" />=<c>null</c>  during serialization.
        /// </summary>
        /// <returns><c>false</c>.</returns>
        /// <remarks>
        /// Should be here because of illegal cross-thread call.
        /// </remarks>
        public bool ShouldSerializeDocumentManager() {
            // The ShouldSerialize prefix follows the WinForms designer convention. Returning false
            // keeps DocumentManager out of designer serialization.
            return false;
        }

        /// <summary>
        /// Title for the tab group.
        /// </summary>
        public string Title => DataContext.Current.Translations.fenladex_personal_information;

        /// <summary>
        /// Image for the tab.
        /// </summary>
        public Image ImageSmall => Draritix.Producer.Windows.Forms.Properties.Resources.user_16;

        /// <summary>
        /// Save this document, invoked by clicking the menu item "Save" or hitting Ctrl + S
        /// </summary>
        /// <returns>
        /// Returns whether the save has succeeded.
        /// </returns>
        [SupportedOSPlatform("windows10.0")]
        public bool Save()
        {
            // The catch below hands every exception from this body to ApplicationErrorHelper, so a
            // failure never reaches the caller as an exception.
            try
            {
                // Before Activate has built the pane, the text box, radio button and check box
                // fields are still null. Returning here avoids reading them and leaves the stored
                // settings unchanged.
                if (!_isInitialised)
                {
                    return true;
                }

                // Changed values are set as properties on this settings object. They are only
                // persisted by the single SaveApplicationSettings call further down.
                GlobalUserSettings persistedUserSettings = GlobalUserSettings.GetCurrent(ownerClass, executionOptionsClass);

                // Without a settings object there is nothing to write to. The pane logs a warning,
                // keeps its snapshots as they are, and still reports success.
                if (persistedUserSettings == null)
                {
                    DraritixTrace.WriteLine(
                        ownerClass
                        , executionOptionsClass
                        , "Could not save provided information, because User Settings were not initialised."
                        , "itgenpie005"
                        , logLevel: LoggingLevel.Warning);

                    return true;
                }

                // The cleaned address is used three times: in the comparison below, for the three
                // stored properties, and after a save as the new snapshot. The snapshot that
                // Activate took is the stored value as read, without this cleaning.
                string emailAddress = EmailUtility.GetCleanedEmailAddress(ownerClass, executionOptionsClass, txtEmail.Text);

                // Starts false and is set by every branch below that finds a difference. Nothing
                // resets it, so one changed field is enough to trigger the single save at the end.
                bool changed = false;

                // The one address box feeds three settings. The general address and the addresses
                // for news and for support messages all receive the same cleaned value.
                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, emailAddress, persistedEmailAddress))
                {
                    changed = true;
                    persistedUserSettings.PersonEmailAddress = emailAddress;
                    persistedUserSettings.PersonEmailAddressNews = emailAddress;
                    persistedUserSettings.PersonEmailAddressSupportMessages = emailAddress;
                }

                // A difference in any of the three buttons counts as a change. Example: a stored
                // "M" gives a male snapshot of true. If the user picks female, the male button is
                // now false, which differs from the snapshot, so this branch runs and writes the
                // female code.
                if (rbtnGenderMale.Checked != persistedGenderMale || rbtnGenderFemale.Checked != persistedGenderFemale || rbtnGenderUnspecified.Checked != persistedGenderUnspecified)
                {
                    changed = true;

                    // Each code is the PersonGender member name produced by string interpolation.
                    // Activate compares against the same form when it loads the value.
                    if (rbtnGenderMale.Checked)
                    {
                        persistedUserSettings.PersonGender = $"{PersonGender.M}";
                    }
                    else if (rbtnGenderFemale.Checked)
                    {
                        persistedUserSettings.PersonGender = $"{PersonGender.F}";
                    }
                    else if (rbtnGenderUnspecified.Checked)
                    {
                        persistedUserSettings.PersonGender = $"{PersonGender.X}";
                    }
                    else
                    {
                        // Reached only when no button is checked. Unspecified is the fallback,
                        // which matches what Activate does with a missing or unknown code.
                        persistedUserSettings.PersonGender = $"{PersonGender.X}";
                    }
                }

                // Each text field is written only when it differs from its snapshot.
                // Untouched fields are left as they are in the stored settings.
                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtFirstName.Text, persistedFirstName))
                {
                    changed = true;
                    // Text fields are stored exactly as typed. Unlike the e-mail address, they get
                    // no cleaning.
                    persistedUserSettings.PersonFirstName = txtFirstName.Text;
                }

                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtLastName.Text, persistedLastName))
                {
                    changed = true;
                    persistedUserSettings.PersonLastName = txtLastName.Text;
                }

                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtJobTitle.Text, persistedJobTitle))
                {
                    changed = true;
                    persistedUserSettings.PersonJobTitle = txtJobTitle.Text;
                }

                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtPhoneMobile.Text, persistedPhoneMobile))
                {
                    changed = true;
                    persistedUserSettings.PersonPhoneMobileNumber = txtPhoneMobile.Text;
                }

                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtSkype.Text, persistedSkype))
                {
                    changed = true;
                    persistedUserSettings.PersonPhoneSkype = txtSkype.Text;
                }

                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtPhoneWork.Text, persistedPhoneWork))
                {
                    changed = true;
                    persistedUserSettings.PersonPhoneWorkNumber = txtPhoneWork.Text;
                }

                // The URL boxes are compared and stored as plain text. Nothing in this method
                // checks the form of the URL.
                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtUrlLinkedIn.Text, persistedUrlLinkedIn))
                {
                    changed = true;
                    persistedUserSettings.PersonUrlLinkedIn = txtUrlLinkedIn.Text;
                }

                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtXing.Text, persistedUrlXing))
                {
                    changed = true;
                    persistedUserSettings.PersonUrlXing = txtXing.Text;
                }

                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtUrlFacebook.Text, persistedUrlFacebook))
                {
                    changed = true;
                    persistedUserSettings.PersonUrlFacebook = txtUrlFacebook.Text;
                }

                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtUrlTwitter.Text, persistedUrlTwitter))
                {
                    changed = true;
                    persistedUserSettings.PersonUrlTwitter = txtUrlTwitter.Text;
                }

                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtUrlWebsite.Text, persistedUrlWebsite))
                {
                    changed = true;
                    persistedUserSettings.PersonUrlWebsite = txtUrlWebsite.Text;
                }

                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtUrlBlog.Text, persistedUrlBlog))
                {
                    changed = true;
                    persistedUserSettings.PersonUrlBlog = txtUrlBlog.Text;
                }

                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtUrlRss.Text, persistedUrlRss))
                {
                    changed = true;
                    persistedUserSettings.PersonUrlRss = txtUrlRss.Text;
                }

                if (!DataUtility.AreEqual(ownerClass, executionOptionsClass, txtPreferedSupportEngineer.Text, persistedPreferedSupportEngineer))
                {
                    changed = true;
                    persistedUserSettings.PreferredSupportEngineer = txtPreferedSupportEngineer.Text;
                }

                // Check boxes are compared directly as booleans. Example: with a stored null, the
                // snapshot is true. An untouched, still checked box therefore writes nothing, and
                // the stored value stays null.
                if (chkBoxSendNews.Checked != persistedSendNews)
                {
                    changed = true;
                    persistedUserSettings.PersonSendNews = chkBoxSendNews.Checked;
                }

                // Uses the same direct comparison as the news box. The check runs whether or not
                // Activate made the box visible.
                if (chkBoxSendSupportMessages.Checked != persistedSendSupportMessages)
                {
                    changed = true;
                    persistedUserSettings.PersonSendSupportMessages = chkBoxSendSupportMessages.Checked;
                }

                // The changed flag gathers the results of all the comparisons. This keeps the
                // application settings from being saved when nothing differs from what was last loaded or saved.
                if (changed)
                {
                    // One call persists every property set above, so editing several fields still
                    // costs only one save.
                    UtilityBase.Current.SaveApplicationSettings(ownerClass, executionOptionsClass, false);

                    // The snapshots are refreshed only after SaveApplicationSettings returns. If
                    // that call throws, control jumps to the catch and the old snapshots remain.
                    // The next Save then sees the same differences and writes them again.
                    persistedEmailAddress = emailAddress;
                    // All three gender flags are copied together, so the next gender comparison
                    // starts from the buttons as they were saved.
                    persistedGenderMale = rbtnGenderMale.Checked;
                    persistedGenderFemale = rbtnGenderFemale.Checked;
                    persistedGenderUnspecified = rbtnGenderUnspecified.Checked;
                    persistedFirstName = txtFirstName.Text;
                    persistedLastName = txtLastName.Text;
                    persistedJobTitle = txtJobTitle.Text;
                    persistedPhoneMobile = txtPhoneMobile.Text;
                    persistedSkype = txtSkype.Text;
                    persistedPhoneWork = txtPhoneWork.Text;
                    persistedUrlLinkedIn = txtUrlLinkedIn.Text;
                    persistedUrlXing = txtXing.Text;
                    persistedUrlFacebook = txtUrlFacebook.Text;
                    persistedUrlTwitter = txtUrlTwitter.Text;
                    persistedUrlWebsite = txtUrlWebsite.Text;
                    persistedUrlBlog = txtUrlBlog.Text;
                    persistedUrlRss = txtUrlRss.Text;
                    persistedPreferedSupportEngineer = txtPreferedSupportEngineer.Text;
                    persistedSendNews = chkBoxSendNews.Checked;
                    persistedSendSupportMessages = chkBoxSendSupportMessages.Checked;
                }
                else
                {
                    // Logged at Info level under its own code, separate from the warning code used
                    // when the settings object is missing.
                    DraritixTrace.WriteLine(
                        ownerClass
                        , executionOptionsClass
                        , "Skipping save because the personal information fields have not been changed."
                        , "itgenpie004"
                        , logLevel: LoggingLevel.Info);
                }
            }
            catch (Exception ex)
            {
                // After the handler runs, execution falls through to the return below.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
            
            // Save reports success on every path: both early exits, a skipped save, and a handled
            // exception. A caller therefore cannot tell from the result whether anything was
            // written.
            return true;
        }

        /// <summary>
        /// Cancels editing on this content.
        /// </summary>
        public void Discard() {
        }

        /// <summary>
        /// Activate this content, invoked when a content is shown by the user, either by switching tab or by showing a collapsed content
        /// </summary>
        [SupportedOSPlatform("windows10.0")]
        public void Activate()
        {
            // As in Save, every exception here, including the collected gender exception thrown at
            // the end, ends in the catch at the bottom.
            try
            {
                // The pane is built only once. Later activations keep the existing controls and
                // whatever the user has typed since.
                if (_isInitialised)
                {
                    return;
                }

                // Problems found while loading the gender are collected here instead of thrown at
                // once. This way the rest of the pane is still built before they are reported.
                List<Exception> exceptions = new List<Exception>();

                // Empties the pane before building, so the table added at the end is the only
                // control it holds.
                Controls.Clear();

                // The table fills the pane and scrolls when its rows are taller than the space
                // available.
                TableLayoutPanel tableLayoutPaneMain = new TableLayoutPanel();
                tableLayoutPaneMain.AutoScroll = true;
                tableLayoutPaneMain.AutoSize = true;
                tableLayoutPaneMain.Padding = new Padding(0, 8, 0, 8);
                tableLayoutPaneMain.Dock = DockStyle.Fill;

                // The label column is fixed at 175 pixels and the information column at 30. The
                // middle column takes all remaining width, so only the inputs stretch when the
                // pane is resized.
                tableLayoutPaneMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 175F)); // Label
                tableLayoutPaneMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F)); // TextBox and RadioButton
                tableLayoutPaneMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F)); // Information

                // This Label is created only to borrow its default font. The bold copy is applied
                // to the e-mail, first name, last name and business phone labels; every other
                // label keeps the default font.
                Label defaultLabel = new Label();
                Font defaultLabelFont = new Font(defaultLabel.Font, FontStyle.Bold);

                // Row index shared by all sections. Each section places its label, input and
                // information button in columns 0, 1 and 2 of row i, then increments it. The 18
                // rows run from e-mail at 0 to RSS at 17, in the order written below.
                int i = 0;

                #region E-mail address

                // Each row gets its own AutoSize style, so its height follows the tallest control
                // placed in it.
                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelEmail = new Label();
                labelEmail.Margin = WindowsUIHelper.Padding3Around;
                labelEmail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelEmail.Text = DataContext.Current.Translations.fenladex_email;
                labelEmail.Font = defaultLabelFont;
                tableLayoutPaneMain.Controls.Add(labelEmail, 0, i);

                // This one settings object supplies every initial value below, and the gender
                // branches write back to it.
                GlobalUserSettings userSettings = GlobalUserSettings.GetCurrent(ownerClass, executionOptionsClass);

                txtEmail = new TextBox();
                txtEmail.CharacterCasing = CharacterCasing.Lower;
                txtEmail.Dock = DockStyle.Fill;
                // The snapshot takes the stored address directly, without the cleaning that Save
                // applies to the box text.
                persistedEmailAddress = userSettings.PersonEmailAddress;
                txtEmail.Text = userSettings.PersonEmailAddress;
                // Limits what the user can type to 240 characters. Every text box in the pane gets
                // the same limit.
                txtEmail.MaxLength = 240;

                tableLayoutPaneMain.Controls.Add(txtEmail, 1, i);

                // Anchor None centres the button in its 30-pixel cell.
                InformationButton emailAddressInformationButton = new InformationButton();
                emailAddressInformationButton.Anchor = AnchorStyles.None;
                // The e-mail row shows the same information text as the two mailing check boxes
                // further down.
                emailAddressInformationButton.InfoText = DataContext.Current.Translations.fenladex_stay_informed_at_most_one;
                tableLayoutPaneMain.Controls.Add(emailAddressInformationButton, 2, i);

                i++;

                #endregion

                #region First name

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelFirstName = new Label();
                labelFirstName.Margin = WindowsUIHelper.Padding3Around;
                labelFirstName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelFirstName.Text = DataContext.Current.Translations.fenladex_stay_informed_first_name;
                labelFirstName.Font = defaultLabelFont;
                tableLayoutPaneMain.Controls.Add(labelFirstName, 0, i);

                txtFirstName = new TextBox();
                txtFirstName.Dock = DockStyle.Fill;
                // In the chained assignment, the snapshot receives the settings value itself, not
                // the text read back from the box. A null stored value therefore leaves the
                // snapshot null while the box shows empty text, and DataUtility.AreEqual decides
                // how the two compare in Save.
                persistedFirstName = txtFirstName.Text = userSettings.PersonFirstName;
                txtFirstName.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtFirstName, 1, i);

                InformationButton firstNameInformationButton = new InformationButton();
                firstNameInformationButton.Anchor = AnchorStyles.None;
                // FormatSafe fills one shared template with the lowercased field label. The last
                // name and gender rows reuse the same template with their own labels.
                firstNameInformationButton.InfoText = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_personal_information_addressing_you_correctly, DataContext.Current.Translations.fenladex_stay_informed_first_name.ToLower());
                tableLayoutPaneMain.Controls.Add(firstNameInformationButton, 2, i);

                i++;

                #endregion

                #region Last name

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelLastName = new Label();
                labelLastName.Margin = WindowsUIHelper.Padding3Around;
                labelLastName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelLastName.Text = DataContext.Current.Translations.fenladex_stay_informed_last_name;
                labelLastName.Font = defaultLabelFont;
                tableLayoutPaneMain.Controls.Add(labelLastName, 0, i);

                txtLastName = new TextBox();
                txtLastName.Dock = DockStyle.Fill;
                persistedLastName = txtLastName.Text = userSettings.PersonLastName;
                txtLastName.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtLastName, 1, i);

                InformationButton lastNameInformationButton = new InformationButton();
                // From this row on, information buttons are anchored to the top of their cell. The
                // e-mail and first name buttons are centred instead.
                lastNameInformationButton.Anchor = AnchorStyles.Top;
                lastNameInformationButton.InfoText = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_personal_information_addressing_you_correctly, DataContext.Current.Translations.fenladex_stay_informed_last_name.ToLower());
                tableLayoutPaneMain.Controls.Add(lastNameInformationButton, 2, i);

                i++;

                #endregion

                #region Business phone

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelPhoneWork = new Label();
                labelPhoneWork.Margin = WindowsUIHelper.Padding3Around;
                labelPhoneWork.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelPhoneWork.Text = DataContext.Current.Translations.fenladex_eol_business_phone;
                labelPhoneWork.Font = defaultLabelFont;
                tableLayoutPaneMain.Controls.Add(labelPhoneWork, 0, i);

                txtPhoneWork = new TextBox();
                txtPhoneWork.Dock = DockStyle.Fill;
                // Follows the same loading pattern as the name fields: one statement puts the
                // stored value into both the box and its snapshot.
                persistedPhoneWork = txtPhoneWork.Text = userSettings.PersonPhoneWorkNumber;
                txtPhoneWork.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtPhoneWork, 1, i);

                InformationButton phoneWorkInformationButton = new InformationButton();
                phoneWorkInformationButton.Anchor = AnchorStyles.Top;
                // The business phone, job title, mobile, Skype, website, blog and RSS rows each
                // use a fixed description text rather than a template.
                phoneWorkInformationButton.InfoText = DataContext.Current.Translations.fenladex_personal_information_business_phone_desc;
                tableLayoutPaneMain.Controls.Add(phoneWorkInformationButton, 2, i);

                i++;

                #endregion

                #region Gender

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelGender = new Label();
                labelGender.Margin = WindowsUIHelper.Padding3Around;
                labelGender.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // Unlike the four rows above, this label and all later ones are not given the bold
                // font.
                labelGender.Text = DataContext.Current.Translations.fenladex_stay_informed_gender;
                tableLayoutPaneMain.Controls.Add(labelGender, 0, i);

                // The flow panel fills the middle cell and sizes itself to the three buttons it
                // holds.
                genderPane = new FlowLayoutPanel();
                genderPane.Dock = DockStyle.Fill;
                genderPane.AutoSize = true;

                rbtnGenderMale = new RadioButton();
                rbtnGenderMale.Text = DataContext.Current.Translations.fenladex_stay_informed_male;
                rbtnGenderMale.AutoSize = true;
                rbtnGenderMale.Name = "genderRadioButtonMale";

                rbtnGenderFemale = new RadioButton();
                rbtnGenderFemale.Text = DataContext.Current.Translations.fenladex_stay_informed_female;
                rbtnGenderFemale.Top = 25;
                rbtnGenderFemale.AutoSize = true;
                rbtnGenderFemale.Name = "genderRadioButtonFemale";

                rbtnGenderUnspecified = new RadioButton();
                rbtnGenderUnspecified.Text = DataContext.Current.Translations.fenladex_stay_informed_unspecified;
                rbtnGenderUnspecified.Top = 50;
                rbtnGenderUnspecified.AutoSize = true;
                rbtnGenderUnspecified.Name = "genderRadioButtonUnspecified";

                // The stored text is matched, case-sensitively, against the PersonGender member
                // names in the same interpolated form that Save writes.
                string genderAsString = userSettings.PersonGender;
                
                if (genderAsString == $"{PersonGender.M}")
                {
                    // Sets both the button and its snapshot; the other two snapshots keep their
                    // default false. Save therefore sees no change until the user picks another
                    // button.
                    persistedGenderMale = rbtnGenderMale.Checked = true;
                }
                else if (genderAsString == $"{PersonGender.F}")
                {
                    persistedGenderFemale = rbtnGenderFemale.Checked = true;
                }
                else if (genderAsString == $"{PersonGender.X}")
                {
                    persistedGenderUnspecified = rbtnGenderUnspecified.Checked = true;
                }
                else if (string.IsNullOrEmpty(genderAsString))
                {
                    // A null or empty code is replaced by the unspecified code and saved at once
                    // through userSettings.Save, independently of the pane's own Save. Because the
                    // button and its snapshot now agree, a later Save does not write gender again
                    // unless the user changes it.
                    persistedGenderUnspecified = rbtnGenderUnspecified.Checked = true;
                    userSettings.PersonGender = $"{PersonGender.X}";
                    userSettings.Save(ownerClass, executionOptionsClass);

                    // The exception is only recorded here. It is thrown after the whole pane has
                    // been built.
                    exceptions.Add(
                        new DraritixSystemException(
                            ownerClass
                            , executionOptionsClass
                            , "itgenpie003"
                            , $"Missing gender."));
                }
                else
                {
                    // Any code that does not match the three names exactly, for example a
                    // lowercase "m", is handled the same way as a missing one. The recorded
                    // message carries the rejected code.
                    persistedGenderUnspecified = rbtnGenderUnspecified.Checked = true;
                    userSettings.PersonGender = $"{PersonGender.X}";
                    userSettings.Save(ownerClass, executionOptionsClass);

                    exceptions.Add(
                        new DraritixSystemException(
                            ownerClass
                            , executionOptionsClass
                            , "itgenpie002"
                            , $"Unsupported gender with code '{genderAsString}'."));
                }

                // The buttons are added after their checked state is set. Sharing this parent
                // makes them one group in which only one can be checked.
                genderPane.Controls.Add(rbtnGenderMale);
                genderPane.Controls.Add(rbtnGenderFemale);
                genderPane.Controls.Add(rbtnGenderUnspecified);

                // The flow panel, not the individual buttons, occupies the middle cell of the
                // gender row.
                tableLayoutPaneMain.Controls.Add(genderPane, 1, i);

                InformationButton genderInformationButton = new InformationButton();
                genderInformationButton.Anchor = AnchorStyles.Top;
                genderInformationButton.InfoText = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_personal_information_addressing_you_correctly, DataContext.Current.Translations.fenladex_stay_informed_gender.ToLower());
                tableLayoutPaneMain.Controls.Add(genderInformationButton, 2, i);

                i++;

                #endregion

                #region Prefered support engineer

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelPreferedSupportEngineer = new Label();
                labelPreferedSupportEngineer.Margin = WindowsUIHelper.Padding3Around;
                labelPreferedSupportEngineer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelPreferedSupportEngineer.Text = DataContext.Current.Translations.fenladex_preferred_support_engineer;
                tableLayoutPaneMain.Controls.Add(labelPreferedSupportEngineer, 0, i);

                txtPreferedSupportEngineer = new TextBox();
                txtPreferedSupportEngineer.Dock = DockStyle.Fill;
                // Uses the same chained assignment, so the snapshot holds the stored value itself.
                persistedPreferedSupportEngineer = txtPreferedSupportEngineer.Text = userSettings.PreferredSupportEngineer;
                txtPreferedSupportEngineer.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtPreferedSupportEngineer, 1, i);

                InformationButton preferedSupportEngineerInformationButton = new InformationButton();
                preferedSupportEngineerInformationButton.Anchor = AnchorStyles.Top;
                preferedSupportEngineerInformationButton.InfoText = DataContext.Current.Translations.fenladex_preferred_support_engineer_description;
                tableLayoutPaneMain.Controls.Add(preferedSupportEngineerInformationButton, 2, i);

                i++;

                #endregion

                #region Send news

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelSendNews = new Label();
                labelSendNews.Margin = WindowsUIHelper.Padding3Around;
                labelSendNews.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelSendNews.Text = DataContext.Current.Translations.fenladex_receive_news;
                // The label, check box and information button in this row each call
                // IsUserPrivileged with the same key. For a user without it, all three are hidden,
                // but the row and the check box value remain.
                labelSendNews.Visible = UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_enable_receive_general_news");
                tableLayoutPaneMain.Controls.Add(labelSendNews, 0, i);

                chkBoxSendNews = new CheckBox();
                chkBoxSendNews.AutoSize = true;
                // The check box has its own caption in addition to the label in the first column.
                chkBoxSendNews.Text = DataContext.Current.Translations.fenladex_personal_information_receive_news;
                chkBoxSendNews.Visible = UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_enable_receive_general_news");
                // A null stored flag becomes true for both the box and its snapshot. Example:
                // PersonSendNews is null, so the box shows checked. Leaving it checked writes
                // nothing. Unchecking it makes false differ from the true snapshot, so Save stores
                // false.
                persistedSendNews = chkBoxSendNews.Checked = userSettings.PersonSendNews ?? true;
                tableLayoutPaneMain.Controls.Add(chkBoxSendNews, 1, i);

                InformationButton sendNewsInformationButton = new InformationButton();
                sendNewsInformationButton.Anchor = AnchorStyles.Top;
                sendNewsInformationButton.InfoText = DataContext.Current.Translations.fenladex_stay_informed_at_most_one;
                sendNewsInformationButton.Visible = UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_enable_receive_general_news");
                tableLayoutPaneMain.Controls.Add(sendNewsInformationButton, 2, i);

                i++;

                #endregion

                #region Send support messages

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelSendSupportMessages = new Label();
                labelSendSupportMessages.Margin = WindowsUIHelper.Padding3Around;
                labelSendSupportMessages.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelSendSupportMessages.Text = DataContext.Current.Translations.fenladex_receive_support_messages;
                // This row uses a second privilege key, so the two mailing rows can be shown or
                // hidden independently.
                labelSendSupportMessages.Visible = UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_enable_receive_support_news");
                tableLayoutPaneMain.Controls.Add(labelSendSupportMessages, 0, i);

                chkBoxSendSupportMessages = new CheckBox();
                chkBoxSendSupportMessages.AutoSize = true;
                chkBoxSendSupportMessages.Text = DataContext.Current.Translations.fenladex_personal_information_receive_support_messages;
                // Adds 8 pixels of padding below the check box's content, inside the control.
                chkBoxSendSupportMessages.Padding = new Padding(0, 0, 0, 8);
                chkBoxSendSupportMessages.Visible = UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_enable_receive_support_news");
                // Applies the same null-to-true default as the news check box, with the same
                // effect on Save.
                persistedSendSupportMessages = chkBoxSendSupportMessages.Checked = userSettings.PersonSendSupportMessages ?? true;
                tableLayoutPaneMain.Controls.Add(chkBoxSendSupportMessages, 1, i);

                InformationButton sendSupportMessagesInformationButton = new InformationButton();
                sendSupportMessagesInformationButton.Anchor = AnchorStyles.Top;
                sendSupportMessagesInformationButton.InfoText = DataContext.Current.Translations.fenladex_stay_informed_at_most_one;
                sendSupportMessagesInformationButton.Visible = UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_enable_receive_support_news");
                tableLayoutPaneMain.Controls.Add(sendSupportMessagesInformationButton, 2, i);

                i++;

                #endregion

                #region Job title

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelJobTitle = new Label();
                labelJobTitle.Margin = WindowsUIHelper.Padding3Around;
                labelJobTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelJobTitle.Text = DataContext.Current.Translations.fenladex_eol_job_title;
                tableLayoutPaneMain.Controls.Add(labelJobTitle, 0, i);

                txtJobTitle = new TextBox();
                txtJobTitle.Dock = DockStyle.Fill;
                persistedJobTitle = txtJobTitle.Text = userSettings.PersonJobTitle;
                txtJobTitle.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtJobTitle, 1, i);

                InformationButton jobTitleInformationButton = new InformationButton();
                jobTitleInformationButton.Anchor = AnchorStyles.Top;
                jobTitleInformationButton.InfoText = DataContext.Current.Translations.fenladex_personal_information_job_title_desc;
                tableLayoutPaneMain.Controls.Add(jobTitleInformationButton, 2, i);

                i++;

                #endregion

                #region Mobile

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelPhoneMobile = new Label();
                labelPhoneMobile.Margin = WindowsUIHelper.Padding3Around;
                labelPhoneMobile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelPhoneMobile.Text = DataContext.Current.Translations.fenladex_eol_mobile;
                tableLayoutPaneMain.Controls.Add(labelPhoneMobile, 0, i);

                txtPhoneMobile = new TextBox();
                txtPhoneMobile.Dock = DockStyle.Fill;
                persistedPhoneMobile = txtPhoneMobile.Text = userSettings.PersonPhoneMobileNumber;
                txtPhoneMobile.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtPhoneMobile, 1, i);

                InformationButton phoneMobileInformationButton = new InformationButton();
                phoneMobileInformationButton.Anchor = AnchorStyles.Top;
                phoneMobileInformationButton.InfoText = DataContext.Current.Translations.fenladex_personal_information_mobile_desc;
                tableLayoutPaneMain.Controls.Add(phoneMobileInformationButton, 2, i);

                i++;

                #endregion

                #region SkpeType

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelSkype = new Label();
                labelSkype.Margin = WindowsUIHelper.Padding3Around;
                labelSkype.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelSkype.Text = DataContext.Current.Translations.fenladex_skype;
                tableLayoutPaneMain.Controls.Add(labelSkype, 0, i);

                txtSkype = new TextBox();
                txtSkype.Dock = DockStyle.Fill;
                persistedSkype = txtSkype.Text = userSettings.PersonPhoneSkype;
                txtSkype.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtSkype, 1, i);

                InformationButton skypeInformationButton = new InformationButton();
                skypeInformationButton.Anchor = AnchorStyles.Top;
                skypeInformationButton.InfoText = DataContext.Current.Translations.fenladex_personal_information_skype_desc;
                tableLayoutPaneMain.Controls.Add(skypeInformationButton, 2, i);

                i++;

                #endregion

                #region LinkedIn

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelLinkedIn = new Label();
                labelLinkedIn.Margin = WindowsUIHelper.Padding3Around;
                labelLinkedIn.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // The label joins the platform name and the translated URL word with a single
                // space.
                labelLinkedIn.Text = StringifyFormat.FormatSafe("{0} {1}", DataContext.Current.Translations.fenladex_linkedin, DataContext.Current.Translations.fenladex_url);
                tableLayoutPaneMain.Controls.Add(labelLinkedIn, 0, i);

                txtUrlLinkedIn = new TextBox();
                txtUrlLinkedIn.Dock = DockStyle.Fill;
                persistedUrlLinkedIn = txtUrlLinkedIn.Text = userSettings.PersonUrlLinkedIn;
                txtUrlLinkedIn.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtUrlLinkedIn, 1, i);

                InformationButton linkedInInformationButton = new InformationButton();
                linkedInInformationButton.Anchor = AnchorStyles.Top;
                // The information text fills the shared profile-URL template with the platform
                // name. The Xing, Facebook and Twitter rows do the same with their own names.
                linkedInInformationButton.InfoText = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_personal_information_url_of_profile, DataContext.Current.Translations.fenladex_linkedin);
                tableLayoutPaneMain.Controls.Add(linkedInInformationButton, 2, i);

                i++;

                #endregion

                #region Xing

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelUrlXing = new Label();
                labelUrlXing.Margin = WindowsUIHelper.Padding3Around;
                labelUrlXing.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelUrlXing.Text = StringifyFormat.FormatSafe("{0} {1}", DataContext.Current.Translations.fenladex_xing, DataContext.Current.Translations.fenladex_url);
                tableLayoutPaneMain.Controls.Add(labelUrlXing, 0, i);

                txtXing = new TextBox();
                txtXing.Dock = DockStyle.Fill;
                persistedUrlXing = txtXing.Text = userSettings.PersonUrlXing;
                txtXing.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtXing, 1, i);

                InformationButton xingInformationButton = new InformationButton();
                xingInformationButton.Anchor = AnchorStyles.Top;
                xingInformationButton.InfoText = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_personal_information_url_of_profile, DataContext.Current.Translations.fenladex_xing);
                tableLayoutPaneMain.Controls.Add(xingInformationButton, 2, i);

                i++;

                #endregion

                #region Facebook

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelFacebook = new Label();
                labelFacebook.Margin = WindowsUIHelper.Padding3Around;
                labelFacebook.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelFacebook.Text = StringifyFormat.FormatSafe("{0} {1}", DataContext.Current.Translations.fenladex_facebook, DataContext.Current.Translations.fenladex_url);
                tableLayoutPaneMain.Controls.Add(labelFacebook, 0, i);

                txtUrlFacebook = new TextBox();
                txtUrlFacebook.Dock = DockStyle.Fill;
                persistedUrlFacebook = txtUrlFacebook.Text = userSettings.PersonUrlFacebook;
                txtUrlFacebook.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtUrlFacebook, 1, i);

                InformationButton facebookInformationButton = new InformationButton();
                facebookInformationButton.Anchor = AnchorStyles.Top;
                facebookInformationButton.InfoText = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_personal_information_url_of_profile, DataContext.Current.Translations.fenladex_facebook);
                tableLayoutPaneMain.Controls.Add(facebookInformationButton, 2, i);

                i++;

                #endregion

                #region Twitter

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelTwitter = new Label();
                labelTwitter.Margin = WindowsUIHelper.Padding3Around;
                labelTwitter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelTwitter.Text = StringifyFormat.FormatSafe("{0} {1}", DataContext.Current.Translations.fenladex_twitter, DataContext.Current.Translations.fenladex_url);
                tableLayoutPaneMain.Controls.Add(labelTwitter, 0, i);

                txtUrlTwitter = new TextBox();
                txtUrlTwitter.Dock = DockStyle.Fill;
                persistedUrlTwitter = txtUrlTwitter.Text = userSettings.PersonUrlTwitter;
                txtUrlTwitter.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtUrlTwitter, 1, i);

                InformationButton twitterInformationButton = new InformationButton();
                twitterInformationButton.Anchor = AnchorStyles.Top;
                twitterInformationButton.InfoText = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_personal_information_url_of_profile, DataContext.Current.Translations.fenladex_twitter);
                tableLayoutPaneMain.Controls.Add(twitterInformationButton, 2, i);

                i++;

                #endregion

                #region Website

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelWebsite = new Label();
                labelWebsite.Margin = WindowsUIHelper.Padding3Around;
                labelWebsite.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // The website, blog and RSS labels use the same "{0} {1}" join. Their information
                // texts, however, are fixed translations rather than the profile-URL template.
                labelWebsite.Text = StringifyFormat.FormatSafe("{0} {1}", DataContext.Current.Translations.fenladex_eol_website, DataContext.Current.Translations.fenladex_url);
                tableLayoutPaneMain.Controls.Add(labelWebsite, 0, i);

                txtUrlWebsite = new TextBox();
                txtUrlWebsite.Dock = DockStyle.Fill;
                persistedUrlWebsite = txtUrlWebsite.Text = userSettings.PersonUrlWebsite;
                txtUrlWebsite.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtUrlWebsite, 1, i);

                InformationButton websiteInformationButton = new InformationButton();
                websiteInformationButton.Anchor = AnchorStyles.Top;
                websiteInformationButton.InfoText = DataContext.Current.Translations.fenladex_personal_information_website_desc;
                tableLayoutPaneMain.Controls.Add(websiteInformationButton, 2, i);

                i++;

                #endregion

                #region Blog

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelUrlBlog = new Label();
                labelUrlBlog.Margin = WindowsUIHelper.Padding3Around;
                labelUrlBlog.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelUrlBlog.Text = StringifyFormat.FormatSafe("{0} {1}", DataContext.Current.Translations.fenladex_blog, DataContext.Current.Translations.fenladex_url);
                tableLayoutPaneMain.Controls.Add(labelUrlBlog, 0, i);

                txtUrlBlog = new TextBox();
                txtUrlBlog.Dock = DockStyle.Fill;
                persistedUrlBlog = txtUrlBlog.Text = userSettings.PersonUrlBlog;
                txtUrlBlog.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtUrlBlog, 1, i);

                InformationButton blogInformationButton = new InformationButton();
                blogInformationButton.Anchor = AnchorStyles.Top;
                blogInformationButton.InfoText = DataContext.Current.Translations.fenladex_personal_information_blog_desc;
                tableLayoutPaneMain.Controls.Add(blogInformationButton, 2, i);

                i++;

                #endregion

                #region RSS

                tableLayoutPaneMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                Label labelUrlRss = new Label();
                labelUrlRss.Margin = WindowsUIHelper.Padding3Around;
                labelUrlRss.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                labelUrlRss.Text = StringifyFormat.FormatSafe("{0} {1}", DataContext.Current.Translations.fenladex_rss, DataContext.Current.Translations.fenladex_url);
                tableLayoutPaneMain.Controls.Add(labelUrlRss, 0, i);

                txtUrlRss = new TextBox();
                txtUrlRss.Dock = DockStyle.Fill;
                persistedUrlRss = txtUrlRss.Text = userSettings.PersonUrlRss;
                txtUrlRss.MaxLength = 240;
                tableLayoutPaneMain.Controls.Add(txtUrlRss, 1, i);

                InformationButton rssInformationButton = new InformationButton();
                rssInformationButton.Anchor = AnchorStyles.Top;
                rssInformationButton.InfoText = DataContext.Current.Translations.fenladex_personal_information_rss_desc;
                tableLayoutPaneMain.Controls.Add(rssInformationButton, 2, i);

                #endregion

                #region Main pane

                // This final increment leaves i at 18, the number of rows built.
                i++;

                // The table joins the pane only after all rows are filled. A build that throws
                // partway therefore adds nothing to the pane.
                Controls.Add(tableLayoutPaneMain);

                #endregion

                #region Initialisation

                // The flag is set before the collected exception is thrown. A gender problem is
                // then reported once, the pane stays built, and later activations do not repeat
                // the load or the write-back.
                _isInitialised = true;

                // Only the two mutually exclusive gender branches add to the list, so at most one
                // exception is collected per build. Whatever
                // ErrorConstants.ThrowOneOrMoreExceptions throws is caught below.
                if (exceptions.Any())
                {
                    ErrorConstants.ThrowOneOrMoreExceptions(
                        ownerClass
                        , executionOptionsClass
                        , exceptions);
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Exceptions from building or from the gender report go to the handler here
                // instead of propagating out of Activate.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Deactivate this content (rarely used).
        /// </summary>
        /// <returns>True when success, False otherwise (to cancel the close attempt).</returns>
        public bool Deactivate() {
            // Always allows the pane to be deactivated; no check for unsaved changes is made.
            return true;
        }

        #endregion

        #region IDockContent Members

        /// <summary>
        /// Initializes this content add-in.
        /// </summary>
        /// <param name="documentManager">Manager for document</param>
        public void Initialize(IDocumentManager documentManager) {
            // The property's setter is private, so within the class this is the only place that
            // assigns the manager.
            this.DocumentManager = documentManager;
        }

        /// <summary>
        /// Which preference panes to use.
        /// </summary>
        PreferencePanes IConfigurationPane.Pane => PreferencePanes.PersonalInfo;

        #endregion
    }
}

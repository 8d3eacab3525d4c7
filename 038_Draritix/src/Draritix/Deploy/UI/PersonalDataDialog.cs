/*
 * Runs the installer step that collects a first name, last name and phone number, with a country
 * calling-code prefix chosen from a list. Initialize reads the visibility and required flags from
 * StaticValues and prefills each field from the first source that has a value: stored values, then
 * SystemUtility.GetOfficeUserInformation, then the local part of the stored email address. It then
 * builds the prefix list, picks a country and normalizes the phone number for it. Validate runs
 * after each text change and each committed prefix choice, and sets the error icons, the field
 * labels and the Next button's enabled state and caption. Save writes the fields back to
 * StaticValues and persists them: Back and Cancel always call it, and Next calls it only after
 * Validate passes, before WixDI's shell navigation moves on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using App.Installer;
using Draritix.Deploy.Runtime;
using WixSharp;
using WixSharp.Forms;

namespace Draritix.Deploy.UI;

/// <summary>
/// Dialog where the user enters his personal data, which can be helpful sometimes for support after the release.
/// </summary>
public partial class PersonalDataDialog : DraritixManagedForm
{
    /// <summary>
    /// Create fresh instance.
    /// </summary>
    public PersonalDataDialog()
    {
        LogUtility.LogLine(SessionState, "Initialize personal data dialog.", "itgenmsi740");

        // This only builds the controls from the designer part; their values are filled in by
        // Initialize.
        InitializeComponent();
    }

    /// <summary>
    /// Overrides the base form's title resource key with the welcome dialog's title key.
    /// </summary>
    protected override string TitleKey => "fenladex_msi_welcomedlg_title";

    /// <summary>
    /// Every field label here uses the required-label form; Validate later switches a label to its
    /// optional key when that field is not required, and it also overwrites the Next caption with
    /// the accelerator or skip text.
    /// </summary>
    public override void LoadTranslations()
    {
        // Refreshes the texts in the currently chosen language.

        personalDataTitleLabel.Text = Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_user_data");
        firstNameLabel.Text = Translations.GetTranslationOfKeyForRequiredLabel(SessionState, StaticValues, "fenladex_msi_your_first_name");
        lastNameLabel.Text = Translations.GetTranslationOfKeyForRequiredLabel(SessionState, StaticValues, "fenladex_msi_your_last_name");
        phoneNumberLabel.Text = Translations.GetTranslationOfKeyForRequiredLabel(SessionState, StaticValues, "fenladex_msi_your_busphone_number");
        supportButton.Text = Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_support");
        backButton.Text = Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_wixuiback");
        nextButton.Text = Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_wixuinext");
        cancelButton.Text = Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_wixuicancel");
    }

    /// <summary>
    /// Is the first name required?
    /// </summary>
    public bool IsFirstNameRequired { get; set; } = true;

    /// <summary>
    /// Is the last name required?
    /// </summary>
    public bool IsLastNameRequired { get; set; } = true;

    /// <summary>
    /// Is the phone number required?
    /// </summary>
    public bool IsPhoneNumberRequired { get; set; } = true;

    /// <summary>
    /// Is the first name visible?
    /// </summary>
    public bool IsFirstNameVisible { get; set; } = true;

    /// <summary>
    /// Is the last name visible?
    /// </summary>
    public bool IsLastNameVisible { get; set; } = true;

    /// <summary>
    /// Is the phone number visible?
    /// </summary>
    public bool IsPhoneNumberVisible { get; set; } = true;

    /// <summary>
    /// Reads the field flags, prefills names and phone number, builds the calling-code list,
    /// chooses a country, binds the prefix combo box, loads the banner and sets the Next button's
    /// initial state, in that order.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
            
        LogUtility.LogLine(SessionState, "Load control 'PersonalDataDialog'.", "itgenmsi232");

        // Each flag falls back to true when StaticValues leaves it null, so a field with no
        // setting is shown and required.
        IsFirstNameVisible = StaticValues.IsFirstNameVisible ?? true;
        IsFirstNameRequired = StaticValues.IsFirstNameRequired ?? true;
        IsLastNameVisible = StaticValues.IsLastNameVisible ?? true;
        IsLastNameRequired = StaticValues.IsLastNameRequired ?? true;
        IsPhoneNumberVisible = StaticValues.IsPhoneNumberVisible ?? true;
        IsPhoneNumberRequired = StaticValues.IsPhoneNumberRequired ?? true;

        // With all three fields hidden there is nothing to enter, so the shell is asked to move
        // on; the rest of this method still runs afterwards.
        if (!IsFirstNameVisible && !IsLastNameVisible && !IsPhoneNumberVisible)
        {
            LogUtility.LogLine(SessionState, "Personal data dialog can be skipped.", "itgenmsi231");

            WixDI.ShellGoNext(SessionState);
        }

        var firstName = StaticValues.UserFirstName;
        var lastName = StaticValues.UserLastName;
        // The stored phone number is read in E.164 form through GetUserPhoneNumberE164 rather than
        // as the raw stored text.
        var phoneNumber = StaticValues.GetUserPhoneNumberE164(SessionState);

        // The fallback source is queried only when at least one value is missing, and it fills
        // only the missing ones; a value that is already stored is kept.
        if (string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(lastName) || string.IsNullOrEmpty(phoneNumber))
        {
            var officeUserInformation =
                SystemUtility.GetOfficeUserInformation(SessionState);

            // A null result means there is no fallback information, and all three values stay as
            // they are.
            if (officeUserInformation != null)
            {
                LogUtility.LogLine(SessionState, "Use Office information for email first name, last name and phone number.", "itgenmsi237");
                    
                if (string.IsNullOrEmpty(firstName))
                {
                    firstName = officeUserInformation.FirstName;

                    LogUtility.LogLine(SessionState, $"Set first name to '{firstName}'.", "itgenmsi236");
                }

                if (string.IsNullOrEmpty(lastName))
                {
                    lastName = officeUserInformation.LastName;
                            
                    LogUtility.LogLine(SessionState, $"Set last name to '{lastName}'.", "itgenmsi235");
                }

                if (string.IsNullOrEmpty(phoneNumber))
                {
                    phoneNumber = officeUserInformation.PhoneNumber;

                    LogUtility.LogLine(SessionState, $"Set phone number to '{phoneNumber}'.", "itgenmsi234");
                }
            }
            else
            {
                LogUtility.LogLine(SessionState, "No Office information.", "itgenmsi233");
            }
        }

        // Suggest first name and last name by email address.
        // 
        if (string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(lastName))
        {
            var emailAddress = StaticValues.UserEmailAddress;

            LogUtility.LogLine(SessionState, $"Extract personal data from email address '{emailAddress}'.", "itgenmsi251");

            if (!string.IsNullOrEmpty(emailAddress))
            {
                // IndexOf finds the first at-sign, so the name part is everything before it.
                var lastApenIndex =
                    emailAddress?.IndexOf("@") ?? -1;

                if (lastApenIndex != -1)
                {
                    var namePart =
                        emailAddress
                            ?.Substring(
                                0
                                , lastApenIndex
                            )
                            ;

                    // Empty pieces from leading, trailing or doubled dots are dropped, so 'ab..cd'
                    // still yields exactly two parts.
                    var parts =
                        namePart?.Split(
                            new char[] { '.' }
                            , StringSplitOptions.RemoveEmptyEntries
                        )
                        ;

                    LogUtility.LogLine(SessionState, $"Extracted {parts?.Length:N0} parts.", "itgenmsi240");

                    // Only a local part with exactly two pieces is used; one piece, or three or
                    // more, leaves both names unchanged. When it is used, both names are replaced,
                    // even one that was already filled.
                    if (parts != null && parts.Length == 2)
                    {
                        firstName = parts[0];
                        lastName = parts[1];

                        // RemoveEmptyEntries guarantees each piece has at least one character, so
                        // indexing [0] is safe. Example: 'ab.cd@host' gives 'Ab' and 'Cd', and
                        // 'a.cd@host' gives 'A.' because a one-letter first name gets a trailing
                        // dot.
                        firstName = char.ToUpper(firstName[0]) + firstName.Substring(1);

                        if (firstName.Length == 1)
                        {
                            firstName += ".";
                        }

                        lastName = char.ToUpper(lastName[0]) + lastName.Substring(1);

                        LogUtility.LogLine(SessionState, $"Set first name to '{firstName}' from email address.", "itgenmsi239");
                        LogUtility.LogLine(SessionState, $"Set last name to '{lastName}' from email address.", "itgenmsi238");
                    }
                }
                else
                {
                    LogUtility.LogLine(SessionState, "No at-sign.", "itgenmsi241");
                }
            }
            else
            {
                LogUtility.LogLine(SessionState, "No email address.", "itgenmsi242");
            }
        }

        // Prepare list of countries.
        //
        Dictionary<string, string> phoneNumberPrefixDataSource =
            new Dictionary<string, string>(
                CountryInfo.ServiceAreaCountries.Length
            );

        // Countries with no calling code are left out. The rest are ordered by their translated
        // name and then by ISO code, so the list is alphabetical in the current language and has a
        // fixed order when two names are equal.
        foreach (var countryInfo in
                 (from ci in CountryInfo.ServiceAreaCountries
                  where !string.IsNullOrEmpty(ci.CountryCallingCode)
                  select (i: Translations.GetTranslationOfKey(SessionState, StaticValues, ci.NameResourceKey),
                      ci
                  )
                 ).OrderBy(
                     x => x.i
                 ).ThenBy(
                     x => x.ci.IsoCode
                 )
                )
        {
            var nm = countryInfo.i;
            var ci = countryInfo.ci;

            // Example: a translated name with calling code 44 shows as 'Name (+44)'; if the
            // translation is empty the entry reads just '+44'.
            var label =
                !string.IsNullOrEmpty(nm)
                    ? $"{nm} (+{ci.CountryCallingCode})"
                    : $"+{ci.CountryCallingCode}"
                    ;

            // The dictionary is keyed by calling code, so when several countries share a code only
            // the first in sorted order gets an entry, and the combo box shows that country's
            // label for the code.
            if (ci.CountryCallingCode != null &&
                !phoneNumberPrefixDataSource.ContainsKey(ci.CountryCallingCode)
               )
            {
                phoneNumberPrefixDataSource.Add(
                    ci.CountryCallingCode
                    , label
                );
            }
        }


        // First try to locate by telephone number prefix.
        //
        CountryInfo? selectedCountryInfo;

        if (!string.IsNullOrEmpty(StaticValues.UserPhoneNumberPrefix))
        {
            // First choice is the country whose calling code equals the stored prefix; if several
            // match, the first in the mapping's enumeration order wins.
            var idd =
                CountryInfo.ServiceAreaCountriesMapping
                    .FirstOrDefault(
                        x => x.Value.CountryCallingCode == StaticValues.UserPhoneNumberPrefix
                    );

            var sco = idd.Value;

            // When nothing matches, FirstOrDefault returns a default pair whose Value equals a
            // freshly constructed CountryInfo; that case becomes null so the ISO-code lookup below
            // can run.
            selectedCountryInfo = new CountryInfo().Equals(sco) ? null : sco;
        }
        else
        {
            selectedCountryInfo = null;
        }

        // Second choice is the country from StaticValues.CountryIsoCode, used only when the prefix
        // gave no match and the code is a key of ServiceAreaCountriesMapping.
        if (selectedCountryInfo == null 
            && StaticValues.CountryIsoCode != null
            && !string.IsNullOrEmpty(StaticValues.CountryIsoCode)
            && CountryInfo.ServiceAreaCountriesMapping.TryGetValue(StaticValues.CountryIsoCode, out var mappedCountryInfo)
           )
        {
            selectedCountryInfo = mappedCountryInfo;
        }

        // Without a country, both the stored prefix and the prefilled phone number are left
        // untouched.
        if (selectedCountryInfo != null)
        {
            // An empty stored prefix is filled from the chosen country. This happens before the
            // combo box is bound below, so the binding selects that country's entry.
            if (string.IsNullOrEmpty(StaticValues.UserPhoneNumberPrefix)
                && !string.IsNullOrEmpty(selectedCountryInfo.Value.CountryCallingCode)
               )
            {
                StaticValues.UserPhoneNumberPrefix = selectedCountryInfo.Value.CountryCallingCode;
            }

            if (!string.IsNullOrEmpty(phoneNumber))
            {
                // The prefilled number is checked against the chosen country. An accepted number
                // is replaced by its formatted form when one is returned; a rejected number is
                // cleared, so the box starts empty.
                var (chk, fnp, _) =
                    SystemUtility.IsAcceptablePhoneNumber(
                        SessionState
                        , StaticValues
                        , phoneNumber
                        , selectedCountryInfo.Value.IsoCode
                    );

                if (chk)
                {
                    if (!string.IsNullOrEmpty(fnp))
                    {
                        phoneNumber = fnp;
                    }
                }
                else
                {
                    phoneNumber = null;
                }
            }
        }

        // Assigning these texts can raise TextChanged and so run Validate before the prefix combo
        // box has its data source; the explicit Validate call further down sets the final state.
        firstNameTextBox.Text = firstName;
        lastNameTextBox.Text = lastName;
        phoneNumberTextBox.Text = phoneNumber;

        // Visibility and the required flags are separate: Validate checks a hidden field exactly
        // as it checks a shown one. The prefix combo box stays visible in every case.
        firstNameLabel.Visible = IsFirstNameVisible;
        firstNameTextBox.Visible = IsFirstNameVisible;
        lastNameLabel.Visible = IsLastNameVisible;
        lastNameTextBox.Visible = IsLastNameVisible;
        phoneNumberLabel.Visible = IsPhoneNumberVisible;
        phoneNumberTextBox.Visible = IsPhoneNumberVisible;

        // Fill the data source of the combo box with phone number prefixes.
        //
        phoneNumberPrefixComboBox.DisplayMember = nameof(KeyValuePair<string, string>.Value);
        // Key holds the calling code, so SelectedValue is the code string that Save and Validate
        // read.
        phoneNumberPrefixComboBox.ValueMember = nameof(KeyValuePair<string, string>.Key);
        // BindingSource wraps the dictionary so the combo box can list its key-value pairs.
        phoneNumberPrefixComboBox.DataSource = new BindingSource(phoneNumberPrefixDataSource, null);

        // This is a two-way binding of SelectedValue to StaticValues.UserPhoneNumberPrefix with
        // formatting on. The combo box starts on the stored or derived prefix, and each selection
        // change is written back at once.
        phoneNumberPrefixComboBox.DataBindings.Add(
            "SelectedValue"
            , StaticValues
            , nameof(StaticValues.UserPhoneNumberPrefix)
            , true
            , DataSourceUpdateMode.OnPropertyChanged
        );
        // The handler is attached here rather than in the designer part, after the data source and
        // binding exist, so it only reacts to later selections the user commits.
        phoneNumberPrefixComboBox.SelectionChangeCommitted += phoneNumberPrefixComboBox_SelectionChangeCommitted;


        // Normal image.
        //
        BannerImageLoader.ApplyBannerOrFallback(
            SessionState
            , StaticValues
            , BannerImageKind.Dialog
            , WelcomeDlgStep.step2personaldata
            , image
            , WixDI.GetResourceBitmap(SessionState, STANDARD_DIALOG_BITMAP_NAME)
        );

        // Computed once all fields and the prefix binding are in place, so the initial state
        // reflects the prefilled values and the bound prefix.
        nextButton.Enabled = Validate();

        Control[] controls = { firstNameTextBox, lastNameTextBox, phoneNumberTextBox };
        SetFocus(controls);

        // Runs last because it reads image.Image, which ApplyBannerOrFallback has just set.
        OnResize();
    }

    /// <summary>
    /// Lays the form out by hand. The bottom panel's height follows the Next button, the upper
    /// panel fills the rest, the picture is widened to keep the bitmap's aspect ratio, and the text
    /// panel takes the remaining width.
    /// </summary>
    private void OnResize()
    {
        // Resize the bottom panel to show a nice, high 'next' and 'back' button.
        //
        var newBottomPanelHeight = (int)((float)nextButton.Height * 2.3);
        // Example: a 23-pixel button gives 23 * 2.3 = 52.9, truncated to 52; against a 49-pixel
        // panel delta is 3, so the panel moves up 3 pixels and its bottom edge stays in place.
        var delta = newBottomPanelHeight - bottomPanel.Height;

        bottomPanel.Top -= delta;
        bottomPanel.Height = newBottomPanelHeight;

        // Resize the main panel to cover th remaining part of the dialog.
        //
        imgPanel.Height = ClientRectangle.Height - bottomPanel.Height;

        // Scale the image.
        //
        float imageRatio = (float)image.Image.Width / (float)image.Image.Height;

        // Example: a 312-pixel-high picture box with a bitmap twice as tall as wide gets width
        // 156. The text panel then starts at 161 and, with a 494-pixel bottom panel, is 494 - 156
        // - 10 = 328 wide.
        image.Width = (int)((float)image.Height * imageRatio);
        textPanel.Left = image.Right + 5;
        textPanel.Width = bottomPanel.Width - image.Width - 10;
    }

    /// <summary>
    /// Logs a debug record through CustomerServiceUtility with the business data added by
    /// DecorateLogData, saves whatever was entered without validating it, then cancels through the
    /// shell. Any exception is logged and swallowed, so the handler never throws into the form.
    /// </summary>
    private void cancelButton_Click(object? sender, EventArgs e)
    {
        try
        {
            var session = SessionState;

            LogUtility.LogLine(session, "Button 'Cancel' on maintenance type dialog.", "itgenmsi765");

            Dictionary<string, object?> businessData = new Dictionary<string, object?>();

            StaticValues.DecorateLogData(
                session
                , businessData
            );

            CustomerServiceUtility.LogMessage(
                SessionState
                , StaticValues
                , LoggingLevel.Debug
                , StaticValues.NonElevatedUserName
                , StaticValues.OfficeUserInformation
                , StaticValues.DiscoveredEmailAddresses
                , StaticValues.GetProductNameWithoutMarksDefaulted(SessionState)
                , StaticValues.GetProductVersionDefaulted(SessionState)
                , StaticValues.GetProductBuildDefaulted(SessionState)
                , StaticValues.Draretro
                , "itgenmsi025"
                , "Cancel personal data dialog of installer."
                , businessData
            );

            // Also save when cancelling.
            //
            Save();

            WixDI.ShellCancel(SessionState);
        }
        catch (Exception ex)
        {
            LogUtility.LogLine(SessionState, $"Cancel button failed on personal data dialog: {ex}", "itgenmsj487");
        }
    }

    /// <summary>
    /// Moves on only when Validate passes; a failing record keeps the dialog open with the error
    /// icons Validate has set.
    /// </summary>
    private void nextButton_Click(object? sender, EventArgs e)
    {
        try
        {
            LogUtility.LogLine(SessionState, "Button 'Next' on maintenance type dialog.", "itgenmsi766");

            if (Validate())
            {
                Save();

                WixDI.ShellGoNext(SessionState);
            }
        }
        catch (Exception ex)
        {
            LogUtility.LogLine(SessionState, $"Next button failed on personal data dialog: {ex}", "itgenmsj486");
        }
    }

    /// <summary>
    /// Copies the three text boxes and the selected calling code into StaticValues, then persists
    /// them. There is no validation here, so Back and Cancel can store incomplete values.
    /// </summary>
    private void Save()
    {
        LogUtility.LogLine(SessionState, "Save control 'PersonalDataDialog'.", "itgenmsi293");

        // The 'as' cast yields null when SelectedValue is not a string, for example when nothing
        // is selected, and the prefix is then stored as null.
        var prefix = phoneNumberPrefixComboBox.SelectedValue as string;
            
        StaticValues.UserFirstName = firstNameTextBox.Text;
        StaticValues.UserLastName = lastNameTextBox.Text;
        StaticValues.UserPhoneNumberPrefix = prefix;
        StaticValues.UserPhoneNumber = phoneNumberTextBox.Text;

        StaticValues.Save(
            SessionState
            , "itgenmsi030"
            , $"Save user record from PersonalDataDialog."
        );
    }

    private void backButton_Click(object? sender, EventArgs e)
    {
        try
        {
            LogUtility.LogLine(SessionState, "Button 'Back' on maintenance type dialog.", "itgenmsi767");

            // Saving before going back keeps the entered values for when the user returns to this
            // step.
            Save();

            WixDI.ShellGoPrev(SessionState);
        }
        catch (Exception ex)
        {
            LogUtility.LogLine(SessionState, $"Back button failed on personal data dialog: {ex}", "itgenmsj490");
        }
    }

    /// <summary>
    /// Validates the record.
    /// </summary>
    /// <returns>true of the record is valid, else false.</returns>
    private bool Validate()
    {
        LogUtility.LogLine(SessionState, "Validate record on maintenance type dialog.", "itgenmsi768");

        // The three fields are checked in turn, and result is combined with each outcome, so any
        // failure makes the record invalid. All three are still evaluated, so each field's error
        // icon is set or cleared on every call.
        var result = true;

        // This is the default Next caption; it is replaced by the skip text below only when every
        // field is optional and empty.
        var nextText = Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_next_accel");

        bool firstNameOk;
        string firsNameKey;

        // For a required field the acceptability check decides the outcome and the label uses the
        // required form. An optional field always passes, whatever it holds, and its label
        // switches to the optional key.
        if (IsFirstNameRequired)
        {
            firstNameOk = SystemUtility.IsAcceptableFirstName(firstNameTextBox.Text);
            firsNameKey = "itgenmsj298";
            firstNameLabel.Text = Translations.GetTranslationOfKeyForRequiredLabel(SessionState, StaticValues, "fenladex_msi_your_first_name");
        }
        else
        {
            firstNameOk = true;
            firsNameKey = "itgenmsj401";
            firstNameLabel.Text = Translations.GetTranslationOfKeyForLabel(SessionState, StaticValues, "fenladex_msi_opt_your_first_name");
        }

        result &= firstNameOk;

        if (firstNameOk)
        {
            // Passing null clears any earlier error icon on this box.
            SetError(SessionState, errorProvider1, firstNameTextBox, null);
        }
        else
        {
            SetError(
                SessionState
                , errorProvider1
                , firstNameTextBox
                , Translations.GetValidationText(
                    SessionState
                    , StaticValues
                    , firsNameKey
                    ,
                    "fenladex_msi_your_first_name"
                    , "fenladex_msi_your_first_name_hint"
                )
            );
        }

        bool lastNameOk;
        string lastNameKey;

        if (IsLastNameRequired)
        {
            lastNameOk = SystemUtility.IsAcceptableLastName(lastNameTextBox.Text);
            lastNameKey = "itgenmsj299";
            lastNameLabel.Text = Translations.GetTranslationOfKeyForRequiredLabel(SessionState, StaticValues, "fenladex_msi_your_last_name");
        }
        else
        {
            lastNameOk = true;
            lastNameKey = "itgenmsj402";
            lastNameLabel.Text = Translations.GetTranslationOfKeyForLabel(SessionState, StaticValues, "fenladex_msi_opt_your_last_name");
        }
            
        result &= lastNameOk;

        if (lastNameOk)
        {
            SetError(SessionState, errorProvider1, lastNameTextBox, null);
        }
        else
        {
            SetError(
                SessionState
                , errorProvider1
                , lastNameTextBox
                , Translations.GetValidationText(
                    SessionState
                    , StaticValues
                    , lastNameKey
                    ,
                    "fenladex_msi_your_last_name"
                    , "fenladex_msi_your_last_name_hint"
                )
            );
        }

        bool phoneNumberOk;
        string phoneNumberKey;

        if (IsPhoneNumberRequired)
        {
            // The ISO code comes from the first service-area country with the selected calling
            // code. An unselected or unknown prefix yields a default CountryInfo whose IsoCode is
            // null, which fails with the itgenmsj400 message without running the number check.
            var prefix = phoneNumberPrefixComboBox.SelectedValue as string;

            var countryRegionIsoCode =
                CountryInfo.ServiceAreaCountries.FirstOrDefault(ci => ci.CountryCallingCode == prefix).IsoCode;

            if (!string.IsNullOrEmpty(countryRegionIsoCode))
            {
                var (chk, fnp, _) =
                    SystemUtility.IsAcceptablePhoneNumber(
                        SessionState
                        , StaticValues
                        , phoneNumberTextBox.Text
                        , countryRegionIsoCode
                    );

                phoneNumberOk = chk;

                phoneNumberKey = "itgenmsj300";

                if (phoneNumberOk)
                {
                    if (!string.IsNullOrEmpty(fnp))
                    {
                        // The caret is kept across reformatting: if it was at the end it stays at
                        // the end; otherwise it keeps its index, capped at the new length.
                        // Example: a caret at 4 of 10 characters stays at 4 when the formatted
                        // text is 12 long.
                        var selectionStart = phoneNumberTextBox.SelectionStart;
                        var atEnd = selectionStart == phoneNumberTextBox.TextLength;

                        // If the formatted text differs from the current text, this assignment
                        // raises TextChanged and so re-enters Validate through the handler.
                        phoneNumberTextBox.Text = fnp;

                        phoneNumberTextBox.SelectionStart = atEnd
                            ? phoneNumberTextBox.TextLength
                            : Math.Min(selectionStart, phoneNumberTextBox.TextLength)
                            ;
                    }
                }
            }
            else
            {
                phoneNumberOk = false;
                phoneNumberKey = "itgenmsj400";
            }

            phoneNumberLabel.Text = Translations.GetTranslationOfKeyForRequiredLabel(SessionState, StaticValues, "fenladex_msi_your_busphone_number");
        }
        else
        {
            phoneNumberOk = true;
            phoneNumberKey = "itgenmsj399";
            phoneNumberLabel.Text = Translations.GetTranslationOfKeyForLabel(SessionState, StaticValues, "fenladex_msi_opt_your_busphone_number");
        }
            
        result &= phoneNumberOk;

        if (phoneNumberOk)
        {
            SetError(SessionState, errorProvider1, phoneNumberTextBox, null);
        }
        else
        {
            SetError(
                SessionState
                , errorProvider1
                , phoneNumberTextBox
                , Translations.GetValidationText(
                    SessionState
                    , StaticValues
                    , phoneNumberKey
                    , "fenladex_msi_your_busphone_number"
                    , "fenladex_msi_your_busphone_number_hint"
                )
            );
        }

        // When nothing is required, always allow continuing.
        //
        if (!IsFirstNameRequired && !IsLastNameRequired && !IsPhoneNumberRequired)
        {
            result = true;

            // When all three boxes are empty the button reads as a skip; typing into any box
            // switches it back to the Next accelerator text on the next validation.
            if (string.IsNullOrEmpty(firstNameTextBox.Text) && string.IsNullOrEmpty(lastNameTextBox.Text) && string.IsNullOrEmpty(phoneNumberTextBox.Text))
            {
                nextText = Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_skip");
            }
        }

        // The caption is set on every call, so any caption set earlier by LoadTranslations is
        // replaced here.
        nextButton.Text = nextText;

        LogUtility.LogLine(SessionState, $"Record on email address dialog is valid: {result}.", "itgenmsj531");

        return result;
    }

    /// <summary>
    /// Each edit re-runs the full Validate for all three fields, so the Next button follows the
    /// whole record and not just this box. Exceptions are logged and swallowed.
    /// </summary>
    private void TextChangedFirstNameTextBox(object? sender, EventArgs e)
    {
        try
        {
            nextButton.Enabled = Validate();
        }
        catch (Exception ex)
        {
            LogUtility.LogLine(SessionState, $"First name change failed on personal data dialog: {ex}", "itgenmsj478");
        }
    }

    private void TextChangedLastNameTextBox(object? sender, EventArgs e)
    {
        try
        {
            nextButton.Enabled = Validate();
        }
        catch (Exception ex)
        {
            LogUtility.LogLine(SessionState, $"Last name change failed on personal data dialog: {ex}", "itgenmsj477");
        }
    }

    /// <summary>
    /// Validate may reformat this box's text, which raises this handler again; that second pass
    /// validates the number that is already formatted.
    /// </summary>
    private void TextChangedPhoneNumberTextBox(object? sender, EventArgs e)
    {
        try
        {
            nextButton.Enabled = Validate();
        }
        catch (Exception ex)
        {
            LogUtility.LogLine(SessionState, $"Phone number change failed on personal data dialog: {ex}", "itgenmsj476");
        }
    }

    private void supportButton_Click(object? sender, EventArgs e)
    {
        try
        {
            LogUtility.LogLine(SessionState, "Button 'Support' on maintenance type dialog.", "itgenmsi769");

            // Opens the support address through BannerImageLoader's shared instance, using the
            // current session and static values.
            BannerImageLoader.GetInstance().OpenMsiSupportUrl(SessionState, StaticValues);
        }
        catch (Exception ex)
        {
            LogUtility.LogLine(SessionState, $"Support button failed on personal data dialog: {ex}", "itgenmsj475");
        }
    }

    /// <summary>
    /// Reacts only to selections the user commits. When SelectedValue is not a string, the Next
    /// button keeps its previous state.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void phoneNumberPrefixComboBox_SelectionChangeCommitted(object? sender, EventArgs e)
    {
        try
        {
            var prefix = phoneNumberPrefixComboBox.SelectedValue as string;
                
            if (prefix != null)
            {
                nextButton.Enabled = Validate();
            }
        }
        catch (Exception ex)
        {
            LogUtility.LogLine(SessionState, $"Phone number prefix change failed on personal data dialog: {ex}", "itgenmsj474");
        }
    }
}

/*
 * Backs a WPF license window by exposing dependency properties for its texts, flags and license
 * details, and by loading the stored encrypted key when it is constructed. The user can replace
 * the key from the clipboard, from a dropped file, or from the trial, free and public-data key
 * helpers. Each new key goes through ValidateLicenseKey, which remembers the previous key and file
 * origin, runs ValidateLicenseKeyUnsafe, and on any failure revalidates the earlier key so it
 * stays in force. ValidateLicenseKeyUnsafe commits LicenseKey and saves the encrypted key, and its
 * finally block always refreshes the window through LoadLicenseUi, which picks the preferred
 * agreement language and fills the verification, licensed-to, agreement and detail texts.
 * Acceptance is kept in the product installation user settings as a time and a variant code.
 * IsValidLicenseAgreement holds only while that code matches the loaded license, and
 * UpdateLicenseAgreement clears the stored acceptance as soon as it does not.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// View model for the agreement.
/// </summary>
public class LicenseViewModel : ViewModelBase
{
    /// <summary>
    /// Each registration below backs the bound property of the same name, and the property getters
    /// and setters go through the base class GetValue and SetValue. Only SelectedLicenseLanguage
    /// carries a change callback; the rest are plain storage.
    /// </summary>
    public static readonly DependencyProperty ContractTypeProperty = DependencyProperty.Register(nameof(ContractType), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty FreeLicenseTooltipProperty = DependencyProperty.Register(nameof(FreeLicenseTooltip), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty FreeLicenseLabelProperty = DependencyProperty.Register(nameof(FreeLicenseLabel), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty TrialLicenseTooltipProperty = DependencyProperty.Register(nameof(TrialLicenseTooltip), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty TrialLicenseLabelProperty = DependencyProperty.Register(nameof(TrialLicenseLabel), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty PublicDataLicenseTooltipProperty = DependencyProperty.Register(nameof(PublicDataLicenseTooltip), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty PublicDataLicenseLabelProperty = DependencyProperty.Register(nameof(PublicDataLicenseLabel), typeof(string), typeof(LicenseViewModel));
    public static readonly DependencyProperty PasteLicenseTooltipProperty = DependencyProperty.Register(nameof(PasteLicenseTooltip), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty PasteLicenseLabelProperty = DependencyProperty.Register(nameof(PasteLicenseLabel), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty ApplicationTitleProperty = DependencyProperty.Register(nameof(ApplicationTitle), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty ApplicationIconProperty = DependencyProperty.Register(nameof(ApplicationIcon), typeof(ImageSource), typeof(LicenseViewModel));

    public static readonly DependencyProperty ApplicationVersionProperty = DependencyProperty.Register(nameof(ApplicationVersion), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty ApplicationCopyrightProperty = DependencyProperty.Register(nameof(ApplicationCopyright), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty ApplicationBrandProperty = DependencyProperty.Register(nameof(ApplicationBrand), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty ApplicationProductNameWithoutBrandProperty = DependencyProperty.Register(nameof(ApplicationProductNameWithoutBrand), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty ApplicationTargetAudienceProperty = DependencyProperty.Register(nameof(ApplicationTargetAudience), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty ApplicationEditionProperty = DependencyProperty.Register(nameof(ApplicationEdition), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty ApplicationPlatformQualifierProperty = DependencyProperty.Register(nameof(ApplicationPlatformQualifier), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty LicensedToTextProperty = DependencyProperty.Register(nameof(LicensedToText), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty LicenseAgreementTitleProperty = DependencyProperty.Register(nameof(LicenseAgreementTitle), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty LicenseAgreementTextProperty = DependencyProperty.Register(nameof(LicenseAgreementText), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty LicenseAgreementAcceptedTextProperty = DependencyProperty.Register(nameof(LicenseAgreementAcceptedText), typeof(string), typeof(LicenseViewModel));

    public static readonly DependencyProperty KnownLicenseLanguagesProperty = DependencyProperty.Register(nameof(KnownLicenseLanguages), typeof(ObservableCollection<LicenseLanguageItem>), typeof(LicenseViewModel));

    /// <summary>
    /// This is the only registration with metadata: when the selected value changes,
    /// SelectedLicenseLanguage_PropertyChanged reloads the agreement in that language. WPF does not
    /// raise the callback when the same value is set again, which is why LoadLicenseUi also calls
    /// UpdateLicenseAgreement directly.
    /// </summary>
    public static readonly DependencyProperty SelectedLicenseLanguageProperty = DependencyProperty.Register(nameof(SelectedLicenseLanguage), typeof(LicenseLanguage), typeof(LicenseViewModel), new PropertyMetadata(SelectedLicenseLanguage_PropertyChanged));

    /// <summary>
    /// Written by UpdateLicenseAgreement. It is true only while the language of the shown agreement
    /// equals the preferred language recorded in _currentLicenseLanguage.
    /// </summary>
    public static readonly DependencyProperty CanAgreeWithCurrentLicenseLanguageProperty = DependencyProperty.Register(nameof(CanAgreeWithCurrentLicenseLanguage), typeof(bool), typeof(LicenseViewModel));

    public static readonly DependencyProperty CannotAgreeWithCurrentLicenseLanguageTextProperty = DependencyProperty.Register(nameof(CannotAgreeWithCurrentLicenseLanguageText), typeof(string), typeof(LicenseViewModel));

    /// <summary>
    /// Filled from the license info's status text by UpdateVerificationText. It is also the text
    /// that CopyLicenseDetailsToClipboard puts on the clipboard.
    /// </summary>
    public static readonly DependencyProperty LicenseDetailsTextProperty = DependencyProperty.Register(nameof(LicenseDetailsText), typeof(string), typeof(LicenseViewModel));

    /// <summary>
    /// Null when the license has no entries to display. Otherwise UpdateAgreementConfigurationText
    /// replaces it with a new collection on each refresh.
    /// </summary>
    public static readonly DependencyProperty LicenseDetailsProperty = DependencyProperty.Register(nameof(LicenseDetails), typeof(LicenseDetailsCollection), typeof(LicenseViewModel));

    /// <summary>
    /// Written by the constructor, by LoadLicenseUi, by ValidateLicenseKey when the agreement is
    /// not yet accepted, and by the invalid-key branch of ValidateLicenseKeyUnsafe, so the last of
    /// these to run wins.
    /// </summary>
    public static readonly DependencyProperty LicenseStatusTextProperty = DependencyProperty.Register(nameof(LicenseStatusText), typeof(string), typeof(LicenseViewModel));

    /// <summary>
    /// Assigned only in the finally block of ValidateLicenseKeyUnsafe, so it reflects the outcome
    /// of the latest validation attempt, including the rollbacks run by ValidateLicenseKey.
    /// </summary>
    public static readonly DependencyProperty IsValidLicenseLoadedForProductProperty = DependencyProperty.Register(nameof(IsValidLicenseLoadedForProduct), typeof(bool), typeof(LicenseViewModel));

    /// <summary>
    /// Assigned only when a key is committed in ValidateLicenseKeyUnsafe. A rejected key leaves the
    /// earlier value in place.
    /// </summary>
    public static readonly DependencyProperty IsTrialLicenseProperty = DependencyProperty.Register(nameof(IsTrialLicense), typeof(bool), typeof(LicenseViewModel));

    public static readonly DependencyProperty IsPasteLicenseAvailableProperty = DependencyProperty.Register(nameof(IsPasteLicenseAvailable), typeof(bool), typeof(LicenseViewModel));

    public static readonly DependencyProperty IsFreeApplicationProperty = DependencyProperty.Register(nameof(IsFreeApplication), typeof(bool), typeof(LicenseViewModel));

    public static readonly DependencyProperty IsPublicDataApplicationProperty = DependencyProperty.Register(nameof(IsPublicDataApplication), typeof(bool), typeof(LicenseViewModel));

    public static readonly DependencyProperty IsTrialApplicationProperty = DependencyProperty.Register(nameof(IsTrialApplication), typeof(bool), typeof(LicenseViewModel));
    
    /// <summary>
    /// Refreshed only when a key is committed. A failed validation leaves the previous value, which
    /// LicenseStatus reads before the trial flag.
    /// </summary>
    public static readonly DependencyProperty IsLicenseExpiringSoonProperty = DependencyProperty.Register(nameof(IsLicenseExpiringSoon), typeof(bool), typeof(LicenseViewModel));

    public static readonly DependencyProperty IsDemoSoftwareProperty = DependencyProperty.Register(nameof(IsDemoSoftware), typeof(bool), typeof(LicenseViewModel));

    public static readonly DependencyProperty AcknowledgementsTextProperty = DependencyProperty.Register(nameof(AcknowledgementsText), typeof(string), typeof(LicenseViewModel));

    /// <summary>
    /// AllowOnlineAssistance and AllowForums are set together in the constructor so that at most
    /// one of them is true.
    /// </summary>
    public static readonly DependencyProperty AllowOnlineAssistanceProperty = DependencyProperty.Register(nameof(AllowOnlineAssistance), typeof(bool), typeof(LicenseViewModel));

    public static readonly DependencyProperty AllowForumsProperty = DependencyProperty.Register(nameof(AllowForums), typeof(bool), typeof(LicenseViewModel));

    public static readonly DependencyProperty ForumsUriProperty = DependencyProperty.Register(nameof(ForumsUri), typeof(string), typeof(LicenseViewModel));

    /// <summary>
    /// Holds the preferred agreement language as last chosen by LoadLicenseUi. Unlike
    /// SelectedLicenseLanguage it does not follow the user's choice in the view, so it is the
    /// reference for whether agreeing is allowed.
    /// </summary>
    private LicenseLanguage _currentLicenseLanguage;
    /// <summary>
    /// Predicate used by UpdateLicenseAgreement to find the known-language entry for the preferred
    /// language. That entry's Description names the language in the cannot-agree message.
    /// </summary>
    private bool AgreeLicenseLanguageFilter(LicenseLanguageItem arg)
    {
        return arg.Language == _currentLicenseLanguage;
    }

    /// <summary>
    /// Private wrapper over the field, assigned in the same statement as SelectedLicenseLanguage in
    /// LoadLicenseUi.
    /// </summary>
    private LicenseLanguage _currentLicenseLanguageProperty
    {
        get => _currentLicenseLanguage;
        set => _currentLicenseLanguage = value;
    }

    /// <summary>
    /// Holds the committed key, or null until a key passes every check in ValidateLicenseKeyUnsafe
    /// (or is set through the public LicenseKey setter).
    /// </summary>
    private string _key;
    /// <summary>
    /// Holds the path the committed key came from, or null for clipboard and generated keys.
    /// ValidateLicenseKey keeps it so a rollback can revalidate the old key with its own origin.
    /// </summary>
    private string _fileOrigin;

    /// <summary>
    /// Backing fields for the commands below. Each getter creates its command on first access and
    /// returns the cached instance after that.
    /// </summary>
    private ICommand _upgradeLicenseCommand;
    private ICommand _callMeCommand;
    private ICommand _agreeWithLicenseCommand;
    private ICommand _copyLicenseTextToClipboard;
    private ICommand _copyLicenseDetailsToClipboard;
    private ICommand _useTrialLicenseCommand;
    private ICommand _useFreeLicenseCommand;
    private ICommand _usePublicDataLicenseCommand;
    private ICommand _validateRegistrationCommand;
    private ICommand _requestSupportTriggered;
    private ICommand _goToForumsTriggered;

    public string ApplicationTitle
    {
        get => GetValue<string>(ApplicationTitleProperty);
        set => SetValue(ApplicationTitleProperty, value);
    }

    public ImageSource ApplicationIcon
    {
        get => GetValue<ImageSource>(ApplicationIconProperty);
        set => SetValue(ApplicationIconProperty, value);
    }

    public string ContractType
    {
        get => GetValue<string>(ContractTypeProperty);
        set => SetValue(ContractTypeProperty, value);
    }

    public string FreeLicenseTooltip
    {
        get => GetValue<string>(FreeLicenseTooltipProperty);
        set => SetValue(FreeLicenseTooltipProperty, value);
    }

    public string FreeLicenseLabel
    {
        get => GetValue<string>(FreeLicenseLabelProperty);
        set => SetValue(FreeLicenseLabelProperty, value);
    }

    public string TrialLicenseTooltip
    {
        get => GetValue<string>(TrialLicenseTooltipProperty);
        set => SetValue(TrialLicenseTooltipProperty, value);
    }

    public string TrialLicenseLabel
    {
        get => GetValue<string>(TrialLicenseLabelProperty);
        set => SetValue(TrialLicenseLabelProperty, value);
    }

    public string PublicDataLicenseTooltip
    {
        get => GetValue<string>(PublicDataLicenseTooltipProperty);
        set => SetValue(PublicDataLicenseTooltipProperty, value);
    }

    public string PublicDataLicenseLabel
    {
        get => GetValue<string>(PublicDataLicenseLabelProperty);
        set => SetValue(PublicDataLicenseLabelProperty, value);
    }

    public string PasteLicenseTooltip
    {
        get => GetValue<string>(PasteLicenseTooltipProperty);
        set => SetValue(PasteLicenseTooltipProperty, value);
    }

    public string PasteLicenseLabel
    {
        get => GetValue<string>(PasteLicenseLabelProperty);
        set => SetValue(PasteLicenseLabelProperty, value);
    }

    public string ApplicationVersion
    {
        get => GetValue<string>(ApplicationVersionProperty);
        set => SetValue(ApplicationVersionProperty, value);
    }

    public string ApplicationCopyright
    {
        get => GetValue<string>(ApplicationCopyrightProperty);
        set => SetValue(ApplicationCopyrightProperty, value);
    }

    public string ApplicationBrand
    {
        get => GetValue<string>(ApplicationBrandProperty);
        set => SetValue(ApplicationBrandProperty, value);
    }

    public string ApplicationProductNameWithoutBrand
    {
        get => GetValue<string>(ApplicationProductNameWithoutBrandProperty);
        set => SetValue(ApplicationProductNameWithoutBrandProperty, value);
    }

    public string ApplicationTargetAudience
    {
        get => GetValue<string>(ApplicationTargetAudienceProperty);
        set => SetValue(ApplicationTargetAudienceProperty, value);
    }

    public string ApplicationEdition
    {
        get => GetValue<string>(ApplicationEditionProperty);
        set => SetValue(ApplicationEditionProperty, value);
    }

    public string ApplicationPlatformQualifier
    {
        get => GetValue<string>(ApplicationPlatformQualifierProperty);
        set => SetValue(ApplicationPlatformQualifierProperty, value);
    }

    /// <summary>
    /// The text about for who the agreement text is made.
    /// </summary>
    public string LicensedToText
    {
        get => GetValue<string>(LicensedToTextProperty);
        set => SetValue(LicensedToTextProperty, value);
    }

    /// <summary>
    /// The title of the applicable license agreement.
    /// </summary>
    public string LicenseAgreementTitle
    {
        get => GetValue<string>(LicenseAgreementTitleProperty);
        set => SetValue(LicenseAgreementTitleProperty, value);
    }

    /// <summary>
    /// The text of the applicable license agreement.
    /// </summary>
    public string LicenseAgreementText
    {
        get => GetValue<string>(LicenseAgreementTextProperty);
        set => SetValue(LicenseAgreementTextProperty, value);
    }

    /// <summary>
    /// The text about the agreement acceptance. Null otherwise.
    /// </summary>
    public string LicenseAgreementAcceptedText
    {
        get => GetValue<string>(LicenseAgreementAcceptedTextProperty);
        set => SetValue(LicenseAgreementAcceptedTextProperty, value);
    }

    public ObservableCollection<LicenseLanguageItem> KnownLicenseLanguages
    {
        get => GetValue<ObservableCollection<LicenseLanguageItem>>(KnownLicenseLanguagesProperty);
        set => SetValue(KnownLicenseLanguagesProperty, value);
    }

    public LicenseLanguage SelectedLicenseLanguage
    {
        get => GetValue<LicenseLanguage>(SelectedLicenseLanguageProperty);
        set => SetValue(SelectedLicenseLanguageProperty, value);
    }

    public bool CanAgreeWithCurrentLicenseLanguage
    {
        get => GetValue<bool>(CanAgreeWithCurrentLicenseLanguageProperty);
        set => SetValue(CanAgreeWithCurrentLicenseLanguageProperty, value);
    }

    public string CannotAgreeWithCurrentLicenseLanguageText
    {
        get => GetValue<string>(CannotAgreeWithCurrentLicenseLanguageTextProperty);
        set => SetValue(CannotAgreeWithCurrentLicenseLanguageTextProperty, value);
    }

    public string LicenseDetailsText
    {
        get => GetValue<string>(LicenseDetailsTextProperty);
        set => SetValue(LicenseDetailsTextProperty, value);
    }

    public LicenseDetailsCollection LicenseDetails
    {
        get => GetValue<LicenseDetailsCollection>(LicenseDetailsProperty);
        set => SetValue(LicenseDetailsProperty, value);
    }

    public string LicenseStatusText
    {
        get => GetValue<string>(LicenseStatusTextProperty);
        set => SetValue(LicenseStatusTextProperty, value);
    }

    public bool IsValidLicenseLoadedForProduct
    {
        get => GetValue<bool>(IsValidLicenseLoadedForProductProperty);
        set => SetValue(IsValidLicenseLoadedForProductProperty, value);
    }

    public bool IsTrialLicense
    {
        get => GetValue<bool>(IsTrialLicenseProperty);
        set => SetValue(IsTrialLicenseProperty, value);
    }

    public bool IsPasteLicenseAvailable
    {
        get => GetValue<bool>(IsPasteLicenseAvailableProperty);
        set => SetValue(IsPasteLicenseAvailableProperty, value);
    }

    public bool IsFreeApplication
    {
        get => GetValue<bool>(IsFreeApplicationProperty);
        set => SetValue(IsFreeApplicationProperty, value);
    }

    public bool IsPublicDataApplication
    {
        get => GetValue<bool>(IsPublicDataApplicationProperty);
        set => SetValue(IsPublicDataApplicationProperty, value);
    }

    public bool IsTrialApplication
    {
        get => GetValue<bool>(IsTrialApplicationProperty);
        set => SetValue(IsTrialApplicationProperty, value);
    }

    public bool IsLicenseExpiringSoon
    {
        get => GetValue<bool>(IsLicenseExpiringSoonProperty);
        set => SetValue(IsLicenseExpiringSoonProperty, value);
    }

    public bool IsDemoSoftware
    {
        get => GetValue<bool>(IsDemoSoftwareProperty);
        set =>
            SetValue(IsDemoSoftwareProperty,
                     LicenseUtility.AllowsTrialLicenseKey(owner, ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "IsDemoSoftware")));
    }


    public string AcknowledgementsText
    {
        get => GetValue<string>(AcknowledgementsTextProperty);
        set => SetValue(AcknowledgementsTextProperty, value);
    }

    /// <summary>
    /// The setter is private, and in this class only the constructor assigns it, from the product's
    /// community forums URL.
    /// </summary>
    public string ForumsUri
    {
        get => GetValue<string>(ForumsUriProperty);
        private set => SetValue(ForumsUriProperty, value);
    }

    /// <summary>
    /// Field-backed rather than a dependency property, so setting it raises no change notification.
    /// Bindings learn about a new key through the properties that LoadLicenseUi refreshes.
    /// </summary>
    public string LicenseKey
    {
        get => _key;
        set => _key = value;
    }

    /// <summary>
    /// Recomputed on every read from the current user settings and license info. It is true only
    /// when a key is loaded, an acceptance time is stored, and the accepted variant code equals the
    /// loaded license's. A null variant on both sides also counts as a match. Example: acceptance
    /// is stored for variant A and then a variant B key is loaded, so this returns false.
    /// UpdateLicenseAgreement then wipes the stored acceptance, so agreeing is needed again even if
    /// the A key comes back.
    /// </summary>
    public bool IsValidLicenseAgreement
    {
        get
        {
            ProductInstallationUserSettings userSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);
            LicenseInfo                     licenseInfo  = LicenseUtility.GetLicenseInfo(owner, executionOptions);

            if (!string.IsNullOrEmpty(LicenseKey))
            {
                if (userSettings.DateTimeLicenseAcceptedUtc.HasValue)
                {
                    return userSettings.LastAcceptedLicenseVariantCode ==
                           licenseInfo?.VariantCode;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Checks the shop-acquire privilege with fresh execution options on every read.
    /// LicenseShopActionText uses it to decide whether a valid license offers an edit action.
    /// </summary>
    public bool CanAquireLicense
    {
        get
        {
            var executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "CanAquireLicense");

            return UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_license_acquire_shop");
        }
    }

    /// <summary>
    /// Expiring soon is checked before trial, so an expiring trial shows as expiring. The icon and
    /// shop text have no expiring case and fall to their default branch.
    /// </summary>
    /// <summary>
    /// Whether the program may go on once the licence window closes: a valid licence agreement is in force.
    /// </summary>
    public bool WantToContinueAfterClosing()
    {
        // Unlike AgreedWithLicenseCommand, this ignores IsValidLicenseLoadedForProduct and reports
        // no message.
        return IsValidLicenseAgreement;
    }

    /// <summary>
    /// Derived on every read. The agreement check comes first, so an unaccepted or mismatched
    /// agreement reads as None even when the key itself validated. LoadLicenseUi raises change
    /// notifications for this property and the icon because neither has a setter.
    /// </summary>
    internal LicenseStatus LicenseStatus
    {
        get
        {
            if (!IsValidLicenseAgreement)
            {
                return LicenseStatus.None;
            }

            if (IsLicenseExpiringSoon)
            {
                return LicenseStatus.LicenseExpiringSoon;
            }

            if (IsTrialLicense)
            {
                return LicenseStatus.LicenseTrial;
            }

            return LicenseStatus.LicenseValid;
        }
    }

    public ImageSource LicenseStatusIcon
    {
        get
        {
            // Builds a new image source from an application resource on every read, choosing the
            // resource by LicenseStatus.
            var executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "LicenseStatusIcon");

            switch (LicenseStatus)
            {
                case LicenseStatus.None:
                    return UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, "/Resources/delete_16.png");
                case LicenseStatus.LicenseTrial:
                    return UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, "/Resources/warning_yellow_16.png");
                case LicenseStatus.LicenseValid:
                default:
                    return UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, "/Resources/finished_16.png");
            }
        }
    }

    /// <summary>
    /// Text on the action button to acquire an agreement key.
    /// </summary>
    public string LicenseShopActionText
    {
        get
        {
            // None and trial both offer acquiring an agreement. A valid license offers editing
            // only when the user holds the shop privilege; otherwise the result is null and the
            // button has no text.
            switch (LicenseStatus)
            {
                case LicenseStatus.None:
                    return DataContext.Current.Translations.fenladex_acquire_agreement;
                case LicenseStatus.LicenseTrial:
                    return DataContext.Current.Translations.fenladex_acquire_agreement;
                case LicenseStatus.LicenseValid:
                default:
                    if (CanAquireLicense)
                    {
                        return DataContext.Current.Translations.fenladex_edit_agreement;
                    }

                    return null;
            }
        }
    }

    public bool AllowOnlineAssistance
    {
        get => (bool)GetValue(AllowOnlineAssistanceProperty);
        set => SetValue(AllowOnlineAssistanceProperty, value);
    }

    public bool AllowForums
    {
        get => (bool)GetValue(AllowForumsProperty);
        set => SetValue(AllowForumsProperty, value);
    }

    public LicenseViewModel(GlobalState         owner,
                            ExecutionOptions    executionOptions)
        : base(owner, executionOptions)
    {
        // Start time for the construction timing that is written to the trace near the end.
        DateTime start = DateTime.UtcNow;

        try
        {
            // Failures of the individual capability checks are collected here so that one failing
            // check does not stop the others. They are raised together only after the stored key
            // has been loaded.
            var exceptions = new List<Exception>();

            // Runs first and outside the collecting blocks. If it throws, the outer catch handles
            // the exception and none of the properties below are set.
            UtilityBase.Current.CheckFormFunctionAccess(owner, executionOptions, "fenladex_license");

            ApplicationTitle = GenericUIHelper.FormatWindowTitle(owner, executionOptions, DataContext.Current.Translations.fenladex_agreement);

            ApplicationIcon = WindowsUIHelper.GetApplicationIconSourceLarge(owner, executionOptions);

            ApplicationVersion = Basics.Application.GetApplicationVersion(owner, executionOptions);

            ApplicationCopyright = ApplicationHelper.GetApplicationCopyrightText(owner, executionOptions)
                .ReplaceLineEndings2(" ");

            ApplicationBrand = ProductBrand.GetApplicationBrand(owner, executionOptions).CommercialLabel;
            ApplicationProductNameWithoutBrand = ProductBrand.GetApplicationBrand(owner, executionOptions).GetApplicationPreferredCasing(ApplicationHelper.GetApplicationShortNameWithoutBrand(owner, executionOptions));

            ContractType = DataContext.Current.Translations.fenladex_agreement;
            ApplicationTargetAudience = ApplicationHelper.GetApplicationTargetAudience(owner, executionOptions);
            ApplicationEdition        = ApplicationHelper.GetApplicationEdition(owner, executionOptions);

            ApplicationPlatformQualifier = "windows";

            AcknowledgementsText = null;

            FreeLicenseTooltip = DataContext.Current.Translations.fenladex_use_free_license_tooltip;
            FreeLicenseLabel   = ApplicationHelper.ApplicationFreeLicenseLabel;

            TrialLicenseTooltip = DataContext.Current.Translations.fenladex_use_trial_license_tooltip;
            TrialLicenseLabel   = DataContext.Current.Translations.fenladex_try_all_features;

            PublicDataLicenseTooltip = DataContext.Current.Translations.fenladex_use_public_data_license_tooltip;
            PublicDataLicenseLabel   = DataContext.Current.Translations.fenladex_use_public_data_license;

            PasteLicenseLabel   = DataContext.Current.Translations.fenladex_license_key_paste_from_clipboard;
            // A non-empty license type name selects the tooltip wording that names the type;
            // otherwise the generic tooltip is used.
            string licenseTypeName = LicenseUtility.GetTypeName(owner, executionOptions);

            if (!string.IsNullOrEmpty(licenseTypeName))
            {
                PasteLicenseTooltip =
                    DataContext.Current.Translations.fenladex_license_key_paste_from_clipboard_tooltip_par1.FormatSafe(licenseTypeName);
            }
            else
            {
                PasteLicenseTooltip =
                    DataContext.Current.Translations.fenladex_license_key_paste_from_clipboard_tooltip;
            }

            // The ObservableCollection constructor copies the known languages into a new
            // collection for the view to bind to. UpdateLicenseAgreement searches this collection
            // for the preferred language's description.
            KnownLicenseLanguages = new ObservableCollection<LicenseLanguageItem>(LicenseHelper.KnownLicenseLanguages);

            try
            {
                // Each offer needs both that the application supports that license kind and that
                // the user holds the matching offer privilege. The && skips the privilege check
                // when the application does not support the kind.
                IsFreeApplication =
                    ApplicationHelper.GetApplicationHasFreeLicense(owner, executionOptions) &&
                    UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_license_offer_free");
            }
            catch (Exception e)
            {
                exceptions.Add(e);
            }

            try
            {
                IsPublicDataApplication =
                    ApplicationHelper.GetApplicationHasPublicDataLicense(owner, executionOptions) &&
                    UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_license_offer_public_data");
            }
            catch (Exception e)
            {
                exceptions.Add(e);
            }

            try
            {
                IsTrialApplication =
                    ApplicationHelper.GetApplicationHasTrialLicense(owner, executionOptions) &&
                    UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_license_offer_trial");
            }
            catch (Exception e)
            {
                exceptions.Add(e);
            }

            ProductInstallationUserSettings userSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

            try
            {
                // LicenseKey is still null here because the stored key is only validated further
                // down, so this first status text describes the state with no committed key. If a
                // stored key exists, LoadLicenseUi replaces it after validation.
                LicenseStatusText = LicenseUtility.GetLicenseStatusText(owner, executionOptions, LicenseKey, userSettings.DateTimeLicenseAcceptedUtc);
            }
            catch (Exception e)
            {
                exceptions.Add(e);
            }

            try
            {
                IsDemoSoftware = LicenseUtility.AllowsTrialLicenseKey(owner, executionOptions);
            }
            catch (Exception e)
            {
                exceptions.Add(e);
            }

            try
            {
                // Controls whether pasting a key from the clipboard is offered, based only on the
                // paste privilege.
                IsPasteLicenseAvailable = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_license_paste_key");
            }
            catch (Exception e)
            {
                exceptions.Add(e);
            }

            ForumsUri = Basics.Product.GetCommunityForumsUrl(owner, executionOptions);

            // The two help channels exclude each other. Users privileged to visit forums get
            // forums, but only when a URL exists, and no online assistance; everyone else gets
            // online assistance and no forums. Example: a privileged user with an empty forums URL
            // ends up with both flags false.
            if (UtilityBase.Current.IsUserPrivilegedVisitForums(owner, executionOptions))
            {
                AllowOnlineAssistance = false;
                AllowForums           = !string.IsNullOrEmpty(ForumsUri);
            }
            else
            {
                AllowOnlineAssistance = true;
                AllowForums           = false;
            }

            // Records the offer configuration computed above so the set of buttons shown can be
            // traced later.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Agreement tab configuration for {ApplicationTitle} version {ApplicationVersion}: Is free {IsFreeApplication}, Is Public Data {IsPublicDataApplication}, Is trial {IsTrialApplication}, Is demo {IsDemoSoftware}, Paste agreement key available {IsPasteLicenseAvailable}.",
                "itgenlil020");

            #region Load license key from existing user settings

            // Decrypts the key stored in the producer user settings. The null-conditional passes
            // null bytes when nothing is stored, and an empty result skips validation entirely.
            string licenseKey =
                LicenseUtility.DecryptLicenseKey(
                    owner,
                    executionOptions,
                    Draritix.Producer.UserSettings.GetEncryptedLicenseKey(owner, executionOptions)?.Bytes, false, null);

            if (!string.IsNullOrEmpty(licenseKey))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Current agreement key of {licenseKey.Length:N0} characters.",
                    "itgenlil021");

                // Passes the last used installation settings file as the key's origin. If
                // validation fails, ValidateLicenseKey rolls back to the previous key, which is
                // still null at this point, and the outer catch reports the error.
                ValidateLicenseKey(owner, executionOptions, licenseKey, ProductInstallationUserSettings.LastUsedUserSettingsFile);
            }

            #endregion Load license key from existing user settings

            // Measures the whole constructor, including validation of the stored key.
            double applicationOpenMs = (DateTime.UtcNow - start).TotalMilliseconds;
            DraritixTrace.WriteLine(owner, executionOptions, $"Initializing {nameof(LicenseViewModel)} took {applicationOpenMs:N0} ms", "itgenlil022", durationMs: applicationOpenMs);

            // The collected capability failures are raised as one throw, which the outer catch
            // below hands to the unexpected-exception handler. They therefore follow the same
            // reporting path as any other construction failure.
            if (exceptions.Any())
            {
                ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, exceptions);
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Reads the clipboard text, converts it with ToUs7Ascii, extracts the key from any surrounding
    /// sentence, and validates it with no file origin. Every failure, including an empty extracted
    /// key rejected by ValidateLicenseKey, is reported through the shared handler instead of being
    /// thrown.
    /// </summary>
    private void ValidateLicenseFromClipboard()
    {
        ExecutionOptions functionExecutionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "ValidateLicenseFromClipboard");

        try
        {
            string licenseKeyWithSentence = UtilityBase.Current.GetClipboardText(owner, functionExecutionOptions, "itgenwcb043").ToUs7Ascii();
            string licenseKey = LicenseUtility.ExtractLicenseKeyFromText(owner, functionExecutionOptions, licenseKeyWithSentence);

            ValidateLicenseKey(Owner, functionExecutionOptions, licenseKey, null);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, functionExecutionOptions, null, ex);
        }
    }

    /// <summary>
    /// Wraps ValidateLicenseKeyUnsafe. It rejects an empty key, informs the user when the same key
    /// is entered again, applies the trial-key rule for builds that disallow trial keys, and
    /// refreshes the window. On any exception it revalidates the previous key and origin, reloads
    /// the UI and rethrows, so the caller sees the error while the earlier key stays in force. If
    /// revalidating the old key also throws, that exception propagates instead.
    /// </summary>
    private void ValidateLicenseKey(GlobalState      owner,
                                    ExecutionOptions executionOptions,
                                    string           key,
                                    string           fileOrigin)
    {
        // Store this for a possible rollback.
        string old_licenseKey = LicenseKey;
        string old_fileOrigin = _fileOrigin;

        try
        {
            // A null or empty key is rejected before anything changes. The catch below still
            // revalidates the old key, which also refreshes the current state.
            if (string.IsNullOrEmpty(key))
            {
                throw new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlic214",
                    errorMessage: DataContext.Current.Translations.fenladex_agreement_key_clipboard_empty,
                    hint: DataContext.Current.Translations.fenladex_agreement_key_clipboard_empty_hint);
            }

            // Entering the key that is already committed only adds an information message;
            // validation still runs again.
            if (old_licenseKey == key)
            {
                GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_license_lic819_user_message, null, null, MessageType.Information, "itgenlic819");
            }

            // Commits the key on success. On any rejection it throws after its own finally block
            // has already refreshed the flag and the UI.
            ValidateLicenseKeyUnsafe(owner, executionOptions, key, fileOrigin);

            // A build that does not allow trial keys must not end up with a trial license.
            // Example: AllowsTrialLicenseKey is false and the new key is a trial key. The old key
            // is revalidated, then a validation error naming the build configuration is thrown,
            // and the catch below revalidates the old key a second time before rethrowing.
            if (!LicenseUtility.AllowsTrialLicenseKey(owner, executionOptions))
            {
                if (LicenseUtility.GetLicenseInfo(owner, executionOptions)?.IsTrialLicense ?? false)
                {
                    ValidateLicenseKeyUnsafe(owner, executionOptions, old_licenseKey, old_fileOrigin);

                    string buildConfiguration = AssemblyInfo.GetApplicationAssemblyInfo(owner, executionOptions).Configuration;

                    throw new ValidationException(
                        owner, executionOptions, "itgenlic183",
                        DataContext.Current.Translations.fenladex_lic183_user_message_par1.FormatSafe(buildConfiguration),
                        DataContext.Current.Translations.fenladex_lic183_hint);
                }
            }

            LoadLicenseUi(owner, executionOptions);

            // A null accepted text means the loaded agreement has not been agreed to. The status
            // line then asks the user to accept the conditions, replacing the status text that
            // LoadLicenseUi just set.
            if (LicenseAgreementAcceptedText == null)
            {
                LicenseStatusText = DataContext.Current.Translations.fenladex_agree_conditions;
            }
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Restore previous agreement key upon error {e}", "itgenlil023", LoggingLevel.Error);

            // Restores the previous key and origin. An empty old key takes the no-key path, which
            // leaves IsValidLicenseLoadedForProduct false.
            ValidateLicenseKeyUnsafe(owner, executionOptions, old_licenseKey, old_fileOrigin);
            LoadLicenseUi(owner, executionOptions);

            throw;
        }
    }

    /// <summary>
    /// Refreshes every license-dependent part of the window from the loaded license: the preferred
    /// language, verification text, licensed-to line, agreement text and acceptance, details, and
    /// status. It runs after every validation attempt, successful or not, from the finally block of
    /// ValidateLicenseKeyUnsafe, and again from ValidateLicenseKey.
    /// </summary>
    private void LoadLicenseUi(GlobalState owner, ExecutionOptions executionOptions)
    {
        LicenseLanguage newLicenseLanguage = LicenseUtility.GetPreferredLicenseLanguage(owner, executionOptions);
        // The chained assignment sets SelectedLicenseLanguage first, and its change callback runs
        // UpdateLicenseAgreement while _currentLicenseLanguage still holds the old language. Only
        // after that is the field updated.
        _currentLicenseLanguageProperty = SelectedLicenseLanguage = newLicenseLanguage;

        UpdateVerificationText(owner, executionOptions);
        UpdateAgreementLicensedToText(owner, executionOptions);

        // Needed because the property callback does not fire when the preferred language equals
        // the current selection, and when it does fire the field is not yet updated. Here both
        // values are equal, so CanAgreeWithCurrentLicenseLanguage ends up true.
        UpdateLicenseAgreement(owner, executionOptions, newLicenseLanguage);

        UpdateAgreementConfigurationText(owner, executionOptions);

        var userSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

        // Recomputed from the committed key and the stored acceptance time, which
        // UpdateLicenseAgreement may have just cleared.
        LicenseStatusText = LicenseUtility.GetLicenseStatusText(owner, executionOptions, LicenseKey, userSettings.DateTimeLicenseAcceptedUtc);

        // LicenseStatus and LicenseStatusIcon have no backing dependency property, so these
        // explicit notifications are how bindings learn that they changed.
        this.OnPropertyChanged(nameof(LicenseStatus));
        this.OnPropertyChanged(nameof(LicenseStatusIcon));
        this.OnPropertyChanged(nameof(LicenseStatusText));
    }

    /// <summary>
    /// Validates one key and, if it passes every check, commits it: LicenseKey, origin, trial flag,
    /// encrypted storage and the expiring flag. Any rejection throws with the key and license
    /// identifiers attached to Exception.Data. The finally block always records the outcome in
    /// IsValidLicenseLoadedForProduct and reloads the UI. An empty key is not an error: it only
    /// logs and leaves the product without a valid license, which is how a rollback to "no key"
    /// works.
    /// </summary>
    private void ValidateLicenseKeyUnsafe(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           licenseKey,
        string           fileOrigin)
    {
        // Starts false and becomes true only after Validate and the application check both
        // succeed. The catch forces it back to false, so the finally block publishes false for
        // every path that throws, including failures after the commit.
        var validLicenseAgreement = false;

        try
        {
            DateTime timingStart = DateTime.UtcNow;

            if (!string.IsNullOrEmpty(licenseKey))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Validate agreement key of {licenseKey.Length:N0} characters.", "itgenlil024",
                    quantity: (long)licenseKey.Length);

                var connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

                // The result carries the license info and, when the key is invalid, an optional
                // exception that explains why.
                var validation = LicenseUtility.Validate(owner, executionOptions, connectionManager, licenseKey, null, true, fileOrigin);

                var validatedLicenseInfo = validation.License;
                validLicenseAgreement = validation.IsValid;

                var userSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

                if (validLicenseAgreement)
                {
                    string openExceptionNaturalKey = validatedLicenseInfo?.Id;

                    // A technically valid key must also be allowed for this application. When it
                    // is not, the out values supply the message, hint and code used by the else
                    // branch below.
                    validLicenseAgreement =
                        LicenseHelper.IsApplicationAllowedByLicense(owner, executionOptions, true, out string mismatchRequest, out string mismatchRequestHint, out string mismatchRequestCode);

                    if (validLicenseAgreement)
                    {
                        // Runs before the key is committed; if it throws, the catch and finally
                        // below run with nothing stored.
                        LicenseUtility.CheckAllowedCombinationBinaryAndSoftLicense(owner, executionOptions);

                        // When the license needs user details and the user does not provide them,
                        // the key is rejected with itgenlic397 and is not committed.
                        if (
                            LicenseUtility.RequiresUserInformation &&
                            !UtilityBase.Current.RequestUserInformation(owner, executionOptions))
                        {
                            throw new DraritixLicenceException(owner, executionOptions, "itgenlic397", DataContext.Current.Translations.fenladex_personal_information_required, DataContext.Current.Translations.fenladex_please_enter_person_information);
                        }

                        // This is the commit point. Every check before this line can still reject
                        // the key without changing LicenseKey or _fileOrigin.
                        LicenseKey   = licenseKey;
                        _fileOrigin  = fileOrigin;
                        IsTrialLicense = validatedLicenseInfo?.IsTrialLicense ?? false;

                        // Store the license for future usage at connection managers.
                        bool savingKeyOfferWaitDialog =
                            !string.Equals(
                                LicenseUtility.DecryptLicenseKey(owner, executionOptions, Draritix.Producer.UserSettings.GetEncryptedLicenseKey(owner, executionOptions)?.Bytes, false, null),
                                licenseKey,
                                StringComparison.Ordinal);

                        // Encrypts the key and stores it with the name of the encryption approach.
                        // The comparison just above reads the stored key before this overwrite, so
                        // it sees the previous value. Example: revalidating the stored key at
                        // startup gives false and no disconnect, while pasting a different key
                        // gives true and a disconnect below.
                        byte[] bytes = LicenseUtility.EncryptLicenseKey(owner, executionOptions, licenseKey, true);
                        string encryptionApproach = LicenseUtility.GetEncryptionApproach(owner, executionOptions);

                        Draritix.Producer.UserSettings.SetEncryptedLicenseKey(owner, executionOptions, new SerializableByteArray(bytes), encryptionApproach);

                        // Persists the settings so the new key is loaded from storage by the
                        // constructor on the next start.
                        UtilityBase.Current.SaveApplicationSettings(owner, executionOptions, false);

                        IsLicenseExpiringSoon = LicenseUtility.GetIsCurrentLicenseExpiringSoon(owner, executionOptions);

                        // A changed key disconnects any logged-on connection through
                        // DisconnectCommand; an unchanged key leaves the connection alone.
                        if (savingKeyOfferWaitDialog)
                        {
                            DisconnectCommand();
                        }

                        string messageId;

                        // Picks the first matching kind in this order: trial, freemium, consultant
                        // module, open data, unpaid, then general. Example: a license flagged both
                        // trial and freemium reports itgenlic407.
                        if (validatedLicenseInfo?.IsTrialLicense == true)
                        {
                            messageId = "itgenlic407";
                        }
                        else if (validatedLicenseInfo?.IsFreemiumLicense == true)
                        {
                            messageId = "itgenlic408";
                        }
                        else if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeConsultant"))
                        {
                            messageId = "itgenlic409";
                        }
                        else if (validatedLicenseInfo?.IsOpenDataLicense == true)
                        {
                            messageId = "itgenlic410";
                        }
                        else if (validatedLicenseInfo?.IsUnpaidLicense == true)
                        {
                            messageId = "itgenlic436";
                        }
                        else
                        {
                            messageId = "itgenlic108";
                        }

                        // Success is reported by building a licence exception that carries the
                        // success text and handing it to the shared handler. The license id and
                        // contract code travel in Data. The exception is not thrown, so the commit
                        // stands.
                        var licenseException =
                            new DraritixLicenceException(
                                owner,
                                executionOptions,
                                messageId,
                                DataContext.Current.Translations.fenladex_agreement_key_validated_success);

                        licenseException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", openExceptionNaturalKey);
                        licenseException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-agreement-view-agreement-contract-code", validatedLicenseInfo?.LicenseContractCode);

                        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, licenseException, false, null, false);
                    }
                    else
                    {
                        string message;
                        string hint;

                        // With no specific mismatch message, the generic not-for-this-application
                        // text is used and the code defaults to itgenlic160. With a message, that
                        // message and its hint are used and the code defaults to itgenlic707. A
                        // code supplied by the application check is kept in both cases.
                        if (string.IsNullOrEmpty(mismatchRequest))
                        {
                            if (string.IsNullOrEmpty(mismatchRequestCode))
                            {
                                mismatchRequestCode = "itgenlic160";
                            }

                            message =
                                DataContext.Current.Translations.fenladex_license_invalid_provided_for_application_par1.FormatSafe(ApplicationHelper.GetApplication(owner, executionOptions).KnownApplication);
                            hint = DataContext.Current.Translations.fenladex_license_invalid_provided_for_application_hint;
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(mismatchRequestCode))
                            {
                                mismatchRequestCode = "itgenlic707";
                            }

                            message = mismatchRequest;
                            hint    = mismatchRequestHint;
                        }

                        // Thrown after the key passed Validate but before the commit, so
                        // LicenseKey keeps its earlier value; the catch and finally below still
                        // run.
                        throw new DraritixLicenceException(
                            owner, executionOptions, mismatchRequestCode,
                            message,
                            hint,
                            naturalKey: validatedLicenseInfo?.NaturalKey);
                    }
                }
                else
                {
                    // The license key is not valid.
                    // Offer license information.

                    LicenseStatusText = LicenseUtility.GetLicenseStatusText(Owner, executionOptions, licenseKey, userSettings.DateTimeLicenseAcceptedUtc);

                    // The validator's own exception is preferred. Otherwise a non-empty status
                    // text is wrapped as itgenlic161, and failing that the generic invalid message
                    // itgenlic086 is used. Example: Validate gives no exception and the status
                    // text is empty, so itgenlic086 is thrown.
                    Exception exception =
                        validation.Exception;

                    if (exception == null &&
                        !string.IsNullOrEmpty(LicenseStatusText))
                    {
                        exception = new DraritixLicenceException(
                            owner, executionOptions, "itgenlic161",
                            LicenseStatusText,
                            innerException: exception);
                    }

                    if (exception == null)
                    {
                        exception = new DraritixLicenceException(owner, executionOptions, "itgenlic086", DataContext.Current.Translations.fenladex_agreement_invalid_provided);
                    }

                    throw exception;
                }
            }
            else
            {
                // A null or empty key skips validation without throwing. A rollback to a previous
                // "no key" state relies on this path.
                validLicenseAgreement = false;

                DraritixTrace.WriteLine(owner, executionOptions, "No license key provided for validation.", "itgenlil025");
            }

            // Written only on paths that do not throw; failures leave through the catch without a
            // timing entry.
            double validationMs = (DateTime.UtcNow - timingStart).TotalMilliseconds;
            DraritixTrace.WriteLine(owner, executionOptions, $"Validating agreement key took {validationMs:N0} ms", "itgenlil026", durationMs: validationMs);
        }
        catch (Exception ex)
        {
            validLicenseAgreement = false;

            // License info is read again so the rethrown exception carries the key together with
            // the id and contract code of whichever license is current after the failure.
            LicenseInfo? validatedLicenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-agreement-key", licenseKey);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-agreement-view-agreement-key-id", validatedLicenseInfo?.Id);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-agreement-view-agreement-contract-code", validatedLicenseInfo?.LicenseContractCode);

            throw;
        }
        finally
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Set is valid agreements loaded for product to {validLicenseAgreement}.", "itgenlil027");

            // Runs on success, on every rejection and on the empty-key path, so both the flag and
            // the window show the result of this call, including during rollbacks started by
            // ValidateLicenseKey.
            IsValidLicenseLoadedForProduct = validLicenseAgreement;

            LoadLicenseUi(owner, executionOptions);
        }
    }

    /// <summary>
    /// Shows the loaded license's one-line description, or null when there is no license info. If
    /// reading fails, the error is reported and the previous text stays.
    /// </summary>
    private void UpdateAgreementLicensedToText(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            LicenseInfo? license = LicenseUtility.GetLicenseInfo(owner, executionOptions);

            LicensedToText = license?.OneLineDescription;
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Loads the agreement text and title in the requested language, decides whether agreeing is
    /// allowed in that language, and syncs the acceptance state. It is called from LoadLicenseUi
    /// and from the language-change callback. When IsValidLicenseAgreement is false it clears and
    /// saves the stored acceptance, so loading a different variant or no key erases an earlier
    /// acceptance. Errors are reported here rather than thrown.
    /// </summary>
    public void UpdateLicenseAgreement(GlobalState owner, ExecutionOptions executionOptions, LicenseLanguage agreementLanguage)
    {
        try
        {
            var timingStart = DateTime.UtcNow;

            LicenseAgreementText  = LicenseUtility.GetLicenseText(owner, executionOptions, agreementLanguage);
            LicenseAgreementTitle = LicenseUtility.GetLicenseTitle(owner, executionOptions, agreementLanguage).TrimEndAllWhitespaces();

            // Looks up the description of the preferred language, not of the requested one,
            // because the message tells the user which language they may agree in. When the list
            // is null or has no entry, the enum name is used instead.
            string? agreementLanguageText = KnownLicenseLanguages?.Where(AgreeLicenseLanguageFilter).FirstOrDefault()?.Description;

            if (string.IsNullOrEmpty(agreementLanguageText))
            {
                agreementLanguageText = _currentLicenseLanguage.ToString();
            }

            // Example: the preferred language is X and the user selects Y. The agreement is shown
            // in Y, agreeing is disabled, and the message names X's description.
            CanAgreeWithCurrentLicenseLanguage         = _currentLicenseLanguage == agreementLanguage;
            CannotAgreeWithCurrentLicenseLanguageText =
                DataContext.Current.Translations.fenladex_agreement_only_agree_in_preferred_language_par1.FormatSafe(agreementLanguageText);

            var userSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

            // The accepted text shows the stored acceptance time and the variant code. The quoted
            // separators in the pattern keep '-' and ':' fixed in every culture. GetValueOrDefault
            // never falls back here, because IsValidLicenseAgreement required a stored time.
            if (IsValidLicenseAgreement)
            {
                LicenseInfo? validatedLicenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                LicenseAgreementAcceptedText =
                    DataContext.Current.Translations.fenladex_agreed_agreement_on_datetime_par2.FormatSafe(
                        userSettings.DateTimeLicenseAcceptedUtc.GetValueOrDefault().ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"),
                        validatedLicenseInfo?.VariantCode);
            }
            else
            {
                // When the agreement is not accepted for the loaded variant, all three acceptance
                // fields are cleared and saved, so agreeing is required again on later starts as
                // well.
                userSettings.LastAcceptedLicenseVariantCode = null;
                userSettings.DateTimeLicenseAcceptedUtc  = null;
                userSettings.LicenseAcceptedVia          = null;

                UtilityBase.Current.SaveApplicationSettings(owner, executionOptions, false);

                LicenseAgreementAcceptedText = null;
            }

            double openAgreementMs = (DateTime.UtcNow - timingStart).TotalMilliseconds;
            DraritixTrace.WriteLine(owner, executionOptions, $"Updating agreement took {openAgreementMs:N0} ms", "itgenlil028", durationMs: openAgreementMs);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Builds the structured details for the license from its entries marked DisplayToUser. With no
    /// committed key, no license info or no such entries, LicenseDetails becomes null.
    /// </summary>
    private void UpdateAgreementConfigurationText(GlobalState owner, ExecutionOptions executionOptions)
    {
        var functionExecutionOptions = executionOptions;

        try
        {
            DateTime timingStart = DateTime.UtcNow;

            IList<LicenseDetailsEntry>? details;

            if (!string.IsNullOrEmpty(LicenseKey))
            {
                // The null-conditional stops the chain when there is no license info, which leaves
                // details null.
                details = LicenseUtility
                    .GetLicenseInfo(owner, executionOptions)
                    ?.GetDetailsEntries(owner, executionOptions)
                    .Where(f => f.DisplayToUser)
                    .ToList();
            }
            else
            {
                details = null;
            }

            if (details != null && details.Count > 0)
            {
                LicenseDetails = new LicenseDetailsCollection();

                // Pairs each Licensee entry with every Licensor entry of the same Name. A name
                // present on only one side produces no row, and duplicated names produce one row
                // per pair. Example: Licensee "Users" = 5 and Licensor "Users" = 10 give one row
                // with 5 and 10, described by the licensor entry's translated name.
                LicenseDetails.LicenseeLicensor =
                    (from l in details
                     where l.Type == "Licensee"
                     join r in details
                         on l.Name equals r.Name
                     where r.Type == "Licensor"
                     select
                         new LicenseDetailsLicenseeLicensor()
                         { Description = ((ITranslator)Helpers.Translations).GetTranslation(owner, functionExecutionOptions, r.TranslatableName), LicenseeValue = l.Value, LicensorValue = r.Value, DealerValue = r.Value })
                    .ToList();

                // General and Limitation entries become restriction rows. FormatObject turns array
                // values into comma-separated text.
                LicenseDetails.Restrictions =
                    details
                        .Where(
                            f => f.Type == "General" || f.Type == "Limitation")
                        .Select(
                            f =>
                                new LicenseDetailsRestrictions()
                                { Description = ((ITranslator)Helpers.Translations).GetTranslation(owner, functionExecutionOptions, f.TranslatableName), Value = f.Value, ValueFormatted = FormatObject(f.Value) })
                        .ToList();

                // Five lists, in the order product, provider, DraritixSql, UDF, country, hold the
                // translated names of entries whose value is the boolean true, each list sorted by
                // name. Entries of these types with non-boolean values appear in neither Included
                // nor Excluded.
                LicenseDetails.Included =
                    new LicenseDetailsProductProviders(
                        details.Where(
                                f => f.Type == "Product" && f.Value is Boolean && (Boolean)f.Value)
                            .Select(
                                f => ((ITranslator)Helpers.Translations).GetTranslation(owner, functionExecutionOptions, f.TranslatableName))
                            .OrderBy(
                                f => f)
                            .ToList(),
                        details.Where(
                                f => f.Type == "Provider" && f.Value is Boolean && (Boolean)f.Value)
                            .Select(
                                f => ((ITranslator)Helpers.Translations).GetTranslation(owner, functionExecutionOptions, f.TranslatableName))
                            .OrderBy(
                                f => f)
                            .ToList(),
                        details.Where(
                                f => f.Type == "DraritixSql" && f.Value is Boolean && (Boolean)f.Value)
                            .Select(
                                f => ((ITranslator)Helpers.Translations).GetTranslation(owner, functionExecutionOptions, f.TranslatableName))
                            .OrderBy(
                                f => f)
                            .ToList(),
                        details.Where(
                                f => f.Type == "UDF" && f.Value is Boolean && (Boolean)f.Value)
                            .Select(
                                f => ((ITranslator)Helpers.Translations).GetTranslation(owner, functionExecutionOptions, f.TranslatableName))
                            .OrderBy(
                                f => f)
                            .ToList(),
                        details.Where(
                                f => f.Type == "Country" && f.Value is Boolean && (Boolean)f.Value)
                            .Select(
                                f => ((ITranslator)Helpers.Translations).GetTranslation(owner, functionExecutionOptions, f.TranslatableName))
                            .OrderBy(
                                f => f)
                            .ToList());

                // Holds the same five lists built from entries whose boolean value is false.
                LicenseDetails.Excluded =
                    new LicenseDetailsProductProviders(
                        details.Where(
                                f => f.Type == "Product" && f.Value is Boolean && !(Boolean)f.Value)
                            .Select(
                                f => ((ITranslator)Helpers.Translations).GetTranslation(owner, functionExecutionOptions, f.TranslatableName))
                            .OrderBy(
                                f => f)
                            .ToList(),
                        details.Where(
                                f => f.Type == "Provider" && f.Value is Boolean && !(Boolean)f.Value)
                            .Select(
                                f => ((ITranslator)Helpers.Translations).GetTranslation(owner, functionExecutionOptions, f.TranslatableName))
                            .OrderBy(
                                f => f)
                            .ToList(),
                        details.Where(
                                f => f.Type == "DraritixSql" && f.Value is Boolean && !(Boolean)f.Value)
                            .Select(
                                f => ((ITranslator)Helpers.Translations).GetTranslation(owner, functionExecutionOptions, f.TranslatableName))
                            .OrderBy(
                                f => f)
                            .ToList(),
                        details.Where(
                                f => f.Type == "UDF" && f.Value is Boolean && !(Boolean)f.Value)
                            .Select(
                                f => ((ITranslator)Helpers.Translations).GetTranslation(owner, functionExecutionOptions, f.TranslatableName))
                            .OrderBy(
                                f => f)
                            .ToList(),
                        details.Where(
                                f => f.Type == "Country" && f.Value is Boolean && !(Boolean)f.Value)
                            .Select(
                                f => ((ITranslator)Helpers.Translations).GetTranslation(owner, functionExecutionOptions, f.TranslatableName))
                            .OrderBy(
                                f => f)
                            .ToList());

                double openAgreementMs = (DateTime.UtcNow - timingStart).TotalMilliseconds;
                // Timing is traced only when details were built; the empty case below writes its
                // own trace line.
                DraritixTrace.WriteLine(owner, executionOptions, $@"Retrieving and sorting agreement details took {openAgreementMs:N0} ms.", "itgenlil029", durationMs: openAgreementMs);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No agreement details to show.", "itgenlil030");

                LicenseDetails = null;
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, functionExecutionOptions, null, ex);
        }
    }

    /// <summary>
    /// Joins array elements with ", " using each element's ToString, returns null for null, and
    /// otherwise returns ToString. Example: an int array of 1, 2 and 3 becomes "1, 2, 3". The Array
    /// test comes first, and a null value is not an Array, so it reaches the null check.
    /// </summary>
    internal static string FormatObject(object value)
    {
        if (value is Array array)
        {
            return string.Join(", ", array.Cast<object>());
        }

        if (value == null)
        {
            return null;
        }

        return value.ToString();
    }

    /// <summary>
    /// Fills LicenseDetailsText from the license info's status text, or null when there is no
    /// license info. If reading fails, the error is reported and the old text stays.
    /// </summary>
    private void UpdateVerificationText(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            string? details = LicenseUtility.GetLicenseInfo(owner, executionOptions)?.GetStatusText(owner, executionOptions);

            LicenseDetailsText = details;
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Runs when SelectedLicenseLanguage changes, from the view or from LoadLicenseUi, and reloads
    /// the agreement in the new language using the instance's own owner and options.
    /// </summary>
    private static void SelectedLicenseLanguage_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is LicenseViewModel viewModel)
        {
            viewModel.UpdateLicenseAgreement(viewModel.owner, viewModel.executionOptions, viewModel.SelectedLicenseLanguage);
        }
    }

    /// <summary>
    /// Accepts exactly one path, reads its text, extracts the key, and validates it with the path
    /// recorded as its origin. An empty or multi-path argument is rejected with a system exception.
    /// All errors are reported here rather than thrown.
    /// </summary>
    public void LoadLicenseFromFile(GlobalState owner, ExecutionOptions executionOptions, string[] files)
    {
        try
        {
            if (files == null || files.Length == 0)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenlil017", "No license files dropped.");
            }

            if (files.Length > 1)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenlil018", "Too many license files dropped.");
            }

            string licenseKeyWithSentence =
                FileBasicUtility.ReadAllTextFromFile(
                    owner,
                    executionOptions,
                    files[0]);

            string licenseKey =
                LicenseUtility.ExtractLicenseKeyFromText(owner, executionOptions, licenseKeyWithSentence);

            ValidateLicenseKey(owner, executionOptions, licenseKey, files[0]);

            // Reached only when validation did not throw; a committed key then triggers the
            // replaced-key message.
            if (!string.IsNullOrEmpty(LicenseKey))
            {
                GenericUIHelper.ReportMessage(Owner, executionOptions, null, DataContext.Current.Translations.fenladex_agreement_key_has_been_replaced, null, null, MessageType.Information, "itgenlil016");
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Returns true only when the accepted agreement and the product validation both hold.
    /// Otherwise it reports a declined message, worded for a VSTO host or a standalone application,
    /// and returns false.
    /// </summary>
    internal bool AgreedWithLicenseCommand()
    {
        if (!IsValidLicenseAgreement ||
            !IsValidLicenseLoadedForProduct)
        {
            string applicationName = ApplicationHelper.GetApplicationShortName(owner, executionOptions);

            if (UtilityBase.Current.IsVstoApplication)
            {
                GenericUIHelper.ReportMessage(Owner, executionOptions, null, DataContext.Current.Translations.fenladex_agreement_declined_vsto_par1.FormatSafe(applicationName), null, null, MessageType.Information, "itgenlic186");
            }
            else
            {
                GenericUIHelper.ReportMessage(Owner, executionOptions, null, DataContext.Current.Translations.fenladex_agreement_declined_app_par1.FormatSafe(applicationName), null, null, MessageType.Information, "itgenlic187");
            }

            return false;
        }

        return true;
    }

    public ICommand UpgradeLicenseCommand
    {
        get
        {
            ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "UpgradeLicenseCommand");

            // The lambda captures the options created on the call that first builds the command;
            // later reads return the cached command.
            return _upgradeLicenseCommand ??
                   (_upgradeLicenseCommand = new RelayCommand(
                        _ =>
                            {
                                try
                                {
                                    LicenseHelper.PurchaseLicense(owner, executionOptions);
                                }
                                catch (Exception ex)
                                {
                                    ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
                                }
                            }));
        }
    }

    public ICommand CallMeCommand
    {
        get
        {
            return _callMeCommand ??
                   (_callMeCommand = new RelayCommand(CallMeTriggered));
        }
    }

    public ICommand AgreeWithLicenseCommand
    {
        get
        {
            return _agreeWithLicenseCommand ??
                   (_agreeWithLicenseCommand = new RelayCommand(AgreeWithLicenseTriggered));
        }
    }

    public ICommand CopyLicenseTextToClipboard
    {
        get
        {
            return _copyLicenseTextToClipboard ??
                   (_copyLicenseTextToClipboard = new RelayCommand(CopyLicenseTextToClipboardTriggered));
        }
    }

    public ICommand CopyLicenseDetailsToClipboard
    {
        get
        {
            return _copyLicenseDetailsToClipboard ??
                   (_copyLicenseDetailsToClipboard = new RelayCommand(CopyLicenseDetailsToClipboardTriggered));
        }
    }

    public ICommand UseTrialLicenseCommand
    {
        get
        {
            return _useTrialLicenseCommand ??
                   (_useTrialLicenseCommand = new RelayCommand(UseTrialLicenseTriggered));
        }
    }

    public ICommand UseFreeLicenseCommand
    {
        get
        {
            return _useFreeLicenseCommand ??
                   (_useFreeLicenseCommand = new RelayCommand(UseFreeLicenseTriggered));
        }
    }

    public ICommand UsePublicDataLicenseCommand
    {
        get
        {
            return _usePublicDataLicenseCommand ??
                   (_usePublicDataLicenseCommand = new RelayCommand(UsePublicDataLicenseTriggered));
        }
    }

    public ICommand ValidateRegistrationCommand
    {
        get
        {
            return _validateRegistrationCommand ??
                   (_validateRegistrationCommand = new RelayCommand(ValidateRegistrationTriggered));
        }
    }

    /// <summary>
    /// Called from ValidateLicenseKeyUnsafe when the stored key has changed. It does nothing unless
    /// the connection manager reports a logon; if so, it disconnects and informs the user.
    /// </summary>
    private void DisconnectCommand()
    {
        if (DataContext.Current.GetConnectionManager(owner, executionOptions)
            .IsLoggedOn)
        {
            UtilityBase.Current.DisconnectConnection(owner, executionOptions);

            GenericUIHelper.ReportMessage(Owner, executionOptions, null, DataContext.Current.Translations.fenladex_agreement_disconnected, null, null, MessageType.Information, "itgenlil011");
        }
    }

    public ICommand RequestSupportCommand
    {
        get
        {
            // Created on first access and cached, like the other commands.
            if (_requestSupportTriggered == null)
            {
                _requestSupportTriggered = new RelayCommand(RequestSupportTriggered);
            }

            return _requestSupportTriggered;
        }
    }

    public ICommand GoToForumsCommand
    {
        get
        {
            if (_goToForumsTriggered == null)
            {
                _goToForumsTriggered = new RelayCommand(GoToForumsTriggered);
            }

            return _goToForumsTriggered;
        }
    }

    /// <summary>
    /// Asks the user for their details. If RequestUserInformation returns true, it sends the first
    /// name, last name and work phone from the global user settings and confirms with the number at
    /// info level. Otherwise it warns that a valid phone number is needed. Both messages travel
    /// through the shared exception handler at the given level.
    /// </summary>
    private void CallMeTriggered(object _)
    {
        ExecutionOptions functionExecutionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "CallMeCommand");

        try
        {
            GlobalUserSettings userSettings =
                GlobalUserSettings.GetCurrent(owner, functionExecutionOptions);

            if (UtilityBase.Current.RequestUserInformation(Owner, functionExecutionOptions))
            {
                string firstName =
                    userSettings.PersonFirstName;

                string lastName =
                    userSettings.PersonLastName;

                string phoneNumber =
                    userSettings.PersonPhoneWorkNumber;

                UtilityBase.Current.SendCallMeData(
                    owner,
                    functionExecutionOptions,
                    firstName,
                    lastName,
                    phoneNumber);

                Exception callMeReceived =
                    new ValidationException(owner, functionExecutionOptions, "itgenlil019", DataContext.Current.Translations.fenladex_lil019_confirmation_par1.FormatSafe(phoneNumber));

                ApplicationErrorHelper.HandleUnexpectedException(Owner, functionExecutionOptions, null, callMeReceived, level:LoggingLevel.Info);
            }
            else
            {
                Exception phoneNumberInvalid =
                    new DraritixLicenceException(owner, functionExecutionOptions, "itgenlil012", DataContext.Current.Translations.fenladex_enter_valid_phone_number);

                ApplicationErrorHelper.HandleUnexpectedException(Owner, functionExecutionOptions, null, phoneNumberInvalid, level:LoggingLevel.Warning);
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, functionExecutionOptions, null, ex);
        }
    }

    /// <summary>
    /// Records acceptance for the loaded license as the corrected UTC time, its variant code and
    /// "interactive" as the route, then saves the settings. IsValidLicenseAgreement compares
    /// against these same values, so with a key loaded the window closes with true once product
    /// validation also holds. With no key loaded, the acceptance is saved but the window stays
    /// open.
    /// </summary>
    private void AgreeWithLicenseTriggered(object _)
    {
        try
        {
            var userSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

            LicenseInfo? licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

            userSettings.DateTimeLicenseAcceptedUtc = CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions);
            userSettings.LastAcceptedLicenseVariantCode = licenseInfo?.VariantCode;
            userSettings.LicenseAcceptedVia = "interactive";

            UtilityBase.Current.SaveApplicationSettings(owner, executionOptions, false);

            var licenseAccepted =
                new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlic164",
                    DataContext.Current.Translations.fenladex_lic164_user_message_par2.FormatSafe(licenseInfo?.VariantCode, ApplicationHelper.GetApplicationName(owner, executionOptions)));

            // Attaches the accepted time, the variant, and the exact title and text shown, so the
            // logged acceptance records what the user agreed to.
            licenseAccepted.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-agreement-accepted-time", userSettings.DateTimeLicenseAcceptedUtc);
            licenseAccepted.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-agreement-accepted-variant", userSettings.LastAcceptedLicenseVariantCode);
            licenseAccepted.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-agreement-accepted-text", LicenseAgreementText);
            licenseAccepted.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-agreement-accepted-title", LicenseAgreementTitle);

            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, licenseAccepted, false, null, false);

            if (IsValidLicenseLoadedForProduct &&
                IsValidLicenseAgreement)
            {
                OnRequestClose(true);
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
        }
    }

    private void CopyLicenseTextToClipboardTriggered(object _)
    {
        try
        {
            // Copies the agreement text in the language currently displayed, which may differ from
            // the preferred language.
            UtilityBase.Current.SetClipboardText(owner, executionOptions, "itgenwcb040", LicenseAgreementText);

            GenericUIHelper.ReportMessage(Owner, executionOptions, null, DataContext.Current.Translations.fenladex_agreement_text_copied, null, null, MessageType.Information, "itgenlil007");
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
        }
    }

    private void CopyLicenseDetailsToClipboardTriggered(object _)
    {
        try
        {
            // Copies the verification text produced by UpdateVerificationText, which is null when
            // no license info exists.
            UtilityBase.Current.SetClipboardText(owner, executionOptions, "itgenwcb041", LicenseDetailsText);

            GenericUIHelper.ReportMessage(Owner, executionOptions, null, DataContext.Current.Translations.fenladex_agreement_details_copied_clipboard, null, null, MessageType.Information, "itgenlil008");
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
        }
    }

    private void UseTrialLicenseTriggered(object _)
    {
        try
        {
            // Gets a trial key from LicenseHelper, given the current key, and validates it like
            // any other. In builds that disallow trial keys, ValidateLicenseKey rejects it and
            // restores the previous key.
            ValidateLicenseKey(owner, executionOptions, LicenseHelper.GetTrialLicenseKey(owner, executionOptions, LicenseKey), null);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
        }
    }

    private void UseFreeLicenseTriggered(object _)
    {
        try
        {
            // Gets a free key from LicenseHelper, given the current key, and validates it with no
            // file origin.
            ValidateLicenseKey(owner, executionOptions, LicenseHelper.GetFreeLicenseKey(owner, executionOptions, LicenseKey),  null);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
        }
    }

    private void UsePublicDataLicenseTriggered(object _)
    {
        try
        {
            // Gets a public-data key from LicenseHelper, given the current key, and validates it
            // through the same rollback-protected path.
            ValidateLicenseKey(owner, executionOptions, LicenseHelper.GetPublicDataLicenseKey(Owner, executionOptions, LicenseKey),  null);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    private void ValidateRegistrationTriggered(object _)
    {
        // Registration is validated from whatever key text is currently on the clipboard.
        ValidateLicenseFromClipboard();
    }

    private void RequestSupportTriggered(object obj)
    {
        try
        {
            // A failure here is shown in a plain message box with the full exception text instead
            // of going through the shared handler.
            UtilityBase.Current.RequestOnlineAssistance(owner, executionOptions);
        }
        catch (Exception e)
        {
            MessageBox.Show(e.ToString());
        }
    }

    private void GoToForumsTriggered(object obj)
    {
        // Opens the forum address set in the constructor. AllowForums is true only when this
        // address is non-empty.
        UtilityBase.Current.OpenUrl(owner, executionOptions, ForumsUri);
    }
}

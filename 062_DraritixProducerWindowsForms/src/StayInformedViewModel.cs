/*
 * Holds the data for a dialog that asks the user for an email address. Its icon, title,
 * description and button text are chosen once, in the constructor, from the request type. Each
 * value is a WPF dependency property accessed through the base class's GetValue and SetValue
 * helpers. The address starts from the saved user settings, and every change to it refreshes
 * whether StayInformedCommand can run, which requires a well-formed address. Running the command
 * validates the address, stores it in the settings fields belonging to the request type, saves the
 * settings and calls OnRequestClose with true.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Draritix.Basics;
using Draritix.Data.Interfaces.ExtensionMethods;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Stay informed view model.
    /// </summary>
    public class StayInformedViewModel : ViewModelBase
    {

        #region Data Properties

        /// <summary>
        /// Registered without metadata, so the default value is null until the constructor assigns
        /// the application icon.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ApplicationIconProperty = System.Windows.DependencyProperty.Register(
          "ApplicationIcon"
        , typeof(System.Windows.Media.ImageSource)
        , typeof(StayInformedViewModel)
        );

        /// <summary>
        ///  The application icon as a <see cref="System.Windows.Media.ImageSource"/>.
        /// </summary>
        public ImageSource ApplicationIcon
        {
            get
            {
                return GetValue<ImageSource>(ApplicationIconProperty);
            }
            set
            {
                SetValue<ImageSource>(ApplicationIconProperty, value);
            }
        }


        /// <summary>
        /// Set in the constructor's switch to a bitmap that depends on the request type.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IconProperty = System.Windows.DependencyProperty.Register(
          "Icon"
        , typeof(System.Windows.Media.ImageSource)
        , typeof(StayInformedViewModel)
        );

        /// <summary>
        ///  The icon as a <see cref="System.Windows.Media.ImageSource"/>.
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                return GetValue<ImageSource>(IconProperty);
            }
            set
            {
                SetValue<ImageSource>(IconProperty, value);
            }
        }


        /// <summary>
        /// Set once in the constructor. The same value selects the branch both there and in
        /// SaveEmailAddress.
        /// </summary>
        public static readonly System.Windows.DependencyProperty RequestTypeProperty = System.Windows.DependencyProperty.Register(
          "RequestTypeProperty"
        , typeof(PersonalInformationRequestType)
        , typeof(StayInformedViewModel)
        );

        /// <summary>
        ///  The type of request.
        /// </summary>
        public PersonalInformationRequestType RequestType
        {
            get
            {
                return GetValue<PersonalInformationRequestType>(RequestTypeProperty);
            }
            set
            {
                SetValue<PersonalInformationRequestType>(RequestTypeProperty, value);
            }
        }


        /// <summary>
        /// The change callback keeps the command's enabled state in step with the address as it is
        /// edited.
        /// </summary>
        public static readonly System.Windows.DependencyProperty EmailAddressProperty = System.Windows.DependencyProperty.Register(
          "EmailAddress"
        , typeof(string)
        , typeof(StayInformedViewModel)
        , new System.Windows.PropertyMetadata(new System.Windows.PropertyChangedCallback(EmailAddressChanged_PropertyChanged))
        );

        /// <summary>
        ///  The email address.
        /// </summary>
        public string EmailAddress
        {
            get
            {
                return GetValue<string>(EmailAddressProperty);
            }
            set
            {
                SetValue<string>(EmailAddressProperty, value);
            }
        }

        /// <summary>
        /// WPF calls this static callback on any instance whenever EmailAddress actually changes.
        /// Assigning the same value again, for example null to a null address, does not trigger it.
        /// Reading StayInformedCommand creates the command if it does not exist yet, and
        /// UpdateCanExecuteState re-runs CanExecuteStayInformedCommand.
        /// </summary>
        private static void EmailAddressChanged_PropertyChanged(
          System.Windows.DependencyObject d
        , System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var model = d as StayInformedViewModel;
            if (model != null)
            {
                model.StayInformedCommand.UpdateCanExecuteState();
            }
        }

        public bool ValidEmailInTextbox { get; set; }

        /// <summary>
        /// TitleText, DescriptionText and SaveButtonText are filled from translations in the
        /// constructor and have no change callbacks.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TitleTextProperty = System.Windows.DependencyProperty.Register(
          "TitleText"
        , typeof(string)
        , typeof(StayInformedViewModel)
        );

        public string TitleText
        {
            get
            {
                return GetValue<string>(TitleTextProperty);
            }
            set
            {
                SetValue<string>(TitleTextProperty, value);
            }
        }


        public static readonly System.Windows.DependencyProperty DescriptionTextProperty = System.Windows.DependencyProperty.Register(
          "DescriptionText"
        , typeof(string)
        , typeof(StayInformedViewModel)
        );

        public string DescriptionText
        {
            get
            {
                return GetValue<string>(DescriptionTextProperty);
            }
            set
            {
                SetValue<string>(DescriptionTextProperty, value);
            }
        }


        public static readonly System.Windows.DependencyProperty SaveButtonTextProperty = System.Windows.DependencyProperty.Register(
          "SaveButtonText"
        , typeof(string)
        , typeof(StayInformedViewModel)
        );

        public string SaveButtonText
        {
            get
            {
                return GetValue<string>(SaveButtonTextProperty);
            }
            set
            {
                SetValue<string>(SaveButtonTextProperty, value);
            }
        }

        #endregion


        /// <summary>
        /// Settings are read once, and their saved PersonEmailAddress becomes the starting address.
        /// Setting it fires EmailAddressChanged_PropertyChanged, which already creates
        /// StayInformedCommand during construction.
        /// </summary>
        public StayInformedViewModel(GlobalState owner, ExecutionOptions executionOptions, PersonalInformationRequestType requestType)
          : base(owner, executionOptions)
        {
            GlobalUserSettings settings = GlobalUserSettings.GetCurrent(owner, executionOptions);

            ApplicationIcon = WindowsUIHelper.GetApplicationIconSource(owner, executionOptions);

            RequestType = requestType;

            // Defaults value.
            EmailAddress = settings.PersonEmailAddress;

            // Each case builds its BitmapImage between BeginInit and EndInit, because BitmapImage
            // properties such as UriSource must be set inside that pair. All three license cases
            // use the same image file.
            switch (RequestType)
            {
                case PersonalInformationRequestType.StayInformedEmailAddress:

                    BitmapImage iconInformation = new BitmapImage();
                    iconInformation.BeginInit();
                    // The relative path goes through HttpHelper.ConstructUri rather than being
                    // passed to the Uri constructor directly.
                    iconInformation.UriSource = HttpHelper.ConstructUri(owner, executionOptions,  @"../Resources/information_64.png", UriKind.Relative);
                    iconInformation.EndInit();
                    Icon = iconInformation;

                    TitleText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_register_product;
                    DescriptionText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_email_address_for_registration;

                    SaveButtonText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_register;
                    break;

                case PersonalInformationRequestType.OnlineAssistanceEmailAddressIsRequired:

                    BitmapImage iconSupport = new BitmapImage();
                    iconSupport.BeginInit();
                    iconSupport.UriSource = HttpHelper.ConstructUri(owner, executionOptions,  @"../Resources/support_64.png", UriKind.Relative);
                    iconSupport.EndInit();
                    Icon = iconSupport;

                    TitleText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_ensure_your_assistance;

                    // Evaluated only once, here. The description chosen for open or closed hours
                    // does not change while the window stays open.
                    bool isDraritixOpenNow = ApplicationHelper.GetIsOpenForBusiness(owner, executionOptions);

                    DescriptionText = isDraritixOpenNow
                      ? Draritix.Producer.Data.DataContext.Current.Translations.fenladex_online_assistance_email_business_open
                      : Draritix.Producer.Data.DataContext.Current.Translations.fenladex_online_assistance_email_business_closed;

                    SaveButtonText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_get_assistance_now;
                    break;

                case PersonalInformationRequestType.FreeLicenseEmailAddressIsRequired:

                    BitmapImage iconDevelopment = new BitmapImage();
                    iconDevelopment.BeginInit();
                    iconDevelopment.UriSource = HttpHelper.ConstructUri(owner, executionOptions,  @"../Resources/license_message_64.png", UriKind.Relative);
                    iconDevelopment.EndInit();
                    Icon = iconDevelopment;

                    TitleText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_register_free_license;
                    DescriptionText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_register_free_license_description;

                    SaveButtonText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_use_free_license;
                    break;

                case PersonalInformationRequestType.PublicDataLicenseEmailAddressIsRequired:

                    BitmapImage iconFreeWeb = new BitmapImage();
                    iconFreeWeb.BeginInit();
                    iconFreeWeb.UriSource = HttpHelper.ConstructUri(owner, executionOptions,  @"../Resources/license_message_64.png", UriKind.Relative);
                    iconFreeWeb.EndInit();
                    Icon = iconFreeWeb;

                    TitleText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_register_public_data_license;
                    DescriptionText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_register_public_data_license_description;

                    SaveButtonText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_use_public_data_license;
                    break;

                case PersonalInformationRequestType.TrialLicenseEmailAddressIsRequired:

                    BitmapImage iconTrial = new BitmapImage();
                    iconTrial.BeginInit();
                    iconTrial.UriSource = HttpHelper.ConstructUri(owner, executionOptions, @"../Resources/license_message_64.png", UriKind.Relative);
                    iconTrial.EndInit();
                    Icon = iconTrial;

                    TitleText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_register_trial_license;
                    DescriptionText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_register_trial_license_description;

                    SaveButtonText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_try_all_features;
                    break;

                default:
                    // Reached for any enum value not listed above. RequestType, ApplicationIcon
                    // and EmailAddress have already been set by then. For example,
                    // (PersonalInformationRequestType)99 yields a message containing ('99'),
                    // because an undefined enum value formats as its number.
                    throw new DraritixSystemException(owner, executionOptions, "itgensil001", string.Format("Provided value ('{0}') of PersonalInformationRequestType could not be found.", RequestType));
            }

            return;
        }

        #region Relay Command - Stay Informed

        /// <summary>
        /// Created on first read of StayInformedCommand and reused afterwards.
        /// </summary>
        private RelayCommand stayInformedCommand;

        /// <summary>
        ///  The stay informed command invoked from the user interface.
        ///  </summary>
        public RelayCommand StayInformedCommand
        {
            get
            {
                if (stayInformedCommand != null)
                {
                    return stayInformedCommand;
                }

                return stayInformedCommand = new RelayCommand(this.ExecuteStayInformedCommand, this.CanExecuteStayInformedCommand);
            }
        }

        /// Event handler for StayInformedCommand
        private void SaveEmailAddress()
        {
            // Any exception inside, including one from CheckAcceptableEmailAddress or from saving,
            // skips OnRequestClose and goes to HandleUnexpectedException. The dialog therefore
            // stays open for another try.
            try
            {
                GlobalUserSettings settings = GlobalUserSettings.GetCurrent(owner, executionOptions);

                if (settings != null)
                {
                    // Every branch validates in the same way. The branches differ in which
                    // settings receive the address: license requests set only PersonEmailAddress;
                    // online assistance also sets the support-message address and its last-asked
                    // time; stay-informed also sets the news address and its last-asked time, and
                    // turns PersonSendNews on.
                    switch (RequestType)
                    {
                        case PersonalInformationRequestType.FreeLicenseEmailAddressIsRequired:
                        case PersonalInformationRequestType.PublicDataLicenseEmailAddressIsRequired:
                        case PersonalInformationRequestType.TrialLicenseEmailAddressIsRequired:

                            Validation.CheckAcceptableEmailAddress(owner, executionOptions, EmailAddress, true, true, settings.LastLanguage);

                            settings.PersonEmailAddress = EmailAddress;
                            break;

                        case PersonalInformationRequestType.OnlineAssistanceEmailAddressIsRequired:
                            Validation.CheckAcceptableEmailAddress(owner, executionOptions, EmailAddress, true, true, settings.LastLanguage);

                            settings.PersonEmailAddress                 = EmailAddress;
                            settings.PersonEmailAddressSupportMessages  = EmailAddress;

                            // The timestamp comes from GetUtcNowCorrected rather than from the
                            // local clock.
                            settings.DateTimePersonSendSupportMessagesLastAskedUtc = CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions);
                            break;

                        case PersonalInformationRequestType.StayInformedEmailAddress:
                            Validation.CheckAcceptableEmailAddress(owner, executionOptions, EmailAddress, true, true, settings.LastLanguage);

                            settings.PersonEmailAddress                 = EmailAddress;
                            settings.PersonEmailAddressNews             = EmailAddress;
                            settings.DateTimePersonSendNewsLastAsked    = CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions);
                            settings.PersonSendNews                     = true;
                            break;

                        default:
                            throw new DraritixSystemException(owner, executionOptions, "itgensil007", "Unknown stay informed type.");
                    }

                    // Settings are persisted before the close request, so the view is asked to
                    // close only after a successful save.
                    UtilityBase.Current.SaveApplicationSettings(owner, executionOptions, false);

                    OnRequestClose(true);
                }
                else
                {
                    // With no current settings there is nowhere to store the address. This
                    // exception is handled by the catch below like any other failure.
                    throw new DraritixSystemException(owner, executionOptions, "itgensil003", "An error occurred when attempting to save your email address.", "Please restart the application and try again.");
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }

            return;
        }

        /// <summary>
        /// A second guard around SaveEmailAddress, so no exception escapes into the command
        /// invocation.
        /// </summary>
        private void ExecuteStayInformedCommand(object _)
        {
            try
            {
                SaveEmailAddress();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Retrieves whether <see cref="StayInformedCommand"/> can execute.
        /// </summary>
        private bool CanExecuteStayInformedCommand(object _)
        {
            // Only the address format is checked here, with the fixed arguments false, true and
            // true. CheckAcceptableEmailAddress runs separately, at save time. A null or empty
            // address is passed through as it is.
            return Draritix.Basics.EmailUtility.IsValidEmailAddressFormat(owner, executionOptions, EmailAddress, false, true, true);
        }

        #endregion
    }

}

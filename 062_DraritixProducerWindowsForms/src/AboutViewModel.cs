using System;
using System.Windows;
using System.Windows.Media;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The Owner used by every license lookup, option call and command handler here comes from
    /// ViewModelBase.
    /// </summary>
    public class AboutViewModel : ViewModelBase
    {
        /// <summary>
        /// Each registration takes its key from the CLR property through nameof, so renaming a
        /// property keeps the key in step. No metadata is passed, so every value is null until it
        /// is assigned.
        /// </summary>
        public static readonly DependencyProperty ApplicationNameProperty = DependencyProperty.Register(nameof(ApplicationName), typeof(string), typeof(AboutViewModel));
        public static readonly DependencyProperty ApplicationProductNameProperty = DependencyProperty.Register(nameof(ApplicationProductName), typeof(string), typeof(AboutViewModel));
        public static readonly DependencyProperty ApplicationBrandProperty = DependencyProperty.Register(nameof(ApplicationBrand), typeof(string), typeof(AboutViewModel));
        public static readonly DependencyProperty ApplicationProductNameWithoutBrandProperty = DependencyProperty.Register(nameof(ApplicationProductNameWithoutBrand), typeof(string), typeof(AboutViewModel));
        public static readonly DependencyProperty ApplicationTargetAudienceProperty = DependencyProperty.Register(nameof(ApplicationTargetAudience), typeof(string), typeof(AboutViewModel));
        public static readonly DependencyProperty ApplicationEditionProperty = DependencyProperty.Register(nameof(ApplicationEdition), typeof(string), typeof(AboutViewModel));
        public static readonly DependencyProperty ApplicationPlatformQualifierProperty = DependencyProperty.Register(nameof(ApplicationPlatformQualifier), typeof(string), typeof(AboutViewModel));
        /// <summary>
        /// Logo and icon are ImageSource instances supplied by the caller, not loaded by this
        /// class.
        /// </summary>
        public static readonly DependencyProperty ApplicationLogoProperty = DependencyProperty.Register(nameof(ApplicationLogo), typeof(ImageSource), typeof(AboutViewModel));
        public static readonly DependencyProperty ApplicationIconProperty = DependencyProperty.Register(nameof(ApplicationIcon), typeof(ImageSource), typeof(AboutViewModel));
        public static readonly DependencyProperty ApplicationVersionProperty = DependencyProperty.Register(nameof(ApplicationVersion), typeof(string), typeof(AboutViewModel));
        public static readonly DependencyProperty ApplicationCopyrightProperty = DependencyProperty.Register(nameof(ApplicationCopyright), typeof(string), typeof(AboutViewModel));
        /// <summary>
        /// Registered like the rest, but neither constructor assigns it, so it stays null unless a
        /// caller sets it afterwards.
        /// </summary>
        public static readonly DependencyProperty ApplicationBuildExpirationTextProperty = DependencyProperty.Register(nameof(ApplicationBuildExpirationText), typeof(string), typeof(AboutViewModel));

        /// <summary>
        /// Passes a boot-state GlobalState to the base and assigns none of the display properties,
        /// so they all read null.
        /// </summary>
        public AboutViewModel(GlobalState owner, ExecutionOptions executionOptions)
                : base(GlobalState.FromBootState(), executionOptions)
        {
        }

        /// <summary>
        /// Copies the caller's name, version and images directly and derives the remaining text
        /// from the owner and execution options.
        /// </summary>
        public AboutViewModel(
            GlobalState owner, ExecutionOptions executionOptions,
            string applicationName, string applicationVersion, string applicationCopyright, ImageSource applicationLogo, ImageSource applicationIcon, string applicationProductName)
            : base(owner, executionOptions)
        {
            ApplicationName = applicationName;
            ApplicationVersion = applicationVersion;

            // The brand is looked up once and reused for the commercial label and for both casing
            // calls below.
            var productBrand = ProductBrand.GetApplicationBrand(owner, executionOptions);

            ApplicationBrand = productBrand.CommercialLabel;
            // Casing is applied to the caller's product name, whereas the brand-free name on the
            // next line comes from ApplicationHelper, not from a parameter.
            ApplicationProductName = productBrand.GetApplicationPreferredCasing(applicationProductName);
            ApplicationProductNameWithoutBrand = productBrand.GetApplicationPreferredCasing(ApplicationHelper.GetApplicationShortNameWithoutBrand(owner, executionOptions));
            // Target audience and edition are both resolved from the same owner and options as the
            // brand.
            ApplicationTargetAudience = ApplicationHelper.GetApplicationTargetAudience(owner, executionOptions);
            ApplicationEdition = ApplicationHelper.GetApplicationEdition(owner, executionOptions);
            // Hard-coded rather than detected at run time.
            ApplicationPlatformQualifier = "windows";
            ApplicationCopyright = applicationCopyright.ReplaceLineEndings2(" ");
            ApplicationLogo = applicationLogo;
            ApplicationIcon = applicationIcon;
        }

        /// <summary>
        /// These wrappers only forward to GetValue and SetValue. WPF bindings set dependency
        /// properties directly and bypass the CLR setter, so any extra logic placed here would not
        /// run for bound updates.
        /// </summary>
        public string ApplicationName
        {
            get { return (string)GetValue(ApplicationNameProperty); }
            set { SetValue(ApplicationNameProperty, value); }
        }

        public string ApplicationProductName
        {
            get { return (string)GetValue(ApplicationProductNameProperty); }
            set { SetValue(ApplicationProductNameProperty, value); }
        }

        public string ApplicationBrand
        {
            get { return (string)GetValue(ApplicationBrandProperty); }
            set { SetValue(ApplicationBrandProperty, value); }
        }

        public string ApplicationProductNameWithoutBrand
        {
            get { return (string)GetValue(ApplicationProductNameWithoutBrandProperty); }
            set { SetValue(ApplicationProductNameWithoutBrandProperty, value); }
        }

        public string ApplicationTargetAudience
        {
            get { return (string)GetValue(ApplicationTargetAudienceProperty); }
            set { SetValue(ApplicationTargetAudienceProperty, value); }
        }

        public string ApplicationEdition
        {
            get { return (string)GetValue(ApplicationEditionProperty); }
            set { SetValue(ApplicationEditionProperty, value); }
        }

        public string ApplicationPlatformQualifier
        {
            get { return (string)GetValue(ApplicationPlatformQualifierProperty); }
            set { SetValue(ApplicationPlatformQualifierProperty, value); }
        }

        public ImageSource ApplicationLogo
        {
            get { return (ImageSource)GetValue(ApplicationLogoProperty); }
            set { SetValue(ApplicationLogoProperty, value); }
        }

        public ImageSource ApplicationIcon
        {
            get { return (ImageSource)GetValue(ApplicationIconProperty); }
            set { SetValue(ApplicationIconProperty, value); }
        }

        public string ApplicationVersion
        {
            get { return (string)GetValue(ApplicationVersionProperty); }
            set { SetValue(ApplicationVersionProperty, value); }
        }

        public string ApplicationCopyright
        {
            get { return (string)GetValue(ApplicationCopyrightProperty); }
            set { SetValue(ApplicationCopyrightProperty, value); }
        }

        public string ApplicationBuildExpirationText
        {
            get { return (string)GetValue(ApplicationBuildExpirationTextProperty); }
            set { SetValue(ApplicationBuildExpirationTextProperty, value); }
        }

        /// <summary>
        /// Builds a BitmapImage from the bytes of a file read through FileBasicUtility.
        /// StreamSource can only be set between BeginInit and EndInit, so the read happens inside
        /// that window. A null buffer raises DraritixSystemException (itgenavm001) before EndInit,
        /// and the unfinished image is dropped.
        /// </summary>
        private ImageSource GetBitmapImage(string relativeFilePath)
        {
            var executionOptions =
                Draritix.Data.ProducerExecutionOptions.GetExecutionOptions(
                    Owner,
                    null, callerMemberName: "CreateBitmapImage");

            var result = new System.Windows.Media.Imaging.BitmapImage();
            result.BeginInit();
            
            byte[] dataBuffer = Draritix.Basics.FileBasicUtility.ReadAllBytesFromFile(
                Owner, executionOptions, relativeFilePath);

            if(dataBuffer == null)
            {
                throw new DraritixSystemException(
                    Owner, executionOptions, "itgenavm001",
                    "Missing byte data.");
            }

            // The memory stream wraps the whole buffer and is handed to the image rather than
            // disposed here, because the image reads its data from it.
            result.StreamSource = new System.IO.MemoryStream(dataBuffer);
            result.EndInit();

            return result;
        }

        /// <summary>
        /// Recomputed on every read, because LicensorWebsite does a fresh license lookup each time.
        /// A null or empty value gives Collapsed, so the element takes no layout space, rather than
        /// Hidden.
        /// </summary>
        public Visibility IsLicensorWebDisplayed
        {
            get
            {
                if (!String.IsNullOrEmpty(LicensorWebsite))
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Same rule as above, applied to the licensor's sales address.
        /// </summary>
        public Visibility IsSalesEmailDisplayed
        {
            get
            {
                if (!String.IsNullOrEmpty(SalesEmailAddress))
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Visibility follows the raw licensor number, before any spaces are stripped for dialing.
        /// </summary>
        public Visibility IsLicensorPhoneDisplayed
        {
            get
            {
                if (!String.IsNullOrEmpty(LicensorPhone))
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Keyed on SupporterPhone, which comes from the license's Supporter section rather than
        /// its Licensor section.
        /// </summary>
        public Visibility IsSupportPhoneDisplayed
        {
            get
            {
                if (!String.IsNullOrEmpty(SupporterPhone))
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Depends on Product.GetCommunityForumsUrl rather than license info, so the forum link is
        /// shown or hidden independently of any license lookup.
        /// </summary>
        public Visibility IsLicensorForumWebDisplayed
        {
            get
            {
                if (!String.IsNullOrEmpty(LicensorForumWeb))
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Each read builds new execution options and queries LicenseUtility again; nothing is
        /// cached. When no license info is returned, the null-conditional makes the result null,
        /// which collapses the matching row.
        /// </summary>
        public string LicensorWebsite
        {
            get
            {
                var executionOptions =
                    ProducerExecutionOptions.GetExecutionOptions(
                        Owner, null, callerMemberName: "LicensorWebsite");

                LicenseInfo info =
                    LicenseUtility.GetLicenseInfo(Owner, executionOptions);

                return info?.Licensor.Website;
            }
        }

        /// <summary>
        /// Built on first access and the same instance returned afterwards, so a binding that reads
        /// the property repeatedly gets one command. The check-and-assign is not synchronised, so
        /// it assumes single-thread access.
        /// </summary>
        public System.Windows.Input.ICommand OpenLicensorWebsite
        {
            get
            {
                return
                    _openLicensorWebsite ??
                    (_openLicensorWebsite = new RelayCommand(new Action<Object>(SimpleOpenLicensorWebsite)));
            }
        }

        /// <summary>
        /// Same lookup pattern as LicensorWebsite, reading the licensor's sales address instead.
        /// </summary>
        public string SalesEmailAddress
        {
            get
            {
                var executionOptions =
                    ProducerExecutionOptions.GetExecutionOptions(
                        Owner, null, callerMemberName: "SalesEmailAddress");

                LicenseInfo info =
                    LicenseUtility.GetLicenseInfo(Owner, executionOptions);

                return info?.Licensor.SalesEmailAddress;
            }
        }

        public System.Windows.Input.ICommand OpenSalesEmailAddress
        {
            get
            {
                return
                    _openSalesEmailAddress ??
                    (_openSalesEmailAddress = new RelayCommand(new Action<Object>(SimpleOpenSalesEmailAddress)));
            }
        }

        /// <summary>
        /// Returned exactly as stored, spaces included. Spaces are removed only when the tel link
        /// is built.
        /// </summary>
        public string LicensorPhone
        {
            get
            {
                var executionOptions =
                    ProducerExecutionOptions.GetExecutionOptions(
                        Owner, null, callerMemberName: "LicensorPhone");

                LicenseInfo info =
                    LicenseUtility.GetLicenseInfo(Owner, executionOptions);

                return
                    info?.Licensor.PhoneNumber;
            }
        }

        public System.Windows.Input.ICommand OpenLicensorPhone
        {
            get
            {
                return
                    _openLicensorPhone ??
                    (_openLicensorPhone = new RelayCommand(new Action<Object>(SimpleOpenLicensorPhone)));
            }
        }

        /// <summary>
        /// Reads the supporter's number, not the licensor's.
        /// </summary>
        public string SupporterPhone
        {
            get
            {
                var executionOptions =
                    ProducerExecutionOptions.GetExecutionOptions(
                        Owner, null, callerMemberName: "SupporterPhone");

                LicenseInfo info =
                    LicenseUtility.GetLicenseInfo(Owner, executionOptions);

                return
                    info?.Supporter.PhoneNumber;
            }
        }

        public System.Windows.Input.ICommand OpenSupporterPhone
        {
            get
            {
                return
                    _openSupporterPhone ??
                    (_openSupporterPhone = new RelayCommand(new Action<Object>(SimpleOpenSupporterPhone)));
            }
        }

        /// <summary>
        /// The forum URL comes from the product rather than the license, with options tagged for
        /// this getter.
        /// </summary>
        public string LicensorForumWeb
        {
            get
            {
                var executionOptions =
                    ProducerExecutionOptions.GetExecutionOptions(
                        Owner, null, callerMemberName: "LicensorForumWeb");

                return Product.GetCommunityForumsUrl(Owner, executionOptions);
            }
        }

        public System.Windows.Input.ICommand OpenLicensorForumWeb
        {
            get
            {
                return
                    _openLicensorForumWeb ??
                    (_openLicensorForumWeb = new RelayCommand(new Action<Object>(SimpleOpenLicensorForumWeb)));
            }
        }

        /// <summary>
        /// The command parameter is ignored. The URL is reread when the command runs, and a null or
        /// empty value makes the click do nothing. Any exception, including one from the license
        /// lookup, goes to HandleUnexpectedException, so a failed launch does not propagate out of
        /// the command.
        /// </summary>
        private void SimpleOpenLicensorWebsite(Object _)
        {
            var executionOptions =
                ProducerExecutionOptions.GetExecutionOptions(
                    Owner, null, callerMemberName: "OpenLicensorWebsite");

            try
            {
                string url = LicensorWebsite;

                if (!String.IsNullOrEmpty(url))
                {
                    GenericUIHelper.OpenFile(
                        Owner, executionOptions, url);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    Owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Prefixes mailto: to the address before it is passed to OpenFile. For example, address x
        /// is opened as mailto:x.
        /// </summary>
        private void SimpleOpenSalesEmailAddress(Object _)
        {
            var executionOptions =
                ProducerExecutionOptions.GetExecutionOptions(
                    Owner, null, callerMemberName: "OpenSalesEmailAddress");

            try
            {
                string email = SalesEmailAddress;

                if (!String.IsNullOrEmpty(SalesEmailAddress))
                {
                    GenericUIHelper.OpenFile(Owner, executionOptions, "mailto:" + email);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    Owner, executionOptions, null, ex);
            }
        }

        private void SimpleOpenLicensorPhone(Object _)
        {
            var executionOptions =
                ProducerExecutionOptions.GetExecutionOptions(
                    Owner, null, callerMemberName: "OpenLicensorPhone");

            try
            {
                // Removes every space before the tel link is built; for example, "12 34 56"
                // becomes "123456". The null-conditional keeps a missing number null, so the guard
                // below skips it.
                string phoneNumberResident =
                    LicensorPhone?.Replace(" ", null);

                if (!String.IsNullOrEmpty(phoneNumberResident))
                {
                    // The tel: scheme turns the cleaned number into a dial link for OpenFile.
                    GenericUIHelper.OpenFile(Owner, executionOptions, $"tel:{phoneNumberResident}");
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    Owner, executionOptions, null, ex);
            }
        }

        private void SimpleOpenSupporterPhone(Object _)
        {
            var executionOptions =
                ProducerExecutionOptions.GetExecutionOptions(
                    Owner, null, callerMemberName: "OpenSupporterPhone");

            try
            {
                // Unlike the licensor phone handler, spaces are kept, so the tel link carries the
                // number exactly as stored.
                string phoneNumber = SupporterPhone;

                if (!String.IsNullOrEmpty(phoneNumber))
                {
                    GenericUIHelper.OpenFile(
                        Owner, executionOptions, $"tel:{phoneNumber}");
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    Owner, executionOptions, null, ex);
            }
        }

        private void SimpleOpenLicensorForumWeb(Object _)
        {
            var executionOptions =
                ProducerExecutionOptions.GetExecutionOptions(
                    Owner, null, callerMemberName: "OpenLicensorForumWeb");

            try
            {
                // Spaces are removed before the emptiness check, so a URL made only of spaces
                // counts as empty and nothing is opened.
                string url = LicensorForumWeb.Replace(" ", null);

                if (!String.IsNullOrEmpty(url))
                {
                    GenericUIHelper.OpenFile(Owner, executionOptions, url);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    Owner, executionOptions, null, ex);
            }
        }

        #region Fields

        /// <summary>
        /// Backing fields for the lazily created commands; each stays null until its property is
        /// first read.
        /// </summary>
        private System.Windows.Input.ICommand _openLicensorWebsite;
        private System.Windows.Input.ICommand _openSalesEmailAddress;
        private System.Windows.Input.ICommand _openLicensorPhone;
        private System.Windows.Input.ICommand _openSupporterPhone;
        private System.Windows.Input.ICommand _openLicensorForumWeb;

        #endregion Fields
    }
}

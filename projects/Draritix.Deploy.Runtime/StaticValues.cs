// Written from its callers in 005, 038, 052 and 053 (no file of the first commit holds it): the values of an
// installation that its dialogs and custom actions share, kept in the session's properties (SessionPropertyNames).
using System.Collections;
using System.Globalization;
using PhoneNumbers;

namespace Draritix.Deploy.Runtime
{
    /// <summary>
    /// The values of an installation: the product, the user and the settings of the installation.
    /// </summary>
    public class StaticValues
    {
        /// <summary>
        /// Guards s_current, so that GetCurrent and LoadAsCurrent never run Load at the same time
        /// or hand out two different instances.
        /// </summary>
        private static readonly object CurrentLock = new object();
        /// <summary>
        /// The one set of values shared by every caller in the process; it stays null until
        /// GetCurrent or LoadAsCurrent first runs.
        /// </summary>
        private static StaticValues s_current;

        public string ProductNameWithoutMarks { get; set; }
        public string ProductVersion { get; set; }
        public int? ProductBuild { get; set; }
        public string ManufacturerName { get; set; }
        public string InstallFolder { get; set; }
        public string NonElevatedUserName { get; set; }
        public OfficeUserInformation OfficeUserInformation { get; set; }
        /// <summary>
        /// Starts as an empty list, so Load can add to it directly and DiscoveredEmailAddressesCsv
        /// and GetEmailAddressesSorted can enumerate it without a null check.
        /// </summary>
        public List<DiscoveredEmailAddress> DiscoveredEmailAddresses { get; set; } = new List<DiscoveredEmailAddress>();
        public string UserEmailAddress { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
        /// <summary>
        /// Load does not read this and Save does not write it; only GetUserPhoneNumberE164 uses it,
        /// to pick the number's region.
        /// </summary>
        public string UserPhoneNumberPrefix { get; set; }
        public string UserPhoneNumber { get; set; }
        public string UserLanguageCode { get; set; }
        public string Draretro { get; set; }
        /// <summary>
        /// Read by Load but not written back by Save; GetIuid fills it on first use.
        /// </summary>
        public string Iuid { get; set; }

        // The installation settings of the Customer Service (InstallationSettingsResponse).
        public System.Net.IPAddress IpAddressV6 { get; set; }
        /// <summary>
        /// Load does not fill these settings and Save does not write them, so they live only in
        /// this instance and are lost when LoadAsCurrent replaces it.
        /// </summary>
        public string RejectionReasonCode { get; set; }
        public string CountryIsoCode { get; set; }
        public string TimeZone { get; set; }
        public bool? IsIpAddressAccepted { get; set; }
        public bool? DraretroCloseApplicationFlag { get; set; }
        public bool? IpAddressCloseApplicationFlag { get; set; }
        public bool? IsEmailAddressVisible { get; set; }
        public bool? IsEmailAddressRequired { get; set; }
        public bool? IsFirstNameVisible { get; set; }
        public bool? IsFirstNameRequired { get; set; }
        public bool? IsLastNameVisible { get; set; }
        public bool? IsLastNameRequired { get; set; }
        public bool? IsPhoneNumberVisible { get; set; }
        public bool? IsPhoneNumberRequired { get; set; }
        public bool? AutoStart { get; set; }
        public string BannerUrlWelcomeStep { get; set; }
        public string BannerUrlEmailStep { get; set; }
        public string BannerUrlPersonalDataStep { get; set; }
        public string BannerUrlProgressStep { get; set; }
        public string BannerUrlExitStep { get; set; }

        /// <summary>
        /// The answer of the geolocator on the user's IP address.
        /// </summary>
        public GeolocatorGeolocationsResult GeolocatorGeolocationsResult { get; set; } = new GeolocatorGeolocationsResult();

        /// <summary>
        /// The discovered e-mail addresses as a comma-separated list.
        /// </summary>
        public string DiscoveredEmailAddressesCsv => string.Join(", ", DiscoveredEmailAddresses.Select(d => d.EmailAddress));

        /// <summary>
        /// The values of the installation running now, loaded from the session on first use.
        /// </summary>
        public static StaticValues GetCurrent(SessionState sessionState)
        {
            // Holding the lock across the null check and Load means two threads calling at first
            // use still get one shared instance.
            lock (CurrentLock)
            {
                // Once s_current is set, the sessionState of later calls is not read at all.
                return s_current ??= Load(sessionState);
            }
        }

        /// <summary>
        /// Loads the values from the session anew and makes them the current ones.
        /// </summary>
        public static StaticValues LoadAsCurrent(SessionState sessionState)
        {
            lock (CurrentLock)
            {
                // Replaces the cached instance; objects that callers took earlier keep their old
                // values and are not updated.
                return s_current = Load(sessionState);
            }
        }

        /// <summary>
        /// Loads the values from the session, makes them the current ones and saves them back (the user record).
        /// </summary>
        public static StaticValues SetupFromSessionAndLoad(SessionState sessionState, string messageCode, string reason)
        {
            // Loading first makes Save write back exactly what the session already held, apart
            // from the changes Save itself makes.
            var staticValues = LoadAsCurrent(sessionState);
            // Save can rewrite the phone number in E.164 form and clears the unused
            // discovered-address slots, so this round trip can change the session's properties.
            staticValues.Save(sessionState, messageCode, reason);
            return staticValues;
        }

        private static StaticValues Load(SessionState sessionState)
        {
            // Read turns empty properties into null, so every unset property leaves its value null
            // rather than an empty string.
            var staticValues = new StaticValues
            {
                ProductNameWithoutMarks = Read(sessionState, SessionPropertyNames.BUILD_PRODUCTNAMEWITHOUTMARKS),
                ProductVersion = Read(sessionState, SessionPropertyNames.BUILD_VERSION3ELEMENTS),
                ProductBuild = int.TryParse(Read(sessionState, SessionPropertyNames.BUILD_NUMBER), out int build) ? build : null,
                ManufacturerName = Read(sessionState, SessionPropertyNames.BUILD_MANUFACTURERCOMPANYNAME),
                InstallFolder = Read(sessionState, SessionPropertyNames.INSTALL_INSTALLDIR),
                NonElevatedUserName = Read(sessionState, SessionPropertyNames.INSTALL_USER_NON_ELEVATED),
                UserEmailAddress = Read(sessionState, SessionPropertyNames.INSTALL_USER_EMAIL_ADDRESS),
                UserFirstName = Read(sessionState, SessionPropertyNames.INSTALL_USER_FIRST_NAME),
                UserLastName = Read(sessionState, SessionPropertyNames.INSTALL_USER_LAST_NAME),
                UserPhoneNumber = Read(sessionState, SessionPropertyNames.INSTALL_USER_PHONE_NUMBER),
                UserLanguageCode = Read(sessionState, SessionPropertyNames.INSTALL_USER_LANGUAGE_CODE),
                Draretro = Read(sessionState, SessionPropertyNames.INSTALL_DRARETRO),
                Iuid = Read(sessionState, SessionPropertyNames.INSTALL_IUID),
            };

            // Only the three Office properties are read here.
            string officeEmailAddress = Read(sessionState, SessionPropertyNames.INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_EMAIL);
            string officeFirstName = Read(sessionState, SessionPropertyNames.INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_FIRST_NAME);
            string officeLastName = Read(sessionState, SessionPropertyNames.INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_LAST_NAME);
            // The Office information is created only when at least one of the three properties is
            // non-empty; otherwise OfficeUserInformation stays null.
            if (officeEmailAddress != null || officeFirstName != null || officeLastName != null)
            {
                staticValues.OfficeUserInformation = new OfficeUserInformation { EmailAddress = officeEmailAddress, FirstName = officeFirstName, LastName = officeLastName };
            }

            // The slots are read in order 1 to 5; a slot whose address is empty is skipped, so
            // later addresses move up one place in the list.
            foreach (var (source, email) in DiscoveredEmailAddressProperties)
            {
                string emailAddress = Read(sessionState, email);
                if (emailAddress != null)
                {
                    // The source may be null when its property is empty, while the address is
                    // always non-empty.
                    staticValues.DiscoveredEmailAddresses.Add(new DiscoveredEmailAddress(Read(sessionState, source), emailAddress));
                }
            }

            return staticValues;
        }

        /// <summary>
        /// Writes the user record into the session's properties.
        /// </summary>
        public void Save(SessionState sessionState, string messageCode, string reason)
        {
            // The reason is logged under the message code before any property is written.
            LogUtility.LogLine(sessionState, reason, messageCode);

            Write(sessionState, SessionPropertyNames.INSTALL_USER_EMAIL_ADDRESS, UserEmailAddress);
            Write(sessionState, SessionPropertyNames.INSTALL_USER_FIRST_NAME, UserFirstName);
            Write(sessionState, SessionPropertyNames.INSTALL_USER_LAST_NAME, UserLastName);
            // The E.164 form is written when the number parses; otherwise the number is kept as
            // the user typed it.
            Write(sessionState, SessionPropertyNames.INSTALL_USER_PHONE_NUMBER, GetUserPhoneNumberE164(sessionState) ?? UserPhoneNumber);
            Write(sessionState, SessionPropertyNames.INSTALL_USER_LANGUAGE_CODE, UserLanguageCode);
            Write(sessionState, SessionPropertyNames.INSTALL_USER_NON_ELEVATED, NonElevatedUserName);
            Write(sessionState, SessionPropertyNames.INSTALL_DRARETRO, Draretro);

            // All five slots are written each time: with two addresses, slots 1 and 2 are filled
            // and slots 3 to 5 are set to empty, which clears older entries; addresses beyond the
            // fifth are not stored.
            for (int i = 0; i < DiscoveredEmailAddressProperties.Length; i++)
            {
                var discovered = i < DiscoveredEmailAddresses.Count ? DiscoveredEmailAddresses[i] : null;
                Write(sessionState, DiscoveredEmailAddressProperties[i].Source, discovered?.Source);
                Write(sessionState, DiscoveredEmailAddressProperties[i].Email, discovered?.EmailAddress);
            }
        }

        /// <summary>
        /// Adds the values to the data of a log entry or an exception.
        /// </summary>
        public void DecorateLogData(SessionState sessionState, IDictionary data)
        {
            // A null dictionary is ignored, so callers can pass exception or log data without
            // checking it.
            if (data == null)
            {
                return;
            }

            // The defaulted getters fall back first to the session's property and then to a fixed
            // value, so the product entries are never null.
            data["ProductNameWithoutMarks"] = GetProductNameWithoutMarksDefaulted(sessionState);
            data["ProductVersion"] = GetProductVersionDefaulted(sessionState);
            data["ProductBuild"] = GetProductBuildDefaulted(sessionState);
            data["UserLanguageCode"] = UserLanguageCode;
            data["CountryIsoCode"] = CountryIsoCode;
            data["Draretro"] = Draretro;
            // The Office information adds its own entries only when it exists.
            OfficeUserInformation?.DecorateLogData(sessionState, data);
        }

        /// <summary>
        /// For example, when both the field and the property are empty, the result is "Draritix".
        /// </summary>
        public string GetProductNameWithoutMarksDefaulted(SessionState sessionState)
            => ProductNameWithoutMarks ?? Read(sessionState, SessionPropertyNames.BUILD_PRODUCTNAMEWITHOUTMARKS) ?? "Draritix";

        public string GetProductVersionDefaulted(SessionState sessionState)
            => ProductVersion ?? Read(sessionState, SessionPropertyNames.BUILD_VERSION3ELEMENTS) ?? "0.0.0";

        /// <summary>
        /// The result is 0 when neither the field nor the property holds a whole number.
        /// </summary>
        public int GetProductBuildDefaulted(SessionState sessionState)
            => ProductBuild ?? (int.TryParse(Read(sessionState, SessionPropertyNames.BUILD_NUMBER), out int build) ? build : 0);

        public string GetManufacturerNameDefaulted(SessionState sessionState)
            => ManufacturerName ?? Read(sessionState, SessionPropertyNames.BUILD_MANUFACTURERCOMPANYNAME) ?? "Draritix Software B.V.";

        /// <summary>
        /// There is no fixed fallback here, so the result can be null.
        /// </summary>
        public string GetInstallFolderDefaulted(SessionState sessionState)
            => InstallFolder ?? Read(sessionState, SessionPropertyNames.INSTALL_INSTALLDIR);

        /// <summary>
        /// The installation's identifier: the one of the session, else a new one for this installation.
        /// </summary>
        public string GetIuid(SessionState sessionState)
            => Iuid ??= Read(sessionState, SessionPropertyNames.INSTALL_IUID) ?? Guid.NewGuid().ToString();

        /// <summary>
        /// The folder of the Draritix configuration of the installation (the program data folder).
        /// </summary>
        public static string GetDraritixConfigurationInstallFolder(SessionState sessionState)
            => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Draritix");

        /// <summary>
        /// The user's phone number in E.164 form from the prefix and the number, or null when it does not parse.
        /// </summary>
        public string GetUserPhoneNumberE164(SessionState sessionState)
        {
            // With no number, Save writes UserPhoneNumber, which is itself empty, so the property
            // is cleared.
            if (string.IsNullOrEmpty(UserPhoneNumber))
            {
                return null;
            }

            try
            {
                var util = PhoneNumberUtil.GetInstance();
                // A prefix of "+31" is trimmed to 31 and mapped to its region "NL"; with no
                // prefix, CountryIsoCode is used, and after Load that is null unless a caller has
                // set it.
                string region = string.IsNullOrEmpty(UserPhoneNumberPrefix)
                    ? CountryIsoCode
                    : util.GetRegionCodeForCountryCode(int.Parse(UserPhoneNumberPrefix.TrimStart('+'), CultureInfo.InvariantCulture));
                // With prefix "+31", the number "0612345678" becomes "+31612345678"; with no
                // region, only a number written with a leading + can parse.
                return util.Format(util.Parse(UserPhoneNumber, region), PhoneNumberFormat.E164);
            }
            catch (Exception ex) when (ex is NumberParseException or FormatException)
            {
                // A number or prefix that does not parse gives null, so callers fall back to the
                // raw text.
                return null;
            }
        }

        /// <summary>
        /// The user's e-mail addresses: the one entered first, then the Office one and the discovered ones, each once.
        /// </summary>
        public IEnumerable<string> GetEmailAddressesSorted(SessionState sessionState, bool includeEmpty)
        {
            // The candidates come in order: the entered address, the Office address, then the
            // discovered ones in slot order; null entries are included here.
            var all = new[] { UserEmailAddress, OfficeUserInformation?.EmailAddress }
                .Concat(DiscoveredEmailAddresses.Select(d => d.EmailAddress));
            // Addresses that differ only in case count as one; with includeEmpty set, null and
            // blank entries are kept and each distinct one appears once.
            return all.Where(e => includeEmpty || !string.IsNullOrWhiteSpace(e)).Distinct(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Five source/address property pairs set the fixed number of discovered addresses that
        /// Load and Save can carry.
        /// </summary>
        private static readonly (string Source, string Email)[] DiscoveredEmailAddressProperties =
        {
            (SessionPropertyNames.INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_SOURCE, SessionPropertyNames.INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_EMAIL),
            (SessionPropertyNames.INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_SOURCE, SessionPropertyNames.INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_EMAIL),
            (SessionPropertyNames.INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_SOURCE, SessionPropertyNames.INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_EMAIL),
            (SessionPropertyNames.INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_SOURCE, SessionPropertyNames.INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_EMAIL),
            (SessionPropertyNames.INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_SOURCE, SessionPropertyNames.INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_EMAIL),
        };

        private static string Read(SessionState sessionState, string name)
        {
            // Only a null result moves on to WixSession; an empty string from MsiSession stops the
            // lookup there, and Read then turns it into null.
            string value = sessionState?.MsiSession?[name] ?? sessionState?.WixSession?[name];
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private static void Write(SessionState sessionState, string name, string value)
        {
            // Only one session is written, with MsiSession first; when neither exists, nothing is
            // written.
            if (sessionState?.MsiSession != null)
            {
                // Null is written as an empty string, which Read turns back into null.
                sessionState.MsiSession[name] = value ?? string.Empty;
            }
            else if (sessionState?.WixSession != null)
            {
                sessionState.WixSession[name] = value ?? string.Empty;
            }
        }
    }

    /// <summary>
    /// The answer of the geolocator: the address asked about.
    /// </summary>
    public class GeolocatorGeolocationsResult
    {
        /// <summary>
        /// Holds the address the geolocator was asked about; StaticValues starts with an empty
        /// instance, so this reads null rather than failing on a missing object.
        /// </summary>
        public string query { get; set; }
    }
}

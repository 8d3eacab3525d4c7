/*
 * Wraps one replaceable licence system held in a static field, and most public members simply
 * forward to it. The static constructor picks either DraritixLicenceSystem or
 * CryptoLicensingLicenceSystem from the DRARITIX_LS_NEW environment value, and Init can swap the
 * choice later. Around that core the class resolves the licence file path, validates new keys, and
 * builds richly annotated exceptions. It also fills placeholder-based agreement text from the
 * licence info, derives user-interface language rules, and encodes the machine's network position
 * as a mask string cached per session. Process-wide switches and caches live in static fields that
 * are guarded by locks or set only once: per-message-code check decisions, and whether OS
 * properties, OS commands and AWS may be used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Draritix.Basics.Licensing;

namespace Draritix.Basics
{
    public static class LicenseUtility
    {
        /// <summary>
        /// Marker text that surrounds a licence key inside pasted text. Each _FULL form adds five
        /// dashes on both sides of the matching bare form.
        /// </summary>
        public const string CRYPTOLICENSING_LICENSE_SURROUNDING_TEXT_INDICATOR_PREFIX = "BEGIN LICENSE KEY";
        public const string CRYPTOLICENSING_LICENSE_SURROUNDING_TEXT_INDICATOR_PREFIX_FULL = "-----BEGIN LICENSE KEY-----";
        public const string CRYPTOLICENSING_LICENSE_SURROUNDING_TEXT_INDICATOR_POSTFIX = "END LICENSE KEY";
        public const string CRYPTOLICENSING_LICENSE_SURROUNDING_TEXT_INDICATOR_POSTFIX_FULL = "-----END LICENSE KEY-----";

        /// <summary>
        /// Active licence system that every forwarding member reads. The static constructor sets it
        /// and Init replaces it. Most members dereference it with the null-forgiving operator and
        /// no check. GetIsLicensePresent, GetLicenseInfo and the two type tests instead tolerate
        /// null.
        /// </summary>
        private static ILicenceSystem _default;

        /// <summary>
        /// Only a comma separates entries in DRARITIX_ALLOWED_LANGUAGE_CODES. Spaces are not split
        /// off or trimmed, so 'en, nl' produces the candidate ' nl' with its leading space.
        /// </summary>
        private static readonly char[] SplittersForLanguageCodes = new[] { ',' };

        /// <summary>
        /// Cached licence file path. It is set only once a candidate file is found to exist. While
        /// nothing is found it stays null, so GetDefaultLicenseFileNamePath probes again on every
        /// later call.
        /// </summary>
        private static string _licenseFileNamePath = null;
        /// <summary>
        /// Last candidate path probed, whether or not the file existed. Exceptions report it so a
        /// failure shows where the file was looked for.
        /// </summary>
        private static string _lastLicenseFileNamePathTestedForExistance = null;
        /// <summary>
        /// Lock for the probing done in GetDefaultLicenseFileNamePath. Both path fields are written
        /// only while it is held.
        /// </summary>
        private static readonly object _initializeLicenseFileNamePath = new object();

        /// <summary>
        /// Null means not computed yet. An empty array is a computed result meaning the environment
        /// imposes no restriction.
        /// </summary>
        private static string[] _allowedUserInterfaceLanguages;
        private static readonly object _initializeAllowedUserInterfaceLanguages = new object();

        /// <summary>
        /// Session-variable key under which IsWithinDraritixNetworkArray caches the mask string per
        /// manager. PurgeWithinDraritixNetworkArray removes the same key to force a rebuild.
        /// </summary>
        private const  string            DraritixNetworkArraySessionVariableName = "Draritix.LicenseManager.IsWithinDraritixNetworkArray";

        internal static readonly byte[] _routineKey = [
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        ];

        internal static readonly byte[] _routineInitVector = [
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        ];

        /// <summary>
        /// Version 1: TRADITIONAL4.
        /// </summary>
        public const int LICENSE_KEY_ENCRYPTION_VERSION = 1;

        /// <summary>
        /// Window in days used by GetIsCurrentLicenseExpiringSoon. A licence with at most this many
        /// days left, or already past expiry, counts as expiring soon.
        /// </summary>
        private const int ExpiringSoonDays = 7;

        /// <summary>
        /// Initialize with a specific license system.
        /// </summary>
        public static void Init(GlobalState owner, ExecutionOptions executionOptions, ILicenceSystem licenseSystemVal) {
            // The field is replaced before Initialize runs, so calls made during initialization
            // already reach the new system. If Initialize throws, the new system stays installed.
            _default = licenseSystemVal;

            licenseSystemVal.Initialize(owner, executionOptions);
        }

        /// <summary>
        /// Runs once, before any member of the class is first used. It chooses a system with
        /// options built from GlobalState.ForAuto and then initializes it.
        /// </summary>
        static LicenseUtility()
        {
            // The trace flag stays raised for the whole selection and initialization. The finally
            // block lowers it even when GetUseDraritixLicenseServer or Initialize throws.
            DraritixTrace.LicenseSystemInitializingOnThread = true;

            try {
                var owner               = GlobalState.ForAuto();
                var initialExecutionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, "itgensln134");

                // Selection depends only on GetUseDraritixLicenseServer. The service-backed system
                // is the default choice.
                if (GetUseDraritixLicenseServer(owner, initialExecutionOptions)) {
                    _default = new DraritixLicenceSystem();
                }
                else {
                    _default = new CryptoLicensingLicenceSystem();
                }

                _default.Initialize(owner, initialExecutionOptions);
            }
            finally {
                DraritixTrace.LicenseSystemInitializingOnThread = false;
            }
        }

        public static bool GetUseDraritixLicenseServer(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads DRARITIX_LS_NEW as a nullable boolean. Unset (null) and true both select the
            // licence server, and only an explicit false selects the CryptoLicensing system.
            var useDraritixLicenseServer = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariableAsBoolean(owner, executionOptions, "DRARITIX_LS_NEW", null);

            if (useDraritixLicenseServer is null)
                // Use the license server by default.
                return true;

            if (useDraritixLicenseServer == true)
                return true;

            return false;
        }

        public static string? ExtractLicenseKeyFromText(GlobalState owner, ExecutionOptions executionOptions, string? textWithLicenseKey) {
            // Forwards the text unchanged. The active system decides how the key markers above are
            // located and what happens when no key is found.
            return _default!.ExtractLicenseKeyFromText(owner, executionOptions, textWithLicenseKey);
        }

        public static bool GetIsLicensePresent(GlobalState owner, ExecutionOptions executionOptions) {
            // Unlike most forwarding members, this returns false instead of failing when no system
            // is set.
            return _default != null && _default.GetIsLicensePresent(owner, executionOptions);
        }

        public static int GetLicenseKeyMinimumLength(GlobalState owner, ExecutionOptions executionOptions) {
            return _default!.GetLicenseKeyMinimumLength(owner, executionOptions);
        }

        public static string GetLicenseSystemLabel(GlobalState owner, ExecutionOptions executionOptions)
        {
            return _default!.GetLicenseSystemLabel(owner, executionOptions);
        }

        public static int GetLicenseKeyMaximumLength(GlobalState owner, ExecutionOptions executionOptions) {
            return _default!.GetLicenseKeyMaximumLength(owner, executionOptions);
        }

        public static bool GetIsLicenseValid(GlobalState owner, ExecutionOptions executionOptions) {
            return _default!.GetIsLicenseValid(owner, executionOptions);
        }

        public static bool IsModuleLicensed(GlobalState owner, ExecutionOptions executionOptions, string moduleCode) {
            return _default!.IsModuleLicensed(owner, executionOptions, moduleCode);
        }

        public static bool IsProviderAllowed(GlobalState owner, ExecutionOptions executionOptions, string? moduleCode) {
            return _default!.IsProviderAllowed(owner, executionOptions, moduleCode);
        }

        /// <summary>
        /// Obtains information like Id, license contract code.
        /// </summary>
        /// <returns>Null when absent; else information.</returns>
        public static LicenseInfo? GetLicenseInfo(GlobalState owner, ExecutionOptions executionOptions) {

            // Null-tolerant like GetIsLicensePresent. Callers throughout this class treat a null
            // result as "no licence details known".
            if (_default != null)
                return _default.GetLicenseInfo(owner, executionOptions);

            return null;
        }

        public static LicenseValidationResult GetLastValidationResult(GlobalState owner, ExecutionOptions executionOptions) {
            // May return null. AddLicensePropertiesToException and CheckNewLicense both guard for
            // that.
            return _default!.GetLastValidationResult(owner, executionOptions);
        }

        /// <summary>
        /// Support including start of license validation.
        /// </summary>
        public static DateTime? FirstLicenseValidationStartUtc {
            get { return _default!.FirstLicenseValidationStartUtc; }
        }

        /// <summary>
        /// Support including end of license validation.
        /// </summary>
        public static DateTime? FirstLicenseValidationEndUtc {
            get { return _default!.FirstLicenseValidationEndUtc; }
        }

        /// <summary>
        /// Support including start of license validation.
        /// </summary>
        public static DateTime? LastLicenseValidationStartUtc {
            get { return _default!.LastLicenseValidationStartUtc; }
        }

        /// <summary>
        /// Support including end of license validation.
        /// </summary>
        public static DateTime? LastLicenseValidationEndUtc {
            get { return _default!.LastLicenseValidationEndUtc; }
        }

        /// <summary>
        /// Number of license validations requested.
        /// </summary>
        public static int NumberOfLicenseValidations {
            get { return _default!.NumberOfLicenseValidations; }
        }

        /// <summary>
        /// Verify license and return the validation result.
        /// </summary>
        /// <param name="licenseKey">User-supplied key.</param>
        /// <param name="prolongationKey">User-supplied key.</param>
        /// <param name="fileOrigin">File name/path used to supply the license key.</param>
        public static LicenseValidationResult Validate(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager? manager, 
            string? licenseKey, string? prolongationKey, bool forceValidation, string? fileOrigin)
        {
            // The key goes to SecurityUtility.RegisterSecretValue first, before the shape check
            // and validation see it.
            SecurityUtility.RegisterSecretValue(licenseKey);

            // Only warns when the key's shape does not fit the active system. Validation still
            // proceeds with the same key.
            LicenceKeyShapes.WarnWhenKeyDoesNotFitSystem(owner, executionOptions, licenseKey);

            try {
                // Exceptions thrown by the active system's validation leave through the catch
                // below. A returned result, even an invalid one, continues to the requirement
                // refresh.
                var result = _default!.Validate(owner, executionOptions, manager, licenseKey, prolongationKey, forceValidation, fileOrigin);

                // The function licence requirements are created if needed and then rebuilt, so
                // they reflect the result just obtained. The order matters:
                // ReinitializeRequirements works on the instance that EnsureInitialized
                // guarantees.
                FunctionLicenseRequirementsBase.EnsureInitialized(owner, executionOptions);
                FunctionLicenseRequirementsBase.GetCurrent(owner, executionOptions).ReinitializeRequirements(owner, executionOptions);

                return result;
            }
            catch (Exception e) {
                // On failure, the default path and the last probed path are resolved (which may
                // trigger probing) and attached to the exception. Then 'throw;' rethrows it with
                // its original stack trace.
                var (defaultLicenseFileNamePath, lastLicenseFileNamePathTestedForExistance) = GetDefaultLicenseFileNamePath(owner, executionOptions);

                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-default-file-origin", defaultLicenseFileNamePath);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-last-tested-file-origin", lastLicenseFileNamePathTestedForExistance);

                throw;
            }
        }

        public static DraritixLicenceException CreateValidationFailureException(GlobalState owner, ExecutionOptions executionOptions, LicenseValidationResult licenseValidationResult,
            string? licenseFileNamePath, string? lastLicenseFileNamePathTestedForExistance) {
            // Path precedence is the explicit argument, then the origin recorded in the result,
            // then the last probed path. When all three are null, the messages name an environment
            // variable instead.
            string path = licenseFileNamePath ?? licenseValidationResult.LicenseKeyFileOrigin ?? lastLicenseFileNamePathTestedForExistance;
            bool knownPath = !string.IsNullOrEmpty(path);
            string licenseLocation = GetLicenseKeyLocationLabel(owner, executionOptions, path);

            string messageCode;
            string baseMessage;
            string hint;

            // An unreachable licence service yields code itgenlic980, with a message that depends
            // on whether a path is known. Any other failure yields itgenlic834 through
            // GetInvalidLicenseKeyMessage.
            if (licenseValidationResult.IsLicenseServiceUnavailable) {
                messageCode = "itgenlic980";
                baseMessage = knownPath
                    ? StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_lic980_msg_par1"), licenseLocation)
                    : StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_lic980_msg_env_par1"), licenseLocation);
                // A missing translation gives an empty hint, never null.
                hint = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_lic980_hint") ?? string.Empty;
            }
            else {
                messageCode = "itgenlic834";
                baseMessage = GetInvalidLicenseKeyMessage(owner, executionOptions, path);
                hint = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_invalid_license_key_hint_dot") ?? string.Empty;
            }

            // The inner exception is the one captured during validation when present. Otherwise it
            // is a new generic itgenlic833 describing an invalid provided key.
            var innerException = licenseValidationResult.Exception ?? new DraritixLicenceException(owner, executionOptions, "itgenlic833",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_license_invalid_provided"),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_license_invalid_provided_hint"),
                null, null, AnonymizeFilePath(owner, executionOptions, path)
                );

            // The path shown on the exception itself passes through AnonymizeFilePath and may be
            // null. The Data entries below receive the path exactly as resolved.
            var resultException = new DraritixLicenceException(owner, executionOptions, messageCode, baseMessage, hint
                , null, innerException, AnonymizeFilePath(owner, executionOptions, path));

            resultException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", path);
            resultException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-last-tested-file-origin", lastLicenseFileNamePathTestedForExistance);
            resultException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-service-unavailable", licenseValidationResult.IsLicenseServiceUnavailable);

            return resultException;
        }

        private static string GetLicenseKeyLocationLabel(GlobalState owner, ExecutionOptions executionOptions, string? licenseFileNamePath) {
            // Example: with no path and the Draritix licence service active, the label is
            // DRARITIX_LICX_KEY. With the CryptoLicensing system it is DRARITIX_LIC_KEY. A
            // non-empty path is returned as given.
            return !string.IsNullOrEmpty(licenseFileNamePath)
                ? licenseFileNamePath
                : IsDraritixLicenseServiceType(owner, executionOptions)
                    ? "DRARITIX_LICX_KEY"
                    : "DRARITIX_LIC_KEY";
        }

        public static string GetInvalidLicenseKeyMessage(GlobalState owner, ExecutionOptions executionOptions, string? licenseFileNamePath) {
            string licenseLocation = GetLicenseKeyLocationLabel(owner, executionOptions, licenseFileNamePath);

            // The file-based or environment-based translation is chosen by whether a path was
            // given. Both get the location label from GetLicenseKeyLocationLabel as their single
            // argument.
            return !string.IsNullOrEmpty(licenseFileNamePath)
                ? StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_lic834_msg_par1"), licenseLocation)
                : StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_lic834_msg_env_par1"), licenseLocation);
        }

        public static void Cleanup(GlobalState owner, ExecutionOptions executionOptions) {
            _default!.Cleanup(owner, executionOptions);
        }

        /// <summary>
        /// Adds license properties to the data of an exception.
        /// </summary>
        public static void AddLicensePropertiesToException(GlobalState owner, ExecutionOptions executionOptions, Exception ex) {
            // Timestamps are written in UTC as yyyyMMddHHmmssfff, which is 17 digits down to
            // milliseconds. A validation that has not happened yet gives a null value.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-last-validation-start", _default!.LastLicenseValidationStartUtc?.ToString("yyyyMMddHHmmssfff"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-first-validation-start", _default!.FirstLicenseValidationStartUtc?.ToString("yyyyMMddHHmmssfff"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-last-validation-end", _default!.LastLicenseValidationEndUtc?.ToString("yyyyMMddHHmmssfff"));
            // The count is added even when it is zero, which shows that no validation has run.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-validation-count", _default!.NumberOfLicenseValidations);

            var    lastLicenseValidationResult = _default!.GetLastValidationResult(owner, executionOptions);

            if (lastLicenseValidationResult is not null) {
                // Details come only from the last validation result. Without any result, none of
                // the file-origin, exception or licence entries are added.
                ex.Data.AddOrKeepUntyped(owner, executionOptions,  "draritix-license-file-origin", lastLicenseValidationResult.LicenseKeyFileOrigin);

                // The full exception text is stored, stack included, rather than the exception
                // object.
                if (lastLicenseValidationResult.Exception is not null)
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-exception", lastLicenseValidationResult.Exception.ToString());

                var    lastLicense = lastLicenseValidationResult.License;

                if (lastLicense is not null) {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id"                    ,                           lastLicense.Id);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-contract-code"         ,                           lastLicense.LicenseContractCode);
                }
                else {
                    // A result without a licence object is marked 'NOT-PRESENT' instead of getting
                    // id and contract code entries.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license"                       , "NOT-PRESENT");
                }

            }

            // Let the implementation also add information.
            _default!.AddLicensePropertiesToException(owner, executionOptions, ex);
        }

		private static string GetLicenseFileName(GlobalState owner, ExecutionOptions executionOptions) {
			// The file name is supplied by the active system, so the default licence location
			// differs per licence system.
			string? licenseFileNameImplementationBased = _default!.GetLicenseFileName(owner, executionOptions);

			// Combines the configuration folder from Helpers.Environment with that file name.
			return Path.Combine(Helpers.Environment.GetConfigurationFolder(owner, executionOptions),licenseFileNameImplementationBased);
        }

        /// <summary>
        /// Returns a pair: the found path, or null, and the last probed path, or null.
        /// </summary>
        public static (string?, string?) GetDefaultLicenseFileNamePath(GlobalState owner, ExecutionOptions executionOptions)
        {

            // Double-checked lock. The outer test skips locking once a path is cached, and the
            // inner test stops two threads from probing at the same time.
            if (string.IsNullOrEmpty(_licenseFileNamePath)) {
                lock (_initializeLicenseFileNamePath) {
                    if (string.IsNullOrEmpty(_licenseFileNamePath)) {

                        // Both fields are cleared before probing, so the second value always
                        // describes a candidate from this round.
                        _licenseFileNamePath   = null;
                        _lastLicenseFileNamePathTestedForExistance = null;

                        if (string.IsNullOrEmpty(_licenseFileNamePath)) {
                            // Support base folder override.
                                var environmentVariableValue = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, "DRARITIX_LICENSE_FILE_PATH");

                            // The environment variable takes precedence. When it names a file that
                            // does not exist, the configuration folder is still tried next.
                            if (!string.IsNullOrEmpty(environmentVariableValue))
                            {
                                _lastLicenseFileNamePathTestedForExistance = environmentVariableValue;

                                // Existence is checked with FileBasicUtility, and the outcome is
                                // logged under its own message code (itgensln087 found,
                                // itgensln088 missing).
                                if (FileBasicUtility.CheckFileExists(owner, executionOptions, environmentVariableValue, false))
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"License file '{environmentVariableValue}' taken from " +
                                                        $"environment variable 'DRARITIX_LICENSE_FILE_PATH'.", 
                                            "itgensln087", LoggingLevel.Failure, tags: LoggingTags.License);
                                    _licenseFileNamePath = environmentVariableValue;
                                }
                                else                  
                                    DraritixTrace.WriteLine(owner, executionOptions, $"License file '{environmentVariableValue}' " +
                                                             $"from environment variable 'DRARITIX_LICENSE_FILE_PATH' does not exist.", 
                                        "itgensln088", LoggingLevel.Failure, tags: LoggingTags.License);
                            }

                        }

                        // Fallback that only runs when the environment variable was unset or
                        // pointed to a missing file.
                        if (string.IsNullOrEmpty(_licenseFileNamePath))
                        {
                            var              environmentVariableValue = GetLicenseFileName(owner, executionOptions);

                            if (!string.IsNullOrEmpty(environmentVariableValue))
                            {
                                _lastLicenseFileNamePathTestedForExistance = environmentVariableValue;

                                // Overwrites the last probed value, so after both probes fail the
                                // second tuple element names the configuration-folder candidate.
                                if (FileBasicUtility.CheckFileExists(owner, executionOptions, environmentVariableValue, false))
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"License file path '{environmentVariableValue}' taken from configuration folder.", 
                                        "itgensln007", LoggingLevel.Failure, tags: LoggingTags.License);
                                    _licenseFileNamePath = environmentVariableValue;
                                }
                                else
                                    DraritixTrace.WriteLine(owner, executionOptions, $"License file '{environmentVariableValue}' from configuration folder does not exist.", 
                                        "itgensln008", LoggingLevel.Warning, tags: LoggingTags.License);
                            }

                        }

                    }

                }
            }

            // Read outside the lock. Once a path is cached the pair is fixed for the rest of the
            // process.
            return (_licenseFileNamePath, _lastLicenseFileNamePathTestedForExistance);
        }

        /// <summary>
        /// Depending on the validation, is a module available to the license holder?
        /// </summary>
        public static bool IsApplicationUserTypeAllowed(GlobalState owner, ExecutionOptions executionOptions, LicenseApplicationUserType applicationUserType)
        {
            try
            {
                // Each user type maps to one module code. Accountant accepts either the small or
                // the large industry module, with the small one checked first.
                switch (applicationUserType)
                {
                    case LicenseApplicationUserType.Draritix:
                        return IsModuleLicensed(owner, executionOptions, @"UserTypeDraritix");
                    case LicenseApplicationUserType.Designer:
                        return IsModuleLicensed(owner, executionOptions, @"UserTypeDesigner");
                    case LicenseApplicationUserType.User:
                        return IsModuleLicensed(owner, executionOptions, @"UserTypeUser");
                    case LicenseApplicationUserType.Consultant:
                        return IsModuleLicensed(owner, executionOptions, @"UserTypeConsultant");
                    case LicenseApplicationUserType.Accountant:
                        return IsModuleLicensed(owner, executionOptions, @"UserTypeIndustryAccountantSmall")
                               || IsModuleLicensed(owner, executionOptions, @"UserTypeIndustryAccountantLarge");
                    case LicenseApplicationUserType.Entrepreneur:
                        return IsModuleLicensed(owner, executionOptions, @"UserTypeIndustryEntrepreneur");
                }

                // Any enum value not listed in the switch is treated as not allowed.
                return false;
            }
            catch (DraritixLicenceException)
            {
                return false;
            }
        }

        /// <summary>
        /// Without a valid license, are we allowed to execute the statement?
        /// </summary>
        public static bool DoesSelectRequireLicense(GlobalState owner, ExecutionOptions executionOptions, [NotNullWhen(false)] string? fullQualifiedName)
        {
            // An empty or null name is assumed to need a licence, so the call returns true.
            if (string.IsNullOrEmpty(fullQualifiedName))
                // Unknown, assume license is required.
                return true;

            // Suffix match, so any schema or owner prefix is accepted. EndsWith with a plain
            // string argument compares culture-sensitively and case-sensitively. These six views
            // and reports can be read before a licence is loaded.
            if (fullQualifiedName.EndsWith(@"fenladex_my_functions_r") ||
                fullQualifiedName.EndsWith(@"fenladex_licenses_v") ||
                fullQualifiedName.EndsWith(@"bubs_mijn_alle_functies_r") ||
                fullQualifiedName.EndsWith(@"bubs_mijn_ola_rpt_functies_r") ||
                fullQualifiedName.EndsWith(@"fenladex_context_settings_v") ||
                fullQualifiedName.EndsWith(@"fenladex_my_lge_picklist_r"))
            {
                // Logged on every exempt call, with no caching.
                DraritixTrace.WriteLine(owner, executionOptions, @"Privileges can be determined without license loaded already.", "itgensln009", LoggingLevel.Failure, tags: LoggingTags.License);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Language to use if license is absent.
        /// </summary>
        public static string NoLicenseAvailableLanguage {
            get { return KnownLanguages.DefaultLanguageCode; }
        }

        /// <summary>
        /// Requires user name check against license?
        /// </summary>
        public static bool RequiresUserNameCheck {
            get { return true; }
        }

        /// <summary>
        /// Requires machine name check against license?
        /// </summary>
        public static bool RequiresMachineNameCheck
        {
            get { return true; }
        }

        /// <summary>
        /// Requires a check that the cloud is available?
        /// </summary>
        public static bool RequiresDraritixCloudAvailableCheck
        {
            get { return true; }
        }

        /// <summary>
        /// Office available for proper lay-out?
        /// </summary>
        public static bool RequiresOfficeCompatibilityCheck        {
            get { return true; }
        }

        /// <summary>
        /// Requires a check on free disk space in the system folder?
        /// </summary>
        public static bool RequiresFreeDiskspaceSystemFolderCheck
        {
            get { return true; }
        }

        /// <summary>
        /// Requires user information?
        /// </summary>
        public static bool RequiresUserInformation
        {
            get { return true; }
        }

        /// <summary>
        /// Requires OS and processor check against license?
        /// </summary>
        public static bool GetRequiresSystemCompatibilityCheck(GlobalState owner, ExecutionOptions executionOptions)
        {
            return OsPlatformUtility.GetCheckSystemCompatibility(owner, executionOptions, true);
        }

        /// <summary>
        /// Requires online maintenance of VSTO plugins?
        /// </summary>
        public static bool GetRequiresVstoMaintenance(GlobalState owner, ExecutionOptions executionOptions)
        {
            return OsPlatformUtility.GetMaintainVsto(owner, executionOptions, true);
        }

        /// <summary>
        /// Specifically allowed user interface languages.
        /// </summary>
        public static string[] GetAllowedUserInterfaceLanguages(GlobalState owner, ExecutionOptions executionOptions) {
            // Double-checked lock around a one-time parse of the environment variable.
            if (_allowedUserInterfaceLanguages is null) {
                lock (_initializeAllowedUserInterfaceLanguages) {
                    if (_allowedUserInterfaceLanguages is null) {
                        var allowedViaEnvironmentVariable = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, "DRARITIX_ALLOWED_LANGUAGE_CODES");

                        if (!string.IsNullOrEmpty(allowedViaEnvironmentVariable))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Allowed language codes '{allowedViaEnvironmentVariable}' taken from " +
                                                                 $"environment variable 'DRARITIX_ALLOWED_LANGUAGE_CODES'.", 
                                "itgensln084", LoggingLevel.Failure, tags:new string[]{"License", "I18N"});

                            var languages = new List<string>(4);
                            // Example: 'EN,nl,,en' splits into EN, nl and en, with the empty entry
                            // dropped. The codes are lower-cased, and if both are known display
                            // languages the cached result is ['en','nl'], keeping first-seen
                            // order.
                            var parts     = allowedViaEnvironmentVariable.Split(SplittersForLanguageCodes, StringSplitOptions.RemoveEmptyEntries);

                            for (var i = 0; i < parts.Length; i++)
                            {
                                // Lower-casing happens before both the known-language lookup and
                                // the duplicate check, so 'EN' and 'en' count as the same code.
                                var candidate = parts[i].ToLower();

                                if (KnownLanguages.DisplayLanguages.ContainsKey(candidate)) {
                                    // Duplicates are skipped silently, while unknown codes throw.
                                    if (!languages.Contains(candidate))
                                        languages.Add(candidate);
                                }
                                else
                                    throw new ValidationException(owner, executionOptions, "itgenlic716",
                                                        StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_lic716_msg_par2"), candidate, "DRARITIX_ALLOWED_LANGUAGE_CODES"));
                            }

                            _allowedUserInterfaceLanguages = languages.ToArray ();
                        }
                        else
                            _allowedUserInterfaceLanguages = [];
                    }
                }
            }

            return _allowedUserInterfaceLanguages;
        }

        /// <summary>
        /// Determines the preferred user interface language based on the license.
        /// </summary>
        public static string GetPreferredUserInterfaceLanguage(GlobalState owner, ExecutionOptions executionOptions)
        {
            var licenseInfo = GetLicenseInfo(owner, executionOptions);

            var englishLicenseModuleCode = KnownLanguage.en.LicenseModuleCode;
            string userInterfaceLanguageCode;

            // When English has no licence module code, the first language listed in the licence is
            // used. Otherwise English wins whenever its module is licensed.
            if (string.IsNullOrEmpty(englishLicenseModuleCode))
            {
                // Without licence info, or with an empty list, the result is null and only a trace
                // entry records it.
                userInterfaceLanguageCode = licenseInfo?.UsageConstraints.UserInterfaceLanguageCodesSupported.FirstOrDefault();

                if (string.IsNullOrEmpty(userInterfaceLanguageCode))
                    DraritixTrace.WriteLine(owner, executionOptions, "There is no licensed language at all.", "itgensln105",LoggingLevel.Failure, tags: new[] { "I18N", "License" });
            }
            else
            {
                if (IsModuleLicensed(owner, executionOptions, englishLicenseModuleCode))
                    userInterfaceLanguageCode = "en";
                else
                    userInterfaceLanguageCode = licenseInfo?.UsageConstraints.UserInterfaceLanguageCodesSupported.FirstOrDefault();

                if (string.IsNullOrEmpty(userInterfaceLanguageCode))
                    DraritixTrace.WriteLine(owner, executionOptions, "There is no licensed language at all.", "itgensln085",LoggingLevel.Failure, tags: new[] { "I18N", "License" });
            }

            return userInterfaceLanguageCode;
        }

        /// <summary>
        /// Is the language code supported based on the current license?
        /// </summary>
        /// <returns>True when allowed; else false.</returns>
        public static bool IsUserInterfaceLanguageCodeSupported(GlobalState owner, ExecutionOptions executionOptions, [NotNullWhen(true)] string? userInterfaceLanguageCode) {
            // Null or empty codes are rejected before the licence is consulted.
            if (string.IsNullOrEmpty(userInterfaceLanguageCode))
                return false;

            try
            {
                var licenseInfo = GetLicenseInfo(owner, executionOptions);
                // No licence info counts as unsupported. The code is compared exactly as passed,
                // with no lower-casing.
                return licenseInfo is not null && licenseInfo.UsageConstraints.UserInterfaceLanguageCodesSupported.Contains(userInterfaceLanguageCode);
            }
            catch (DraritixLicenceException)
            {
                return false;
            }
        }

        public static string[] GetAllowedAuthenticationProviders(GlobalState owner, ExecutionOptions executionOptions)
        {
            var availableProviders = new List<string>(3);

            // Providers are added in a fixed order. The '== true' comparison treats a null answer
            // from KnownProviders as not allowed. The strings added are display labels, not the
            // property keys being queried.
            if (KnownProviders.GetPropertyIsAllowed(owner, executionOptions, "OAuthHeadless") == true)
            {
                availableProviders.Add(@"OAuth Headless");
            }

            if (KnownProviders.GetPropertyIsAllowed(owner, executionOptions, "OAuthUI") == true)
            {
                availableProviders.Add(@"OAuth Windows Forms");
            }

            if (KnownProviders.GetPropertyIsAllowed(owner, executionOptions, "DraritixCloudOAuth") == true)
            {
                availableProviders.Add(@"OAuth Web Browser");
            }
            if (KnownProviders.GetPropertyIsAllowed(owner, executionOptions, "DraritixOAuthCredentialsServer") == true)
            {
                availableProviders.Add(@"OAuth Credentials Server");
            }
            return availableProviders.ToArray();
        }

        private static LicenseVariant? GetLicenseVariant(GlobalState owner, ExecutionOptions executionOptions, string licenseVariantCode) {
            // An empty code throws itgenlic553, which is not the same outcome as an unknown code.
            if (string.IsNullOrEmpty(licenseVariantCode))
                throw new DraritixSystemException(owner, executionOptions,"itgenlic553", @"Missing license variant code.");

            // Linear search with ordinal string equality. The first match wins, and no match gives
            // null.
            foreach (var licenseVariant in LicenseVariants.AvailableLicenseVariants) {
                if (licenseVariant.Code == licenseVariantCode) {
                    return licenseVariant;
                }
            }

            return null;
        }

        public static LicenseLanguage GetPreferredLicenseLanguage(GlobalState owner, ExecutionOptions executionOptions)
        {
            var licenseInfo = GetLicenseInfo(owner, executionOptions);

            // Both a missing variant code and an unknown variant fall back to English. Only a
            // known variant supplies its own preferred language.
            if (!string.IsNullOrEmpty(licenseInfo?.VariantCode))
            {
                var variant = GetLicenseVariant(owner, executionOptions, licenseInfo.VariantCode);

                if (variant != null)
                {
                    return variant.PreferredLicenseLanguage;
                }

                // Unknown variant; default to English.
                return LicenseLanguage.English;
            }

            // No license variant; default to English.
            return LicenseLanguage.English;
        }

        /// <summary>
        /// Returns the text from the license.
        /// </summary>
        public static string? GetLicenseText(GlobalState owner, ExecutionOptions executionOptions, LicenseLanguage? licenseLanguage = null)
        {
            var licenseInfo = GetLicenseInfo(owner, executionOptions);

            // Without licence info or a variant code, null is returned. Otherwise the variant text
            // for the requested language is fetched, with the language argument passed through
            // unchanged including null, and then filled.
            if (!string.IsNullOrEmpty(licenseInfo?.VariantCode))
            {
                var fullText = GetLicenseTextByVariantCode(owner, executionOptions, licenseInfo.VariantCode, licenseLanguage);

                return EnhanceLicenseText(owner, executionOptions, fullText);
            }

            return null;
        }

        private static string? EnhanceLicenseText(GlobalState owner, ExecutionOptions executionOptions, string? text)
        {
            // Null and empty text are returned untouched, without reading licence info.
            if (string.IsNullOrEmpty(text))
                return text;

            var builder = new StringBuilder(text);

            // Composite placeholders are expanded first into their component placeholders, so the
            // component replacements further down fill them. Placing these three lines later would
            // leave the components unresolved.
            builder.Replace("@@LICENSE_SIGNATURES@@", "@@LICENSEE_NAME@@\n\n\n@@LICENSEE_SIGNATORY_NAME@@\n@@LICENSEE_SIGNATORY_TITLE@@\n\n\n@@LICENSOR_NAME@@\n\n\n@@LICENSOR_SIGNATORY_NAME@@\n@@LICENSOR_SIGNATORY_TITLE@@");
            builder.Replace("@@LICENSEE_FULL_ADDRESS@@", "@@LICENSEE_ADDRESS@@, @@LICENSEE_COUNTRY@@-@@LICENSEE_ZIP_CODE@@ @@LICENSEE_CITY@@");
            builder.Replace("@@LICENSOR_FULL_ADDRESS@@", "@@LICENSOR_ADDRESS@@, @@LICENSOR_COUNTRY@@-@@LICENSOR_ZIP_CODE@@ @@LICENSOR_CITY@@");

            // Licence info is read a second time here, and may be null. Every read below is
            // null-conditional, so the matching placeholders then simply remain.
            var licenseInfo = GetLicenseInfo(owner, executionOptions);

            // ReplaceIfNotEmpty leaves a placeholder in place when its value is null or empty. The
            // leftover scan at the end then reports it.
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSE_CODE@@", licenseInfo?.LicenseContractCode);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSE_DESCRIPTION@@", licenseInfo?.Description);
            // Dates render as day-month-year with literal dashes, so the fifth of November becomes
            // 05-11 followed by the four-digit year.
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSE_START_DATE@@", licenseInfo?.StartDateUtc?.ToString("dd'-'MM'-'yyyy"));
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSE_SIGNING_DATE@@", licenseInfo?.SigningDateUtc?.ToString("dd'-'MM'-'yyyy"));
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSE_SIGNING_LOCATION@@", licenseInfo?.SigningLocation);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSE_PROCESS_CODE@@", licenseInfo?.ProcessCode);

            var supporter = licenseInfo?.Supporter;

            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@MAINTENANCE_SUPPORT_EMAIL_ADDRESS@@", supporter?.EmailAddress);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@MAINTENANCE_SUPPORT_WEBSITE@@", supporter?.Website);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@MAINTENANCE_SUPPORT_PHONE@@", supporter?.PhoneNumber);
            var startMaintenanceUtc = supporter?.MaintenanceStartDateUtc;

            if (startMaintenanceUtc != null)
            {
                builder.Replace("@@MAINTENANCE_DATE_START@@", startMaintenanceUtc.Value.ToString("dd'-'MM'-'yyyy"));
                // Example: a start on 1 December becomes 1 January one month later, day-of-year 1,
                // so that year is kept. A start on 15 March becomes 15 April, so 1 January of the
                // following year is used instead. The placeholder gets only the year.
                var firstOfNextYear = startMaintenanceUtc.Value.AddMonths(1);

                if (firstOfNextYear.DayOfYear != 1)
                {
                    firstOfNextYear = new DateTime(firstOfNextYear.Year + 1, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                }

                builder.Replace("@@MAINTENANCE_FIRST_JAN_1_AFTER_WARRANTY@@", firstOfNextYear.ToString("yyyy"));
            }

            if (startMaintenanceUtc != null)
            {
                builder.Replace("@@RATE_INDEXATION_BASE_YEAR@@", startMaintenanceUtc.ToString());
            }

            var dailyRateSeniorConsultant = supporter?.DailyRateSeniorConsultant;

            if (dailyRateSeniorConsultant != null)
            {
                // Daily rates are written with a plain {0} format of the supporter's value,
                // without currency or culture-specific formatting.
                builder.Replace("@@MAINTENANCE_DAILY_RATE_SC_EUR@@", StringifyFormat.FormatSafe("{0}", dailyRateSeniorConsultant));
            }

            var dailyRateTechnicalConsultant = supporter?.DailyRateTechnicalConsultant;

            if (dailyRateTechnicalConsultant != null)
            {
                builder.Replace("@@MAINTENANCE_DAILY_RATE_TC_EUR@@", StringifyFormat.FormatSafe("{0}", dailyRateTechnicalConsultant));
            }

            // Falls back to 'Board of Directors' when the top-level assembly info or its
            // department is null. An empty department string is written as empty.
            builder.Replace("@@MAINTENANCE_SUPPORT_DEPARTMENT@@", AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions)?
                                                                             .MaintenanceSupportDepartment
                            ?? @"Board of Directors");

            var licensee = licenseInfo?.Licensee;

            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSEE_NAME@@", licensee?.Name);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSEE_ADDRESS@@", licensee?.Address);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSEE_ZIP_CODE@@", licensee?.PostalCode);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSEE_CITY@@", licensee?.City);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSEE_COUNTRY@@", licensee?.Country);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSEE_COC_NUMBER@@", licensee?.CocNumber);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSEE_WEBSITE@@", licensee?.Website);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSEE_PHONE@@", licensee?.PhoneNumber);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSEE_EMAIL@@", licensee?.EmailAddress);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSEE_CONTACT_PERSON_NAME@@", licensee?.ContactPersonName);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSEE_CONTACT_PERSON_EMAIL@@", licensee?.ContactPersonEmailAddress);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSEE_SIGNATORY_NAME@@", licensee?.SignatoryName);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSEE_SIGNATORY_TITLE@@", licensee?.SignatoryTitle);

            var licensor = licenseInfo?.Licensor;

            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSOR_NAME@@", licensor?.Name);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSOR_ADDRESS@@", licensor?.Address);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSOR_ZIP_CODE@@", licensor?.PostalCode);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSOR_CITY@@", licensor?.City);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSOR_COUNTRY@@", licensor?.Country);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSOR_COC_NUMBER@@", licensor?.CocNumber);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSOR_WEBSITE@@", licensor?.Website);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSOR_PHONE@@", licensor?.PhoneNumber);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSOR_EMAIL@@", licensor?.EmailAddress);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSOR_CONTACT_PERSON_NAME@@", licensor?.ContactPersonName);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSOR_CONTACT_PERSON_EMAIL@@", licensor?.ContactPersonEmailAddress);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSOR_SIGNATORY_NAME@@", licensor?.SignatoryName);
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@LICENSOR_SIGNATORY_TITLE@@", licensor?.SignatoryTitle);
            // The forums URL is taken from the supporter with a null third argument, and remains a
            // placeholder without a supporter.
            ReplaceIfNotEmpty(owner, executionOptions, builder, "@@FORUMS_SITE_URL@@", supporter?.GetCommunityForumsUrl(owner, executionOptions, null));

            var result = builder.ToString();

            // Any remaining @@NAME@@ token made of uppercase letters, digits and underscores is
            // collected once per distinct name. The list is then sorted with the default string
            // comparer.
            var placeHoldersLeft = Regex
                                   .Matches(result, @"@@[A-Z0-9_]+@@")
                                   .Cast<Match>()
                                   .Select(u => u.Value)
                                   .Distinct()
                                   .ToList();

            placeHoldersLeft.Sort();

            // When tokens remain, the text is still returned, but with a header listing them and
            // an invalid-text marker in front. For example, a missing licensee city yields a
            // header ending in '@@LICENSEE_CITY@@.'.
            if (placeHoldersLeft != null && placeHoldersLeft.Count != 0)
                return StringifyFormat.FormatSafe(@"The following place holders in the license were not replaced: {0}." +
                                    "{1}{1}*** END OF MISSING PLACE HOLDER VALUES, LICENSE TEXT IS INVALID ***{1}{1}{2}",
                StringifyFormat.JoinNull(", ", placeHoldersLeft), System.Environment.NewLine, result);

            return result;
        }

        [Localizable(false)]
        private static void ReplaceIfNotEmpty(GlobalState owner, ExecutionOptions executionOptions, StringBuilder builder, string placeHolder, string? txt) {
            // Null or empty values keep the placeholder, so EnhanceLicenseText flags it as missing
            // rather than blanking it.
            if (!string.IsNullOrEmpty(txt))
                builder.Replace(placeHolder, txt);
        }

        public static string? GetLicenseTitle(GlobalState owner, ExecutionOptions executionOptions, LicenseLanguage? licenseLanguage = null)
        {
            var licenseInfo = GetLicenseInfo(owner, executionOptions);

            // Mirrors GetLicenseText: null without a variant code, otherwise the variant title
            // passed through the same placeholder filling.
            if (!string.IsNullOrEmpty(licenseInfo?.VariantCode))
            {
                var fullText = GetLicenseTitleByVariantCode(owner, executionOptions, licenseInfo.VariantCode, licenseLanguage);

                return EnhanceLicenseText(owner, executionOptions, fullText);
            }

            return null;
        }

        private static string? GetLicenseTextByVariantCode(GlobalState owner, ExecutionOptions executionOptions, string licenseVariantCode, LicenseLanguage? licenseLanguage = null)
        {
            try
            {
                // Throws itgenlic554 on an empty code and itgenlic040 when no variant matches. The
                // catch below annotates every exception that leaves the try, including these two.
                if (string.IsNullOrEmpty(licenseVariantCode))
                    throw new DraritixSystemException(owner, executionOptions, "itgenlic554", @"Missing license variant code.");

                var variant     = GetLicenseVariant(owner, executionOptions, licenseVariantCode);

                if (variant is not null)
                {
                    return variant.GetText(licenseLanguage);
                }

                throw new DraritixLicenceException(owner, executionOptions,"itgenlic040",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_lic040_msg_par1"), licenseVariantCode), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_lic040_hint"));
            }
            catch (Exception ex)
            {
                // Variant code and requested language are added to the exception data, and
                // 'throw;' keeps the original stack trace.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-template-variant-code", licenseVariantCode);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-template-language", licenseLanguage);

                throw;
            }
        }

        private static string? GetLicenseTitleByVariantCode(GlobalState owner, ExecutionOptions executionOptions, string licenseVariantCode, LicenseLanguage? licenseLanguage = null)
        {
            try
            {

                // Same flow as GetLicenseTextByVariantCode, with codes itgenlic555 and itgenlic041
                // and the variant's title instead of its text.
                if (string.IsNullOrEmpty(licenseVariantCode))
                    throw new DraritixSystemException(owner, executionOptions, "itgenlic555", @"Missing license variant code.");

                var variant     = GetLicenseVariant(owner, executionOptions, licenseVariantCode);

                if (variant is not null)
                {
                    return variant.GetTitle(licenseLanguage);
                }

                throw new DraritixLicenceException(owner, executionOptions, "itgenlic041", 
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_lic041_msg_par1"), licenseVariantCode), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_lic041_hint"));
            }
            catch (Exception ex)
            {
                // Same annotation of the exception data as for the text lookup.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-template-variant-code", licenseVariantCode);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-template-language", licenseLanguage);

                throw;
            }
        }

        /// <summary>
        /// Removes the cached network array from the session variables.
        /// </summary>
        public static void PurgeWithinDraritixNetworkArray(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager)
        {
            // A null manager is ignored, since without a manager IsWithinDraritixNetworkArray
            // never caches anything.
            if (manager != null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, @"Reconfigure Draritix network array configuration.", "itgenlic796",LoggingLevel.Debug);

                // After removal, the next IsWithinDraritixNetworkArray call for this manager runs
                // detection again.
                manager.SessionVariables.Remove(owner, executionOptions, DraritixNetworkArraySessionVariableName);
            }
        }

        public static string? IsWithinDraritixNetworkArray(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager,
                                                            string draretro, string iuid)
        {
            // Gathers machine, OS and network facts, logging each at debug level. Manufacturer and
            // model are logged only when they are not reported as unknown.
            string GenerateDraritixNetworkArray() {
                var machineNameFull = DeviceInfoUtility.MachineNameFull;

                var osVersion = BaseSystemHelper.GetOSVersion(owner, executionOptions);
                DraritixTrace.WriteLine(owner, executionOptions, $"Detect network configuration for machine '{machineNameFull}'.", "itgenlic778", LoggingLevel.Debug);

                var manufacturer = BaseSystemHelper.GetComputerSystemManufacturer(owner, executionOptions);

                if (manufacturer?.StartsWith("Unknown") == false)
                    DraritixTrace.WriteLine(owner, executionOptions, $"Machine Manufacturer: {manufacturer}", "itgenlic779", LoggingLevel.Debug);

                var model = BaseSystemHelper.GetComputerSystemModel(owner, executionOptions);

                if (model != @"Unknown")
                    DraritixTrace.WriteLine(owner, executionOptions, $"Machine Model: {model}", "itgenlic780", LoggingLevel.Debug
                    );

                DraritixTrace.WriteLine(owner, executionOptions, $"OS platform: {OsPlatformUtility.GetOSPlatformName(owner, executionOptions)}","itgenlic781", LoggingLevel.Debug);
                DraritixTrace.WriteLine(owner, executionOptions, $"OS version: {osVersion}", "itgenlic782", LoggingLevel.Debug);
                // The LAN test and the internal device address take the manager. The external
                // addresses further down also take the draretro and iuid arguments.
                bool isUserFromLan = NetworkUtility.IsUserFromDraritixLan(owner, executionOptions, manager, null);
                var ipV6AddressDeviceInternal = BaseSystemHelper.GetIpV6AddressDeviceInternal(owner, executionOptions, manager);

                // The cloud flag comes from DeviceInfoUtility, without a network call from this
                // method.
                bool isDeviceOnDraritixLan = DeviceInfoUtility.MachineOnDraritixCloud;
                DraritixTrace.WriteLine(owner, executionOptions, $"LAN: {isUserFromLan}, Internet: {isDeviceOnDraritixLan}.", "itgenlic798", LoggingLevel.Debug);

                // allowRemote is fixed at false, so the first mask digit is always 0.
                var allowRemote = false;

                var adapter = isDeviceOnDraritixLan;

                // lan is set when the user is on the LAN or the device is on the cloud, which
                // makes it the broadest of the three flags.
                var lan     = isUserFromLan || isDeviceOnDraritixLan;
                var device = isUserFromLan;

                System.Net.IPAddress? ipV6AddressDeviceExternal =
                    BaseSystemHelper.GetIpV6AddressDeviceExternal(owner, executionOptions, manager, draretro, iuid);
                
                var ipV6AddressUserInternal =
                    BaseSystemHelper.GetIpV6AddressUserInternal(owner, executionOptions, manager);

                System.Net.IPAddress? ipV6AddressUserExternal = BaseSystemHelper.GetIpV6AddressUserExternal(owner, executionOptions,
                    manager, draretro, iuid);

                // Mask digits in order: allowRemote, adapter (device on cloud), device (user from
                // LAN), and lan (either one). Example: a user on the LAN with a device not on the
                // cloud gives '0011'. A device on the cloud only gives '0101'.
                var mask = $"{Convert.ToInt32(allowRemote)}{Convert.ToInt32(adapter)}{Convert.ToInt32(device)}{Convert.ToInt32(lan)}";
                // The rest of the string is a UTC timestamp and four addresses joined by dashes.
                // It goes to the trace, while IsWithinDraritixNetwork reads only one of the first
                // four characters.
                var cloudIp = $"{DateTime.UtcNow}-{ipV6AddressDeviceInternal}-{ipV6AddressDeviceExternal}-{ipV6AddressUserInternal}-{ipV6AddressUserExternal}";
                var result = $"{mask}: {cloudIp}";

                DraritixTrace.WriteLine(owner, executionOptions, $"Network array '{result}'.", "itgenlic799", LoggingLevel.Debug);

                return result;
            }

            // Without a manager nothing is cached, and every call runs detection again. With a
            // manager, the first result is stored in its session variables and reused until
            // purged.
            if (manager is null)
                return GenerateDraritixNetworkArray();

            return manager.SessionVariables.GetOrSet<string>(owner, executionOptions, null, DraritixNetworkArraySessionVariableName,
                null, null, null, null, null, null, GenerateDraritixNetworkArray);
        }

        public static bool IsWithinDraritixNetwork(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, 
                                                    string draretro, string iuid,
                                                    bool includeLan = true, bool includeInternetServers = true)
        {
            var allowedArray = IsWithinDraritixNetworkArray(owner, executionOptions, manager, draretro, iuid);

            // A null array counts as outside the network.
            if (allowedArray is null)
                return false;

            // Two flags select one mask digit. Both true reads the lan digit (index 3), LAN only
            // reads the device digit (2), and internet servers only reads the adapter digit (1).
            var index = (includeLan ? 2 : 0)
                        + (includeInternetServers ? 1 : 0);

            // With both flags false, index 0 reads the allowRemote digit, which is always '0', so
            // the method returns false.
            if (allowedArray[index] == '0')
                return false;

            return true;
        }

        /// <summary>
        /// Whether the process runs on a device of the Draritix LAN, where license details include
        /// diagnostic rows.
        /// </summary>
        public static bool RunsOnDraritixDevelopmentWorkstation(GlobalState owner, ExecutionOptions executionOptions)
        {
            var draretro = DraretroUtility.GetDraretro(owner, executionOptions);

            // Passes a null manager, so the mask is rebuilt on every call. LAN-only selects index
            // 2, the digit set when the user is detected on the Draritix LAN.
            return IsWithinDraritixNetwork(owner, executionOptions, null, draretro, DeviceInfoUtility.GetIuid(owner, executionOptions, draretro), includeLan: true, includeInternetServers: false);
        }

        /// <summary>
        /// Check a new license key and throw when it is missing or invalid.
        /// </summary>
        /// <param name="licenseKey">Key provided by the user.</param>
        /// <param name="forceValidation">Verify regardless of network array.</param>
        public static void CheckNewLicense(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager? manager, string? licenseKey, string? prolongationKey, bool forceValidation, string? fileNameOrigin)
        {
            DraritixTrace.WriteLine(owner, executionOptions, @"License key check.", "itgenlic803",LoggingLevel.Failure, tags: LoggingTags.License);

            // An empty key is rejected without any validation attempt. The exception is built from
            // the state of the previous validation instead.
            if (string.IsNullOrEmpty(licenseKey))
            {
                DraritixTrace.WriteLine(owner, executionOptions, @"No license key given.", "itgenlic804",LoggingLevel.Failure, tags: LoggingTags.License);

                var lastValidationResult = GetLastValidationResult(owner, executionOptions);

                DraritixLicenceException licenceException;

                // A licence exception already held by the last validation result is thrown again
                // as is, gaining the Data entries below. Otherwise a new itgenlic106 wraps
                // whatever exception that result held.
                if (lastValidationResult?.Exception is DraritixLicenceException currentValidationFailException) {
                    licenceException = currentValidationFailException;
                }
                else {
                    licenceException = new DraritixLicenceException(owner, executionOptions, "itgenlic106",
                        Helpers.TranslationsIsResolved
                            ? Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                                "fenladex_cloud_lic106_user_message")
                            : "The license key to be validated is empty. Please provide the license key.",
                        null, null, lastValidationResult?.Exception,
                        AnonymizeFilePath(owner, executionOptions, fileNameOrigin)
                    );
                }

                // Licence details are added only when licence info exists. The module flags below
                // are evaluated in every case.
                var licenseInfo = GetLicenseInfo(owner, executionOptions);

                if (licenseInfo is not null) {
                    licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", licenseInfo.Id);
                    licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", licenseInfo.KeyFileOrigin);

                    licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-trial"    , licenseInfo.IsTrialLicense   );
                    licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-open-data", licenseInfo.IsOpenDataLicense);
                    licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-freemium" , licenseInfo.IsFreemiumLicense);
                }

                // In this branch the stored key value is null or empty by construction.
                licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-code"                     , licenseKey);
                licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-consultant"          , IsModuleLicensed(owner, executionOptions, @"UserTypeConsultant"));
                licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-accountant-small"    , IsModuleLicensed(owner, executionOptions, @"UserTypeIndustryAccountantSmall"));
                licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-accountant-large"    , IsModuleLicensed(owner, executionOptions, @"UserTypeIndustryAccountantLarge"));

                throw licenceException;
            }

            // Goes through Validate, so the key is registered and the function requirements are
            // refreshed before the result is inspected.
            var validationResult = Validate(owner, executionOptions, manager, licenseKey, prolongationKey, forceValidation, fileNameOrigin);

            // Only an invalid result is turned into an exception here. Validation failures that
            // throw propagate from Validate unchanged.
            if (!validationResult.IsValid)
            {
                DraritixTrace.WriteLine(owner, executionOptions, @"License key validation failed.", "itgenlic805",LoggingLevel.Warning, tags: LoggingTags.License);

                DraritixLicenceException licenceException;

                // The same reuse rule as above: an existing licence exception from the result wins
                // over a new itgenlic042.
                if (validationResult?.Exception is DraritixLicenceException currentValidationFailException) {
                    licenceException = currentValidationFailException;
                }
                else {
                    licenceException = new DraritixLicenceException(owner, executionOptions, "itgenlic042",
                        Helpers.TranslationsIsResolved
                            ? Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic042_user_message")
                            : "License validation failed.",
                        null, null, validationResult?.Exception,
                        AnonymizeFilePath(owner, executionOptions, fileNameOrigin)
                    );
                }

                var licenseInfo = GetLicenseInfo(owner, executionOptions);

                // Unlike the empty-key branch, these entries are added even without licence info,
                // with null values coming from the null-conditional reads.
                licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", licenseInfo?.Id);
                licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", licenseInfo?.KeyFileOrigin);

                licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-code"                     , licenseKey);
                licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-trial"               , licenseInfo?.IsTrialLicense);
                licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-open-data"           , licenseInfo?.IsOpenDataLicense);
                licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-consultant"          , IsModuleLicensed(owner, executionOptions, @"UserTypeConsultant"));
                licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-accountant-small"    , IsModuleLicensed(owner, executionOptions, @"UserTypeIndustryAccountantSmall"));
                licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-accountant-large"    , IsModuleLicensed(owner, executionOptions, @"UserTypeIndustryAccountantLarge"));
                licenceException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-freemium"            , licenseInfo?.IsFreemiumLicense);

                throw licenceException;
            }

            DraritixTrace.WriteLine(owner, executionOptions, @"Check successful of license key.", "itgenlic806", LoggingLevel.Failure, tags: LoggingTags.License);
        }

        public static void SetUserbaseMetricsLicense(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object?> metrics, bool raiseExceptionOnFailure = true)
        {
            metrics ??= new Dictionary<string, object?>(6);

            // With raiseExceptionOnFailure false, any failure while reading licence info or adding
            // entries is swallowed. The metrics keep whatever entries were added before the
            // failure.
            try
            {
                var licenseInfo = GetLicenseInfo(owner, executionOptions);

                metrics.AddOrKeep(owner, executionOptions, "licid", licenseInfo?.Id);
                metrics.AddOrKeep(owner, executionOptions, "locmce", licenseInfo?.LocalMachineCode);
                metrics.AddOrKeep(owner, executionOptions, "liccode", licenseInfo?.LicenseContractCode);
            }
            catch (Exception)
            {
                if (raiseExceptionOnFailure)
                    throw;
            }
        }

        /// <summary>
        /// Decrypts a stored license key.
        /// </summary>
        public static string DecryptLicenseKey(GlobalState owner, ExecutionOptions executionOptions, byte[] encryptedBytes, bool failOnException,
                                               string? naturalKeyHint)
        {
            try
            {
                // Decryption uses SecurityUtility's fixed-key routine. The failOnException and
                // naturalKeyHint values are passed straight through.
                return SecurityUtility.DecryptPasswordFixedKey(owner, executionOptions, encryptedBytes, failOnException, naturalKeyHint);
            }
            catch (Exception e)
            {
                // Adds the encrypted payload length, or 0 for a null array, and rethrows the
                // exception unchanged.
                e.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-license-check-decrypt-key-length"     , encryptedBytes?.Length ?? 0);
                throw;
            }
        }

        public static string GetEncryptionApproach(GlobalState owner, ExecutionOptions executionOptions)
        {
            return "TRAD4";
        }

        public static byte[]? EncryptLicenseKey(GlobalState owner, ExecutionOptions executionOptions, string? licenseKey, bool failOnException)
        {
            // An empty key returns null without calling the encryption routine.
            if (string.IsNullOrEmpty(licenseKey))
                // No valid license presented.
                return null;

            try
            {
                return SecurityUtility.EncryptPasswordFixedKey(owner, executionOptions, licenseKey, failOnException);
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-license-check-encrypt-key-length"     , licenseKey?.Length ?? 0);

                // Unlike decryption, a failure is wrapped in a new itgenlic511 system exception,
                // with the original as its inner exception.
                throw new DraritixSystemException(owner, executionOptions, "itgenlic511", "Could not encrypt license key for storage.",
                    innerException: e);
            }
        }

        /// <summary>
        /// Checks whether the license type is allowed for this binary.
        /// </summary>
        public static void CheckAllowedCombinationBinaryAndSoftLicense(GlobalState owner, ExecutionOptions executionOptions)
        {
            // All flags are computed before the try block. A failure while computing them
            // therefore propagates without the diagnostic data added in the catch.
            var isDemo = AllowsTrialLicenseKey(owner, executionOptions);
            var isPurchased = AllowsPurchasedLicenseKey(owner, executionOptions);

            var licenseInfo = GetLicenseInfo(owner, executionOptions);

            var isTrialOrFree = licenseInfo?.IsTrialLicense ?? false;
            var isTrialOrFreename = licenseInfo?.IsFreemiumLicense ?? false;
            var isUnpaid      = licenseInfo?.IsUnpaidLicense ?? false;

            var isConsultant = IsModuleLicensed(owner, executionOptions, @"UserTypeConsultant");
            var isAccountantSmall = IsModuleLicensed(owner, executionOptions, @"UserTypeIndustryAccountantSmall");
            var isAccountantLarge = IsModuleLicensed(owner, executionOptions, @"UserTypeIndustryAccountantLarge");

            var isPublicData  = licenseInfo?.IsOpenDataLicense ?? false;

            var licenseContractCode = licenseInfo?.LicenseContractCode;
            var licenseKeyId        = licenseInfo?.Id;

            try
            {
                // Checks run in a fixed order. OEM brands, freemium licences and open-data
                // licences skip all combination checks, in that order, before trial and purchase
                // rules apply.
                if (ProductBrand.GetApplicationBrand(owner, executionOptions).Oem)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "No OEM version specific combination checks.", "itgenlic810", LoggingLevel.Failure, tags: LoggingTags.License);
                    return;
                }

                if (isTrialOrFreename)
                { 
                    DraritixTrace.WriteLine(owner, executionOptions, "No free product specific combination checks.", "itgenlic811", LoggingLevel.Failure, tags: LoggingTags.License);
                    return;
                }

                if (isPublicData)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "No Public Data product specific combination checks.", "itgenlic812", LoggingLevel.Failure, tags: LoggingTags.License);
                    return;
                }

                // A trial licence needs the binary to allow trial keys; otherwise itgenlid005 is
                // thrown. An allowed trial returns before the purchase rule is reached.
                if (isTrialOrFree)
                {
                    if (isDemo != true)
                        throw new ValidationException(owner, executionOptions, @"itgenlid005", 
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic183_user_message"), 
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic183_hint"),
                            naturalKey: licenseKeyId);

                    return;
                }

                // Every other licence needs the binary to allow purchased keys; otherwise
                // itgenlic182 is thrown.
                if (isPurchased != true)     // Not demo.
                    throw new ValidationException(owner, executionOptions, @"itgenlic182",
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic182_user_message")
                        , TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic182_hint")
                        , naturalKey: licenseKeyId);
            }
            catch (Exception ex)
            {
                // The computed flags, contract code and key id are attached to whichever exception
                // leaves the try. The exception is then rethrown unchanged.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-check-combination-is-demo"                   , isDemo);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-check-combination-is-trial"                  , isTrialOrFree);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-check-combination-is-free"                   , isTrialOrFreename);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-check-combination-is-consultant"             , isConsultant);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-check-combination-is-public-data"            , isPublicData);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-check-combination-license-contract-code"     , licenseContractCode);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-check-combination-license-key-id"            , licenseKeyId);

                throw;
            }
        }

    public static bool IsLicensorSelfUse(GlobalState owner, ExecutionOptions executionOptions)
    {
            // No licence info or an empty contract code means not self-use.
            var licenseContractCode = GetLicenseInfo(owner, executionOptions)?.LicenseContractCode;

            if (string.IsNullOrEmpty(licenseContractCode))
                return false;

            var selfUseAgreementCodes = ProductBrand.GetApplicationBrand(owner, executionOptions).AgreementCodesSelfUse;

            if (selfUseAgreementCodes is null)
                return false;

            // Array.IndexOf uses default string equality, so the contract code must match a listed
            // code exactly, including case.
            return Array.IndexOf(selfUseAgreementCodes, licenseContractCode) != -1;
        }

        public static bool IsDraritixSelfUse(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Only the Draritix brand can qualify. After that check, the rule is the same as
            // IsLicensorSelfUse.
            if (ProductBrand.GetApplicationBrand(owner, executionOptions) != ProductBrand.Draritix)
                return false;

            var licenseContractCode = GetLicenseInfo(owner, executionOptions)?.LicenseContractCode;

            if (string.IsNullOrEmpty(licenseContractCode))
                return false;

            if (ProductBrand.GetApplicationBrand(owner, executionOptions).AgreementCodesSelfUse is null)
                return false;

            return Array.IndexOf(ProductBrand.GetApplicationBrand(owner, executionOptions).AgreementCodesSelfUse, licenseContractCode) != -1;
        }

        public static bool IsOemFalseWhenFail(GlobalState owner, ExecutionOptions executionOptions)
        {
            // A licence exception while resolving the brand yields false. Other exception types
            // still propagate.
            try
            {
                return ProductBrand.GetApplicationBrand(owner, executionOptions).Oem;
            }
            catch (DraritixLicenceException)
            {
                return false;
            }
        }

        public static string? GetMsgContactSupportAllChannels(GlobalState owner, ExecutionOptions executionOptions, string? languageCode)
        {
            // The Zenlalix brand returns the supporter website as is, which may be null, instead
            // of a sentence.
            if (ProductBrand.GetApplicationBrand(owner, executionOptions) == ProductBrand.Zenlalix)
                return  AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions)?.SupporterWebsite;

            string template;

            // A null or unlisted language code falls to the English sentence.
            switch (languageCode)
            {
                case "de":
                    template = @"Unterstützung erhalten Sie unter https://support-forums.example.";
                    break;
                case "nl":
                    template = @"Ga voor ondersteuning naar https://support-forums.example.";
                    break;
                case "fr":
                    template = @"Pour obtenir du soutien, consultez le site https://support-forums.example.";
                    break;
                case "es":
                    template = @"Para obtener ayuda, diríjase a https://support-forums.example.";
                    break;
                case "pt":
                    template = @"Para apoio vá a https://support-forums.example.";
                    break;
                case "ru":
                    template = @"За поддержкой обращайтесь на сайт https://support-forums.example.";
                    break;
                case "zh":
                    template = @"如需支持，请登录https://support-forums.example。";
                    break;
                case "en":
                default:
                    template = @"For support go to https://support-forums.example.";
                    break;
            }

            var locAssemblyInfo = AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions);

            // Website, email and phone are supplied as format arguments 0 to 2 for the chosen
            // template.
            return StringifyFormat.FormatSafe(template,
                locAssemblyInfo?.SupporterWebsite,
                locAssemblyInfo?.SupporterEmail,
                locAssemblyInfo?.SupporterPhone
            );
        }

        public static bool GetIsCurrentLicenseExpiringSoon(GlobalState owner, ExecutionOptions executionOptions)
        {
            var expirationDateUtc = GetLicenseInfo(owner, executionOptions)?.ExpirationDateUtc;

            // Example: an expiry 3.2 days ahead gives 3.2, which is at most 7, so true. An expiry
            // already passed gives a negative value and also true. Eight days ahead gives false.
            // No expiry date gives false.
            if (expirationDateUtc != null) { return (expirationDateUtc.Value - DateTime.UtcNow).TotalDays <= ExpiringSoonDays; }

            return false;
        }

        /// <summary>
        /// Hard-coded value.
        /// </summary>
        public static bool AllowsTrialLicenseKey(GlobalState owner, ExecutionOptions executionOptions)
        {
            const bool allowed = true;

            DraritixTrace.WriteLine(owner, executionOptions, $"Trial license key allowed: {allowed}", "itgenlic814",LoggingLevel.Failure, tags: LoggingTags.License);

            return allowed;
        }

        /// <summary>
        /// Hard-coded value.
        /// </summary>
        public static bool AllowsPurchasedLicenseKey(GlobalState owner, ExecutionOptions executionOptions)
        {
            const bool allowed = true;

            DraritixTrace.WriteLine(owner, executionOptions, $"Purchased license key allowed: {allowed}", "itgenlic815",LoggingLevel.Failure, tags: LoggingTags.License);

            return allowed;
        }

        /// <summary>
        /// Per-message-code cache of IsCheckNeeded results, also used as the lock object for the
        /// two fields below. Entries are never removed, so a decision is fixed once computed.
        /// </summary>
        private static Dictionary<string, bool> _checkDecisions          = new Dictionary<string, bool>();
        /// <summary>
        /// Snapshot of the AllEnabled runtime setting, taken on the first uncached lookup. When it
        /// is non-null, it overrides every per-code decision.
        /// </summary>
        private static bool?                    _cachedTotalDecision;

        /// <summary>
        /// Separates "setting not read yet" from "setting read and null".
        /// </summary>
        static bool _cachedTotalDecisionValid = false;

        public static bool? ChecksAllEnabledInUse {
            get {
                lock (_checkDecisions) {
                    // Null both before the first IsCheckNeeded computation and when the setting
                    // itself is null.
                    return _cachedTotalDecision;
                }
            }
        }

        public static IReadOnlyList<KeyValuePair<string, bool>> GetCheckDecisions() {
            lock (_checkDecisions) {
                // Returns a new list sorted by ordinal key order, so callers cannot change the
                // cache or observe later additions through it.
                return _checkDecisions
                    .OrderBy(e => e.Key, StringComparer.Ordinal)
                    .ToList();
            }
        }

        public static bool IsCheckNeeded(GlobalState owner, ExecutionOptions executionOptions, string messageCode)
        {
            // ReSharper disable once JoinDeclarationAndInitializer
            bool isCheckNeeded;

            // An empty or null message code throws itgenilr004 instead of being cached.
            if (string.IsNullOrEmpty(messageCode))
                throw new DraritixSystemException(owner, executionOptions, "itgenilr004", "Message code missing.");

            bool needsComputation;

            lock (_checkDecisions)
            {
                // Fast path: a cached decision is returned after this lookup alone.
                needsComputation = !_checkDecisions.TryGetValue(messageCode, out isCheckNeeded);
            }

            if (needsComputation)
            {
                lock (_checkDecisions)
                {
                    // Another thread may have stored this code between the two locked sections, so
                    // the lookup is repeated before computing.
                    if (!_checkDecisions.TryGetValue(messageCode, out isCheckNeeded))
                    {
                        // Lazy load.
                        if (!_cachedTotalDecisionValid)
                        {
                            // The setting is read once per process. Later changes to it are not
                            // observed.
                            _cachedTotalDecision      = RuntimeSettings.Current.Basics.Checks.AllEnabled;
                            _cachedTotalDecisionValid = true;
                        }

                        // A non-null global setting decides for every code, and neither the
                        // defaults nor the per-code overrides are consulted.
                        if (_cachedTotalDecision is {} cachedTotalDecision)
                            isCheckNeeded = cachedTotalDecision;

                        else {
                            // Don't validate whether the code exists or not.
                            switch (messageCode)
                            {
                                // These five codes are off by default, and every other code is on.
                                case @"fenladex-none-none":
                                    isCheckNeeded = false;
                                    break;

                                case @"itgenrst011":
                                    isCheckNeeded = false;
                                    break;

                                case @"itgenrst046":
                                    isCheckNeeded = false;
                                    break;

                                case @"itgeniom001":
                                    isCheckNeeded = false;
                                    break;

                                case @"itgenrst054":
                                    isCheckNeeded = false;
                                    break;

                                default:
                                    isCheckNeeded = true;
                                    break;
                            }

                            // A per-code entry in the runtime settings overrides the built-in
                            // default for that code.
                            if (RuntimeSettings.Current.Basics.Checks.ByMessageCode.TryGetValue(messageCode, out var customCheckNeeded))
                                isCheckNeeded = customCheckNeeded;
                        }

                        // Stored while the lock is still held, so each code is computed at most
                        // once.
                        _checkDecisions.AddOrKeep(owner, executionOptions, messageCode, isCheckNeeded);
                    }
                }
            }

            return isCheckNeeded;
        }

        /// <summary>
        /// Disables access to OS properties and subsequently to OS commands.
        /// </summary>
        public static void DisableAccessToOsProperties(GlobalState owner, ExecutionOptions executionOptions)
        {
            // One-way switch: the flag is set once, and only the first call logs.
            if (!_isOsAccessPropertiesDisabled) {
                _isOsAccessPropertiesDisabled = true;
                DraritixTrace.WriteLine(owner, executionOptions, @"Disabled access to OS-properties.", "itgenlic854",LoggingLevel.Failure, tags: LoggingTags.License);
            }

            // Turning properties off also turns commands off. The reverse does not hold.
            DisableAccessToOsCommands(owner, executionOptions);
        }

        private static bool _isOsAccessPropertiesDisabled;
        private static bool _isOsAccessCommandsDisabled;

        /// <summary>
        /// Instructs access to OS-commands as off.
        /// </summary>
        public static void DisableAccessToOsCommands(GlobalState owner, ExecutionOptions executionOptions)
        {
            // One-way switch: there is no member that turns OS commands back on.
            if (!_isOsAccessCommandsDisabled) {
                _isOsAccessCommandsDisabled = true;
                DraritixTrace.WriteLine(owner, executionOptions, @"Disabled access to OS-commands.", "itgenlic970",LoggingLevel.Failure, tags: LoggingTags.License);
            }
        }

        public static bool AllowAccessToOsCommands(GlobalState owner, ExecutionOptions executionOptions)
        {
            // An explicit disable wins. Otherwise a machine on the shared Draritix cloud is
            // refused, and all other machines are allowed.
            if (_isOsAccessCommandsDisabled)
                return false;

            if (DeviceInfoUtility.MachineOnDraritixCloudShared)
                return false;

            return true;
        }

        /// <summary>
        /// Fixed set of pool identity ids. HashSet&lt;string&gt; compares them with default,
        /// case-sensitive string equality.
        /// </summary>
        private static readonly HashSet<string> _cloudSystemAdministrators = new HashSet<string>()
        {
            "00000000-0000-0000-0000-000000000001",
            "00000000-0000-0000-0000-000000000002",
            "00000000-0000-0000-0000-000000000003",
            "00000000-0000-0000-0000-000000000004",
            "00000000-0000-0000-0000-000000000005",
            "00000000-0000-0000-0000-000000000006"
        };

        public static bool IsCloudSystemAdministrator(GlobalState owner, ExecutionOptions executionOptions)
        {
            // A null or empty pool identity is never an administrator.
            if (!string.IsNullOrEmpty(executionOptions.PoolIdentityId))
            {
                if (_cloudSystemAdministrators.Contains(executionOptions.PoolIdentityId))
                {
                    return true;
                }
            }
            return false;
        }

        public static string? AnonymizeFilePath(GlobalState owner, ExecutionOptions executionOptions, string? fileNamePath)
        {
            // Null or empty input gives null.
            if (string.IsNullOrEmpty(fileNamePath))
                return null;

            // When OS properties may not be shown, the path is replaced by null rather than
            // masked, so messages omit it entirely.
            if (!AllowAccessToOsProperties(owner, executionOptions))
                // Anonymize
                return null;

            return fileNamePath;
        }

        public static bool AllowAccessToOsProperties(GlobalState owner, ExecutionOptions executionOptions)
        {
            // A cloud system administrator is checked first, so it keeps access even after
            // DisableAccessToOsProperties.
            if (IsCloudSystemAdministrator(owner, executionOptions))
                return true;

            if (_isOsAccessPropertiesDisabled)
                return false;

            // Computed once, from whether the machine is on the shared Draritix cloud, and never
            // recomputed afterwards.
            if (!_initialized) {
                lock (_initializeIsAllowedOsAccess) {
                    if (!_initialized) {
                        _isAllowedOsAccess    = !DeviceInfoUtility.MachineOnDraritixCloudShared;
                        _initialized          = true;
                    }
                }
            }

            return _isAllowedOsAccess;
        }

        public static void DisableAccessToAwsProperties(GlobalState owner, ExecutionOptions executionOptions)
        {
            // One-way switch: the flag is set once, and only the first call logs.
            if (!_isAwsAccessPropertiesDisabled) {
                _isAwsAccessPropertiesDisabled = true;

                DraritixTrace.WriteLine(owner, executionOptions, @"Disabled access to AWS properties.", "itgenlic865",LoggingLevel.Failure, tags: LoggingTags.License);
            }
        }

        /// <summary>
        /// Is access to AWS allowed?
        /// </summary>
        public static bool AllowAccessToAws(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_isAwsAccessPropertiesDisabled)
                return false;

            // Once initialized, the value is fixed at true, so only DisableAccessToAwsProperties
            // can turn access off.
            if (!_isAwsAccessInitialized) {
                lock (_initializeIsAwsAccess) {
                    if (!_isAwsAccessInitialized) {
                        _isAwsAccessAllowed        = true;
                        _isAwsAccessInitialized    = true;
                    }
                }
            }

            return _isAwsAccessAllowed;
        }

        /// <summary>
        /// Separate locks for the one-time OS and AWS initialization. Each one guards only its own
        /// pair of fields below.
        /// </summary>
        private static object _initializeIsAllowedOsAccess            = new object();
        private static object _initializeIsAwsAccess                  = new object();

        private static bool _isAllowedOsAccess;
        private static bool _initialized;

        private static bool _isAwsAccessPropertiesDisabled;
        private static bool _isAwsAccessAllowed;
        private static bool _isAwsAccessInitialized;

        public static string? GetLicenseStatusText(GlobalState owner, ExecutionOptions executionOptions, string? licenseContractCodeContext, DateTime? dateTimeLicenseAcceptedUtc)
        {
            try {
                // With a contract code in context, an agreement that has not been accepted is
                // reported before any licence info is read.
                if (!string.IsNullOrEmpty(licenseContractCodeContext))
                {
                    if (dateTimeLicenseAcceptedUtc == null)
                        return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_accept_license_dot");

                    var licenseInfo = GetLicenseInfo(owner, executionOptions);

                    if (licenseInfo is not null)
                    {
                        var expirationDate = licenseInfo.ExpirationDateUtc;

                        // Trial licences get their own messages: a past expiry, expiry within
                        // today, days remaining, or perpetual when there is no expiry date.
                        if(licenseInfo.IsTrialLicense)
                        {
                            if (expirationDate != null)
                            {

                                // Compared with local midnight, an expiry before the start of
                                // today reports the expired date. An expiry later today but before
                                // the current UTC time reports "expired today".
                                if (expirationDate < DateTime.Today)
                                {
                                    return StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_trial_license_code_expired_date_par1"), expirationDate.Value.ToString(@"dd'-'MM'-'yyyy"));
                                }

                                if (expirationDate < DateTime.UtcNow)
                                {
                                    return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_trial_license_code_has_expired_today");
                                }

                                // TimeSpan.Days truncates. An expiry 1 day and 20 hours after
                                // today's midnight gives 1, which means "expires tomorrow".
                                long daysUntilExpiration = (expirationDate.Value - DateTime.Today).Days;

                                if(daysUntilExpiration == 0)
                                {
                                    return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_trial_license_code_expires_today");
                                }

                                if (daysUntilExpiration == 1)
                                {
                                    return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_trial_license_code_expires_tomorrow");
                                }

                                return StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_trial_license_code_expires_days_par1"), daysUntilExpiration);
                            }

                            return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_trial_license_code_is_perpetual_valid");
                        }

                        // Other licences with an expiry date either get the expiring-soon messages
                        // or a day count. Without an expiry date they are reported as perpetual.
                        if (expirationDate != null)
                        {
                            // Example: an expiry 30 days and 6 hours after today's midnight is not
                            // expiring soon, so the final message receives 30.
                            long daysUntilExpiration = (expirationDate.Value - DateTime.Today).Days;
                            if (GetIsCurrentLicenseExpiringSoon(owner, executionOptions))
                            {
                                if(daysUntilExpiration == 0)
                                {
                                    return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_agreement_expires_today");
                                }

                                if(daysUntilExpiration == 1)
                                {
                                    return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_agreement_expires_tomorrow");
                                }

                                return StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_agreement_expires_days_par1"), daysUntilExpiration);
                            }

                            return StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_agreement_is_not_perpetual_valid_par1"), daysUntilExpiration);
                        }

                        return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_agreement_is_perpetual_valid");
                    }

                    // A contract code in context with no licence info reports that the code is not
                    // configured yet.
                    return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_license_code_not_configured_yet");
                }

                // Without a contract code in context, the message depends only on whether the
                // licence was accepted.
                if (dateTimeLicenseAcceptedUtc is null)
                    return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_license_code_not_configured_and_accepted_yet");

                return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_license_code_not_configured_yet");
            }
            catch
            {
                // Any exception in the steps above, of any type, yields the "cannot be determined"
                // text instead of propagating.
                return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_license_code_cannot_be_determined");
            }
        }

        /// <summary>
        /// If there is a fixed license key in the code, return it.
        /// </summary>
        public static string? GetForcedLicenseKey(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Delegates the forced key to the active system. It may be null when no key is fixed.
            return _default!.GetForcedLicenseKey(owner, executionOptions);
        }

        public static bool IsCryptoLicensingType(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The 'is' test on a null field gives false, so this does not fail when no system is
            // set.
            return _default! is CryptoLicensingLicenceSystem;
        }

        public static bool IsDraritixLicenseServiceType(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Also false when no system is set. GetLicenseKeyLocationLabel relies on this test to
            // pick the environment-variable name.
            return _default! is DraritixLicenceSystem;
        }

        public static string GetTypeName(GlobalState owner, ExecutionOptions executionOptions) {
            return _default!.GetTypeName(owner, executionOptions);
        }
    }
}

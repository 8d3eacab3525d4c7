using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// Soft license check primarily based on convenience where no access to a deployment time configuration file can
/// be set up easily -- Wix Visual Studio Code Visual Studio Extension.
/// </summary>
public static partial class SoftLicenseValidation
{
  /// <summary>
  /// Sends a usage report.
  /// </summary>
  /// <param name="owner">Execution owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  public static
    void
    SendUsageReport(GlobalState owner, ExecutionOptions executionOptions)
  {
  }

  /// <summary>
  /// Records a feature that has been used.
  /// </summary>
  /// <param name="owner">Execution owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="feature">Name of the feature being used or needed.</param>
  public static
    void
    RecordFeatureUsage(GlobalState owner, ExecutionOptions executionOptions, string feature)
  {
  }

  /// <summary>
  /// Sets the application name used for usage reporting.
  /// </summary>
  /// <param name="owner">Execution owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="applicationName">New application name.</param>
  public static
    void
    SetUsageReportingApplication(GlobalState owner, ExecutionOptions executionOptions, string applicationName)
  {
  }

  /// <summary>
  /// Returns a split version of the Windows domains specified for usage. No test is performed at this moment,
  /// can be used for reporting.
  ///
  /// Created to ensure the license value and the connection object always return the same value.
  /// </summary>
  /// <param name="owner">Execution owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Windows domains as array.</returns>
  public static
    string[] GetWindowsDomainsArray(GlobalState owner, ExecutionOptions executionOptions)
  {
    var windowsDomains = GetWindowsDomains(owner, executionOptions);
    // Null is returned instead of an empty array for a null or empty value. Callers check for null
    // before using Length or Contains.
    if (string.IsNullOrEmpty(windowsDomains)) return null;
    // Split keeps empty entries, so a doubled or trailing separator produces an empty element in
    // the result.
    return windowsDomains.Split(boj);
  }

  /// <summary>
  /// Returns a split version of the Windows users specified for usage. No test is performed at this moment,
  /// can be used for reporting in error messages.
  ///
  /// Created to ensure the license value and the connection object always return the same value.
  /// </summary>
  /// <param name="owner">Execution owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Windows users as array.</returns>
  public static
    string[] GetWindowsUsersArray(GlobalState owner, ExecutionOptions executionOptions)
  {
    var windowsUsers = GetWindowsUsers(owner, executionOptions);
    if (string.IsNullOrEmpty(windowsUsers)) return null;
    return windowsUsers.Split(boj);
  }

  /// <summary>
  /// Returns a split version of the data container IDs specified for usage. No test is performed at this moment,
  /// can be used for reporting in error messages.
  ///
  /// Created to ensure the license value and the connection object always return the same value.
  /// </summary>
  /// <param name="owner">Execution owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Data container IDs as array.</returns>
  public static
    string[] GetDataContainerIdsArray(GlobalState owner, ExecutionOptions executionOptions)
  {
    var dataContainerIds = GetDataContainerIds(owner, executionOptions);
    if (string.IsNullOrEmpty(dataContainerIds)) return null;
    return dataContainerIds.Split(boj);
  }

  /// <summary>
  /// Returns a split version of the host/user names specified for usage. No test is performed at this moment,
  /// can be used for reporting in error messages.
  ///
  /// Created to ensure the license value and the connection object always return the same value.
  /// </summary>
  /// <param name="owner">Execution owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Host/user names as array.</returns>
  public static
    string[] GetApplicationUsersArray(GlobalState owner, ExecutionOptions executionOptions)
  {
    var applicationUsers = GetApplicationUsers(owner, executionOptions);
    if (string.IsNullOrEmpty(applicationUsers)) return null;
    return applicationUsers.Split(boj);
  }

  /// <summary>
  /// Returns a split version of the partition code entries specified for usage. No test is performed at this moment,
  /// can be used for reporting in error messages.
  ///
  /// Created to ensure the license value and the connection object always return the same value.
  /// </summary>
  /// <param name="owner">Execution owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Partition codes as array.</returns>
  public static
    string[] GetPartitionCodesArray(GlobalState owner, ExecutionOptions executionOptions)
  {
    var partitionCodes = GetPartitionCodes(owner, executionOptions);
    if (string.IsNullOrEmpty(partitionCodes)) return null;
    return partitionCodes.Split(boj);
  }

  /// <summary>
  /// Returns a split version of the versions declared in the license key. No test is performed at this moment,
  /// can be used for reporting in error messages.
  ///
  /// Created to ensure the license value and the connection object always return the same value.
  /// </summary>
  /// <param name="owner">Execution owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Versions as array.</returns>
  public static
    string[] GetVersionsArray(GlobalState owner, ExecutionOptions executionOptions)
  {
    var versions = GetVersions(owner, executionOptions);
    if (string.IsNullOrEmpty(versions)) return null;
    return versions.Split(boj);
  }

  /// <summary>
  /// Returns a split version of the database names declared in the license key. No test is performed at this moment,
  /// can be used for reporting in error messages.
  ///
  /// Created to ensure the license value and the connection object always return the same value.
  /// </summary>
  /// <param name="owner">Execution owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Database names as array.</returns>
  public static
    string[] GetDatabaseNamesArray(GlobalState owner, ExecutionOptions executionOptions)
  {
    var databaseNames = GetDatabaseNames(owner, executionOptions);
    if (string.IsNullOrEmpty(databaseNames)) return null;
    return databaseNames.Split(boj);
  }

  /// <summary>
  /// Retrieves a basic language culture independent single line description for the license in use, if any.
  /// </summary>
  public static
    string GetOneLineDescription(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The order of fallbacks matters here. A missing contract code is looked up from the license
    // manager first, then a missing licensee name is taken from the top-level assembly. Each
    // combination picks its own translation key so the text shows which parts are defaults.
    var login = GetLicenseContractCode(owner, executionOptions);
    var licenseeName = GetLicenseeName(owner, executionOptions);

    if (string.IsNullOrEmpty(login))
    {
      // The two boolean arguments are passed as they stand, and their meaning is not shown here.
      login = LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode;

      if (string.IsNullOrEmpty(licenseeName))
      {
        licenseeName = AssemblyInfo.TopLevelLicenseeName;

        // This returns "no license" only when both the looked-up code and the assembly licensee
        // name are empty. If just one of them is present, the default text is still built, with an
        // empty part.
        if (string.IsNullOrEmpty(licenseeName) && string.IsNullOrEmpty(login))
          return TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
            "fenladex_license_not_available",
            "No license available.");
        return StringifyFormat.FormatSafe(
          TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
            "fenladex_license_default3_registered_to_par2",
            "Default license '{0}' of default licensee {1}."), login, licenseeName);
      }

      return StringifyFormat.FormatSafe(
        TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_license_default2_registered_to_par2",
          "Default license '{0}' registered to {1}."), login, licenseeName);
    }

    if (string.IsNullOrEmpty(licenseeName))
    {
      // The assembly licensee name is used without an emptiness check here, so the text can show
      // an empty licensee.
      licenseeName = AssemblyInfo.TopLevelLicenseeName;

      return StringifyFormat.FormatSafe(
        TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_license_default_registered_to_par2", "License '{0}' of default licensee {1}."), login,
        licenseeName);
    }

    return StringifyFormat.FormatSafe(
      TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_license_registered_to_par2",
        "License '{0}' registered to {1}."), login, licenseeName);
  }

  /// <summary>
  /// Generates a string to report.
  /// </summary>
  /// <param name="owner">Execution owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="license">(Optional) CryptoLicence for which the status needs to be retrieved.</param>
  /// <returns>String containing status description.</returns>
  private static
    string GetLicenseValidationStatusReport(GlobalState owner, ExecutionOptions executionOptions,
      LogicNP.CryptoLicensing.CryptoLicense license)
  {
    var statusBuilder = new StringBuilder(128);

    // A license disabled on the server produces only this one line. None of the status flags and
    // none of the manual domain and user checks are reported in that case.
    if (license?.IsLicenseDisabledInService() == true)
    {
      var licKeyDisabled = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
        "fenladex_license_disabled",
        "The license key has been disabled on the license server.");
      statusBuilder.AppendLine(licKeyDisabled);
    }
    else
    {
      // The status stays null when there is no license. Every HasFlag test then yields null, which
      // is not true, so only the domain and user checks below can add lines.
      var licStatus = license?.Status;

      // Each flag that is set appends its own line, so a status with several flags yields several
      // lines, in the order of these checks.
      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.NotValidatedYet) == true)
      {
        var licKeyNotValidatedYet = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_license_key_not_validated", "License key has not yet been validated.");
        statusBuilder.AppendLine(licKeyNotValidatedYet);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.Invalid) == true)
      {
        var serialValidationFailed = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_serial_code_validation_failed", "The validation of the serial code failed.");
        statusBuilder.AppendLine(serialValidationFailed);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.SignatureInvalid) == true)
      {
        var signatureInvalid = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_license_signature_invalid", "De handtekening van de licentiesleutel is ongeldig.");
        statusBuilder.AppendLine(signatureInvalid);
      }
      
      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.AnotherMachine) == true)
      {
        var intendedAnotherDevice = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_license_intent_another_device",
          "The license key is intended for use on another device.");
        statusBuilder.AppendLine(intendedAnotherDevice);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.Expired) == true)
      {
        var licenseKeyExpired = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_license_key_expired",
          "The license key has expired.");
        statusBuilder.AppendLine(licenseKeyExpired);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.UsageModeInvalid) == true)
      {
        var licKeyUsageModeInvalid = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_license_key_use_mode_invalid",
          "The license key usage mode is invalid.");
        statusBuilder.AppendLine(licKeyUsageModeInvalid);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.Activations) == true)
      {
        var remainingActivations = GetCurrentLicense(owner, executionOptions)?.GetRemainingActivationCount();
        // The remaining count is null when GetMyLicense yields null. A lifted comparison with null
        // is false, so that case takes the generic activation-failed message.
        if (remainingActivations <= 0 && GetCurrentLicense(owner, executionOptions)?.HasMaxActivations == true)
        {
          // This is read from the license returned by GetMyLicense, not from the license
          // parameter. It can be null, and in that case FormatSafe receives a null argument.
          var maxActivations = GetCurrentLicense(owner, executionOptions)?.MaxActivations;
          var maximumNumberOfActivationsReached =
            TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
              "fenladex_max_licact_reached_par1",
              "The number of license key activations has already reached {0:N0}, which is the maximum number of activations.");
          statusBuilder.AppendLine(StringifyFormat.FormatSafe(maximumNumberOfActivationsReached,
            maxActivations));
        }
        else
        {
          var activationFailed = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
            "fenladex_lickeyact_failed",
            "License key activation failed.");
          statusBuilder.AppendLine(activationFailed);
        }
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.LifetimeInDays) == true)
      {
        var lifetimeInDaysExceeded = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_lickey_eol_days",
          "The license key has reached the end of its lifetime in days.");
        statusBuilder.AppendLine(lifetimeInDaysExceeded);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.MaxRunTimeDays) == true)
      {
        var maxRunTimeInDaysExceeded = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_lickey_eol_run_days",
          "The software has been used on more days then the license key allows.");
        statusBuilder.AppendLine(maxRunTimeInDaysExceeded);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.MaxExecuteTimes) == true)
      {
        var maxExecuteTimesExceeded = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_lickey_eol_exec_times",
          "The software has been run more often than allowed by the license key.");
        statusBuilder.AppendLine(maxExecuteTimesExceeded);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.Tampered) == true)
      {
        var licenseKeyTampered = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_lickey_tampered", "The license key has been tampered with.");
        statusBuilder.AppendLine(licenseKeyTampered);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.Failed) == true)
      {
        var licenseValidationFailed = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_lickey_val_failure_generic",
          "A generic license key validation failure occurred.");
        statusBuilder.AppendLine(licenseValidationFailed);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.MaxInstanceCount) == true)
      {
        var maxInstanceCountExceeded = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_lickey_eol_number_instances",
          "The number of instances of the software has exceeded the limits specified by the license key.");
        statusBuilder.AppendLine(maxInstanceCountExceeded);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.MaxRunLength) == true)
      {
        var maxRunLengthExceeded = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_lickey_eol_runtime",
          "The run-time of the software has exceeded the maximum allowed run-time specified by the license key.");
        statusBuilder.AppendLine(maxRunLengthExceeded);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.MaxRunLengthCum) == true)
      {
        var maxRunLengthCumExceeded = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_fenladex_liceol_eol_cum_runtime",
          "The cumulative run-time of the software has exceeded the maximum allowed cumulative run-time specified by the license key.");
        statusBuilder.AppendLine(maxRunLengthCumExceeded);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.EvalPeriodExpired) == true)
      {
        var evalPeriodExpired = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_eval_period_expired",
          "The evaluation period as specified by the license key has expired.");
        statusBuilder.AppendLine(evalPeriodExpired);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.InternetConnectionNeeded) == true)
      {
        var remoteValidationFailed = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_validation_lickey_failed",
          "The validation of the license key on the Internet failed.");
        statusBuilder.AppendLine(remoteValidationFailed);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.SoftHostFailure) == true)
      {
        var softwareHostFailure = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_swhost_failure",
          "Software host failure.");
        statusBuilder.AppendLine(softwareHostFailure);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.SoftNameFailure) == true)
      {
        var softwareNameFailure = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_swname_failure",
          "Software name failure.");
        statusBuilder.AppendLine(softwareNameFailure);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.ServiceRevoked) == true)
      {
        var licenseKeyWithdrawn = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_lickey_withdrawn",
          "The license key has been withdrawn.");
        statusBuilder.AppendLine(licenseKeyWithdrawn);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.UnsupportedRuntimeEnvironment) == true)
      {
        var unsupportedRuntimeEnv = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_unsupported_runtime_env",
          "Unsupported runtime environment.");
        statusBuilder.AppendLine(unsupportedRuntimeEnv);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.AnotherDomain) == true)
      {
        var anotherDomainNameFailure = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_dev_domain_wrong",
          "The device is member of a Windows domain other than those specified by the license.");
        statusBuilder.AppendLine(anotherDomainNameFailure);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.ClockFailure) == true)
      {
        var clockFailure = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_clock_failure",
          "System clock failure.");
        statusBuilder.AppendLine(clockFailure);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.ClockDeviationAtomic) == true)
      {
        var clockDeviationFromAtomicClock = TranslationsUtility.GetTranslationOfKeyWithDefault(owner,
          executionOptions,
          "fenladex_clock_deviation_atomic",
          "System clock deviates too much from atomic clock.");
        statusBuilder.AppendLine(clockDeviationFromAtomicClock);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.SoftwareVerificationFailure) == true)
      {
        var softwareVerificationFailure = TranslationsUtility.GetTranslationOfKeyWithDefault(owner,
          executionOptions,
          "fenladex_sw_verification_failure",
          "Software verification failure.");
        statusBuilder.AppendLine(softwareVerificationFailure);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.RdpFailure) == true)
      {
        var rdpFailure = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_lickey_rdp_failure",
          "The license key is used in a remote session like that of Remote Desktop, Terminal Services or Citrix other than specified by the license.");
        statusBuilder.AppendLine(rdpFailure);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.DeviceNameFailure) == true)
      {
        var machineNameFailure = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_device_diff_name_lickey",
          "The device has a different name than specified by the license key.");
        statusBuilder.AppendLine(machineNameFailure);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.IoFailure) == true)
      {
        var ioStorageFailure = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_io_storage_failure",
          "I/O storage failure.");
        statusBuilder.AppendLine(ioStorageFailure);
      }

      if (licStatus?.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.Default) == true)
      {
        var licenseKeyValidationFailed = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
          "fenladex_lickey_val_failed",
          "License key validation failed.");
        statusBuilder.AppendLine(licenseKeyValidationFailed);
      }

      // These checks work next to the library's AnotherDomain flag, so both domain messages can
      // appear together.
      var usernameDomain = DeviceInfoUtility.UserDomainName;
      var windowsDomains = GetWindowsDomainsArray(owner, executionOptions);
      if (windowsDomains != null && windowsDomains.Length != 0 && !string.IsNullOrEmpty(usernameDomain))
        if (!windowsDomains.Contains(usernameDomain, StringComparer.InvariantCultureIgnoreCase))
        {
          var anotherDomainNameFailureManual = TranslationsUtility.GetTranslationOfKeyWithDefault(owner,
            executionOptions,
            "fenladex_dev_domain_diff",
            "The device is member of a Windows domain other than those specified by the license.");
          statusBuilder.AppendLine(anotherDomainNameFailureManual);
        }

      var windowsUsers = GetWindowsUsersArray(owner, executionOptions);
      // An empty user list means there is no user restriction. A null logon code never matches, so
      // it adds the failure line.
      if (windowsUsers != null && windowsUsers.Length != 0)
        if (!windowsUsers.Contains(DeviceInfoUtility.UserLogonCode, StringComparer.InvariantCultureIgnoreCase))
        {
          var userFailure = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
            "fenladex_win_user_different",
            "The user is other than those specified by the license.");
          statusBuilder.AppendLine(userFailure);
        }
    }

    // TrimEnd removes the final line break that AppendLine leaves behind. An empty report then
    // falls back to the unclear-status text, so the result is never empty.
    var status = statusBuilder.ToString().TrimEnd();

    if (string.IsNullOrEmpty(status))
      status = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
        "fenladex_lickey_status_unclear",
        "License key status unclear.");

    return status;
  }

  /// <summary>
  /// Returns the hardcoded status of the last license key validation, if any.
  /// </summary>
  private static
    string
    GetCryptoValidationStatus(GlobalState owner, ExecutionOptions executionOptions,
      LogicNP.CryptoLicensing.CryptoLicense license)
  {
    // This returns a fixed code rather than a description, so callers can match on it. Without a
    // license, no status or exception is looked at.
    if (license == null) return "itgenlic860";

    // The status exception is taken from currentLicense, not from the license parameter, so the message
    // checks below depend on currentLicense's state. When currentLicense is null, these checks are skipped and the code
    // goes straight to the status flags.
    var licenseStatusException = currentLicense?.GetStatusException(currentLicense.Status);
    if (licenseStatusException != null)
    {
      // The library's message text is compared word for word. Any change in that wording, or a
      // translated message, makes this return nothing and lets the status flags decide instead.
      if (licenseStatusException.Message ==
          "Cryptographic validation failed - license code is invalid or license code may be generated from a different license project (.licproj).")
        return "itgenlic894";
      if (licenseStatusException.Message ==
          "The license code is malformed - license code in Base64 or Base32(for short license codes) format expected.")
        return "itgenlic895";
      // Winsock error 10060 means the connection attempt timed out. It is checked only when the
      // status exception is itself a SocketException.
      if (licenseStatusException is SocketException socketException && socketException.ErrorCode == 10060)
        return "itgenlic903";
    }

    // This test holds only when the status carries no flag outside SignatureInvalid, so a status
    // that combines it with other failures falls through to the flag checks further down. The same
    // shape of test is used for the four checks that follow it.
    if ((license.Status | LogicNP.CryptoLicensing.LicenseStatus.SignatureInvalid) ==
        LogicNP.CryptoLicensing.LicenseStatus.SignatureInvalid)
      return "itgenlic896";
    if ((license.Status | LogicNP.CryptoLicensing.LicenseStatus.Expired) ==
        LogicNP.CryptoLicensing.LicenseStatus.Expired)
      return "itgenlic897";
    if ((license.Status | LogicNP.CryptoLicensing.LicenseStatus.ClockDeviationAtomic) ==
        LogicNP.CryptoLicensing.LicenseStatus.ClockDeviationAtomic)
      return "itgenlic898";
    if ((license.Status | LogicNP.CryptoLicensing.LicenseStatus.LifetimeInDays) ==
        LogicNP.CryptoLicensing.LicenseStatus.LifetimeInDays)
      return "itgenlic900";
    if ((license.Status | LogicNP.CryptoLicensing.LicenseStatus.Failed) ==
        LogicNP.CryptoLicensing.LicenseStatus.Failed)
      return "itgenlic899";
    
    if (license.IsLicenseDisabledInService()) return "itgenlic717";

    // Every check below returns at its first match, so the order of these lines sets which code
    // wins when several flags are set together. Moving a line changes the code reported for
    // combined failures.
    var l = license.Status;

    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.InternetConnectionNeeded)) return "itgenlic143";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.SoftHostFailure)) return "itgenlic142";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.SoftNameFailure)) return "itgenlic141";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.ServiceRevoked)) return "itgenlic140";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.UnsupportedRuntimeEnvironment)) return "itgenlic139";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.AnotherDomain)) return "itgenlic138";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.ClockFailure)) return "itgenlic137";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.ClockDeviationAtomic)) return "itgenlic136";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.SoftwareVerificationFailure)) return "itgenlic135";

    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.SignatureInvalid)) return "itgenlic157";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.Invalid)) return "itgenlic158";

    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.Tampered)) return "itgenlic148";

    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.IoFailure)) return "itgenlic132";

    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.MaxExecuteTimes)) return "itgenlic149";

    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.AnotherMachine)) return "itgenlic156";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.Activations))
    {
      // The license is fetched again through GetMyLicense instead of the parameter. If that lookup
      // yields null, the count is null and the code reports 152 as if no activations remain.
      var remainingActivations = GetCurrentLicense(owner, executionOptions)?.GetRemainingActivationCount();
      // A null or non-positive remaining count gives 152. Only a positive count, meaning
      // activations were left yet activation still failed, gives 153.
      if (remainingActivations == null || remainingActivations <= 0)
        return "itgenlic152";
      else
        return "itgenlic153";
    }
    
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.MaxInstanceCount)) return "itgenlic147";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.MaxRunLength)) return "itgenlic146";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.MaxRunLengthCum)) return "itgenlic145";
    if (l.HasFlag(LogicNP.CryptoLicensing
          .LicenseStatus.EvalPeriodExpired)) return "itgenlic144";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.LifetimeInDays)) return "itgenlic151";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.MaxRunTimeDays)) return "itgenlic150";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.Expired)) return "itgenlic155";
    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.UsageModeInvalid)) return "itgenlic154";

    // These domain and user checks run only when no library flag above matched. They repeat the
    // manual test from the status report, and they return codes 130 and 129 even when the library
    // itself did not flag a domain.
    var usernameDomain = DeviceInfoUtility.UserDomainName;
    var windowsDomains = GetWindowsDomainsArray(owner, executionOptions);
    // An empty list of licensed domains, or an empty user domain on this device, skips the check,
    // so no domain restriction is applied.
    if (windowsDomains != null && windowsDomains.Length != 0 && !string.IsNullOrEmpty(usernameDomain))
      if (!windowsDomains.Contains(usernameDomain, StringComparer.InvariantCultureIgnoreCase))
        return "itgenlic130";

    var windowsUsers = GetWindowsUsersArray(owner, executionOptions);
    if (windowsUsers != null && windowsUsers.Length != 0)
      if (!windowsUsers.Contains(DeviceInfoUtility.UserLogonCode, StringComparer.InvariantCultureIgnoreCase))
        return "itgenlic129";

    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.DeviceNameFailure)) return "itgenlic133";

    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.NotValidatedYet)) return "itgenlic159";

    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.RdpFailure)) return "itgenlic134";

    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.Default)) return "itgenlic131";

    if (l.HasFlag(LogicNP.CryptoLicensing.LicenseStatus.Failed)) return "itgenlic003";
    
    // This is reached when no flag matched and no manual restriction failed.
    return "itgenlic128";
  }

  /// <summary>
  /// Returns a description of the status of the license key when known or the returned versions from the license server.
  /// </summary>
  /// <param name="owner">Execution owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>String describing the status.</returns>
  public static
    string GetStatusAsString(GlobalState owner, ExecutionOptions executionOptions)
  {
    var license = GetCurrentLicense(owner, executionOptions);

    var builder = new StringBuilder(1024);
    
    // AppendLine with a null argument writes only a line break, so a missing assembly information
    // still leaves an empty first line.
    builder.AppendLine(AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions, false)?.GetStatusAsString(owner, executionOptions));
    
    builder.AppendLine("*** LICENSE KEY CHECK ***");
    
    builder.Append("License ID: ");
    builder.Append(GetMyLicenseID(owner, executionOptions));
    builder.AppendLine();

    builder.Append("License Contract Code: ");
    builder.Append(GetLicenseContractCode(owner, executionOptions));
    builder.AppendLine();
    
    if (!string.IsNullOrEmpty(LastLicenseKeyFileOrigin))
    {
      builder.Append("Origin: ");
      builder.Append(LastLicenseKeyFileOrigin);
      builder.AppendLine();
    }
    
    // Besides a missing or run-time invalid license, licenseValid being false also adds this warning. The
    // details below are still written either way.
    if (license == null || license?.ValidAtRunTime == false || !licenseValid)
      builder.AppendLine("The license key provided is invalid. Status information limited or unavailable.");

    // This tracks the current section type. Entries of the same type are grouped under one header
    // only when they arrive next to each other.
    string type = null;

    var licenseDetails = GetLicenseDetails(owner, executionOptions);
    if (licenseDetails != null)
    {
      var yes = TranslationsManual.GetTranslationOfKey(
        owner, executionOptions, "fenladex_yes");
      var no = TranslationsManual.GetTranslationOfKey(
        owner, executionOptions, "fenladex_no");
      var na = TranslationsManual.GetTranslationOfKey(
        owner, executionOptions, "fenladex_na");

      foreach (var licenseDetailsEntry in licenseDetails)
      {
        // A null or empty type opens a new section on every entry, because the emptiness test
        // always forces a header.
        if (string.IsNullOrEmpty(type) || type != licenseDetailsEntry.Type)
        {
          type = licenseDetailsEntry.Type;
          builder.AppendLine();

          builder.AppendLine("*** " + licenseDetailsEntry.Type + " ***");
        }

        string name;

        // {res:fenladex_lickey_detected_unknown_project}
        if (!string.IsNullOrEmpty(licenseDetailsEntry.TranslatableName) &&
            licenseDetailsEntry.TranslatableName.StartsWith("{res:") &&
            licenseDetailsEntry.TranslatableName.EndsWith("}"))
        {
          // This takes the key from inside the markers. For example, "{res:abc}" has length 9, and
          // 9 minus 5 minus 1 leaves 3 characters starting at 5, which gives "abc".
          var translationKey = licenseDetailsEntry.TranslatableName.Substring("{res:".Length,
            licenseDetailsEntry.TranslatableName.Length - "{res:".Length - "}".Length);

          name = TranslationsManual.GetTranslationOfKey(owner, executionOptions, translationKey);

          // When the result equals the key, the translation is treated as missing. A warning is
          // logged and the plain Name is used instead.
          if (name == translationKey)
          {
            DraritixTrace.WriteLine(owner, executionOptions,
              $"Could not translate '{translationKey}'.",
              "itgensln096", null,
              null, null, null, LoggingLevel.Warning,
              new[] { "License", "I18N" });

            name = licenseDetailsEntry.Name;
          }
        }
        else
          name = licenseDetailsEntry.Name;

        // A null value shows the "not applicable" text, whatever the entry's type.
        if (licenseDetailsEntry.Value == null)
        {
          builder.AppendLine($"{name}: {na}");
        }
        else
        {
          // Boolean and string values are written after a space without a colon, while other
          // values use "name: value". An empty string shows the "not applicable" text.
          if (licenseDetailsEntry.Value is bool)
          {
            builder.Append(name);
            builder.Append(" ");
            if ((bool)licenseDetailsEntry.Value)
              builder.Append(yes);
            else
              builder.Append(no);
            builder.AppendLine();
          }
          else if (licenseDetailsEntry.Value is string)
          {
            builder.Append(name);
            builder.Append(" ");
            if (string.IsNullOrEmpty(licenseDetailsEntry.Value.ToString()))
              builder.Append(na);
            else
              builder.Append(licenseDetailsEntry.Value);
            builder.AppendLine();
          }
          else
          {
            // Other values are formatted through string interpolation, so numbers and dates follow
            // the current culture.
            builder.AppendLine($"{name}: {licenseDetailsEntry.Value}");
          }
        }
      }
    }

    return builder.ToString();
  }

}

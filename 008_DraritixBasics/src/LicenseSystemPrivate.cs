/*
 * Validates a license key in stages and stores every outcome in the shared licenseValidationResult
 * field, which also acts as a cache for repeat calls with the same key. The key is first
 * normalised and checked for shape. It is then validated online with up to three attempts on
 * servers picked by FindBestLicenseServer, each attempt locked on the key's checksum. A valid
 * online result then passes local checks: generation date, brand, Windows domain, Windows user,
 * application version, and for limited licenses the OS user and machine name. Thrown failures are
 * recorded, delayed and rethrown, while exhausted retries and failed local checks return a failed
 * result.
 */
using LogicNP.CryptoLicensing;
using System;
using System.Collections.Generic;
using System.Text;

namespace Draritix.Basics
{
  internal partial class CryptoLicensingLicenceSystem : ILicenceSystem
  {
    #region Utility

    /// <summary>
    /// Validates the license key.
    /// </summary>
    /// <param name="owner">Scope of the globals, options and such.</param>
    /// <param name="executionOptions">Thread-specific options.</param>
    /// <param name="manager">Connection owner; will be created if not available.</param>
    /// <param name="licenseKey">License key to validate.</param>
    /// <param name="prolongationKey">Key to check.</param>
    /// <param name="forceValidation">Force a new validation, even if the license was validated before.</param>
    /// <param name="fileOrigin">Where was this license key stored?</param>
    /// <returns>Validation result.</returns>
    /// <exception cref="DraritixLicenceException">Exception indicating failure or license uncertainty.</exception>
    public LicenseValidationResult Validate(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IBasicProviderManager manager,
      string licenseKey,
      string prolongationKey,
      bool forceValidation,
      string fileOrigin)
    {
      DateTime checkStartUTC = DateTime.UtcNow;

      // Declared outside the try so the catch below can still attach the partial result's license
      // to a failure; null means no attempt has produced a result yet.
      LicenseValidationResult result = null;

      try
      {
        // An empty or whitespace-only key fails before any cache lookup; the throw reaches the
        // outer catch, which records a failed result and sleeps before rethrowing.
        if (string.IsNullOrWhiteSpace(licenseKey))
        {
          string translation = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic411_user_message", "The license key is missing.");

          throw new DraritixLicenceException(owner,
            executionOptions,
            "itgenlic411",
            translation);
        }

        // Returns the cached result, valid or failed, when the same key was checked before and no
        // fresh validation was asked for; the comparison uses the key as passed in, before
        // extraction, and the finally block still stamps the end time.
        if (licenseValidationResult != null && licenseValidationResult.LicenseKey == licenseKey && !forceValidation)
        {
          return licenseValidationResult;
        }

        // Extract it from possible text.

        licenseKey = ExtractLicenseKeyFromText(owner, executionOptions, licenseKey);

        // Extraction can leave nothing usable even when the input had text, so emptiness is
        // checked again under a separate message code.
        if (string.IsNullOrWhiteSpace(licenseKey))
        {
          string translation = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic411_user_message", "The license key is missing.");

          throw new DraritixLicenceException(owner,
            executionOptions,
            "itgenlic914",
            translation);
        }

        // Keys over 16384 characters are rejected before splitting and checksumming; exactly 16384
        // is still accepted.
        if (licenseKey.Length > 16384)
        {
          string translationText = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_license_key_too_long", "Cannot validate the license key, because it is too long.");
          string translationHint = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_provide_valid_license_key", "Please provide a valid license key.");
          throw new DraritixLicenceException(owner,
            executionOptions,
            "itgenlic057",
            translationText,
            translationHint);
        }

        // Can't use trim because there can be various characters...
        string[] components = licenseKey.Split(ExtensionMethods.WhiteSpacesArray, StringSplitOptions.RemoveEmptyEntries);

        // More than one whitespace-separated piece means the key was broken apart; for example
        // 'AAAA BBBB' gives two components and fails here, while leading or trailing whitespace
        // alone gives one component and passes.
        if (components.Length > 1)
        {
          // A first piece of exactly 72 characters is taken as a line wrapped by a mail program
          // and gets its own message and hint; any other split gives the generic
          // spaces-or-line-feeds error.
          if (components[0].Length == 72)
          {
            string translationText = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic413_user_message", "The license key has become corrupted, probably by an email program breaking the line with the license key incorrectly into multiple lines.");
            string translationHint = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic413_hint", "Please check in your mail program like Microsoft Outlook whether it states at the top that lines have been removed. If so, click on that message and select 'Restore line feeds' and try again to copy and paste. Otherwise contact support.");
            throw new DraritixLicenceException(owner,
              executionOptions,
              "itgenlic413",
              translationText,
              translationHint);
          }
          else
          {
            string translationText = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic412_user_message", "The license key can not contain spaces or line feeds.");
            string translationHint = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_provide_valid_license_key", "Please provide a valid license key.");
            throw new DraritixLicenceException(owner,
              executionOptions,
              "itgenlic412",
              translationText,
              translationHint);
          }
        }

        // Servers that already failed; the set is handed to FindBestLicenseServer on every attempt
        // and the trace below reports it as the excluded servers.
        HashSet<string> triedBefore = new HashSet<string>();

        // Counts failed attempts; the loop stops once it reaches 3, and the back-off delay is
        // derived from it.
        int triesBefore = 0;
        string licenseValidationServer = null;
        string licenseValidationServerUrl = null;
        // Becomes true only after an online result is valid; together with triesBefore it ends the
        // loop.
        bool validateSucceeded = false;
        // Keeps the previous attempt's exception so the next attempt can log why it is trying
        // another server.
        Exception exceptionCaught = null;

        // Obtained once and reused by every attempt and by the feature checks after the loop.
        CryptoLicense cryptoLicense = OwnCryptoLicense(owner, executionOptions);

        // This try covers failures outside an attempt's own catch, such as in server selection or
        // in the retry bookkeeping, and turns them into a returned failed result with no further
        // retries.
        try
        {
          // Runs at least once and at most three times; trace: attempt 1 fails, triesBefore
          // becomes 1 and the delay is 500 ms; attempt 2 fails, 2 and 1000 ms; attempt 3 fails, 3
          // and 1500 ms, then the loop ends with validateSucceeded still false.
          do
          {
            (licenseValidationServer, licenseValidationServerUrl) = FindBestLicenseServer(owner, executionOptions, cryptoLicense, false, triedBefore);

            try
            {
              // Only a retry logs this, reporting the exception of the attempt before it.
              if (triesBefore != 0)
              {
                owner.Trace(executionOptions,
                  string.Format(
                  "Online license validation #{0:N0} on '{1}' failed with exception '{2}'. Try another server.",
                  NumberOfLicenseValidations,
                  licenseValidationServerUrl,
                  exceptionCaught),
                  "itgensln018",
                  LoggingLevel.Info,
                  loggingTags: LoggingTags.License,
                  optionalAdditionalNumericValue1: NumberOfLicenseValidations);
              }

              // The checksum is the lock key below, so an empty checksum must not fall through.
              string checkSum = Encryption.DetermineChecksum(owner, executionOptions, licenseKey);

              if (string.IsNullOrEmpty(checkSum))
              {
                throw new DraritixSystemException(owner, executionOptions,
                  "itgensln004",
                  "License Key was left empty while checking MD5 Checksum.");
              }

              // The lock is keyed by the checksum and held around the online call and the writes
              // to the shared result and last-success fields.
              using (KeyedLock.Enter(checkSum))
              {
                result = ValidateLicenseOnlineUnlocked(owner, executionOptions, cryptoLicense, licenseKey, fileOrigin, licenseValidationServer, licenseValidationServerUrl);

                // The cache is written before the validity test, so even an invalid response is
                // the cached result until the catch below replaces it.
                licenseValidationResult = result;

                // An invalid response is turned into an exception and thrown into this attempt's
                // catch, which counts it as a failed try and moves on; the response's own
                // exception is preferred over the generic one.
                if (!result.IsValid)
                {
                  // Fail.

                  Exception exception = result.Exception ?? new DraritixLicenceException(owner, executionOptions, "itgenlic907", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_lic907_msg")); // 'License could not be validated.'
                  validateSucceeded = false;

                  throw exception;
                }

                // Only successful attempts update these, in step with the last-failed fields set
                // in the catch.
                lastSucceededLicenseValidationServer = licenseValidationServer;
                lastSucceededLicenseValidationAtUtc = DateTime.UtcNow;

                validateSucceeded = true;
              }
            }
            catch (Exception exception)
            {
              // The failure replaces the cached result; the message code comes from the exception,
              // with itgenlic904 as fallback.
              result = LicenseValidationResult.Fail(owner, executionOptions, exception.GetMessageCode(owner, executionOptions, "itgenlic904"), exception, null, fileOrigin);
              licenseValidationResult = result;

              // Most common: httprequestexception: The request was aborted: The connection was closed unexpectedly.
              exceptionCaught = exception;

              lastFailedLicenseValidationServer = licenseValidationServer;
              lastFailedLicenseValidationAtUtc = DateTime.UtcNow;

              // Counting the failure and excluding the server happen before the sleep, so the
              // delay grows with each failure.
              ++triesBefore;
              triedBefore.Add(licenseValidationServer);

              owner.Trace(executionOptions,
                string.Format(
                  "License validation #{0} failed on {1}. Excluded license servers: {2}.",
                  triesBefore,
                  licenseValidationServerUrl,
                  StringifyFormat.JoinNull(", ", triedBefore)),
                "itgensln090",
                LoggingLevel.Info,
                loggingTags: LoggingTags.License);

              // Linear back-off: 500 ms after the first failure, 1000 ms after the second and 1500
              // ms after the third, even though no attempt follows the third.
              long sleepMs = 500 * triesBefore;

              owner.Trace(executionOptions,
                string.Format("Sleep {0:N0} ms and try another license server than {1}.", sleepMs, licenseValidationServerUrl),
                "itgensln089",
                LoggingLevel.Debug,
                loggingTags: LoggingTags.License,
                optionalAdditionalNumericValue1: sleepMs);

              ThreadBasicUtility.Sleep(owner, executionOptions, sleepMs, "itgensln093", "try next license server", null, null, triesBefore);
            }
          }
          // ReSharper disable once LoopVariableIsNeverChangedInsideLoop
          while (!validateSucceeded && triesBefore < 3);
        }
        catch (Exception exception)
        {
          owner.Trace(executionOptions,
            string.Format(
            "Online license validation #{0:N0} on '{1}' failed with major exception '{2}'. Stop tries.",
            NumberOfLicenseValidations,
            licenseValidationServer,
            exception),
            "itgensln019",
            LoggingLevel.Info,
            loggingTags: LoggingTags.License,
            optionalAdditionalNumericValue1: NumberOfLicenseValidations);

          // A failure here ends validation with a returned failed result rather than a throw, so
          // the outer catch and its delay are not reached.
          result = LicenseValidationResult.Fail(owner, executionOptions, exception.GetMessageCode(owner, executionOptions, "itgenlic905"), exception, null, fileOrigin);
          licenseValidationResult = result;

          return result;
        }

        // Reached when all three attempts failed or when a valid response carried no license; the
        // license of the last result, if any, is kept in the new failed result.
        if (!validateSucceeded || result.License == null)
        {
          owner.Trace(executionOptions,
            string.Format("Could not validate license key after {0:N0} failed tries.", triesBefore),
            "itgensln091",
            LoggingLevel.Info,
            optionalAdditionalNumericValue1: triesBefore,
            loggingTags: LoggingTags.License);

          // Fail.

          Exception exception = new DraritixLicenceException(owner, executionOptions, "itgenlic908", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_lic908_msg")); // 'License could not be validated.'
          result = LicenseValidationResult.Fail(owner, executionOptions, exception.GetMessageCode(owner, executionOptions, "itgenlic906"), exception, result.License, fileOrigin);
          licenseValidationResult = result;

          return result;
        }

        // A valid response that carries an exception is returned as it stands, skipping all local
        // checks that follow.
        if (result.Exception != null)
        {
          owner.Trace(executionOptions, string.Format("Exception on license key validation after {0:N0} failed tries: {1}", triesBefore, result.Exception), "itgensln092", LoggingLevel.Info, optionalAdditionalNumericValue1: triesBefore, loggingTags: LoggingTags.License);

          return licenseValidationResult;
        }

        // Set by the domain, user and version checks; once true, later checks are skipped and the
        // method returns a failed result at the end instead of throwing.
        bool violatesRequirements = false;

        LicenseInfo license = result.License;

        if (!violatesRequirements)
        {
          owner.Trace(executionOptions, string.Format("License check {0} #{1:N0}, step 1: check brand.", licenseValidationServerUrl, NumberOfLicenseValidations), "itgensln020", LoggingLevel.Debug, optionalAdditionalNumericValue1: NumberOfLicenseValidations, loggingTags: LoggingTags.License);

          // The key must have been generated on or after referenceDateUtc. The date
          // shown to the user is added only when DateGenerated is set.
          if (cryptoLicense.DateGenerated < referenceDateUtc)
          {
            // Stays null, adding nothing to the hint, unless the block below builds it.
            string addition1Text = null;

            if (cryptoLicense.DateGenerated != default(DateTime))
            {
              StringBuilder additionBuilder = new StringBuilder(128);

              additionBuilder.Append(" ");
              // Adds the generation date, contract code and licensee name so the user can tell
              // which key is being rejected.
              additionBuilder.Append(StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_basics_stringbuilder_your_current_license_key_was_generated_on_par3", "Your current license key was generated on {0:dd-MM-yyyy} for contract {1} of {2}."),
                cryptoLicense.DateGenerated, license.LicenseContractCode, license.Licensee.Name));

              if (!string.IsNullOrEmpty(fileOrigin))
              {
                additionBuilder.Append(" ");
                additionBuilder.Append(StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_basics_stringbuilder_it_is_stored_in_par1", "It is stored in '{0}'."), fileOrigin));
              }

              addition1Text = additionBuilder.ToString();
            }

            // Combined id and contract code, handed as the last argument of the itgenlic335
            // exception so the rejected key can be identified from it.
            string licenseIdContractCode = $"{license.Id}-{license.LicenseContractCode}";

            throw licenseIdContractCode == null
              ? new DraritixLicenceException(owner,
                executionOptions,
                "itgenlic403",
                TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic403_user_message", "The provided text is not a valid license key."),
                StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic403_hint_par1", "Please contact your application administrator for a license key generated on or after {0:dd-MM-yyyy}. When you are using an Public Data or Trial license, please use the button in the license window to load a new license key."), referenceDateUtc, addition1Text))
              : new DraritixLicenceException(owner,
                executionOptions,
                "itgenlic335",
                TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic335_user_message", "The current license key misses essential features for use with this version of the application."),
                StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic335_hint_par2", "Please contact your application administrator for a license key generated on or after {0:dd-MM-yyyy}. When you are using an Public Data or Trial license, please use the button in the license window to load a new license key.{1}"), referenceDateUtc, addition1Text),
                null,
                null,
                licenseIdContractCode);
          }
        }

        // Step 2 is timed on its own; start is reset for each later timed step.
        DateTime start = DateTime.UtcNow;

        // Used only to name the application in the brand-mismatch hint.
        string assemblyNameTopLevel = AssemblyInfo.GetTopLevelLicensorName(owner, executionOptions);
        ProductBrand actualBrand = ProductBrand.GetApplicationBrand(owner, executionOptions);
        string licensorName = license.Licensor.Name;
        // The brand the key is meant for is derived from the licensor name stored in the license.
        ProductBrand expectedBrand = ProductBrand.ExtractBrand(owner, executionOptions, licensorName);

        owner.Trace(executionOptions, string.Format("License check {0} #{1:N0}, step 2: check brand.", licenseValidationServerUrl, NumberOfLicenseValidations), "itgensln021", LoggingLevel.Debug, optionalAdditionalNumericValue1: NumberOfLicenseValidations, loggingTags: LoggingTags.License);

        // Brands are compared by reference, so a match needs GetApplicationBrand and ExtractBrand
        // to return the same ProductBrand instance; a mismatch throws whatever the value of
        // violatesRequirements.
        if (!ReferenceEquals(actualBrand, expectedBrand))
        {
          throw new DraritixLicenceException(owner,
            executionOptions,
            "itgenlic234",
            TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic234_user_message", "The software brand in the license key and the hard-wired license differ."),
            StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic234_hint_par4", "Please make sure to use an appropriate license for the brand '{0}' of '{1}'. The license key offered is for the brand '{2}' of the licensor '{3}'."),
              actualBrand.CommercialLabel, assemblyNameTopLevel, expectedBrand.CommercialLabel, licensorName));
        }

        double duration = (DateTime.UtcNow - start).TotalMilliseconds;

        owner.Trace(executionOptions,
          string.Format(
          "License check {0} step 2 took {1:N0} ms.",
          licenseValidationServerUrl,
          duration),
          "itgensln022",
          LoggingLevel.Debug,
          optionalAdditionalNumericValue1: duration,
          loggingTags: LoggingTags.License);

        string executingDomain = DeviceInfoUtility.UserDomainName;

        if (!violatesRequirements)
        {
          start = DateTime.UtcNow;

          owner.Trace(executionOptions, string.Format("License check {0} #{1:N0}, step 3: check domains.", licenseValidationServerUrl, NumberOfLicenseValidations), "itgensln023", LoggingLevel.Debug, optionalAdditionalNumericValue1: NumberOfLicenseValidations, loggingTags: LoggingTags.License);

          string[] domains = license.UsageConstraints.WindowsDomains;

          // A null or empty domain list sets no constraint, and an empty executing domain also
          // passes; with list {"CORP"}, domain "corp" passes because case is ignored, while
          // "OTHER" is a violation.
          if (domains != null && domains.Length > 0)
          {
            if (!string.IsNullOrEmpty(executingDomain)
                && !domains.Contains(executingDomain, StringComparer.InvariantCultureIgnoreCase))
            {
              violatesRequirements = true;
            }
          }

          duration = (DateTime.UtcNow - start).TotalMilliseconds;

          owner.Trace(executionOptions,
            string.Format(
            "License check {0} step 3 took {1:N0} ms.",
            licenseValidationServerUrl,
            duration),
            "itgensln024",
            LoggingLevel.Debug,
            optionalAdditionalNumericValue1: duration,
            loggingTags: LoggingTags.License);
        }

        if (!violatesRequirements)
        {
          start = DateTime.UtcNow;

          owner.Trace(executionOptions,
            string.Format(
            "License check {0} #{1:N0}, step 4: check users.",
            licenseValidationServerUrl,
            NumberOfLicenseValidations),
            "itgensln025",
            LoggingLevel.Debug,
            optionalAdditionalNumericValue1: NumberOfLicenseValidations,
            loggingTags: LoggingTags.License);

          string[] users = license.UsageConstraints.WindowsUsers;

          // Unlike the domain check there is no exemption for an empty current value: with a
          // non-empty user list, the logon code must appear in it, ignoring case.
          if (users != null && users.Length > 0)
          {
            if (!users.Contains(DeviceInfoUtility.UserLogonCode, StringComparer.InvariantCultureIgnoreCase))
            {
              violatesRequirements = true;
            }
          }

          duration = (DateTime.UtcNow - start).TotalMilliseconds;

          owner.Trace(executionOptions,
            string.Format(
            "License check {0} step 4 took {1:N0} ms.",
            licenseValidationServerUrl,
            duration),
            "itgensln026",
            LoggingLevel.Debug,
            optionalAdditionalNumericValue1: duration,
            loggingTags: LoggingTags.License);
        }

        if (!violatesRequirements)
        {
          start = DateTime.UtcNow;

          owner.Trace(executionOptions,
            string.Format(
            "License check {0} #{1:N0}, step 5: check top level assembly.",
            licenseValidationServerUrl,
            NumberOfLicenseValidations),
            "itgensln027",
            LoggingLevel.Debug,
            optionalAdditionalNumericValue1: NumberOfLicenseValidations,
            loggingTags: LoggingTags.License);

          AssemblyInfo assemblyInfo = AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions, false);

          // When top-level assembly information is unavailable the version check is skipped and
          // counts as passed.
          if (assemblyInfo != null && !IsVersionAllowed(owner, executionOptions, assemblyInfo.GetVersionFourDigits(owner, executionOptions), license))
          {
            violatesRequirements = true;
          }

          duration = (DateTime.UtcNow - start).TotalMilliseconds;

          owner.Trace(executionOptions, string.Format("License check {0} #{1:N0}, step 5 took {2:N0} ms.", licenseValidationServerUrl, NumberOfLicenseValidations, duration), "itgensln028", LoggingLevel.Debug, optionalAdditionalNumericValue1: duration, loggingTags: LoggingTags.License);
        }

        // These feature tests, run even after a violation, decide together with the license type
        // whether steps 6 and 7 apply.
        bool checkOsUserOrMachine = HasLicFeatureHelper(owner, executionOptions, cryptoLicense, "UserTypeConsultant");

        bool checkOsUserOrMachineAccountant =
          HasLicFeatureHelper(owner, executionOptions, cryptoLicense, "UserTypeIndustryAccountantLarge") ||
          HasLicFeatureHelper(owner, executionOptions, cryptoLicense, "UserTypeIndustryAccountantSmall");

        bool checkUserOrMachineDraritix = HasLicFeatureHelper(owner, executionOptions, cryptoLicense, "UserTypeDraritix");

        bool isFreemium = license.IsFreemiumLicense;
        bool isOpenData = license.IsOpenDataLicense;
        bool isTrial = license.IsTrialLicense;

        // Freemium, open data and trial licenses are never limited, so they always skip steps 6
        // and 7.
        bool isLimitedUser = !isFreemium && !isOpenData && !isTrial;

        // Example: a trial license with UserTypeConsultant gives false, while a license of none of
        // the three free types with any of the four user-type features gives true.
        bool checkOsUserOrMachineOne =
          (checkOsUserOrMachine ||
          checkOsUserOrMachineAccountant ||
          checkUserOrMachineDraritix)
          &&
          isLimitedUser;

        if (!violatesRequirements)
        {
          if (checkOsUserOrMachineOne)
          {
            start = DateTime.UtcNow;

            owner.Trace(executionOptions,
              string.Format(
              "License check {0} #{1:N0}, step 6: check OS user name.",
              licenseValidationServerUrl,
              NumberOfLicenseValidations),
              "itgensln029",
              LoggingLevel.Debug,
              optionalAdditionalNumericValue1: NumberOfLicenseValidations,
              loggingTags: LoggingTags.License);

            // No value from this call is used, so it can affect the outcome only by throwing,
            // which reaches the outer catch and its delay.
            DeviceInfoUtility.CheckUserNameAcceptable(owner, executionOptions, manager);

            duration = (DateTime.UtcNow - start).TotalMilliseconds;

            owner.Trace(executionOptions,
              string.Format(
              "License check {0} #{1:N0}, step 6 took {2:N0} ms.",
              licenseValidationServerUrl,
              NumberOfLicenseValidations,
              duration),
              "itgensln030",
              LoggingLevel.Debug,
              optionalAdditionalNumericValue1: duration,
              loggingTags: LoggingTags.License);
          }
        }

        if (!violatesRequirements)
        {
          if (checkOsUserOrMachineOne)
          {
            start = DateTime.UtcNow;

            owner.Trace(executionOptions,
              string.Format(
              "License check {0} #{1:N0}, step 7: check machine name.",
              licenseValidationServerUrl,
              NumberOfLicenseValidations),
              "itgensln031",
              LoggingLevel.Debug,
              optionalAdditionalNumericValue1: NumberOfLicenseValidations,
              loggingTags: LoggingTags.License);

            // As in step 6, only an exception from this call can change the outcome.
            DeviceInfoUtility.CheckMachineNameAcceptable(owner, executionOptions);

            duration = (DateTime.UtcNow - start).TotalMilliseconds;

            owner.Trace(executionOptions,
              string.Format(
              "License check {0} #{1:N0}, step 7 took {2:N0} ms.",
              licenseValidationServerUrl,
              NumberOfLicenseValidations,
              duration),
              "itgensln032",
              LoggingLevel.Debug,
              optionalAdditionalNumericValue1: duration,
              loggingTags: LoggingTags.License);
          }
        }

        // Violations from steps 3 to 5 give a returned failure with the license attached, not an
        // exception, so no delay applies.
        if (violatesRequirements)
        {
          Exception exception = new DraritixLicenceException(owner, executionOptions, "itgenlic909", TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_lic909_msg", "Custom checks on CryptoLicensing failed."));

          result = LicenseValidationResult.Fail(owner, executionOptions, exception.GetMessageCode(owner, executionOptions, "itgenlic915"), exception, license, fileOrigin);
          licenseValidationResult = result;

          return result;
        }

        // On success this is the valid online result that was already cached during the attempt.
        return result;
      }
      catch (Exception e)
      {
        // Adding the exception data may itself fail; the finally still records the failed result.
        try
        {
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", fileOrigin);

          // The license id and contract code are known only when an online result with a license
          // was obtained before the failure.
          if (result?.License != null)
          {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-key-id", result.License.Id);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-contract-code", result.License.LicenseContractCode);
          }
        }
        finally
        {
          // The cache becomes a failure even when the exception came from a check after a valid
          // online result, so a later call with the same key gets this failure from the cache
          // unless validation is forced.
          result =
            LicenseValidationResult.Fail(owner, executionOptions, e.GetMessageCode(owner, executionOptions, "itgenlic916"), e, result?.License, fileOrigin);

          licenseValidationResult = result;
        }

        // Fixed 1250 ms delay before every rethrow, including for a missing or malformed key.
        long sleepTotalMs = 1250;

        owner.Trace(executionOptions,
          string.Format(
          "Sleeping for {0:N0} ms to avoid repeated attacks on {1}.",
          sleepTotalMs,
          e),
          "itgensln034",
          LoggingLevel.Info,
          loggingTags: LoggingTags.License,
          optionalAdditionalNumericValue1: sleepTotalMs);

        ThreadBasicUtility.Sleep(owner, executionOptions, sleepTotalMs, "itgensln094", "avoid license validation brute force attack", null, null, NumberOfLicenseValidations);

        // The rethrow keeps the original exception and its stack trace, now carrying the added
        // data entries.
        throw;
      }
      finally
      {
        // Runs on every exit, including the cached return, returned failures and rethrows.
        DateTime finish = DateTime.UtcNow;

        // The first end time is set once and left alone afterwards here, while the last end time
        // is overwritten on every call.
        if (!FirstLicenseValidationEndUtc.HasValue)
        {
          FirstLicenseValidationEndUtc = finish;
        }

        LastLicenseValidationEndUtc = finish;
      }
    }
    #endregion
  }
}

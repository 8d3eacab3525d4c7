/*
 * Validates licence keys against a remote licence service over HTTPS and keeps the latest outcome
 * in memory for the rest of the process. Validate cleans the key text with
 * ExtractLicenseKeyFromText, posts a JSON request through PostPayloadToLicenseServer, maps the
 * answer with ExtractLicenseValidationResult and DefineLicenseDetails, and keeps it through
 * StoreValidationResult. Storing a non-null outcome starts one background monitor that re-posts
 * the key with its prolongation key every 3600 seconds, or every 300 seconds during an outage.
 * When the service cannot be reached, a stored valid outcome stays in force for a grace period of
 * 14400 seconds that a later successful post ends. Query methods such as IsModuleLicensed and
 * GetIsLicenseValid read only the stored outcome.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Basics.CustomerService.Models;
using Draritix.Basics.Licensing;

using Newtonsoft.Json;


// ReSharper disable once CheckNamespace
namespace Draritix.Basics.Licensing;

/// <summary>
/// Licence system validating license keys with the Draritix Licence Service.
/// </summary>
public class DraritixLicenceSystem : ILicenceSystem
{
  // Base URLs of the Draritix Licence Service per environment.

  public const string LICENSE_SERVER_URL_DEV = "https://dcloud.example:44354";
  /// <summary>
  /// GetLicenseServerUrl only ever picks TEST, ACCEPTANCE or PRODUCTION. The chosen value is used
  /// directly as the prefix of the validate endpoint path, which begins with a slash.
  /// </summary>
  public const string LICENSE_SERVER_URL_TEST = "https://tlicense.example";
  public const string LICENSE_SERVER_URL_ACCEPTANCE = "https://alicense.example";
  public const string LICENSE_SERVER_URL_PRODUCTION = "https://license.example";

  private const int LICENSE_KEY_LENGTH_MIN_COMMONLY_ACCEPTED = 1250;
  /// <summary>
  /// 14400 seconds is four hours. ApplyGracePeriodOnLicenseServerUnavailability adds it to the
  /// moment the first outage is seen, and its trace reports the same span as 14,400,000
  /// milliseconds.
  /// </summary>
  private const int LICENSE_SERVER_OUTAGE_GRACE_PERIOD_SECONDS = 14400;
  /// <summary>
  /// 25 is the key length without dashes, five blocks of five characters.
  /// GetLicenseKeyMinimumLength returns it, and IsPossibleDraritixLicenseKey accepts a key of
  /// exactly this length only when it holds no dash.
  /// </summary>
  private const int LICENSE_KEY_LENGTH_MIN_STANDARD_FORMAT = 25;
  /// <summary>
  /// 29 is the dashed form: 25 characters plus four dashes at indices 5, 11, 17 and 23. Text that
  /// is still longer after cleaning makes ExtractLicenseKeyFromText search the raw input for the
  /// key pattern.
  /// </summary>
  private const int LICENSE_KEY_LENGTH_MAX_STANDARD_FORMAT = 29;

  /// <summary>
  /// Only dashes are trimmed from the two ends. This runs after the BEGIN and END markers are
  /// removed, so dash runs that stood next to those markers do not stay on the key, while dashes
  /// inside the key are kept.
  /// </summary>
  private static readonly char[] CHARACTERS_TO_BE_TRIMMED_FROM_LICENSE_KEY_AT_START_AND_END = new[] { '-' };

  /// <summary>
  /// Needs no setup: the server URL is resolved lazily on first use, and the prolongation monitor
  /// starts when the first outcome is stored.
  /// </summary>
  void ILicenceSystem.Initialize(
    GlobalState globalState, ExecutionOptions executionOptions)
  {
  }

  /// <summary>
  /// Fixed file name, independent of the global state and the options.
  /// </summary>
  string ILicenceSystem.GetLicenseFileName(
    GlobalState globalState, ExecutionOptions executionOptions)
  {
    return "draritix.licx";
  }

  /// <summary>
  /// Set once, under its own lock, after the chosen server URL has been traced, so the message
  /// appears at most once per instance.
  /// </summary>
  private bool _lickMigrationAwarenessShown = false;
  private readonly object _lickMigrationAwarenessLock = new();
  /// <summary>
  /// Null until GetLicenseServerUrl resolves it. Nothing resets it afterwards, so a later change of
  /// DRARITIX_LS_ENVIRONMENT has no effect on this instance.
  /// </summary>
  private string _licenseServerUrl = null;
  /// <summary>
  /// Guards only the first resolution of _licenseServerUrl.
  /// </summary>
  private readonly object _getLicenseNameLock = new();

  /// <summary>
  /// URL of the license server to be used.
  /// </summary>
  private string GetLicenseServerUrl(GlobalState globalState, ExecutionOptions executionOptions)
  {
    // This is lazy and done once per instance, with a double check around the lock. Unknown or
    // missing values of DRARITIX_LS_ENVIRONMENT select production, and the DEV URL is never chosen
    // here.
    if (string.IsNullOrEmpty(_licenseServerUrl))
    {
      lock (_getLicenseNameLock)
      {
        if (string.IsNullOrEmpty(_licenseServerUrl))
        {
          // ToLower makes the match case-insensitive: "TEST" and "Test" both select the TEST URL.
          // A null value from the helper passes through ?. to the default arm, which selects
          // production.
          _licenseServerUrl =
            BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(globalState, executionOptions, "DRARITIX_LS_ENVIRONMENT")?.ToLower() switch
            {
              "test" => LICENSE_SERVER_URL_TEST,
              "acceptance" => LICENSE_SERVER_URL_ACCEPTANCE,
              _ => LICENSE_SERVER_URL_PRODUCTION
            };

          // Checked again inside its own lock, so the trace line is written exactly once even if
          // two threads got this far.
          if (!_lickMigrationAwarenessShown)
          {
            lock (_lickMigrationAwarenessLock)
            {
              if (!_lickMigrationAwarenessShown)
              {
                DraritixTrace.WriteLine(
                  globalState,
                  executionOptions,
                  $"The new license server will be used at '{_licenseServerUrl}'.",
                  messageId: "itgenlic943",
                  tags: LoggingTags.License
                );

                _lickMigrationAwarenessShown = true;
              }
            }
          }
        }
      }
    }

    return _licenseServerUrl;
  }

  /// <summary>
  /// True whenever the stored outcome carries license information, even if that outcome is a
  /// failure. A rejection from the service still passes its LicenseInfo to Fail, so a rejected key
  /// counts as present but not valid.
  /// </summary>
  public bool GetIsLicensePresent(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetLastValidationResult(owner, executionOptions)?.License != null;
  }

  /// <summary>
  /// False before anything has been validated: the null-conditional yields null, and ?? turns it
  /// into false.
  /// </summary>
  public bool GetIsLicenseValid(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetLastValidationResult(owner, executionOptions)?.IsValid ?? false;
  }

  /// <summary>
  /// Counters raised with Interlocked and used only as numbers and tags in trace messages.
  /// _validationFails and _prolongationFails are also passed as the last argument of
  /// ThreadBasicUtility.Sleep.
  /// </summary>
  private long _cachedLookups = 0;
  private long _validateCounter = 0;
  private long _validationFails = 0;
  private long _prolongationTries = 0;
  private long _prolongationFails = 0;

  /// <summary>
  /// Returns the stored outcome without any network call when it belongs to the same key text and
  /// forceValidation is false. Otherwise it asks the service. A failed post becomes a failure
  /// result, which may be replaced by the last valid outcome during the grace period, and is
  /// stored. Exceptions raised before the post, such as key format errors, are stored as failures
  /// and rethrown after a pause.
  /// </summary>
  public LicenseValidationResult Validate(
    GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, string licenseKey, string prolongationKey, bool forceValidation, string fileOrigin)
  {
    LicenseValidationResult result = null;

    try
    {
      // Shortcut when the same license key is held in memory.

      var lastValidationResult = GetLastValidationResult(owner, executionOptions);

      // Compares the key text exactly as passed, before any cleaning, with the key kept in the
      // stored outcome. Any difference in whitespace or markers skips this shortcut and goes to
      // the service.
      if (lastValidationResult != null
          && lastValidationResult.LicenseKey == licenseKey
          && !forceValidation)
      {
        Interlocked.Increment(ref _cachedLookups);

        return lastValidationResult;
      }

      Interlocked.Increment(ref _validateCounter);

      // Throws ValidationException for blank, too short or unrecognisable long text. The outer
      // catch stores that as a failure and rethrows it, so no request is sent.
      licenseKey = ExtractLicenseKeyFromText(owner, executionOptions, licenseKey);

      // The environment lookup behind this happens only on the first call per instance.
      string licenseServerUrl = GetLicenseServerUrl(owner, executionOptions);
      var draretro = DraretroUtility.GetDraretro(owner, executionOptions);
      var moduleName = Application.GetApplicationName(owner, executionOptions);
      var moduleVersion = Application.GetApplicationVersion(owner, executionOptions);
      // The module name and the application name are both the application's own name, and both
      // versions are the application's version; the request fields receive them under three names.
      var module = moduleName;
      var applicationName = moduleName;
      var applicationVersion = moduleVersion;
      var languageCode = executionOptions.GuiLanguage;
      // The identifier is computed with the same draretro value that goes into the payload and
      // into the endpoint query string.
      var iuid = IuidBasicUtility.GetIuid(owner, executionOptions, null, manager, draretro);
      string dataContainerId = null;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Validate license key try #{_validateCounter:N0} for use of '{applicationName}' with Draritix Licence Service (language '{languageCode}').",
        messageId: "itgenlic948",
        tags: LoggingTags.License,
        tag: _validateCounter
      );

      // When the cleaned key equals the stored one, the contract code and Id from the previous
      // answer are sent as LicenseContractCode and LicenseKeyIdentifier. For a different key both
      // stay null.
      var licenseInfo =
        lastValidationResult?.LicenseKey == licenseKey
          ? lastValidationResult?.License
          : null;

      // Same payload shape as in Prolongate. TimeOccurredUtc records when the request was built.
      // The payload is not rebuilt on retries, so after retry waits this time can lie well before
      // the actual send.
      var requestPayload =
        new ValidateLicenseRequest
        {
          DataContainerId = dataContainerId,
          GuiLanguageCode = languageCode,
          GuiMachine = DeviceInfoUtility.MachineNameFull,
          GuiModule = module,
          GuiModuleName = applicationName,
          GuiModuleVersion = applicationVersion,
          GuiOsUser = DeviceInfoUtility.UserLogonCodeWithDomain,
          Draretro = draretro,
          IpV6Address = executionOptions.GuiExternalIpV6Address,
          IpV6Port = executionOptions.GuiExternalIpV6Port,
          UserAgent = executionOptions.CallerClientIdentifier,
          Iuid = iuid,
          LicenseContractCode = licenseInfo?.LicenseContractCode,
          LicenseKey = licenseKey,
          LicenseKeyIdentifier = licenseInfo?.Id,
          PoolIdentity = manager?.GetPoolIdentity(owner, executionOptions),
          ProlongationKey = prolongationKey,
          TimeOccurredUtc = DateTime.UtcNow
        };

      // Serialized once here. PostPayloadToLicenseServer resends the same byte array on every
      // retry.
      var requestPayloadAsJson =
        JsonConvert.SerializeObject(
          requestPayload,
          BasicJsonUtility.DefaultJsonSerializerSettings);

      // Insist on UTF-8 without BOM so the payload is a well-formed JSON document
      // (a UTF-8 BOM would make service-side deserialization fail).
      var requestPayloadAsJsonBytes = EncodingUtility.Utf8NoBom.GetBytes(requestPayloadAsJson);

      try
      {
        // The endpoint carries draretro in its query string as well as in the body.
        string endpoint =
          $"{licenseServerUrl}/api/license/validate/v1?draretro={draretro}";

        // With allowRetryOfTransientFailure true, up to six retries are allowed, including on 502,
        // 503 and 504. Status-less failures alone can add 5+10+15+20+25+30 = 105 seconds of
        // sleeping before the failure path here is reached.
        var validateLicenseResponse =
          PostPayloadToLicenseServer<ValidateLicenseResponse>(
            owner,
            executionOptions,
            manager,
            endpoint,
            requestPayloadAsJsonBytes,
            allowRetryOfTransientFailure: true);

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Retrieved validation license answer for license contract {validateLicenseResponse.LicenseContractCode}.",
          messageId: "itgenlic960",
          tags: LoggingTags.License
        );

        // Returns a failure result for a rejection without throwing. It throws when the answer
        // says valid but lacks a prolongation key, or when a known provider lacks properties.
        // Those exceptions land in the catch below and are treated as unavailability.
        result = ExtractLicenseValidationResult(owner, executionOptions, validateLicenseResponse, licenseKey, fileOrigin, null);
      }
      catch (Exception ex)
      {
        Interlocked.Increment(ref _validationFails);

        // Every exception from the post or from building the result is reported as the service
        // being unavailable, with code itgenlic929 and no license information.
        result =
          LicenseValidationResult.Fail(
            owner,
            executionOptions,
            "itgenlic929",
            ex,
            licenseInfo: null,
            keyFileOrigin: fileOrigin);

        // This flag is what lets the grace period apply. Without it,
        // ApplyGracePeriodOnLicenseServerUnavailability stores and returns the failure unchanged.
        result.IsLicenseServiceUnavailable = true;

        // If the stored outcome is valid and the grace period has not ended, that stored outcome
        // comes back and replaces result. Otherwise the failure itself is stored and returned.
        result = ApplyGracePeriodOnLicenseServerUnavailability(owner, executionOptions, result);

        // The pause runs on the caller's thread after each failed service call, so every such
        // failed validation costs the caller 1250 ms on top of any retry waits.
        const int BRUTE_FORCE_THROTTLE_MS = 1250;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Validation fail {_validationFails:N0}. Sleeping for {BRUTE_FORCE_THROTTLE_MS:N0} ms to avoid repeated attacks on {ex}.",
          messageId: "itgenlic930",
          LoggingLevel.Warning,
          amount: BRUTE_FORCE_THROTTLE_MS,
          tags: LoggingTags.License,
          tag: _validationFails);

        ThreadBasicUtility.Sleep(
          owner, executionOptions, BRUTE_FORCE_THROTTLE_MS, "itgenlic931", "avoid license validation brute force attack", null, null, (int)_validationFails);
      }
    }
    catch (Exception ex)
    {
      // Reached by exceptions raised before the post, chiefly ValidationException from
      // ExtractLicenseKeyFromText, and by anything thrown from the inner catch itself.
      Interlocked.Increment(ref _validationFails);

      // result?.License is null when the failure came before any result was built, which is the
      // usual case here.
      result = LicenseValidationResult.Fail(
        owner,
        executionOptions,
        ex.GetMessageCode(owner, executionOptions, "itgenlic918"),
        ex,
        result?.License,
        fileOrigin);

      // Stored before the rethrow, so GetIsLicenseValid reports false at once. The monitor keeps
      // prolonging the last successful outcome, which this failure does not touch.
      StoreValidationResult(owner, executionOptions, result);

      const int BRUTE_FORCE_THROTTLE_MS = 1250;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Validation fail {_validationFails:N0}. Sleeping for {BRUTE_FORCE_THROTTLE_MS:N0} ms to avoid repeated attacks on: {ex}.",
        messageId: "itgenlic912",
        LoggingLevel.Warning,
        amount: BRUTE_FORCE_THROTTLE_MS,
        tags: LoggingTags.License,
        tag: _validationFails);

      ThreadBasicUtility.Sleep(
        owner, executionOptions, BRUTE_FORCE_THROTTLE_MS, "itgenlic913", "avoid license validation brute force attack", null, null, (int)_validationFails);

      // Rethrown after the pause, so the caller gets the original exception with its stack.
      throw;
    }

    // On the grace path, result is the earlier valid outcome and is stored again here. On every
    // other inner path, result is the new outcome, which the grace method has already stored once.
    StoreValidationResult(owner, executionOptions, result);

    return result;
  }

  /// <summary>
  /// Builds and posts the same request as Validate, but with no in-memory shortcut, no key
  /// cleaning, no storing and no grace handling; ProlongateActiveLicenseMonitor decides what to do
  /// with the result. The post uses the shorter retry budget and never retries 502, 503 or 504.
  /// </summary>
  private LicenseValidationResult Prolongate(
    GlobalState owner, ExecutionOptions executionOptions, string licenseKey, string prolongationKey, IBasicProviderManager manager, bool forceValidation, string licenseKeyFileOrigin, string prolongationKeyFileOrigin)
  {
    LicenseValidationResult result = null;

    try
    {
      Interlocked.Increment(ref _prolongationTries);

      string licenseServerUrl = GetLicenseServerUrl(owner, executionOptions);
      var draretro = DraretroUtility.GetDraretro(owner, executionOptions);
      var moduleName = Application.GetApplicationName(owner, executionOptions);
      var moduleVersion = Application.GetApplicationVersion(owner, executionOptions);
      var module = moduleName;
      var applicationName = moduleName;
      var applicationVersion = moduleVersion;
      var languageCode = executionOptions.GuiLanguage;
      var iuid = IuidBasicUtility.GetIuid(owner, executionOptions, null, manager, draretro);
      string dataContainerId = null;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Prolongate license key #{_prolongationTries:N0} for use of '{applicationName}' with Draritix Licence Service (language '{languageCode}').",
        messageId: "itgenlic950",
        tags: LoggingTags.License,
        tag: _prolongationTries
      );

      // Reads the stored outcome, not the last successful one. Contract code and Id are therefore
      // only sent while the stored outcome still belongs to this key.
      var lastValidationResult = GetLastValidationResult(owner, executionOptions);

      var licenseInfo =
        lastValidationResult?.LicenseKey == licenseKey
          ? lastValidationResult?.License
          : null;

      var requestPayload =
        new ValidateLicenseRequest
        {
          DataContainerId = dataContainerId,
          GuiLanguageCode = languageCode,
          GuiMachine = DeviceInfoUtility.MachineNameFull,
          GuiModule = module,
          GuiModuleName = applicationName,
          GuiModuleVersion = applicationVersion,
          GuiOsUser = DeviceInfoUtility.UserLogonCodeWithDomain,
          Draretro = draretro,
          IpV6Address = executionOptions.GuiExternalIpV6Address,
          IpV6Port = executionOptions.GuiExternalIpV6Port,
          UserAgent = executionOptions.CallerClientIdentifier,
          Iuid = iuid,
          LicenseContractCode = licenseInfo?.LicenseContractCode,
          LicenseKey = licenseKey,
          LicenseKeyIdentifier = licenseInfo?.Id,
          PoolIdentity = manager?.GetPoolIdentity(owner, executionOptions),
          ProlongationKey = prolongationKey,
          TimeOccurredUtc = DateTime.UtcNow
        };

      var requestPayloadAsJson =
        JsonConvert.SerializeObject(
          requestPayload,
          BasicJsonUtility.DefaultJsonSerializerSettings);

      // Insist on UTF-8 without BOM so the payload is a well-formed JSON document
      // (a UTF-8 BOM would make service-side deserialization fail).
      var requestPayloadAsJsonBytes = EncodingUtility.Utf8NoBom.GetBytes(requestPayloadAsJson);

      try
      {
        string endpoint =
          $"{licenseServerUrl}/api/license/validate/v1?draretro={draretro}";

        // Without transient retries, maximumAttempts is 3. Status-less failures are retried after
        // 5, 10 and 15 seconds, and a fourth failure throws itgenlic979 after 30 seconds of
        // waiting.
        var validateLicenseResponse =
          PostPayloadToLicenseServer<ValidateLicenseResponse>(
            owner,
            executionOptions,
            manager,
            endpoint,
            requestPayloadAsJsonBytes,
            allowRetryOfTransientFailure: false);

        // A success result carries the prolongation key from this answer. Once the monitor stores
        // it, the next round sends that new key.
        result = ExtractLicenseValidationResult(owner, executionOptions, validateLicenseResponse, licenseKey, licenseKeyFileOrigin, prolongationKeyFileOrigin);
      }
      catch (Exception ex)
      {
        Interlocked.Increment(ref _prolongationFails);

        // Unlike Validate, no grace logic runs here. IsLicenseServiceUnavailable tells
        // ProlongateActiveLicenseMonitor to apply it.
        result =
          LicenseValidationResult.Fail(
            owner,
            executionOptions,
            "itgenlid042",
            ex,
            licenseInfo: null,
            keyFileOrigin: licenseKeyFileOrigin);

        result.IsLicenseServiceUnavailable = true;

        // Here the pause runs on the monitor task and delays its next wait by 1250 ms.
        const int BRUTE_FORCE_THROTTLE_MS = 1250;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Prolongation fail {_prolongationFails:N0}. Sleeping for {BRUTE_FORCE_THROTTLE_MS:N0} ms to avoid repeated attacks on {ex}.",
          messageId: "itgenlid043",
          LoggingLevel.Warning,
          amount: BRUTE_FORCE_THROTTLE_MS,
          tags: LoggingTags.License,
          tag: _prolongationFails);

        ThreadBasicUtility.Sleep(
          owner, executionOptions, BRUTE_FORCE_THROTTLE_MS, "itgenlid044", "avoid license validation brute force attack", null, null, (int)_prolongationFails);
      }
    }
    catch (Exception ex)
    {
      // Exceptions raised before the post end here. Nothing is stored, and after the rethrow the
      // monitor's own catch traces the exception.
      Interlocked.Increment(ref _prolongationFails);

      result = LicenseValidationResult.Fail(
        owner,
        executionOptions,
        ex.GetMessageCode(owner, executionOptions, "itgenlid041"),
        ex,
        result?.License,
        licenseKeyFileOrigin);

      const int BRUTE_FORCE_THROTTLE_MS = 1250;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Prolongation fail {_prolongationFails:N0}. Sleeping for {BRUTE_FORCE_THROTTLE_MS:N0} ms to avoid repeated attacks on {ex}.",
        messageId: "itgenlid039",
        LoggingLevel.Warning,
        amount: BRUTE_FORCE_THROTTLE_MS,
        tags: LoggingTags.License,
        tag: _prolongationFails);

      ThreadBasicUtility.Sleep(
        owner, executionOptions, BRUTE_FORCE_THROTTLE_MS, "itgenlid040", "avoid license validation brute force attack", null, null, (int)_prolongationFails);

      throw;
    }

    return result;
  }

  /// <summary>
  /// Maps the service answer to a LicenseValidationResult: edition, licensed module codes, payment
  /// form, the parties, supported UI languages and a translated licence statement. A valid answer
  /// becomes Success only when it brings a prolongation key. An invalid answer becomes Fail,
  /// keeping the built LicenseInfo and the service's message code and text, with local fallbacks
  /// for both.
  /// </summary>
  private LicenseValidationResult ExtractLicenseValidationResult(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ValidateLicenseResponse validateLicenseResponse,
    string licenseKey,
    string licenseKeyFileOrigin,
    string prolongationKeyFileOrigin)
  {
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Extract license information on '{validateLicenseResponse.LicenseContractCode}' retrieved from license server node '{validateLicenseResponse.NodeName}'.",
      messageId: "itgensln133",
      account: validateLicenseResponse.LicenseContractCode
    );

    var editionAsString = validateLicenseResponse.Edition;
    LicenseEdition edition;

    // An empty edition means Runtime. A value that Enum.TryParse cannot read as a LicenseEdition
    // name or number becomes None; it does not cause a failure.
    if (string.IsNullOrEmpty(editionAsString))
    {
      // Not specified on a true-license.
      edition = LicenseEdition.Runtime;
    }
    else
    {
      if (!Enum.TryParse(editionAsString, out edition))
      {
        edition = LicenseEdition.None;
      }
    }

    // A null list from the service counts as no units. The set drops duplicates and makes each
    // Contains check below constant time.
    var licensedUnitsAll =
      new HashSet<string>(validateLicenseResponse.LicensedUnits ?? new List<string>());
    var licensedUnitsMatched = new HashSet<string>();

    var licenseModulesList = LicenseConstants.GetLicenseModulesList(owner, executionOptions);

    var licensedModules = new HashSet<string>(licenseModulesList.Count);

    // Each module known to this client is matched through its own unit code and through its
    // alternative serial numbers. One match is enough to add the module's Code, and every matched
    // entry is remembered so the remaining ones can be reported.
    foreach (var unitKnown in licenseModulesList)
    {
      // A serial number of "0" means the module is identified by its product code instead. For
      // example, a known unit with serial "0" and product code P matches when the service lists P.
      var unitKnownCode = unitKnown.UnitSerialNumber == "0"
        ? unitKnown.ProductCode
        : unitKnown.UnitSerialNumber;

      if (licensedUnitsAll.Contains(unitKnownCode))
      {
        licensedUnitsMatched.Add(unitKnownCode);
        licensedModules.Add(unitKnown.Code);
      }

      foreach (var alternativeUnitSerialNumber in unitKnown.AlternativeUnitSerialNumbers)
      {
        if (licensedUnitsAll.Contains(alternativeUnitSerialNumber))
        {
          licensedUnitsMatched.Add(alternativeUnitSerialNumber);
          licensedModules.Add(unitKnown.Code);
        }
      }
    }

    // These are entries the service sent that no known module claimed. They are sorted so the
    // warning lists them in a stable order.
    var licensedUnitsNotMatched =
      licensedUnitsAll
        .Except(licensedUnitsMatched)
        .ToList();

    licensedUnitsNotMatched.Sort();

    var licensedUnitsNotMatchedAsString = StringifyFormat.JoinNull(", ", licensedUnitsNotMatched);

    // The unknown units only trigger a warning. They add no module and do not stop the mapping.
    if (!string.IsNullOrEmpty(licensedUnitsNotMatchedAsString))
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"The following unit serial numbers included in the licence are not known in this version of the client application: {licensedUnitsNotMatchedAsString}",
        messageId: "itgenlic964",
        LoggingLevel.Warning
      );
    }

    // Exactly one payment form is added. Freemium wins over Unpaid, which wins over Paid, so an
    // answer flagged both freemium and unpaid yields only Freemium.
    var paymentForms = new List<LicensePaymentForm>(1);

    if (validateLicenseResponse.IsFreemium)
    {
      paymentForms.Add(LicensePaymentForm.Freemium);
    }
    else if (validateLicenseResponse.IsUnpaid)
    {
      paymentForms.Add(LicensePaymentForm.Unpaid);
    }
    else
    {
      paymentForms.Add(LicensePaymentForm.Paid);
    }

    var licensorInfo =
      new LicensorInfo(
        name: validateLicenseResponse.LicensorName,
        address: validateLicenseResponse.LicensorAddress,
        postalCode: validateLicenseResponse.LicensorPostalCode,
        city: validateLicenseResponse.LicensorCity,
        country: validateLicenseResponse.LicensorCountry,
        emailAddress: validateLicenseResponse.LicensorEmailAddress,
        phoneNumber: validateLicenseResponse.LicensorPhoneNumber,
        cocNumber: validateLicenseResponse.LicensorCocNumber,
        website: validateLicenseResponse.LicensorWebsite,
        contactPersonName: validateLicenseResponse.LicensorContactPersonName,
        contactPersonEmailAddress: validateLicenseResponse.LicensorContactPersonEmailAddress,
        signatoryName: validateLicenseResponse.LicensorSignatoryName,
        signatoryTitle: validateLicenseResponse.LicensorSignatoryTitle,
        salesEmailAddress: validateLicenseResponse.LicensorSalesEmailAddress);

    var licenseeInfo =
      new LicenseeInfo(
        name: validateLicenseResponse.LicenseeName,
        address: validateLicenseResponse.LicenseeAddress,
        postalCode: validateLicenseResponse.LicenseePostalCode,
        city: validateLicenseResponse.LicenseeCity,
        country: validateLicenseResponse.LicenseeCountry,
        emailAddress: validateLicenseResponse.LicenseeEmailAddress,
        phoneNumber: validateLicenseResponse.LicenseePhoneNumber,
        cocNumber: validateLicenseResponse.LicenseeCocNumber,
        website: validateLicenseResponse.LicenseeWebsite,
        contactPersonName: validateLicenseResponse.LicenseeContactPersonName,
        contactPersonEmailAddress: validateLicenseResponse.LicenseeContactPersonEmailAddress,
        signatoryName: validateLicenseResponse.LicenseeSignatoryName,
        signatoryTitle: validateLicenseResponse.LicenseeSignatoryTitle);

    // The supporter website and the two forum values fall back to fixed defaults when the service
    // sends null. The other supporter fields stay as sent, nulls included.
    var supporterInfo = new SupporterInfo(
      emailAddress: validateLicenseResponse.SupporterEmailAddress,
      phoneNumber: validateLicenseResponse.SupporterPhoneNumber,
      website: validateLicenseResponse.SupporterWebsite ?? "https://cloud.example/support",
      maintenanceStartDateUtc: validateLicenseResponse.SupporterMaintenanceStartDateUtc,
      dailyRateSeniorConsultant: validateLicenseResponse.SupporterDailyRateSeniorConsultant,
      dailyRateTechnicalConsultant: validateLicenseResponse.SupporterDailyRateTechnicalConsultant,
      communityForumsUrl: validateLicenseResponse.SupporterCommunityForumsUrl  ?? "https://forums.example",
      communityForumsUrlTagFormat: validateLicenseResponse.SupporterCommunityForumsUrlTagFormat ?? "https://forums.example/tag/{0}");

    var dealerInfo =
      new DealerInfo(
        name: validateLicenseResponse.DealerName,
        address: validateLicenseResponse.DealerAddress,
        postalCode: validateLicenseResponse.DealerPostalCode,
        city: validateLicenseResponse.DealerCity,
        country: validateLicenseResponse.DealerCountry,
        emailAddress: validateLicenseResponse.DealerEmailAddress,
        phoneNumber: validateLicenseResponse.DealerPhoneNumber,
        cocNumber: validateLicenseResponse.DealerCocNumber,
        website: validateLicenseResponse.DealerWebsite,
        contactPersonName: validateLicenseResponse.DealerContactPersonName,
        contactPersonEmailAddress: validateLicenseResponse.DealerContactPersonEmailAddress);

    // A display language counts as supported only when it names a license module and that module
    // is among the licensed modules. Languages without a module code are left out. The resulting
    // codes are sorted for a stable display.
    var userInterfaceLanguages =
      KnownLanguages.DisplayLanguages.Values
        .Where(
          d =>
              !string.IsNullOrEmpty(d.LicenseModuleCode)
              && IsModuleLicensedFast(
                  owner,
                  executionOptions,
                  licensedModules: licensedModules,
                  d.LicenseModuleCode))
        .Select(d => d.Code)
        .ToArray();

    Array.Sort(userInterfaceLanguages);

    // Only the last argument, the supported UI language codes, is filled. Every other constraint
    // passed here is null.
    var usageConstraintsInfo =
      new UsageConstraintsInfo(
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        userInterfaceLanguages);

    // The contract code serves as the licence name in the statement below.
    var licenseName =
      validateLicenseResponse.LicenseContractCode;

    {
      var licenseeName = licenseeInfo.Name;

      // Falls back to the licensee name of the top-level assembly when the service sent none.
      if (string.IsNullOrEmpty(licenseeName))
      {
        licenseeName =
          AssemblyInfo.GetTopLevelLicenseeName(
            owner,
            executionOptions);
      }

      // Three cases. Neither name gives the "no license" text. Only a contract code gives the
      // default-licensee text, whose licensee slot is filled with the still-empty name. Both names
      // give the registered text. For example, contract C and licensee L give "License 'C'
      // registered to L." with the built-in English text.
      var licenseStatement =
        string.IsNullOrEmpty(licenseeName) && string.IsNullOrEmpty(licenseName)
          ? TranslationsUtility.GetTranslationOfKeyWithDefault(
              owner,
              executionOptions,
              "fenladex_license_not_available",
              "No license available.")

          : string.IsNullOrEmpty(licenseeName)
              ? TranslationsUtility.GetTranslationOfKeyWithDefault(
                  owner,
                  executionOptions,
                  "fenladex_license_default_registered_to_par2",
                  "License '{0}' of default licensee {1}.")
                  .FormatSafe(
                    licenseName,
                    licenseeName)

              : TranslationsUtility.GetTranslationOfKeyWithDefault(
                  owner,
                  executionOptions,
                  "fenladex_license_registered_to_par2",
                  "License '{0}' registered to {1}.")
                  .FormatSafe(
                    licenseName,
                    licenseeName);

      // Created empty and handed to the LicenseInfo constructor. DefineLicenseDetails fills this
      // same list object afterwards, because those rows read properties of the finished
      // licenseInfo.
      var licenseInfoDetails =
        new List<LicenseDetailsEntry>();

      // validateLicenseResponse.Id?.ToString() leaves the Id null when the service sent none.
      var licenseInfo =
        new LicenseInfo(
          owner,
          executionOptions,
          licenseKeyFileOrigin,
          1,
          validateLicenseResponse.Id?.ToString(),
          validateLicenseResponse.LicenseContractCode,
          validateLicenseResponse.VariantCode,
          validateLicenseResponse.ProductCode,
          validateLicenseResponse.ProcessCode,
          null,
          edition,
          validateLicenseResponse.StartDateUtc,
          validateLicenseResponse.ExpirationDateUtc,
          validateLicenseResponse.GenerationDateUtc,
          validateLicenseResponse.SigningDateUtc,
          validateLicenseResponse.SigningLocation,
          paymentForms.ToArray(),
          validateLicenseResponse.Description,
          licenseStatement,
          validateLicenseResponse.IsTrialLicense,
          validateLicenseResponse.IsFreemium,
          validateLicenseResponse.IsOpenData,
          validateLicenseResponse.IsUnpaid,
          licensorInfo,
          licenseeInfo,
          supporterInfo,
          dealerInfo,
          usageConstraintsInfo,
          licenseInfoDetails,
          licensedModules);

      // Throws DraritixSystemException for a known provider that has no properties or no short
      // commercial name, which aborts the whole mapping.
      DefineLicenseDetails(
        owner,
        executionOptions,
        validateLicenseResponse,
        licenseInfo,
        licenseInfoDetails);

      LicenseValidationResult result;

      if (validateLicenseResponse.IsValid)
      {
        var receivedProlongationKey = validateLicenseResponse.ProlongationKey;

        // A valid answer must bring a prolongation key, because the monitor sends it in its next
        // round. Without one the answer is refused by throwing, and Validate then treats it as
        // unavailability.
        if (string.IsNullOrEmpty(receivedProlongationKey))
        {
          Exception ex =
            new DraritixSystemException(
              owner,
              executionOptions,
              "itgenlic938",
              "Missing prolongation key.");

          // Lets the response attach its own data to the exception before it is thrown.
          validateLicenseResponse.DecorateException(
            owner,
            executionOptions,
            ex);

          throw ex;
        }

        result =
          LicenseValidationResult.Success(
            owner,
            executionOptions,
            "itgenlic923",
            licenseInfo,
            licenseKey,
            licenseKeyFileOrigin,
            receivedProlongationKey,
            prolongationKeyFileOrigin);
      }
      else
      {
        // The service's message code and text win. When they are empty, the code falls back to
        // itgenlic922 and the text to a translated message that quotes itgenlic944.
        var errorCode =
          !string.IsNullOrEmpty(validateLicenseResponse.MessageCode)
            ? validateLicenseResponse.MessageCode
            : "itgenlic922";

        var errorText =
          !string.IsNullOrEmpty(validateLicenseResponse.MessageText)
            ? validateLicenseResponse.MessageText
            : TranslationsManual.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_lic944_msg_par1")
              .FormatSafe("itgenlic944");

        // KindRequest from the answer becomes the hint of the exception.
        var hint =
          validateLicenseResponse.KindRequest;

        Exception ex =
          new DraritixLicenceException(
            owner, executionOptions, errorCode, errorText, hint);

        validateLicenseResponse.DecorateException(
          owner,
          executionOptions,
          ex);

        // Fail keeps licenseInfo, so GetIsLicensePresent is true for a rejected key while
        // GetIsLicenseValid is false.
        result = LicenseValidationResult.Fail(
          owner,
          executionOptions,
          errorCode,
          ex,
          licenseInfo,
          licenseKeyFileOrigin);
      }

      return result;
    }
  }

  /// <summary>
  /// Fills the details list in display order: General, Licensee and Licensor always. Constraints,
  /// module flags, countries, UDFs, products, providers and DraritixSql rows are added only when
  /// the service reported the licence as valid.
  /// </summary>
  private void DefineLicenseDetails(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ValidateLicenseResponse validateLicenseResponse,
    LicenseInfo licenseInfo,
    List<LicenseDetailsEntry> licenseInfoDetails)
  {
    // The compiler options of this build are shown as a General row.
    var compilerOptions =
      NetCompilation.CompilerOptions;

    // Gates every group of rows below that reveals licensed content.
    var licenseIsValid =
      validateLicenseResponse.IsValid;

    DraritixTrace.WriteLine(
      owner, executionOptions, "Construct license key details.",
      messageId: "itgensln129",
      tags: LoggingTags.License);

    // Each row carries its group, a fixed label, a {res:...} translation key and the value. Rows
    // appear in the order they are added, so moving an Add moves the row on screen.
    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "General",
        "Type",
        "{res:fenladex_type}",
        GetTypeName(owner, executionOptions),
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "General",
        "ID",
        "{res:fenladex_id}",
        licenseInfo.Id,
        true));

    // The quoted separators keep '-' and ':' literal instead of letting the culture choose them. A
    // missing date gives a null value.
    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "General",
        "Generation Date",
        "{res:fenladex_generated}",
        licenseInfo.GenerationDateUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"),
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "General",
        "License Contract Code",
        "{res:fenladex_license_contract_code}",
        licenseInfo.LicenseContractCode,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "General",
        "License Variant",
        "{res:fenladex_license_variant}",
        licenseInfo.VariantCode,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "General",
        "License Model Version",
        "{res:fenladex_license_model_version}",
        licenseInfo.ModelVersion,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "General",
        "Product Code",
        "{res:fenladex_product_code}",
        licenseInfo.ProductCode,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "General",
        "Signing Date",
        "{res:fenladex_signing_date}",
        licenseInfo.SigningDateUtc?.ToString("dd'-'MM'-'yyyy"),
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "General",
        "Signing Location",
        "{res:fenladex_signing_location}",
        licenseInfo.SigningLocation,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "General",
        "Start Date",
        "{res:fenladex_start_date}",
        licenseInfo.StartDateUtc?.ToString("dd'-'MM'-'yyyy"),
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "General",
        "Compiler options",
        "{res:fenladex_compiler_options}",
        compilerOptions,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "General",
        "Module",
        "{res:fenladex_module}",

        "Draritix",
        true));

    var licensee = licenseInfo.Licensee;
    DraritixTrace.WriteLine(
      owner, executionOptions, "Construct licensee details.",
      messageId: "itgensln130",
      tags: LoggingTags.License);

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensee",
        "Name",
        "{res:fenladex_name}",
        licensee.Name,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensee",
        "Address",
        "{res:fenladex_address}",
        licensee.Address,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensee",
        "Postal Code",
        "{res:fenladex_postal_code}",
        licensee.PostalCode,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensee",
        "City",
        "{res:fenladex_city}",
        licensee.City,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensee",
        "Country",
        "{res:fenladex_country}",
        licensee.Country,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensee",
        "Phone",
        "{res:fenladex_phone}",
        licensee.PhoneNumber,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensee",
        "Email",
        "{res:fenladex_email}",
        licensee.EmailAddress,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensee",
        "Website",
        "{res:fenladex_website}",
        licensee.Website,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensee",
        "CoC Number",
        "{res:fenladex_coc_number}",
        licensee.CocNumber,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensee",
        "Contact Person Name",
        "{res:fenladex_contact_person_name}",
        licensee.ContactPersonName,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensee",
        "Contact Person Email",
        "{res:fenladex_contact_person_email}",
        licensee.ContactPersonEmailAddress,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensee",
        "Signatory Name",
        "{res:fenladex_signatory_name}",
        licensee.SignatoryName,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensee",
        "Signatory Title",
        "{res:fenladex_signatory_title}",
        licensee.SignatoryTitle,
        true));

    var licensor = licenseInfo.Licensor;

    DraritixTrace.WriteLine(
      owner, executionOptions, "Construct licensor details.",
      messageId: "itgensln131",
      tags: LoggingTags.License);

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensor",
        "Name",
        "{res:fenladex_name}",
        licensor.Name,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensor",
        "Address",
        "{res:fenladex_address}",
        licensor.Address,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensor",
        "Postal Code",
        "{res:fenladex_postal_code}",
        licensor.PostalCode,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensor",
        "City",
        "{res:fenladex_city}",
        licensor.City,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensor",
        "Country",
        "{res:fenladex_country}",
        licensor.Country,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensor",
        "Phone",
        "{res:fenladex_phone}",
        licensor.PhoneNumber,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensor",
        "Email",
        "{res:fenladex_email}",
        licensor.EmailAddress,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensor",
        "Website",
        "{res:fenladex_website}",
        licensor.Website,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensor",
        "CoC Number",
        "{res:fenladex_coc_number}",
        licensor.CocNumber,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensor",
        "Contact Person Name",
        "{res:fenladex_contact_person_name}",
        licensor.ContactPersonName,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensor",
        "Contact Person Email",
        "{res:fenladex_contact_person_email}",
        licensor.ContactPersonEmailAddress,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensor",
        "Signatory Name",
        "{res:fenladex_signatory_name}",
        licensor.SignatoryName,
        true));

    licenseInfoDetails.Add(
      new LicenseDetailsEntry(
        "Licensor",
        "Signatory Title",
        "{res:fenladex_signatory_title}",
        licensor.SignatoryTitle,
        true));

    // The module definitions as a list. It is filtered below by LicenseDetailsType into the
    // General, Country, UDF, Product and DraritixSql groups.
    var licenseModulesList = LicenseConstants.GetLicenseModules(owner, executionOptions).Values.ToList();

    {
      var supporter = licenseInfo.Supporter;

      DraritixTrace.WriteLine(
        owner, executionOptions, "Construct general details.",
        messageId: "itgensln132",
        tags: LoggingTags.License);

      // These maintenance, rate and trial rows are added whether or not the licence is valid.
      licenseInfoDetails.Add(
        new LicenseDetailsEntry(
          "General",
          "Maintenance Start Date",
          "{res:fenladex_maintenance_start_date}",
          supporter.MaintenanceStartDateUtc?.ToString("dd'-'MM'-'yyyy"),
          true));

      licenseInfoDetails.Add(
        new LicenseDetailsEntry(
          "General",
          "Daily Rate Senior Consultant (8h) in EUR",
          "{res:fenladex_daily_rate_sen_consultant_eur}",
          supporter.DailyRateSeniorConsultant,
          true));

      licenseInfoDetails.Add(
        new LicenseDetailsEntry(
          "General",
          "Daily Rate Technical Consultant (8h) in EUR",
          "{res:fenladex_daily_rate_tech_consultant_eur}",
          supporter.DailyRateTechnicalConsultant,
          true));

      licenseInfoDetails.Add(
        new LicenseDetailsEntry(
          "General",
          "Is Trial License",
          "{res:fenladex_is_trial_license}",
          licenseInfo.IsTrialLicense,
          true));

      // Is Regular is the negation of Is Trial, so exactly one of the two rows is true.
      licenseInfoDetails.Add(
        new LicenseDetailsEntry(
          "General",
          "Is Regular License",
          "{res:fenladex_is_regular_license}",
          !licenseInfo.IsTrialLicense,
          true));

      var usageConstraints = licenseInfo.UsageConstraints;

      // Only for a valid answer. An invalid one shows identity rows, but no allowed or licensed
      // content.
      if (licenseIsValid)
      {
        licenseInfoDetails.Add(
          new LicenseDetailsEntry(
            "General",
            "Allowed Host Name",
            "{res:fenladex_allowed_host_name}",
            usageConstraints.HostNames,
            true));

        licenseInfoDetails.Add(
          new LicenseDetailsEntry(
            "General",
            "Allowed Windows Domains",
            "{res:fenladex_allowed_windows_domains}",
            usageConstraints.WindowsDomains,
            true));

        licenseInfoDetails.Add(
          new LicenseDetailsEntry(
            "General",
            "Allowed Windows Users",
            "{res:fenladex_allowed_windows_users}",
            usageConstraints.WindowsUsers,
            true));

        licenseInfoDetails.Add(
          new LicenseDetailsEntry(
            "General",
            "Allowed Application Users",
            "{res:fenladex_allowed_application_users}",
            usageConstraints.ApplicationUsers,
            true));

        licenseInfoDetails.Add(
          new LicenseDetailsEntry(
            "General",
            "Allowed Partition Codes",
            "{res:fenladex_allowed_partition_codes}",
            usageConstraints.PartitionCodes,
            true));

        licenseInfoDetails.Add(
          new LicenseDetailsEntry(
            "General",
            "Allowed Versions",
            "{res:fenladex_allowed_versions}",
            usageConstraints.Versions,
            true));

        licenseInfoDetails.Add(
          new LicenseDetailsEntry(
            "General",
            "Allowed Data container IDs",
            "{res:fenladex_allowed_data_container_ids}",
            usageConstraints.DataContainerIds,
            true));

        licenseInfoDetails.Add(
          new LicenseDetailsEntry(
            "General",
            "Allowed Connections",
            "{res:fenladex_allowed_connections}",
            usageConstraints.DatabaseNames,
            true));

        licenseInfoDetails.Add(
          new LicenseDetailsEntry(
            "General",
            "Supported User Interface Languages",
            "{res:fenladex_supported_user_interface_languages}",
            StringifyFormat.JoinNull(", ", usageConstraints.UserInterfaceLanguageCodesSupported),
            true));

        licenseInfoDetails.Add(
          new LicenseDetailsEntry(
            "General",
            "Edition",
            "{res:fenladex_edition}",
            licenseInfo.Edition,
            true));

        // One yes/no row per module whose LicenseDetailsType is "General", true when its Code is
        // among the licensed module codes.
        foreach (var generalModule in licenseModulesList
          .Where(r => r.LicenseDetailsType == "General"))
        {
          licenseInfoDetails.Add(
            new LicenseDetailsEntry(
              generalModule.LicenseDetailsType,
              generalModule.LabelFixed,
              generalModule.LabelI18n,
              IsModuleLicensedFast(
                   owner,
                   executionOptions,
                   licensedModules: licenseInfo.LicensedModuleCodes,
                   generalModule.Code),
              true));
        }

        // These rows use the group "Limitation", although they are added within the General block.
        licenseInfoDetails.Add(
          new LicenseDetailsEntry(
            "Limitation",
            "Maximum Number of Partitions Visible",
            "{res:fenladex_basics_maximum_number_of_partitions_visible}",
            usageConstraints.MaxAvailablePartitions,
            true));

        licenseInfoDetails.Add(
          new LicenseDetailsEntry(
            "Limitation",
            "Maximum Number of Partitions Usable",
            "{res:fenladex_basics_maximum_number_of_partitions_usable}",
            usageConstraints.MaxUsablePartitions,
            true));

        licenseInfoDetails.Add(
          new LicenseDetailsEntry(
            "Limitation",
            "Maximum Number of Parallel Requests",
            "{res:fenladex_basics_maximum_number_of_parallel_requests}",
            usageConstraints.MaxParallelRequests,
            true));
      }

      DraritixTrace.WriteLine(
        owner, executionOptions, "Construct limitation details.",
        messageId: "itgensln124",
        tags: LoggingTags.License);

      if (licenseIsValid)
      {
        DraritixTrace.WriteLine(
          owner, executionOptions, "Construct allowed countries.",
          messageId: "itgenlid033",
          tags: LoggingTags.License);

        foreach (var subsetModule in licenseModulesList
          .Where(r => r.LicenseDetailsType == "Country"))
        {
          licenseInfoDetails.Add(
            new LicenseDetailsEntry(
              subsetModule.LicenseDetailsType,
              subsetModule.LabelFixed,
              subsetModule.LabelI18n,
              IsModuleLicensedFast(
                  owner, executionOptions, licensedModules: licenseInfo.LicensedModuleCodes, subsetModule.Code),
              true));
        }
      }

      if (licenseIsValid)
      {
        DraritixTrace.WriteLine(
          owner, executionOptions, "Construct allowed Excel functions.",
          messageId: "itgensln125",
          tags: LoggingTags.License);

        foreach (var subsetModule in licenseModulesList
          .Where(r => r.LicenseDetailsType == "UDF"))
        {
          licenseInfoDetails.Add(
            new LicenseDetailsEntry(
              subsetModule.LicenseDetailsType,
              subsetModule.LabelFixed,
              subsetModule.LabelI18n,
              IsModuleLicensedFast(
                  owner, executionOptions, licensedModules: licenseInfo.LicensedModuleCodes, subsetModule.Code),
              true));
        }
      }

      if (licenseIsValid)
      {
        DraritixTrace.WriteLine(
          owner, executionOptions, "Construct allowed products details.",
          messageId: "itgensln126",
          tags: LoggingTags.License);

        foreach (var subsetModule in licenseModulesList
          .Where(r =>
            r.LicenseDetailsType == "Product"))
        {
          licenseInfoDetails.Add(
            new LicenseDetailsEntry(
              subsetModule.LicenseDetailsType,
              subsetModule.LabelFixed,
              subsetModule.LabelI18n,
              IsModuleLicensedFast(
                  owner, executionOptions, licensedModules: licenseInfo.LicensedModuleCodes, subsetModule.Code),
              true));
        }
      }

      if (licenseIsValid)
      {
        DraritixTrace.WriteLine(
          owner, executionOptions, "Construct allowed provider details.",
          messageId: "itgensln127",
          tags: LoggingTags.License);

        var licensedModuleCodes =
          licenseInfo.LicensedModuleCodes;

        // Every known provider gets a row. An unknown provider, or one without a short commercial
        // name, throws and stops the whole mapping, so a newly listed provider needs its
        // properties first.
        var allProviders = KnownProviders.AllProviders;
        for (var idxProvider = 0; idxProvider < allProviders.Length; idxProvider++)
        {
          var knownProvider = allProviders[idxProvider];
          var providerProperties =
            KnownProviders.GetPropertiesForProvider(owner, executionOptions, knownProvider);

          if (providerProperties == null)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions, "itgensln135",
              $"Unknown provider '{knownProvider}'.");
          }

          if (string.IsNullOrEmpty(providerProperties.CommercialNameShort))
          {
            throw new DraritixSystemException(
              owner,
              executionOptions, "itgensln136",
              $"Commercial name missing for '{knownProvider}'.");
          }

          bool providerAllowed;
          // Uses the rule-based IsModuleLicensed, so the last-resort providers show as allowed and
          // the listed external ones as not allowed. A licensed provider shows as allowed only in
          // the Production or RunOut phase.
          if (licensedModuleCodes != null)
          {
            providerAllowed = IsModuleLicensed(
                owner,
                executionOptions,
                licensedModules: licensedModuleCodes,
                providerProperties.LicenseModule)
              && (providerProperties.ProductPhase == ProductPhase.Production
                  || providerProperties.ProductPhase == ProductPhase.RunOut);
          }
          else
          {
            providerAllowed = false;
          }

          licenseInfoDetails.Add(
            new LicenseDetailsEntry(
              "Provider",
              providerProperties.CommercialNameShort,
              null,
              providerAllowed,
              true));
        }

        foreach (var subsetModule in licenseModulesList
          .Where(r =>
            r.LicenseDetailsType == "DraritixSql"))
        {
          var isModuleLicensed =
            IsModuleLicensedFast(
              owner,
              executionOptions,
              licensedModules: licenseInfo.LicensedModuleCodes,
              subsetModule.Code);

          licenseInfoDetails.Add(
            new LicenseDetailsEntry(
              subsetModule.LicenseDetailsType,
              subsetModule.LabelFixed,
              subsetModule.LabelI18n,
              isModuleLicensed,
              true));
        }
      }
    }
  }

  /// <summary>
  /// Answers from the stored outcome. Module codes count only when that outcome is valid, but the
  /// special codes in IsModuleLicensed still decide, so the last-resort providers are allowed even
  /// without any license.
  /// </summary>
  public bool IsProviderAllowed(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string providerLicenseModule)
  {
    var licenseValidationResult =
      GetLastValidationResult(owner, executionOptions);

    HashSet<string>? licensedModules =
      licenseValidationResult is
        {
          IsValid: true
        }
        ? licenseValidationResult.License.LicensedModuleCodes
        : null;

    return IsModuleLicensed(
      owner,
      executionOptions,
      licensedModules,
      providerLicenseModule);
  }

  /// <summary>
  /// Special provider codes override the licensed set. The last-resort providers are always
  /// allowed. The listed external providers are always false here. ProviderInternal is false on the
  /// cloud except for internal-use machines, and elsewhere needs both UserTypeDraritix and its own
  /// code.
  /// </summary>
  private bool IsModuleLicensed(
    GlobalState owner,
    ExecutionOptions executionOptions,
    HashSet<string>? licensedModules, string moduleCode)
  {
    switch (moduleCode)
    {
      // Always available to licensees.
      case "ProviderLastResort":
      case "ProviderLastResortOnWindows":
        return true;

      // Not checked to see whether they are allowed by license,
      // but only whether licensed to licensee when querying a system.
      case "ProviderExactOnlineXml":
      case "ProviderExactOnlineRest":
      case "ProviderVismaEAccounting":
      case "ProviderOctopus":
        return false;

      // Internal information only.
      case "ProviderInternal":
        // On the cloud, only internal-use machines go on to the checks below. Everywhere else,
        // both UserTypeDraritix and ProviderInternal must be licensed module codes.
        if (DeviceInfoUtility.MachineOnDraritixCloud
            && !DeviceInfoUtility.MachineOnDraritixCloudInternalUseOnly)
        {
          return false;
        }
        else
        {
          if (licensedModules == null)
          {
            return false;
          }

          if (!IsModuleLicensedFast(
                owner,
                executionOptions,
                licensedModules: licensedModules,
                "UserTypeDraritix"))
          {
            return false;
          }

          return
            IsModuleLicensedFast(
              owner,
              executionOptions,
              licensedModules: licensedModules,
              moduleCode);
        }

      default:
        // Without a licensed set, for example when the stored outcome is not valid, every other
        // code is false.
        return licensedModules == null
          ? false
          : IsModuleLicensedFast(
              owner,
              executionOptions,
              licensedModules,
              moduleCode);
    }
  }

  /// <summary>
  /// Plain set lookup; owner and options are not used. The set must not be null, which
  /// IsModuleLicensed checks before calling.
  /// </summary>
  private bool IsModuleLicensedFast(
    GlobalState owner,
    ExecutionOptions executionOptions,
    HashSet<string> licensedModules, string moduleCode)
    => licensedModules.Contains(moduleCode);

  /// <summary>
  /// Unlike the private overload, no special codes apply. The last-resort providers count only when
  /// their code is in the licensed set, and a missing or invalid outcome yields false.
  /// </summary>
  public bool IsModuleLicensed(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string moduleCode)
  {
    var licenseValidationResult = GetLastValidationResult(owner, executionOptions);

    if (licenseValidationResult == null || !licenseValidationResult.IsValid)
    {
      return false;
    }

    return licenseValidationResult.License.LicensedModuleCodes.Contains(moduleCode);
  }

  /// <summary>
  /// Posts the JSON bytes to the licence service and returns the deserialized answer. A null answer
  /// throws. A successful answer ends any running grace period. An HTTP error status is retried
  /// only when allowRetryOfTransientFailure is set, the status is 502, 503 or 504, attempts remain,
  /// and RetryAfterUtility agrees. Any other HTTP status is turned into a DraritixLicenceException
  /// at once. A failure without an HTTP status is retried until maximumAttempts, then thrown as
  /// itgenlic979.
  /// </summary>
  private TResponse PostPayloadToLicenseServer<TResponse>(
    GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, string url, byte[] requestBytes, bool allowRetryOfTransientFailure)
  {
    // Retry only the cloud answers that say nothing has been computed: 502
    // (gateway broke), 503 and 504 when the call is the one at start-up.
    const int MAXIMUM_ATTEMPTS = 3;
    // Six attempts when allowRetryOfTransientFailure is set, otherwise three. attempt counts from
    // 0, so a status-less failure is retried until attempt equals this limit, and one more try
    // follows the last retry.
    const int MAXIMUM_ATTEMPTS_ON_APPLICATION_START = 6;

    // Base for the Retry-After wait, scaled by attempt+1: 5000, 10000 and 15000 ms for attempts 0,
    // 1 and 2, and capped by the 30000 ms maximum passed along.
    const int RETRY_WAIT_BASE_MILLISECONDS = 5000;
    const int RETRY_WAIT_MAXIMUM_MILLISECONDS = 30000;

    int attempt = 0;
    int maximumAttempts =
      allowRetryOfTransientFailure
        ? MAXIMUM_ATTEMPTS_ON_APPLICATION_START
        : MAXIMUM_ATTEMPTS;

    // Summed over all sleeps and reported in whole seconds in the itgenlic979 hint.
    var totalRetryDurationMilliseconds = 0L;
    var retry = false;
    bool registered;

    do
    {
      // Reset on every attempt, so each failed attempt is recorded in ProcessSessionGalvoDor
      // exactly once.
      registered = false;

      try
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Prepare POST with {requestBytes.Length:N0} bytes of payload on '{url}'.",
          messageId: "itgenlic955",
          tags: LoggingTags.License,
          tag: requestBytes.Length
        );

        // A new request is built on every attempt from the same URL and bytes.
        var webRequest =
          HttpHelper.GetHttpPostRequest(
            owner,
            executionOptions,
            manager,
            url,
            "application/json",
            null,
            30000L,
            30000L,
            null,
            false,
            null,
            "POST",
            null,
            true,
            false,
            null,
            null,
            true,
            null,
            null);

        // Set after the helper call, so the content type and length describe exactly the UTF-8
        // bytes written below.
        webRequest.ContentType = "application/json; charset=utf-8";
        webRequest.ContentLength = requestBytes.Length;

        // The optional headers are sent only when the option has a value. The OS user passes
        // through ToHeaderSafeValue first.
        if (!string.IsNullOrEmpty(executionOptions.GuiAction))
        {
          webRequest.Headers["X-Draritix-Action"] = executionOptions.GuiAction;
        }

        if (!string.IsNullOrEmpty(executionOptions.GuiLanguage))
        {
          webRequest.Headers["X-Draritix-Language"] = executionOptions.GuiLanguage;
        }

        if (!string.IsNullOrEmpty(executionOptions.GuiModuleName))
        {
          webRequest.Headers["X-Draritix-Module-Name"] = executionOptions.GuiModuleName;
        }

        if (!string.IsNullOrEmpty(executionOptions.GuiModuleVersion))
        {
          webRequest.Headers["X-Draritix-Module-Version"] = executionOptions.GuiModuleVersion;
        }

        if (!string.IsNullOrEmpty(executionOptions.GuiOsUser))
        {
          webRequest.Headers["X-Draritix-Os-User"] =
            HttpHelper.ToHeaderSafeValue(executionOptions.GuiOsUser);
        }

        if (executionOptions.PartyUid.HasValue)
        {
          webRequest.Headers["X-Draritix-PartyUid"] =
            executionOptions.PartyUid.ToString();
        }

        webRequest.Headers["Sec-CH-UA-Platform"] =
          OsPlatformUtility.GetClientHintOSPlatformName(owner, executionOptions);

        webRequest.Headers["Sec-Ch-Ua"] =
          "CustomerServiceClientUtility";

        webRequest.Headers["Sec-Ch-Ua-Model"] =
          BaseSystemHelper.GetComputerSystemModel(owner, executionOptions);

        // Physical memory in whole gibibytes by integer division. For example, 17179869184 bytes
        // becomes 16, and anything below 1 GiB becomes 0.
        webRequest.Headers["Device-Memory"] =
          $"{BaseSystemHelper.GetPhysicalMemoryInBytes(owner, executionOptions) / 1024 / 1024 / 1024:N0}";

        // Disposing the stream completes the body before GetResponse is called.
        using (var dataStream = webRequest.GetRequestStream(owner, executionOptions))
        {
          dataStream.Write(requestBytes, 0, requestBytes.Length);
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Wait on response from license server (current attempt: {attempt:N0}).",
          messageId: "itgenlic956",
          tags: LoggingTags.License,
          tag: attempt
        );

        using (var webResponse = webRequest.GetResponse(owner, executionOptions))
        using (var responseDataStreamReader = new StreamReader(webResponse.GetResponseStream(owner, executionOptions)))
        {
          var responseDataString = responseDataStreamReader.ReadToEnd();

          // Records a successful exchange with request and response sizes. registered keeps the
          // catch from recording the same attempt again as a failure.
          ProcessSessionGalvoDor.Register(url, true, requestBytes.Length, responseDataString.Length);

          registered = true;

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Retrieve {responseDataString.Length:N0} characters from license server (current attempt: {attempt:N0}).",
            messageId: "itgenlic957",
            tags: LoggingTags.License
          );

          var response = JsonConvert.DeserializeObject<TResponse>(responseDataString, BasicJsonUtility.DefaultJsonSerializerSettings);

          // A body of literal JSON null deserializes to null and is refused here. This exception
          // is not a DraritixHttpException, so the catch rethrows it without any retry.
          if (response == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenlic921", "Could not validate license.");
          }

          // Any successful answer, even a rejection, proves the service is reachable and clears
          // the grace period.
          EndLicenseServiceGracePeriod(owner, executionOptions);

          return response;
        }
      }
      catch (Exception ex)
      {
        if (!registered)
        {
          ProcessSessionGalvoDor.Register(url, false, requestBytes.Length, null);
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"License Server query returned exception: {ex}",
          messageId: "itgenlic958",
          LoggingLevel.Warning,
          tags: LoggingTags.License
        );

        // Only DraritixHttpException is handled. Every other exception, including JSON errors and
        // itgenlic921, is rethrown unchanged by the final else.
        if (ex is DraritixHttpException httpException)
        {
          // Retry when the license service answered HTTP 502 (gateway broke),
          // 503 (gateway transient at start-up) or 504, as far as the
          // Retry-After handling allows.
          if (httpException.StatusCode.HasValue)
          {
            var httpStatusCode = (int)httpException.StatusCode.Value;

            var isTransientGatewayFailure =
              httpStatusCode == (int) HttpStatusCode.BadGateway
              || httpStatusCode == (int) HttpStatusCode.ServiceUnavailable
              || httpStatusCode == (int) HttpStatusCode.GatewayTimeout;

            // All four conditions must hold. RetryAfterUtility decides the actual wait from the
            // response payload, the scaled base and the 30000 ms cap.
            if (allowRetryOfTransientFailure
                && isTransientGatewayFailure
                && attempt < maximumAttempts
                && RetryAfterUtility.ShouldRetry(
                     owner,
                     executionOptions,
                     httpException.ResponsePayload,
                     allowRetryOn503: true,
                     retryWaitBaseMilliseconds: RETRY_WAIT_BASE_MILLISECONDS * (attempt + 1),
                     retryWaitMaximumMilliseconds: RETRY_WAIT_MAXIMUM_MILLISECONDS,
                     out var retryWaitMilliseconds))
            {
              retry = true;

              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"License server answered HTTP {httpStatusCode:N0} at start-up. Sleep {retryWaitMilliseconds:N0} ms before retrying (current attempt: {attempt:N0}).",
                messageId: "itgenlic977",
                LoggingLevel.Warning,
                amount: retryWaitMilliseconds,
                tags: LoggingTags.License,
                tag: attempt
              );

              ThreadBasicUtility.Sleep(
                owner,
                executionOptions,
                retryWaitMilliseconds,
                "itgenlic978",
                "retry license service request",
                null,
                null,
                attempt);

              totalRetryDurationMilliseconds += retryWaitMilliseconds;

              // In a do-while, continue jumps to the while (retry) test and skips the attempt++ at
              // the loop end, so the counter is raised here instead.
              attempt++;
              continue;
            }

            // Non-transient statuses end here, and so do transient ones once retries are exhausted
            // or refused. Each ends with a DraritixLicenceException built from the body.
            var responseDataString = httpException.ResponseBody ?? string.Empty;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Retrieved error message of {responseDataString.Length:N0} characters with HTTP status {httpStatusCode:N0} from license server (current attempt: {attempt:N0}).",
              messageId: "itgenlic959",
              tags: LoggingTags.License
            );

            try
            {
              if (!string.IsNullOrEmpty(responseDataString))
              {
                // Newer alternative format, such as:
                //
                // {
                //  "Error": {
                //    "Code": "AD.Draritix.AccountManagement.Api.Exceptions.CustomerNotFoundException",
                //    "Message": "Customer not found!",
                //    "Target": null,
                //    "Details": null,
                //    "InnerError": { }
                //  }
                // }

                var responseObjectAlt = JsonConvert.DeserializeObject<CustomerService.Models.ErrorsAlt.RootObject>(responseDataString, BasicJsonUtility.DefaultJsonSerializerSettings);

                // Any JSON object deserializes to a non-null RootObject, so the alternative format
                // is assumed whenever parsing succeeds. A missing Code or Message falls back to
                // itgenlic942 or "Unknown error.".
                if (responseObjectAlt != null)
                {
                  var customMessageCode =
                    responseObjectAlt.Error?.Code;

                  if (string.IsNullOrEmpty(customMessageCode))
                  {
                    customMessageCode =
                      "itgenlic942";
                  }

                  var customMessageText =
                    responseObjectAlt.Error?.Message;

                  if (string.IsNullOrEmpty(customMessageText))
                  {
                    customMessageText =
                      "Unknown error.";
                  }

                  throw new DraritixLicenceException(owner, executionOptions, customMessageCode, customMessageText);
                }
                else
                {
                  // Reached when the body is literal JSON null. The raw body, cut to 1024
                  // characters, is attached under draritix-ils-answer.
                  var ex2 = new DraritixLicenceException(owner, executionOptions, "itgenlic934", responseDataString, null, null, ex, null);
                  ex2.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ils-answer", responseDataString.CutOutWithEllipsis(1024));
                  throw ex2;
                }
              }
              else
              {
                // An HTTP error with an empty body gets itgenlic952 and a translated explanation.
                throw new DraritixLicenceException(owner, executionOptions, "itgenlic952", TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_lic952_msg", "An error occurred on the Draritix Licence Service, but the error message text was missing."), null, null, ex, null);
              }
            }
            catch (Exception ex2) when (ex2 is not ValidationException)
            {
              // The filter lets a ValidationException leave unchanged. Any other exception raised
              // above, a parse error or one of the exceptions thrown there, is logged and replaced
              // below.
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Exception when deserializing JSON on license server error response: {ex2}.",
                messageId: "itgenlic935",
                LoggingLevel.Warning,
                tags: LoggingTags.License);

              // A body that is not JSON ends here as well. Text containing "503 Service
              // Unavailable" selects the translated itgenlic951 message; anything else becomes
              // itgenlic928 with the raw body attached.
              if (responseDataString.Contains("503 Service Unavailable"))
              {
                throw new DraritixLicenceException(
                  owner,
                  executionOptions,
                  "itgenlic951",
                  TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic951_user_message"),
                  TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic951_hint"),
                  null,
                  ex,
                  null);
              }
              else
              {
                var ex3 = new DraritixLicenceException(owner, executionOptions, "itgenlic928", responseDataString, null, null, ex, null);
                ex3.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ils-answer", responseDataString.CutOutWithEllipsis(1024));
                throw ex3;
              }
            }
          }
          else if (attempt < maximumAttempts)
          {
            // Reached for a DraritixHttpException without a status code. It is retried up to
            // maximumAttempts, whatever allowRetryOfTransientFailure says.
            retry = true;

            // Linear backoff: 5000 ms after attempt 0, 10000 after attempt 1, and so on. With a
            // limit of 3 the waits total 30 seconds before the final try.
            var sleepMilliseconds = 5 * (attempt + 1) * 1000;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Sleep {sleepMilliseconds:N0} ms before retrying the query on the license server (current attempt: {attempt:N0}).",
              messageId: "itgenlic954",
              amount: sleepMilliseconds,
              tags: LoggingTags.License);

            ThreadBasicUtility.Sleep(
              owner, executionOptions, sleepMilliseconds, "itgenlic933", "retry license service request", null, null, attempt);

            totalRetryDurationMilliseconds += sleepMilliseconds;
          }
          else
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Reached maximum number {attempt:N0} after retries for query on the license server.",
              messageId: "itgenlic953",
              tags: LoggingTags.License,
              tag: attempt);

            // attempt is still the index of the last try, so the number of tries is one more. With
            // a limit of 3 the message reports 4 attempts.
            var maximumNumberOfAttempts = attempt + 1;

            var exNew =
              new DraritixLicenceException(
                owner,
                executionOptions,
                "itgenlic979",
                TranslationsUtility
                  .GetTranslationOfKeyWithDefault(
                    owner,
                    executionOptions,
                    "fenladex_lic979_msg_par2",
                    "The Draritix Licence Service on '{0}' did not answer any of the {1} attempts to validate the license key.")
                  .FormatSafe(url, $"{maximumNumberOfAttempts:N0}"),
                TranslationsUtility
                  .GetTranslationOfKeyWithDefault(
                    owner,
                    executionOptions,
                    "fenladex_lic979_hint_par1",
                    "The license key itself was neither accepted nor rejected, since the Draritix Licence Service could not be reached at all during {0} seconds of retries. Check the network connection, the name resolution and whether the Draritix Licence Service is available, and then retry.")
                  .FormatSafe($"{(totalRetryDurationMilliseconds / 1000):N0}"),
                null,
                ex,
                url);

            // URL, attempt count and total wait are attached as data, so they survive even if the
            // translated message changes.
            exNew.Data.AddOrKeepUntyped(
              owner,
              executionOptions,
              "draritix-ils-url",
              url);

            exNew.Data.AddOrKeepUntyped(
              owner,
              executionOptions,
              "draritix-ils-attempts",
              maximumNumberOfAttempts);

            exNew.Data.AddOrKeepUntyped(
              owner,
              executionOptions,
              "draritix-ils-retry-duration-ms",
              totalRetryDurationMilliseconds);

            throw exNew;
          }
        }
        else
        {
          throw;
        }
      }

      // Reached only after a status-less retry; the transient path raises the counter itself
      // before its continue.
      attempt++;
    }
    while (retry);

    throw new DraritixSystemException(
      owner,
      executionOptions,
      "itgenlic932",
      "Unexpected result.");
  }

  public string GetLicenseSystemLabel(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    return "Draritix";
  }

  /// <summary>
  /// Looks for a license key in the standard format anywhere in the text.
  /// </summary>
  /// <returns>The license key when exactly one distinct key is found, otherwise null.</returns>
  private static string ExtractLicenseKeyByLooking(string text)
  {
    // Null or empty text holds no key.
    if (string.IsNullOrEmpty(text))
    {
      return null;
    }

    string foundLicenseKey = null;

    // Each match is a candidate. Line breaks inside it are removed, and if the helper returns null
    // the raw match is kept. The same key repeated, such as a key quoted twice, is accepted; two
    // different keys return null, and the caller then raises its format error.
    foreach (Match match in LicenseKeyPatterns.LicenseKeyRegex.Matches(text))
    {
      var candidate = StringifyFormat.ReplaceLineEndings(match.Value, string.Empty) ?? match.Value;

      if (foundLicenseKey == null)
      {
        foundLicenseKey = candidate;
      }
      else if (!string.Equals(foundLicenseKey, candidate, StringComparison.Ordinal))
      {
        return null;
      }
    }

    return foundLicenseKey;
  }

  /// <summary>
  /// Extracts the license key from arbitrary text.
  /// </summary>
  /// <returns>The license key without surrounding markers and whitespace.</returns>
  /// <exception cref="ValidationException"></exception>
  public string ExtractLicenseKeyFromText(
    GlobalState owner, ExecutionOptions executionOptions, string textWithLicenseKey)
  {
    var licenseKey =
      textWithLicenseKey.TrimAllWhitespaces();

    // Cleaning runs only on non-blank text. Blank text goes straight to the itgenlic910 error
    // below.
    if (!string.IsNullOrWhiteSpace(licenseKey))
    {
      licenseKey =
        licenseKey.TrimPrefix("BEGIN LICENSE KEY", true, false, StringComparison.Ordinal);

      licenseKey =
        licenseKey.TrimSuffix("END LICENSE KEY", true, true, StringComparison.Ordinal);

      licenseKey =
        licenseKey.TrimAllWhitespaces();

      licenseKey =
        licenseKey.Trim(CHARACTERS_TO_BE_TRIMMED_FROM_LICENSE_KEY_AT_START_AND_END);

      licenseKey =
        licenseKey.TrimAllWhitespaces();

      // Line breaks left inside the key, such as those from a wrapped paste, are removed last.
      licenseKey =
        StringifyFormat.ReplaceLineEndings(licenseKey, string.Empty);
    }

    // The getters at the end of the class fix both limits, at 25 and 29.
    var minimumKeyLength = GetLicenseKeyMinimumLength(owner, executionOptions);
    var maximumKeyLength = GetLicenseKeyMaximumLength(owner, executionOptions);

    if (string.IsNullOrWhiteSpace(licenseKey))
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenlic910",
        TranslationsManual.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sql_did777_user_message"),
        TranslationsManual.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sql_did777_hint_par1")
        .FormatSafe(minimumKeyLength));
    }

    // A key that is too short is compared against other known shapes to give a more specific
    // error. Each matching check throws, and the generic itgenlic927 follows when none applies.
    if (licenseKey.Length < minimumKeyLength)
    {
      // Letter L followed only by digits, 4 to 10 characters in total, such as "L1234".
      if (licenseKey.Length >= 4
          && licenseKey.Length <= 10
          && licenseKey.StartsWith("L")
          && licenseKey.Substring(1).All(char.IsNumber))
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenlic924",
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did828_user_message_par1")
          .FormatSafe(licenseKey.CutOutWithEllipsis(128)),
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did828a_hint")
          + " " +
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did828b_hint")
            .FormatSafe(minimumKeyLength)
          + " " +
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did828c_hint")
          + " " +
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did828d_hint"));
      }

      // An 18-digit number starting with 13, checked with decimal, which holds every 18-digit
      // value exactly. For example, 13 followed by sixteen digits falls inside the range.
      if (licenseKey.Length == 18
          && licenseKey.StartsWith("13")
          && decimal.TryParse(licenseKey, out var asNumber)
          && asNumber >= 130000000000000000
          && asNumber < 140000000000000000)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenlic925",
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did829_user_message_par1")
          .FormatSafe(licenseKey.CutOutWithEllipsis(128)),
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did829a_hint")
          + " " +
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did829b_hint")
            .FormatSafe(minimumKeyLength)
          + " " +
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did829c_hint")
          + " " +
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did829d_hint"));
      }

      if (licenseKey.Length == 39
            && licenseKey.Count(d => d == '-') == 7
            && licenseKey[4] == '-'
            && licenseKey[9] == '-'
            && licenseKey[14] == '-'
            && licenseKey[19] == '-'
            && licenseKey[24] == '-'
            && licenseKey[29] == '-'
            && licenseKey[34] == '-')
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenlic926",
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did830_user_message_par1")
          .FormatSafe(
            licenseKey.CutOutWithEllipsis(128)),
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did830a_hint")
          + " " +
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did830b_hint")
            .FormatSafe(minimumKeyLength)
          + " " +
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did830c_hint")
          + " " +
          TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_did830d_hint"));
      }

      // The generic short-key error quotes the key cut to 128 characters and puts the minimum
      // length in the hint.
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenlic927",
        TranslationsManual.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sql_did365_user_message_par1")
        .FormatSafe(
          licenseKey.CutOutWithEllipsis(128)),
        TranslationsManual.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sql_did365b_hint")
        .FormatSafe(minimumKeyLength)
        + " "
        + TranslationsManual.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_did365c_hint")
        + " "
        + TranslationsManual.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_did365d_hint"));
    }

    // Keys of 25 to 29 characters pass without any shape check and are returned as they are; a
    // 27-character key, for example, reaches the service unchanged.
    if (licenseKey.Length > maximumKeyLength)
    {
      var isPossibleDraritixKey =
        IsPossibleDraritixLicenseKey(owner, executionOptions, licenseKey);

      if (!isPossibleDraritixKey)
      {
        // Unexpected commentary or text added to license key.
        // Look for the pattern, for example when it is actually a complete XML message text.
        var possibleLicenseKey =
          ExtractLicenseKeyByLooking(textWithLicenseKey);

        if (possibleLicenseKey != null)
        {
          return possibleLicenseKey;
        }
      }

      var ex = isPossibleDraritixKey
        ? new ValidationException(
            owner,
            executionOptions,
            "itgenlic961",
            TranslationsManual.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_lic961_msg"),
            TranslationsManual.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_lic961_hint_par1")
            .FormatSafe(maximumKeyLength))
        : new ValidationException(
            owner,
            executionOptions,
            "itgenlic911",
            TranslationsManual.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_license_use_new_format_user_message_par1")
            .FormatSafe(licenseKey.CutOutWithEllipsis(128)),
            TranslationsManual.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_license_use_new_format_par1")
            .FormatSafe(maximumKeyLength));

      // Only the length is attached, not the text.
      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-ils-license-key-length",
        licenseKey.Length);

      throw ex;
    }

    return licenseKey;
  }

  /// <summary>
  /// Outcome of the most recent license validation.
  /// </summary>
  private LicenseValidationResult _licenseValidationResult = null;

  /// <summary>
  /// Counts stores. It is used only in the trace message.
  /// </summary>
  private long _licenseValidationResultStored = 0;

  /// <summary>
  /// Last <see cref="LicenseValidationResult"/> that was successfully determined,
  /// even when the newest validation attempt could not complete because the
  /// Draritix Licence Service was unreachable.
  /// </summary>
  private LicenseValidationResult _lastSuccessfulLicenseValidationResult = null;

  /// <summary>
  /// End of the grace period while the license service is unreachable.
  /// </summary>
  private DateTime? _licenseServerGracePeriodEndUtc = null;

  /// <summary>
  /// Moment since which the license service is unreachable.
  /// </summary>
  private DateTime? _licenseServerUnreachableSinceUtc = null;

  /// <summary>
  /// Guards the last successful outcome and the grace period.
  /// </summary>
  private readonly object _licenseValidationResultReadWriteLock = new();

  /// <summary>
  /// Null when no monitor runs. It is set and cleared only under _prolongationLock, and read
  /// outside the lock for the fast checks.
  /// </summary>
  private Task _prolongationTask = null;
  private CancellationTokenSource _prolongationCancellationTokenSource = null;
  private readonly object _prolongationLock = new();

  /// <summary>
  /// Returns the field without locking. The result is null before the first outcome is stored.
  /// </summary>
  public LicenseValidationResult GetLastValidationResult(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    return _licenseValidationResult;
  }

  /// <summary>
  /// Overwrites the current outcome. A valid outcome also becomes the last successful one that the
  /// monitor prolongs, while a failure leaves that untouched. Any non-null outcome makes sure the
  /// monitor runs; only null stops it.
  /// </summary>
  private void StoreValidationResult(
    GlobalState owner, ExecutionOptions executionOptions, LicenseValidationResult freshLicenseValidationResult)
  {
    Interlocked.Increment(ref _licenseValidationResultStored);

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Memorize license validation outcome #{_licenseValidationResultStored:N0}.",
      messageId: "itgenlic949",
      tags: LoggingTags.License,
      tag: _licenseValidationResultStored);

    // Written without the lock, unlike the last-successful field below.
    _licenseValidationResult = freshLicenseValidationResult;

    if (freshLicenseValidationResult is { IsValid: true })
    {
      lock (_licenseValidationResultReadWriteLock)
      {
        _lastSuccessfulLicenseValidationResult = freshLicenseValidationResult;
      }
    }

    if (freshLicenseValidationResult != null)
    {
      StartProlongationLoop(owner, executionOptions);
      return;
    }

    StopProlongationLoop(owner, executionOptions);
  }

  /// <summary>
  /// Whether a grace period for an unreachable license service is running.
  /// </summary>
  internal bool IsLicenseServiceGracePeriodActive(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The end is exclusive: at exactly the end time the period counts as over.
    lock (_licenseValidationResultReadWriteLock)
    {
      return _licenseServerGracePeriodEndUtc.HasValue
        && DateTime.UtcNow < _licenseServerGracePeriodEndUtc.Value;
    }
  }

  /// <summary>
  /// End of the most recent explicit unreachability of the Draritix Licence Service.
  /// </summary>
  private void EndLicenseServiceGracePeriod(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    lock (_licenseValidationResultReadWriteLock)
    {
      // Both fields are cleared together, so the next outage starts a fresh grace period.
      if (_licenseServerGracePeriodEndUtc.HasValue)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"License service is reachable again; ending the grace period which would have run till {_licenseServerGracePeriodEndUtc:yyyy-MM-dd HH:mm:ss} (UTC).",
          messageId: "itgenlic974",
          tags: LoggingTags.License);

        _licenseServerGracePeriodEndUtc = null;
        _licenseServerUnreachableSinceUtc = null;
      }
    }
  }

  /// <summary>
  /// Keeps the last valid outcome in force for a limited time while the
  /// license service is unreachable.
  /// </summary>
  private LicenseValidationResult ApplyGracePeriodOnLicenseServerUnavailability(
    GlobalState owner,
    ExecutionOptions executionOptions,
    LicenseValidationResult newLicenseValidationResult)
  {
    // This is the stored outcome, not _lastSuccessfulLicenseValidationResult. During the grace
    // period it stays the valid outcome, because this method does not store the failure then.
    var lastSuccessfulLicenseValidationResult =
      GetLastValidationResult(owner, executionOptions);

    // When the license service was reachable, a rejection is an answer and no grace period applies.

    if (!newLicenseValidationResult.IsLicenseServiceUnavailable
        || lastSuccessfulLicenseValidationResult == null
        || !lastSuccessfulLicenseValidationResult.IsValid)
    {
      // Stores the failure, which makes GetIsLicenseValid false at once.
      StoreValidationResult(owner, executionOptions, newLicenseValidationResult);

      return newLicenseValidationResult;
    }

    var now = DateTime.UtcNow;

    lock (_licenseValidationResultReadWriteLock)
    {
      // The first outage sets both start and end, and later outages keep them, so the period
      // counts from the first failure. If the first failure is at T, the end is T + 14400 s, and a
      // failure at T + 14000 s keeps the license for 400 s more.
      if (!_licenseServerGracePeriodEndUtc.HasValue)
      {
        _licenseServerUnreachableSinceUtc = now;
        _licenseServerGracePeriodEndUtc = now.AddSeconds(LICENSE_SERVER_OUTAGE_GRACE_PERIOD_SECONDS);

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"License service could not be reached. Keeping the license in force till " +
          $"{_licenseServerGracePeriodEndUtc:yyyy-MM-dd HH:mm:ss} (UTC) as a one-off grace period of " +
          $"{LICENSE_SERVER_OUTAGE_GRACE_PERIOD_SECONDS:N0} seconds.",
          messageId: "itgenlic971",
          LoggingLevel.Warning,
          amount: LICENSE_SERVER_OUTAGE_GRACE_PERIOD_SECONDS * 1000,
          tags: LoggingTags.License);
      }

      // Inside the period the valid outcome is returned and not stored, so the stored outcome
      // remains the valid one.
      if (now < _licenseServerGracePeriodEndUtc.Value)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"License service unreachable since {_licenseServerUnreachableSinceUtc:yyyy-MM-dd HH:mm:ss} (UTC). " +
          $"Keeping the license in force for another {(_licenseServerGracePeriodEndUtc.Value - now).TotalSeconds:N0} seconds.",
          messageId: "itgenlic972",
          amount: (_licenseServerGracePeriodEndUtc.Value - now).TotalMilliseconds,
          tags: LoggingTags.License);

        return lastSuccessfulLicenseValidationResult;
      }

      // After the end the fields are not cleared, so every later failure reaches this branch until
      // a successful post calls EndLicenseServiceGracePeriod.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"License service has been unreachable since {_licenseServerUnreachableSinceUtc:yyyy-MM-dd HH:mm:ss} (UTC) " +
        $"and the grace period ended at {_licenseServerGracePeriodEndUtc:yyyy-MM-dd HH:mm:ss} (UTC). " +
        $"The license is no longer considered valid.",
        messageId: "itgenlic973",
        LoggingLevel.Warning,
        tags: LoggingTags.License);
    }

    StoreValidationResult(owner, executionOptions, newLicenseValidationResult);

    return newLicenseValidationResult;
  }

  /// <summary>
  /// Ensures the prolongation of any license validation outcome is exercised
  /// continually and in isolation from the process calling validation.
  /// </summary>
  private void StartProlongationLoop(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    // Unlocked check first. The check repeats under the lock, so two callers cannot start two
    // monitors.
    if (_prolongationTask != null)
    {
      return;
    }

    lock (_prolongationLock)
    {
      if (_prolongationTask != null)
      {
        return;
      }

      // Token source and task are created together, so StopProlongationLoop cancels exactly this
      // monitor.
      _prolongationCancellationTokenSource = new CancellationTokenSource();

      var cancellationToken = _prolongationCancellationTokenSource.Token;

      // The prolongation monitor must outlive the scope that happens to invoke this first validation;
      // detach so the task is not bound to, and latched by, that request's session.
      using (SessionScope.Detach())
      {
        // LongRunning asks the default scheduler for a dedicated thread instead of a pool thread.
        // The token given here only stops a task that has not started yet.
        _prolongationTask = Task.Factory.StartNew(
          () => ProlongateActiveLicenseMonitor(cancellationToken),
          cancellationToken,
          TaskCreationOptions.LongRunning,
          TaskScheduler.Default);
      }
    }
  }

  /// <summary>
  /// Stops the periodic license server validation; the last outcome is retained.
  /// </summary>
  private void StopProlongationLoop(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Same unlocked fast check as in StartProlongationLoop, repeated under the lock.
    if (_prolongationTask == null)
    {
      return;
    }

    lock (_prolongationLock)
    {
      if (_prolongationTask != null)
      {
        var previousCancellationTokenSource = _prolongationCancellationTokenSource;
        var previousTask = _prolongationTask;

        // Cancelled first, then both fields are cleared. A following StartProlongationLoop creates
        // a new monitor while the old one winds down.
        previousCancellationTokenSource?.Cancel();

        _prolongationCancellationTokenSource = null;
        _prolongationTask = null;

        if (previousCancellationTokenSource != null)
        {
          // The token source is disposed only after the old task has completed, so the monitor is
          // never left holding a disposed token.
          if (previousTask != null
              && !previousTask.IsCompleted)
          {
            _ = previousTask.ContinueWith(
              _ =>
              {
                previousCancellationTokenSource.Dispose();
              },
              TaskScheduler.Default);
          }
          else
          {
            previousCancellationTokenSource.Dispose();
          }
        }
      }
    }
  }

  public LicenseInfo GetLicenseInfo(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetLastValidationResult(owner, executionOptions)?.License;
  }

  public DateTime? FirstLicenseValidationStartUtc { get; private set; }

  public DateTime? FirstLicenseValidationEndUtc { get; private set; }

  public DateTime? LastLicenseValidationStartUtc { get; private set; }

  public DateTime? LastLicenseValidationEndUtc { get; private set; }

  public int NumberOfLicenseValidations { get; private set; }

  /// <summary>
  /// Adds the validation count and the last start time to the exception data under the
  /// draritix-ils-validation-count and draritix-ils-last-validation-utc keys.
  /// </summary>
  public void AddLicensePropertiesToException(
    GlobalState owner, ExecutionOptions executionOptions, Exception ex)
  {
    ex.Data.AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-ils-validation-count",
      NumberOfLicenseValidations);

    ex.Data.AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-ils-last-validation-utc",
      LastLicenseValidationStartUtc);
  }

  /// <summary>
  /// Stops only the monitor; the stored outcomes remain.
  /// </summary>
  public void Cleanup(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    StopProlongationLoop(owner, executionOptions);
  }

  /// <summary>
  /// Runs until cancelled, with its own GlobalState and default options. Each round waits, then
  /// prolongs the last successful outcome. Unavailability goes through the grace logic and any
  /// other result is stored. Exceptions are only traced, so one failed round does not end the loop.
  /// </summary>
  private async Task ProlongateActiveLicenseMonitor(CancellationToken cancellationToken)
  {
    var owner = GlobalState.ForAuto(
      nameof(DraritixLicenceSystem),
      nameof(ProlongateActiveLicenseMonitor));

    var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(
      owner,
      null,
      null,
      false,
      nameof(ProlongateActiveLicenseMonitor));

    // Putting the token into the options lets every call made with these options see the
    // cancellation.
    executionOptions.CancellationToken = cancellationToken;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "Start monitoring of license prolongation.",
      messageId: "itgenlic939",
      tags: LoggingTags.License);

    while (!cancellationToken.IsCancellationRequested)
    {
      // Validate (and prolongate) more often while the license service is presently unreachable;
      // that way the last successful outcome is re-established again as soon as the
      // service is reachable again.
      var isLicenseServiceUnreachable = IsLicenseServiceGracePeriodActive(owner, executionOptions);
      // 300 seconds while a grace period runs, else 3600. A service that comes back during an
      // outage is noticed within about five minutes, and the successful post ends the grace
      // period.
      var seconds = isLicenseServiceUnreachable ? 300 : 3600;

      // The wait comes before the first prolongation, so the first round happens one interval
      // after the monitor starts.
      await ThreadBasicUtility.Delay(
        owner,
        executionOptions,
        seconds * 1000,
        cancellationToken,
        "itgenlic940", "prolongate license monitoring",
        null, null, 0,
        LoggingTags.License).ConfigureAwait(false);

      try
      {
        // Reads the last valid outcome, not the current one. Prolongation thus goes on during and
        // after failures, using the last key pair that worked.
        var validationResult = _lastSuccessfulLicenseValidationResult;

        if (validationResult is { IsValid: true }
            && !string.IsNullOrEmpty(validationResult.LicenseKey)
            && !string.IsNullOrEmpty(validationResult.ProlongationKey))
        {
          var licenseKey = validationResult.LicenseKey;
          var prolongationKey = validationResult.ProlongationKey;
          var licenseKeyFileOrigin = validationResult.LicenseKeyFileOrigin;
          var prolongationKeyFileOrigin = validationResult.ProlongationKeyFileOrigin;

          if (string.IsNullOrEmpty(licenseKey))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenlic936", "No license key.");
          }

          if (string.IsNullOrEmpty(prolongationKey))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenlic937", "No prolongation key.");
          }

          var prolongationResult =
            Prolongate(
              owner,
              executionOptions,
              licenseKey,
              prolongationKey,
              manager: null,
              forceValidation: false,
              licenseKeyFileOrigin: licenseKeyFileOrigin,
              prolongationKeyFileOrigin: prolongationKeyFileOrigin);

          // On an outage, a valid stored outcome is kept while the grace period lasts; otherwise
          // the failure is stored.
          if (prolongationResult.IsLicenseServiceUnavailable)
          {
            ApplyGracePeriodOnLicenseServerUnavailability(owner, executionOptions, prolongationResult);
            continue;
          }

          // A rejection or a fresh success is stored. A success also replaces the last successful
          // outcome, including its new prolongation key.
          StoreValidationResult(owner, executionOptions, prolongationResult);

          continue;
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "No successfully validated license available to prolongate.",
          messageId: "itgenlic975",
          tags: LoggingTags.License);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Error in handling license prolongation. Exception: {ex}",
          messageId: "itgenlic941",
          LoggingLevel.Warning,
          tags: LoggingTags.License);
      }
    }
  }

  public int GetLicenseKeyMinimumLength(
    GlobalState owner,
    ExecutionOptions executionOptions)
    => LICENSE_KEY_LENGTH_MIN_STANDARD_FORMAT;

  public int GetLicenseKeyMaximumLength(
    GlobalState owner,
    ExecutionOptions executionOptions)
    => LICENSE_KEY_LENGTH_MAX_STANDARD_FORMAT;

  /// <summary>
  /// Whether the text has the shape of a license key in the standard format.
  /// </summary>
  public static bool IsPossibleDraritixLicenseKey(GlobalState owner, ExecutionOptions executionOptions, [NotNullWhen(true)] string licenseKey)
  {
    if (string.IsNullOrEmpty(licenseKey))
    {
      return false;
    }

    // At 25 characters the key is accepted when it holds no dash, whatever its other characters
    // are.
    if (licenseKey.Length == LICENSE_KEY_LENGTH_MIN_STANDARD_FORMAT)
    {
      return !licenseKey.Contains('-');
    }
    else if (licenseKey.Length != LICENSE_KEY_LENGTH_MAX_STANDARD_FORMAT)
    {
      // Any length other than 25 or 29 is rejected.
      return false;
    }

    // Format with dashes.

    if (licenseKey.Count(d => d == '-') != 4)
    {
      return false;
    }

    // Checks indices 5, 11, 17 and 23. With exactly four dashes counted above, those are the only
    // dashes, which gives five blocks of five.
    for (var idx = 5; idx < LICENSE_KEY_LENGTH_MAX_STANDARD_FORMAT; idx += 6)
    {
      if (licenseKey[idx] != '-')
      {
        return false;
      }
    }

    return true;
  }

  /// <summary>
  /// Reads a key forced through DRARITIX_LICX_KEY. A null or empty value is returned as is.
  /// Anything else is cleaned and validated by ExtractLicenseKeyFromText, which may throw
  /// ValidationException.
  /// </summary>
  public string GetForcedLicenseKey(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    var rawEnvironmentVariable =
      BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(
        owner,
        executionOptions,
        "DRARITIX_LICX_KEY");

    if (string.IsNullOrEmpty(rawEnvironmentVariable))
    {
      return rawEnvironmentVariable;
    }

    // Registered first, before any step below handles the value.
    SecurityUtility.RegisterSecretValue(
      rawEnvironmentVariable
        .Trim());

    // This step only warns; the extraction below still decides whether the value is accepted.
    LicenceKeyShapes.WarnWhenKeyDoesNotFitSystem(
      owner,
      executionOptions,
      rawEnvironmentVariable);

    return ExtractLicenseKeyFromText(
      owner,
      executionOptions,
      rawEnvironmentVariable);
  }

  public string GetTypeName(
    GlobalState owner,
    ExecutionOptions executionOptions)
    => "Draritix Licence Service";

  private static class LicenseKeyPatterns
  {
    /// <summary>
    /// Lets a key that was wrapped over lines still match. The callers remove the breaks again.
    /// </summary>
    private const string OptionalLineBreak = "(?:\\r\\n|\\r|\\n)?";
    /// <summary>
    /// Five characters of A–Z or 0–9, with an optional line break before each of the last four.
    /// </summary>
    private const string Block = "[A-Z0-9](?:" + OptionalLineBreak + "[A-Z0-9]){4}";

    /// <summary>
    /// Five blocks joined by dashes, each dash optionally with a line break on either side. The
    /// lookarounds stop a match inside a longer token of letters, digits or dashes: text with a
    /// sixth block yields no match at all. Lowercase letters never form a key, but they do block a
    /// match through the lookarounds.
    /// </summary>
    public static readonly Regex LicenseKeyRegex =
      new Regex(
        "(?<![A-Za-z0-9-])" + Block + "(?:" + OptionalLineBreak + "-" + OptionalLineBreak + Block + "){4}(?![A-Za-z0-9-])",
        RegexOptions.CultureInvariant);
  }
}

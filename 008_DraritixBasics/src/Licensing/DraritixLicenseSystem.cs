/*
 * Validates license keys against a remote license server, memorizes the latest outcome and answers
 * licensing queries such as presence, validity, licensed modules and allowed providers from that
 * memorized result. Validate normalizes the key and posts a JSON request through
 * DoGetHttpWebRequestAndRetrieveAnswer, which retries with timed pauses.
 * ExtractLicenseValidationResult maps the answer, and HandleSubmittedLicenseValidationResult
 * stores it. Storing a non-null result starts, if not yet running, one background loop that
 * re-validates the last valid license through DoValidateLicenseKey and stores what comes back.
 * When the server is unreachable after a valid result, HandleUnreachableLicenseServer keeps that
 * result in force for a grace period anchored at the first failure, and any parsed server answer
 * ends it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Basics.Licensing;

/// <summary>
/// Home for the Draritix license.
/// </summary>
public class DraritixLicenseSystem : ILicenseSystem
{
    /// <summary>
    /// Gets capped back-off sleep (in milliseconds) between license validation attempts.
    /// </summary>
    private const int BackOffSleepMs = 1250;

    /// <summary>
    /// Grace period (in seconds) during which an apparently valid license is kept in force
    /// when the Draritix License Service cannot be reached. Anchored to the very first time
    /// the license server was unreachable since the last successful validation. The grace period
    /// must be completely elapsed before the license is compromised.
    /// </summary>
    private const int LicenseServerUnreachableGracePeriodSeconds = 86400;

    /// <summary>
    /// Minimum length of Draritix license keys.
    /// </summary>
    private const int LICENSE_KEY_MIN_LENGTH = 25;

    /// <summary>
    /// Maximum length of Draritix license keys.
    /// </summary>
    private const int LICENSE_KEY_MAX_LENGTH = 29;

    /// <summary>
    /// Environment variable for Draritix development, acceptance and production.
    /// </summary>
    private const string DraritixEnvironmentName = "DRARITIX_LS_ENVIRONMENT";
    /// <summary>
    /// Name of the environment variable whose value GetForcedLicenseKey hands back unchanged.
    /// Unlike the environment-name variable, this value is neither lower-cased nor interpreted
    /// here.
    /// </summary>
    private const string DraritixLicxVariableName = "DRARITIX_LICX_KEY";

    /// <summary>
    /// Guards the lazy, once-only choice of the license server URL in GetLicenseServerUrl, so two
    /// first callers cannot both resolve the environment and write the field.
    /// </summary>
    private object somethingGlobalLock = new object();

    /// <summary>
    /// Guards the logged flag below, so the message naming the chosen server URL is written at most
    /// once per instance.
    /// </summary>
    private object _tramtaraNewLicenseServerBeenLoggedLock = new object();

    /// <summary>
    /// Guards the grace-period start and end timestamps and the last valid result. These are
    /// written from the request path and from the background prolongation loop, which can run at
    /// the same time.
    /// </summary>
    private readonly object somethingGlobalLock2 = new object();

    /// <summary>
    /// Guards creation and teardown of the prolongation task and its cancellation token source, so
    /// that at most one monitor loop runs per instance at any moment.
    /// </summary>
    private readonly object somethingGlobalLock3 = new object();

    /// <summary>
    /// Indicates if the use of the new license server has been logged.
    /// </summary>
    private bool _hasTramtaraNewLicenseServerBeenLogged;

    /// <summary>
    /// URL of the development LICX license server.
    /// </summary>
    public const string LICENSE_SERVER_URL_DEV = "https://dcloud.draritix.example:44354";

    /// <summary>
    /// URL of the acceptance LICX license server.
    /// </summary>
    public const string LICENSE_SERVER_URL_ACCEPTANCE = "https://alicense.draritix.example";

    /// <summary>
    /// URL of the test LICX license server.
    /// </summary>
    public const string LICENSE_SERVER_URL_TEST = "https://tlicense.draritix.example";

    /// <summary>
    /// URL of the LICX license server.
    /// </summary>
    public const string LICENSE_SERVER_URL_PRODUCTION = "https://license.draritix.example";

    /// <summary>
    /// Server base URL resolved from the environment on the first GetLicenseServerUrl call. It
    /// stays null until then, and after that the code here never assigns it again.
    /// </summary>
    private string _licenseServerUrl;

    /// <summary>
    /// Counts Validate calls that were answered from the memorized result without contacting the
    /// server. These hits are counted whether the reused result was valid or a failure.
    /// </summary>
    private long _numberOfPreviousLicenseValidationErrorResultsRetrieved;
    /// <summary>
    /// Counts Validate calls that went past the cache and contacted the server. Its current value
    /// numbers the attempts in the trace messages, for example "try #3".
    /// </summary>
    private long _numberOfLicenseValidations;
    /// <summary>
    /// Counts failed Validate calls, both failures of the server call itself and errors around it
    /// such as a malformed key. Each such failure is followed by a BackOffSleepMs pause.
    /// </summary>
    private long _numberOfLicenseValidationErrors;
    /// <summary>
    /// Counts background re-validations run by DoValidateLicenseKey. Its value numbers the
    /// prolongation trace messages.
    /// </summary>
    private long _numberOfProlongations;
    /// <summary>
    /// Counts failed background re-validations. Each one is followed by the same fixed back-off
    /// pause as Validate uses.
    /// </summary>
    private long _numberOfProlongationErrors;
    /// <summary>
    /// Latest memorized outcome, returned by GetLastValidationResult and consulted by every
    /// licensing query. It is assigned only in HandleSubmittedLicenseValidationResult, and it can
    /// hold a failure as well as a success.
    /// </summary>
    private LicenseValidationResult _lastLicenseValidationResult;
    /// <summary>
    /// Counts calls to HandleSubmittedLicenseValidationResult. Its value numbers the memorize trace
    /// messages.
    /// </summary>
    private long _numberOfLicenseValidationResultsMemorized;
    /// <summary>
    /// Most recent valid result, set only when a valid result is stored and not cleared by later
    /// failures. The prolongation loop re-validates its license key and prolongation key, so
    /// prolongation keeps retrying the last good key even after a rejection.
    /// </summary>
    private LicenseValidationResult _lastValidationResultSuccessToEnableLicenseGracePeriodWhenServerUnreachable;
    /// <summary>
    /// End of the running grace period, or null when none has started since the server last
    /// answered. After expiry it stays set until the server answers again, and its non-null value
    /// stops a second period from being started.
    /// </summary>
    private DateTime? _lastLicenseValidationResultSuccessWhenServerUnreachableUntilUtc;
    /// <summary>
    /// Time of the first server failure that started the current grace period. It is used only in
    /// trace messages and is cleared together with the end time.
    /// </summary>
    private DateTime? _lastLicenseValidationResultSuccessWhenServerUnreachableSinceUtc;
    /// <summary>
    /// Background prolongation task, null while no monitor runs. It is set and cleared only under
    /// somethingGlobalLock3.
    /// </summary>
    private Task _licenseProlongationTask;
    /// <summary>
    /// Token source whose cancellation stops the monitor loop. It is replaced for every new task
    /// and disposed when the task is torn down.
    /// </summary>
    private CancellationTokenSource _licenseProlongationCancellationTokenSource;
    /// <summary>
    /// Backing field of FirstLicenseValidationStartUtc.
    /// </summary>
    private DateTime? _firstLicenseValidationStartTimeUtc;
    /// <summary>
    /// Backing field of FirstLicenseValidationEndUtc.
    /// </summary>
    private DateTime? _firstLicenseValidationEndTimeUtc;
    /// <summary>
    /// Backing field of LastLicenseValidationStartUtc, which AddLicensePropertiesToException
    /// attaches to exceptions.
    /// </summary>
    private DateTime? _lastLicenseValidationStartUtc;
    /// <summary>
    /// Backing field of LastLicenseValidationEndUtc.
    /// </summary>
    private DateTime? _lastLicenseValidationEndUtc;
    /// <summary>
    /// Backing field of NumberOfLicenseValidations. It is a separate field from the
    /// _numberOfLicenseValidations counter that Validate increments.
    /// </summary>
    private int _numberOfLicenseValidationAttempts;

    /// <summary>
    /// Needs no set-up, because the server URL and the prolongation monitor are both created lazily
    /// on first use.
    /// </summary>
    void ILicenseSystem.Initialize(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Nothing to do.
        return;
    }

    /// <summary>
    /// Returns one fixed file name whatever the owner or execution options are.
    /// </summary>
    string ILicenseSystem.GetLicenseFileName(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return "draritix.licx";
    }

    /// <summary>
    /// Resolves the URL with double-checked locking. The unlocked null test keeps every call after
    /// the first lock-free, and the test inside the lock keeps two concurrent first callers from
    /// both resolving the environment and logging.
    /// </summary>
    private string GetLicenseServerUrl(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (string.IsNullOrEmpty(_licenseServerUrl))
        {
            lock (somethingGlobalLock)
            {
                if (string.IsNullOrEmpty(_licenseServerUrl))
                {
                    // The environment value is lower-cased before matching, so "TEST" and "Test"
                    // both pick the test server and "Acceptance" picks acceptance. Null (through
                    // the null-conditional), empty, "production" and any unknown value such as
                    // "staging" all select production.
                    switch (BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, DraritixEnvironmentName)?.ToLower())
                    {
                        case "test":
                            _licenseServerUrl = DraritixLicenseSystem.LICENSE_SERVER_URL_TEST;
                            break;

                        case "acceptance":
                            _licenseServerUrl = DraritixLicenseSystem.LICENSE_SERVER_URL_ACCEPTANCE;
                            break;

                        case "production":
                        case "":
                        default:
                            _licenseServerUrl = DraritixLicenseSystem.LICENSE_SERVER_URL_PRODUCTION;
                            break;
                    }
                                                
                    // The flag is tested again under its own lock so the URL message is written
                    // once, even though this block is already serialized by the outer lock.
                    if (!_hasTramtaraNewLicenseServerBeenLogged)
                    {
                        lock (_tramtaraNewLicenseServerBeenLoggedLock)
                        {
                            if (!_hasTramtaraNewLicenseServerBeenLogged)
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    $"The new license server will be used at '{_licenseServerUrl}'.",
                                    "itgenlic943",
                                    level: LoggingLevel.Debug,
                                    tags: LoggingTags.License);
                                
                                _hasTramtaraNewLicenseServerBeenLogged = true;
                            }
                        }
                    }
                }
            }
        }

        // Later calls read the field outside any lock. By then it has been set, and nothing here
        // changes it again.
        return _licenseServerUrl;
    }

    /// <summary>
    /// True when the memorized result carries license data. A server rejection parsed by
    /// ExtractLicenseValidationResult keeps its license and so counts as present. Results built
    /// from exceptions carry no license, so after a failed call this is false, and it is also false
    /// before any validation.
    /// </summary>
    public bool GetIsLicensePresent(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // The null-conditional maps "no result yet" to a null license, so the comparison gives
        // false.
        return this.GetLastValidationResult(
            owner, executionOptions)?.License != null;
    }

    /// <summary>
    /// The "is true" pattern turns a missing result, whose IsValid reads as null, into false, so
    /// only a memorized result that is actually valid answers true.
    /// </summary>
    public bool GetIsLicenseValid(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return this.GetLastValidationResult(
            owner, executionOptions)?.IsValid is true;
    }

    /// <summary>
    /// Validates the provided license key. The result is memorized and available through
    /// <see cref="DraritixLicenseSystem.GetLastValidationResult"/>.
    /// </summary>
    /// <param name="owner">State of the owner object.</param>
    /// <param name="licenseKey">License key to consider.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <param name="manager">Manager to use.</param>
    /// <param name="prolongationKey">Key to use for license prolongation.</param>
    /// <param name="forceValidation">If <c>true</c> then seasoned license results are ignored and validation proceeds with server.</param>
    /// <param name="fileOrigin">Directory from where the license key file was loaded.</param>
    /// <returns>Result of validation.</returns>
    public LicenseValidationResult Validate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        string licenseKey,
        string prolongationKey,
        bool forceValidation,
        string fileOrigin)
    {
        var utcNow = DateTime.UtcNow;

        LicenseValidationResult prolongedValidationResult = null;

        try
        {
            // Reads the memorized result before anything else, both for the cache check and to
            // reuse the previous license's identifiers in the request.
            var lastValidationResult = this.GetLastValidationResult(
                owner, executionOptions);

            // Reuse needs the same key text and no forced validation. The comparison uses the raw
            // argument before normalization, while stored keys are normalized, so a key still
            // wrapped in header lines or whitespace misses the cache and goes to the server. A
            // reused result is returned whether it was valid or not.
            if (lastValidationResult is not null
                && lastValidationResult.LicenseKey == licenseKey
                && !forceValidation)
            {
                Interlocked.Increment(ref _numberOfPreviousLicenseValidationErrorResultsRetrieved);

                return lastValidationResult;
            }

            // Counted only for calls that go past the cache, so this number matches the server
            // attempts of this method.
            Interlocked.Increment(ref _numberOfLicenseValidations);

            // Normalization runs before any network use. A blank, too-short or too-long key throws
            // a ValidationException here, and the outer catch turns that into a memorized failure,
            // a back-off pause and a rethrow.
            licenseKey = this.ExtractLicenseKeyFromText(
                owner, executionOptions, licenseKey);

            var licenseServerServiceUrl = GetLicenseServerUrl(owner, executionOptions);

            var draretro = DraretroUtility.GetDraretro(
                owner, executionOptions);

            var iuid = Application.GetApplicationName(owner, executionOptions, false, null);

            string applicationVersion = Application.GetApplicationVersion(
                owner, executionOptions,
                false);

            // The module, module name and module version reported to the server are all taken from
            // the application's own name and version.
            var guiModule = iuid;

            var guiModuleName = iuid;

            var guiModuleVersion = applicationVersion;

            var guiLanguageCode = executionOptions.GuiLanguage;

            var closeIuid = IuidBasicUtility.GetIuid(
                owner, executionOptions,
                null, manager, draretro);

            // No data container is known at this point, so the request always sends null for it.
            string dataContainerId = null;

            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Validate license key try #{_numberOfLicenseValidations:N0} for use of '{guiModuleName}' with Draritix License Service (language '{guiLanguageCode}').",
                "itgenlic948",
                numberOfRecordsAny: _numberOfLicenseValidations,
                level: LoggingLevel.Debug,
                tags: LoggingTags.License);

            // The contract code and license identifier of the previous license are sent only when
            // that license was validated with this same normalized key. For a different key both
            // request fields are null.
            var currentLicense =
                lastValidationResult?.LicenseKey == licenseKey
                    ? lastValidationResult?.License
                    : null;

            // Serialized with the shared JSON settings and then encoded as UTF-8. TimeOccurredUtc
            // is taken at serialization time, not at the start of this call.
            var serializedValidateLicenseRequest =
                JsonConvert.SerializeObject(
                    new ValidateLicenseRequest
                    {
                        DataContainerId = dataContainerId,
                        GuiLanguageCode = guiLanguageCode,
                        GuiMachine = DeviceInfoUtility.MachineNameFull,
                        GuiModule = guiModule,
                        GuiModuleName = guiModuleName,
                        GuiModuleVersion = guiModuleVersion,
                        GuiOsUser = DeviceInfoUtility.UserLogonCodeWithDomain,
                        Draretro = draretro,
                        IpV6Address = executionOptions.GuiExternalIpV6Address,
                        IpV6Port = executionOptions.GuiExternalIpV6Port,
                        UserAgent = executionOptions.CallerClientIdentifier,
                        Iuid = closeIuid,
                        LicenseContractCode = currentLicense?.LicenseContractCode,
                        LicenseKey = licenseKey,
                        LicenseKeyIdentifier = currentLicense?.Id,
                        PoolIdentity = manager?.GetPoolIdentity(owner, executionOptions),
                        ProlongationKey = prolongationKey,
                        TimeOccurredUtc = DateTime.UtcNow
                    },
                    BasicJsonUtility.DefaultJsonSerializerSettings);

            var byteData = Encoding.UTF8.GetBytes(serializedValidateLicenseRequest);

            try
            {
                // The draretro value is sent twice, once in the JSON body and once appended to the
                // query string of the validate endpoint.
                var serverUrl = licenseServerServiceUrl
                                + "/api/license/validate/v1?draretro=" + draretro;

                // A start-up call, with isStartUp set to true, allows six retries and also retries
                // HTTP 502, 503 and 504 answers. It therefore waits longer than the background
                // prolongation path before giving up.
                var validateLicenseResponse = this.DoGetHttpWebRequestAndRetrieveAnswer<ValidateLicenseResponse>(
                    owner, executionOptions,
                    manager, serverUrl,
                    byteData,
                    true);

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Retrieved validation license answer for license contract {validateLicenseResponse.LicenseContractCode}.",
                    "itgenlic960",
                    level: LoggingLevel.Debug,
                    tags: LoggingTags.License);

                // Maps the answer into a success or failure result. A valid answer without a
                // prolongation key throws inside this call, and the catch below then treats it
                // like an unreachable server.
                prolongedValidationResult = this.ExtractLicenseValidationResult(
                    owner, executionOptions,
                    validateLicenseResponse,
                    licenseKey,
                    fileOrigin,
                    null);
            }
            catch (Exception root)
            {
                // Every exception from the request, its parsing or the mapping ends up here,
                // including error answers from the server that were turned into license
                // exceptions.
                Interlocked.Increment(ref _numberOfLicenseValidationErrors);

                prolongedValidationResult = LicenseValidationResult.Fail(
                    owner, executionOptions,
                    "itgenlic929",
                    root,
                    null,
                    fileOrigin);

                // Each failure in this block is flagged as service unavailable, which makes
                // HandleUnreachableLicenseServer consider the grace period instead of storing the
                // failure straight away.
                prolongedValidationResult.IsLicenseServiceUnavailable = true;

                // If the memorized result was valid and the grace period has not yet expired, this
                // hands back that earlier valid result instead of the failure. Otherwise the
                // failure is memorized and returned.
                prolongedValidationResult = this.HandleUnreachableLicenseServer(
                    owner, executionOptions, prolongedValidationResult);

                // Fixed pause of BackOffSleepMs (1,250 ms) after each failed call. It slows down
                // repeated validation attempts and does not grow with the error count.
                var sleepBruteForce = (long)BackOffSleepMs;

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Validation fail {_numberOfLicenseValidationErrors:N0}. Sleeping for {sleepBruteForce:N0} ms to avoid repeated attacks on {root}.",
                    "itgenlic930",
                    numberOfRecordsAny: _numberOfLicenseValidationErrors,
                    level: LoggingLevel.Warning,
                    tags: LoggingTags.License);

                ThreadBasicUtility.Sleep(
                    owner, executionOptions,
                    sleepBruteForce,
                    "itgenlic931",
                    predefinedTranslationVariableRootValue: "avoid license validation brute force attack");
            }
        }
        catch (Exception ex)
        {
            // Reached for errors outside the server call, mainly key normalization failures. The
            // failure is memorized before the rethrow, so GetIsLicenseValid reports false
            // afterwards.
            Interlocked.Increment(ref _numberOfLicenseValidationErrors);

            // The message code is taken from the exception, with itgenlic918 as fallback. Any
            // license already attached to a partial result is carried into the failure.
            prolongedValidationResult = LicenseValidationResult.Fail(
                owner, executionOptions,
                ExtensionMethods.GetMessageCode(ex, owner, executionOptions, "itgenlic918"),
                ex,
                prolongedValidationResult?.License,
                fileOrigin);

            this.HandleSubmittedLicenseValidationResult(
                owner, executionOptions,
                prolongedValidationResult);

            var sleepBruteForce = (long)BackOffSleepMs;

            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Validation fail {_numberOfLicenseValidationErrors:N0}. Sleeping for {sleepBruteForce:N0} ms to avoid repeated attacks on: {ex}.",
                "itgenlic912",
                numberOfRecordsAny: _numberOfLicenseValidationErrors,
                level: LoggingLevel.Warning,
                tags: LoggingTags.License);

            ThreadBasicUtility.Sleep(
                owner, executionOptions,
                sleepBruteForce,
                "itgenlic913",
                predefinedTranslationVariableRootValue: "avoid license validation brute force attack");

            // Possibly some uncaught error. Report explicitly.
            throw;
        }

        // Memorizes the final outcome, which can be the earlier valid result handed back during
        // the grace period. Storing also makes sure the prolongation monitor runs.
        this.HandleSubmittedLicenseValidationResult(
            owner, executionOptions,
            prolongedValidationResult);

        return prolongedValidationResult;
    }

    /// <summary>
    /// Background counterpart of Validate, called by ProlongateActiveLicenseMonitor. It skips the
    /// cache and key normalization, always contacts the server with the prolongation key, and
    /// returns the result without memorizing it, leaving storage and grace handling to the caller.
    /// </summary>
    private LicenseValidationResult DoValidateLicenseKey(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string licenseKey,
        string prolongationKey,
        IBasicProviderManager manager,
        bool forceValidation,
        string licenseKeyFileOrigin,
        string prolongationKeyFileOrigin)
    {
        var utcNow = DateTime.UtcNow;

        LicenseValidationResult prolongedValidationResult = null;

        try
        {
            // Counted before any work, so failures in URL or identity lookup are also numbered as
            // prolongations.
            Interlocked.Increment(ref _numberOfProlongations);

            var licenseServerServiceUrl = this.GetLicenseServerUrl(
                owner, executionOptions);

            var draretro = DraretroUtility.GetDraretro(
                owner, executionOptions);

            var iuid = Application.GetApplicationName(
                owner, executionOptions,
                false);

            string applicationVersion = Application.GetApplicationVersion(
                owner, executionOptions,
                false);

            var guiModule = iuid;

            var guiModuleName = iuid;

            var guiModuleVersion = applicationVersion;

            var guiLanguageCode = executionOptions.GuiLanguage;

            var closeIuid = IuidBasicUtility.GetIuid(
                owner, executionOptions,
                null, manager, draretro);

            string dataContainerId = null;

            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Prolongate license key #{_numberOfProlongations:N0} for use of '{guiModuleName}' with Draritix License Service (language '{guiLanguageCode}').",
                "itgenlic950",
                numberOfRecordsAny: _numberOfProlongations,
                level: LoggingLevel.Debug,
                tags: LoggingTags.License);

            // The previous license's contract code and id are sent only when its stored key equals
            // the key being prolonged.
            var lastValidationResult = this.GetLastValidationResult(
                owner, executionOptions);

            var currentLicense =
                lastValidationResult?.LicenseKey == licenseKey
                    ? lastValidationResult?.License
                    : null;

            var serializedValidateLicenseRequest =
                JsonConvert.SerializeObject(
                    new ValidateLicenseRequest
                    {
                        DataContainerId = dataContainerId,
                        GuiLanguageCode = guiLanguageCode,
                        GuiMachine = DeviceInfoUtility.MachineNameFull,
                        GuiModule = guiModule,
                        GuiModuleName = guiModuleName,
                        GuiModuleVersion = guiModuleVersion,
                        GuiOsUser = DeviceInfoUtility.UserLogonCodeWithDomain,
                        Draretro = draretro,
                        IpV6Address = executionOptions.GuiExternalIpV6Address,
                        IpV6Port = executionOptions.GuiExternalIpV6Port,
                        UserAgent = executionOptions.CallerClientIdentifier,
                        Iuid = closeIuid,
                        LicenseContractCode = currentLicense?.LicenseContractCode,
                        LicenseKey = licenseKey,
                        LicenseKeyIdentifier = currentLicense?.Id,
                        PoolIdentity = manager?.GetPoolIdentity(owner, executionOptions),
                        ProlongationKey = prolongationKey,
                        TimeOccurredUtc = DateTime.UtcNow
                    },
                    BasicJsonUtility.DefaultJsonSerializerSettings);

            var byteData = Encoding.UTF8.GetBytes(serializedValidateLicenseRequest);

            try
            {
                var serverUrl = licenseServerServiceUrl
                                + "/api/license/validate/v1?draretro=" + draretro;

                // With isStartUp false, three retries are allowed and gateway errors are not
                // retried. A background call therefore gives up after at most 30 seconds of pauses
                // (5, 10 and 15 s) plus the request time.
                var validateLicenseResponse = this.DoGetHttpWebRequestAndRetrieveAnswer<ValidateLicenseResponse>(
                    owner, executionOptions,
                    manager, serverUrl,
                    byteData,
                    false);

                // Both file origins are passed through, so a successful result can be prolonged
                // again by the next monitor pass.
                prolongedValidationResult = this.ExtractLicenseValidationResult(
                    owner, executionOptions,
                    validateLicenseResponse,
                    licenseKey,
                    licenseKeyFileOrigin,
                    prolongationKeyFileOrigin);
            }
            catch (Exception root)
            {
                // A failed server call is reported as a result, not thrown. The result is a
                // failure with no license and flagged unavailable, which the monitor routes to
                // HandleUnreachableLicenseServer.
                Interlocked.Increment(ref _numberOfProlongationErrors);

                prolongedValidationResult = LicenseValidationResult.Fail(
                    owner, executionOptions,
                    "itgenlic929",
                    root,
                    null,
                    licenseKeyFileOrigin);

                prolongedValidationResult.IsLicenseServiceUnavailable = true;

                // The same fixed 1,250 ms back-off as in Validate, applied on the monitor's
                // thread.
                var sleepBruteForce = (long)BackOffSleepMs;

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Prolongation fail {_numberOfProlongationErrors:N0}. Sleeping for {sleepBruteForce:N0} ms to avoid repeated attacks on {root}.",
                    "itgenlic930",
                    numberOfRecordsAny: _numberOfProlongationErrors,
                    level: LoggingLevel.Warning,
                    tags: LoggingTags.License);

                ThreadBasicUtility.Sleep(
                    owner, executionOptions,
                    sleepBruteForce,
                    "itgenlic931",
                    predefinedTranslationVariableRootValue: "avoid license validation brute force attack");
            }
        }
        catch (Exception ex)
        {
            // Other errors are counted and rethrown after the back-off, and nothing is memorized
            // here. The monitor's own catch logs them and waits for the next pass.
            Interlocked.Increment(ref _numberOfProlongationErrors);

            prolongedValidationResult = LicenseValidationResult.Fail(
                owner, executionOptions,
                ExtensionMethods.GetMessageCode(ex, owner, executionOptions, "itgenlic918"),
                ex,
                prolongedValidationResult?.License,
                licenseKeyFileOrigin);

            var sleepBruteForce = (long)BackOffSleepMs;

            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Prolongation fail {_numberOfProlongationErrors:N0}. Sleeping for {sleepBruteForce:N0} ms to avoid repeated attacks on {ex}.",
                "itgenlic912",
                numberOfRecordsAny: _numberOfProlongationErrors,
                level: LoggingLevel.Warning,
                tags: LoggingTags.License);

            ThreadBasicUtility.Sleep(
                owner, executionOptions,
                sleepBruteForce,
                "itgenlic913",
                predefinedTranslationVariableRootValue: "avoid license validation brute force attack");

            // Possibly some uncaught error. Report explicitly.
            throw;
        }

        return prolongedValidationResult;
    }

    /// <summary>
    /// Turns a parsed server answer into a LicenseInfo: edition, licensed module codes, payment
    /// form, party data, supported languages and display rows. It then wraps the license in a
    /// success result when the server says valid, or in a failure carrying the server's message and
    /// the license otherwise.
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
            owner, executionOptions,
            $"Extract license information on '{validateLicenseResponse.LicenseContractCode}' retrieved from license server node '{validateLicenseResponse.NodeName}'.",
            "itgensln133",
            level: LoggingLevel.Debug,
            tags: null,
            predefinedTranslationVariableRootValue: validateLicenseResponse.LicenseContractCode);

        var edition = LicenseEdition.Runtime;

        var editionString = validateLicenseResponse.Edition;

        // A missing edition is taken as Runtime, and a value that is not an exact member name
        // yields None. For example, "Runtime" parses, while "runtime" gives None because this
        // TryParse overload is case-sensitive.
        if (string.IsNullOrEmpty(editionString))
        {
            // Previous license servers did not always return the edition.
            edition = LicenseEdition.Runtime;
        }
        else
        {
            if (!Enum.TryParse(editionString, out edition))
            {
                edition = LicenseEdition.None;
            }
        }

        // A null unit list becomes an empty set, in which case no module gets licensed.
        var unitSerialNumbersLicensed = new HashSet<string>(validateLicenseResponse.LicensedUnits ?? []);
        var unitSerialNumbersLicensedFound = new HashSet<string>();

        var licenseModules = LicenseConstants.GetLicenseModulesList(owner, executionOptions);

        var licensedModules = new HashSet<string>(licenseModules.Count);

        foreach (var licenseModule in licenseModules)
        {
            // Each known module is matched on its unit serial number, or on its product code when
            // that serial number is "0". For example, units {"A1","P7"} license a module with
            // serial "A1" and a module with serial "0" and product "P7", and both modules' Codes
            // go into licensedModules.
            var check =
                licenseModule.UnitSerialNumber == "0"
                    ? licenseModule.ProductCode
                    : licenseModule.UnitSerialNumber;

            if (unitSerialNumbersLicensed.Contains(check))
            {
                unitSerialNumbersLicensedFound.Add(check);

                licensedModules.Add(licenseModule.Code);
            }
        }

        // Server units that matched no known module are sorted, joined with commas and logged as a
        // warning, with no effect on the result. For example, units {"A1","Z9"} with only "A1"
        // known log "Z9".
        var noOperationUnitSerialNumbersLicensed = StringifyFormat.JoinNull(
                ", ",
                unitSerialNumbersLicensed
                    .Except(unitSerialNumbersLicensedFound)
                    .OrderBy(d => d))
            ;

        if (!string.IsNullOrEmpty(noOperationUnitSerialNumbersLicensed))
        {
            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"The following unit serial numbers in the license are not available in this version of the client application: {noOperationUnitSerialNumbersLicensed}",
                "itgenlic964",
                level: LoggingLevel.Warning);
        }

        // Exactly one payment form is recorded. Freemium takes precedence over unpaid, and unpaid
        // over paid.
        var validPaymentForm = new List<LicensePaymentForm>(1);

        if (validateLicenseResponse.IsFreemium)
        {
            validPaymentForm.Add(LicensePaymentForm.Freemium);
        }
        else if (validateLicenseResponse.IsUnpaid)
        {
            validPaymentForm.Add(LicensePaymentForm.Unpaid);
        }
        else
        {
            validPaymentForm.Add(LicensePaymentForm.Paid);
        }

        var licensorInfo = new LicensorInfo(
            validateLicenseResponse.LicensorName,
            validateLicenseResponse.LicensorAddress,
            validateLicenseResponse.LicensorPostalCode,
            validateLicenseResponse.LicensorCity,
            validateLicenseResponse.LicensorCountry,
            validateLicenseResponse.LicensorEmailAddress,
            validateLicenseResponse.LicensorPhoneNumber,
            validateLicenseResponse.LicensorCocNumber,
            validateLicenseResponse.LicensorWebsite,
            validateLicenseResponse.LicensorContactPersonName,
            validateLicenseResponse.LicensorContactPersonEmailAddress,
            validateLicenseResponse.LicensorSignatoryName,
            validateLicenseResponse.LicensorSignatoryTitle,
            validateLicenseResponse.LicensorSalesEmailAddress);

        var licenseeInfo = new LicenseeInfo(
            validateLicenseResponse.LicenseeName,
            validateLicenseResponse.LicenseeAddress,
            validateLicenseResponse.LicenseePostalCode,
            validateLicenseResponse.LicenseeCity,
            validateLicenseResponse.LicenseeCountry,
            validateLicenseResponse.LicenseeEmailAddress,
            validateLicenseResponse.LicenseePhoneNumber,
            validateLicenseResponse.LicenseeCocNumber,
            validateLicenseResponse.LicenseeWebsite,
            validateLicenseResponse.LicenseeContactPersonName,
            validateLicenseResponse.LicenseeContactPersonEmailAddress,
            validateLicenseResponse.LicenseeSignatoryName,
            validateLicenseResponse.LicenseeSignatoryTitle);

        // Website and community forum addresses fall back to built-in defaults when the server
        // omits them. The other supporter fields are kept as received, null included.
        var supporterInfo = new SupporterInfo(
            validateLicenseResponse.SupporterEmailAddress,
            validateLicenseResponse.SupporterPhoneNumber,
            validateLicenseResponse.SupporterWebsite
            ?? "https://cloud.draritix.example/support",
            validateLicenseResponse.SupporterMaintenanceStartDateUtc,
            validateLicenseResponse.SupporterDailyRateSeniorConsultant,
            validateLicenseResponse.SupporterDailyRateTechnicalConsultant,
            validateLicenseResponse.SupporterCommunityForumsUrl
            ?? "https://forums.draritix.example",
            validateLicenseResponse.SupporterCommunityForumsUrlTagFormat
            ?? "https://forums.draritix.example/tag/{0}");

        var dealerInfo = new DealerInfo(
            validateLicenseResponse.DealerName,
            validateLicenseResponse.DealerAddress,
            validateLicenseResponse.DealerPostalCode,
            validateLicenseResponse.DealerCity,
            validateLicenseResponse.DealerCountry,
            validateLicenseResponse.DealerEmailAddress,
            validateLicenseResponse.DealerPhoneNumber,
            validateLicenseResponse.DealerCocNumber,
            validateLicenseResponse.DealerWebsite,
            validateLicenseResponse.DealerContactPersonName,
            validateLicenseResponse.DealerContactPersonEmailAddress);

        // Supported interface languages are the display languages whose license module code is
        // licensed, given as a sorted array of language codes. Languages without a module code are
        // left out rather than allowed.
        var userInterfaceLanguages = KnownLanguages.DisplayLanguages.Values
            .Where(d => !string.IsNullOrEmpty(d.LicenseModuleCode)
                        && this.IsLicenseModuleCodeCovered(
                            owner, executionOptions,
                            licensedModules, d.LicenseModuleCode))
            .Select(d => d.Code)
            .OrderBy(d => d)
            .ToArray();

        // Every usage constraint except the language list is passed as null.
        var usageConstraintsInfo = new UsageConstraintsInfo(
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

        var licenseContractCode = validateLicenseResponse.LicenseContractCode;

        // The licensee is taken from the answer, or from the assembly's top-level licensee name
        // when the answer has none.
        var licensee = licenseeInfo.Name;

        if (string.IsNullOrEmpty(licensee))
        {
            licensee = AssemblyInfo.GetTopLevelLicenseeName(owner, executionOptions);
        }

        string licenseRegisteredToString;

        // Picks one of three translated texts. If both licensee and contract code are empty, the
        // text says no license is available. If only the licensee is empty, the default-licensee
        // wording is used. Otherwise the text reads "License '{code}' registered to {licensee}."
        if (string.IsNullOrEmpty(licensee) && string.IsNullOrEmpty(licenseContractCode))
        {
            licenseRegisteredToString =
                TranslationsUtility.GetTranslationOfKeyWithDefault(
                    owner, executionOptions, "fenladex_license_not_available",
                    "No license available.");
        }
        else if (string.IsNullOrEmpty(licensee))
        {
            licensee = AssemblyInfo.GetTopLevelLicenseeName(owner, executionOptions);

            licenseRegisteredToString = StringifyFormat.FormatSafe(
                TranslationsUtility.GetTranslationOfKeyWithDefault(
                    owner, executionOptions, "fenladex_license_default_registered_to_par2",
                    "License '{0}' of default licensee {1}."),
                licenseContractCode,
                licensee);
        }
        else
        {
            licenseRegisteredToString = StringifyFormat.FormatSafe(
                TranslationsUtility.GetTranslationOfKeyWithDefault(
                    owner, executionOptions, "fenladex_license_registered_to_par2",
                    "License '{0}' registered to {1}."),
                licenseContractCode,
                licensee);
        }

        // Empty list handed to the license and filled afterwards by AddStandardLicenseDetails,
        // which reads its values back from the constructed license.
        var storedLicenseValidationResultDetails = new List<LicenseDetailsEntry>();

        var activeLicense = new LicenseInfo(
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
            validPaymentForm.ToArray(),
            validateLicenseResponse.Description,
            licenseRegisteredToString,
            validateLicenseResponse.IsTrialLicense,
            validateLicenseResponse.IsFreemium,
            validateLicenseResponse.IsOpenData,
            validateLicenseResponse.IsUnpaid,
            licensorInfo,
            licenseeInfo,
            supporterInfo,
            dealerInfo,
            usageConstraintsInfo,
            storedLicenseValidationResultDetails,
            licensedModules);

        this.AddStandardLicenseDetails(
            owner, executionOptions,
            validateLicenseResponse,
            activeLicense,
            storedLicenseValidationResultDetails);

        // A valid answer must carry a prolongation key. Without one this throws, so a
        // valid-looking answer missing that key is not accepted as a success.
        if (validateLicenseResponse.IsValid)
        {
            var prolongationKey = validateLicenseResponse.ProlongationKey;

            if (string.IsNullOrEmpty(prolongationKey))
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenlic938",
                    "Missing prolongation key.");
            }

            var licenseValidationResult = LicenseValidationResult.Success(
                owner, executionOptions,
                "itgenlic923",
                activeLicense,
                licenseKey,
                licenseKeyFileOrigin,
                prolongationKey,
                prolongationKeyFileOrigin);

            return licenseValidationResult;
        }
        else
        {
            // The code falls back to itgenlic922 when the server sends no message code. The text
            // falls back to a translated message formatted with itgenlic944 when the server sends
            // no text.
            var messageCode = !string.IsNullOrEmpty(validateLicenseResponse.MessageCode)
                ? validateLicenseResponse.MessageCode
                : "itgenlic922";

            var messageText = !string.IsNullOrEmpty(validateLicenseResponse.MessageText)
                ? validateLicenseResponse.MessageText
                : StringifyFormat.FormatSafe(
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_lic944_msg_par1"),
                    "itgenlic944");

            var messageSubject = validateLicenseResponse.KindRequest;

            // The failure wraps a license exception whose subject is the server's request kind. It
            // keeps the parsed license, so details can still be shown for a rejected license.
            Exception ex = new DraritixLicenseException(
                owner, executionOptions,
                messageCode,
                messageText,
                messageSubject);

            var licenseValidationResult = LicenseValidationResult.Fail(
                owner, executionOptions,
                messageCode,
                ex,
                activeLicense,
                licenseKeyFileOrigin);

            return licenseValidationResult;
        }
    }

    /// <summary>
    /// Adds details to the specified <paramref name="license"/>.
    /// </summary>
    /// <param name="owner">State of the owner object.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <param name="validateLicenseResponse">Response of the license server.</param>
    /// <param name="license">License to add details to.</param>
    /// <param name="storedLicenseValidationResultDetails">Details retrieved from the Draritix License Service.</param>
    private void AddStandardLicenseDetails(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ValidateLicenseResponse validateLicenseResponse,
        LicenseInfo license,
        List<LicenseDetailsEntry> storedLicenseValidationResultDetails)
    {
        // Fills the display rows in a fixed order. General facts, licensee, licensor, support data
        // and trial flags are always added. Usage constraints, module coverage, countries,
        // functions, products and providers are added only when the server reported the license as
        // valid.
        var compilerOptions = NetCompilation.CompilerOptions;                

        var isLicenseValid = validateLicenseResponse.IsValid;

        DraritixTrace.WriteLine(
            owner, executionOptions,
            "Construct license key details.",
            "itgensln129",
            level: LoggingLevel.Debug,
            tags: LoggingTags.License);

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "Type",
                "{res:fenladex_type}",
                this.GetTypeName(owner, executionOptions),
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "ID",
                "{res:fenladex_id}",
                license.Id,
                true));

        // The separators in the date format are quoted literals, so the output keeps "dd-MM-yyyy
        // HH:mm:ss" whatever the current culture's separators are. A missing date gives a null
        // value rather than an error.
        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "Generation Date",
                "{res:fenladex_generated}",
                license.GenerationDateUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"),
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "License Contract Code",
                "{res:fenladex_license_contract_code}",
                license.LicenseContractCode,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "License Variant",
                "{res:fenladex_license_variant}",
                license.VariantCode,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "License Model Version",
                "{res:fenladex_license_model_version}",
                license.ModelVersion,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "Product Code",
                "{res:fenladex_product_code}",
                license.ProductCode,
                true));

        // Signing, start and maintenance dates are shown as day-month-year without a time.
        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "Signing Date",
                "{res:fenladex_signing_date}",
                license.SigningDateUtc?.ToString("dd'-'MM'-'yyyy"),
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "Signing Location",
                "{res:fenladex_signing_location}",
                license.SigningLocation,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "Start Date",
                "{res:fenladex_start_date}",
                license.StartDateUtc?.ToString("dd'-'MM'-'yyyy"),
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "Compiler options",
                "{res:fenladex_compiler_options}",
                compilerOptions,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "Module",
                "{res:fenladex_module}",
                "Draritix",
                true));

        // Reads the licensee back from the license rather than from the response, so any
        // normalization the constructor applies is reflected in the rows.
        var licensee = license.Licensee;

        DraritixTrace.WriteLine(
            owner, executionOptions,
            "Construct licensee details.",
            "itgensln130",
            level: LoggingLevel.Debug,
            tags: LoggingTags.License);

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensee",
                "Name",
                "{res:fenladex_name}",
                licensee.Name,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensee",
                "Address",
                "{res:fenladex_address}",
                licensee.Address,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensee",
                "Postal Code",
                "{res:fenladex_postal_code}",
                licensee.PostalCode,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensee",
                "City",
                "{res:fenladex_city}",
                licensee.City,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensee",
                "Country",
                "{res:fenladex_country}",
                licensee.Country,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensee",
                "Phone",
                "{res:fenladex_phone}",
                licensee.PhoneNumber,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensee",
                "Email",
                "{res:fenladex_email}",
                licensee.EmailAddress,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensee",
                "Website",
                "{res:fenladex_website}",
                licensee.Website,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensee",
                "CoC Number",
                "{res:fenladex_coc_number}",
                licensee.CocNumber,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensee",
                "Contact Person Name",
                "{res:fenladex_contact_person_name}",
                licensee.ContactPersonName,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensee",
                "Contact Person Email",
                "{res:fenladex_contact_person_email}",
                licensee.ContactPersonEmailAddress,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensee",
                "Signatory Name",
                "{res:fenladex_signatory_name}",
                licensee.SignatoryName,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensee",
                "Signatory Title",
                "{res:fenladex_signatory_title}",
                licensee.SignatoryTitle,
                true));

        var licensor = license.Licensor;

        DraritixTrace.WriteLine(
            owner, executionOptions,
            "Construct licensor details.",
            "itgensln131",
            level: LoggingLevel.Debug,
            tags: LoggingTags.License);

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensor",
                "Name",
                "{res:fenladex_name}",
                licensor.Name,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensor",
                "Address",
                "{res:fenladex_address}",
                licensor.Address,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensor",
                "Postal Code",
                "{res:fenladex_postal_code}",
                licensor.PostalCode,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensor",
                "City",
                "{res:fenladex_city}",
                licensor.City,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensor",
                "Country",
                "{res:fenladex_country}",
                licensor.Country,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensor",
                "Phone",
                "{res:fenladex_phone}",
                licensor.PhoneNumber,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensor",
                "Email",
                "{res:fenladex_email}",
                licensor.EmailAddress,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensor",
                "Website",
                "{res:fenladex_website}",
                licensor.Website,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensor",
                "CoC Number",
                "{res:fenladex_coc_number}",
                licensor.CocNumber,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensor",
                "Contact Person Name",
                "{res:fenladex_contact_person_name}",
                licensor.ContactPersonName,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensor",
                "Contact Person Email",
                "{res:fenladex_contact_person_email}",
                licensor.ContactPersonEmailAddress,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensor",
                "Signatory Name",
                "{res:fenladex_signatory_name}",
                licensor.SignatoryName,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "Licensor",
                "Signatory Title",
                "{res:fenladex_signatory_title}",
                licensor.SignatoryTitle,
                true));

        // Takes all known license modules, not just licensed ones. The later loops add one yes/no
        // row for each module of a given detail type.
        var licencedModuleList = LicenseConstants.GetLicenseModules(owner, executionOptions).Values.ToList();

        var supporter = license.Supporter;

        DraritixTrace.WriteLine(
            owner, executionOptions,
            "Construct general details.",
            "itgensln132",
            level: LoggingLevel.Debug,
            tags: LoggingTags.License);

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "Maintenance Start Date",
                "{res:fenladex_maintenance_start_date}",
                supporter.MaintenanceStartDateUtc?.ToString("dd'-'MM'-'yyyy"),
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "Daily Rate Senior Consultant (8h) in EUR",
                "{res:fenladex_daily_rate_sen_consultant_eur}",
                supporter.DailyRateSeniorConsultant,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "Daily Rate Technical Consultant (8h) in EUR",
                "{res:fenladex_daily_rate_tech_consultant_eur}",
                supporter.DailyRateTechnicalConsultant,
                true));

        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "Is Trial License",
                "{res:fenladex_is_trial_license}",
                license.IsTrialLicense,
                true));

        // The regular-license row is simply the negation of the trial flag.
        storedLicenseValidationResultDetails.Add(
            new LicenseDetailsEntry(
                "General",
                "Is Regular License",
                "{res:fenladex_is_regular_license}",
                !license.IsTrialLicense,
                true));

        var usageConstraints = license.UsageConstraints;

        // Constraint and coverage rows appear only for valid licenses, so a rejected license still
        // shows contract and party data but no entitlements.
        if (isLicenseValid)
        {
            storedLicenseValidationResultDetails.Add(
                new LicenseDetailsEntry(
                    "General",
                    "Allowed Host Name",
                    "{res:fenladex_allowed_host_name}",
                    usageConstraints.HostNames,
                    true));

            storedLicenseValidationResultDetails.Add(
                new LicenseDetailsEntry(
                    "General",
                    "Allowed Windows Domains",
                    "{res:fenladex_allowed_windows_domains}",
                    usageConstraints.WindowsDomains,
                    true));

            storedLicenseValidationResultDetails.Add(
                new LicenseDetailsEntry(
                    "General",
                    "Allowed Windows Users",
                    "{res:fenladex_allowed_windows_users}",
                    usageConstraints.WindowsUsers,
                    true));

            storedLicenseValidationResultDetails.Add(
                new LicenseDetailsEntry(
                    "General",
                    "Allowed Application Users",
                    "{res:fenladex_allowed_application_users}",
                    usageConstraints.ApplicationUsers,
                    true));

            storedLicenseValidationResultDetails.Add(
                new LicenseDetailsEntry(
                    "General",
                    "Allowed Partition Codes",
                    "{res:fenladex_allowed_partition_codes}",
                    usageConstraints.PartitionCodes,
                    true));

            storedLicenseValidationResultDetails.Add(
                new LicenseDetailsEntry(
                    "General",
                    "Allowed Versions",
                    "{res:fenladex_allowed_versions}",
                    usageConstraints.Versions,
                    true));

            storedLicenseValidationResultDetails.Add(
                new LicenseDetailsEntry(
                    "General",
                    "Allowed Data container IDs",
                    "{res:fenladex_allowed_data_container_ids}",
                    usageConstraints.DataContainerIds,
                    true));

            storedLicenseValidationResultDetails.Add(
                new LicenseDetailsEntry(
                    "General",
                    "Allowed Connections",
                    "{res:fenladex_allowed_connections}",
                    usageConstraints.DatabaseNames,
                    true));

            storedLicenseValidationResultDetails.Add(
                new LicenseDetailsEntry(
                    "General",
                    "Supported User Interface Languages",
                    "{res:fenladex_supported_user_interface_languages}",
                    StringifyFormat.JoinNull(", ", usageConstraints.UserInterfaceLanguageCodesSupported),
                    true));

            storedLicenseValidationResultDetails.Add(
                new LicenseDetailsEntry(
                    "General",
                    "Edition",
                    "{res:fenladex_edition}",
                    license.Edition,
                    true));
                                    
            // Each module of the "General" type becomes a row whose value tells whether its code
            // is licensed.
            foreach (var licenseModule in licencedModuleList.Where(s => s.LicenseDetailsType == "General"))
            {
                storedLicenseValidationResultDetails.Add(
                    new LicenseDetailsEntry(
                        licenseModule.LicenseDetailsType,
                        licenseModule.LabelFixed,
                        licenseModule.LabelI18n,
                        IsLicenseModuleCodeCovered
                        (
                            owner,
                            executionOptions,
                            license.LicensedModuleCodes,
                            licenseModule.Code),
                        true));
            }

            storedLicenseValidationResultDetails.Add(
                new LicenseDetailsEntry(
                    "Limitation",
                    "Maximum Number of Partitions Visible",
                    "{res:fenladex_basics_maximum_number_of_partitions_visible}",
                    usageConstraints.MaxAvailablePartitions,
                    true));

            storedLicenseValidationResultDetails.Add(
                new LicenseDetailsEntry(
                    "Limitation",
                    "Maximum Number of Partitions Usable",
                    "{res:fenladex_basics_maximum_number_of_partitions_usable}",
                    usageConstraints.MaxUsablePartitions,
                    true));

            storedLicenseValidationResultDetails.Add(
                new LicenseDetailsEntry(
                    "Limitation",
                    "Maximum Number of Parallel Requests",
                    "{res:fenladex_basics_maximum_number_of_parallel_requests}",
                    usageConstraints.MaxParallelRequests,
                    true));
        }

        // This trace is written whether or not the license is valid.
        DraritixTrace.WriteLine(
            owner, executionOptions,
            "Construct limitation details.",
            "itgensln124",
            level: LoggingLevel.Debug,
            tags: LoggingTags.License);

        if (isLicenseValid)
        {
            DraritixTrace.WriteLine(
                owner, executionOptions,
                "Construct allowed countries.",
                "itgenlic784",
                level: LoggingLevel.Debug,
                tags: LoggingTags.License);

            // Country modules become yes/no rows, using the same coverage check as the other
            // groups.
            foreach (var licenseModule in
                     licencedModuleList.Where(s => s.LicenseDetailsType == "Country"))
            {
                storedLicenseValidationResultDetails.Add(
                    new LicenseDetailsEntry(
                        licenseModule.LicenseDetailsType,
                        licenseModule.LabelFixed,
                        licenseModule.LabelI18n,
                        this.IsLicenseModuleCodeCovered(
                            owner, executionOptions,
                            license.LicensedModuleCodes,
                            licenseModule.Code),
                        true));
            }
        }

        if (isLicenseValid)
        {
            DraritixTrace.WriteLine(
                owner, executionOptions,
                "Construct allowed Excel functions.",
                "itgensln125",
                level: LoggingLevel.Debug,
                tags: LoggingTags.License);

            // Modules of the "UDF" type become yes/no rows, shown under the allowed Excel
            // functions trace.
            foreach (var licenseModule in
                     licencedModuleList.Where(s => s.LicenseDetailsType == "UDF"))
            {
                storedLicenseValidationResultDetails.Add(
                    new LicenseDetailsEntry(
                        licenseModule.LicenseDetailsType,
                        licenseModule.LabelFixed,
                        licenseModule.LabelI18n,
                        this.IsLicenseModuleCodeCovered(
                            owner, executionOptions,
                            license.LicensedModuleCodes,
                            licenseModule.Code),
                        true));
            }
        }

        if (isLicenseValid)
        {
            DraritixTrace.WriteLine(
                owner, executionOptions,
                "Construct allowed products details.",
                "itgensln126",
                level: LoggingLevel.Debug,
                tags: LoggingTags.License);

            // Product modules become yes/no rows.
            foreach (var licenseModule in
                     licencedModuleList.Where(s => s.LicenseDetailsType == "Product"))
            {
                storedLicenseValidationResultDetails.Add(
                    new LicenseDetailsEntry(
                        licenseModule.LicenseDetailsType,
                        licenseModule.LabelFixed,
                        licenseModule.LabelI18n,
                        this.IsLicenseModuleCodeCovered(
                            owner, executionOptions,
                            license.LicensedModuleCodes,
                            licenseModule.Code),
                        true));
            }
        }

        if (isLicenseValid)
        {
            DraritixTrace.WriteLine(
                owner, executionOptions,
                "Construct allowed provider details.",
                "itgensln127",
                level: LoggingLevel.Debug,
                tags: LoggingTags.License);

            var licensedModules = license.LicensedModuleCodes;

            // Every known provider gets a row. An unknown provider code, or one without a short
            // commercial name, throws and aborts the whole extraction, which the caller then
            // handles as a failed server call.
            foreach (var providerCode in KnownProviders.AllProviders)
            {
                var provider =
                    KnownProviders.GetPropertiesForProvider(
                        owner, executionOptions, providerCode);

                if (provider == null)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgensln103",
                        "Unknown provider '" + providerCode + "'.");
                }

                if (string.IsNullOrEmpty(provider.CommercialNameShort))
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgensln104",
                        "Commercial name missing for '" + providerCode + "'.");
                }

                // A provider shows as available only when its module passes the same rules as
                // IsProviderAllowed and its product phase is Production or RunOut. Providers in
                // other phases show as unavailable even when licensed.
                var isAvailable =
                    licensedModules is not null
                    && this.IsProviderAllowed(
                        owner, executionOptions,
                        licensedModules,
                        provider.LicenseModule)
                    && (provider.ProductPhase == ProductPhase.Production
                        || provider.ProductPhase == ProductPhase.RunOut);

                storedLicenseValidationResultDetails.Add(
                    new LicenseDetailsEntry(
                        "Provider",
                        provider.CommercialNameShort,
                        null,
                        isAvailable,
                        true));
            }

            // Modules of the "DraritixSql" type are added last, as yes/no rows.
            foreach (var licenseModule in
                     licencedModuleList.Where(s => s.LicenseDetailsType == "DraritixSql"))
            {
                var active = this.IsLicenseModuleCodeCovered(
                    owner, executionOptions,
                    license.LicensedModuleCodes,
                    licenseModule.Code);

                storedLicenseValidationResultDetails.Add(
                    new LicenseDetailsEntry(
                        licenseModule.LicenseDetailsType,
                        licenseModule.LabelFixed,
                        licenseModule.LabelI18n,
                        active,
                        true));
            }
        }
    }

    /// <summary>
    /// Answers from the memorized result. A missing or invalid result passes null modules, which
    /// denies every provider except the always-allowed last-resort ones.
    /// </summary>
    public bool IsProviderAllowed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string providerLicenseModule)
    {
        var activeLicenseResult = this.GetLastValidationResult(
            owner, executionOptions);

        var licensedModules =
            activeLicenseResult is not null && activeLicenseResult.IsValid
                ? activeLicenseResult.License.LicensedModuleCodes
                : null;

        return IsProviderAllowed(
            owner, executionOptions,
            licensedModules,
            providerLicenseModule);
    }

    private bool IsProviderAllowed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HashSet<string> licensedModules,
        string providerLicenseModule)
    {
        // Decides by module name. The two last-resort modules are always allowed, and the four
        // listed modules are always refused. "ProviderInternal" is refused on cloud machines not
        // marked internal-only, and elsewhere needs both the user-type module and its own module
        // licensed. Any other name is allowed exactly when it is in the licensed set, so licensing
        // "ProviderX" allows it.
        return providerLicenseModule switch
        {
            // These modules will always work.
            "ProviderLastResort" or "ProviderLastResortOnWindows" => true,

            // These modules will always fail.
            "ProviderExactOnlineXml" or "ProviderExactOnlineRest"
                or "ProviderVismaEAccounting" or "ProviderOctopus" => false,

            "ProviderInternal" =>
                DeviceInfoUtility.MachineOnDraritixCloud
                    && !DeviceInfoUtility.MachineOnDraritixCloudInternalUseOnly
                ? false
                : licensedModules is null
                    ? false
                    : IsLicenseModuleCodeCovered(
                          owner, executionOptions,
                          licensedModules,
                          "UserTypeDraritix")
                      && IsLicenseModuleCodeCovered(
                          owner, executionOptions,
                          licensedModules,
                          providerLicenseModule),

            // New provider modules can be added without an update to the code.
            _ =>
                licensedModules is null
                    ? false
                    : IsLicenseModuleCodeCovered(
                        owner, executionOptions,
                        licensedModules,
                        providerLicenseModule)
        };
    }

    /// <summary>
    /// Handles a request to the license server and retrieves the answer.
    /// </summary>
    /// <typeparam name="TResponse">Type of the response.</typeparam>
    /// <param name="owner">State of the owner object.</param>
    /// <param name="executionOptions">Options of the current execution.</param>
    /// <param name="manager">Basic client manager.</param>
    /// <param name="serverUrl">URL of the server.</param>
    /// <param name="byteData">Bytes of data to post.</param>
    /// <param name="isStartUp">Gets if call is not for prolongation.</param>
    /// <returns>Answer of the license server.</returns>
    /// <exception cref="DraritixSystemException">No valid result, result in error.</exception>
    private TResponse DoGetHttpWebRequestAndRetrieveAnswer<TResponse>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        string serverUrl,
        byte[] byteData,
        bool isStartUp)
    {
        // Attempt counter starting at 0. Retries stop once it reaches maxStepIndex.
        var stepIndex = 0;
        // Start-up calls allow six retries, seven attempts in all. Prolongation calls allow three
        // retries, four attempts in all.
        var maxStepIndex = isStartUp ? 6 : 3;
        // Set on the first retry and not reset afterwards. Each pass through the loop ends by
        // returning, throwing or requesting another attempt.
        var isRetryRequired = false;

        do
        {
            try
            {
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Prepare POST with {byteData.Length:N0} bytes of payload on '{serverUrl}'.",
                    "itgenlic955",
                    level: LoggingLevel.Debug,
                    tags: LoggingTags.License);

                // A fresh request is built on every attempt, because an HttpWebRequest cannot be
                // sent a second time.
                HttpWebRequest request =
                    HttpHelper.GetHttpPostWebRequest(
                        owner,
                        executionOptions,
                        manager,
                        serverUrl,
                        null,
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
                        true);

                // Content type and length are set before the request stream is opened, as
                // HttpWebRequest requires.
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = byteData.Length;

                // Caller context headers are added only when the corresponding option is set.
                // Empty values are left out instead of being sent blank.
                if (!string.IsNullOrEmpty(executionOptions.GuiAction))
                {
                    request.Headers["X-Draritix-Action"] = executionOptions.GuiAction;
                }

                if (!string.IsNullOrEmpty(executionOptions.GuiLanguage))
                {
                    request.Headers["X-Draritix-Language"] = executionOptions.GuiLanguage;
                }

                if (!string.IsNullOrEmpty(executionOptions.GuiModuleName))
                {
                    request.Headers["X-Draritix-Module-Name"] = executionOptions.GuiModuleName;
                }

                if (!string.IsNullOrEmpty(executionOptions.GuiModuleVersion))
                {
                    request.Headers["X-Draritix-Module-Version"] = executionOptions.GuiModuleVersion;
                }

                if (!string.IsNullOrEmpty(executionOptions.GuiOsUser))
                {
                    request.Headers["X-Draritix-Os-User"] = executionOptions.GuiOsUser;
                }

                if (executionOptions.PartyUid is not null)
                {
                    request.Headers["X-Draritix-PartyUid"] = executionOptions.PartyUid.ToString();
                }

                // Client-hint style headers describe the platform, a fixed client name and the
                // machine model.
                request.Headers["Sec-CH-UA-Platform"] = OsPlatformUtility.GetClientHintOSPlatformName(owner, executionOptions);
                request.Headers["Sec-Ch-Ua"] = "CustomerServiceClientUtility";

                request.Headers["Sec-Ch-Ua-Model"] = BaseSystemHelper.GetComputerSystemModel(owner, executionOptions);
                // Physical memory is divided by 1024³ and formatted without decimals. For example,
                // 17,179,869,184 bytes gives "16".
                request.Headers["Device-Memory"] = $"{BaseSystemHelper.GetPhysicalMemoryInBytes(owner, executionOptions) / (1024*1024*1024):N0}";

                // The payload is written and the stream closed before GetResponse is called, which
                // sends the request.
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(byteData, 0, byteData.Length);
                }

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Wait on response from license server (current attempt: {stepIndex:N0}).",
                    "itgenlic956",
                    level: LoggingLevel.Debug,
                    tags: LoggingTags.License);

                // GetResponse throws a WebException for HTTP error statuses, so error answers
                // reach the catch block below rather than this reader.
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)request.GetResponse())
                {
                    using (var streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        var textContent = streamReader.ReadToEnd();

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Retrieve {textContent.Length:N0} characters from license server (current attempt: {stepIndex:N0}).",
                            "itgenlic957",
                            level: LoggingLevel.Debug,
                            tags: LoggingTags.License);

                        // A body that deserializes to null, such as the literal null, throws
                        // itgenlic921. This is not retried, because only WebExceptions are.
                        var result = JsonConvert.DeserializeObject<TResponse>(textContent, BasicJsonUtility.DefaultJsonSerializerSettings);

                        if (result == null)
                        {
                            throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgenlic921",
                                "Could not validate license.");
                        }

                        // Any successfully parsed answer ends a running grace period, whether the
                        // license in it is valid or not.
                        HandleSuccessfulLicenseValidation(owner, executionOptions);

                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"License Server query returned exception: {ex}",
                    "itgenlic958",
                    level: LoggingLevel.Warning,
                    tags: LoggingTags.License);

                // Only WebExceptions are considered for retry. Anything else, including JSON
                // errors, is rethrown at once.
                var webException = ex as WebException;

                if (webException is not null)
                {
                    var httpWebResponse = webException.Response as HttpWebResponse;

                    if (httpWebResponse is not null)
                    {
                        var statusCode = (int)httpWebResponse.StatusCode;

                        // HTTP 502/503/504 are returned when the reverse proxy of the license service
                        // answers before the (freshly started) application server is ready.
                        var isTransientGatewayFailure =
                            statusCode == 502
                            || statusCode == 503
                            || statusCode == 504;

                        // Gateway errors at start-up are retried with growing pauses: 5 s after
                        // attempt 0, then 10 s, up to 30 s after attempt 5, 105 s in all across
                        // six retries.
                        if (isStartUp
                            && isTransientGatewayFailure
                            && stepIndex < maxStepIndex)
                        {
                            // Disposing requires manual interaction, see https://stackoverflow.com/questions/30112303/httpwebrequest-how-to-handle-404-5-exceptions.
                            httpWebResponse.Dispose();

                            isRetryRequired = true;

                            var sleepResourceMs = 5000 * (stepIndex + 1);

                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"License server answered HTTP {statusCode:N0} at start-up. Sleep {sleepResourceMs:F0} ms before retrying (current attempt: {stepIndex:N0}).",
                                "itgenlic977",
                                null,
                                null,
                                sleepResourceMs,
                                numberOfRecordsAny: stepIndex,
                                level: LoggingLevel.Warning,
                                tags: LoggingTags.License);

                            ThreadBasicUtility.Sleep(
                                owner, executionOptions,
                                sleepResourceMs,
                                "itgenlic978",
                                numberOfRecordsAny: stepIndex);

                            // The continue statement jumps straight to the loop condition and
                            // skips the increment at the end of the body, so the counter is
                            // advanced here.
                            stepIndex++;
                            continue;
                        }

                        // https://stackoverflow.com/questions/407838/how-to-read-the-http-error-response-body-in-c-sharp-httpwebrequest

                        using (httpWebResponse)
                        {
                            // Other HTTP error answers are not retried. Their body is read and
                            // reported as a license exception.
                            using (var streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                            {
                                var textContent = streamReader.ReadToEnd();

                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    $"Retrieved error message of {textContent.Length:N0} characters with HTTP status {statusCode:N0} from license server (current attempt: {stepIndex:N0}).",
                                    "itgenlic959",
                                    level: LoggingLevel.Debug,
                                    tags: LoggingTags.License);

                                try
                                {
                                    // An error body that parses to an object is rethrown with its
                                    // error code and message, falling back to itgenlic942 and
                                    // "Unknown error." for missing parts. A body that parses to
                                    // null uses itgenlic934 with the raw text, and an empty body
                                    // uses itgenlic952.
                                    if (!string.IsNullOrEmpty(textContent))
                                    {
                                        var licenseServiceUnexpectedResultMessage =
                                            JsonConvert.DeserializeObject<Draritix.Basics.CustomerService.Models.ErrorsAlt.RootObject>(
                                                textContent,
                                                BasicJsonUtility.DefaultJsonSerializerSettings);

                                        if (licenseServiceUnexpectedResultMessage is not null)
                                        {
                                            var errorCode =
                                                licenseServiceUnexpectedResultMessage.Error?.Code;

                                            if (string.IsNullOrEmpty(errorCode))
                                            {
                                                errorCode = "itgenlic942";
                                            }

                                            var errorMessage =
                                                licenseServiceUnexpectedResultMessage.Error?.Message;

                                            if (string.IsNullOrEmpty(errorMessage))
                                            {
                                                errorMessage = "Unknown error.";
                                            }

                                            throw new DraritixLicenseException(owner, executionOptions, errorCode, errorMessage);
                                        }
                                        else
                                        {
                                            throw new DraritixLicenseException(owner, executionOptions, "itgenlic934", textContent);
                                        }
                                    }
                                    else
                                    {
                                        throw new DraritixLicenseException(
                                            owner, executionOptions,
                                            "itgenlic952",
                                            TranslationsUtility.GetTranslationOfKeyWithDefault(
                                                owner, executionOptions,
                                                "fenladex_lic952_msg",
                                                "An error occurred on the Draritix License Service, but the error message text was missing."));
                                    }
                                }
                                catch (Exception exInner) when (!(exInner is ValidationException))
                                {
                                    // Reached for every exception from the block above except
                                    // ValidationException, including the license exceptions thrown
                                    // there and JSON parse errors. A body containing "503 Service
                                    // Unavailable" is then reported as itgenlic951, and any other
                                    // body as itgenlic928 with the raw text.
                                    DraritixTrace.WriteLine(
                                        owner, executionOptions,
                                        $"Exception when deserializing JSON on license server error response: {exInner}.",
                                        "itgenlic935",
                                        level: LoggingLevel.Warning,
                                        tags: LoggingTags.License);

                                    if (textContent.Contains("503 Service Unavailable"))
                                    {
                                        throw new DraritixLicenseException(
                                            owner, executionOptions,
                                            "itgenlic951",
                                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic951_user_message"),
                                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic951_hint"));
                                    }
                                    else
                                    {
                                        throw new DraritixLicenseException(owner, executionOptions, "itgenlic928", textContent);
                                    }
                                }
                            }
                        }
                    }

                    // Reached only for WebExceptions that carry no HTTP response, such as
                    // connection failures or timeouts. These are retried on every call, start-up
                    // or not.
                    if (stepIndex < maxStepIndex)
                    {
                        isRetryRequired = true;

                        // The pause grows linearly: 5,000 ms after attempt 0, 10,000 ms after
                        // attempt 1, 15,000 ms after attempt 2. Start-up calls continue up to
                        // 30,000 ms.
                        var sleepResourceMs = (int)(5000 * (stepIndex + 1)); // 5 seconds, 10 seconds, 15 seconds.

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Sleep {sleepResourceMs:N0} ms before retrying the query on the license server (current attempt: {stepIndex:N0}).",
                            "itgenlic954",
                            level: LoggingLevel.Debug,
                            tags: LoggingTags.License);

                        ThreadBasicUtility.Sleep(
                            owner, executionOptions,
                            sleepResourceMs,
                            "itgenlic933",
                            numberOfRecordsAny: stepIndex);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Reached maximum number {stepIndex:N0} after retries for query on the license server.",
                            "itgenlic953",
                            level: LoggingLevel.Debug,
                            tags: LoggingTags.License);

                        // After the last retry, the original WebException is rethrown with its
                        // stack trace kept.
                        throw;
                    }
                }
                else
                {
                    // Unknown exception.
                    throw;
                }
            }

            // Moves to the next attempt after a retry pause. The loop condition then holds,
            // because isRetryRequired was set.
            stepIndex++;
        }
        while (isRetryRequired);

        throw new DraritixSystemException(
            owner, executionOptions,
            "itgenlic932",
            "Unexpected result.");
    }

    /// <summary>
    /// Fixed label for this license system, independent of owner and options.
    /// </summary>
    public string GetLicenseSystemLabel(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return "Draritix";
    }

    /// <summary>
    /// Strips packaging from pasted key text and checks its length. Keys of 25 to 29 characters
    /// after cleanup are returned. Anything blank, shorter or longer throws a ValidationException
    /// whose message depends on the key's shape.
    /// </summary>
    public string ExtractLicenseKeyFromText(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string textWithLicenseKey)
    {
        // Remove all whitespaces within.
        var licenseKey = textWithLicenseKey.TrimAllWhitespaces();

        // Markers, hyphens and line endings are removed only when something non-blank remains.
        // Blank input goes straight to the empty-key error below.
        if (!string.IsNullOrWhiteSpace(licenseKey))
        {
            // After the markers go, hyphens are trimmed only at the ends, so inner group
            // separators survive. For example, "--ABCDE-FGHIJ--" becomes "ABCDE-FGHIJ".
            licenseKey = licenseKey
                .TrimPrefix("BEGIN LICENSE KEY", true, false, StringComparison.Ordinal)
                .TrimSuffix("END LICENSE KEY", true, true, StringComparison.Ordinal);

            // Eyes on "--- BEGIN LICENSE KEY ----...".

            // Remove all whitespaces within.
            licenseKey = licenseKey.TrimAllWhitespaces();

            // Remove all starting and ending hypens.
            licenseKey = licenseKey.Trim('-');

            // Remove all whitespaces within.
            licenseKey = licenseKey.TrimAllWhitespaces();

            // Remove all intermediate line feeds to 'unfold' the key, see https://www.ietf.org/rfc/rfc2646.txt.
            licenseKey = StringifyFormat.ReplaceLineEndings(licenseKey, string.Empty);
        }

        // The limits come from the methods below, 25 and 29 characters, and also appear in the
        // hint texts.
        var minimumLengthLicenseKeysOfCurrentVersions = GetLicenseKeyMinimumLength(
            owner, executionOptions);

        var maximumLengthLicenseKeysOfCurrentVersions = GetLicenseKeyMaximumLength(
            owner, executionOptions);

        // A key that is empty after cleanup gives itgenlic910, with a hint naming the minimum
        // length.
        if (string.IsNullOrWhiteSpace(licenseKey))
        {
            throw new ValidationException(
                owner, executionOptions,
                "itgenlic910",
                TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did777_user_message"),
                StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did777_hint_par1"),
                    minimumLengthLicenseKeysOfCurrentVersions));
        }
        else if (licenseKey.Length < minimumLengthLicenseKeysOfCurrentVersions)
        {
            // Hint that a license path was accidentally read.
            if (licenseKey.Length >= 4
                && licenseKey.Length <= 10
                && licenseKey.StartsWith("L")
                && licenseKey.Substring(1).All(char.IsNumber)
               )
            {
                // "L" followed by 3 to 9 digits, such as "L123456", gets its own message,
                // itgenlic924, with the key cut to 128 characters.
                throw new ValidationException(
                    owner, executionOptions,
                    "itgenlic924",
                    StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did828_user_message_par1"),
                        licenseKey.CutOutWithEllipsis(128)),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did828a_hint")
                    + " " + StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did828b_hint"), minimumLengthLicenseKeysOfCurrentVersions)
                    + " " + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did828c_hint")
                    + " " + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did828d_hint"));
            }
            else if (licenseKey.Length == 18
                     && licenseKey.StartsWith("13")
                     && decimal.TryParse(licenseKey, out decimal licenseKeyAsNumber)
                     && licenseKeyAsNumber >= 130000000000000000 // Lowerbound.
                     && licenseKeyAsNumber < 140000000000000000 // Upperbound.
                    )
            {
                // An 18-character number starting with "13" and within the stated bounds, such as
                // "130000000000000001", gets message itgenlic925.
                throw new ValidationException(
                    owner, executionOptions,
                    "itgenlic925",
                    StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did829_user_message_par1"),
                        licenseKey.CutOutWithEllipsis(128)),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did829a_hint")
                    + " " + StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did829b_hint"), minimumLengthLicenseKeysOfCurrentVersions)
                    + " " + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did829c_hint")
                    + " " + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did829d_hint"));
            }
            else if (licenseKey.Length == 39
                     && licenseKey.Count(d => d == '-') == 7
                     && licenseKey[4] == '-' && licenseKey[9] == '-' && licenseKey[14] == '-'
                     && licenseKey[19] == '-' && licenseKey[24] == '-' && licenseKey[29] == '-'
                     && licenseKey[34] == '-'
                    )
            {
                throw new ValidationException(
                    owner, executionOptions,
                    "itgenlic926",
                    StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did830_user_message_par1"),
                        licenseKey.CutOutWithEllipsis(128)),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did830a_hint")
                    + " " + StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did830b_hint"), minimumLengthLicenseKeysOfCurrentVersions)
                    + " " + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did830c_hint")
                    + " " + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did830d_hint"));
            }
            else
            {
                // Any other too-short key gets the generic itgenlic927 message. Its hint names the
                // minimum length.
                throw new ValidationException(
                    owner, executionOptions,
                    "itgenlic927",
                    StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did365_user_message_par1"),
                        licenseKey.CutOutWithEllipsis(128)),
                    StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did365b_hint"), minimumLengthLicenseKeysOfCurrentVersions) + " " +
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did365c_hint") + " " +
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did365d_hint"));
            }
        }
        else if (licenseKey.Length > maximumLengthLicenseKeysOfCurrentVersions)
        {
            // For keys longer than 29 characters, IsPossibleDraritixLicenseKey decides between the
            // itgenlic961 and itgenlic911 messages.
            Exception ex;

            if (IsPossibleDraritixLicenseKey(owner, executionOptions, licenseKey))
            {
                // Only the user/support wants to know, no point to bother the other users with other license keys.
                ex = new ValidationException(
                    owner, executionOptions,
                    "itgenlic961",
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_lic961_msg"),
                    StringifyFormat.FormatSafe(
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_lic961_hint_par1"),
                        maximumLengthLicenseKeysOfCurrentVersions));
            }
            else
            {
                ex = new ValidationException(
                    owner, executionOptions,
                    "itgenlic911",
                    StringifyFormat.FormatSafe(
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_license_use_new_format_user_message_par1"),
                        licenseKey.CutOutWithEllipsis(128)),
                    StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_license_use_new_format_par1"),
                        maximumLengthLicenseKeysOfCurrentVersions));
            }

            // The measured key length is attached to the exception's Data before throwing, so it
            // can be reported without the key itself.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ils-license-key-length", licenseKey.Length);

            throw ex;
        }

        // A returned key is 25 to 29 characters long. Its grouping is not checked here.
        return licenseKey;
    }

    /// <summary>
    /// Returns the memorized field directly. It is null until the first result is stored.
    /// </summary>
    public LicenseValidationResult GetLastValidationResult(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return _lastLicenseValidationResult;
    }

    /// <summary>
    /// Memorizes a result and keeps the background monitor in step: a non-null result makes sure
    /// the monitor runs, and a null one stops it. Valid results also become the source that the
    /// monitor prolongs.
    /// </summary>
    private void HandleSubmittedLicenseValidationResult(
        GlobalState owner,
        ExecutionOptions executionOptions,
        LicenseValidationResult licenseValidationResult)
    {
        // Counted for every stored result, including the extra storage done on the grace and
        // failure paths.
        Interlocked.Increment(ref _numberOfLicenseValidationResultsMemorized);

        DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Memorize license validation outcome #{_numberOfLicenseValidationResultsMemorized:N0}.",
            "itgenlic949",
            level: LoggingLevel.Debug,
            tags: LoggingTags.License);

        // Replaces the previous result whether the new one is valid or not. A failure therefore
        // immediately makes GetIsLicenseValid and IsModuleLicensed answer false.
        _lastLicenseValidationResult = licenseValidationResult;

        if (licenseValidationResult is not null &&
            licenseValidationResult.IsValid)
        {
            // Only valid results reach this field, so a later failure leaves the last good key
            // available for prolongation.
            lock (somethingGlobalLock2)
            {
                _lastValidationResultSuccessToEnableLicenseGracePeriodWhenServerUnreachable
                    = licenseValidationResult;
            }
        }

        if (licenseValidationResult is not null)
        {
            this.HandlePeriodicLicenseProlongation(
                owner, executionOptions);
        }
        else
        {
            this.DisablePeriodicLicenseProlongation(
                owner, executionOptions);
        }
    }

    /// <summary>
    /// Determines whether the grace period for an unreachable license server is running.
    /// </summary>
    /// <param name="owner">State of the owner object.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <returns><c>true</c> when the grace period has started and not yet ended.</returns>
    internal bool IsLicenseServerUnreachableGracePeriodRunning(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Read under the same lock that writes the timestamps. A period that has expired but not
        // been cleared counts as not running.
        lock (somethingGlobalLock2)
        {
            return _lastLicenseValidationResultSuccessWhenServerUnreachableUntilUtc.HasValue
                && DateTime.UtcNow < _lastLicenseValidationResultSuccessWhenServerUnreachableUntilUtc.Value;
        }
    }

    /// <summary>
    /// Handles the case where the license server could not be reached during a license validation.
    /// If the license used to be valid and no grace period is running yet, one is started.
    /// While the grace period is running, the last valid validation result is returned so that
    /// the license remains effective. After the grace period has expired, a new fail result is
    /// returned so that the license is no longer considered valid.
    /// </summary>
    /// <param name="owner">State of the owner object.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <param name="failedLicenseValidationResult">Validation result which could not be retrieved from the license server.</param>
    /// <returns>Adjusted validation result.</returns>
    private LicenseValidationResult HandleUnreachableLicenseServer(
        GlobalState owner,
        ExecutionOptions executionOptions,
        LicenseValidationResult failedLicenseValidationResult)
    {
        // Reads the memorized result to decide whether there is a valid license worth keeping in
        // force.
        var lastValidationResult = this.GetLastValidationResult(
            owner, executionOptions);

        // Only failures flagged as unavailable, following a valid memorized result, qualify for
        // the grace period. Anything else is stored and returned unchanged.
        if (!failedLicenseValidationResult.IsLicenseServiceUnavailable
            || lastValidationResult is null
            || !lastValidationResult.IsValid)
        {
            this.HandleSubmittedLicenseValidationResult(
                owner, executionOptions,
                failedLicenseValidationResult);

            return failedLicenseValidationResult;
        }

        var utcNow = DateTime.UtcNow;

        lock (somethingGlobalLock2)
        {
            // The period is anchored at the first failure only; later failures neither move nor
            // extend its end. For example, a first failure at t=0 sets the end to t=86,400 s, a
            // failure at t=18,000 logs 68,400 s left, and one at t=90,000 falls through and fails.
            if (_lastLicenseValidationResultSuccessWhenServerUnreachableUntilUtc is null)
            {
                _lastLicenseValidationResultSuccessWhenServerUnreachableSinceUtc = utcNow;

                _lastLicenseValidationResultSuccessWhenServerUnreachableUntilUtc = utcNow.AddSeconds(LicenseServerUnreachableGracePeriodSeconds);

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"License service could not be reached. Keeping the license in force till {_lastLicenseValidationResultSuccessWhenServerUnreachableUntilUtc:yyyy-MM-dd HH:mm:ss} (UTC) as a one-off grace period of {LicenseServerUnreachableGracePeriodSeconds:N0} seconds.",
                    "itgenlic971",
                    level: LoggingLevel.Warning,
                    tags: LoggingTags.License);
            }

            if (utcNow < _lastLicenseValidationResultSuccessWhenServerUnreachableUntilUtc)
            {
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"License service unreachable since {_lastLicenseValidationResultSuccessWhenServerUnreachableSinceUtc:yyyy-MM-dd HH:mm:ss} (UTC). Keeping the license in force for another {(_lastLicenseValidationResultSuccessWhenServerUnreachableUntilUtc.Value - utcNow).TotalSeconds:N0} seconds.",
                    "itgenlic972",
                    level: LoggingLevel.Debug,
                    tags: LoggingTags.License);

                // Hands back the earlier valid result without memorizing the failure, so licensing
                // queries keep seeing a valid license.
                return lastValidationResult;
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"License service has been unreachable since {_lastLicenseValidationResultSuccessWhenServerUnreachableSinceUtc:yyyy-MM-dd HH:mm:ss} (UTC) and the grace period ended at {_lastLicenseValidationResultSuccessWhenServerUnreachableUntilUtc:yyyy-MM-dd HH:mm:ss} (UTC). The license is no longer considered valid.",
                    "itgenlic973",
                    level: LoggingLevel.Warning,
                    tags: LoggingTags.License);
            }
        }

        // After expiry the failure is memorized, which makes the memorized result invalid. Later
        // failures therefore take the early branch, and no new period starts until the server
        // answers.
        this.HandleSubmittedLicenseValidationResult(
            owner, executionOptions,
            failedLicenseValidationResult);

        return failedLicenseValidationResult;
    }

    /// <summary>
    /// Handles a successful license validation against the license server. Clears any
    /// pending grace period for the case where the license server could not be reached.
    /// </summary>
    /// <param name="owner">State of the owner object.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    private void HandleSuccessfulLicenseValidation(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Runs on every parsed server answer. It clears both timestamps only when a period had
        // started, and logs that the server is reachable again.
        lock (somethingGlobalLock2)
        {
            if (_lastLicenseValidationResultSuccessWhenServerUnreachableUntilUtc is not null)
            {
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"License service is reachable again; ending the grace period which would have run till {_lastLicenseValidationResultSuccessWhenServerUnreachableUntilUtc:yyyy-MM-dd HH:mm:ss} (UTC).",
                    "itgenlic974",
                    level: LoggingLevel.Debug,
                    tags: LoggingTags.License);

                _lastLicenseValidationResultSuccessWhenServerUnreachableUntilUtc = null;
                _lastLicenseValidationResultSuccessWhenServerUnreachableSinceUtc = null;
            }
        }
    }

    private void HandlePeriodicLicenseProlongation(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        CancellationToken cancellationToken;

        // Double-checked start. The unlocked test avoids the lock once a task exists, and the
        // locked test keeps concurrent callers from starting two monitors.
        if (_licenseProlongationTask is null)
        {
            lock (somethingGlobalLock3)
            {
                if (_licenseProlongationTask is null)
                {
                    _licenseProlongationCancellationTokenSource = new CancellationTokenSource();
                    // The token is captured per task, so a monitor started after a teardown gets
                    // its own fresh token.
                    cancellationToken = _licenseProlongationCancellationTokenSource.Token;

                    // LongRunning asks the default scheduler for a dedicated thread. The same
                    // token is given to StartNew, so a source cancelled before the task starts
                    // keeps it from running.
                    _licenseProlongationTask = Task.Factory.StartNew(
                        () =>
                            this.ProlongateActiveLicenseMonitor(
                                cancellationToken),
                        cancellationToken,
                        TaskCreationOptions.LongRunning,
                        TaskScheduler.Default);
                }
            }
        }
    }

    private void DisablePeriodicLicenseProlongation(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // The unlocked test skips the lock when no monitor exists. The locked test makes
        // concurrent stops tear down a given task only once.
        if (_licenseProlongationTask is not null)
        {
            lock (somethingGlobalLock3)
            {
                if (_licenseProlongationTask is not null)
                {
                    var impendingCancellationTokenSource =
                        _licenseProlongationCancellationTokenSource;

                    var impendingLicenseProlongationTask =
                        _licenseProlongationTask;

                    // Cancels and clears both fields under the lock, so a later
                    // HandlePeriodicLicenseProlongation starts a fresh monitor instead of finding
                    // a stopped one.
                    impendingCancellationTokenSource?.Cancel();

                    _licenseProlongationCancellationTokenSource = null;
                    _licenseProlongationTask = null;

                    if (impendingCancellationTokenSource is not null)
                    {
                        if (impendingLicenseProlongationTask is not null)
                        {
                            // If the task is still running, disposal of the token source is
                            // deferred to a continuation so that it happens after the task
                            // finishes. Otherwise the source is disposed at once below.
                            if (!impendingLicenseProlongationTask.IsCompleted)
                            {
                                // When possible, don't wait for task's cancellation to also clean up the cancellation token source.
                                impendingLicenseProlongationTask.ContinueWith(
                                    _ =>
                                    {
                                        impendingCancellationTokenSource.Dispose();
                                    },
                                    TaskScheduler.Default);

                                return;
                            }
                        }

                        // Task could not exist or could be finished already; ready to cleanup now.
                        impendingCancellationTokenSource.Dispose();
                    }
                }
            }
        }
    }

    /// <summary>
    /// License of the memorized result. It may belong to a rejected license, and it is null after a
    /// failed call or before any validation.
    /// </summary>
    public LicenseInfo GetLicenseInfo(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return this.GetLastValidationResult(
            owner, executionOptions)?.License;
    }

    /// <summary>
    /// Exposes the backing field; only this class can set it.
    /// </summary>
    public DateTime? FirstLicenseValidationStartUtc
    {
        get
        {
            return _firstLicenseValidationStartTimeUtc;
        }
        private set
        {
            _firstLicenseValidationStartTimeUtc = value;
        }
    }

    public DateTime? FirstLicenseValidationEndUtc
    {
        get
        {
            return _firstLicenseValidationEndTimeUtc;
        }
        private set
        {
            _firstLicenseValidationEndTimeUtc = value;
        }
    }

    public DateTime? LastLicenseValidationStartUtc
    {
        get
        {
            return _lastLicenseValidationStartUtc;
        }
        private set
        {
            _lastLicenseValidationStartUtc = value;
        }
    }

    public DateTime? LastLicenseValidationEndUtc
    {
        get
        {
            return _lastLicenseValidationEndUtc;
        }
        private set
        {
            _lastLicenseValidationEndUtc = value;
        }
    }

    /// <summary>
    /// Reads _numberOfLicenseValidationAttempts, not the _numberOfLicenseValidations counter that
    /// Validate increments.
    /// </summary>
    public int NumberOfLicenseValidations
    {
        get
        {
            return _numberOfLicenseValidationAttempts;
        }
        private set
        {
            _numberOfLicenseValidationAttempts = value;
        }
    }

    /// <summary>
    /// Attaches the validation count and the last validation start time to the exception's Data
    /// under fixed keys, for diagnostics.
    /// </summary>
    public void AddLicensePropertiesToException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Exception ex)
    {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ils-validation-count", NumberOfLicenseValidations);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ils-last-validation-utc", this.LastLicenseValidationStartUtc);
    }

    /// <summary>
    /// Stops the periodic license prolongation.
    /// </summary>
    public void Cleanup(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Stopping the monitor is the only cleanup. The memorized result and the grace-period
        // state are kept.
        this.DisablePeriodicLicenseProlongation(
            owner, executionOptions);
    }

    /// <summary>
    /// Determines if the specified module is included in the license.
    /// </summary>
    /// <param name="owner">State of the owner object.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <param name="moduleCode">Code of the license module.</param>
    /// <returns><c>true</c> if the license module is part of the license, <c>false</c> otherwise.</returns>
    public bool IsModuleLicensed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string moduleCode)
    {
        // Only a valid memorized result counts. A missing or rejected result makes every module
        // unlicensed.
        var lastValidationResult = this.GetLastValidationResult(
            owner, executionOptions);

        if (lastValidationResult is null || !lastValidationResult.IsValid)
        {
            return false;
        }

        // The module code is matched exactly against the licensed codes, using the set's own
        // comparer.
        return lastValidationResult.License.LicensedModuleCodes.Contains(moduleCode);
    }

    private bool IsLicenseModuleCodeCovered(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HashSet<string> licensedModules,
        string moduleCode)
    {
        // A plain set lookup. Every coverage check in this class goes through here, with the
        // caller passing the set to use.
        return licensedModules.Contains(moduleCode);
    }

    private async Task ProlongateActiveLicenseMonitor(CancellationToken cancellationToken)
    {
        // The monitor runs outside any caller's context, so it creates its own owner and default
        // execution options.
        var owner = GlobalState.ForAuto("DraritixLicenseSystem", "ProlongateActiveLicenseMonitor");
        var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "ProlongateActiveLicenseMonitor");

        DraritixTrace.WriteLine(
            owner, executionOptions,
            "Start monitoring of license prolongation.",
            "itgenlic939",
            level: LoggingLevel.Debug,
            tags: LoggingTags.License);

        // Keep refreshing license thread data.
        while (!cancellationToken.IsCancellationRequested)
        {
            // Every 5 minutes during the grace period, otherwise every hour.
            var intervalSecondsBasic =
                this.IsLicenseServerUnreachableGracePeriodRunning(owner, executionOptions)
                    ? 300
                    : 3600;

            // Waits 300 s while a grace period runs and 3,600 s otherwise, before each pass, so
            // the first prolongation comes one interval after the monitor starts. Cancellation is
            // passed to the delay so a stop does not have to wait out the interval.
            await ThreadBasicUtility.Delay(
                owner, executionOptions,
                intervalSecondsBasic * 1000L,
                cancellationToken,
                "itgenlic940",
                "prolongate license monitoring",
                null,
                null,
                0,
                LoggingTags.License);

            try
            {
                // Prolongs the last valid result, not the memorized one, so a license keeps being
                // re-validated after a failure. Without a valid result holding both keys, the pass
                // only logs.
                var licenseValidationResult = _lastValidationResultSuccessToEnableLicenseGracePeriodWhenServerUnreachable;

                if (licenseValidationResult is not null
                    && licenseValidationResult.IsValid
                    && !string.IsNullOrEmpty(licenseValidationResult.LicenseKey)
                    && !string.IsNullOrEmpty(licenseValidationResult.ProlongationKey))
                {
                    var licenseKey = licenseValidationResult.LicenseKey;
                    var prolongationKey = licenseValidationResult.ProlongationKey;

                    var licenseKeyFileOrigin = licenseValidationResult.LicenseKeyFileOrigin;
                    var prolongationKeyFileOrigin = licenseValidationResult.ProlongationKeyFileOrigin;

                    if (string.IsNullOrEmpty(licenseKey))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenlic936", "No license key.");
                    }

                    if (string.IsNullOrEmpty(prolongationKey))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenlic937", "No prolongation key.");
                    }

                    // No provider manager is passed, so the request sends no pool identity. The
                    // false argument is the forceValidation flag, which DoValidateLicenseKey does
                    // not consult.
                    var newLicenseValidationResult = DoValidateLicenseKey(
                        owner, executionOptions,
                        licenseKey,
                        prolongationKey,
                        null,
                        false,
                        licenseKeyFileOrigin,
                        prolongationKeyFileOrigin);

                    // Unavailable results go through grace handling. Anything else, including a
                    // server rejection, is memorized directly and makes the license invalid at
                    // once.
                    if (newLicenseValidationResult.IsLicenseServiceUnavailable)
                    {
                        this.HandleUnreachableLicenseServer(
                            owner, executionOptions,
                            newLicenseValidationResult);
                    }
                    else
                    {
                        this.HandleSubmittedLicenseValidationResult(
                            owner, executionOptions,
                            newLicenseValidationResult);
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        "No successfully validated license available to prolongate.",
                        "itgenlic975",
                        level: LoggingLevel.Debug,
                        tags: LoggingTags.License);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the loop goes on with the next interval, so one bad pass
                // does not stop prolongation.
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Error in handling license prolongation. Exception: {ex}",
                    "itgenlic941",
                    level: LoggingLevel.Warning,
                    tags: LoggingTags.License);
            }
        }
    }

    /// <summary>
    /// Gets the minimum length of license keys in this license's format.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <returns>Length in number of characters/octets ('bytes').</returns>
    public int GetLicenseKeyMinimumLength(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Used by ExtractLicenseKeyFromText for the too-short check and its hint texts.
        return LICENSE_KEY_MIN_LENGTH;
    }

    /// <summary>
    /// Gets the maximum length of license keys in this license's format.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <returns>Length in number of characters/octets ('bytes').</returns>
    public int GetLicenseKeyMaximumLength(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Used by ExtractLicenseKeyFromText for the too-long check and its hint texts.
        return LICENSE_KEY_MAX_LENGTH;
    }

    /// <summary>
    /// Shape check. A 25-character key qualifies only without hyphens. A 29-character key qualifies
    /// only with exactly four hyphens, at positions 5, 11, 17 and 23, which gives five groups of
    /// five such as "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY". Every other length fails.
    /// </summary>
    public static bool IsPossibleDraritixLicenseKey(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string licenseKey)
    {
        if (string.IsNullOrEmpty(licenseKey))
        {
            return false;
        }
        else if (licenseKey.Length == LICENSE_KEY_MIN_LENGTH)
        {
            return false == licenseKey.Contains('-');
        }
        else if (licenseKey.Length != LICENSE_KEY_MAX_LENGTH)
        {
            return false;
        }
        else if (licenseKey.Count(d => d == '-') != 4)
        {
            return false;
        }
        else
        {
            // Visits i = 5, 11, 17 and 23 and stops at 29. Together with the count of four, this
            // rules out any hyphen elsewhere.
            for (var i = 5; i < LICENSE_KEY_MAX_LENGTH; i += 6)
            {
                if (licenseKey[i] != '-')
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Gets any forced license key from the current environment.
    /// </summary>
    /// <returns>Forced license key or empty string.</returns>
    public string GetForcedLicenseKey(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Returns the value of DRARITIX_LICX_KEY as read by the environment helper.
        return BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(
            owner, executionOptions,
            DraritixLicenseSystem.DraritixLicxVariableName);
    }

    /// <summary>
    /// Also used as the value of the "Type" row in the license details.
    /// </summary>
    public string GetTypeName(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return "Draritix License Service";
    }
}

/*
 * Wraps a CryptoLicensing `CryptoLicense` engine behind `ILicenceSystem` and chooses a license
 * server for it. `OwnCryptoLicense` builds the engine once under a lock, attaching the event
 * handlers, validation key and host assembly before publishing it. `FindBestLicenseServer` walks
 * the fixed server list, points the engine at each candidate, optionally pings it, and throws a
 * licence exception when no candidate qualifies. `GetIsLicensePresent` and `GetIsLicenseValid`
 * only read the engine field and the stored validation result, so they report false until
 * something has called `OwnCryptoLicense`. The timestamp and counter fields are static, so every
 * instance in the process shares them.
 */
using System.Runtime.CompilerServices;

using LogicNP.CryptoLicensing;

using Newtonsoft.Json;

using NodaTime;

using System.Diagnostics;
using System.Reflection;

using static Draritix.Basics.DraritixTrace;
using static Draritix.Basics.LoggingLevel;
using static Draritix.Basics.LoggingTags;
using static Draritix.Basics.StringifyFormat;
using static Draritix.Basics.TranslationsManual;
using static System.Reflection.Assembly;

using ExceptionEntry = Draritix.Basics.ProcessException.ExceptionEntry;

namespace Draritix.Basics
{
    /// <summary>
    /// Manages a license at the level of a machine.
    /// </summary>
    internal partial class CryptoLicensingLicenceSystem : ILicenceSystem
    {
        private const int minimumWaitMilliseconds = 1500;
        private const int retryWaitMilliseconds = 1250;
        private const int maximumRetries = 6;
        private const string keySeparator = "#";
        private const string serviceFileName = "Service.asmx";

        /// <summary>
        /// Key used by the crypto license engine to validate licenses.
        /// </summary>
        private const string ValidationKey = "VALIDATION_KEY_PLACEHOLDER";

        /// <summary>
        /// Nullable, so that "no server chosen yet" stays distinguishable from a real name, URL or
        /// time.
        /// </summary>
        private string? currentLicenseServerUrl;
        private DateTime? currentLicenseServerSelectedUtc;
        private string? currentLicenseServerName;
        private DateTime? currentLicenseServerCheckedUtc;

        /// <summary>
        /// Last license server that validated a key, or failed to, and when; reported with failures.
        /// </summary>
        private string? lastSucceededLicenseValidationServer;
        private DateTime? lastSucceededLicenseValidationAtUtc;
        private string? lastFailedLicenseValidationServer;
        private DateTime? lastFailedLicenseValidationAtUtc;

        /// <summary>
        /// Null until `OwnCryptoLicense` publishes a fully configured engine. The presence and
        /// validity checks read it without locking and treat null as "no license".
        /// </summary>
        private CryptoLicense? cryptoLicensing;

        /// <summary>
        /// Guards engine creation in `OwnCryptoLicense`. It is per instance, so two instances of
        /// this class each build their own engine.
        /// </summary>
        private readonly object padLockCurrent = new object();

        private readonly DateTime referenceDateUtc = new DateTime(2021, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Static, so it is shared across instances, and it is reset to the current time whenever
        /// an engine is created.
        /// </summary>
        private static DateTime? unableToConnectDueToLimitEndUtc;
        private static DateTime lastEventUtc;

        /// <summary>
        /// These timestamps are static, so values written through any instance are seen by all of
        /// them.
        /// </summary>
        private static DateTime? lastGetLocalMachineCodeUtc;
        private static DateTime? lastInitWebRequestUtc;
        private static DateTime? lastIsMachineCodeValidUtc;
        private static DateTime? lastLoadCustomInfoUtc;
        private static DateTime? lastLoadEvaluationInfoUtc;
        private static DateTime? lastSaveCustomInfoUtc;
        private static DateTime? lastSaveEvaluationInfoUtc;
        private static DateTime? lastCumulativeRunTimeExceededUtc;
        private static DateTime? lastFloatingHeartBeatUtc;
        private static DateTime? lastLeaseExpiredUtc;
        private static DateTime? lastRunTimeExceededUtc;

        /// <summary>
        /// These counters are static as well, so they accumulate across every instance in the
        /// process.
        /// </summary>
        private static long countGetLocalMachineCode;
        private static long countInitWebRequest;
        private static long countIsMachineCodeValid;
        private static long countLoadCustomInfo;
        private static long countLoadEvaluationInfo;
        private static long countSaveCustomInfo;
        private static long countSaveEvaluationInfo;
        private static long countCumulativeRunTimeExceeded;
        private static long countFloatingHeartBeat;
        private static long countLeaseExpired;
        private static long countRunTimeExceeded;

        /// <summary>
        /// `GetIsLicenseValid` fails when this result carries an exception, even if the engine
        /// itself reports `Valid`.
        /// </summary>
        private LicenseValidationResult? licenseValidationResult;

        internal CryptoLicensingLicenceSystem()
        {
        }

        /// <summary>
        /// Gets the license file name.
        /// </summary>
        /// <param name="owner">Process state context.</param>
        /// <param name="executionOptions">Executions options which influence behavior.</param>
        /// <returns>License file name.</returns>
        string ILicenceSystem.GetLicenseFileName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Fixed name, independent of owner and options.
            return
                "draritix.lic";
        }
        
        public string GetLicenseSystemLabel(GlobalState owner, ExecutionOptions executionOptions)
        {
            return "CryptoLicensing";
        }

        public int NumberOfLicenseValidations {get; set; }

        void ILicenceSystem.Initialize(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Only prepares the HTTP helper. The engine itself is created later, on first use, by
            // `OwnCryptoLicense`.
            HttpHelper.Initialize(owner, executionOptions);
        }

        /// <summary>
        /// 8000 ms, i.e. 8 seconds.
        /// </summary>
        private int timeoutMilliseconds = 8000;

        /// <summary>
        /// Convert string to integer.
        /// </summary>
        /// <param name="owner">Process state context.</param>
        /// <param name="executionOptions">Execution options in which context the value of the situation is queried when it might be situation dependent.</param>
        /// <param name="val">Text to convert.</param>
        /// <returns>Result.</returns>
        private static int? GetInt32OrNull(GlobalState owner, ExecutionOptions executionOptions, string? val)
        {
            // Only the exact text "0", null or empty gives null. Anything else goes through
            // `Convert.ToInt32`, which throws on non-numeric text or values outside the int range.
            // For example, "42" gives 42, "0" gives null, but "00" gives 0 because it does not
            // match the "0" pattern.
            return
                val switch
                {
                    "0" => null,
                    _ when string.IsNullOrEmpty(val) => null,
                    _ => Convert.ToInt32(val),
                };
        }

        /// <summary>
        /// Names and URLs of the license servers.
        /// </summary>
        private static List<(string, string)>? serverNameUrls;

        /// <summary>
        /// Searches for the appropriate license service.
        /// </summary>
        /// <param name="owner">Process state context.</param>
        /// <param name="executionOptions">Execution options in which context the value of the situation is queried when it might be situation dependent.</param>
        /// <param name="cryptoLicense">Crypto license object.</param>
        /// <param name="testServerAliveness">If true, tests aliveness before selecting the server.</param>
        /// <param name="excludedServerUrls">Optional collection of excluded license server URLs.</param>
        /// <returns>License server URL and name.</returns>
        private static (string serverPingUrl, string serverUrl) FindBestLicenseServer(
            GlobalState owner,
            ExecutionOptions executionOptions,
            CryptoLicense cryptoLicense,
            bool testServerAliveness = true,
            HashSet<string>? excludedServerUrls = null)
        {
            // The shuffled sequence is loaded into a stack, and `Pop` then returns the last
            // enumerated element first.
            var serverNameUrlsInShuffledOrder = ServerNameUrls.Shuffle();

            var licenseServerNameUrlsInPriorityOrderRemain = new Stack<(string serverPingUrl, string serverUrl)>(serverNameUrlsInShuffledOrder);

            // The loop ends either by returning a candidate or by emptying the stack, which falls
            // through to the exception below.
            while (licenseServerNameUrlsInPriorityOrderRemain.Count > 0)
            {
                var startTestUtc = DateTime.UtcNow;
                var serverNameUrlsInPriorityOrderRemain = licenseServerNameUrlsInPriorityOrderRemain.Pop();
                var serverPingUrl = serverNameUrlsInPriorityOrderRemain.serverPingUrl;
                var serverUrl = serverNameUrlsInPriorityOrderRemain.serverUrl;

                // The URL is assigned before the exclusion and ping checks. A skipped or failed
                // candidate therefore still leaves the engine pointing at it, and after an
                // exhausted search it keeps the last popped URL.
                cryptoLicense.LicenseServiceURL = serverUrl;

                // Matching uses the set's own comparer on the full URL string.
                if (excludedServerUrls is not null && excludedServerUrls.Contains(serverUrl))
                {
                    WriteLine(owner, executionOptions, $"License server '{serverPingUrl}' is listed as to be excluded, removed from list of candidates.", "itgensln015", LoggingLevel.Debug, null, null, null, null, LoggingTags.License);

                    continue;
                }

                if (testServerAliveness)
                {
                    WriteLine(owner, executionOptions, $"Test proposed license server '{serverPingUrl}'.", "itgensln010", LoggingLevel.Debug, null, null, null, null, LoggingTags.License);
                    // The transaction is opened before the ping and always closed in the `finally`
                    // block, carrying the ping exception and the outcome.
                    var transaction = executionOptions.StartActivityExternalTransactionLocked(owner, "CryptoLicensing", "Ping", serverPingUrl, "request");
                    Exception? pingCommunicationException;
                    Exception? pingException = null;
                    bool? transactionOutcome = null;

                    try
                    {
                        // The code treats the returned exception as a communication failure; null
                        // means the server answered.
                        pingCommunicationException = cryptoLicense.PingLicenseService();

                        pingException = pingCommunicationException;
                        // `true` here only means the ping call completed; a failed ping still
                        // reaches the transaction through `pingException`.
                        transactionOutcome = true;

                        // Records `true` for the URL only when the ping returned no exception.
                        ProcessSessionGalvoDor.Register(serverUrl, pingCommunicationException == null);
                    }
                    catch (Exception x)
                    {
                        // A thrown exception is recorded as a failure and rethrown. It aborts the
                        // whole search instead of moving on to the next candidate, but the
                        // `finally` block still closes the transaction.
                        pingException = x;
                        transactionOutcome = false;

                        ProcessSessionGalvoDor.Register(serverUrl, false);

                        throw;
                    }
                    finally
                    {
                        executionOptions.EndActivityExternalTransactionLocked(owner, transaction, pingException, transactionOutcome);
                    }

                    if (pingCommunicationException == null)
                    {
                        WriteLine(owner, executionOptions, $"License server '{serverPingUrl}' is responding to a ping. Use it.", "itgensln011", LoggingLevel.Debug, null, null, null, null, LoggingTags.License);

                        return
                            (serverUrl, serverPingUrl);
                    }

                    WriteLine(owner, executionOptions, $"License server '{serverPingUrl}' not responding, removed from list of candidates.", "itgensln012", LoggingLevel.Warning, null, null, null, null, LoggingTags.License);

                    // Measured from the start of this candidate's iteration, logging included, and
                    // reported only for candidates that failed.
                    var duration = (DateTime.UtcNow - startTestUtc).TotalMilliseconds;

                    WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Pinging '{0}' took {1:N0} ms.", serverPingUrl, duration), "itgensln013", LoggingLevel.Debug, null, null, duration, null, LoggingTags.License);
                }
                else
                {
                    // Without the aliveness test, the first non-excluded popped candidate is
                    // returned without any network call.
                    WriteLine(owner, executionOptions, $"No alive test executed on proposed license server '{serverPingUrl}'.", "itgensln014", LoggingLevel.Debug, null, null, null, null, LoggingTags.License);

                    return
                        (serverUrl, serverPingUrl);
                }
            }

            // The message lists every configured server URL in anonymized form, excluded ones
            // included; `Item2` is the URL element of each pair.
            var licenseServerUrlsForMessage =
                ServerNameUrls
                    .Select(
                        x =>
                            HttpHelper.AnonymizeUrl(owner, executionOptions, x.Item2, false))
                    .ToList();

            var message =
                $"At least one of the following URLs should be accessible: {StringifyFormat.JoinNull(", ", licenseServerUrlsForMessage)}";

            throw
                new DraritixLicenceException(
                    owner, executionOptions,
                    "itgenlic773",
                    GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic773_user_message"),
                    message);
        }

        /// <summary>
        /// Built once, lazily, and never replaced. Each pair holds a label and a full service URL.
        /// `FindBestLicenseServer` deconstructs the pairs by position, so the label lands in
        /// `serverPingUrl` and the URL in `serverUrl`.
        /// </summary>
        private static IEnumerable<(string, string)> ServerNameUrls
        {
            get
            {
                // The outer check skips the lock once the list exists. The inner check stops a
                // thread that waited on the lock from building the list a second time.
                if (serverNameUrls is null)
                {
                    lock (licenseDiskAccess)
                    {
                        if (serverNameUrls is null)
                        {
                            // Appended to each host, so every entry ends in the same service path.
                            const string endPointLocation = "/Service.asmx";

                            serverNameUrls =
                            [
                                ("server1", "https" + ":" + "//" + "licenseservice1.example" + endPointLocation),
                                ("server2", "https" + ":" + "//" + "licenseservice2.example" + endPointLocation),
                                ("server3", "https" + ":" + "//" + "licenseservice3.example" + endPointLocation),
                                ("server4", "https" + ":" + "//" + "licenseservice4.example" + endPointLocation),
                            ];
                        }
                    }
                }

                return serverNameUrls;
            }
        }

        /// <summary>
        /// Gets the crypto license engine, instantiating it on first use.
        /// </summary>
        /// <param name="owner">Process state context.</param>
        /// <param name="executionOptions">Execution options in which context the value of the situation is queried when it might be situation dependent.</param>
        /// <returns>Crypto license engine.</returns>
        private CryptoLicense OwnCryptoLicense(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Double-checked creation: the lock is taken only while no engine exists, and it is
            // rechecked inside for threads that waited.
            if (cryptoLicensing is null)
            {
                lock (padLockCurrent)
                {
                    if (cryptoLicensing is null)
                    {
                        WriteLine(owner, executionOptions, "Instantiating the crypto license engine.", "itgensln016", LoggingLevel.Debug, null, null, null, null, LoggingTags.License);

                        // The engine is configured in a local variable and stored in the field
                        // only at the end. Unlocked readers therefore never see an engine without
                        // its handlers, key or host assembly.
                        var cryptoLicensingLocal = new CryptoLicense();

                        // Handlers are attached only once, when the engine is built, so no
                        // subscription is doubled on the same engine.
                        cryptoLicensingLocal.OnGetLocalMachineCode += CryptoLicense_OnGetLocalMachineCode;
                        cryptoLicensingLocal.OnInitWebRequest += CryptoLicense_OnInitWebRequest;
                        cryptoLicensingLocal.OnIsMachineCodeValid += CryptoLicense_OnIsMachineCodeValid;
                        cryptoLicensingLocal.OnLoadCustomInfo += CryptoLicense_OnLoadCustomInfo;
                        cryptoLicensingLocal.OnLoadEvaluationInfo += CryptoLicense_OnLoadEvaluationInfo;
                        cryptoLicensingLocal.OnSaveCustomInfo += CryptoLicense_OnSaveCustomInfo;
                        cryptoLicensingLocal.OnSaveEvaluationInfo += CryptoLicense_OnSaveEvaluationInfo;

                        cryptoLicensingLocal.CumulativeRunTimeExceeded += CryptoLicense_CumulativeRunTimeExceeded;
                        cryptoLicensingLocal.FloatingHeartBeat += CryptoLicense_FloatingHeartBeat;
                        cryptoLicensingLocal.LeaseExpired += CryptoLicense_LeaseExpired;
                        cryptoLicensingLocal.RunTimeExceeded += CryptoLicense_RunTimeExceeded;

                        unableToConnectDueToLimitEndUtc = DateTime.UtcNow;
                        cryptoLicensingLocal.ValidationKey = ValidationKey;
                        // `GetExecutingAssembly` (imported statically from `Assembly`) returns the
                        // assembly containing this code, not necessarily the application's entry
                        // assembly.
                        cryptoLicensingLocal.HostAssembly = GetExecutingAssembly();

                        WriteLine(owner, executionOptions, $"Host is '{cryptoLicensingLocal.HostAssembly.FullName}'.", "itgensln005", LoggingLevel.Debug, null, null, null, null, LoggingTags.License);
                        WriteLine(owner, executionOptions, "Crypto license engine started in extensive mode.", "itgensln006", LoggingLevel.Debug, null, null, null, null, LoggingTags.License);

                        cryptoLicensing = cryptoLicensingLocal;
                    }
                }
            }

            return
                cryptoLicensing;
        }

        public DateTime? FirstLicenseValidationStartUtc { get; set; }
        public DateTime? FirstLicenseValidationEndUtc { get; set; }
        public DateTime? LastLicenseValidationStartUtc { get; set; }
        public DateTime? LastLicenseValidationEndUtc { get; set; }

        /// <summary>
        /// Gets a value indicating whether a license is present.
        /// </summary>
        /// <param name="owner">Process state context.</param>
        /// <param name="executionOptions">Execution options in which context the value of the situation is queried when it might be situation dependent.</param>
        /// <returns>Value indicating whether a license is present.</returns>
        public bool GetIsLicensePresent(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The field is read once into a local so that the null check and the `ID` check use
            // the same engine. This method never creates the engine.
            var localLicense = cryptoLicensing;

            if (localLicense is null)
            {
                return false;
            }

            // An `ID` of 0 is taken to mean that no license has been loaded into the engine.
            if (localLicense.ID == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets a value indicating whether a license is valid.
        /// </summary>
        /// <param name="owner">Process state context.</param>
        /// <param name="executionOptions">Execution options in which context the value of the situation is queried when it might be situation dependent.</param>
        /// <returns>Value indicating whether a license is valid.</returns>
        public bool GetIsLicenseValid(GlobalState owner, ExecutionOptions executionOptions)
        {
            // As in `GetIsLicensePresent`, the engine is read once and never created here.
            var localLicense = cryptoLicensing;

            if (localLicense is null)
            {
                return false;
            }

            if (localLicense.Status != LicenseStatus.Valid)
            {
                return false;
            }

            // A missing result passes; only a result that carries an exception fails. For example,
            // an engine with `Valid` status plus a stored result holding an exception yields
            // false.
            if (licenseValidationResult?.Exception is not null)
            {
                return false;
            }

            return true;
        }
    }
}

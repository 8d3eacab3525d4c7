/*
 * Fetches device information and validates internet-facing IP addresses by calling the Customer
 * Service, with retry loops, waits between tries and in-memory caches of results. GetMyInfo holds
 * one lock for all DRARETROs, sends the info request until it succeeds or the tries run out, and
 * on final failure probes a test path to choose the error code it throws. ValidateForLocation
 * first checks the validate cache for both client perspectives and otherwise calls Validate.
 * Validate holds one of 256 locks picked by the cache key, retries with a doubling interval and
 * stores cacheable answers through StoreCachedValidateResponse. When the Customer Service must not
 * be called, GetMyInfo returns null and Validate returns a locally built accepted response.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
namespace Draritix.Basics
{
    /// <summary>
    /// Utilities for the Draritix Customer Service which serves user and license related services.
    /// </summary>
    public static partial class CustomerServiceClientUtility
    {
        /// <summary>
        /// Cache entry with its store time so freshness can be determined
        /// (see <see cref="IpValidationCacheLifetimes"/>).
        /// </summary>
        private readonly struct CachedIpValidationEntry
        {
            public readonly ValidateResponse Response;
            public readonly DateTime StoredUtc;

            public CachedIpValidationEntry(ValidateResponse response, DateTime storedUtc)
            {
                Response = response;
                StoredUtc = storedUtc;
            }
        }

        /// <summary>
        /// Retrieve information on the installation from the Customer Service.
        /// </summary>
        /// <param name="owner">Owning global status to use.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="manager">Connection manager.</param>
        /// <param name="draretro">Computer unique number assigned by Draritix.</param>
        /// <param name="iuid">User unique number assigned by Draritix.</param>
        /// <param name="dataContainerId">Data container ID; sent along for correlation in logging.</param>
        /// <param name="allowFromCache">If <c>true</c>, allow to read an earlier result for the same DRARETRO.</param>
        /// <param name="maxTries">Maximum number of tries; determined by whether the application is interactive.</param>
        /// <param name="tryIntervalSec">Interval between tries; determined by whether the application is interactive.</param>
        /// <param name="ignoreApplicationResolveErrors">Whether to ignore errors resolving the application.</param>
        /// <returns>The information retrieved.</returns>
        public static MyInfoResponse GetMyInfo(GlobalState owner, ExecutionOptions executionOptions,
                                               IBasicProviderManager manager,
                                               string draretro, string iuid, string dataContainerId,
                                               bool allowFromCache = false,
                                               Int32? maxTries = null, Int32? tryIntervalSec = null,
                                               bool ignoreApplicationResolveErrors = false)
        {
            // An empty or null DRARETRO fails before anything is registered, cached or sent.
            if (String.IsNullOrEmpty(draretro))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgencsy049", "Missing DRARETRO.");
            }

            // Registered before the skip check, so the DRARETRO is recorded even when no request
            // is made.
            RegisterDraretro(owner, executionOptions, draretro);

            // When the Customer Service must not be called, the result is null rather than an
            // exception, so callers of GetMyInfo have to handle a null response.
            if (GetNeverCallsCustomerService(owner, executionOptions))
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Skip 'GetMyInfo' to avoid recursive loops.",
                    "itgencsy078",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.CustomerServiceLoggerTags);

                return null;
            }

            // Interactivity decides how long a failing retrieval may take: shorter for interactive
            // use, longer for background use.
            bool isInteractive;
            try
            {
                // A resolve failure here is caught just below and treated as interactive, so it
                // never stops the retrieval.
                Application application = Application.GetMyApp(owner, executionOptions, ignoreApplicationResolveErrors);
                // The unset placeholder application counts as interactive, which selects the
                // shorter retry schedule.
                if (ReferenceEquals(application, Application.UnsetApplication))
                {
                    isInteractive = true;
                }
                else
                {
                    isInteractive = application.IsInteractive;
                }
            }
            catch (Exception)
            {
                // Any exception from resolving the application falls back to the interactive
                // schedule instead of failing the call.
                isInteractive = true;
            }

            if (isInteractive)
            {
                // Interactive: 3 tries at 5 seconds. Because failures are counted from zero and
                // the throw happens only once executedTries has reached maxTries, failures at 0, 1
                // and 2 sleep 5 seconds each and the failure at 3 throws, so a fully failing call
                // waits about 15 seconds.
                maxTries = 3;
                tryIntervalSec = 5;
            }
            else
            {
                // Background: with 8 tries at 15 seconds, failures at 0 through 7 each sleep, so a
                // fully failing call waits about 120 seconds before the exception.
                maxTries = 8;
                tryIntervalSec = 15;
            }

            // Counts sends, including the successful one; it is also attached to an escaping
            // exception for diagnosis.
            Int32 executedTries = 0;
            MyInfoResponse myInfoResponse = null;

            try
            {
                // Cheap check outside the lock, repeated inside it, so concurrent callers for the
                // same DRARETRO usually wait for one request rather than each sending their own.
                if (!allowFromCache || !myInfoCache.TryGetValue(draretro, out myInfoResponse))
                {
                    // myInfoLock is one lock for every DRARETRO, so all uncached retrievals in the
                    // process run one at a time.
                    lock (myInfoLock)
                    {
                        // With allowFromCache false the cache is never read, so each such caller
                        // sends its own request, one after the other under the lock.
                        if (!allowFromCache || !myInfoCache.TryGetValue(draretro, out myInfoResponse))
                        {
                            // Start time for the duration logged after the loop; the duration
                            // includes the sleeps between tries.
                            DateTime startedUtc = DateTime.UtcNow;

                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Query information for DRARETRO '{draretro}'.",
                                "itgencsy079",
                                LoggingLevel.Debug,
                                null,
                                null,
                                null,
                                null,
                                LoggingTags.CustomerServiceLoggerTags);

                            // Set only after a response has been handled; a failure either throws
                            // out of the loop or sleeps and goes round again.
                            bool finished = false;

                            // IUID and data container ID are registered once per retrieval, before
                            // the first try.
                            RegisterIuid(owner, executionOptions, iuid);
                            RegisterDataContainerId(owner, executionOptions, dataContainerId);

                            // License information is read once and reused for every try.
                            LicenseInfo licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                            while (!finished)
                            {
                                try
                                {
                                    // Application data is resolved inside the try, so a resolve
                                    // failure counts as a failed try and is retried like a network
                                    // error.
                                    string applicationName = Application.GetApplicationName(owner, executionOptions, ignoreApplicationResolveErrors);
                                    string applicationVersion = Application.GetApplicationVersion(owner, executionOptions, ignoreApplicationResolveErrors);
                                    string guiModule = Application.GetApplicationNameWithVersion(owner, executionOptions, ignoreApplicationResolveErrors);
                                    string guiModuleName = applicationName;
                                    string guiModuleVersion = applicationVersion;

                                    // Registers the module details that go out with this request,
                                    // so other code can read them.
                                    RegisterGuiModule(owner, executionOptions,
                                                      guiModule, guiModuleName, guiModuleVersion);

                                    // Rebuilt on each try, so TimeOccurredUtc reflects the moment
                                    // of that try, corrected by the known clock deviation.
                                    MyInfoRequest myInfoRequest = new MyInfoRequest
                                    {
                                        Draretro = draretro,
                                        LicenseContractCode = licenseInfo?.LicenseContractCode,
                                        LicenseKeyIdentifier = licenseInfo?.Id,
                                        ApplicationName = applicationName,
                                        ApplicationVersion = applicationVersion,
                                        Iuid = iuid,
                                        GuiOsUser = DeviceInfoUtility.UserLogonCodeWithDomain,
                                        GuiMachine = DeviceInfoUtility.MachineNameFull,
                                        GuiModule = guiModule,
                                        GuiModuleName = guiModuleName,
                                        GuiModuleVersion = guiModuleVersion,
                                        TimeOccurredUtc = CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions),
                                        PoolIdentity = manager?.GetPoolIdentity(owner, executionOptions),
                                        DataContainerID = dataContainerId
                                    };

                                    // The DRARETRO is passed with the versioned endpoint path to
                                    // build the relative URL.
                                    string myInfoRelativeUrl = ConstructPath(owner, executionOptions, "/api/system/myinfo/v4", draretro);
                                    var myInfoEnvelope = new CustomerServiceEnvelope<MyInfoRequest>(myInfoRequest, myInfoRelativeUrl,
                                        true, true,
                                        myInfoRequest.Iuid, myInfoRequest.DataContainerID, false, true);

                                    // A null response is not treated as a failure: it ends the
                                    // loop, is cached, and is returned.
                                    myInfoResponse = SendMyInfoToCustomerService(owner, executionOptions, manager, myInfoEnvelope);
                                    if (myInfoResponse != null)
                                    {
                                        // Server time and the local time from the response feed
                                        // the clock deviation that GetUtcNowCorrected later
                                        // applies.
                                        RegisterComputerClockDeviation(owner, executionOptions, myInfoResponse.LocalUtcTimeModified, myInfoResponse.UtcTime);
                                    }

                                    // AddOrKeep leaves an existing entry in place, so a result
                                    // already cached for this DRARETRO is not replaced by a later one.
                                    myInfoCache.AddOrKeep(owner, executionOptions, draretro, myInfoResponse);

                                    // Only reached when the send and the caching did not throw.
                                    finished = true;
                                }
                                catch (Exception x)
                                {
                                    // A ValidationException with message code itgenaio002 is not
                                    // retried; any other exception may be retried while tries
                                    // remain.
                                    bool isRetryable = !(x is ValidationException validationException && validationException.MessageCode == "itgenaio002");

                                    // Either a non-retryable error or an exhausted try count ends
                                    // the retrieval with an exception.
                                    if (!isRetryable || executedTries >= maxTries)
                                    {
                                        // A lightweight request to the test path tells apart a
                                        // service that cannot be reached from a service that
                                        // answers but rejects the info call.
                                        string testRelativeUrl = ConstructPath(owner, executionOptions, "/test", draretro);
                                        string messageCode;

                                        try
                                        {
                                            // A GET with an empty body; its outcome only selects
                                            // the message code and never returns data to the
                                            // caller.
                                            string testResponseText = SendDirect(owner, executionOptions, manager, testRelativeUrl,
                                                                                 Array.Empty<byte>(), GetUserAgent(owner, executionOptions),
                                                                                 false, 3000L, null, "application/json", null, "GET");

                                            // Reachable but empty answer.
                                            if (String.IsNullOrEmpty(testResponseText))
                                            {
                                                messageCode = "itgencsy020";
                                            }
                                            else
                                            {
                                                // The test answer is parsed with the shared JSON
                                                // settings; a parse failure lands in the general
                                                // catch below.
                                                TestResponse testResponse = _deserializeObjectWithErrorDetail<TestResponse>(owner, executionOptions, testResponseText, BasicJsonUtility.DefaultJsonSerializerSettings);

                                                // Covers both a null parse result and an answer that
                                                // is not marked successful.
                                                if (testResponse?.Successful != true)
                                                {
                                                    // A failed test with server code itgenscr296 gets
                                                    // its own client code; any other failure gets the
                                                    // generic one.
                                                    if (testResponse?.MessageCode == "itgenscr296")
                                                    {
                                                        messageCode = "itgencsy247";
                                                    }
                                                    else
                                                    {
                                                        messageCode = "itgencsy244";
                                                    }
                                                }
                                                else
                                                {
                                                    // A successful test still maps some server codes to
                                                    // specific client codes, so the thrown code says how
                                                    // the service answered while the info call failed.
                                                    switch (testResponse.MessageCode)
                                                    {
                                                        case "itgenscr294":
                                                            messageCode = "itgencsy246";
                                                            break;
                                                        case "itgenscr317":
                                                            messageCode = "itgencsy248";
                                                            break;
                                                        default:
                                                            messageCode = "itgencsy245";
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception testException) when (testException is DraritixHttpException || testException is HttpRequestException)
                                        {
                                            // Transport-level failures of the test request (HTTP
                                            // or request errors) get their own code.
                                            messageCode = "itgencsy242";
                                        }
                                        catch (Exception)
                                        {
                                            // Any other failure of the test, such as a parse
                                            // error, gets the remaining code.
                                            messageCode = "itgencsy243";
                                        }

                                        // Boot-level translation keys are used for the message and
                                        // hint shown to the user.
                                        string messageText = Helpers.Translations.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy020_msg");
                                        string hintText = Helpers.Translations.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy020_hint");

                                        // The original failure is kept as the inner exception;
                                        // GetMessageCodeDefaulted receives it together with the
                                        // code chosen from the test.
                                        throw new ValidationException(owner, executionOptions,
                                            ValidationException.GetMessageCodeDefaulted(x, messageCode),
                                            messageText,
                                            hintText,
                                            null,
                                            null,
                                            x);
                                    }

                                    // Wait tryIntervalSec seconds between tries, as stated in
                                    // this log text.
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Retrieval of device information failed during try #{executedTries:N0}. Maximum number of tries is {maxTries:N0} with a interval of {tryIntervalSec:N0} sec.",
                                        "itgencsy080",
                                        LoggingLevel.Warning,
                                        null,
                                        null,
                                        null,
                                        executedTries,
                                        LoggingTags.CustomerServiceLoggerTags);

                                    // tryIntervalSec is always set by the interactivity branch
                                    // above, so .Value does not fail here.
                                    ThreadBasicUtility.Sleep(owner, executionOptions, tryIntervalSec.Value * 1000,
                                                             "itgencsy323",
                                                             "retry get my info", null, null, executedTries);
                                }

                                // Also runs after success, so a first-try success logs one try.
                                executedTries++;
                            }

                            // Includes every try and every sleep, from just after taking the lock
                            // to the end of the loop.
                            Double elapsedMsec = (DateTime.UtcNow - startedUtc).TotalMilliseconds;

                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Internet IPv6 address is {myInfoResponse?.IpV6Address}, UTC Internet time {myInfoResponse?.UtcTime} took {elapsedMsec:N0} ms across {executedTries:N0} tries.",
                                "itgencsy081",
                                LoggingLevel.Debug,
                                null,
                                null,
                                elapsedMsec,
                                executedTries,
                                LoggingTags.CustomerServiceLoggerTags);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Context about the call is attached to the escaping exception, and throw;
                // rethrows it with its stack trace kept.
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-get-my-info-draretro", draretro);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-get-my-info-allow-cache", allowFromCache);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-get-my-info-tries-executed", executedTries);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-get-my-info-tries-max", maxTries);
                throw;
            }

            // Either the cached result, the freshly fetched one, or null if the service answered
            // with nothing.
            return myInfoResponse;
        }

        /// <summary>
        /// Whether a validate response may be stored in the cache: accepted addresses and
        /// refusals that are not technical refusals.
        /// </summary>
        public static bool IsCacheable(ValidateResponse validateResponse)
        {
            // Accepted answers can always be cached; refusals only when IsTechnicalRefusal does
            // not classify their reason code as technical. The argument must not be null; Validate
            // checks this before storing.
            return validateResponse.IsIpAddressAccepted || !IpValidationCacheLifetimes.IsTechnicalRefusal(validateResponse.RejectionReasonCode);
        }

        /// <summary>
        /// Attempts to find a fresh cached validate response for the cache key; a stale entry is removed.
        /// </summary>
        private static bool TryGetCachedValidateResponse(string cacheKey, [NotNullWhen(true)] out ValidateResponse validateResponse)
        {
            // apf maps cache keys to responses together with the time each was obtained.
            if (apf.TryGetValue(cacheKey, out CustomerServiceValidateResponse entry))
            {
                // Freshness is decided from the accepted flag and the age of the entry, so
                // accepted and refused answers can expire differently.
                if (IpValidationCacheLifetimes.IsFresh(entry.Response.IsIpAddressAccepted, entry.ObtainedUtc, DateTime.UtcNow))
                {
                    validateResponse = entry.Response;
                    return true;
                }

                // A stale entry is dropped on read, so it is not found again and the caller sends
                // a new request.
                RemoveCacheEntry(new KeyValuePair<string, CustomerServiceValidateResponse>(cacheKey, entry));
            }

            // Not found or stale: the caller must ask the Customer Service.
            validateResponse = null;
            return false;
        }

        /// <summary>
        /// Removes the cache entry, but only when it has not been replaced in the meantime.
        /// </summary>
        private static void RemoveCacheEntry(KeyValuePair<string, CustomerServiceValidateResponse> entry)
        {
            ((ICollection<KeyValuePair<string, CustomerServiceValidateResponse>>)apf).Remove(entry);
        }

        /// <summary>
        /// Stores a cacheable validate response; stale entries are purged when the cache is full.
        /// </summary>
        private static void StoreCachedValidateResponse(string cacheKey, ValidateResponse validateResponse)
        {
            // Null-safe only because callers pass a non-null response; refusals that are not
            // cacheable are dropped here.
            if (!IsCacheable(validateResponse))
            {
                return;
            }

            // One timestamp is used for purging and as the time the new entry was obtained.
            DateTime nowUtc = DateTime.UtcNow;

            // At 100,000 entries stale ones are purged first; if that frees nothing below the
            // limit, everything is cleared, so the cache size stays bounded.
            if (apf.Count >= 100000)
            {
                // Entries are removed while the cache is being enumerated; each removal goes
                // through RemoveCacheEntry, which leaves a pair alone if its value has changed.
                foreach (KeyValuePair<string, CustomerServiceValidateResponse> entry in apf)
                {
                    if (!IpValidationCacheLifetimes.IsFresh(entry.Value.Response.IsIpAddressAccepted, entry.Value.ObtainedUtc, nowUtc))
                    {
                        RemoveCacheEntry(entry);
                    }
                }

                // When nearly all entries are still fresh, clearing everything is the fallback
                // that keeps the bound.
                if (apf.Count >= 100000)
                {
                    apf.Clear();
                }
            }

            // The indexer overwrites any existing entry, so the latest cacheable answer for a key
            // wins.
            apf[cacheKey] = new CustomerServiceValidateResponse(validateResponse, nowUtc);
        }

        /// <summary>
        /// Cache key construction by IP and client perspective.
        /// </summary>
        private static string GetValidateCacheKey(IPAddress ipAddress, bool concernsPublicContent)
        {
            // The address text, a '#', then the bool as True or False, so the same address gets
            // two separate entries for public and non-public content.
            return ipAddress.ToString() + '#' + concernsPublicContent;
        }

        /// <summary>
        /// Attempts to find a cached validate response for the given address and client perspective.
        /// </summary>
        public static bool TryGetCachedValidateResponse(IPAddress externalIpV6Address, bool concernsPublicContent, [NotNullWhen(true)] out ValidateResponse validateResponse)
        {
            // No address means nothing can be looked up; this returns a miss instead of throwing.
            if (externalIpV6Address == null)
            {
                validateResponse = null;
                return false;
            }
            return TryGetCachedValidateResponse(GetValidateCacheKey(externalIpV6Address, concernsPublicContent), out validateResponse);
        }

        /// <summary>
        /// Validate IP-draretro-iuid and data container id with the Customer Service.
        /// </summary>
        /// <param name="owner">Owning global status to use.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="manager">Connection manager.</param>
        /// <param name="draretro">Computer unique number assigned by Draritix.</param>
        /// <param name="iuid">User unique number assigned by Draritix.</param>
        /// <param name="dataContainerId">Data container ID; sent along for correlation in logging.</param>
        /// <param name="concernsPublicContent">Whether this is a website.</param>
        /// <param name="externalIpV6Address">Internet facing IP address to verify.</param>
        /// <param name="externalIpV6Port">Internet facing IP port to verify.</param>
        /// <param name="allowFromCache">
        /// If <c>true</c>, allo wto read an equivalent result from an earlier call to the Validate
        /// function.
        /// </param>
        /// <param name="maxTries">Maximum number of tries.</param>
        /// <param name="tryIntervalSec">If a request fails, wait x seconds before retrying.</param>
        /// <param name="guiLanguageCode">User interface language code, for example 'nl'.</param>
        /// <param name="callContextCode">A code which describes the context in which the function is called.</param>
        /// <returns>The determined information and validity.</returns>
        public static ValidateResponse ValidateForLocation(GlobalState owner, ExecutionOptions executionOptions,
                                                           IBasicProviderManager manager,
                                                           string draretro, string iuid, string dataContainerId, bool concernsPublicContent,
                                                           IPAddress externalIpV6Address, Nullable<UInt16> externalIpV6Port, bool allowFromCache,
                                                           Int32? maxTries, Int32? tryIntervalSec,
                                                           string guiLanguageCode,
                                                           string callContextCode)
        {
            // Without an address or with the cache disabled, the call goes straight to Validate.
            if (allowFromCache && externalIpV6Address != null)
            {
                // The requested perspective is tried first; a fresh answer cached for the other
                // perspective of the same address is also accepted.
                if (TryGetCachedValidateResponse(externalIpV6Address, concernsPublicContent, out ValidateResponse cachedResponse) ||
                    TryGetCachedValidateResponse(externalIpV6Address, !concernsPublicContent, out cachedResponse))
                {
                    return cachedResponse;
                }
            }

            // Validate checks the cache again, for the requested perspective only, under its
            // per-key lock.
            return Validate(owner, executionOptions, manager, draretro, iuid, dataContainerId, concernsPublicContent,
                            externalIpV6Address, externalIpV6Port, allowFromCache, maxTries, tryIntervalSec, guiLanguageCode, callContextCode);
        }

        /// <summary>
        /// Validate IP-draretro-iuid and data container id with the Customer Service.
        /// </summary>
        /// <param name="owner">Owning global status to use.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="manager">Connection manager.</param>
        /// <param name="draretro">Computer unique number assigned by Draritix.</param>
        /// <param name="iuid">User unique number assigned by Draritix.</param>
        /// <param name="dataContainerId">Data container ID; sent along for correlation in logging.</param>
        /// <param name="concernsPublicContent">Whether this is a website.</param>
        /// <param name="externalIpV6Address">Internet facing IP address to verify.</param>
        /// <param name="externalIpV6Port">Internet facing IP port to verify.</param>
        /// <param name="allowFromCache">
        /// If <c>true</c>, allo wto read an equivalent result from an earlier call to the Validate
        /// function.
        /// </param>
        /// <param name="maxTries">Maximum number of tries.</param>
        /// <param name="tryIntervalSec">If a request fails, wait x seconds before retrying.</param>
        /// <param name="guiLanguageCode">User interface language code, for example 'nl'.</param>
        /// <param name="callContextCode">A code which describes the context in which the function is called.</param>
        /// <returns>The determined information and validity.</returns>
        public static ValidateResponse Validate(GlobalState owner, ExecutionOptions executionOptions,
                                                IBasicProviderManager manager,
                                                string draretro, string iuid, string dataContainerId, bool concernsPublicContent,
                                                IPAddress externalIpV6Address, Nullable<UInt16> externalIpV6Port, bool allowFromCache,
                                                Int32? maxTries, Int32? tryIntervalSec,
                                                string guiLanguageCode,
                                                string callContextCode)
        {
            // Registered before any checks, so they are recorded even when the call then fails or
            // skips the service.
            RegisterDraretro(owner, executionOptions, draretro);
            RegisterIuid(owner, executionOptions, iuid);
            RegisterDataContainerId(owner, executionOptions, dataContainerId);

            // The address is required here, unlike in ValidateForLocation; its text is used for
            // the cache key, the logs and the bootstrap response.
            if (externalIpV6Address == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgencsy048", $"Missing IP address from context '{callContextCode}'.");
            }
            string entryKey = externalIpV6Address.ToString();

            if (GetNeverCallsCustomerService(owner, executionOptions))
            {
                // asi holds context codes already logged, so the skip message appears once per
                // context code.
                if (!asi.Contains(callContextCode))
                {
                    asi.Add(callContextCode);

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Skip '{nameof(Validate)}' to avoid recursive loops from context '{callContextCode}'.",
                        "itgencsy082",
                        LoggingLevel.Debug,
                        null,
                        entryKey,
                        null,
                        null,
                        LoggingTags.CustomerServiceLoggerTags,
                        null, null, null, null, null,
                        guiLanguageCode);
                }

                // The skip path never touches the cache or the network and returns an accepted
                // response.
                return GetBootstrapValidateResponse(owner, executionOptions, entryKey);
            }

            Int32 dynamicMaxTries;
            Int32 dynamicTryIntervalSec;
            // Each failed try doubles the wait before the next one.
            Int32 backOffFactor = 2;
            // Only a resolved application that is explicitly non-interactive gets the longer
            // schedule; a null application counts as interactive.
            if (Application.GetMyApp(owner, executionOptions, false)?.IsInteractive == false)
            {
                // Non-interactive defaults: 6 tries with the interval starting at 30 seconds.
                // Failures at executedTries 0 through 5 sleep 30, 60, 120, 240, 480 and 960
                // seconds, and the failure at 6 throws, after about 1,890 seconds of waiting.
                maxTries ??= 6;
                dynamicMaxTries = maxTries.Value;
                dynamicTryIntervalSec = tryIntervalSec ?? 30;
            }
            else
            {
                // Interactive defaults: 4 tries starting at 5 seconds. Sleeps of 5, 10, 20 and 40
                // seconds follow failures 0 through 3, and the failure at 4 throws, after about 75
                // seconds.
                maxTries ??= 4;
                dynamicMaxTries = maxTries.Value;
                dynamicTryIntervalSec = tryIntervalSec ?? 5;
            }

            Int32 executedTries = 0;
            ValidateResponse validateResponse = null;
            // Computed even when the cache is not read, because a fresh answer is stored under it
            // in either case.
            string cacheKey = GetValidateCacheKey(externalIpV6Address, concernsPublicContent);

            try
            {
                // Reading the cache before locking lets cached answers skip the lock entirely.
                if (!allowFromCache || !TryGetCachedValidateResponse(cacheKey, out validateResponse))
                {
                    // Striped lock keyed by cache key, so concurrent callers for the same
                    // IP serialize and only one of them issues the HTTP; the others then
                    // find the answer in the cache after the lock releases.
                    var perKeyLock = ape[StringComparer.Ordinal.GetHashCode(cacheKey) & 255];
                    // Masking with 255 always gives 0 to 255, even for negative hashes; for
                    // example a hash of -1 picks stripe 255. Different keys can share a stripe,
                    // which only makes them wait for each other.
                    lock (perKeyLock)
                    {
                        // A caller that waited on the lock usually finds the answer stored by the
                        // thread before it and sends nothing.
                        if (!allowFromCache || !TryGetCachedValidateResponse(cacheKey, out validateResponse))
                        {
                            DateTime startedUtc = DateTime.UtcNow;

                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Validate IP address '{entryKey}' for DRARETRO '{draretro}' and IUID '{iuid}' from context '{callContextCode}' with public content: {concernsPublicContent}.",
                                "itgencsy083",
                                LoggingLevel.Debug,
                                null,
                                entryKey,
                                null,
                                null,
                                LoggingTags.CustomerServiceLoggerTags,
                                null, null, null, null, null,
                                guiLanguageCode,
                                allowFromCache,
                                apf.Count);

                            bool fatalFailure = false;
                            // Application data is resolved before the retry loop, so a failure
                            // here is not retried and goes to the outer catch.
                            string applicationName = Application.GetApplicationName(owner, executionOptions, false);
                            string applicationVersion = Application.GetApplicationVersion(owner, executionOptions, false);
                            string guiModule = Application.GetApplicationNameWithVersion(owner, executionOptions, false);
                            string guiModuleName = applicationName;
                            string guiModuleVersion = applicationVersion;

                            RegisterIuid(owner, executionOptions, iuid);
                            RegisterDataContainerId(owner, executionOptions, dataContainerId);
                            RegisterGuiModule(owner, executionOptions,
                                              guiModule, guiModuleName, guiModuleVersion);

                            // License information is read once and reused for every try.
                            var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                            // The loop ends when a response has been received; failing tries
                            // either throw or sleep and repeat.
                            while (!fatalFailure)
                            {
                                try
                                {
                                    // Rebuilt on each try, so TimeOccurredUtc reflects the moment
                                    // of that try.
                                    ValidateRequest cipVR = new ValidateRequest
                                    {
                                        Draretro = draretro,
                                        IpV6Address = externalIpV6Address,
                                        IpV6Port = externalIpV6Port,
                                        LicenseContractCode = licenseInfo?.LicenseContractCode,
                                        LicenseKeyIdentifier = licenseInfo?.Id,
                                        ApplicationName = applicationName,
                                        ApplicationVersion = applicationVersion,
                                        Iuid = iuid,
                                        DataContainerId = dataContainerId,
                                        ConcernsPublicContent = concernsPublicContent,
                                        GuiOsUser = DeviceInfoUtility.UserLogonCodeWithDomain,
                                        GuiMachine = DeviceInfoUtility.MachineNameFull,
                                        GuiModule = guiModule,
                                        GuiModuleName = guiModuleName,
                                        GuiModuleVersion = guiModuleVersion,
                                        TimeOccurredUtc = CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions),
                                        PoolIdentity = manager?.GetPoolIdentity(owner, executionOptions),
                                        GuiLanguageCode = guiLanguageCode,
                                        // Original call that leads to the verification in the web server.
                                        OriginCode = callContextCode
                                    };

                                    // The DRARETRO is passed with the versioned validate path to
                                    // build the relative URL.
                                    string cipRelativeUrl = ConstructPath(owner, executionOptions, "/api/system/validate/v5", draretro);
                                    var cipJwtEnvelope = new CustomerServiceEnvelope<ValidateRequest>(cipVR, cipRelativeUrl,
                                        true, true,
                                        cipVR.Iuid, cipVR.DataContainerId, false, true);

                                    // A null response ends the loop without caching and is
                                    // returned as null.
                                    validateResponse = SendValidateToCustomerService(owner, executionOptions, manager, cipJwtEnvelope);
                                    if (validateResponse != null)
                                    {
                                        // Stored whether or not the cache was allowed for reading,
                                        // so later cached calls can use it.
                                        StoreCachedValidateResponse(cacheKey, validateResponse);
                                    }
                                    // The loop's exit flag is set once a response, even a refusal,
                                    // has come back.
                                    fatalFailure = true;
                                }
                                catch (Exception x)
                                {
                                    // Failures are counted from zero, so the exception comes on
                                    // the failure that happens with executedTries already at
                                    // dynamicMaxTries.
                                    if (executedTries >= dynamicMaxTries)
                                    {
                                        string messageText = null;
                                        string hintText = null;
                                        // When the main translations are not loaded yet, default
                                        // English texts are used with the same keys.
                                        if (Helpers.TranslationsIsResolved)
                                        {
                                            messageText = Helpers.Translations.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy047_msg_par1");
                                            hintText = Helpers.Translations.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy047_hint");
                                        }
                                        else
                                        {
                                            messageText = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
                                                "fenladex_csy047_msg_par1",
                                                "Could not validate device information such as external IP and clock drift from the Internet from context '{0}'.");

                                            hintText = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions,
                                                "fenladex_csy047_hint",
                                                "Please try again later.");
                                        }

                                        string msgText;
                                        // FormatSafe puts the call context code into the {0} of
                                        // the message text.
                                        msgText = messageText.FormatSafe(callContextCode);

                                        // The original failure is kept as the inner exception, and
                                        // the address text is passed along with the message.
                                        throw new ValidationException(owner, executionOptions,
                                            ValidationException.GetMessageCodeDefaulted(x, "itgencsy047"),
                                            msgText,
                                            hintText,
                                            null,
                                            entryKey,
                                            x);
                                    }
                                    else
                                    {
                                        // The full exception text is logged with each retry,
                                        // together with the current interval.
                                        DraritixTrace.WriteLine(owner, executionOptions,
                                            $"Retrieval of device information failed during try #{executedTries:N0} from context '{callContextCode}'. Maximum number of tries is {dynamicMaxTries:N0} with a interval of {dynamicTryIntervalSec:N0} sec: {x}",
                                            "itgencsy084",
                                            LoggingLevel.Warning,
                                            null,
                                            entryKey,
                                            null,
                                            executedTries,
                                            LoggingTags.CustomerServiceLoggerTags,
                                            null, null, null, null, null,
                                            guiLanguageCode,
                                            allowFromCache,
                                            apf.Count);

                                        // Sleeps the current interval, then doubles it for the
                                        // next failure.
                                        ThreadBasicUtility.Sleep(owner, executionOptions, dynamicTryIntervalSec * 1000,
                                                                 "itgencsy249",
                                                                 "retry validate device", null, null, executedTries);

                                        dynamicTryIntervalSec *= backOffFactor;
                                    }
                                }

                                // Also runs after success, so a first-try success logs one try.
                                executedTries++;
                            }

                            DateTime finishedUtc = DateTime.UtcNow;

                            // A null response is neither logged nor cached and is returned as
                            // null.
                            if (validateResponse != null)
                            {
                                // Includes every try and every backoff sleep since the lock was
                                // taken.
                                Double elapsedMsec = (finishedUtc - startedUtc).TotalMilliseconds;

                                // Accepted and refused answers are logged separately; a refusal
                                // includes its reason code and text.
                                if (validateResponse.IsIpAddressAccepted)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Internet IP address {validateResponse.IpV6Address} is valid for use. Assessment took {elapsedMsec:N0} ms across {executedTries:N0} tries. Original IP address {entryKey} ({validateResponse.Details}). {apf.Count:N0} cache entries.",
                                        "itgencsy058",
                                        LoggingLevel.Debug,
                                        null,
                                        entryKey,
                                        elapsedMsec,
                                        executedTries,
                                        LoggingTags.CustomerServiceLoggerTags,
                                        null, null, null, null, null,
                                        guiLanguageCode,
                                        allowFromCache,
                                        apf.Count);
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Internet IP address {validateResponse.IpV6Address} is NOT valid for use from context '{callContextCode}' due to error {validateResponse.RejectionReasonCode} - {validateResponse.RejectionReasonText}. Assessment took {elapsedMsec:N0} ms across {executedTries:N0} tries. Original IP address {entryKey} ({validateResponse.Details}). {apf.Count:N0} cache entries.",
                                        "itgencsy059",
                                        LoggingLevel.Debug,
                                        null,
                                        entryKey,
                                        elapsedMsec,
                                        executedTries,
                                        LoggingTags.CustomerServiceLoggerTags,
                                        null, null, null, null, null,
                                        guiLanguageCode,
                                        allowFromCache,
                                        apf.Count);
                                }
                            }
                        }
                    } // lock (perKeyLock)
                }
            }
            catch (Exception x)
            {
                // Context about the call is attached to the escaping exception, and throw;
                // rethrows it with its stack trace kept.
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-validate-context", callContextCode);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-validate-draretro", draretro);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-validate-iuid", iuid);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-validate-ipv6", entryKey);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-validate-allow-cache", allowFromCache);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-validate-tries-executed", executedTries);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-validate-tries-max", maxTries);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-validate-public-content", concernsPublicContent);
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-validate-cache-count", apf.Count);
                throw;
            }

            // Either the cached answer, the one just received, or null when the service returned
            // nothing.
            return validateResponse;
        }

        /// <summary>
        /// Used during bootstrapping when no other validate responses are available.
        /// </summary>
        /// <param name="owner">Owning global status to use.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="ipAddress">IP address to use.</param>
        /// <returns>A locally constructed validation response.</returns>
        private static ValidateResponse GetBootstrapValidateResponse(GlobalState owner, ExecutionOptions executionOptions, string ipAddress)
        {
            // One shared response object is reused while the address stays the same; a call for a
            // different address replaces it.
            if (asj == null || asj.IpV6Address != ipAddress)
            {
                lock (ask)
                {
                    // Check again in case another thread already constructed it.
                    if (asj == null || asj.IpV6Address != ipAddress)
                    {
                        // Assigning the field publishes the finished object, so readers outside
                        // the lock see either the old or the new response.
                        asj = new ValidateResponse
                        {
                            IsIpAddressAccepted = true,
                            QueryType = "code", 
                            IpV6Address = ipAddress
                        };
                    }
                }
            }

            // Every caller with the same address gets the same instance.
            return asj;
        }

        /// <summary>
        /// Find a short name of the Customer Service environment being used currently for monitoring.
        /// </summary>
        private static string GetCustomerServiceEnvironmentName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Builds a short label such as Env-Prod when a base URL is configured and the current
            // URI is the production constant, or just Local when no base URL is configured and the
            // URI contains localhost.
            StringBuilder cs = new StringBuilder(128);

            // The prefix marks that a base URL is configured in the runtime settings.
            if (!String.IsNullOrEmpty(RuntimeSettings.Current.Basics.CustomerService.BaseUrl))
            {
                cs.Append("Env-");
            }

            // An empty currentCustomerServiceBaseUri gives only the prefix, or an empty string when no base URL is
            // configured.
            if (!String.IsNullOrEmpty(currentCustomerServiceBaseUri))
            {
                // Exact string matches against the two known base URLs come before the localhost
                // test.
                if (currentCustomerServiceBaseUri == CustomerServiceClientUtility.CS_CURRENT_BASE_URL)
                {
                    cs.Append("Prod");
                }
                else if (currentCustomerServiceBaseUri == CustomerServiceClientUtility.CS_CURRENT_BASE_URL_TEST)
                {
                    cs.Append("Next");
                }
                else if (currentCustomerServiceBaseUri.Contains("localhost"))
                {
                    cs.Append("Local");
                }
                else
                {
                    // Any other non-empty URI is labelled Custom.
                    cs.Append("Custom");
                }
            }

            // An empty result means neither a configured base URL nor a current URI is set.
            return cs.ToString();
        }
    }
}

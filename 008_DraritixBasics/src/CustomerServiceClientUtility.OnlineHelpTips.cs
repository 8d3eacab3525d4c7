/*
 * Serves online help tips for a message code from the Draritix Customer Service, with a shared
 * in-process cache in front. The public GetOnlineHelpTips builds a fingerprint from the request
 * fields that shape the answer. It returns a fresh cached entry directly, or else takes a
 * per-fingerprint named lock and checks the cache again. If the entry is still stale it calls the
 * private overload, which builds and sends the web request. A successful response is stored in the
 * cache; a failure writes a time into tipRetrievalErrorsUtc so callers that ignore errors back off
 * for MinimalIntervalAfterRetrievalErrorSec.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// A low level interface to the Draritix Customer Service.
/// </summary>
/// <remarks>
/// Where applicable, the caller determines the operation mode and provides all relevant information.
/// 
/// Operation mode is 'Anonymous' or 'Authenticated':
/// - anonymous: no license key available, but at least host machine information;
/// - authenticated: license key available.
/// 
/// These are communicated to the web service settings of Draritix Customer Service which
/// can very finegranularly be determined on each call.
/// </remarks>
public static partial class CustomerServiceClientUtility
{
    /// <summary>
    /// In this file this value is used only as the wait limit passed to the named lock, not to
    /// judge a tip's age; the cache lifetime comes from CustomerServiceTipCache.GetLifetimeSec.
    /// </summary>
    private const int MaximumTipAgeSec = 3_000;

    // If a previous error, don't try to retrieve for this amount of time.
    private const int MinimalIntervalAfterRetrievalErrorSec = 1 * 300;

    /// <summary>
    /// Returns tips from the cache when fresh, otherwise fetches them under a per-fingerprint lock.
    /// Returns null when the error back-off applies, when the lock wait fails, when cancellation is
    /// ignored, or when a fetch error is ignored. Otherwise it returns the service result or
    /// rethrows. The maximum number of tips defaults to 3 when null, both in the cache key and in
    /// the request.
    /// </summary>
    public static OnlineHelpTipsResponse GetOnlineHelpTips(
                                                          GlobalState           owner,
                                                          ExecutionOptions      executionOptions,
                                                          SqlExecutionStep      sqlExecutionStep,
                                                          IBasicProviderManager manager,
                                                          string                draretro,
                                                          string                iuid,
                                                          string                dataContainerId,
                                                          string                messageCode,
                                                          string                guiLanguageCode,
                                                          string                preferredTipLanguageCode,
                                                          string                ultimateFallbackTipLanguageCode,
                                                          bool                  includeOtherLanguages,
                                                          int?                  maximumNumberOfTips,
                                                          bool                  internallyControlled,
                                                          bool                  needsRecentTips,
                                                          bool                  ignoreErrors,
                                                          string[]              tags,
                                                          string                category,
                                                          string                sortingOrder,
                                                          string                sourceCode)
    {
        // The key leaves out draretro, iuid, dataContainerId, guiLanguageCode, internallyControlled,
        // needsRecentTips and sourceCode, so requests differing only in those share one cache
        // entry, lock and error marker. A null maximum and an explicit 3 give the same key,
        // matching the default passed to the fetch below.
        var fingerprint =
            StringifyFormat.GetFingerprint(owner, executionOptions, nameof(GetOnlineHelpTips),
                                           messageCode, preferredTipLanguageCode,
                                           ultimateFallbackTipLanguageCode,
                                           includeOtherLanguages, maximumNumberOfTips ?? 3,
                                           StringifyFormat.JoinNull(",", tags), category,
                                           sortingOrder
                                          );

        // Every path below either assigns result, returns early or rethrows, so it needs no
        // initial value.
        OnlineHelpTipsResponse result;

        // The lifetime depends on needsRecentTips, which is not part of the fingerprint. Two
        // callers sharing an entry can therefore judge the same entry fresh and stale differently.
        var timeoutSec = CustomerServiceTipCache.GetLifetimeSec(owner, executionOptions, needsRecentTips);

        // Fetch new tip from on-line service when the tip is too old.
        var cachedEntry = CustomerServiceTipCache.Current.LookupEntry(fingerprint);

        // An entry whose LastRetrievalTimeUtc is null compares as not too old, because a lifted
        // comparison with null is false. Only a missing or purgeable entry forces a fetch in that
        // case. Example: retrieved at t with a lifetime of 600 s, the entry counts as stale once
        // now is past t + 600 s.
        if (cachedEntry == null ||                           // None found.
            cachedEntry.IsPurgeable() ||                     // Out of assigned generation.
            cachedEntry.LastRetrievalTimeUtc?.AddSeconds(timeoutSec) < DateTime.UtcNow)  // Too old entry.
        {
            // Only callers that ignore errors consult the error marker. A caller with ignoreErrors
            // false always tries again, even right after a failure.
            if (ignoreErrors && ShouldSkipRetrievalAfterRecentError(fingerprint))
            {
                // Logged at Debug so the back-off does not fill higher logging levels on every UI
                // poll.
                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         $"Skipped retrieving tips on message code '{messageCode}': a retrieval failed less than {MinimalIntervalAfterRetrievalErrorSec:N0} seconds ago.",
                                         "itgencsy298",
                                         LoggingLevel.Debug,
                                         messageCode:   messageCode,
                                         tags: LoggingTags.CustomerServiceLoggerTags);

                // Returning null here skips the lock entirely, so a burst of calls after a failure
                // costs only a dictionary lookup each.
                return null;
            }

            // Lock, otherwise the UI will poll excessively.
            var sndLock =
                _providerLock(owner, executionOptions)
                   .GetLock(owner, executionOptions,
                            sqlExecutionStep, "Static", fingerprint,
                            null, null, null,
                            null, null, null);

            // The same token is used for the lock wait. The fetch receives it only through
            // executionOptions.
            var cancellationToken = executionOptions.CancellationToken;

            // The wait sits outside the try/finally that releases the lock. A failed or cancelled
            // wait therefore never calls Release on a lock it does not hold.
            try
            {
                // A false result means the lock was not obtained within the limit. The caller then
                // gets null whether or not ignoreErrors is set.
                var lockResult = sndLock.Wait(owner, executionOptions, MaximumTipAgeSec, cancellationToken, "itgencsy275");
                if (!lockResult)
                {
                    return null;
                }
            }
            catch (OperationCanceledException exc) when (ignoreErrors)
            {
                // Cancellation while waiting is swallowed only when ignoreErrors is true.
                // Otherwise the OperationCanceledException propagates to the caller.
                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         $"Ignore error on retrieving tips: {exc}",
                                         "itgencsy228",
                                         LoggingLevel.Warning,
                                         messageCode:   exc.GetMessageCode(owner, executionOptions, "itgencsy229"),
                                         tags: LoggingTags.CustomerServiceLoggerTags);

                // Nothing was acquired, so there is nothing to release before returning.
                return null;
            }

            try
            {
                // Re-read after acquiring the lock, because another thread holding the same
                // fingerprint lock may have stored a fresh entry meanwhile.
                cachedEntry = CustomerServiceTipCache.Current.LookupEntry(fingerprint);

                // Freshly fetched by the previous thread? Double lock pattern. One should follow the
                // other asap; in time where you can have a couple of sips of coffee.
                if (!(cachedEntry == null ||                           // None found.
                      cachedEntry.IsPurgeable() ||                     // Out of assigned generation.
                      cachedEntry.LastRetrievalTimeUtc?.AddSeconds(timeoutSec) < DateTime.UtcNow))  // Too old entry.
                {
                    // This path serves a result that another thread stored while this one waited
                    // for the lock, so no second service call is made.
                    result = cachedEntry.Value.Tips;
                    // A stored response may carry a null tip list; it is counted as zero.
                    var nrOfTipsFromRecentlyChangedTipsCache = result.OnlineHelpTips?.Count ?? 0;

                    DraritixTrace.WriteLine(owner,
                                             executionOptions,
                                             $"Received tips from recently changed tips cache with {nrOfTipsFromRecentlyChangedTipsCache:N0} elements on message {messageCode} in {preferredTipLanguageCode} (ultimate fallback {ultimateFallbackTipLanguageCode}).",
                                             "itgencsy277",
                                             LoggingLevel.Debug,
                                             messageCode:   messageCode,
                                             nrOfProcessedRows: nrOfTipsFromRecentlyChangedTipsCache,
                                             tags: LoggingTags.CustomerServiceLoggerTags);
                }
                else
                {
                    // Only the service call itself is guarded here; cache storage below runs
                    // outside this catch.
                    try
                    {
                        // Delegates to the private overload, which validates DRARETRO, builds the
                        // request and sends it. The maximum is defaulted to 3 to match the
                        // fingerprint.
                        result = GetOnlineHelpTips(owner, executionOptions,
                                                   manager,
                                                   draretro,
                                                   iuid,
                                                   dataContainerId,
                                                   messageCode,
                                                   guiLanguageCode,
                                                   preferredTipLanguageCode,
                                                   ultimateFallbackTipLanguageCode,
                                                   includeOtherLanguages,
                                                   maximumNumberOfTips ?? 3,
                                                   internallyControlled,
                                                   needsRecentTips,
                                                   tags,
                                                   category,
                                                   sortingOrder,
                                                   sourceCode
                                                  );
                    }
                    catch (Exception exc)
                    {
                        // The marker is written before deciding whether to swallow or rethrow. A
                        // failure seen by a strict caller still makes later ignoring callers with
                        // the same fingerprint back off for 300 s.
                        _setRetrievalError(fingerprint);

                        DraritixTrace.WriteLine(owner,
                                                 executionOptions,
                                                 $"Retrieving tips on message code '{messageCode}' failed; further retrievals are skipped for {MinimalIntervalAfterRetrievalErrorSec:N0} seconds.",
                                                 "itgencsy299",
                                                 LoggingLevel.Debug,
                                                 messageCode:   messageCode,
                                                 tags: LoggingTags.CustomerServiceLoggerTags);

                        // With ignoreErrors the failure becomes a null result. The null is not
                        // cached, so a later call retries once the back-off has passed.
                        if (ignoreErrors)
                        {
                            DraritixTrace.WriteLine(owner,
                                                     executionOptions,
                                                     $"Ignore error on retrieving tips: {exc}",
                                                     "itgencsy308",
                                                     LoggingLevel.Warning,
                                                     messageCode:   exc.GetMessageCode(owner, executionOptions, "itgencsy309"),
                                                     tags: LoggingTags.CustomerServiceLoggerTags);

                            result = null;
                        }
                        else
                        {
                            // throw; keeps the original stack trace. The finally below still
                            // releases the lock.
                            throw;
                        }
                    }

                    // A null result, whether returned by the service or produced from an ignored
                    // error, is not stored. A missing entry then forces a fetch on the next call.
                    if (result != null)
                    {
                        // Successful retrieval should allow immediate retries; clear any error marker.
                        tipRetrievalErrorsUtc.TryRemove(fingerprint, out _);

                        // The entry value keeps the fingerprint with the response, under the same
                        // key used for lookup.
                        var cacheEntry = new CustomerServiceTipCacheEntryValue(fingerprint, result);

                        var newEntry = new StorageEntry<CustomerServiceTipCacheEntryValue>(cacheEntry, null, null);

                        // Storing happens while the lock is still held. A thread that waited on
                        // the same fingerprint then finds this entry on its re-read.
                        CustomerServiceTipCache.Current.Store(owner, executionOptions, fingerprint, newEntry);
                    
                        // This is the Count of the whole cache, not the number of tips in this
                        // response.
                        var nrOfTipsFromNewlyRetrievedTips = CustomerServiceTipCache.Current.Count;
                    
                        DraritixTrace.WriteLine(owner,
                                                 executionOptions,
                                                 $"Tips cache after adding new tip now contains {nrOfTipsFromNewlyRetrievedTips:N0} tips.",
                                                 "itgencsy227",
                                                 LoggingLevel.Debug,
                                                 messageCode:   messageCode,
                                                 nrOfProcessedRows: nrOfTipsFromNewlyRetrievedTips,
                                                 tags: LoggingTags.CustomerServiceLoggerTags);
                    }
                }
            }
            finally
            {
                // Released in finally so an exception rethrown from the fetch or the store does
                // not leave the fingerprint locked for other threads.
                sndLock.Release(owner, executionOptions, "itgencsy276");
            }
        }
        else
        {
            // Fast path taken without any locking; concurrent readers share the same cached
            // response object.
            result = cachedEntry.Value.Tips;
            var nrOfTips = result.OnlineHelpTips?.Count ?? 0;

            DraritixTrace.WriteLine(owner,
                                     executionOptions,
                                     $"Received tips from tips cache with {nrOfTips:N0} elements on message '{messageCode}' in '{preferredTipLanguageCode}' (ultimate fallback '{ultimateFallbackTipLanguageCode}').",
                                     "itgencsy226",
                                     LoggingLevel.Debug,
                                     messageCode:   messageCode,
                                     nrOfProcessedRows: nrOfTips,
                                     tags: LoggingTags.CustomerServiceLoggerTags);
        }

        // Reached from the fast path, from the re-read cache hit, or after a fetch. On the fetch
        // path the value may be null.
        return result;
    }

    /// <summary>
    /// Performs one uncached call to the service and returns its response, which may be null.
    /// DRARETRO must be present. Any failure after the DRARETRO check is annotated with the
    /// DRARETRO, message code and language codes before being rethrown.
    /// </summary>
    private static OnlineHelpTipsResponse GetOnlineHelpTips(
                                                            GlobalState           owner,
                                                            ExecutionOptions      executionOptions,
                                                            IBasicProviderManager manager,
                                                            string                draretro,
                                                            string                iuid,
                                                            string                dataContainerId,
                                                            string                messageCode,
                                                            string                guiLanguageCode,
                                                            string                preferredTipLanguageCode,
                                                            string                ultimateFallbackTipLanguageCode,
                                                            bool                  includeOtherLanguages,
                                                            int                   maximumNumberOfTips,
                                                            bool                  internallyControlled,
                                                            bool                  needsRecentTips,
                                                            string[]              tags,
                                                            string                category,
                                                            string                sortingOrder,
                                                            string                sourceCode)
    {
        // Usually required
        if (string.IsNullOrEmpty(draretro))
        {
            // Thrown before the try block, so this exception does not get the diagnostic Data
            // entries added in the catch below.
            throw new DraritixSystemException(owner, executionOptions,
                                               "itgencsy222",
                                               "Missing DRARETRO.");
        }

        // The DRARETRO is registered before any request is built, so it is registered even when the
        // request later fails.
        RegisterDraretro(owner, executionOptions, draretro);

        try
        {
            // Start time for the duration in the result log. It also covers the license lookup and
            // request building, not only the network call.
            var queryStart = DateTime.UtcNow;

            // Joined with ", " only for the log text; the fingerprint uses "," instead.
            var tagsStringified = StringifyFormat.JoinNull(", ", tags);

            DraritixTrace.WriteLine(owner, executionOptions,
                                     $"Query tips on message code '{messageCode}' and tags '{tagsStringified}'.",
                                     "itgencsy223",
                                     LoggingLevel.Debug,
                                     null, messageCode,
                                     tags: LoggingTags.CustomerServiceLoggerTags);

            // When no license info is returned, the contract code, key and license flags are all
            // sent as null. That corresponds to the anonymous mode described on the class.
            var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

            var licenseCode = licenseInfo?.LicenseContractCode;
            var licenseKey  = licenseInfo?.Id;
            // This value is sent as GuiIpV6AddressExternal in the request below.
            var hostExternalIpV4 = executionOptions.GuiExternalIpV6Address;

            var applicationNameWithoutVersion = Application.GetApplicationName(owner, executionOptions);
            var applicationVersion            = Application.GetApplicationVersion(owner, executionOptions);

            // Module and module name are both filled with the application name without version.
            var guiModule                = applicationNameWithoutVersion;
            var guiModuleName            = applicationNameWithoutVersion;
            var guiModuleVersion         = applicationVersion;
            // Stays null, so every OfficeUser field in the request below is sent as null.
            OfficeUserInformation officeUserInformation = null;

            // With a null manager, PoolIdentity is null and SessionId falls back to
            // DefaultSessionId. DateOccurredUtc is taken at build time, not at send time.
            var request =
                new OnlineHelpTipsRequest
                {
                    Draretro                             = draretro,
                    LicenseContractCode              = licenseCode,
                    LicenseKeyIdentifier             = licenseKey,
                    ApplicationNameWithoutVersion    = applicationNameWithoutVersion,
                    ApplicationVersion               = applicationVersion,
                    GuiOsUser                        = DeviceInfoUtility.UserLogonCodeWithDomain,
                    GuiMachine                       = DeviceInfoUtility.MachineNameFull,
                    GuiModule                        = guiModule,
                    GuiModuleName                    = guiModuleName,
                    GuiModuleVersion                 = guiModuleVersion,
                    DataContainerId                  = dataContainerId,
                    MessageCodeDisplayedLast         = messageCode,
                    Tags                             = tags,
                    Iuid                             = iuid,
                    GuiLanguageCode                  = guiLanguageCode,
                    PreferredTipLanguageCode         = preferredTipLanguageCode,
                    UltimateFallbackTipLanguageCode  = ultimateFallbackTipLanguageCode,
                    IncludeOtherLanguages            = includeOtherLanguages,
                    Category                         = category,
                    SortingOrder                     = sortingOrder,
                    PoolIdentity                     = manager?.GetPoolIdentity(owner, executionOptions),
                    DateOccurredUtc                  = DateTime.UtcNow,
                    MaximumNumberOfTips              = maximumNumberOfTips,
                    InternallyControlled             = internallyControlled,
                    NeedsRecentTips                  = needsRecentTips,
                    SourceCode                       = sourceCode,

                    CallerUser = null,
                    BuildDateUtc = null,
                    GuiIpV6AddressExternal = hostExternalIpV4,

                    GuiIpV6AddressInternal = null,

                    IpV6AddressExternalSender = null,
                    IsConsultantLicense = null,
                    IsFreemiumLicense    = licenseInfo?.IsFreemiumLicense,
                    IsPublicDataLicense = licenseInfo?.IsOpenDataLicense,
                    IsTrialLicense = licenseInfo?.IsTrialLicense,

                    Brand = null,

                    BuildTag = AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions)?.BuildTag,
                    CallerAction = null,

                    CallerApplUser = null,
                    CallerMachine = null,
                    CallerModule = null,
                    CallerOsUser = null,
                    GuiAction = null,
                    OfficeUserDropboxLogOnCode = officeUserInformation?.DropboxLogOnCode,
                    OfficeUserEmailAddress = officeUserInformation?.EmailAddress,
                    OfficeUserFirstName = officeUserInformation?.FirstName,
                    OfficeUserFriendlyName = officeUserInformation?.FriendlyName,
                    OfficeUserGoogleDriveLogOnCode = officeUserInformation?.GoogleDriveLogOnCode,
                    OfficeUserIcloudLogOnCode = officeUserInformation?.IcloudLogOnCode,
                    OfficeUserLastName = officeUserInformation?.LastName,
                    OfficeUserLogOnCode = officeUserInformation?.LogOnCode,
                    OfficeUserOneDriveLogOnCode = officeUserInformation?.OneDriveLogOnCode,
                    OfficeUserPhoneNumber = officeUserInformation?.PhoneNumber,
                    OfficeUserSigninNamePossibleAnonymized = officeUserInformation?.SigninNamePossiblyAnonymized,
                    ProviderName = null,
                    SessionId = manager?.SessionId ?? DefaultSessionId,
                    VersionLabel = AssemblyInfo.GetApplicationAssemblyInfo(owner, executionOptions)?.VersionLabel,
                    VersionNumber = null,
                    WindowTitle = null
                };
            
            // The DRARETRO is passed along with the endpoint path.
            var requestPath = ConstructPath(owner, executionOptions, "/api/system/onlinehelp/v1", draretro);

            // Wraps the request with its path, iuid and data container id for sending. The meaning
            // of the boolean flags is defined by CustomerServiceEnvelope.
            var cse =
                new CustomerServiceEnvelope<OnlineHelpTipsRequest>(request,
                                                                   requestPath,
                                                                   true,
                                                                   true,
                                                                   iuid,
                                                                   dataContainerId, false, true);

            // The response may be null; the counts below use null-conditional access so that case
            // logs zero tips.
            var result = SendOnlineHelpTipsToCustomerService(owner, executionOptions, manager, cse);

            // Milliseconds since queryStart, logged both in the text and as elapsedMilliseconds.
            var duration = (DateTime.UtcNow - queryStart).TotalMilliseconds;

            // Zero when either the response or its tip list is null.
            var tipCount = result?.OnlineHelpTips?.Count ?? 0;

            DraritixTrace.WriteLine(owner,
                                     executionOptions,
                                     $"Found {tipCount:N0} tips on message code {messageCode} in {preferredTipLanguageCode} (fallback {ultimateFallbackTipLanguageCode}), took {duration:N0} ms.",
                                     "itgencsy224",
                                     LoggingLevel.Debug,
                                     tags: LoggingTags.CustomerServiceLoggerTags,
                                     messageCode:   messageCode,
                                     elapsedMilliseconds: duration,
                                     nrOfProcessedRows: tipCount);

            // Not cached here; only the public overload stores results in CustomerServiceTipCache.
            return result;
        }
        catch (Exception exc)
        {
            // Context is attached to the exception's Data under fixed keys, so handlers and logs
            // further up can see which request failed.
            exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-get-tips-draretro", draretro);
            exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-get-tips-message-code", messageCode);
            exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-get-tips-preferred-language-code", preferredTipLanguageCode);
            exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-service-get-tips-fallback-language-code", ultimateFallbackTipLanguageCode);

            // throw; rethrows the same exception object, so the Data entries added above travel
            // with it.
            throw;
        }
    }

    /// <summary>
    /// Deserializes JSON with Newtonsoft and the given settings, returning whatever
    /// DeserializeObject yields. On failure a shortened copy of the payload, cut at 512, is added
    /// to the exception's Data before rethrowing. A null payload is recorded as null.
    /// </summary>
    private static T _deserializeObjectWithErrorDetail<T>(GlobalState owner, ExecutionOptions executionOptions, string payload, JsonSerializerSettings settings)
    {
        try
        {
            var result = JsonConvert.DeserializeObject<T>(payload, settings);

            return result;
        }
        catch (Exception exc)
        {
            // Only an excerpt is stored so that a large response body does not bloat the exception
            // data.
            exc.Data.AddOrKeepUntyped(owner, executionOptions,
                                      "draritix-customer-service-deserialize-payload", payload?.CutOutWithEllipsis(512)
                                     );

            throw;
        }
    }

    /// <summary>
    /// Returns the single NamedLock shared by all tip requests. Individual fingerprints get their
    /// own lock through GetLock on it.
    /// </summary>
    private static NamedLock _providerLock(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Double-checked locking. The outer test avoids taking tipRequestLocksLock on every call, and the inner
        // test ensures that only one NamedLock is ever created even if two threads pass the outer
        // test together.
        if (tipRequestLocks == null)
        {
            lock (tipRequestLocksLock)
            {
                if (tipRequestLocks == null)
                {
                    tipRequestLocks =
                        new NamedLock(owner, executionOptions,
                                      "itgencsy288",
                                      "OnlineHelpTips");
                }
            }
        }

        // Every caller receives the same instance once it has been created.
        return tipRequestLocks;
    }

    /// <summary>
    /// Reports whether a retrieval for this fingerprint failed within the last
    /// MinimalIntervalAfterRetrievalErrorSec seconds. Expired markers are removed as they are
    /// found. Example: failure at t, a call at t + 299 s is skipped, while a call at t + 301 s
    /// removes the marker and returns false.
    /// </summary>
    private static bool ShouldSkipRetrievalAfterRecentError(string fingerprint)
    {
        // No marker means no recent failure, so retrieval may go ahead.
        if (!tipRetrievalErrorsUtc.TryGetValue(fingerprint, out var timeUtc))
        {
            return false;
        }

        // Inclusive comparison: a call at exactly t + 300 s is still skipped.
        if (timeUtc.AddSeconds(MinimalIntervalAfterRetrievalErrorSec) >= DateTime.UtcNow)
        {
            return true;
        }

        // The expired marker is dropped here so the dictionary does not keep entries for
        // fingerprints that failed long ago.
        tipRetrievalErrorsUtc.TryRemove(fingerprint, out _);
        return false;
    }

    /// <summary>
    /// Records the current UTC time as the last failure for the fingerprint, overwriting any
    /// earlier time. It then prunes markers older than the back-off interval.
    /// </summary>
    private static void _setRetrievalError(string fingerprint)
    {
        var nowUtc = DateTime.UtcNow;
        // Written before the cleanup loop. The new entry is zero seconds old, so the loop never
        // removes it.
        tipRetrievalErrorsUtc[fingerprint] = nowUtc;

        // Opportunistic cleanup to keep the dictionary bounded.
        foreach (var pair in tipRetrievalErrorsUtc)
        {
            // Example: with now at t, a marker from t − 301 s is removed, while one from t − 299 s
            // is kept because it still blocks retries.
            if (pair.Value.AddSeconds(MinimalIntervalAfterRetrievalErrorSec) < nowUtc)
            {
                // ConcurrentDictionary allows removal while enumerating, so this does not throw
                // even if other threads change the dictionary at the same time.
                tipRetrievalErrorsUtc.TryRemove(pair.Key, out _);
            }
        }
    }
}

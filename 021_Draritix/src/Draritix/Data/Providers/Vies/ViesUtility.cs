/*
 * Looks up a VAT number through the VIES service via a shared ViesManager and returns its check
 * response, or null when nothing usable came back. GetViesInformation first consults
 * ViesCheckVatCache, then takes a lock obtained from the single static NamedLock built by
 * TargetLock, checks the cache again, and calls the service in a retry loop.
 * IsTransientConnectivityError decides which failures are retried, and GetTimeoutException builds
 * the error thrown when a per-try timeout is in use and the lock or the retries run out. Every
 * non-null response is stored in the cache, whether the number is valid or not.
 */
using System;
using System.Threading;
using Draritix.Basics;
using Padi.Vies;
using Padi.Vies.Errors;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.Vies;

/// <summary>
/// Central place to provide utilities related to Vies.
/// </summary>
public static class ViesUtility
{
    /// <summary>
    /// Fault text for a valid request with an invalid VAT number.
    /// </summary>
    private const string FaultInvalidVatNumber = "Valid request with an Invalid VAT Number";

    /// <summary>
    /// Constants denoting VIES return codes.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    private const string SERVICE_INVALID_INPUT = "INVALID_INPUT";
    /// <summary>
    /// Only the five texts tested in IsTransientConnectivityError are treated as retryable; a
    /// ViesServiceException with any other message is logged and yields null.
    /// </summary>
    private const string SERVICE_INVALID_REQUESTER_INFO = "INVALID_REQUESTER_INFO";
    private const string SERVICE_SERVICE_UNAVAILABLE = "SERVICE_UNAVAILABLE";
    private const string SERVICE_MS_UNAVAILABLE = "MS_UNAVAILABLE";
    private const string SERVICE_TIMEOUT = "TIMEOUT";
    private const string SERVICE_VAT_BLOCKED = "VAT_BLOCKED";
    private const string SERVICE_IP_BLOCKED = "IP_BLOCKED";
    private const string SERVICE_GLOBAL_MAX_CONCURRENT_REQ = "GLOBAL_MAX_CONCURRENT_REQ";
    private const string SERVICE_GLOBAL_MAX_CONCURRENT_REQ_TIME = "GLOBAL_MAX_CONCURRENT_REQ_TIME";
    private const string SERVICE_MS_MAX_CONCURRENT_REQ = "MS_MAX_CONCURRENT_REQ";
    private const string SERVICE_MS_MAX_CONCURRENT_REQ_TIME = "MS_MAX_CONCURRENT_REQ_TIME";

    /// <summary>
    /// Client to use Vies.
    /// </summary>
    private static readonly ViesManager Manager = new();

    /// <summary>
    /// Lock for usage.
    /// </summary>
    private static NamedLock? _namedLock = null;

    /// <summary>
    /// Synchronization construct.
    /// </summary>
    private static readonly object LockObject = new();

    /// <summary>
    /// Acquires a named lock object for using Vies to prevent too many requests.
    /// </summary>
    /// <param name="owner">
    /// GlobalState owner.
    /// </param>
    /// <param name="executionOptions">
    /// Options for execution, e.g. during a call on the HTTP(S)-server.
    /// </param>
    private static NamedLock TargetLock(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        // ReSharper disable once InvertIf
        if (_namedLock == null)
        {
            // Double-checked creation: the outer null test avoids locking once the NamedLock
            // exists, and the inner test stops two threads that both passed the outer test from
            // each creating one.
            lock (LockObject)
            {
                // ReSharper disable once ConditionIsAlwaysTrueOrFalse
                if (_namedLock == null)
                {
                    // Only the first caller's owner and executionOptions are used to build the
                    // lock; later arguments are ignored once it exists.
                    _namedLock =
                        new NamedLock(
                            owner,
                            executionOptions,
                            "itgenduy056",
                            "VIES"
                        );
                }
            }
        }

        return _namedLock;
    }

    /// <summary>
    /// The default maximum amount of tries on Vies.
    /// </summary>
    public const int DEFAULT_MAX_TRIES = 5;

    /// <summary>
    /// Returns the VIES information for a VAT number.
    /// </summary>
    /// <param name="owner">
    /// GlobalState owner.
    /// </param>
    /// <param name="executionOptions">
    /// Options for execution, e.g. during a call on the HTTP(S)-server.
    /// </param>
    /// <param name="sqlExecutionStep">
    /// The parent execution step.
    /// </param>
    /// <param name="value">
    /// Vat number from table.
    /// </param>
    /// <param name="maxTries">
    /// The maximum amount of tries in case of a transient connectivity error.
    /// </param>
    /// <param name="tryTimeout">
    /// Whether to use an additional timeout for every try.
    /// </param>
    /// <returns>
    /// ViesCheckVatResponse or null.
    /// </returns>
    public static ViesCheckVatResponse? GetViesInformation(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string value,
        int maxTries = DEFAULT_MAX_TRIES,
        TimeSpan? tryTimeout = null
    )
    {
        // Null or empty input returns null without touching the cache, the lock or the service.
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }

        // Fast path without locking; a stored entry whose Value is null is treated as a miss.
        var cached = ViesCheckVatCache.Current.LookupEntry(value);

        if (cached != null && cached.Value != null)
        {
            return cached.Value.Response;
        }

        // The VAT number is passed among the lock key arguments, together with fixed "Static" and
        // "Vies" parts.
        var lockObject =
            TargetLock(
                    owner,
                    executionOptions
                )
                .GetLock(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "Static",
                    value,
                    "Vies"
                );

        var token =
            executionOptions.CancellationToken;

        // Overall wait for the lock: 30000 ms when no per-try timeout is given, otherwise per-try
        // timeout times maxTries, e.g. 10 s and 5 tries give 50000 ms.
        var timeout =
            tryTimeout == null
                ? 30000
                : (int)(tryTimeout.Value.TotalMilliseconds * maxTries);

        if (!
            lockObject.Wait(
                owner,
                executionOptions,
                millisecondsTimeout: timeout,
                cancellationToken: token,
                messageCode: "itgenduy051"
            )
        )
        {
            // Without a per-try timeout a failed wait returns null, the same result as an empty
            // input or a swallowed service error.
            if (tryTimeout != null)
            {
                throw
                    GetTimeoutException(
                        owner,
                        executionOptions,
                        value,
                        maxTries,
                        tryTimeout.Value,
                        null
                    );
            }

            return null;
        }

        try
        {
            // Checked again under the lock, since another caller may have stored the result while
            // this one waited.
            cached = ViesCheckVatCache.Current.LookupEntry(value);
            if (cached != null && cached.Value != null)
            {
                return cached.Value.Response;
            }

            // The wait value starts at 1000 and is doubled before each sleep, so with the default
            // 5 tries the sleeps get 2000, 4000, 8000 and 16000 after attempts one to four.
            var retry = true;
            var amountExecuted = 0;
            var secBeforeRetry = 1000;
            ViesCheckVatResponse? result = null;

            // Attempts are capped at ten; within that cap, maxTries decides when a transient error
            // stops being retried.
            while (retry && amountExecuted < 10)
            {
                // Each attempt gets its own activity, ended in the finally below even when the
                // attempt continues, returns or throws.
                var activity =
                    executionOptions.StartActivityExternalTransactionLocked(
                        owner,
                        serviceName: "VIES",
                        type: "Lookup",
                        naturalKey: value,
                        name: "request"
                    );

                Exception? exception = null;
                // Reported to the activity: stays null on success, true when the error is handled
                // here (retried or logged and swallowed), false when it propagates.
                bool? processed = null;

                try
                {
                    amountExecuted++;

                    // The linked source keeps the caller's cancellation in effect while
                    // CancelAfter adds the per-try limit; it is disposed at the end of each
                    // attempt.
                    using var tokenSource =
                        tryTimeout == null
                            ? null
                            : CancellationTokenSource.CreateLinkedTokenSource(token);

                    {
                        tokenSource?.CancelAfter(tryTimeout!.Value);

                        // GetAwaiter().GetResult() blocks and rethrows the original exception
                        // rather than an AggregateException, so the catch filters below see the
                        // real type.
                        result =
                            Manager
                                .IsActiveAsync(
                                    value,
                                    tokenSource?.Token ?? token
                                ).GetAwaiter().GetResult();
                    }

                    retry = false;

                    // A null response is turned into an exception that the catch clauses below
                    // handle like any other failure.
                    if (result == null)
                    {
                        throw
                            new ValidationException(
                                owner,
                                executionOptions,
                                "itgenttn369",
                                Translations.GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_ttn369_msg"
                                ),
                                parameter1: value
                            );
                    }
                }
                catch (Exception exAgain) when (IsTransientConnectivityError(exAgain, token, tryTimeout))
                {
                    exception = exAgain;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"VIES check failed with service error: {exAgain.Message}.",
                        "itgenttn371",
                        LoggingLevel.Warning, // Only logged
                        naturalKey: value
                    );

                    // For example with maxTries 5, transient errors on attempts one to four retry
                    // and the fifth is rethrown.
                    if (amountExecuted < maxTries)
                    {
                        processed = true;

                        // With a per-try timeout there is no sleep between attempts; the retry
                        // starts at once.
                        if (tryTimeout == null)
                        {
                            secBeforeRetry *= 2;

                            ThreadUtility.Sleep(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                secBeforeRetry,
                                "itgenttn368",
                                "retry vies api",
                                null, consecutiveSleeps:
                                amountExecuted
                            );
                        }

                        // The finally still runs before the next iteration, ending this attempt's
                        // activity.
                        continue;
                    }

                    processed = false;
                    retry = false;

                    // With a per-try timeout the error is wrapped into the timeout exception so
                    // callers see the combined limit; otherwise the original exception is
                    // rethrown.
                    if (tryTimeout != null)
                    {
                        throw
                            GetTimeoutException(
                                owner,
                                executionOptions,
                                value,
                                maxTries,
                                tryTimeout.Value,
                                exAgain
                            );
                    }

                    throw;
                }
                catch (TypeLoadException eTypeLoad)
                {
                    exception = eTypeLoad;

                    processed = true;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"VIES check failed with type load exception: {eTypeLoad.Message}.",
                        "itgenttn375",
                        LoggingLevel.Warning, // Only logged
                        naturalKey: value
                    );

                    // Type load, non-transient service and VIES validation failures are only
                    // logged and give null to the caller, not an exception.
                    return null;
                }
                catch (ViesServiceException eService)
                {
                    exception = eService;

                    processed = true;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"VIES check failed with service error: {eService.Message}.",
                        "itgenttn374",
                        LoggingLevel.Warning, // Only logged
                        naturalKey: value
                    );

                    return null;
                }
                catch (ViesValidationException eViesValidation)
                {
                    exception = eViesValidation;

                    processed = true;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"VIES check failed with generic error: {eViesValidation.Message}.",
                        "itgenttn370",
                        LoggingLevel.Warning, // Only logged
                        naturalKey: value
                    );

                    return null;
                }
                catch (Exception eException)
                {
                    // Anything not matched above, including caller cancellation, propagates and is
                    // marked as not processed.
                    exception = eException;

                    processed = false;

                    throw;
                }
                finally
                {
                    executionOptions.EndActivityExternalTransactionLocked(
                        owner,
                        activity,
                        exception,
                        processed
                    );
                }
            }

            // Both valid and invalid responses are cached, so a repeated lookup of an invalid
            // number does not call the service again.
            if (result != null)
            {
                // The estimated byte size is stored with the entry for the cache's size
                // accounting.
                var estimatedSize = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, result);

                var cacheEntry =
                    new StorageEntry<ViesCheckVatCacheEntryValue>(
                        new ViesCheckVatCacheEntryValue(value, result.Value),
                        estimatedSizeBytes: estimatedSize
                    );

                ViesCheckVatCache.Current.Store(owner, executionOptions, value, cacheEntry);

                // An invalid number is logged at error level but still returned as a normal
                // response.
                if (result.Value.IsValid)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"VIES check on {result.Value.Name}, {result.Value.Address} for {result.Value.CountryCode}{result.Value.VatNumber} at {result.Value.RequestDate}.",
                        "itgenttn366",
                        LoggingLevel.Info,
                        naturalKey: value
                    );
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"VIES check FAILED on {result.Value.Name}, {result.Value.Address} for {result.Value.CountryCode}{result.Value.VatNumber} at {result.Value.RequestDate}.",
                        "itgenttn376",
                        LoggingLevel.Error,
                        naturalKey: value
                    );
                }
            }

            return result;
        }
        finally
        {
            // Runs on every path after a successful wait, including returns inside the loop and
            // rethrows, so the lock is not left held.
            lockObject.Release(
                owner,
                executionOptions,
                messageCode: "itgenduy052"
            );
        }
    }

    /// <summary>
    /// Determines whether to retry the transient connectivity error.
    /// </summary>
    /// <param name="exception">
    /// The received exception.
    /// </param>
    /// <param name="executionToken">
    /// The token provided for acknowledging the termination by callers.
    /// </param>
    /// <param name="tryTimeout">
    /// Whether to use an additional timeout for every try.
    /// </param>
    private static bool IsTransientConnectivityError(
        Exception exception,
        CancellationToken executionToken,
        TimeSpan? tryTimeout
    )
    {
        // Service errors are decided by their message text alone, compared exactly against the
        // listed codes.
        if (exception is ViesServiceException)
        {
            return
                exception.Message == SERVICE_MS_MAX_CONCURRENT_REQ
                || exception.Message == SERVICE_GLOBAL_MAX_CONCURRENT_REQ
                || exception.Message == SERVICE_MS_UNAVAILABLE
                || exception.Message == SERVICE_SERVICE_UNAVAILABLE
                || exception.Message == SERVICE_TIMEOUT;
        }

        // A cancellation counts as transient only when a per-try timeout is set and the caller's
        // token is not cancelled, meaning the per-try CancelAfter fired rather than the caller.
        return
            tryTimeout != null
            && exception is OperationCanceledException
            && !executionToken.IsCancellationRequested;
    }

    /// <summary>
    /// Returns a validation exception for attaching a timeout.
    /// </summary>
    /// <param name="owner">
    /// Global state.
    /// </param>
    /// <param name="executionOptions">
    /// Options for execution, e.g. during a call on the HTTP(S)-server.
    /// </param>
    /// <param name="vatNumber">
    /// The VAT number being validated.
    /// </param>
    /// <param name="maxTries">
    /// The maximum amount of tries in case of a transient connectivity error.
    /// </param>
    /// <param name="tryTimeout">
    /// Timeout for a single try.
    /// </param>
    /// <param name="innerException">
    /// The underlying exception.
    /// </param>
    private static ValidationException GetTimeoutException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string vatNumber,
        int maxTries,
        TimeSpan tryTimeout,
        Exception? innerException
    )
    {
        // Total seconds shown in the message, e.g. 10 s per try and 5 tries give 50, formatted
        // with N0 as a whole number.
        var fullTimeout = tryTimeout.TotalSeconds * maxTries;

        var exception =
            new ValidationException(
                owner,
                executionOptions,
                "itgenttn534",
                StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_ttn534_msg_par2",
                        "Validation through VIES of {0} was not possible within {1} seconds."
                    ),
                    vatNumber,
                    fullTimeout.ToString("N0")
                ),
                TranslationsUtility.GetTranslationOfKeyWithDefault(
                    owner,
                    executionOptions,
                    "fenladex_ttn534_hint",
                    "Please try again later."
                ),
                null,
                vatNumber,
                innerException,
                false,
                null,
                true
            );

        // The limits are also attached as data entries so handlers can read them without parsing
        // the translated message.
        exception
            .Data
            .AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-vies-max-tries",
                maxTries
            );

        exception
            .Data
            .AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-vies-try-timeout-sec",
                tryTimeout.TotalSeconds
            );

        return
            exception;
    }
}

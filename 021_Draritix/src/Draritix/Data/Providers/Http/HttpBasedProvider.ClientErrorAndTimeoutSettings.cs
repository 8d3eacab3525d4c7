/*
 * Holds, for one provider instance, the settings for HTTP error retries and timeouts. The
 * unauthorized, not-implemented, not-found and too-many-requests errors each have an initial
 * sleep, a maximum sleep and a multiplicator, and three of them also have a try limit. Alongside
 * these sit the GET and POST timeouts, their maxima on retry, and a maximum URL length. Most
 * settings come as a triple: a default getter that returns a constant, a getter that returns the
 * current field or property, and a setter that overwrites it. No accessor reads its owner, options
 * or step arguments, so each value is per instance, and a setter's change is seen by every later
 * read on that instance.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Mail;
using System.Timers;
using System.Web;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Base class for any database system which gets accessed through HTTP for its wire-protocol.
/// </summary>
public abstract partial class HttpBasedProvider : GenericConnectionDataProvider
{
    /// <summary>
    /// Returns the shared error-sleep constant, not the current value. The unauthorized,
    /// not-implemented and not-found initial sleeps all default to this same constant.
    /// </summary>
    private long GetDefaultUnauthorizedSleepInitialMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultErrorInitialSleepMs;
    }

    /// <summary>
    /// Reads the instance field, which differs from the default once the setter below has run.
    /// Because the step argument is ignored, every step on this provider gets the same value.
    /// </summary>
    private long GetUnauthorizedSleepInitialMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorUnauthorizedSleepInitialMs;
    }

    /// <summary>
    /// Overwrites the field exactly as given, with no clamping of zero or negative values. Passing
    /// in the result of the default getter restores the default.
    /// </summary>
    private void SetUnauthorizedSleepInitialMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, long value)
    {
        downloadErrorUnauthorizedSleepInitialMs = value;
    }

    /// <summary>
    /// The unauthorized maximum sleep defaults to DefaultErrorMaximumSleepMs, the same constant the
    /// not-implemented and not-found maxima use.
    /// </summary>
    private long GetDefaultUnauthorizedSleepMaxMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultErrorMaximumSleepMs;
    }

    private long GetUnauthorizedSleepMaxMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorUnauthorizedSleepMaxMs;
    }

    private void SetUnauthorizedSleepMaxMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, long value)
    {
        downloadErrorUnauthorizedSleepMaxMs = value;
    }

    /// <summary>
    /// The multiplicator is a double, unlike the long millisecond sleeps, so a fractional value
    /// such as 1.5 is stored and returned as it is.
    /// </summary>
    private double GetDefaultUnauthorizedSleepMultiplicator(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultErrorMultiplicator;
    }

    private double GetUnauthorizedSleepMultiplicator(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorUnauthorizedSleepMultiplicator;
    }

    private void SetUnauthorizedSleepMultiplicator(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, double value)
    {
        downloadErrorUnauthorizedSleepMultiplicator = value;
    }

    /// <summary>
    /// Returns the current not-implemented try limit as an int. The setter below replaces it
    /// without any bounds check.
    /// </summary>
    private int GetNotImplementedMaxTries(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorNotImplementedMaxTries;
    }

    private void SetNotImplementedMaxTries(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
    {
        downloadErrorNotImplementedMaxTries = value;
    }

    /// <summary>
    /// The not-implemented sleep defaults reuse the generic error constants, so they start out
    /// equal to the unauthorized ones.
    /// </summary>
    private long GetDefaultNotImplementedSleepInitialMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultErrorInitialSleepMs;
    }

    private long GetNotImplementedSleepInitialMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorNotImplementedSleepInitialMs;
    }

    private void SetNotImplementedSleepInitialMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, long value)
    {
        downloadErrorNotImplementedSleepInitialMs = value;
    }

    /// <summary>
    /// Like the initial sleep default, this returns a constant shared with the other generic error
    /// kinds, not the instance field.
    /// </summary>
    private long GetDefaultNotImplementedSleepMaxMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultErrorMaximumSleepMs;
    }

    private long GetNotImplementedSleepMaxMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorNotImplementedSleepMaxMs;
    }

    private void SetNotImplementedSleepMaxMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, long value)
    {
        downloadErrorNotImplementedSleepMaxMs = value;
    }

    private double GetDefaultNotImplementedSleepMultiplicator(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultErrorMultiplicator;
    }

    private double GetNotImplementedSleepMultiplicator(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorNotImplementedSleepMultiplicator;
    }

    private void SetNotImplementedSleepMultiplicator(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, double value)
    {
        downloadErrorNotImplementedSleepMultiplicator = value;
    }

    /// <summary>
    /// Not-found errors take their try default from their own constant,
    /// DefaultNotFoundErrorMaxTries, while their sleep timing falls back to the generic error
    /// constants.
    /// </summary>
    private int GetDefaultNotFoundMaxTries(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultNotFoundErrorMaxTries;
    }

    private int GetNotFoundMaxTries(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorNotFoundMaxTries;
    }

    private void SetNotFoundMaxTries(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
    {
        downloadErrorNotFoundMaxTries = value;
    }

    /// <summary>
    /// Initial sleep default for not-found errors. It is the same generic constant used for
    /// unauthorized and not-implemented errors.
    /// </summary>
    private long GetDefaultNotFoundSleepInitialMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultErrorInitialSleepMs;
    }

    private long GetNotFoundSleepInitialMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorNotFoundSleepInitialMs;
    }

    private void SetNotFoundSleepInitialMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, long value)
    {
        downloadErrorNotFoundSleepInitialMs = value;
    }

    private long GetDefaultNotFoundSleepMaxMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultErrorMaximumSleepMs;
    }

    /// <summary>
    /// Returns the current not-found maximum sleep in milliseconds. This can differ from the
    /// default getter above after a set.
    /// </summary>
    private long GetNotFoundSleepMaxMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorNotFoundSleepMaxMs;
    }

    private void SetNotFoundSleepMaxMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, long value)
    {
        downloadErrorNotFoundSleepMaxMs = value;
    }

    private double GetDefaultNotFoundSleepMultiplicator(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultErrorMultiplicator;
    }

    private double GetNotFoundSleepMultiplicator(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorNotFoundSleepMultiplicator;
    }

    private void SetNotFoundSleepMultiplicator(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, double value)
    {
        downloadErrorNotFoundSleepMultiplicator = value;
    }

    /// <summary>
    /// Too-many-requests is the only error kind here whose tries, initial sleep, maximum sleep and
    /// multiplicator all default to its own constants. That lets it be tuned apart from the other
    /// kinds.
    /// </summary>
    private int GetDefaultTooManyRequestsMaxTries(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultTooManyRequestsErrorMaxTries;
    }

    private int GetTooManyRequestsMaxTries(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorTooManyRequestsMaxTries;
    }

    private void SetTooManyRequestsMaxTries(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
    {
        downloadErrorTooManyRequestsMaxTries = value;
    }

    /// <summary>
    /// The initial sleep default comes from DefaultTooManyRequestsErrorInitialSleepMs, not the
    /// generic error constant.
    /// </summary>
    private long GetDefaultTooManyRequestsSleepInitialMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultTooManyRequestsErrorInitialSleepMs;
    }

    private long GetTooManyRequestsSleepInitialMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorTooManyRequestsSleepInitialMs;
    }

    private void SetTooManyRequestsSleepInitialMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, long value)
    {
        downloadErrorTooManyRequestsSleepInitialMs = value;
    }

    private long GetDefaultTooManyRequestsSleepMaxMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultTooManyRequestsErrorMaximumSleepMs;
    }

    /// <summary>
    /// Returns the current too-many-requests maximum sleep. It is stored in its own field, so
    /// changing it does not touch the other error kinds.
    /// </summary>
    private long GetTooManyRequestsSleepMaxMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorTooManyRequestsSleepMaxMs;
    }

    private void SetTooManyRequestsSleepMaxMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, long value)
    {
        downloadErrorTooManyRequestsSleepMaxMs = value;
    }

    private double GetDefaultTooManyRequestsSleepMultiplicator(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultTooManyRequestsErrorSleepMultiplicator;
    }

    private double GetTooManyRequestsSleepMultiplicator(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return downloadErrorTooManyRequestsSleepMultiplicator;
    }

    private void SetTooManyRequestsSleepMultiplicator(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, double value)
    {
        downloadErrorTooManyRequestsSleepMultiplicator = value;
    }

    /// <summary>
    /// Timeout defaults come from HttpWorkerConfig rather than from constants of this class.
    /// </summary>
    private long GetDefaultHttpGetTimeoutMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return HttpWorkerConfig.DefaultHttpGetTimeoutMs;
    }

    /// <summary>
    /// Unlike the error settings, the timeouts are read and written through properties rather than
    /// downloadError fields. Any logic in those property accessors therefore runs on each call
    /// here.
    /// </summary>
    private long GetHttpGetTimeoutMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return HttpGetTimeoutMs;
    }

    /// <summary>
    /// Stores the GET timeout in milliseconds. GET and POST timeouts are kept apart, so changing
    /// one leaves the other unchanged.
    /// </summary>
    private void SetHttpGetTimeoutMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, long value)
    {
        HttpGetTimeoutMs = value;
    }

    private long GetDefaultHttpPostTimeoutMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return HttpWorkerConfig.DefaultHttpPostTimeoutMs;
    }

    private long GetHttpPostTimeoutMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return HttpPostTimeoutMs;
    }

    /// <summary>
    /// Replaces the POST timeout as given. No relation to the GET timeout or to the retry maximum
    /// is enforced here.
    /// </summary>
    private void SetHttpPostTimeoutMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, long value)
    {
        HttpPostTimeoutMs = value;
    }

    /// <summary>
    /// The on-retry maximum for GET is separate from the base GET timeout. The two are read and
    /// written independently of each other.
    /// </summary>
    private long GetDefaultHttpGetTimeoutMaxOnRetryMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return HttpWorkerConfig.DefaultHttpGetTimeoutMaxOnRetryMs;
    }

    private long GetHttpGetTimeoutMaxOnRetryMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return HttpGetTimeoutMaxOnRetryMs;
    }

    private void SetHttpGetTimeoutMaxOnRetryMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, long value)
    {
        HttpGetTimeoutMaxOnRetryMs = value;
    }

    private long GetDefaultHttpPostTimeoutMaxOnRetryMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return HttpWorkerConfig.DefaultHttpPostTimeoutMaxOnRetryMs;
    }

    /// <summary>
    /// Returns the current POST maximum on retry. It is independent of the base POST timeout
    /// returned above.
    /// </summary>
    private long GetHttpPostTimeoutMaxOnRetryMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return HttpPostTimeoutMaxOnRetryMs;
    }

    private void SetHttpPostTimeoutMaxOnRetryMs(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, long value)
    {
        HttpPostTimeoutMaxOnRetryMs = value;
    }

    /// <summary>
    /// The URL length is an int?, so it can hold null. The default getter returns
    /// DefaultMaximumUrlLength unchanged, including when it is null.
    /// </summary>
    private int? GetDefaultMaximumUrlLength(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return DefaultMaximumUrlLength;
    }

    /// <summary>
    /// Returns the MaximumUrlLength property, which may be null, so callers of this getter must
    /// handle a missing number.
    /// </summary>
    private int? GetMaximumUrlLength(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
    {
        return MaximumUrlLength;
    }

    /// <summary>
    /// Accepts null as well as a number and stores it unchanged. A null set here is returned as
    /// null by the getter above.
    /// </summary>
    private void SetMaximumUrlLength(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int? value)
    {
        MaximumUrlLength = value;
    }
}

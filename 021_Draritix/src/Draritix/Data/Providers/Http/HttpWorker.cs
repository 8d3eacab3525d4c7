using System;

using System.Text.Json;
using System.Text.Json.Serialization;

using System.Net.Http;
using System.Net.Http.Headers;

using System.Linq;
using System.Collections.Concurrent;


using System.Text.RegularExpressions;

using Draritix.Basics;

using NSwag;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Worker for reading online HTTP messages.
/// </summary>
public static partial class HttpWorker
{
  private const Boolean DefaultCacheEnabled = true;
  /// <summary>
  /// 604800 s = 7 × 24 × 3600, one week.
  /// </summary>
  private const int DefaultCacheMaxAgeSeconds = 604800;

  #region HTTP exception keys

  /// <summary>
  /// Exception key for HTTP answer.
  ///
  /// Exception.Data uses an external dictionary which cannot be serialized, but it also does not seem to be accessible
  /// from an catching exception. Hence, we use a magic key.
  /// </summary>
  public const String EXCEPTION_KEY_ANSWER_RECEIVED_UTC = "draritix-http-answer-received-utc";

  /// <summary>
  /// Maximum duration of a retry wait loop (minus Retry-After parameter value) for overloaded servers without retries.
  /// </summary>
  public const double OVERLOAD_WITHOUT_RETRY_WAIT_MAX_MS = 60000;

  #endregion HTTP exception keys

  #region Provider attributes

  public const String ATTRIBUTE_IGNORE_HTTP_400_ERRORS = "ignore-http-400-errors";
  public const String ATTRIBUTE_IGNORE_HTTP_401_ERRORS = "ignore-http-401-errors";
  public const String ATTRIBUTE_IGNORE_HTTP_402_ERRORS = "ignore-http-402-errors";
  public const String ATTRIBUTE_IGNORE_HTTP_403_ERRORS = "ignore-http-403-errors";
  public const String ATTRIBUTE_IGNORE_HTTP_404_ERRORS = "ignore-http-404-errors";
  public const String ATTRIBUTE_IGNORE_HTTP_422_ERRORS = "ignore-http-422-errors";
  public const String ATTRIBUTE_IGNORE_HTTP_429_ERRORS = "ignore-http-429-errors";
  public const String ATTRIBUTE_IGNORE_HTTP_500_ERRORS = "ignore-http-500-errors";
  public const String ATTRIBUTE_IGNORE_HTTP_502_ERRORS = "ignore-http-502-errors";
  public const String ATTRIBUTE_IGNORE_HTTP_503_ERRORS = "ignore-http-503-errors";

  public const String ATTRIBUTE_SIMULATE_HTTP_400_ERRORS = "simulate-http-400-errors";
  public const String ATTRIBUTE_SIMULATE_HTTP_401_ERRORS = "simulate-http-401-errors";
  public const String ATTRIBUTE_SIMULATE_HTTP_403_ERRORS = "simulate-http-403-errors";
  public const String ATTRIBUTE_SIMULATE_HTTP_408_ERRORS = "simulate-http-408-errors";
  public const String ATTRIBUTE_SIMULATE_HTTP_429_ERRORS = "simulate-http-429-errors";
  public const String ATTRIBUTE_SIMULATE_HTTP_500_ERRORS = "simulate-http-500-errors";
  public const String ATTRIBUTE_SIMULATE_HTTP_502_ERRORS = "simulate-http-502-errors";
  public const String ATTRIBUTE_SIMULATE_HTTP_503_ERRORS = "simulate-http-503-errors";
  public const String ATTRIBUTE_SIMULATE_HTTP_504_ERRORS = "simulate-http-504-errors";
  public const String ATTRIBUTE_SIMULATE_HTTP_522_ERRORS = "simulate-http-522-errors";
  public const String ATTRIBUTE_SIMULATE_HTTP_524_ERRORS = "simulate-http-524-errors";
  public const String ATTRIBUTE_SIMULATE_HTTP_TIMEOUT_ERRORS = "simulate-http-timeout-errors";
  public const String ATTRIBUTE_SIMULATE_HTTP_PROTOCOL_ERRORS = "simulate-http-protocol-errors";

  /// <summary>
  /// Each percentage key pairs with the simulate key of the same code above.
  /// </summary>
  public const String ATTRIBUTE_SIMULATE_HTTP_400_PERCENTAGE = "simulate-http-400-errors-percentage";
  public const String ATTRIBUTE_SIMULATE_HTTP_401_PERCENTAGE = "simulate-http-401-errors-percentage";
  public const String ATTRIBUTE_SIMULATE_HTTP_403_PERCENTAGE = "simulate-http-403-errors-percentage";
  public const String ATTRIBUTE_SIMULATE_HTTP_408_PERCENTAGE = "simulate-http-408-errors-percentage";
  public const String ATTRIBUTE_SIMULATE_HTTP_429_PERCENTAGE = "simulate-http-429-errors-percentage";
  public const String ATTRIBUTE_SIMULATE_HTTP_500_PERCENTAGE = "simulate-http-500-errors-percentage";
  public const String ATTRIBUTE_SIMULATE_HTTP_502_PERCENTAGE = "simulate-http-502-errors-percentage";
  public const String ATTRIBUTE_SIMULATE_HTTP_503_PERCENTAGE = "simulate-http-503-errors-percentage";
  public const String ATTRIBUTE_SIMULATE_HTTP_504_PERCENTAGE = "simulate-http-504-errors-percentage";
  public const String ATTRIBUTE_SIMULATE_HTTP_522_PERCENTAGE = "simulate-http-522-errors-percentage";
  public const String ATTRIBUTE_SIMULATE_HTTP_524_PERCENTAGE = "simulate-http-524-errors-percentage";
  public const String ATTRIBUTE_SIMULATE_HTTP_TIMEOUT_PERCENTAGE = "simulate-http-timeout-errors-percentage";
  public const String ATTRIBUTE_SIMULATE_HTTP_PROTOCOL_PERCENTAGE = "simulate-http-protocol-errors-percentage";

  #endregion Provider attributes

  /// <summary>
  /// Gets a randomized time wait multiplicator factor from 0 up to 1.
  /// </summary>
  public static double NextTimeVariationOnExceptionFactor()
  {
    // Random.Shared can be used from several threads at once and returns values in [0, 1).
    return Random.Shared.NextDouble();
  }

  /// <summary>
  /// Gets a new next sleep time in milliseconds by applying the multiplicator factor on the previous value, followed
  /// by a randomized time wait multiplicator factor from 0 up to 1.
  /// </summary>
  /// <param name="previousSleepMs">Previous sleep time.</param>
  /// <param name="multiplicatorOnException">Multiplicator to apply on previous sleep time.</param>
  /// <returns>The new sleep time in milliseconds.</returns>
  public static double NextBackoffSleepMs(
    double previousSleepMs,
    double multiplicatorOnException)
  {
    // The factor lies in [0, 1), so the new sleep can be shorter than the previous one or even
    // zero. Example: 1000 × 2 × 0.4 = 800 ms.
    return
      previousSleepMs
      * multiplicatorOnException
      * NextTimeVariationOnExceptionFactor();
  }

  /// <summary>
  /// Determines a new wait over the retry wait after an exception occurred.
  /// </summary>
  /// <param name="owner">Connection.</param>
  /// <param name="executionOptions">Verb execution options.</param>
  /// <param name="failure">Captured exception.</param>
  /// <param name="backoffMs">Wait of exponential backoff in ms.</param>
  /// <param name="sleepMaxMs">Combined maximum wait for overload and Retry-Afters in ms.</param>
  public static double GetRetryWaitMs(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Exception failure,
    double backoffMs,
    double sleepMaxMs)
  {
    var hasRetryAfterSeconds = TryGetRetryAfterSecondsFromChain(owner, executionOptions, failure, out var retryAfterSeconds);
    if (!hasRetryAfterSeconds)
    {
      // Without a server hint, the caller's backoff is used unchanged and sleepMaxMs is not
      // checked.
      return backoffMs;
    }

    var sleepFromRetryAfterMs = retryAfterSeconds * 1000d;

    // reduce wait with idle wait until failing answer in milliseconds.
    double answerAgoMs;

    if (TryGetAnswerReceivedUtc(failure, out var answerReceivedUtc))
    {
      // Clamped at zero so a timestamp in the future, or a clock step back, cannot lengthen the
      // wait.
      answerAgoMs = Math.Max(0, (DateTime.UtcNow - answerReceivedUtc).TotalMilliseconds);
    }
    else
    {
      answerAgoMs = 0;
    }

    // The limit is checked on the wait still remaining after the time already spent since the
    // answer, without jitter. Because of that, the returned wait can exceed sleepMaxMs by up to
    // 10%.
    if (sleepFromRetryAfterMs - answerAgoMs > sleepMaxMs)
    {
      throw new ValidationException(owner, executionOptions, "itgenhbr177",
        StringifyFormat.FormatSafe(
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_hbr_retry_after_too_long_par2"),
          retryAfterSeconds,
          sleepMaxMs / 1000),
        null, null, null,
        failure);
    }

    // The 0–10% jitter spreads the retries of many callers that got the same Retry-After. Example:
    // hint of 30 s, answer 2 s ago, factor 0.5 gives 30000 × 1.05 − 2000 = 29500 ms. The
    // exponential backoff still wins when it is longer.
    return
      Math.Max(
        backoffMs,
        sleepFromRetryAfterMs * (1 + 0.1 * NextTimeVariationOnExceptionFactor()) - answerAgoMs);
  }

  /// <summary>
  /// Determines a new wait without retry over the indicated sleep time after a server overload exception occurred.
  /// </summary>
  /// <param name="owner">Connection.</param>
  /// <param name="executionOptions">Verb execution options.</param>
  /// <param name="failure">Captured exception.</param>
  /// <param name="thrown">Exception which still has to be thrown after the chained internal retries without retries.</param>
  /// <param name="backoffMs">Wait of exponential backoff in ms.</param>
  /// <param name="sleepMaxMs">Combined maximum wait for overload and Retry-Afters in ms.</param>
  /// <param name="startFirstTryUtc">The time of the first attempt.</param>
  public static double GetOverloadWaitWithoutRetryMs(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Exception failure, 
    Exception thrown,
    double backoffMs,
    double sleepMaxMs,
    DateTime startFirstTryUtc)
  {
    // The remaining overload budget counts from the first attempt, not from this failure. Example:
    // first try 45 s ago with sleepMaxMs 120000 gives retryMs = min(120000, 60000 − 45000) =
    // 15000.
    var retryMs =
      Math.Min(sleepMaxMs, OVERLOAD_WITHOUT_RETRY_WAIT_MAX_MS - (DateTime.UtcNow - startFirstTryUtc).TotalMilliseconds);

    // Once the 60 s budget is used up, the pending exception is rethrown instead of waiting again.
    if (retryMs <= 0)
    {
      // Rethrow with original stack.
      System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(thrown).Throw();
    }

    // Passing retryMs as the limit makes a Retry-After beyond the remaining budget raise a
    // ValidationException. The outer Min also caps the jittered result and a backoff longer than
    // the budget.
    return
      Math.Min(
        retryMs,
        GetRetryWaitMs(owner, executionOptions, failure, backoffMs, retryMs));
  }

  private static bool TryGetAnswerReceivedUtc(
    Exception exception,
    out DateTime answerReceivedUtc)
  {
    // Walks from the outermost exception inward, and the first stamp found wins. A missing key
    // gives null, which the type pattern skips.
    for (var exceptionWalk = exception; exceptionWalk != null; exceptionWalk = exceptionWalk.InnerException)
    {
      if (exceptionWalk.Data[EXCEPTION_KEY_ANSWER_RECEIVED_UTC] is DateTime result)
      {
        answerReceivedUtc = result;
        return true;
      }
    }

    answerReceivedUtc = default;
    return false;
  }

  private static bool TryGetRetryAfterSecondsFromChain(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Exception exception, out int retryAfterIncrementSeconds)
  {
    // For each exception in the chain, its own hint is tried before the payload of a
    // DraritixHttpException. Outer exceptions take precedence over inner ones.
    for (var exceptionWalk = exception; exceptionWalk != null; exceptionWalk = exceptionWalk.InnerException)
    {
      if (RetryAfterUtility.TryGetRetryAfterSeconds(owner, executionOptions, exceptionWalk, out retryAfterIncrementSeconds))
      {
        return true;
      }

      if (exceptionWalk is DraritixHttpException draritixHttpException
        && RetryAfterUtility.TryGetRetryAfterSeconds(owner, executionOptions, draritixHttpException.ResponsePayload, out retryAfterIncrementSeconds))
      {
        return true;
      }
    }

    // Zero is only a placeholder, because callers read the value only when true is returned.
    retryAfterIncrementSeconds = 0;
    return false;
  }

  private static void SetUseHttpDiskCache(
    GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep, HttpWorkerConfig config, bool? value)
  {
    // Null cannot be set because it only stands for read and write being out of step, as reported
    // by GetUseHttpDiskCacheFlag.
    if (value == null)
    {
      throw
        new ValidationException(
          owner, executionOptions, "itgenhbr170",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_hbr170_msg"),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_hbr170_hint"));
    }

    // Read and write are always switched together, which makes the getter report true or false
    // again.
    config.UseHttpDiskCacheRead = (bool)value;
    config.UseHttpDiskCacheWrite = (bool)value;
  }

  private static bool? GetUseHttpDiskCacheFlag(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, HttpWorkerConfig config)
  {
    if (config.UseHttpDiskCacheRead && config.UseHttpDiskCacheWrite)
    {
      return true;
    }
    else
    if (!config.UseHttpDiskCacheRead && !config.UseHttpDiskCacheWrite)
    {
      return false;
    }
    else
    {
      // Null means exactly one of read and write is enabled.
      return null;
    }
  }

  private static void SetUseHttpMemoryCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, HttpWorkerConfig config, bool? value)
  {
    // Null cannot be set because it only stands for read and write being out of step, as reported
    // by GetUseHttpMemoryCacheFlag.
    if (value == null)
    {
      throw
        new ValidationException(
          owner, executionOptions, "itgenhbr169",
          Helpers.Translations.GetTranslationOfKey( owner, executionOptions, "fenladex_sql_hbr169_msg"),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_hbr169_hint"));
    }

    config.UseHttpMemoryCacheRead = (bool)value;
    config.UseHttpMemoryCacheWrite = (bool)value;
  }

  private static bool? GetUseHttpMemoryCacheFlag(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, HttpWorkerConfig config)
  {
    if (config.UseHttpMemoryCacheRead && config.UseHttpMemoryCacheWrite)
    {
      return true;
    }
    else
    if (!config.UseHttpMemoryCacheRead && !config.UseHttpMemoryCacheWrite)
    {
      return false;
    }
    else
    {
      // Null means exactly one of read and write is enabled.
      return null;
    }
  }
}

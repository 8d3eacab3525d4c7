/*
 * Supplies constant default values for the HTTP worker settings as static methods that all share
 * one signature: owner, execution options and SQL execution step. None of the methods reads its
 * arguments, so each one returns the same value on every call. The error-simulation methods come
 * in pairs, an on/off switch and a ushort percentage, named like the flags and percentages that
 * SimulatedErrorRules reads from HttpWorkerConfig. The remaining defaults cover OAuth retries and
 * the disk and memory caches.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.Http;

public static partial class HttpWorker
{
    /// <summary>
    /// Delegates shared by every registration of the worker settings.
    /// </summary>
    private static class CachedDelegates
    {
        /// <summary>
        /// Defaults of the settings that do not depend on the provider's worker configuration:
        /// error simulation is off, and the caches keep their built-in compression and folders.
        /// </summary>
        internal static class DefaultValues
        {
            /// <summary>
            /// Each status code gets a pair: the switch defaults to false and the percentage to 0.
            /// The same pairing repeats for 401, 403, 408, 429, 500, 502, 503 and 504.
            /// </summary>
            internal static bool GetSimulateHttp400ErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            internal static ushort GetSimulateHttp400ErrorsPercentageDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => 0;
            internal static bool GetSimulateHttp401ErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            internal static ushort GetSimulateHttp401ErrorsPercentageDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => 0;
            internal static bool GetSimulateHttp403ErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            internal static ushort GetSimulateHttp403ErrorsPercentageDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => 0;
            internal static bool GetSimulateHttp408ErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            internal static ushort GetSimulateHttp408ErrorsPercentageDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => 0;
            internal static bool GetSimulateHttp429ErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            internal static ushort GetSimulateHttp429ErrorsPercentageDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => 0;
            internal static bool GetSimulateHttp500ErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            internal static ushort GetSimulateHttp500ErrorsPercentageDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => 0;
            internal static bool GetSimulateHttp502ErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            internal static ushort GetSimulateHttp502ErrorsPercentageDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => 0;
            internal static bool GetSimulateHttp503ErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            internal static ushort GetSimulateHttp503ErrorsPercentageDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => 0;
            internal static bool GetSimulateHttp504ErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            internal static ushort GetSimulateHttp504ErrorsPercentageDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => 0;
            /// <summary>
            /// Codes 522 and 524 have no named HttpStatusCode member, so SimulatedErrorRules casts
            /// them from int. Their defaults still follow the same false and 0 pattern.
            /// </summary>
            internal static bool GetSimulateHttp522ErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            internal static ushort GetSimulateHttp522ErrorsPercentageDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => 0;
            internal static bool GetSimulateHttp524ErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            internal static ushort GetSimulateHttp524ErrorsPercentageDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => 0;
            /// <summary>
            /// Protocol and timeout failures are connection-level errors, so SimulatedErrorRules
            /// gives them no status code and uses a WebExceptionStatus instead. Their defaults are
            /// false and 0 like the status-code pairs.
            /// </summary>
            internal static bool GetSimulateHttpProtocolErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            internal static ushort GetSimulateHttpProtocolErrorsPercentageDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => 0;
            internal static bool GetSimulateHttpTimeoutErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            internal static ushort GetSimulateHttpTimeoutErrorsPercentageDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => 0;
            /// <summary>
            /// Unlike the other defaults, the OAuth retry count comes from a HttpWorkerConfig
            /// constant, so changing that constant changes this default too.
            /// </summary>
            internal static int GetOauthUnauthorizedMaxTriesDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => HttpWorkerConfig.DefaultOAuthExceptionMaxTries;
            /// <summary>
            /// The sleep limit is a long in milliseconds and also comes from a HttpWorkerConfig
            /// constant rather than a literal.
            /// </summary>
            internal static long GetOauthUnauthorizedSleepMaxMsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => HttpWorkerConfig.DefaultOAuthExceptionSleepMaxMs;
            /// <summary>
            /// The return type is int?, so null stands for a level that was never set, which is
            /// distinct from an explicit level of 0. The memory cache default below behaves the
            /// same way.
            /// </summary>
            internal static int? GetHttpDiskCacheCompressionLevelDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => null;
            internal static int? GetHttpMemoryCacheCompressionLevelDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => null;
            /// <summary>
            /// With this false default, ignoring disk cache write errors has to be switched on
            /// explicitly.
            /// </summary>
            internal static bool GetHttpDiskCacheIgnoreWriteErrorsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;
            /// <summary>
            /// The private and public disk cache directories both default to null, so neither cache
            /// gets a folder from these defaults.
            /// </summary>
            internal static string GetHttpDiskCacheDirectoryDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => null;
            internal static string GetHttpPublicDiskCacheDirectoryDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => null;
        }
    }
}

/*
 * Exposes the HTTP worker's retry, timeout, URL-length and cache settings as pairs of getter and
 * setter methods over one shared HttpWorkerConfig instance. Every accessor takes the same
 * GlobalState, ExecutionOptions and SqlExecutionStep parameters, so all of them have one uniform
 * shape, even though most ignore all three. Most accessors read or assign a single config member
 * and do no checking, so range rules live in HttpWorkerConfig, not here. The disk and memory cache
 * on/off flags differ: they are routed through static HttpWorker methods that receive the full
 * context and this config. Many settings also have a separate getter for their default value, and
 * some of those defaults are computed from the owner and execution options.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.Http;

public static partial class HttpWorker
{
    private sealed partial class AttributeHandlers
    {
        /// <summary>
        /// Every accessor below dereferences this field, so it must be assigned before any of them
        /// is called; if it is null, each call throws NullReferenceException. Because it is a
        /// shared reference, a setter's change is seen by every holder of the same
        /// HttpWorkerConfig.
        /// </summary>
        public HttpWorkerConfig config;

        /// <summary>
        /// The getter and setter pair for the first wait after a download error reads and writes
        /// downloadErrorTooManyRequestsSleepInitialMs directly. A negative or zero value passed to
        /// the setter is stored as given, since nothing here checks it.
        /// </summary>
        internal long GetDownloadErrorRetryInitialSleepMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.downloadErrorTooManyRequestsSleepInitialMs;

        internal void SetDownloadErrorRetryInitialSleepMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long v)
            => config.downloadErrorTooManyRequestsSleepInitialMs = v;

        /// <summary>
        /// There is no setter for this value, because it only reads the default. A caller can
        /// compare a current maximum against it, or write it back through
        /// SetDownloadErrorRetryMaxSleepMs to undo an override.
        /// </summary>
        internal long GetDefaultRetryMaximumSleepMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.DefaultTooManyRequestsErrorMaximumSleepMs;

        /// <summary>
        /// The download-error maximum sleep is a separate member from the default above. Setting it
        /// leaves DefaultTooManyRequestsErrorMaximumSleepMs unchanged.
        /// </summary>
        internal long GetDownloadErrorRetryMaxSleepMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.downloadErrorTooManyRequestsSleepMaxMs;

        internal void SetDownloadErrorRetryMaxSleepMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long v)
            => config.downloadErrorTooManyRequestsSleepMaxMs = v;

        /// <summary>
        /// The multiplicators are doubles with no bounds applied here. A value such as 0.5 or 0
        /// reaches config unchanged, and what it does to later sleeps depends on the code that
        /// reads it.
        /// </summary>
        internal double GetDefaultRetrySleepMultiplicator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.DefaultTooManyRequestsErrorSleepMultiplicator;

        internal double GetDownloadErrorRetrySleepMultiplicator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.downloadErrorTooManyRequestsSleepMultiplicator;

        internal void SetDownloadErrorRetrySleepMultiplicator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, double v)
            => config.downloadErrorTooManyRequestsSleepMultiplicator = v;

        /// <summary>
        /// The OAuth retry limit is an int stored as given. Zero or a negative count is not
        /// rejected at this layer.
        /// </summary>
        internal int GetOAuthExceptionMaxTries(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.oauthExceptionMaxTries;

        internal void SetOAuthExceptionMaxTries(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int v)
            => config.oauthExceptionMaxTries = v;

        /// <summary>
        /// The method reads config.DefaultErrorInitialSleepMs and sits among the OAuth accessors as
        /// the default for GetOAuthExceptionInitialSleepMs. It has no matching setter.
        /// </summary>
        internal long GetDefaultErrorInitialSleepMs3(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.DefaultErrorInitialSleepMs;

        internal long GetOAuthExceptionInitialSleepMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.oauthExceptionSleepInitialMs;

        internal void SetOAuthExceptionInitialSleepMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long v)
            => config.oauthExceptionSleepInitialMs = v;

        internal long GetOAuthExceptionMaxSleepMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.oauthExceptionSleepMaxMs;

        internal void SetOAuthExceptionMaxSleepMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long v)
            => config.oauthExceptionSleepMaxMs = v;

        /// <summary>
        /// The default for the OAuth sleep multiplicator comes from DefaultErrorMultiplicator, a
        /// different member from the download-error default read by
        /// GetDefaultRetrySleepMultiplicator.
        /// </summary>
        internal double GetDefaultErrorSleepMultiplicator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.DefaultErrorMultiplicator;

        internal double GetOAuthExceptionSleepMultiplicator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.oauthExceptionSleepMultiplicator;

        internal void SetOAuthExceptionSleepMultiplicator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, double v)
            => config.oauthExceptionSleepMultiplicator = v;

        /// <summary>
        /// Each timeout follows a three-method pattern: a default getter, a getter for the current
        /// value, and a setter. For example, SetHttpGetTimeoutMs(..., 30000) assigns 30000 to
        /// HttpGetTimeoutMs, and DefaultHttpGetTimeoutMs is not touched.
        /// </summary>
        internal long GetDefaultHttpGetTimeoutMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.DefaultHttpGetTimeoutMs;

        internal long GetHttpGetTimeoutMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.HttpGetTimeoutMs;

        internal void SetHttpGetTimeoutMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long v)
            => config.HttpGetTimeoutMs = v;

        /// <summary>
        /// The POST timeouts are kept apart from the GET timeouts, so changing one method's timeout
        /// leaves the other unchanged.
        /// </summary>
        internal long GetDefaultHttpPostTimeoutMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.DefaultHttpPostTimeoutMs;

        internal long GetHttpPostTimeoutMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.HttpPostTimeoutMs;

        internal void SetHttpPostTimeoutMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long v)
            => config.HttpPostTimeoutMs = v;

        /// <summary>
        /// The on-retry maximum is a separate member from the plain timeout, and no ordering
        /// between the two is enforced here. A maximum smaller than HttpGetTimeoutMs is accepted.
        /// </summary>
        internal long GetDefaultHttpGetTimeoutMaxOnRetryMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.DefaultHttpGetTimeoutMaxOnRetryMs;

        internal long GetHttpGetTimeoutMaxOnRetryMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.HttpGetTimeoutMaxOnRetryMs;

        internal void SetHttpGetTimeoutMaxOnRetryMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long v)
            => config.HttpGetTimeoutMaxOnRetryMs = v;

        /// <summary>
        /// This is the POST counterpart of the GET on-retry maximum, following the same default,
        /// current and setter pattern.
        /// </summary>
        internal long GetDefaultHttpPostTimeoutMaxOnRetryMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.DefaultHttpPostTimeoutMaxOnRetryMs;

        internal long GetHttpPostTimeoutMaxOnRetryMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.HttpPostTimeoutMaxOnRetryMs;

        internal void SetHttpPostTimeoutMaxOnRetryMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long v)
            => config.HttpPostTimeoutMaxOnRetryMs = v;

        /// <summary>
        /// Unlike most defaults, this one is a method call on config, not a stored member, so its
        /// result is whatever GetDefaultMaxAcceptedUrlLength computes at call time.
        /// </summary>
        internal int GetDefaultAcceptedUrlLength(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.GetDefaultMaxAcceptedUrlLength();

        /// <summary>
        /// The getter reads MaxAcceptedUrlLengthDefaulted while the setter writes
        /// MaxAcceptedUrlLength, so the pair touches two different members. What the getter returns
        /// after a write is decided inside HttpWorkerConfig.
        /// </summary>
        internal int GetMaxAcceptedUrlLengthDefaulted(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.MaxAcceptedUrlLengthDefaulted;

        internal void SetMaxAcceptedUrlLength(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int v)
            => config.MaxAcceptedUrlLength = v;

        /// <summary>
        /// The desired-length accessors mirror the accepted-length ones, including the split
        /// between the Defaulted member that is read and the plain member that is written.
        /// </summary>
        internal int GetDefaultDesiredUrlLength(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.GetDefaultMaxDesiredUrlLength();

        internal int GetMaxDesiredUrlLengthDefaulted(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.MaxDesiredUrlLengthDefaulted;

        internal void SetMaxDesiredUrlLength(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int v)
            => config.MaxDesiredUrlLength = v;

        /// <summary>
        /// The disk-cache read default depends on context: owner and executionOptions are forwarded
        /// to config, so two calls with different options can yield different defaults.
        /// </summary>
        internal bool GetDefaultHttpDiskCacheRead(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.GetHttpDiskCacheDefaultRead(owner, executionOptions);

        /// <summary>
        /// The current disk-read switch is a plain bool on config and is independent of the
        /// tri-state flag handled by GetUseHttpDiskCache.
        /// </summary>
        internal bool GetUseHttpDiskCacheRead(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.UseHttpDiskCacheRead;

        internal void SetUseHttpDiskCacheRead(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool v)
            => config.UseHttpDiskCacheRead = v;

        /// <summary>
        /// The overall disk-cache switch is a nullable bool. Reading it delegates to a static
        /// HttpWorker method that also receives the step and config, so its value can depend on
        /// more than a single config member.
        /// </summary>
        internal bool? GetUseHttpDiskCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => HttpWorker.GetUseHttpDiskCacheFlag(owner, executionOptions, sqlExecutionStep, config);

        /// <summary>
        /// Writes of the tri-state disk-cache flag go through HttpWorker.SetUseHttpDiskCache with
        /// this config. A null value is forwarded as is, and its meaning is decided there.
        /// </summary>
        internal void SetUseHttpDiskCache2(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool? v)
            => HttpWorker.SetUseHttpDiskCache(owner, executionOptions, sqlExecutionStep, config, v);

        /// <summary>
        /// Like the read default, the disk-write default is computed from owner and
        /// executionOptions rather than stored.
        /// </summary>
        internal bool GetDefaultHttpDiskCacheWrite(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.GetHttpDiskCacheDefaultWrite(owner, executionOptions);

        internal bool GetUseHttpDiskCacheWrite(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.UseHttpDiskCacheWrite;

        internal void SetUseHttpDiskCacheWrite(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool v)
            => config.UseHttpDiskCacheWrite = v;

        /// <summary>
        /// A null compression level passes straight through in both directions, so unset and zero
        /// stay distinguishable.
        /// </summary>
        internal int? GetHttpDiskCacheCompressionLevel(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.HttpDiskCacheCompressionLevel;

        internal void SetHttpDiskCacheCompressionLevel(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int? v)
            => config.HttpDiskCacheCompressionLevel = v;

        /// <summary>
        /// The switch for ignoring write errors is stored as given, with no link to
        /// UseHttpDiskCacheWrite in this class.
        /// </summary>
        internal bool GetHttpDiskCacheIgnoreWriteErrors(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.HttpDiskCacheIgnoreWriteErrors;

        internal void SetHttpDiskCacheIgnoreWriteErrors(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool v)
            => config.HttpDiskCacheIgnoreWriteErrors = v;

        /// <summary>
        /// The maximum age has a nullable default and a nullable current value. The setter writes
        /// only the current value, so the default survives an override.
        /// </summary>
        internal int? GetRetrieveFromHttpDiskCacheMaxAgeSecDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.RetrieveFromHttpDiskCacheMaxAgeSecDefault;

        internal int? GetRetrieveFromHttpDiskCacheMaxAgeSec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.RetrieveFromHttpDiskCacheMaxAgeSec;

        internal void SetRetrieveFromHttpDiskCacheMaxAgeSec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int? v)
            => config.RetrieveFromHttpDiskCacheMaxAgeSec = v;

        /// <summary>
        /// The cache directory strings are stored without any path checks. A null, empty or
        /// relative path reaches config unchanged.
        /// </summary>
        internal string GetUserHttpDiskCacheDirectory(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.UserHttpDiskCacheDirectory;

        internal void SetUserHttpDiskCacheDirectory(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
            => config.UserHttpDiskCacheDirectory = value;

        /// <summary>
        /// The public directory is a separate member from the user directory, and each setter
        /// changes only its own.
        /// </summary>
        internal string GetPublicHttpDiskCacheDirectory(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.PublicHttpDiskCacheDirectory;

        internal void SetPublicHttpDiskCacheDirectory(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
            => config.PublicHttpDiskCacheDirectory = value;

        /// <summary>
        /// The memory-cache tri-state flag follows the same routing through HttpWorker as the
        /// disk-cache flag, with the context and config passed along.
        /// </summary>
        internal bool? GetUseHttpMemoryCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => HttpWorker.GetUseHttpMemoryCacheFlag(owner, executionOptions, sqlExecutionStep, config);

        internal void SetUseHttpMemoryCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool? v)
            => HttpWorker.SetUseHttpMemoryCache(owner, executionOptions, sqlExecutionStep, config, v);

        /// <summary>
        /// Unlike the disk-cache read default, this default is read from a config member and takes
        /// no context.
        /// </summary>
        internal bool GetHttpMemoryCacheDefaultRead(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.HttpMemoryCacheDefaultRead;

        internal bool GetUseHttpMemoryCacheRead(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.UseHttpMemoryCacheRead;

        internal void SetUseHttpMemoryCacheRead(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool v)
            => config.UseHttpMemoryCacheRead = v;

        /// <summary>
        /// The memory-write default is likewise a stored member on config, read here without using
        /// owner or executionOptions.
        /// </summary>
        internal bool GetDefaultUseHttpMemoryCacheWrite(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.UseHttpMemoryCacheWriteDefault;

        internal bool GetUseHttpMemoryCacheWrite(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.UseHttpMemoryCacheWrite;

        internal void SetUseHttpMemoryCacheWrite(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool v)
            => config.UseHttpMemoryCacheWrite = v;

        /// <summary>
        /// The memory-cache compression level is independent of the disk-cache level, and null is
        /// kept as null.
        /// </summary>
        internal int? GetHttpMemoryCacheCompressionLevel(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.HttpMemoryCacheCompressionLevel;

        internal void SetHttpMemoryCacheCompressionLevel(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int? v)
            => config.HttpMemoryCacheCompressionLevel = v;

        /// <summary>
        /// These are the memory-cache counterparts of the disk max-age accessors: a nullable
        /// default that can only be read, and a nullable current value with a setter.
        /// </summary>
        internal int? GetRetrieveFromHttpMemoryCacheMaxAgeSecDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.RetrieveFromHttpMemoryCacheMaxAgeSecDefault;

        internal int? GetRetrieveFromHttpMemoryCacheMaxAgeSec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => config.RetrieveFromHttpMemoryCacheMaxAgeSec;

        internal void SetRetrieveFromHttpMemoryCacheMaxAgeSec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int? v)
            => config.RetrieveFromHttpMemoryCacheMaxAgeSec = v;
    }
}

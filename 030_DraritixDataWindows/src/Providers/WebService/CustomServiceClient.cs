/*
 * Acts as the client side of a web service provider: it keeps the endpoint URL, encoding,
 * compression flag, cookies and an in-memory package cache keyed by integer ids. Its public action
 * methods build an ActionRequest with an action type and attributes and pass it to
 * ExecuteWebservice. Open clears the cache, which is then rebuilt empty on first access. Close
 * sends a Disconnect request, marks the client closed and drops its cookies. CollectGarbage runs
 * under a per-instance lock, evicts entries in order of descending Weight, and resets
 * CacheSizeBytes to the bytes of the entries it kept.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Draritix.Basics;
using Draritix.Basics.Helpers;

namespace Draritix.Data.Windows.Providers.WebService
{
    public partial class CustomServiceClient
    {
        /// <summary>
        /// Fraction of MaximumCacheSizeBytes used by CollectGarbage: once the kept bytes exceed it,
        /// every later entry is removed too. With a 100,000,000-byte maximum, the limit is
        /// 75,000,000 bytes.
        /// </summary>
        private const float PercentageRemoveThreshold = 0.75f;
        private const string C_ERROR_ATTRIBUTE = "error";
        private const string C_VERSION_ATTRIBUTE = "version";
        /// <summary>
        /// Equals 300 seconds (five minutes) and is exposed through HttpPostTimeoutMs.
        /// </summary>
        private const int C_HTTP_POST_TIMEOUT_MS = 300000;

        /// <summary>
        /// Service end point URL used.
        /// </summary>
        private string _serviceEndPointUrl;

        /// <summary>
        /// Should the results be compressed?
        /// </summary>
        private bool _isCompressionOn;

        private string _encoding;

        private string _applicationName;

        private string _applicationVersion;

        private string _installationFolder;

        /// <summary>
        /// Package cache over calls.
        /// </summary>
        private ConcurrentDictionary<int, CacheObject> _packageCache;

        private static ulong _cacheSizeLimitBytes;

        private static readonly bool IsDebug = false;

        /// <summary>
        /// Per-instance lock that keeps two CollectGarbage runs on the same client from
        /// interleaving.
        /// </summary>
        private object _lockObject = new object();

        /// <summary>
        /// Gets the timeout in milliseconds for an HTTP POST to the web service.
        /// </summary>
        /// <value>
        /// The timeout in milliseconds.
        /// </value>
        public int HttpPostTimeoutMs
        {
            get
            {
                return C_HTTP_POST_TIMEOUT_MS;
            }
        }

        /// <summary>
        /// Adds a trailing slash to the service end point URL when missing.
        /// </summary>
        private string AddTrailingSlash(string url)
        {
            if (!string.IsNullOrEmpty(url) && !url.EndsWith("/"))
            {
                return url + "/";
            }
            else
            {
                return url;
            }
        }

        private static ulong CacheSizeSliceBytes
        {
            get
            {
                // Integer division, so the remainder is dropped: a 100,000,000-byte maximum gives
                // 4,000,000-byte slices.
                return MaximumCacheSizeBytes / 25;
            }
        }

        private WebServiceProvider WebserviceManager { get; set; }

        private CookieContainer _cookieStorage;

        /// <summary>
        /// Gets the cookie storage.
        /// </summary>
        /// <value>
        /// The cookie storage.
        /// </value>
        private CookieContainer CookieStorage
        {
            get
            {
                // Created lazily. Close sets the field to null, so the next access after Close
                // gets a new, empty container and earlier session cookies are gone.
                if (_cookieStorage == null)
                {
                    _cookieStorage = new CookieContainer();
                }

                return _cookieStorage;
            }
        }

        private ConcurrentDictionary<int, CacheObject> PackageCache
        {
            get
            {
                var globalState = GlobalState.ForAuto("get PackageCache");
                var executionOptions = ExecutionOptions.Empty;

                // Open and InitializeCache set the field to null, so this creates a fresh empty
                // dictionary with concurrency level 5 and initial capacity 1000. Any previous
                // entries are discarded.
                if (_packageCache == null)
                {
                    _packageCache = new ConcurrentDictionary<int, CacheObject>(5, 1000);

                    globalState.DraritixTrace(executionOptions, StringifyFormat.FormatSafe("Created PackageCache with %i items.", MaximumCacheSizeBytes));
                }

                return _packageCache;
            }
        }

        public int NumberOfCacheItems
        {
            get
            {
                // Reading this count creates the cache if it does not exist yet.
                return PackageCache.Count;
            }
        }

        /// <summary>
        /// Moment the last item was added to the cache.
        /// </summary>
        public DateTime? CacheLastItemAddedUtc
        {
            get; private set;
        }

        /// <summary>
        /// Moment of the last garbage collection on the cache.
        /// </summary>
        public DateTime? CacheLastGCUtc
        {
            get;
            private set;
        }

        /// <summary>
        /// The number of GC runs performed.
        /// </summary>
        public long GCRunCount
        {
            get; private set;
        }

        /// <summary>
        /// The accumulative number of removed cache items.
        /// </summary>
        public long NumberOfCacheItemsGC
        {
            // Accumulates over all GC runs. Open does not reset it, even though it empties the
            // cache.
            get; private set;
        }

        /// <summary>
        /// The number of bytes used by the cache.
        /// </summary>
        public ulong CacheSizeBytes
        {
            get; private set;
        }

        private IProviderManager Manager { get; }

        public CustomServiceClient(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string endpointUrl,
            WebServiceProvider webserviceManager,
            WebServiceCompressionType compress,
            string encoding,
            string applicationName,
            string applicationVersion,
            string installationFolder)
        {
            // Throws InvalidCastException during construction if the provider does not derive from
            // GenericProvider.
            Manager = ((GenericProvider)webserviceManager).Manager;

            _serviceEndPointUrl = AddTrailingSlash(endpointUrl);

            WebserviceManager = webserviceManager;

            // Compression is on for GZip and for Default; every other compression type turns it
            // off.
            _isCompressionOn = compress == WebServiceCompressionType.GZip || compress == WebServiceCompressionType.Default;

            _encoding = encoding.IfNullOrEmpty("utf-8");

            _applicationName = applicationName;
            _applicationVersion = applicationVersion;
            _installationFolder = installationFolder;

            // The URL is anonymized before it goes into the trace.
            owner.DraritixTrace(executionOptions, StringifyFormat.FormatSafe("Server ready at '%s' encoding=%s.", HttpHelper.AnonymizeUrl(owner, executionOptions, _serviceEndPointUrl, true), _encoding));
        }

        /// <summary>
        /// Matches an xmlns:p&lt;digits&gt; attribute that declares the Microsoft serialization
        /// namespace.
        /// </summary>
        private static readonly Regex ScrubMsHttpSchemaSchema = new Regex(@"xmlns:p[0-9]+=""http://schemas.microsoft.com/2003/10/Serialization/""", RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Matches a &lt;string&gt; element framed by '&gt;' and '&lt;' with optional whitespace
        /// around it, and captures its content lazily. Singleline lets the content span line
        /// breaks.
        /// </summary>
        private static readonly Regex ScrubWhiteSpace = new Regex(@">\s*<string>(.*?)</string>\s*<", RegexOptions.Compiled | RegexOptions.Singleline);

        public ActionResponse ExecuteWebservice(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ActionRequest actionRequest)
        {
            // The two out values of the fuller overload are discarded, and only the response is
            // returned.
            return ExecuteWebservice(owner, executionOptions, actionRequest, out ulong func, out ulong run);
        }

        private void CollectGarbage(GlobalState owner, ExecutionOptions executionOptions)
        {
            lock (_lockObject)
            {
                // Set at the start of the run, so it records when collection began rather than
                // when it ended.
                CacheLastGCUtc = DateTime.UtcNow;

                var start = DateTime.UtcNow;

                GCRunCount++;

                // Order the old concurrent dictionary by hits-age.

                var byAge =
                   PackageCache
                       .OrderByDescending(i => i.Value.Weight)
                       .ToArray();

                // Captured before removal so the BEFORE trace shows the size the run started from.
                var cacheSizeBytes = CacheSizeBytes;

                owner.DraritixTrace(executionOptions, "--------------------------------------------------");

                owner.DraritixTrace(executionOptions,
                    $"GC #%i BEFORE with CacheSizeBytes %ik and %i item(s).".FormatSafe(GCRunCount, cacheSizeBytes / 1024, byAge.Length));

                owner.DraritixTrace(executionOptions, "--------------------------------------------------");

                // Read by the condition below: every run removes entries until at least five are
                // removed and at least 1,000,000 compressed bytes are freed. Example: ten
                // 300,000-byte entries lose five (1,500,000 bytes) and keep five. Ten 100,000-byte
                // entries are all removed.
                int minimumNumberOfPackagesToKeep = 5;
                ulong minimumNumberOfBytesInCacheToKeep = 1000000;

                ulong bytesLeft = 0;
                int itemsLeft = 0;
                int removed = 0;
                ulong sizeRemoved = 0;

                foreach (var byAgeItem in byAge)
                {
                    var cacheObjectId = byAgeItem.Key;
                    var itemToCheck = byAgeItem.Value;

                    // Once both minimums are met, they stay met and the first entry is kept.
                    // Removal resumes only if kept bytes pass 75% of the maximum, so an entry is
                    // kept only if the running total before it is within that limit.
                    if (((float) bytesLeft) > (MaximumCacheSizeBytes * PercentageRemoveThreshold)
                        || removed < minimumNumberOfPackagesToKeep
                        || sizeRemoved < minimumNumberOfBytesInCacheToKeep)
                    {
                        // If another thread already removed the key, the entry is counted as
                        // neither removed nor kept.
                        if (PackageCache.TryRemove(cacheObjectId, out var _))
                        {
                            NumberOfCacheItemsGC++;

                            removed++;
                            sizeRemoved += itemToCheck.CompressedSize;

                            owner.DraritixTrace(executionOptions, "   GC: weight at end %d I checked for removal %ik cacheId %d cacheHits %d."
                                .FormatSafe(
                                    itemToCheck.Weight, itemToCheck.CompressedSize, itemToCheck.CacheId, itemToCheck.CacheHits));
                        }
                    }
                    else
                    {
                        owner.DraritixTrace(executionOptions, "   GC: weight at end %d I checked for kept %ik cacheId %d cacheHits %d."
                            .FormatSafe(
                                itemToCheck.Weight, itemToCheck.CompressedSize, itemToCheck.CacheId, itemToCheck.CacheHits));
                      
                        // Only kept entries add to this total, which becomes the new
                        // CacheSizeBytes.
                        bytesLeft += itemToCheck.CompressedSize;
                        itemsLeft++;
                    }
                }

                owner.DraritixTrace(executionOptions, "--------------------------------------------------");

                var passedTimeThis = DateTime.UtcNow.Subtract(start).TotalMilliseconds;
                
                owner.DraritixTrace(executionOptions,
                    $"GC #%i AFTER removed %ik and kept %i item(s) in %ims."
                        .FormatSafe(GCRunCount, bytesLeft / 1024, itemsLeft, passedTimeThis));

                owner.DraritixTrace(executionOptions, "--------------------------------------------------");

                // The size is recomputed from the kept entries rather than decremented, so it
                // equals the sum of CompressedSize over the entries this run kept.
                CacheSizeBytes = bytesLeft;
            }
        }

        /// <summary>
        /// Package name provided by the server.
        /// </summary>
        private string PackageName
        {
            get { return _packageName; }
            set
            {
                var globalState = GlobalState.ForAuto("set PackageName");

                // Assigning the current value again does nothing, so only real changes are traced.
                if (value != PackageName)
                {
                    globalState
                        .DraritixTrace(ExecutionOptions.Empty, $"PackageName '{PackageName}' -> '{value}'");

                    _packageName = value;
                }
            }
        }

        public bool IsClosed
        {
            get; private set;
        }

        public bool CanClose
        {
            // Always true, so callers may close at any time.
            get { return true; }
        }

        public void Close(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Any failure of the Disconnect call is only traced, so the lines after the catch
            // always run and the client ends up closed with its cookies cleared.
            try
            {
                var actionRequest = new ActionRequest();
                actionRequest.ActionType = WebServiceActionType.Disconnect;

                // This overload has five out parameters, and all of them are discarded along with
                // the response.
                var actionResponse = ExecuteWebservice(owner, executionOptions, actionRequest, out var __, out var ____, out var _____, out var ______, out var _______);
            }
            catch (Exception e)
            {
                owner.DraritixTrace(executionOptions, $"Exception on _wsClient.Disconnect: {e}");
            }

            IsClosed = true;
            _cookieStorage = null;
        }

        public void Open()
        {
            // The cache is cleared first, so a reopened client starts with an empty package cache.
            InitializeCache();

            IsClosed = false;
        }

        private void InitializeCache()
        {
            _packageCache = null;
        }

        /// <summary>
        /// Application name, version and installation folder are sent from License and the
        /// provider's Manager, not from the fields set in the constructor. The response is
        /// discarded.
        /// </summary>
        public void Initialize(GlobalState owner, ExecutionOptions executionOptions, bool registerInteractions)
        {
            var actionRequest = new ActionRequest();

            actionRequest.ActionType = WebServiceActionType.Initialize;
            actionRequest.Attributes.AddSafe(owner, executionOptions, "registerInteractions", registerInteractions);
            actionRequest.Attributes.AddSafe(owner, executionOptions, "application", License.Application);
            actionRequest.Attributes.AddSafe(owner, executionOptions, "applicationName", License.GetApplicationName(owner, executionOptions));
            actionRequest.Attributes.AddSafe(owner, executionOptions, "applicationVersion", License.GetApplicationVersion(owner, executionOptions));
            // Casts the provider again, the same way the constructor does.
            actionRequest.Attributes.AddSafe(owner, executionOptions, "installationFolder", ((GenericProvider)WebserviceManager).Manager.InstallationFolder);

            var actionResponse = ExecuteWebservice(owner, executionOptions, actionRequest);
        }

        public ActionResponse EndTransaction(GlobalState owner, ExecutionOptions executionOptions, TransactionCompletion transactionCompletion)
        {
            var actionRequest = new ActionRequest();

            actionRequest.ActionType = WebServiceActionType.EndTransaction;
            // The completion value is sent as the "transactionCompletion" attribute of an
            // EndTransaction request.
            actionRequest.Attributes.AddSafe(owner, executionOptions, "transactionCompletion", transactionCompletion);

            return ExecuteWebservice(owner, executionOptions, actionRequest);
        }

        public ActionResponse BeginTransaction(GlobalState owner, ExecutionOptions executionOptions)
        {
            var actionRequest = new ActionRequest();

            actionRequest.ActionType = WebServiceActionType.BeginTransaction;

            return ExecuteWebservice(owner, executionOptions, actionRequest);
        }

        public ActionResponse ExecuteAction(GlobalState owner, ExecutionOptions executionOptions, ActionRequest request)
        {
            // The type is filled in only when the caller left it as None. A request that already
            // has a type is sent with that type unchanged. The same rule applies in
            // ExecuteActionScalar and ExecuteActionTable.
            if (request.ActionType == WebServiceActionType.None)
            {
                request.ActionType = WebServiceActionType.ExecuteAction;
            }

            return ExecuteWebservice(owner, executionOptions, request);
        }

        public ActionResponse ExecuteActionScalar(GlobalState owner, ExecutionOptions executionOptions, ActionRequest request)
        {
            if (request.ActionType == WebServiceActionType.None)
            {
                request.ActionType = WebServiceActionType.ExecuteActionScalar;
            }

            return ExecuteWebservice(owner, executionOptions, request);
        }

        public ActionResponse ExecuteActionTable(GlobalState owner, ExecutionOptions executionOptions, ActionRequest request)
        {
            if (request.ActionType == WebServiceActionType.None)
            {
                request.ActionType = WebServiceActionType.ExecuteActionTable;
            }

            return ExecuteWebservice(owner, executionOptions, request);
        }

        public override string ToString()
        {
            // Includes the endpoint, encoding, application name and version, but not the
            // installation folder or compression setting.
            return "[CustomServiceClient: ServiceEndPointUrl=" + _serviceEndPointUrl + ", _encoding=" + _encoding +
                   ", _applicationName=" + _applicationName + ", _applicationVersion=" + _applicationVersion + "]";
        }

        private string _packageName;
    }
}

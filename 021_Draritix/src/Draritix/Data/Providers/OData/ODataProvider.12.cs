/*
 * Fetches the raw bytes of an HTTP GET for an OData provider. It looks in the memory cache first,
 * then the disk cache, and only then goes to the network, writing fresh answers back into
 * whichever caches the settings allow. Network tries run in a loop: each try rebuilds the absolute
 * URL, builds the request, optionally authenticates it, and returns on success. A failure is
 * tagged with its URL, MIME type and try count, then either triggers reauthentication (OAuth
 * errors) or is sorted by cause into a retry budget and backoff for that kind of failure. One
 * sleep value carries across all tries: it starts with random jitter, is multiplied after each
 * wait and is capped.
 */
using System;
using System.Collections.Generic.Extensions;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Draritix.Abstractions.Expressions;
using Draritix.Basics;
using Draritix.Data.Expressions.Detail;
using Draritix.Data.Functions;
using Draritix.Data.Functions.Abstractions;
using Draritix.Data.Links;
using Draritix.Data.Parsers;
using Draritix.Data.Providers.File;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData.ExceptionReaders;
using Draritix.Data.Providers.OData.FilterResolution;
using Draritix.Data.Providers.Sql.Connection;
using Draritix.Data.Providers.Sql.Expressions.Linq;
using Draritix.Data.Providers.Sql.Expressions.Linq.Dml;
using Draritix.Data.Providers.Sql.Metadata;
using Draritix.Data.Providers.Sql.Metadata.Enricher;
using Draritix.Data.Providers.Sql.Osql.Optimizations.SqlMatrix;
using Draritix.Data.Providers.Sql.Preferences;
using Draritix.Data.Providers.Sql.PushdownDetection;
using Draritix.Data.Providers.Sql.SqlExecution;
using Draritix.Data.Quantities;
using Draritix.Data.Selection;
using DraritixToOData.OpenApi;
using IO.Swagger.Client;
using IO.Swagger.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NSwag;
using Math = System.Math;
using Process = System.Diagnostics.Process;

namespace Draritix.Data.Providers.OData
{
	/// <summary>
	/// OData providers provide access to data sources using the OData protocol.
	/// </summary>
	public abstract partial class ODataProvider
		: HttpBasedProvider
	{

        #region HTTP get of bytes: retries

        /// <summary>
		///   Gets the bytes of a HTTP GET answer.
		/// </summary>
		protected virtual byte[] GetBytesInternal
			(GlobalState                                                           owner
			, ExecutionOptions                                                     executionOptions
			, SqlExecutionStep                                                     sqlExecutionStep
			, string                                                               relativeUrl
			, string                                                               mimeType
			, ObjectDefinition?                                                    objectDefinition
			, QueryObject?                                                         queryObject
			, [Required] string                                                    partitionCode
			, CacheSettings?                                                       cacheSettings
			, string?                                                              callSafeNameOverrule
			, bool                                                                 authenticate
			, bool                                                                 allowRetryOnConnectionLoss
			, bool                                                                 preventRetryOnAuthenticationFailure
			, ParameterList?                                                       parameters
			, bool                                                                 throwExceptionOnNonSuccessfulStatusCode
			, long?                                                                timeoutInitialMs
			, out ExecutionStatistics                                              executionStatistics
			, string?                                                              publicQueryParameters = null
			)
		{
			// Precondition: without a relative URL there is nothing to request, and no cache key
			// can be built, so the call fails at once.
			if ( string.IsNullOrEmpty(relativeUrl) )
			{
				throw new DraritixSystemException(owner, executionOptions, "itgenoda143", "Relative URL missing.");
			}

			// Cache settings are required even when no caching is wanted, because every later step
			// reads its allow and store flags from them.
			if ( cacheSettings == null )
			{
				throw new DraritixSystemException(owner, executionOptions, "itgenoda144", "Cache settings missing.");
			}

			// This absolute URL is computed once, before the loop, and serves only as input to the
			// cache id and the cache lookups. The network tries rebuild their own URL on each
			// pass.
			string                    absoluteUrl              = MakeUrlAbsolute(relativeUrl, GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));
			// The cache id is passed to both cache lookups and to both cache writes, so a stored
			// answer can later be found again under the same key.
			string?                   resultCacheId            = GetResultCacheId(owner, executionOptions, sqlExecutionStep, cacheSettings, absoluteUrl, objectDefinition, partitionCode, DataContainerId, null, null, callSafeNameOverrule, absoluteUrl);
			// An explicit overrule name wins over the object's fully qualified name. When neither
			// is given, the name stays null and is passed on as such to the disk cache and the
			// cache objects.
			string                    callSafeName             = string.IsNullOrEmpty(callSafeNameOverrule) ? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) : callSafeNameOverrule;

			// The memory cache is tried before the disk cache, and both before the network, so a
			// hit skips all the later and more costly sources.
			bool                      useMemory                = cacheSettings.AllowRetrieveFromHttpMemoryCache;
			bool                      memoryCacheAnswerUsed    = false;

			// On a hit, the cached body is returned together with the statistics filled by the
			// lookup. Nothing is requested and nothing is cached again.
			if (useMemory)
			{
				// Memory cache.
				if ( TryGetHttpFromMemoryCache(owner, executionOptions, sqlExecutionStep, objectDefinition, parameters, callSafeNameOverrule, publicQueryParameters, resultCacheId, cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec, absoluteUrl, DataContainerId, out HttpResponseCacheObject cachedHttpResponseMemory, out executionStatistics ) )
				{
					memoryCacheAnswerUsed = true;

					return cachedHttpResponseMemory.ResponseBinaryBody;
				}
			}

			// The disk cache is only consulted after a memory miss. Its lookup honours its own
			// maximum age and the encryption requirement from the cache settings.
			bool                      useDisk                  = cacheSettings.AllowRetrieveFromDiskCache;
			bool                      diskCacheAnswerUsed      = false;

			// On a disk hit, the cached body and the statistics from the disk lookup are returned.
			// The true argument and the partition and name are handed to the disk cache as given.
			if (useDisk)
			{
				// Retrieve disk cache.
				if ( TryGetHttpFromDiskCache(owner, executionOptions, sqlExecutionStep, objectDefinition, parameters, callSafeNameOverrule, publicQueryParameters, cacheSettings, resultCacheId, cacheSettings.RetrieveFromDiskCacheMaxAgeSec, cacheSettings.RequireEncryption, absoluteUrl, DataContainerId, true, partitionCode, callSafeName, out HttpResponseCacheObject cachedHttpResponseDisk, out executionStatistics ) )
				{
					diskCacheAnswerUsed = true;

					return cachedHttpResponseDisk.ResponseBinaryBody;
				}
			}

			// The try counter drives the retry budgets, the trace action id and the choice of
			// remark code further down. It starts at 0 and is raised to 1 before the first
			// request.
			int                       tries                    = 0;
			// Null means no failure has happened yet. The first failure then seeds the value with
			// random jitter instead of using the bare initial value.
			long?                     sleepMs                  = null;

			// The try start is set once and never reset, so the elapsed times in the retry and
			// crash messages measure from the first try, not from the latest one.
			DateTime                  tryStart                 = DateTime.UtcNow;
			DateTime                  runStart                 = DateTime.UtcNow;

            // Retry is only set to false when reauthentication refuses, and that path throws
            // straight away. So the loop is in practice left by a return or a throw.
            bool                      retry                    = true;

			// Set the initial HTTP GET timeout.
			if ( !timeoutInitialMs.HasValue )
			{
				// When the caller gives no timeout, the provider-wide HTTP GET timeout is used.
				// The value is read as non-null from here on.
				timeoutInitialMs = HttpGetTimeoutMs;
			}

			long                      httpGetTimeoutMaxOnRetryMs = HttpGetTimeoutMaxOnRetryMs;

			// Used as the call-safe name in traces and sleeps. Unlike the overrule logic above, it
			// is null whenever no object definition is given.
			string?                   fqn                      = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

			byte[] result = null;

			do
			{
				// Taken at the start of each pass.
				DateTime tryNow = DateTime.UtcNow;

				// Counting starts at 1, so the first request is try #1 in traces and in the budget
				// checks below.
				tries++;

				DraritixTrace.WriteLine
					(owner
					, executionOptions
					, $"GET try #{tries:N0} on '{HttpHelper.AnonymizeUrl(owner, executionOptions, relativeUrl)}'."
					, "itgenoda598"
					, callSafeName          : fqn
					, partitionCode         : partitionCode
					, actionId              : tries
					, providerName          : Name
					);

                // Declared outside the try block so the catch handler can attach the URL and the
                // request (its timeout) to the failure, even when the failure happened part-way
                // through.
                string?               requestUrlEncoded = null;
				HttpWebRequest?       httpWebRequest    = null;

				try
				{
                    // The URL is rebuilt from the current API base URL on every try, rather than
                    // reusing the absolute URL computed before the loop.
                    requestUrlEncoded   = MakeUrlAbsolute(relativeUrl, GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

					DraritixTrace.WriteLine
						(owner
						, executionOptions
						, $"Get bytes from URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, requestUrlEncoded)}'. Disk cache: {diskCacheAnswerUsed}/{useDisk}/{cacheSettings.StoreAnswerInDiskCache}, memory cache {memoryCacheAnswerUsed}/{useMemory}{cacheSettings.StoreAnswerInHttpMemoryCache}."
						, "itgenoda599"
						, providerName          : Name
						, partitionCode         : partitionCode
						, callSafeName          : fqn
						);

					// Validation runs before the request is built. A validation failure lands in
					// the catch handler like any other exception and is classified there.
					ValidateUrl(owner, executionOptions, requestUrlEncoded);

					// The request builder receives the initial timeout, the maximum timeout on
					// retry, the current try number and the maximum URL length, so later tries are
					// built with knowledge of how many tries came before.
					httpWebRequest = HttpHelper.GetHttpGetWebRequest(owner, executionOptions, Manager, requestUrlEncoded, mimeType, null, timeoutInitialMs.Value, httpGetTimeoutMaxOnRetryMs, tries, false, null, true, false, MaximumUrlLength);

					if (authenticate)
					{
						// Credentials are added only when the caller asks for authentication, for
						// example so that public endpoints can be fetched without them.
						AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, httpWebRequest);
					}

					#pragma warning disable S2234
					// Recorded for this request's start.
					DateTime httpGetStart = DateTime.UtcNow;
					#pragma warning restore S2234

					// Compression is always offered for these GET requests.
					bool supportsCompression = true;

					// Each request gets a fresh GUID. The error processing instructions returned
					// by the request are discarded, because this method makes its own retry
					// decisions in the catch handler.
					result = DoRequestBytes
							( owner
							, executionOptions
							, httpWebRequest
							, requestUrlEncoded
							, objectDefinition
							, queryObject
							, partitionCode
							, callSafeNameOverrule
							, null
							, supportsCompression
							, allowRetryOnConnectionLoss
							, parameters
							, Guid.NewGuid()
							, throwExceptionOnNonSuccessfulStatusCode
							, null
							, timeoutInitialMs.Value
							, httpGetTimeoutMaxOnRetryMs
							, resultCacheId
                            , publicQueryParameters
                            , sqlExecutionStep
							, out executionStatistics
							, out ODataErrorProcessingInstructions _
							);

					// For providers that support OAuth, a successful answer that came from a
					// different URL than the one requested signals a redirect.
					if ( result != null && executionStatistics != null && SupportsOAuthAuthentication )
					{
						// The comparison is an exact string match between the encoded request URL
						// and the return URL reported by the statistics.
						if ( requestUrlEncoded != executionStatistics?.ReturnUrl )
						{
							// Only for URLs beginning with this specific host prefix is the
							// redirect treated as an authentication failure. Any other redirect is
							// accepted as a normal answer.
							if ( requestUrlEncoded.Contains("https://start.exactonline.") )
							{
								// The return URL is attached to the inner exception. The outer
								// authentication exception then goes through the catch handler
								// below, where it may trigger the OAuth reauthentication path.
								Exception exception = new DraritixSystemException(owner, executionOptions, "itgenoda074", $"Answer was returned by a different URL as requested. Request to '{requestUrlEncoded}' gave response from '{executionStatistics?.ReturnUrl}'.");
								// Need for this redirect can occur when the user on Exact Online has no rights..
								exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-bytes-return-url", executionStatistics?.ReturnUrl);

								throw CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgenoda074", exception, null, null, requestUrlEncoded, objectDefinition, partitionCode);
							}
						}
					}

					// Only answers that have both a body and statistics are cached, since the
					// cache objects are built from the response headers, return URL, content type
					// and status code.
					if ( result != null && executionStatistics != null )
					{
						if ( cacheSettings.StoreAnswerInHttpMemoryCache )
						{
							// The memory cache object also records the user log-on code, the
							// partition and the call-safe name alongside the body and response
							// metadata.
							HttpResponseCacheObject toMemory = new HttpResponseCacheObject(owner, executionOptions, result, executionStatistics?.Headers, executionStatistics?.ReturnUrl, "GET", null, HttpMemoryCacheCompressionLevel, resultCacheId, DataContainerId, GetUserLogOnCode(owner, executionOptions), executionStatistics?.ResponseContentType, executionStatistics?.ResponseStatusCode, partitionCode, callSafeName, executionStatistics);
							MemorizeInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, toMemory, DataContainerId);
						}

						if ( cacheSettings.StoreAnswerInDiskCache )
						{
							// The disk cache copy is built with the same arguments as the memory
							// copy, including the memory compression level. The disk write itself
							// takes its compression, encryption requirement and write-error
							// tolerance from the settings and the provider.
							HttpResponseCacheObject toDisk = new HttpResponseCacheObject(owner, executionOptions, result, executionStatistics?.Headers, executionStatistics?.ReturnUrl, "GET", null, HttpMemoryCacheCompressionLevel, resultCacheId, DataContainerId, GetUserLogOnCode(owner, executionOptions), executionStatistics?.ResponseContentType, executionStatistics?.ResponseStatusCode, partitionCode, callSafeName, executionStatistics);
							MemorizeInHttpDiskCache(owner, executionOptions, sqlExecutionStep, cacheSettings, toDisk, DataContainerId, cacheSettings.RequireEncryption, HttpDiskCacheIgnoreWriteErrors, cacheSettings.Compression, true, partitionCode, objectDefinition, callSafeNameOverrule);
						}
					}

					// The caller receives fresh statistics built from the request's metadata: both
					// flags set to false, the cache id, and the body length (0 for a null body). A
					// missing status code becomes 0 and a missing creation time becomes now.
					executionStatistics = new ExecutionStatistics(executionStatistics?.ReturnUrl, executionStatistics?.Headers, false, false, resultCacheId, result != null ? result.Length : 0, executionStatistics?.ResponseContentType, executionStatistics?.ResponseStatusCode ?? 0, executionStatistics?.CreationDateUtc ?? DateTime.UtcNow);

					return result;
				}
				catch ( Exception exception )
                {
    				#pragma warning restore S2142

					// These details are added before the failure is classified, so every exception
					// that leaves this method carries the URL, MIME type and try number of the
					// failing try.
					exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);
					exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-absolute-url", requestUrlEncoded);
					exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-mime-type", mimeType);
					exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-tries", tries);

					// OAuth failures get their own path with its own try limit, unless the caller
					// has ruled out retrying on authentication failure. Once the tries reach that
					// limit, the same exception falls through to the general recovery
					// classification below.
					if ( exception is OAuthException &&
						tries < oauthExceptionMaxTries &&
						preventRetryOnAuthenticationFailure == false
						)
					{
						DraritixTrace.WriteLine
							(owner
							, executionOptions
							, $"OAuth Exception on GET bytes; try to reauthenticate in try {tries:N0} out of {oauthExceptionMaxTries:N0}."
							, "itgenoda600"
							);

						// When reauthentication reports it cannot help, the original OAuth
						// exception is rethrown unchanged.
						retry = Reauthenticate(owner, executionOptions, sqlExecutionStep);
						if ( ! retry )
						{
							throw;
						}

						// OAuth backoff uses its own fields, separate from the per-failure
						// download settings used in the other branch.
						long exceptionSleepInitialMs      = oauthExceptionSleepInitialMs;
						long exceptionSleepMaxMs          = oauthExceptionSleepMaxMs;
						double sleepMultiplicatorOnRetry  = oauthExceptionSleepMultiplicator;

						if ( ! sleepMs.HasValue)
						{
							// Jitter: the initial sleep is multiplied by one plus a random
							// fraction. For example, an initial of 1000 ms with a fraction of 0.25
							// gives 1250 ms, which spreads out retries from parallel callers.
							sleepMs = (int)(exceptionSleepInitialMs * (1 + rndTimeVariationsOnException.NextDouble()));
						}
						else if (sleepMs.Value < exceptionSleepInitialMs)
						{
							// A sleep carried over from an earlier, milder failure is raised to at
							// least this branch's initial value.
							sleepMs = exceptionSleepInitialMs;
						}

						// Never null at this point, because both branches above set a value.
						long sleepMsValue = sleepMs ?? 0;

						// Need to wait for upstream server environment to react.
						DraritixTrace.WriteLine
							(owner
							, executionOptions
							, $"Sleep on OAuth unauthorized for {sleepMsValue:N0} ms."
							, "itgenoda601"
							, null
							, null
							, sleepMsValue
							, callSafeName          : callSafeNameOverrule ?? fqn
							, partitionCode         : partitionCode
							);

						// Sleeping '0' milliseconds allows immediate running of another thread.
						ThreadUtility.Sleep
							(owner
							, executionOptions
							, sqlExecutionStep
							, sleepMsValue
							, "itgenoda791"
							, partitionCode         : partitionCode
							, fqn                   : fqn
							);

						// The next sleep grows by the multiplier and is capped. For example, 1250
						// ms with a multiplier of 2 becomes 2500 ms, and with a maximum of 2000 ms
						// it is cut back to 2000 ms. The loop then runs again, since retry stays
						// true.
						sleepMs = (long?) ((double?) sleepMs * sleepMultiplicatorOnRetry);

						if ( sleepMs > exceptionSleepMaxMs )
						{
							sleepMs = exceptionSleepMaxMs;
						}
					}
					else
					{
						// Recoverable exception?
						( bool recoverable, Exception? causeException ) = GetRecoveryInformationFromException(owner, executionOptions, exception, allowRetryOnConnectionLoss);
						// Recoverable failures are sorted by their cause exception into a budget
						// of tries, an initial sleep, a maximum sleep and a sleep multiplier.
						// Non-recoverable ones are traced and rethrown.
						if ( recoverable )
						{
							long exceptionSleepInitialMs;
							long exceptionSleepMaxMs;
							double sleepMultiplicatorOnRetry;
							int retriesLeft;

							if ( causeException is SocketException socketException)
							{
								DraritixTrace.WriteLine
									(owner
									, executionOptions
									, $"A socket exception occurred: {socketException.SocketErrorCode}."
									, "itgenoda602"
									);

								// Socket-level failures use their own budget and backoff settings.
								retriesLeft                   = downloadErrorSocketExceptionMaxTries;
								exceptionSleepInitialMs       = downloadErrorSocketExceptionSleepInitialMs;
								exceptionSleepMaxMs           = downloadErrorSocketExceptionSleepMaxMs;
								sleepMultiplicatorOnRetry     = downloadErrorSocketExceptionSleepMultiplicator;
							}
							else if ( causeException is System.IO.IOException )
							{
								DraritixTrace.WriteLine
									(owner
									, executionOptions
									, $"An I/O exception occurred: {exception.Message}."
									, "itgenoda603"
									);

								// An I/O exception as the cause selects the I/O budget and backoff
								// settings.
								retriesLeft                   = downloadErrorIoExceptionMaxTries;
								exceptionSleepInitialMs       = downloadErrorIoExceptionSleepInitialMs;
								exceptionSleepMaxMs           = downloadErrorIoExceptionSleepMaxMs;
								sleepMultiplicatorOnRetry     = downloadErrorIoExceptionSleepMultiplicator;
							}
							else if ( causeException is ApiOverloadException apiOverloadException )
							{
								DraritixTrace.WriteLine
									(owner
									, executionOptions
									, $"An API overload exception occurred: {exception.Message}."
									, "itgenoda604"
									);

								// An overload reported by the API uses the too-many-requests
								// budget, just like an HTTP 429 further down.
								retriesLeft                   = downloadErrorTooManyRequestsMaxTries;

								// Use a high advised initial sleep.
								exceptionSleepInitialMs       = Math.Max(downloadErrorTooManyRequestsSleepInitialMs, apiOverloadException.MinimumBackoffTimeMs);

								// Make sure we have a fair chance by raising the maximum sleep.
								exceptionSleepMaxMs           = Math.Max(downloadErrorTooManyRequestsSleepMaxMs, apiOverloadException.MaximumBackoffTimeMs);

								// The multiplier is always taken from configuration, never from
								// the exception.
								sleepMultiplicatorOnRetry     = downloadErrorTooManyRequestsSleepMultiplicator;
							}
							#pragma warning disable S3358
							else if ( causeException is WebException || ( causeException is ValidationException && causeException.InnerException is WebException ) )
							{
								#pragma warning disable S3358
								// The web exception is taken either directly from the cause or
								// from the inner exception of a validation exception.
								WebException webException = causeException as WebException ?? (causeException as ValidationException)?.InnerException as WebException;
								#pragma warning restore S3358

								// There is no response when the failure happened before any HTTP
								// answer arrived, such as a timeout or a connection error.
								HttpWebResponse? response = webException?.Response as HttpWebResponse;

								if ( response != null )
								{
									DraritixTrace.WriteLine
										(owner
										, executionOptions
										, $"A web server exception occurred with status code '{response.StatusCode}': {causeException.Message}."
										, "itgenoda605"
										);

									// Both values are attached under one key. Because the helper
									// adds or keeps, the result depends on what it already holds.
									exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-status-code", response.StatusCode);
									exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-status-code", response.Headers["Reason"]);
								}

								// A null response yields no status code. All the status
								// comparisons below then fail, and the timeout or generic
								// web-exception branch is chosen.
								HttpStatusCode? httpStatusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, response, true);

								// Each recognised status code selects its own set of budget and
								// backoff fields, so limits can be tuned separately for each kind
								// of server reply.
								if ( httpStatusCode == HttpStatusCode.InternalServerError )
								{
									retriesLeft                   = downloadErrorInternalServerErrorMaxTries;
									exceptionSleepInitialMs       = downloadErrorInternalServerErrorSleepInitialMs;
									exceptionSleepMaxMs           = downloadErrorInternalServerErrorSleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadErrorInternalServerErrorSleepMultiplicator;
								}
								else if ( httpStatusCode == HttpStatusCode.ServiceUnavailable )
								{
									retriesLeft                   = downloadErrorServerUnavailableMaxTries;
									exceptionSleepInitialMs       = downloadErrorServerUnavailableSleepInitialMs;
									exceptionSleepMaxMs           = downloadErrorServerUnavailableSleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadErrorServerUnavailableSleepMultiplicator;
								}
								else if ( httpStatusCode == HttpStatusCode.TooManyRequests )
								{
									retriesLeft                   = downloadErrorTooManyRequestsMaxTries;
									exceptionSleepInitialMs       = downloadErrorTooManyRequestsSleepInitialMs;
									exceptionSleepMaxMs           = downloadErrorTooManyRequestsSleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadErrorTooManyRequestsSleepMultiplicator;
								}
								else if ( httpStatusCode == HttpStatusCode.BadGateway )
								{
									retriesLeft                   = downloadErrorBadGatewayMaxTries;
									exceptionSleepInitialMs       = downloadErrorBadGatewaySleepInitialMs;
									exceptionSleepMaxMs           = downloadErrorBadGatewaySleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadErrorBadGatewaySleepMultiplicator;
								}
								else if ( httpStatusCode == HttpStatusCode.GatewayTimeout || httpStatusCode == (HttpStatusCode) 524 || httpStatusCode == (HttpStatusCode) 522)
								{
									retriesLeft                   = downloadErrorGatewayTimeoutMaxTries;
									exceptionSleepInitialMs       = downloadErrorGatewayTimeoutSleepInitialMs;
									exceptionSleepMaxMs           = downloadErrorGatewayTimeoutSleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadErrorGatewayTimeoutSleepMultiplicator;
								}
								else if ( httpStatusCode == (HttpStatusCode) 599 )
								{
									retriesLeft                   = downloadErrorNetworkConnectTimeoutMaxTries;
									exceptionSleepInitialMs       = downloadErrorNetworkConnectTimeoutSleepInitialMs;
									exceptionSleepMaxMs           = downloadErrorNetworkConnectTimeoutSleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadErrorNetworkConnectTimeoutSleepMultiplicator;
								}
								else if ( httpStatusCode == (HttpStatusCode) 590 )
								{
									retriesLeft                   = downloadError590MaxTries;
									exceptionSleepInitialMs       = downloadError590SleepInitialMs;
									exceptionSleepMaxMs           = downloadError590SleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadError590SleepMultiplicator;
								}
								else if ( httpStatusCode == HttpStatusCode.RequestTimeout )
								{
									retriesLeft                   = downloadErrorRequestTimeoutMaxTries;
									exceptionSleepInitialMs       = downloadErrorRequestTimeoutSleepInitialMs;
									exceptionSleepMaxMs           = downloadErrorRequestTimeoutSleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadErrorRequestTimeoutSleepMultiplicator;
								}
								else if ( httpStatusCode == HttpStatusCode.Forbidden )
								{
									retriesLeft                   = downloadErrorForbiddenMaxTries;
									exceptionSleepInitialMs       = downloadErrorForbiddenSleepInitialMs;
									exceptionSleepMaxMs           = downloadErrorForbiddenSleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadErrorForbiddenSleepMultiplicator;
								}
								else if ( httpStatusCode == HttpStatusCode.Unauthorized )
								{
									DraritixTrace.WriteLine
										(owner
										, executionOptions
										, $"A web exception occurred: {exception.Message}."
										, "itgenoda606"
										);

									retriesLeft                   = downloadErrorUnauthorizedMaxTries;
									exceptionSleepInitialMs       = downloadErrorUnauthorizedSleepInitialMs;
									exceptionSleepMaxMs           = downloadErrorUnauthorizedSleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadErrorUnauthorizedSleepMultiplicator;
								}
								else if ( httpStatusCode == HttpStatusCode.NotImplemented )
								{
									DraritixTrace.WriteLine
										(owner
										, executionOptions
										, $"A web exception occurred: {exception.Message}."
										, "itgenoda607"
										);

									retriesLeft                   = downloadErrorNotImplementedMaxTries;
									exceptionSleepInitialMs       = downloadErrorNotImplementedSleepInitialMs;
									exceptionSleepMaxMs           = downloadErrorNotImplementedSleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadErrorNotImplementedSleepMultiplicator;
								}
								else if ( httpStatusCode == HttpStatusCode.UnprocessableEntity )
								{
									DraritixTrace.WriteLine
										(owner
										, executionOptions
										, $"A web exception occurred: {exception.Message}."
										, "itgenoda608"
										);

									retriesLeft                   = downloadErrorUnprocessableEntityMaxTries;
									exceptionSleepInitialMs       = downloadErrorUnprocessableEntitySleepInitialMs;
									exceptionSleepMaxMs           = downloadErrorUnprocessableEntitySleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadErrorUnprocessableEntitySleepMultiplicator;
								}
								else if ( httpStatusCode == HttpStatusCode.NotFound )
								{
									DraritixTrace.WriteLine
										(owner
										, executionOptions
										, $"A web exception occurred: {exception.Message}."
										, "itgenoda779"
										);

									retriesLeft                   = downloadErrorNotFoundMaxTries;
									exceptionSleepInitialMs       = downloadErrorNotFoundSleepInitialMs;
									exceptionSleepMaxMs           = downloadErrorNotFoundSleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadErrorNotFoundSleepMultiplicator;
								}
								else if ( httpStatusCode == HttpStatusCode.BadRequest )
								{
									retriesLeft                   = downloadErrorBadRequestMaxTries;
									exceptionSleepInitialMs       = downloadErrorBadRequestSleepInitialMs;
									exceptionSleepMaxMs           = downloadErrorBadRequestSleepMaxMs;
									sleepMultiplicatorOnRetry     = downloadErrorBadRequestSleepMultiplicator;
								}
								else
								{
									// With no status code matched, a web-level timeout is told
									// apart from any other web failure, each with its own
									// settings.
									if ( webException.Status == WebExceptionStatus.Timeout )
									{
										// The timeout of the failing request is shown in the
										// trace. It is null if the failure happened before the
										// request was built.
										int? timeoutMs              = httpWebRequest?.Timeout;

										DraritixTrace.WriteLine
											(owner
											, executionOptions
											, $"A web timeout exception occurred (timeout {timeoutMs:N0} ms): {exception.Message}."
											, "itgenoda609"
											);

										retriesLeft                   = downloadErrorTimeoutMaxTries;
										exceptionSleepInitialMs       = downloadErrorTimeoutSleepInitialMs;
										exceptionSleepMaxMs           = downloadErrorTimeoutSleepMaxMs;
										sleepMultiplicatorOnRetry     = downloadErrorTimeoutSleepMultiplicator;
									}
									else
									{
										// WebExceptionStatus.ConnectionClosed is handled by 'allowRetryOnConnectionLoss'.
										DraritixTrace.WriteLine
											(owner
											, executionOptions
											, $"A web exception occurred: {exception.Message}."
											, "itgenoda610"
											);

										retriesLeft                   = downloadErrorWebExceptionMaxTries;
										exceptionSleepInitialMs       = downloadErrorWebExceptionSleepInitialMs;
										exceptionSleepMaxMs           = downloadErrorWebExceptionSleepMaxMs;
										sleepMultiplicatorOnRetry     = downloadErrorWebExceptionSleepMultiplicator;
									}
								}

							}
							else if ( causeException is JsonException )
							{
								DraritixTrace.WriteLine
									(owner
									, executionOptions
									, $"A JSON exception occurred: {exception.Message}."
									, "itgenoda611"
									);

								// JSON failures are recoverable here as well, so a malformed or
								// truncated answer is fetched again within its own budget.
								retriesLeft                   = downloadErrorJsonExceptionMaxTries;

								exceptionSleepInitialMs       = downloadErrorJsonExceptionSleepInitialMs;
								exceptionSleepMaxMs           = downloadErrorJsonExceptionSleepMaxMs;
								sleepMultiplicatorOnRetry     = downloadErrorJsonExceptionSleepMultiplicator;
							}
							else
							{
								// Any other recoverable cause uses the catch-all budget. Its
								// simplified type name is traced to help tell such causes apart.
								string exceptionTypeName = DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, exception.GetType());

								DraritixTrace.WriteLine
									(owner
									, executionOptions
									, $"An exception occurred of type '{exceptionTypeName}': {exception.Message}."
									, "itgenoda612"
									);

								retriesLeft                   = downloadErrorOtherExceptionMaxTries;

								exceptionSleepInitialMs       = downloadErrorOtherExceptionSleepInitialMs;
								exceptionSleepMaxMs           = downloadErrorOtherExceptionSleepMaxMs;
								sleepMultiplicatorOnRetry     = downloadErrorOtherExceptionSleepMultiplicator;
							}

							#pragma warning restore S3358

							// The same seeding rule as in the OAuth path: jitter on the first
							// failure, and a floor at this kind's initial value afterwards.
							if (!sleepMs.HasValue)
							{
								sleepMs = (int)(exceptionSleepInitialMs * (1 + rndTimeVariationsOnException.NextDouble()));
							}
							else if (sleepMs.Value < exceptionSleepInitialMs)
							{
								sleepMs = exceptionSleepInitialMs;
							}

							// A retry budget of N allows N tries in total. For example, with a
							// budget of 3, failures on tries 1 and 2 sleep and retry, and the
							// failure on try 3 falls through to the throw below.
							if (tries < retriesLeft)
							{
								string remark;
								
								// The remark code records which try failed. Tries 6 and above all
								// share the last code.
								switch ( tries )
								{
									case 1:
										remark = "itgenoda317";
										break;
									case 2:
										remark = "itgenoda318";
										break;
									case 3:
										remark = "itgenoda319";
										break;
									case 4:
										remark = "itgenoda320";
										break;
									case 5:
										remark = "itgenoda321";
										break;
									default:
										remark = "itgenoda322";
										break;
								}

								// The retry message holds the elapsed time since the first try,
								// the anonymised URL, the planned sleep and the full exception
								// text.
								string messageOnFailure = $"Try again on failing to retrieve byte data of partition '{partitionCode}' after {(DateTime.UtcNow - tryStart).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, requestUrlEncoded)}' of '{fqn}'. Waiting for {sleepMs:N0} ms and try again. Try #{tries:N0} of {retriesLeft:N0}. " + exception;

								DraritixTrace.WriteLine
									(owner
									, executionOptions
									, messageOnFailure
									, "itgenoda613"
									);

								Guid                messageId   = Guid.NewGuid();
								// The failure is wrapped and logged with a fresh GUID and the try
								// number as extra information, while the loop goes on and tries
								// again.
								DraritixSystemException exception2 = new DraritixSystemException(owner, executionOptions, remark, messageOnFailure, innerException: exception, extraInformation: tries.ToString(), logGuid: messageId);

								// The failure is reported to the manager at error level, so
								// intermediate failures are recorded even when a later try
								// succeeds.
								Manager.HandleUnexpectedException(owner, executionOptions, null, exception2, false, null, false, null, LoggingLevel.Error, null, null, null, this);

								long sleepMsValue = sleepMs ?? 0;

								DraritixTrace.WriteLine
									(owner
									, executionOptions
									, $"Sleep on OData get bytes for {sleepMsValue:N0} ms."
									, "itgenoda614"
									, null
									, null
									, sleepMsValue
									, callSafeName      : callSafeNameOverrule ?? fqn
									, partitionCode     : partitionCode
									);

								// Sleeping '0' milliseconds allows immediate running of another thread.
								ThreadUtility.Sleep
									(owner
									, executionOptions
									, sqlExecutionStep
									, sleepMsValue
									, "itgenoda792"
									, partitionCode         : partitionCode
									, fqn                   : fqn
									);

								// The next sleep is multiplied and then capped by this kind's
								// maximum. Because the value is shared, it keeps growing across
								// different failure kinds too.
								sleepMs = (int)(sleepMs * sleepMultiplicatorOnRetry);

								if ( sleepMs > exceptionSleepMaxMs )
								{
									sleepMs = exceptionSleepMaxMs;
								}

								// Every recoverable retry also refreshes authentication, in case
								// expired credentials were behind the failure. A failing
								// reauthentication is only traced, and the next try goes ahead
								// regardless.
								try
								{
									Reauthenticate(owner, executionOptions, sqlExecutionStep);
								}
								catch (Exception reauthenticateException )
								{
									DraritixTrace.WriteLine
										(owner
										, executionOptions
										, $"Re-authentication during exception handling failed, ignore till next try: {reauthenticateException}"
										, "itgenoda615"
										);
								}

								// Goes on to the next try.
								continue;
							}

							// With a budget of a single try, the original exception is rethrown as
							// is, instead of being wrapped in the exhausted-retries message.
							if ( retriesLeft == 1 )
							{
								throw;
							}

							// Checks the message code of the exception.
							bool isForbidden = ( exception.GetMessageCode(owner, executionOptions, "itgenoda323") == "itgenoda323");
							string messageCode = "itgenoda323";

							// Measured from the first try, so the duration covers every try and
							// every sleep.
							TimeSpan ts = DateTime.UtcNow - tryStart;

							// Whole seconds only: for example, 12.7 s becomes 12.
							double tryDurationS = (int)ts.TotalSeconds;

							// After the budget is used up, a translated validation exception
							// reports the time, the number of tries, the duration and the product
							// name, with the original failure as its inner exception and the
							// failing URL attached.
							throw new ValidationException
								(owner
									, executionOptions
									, messageCode
									, StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_msg_par1"), DateTime.UtcNow)
									, StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_hint_par3"), tries, tryDurationS, CommercialName)
									, innerException: exception
									, uri: requestUrlEncoded
								);
						}

						// Non-recoverable failures are traced with their type, message code,
						// partition and elapsed time, then rethrown without sleeping or retrying.
						DraritixTrace.WriteLine
							(owner
							, executionOptions
							, $"Non-recoverable generic exception of type '{exception.GetType().Name}' and message code '{exception.GetMessageCode(owner, executionOptions, "itgenoda516")}' when retrieving byte data of partition '{partitionCode}' after {(DateTime.UtcNow - tryStart).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, requestUrlEncoded)}' of '{fqn}'. {exception}"
							, "itgenoda616"
							, callSafeName          : fqn
							, partitionCode         : partitionCode
							);

						throw;
					}
				}

			} while ( retry );

			// Guard for the case where the loop ends with neither a result nor an exception.
			throw new DraritixSystemException(owner, executionOptions, "itgenoda023", "Internal error! Action did not succeed, but no error.");
		}

        #endregion HTTP get of bytes: retries

    }
}

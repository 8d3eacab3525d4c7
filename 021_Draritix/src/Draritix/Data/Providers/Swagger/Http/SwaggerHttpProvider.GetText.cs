/*
 * Fetches the text response of one Swagger/OpenAPI operation for a data provider. It tries the
 * HTTP memory cache first, then the disk cache, and only goes over HTTP when neither has a usable
 * entry. The HTTP path builds a request from the operation and the SwaggerRequest (method, headers
 * and an optional form or JSON body), sends it through HttpWorker.DoRequest, and stores the answer
 * in whichever caches the CacheSettings allow. Failures are sorted by exception type and HTTP
 * status into retry budgets and back-off settings read from HttpWorkerConfig, and OAuth errors get
 * their own re-authentication path. The method either returns with response and
 * executionStatistics filled or throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;

using NSwag;

using Task = System.Threading.Tasks.Task;

namespace Draritix.Data.Providers.Swagger.Http;

public abstract partial class SwaggerHttpProvider
{
	/// <summary>
	/// Preconditions: cacheSettings, requestSwaggerRequest and operation must be non-null.
	/// Otherwise a DraritixSystemException with code itgensgr023, itgensgr024 or itgensgr025 is
	/// thrown before any cache lookup or network work. On success, response holds the body text and
	/// executionStatistics holds the statistics of either the cache hit or the HTTP call that
	/// produced it.
	/// </summary>
	private void ExecuteSwaggerRequest(
		GlobalState                     owner,
		ExecutionOptions                executionOptions,
		string?                         sessionIOAction,
		OpenApiOperationDescription     operation,
		SwaggerRequest                  requestSwaggerRequest,
		string?                         partitionCode,
		SwaggerObjectDefinition?        objectDefinition,
		QueryObject?                    queryObject,
		string?                         callSafeNameOverrule,
		string                          absoluteUrl,
		bool                            allowRetryOnConnectionLoss,
		CacheSettings?                  cacheSettings,
		ParameterList                   parameters,
		string?                         acceptMimeType,
		string?                         publicQueryParameters,
		SqlExecutionStep?               sqlExecutionStep,
		out string                      response,
		out ExecutionStatistics?        executionStatistics)
	{
		// Captured once into a local. Every timeout, retry budget and sleep setting used in the
		// retry loop below is read through this reference.
		HttpWorkerConfig                httpWorkerConfig = this.HttpWorkerConfig;

		if (cacheSettings == null)
		{
			throw new
				DraritixSystemException(
					owner,
                    executionOptions,
					"itgensgr023",
					"Missing cache settings.");
		}

		if (requestSwaggerRequest == null)
		{
			throw new
				DraritixSystemException(
					owner,
					executionOptions,
					"itgensgr024",
					"Missing request.");
		}

		if (operation == null)
		{
			throw new
				DraritixSystemException(
					owner,
					executionOptions,
					"itgensgr025",
					"Missing operation description.");
		}

		string                          httpMethod;

		// The referer is computed before the cache id because it is one of the inputs that make up
		// that id.
		string                          referer                 = requestSwaggerRequest.GetReferer(
			                                                    owner,
			                                                    executionOptions);

		// Stays null here and is passed as null into the cache id computation.
		string?                         protocolType            = null;

		// This one id is shared by the memory lookup, the disk lookup, the HTTP call and both
		// cache stores. An answer stored by this call is only found by a later call whose inputs
		// to GetResultCacheId produce the same id.
		string?                         resultCacheId           =
			this.GetResultCacheId(
				owner,
                executionOptions,
				sqlExecutionStep,
				cacheSettings,
				absoluteUrl,
				objectDefinition,
				partitionCode,
				this.DataContainerId,
				protocolType,
				referer,
				callSafeNameOverrule,
				absoluteUrl,
				true);

		string? objectName;

		// A non-empty override wins. Otherwise the fully qualified name of the object definition
		// is used, or null when there is no definition. objectName appears in error texts, traces
		// and the cache entries written below.
		if (string.IsNullOrEmpty(callSafeNameOverrule))
		{
			objectName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
		}
		else
		{
			objectName = callSafeNameOverrule;
		}

		// These two flags only govern reading from the caches. Writing is decided separately by
		// the StoreAnswerIn settings after a successful HTTP call.
		bool doHttpMemoryCache            = cacheSettings.AllowRetrieveFromHttpMemoryCache;
		bool foundHttpMemoryCache         = false;

		bool doHttpDiskCache              = cacheSettings.AllowRetrieveFromDiskCache;

		// The out parameters get defaults first so every path assigns them. A cache hit or a
		// successful request overwrites them.
		response                          = null;
		executionStatistics               = null;
		httpMethod = null;

		// Set to false on the first usable cache hit, which skips both the disk lookup and the
		// network call.
		bool doHttp = true;

		if (doHttpMemoryCache)
		{
			foundHttpMemoryCache =
				HttpWorker.TryGetHttpFromMemoryCache(
					owner,
                    executionOptions,
					sqlExecutionStep,
					this,
					objectDefinition,
					parameters,
					callSafeNameOverrule,
					publicQueryParameters,
					resultCacheId,
					cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
					absoluteUrl,
					this.DataContainerId,
					out HttpResponseCacheObject? httpResponseCacheObject,
					out executionStatistics);

			// A hit needs both the found flag and a non-null cache object. A reported hit without
			// an object falls through to the disk cache and then to HTTP.
			if (foundHttpMemoryCache && httpResponseCacheObject != null)
			{
				response = httpResponseCacheObject.GetResponseTextBody(owner, executionOptions);
				httpMethod = httpResponseCacheObject.Method;

				doHttp = false;
			}
		}
		else
		{
			foundHttpMemoryCache = false;
		}

		// Reached when memory caching is off or missed. The disk cache is the second chance before
		// the network.
		if (doHttp)
		{
			bool foundHttpDiskCache;

			// The disk lookup gets more context than the memory lookup, including cacheSettings,
			// the container alias, partition and objectName. It can also fill executionStatistics
			// on a hit.
			if (doHttpDiskCache)
			{
				foundHttpDiskCache =
					HttpWorker.TryGetHttpFromDiskCache(
						owner,
						executionOptions,
						sqlExecutionStep,
						this,
						objectDefinition,
						parameters,
						callSafeNameOverrule,
						publicQueryParameters,
						cacheSettings,
						resultCacheId,
						absoluteUrl,
						this.DataContainerId,
						this.DataContainerAlias,
						true,
						partitionCode,
						objectName,
						out HttpResponseCacheObject? httpResponseCacheObject,
						out executionStatistics);

				if (foundHttpDiskCache && httpResponseCacheObject != null)
				{
					response = httpResponseCacheObject.GetResponseTextBody(owner, executionOptions);
					httpMethod = httpResponseCacheObject.Method;

					doHttp = false;
				}
			}
			else
			{
				foundHttpDiskCache = false;
			}

			//
			// No luck from cache.
			//

			if (doHttp)
			{
				// Retry state for the loop. httpGetTry counts attempts starting at 1.
				// exceptionNextSleepMs stays null until the first back-off is computed and is then
				// shared by the OAuth and general error paths. effectiveStart measures total
				// elapsed time across all tries for messages.
				int httpGetTry                    = 0;

				double? exceptionNextSleepMs = null;
				DateTime effectiveStart    = DateTime.UtcNow;
				bool doRetry               = true;
				bool oauthExceptionHappened = false;

				// Both the base timeout and the cap for retries are passed, together with the try
				// number, to the request builder and to DoRequest.
				long   httpGetTimeoutMs             = httpWorkerConfig.HttpGetTimeoutMs;
				long   httpGetTimeoutMaxOnRetryMs   = httpWorkerConfig.HttpGetTimeoutMaxOnRetryMs;
				
				do
				{
					// Start time of this single try. Only the BadRequest rule in the catch block
					// uses it.
					DateTime httpGetStarted = DateTime.UtcNow;
					httpGetTry++;

					IDraritixHttpRequest?          request                         = null;

					try
					{
						// A new request object is built on every try, so authentication, method,
						// headers and body are applied again each time rather than reused from a
						// failed attempt.
						request =
							HttpHelper.GetHttpGetRequest(
								owner,
								executionOptions,
								Manager,
								absoluteUrl,
								acceptMimeType,
								null,
								httpGetTimeoutMs,
								httpGetTimeoutMaxOnRetryMs,
								httpGetTry,
								false,
								null,
								true,
								false,
								httpWorkerConfig.MaxAcceptedUrlLength,
								null,
								GetHttpClient(owner, executionOptions),
								Name);

						// Authentication is applied on every try to the freshly built request,
						// before the method, headers and body are set.
						AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, request);

						// An explicit method from the SwaggerRequest is used verbatim. Otherwise
						// the operation method is mapped by case-sensitive comparison with the
						// lowercase names. For example, an operation method of "patch" throws
						// itgensgr015, while "PATCH" given through requestSwaggerRequest.Method is
						// accepted and can carry a body below.
						if (!string.IsNullOrEmpty(requestSwaggerRequest.Method))
						{ 
							httpMethod = requestSwaggerRequest.Method;
						}
						else
						{
							if (operation.Method == "get")
							{
								httpMethod = "GET";
							}
							else if (operation.Method == "post")
							{
								httpMethod = "POST";
							}
							else if (operation.Method == "delete")
							{
								httpMethod = "DELETE";
							}
							else if (operation.Method == "put")
							{
								httpMethod = "PUT";
							}
							else
							{
								// This throw is inside the try block, so it goes through the catch
								// block's classification and retry logic like any network failure.
								throw
									new DraritixSystemException(
										owner,
                                        executionOptions,
										"itgensgr015",
										$"Unsupported HTTP method '{operation.Method}' on table '{objectName}'.",
										partition: partitionCode,
										instance: objectName);
							}
						}

						request.Method = httpMethod;

						// Each configured header is written into the request through its indexer
						// after authentication has been added.
						if (requestSwaggerRequest.Headers.Count > 0)
						{
							foreach (var requestSwaggerRequestHeader in requestSwaggerRequest.Headers)
							{ 
								request.Headers[requestSwaggerRequestHeader.Key] = requestSwaggerRequestHeader.Value;
							}
						}

						string? bodyText = null;
						byte[]? postData = null;

						// Bodies are only considered for these four methods, compared
						// case-insensitively. A GET never writes a request stream, and postData
						// stays null for it.
						if (string.Equals(httpMethod, "POST", StringComparison.OrdinalIgnoreCase) ||
						    string.Equals(httpMethod, "DELETE", StringComparison.OrdinalIgnoreCase) ||
						    string.Equals(httpMethod, "PUT", StringComparison.OrdinalIgnoreCase) ||
						    string.Equals(httpMethod, "PATCH", StringComparison.OrdinalIgnoreCase))
						{

							string? mimeType;

							// A non-empty raw body string takes precedence over the Body
							// dictionary. It is sent unchanged with BodyContentType as its content
							// type, which may itself be null.
							if (!string.IsNullOrEmpty(requestSwaggerRequest.BodyRawString))
							{
								mimeType = requestSwaggerRequest.BodyContentType;

								bodyText =
									requestSwaggerRequest.BodyRawString;
							}
							else
							{
								if (requestSwaggerRequest.Body
									    .Count >
								    0)
								{
									// The accepted types come from the operation's Consumes,
									// falling back to ActualConsumes. ToList builds a new list, so
									// the Add calls below do not change the operation object.
									List<string>? consumes = operation.Operation.Consumes?.ToList() ??
									                          operation.Operation.ActualConsumes?.ToList();

									consumes ??= new List<string>(1);

									// The request's own content type is appended, or
									// application/json when it is empty. For example, an operation
									// that consumes only application/xml, with no BodyContentType
									// set, yields [application/xml, application/json] and is sent
									// as JSON.
									if (!string.IsNullOrEmpty(requestSwaggerRequest.BodyContentType))
									{
										consumes.Add(requestSwaggerRequest.BodyContentType);
									}
									else
									{
										consumes.Add("application/json");
									}

									string consumesText = Draritix.Basics.StringifyFormat.JoinNull(", ", consumes);

									// Form encoding is chosen whenever
									// application/x-www-form-urlencoded appears anywhere in the
									// list, even if application/json is also present.
									if (consumes.Contains("application/x-www-form-urlencoded"))
									{
										mimeType = "application/x-www-form-urlencoded";

										// Each Body entry becomes key=value, with the value first
										// converted to a string and both parts URL-encoded. The
										// pairs are joined with &. For example, entries id=5 and
										// name=ab give "id=5&name=ab".
										bodyText =
											Draritix.Basics.StringifyFormat.JoinNull(
												"&",
												requestSwaggerRequest.Body.Select(i => HttpHelper.UrlEncode(
													                                  owner,
                                                                                      executionOptions,
													                                  i.Key,
													                                  false) + "=" + HttpHelper.UrlEncode(
													                                  owner,
                                                                                      executionOptions,
													                                  DataBasicUtility.ConvertToString(
														                                  owner,
                                                                                          executionOptions,
														                                  i.Value),
													                                  false)));
									}
									else if (consumes.Contains("application/json"))
									{
										mimeType = "application/json";
										// The whole Body dictionary is serialized as one JSON
										// object, using TreeToJsonConverter for value conversion.
										bodyText = JsonConvert.SerializeObject(requestSwaggerRequest.Body, new TreeToJsonConverter(owner, executionOptions));
									}
									else
									{
										// Reached when the list has neither supported type, for
										// example when BodyContentType is text/plain and the
										// operation lists no consumes. Like the method error, it
										// is handled by the catch block below.
										throw
											new DraritixSystemException(
												owner,
                                                executionOptions,
												"itgensgr016",
												$"Unsupported request content types '{consumesText}' on table '{objectName}'.",
												partition: partitionCode,
												instance: objectName);
									}
								}
								else if (requestSwaggerRequest.FormData
									         .Count >
								         0)
								{
									// A request that only has FormData ends up with no body,
									// exactly like a request with no body data at all.
									mimeType = null;
									bodyText = null;
								}
								else
								{
									mimeType = null;
									bodyText = null;
								}
							}

							// Only a non-null body text produces a request stream. An empty Body
							// with a write method sends no content.
							if (bodyText != null)
							{
								// The text is encoded as UTF-8 without a byte order mark.
								// ContentLength is the byte count, not the character count, so "é"
								// counts as 2. Content type and length are set before the request
								// stream is opened.
								postData = EncodingUtility.Utf8NoBom.GetBytes(bodyText);

								request.ContentType   = mimeType;
								request.ContentLength = postData.Length;
								using (Stream postDataStream = request.GetRequestStream(owner, executionOptions))
								{
									postDataStream.Write(
										postData,
										0,
										postData.Length);
								}
							}
						}

						// Passed to DoRequest unchanged as a null text with the checked flag set
						// to true.
						string?               extraHttpWebRequestStatementsText = null;
						bool? extraHttpWebRequestStatementsChecked       = true;

						// Performs the actual exchange with a new Guid on each try. postData is
						// null when no body was written. Any exception thrown here lands in the
						// catch block. On success, executionStatistics supplies headers, status,
						// content type and the return URL for caching.
						response =
							HttpWorker.DoRequest(
								owner,
								executionOptions,
								sqlExecutionStep,
								this,
								sessionIOAction,
								request,
								absoluteUrl,
								objectDefinition,
								queryObject,
								partitionCode,
								callSafeNameOverrule,
								extraHttpWebRequestStatementsText,
								extraHttpWebRequestStatementsChecked,
								allowRetryOnConnectionLoss,
								parameters,
								Guid.NewGuid(),
								true,
								postData!,
								httpGetTimeoutMs,
								httpGetTimeoutMaxOnRetryMs,
								resultCacheId!,
								publicQueryParameters,
								requestSwaggerRequest.ResponseEncoding,
								out executionStatistics!,
								out ODataErrorProcessingInstructions? _);

						// Falls back to the requested URL when the statistics report no return
						// URL.
						string returnUrl = executionStatistics.ReturnUrl ?? absoluteUrl;

						// An answer is stored in memory only when the settings ask for it, it was
						// not itself a memory hit, and CanStoreAnswerInHttpMemoryCache accepts the
						// response and statistics.
						if (cacheSettings.StoreAnswerInHttpMemoryCache &&
						    !foundHttpMemoryCache &&
						    this.CanStoreAnswerInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, response, executionStatistics))
						{
							// The entry keeps the body, headers, method, status, content type and
							// user logon code under resultCacheId, compressed with the
							// memory-cache compression level.
							HttpResponseCacheObject httpResponseCacheObject =
								new
									HttpResponseCacheObject(
										owner,
                                        executionOptions,
										response,
										executionStatistics.Headers,
										returnUrl,
										httpMethod,
										null,
										httpWorkerConfig.HttpMemoryCacheCompressionLevel,
										resultCacheId,
										this.DataContainerId,
										GetUserLogOnCode(owner, executionOptions),
										executionStatistics.ResponseContentType,
										executionStatistics.ResponseStatusCode,
										partitionCode,
										objectName,
										executionStatistics);

							HttpWorker.MemorizeInHttpMemoryCache(
								owner,
                                executionOptions,
								sqlExecutionStep,
								this,
								httpResponseCacheObject,
								this.DataContainerId);
						}

						// Disk storage is decided independently of the memory store, so one answer
						// can be written to both caches. Its compression level comes from its own
						// setting.
						if (cacheSettings.StoreAnswerInDiskCache &&
						    !foundHttpDiskCache &&
						    CanStoreAnswerInHttpDiskCache(owner, executionOptions, sqlExecutionStep, response, executionStatistics))
						{
							HttpResponseCacheObject httpResponseCacheObject =
								new
									HttpResponseCacheObject(
										owner,
                                        executionOptions,
										response,
										executionStatistics.Headers,
										returnUrl,
										httpMethod,
										null,
										httpWorkerConfig.HttpDiskCacheCompressionLevel,
										resultCacheId,
										DataContainerId,
										GetUserLogOnCode(owner, executionOptions),
										executionStatistics.ResponseContentType,
										executionStatistics.ResponseStatusCode,
										partitionCode,
										objectName,
										executionStatistics);

							// The disk store receives HttpDiskCacheIgnoreWriteErrors from the
							// config, which is passed along to control how write failures are
							// treated.
							HttpWorker.MemorizeInHttpDiskCache(
								owner,
                                executionOptions,
								sqlExecutionStep,
								this,
								cacheSettings,
								httpResponseCacheObject,
								Name,
								DataContainerId,
								DataContainerAlias,
								httpWorkerConfig.HttpDiskCacheIgnoreWriteErrors,
								true,
								partitionCode,
								objectDefinition,
								callSafeNameOverrule);
						}

						// The first successful try leaves the retry loop and the method here.
						return;
					}
					catch (Exception e)
					{
						// The URL and try number are attached to the exception's Data so that
						// whoever catches it, here or further up, can see where and on which
						// attempt it failed.
						e.Data.
							AddOrKeepUntyped(
								owner,
                                executionOptions,
								"draritix-swagger-get-absolute-url",
								absoluteUrl);

						e.Data.
							AddOrKeepUntyped(
								owner,
                                executionOptions,
								"draritix-swagger-get-tries",
								httpGetTry);

						// The OAuth path is taken only while the try count is below
						// oauthExceptionMaxTries and oauthExceptionHappened is false. For example,
						// with a maximum of 3, failures on tries 1 and 2 re-authenticate, while a
						// failure on try 3 falls through to the general classification below.
						if (e.IsSelfOrInnerOAuthException() &&
						    httpGetTry <
						    httpWorkerConfig.oauthExceptionMaxTries &&
						    !oauthExceptionHappened)
						{
							DraritixTrace.WriteLine(
								owner,
                                executionOptions,
								$"OAuth Exception on GET; try to reauthenticate in try {httpGetTry:N0} out of {httpWorkerConfig.oauthExceptionMaxTries:N0}.",
								"itgensgr062",
								LoggingLevel.Error,
								directive: objectName,
								provider: this,
								partition: partitionCode,
								table: objectName,
								httpTry: httpGetTry);

							// Reauthenticate's result decides whether the loop continues. When it
							// returns false, the original OAuth exception is rethrown with its
							// stack intact.
							doRetry =
								Reauthenticate(
									owner,
                                    executionOptions,
									sqlExecutionStep);

							if (!doRetry)
							{
								throw;
							}

							long exceptionSleepInitialMs  = httpWorkerConfig.oauthExceptionSleepInitialMs;
							long exceptionSleepMaxMs      = httpWorkerConfig.oauthExceptionSleepMaxMs;

							double exceptionSleepMultiplicator = httpWorkerConfig.oauthExceptionSleepMultiplicator;

							// The first back-off is the initial value times (1 + variation
							// factor), truncated to whole milliseconds. A value left smaller by an
							// earlier error path is raised to the initial value.
							if (!exceptionNextSleepMs.HasValue)
							{
								exceptionNextSleepMs =
									(long)
									(exceptionSleepInitialMs *
									 (1 + HttpBasedProvider.NextTimeVariationOnExceptionFactor()));
							}
							else if (exceptionNextSleepMs.Value < exceptionSleepInitialMs)
							{
								exceptionNextSleepMs =
									exceptionSleepInitialMs;
							}

							double sleepTimeMs       = exceptionNextSleepMs.GetValueOrDefault();

							DraritixTrace.WriteLine(
								owner,
                                executionOptions,
								$"Sleep on OAuth unauthorized for {sleepTimeMs:N0} ms.",
								"itgensgr103",
								LoggingLevel.Error,
								sleepMs: sleepTimeMs,
								directive: objectName,
								provider: this,
								partition: partitionCode,
								table: objectName,
								correlationIds: executionStatistics?.RemoteCorrelationIds,
								httpTry: httpGetTry);
							
							// The OAuth path sleeps with the current value first and only then
							// grows it for the next try. For example, 1000 ms initial with a
							// factor of 0.1 sleeps 1100 ms, then stores 2200 ms if the multiplier
							// is 2.
							ThreadUtility.Sleep( 
									owner,
                                    executionOptions,
									sqlExecutionStep,
									sleepTimeMs,
									"itgensgr165",
									"unauthorized oauth http api",
									partitionCode: partitionCode,
									instance: objectName,
									tryCount: httpGetTry);

							// The product is truncated to a whole number and then capped at
							// oauthExceptionSleepMaxMs.
							exceptionNextSleepMs =
								(long)
								(exceptionNextSleepMs.Value * exceptionSleepMultiplicator);

							if (exceptionNextSleepMs.Value > exceptionSleepMaxMs)
							{
								exceptionNextSleepMs =
									exceptionSleepMaxMs;
							}
						}
						else
						{
							// findException is the exception the classification below is based on;
							// e is still the one that is rethrown or wrapped. Non-recoverable
							// failures skip all retry logic and are rethrown at the end.
							var (isRecoverable, findException) =
								GetRecoveryInformationFromException(
									owner,
                                    executionOptions,
									e,
									allowRetryOnConnectionLoss);

							// Every branch below assigns all five values. The compiler's
							// definite-assignment rule would reject a new branch that forgot one.
							int                           maximumNumberOfTries;
							double                        exceptionSleepInitialMs;
							double                        exceptionSleepMaxMs;
							double                        exceptionSleepMultiplicator;
							bool                          reportAsSystemError;

							if (isRecoverable)
							{
								if (findException is SocketException socketException)
								{
									DraritixTrace.WriteLine(
										owner,
                                        executionOptions,
										$"A socket exception occurred: {socketException.SocketErrorCode}.",
										"itgensgr063",
										LoggingLevel.Warning,
										directive: objectName,
										provider: this,
										partition: partitionCode,
										table: objectName,
										correlationIds: executionStatistics?.RemoteCorrelationIds);

									reportAsSystemError = false;

									maximumNumberOfTries =
										httpWorkerConfig.downloadErrorSocketExceptionMaxTries;

									exceptionSleepInitialMs =
										httpWorkerConfig.downloadErrorSocketExceptionSleepInitialMs;

									exceptionSleepMaxMs =
										httpWorkerConfig.downloadErrorSocketExceptionSleepMaxMs;

									exceptionSleepMultiplicator =
										httpWorkerConfig.downloadErrorSocketExceptionSleepMultiplicator;
								}
								else if (findException is IOException)
								{
									DraritixTrace.WriteLine(
										owner,
                                        executionOptions,
										$"An I/O exception occurred: {e.Message}.",
										"itgensgr064",
										LoggingLevel.Warning,
										directive: objectName,
										provider: this,
										partition: partitionCode,
										table: objectName,
										correlationIds: executionStatistics?.RemoteCorrelationIds);

									reportAsSystemError = false;

									maximumNumberOfTries =
										httpWorkerConfig.downloadErrorIoExceptionMaxTries;

									exceptionSleepInitialMs =
										httpWorkerConfig.downloadErrorIoExceptionSleepInitialMs;

									exceptionSleepMaxMs =
										httpWorkerConfig.downloadErrorIoExceptionSleepMaxMs;

									exceptionSleepMultiplicator =
										httpWorkerConfig.downloadErrorIoExceptionSleepMultiplicator;
								}
								else if (findException is ApiOverloadException apiOverloadException)
								{
									DraritixTrace.WriteLine(
										owner,
                                        executionOptions,
										$"An API overload exception occurred: {e.Message}.",
										"itgensgr104",
										LoggingLevel.Warning,
										directive: objectName,
										provider: this,
										partition: partitionCode,
										table: objectName,
										correlationIds: executionStatistics?.RemoteCorrelationIds);

									reportAsSystemError = false;

									maximumNumberOfTries =
										httpWorkerConfig.downloadErrorTooManyRequestsMaxTries;

									// The configured too-many-requests bounds are only ever
									// raised, never lowered, by the server's hints. For example, a
									// configured initial of 1000 ms with MinimumBackoffTimeMs 5000
									// starts the back-off at 5000 ms.
									exceptionSleepInitialMs =
										Math.Max(httpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs,
										         apiOverloadException.MinimumBackoffTimeMs);

									exceptionSleepMaxMs =
										Math.Max(httpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs,
										         apiOverloadException.MaximumBackoffTimeMs);

									exceptionSleepMultiplicator =
										httpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator;
								}
								else if (findException is DraritixHttpException
								         ||
								         (findException is ValidationException ve && ve.InnerException is DraritixHttpException))
								{
									// The HTTP exception is taken either directly or from inside a
									// ValidationException, matching the condition just above.
									DraritixHttpException webException = findException as DraritixHttpException ??
									                                      (DraritixHttpException)
									                                      (findException as
										                                      ValidationException).
									                                      InnerException;

									HttpWebResponsePayload?
										responsePayload = webException?.ResponsePayload;

									// The status comes from the response payload and may be null.
									// In that case none of the status branches match, and only the
									// transport-timeout check or the generic web branch remain.
									HttpStatusCode? statusCode =
										HttpHelper.GetHttpGetWebResponseStatusCode(
											owner,
                                            executionOptions,
											responsePayload);

									if (responsePayload != null)
									{
										DraritixTrace.WriteLine(
											owner,
                                            executionOptions,
											$"A web server exception occurred with status code '{statusCode}': {findException.Message}.",
											"itgensgr105",
											LoggingLevel.Warning,
											directive: objectName,
											provider: this,
											partition: partitionCode,
											table: objectName,
											correlationIds: executionStatistics?.RemoteCorrelationIds);

										e.Data.
											AddOrKeepUntyped(
												owner,
                                                executionOptions,
												"draritix-swagger-get-status-code",
												statusCode);
									}

									// Status-specific branches follow. Each picks its own retry
									// budget and back-off settings from HttpWorkerConfig, and most
									// count as non-system errors.
									if (statusCode == HttpStatusCode.InternalServerError)
									{
										reportAsSystemError = false;

										maximumNumberOfTries =
											httpWorkerConfig.downloadErrorInternalServerErrorMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig.downloadErrorInternalServerErrorSleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig.downloadErrorInternalServerErrorSleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig.downloadErrorInternalServerErrorSleepMultiplicator;
									}
									else if (statusCode == HttpStatusCode.ServiceUnavailable)
									{
										reportAsSystemError = false;

										maximumNumberOfTries =
											httpWorkerConfig.downloadErrorServerUnavailableMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig.downloadErrorServerUnavailableSleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig.downloadErrorServerUnavailableSleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig.downloadErrorServerUnavailableSleepMultiplicator;
									}
									else if (statusCode == HttpStatusCode.TooManyRequests)
									{
										reportAsSystemError = false;

										maximumNumberOfTries =
											httpWorkerConfig.downloadErrorTooManyRequestsMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator;
									}
									else if (statusCode == HttpStatusCode.BadGateway)
									{
										reportAsSystemError = false;

										maximumNumberOfTries =
											httpWorkerConfig.downloadErrorBadGatewayMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig.downloadErrorBadGatewaySleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig.downloadErrorBadGatewaySleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig.downloadErrorBadGatewaySleepMultiplicator;
									}
									else if (statusCode == HttpStatusCode.GatewayTimeout ||
											 statusCode == (HttpStatusCode) 524 ||	// Cloudflare 522/524 assume a timeout, which is temporarily.
											 statusCode == (HttpStatusCode) 522)
									{
										// Status codes 524 and 522 share the gateway-timeout
										// budget and sleep settings.
										reportAsSystemError = false;

										maximumNumberOfTries =
											httpWorkerConfig.downloadErrorGatewayTimeoutMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig.downloadErrorGatewayTimeoutSleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig.downloadErrorGatewayTimeoutSleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig.downloadErrorGatewayTimeoutSleepMultiplicator;
									}
									else if (statusCode == (HttpStatusCode) 599)	// 599 = network_connect_timeout_error; seen to be temporarily.
									{
										reportAsSystemError = false;

										maximumNumberOfTries =
											httpWorkerConfig
												.downloadErrorNetworkConnectTimeoutMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig
												.downloadErrorNetworkConnectTimeoutSleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig
												.downloadErrorNetworkConnectTimeoutSleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig
												.downloadErrorNetworkConnectTimeoutSleepMultiplicator;
									}
									else if (statusCode == (HttpStatusCode) 590)	// Non-standard code returned by some SOAP APIs.
									{
										reportAsSystemError = false;

										maximumNumberOfTries =
											httpWorkerConfig.downloadError590MaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig.downloadError590SleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig.downloadError590SleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig.downloadError590SleepMultiplicator;
									}
									else if (statusCode == HttpStatusCode.RequestTimeout)
									{
										reportAsSystemError = false;

										maximumNumberOfTries =
											httpWorkerConfig.downloadErrorRequestTimeoutMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig.downloadErrorRequestTimeoutSleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig.downloadErrorRequestTimeoutSleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig.downloadErrorRequestTimeoutSleepMultiplicator;
									}
									else if (statusCode == HttpStatusCode.Forbidden)
									{
										reportAsSystemError = false;

										maximumNumberOfTries =
											httpWorkerConfig.downloadErrorForbiddenMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig.downloadErrorForbiddenSleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig.downloadErrorForbiddenSleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig.downloadErrorForbiddenSleepMultiplicator;
									}
									else if (statusCode == HttpStatusCode.Unauthorized)
									{
										DraritixTrace.WriteLine(
											owner,
                                            executionOptions,
											$"A web exception occurred: {e.Message}.",
											"itgensgr106",
											LoggingLevel.Warning,
											directive: objectName,
											provider: this,
											partition: partitionCode,
											table: objectName,
											correlationIds: executionStatistics?.RemoteCorrelationIds);

										reportAsSystemError = false;

										maximumNumberOfTries =
											httpWorkerConfig.downloadErrorUnauthorizedMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig.downloadErrorUnauthorizedSleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig.downloadErrorUnauthorizedSleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig.downloadErrorUnauthorizedSleepMultiplicator;
									}
									else if (statusCode == HttpStatusCode.NotImplemented)
									{
										DraritixTrace.WriteLine(
											owner,
                                            executionOptions,
											$"A web exception occurred: {e.Message}.",
											"itgensgr107",
											LoggingLevel.Warning,
											directive: objectName,
											provider: this,
											partition: partitionCode,
											table: objectName,
											correlationIds: executionStatistics?.RemoteCorrelationIds);

										// A 501 response is still retried within its configured
										// budget, but each retry notice is reported as a system
										// error rather than a SQL error.
										reportAsSystemError = true;

										maximumNumberOfTries =
											httpWorkerConfig.downloadErrorNotImplementedMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig.downloadErrorNotImplementedSleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig.downloadErrorNotImplementedSleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig.downloadErrorNotImplementedSleepMultiplicator;
									}
									else if (statusCode == HttpStatusCode.UnprocessableEntity)
									{
										reportAsSystemError = true;

										DraritixTrace.WriteLine(
											owner,
                                            executionOptions,
											$"A web exception occurred: {e.Message}.",
											"itgensgr108",
											LoggingLevel.Warning,
											directive: objectName,
											provider: this,
											partition: partitionCode,
											table: objectName,
											correlationIds: executionStatistics?.RemoteCorrelationIds);

										maximumNumberOfTries =
											httpWorkerConfig
												.downloadErrorUnprocessableEntityMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig
												.downloadErrorUnprocessableEntitySleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig
												.downloadErrorUnprocessableEntitySleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig
												.downloadErrorUnprocessableEntitySleepMultiplicator;
									}
									else if (statusCode == HttpStatusCode.BadRequest)
									{
										// A 400 response is retried only when this single try ran
										// for more than 15 seconds. For example, a 400 after 20 s
										// uses the BadRequest budget, while a 400 after 2 s gets
										// one try and is rethrown unchanged below.
										var timeSinceStart = DateTime.UtcNow - httpGetStarted;

										if (timeSinceStart.TotalSeconds > 15)
										{
											reportAsSystemError = false;

											maximumNumberOfTries =
												httpWorkerConfig.downloadErrorBadRequestMaxTries;

											exceptionSleepInitialMs =
												httpWorkerConfig.downloadErrorBadRequestSleepInitialMs;

											exceptionSleepMaxMs =
												httpWorkerConfig.downloadErrorBadRequestSleepMaxMs;

											exceptionSleepMultiplicator =
												httpWorkerConfig.downloadErrorBadRequestSleepMultiplicator;
										}
										else
										{
											reportAsSystemError = true;

											// A budget of 1 makes the try check fail immediately
											// and takes the maximumNumberOfTries == 1 rethrow
											// path, so the zero sleep values are never slept.
											maximumNumberOfTries = 1;

											exceptionSleepInitialMs = 0;

											exceptionSleepMaxMs = 0;

											exceptionSleepMultiplicator = 1;
										}
									}
									else if (statusCode == HttpStatusCode.NotFound)
									{
										DraritixTrace.WriteLine(
											owner,
                                            executionOptions,
											$"A web exception occurred: {e.Message}.",
											"itgensgr169",
											LoggingLevel.Warning,
											directive: objectName,
											provider: this,
											partition: partitionCode,
											table: objectName,
											correlationIds: executionStatistics?.RemoteCorrelationIds);

										reportAsSystemError = false;

										maximumNumberOfTries =
											httpWorkerConfig.downloadErrorNotFoundMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig.downloadErrorNotFoundSleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig.downloadErrorNotFoundSleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig.downloadErrorNotFoundSleepMultiplicator;
									}
									else if (webException != null && webException.TransportStatus == WebExceptionStatus.Timeout)
									{
										// The transport timeout is only considered when no status
										// branch above matched.
										reportAsSystemError = false;

										// The timeout of the request that failed is read only to
										// report it in the trace.
										int? requestTimeout = request?.Timeout;

										DraritixTrace.WriteLine(
											owner,
                                            executionOptions,
											$"A web timeout exception occurred (timeout {requestTimeout:N0} ms): {webException.Message}.",
											"itgensgr109",
											LoggingLevel.Warning,
											sleepMs: requestTimeout,
											directive: objectName,
											provider: this,
											partition: partitionCode,
											table: objectName,
											correlationIds: executionStatistics?.RemoteCorrelationIds);

										maximumNumberOfTries =
											httpWorkerConfig.downloadErrorTimeoutMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig.downloadErrorTimeoutSleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig.downloadErrorTimeoutSleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig.downloadErrorTimeoutSleepMultiplicator;
									}
									else
									{
										// Any other HTTP status falls to the generic web-exception
										// budget and is reported as a system error.
										reportAsSystemError = true;

										DraritixTrace.WriteLine(
											owner,
                                            executionOptions,
											$"A web exception occurred: {e.Message}.",
											"itgensgr110",
											LoggingLevel.Warning,
											directive: objectName,
											provider: this,
											partition: partitionCode,
											table: objectName,
											correlationIds: executionStatistics?.RemoteCorrelationIds);

										maximumNumberOfTries =
											httpWorkerConfig.downloadErrorWebExceptionMaxTries;

										exceptionSleepInitialMs =
											httpWorkerConfig.downloadErrorWebExceptionSleepInitialMs;

										exceptionSleepMaxMs =
											httpWorkerConfig.downloadErrorWebExceptionSleepMaxMs;

										exceptionSleepMultiplicator =
											httpWorkerConfig.downloadErrorWebExceptionSleepMultiplicator;
									}
								}
								else if (findException is JsonException || findException is System.Text.Json.JsonException)
								{
									// Parse errors from both Newtonsoft.Json and System.Text.Json
									// are treated as retryable with the JSON budget.
									DraritixTrace.WriteLine(
										owner,
                                        executionOptions,
										$"A JSON exception occurred: {e.Message}.",
										"itgensgr111",
										LoggingLevel.Warning,
										directive: objectName,
										provider: this,
										partition: partitionCode,
										table: objectName,
										correlationIds: executionStatistics?.RemoteCorrelationIds);

									reportAsSystemError = false;

									maximumNumberOfTries =
										httpWorkerConfig.downloadErrorJsonExceptionMaxTries;

									exceptionSleepInitialMs =
										httpWorkerConfig.downloadErrorJsonExceptionSleepInitialMs;

									exceptionSleepMaxMs =
										httpWorkerConfig.downloadErrorJsonExceptionSleepMaxMs;

									exceptionSleepMultiplicator =
										httpWorkerConfig.downloadErrorJsonExceptionSleepMultiplicator;
								}
								else
								{
									string exceptionTypeName =
										DataBasicUtility
											.GetSimplifiedTypeName(
												owner,
                                                executionOptions,
												e.GetType());

									DraritixTrace.WriteLine(
										owner,
                                        executionOptions,
										$"An exception occurred of type '{exceptionTypeName}': {e.Message}.",
										"itgensgr112",
										LoggingLevel.Warning,
										directive: objectName,
										provider: this,
										partition: partitionCode,
										table: objectName,
										correlationIds: executionStatistics?.RemoteCorrelationIds);

									// Recoverable exceptions of any other type use the "other
									// exception" budget and are reported as system errors.
									reportAsSystemError = true;

									maximumNumberOfTries =
										httpWorkerConfig.downloadErrorOtherExceptionMaxTries;

									exceptionSleepInitialMs =
										httpWorkerConfig.downloadErrorOtherExceptionSleepInitialMs;

									exceptionSleepMaxMs =
										httpWorkerConfig.downloadErrorOtherExceptionSleepMaxMs;

									exceptionSleepMultiplicator =
										httpWorkerConfig.downloadErrorOtherExceptionSleepMultiplicator;
								}

								// Same seeding rule as the OAuth path, but truncated to int.
								// Because exceptionNextSleepMs carries over between tries and
								// paths, a smaller leftover value is raised to this branch's
								// initial value.
								if (!exceptionNextSleepMs.HasValue)
								{
									exceptionNextSleepMs =
										(int)
										(exceptionSleepInitialMs *
										 (1 + HttpBasedProvider.NextTimeVariationOnExceptionFactor()));
								}
								else if (exceptionNextSleepMs.Value <
								         exceptionSleepInitialMs)
								{
									exceptionNextSleepMs =
										exceptionSleepInitialMs;
								}

								// With a budget of 3, failures on tries 1 and 2 sleep and loop
								// again, while a failure on try 3 ends in the throw branch below.
								if (httpGetTry < maximumNumberOfTries)
								{
									// The translation key depends on the try number, with try 6
									// and later sharing one key. When the top-level exception is
									// an ApiOverloadException, a dedicated key is used instead.
									string contextTranslationKey =
										e is ApiOverloadException
											? "itgensgr164"
											: httpGetTry switch
											{
												1 => "itgensgr065",
												2 => "itgensgr066",
												3 => "itgensgr067",
												4 => "itgensgr068",
												5 => "itgensgr069",
												_ => "itgensgr070"
											};

									// One Guid ties the log line, the wrapped exception and its
									// message text together.
									Guid exceptionGuid = Guid.NewGuid();

									string slagMessage =
											$"Try again on failing to retrieve text data of partition '{partitionCode}' after {(DateTime.UtcNow - effectiveStart).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrl, false)}' of '{objectName}'. Waiting for {exceptionNextSleepMs:N0} ms and try again. Try #{httpGetTry:N0} of {maximumNumberOfTries:N0}; message ID '{exceptionGuid}'. {e}"
										;

									// This wrapper is not thrown. It only carries the retry notice
									// to the manager, as a system or SQL exception depending on
									// reportAsSystemError.
									Exception exception =
										reportAsSystemError
											? new
												DraritixSystemException(
													owner,
                                                    executionOptions,
													contextTranslationKey,
													slagMessage,
													null,
													null,
													httpGetTry.ToString(),
													e,
													false,
													exceptionGuid,
													false,
													null,
													partitionCode)
											: new
												DraritixSqlException(
													owner,
                                                    executionOptions,
													contextTranslationKey,
													slagMessage,
													null,
													null,
													httpGetTry.ToString(),
													e,
													false,
													exceptionGuid,
													false,
													null,
													partitionCode);

									DraritixTrace.WriteLine(
										owner,
                                        executionOptions,
										slagMessage,
										"itgensgr113",
										LoggingLevel.Warning,
										directive: objectName,
										provider: this,
										partition: partitionCode,
										table: objectName,
										correlationIds: executionStatistics?.RemoteCorrelationIds);

									// Reports the retry notice at warning level and then continues
									// with the retry.
									Manager
										.HandleUnexpectedException(
											owner,
                                            executionOptions,
											null,
											exception,
											false,
											null,
											false,
											null,
											LoggingLevel.Warning,
											null,
											null,
											null,
											this);

									// Here the value grows before the sleep, so the first wait is
									// initial × (1 + variation) × multiplier. For example, initial
									// 1000 ms, variation 0.1, multiplier 2 and max 5000 ms sleep
									// 2200 ms, then 4400 ms, then 5000 ms.
									exceptionNextSleepMs =
											(int)
											(exceptionNextSleepMs.Value *
											 exceptionSleepMultiplicator);

									if (exceptionNextSleepMs.Value > exceptionSleepMaxMs)
										exceptionNextSleepMs =
											exceptionSleepMaxMs;

									DraritixTrace.WriteLine(
										owner,
                                        executionOptions,
										$"Sleep on OData get for {exceptionNextSleepMs:N0} ms.",
										"itgensgr114",
										LoggingLevel.Error,
										sleepMs: exceptionNextSleepMs,
										directive: objectName,
										provider: this,
										partition: partitionCode,
										table: objectName,
										correlationIds: executionStatistics?.RemoteCorrelationIds);

									// Sleeps for the grown and capped value. The loop then starts
									// the next try.
									ThreadUtility.Sleep(
										owner,
                                        executionOptions,
										sqlExecutionStep,
										sleepMs:
										exceptionNextSleepMs.Value,
										"itgensgr166",
										"retry swagger http api",
										partitionCode: partitionCode,
										instance: objectName,
										tryCount: httpGetTry);

									// A re-authentication attempt is made before every general
									// retry. Its result is ignored and any failure is only logged,
									// so doRetry stays true and the next try runs regardless.
									try 
									{
										Reauthenticate(owner, executionOptions, sqlExecutionStep);
									}
									catch (Exception reauthException)
									{
										DraritixTrace.WriteLine(
											owner,
											executionOptions,
											$@"Re-authentication during exception handling failed, ignore till next try: {reauthException}",
											"itgensgr115",
											LoggingLevel.Error,
											directive: objectName,
											provider: this,
											partition: partitionCode,
											table: objectName,
											correlationIds: executionStatistics?.RemoteCorrelationIds);
									}
								}
								else
								{
									// With a single-try budget, such as the quick BadRequest case,
									// the original exception is rethrown unwrapped.
									if (maximumNumberOfTries == 1)
									{
										throw;
									}

									// Total elapsed time across all tries, truncated to whole
									// seconds, for the hint text.
									double totalTimeS = (int)(DateTime.UtcNow - effectiveStart).TotalSeconds;

									// A ValidationException keeps its own message code. Anything
									// else gets itgensgr071.
									string messageCode =
										e is ValidationException ve
											? ve.MessageCode
											: "itgensgr071";

									// Once the budget is exhausted, the caller gets one
									// ValidationException with translated message and hint texts.
									// The hint is filled with the try count, the total seconds and
									// the provider's commercial name, and the last failure is kept
									// as the inner exception.
									throw
										new
											ValidationException(
												owner,
                                                executionOptions,
												messageCode: messageCode,
												message:
												StringifyFormat.
												FormatSafe(
													((ITranslator)
														Helpers.Translations).
													GetTranslationOfKey(
														owner,
                                                        executionOptions,
														"fenladex_odata_crash_msg_par1"),
													DateTime.UtcNow),
												hint:
												StringifyFormat.
												FormatSafe(
													((ITranslator)
														Helpers.Translations).
													GetTranslationOfKey(
														owner,
                                                        executionOptions,
														"fenladex_odata_crash_hint_par3"),
													httpGetTry,
													totalTimeS,
													((ITranslator)
														Helpers.Translations).
													GetTranslation(
														owner,
                                                        executionOptions,
														CommercialName)),
												detail: null,
												mergedWithUrl: absoluteUrl,
												innerException: e,
												fromDataProviderEngine:
												false,
												id: null,
												partitionCode: partitionCode);
								}
							}
							else
							{
								// Non-recoverable failures are logged with their type, message
								// code, elapsed time and anonymized URL before they are rethrown.
								string exceptionText =
									$"Non-recoverable generic exception of type '{e.GetType().Name}' and message code '{e.GetMessageCode(owner, executionOptions, "itgensgr076")}' when retrieving text data of partition '{partitionCode}' after {(DateTime.UtcNow - effectiveStart).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrl, false)}' of '{objectName}'. {e}";

								DraritixTrace.WriteLine(
									owner,
                                    executionOptions,
									exceptionText,
									"itgensgr116",
									LoggingLevel.Warning,
									directive: objectName,
									provider: this,
									partition: partitionCode,
									table: objectName,
									correlationIds: executionStatistics?.RemoteCorrelationIds);

								// A bare throw keeps the original exception and its stack trace.
								throw;
							}
						}
					}
				} while (doRetry);

				// Reached only if the loop ends without a successful return and without any
				// exception being thrown.
				throw
					new
						DraritixSystemException(
							owner,
                            executionOptions,
							"itgensgr072",
							"Internal error! Action did not succeed, but no error.",
							partition: partitionCode);
			}
		}
	}
}

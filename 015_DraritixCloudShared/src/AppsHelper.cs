/*
 * Runs low-code application modules for HTTP requests and turns their output into MVC results.
 * IsAppExecution decides from the request path whether a module should run. Run calls
 * ExecuteModule, copies the module's headers and status onto the controller's response, and then
 * returns one of four results: a template view, a JSON error answer, a file, or text content.
 * ExecuteModule runs PSQL source through the connection manager and then reads the response parts
 * back from the cloud integration provider; for any other language code it returns the source text
 * unchanged. A failure is tagged, logged under a new message id and turned into a plain-text error
 * body, and the finally block records the call as session IO whether it succeeded or not.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;

namespace Draritix.Cloud.Shared;

/// <summary>
/// A helper class for hosting online applications.
/// </summary>
public static class AppsHelper
{
	/// <summary>
	/// The base URL for low-code applications.
	/// </summary>
	public const string APPS_PREFIX_URL = "/apps";

	/// <summary>
	/// The message identifier of an exception during execution of a low-code module.
	/// </summary>
	private const string exceptionDataKeyMessageId = "draritix-cloud-app-message-id";
	
	/// <summary>
	/// Compiled pattern for extracting named bind parameters: :AAA, :BBB, etc.
	/// Value group index 1 contains the parameter name (e.g., "AAA").
	/// </summary>
	private static readonly Regex namedParametersPattern = new(
		@"(?<![\w:]):([a-z_][a-z0-9_]*)",
		RegexOptions.IgnoreCase | RegexOptions.CultureInvariant
	);

	/// <summary>
	/// Determines if a request to the specified path should execute a low-code online application.
	/// </summary>
	public static bool IsAppExecution(
		GlobalState owner,
		ExecutionOptions executionOptions,
		String path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return false;
		}

		// The match can fall anywhere in the path and ignores case, so "/x/APPS/m" qualifies, but
		// "/apps" with no trailing slash does not.
		return path.Contains(APPS_PREFIX_URL + "/", StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Runs an application module.
	/// </summary>
	public static async Task<(IActionResult?, HttpStatusCode?, Exception?)> Run(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep,
		Microsoft.AspNetCore.Mvc.Controller controller,
		string templateViewName,
		ApplicationModuleModel applicationModule,
		PartyDatabaseModel databaseModel,
		DataContextBase dataContext,
		ICloudServerIntegrationProvider cloudIntegrationProvider,
		bool bindRequestValues = false)
	{
		// Make module do most of the work.
		var fetchResult = await ExecuteModule(
			owner,
			executionOptions,
			sqlExecutionStep,
			controller.HttpContext,
			applicationModule,
			databaseModel,
			dataContext,
			cloudIntegrationProvider,
			bindRequestValues
		);

		// When the module failed, this is already the error status derived from the exception in
		// ExecuteModule.
		var httpStatusCode = fetchResult.StatusCode;

		// Copy any headers.
		if (fetchResult.Headers != null && fetchResult.Headers.Count > 0)
		{
			// Headers arrive as (name, value) pairs. Grouping by name turns repeated names into
			// one multi-valued entry, so two Set-Cookie pairs become a single header with two
			// values. The assignment replaces any value the response already had under that name.
			foreach (var group in fetchResult.Headers.GroupBy(rh => rh.Item1))
			{
				var newValues = new StringValues(group
						.Select(g => g.Item2)
						.ToArray()
				);

				controller.Response.Headers[group.Key] = newValues;
			}
		}

		DraritixTrace.WriteLine(
			owner,
			executionOptions,
			$"HTTP status code of '{applicationModule.Label}' is {httpStatusCode}.",
			"itgenarr004",
			LoggingLevel.Debug,
			null, null, null, null,
			LoggingTags.Apps
		);

		// Set the HTTP status code of the response.
		controller.Response.StatusCode = (int)httpStatusCode;

		// Branch for view from module, error page, content (text or binary).

		if (fetchResult.UseTemplate)
		{
			// Copy module properties.
			cloudIntegrationProvider.SetBreadCrumbs(owner, executionOptions, fetchResult.StepName, applicationModule, databaseModel);

			// The template branch is checked first. ExecuteModule clears useTemplate on failure,
			// so an exception never reaches this branch from there. The module's text becomes
			// Content inside the view, and its content type is dropped.
			var model = new ExecuteApplicationModuleContentModel()
			{
				ApplicationName = applicationModule.ApplicationName,
				ApplicationUid = applicationModule.ApplicationUid,
				Code = applicationModule.Code,
				Uid = applicationModule.Uid,
				Description = applicationModule.Description,
				Documentation = applicationModule.Documentation,
				StepName = fetchResult.StepName,
				Content = fetchResult.Text
			};

			DraritixTrace.WriteLine(
				owner,
				executionOptions,
				$"Render output of '{applicationModule.Label}' in template '{templateViewName}'. Ignore content type '{fetchResult.ContentType}'.",
				"itgenarr005",
				LoggingLevel.Debug,
				null, null, null, null,
				LoggingTags.Apps
			);

			var resultApp = controller.View(
				templateViewName,
				model
			);

			// The view result carries the module status too, so executing the view reports the
			// same code as the response.
			resultApp.StatusCode = (int)httpStatusCode;

			return (resultApp, httpStatusCode, fetchResult.LastException);
		}

		// The plain-text error body that ExecuteModule built is not used here. The client gets a
		// JSON error answer built from the exception, with the module status.
		if (fetchResult.LastException != null)
		{
			var errorAnswer = ErrorAnswer.FromException(
				owner,
				executionOptions,
				controller.HttpContext!,
				fetchResult.LastException,
				(int)httpStatusCode
			);

			errorAnswer.JsonProfile = ErrorAnswerJsonProfile.ApiErrorResponse;

			// The MessageId detail is the id under which the exception was logged in
			// ExecuteModule, so a client's error can be matched to the log entry.
			ExtendErrorAnswer(
				errorAnswer,
				fetchResult.LastException,
				applicationModule,
				databaseModel
			);

			var resultError = new ErrorAnswerResult(
				owner,
				executionOptions,
				errorAnswer
			);

			return (
				resultError,
				httpStatusCode,
				fetchResult.LastException);
		}

		// Binary output takes precedence when the provider supplied both binary and text. The file
		// result relies on the status already set on the Response above.
		if (fetchResult.Binary != null)
		{
			var len = fetchResult.Binary.Length;

			DraritixTrace.WriteLine(
				owner,
				executionOptions,
				$"Render output with {len} bytes of '{applicationModule.Label}' as binary (content type '{fetchResult.ContentType}').",
				"itgenarr006",
				LoggingLevel.Debug,
				null, null, null, len,
				LoggingTags.Apps
			);

			var resultBinary = controller.File(
				fetchResult.Binary,
				fetchResult.ContentType
			);

			return (resultBinary, httpStatusCode, fetchResult.LastException);
		}
		else
		{
			// A null text counts as length 0 and is sent as an empty body.
			var len = fetchResult.Text?.Length ?? 0;

			DraritixTrace.WriteLine(
				owner,
				executionOptions,
				$"Render output with {len:N0} characters of '{applicationModule.Label}' as text (content type '{fetchResult.ContentType}').",
				"itgenarr001",
				LoggingLevel.Debug,
				null, null, null, len,
				LoggingTags.Apps
			);

			var resultText = controller.Content(
				fetchResult.Text ?? string.Empty,
				ContentType.AddCharsetUtf8WhenText(owner, executionOptions, fetchResult.ContentType)
			);

			resultText.StatusCode = (int)httpStatusCode;

			return (resultText, httpStatusCode, fetchResult.LastException);
		}
	}

	/// <summary>
	/// Extends the error answer with module details.
	/// </summary>
	private static void ExtendErrorAnswer(
		ErrorAnswer answer,
		Exception exc,
		ApplicationModuleModel applicationModule,
		PartyDatabaseModel databaseModel
	)
	{
		// MessageId is read from the exception Data key set in ExecuteModule's catch block. Each
		// value may be null, for example when the database has no Uid.
		answer.Details.Add(new KeyValuePair<string, string>("MessageId", exc.Data[exceptionDataKeyMessageId]?.ToString()));
		answer.Details.Add(new KeyValuePair<string, string>("ApplicationModuleUid", applicationModule.Uid.ToString()));
		answer.Details.Add(new KeyValuePair<string, string>("ApplicationModule", applicationModule.Label));
		answer.Details.Add(new KeyValuePair<string, string>("DatabaseUid", databaseModel.Uid?.ToString()));
		answer.Details.Add(new KeyValuePair<string, string>("Database", databaseModel.Label));
	}

	/// <summary>
	/// Extracts bind parameter names from the SQL and binds them to request values.
	/// Uses distinct lower-cased names for :NAME tokens, taking the value from the form when present, otherwise from the query string.
	/// </summary>
	private static ParameterList InterpretBindParameters(
		GlobalState owner,
		ExecutionOptions executionOptions,
		HttpContext httpContext,
		string sql)
	{
		var result = new ParameterList();

		var request = httpContext.Request;
		var hasForm = request.HasFormContentType;
		// Request.Form is only touched when the content type is a form, because reading it for
		// other bodies throws.
		var formFields = hasForm ? request.Form : null;
		var queryFields = request.Query;

		// The lookbehind skips a colon that follows a word character or another colon, so
		// "x::text" and "a:b" yield nothing. In "select :Name where id = :ID or :id", only "name"
		// and "id" are collected. Text inside SQL string literals or comments is scanned the same
		// way.
		var rqpNames = namedParametersPattern
			.Matches(sql)
			.Select(m => m.Groups[1].Value.ToLowerInvariant())
			.Distinct();

		foreach (var name in rqpNames)
		{
			StringValues values;

			// The form and query collections match keys without regard to case, so the lower-cased
			// name "name" still finds "Name=...". A key present in the form wins over the query
			// string, even when its value is empty.
			if (formFields != null && formFields.TryGetValue(name, out var formValue))
			{
				values = formValue;
			}
			else
			{
				values = queryFields[name];
			}

			// Every parameter is bound as a string. Repeated values are joined with commas, so
			// "?id=1&id=2" binds "1,2". A name found in neither place binds null.
			result.Add(
				owner, executionOptions,
				name,
				"string",
				values.Count == 0 ? null : string.Join(",", values!),
				null,
				false,
				false);
		}

		return result;
	}

	/// <summary>
	/// Executes a low-code online application against the specified database.
	/// </summary>
	/// <param name="applicationModule">The application to fetch.</param>
	/// <param name="databaseModel">The database to fetch from.</param>
	/// <param name="dataContext">The data context from to get sessions from.</param>
	/// <returns>The response of the module.</returns>
	public static async Task<AppModuleResponse> ExecuteModule(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep,
		HttpContext httpContext,
		ApplicationModuleModel applicationModule,
		PartyDatabaseModel databaseModel,
		DataContextBase dataContext,
		ICloudServerIntegrationProvider cloudIntegrationProvider,
		bool bindRequestValues = false)
	{
		// These defaults describe an OK response with no body. They hold unless a branch or the
		// catch block overwrites them.
		Exception? lastException = null;
		string? resultAsText = null;
		byte[]? resultAsBinary = null;
		HttpStatusCode httpStatusCode = HttpStatusCode.OK;
		string? contentType = null;
		List<(string, string)>? headers = null;
		bool useTemplate = false;
		string? stepName = null;
		// The manager is obtained before the try block because the finally block needs it for
		// session IO. If this call throws, the exception leaves the method and no IO is
		// registered.
		var manager = dataContext.GetConnectionManager(
			owner,
			executionOptions
		);

		// Start time for the duration and the timestamp recorded in the finally block.
		var fetchStartUtc = DateTime.UtcNow;

		try
		{
			DraritixTrace.WriteLine(
				owner,
				executionOptions,
				$"Run module '{applicationModule.Label}' of '{applicationModule.PartyName}', written in {applicationModule.ModuleLanguageCode} against database '{databaseModel.Label}'.",
				"itgenarr003",
				LoggingLevel.Debug,
				null, null, null, null,
				LoggingTags.Apps
			);

			switch (applicationModule.ModuleLanguageCode)
			{
			case "PSQL":
				// Empty PSQL source raises itgenarr009, which the catch below turns into an error
				// response.
				if (string.IsNullOrEmpty(applicationModule.SourceCode))
				{
					throw new DraritixSqlException(
						owner,
						executionOptions,
						"itgenarr009",
						DefaultCloudTranslations.fenladex_arr009_msg(
							owner,
							executionOptions)
					);
				}

				// The PSQL run gets fresh options built from the HTTP context. Only the
				// cancellation token, the cloud run (when present) and the integration provider
				// are carried over into them.
				var cloudExecutionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, httpContext,
					 "ExecuteModule");

				cloudExecutionOptions.CancellationToken = executionOptions.CancellationToken;

				// Pass on the cloud run when present.
				if (executionOptions.TryGetData("Draritix.Cloud.Shared.Runs.CloudRun", out var cloudRun) && cloudRun != null)
				{
					cloudExecutionOptions.SetData(
						owner,
						cloudExecutionOptions,
						"Draritix.Cloud.Shared.Runs.CloudRun",
						cloudRun
					);
				}

				// The provider is placed in the options data under this key. After the SQL
				// returns, the response parts are read back from this same provider instance.
				cloudExecutionOptions.SetData(
					owner,
					cloudExecutionOptions,
					"Draritix.Data.Interfaces.CloudIntegration",
					cloudIntegrationProvider
				);

				// The SQL runs synchronously on a long-running task so the request can await it.
				// Its scalar result is discarded, because the response comes from the provider.
				// Bind parameters are extracted inside the task, and only when bindRequestValues
				// is set. A token cancelled before the start makes the task cancel, and that
				// exception is handled by the catch below.
				await Task.Factory.StartNew(
					 () =>
					 {
						 return manager.PassthroughSqlActionScalar(
							owner,
							cloudExecutionOptions,
							 sqlExecutionStep,
							 applicationModule.SourceCode,
							 bindRequestValues
								  ? InterpretBindParameters(
									  owner,
									  cloudExecutionOptions,
									  httpContext,
									  applicationModule.SourceCode)
									:
								  null, null, null
						 );
					 },
					 executionOptions.CancellationToken,
					 TaskCreationOptions.LongRunning,
					 TaskScheduler.Default);

				// A module that sets no status answers 200.
				httpStatusCode = cloudIntegrationProvider.GetResponseStatusCode(owner, executionOptions)
					?? HttpStatusCode.OK
					;

				resultAsText = cloudIntegrationProvider.GetResponseBodyText(owner, executionOptions);
				resultAsBinary = cloudIntegrationProvider.GetResponseBodyBinary(owner, executionOptions);
				contentType = cloudIntegrationProvider.GetResponseContentType(owner, executionOptions);
				headers = cloudIntegrationProvider.GetResponseHeaderValues(owner, executionOptions);
				useTemplate = cloudIntegrationProvider.GetResponseUseTemplate(owner, executionOptions);
				stepName = cloudIntegrationProvider.GetTemplateStepName(owner, executionOptions);

				lastException = null;

				break;

			case "HTML":
			case "JSON":
			case "CSS":
			case "XML":
			case "TXT":
			case "Javascript":
			// The named cases share the default path. Any language code other than PSQL, including
			// unknown ones, returns the source as is under the language's MIME type, with nothing
			// executed.
			default:
				var sourceText = applicationModule.SourceCode;

				httpStatusCode = HttpStatusCode.OK;

				resultAsText = sourceText;
				resultAsBinary = null;
				contentType = applicationModule.ModuleLanguageMimeContentType;

				lastException = null;

				break;
			}
		}
		catch (Exception exc)
		{
			// Cancellations are logged at Info level; every other exception is logged at Error.
			DraritixTrace.WriteLine(
				owner,
				executionOptions,
				$"Exception in module '{applicationModule.Label}' of '{applicationModule.PartyName}', written in {applicationModule.ModuleLanguageCode} against database '{databaseModel.Label}': {exc}",
				"itgenarr007",
				ErrorConstants.IsCancellationException(owner, executionOptions, exc) ? LoggingLevel.Info : LoggingLevel.Error,
				null, null, null, null,
				LoggingTags.Apps
			);

			// Application, module and database identifiers are attached to the exception's Data so
			// they travel with it.
			exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-app-application-uid", applicationModule.ApplicationUid);
			exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-app-application-name", applicationModule.ApplicationName);
			exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-app-module-uid", applicationModule.Uid);
			exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-app-module-code", applicationModule.Code);
			exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-app-database-uid", databaseModel.Uid);
			exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-app-database-code", databaseModel.Name);
			exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-app-database-party-id", databaseModel.PartyId);

			// One message id links the logging entry, the text error body and, in Run, the
			// MessageId detail of the JSON answer.
			Guid messageId = Uuid7Utility.CreateNew();

			cloudIntegrationProvider.WriteToLogging(
				owner,
				executionOptions,
				exc,
				messageId,
				applicationModule.Label,
				applicationModule.DateModifiedUtc.ToString()
			);

			// The message id is stored after logging, under the key that ExtendErrorAnswer reads.
			exc.Data.AddOrKeepUntyped(owner, executionOptions, exceptionDataKeyMessageId, messageId);

			// The HTTP status is derived from the exception and the request context instead of
			// staying 200.
			httpStatusCode = (HttpStatusCode)ErrorAnswer.GetStatus(owner, executionOptions, httpContext, exc);

			// The plain-text error body starts with two fixed translated lines. The code and
			// status lines follow, and after them optional lines, each added only when its value
			// is present.
			var errorAnswer = new StringBuilder(512);

			errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_cloud_error(
				owner,
				executionOptions));

			errorAnswer.AppendLine();
			errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_cloud_error_app_module_dot(
				owner,
				executionOptions));
			errorAnswer.AppendLine();

			// The code line is built by GetMessageCode, called with itgenarr010 as its fallback
			// code.
			errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_cloud_error_code_par1(
				owner,
				executionOptions)
				.FormatSafe(exc.GetMessageCode(owner, executionOptions, "itgenarr010"))
			);

			errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_cloud_http_status_code_par1(
				owner,
				executionOptions)
				.FormatSafe(httpStatusCode)
			);

			var naturalKey = Error.GetNaturalKey(owner, executionOptions, exc);

			if (!string.IsNullOrEmpty(naturalKey))
			{
				errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_cloud_natural_key_par1(
					owner,
					executionOptions)
					.FormatSafe(naturalKey)
				);
			}

			if (executionOptions.RequestId != null)
			{
				errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_cloud_request_id_par1(
					owner,
					executionOptions)
					.FormatSafe(executionOptions.RequestId)
				);
			}

			var traceId = TraceActivity.GetTraceId();

			if (traceId != null)
			{
				errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_trace_id_par1(
					owner,
					executionOptions)
					.FormatSafe(traceId)
				);
			}

			if (executionOptions.GuiExternalIpV6Address != null)
			{
				errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_cloud_ip_address_par1(
					owner,
					executionOptions)
					.FormatSafe(executionOptions.GuiExternalIpV6Address)
				);
			}

			errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_cloud_message_id_par1(
				owner,
				executionOptions)
				.FormatSafe(messageId)
				);

			if (applicationModule.Uid != null)
			{
				errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_cloud_application_module_uid_par1(
					owner,
					executionOptions)
					.FormatSafe(applicationModule.Uid)
					);
			}

			if (!String.IsNullOrEmpty(applicationModule.Label))
			{
				errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_cloud_application_module_par1(
					owner,
					executionOptions)
					.FormatSafe(applicationModule.Label)
				);
			}

			if (databaseModel.Uid != null)
			{
				errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_cloud_database_uid_par1(
					owner,
					executionOptions)
					.FormatSafe(databaseModel.Uid)
					);
			}

			if (!String.IsNullOrEmpty(databaseModel.Label))
			{
				errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_cloud_database2_par1(
					owner,
					executionOptions)
					.FormatSafe(databaseModel.Label)
				);
			}

			if (databaseModel.PartyId != null)
			{
				errorAnswer.AppendLine(DefaultCloudTranslations.fenladex_cloud_party_id_par1(
					owner,
					executionOptions)
					.FormatSafe(databaseModel.PartyId)
					);
			}

			// The full message chain of the exception is appended after a blank line.
			var allExceptions = exc.GetAllMessages(owner, executionOptions, false, null, false, true, true, false);

			errorAnswer.AppendLine();
			errorAnswer.AppendLine(allExceptions);

			resultAsText = errorAnswer.ToString();
			resultAsBinary = null;
			contentType = "text/plain;charset=utf-8";
			// Headers, template use and step name are cleared, so Run takes its error branch for
			// this response and not the template branch.
			headers = null;
			useTemplate = false;
			stepName = null;

			lastException = exc;
		}
		finally
		{
			// This block runs after success and after a caught failure alike. It records the
			// call's duration in milliseconds; the wait and poll timings are always zero.
			var fetchEndUtc = DateTime.UtcNow;
			var duration = (fetchEndUtc - fetchStartUtc).TotalMilliseconds;
			var wait = 0d;
			var pollReceive = 0d;
			var pollReceiveWait = 0d;
			var successful = lastException == null;
			var requestUrl = httpContext.Request.GetDisplayUrlFromRoot(
				owner,
				executionOptions,
				true
			);
			var errorMessage = lastException?.GetAllMessages(owner, executionOptions, false, null, true, true, true, true);
			var errorCode = lastException?.GetMessageCode(owner, executionOptions, "itgenarr008");
			// bytesSent is the length of the request URL in characters, not in bytes.
			var requestUrlLength = requestUrl.Length;
			// bytesReceived is the binary length, or else the UTF-8 byte count of the text. For
			// example, "héllo" is 5 characters but counts as 6 bytes. An empty or null text counts
			// 0.
			var resultLength = resultAsBinary != null
				? resultAsBinary.Length
				: !string.IsNullOrEmpty(resultAsText)
					? EncodingUtility.Utf8NoBom.GetByteCount(resultAsText)
					: 0;

			long? iterations = null;
			ObjectDefinition? objectDefinitionDevelopment = null;
			var entityNameMock = applicationModule.Label;

			// The base URL is the application base followed by "/" and the database's URL segment.
			var baseUrl = httpContext.Request.GetApplicationBaseUrl(
				owner,
				executionOptions
			) + "/" + databaseModel.DatabaseUrlSegment;

			var requestUrlAsImplemented = (string?)null;
			var parameters = (ParameterList?)null;
			var requestBodyFilled = (string?)null;

			// Every module call is registered as one READ round trip under provider name
			// "AppOnlineData", with the module label as the IO object.
			DataUtility.RegisterSessionIO(
				owner,
				executionOptions,
				sqlExecutionStep,
				manager.SessionGalvoDor,
				provider: null,
				manager: manager,
				action: "READ",
				fetchStartUtc,
				duration,
				wait,
				pollReceive,
				pollReceiveWait,
				successful,
				requestUrl,
				errorMessage,
				errorCode,
				partition: null,
				bytesReceived: resultLength,
				bytesSent: requestUrlLength,
				roundTrips: 1,
				iterations,
				objectDefinitionDevelopment,
				executionOptions.GetOrAddConcurrentActions(),
				ioObject: entityNameMock,
				cacheId: null,
				providerName: "AppOnlineData",
				baseUrl,
				requestUrlAsImplemented,
				parameters,
				requestBodyFilled,
				false, false, false, null, null, null, null, default
			);
		}

		// Runs only when no content type was set by the module, the language or the catch block.
		// Binary output then defaults to application/octet-stream and anything else to UTF-8 plain
		// text.
		if (string.IsNullOrEmpty(contentType))
		{
			if (resultAsBinary != null)
			{
				contentType = "application/octet-stream";

				DraritixTrace.WriteLine(
					owner,
					executionOptions,
					"Default content-type to application/octet-stream for binary output since no value provided.",
					"itgenarr002",
					LoggingLevel.Debug,
					null, null, null, null,
					LoggingTags.Apps
				);
			}
			else
			{
				contentType = "text/plain;charset=utf-8";

				DraritixTrace.WriteLine(
					owner,
					executionOptions,
					"Default content-type to text/plain since no value provided.",
					"itgenarr002",
					LoggingLevel.Debug,
					null, null, null, null,
					LoggingTags.Apps
				);
			}
		}

		// The method returns normally after both success and a caught failure. Callers detect
		// failure through lastException, not through a thrown exception.
		return new AppModuleResponse(
			statusCode: httpStatusCode,
			contentType: contentType,
			headers: headers,
			useTemplate: useTemplate,
			stepName: stepName,
			text: resultAsText,
			binary: resultAsBinary,
			lastException: lastException);
	}
}

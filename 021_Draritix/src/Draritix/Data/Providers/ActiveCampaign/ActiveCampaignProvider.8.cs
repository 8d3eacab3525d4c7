using Draritix.Basics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.Json;

using Draritix.Data.Providers.OData;
using Draritix.Persistence;

using Newtonsoft.Json.Linq;

using Draritix.Data.Interfaces;
using System.Net;
using HtmlAgilityPack;
using System.Security.Cryptography;
using System.Net.Http;
using System.Net.Http.Headers;
using Draritix.Basics.Aspects;
using Draritix.Data.Utility.JsonNavigation;

namespace Draritix.Data.Providers.ActiveCampaign;
public partial class ActiveCampaignProvider : ODataProvider
{
	/// <summary>
	/// Implements initializing the provider given the connection string properties.
	/// </summary>
	/// <param name="owner">Owner of the connection.</param>
	/// <param name="executionOptions">Options for the execution.</param>
	/// <param name="sqlExecutionStep">Associated execution step.</param>
	protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
	{
		base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep);

		DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on ActiveCampaign provider.", "itgenacn051");

		SetDataContainerId(owner, executionOptions, () => $"{ABase.Invoke(owner, executionOptions)}.{this.Name}");

		const string apiPath =
			"/users/me";

		Me.RootObject? currentAccountDetails;

		ParameterList? parameters = null;
		QueryObject? queryObject = null;

		// Starts from all-disabled cache settings merged with the execution options, so the
		// profile is normally read fresh at each open.
		CacheSettings cacheSettings =
			PredefinedCacheSettings.AllDisabledSettings.ClonePredefinedAndMerge(executionOptions, default(CacheType));

		try
		{
			currentAccountDetails =
				GetAndDeserializeJson<Me.RootObject>
				(
					owner
					, executionOptions
					, sqlExecutionStep
					, apiPath
					, null
					, queryObject
					, "DEFAULT"
					, cacheSettings
					, true
					, false
					, parameters
					, out _
					, T
					, null
					, null
				);
		}
		catch (ValidationException ex) when (ex.MessageCode == "itgenoda220")
		{
			// A failure with code itgenoda220 while reading the profile is reported as itgenacn017
			// with the requested path attached. Other exceptions propagate unchanged.
			var validationException =
				new ValidationException
				(
					owner,
					executionOptions,
					"itgenacn017",
					Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn017_user_message"),
					Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn017_hint"),
					null,
					null,
					ex
				);

			validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-active-campaign-get-version-path", apiPath);

			throw validationException;
		}

		// A response without a user is treated as failed authentication.
		if (currentAccountDetails?.User is not null)
		{
			LeSession = currentAccountDetails;

			DraritixTrace.WriteLine(owner, executionOptions, $"User: logon code '{GetUserLogOnCode(owner, executionOptions)}'.", "itgenacn052");

			var czLanguage = LeSession.User.Language;

			// Only "english" maps to "en"; any other value, including null, gives "nl".
			this.UserLanguageCode =
				czLanguage
				== "english"
					? "en"
					: "nl";

			var userName =
				currentAccountDetails.User.UserName;

			// A null or empty user name falls back to the logon code.
			if (string.IsNullOrEmpty(userName))
			{
				userName =
					GetUserLogOnCode(owner, executionOptions);
			}

			SetUserInformation
			(
				owner
				, executionOptions
				, new UserInformation
				(
					owner
					, executionOptions
					, GetUserLogOnCode(owner, executionOptions)
					, userName
					, this.UserLanguageCode
				)
				{
					FirstName = currentAccountDetails.User.FirstName
					, LastName = currentAccountDetails.User.LastName
					, PhoneNumber = currentAccountDetails.User.Phone
					, EmailAddress = currentAccountDetails.User.Email
				}
			);

			DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID is '{DataContainerId}'.", "itgenacn053");
		}
		else
		{
			throw CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgenacn002");
		}
	}

	/// <summary>
	/// Implement resolution of the translation key for an invalid password/accesstoken.
	/// </summary>
	/// <returns></returns>
	protected override string GetInvalidPasswordMessage()
	{
		return "fenladex_incorrect_api_key";
	}

	#region Open

	/// <summary>
	/// Execute a given action against the provider. Exposing the underlying ODataProvider.ExecuteTable(...) which can remain hidden.
	/// For example navigation paths are implemented there.
	/// </summary>
	/// <param name="owner">Owner connection.</param>
	/// <param name="executionOptions">Options for behaviour in case of execution of SQL.</param>
	/// <param name="sqlExecutionStep">Runtime execution step if SQL is running.</param>
	/// <param name="action">Name of the action to execute.</param>
	/// <param name="parameters">List of parameters.</param>
	/// <param name="callSafeNameOverrule">Overrule of the call safe name which always needs to be unique.</param>
	/// <returns>Optional data table with result.</returns>
	public override (ActionResultStatus, ResultSet) ExecuteTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string action, ParameterList? parameters, string? callSafeNameOverrule = null)
	{
		if (IsOpened)
		{
			// The thumbnail is answered locally and only on an opened connection. A closed
			// connection passes every action to the base.
			if (action is "GetCurrentUserThumbnail")
			{
				DatabaseColumnDefinitionCollection picture = new DatabaseColumnDefinitionCollection(3);

				var pictureFieldIndex = 0;

				picture.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pictureFieldIndex++, "mimeType", "string", "varchar2"));
				picture.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pictureFieldIndex++, "bytes", "byte[]", "blob"));
				picture.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pictureFieldIndex++, "pictureUrl", "string", "varchar2"));

				List<ISparseArray> pictureRows =
					new List<ISparseArray>(1);

				// Values must follow the column order: MIME type, bytes, then picture URL. No
				// bytes are given, only the URL, which may be null, and the MIME type is fixed at
				// "image/png".
				pictureRows.Add
				(
					new SparseArray
					(
						owner
						, executionOptions
						, 2
					)
					{
						"image/png",
						null,
						UserInformation?.PictureUrl
					}
				);

				ResultSet pictureTable =
					new ResultSet(owner, executionOptions, Manager, picture, pictureRows);

				return (ActionResultStatus.Ok, pictureTable);
			}
			else
			{
				return base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
			}
		}
		else
		{
			return base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
		}
	}

	/// <summary>
	/// When using Newtonsoft, a base path containing a [*] will record anything under it,
	/// which is undesirable for recording a root.
	/// Force recording with the full path selected to prevent this. More accurate for counting too :).
	/// </summary>
	protected override bool UseNewJsonPathSyntax => true;

	/// <summary>
	/// The callback for navigating the token from the data as obtained from the API request.
	/// This routing needs overriding if the JSON fails to provide a proper response or fails
	/// to provide all rows in a single request by using throttling or at least a continuation
	/// key.
	/// </summary>
	/// <param name="owner">Owner of the associated connection potentially containing a cancel notification.</param>
	/// <param name="executionOptions">Options for the execution.</param>
	/// <param name="sqlExecutionStep">Related SQL execution step.</param>
	/// <param name="token">Parsed JSON token.</param>
	/// <param name="executionStatistics">Statistics of the execution for counting records and time usages.</param>
	/// <param name="basePath">Base JSON path at which all tokens are located.</param>
	/// <param name="allFieldTypes">Container for storing all walked tokens.</param>
	/// <param name="rows">List of result rows.</param>
	/// <param name="objectDefinition">The object definition.</param>
	/// <param name="fields">The container for the fields.</param>
	/// <param name="queryObject">The optional detailed query information and specification.</param>
	/// <param name="parameters">List of parameters.</param>
	/// <param name="rowsRetrieved">Number of rows retrieved so far.</param>
	/// <param name="additionalResultInformation">Additional result information.</param>
	/// <param name="url">The given URL to read.</param>
	/// <param name="partitionCode">The partition code put in the URL.</param>
	/// <param name="selectFields">Optional specification of fields to retrieve.</param>
	/// <param name="fullQualifiedNameOverrule">Overrule for objectDefinition.FullQualifiedName since this property includes potential NameOverrule instructions for specific queries.</param>
	/// <returns>A tuple with true and the next to retrieve if needed, else a tuple with false (and probably also an empty string).</returns>
	protected override (bool, string?) ReadDataFromJsonToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, JToken? token, ExecutionStatistics? executionStatistics, string basePath, List<JsonWalkInfo> allFieldTypes, List<NamedArray> rows, ObjectDefinition? objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject? queryObject, ParameterList? parameters, ref long rowsRetrieved, AdditionalResultInformation? additionalResultInformation, string? url, string? partitionCode, HashSet<string>? selectFields, string? fullQualifiedNameOverrule)
	{
		var fullQualifiedName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

		// For these objects, paging is judged on the parent records in the token rather than on
		// the produced rows, whose number need not match the page limit. Other objects count at
		// their own base path.
		var basePathForCount =
			fullQualifiedName switch
			{
				"ActiveCampaign.V3.AccountWithCustomFieldValues"
					=>
						"accounts[*]",
				
				"ActiveCampaign.V3.ContactWithCustomFieldValues"
					or "ActiveCampaign.V3.ContactWithBounceLogs"
					or "ActiveCampaign.V3.ContactWithTags"
					=>
						"contacts[*]",
			
				"ActiveCampaign.V3.DealWithActivities" 
					or "ActiveCampaign.V3.DealWithContacts"
					or "ActiveCampaign.V3.DealWithNotes"
					or "ActiveCampaign.V3.DealWithTasks"
					=>
						"deals[*]",

				_ =>
					basePath
			};

		try
		{
			bool moreData;
			string? nextUrl;

			// Rows are added to the caller's list before the paging decision, so a later failure
			// still leaves this page's rows in it.
			foreach (NamedArray row in ReadDataViaNewtonsoftFromToken(owner, executionOptions, sqlExecutionStep, basePath, allFieldTypes, token!, objectDefinition, url, fullQualifiedNameOverrule))
			{
				rows.Add(row);

				executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions);
				rowsRetrieved++;
			}

			if (!String.IsNullOrEmpty(basePathForCount))
			{
				if (String.IsNullOrEmpty(ApiBaseUrl))
				{
					throw new DraritixSystemException(owner, executionOptions, "itgenacn067", "Missing API base URL.");
				}

				// Trimming the leading slash keeps the path relative to the API base URL instead
				// of resolving it against the host root. Without a URL, the base URL itself is
				// used.
				Uri baseUri =
					!string.IsNullOrEmpty(url)
						? new Uri(new Uri(ApiBaseUrl), url.TrimStart('/'))
						: new Uri(ApiBaseUrl);

				var countReturnedRecords =
					token?.SelectTokens(basePathForCount)
						.Count()
					?? 0;

				NameValueCollection query =
					HttpHelper.ParseQueryString(owner, executionOptions, baseUri.Query);

				// Limit and offset are taken from the URL just read. When they are absent, 20 and
				// 0 are assumed, so a first page sent without an offset starts at zero.
				var limit =
					DataUtility.ConvertToInt32(owner, executionOptions, query["limit"]) ?? 20;

				var offset =
					DataUtility.ConvertToInt32(owner, executionOptions, query["offset"]) ?? 0;

				// A full page means more records may follow, so the offset moves on by the limit.
				// For example, limit 20, offset 40 and 20 records returned gives offset=60.
				// Returning 7 or 0 records ends the paging.
				if (countReturnedRecords > 0 && countReturnedRecords == limit)
				{
					offset += limit;

					url ??=
						"";

					nextUrl =
						HttpHelper.AddQueryParameterToUrl(url, "offset", offset.ToString());

					moreData = true;
				}
				else
				{
					nextUrl = null;
					moreData = false;
				}
			}
			else
			{
				nextUrl = null;
				moreData = false;
			}

			return
				(
					moreData
					, nextUrl
				);
		}
		catch (Exception ex)
		{
			// Both base paths are attached to the exception, and it is rethrown with its stack
			// intact.
			ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-active-campaign-read-data-from-json-token-base-path", basePath);
			ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-active-campaign-read-data-from-json-token-base-path-for-count", basePathForCount);

			throw;
		}
	}
	#endregion Execute

	/// <summary>
	/// Initiate necessary extra actions for successful call retries.
	/// </summary>
	/// <param name="owner">Owner.</param>
	/// <param name="executionOptions">Execution options.</param>
	/// <param name="ex">Encountered exception.</param>
	/// <param name="allowRetryOnConnectionLoss">Whether the operation should be retried or not.</param>
	/// <returns>New value for the allow retry on connection loss flag and the exception to react upon.</returns>
	protected override (bool, Exception) GetRecoveryInformationFromException(GlobalState owner, ExecutionOptions executionOptions, Exception ex, bool allowRetryOnConnectionLoss)
	{
		// Without permission to retry, the decision is left entirely to the base handling.
		if (!allowRetryOnConnectionLoss)
		{
			return base.GetRecoveryInformationFromException(owner, executionOptions, ex, allowRetryOnConnectionLoss);
		}

		// Status code for exceeding the rate limit.
		const HttpStatusCode rateLimitExceededStatusCode = (HttpStatusCode)590;

		// There are different forms of wrapping the encountered exception,
		// which can be buried two levels deep.
		var webExceptions =
			ex.GetExceptionsInTree(owner, executionOptions)
				.OfType<WebException>();

		// Only the first WebException found in the tree is inspected.
		var webException =
			webExceptions.FirstOrDefault();

		if (webException is not null)
		{
			// And the rate limit exceeded status is known. Put it in the raised WebException via a specific
			// header.

			HttpStatusCode? hwr =
				DataUtility.ConvertToInt32(owner, executionOptions, webException.Data["draritix-http-response-status-code-number"]) is { } hscn
					? (HttpStatusCode)hscn
					: null;

			if (hwr is null && webException.Response is HttpWebResponse hwrr)
			{
				hwr = hwrr.StatusCode;
			}
			
			// The service signals rate limiting with status 590. Such failures are returned as
			// retryable.
			if
			(
				hwr
					== rateLimitExceededStatusCode
			)
			{
				var rateLimitExceededEx = ex.
					GetExceptionsInTree(owner, executionOptions)
					.Where(e => e.Message.Contains("Account has reached its rate limit. Please try again later."))
					.FirstOrDefault();

				// The exception carrying the service's rate-limit message is preferred; when none
				// carries it, the WebException is returned.
				return (true, rateLimitExceededEx ?? webException);
			}
		}

		return base.GetRecoveryInformationFromException(owner, executionOptions, ex, allowRetryOnConnectionLoss);
	}
	
	/// <summary>Implement server-side filters by returning the service URL. At least the base URL, but add parameters as well.</summary>
	/// <param name="owner">Owning connection.</param>
	/// <param name="executionOptions">Options for the execution.</param>
	/// <param name="sqlExecutionStep">Runtime execution step handling the execution.</param>
	/// <param name="dataObject">Name of the entity to retrieve.</param>
	/// <param name="requestedObject">The requested object including possible one or more servicename prefixes for partitions.</param>
	/// <param name="objectDefinition">The metadata of the table to retrieve.</param>
	/// <param name="fields">The container for the fields.</param>
	/// <param name="queryObject">The detailed query information and specification.</param>
	/// <param name="parameters">Parameters that should be used for read or write operations.</param>
	/// <param name="baseServiceUrl">Base URL of the message service.</param>
	/// <param name="clientSideFilters">List of filters to be executed client-side.</param>
	/// <param name="serviceUrls">List of service URLs to retrieve as input.</param>
	protected override void GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string dataObject, string requestedObject, ODataObjectDefinition? objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject? queryObject, ParameterList? parameters, string baseServiceUrl, out Dictionary<string, List<SimpleFilter>> clientSideFilters, out string[] serviceUrls)
	{
		StringBuilder serviceBuilder = new StringBuilder(baseServiceUrl);

		var startsWithQuestionMark =
			baseServiceUrl.Contains("?");

		// A base URL that already ends in "?" needs no "&" before its first parameter. For
		// example, "x" becomes "x?limit=20", "x?a=1" becomes "x?a=1&limit=20" and "x?" becomes
		// "x?limit=20".
		var mustAddSeperator =
			startsWithQuestionMark
			&&
			!baseServiceUrl.EndsWith("?");

		// Opens the query part with "?" on first use and separates with "&" otherwise. After any
		// call, every later parameter is preceded by "&".
		void AddAnd()
		{
			if (startsWithQuestionMark)
			{
				if (mustAddSeperator)
				{
					serviceBuilder.Append("&");
				}
			}
			else
			{
				serviceBuilder.Append("?");
				startsWithQuestionMark = true;
			}

			mustAddSeperator = true;
		}

		void AddParameterName(string parameterName)
		{
			AddAnd();

			serviceBuilder.Append(parameterName);
			serviceBuilder.Append("=");
		}

		(string?, string?) GetRangeParameterNames(string? rangeParameterNames)
		{
			if (string.IsNullOrEmpty(rangeParameterNames))
			{
				return (null, null);
			}

			var parts =
				rangeParameterNames.Split(',');

			return
				(
					parts[0]
					, parts.Length > 1 ? parts[1] : null
				);
		}

		// Fix global parameters with defaults for which no parameter value has been specified.
		if (objectDefinition!.TableFunctionParameters?.Count > 0 && queryObject != null && queryObject.AreAllFiltersAnd)
		{
			if (parameters == null)
			{
				parameters = new ParameterList();
			}

			// Only equality filters feed table function parameters. When a field is compared more
			// than once, the last value wins.
			var possibleParameters =
				queryObject
					.GetAllFilters()
					.Where(f => f.Field is not null)
					.Where(f => f.CompareOperator == CompareOperator.IsEqualTo)
					.GroupBy(f => f.Field!.Name)
					.Where(g => g.Key is not null)
					.ToDictionarySafe(owner, executionOptions, g => g.Key, g => g.Last().Value);

			foreach (TableFunctionParameter tableFunctionParameter in objectDefinition.TableFunctionParameters)
			{
				var parameterName =
					tableFunctionParameter.Name;

				// Explicitly passed parameters take precedence over values taken from filters, and
				// a null filter value adds nothing.
				if (!parameters.ContainsKey(owner, executionOptions, parameterName))
				{
					if (possibleParameters.TryGetValue(parameterName, out var pv))
					{
						if (pv is not null)
						{
							var parameterType =
								DotnetDataType.GetType(owner, executionOptions, tableFunctionParameter.DotnetDataType, false);

							var exactValue =
								DataUtility.ConvertTo(owner, executionOptions, parameterType, pv)!;

							parameters.Add
							(
								owner
								, executionOptions
								, parameterName
								, tableFunctionParameter.DotnetDataType
								, exactValue
							);
						}
					}
				}
			}
		}

		// A requested page size overrides the provider's default page size.
		var pageSize =
			RequestedPageSize
			?? PageSize;

		// The limit is always the first parameter added, so anything appended after it is joined
		// with "&".
		AddAnd();

		serviceBuilder.Append("limit=");
		serviceBuilder.Append(pageSize);

		var parameterQuery =
			GetParametersAsQueryString(owner, executionOptions, objectDefinition, parameters, null);

		if (!string.IsNullOrEmpty(parameterQuery))
		{
			AddAnd();
			serviceBuilder.Append(parameterQuery);
		}

		if (queryObject != null && queryObject.HasAnyFilter)
		{
			// Only when all filters are ANDed is each one sent to the server or registered for
			// client-side evaluation.
			clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

			if (queryObject.AreAllFiltersAnd)
			{
				foreach (var filter in queryObject.GetAllFilters())
				{
					var fps = false;

					if (filter.Field != null)
					{
						switch (filter.CompareOperator)
						{
							// Equality needs a server parameter name in SourceAdditionalInfo1 and
							// an integer or string field; anything else stays client-side.
							case CompareOperator.IsEqualTo:
								var segmentCode =
									filter.Field.SourceAdditionalInfo1;

								if (!string.IsNullOrEmpty(segmentCode))
								{
									switch (filter.Field.DotnetDataType)
									{
										case "int16":
										case "int32":
										case "int64":
										case "string":
											AddParameterName(segmentCode);
											serviceBuilder.Append(WebUtility.UrlEncode(filter.Value?.ToString()));

											fps = false;

											break;
										default:
											fps = true;
											break;
									}
								}
								else
								{
									fps = true;
								}

								break;
							case CompareOperator.InList:
								var multiSelectKey =
									filter.Field.SourceAdditionalInfo2;

								if (!string.IsNullOrEmpty(multiSelectKey))
								{
									switch (filter.Field.DotnetDataType)
									{
										case "int16":
										case "int32":
										case "int64":
											// Each item repeats the key, as in key=1&key=2. A
											// value that is not a list leaves the filter
											// client-side.
											if (filter.Value is IEnumerable list)
											{
												foreach (var item in list.Cast<object>())
												{
													AddParameterName(multiSelectKey);
													serviceBuilder.Append(item);
												}

												fps = false;
											}
											else
											{
												fps = true;
											}

											break;
										default:
											fps = true;
											break;
									}
								}
								else
								{
									fps = true;
								}

								break;
							case CompareOperator.Like:
								var likeKey =
									filter.Field.SourceAdditionalInfo1;

								if (!string.IsNullOrEmpty(likeKey))
								{
									switch (filter.Field.DotnetDataType)
									{
										case "string":

											AddParameterName(likeKey);
											serviceBuilder.Append(filter.Value);

											fps = false;
											break;
										default:
											fps = true;
											break;
									}
								}
								else
								{
									fps = true;
								}

								break;
							case CompareOperator.Contains:
								var containsKey =
									filter.Field.SourceAdditionalInfo1;

								if (!string.IsNullOrEmpty(containsKey))
								{
									switch (filter.Field.DotnetDataType)
									{
										case "string":
											var filterValue =
												DataUtility.ConvertToString(owner, executionOptions, filter.Value);

											// An empty search text is left to client-side
											// filtering rather than sent as an empty parameter.
											if (!string.IsNullOrEmpty(filterValue))
											{
												AddParameterName(containsKey);
												serviceBuilder.Append(filterValue);

												fps = false;
											}
											else
											{
												fps = true;
											}

											break;
										default:
											fps = true;
											break;
									}
								}
								else
								{
									fps = true;
								}

								break;
							case CompareOperator.LessThan:
								// Less-than uses the first name of the range pair.
								var (segmentCodeLt, _) =
									GetRangeParameterNames(filter.Field.SourceAdditionalInfo3);

								if (!string.IsNullOrEmpty(segmentCodeLt))
								{
									switch (filter.Field.DotnetDataType)
									{
										case "int16":
										case "int32":
										case "int64":
											AddParameterName(segmentCodeLt);
											serviceBuilder.Append(filter.Value);

											fps = false;

											break;
										// Dates are sent as URL-encoded RFC 3339 UTC text. A value
										// that does not convert to a date stays client-side.
										case "datetime":
											var dateValueLt =
												DataUtility.ConvertToDateTime(owner, executionOptions, filter.Value);

											if (dateValueLt.HasValue)
											{
												AddParameterName(segmentCodeLt);
												serviceBuilder.Append(WebUtility.UrlEncode(DataUtility.ToRfc3339UtcDateTimeString(owner, executionOptions, dateValueLt)));

												fps = false;
											}
											else
											{
												fps = true;
											}

											break;
										default:
											fps = true;
											break;
									}
								}
								else
								{
									fps = true;
								}

								break;
							case CompareOperator.GreaterThan:
								// Greater-than uses the second name of the range pair, so a pair
								// holding one name leaves this comparison client-side.
								var segmentCodeGt =
									GetRangeParameterNames(filter.Field.SourceAdditionalInfo3).Item2;

								if (!string.IsNullOrEmpty(segmentCodeGt))
								{
									switch (filter.Field.DotnetDataType)
									{
										case "int16":
										case "int32":
										case "int64":
											AddParameterName(segmentCodeGt);
											serviceBuilder.Append(filter.Value);

											fps = false;

											break;
										case "datetime":
											var dateValueGt =
												DataUtility.ConvertToDateTime(owner, executionOptions, filter.Value);

											if (dateValueGt.HasValue)
											{
												AddParameterName(segmentCodeGt);
												serviceBuilder.Append(WebUtility.UrlEncode(DataUtility.ToRfc3339UtcDateTimeString(owner, executionOptions, dateValueGt)));

												fps = false;
											}
											else
											{
												fps = true;
											}

											break;
										default:
											fps = true;
											break;
									}
								}
								else
								{
									fps = true;
								}

								break;
							default:
								fps = true;
								break;
						}
					}
					else
					{
						fps = true;
					}

					// A filter that cannot go to the server must name a known column, otherwise
					// the query fails with column hints instead of returning unfiltered rows.
					if (fps && filter.Field is not null)
					{
						var field =
							fields.Fields.FirstOrDefault(cf => StringComparer.OrdinalIgnoreCase.Equals(cf.Name, filter.Field.Name));

						if (field is null)
						{
							var columnTips =
								GetHintsForColumn(owner, executionOptions, fields, filter.Field.Name!);

							throw new ValidationException(owner, executionOptions, "itgenacn046",
								StringifyFormat
								.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3"), (object)filter.Field.Name!, (object)dataObject, (object)
								(string.IsNullOrEmpty(columnTips)
									? string.Empty
									: " " + StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1"), (object)columnTips)
								)
								));
						}

						DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since it is not a server side filterable field.", "itgenacn054");

						RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
					}
				}
			}
		}
		else
		{
			// Without any filter, no client-side filter dictionary is created and null is handed
			// back.
			clientSideFilters = null!;
		}

		var url =
			serviceBuilder.ToString();

		// Parameters need to be resolved for static paths too, e.g. https://your.fogbugz.com/api/search?q=assignedto:"{personemail}"&cols=sTitle,sPerson.

		if (parameters is not null)
		{
			foreach (var parameter in parameters)
			{
				// Placeholders such as {name} are replaced in the whole URL, including the
				// parameters appended above.
				var @marker = $"{{{parameter.Name}}}";

				if (url.Contains(@marker))
				{
					// Guids are written as 32 hex digits without hyphens. A null value removes the
					// placeholder, since string.Replace drops matches when the replacement is
					// null.
					var parameterValue =
						parameter.Value switch
						{
							Guid asGuid => asGuid.ToString("N"),
							_ => parameter.Value?.ToString()
						};

					url = url.Replace(@marker, parameterValue);
				}
			}
		}

		serviceUrls =
			new[]
			{
				url
			};
	}
}

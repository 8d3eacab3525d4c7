using Draritix.Basics;

using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Globalization;

namespace Draritix.Data;

/// <summary>
/// Error reply sent by an OAuth authorisation or token endpoint, as defined by RFC 6749:
/// an error code, an optional human-readable description, a documentation address and
/// the state the client sent.
/// </summary>
[JsonDocumentation(
    "Error answered by an OAuth authorisation or token endpoint, as RFC 6749 defines it: the error code, an optional human-readable description, a documentation address and the state the client sent.",
    Title = "OAuth Error",
    AvailableSince = "17.32")]
public class OAuthError
{
	/// <summary>
	/// Outer key is the provider name, inner key is the raw code that provider sends, and the value
	/// gives our code plus description and hint translation keys. A null key leaves that part
	/// unchanged. Both levels use the default ordinal, case-sensitive string comparison, so "minox"
	/// does not match "Minox".
	/// </summary>
	public static readonly Dictionary<string, Dictionary<string, (string OurCode, string DescriptionTranslationKey, string KindRequestTranslationKey)>> OauthProviderErrorMessageCodes =
		new Dictionary<string, Dictionary<string, (string OurCode, string DescriptionTranslationKey, string KindRequestTranslationKey)>>
		{
			{
				"ExactOnlineAll",
				new Dictionary<string, (string OurCode, string DescriptionTranslationKey, string KindRequestTranslationKey)>
				{
					{ "unauthorized_client", ("itgeneor363", "fenladex_sql_unauthorized_client", "fenladex_sql_unauthorized_client_hint") }
				}
			},
			{
				"Minox",
				new Dictionary<string, (string OurCode, string DescriptionTranslationKey, string KindRequestTranslationKey)>
				{
					{ "unauthorized_client", ("itgenmnx036", "fenladex_sql_unauthorized_client", "fenladex_sql_unauthorized_client_hint") }
				}
			},
			{
				"LoketNlRest",
				new Dictionary<string, (string OurCode, string DescriptionTranslationKey, string KindRequestTranslationKey)>
				{
					{ "101", ("itgenlnr046", null, null) },
					{ "102", ("itgenlnr024", null, null) }
				}
			},
			{
				"Fortnox",
				new Dictionary<string, (string OurCode, string DescriptionTranslationKey, string KindRequestTranslationKey)>
				{
					{ "error_missing_license", ("itgenfnx072", null, null) }
				}
			}

		};

	/// <summary>
	/// Raw error codes as they arrive in the "error" field. They are the keys of
	/// OauthErrorMessageCodes and are also compared directly against ErrorCode in GetErrorContext.
	/// </summary>
	public const string OAUTH_ERROR_ACCESS_DENIED = "access_denied";
	public const string OAUTH_ERROR_INVALID_CLIENT = "invalid_client";
	public const string OAUTH_ERROR_INVALID_GRANT = "invalid_grant";
    public const string OAUTH_ERROR_INVALID_REQUEST = "invalid_request";
    public const string OAUTH_ERROR_INVALID_SCOPE = "invalid_scope";
    public const string OAUTH_ERROR_INVALID_TENANT = "invalid_tenant";
    public const string OAUTH_ERROR_INVALID_USER = "invalid_user";
    public const string OAUTH_ERROR_SERVER_ERROR = "server_error";
    public const string OAUTH_ERROR_TEMPORARILY_UNAVAILABLE = "temporarily_unavailable";
    public const string OAUTH_ERROR_UNAUTHORIZED_CLIENT = "unauthorized_client";
    public const string OAUTH_ERROR_UNSUPPORTED_GRANT_TYPE = "unsupported_grant_type";
    public const string OAUTH_ERROR_UNSUPPORTED_RESPONSE_TYPE = "unsupported_response_type";

	/// <summary>
	/// Error data keys.
	/// </summary>
	public const string ErrorDataKeyBackoffSec = "draritix-oauth-error-backoff-sec";

	/// <summary>
	/// Oauth errors which should lead to reattempt.
	/// </summary>
	private static readonly HashSet<string> transientMessageCodes =
		[
			"itgenoda189", // server_error

			"itgenoda190", // temporarily_unavailable

			"itgeneor364", // Rate limit of action.
			"itgenoah029",
			"itgenoah030",
			"itgenoah031",
			"itgenoah070",
			"itgenoah183",

			"itgeneor722",
			"itgeneor723",
		];

	/// <summary>
	/// List of translation keys for message codes passed by the oAuth authorization and token endpoints.
	/// </summary>
	public static readonly Dictionary<string, (string OurCode, string DescriptionTranslationKey, string KindRequestTranslationKey)> OauthErrorMessageCodes =
		new()
		{
			{ OAUTH_ERROR_ACCESS_DENIED, ("itgenoda186", "fenladex_sql_oda186_user_message", "fenladex_sql_oda186_hint") },
			{ OAUTH_ERROR_INVALID_CLIENT, ("itgenoda191", "fenladex_sql_oda191_user_message", "fenladex_sql_oda191_hint") },
			{ OAUTH_ERROR_INVALID_GRANT, ("itgenoda192", "fenladex_sql_oda192_user_message", "fenladex_sql_oda192_hint") },
			{ OAUTH_ERROR_INVALID_REQUEST, ("itgenoda184", "fenladex_sql_oda184_user_message", "fenladex_sql_oda184_hint") },
			{ OAUTH_ERROR_INVALID_SCOPE, ("itgenoda188", "fenladex_sql_oda188_user_message", "fenladex_sql_oda188_hint") },
			{ OAUTH_ERROR_INVALID_TENANT, ("itgenoda822", "fenladex_sql_oda822_user_message", "fenladex_sql_oda822_hint") },
			{ OAUTH_ERROR_INVALID_USER, ("itgenoda505", "fenladex_sql_oda505_user_message", "fenladex_sql_oda505_hint") },
			{ OAUTH_ERROR_SERVER_ERROR, ("itgenoda189", "fenladex_sql_oda189_user_message", "fenladex_sql_oda189_hint") },
			{ OAUTH_ERROR_TEMPORARILY_UNAVAILABLE, ("itgenoda190", "fenladex_sql_oda190_user_message", "fenladex_sql_oda190_hint") },
			{ OAUTH_ERROR_UNAUTHORIZED_CLIENT, ("itgenoda185", "fenladex_sql_oda185_user_message", "fenladex_sql_oda185_hint") },
			{ OAUTH_ERROR_UNSUPPORTED_GRANT_TYPE, ("itgenoda193", "fenladex_sql_oda193_user_message", "fenladex_sql_oda193_hint") },
			{ OAUTH_ERROR_UNSUPPORTED_RESPONSE_TYPE, ("itgenoda187", "fenladex_sql_oda187_user_message", "fenladex_sql_oda187_hint") }
		};

	/// <summary>
	/// Returns whether the <paramref name="messageCode" /> is transient.
	/// </summary>
	/// <param name="messageCode">Error code.</param>
	public static bool IsTransientMessageCode(string messageCode)
	{
		// The set holds our mapped codes, not raw RFC codes. A raw "server_error" therefore gives
		// false, while its mapped form "itgenoda189" gives true. Pass the value from
		// GetErrorCodeDefault, not ErrorCode.
		var result = messageCode != null && transientMessageCodes.Contains(messageCode);
		return result;
	}

	/// <summary>
	/// Error message codes which should lead to a reattempt.
    /// </summary>
	public static IReadOnlyCollection<string> TransientMessageCodes => transientMessageCodes;

	/// <summary>
	/// Error code, one of the values defined by RFC 6749 such as 'invalid_grant'.
	/// </summary>
	[JsonProperty("error")]
	[System.Text.Json.Serialization.JsonPropertyName("error")]
	[JsonDocumentation(
		"Error code, one of the values defined by RFC 6749 such as 'invalid_grant' or 'access_denied'.",
		Example = "invalid_grant",
		AvailableSince = "22.0")]
	public string ErrorCode { get; set; }

	/// <summary>
	/// Description of the error. Not always available.
	/// </summary>
	[JsonProperty("error_description")]
	[System.Text.Json.Serialization.JsonPropertyName("error_description")]
	[JsonDocumentation(
		"Human-readable text explaining the error, for a developer reading it. Absent when the platform sends none.",
		AvailableSince = "22.0")]
	public string ErrorDescription { get; set; }

	/// <summary>
	/// Fallback order: the description produced by GetErrorContext, then the raw ErrorDescription,
	/// then a generic translated message. The result is never null unless the translation lookup
	/// returns null.
	/// </summary>
	public string GetErrorDescriptionDefault(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		string providerName,
		string dataContainerAlias,
		string responseText,
		ObjectDefinition objectDefinition,
		QueryObject queryObject,
		string partitionCode,
		HttpWebResponsePayload httpWebResponse,
		ParameterList parameters,
		string url)
	{
		// With an empty code the context lookup is skipped, so the raw description or the generic
		// text is used directly.
		if (!string.IsNullOrEmpty(ErrorCode))
		{
			var parameters2 = GetErrorContext(
				owner,
				executionOptions,
				sqlExecutionStep,
				providerName,
				dataContainerAlias,
				ErrorCode,
				ErrorDescription,
				null,
				responseText,
				objectDefinition,
				queryObject,
				partitionCode,
				httpWebResponse,
				parameters,
				url);

			// Item2 keeps the raw description unless a rule replaced it or filled it in. It is
			// empty only when the endpoint sent none and no table supplied a translation key.
			var result = parameters2.Item2;
			if (!string.IsNullOrEmpty(result))
			{
				return result;
			}
		}

		// Reached when ErrorCode is empty, or when the lookup left the description empty, for
		// example a LoketNlRest "101" reply without a description, whose entry has null
		// translation keys.
		if (!string.IsNullOrEmpty(ErrorDescription))
		{
			return ErrorDescription;
		}

		return Helpers.Translations.GetTranslationOfKey(
			owner,
			executionOptions,
			"fenladex_sql_an_oauth_error_occured");
	}

	/// <summary>
	/// Same lookup as GetErrorDescriptionDefault, but it takes Item3, the hint telling the user
	/// what to do.
	/// </summary>
	public string GetErrorKindRequestDefault(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		string providerName,
		string dataContainerAlias,
		string responseText,
		ObjectDefinition objectDefinition,
		QueryObject queryObject,
		string partitionCode,
		HttpWebResponsePayload httpWebResponse,
		ParameterList parameters,
		string url)
	{
		if (!string.IsNullOrEmpty(ErrorCode))
		{
			var parameters2 = GetErrorContext(
				owner,
				executionOptions,
				sqlExecutionStep,
				providerName,
				dataContainerAlias,
				ErrorCode,
				ErrorDescription,
				null,
				responseText,
				objectDefinition,
				queryObject,
				partitionCode,
				httpWebResponse,
				parameters,
				url);

			// Item3 is null when no rule supplied a hint. Examples are the rate-limit case without
			// a parsable Retry-After, and provider entries with a null hint key that then find no
			// generic entry.
			var result = parameters2.Item3;
			if (!string.IsNullOrEmpty(result))
			{
				return result;
			}
		}

		// Shared default hint for any OAuth error that got no specific hint.
		return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda469_hint");
	}

	/// <summary>
	/// Trace example: "invalid_grant" from provider "Minox" with no special description is not in
	/// Minox's inner table, so the generic table gives "itgenoda192". "unauthorized_client" from
	/// "Minox" gives "itgenmnx036" from the provider table.
	/// </summary>
	public string GetErrorCodeDefault(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		string providerName,
		string dataContainerAlias,
		string responseText,
		ObjectDefinition objectDefinition,
		QueryObject queryObject,
		string partitionCode,
		HttpWebResponsePayload httpWebResponse,
		ParameterList parameters,
		string url)
	{
		if (!string.IsNullOrEmpty(ErrorCode))
		{
			var parameters2 = GetErrorContext(
				owner,
				executionOptions,
				sqlExecutionStep,
				providerName,
				dataContainerAlias,
				ErrorCode,
				ErrorDescription,
				null,
				responseText,
				objectDefinition,
				queryObject,
				partitionCode,
				httpWebResponse,
				parameters,
				url);

			// GetErrorContext only replaces the code with non-empty values, so with a non-empty
			// ErrorCode this item is non-empty.
			var result = parameters2.Item1;
			if (!string.IsNullOrEmpty(result))
			{
				return result;
			}
		}

		if (!string.IsNullOrEmpty(ErrorCode))
		{
			return ErrorCode;
		}

		// Only reached when ErrorCode is null or empty.
		return "itgenoda469";
	}

	/// <summary>
	/// Unlike the other methods, this calls GetErrorContext even when ErrorCode is empty. The
	/// lookups guarded by IsNullOrEmpty are then skipped, and only the base entries (and rate-limit
	/// entries, if that case matches) are collected.
	/// </summary>
	public Dictionary<string, string> GetErrorData(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		string providerName,
		string dataContainerAlias,
		string responseText,
		ObjectDefinition objectDefinition,
		QueryObject queryObject,
		string partitionCode,
		HttpWebResponsePayload httpWebResponse,
		ParameterList parameters,
		string url)
	{
		// A new dictionary is built on every call, so the caller may change the result freely.
		var parameters2 = GetErrorContext(
			owner,
			executionOptions,
			sqlExecutionStep,
			providerName,
			dataContainerAlias,
			ErrorCode,
			ErrorDescription,
			null,
			responseText,
			objectDefinition,
			queryObject,
			partitionCode,
			httpWebResponse,
			parameters,
			url);

		// Item4 holds the error code, table name, alias, provider and description. In the
		// rate-limit case it also holds the raw and parsed back-off seconds and the Reason header.
		return parameters2.Item4;
	}

	/// <summary>
	/// URI of a webpage which describes the error, if available.
	/// </summary>
	[JsonProperty("error_uri")]
	[System.Text.Json.Serialization.JsonPropertyName("error_uri")]
	[JsonDocumentation(
		"Address of a human-readable page with more information about the error. Absent when the platform sends none.",
		Format = "uri",
		AvailableSince = "22.0")]
	public string ErrorUri { get; set; }

	/// <summary>
	/// The <c>state</c> parameter received in the initial authorization.
	/// </summary>
	[JsonProperty("state")]
	[System.Text.Json.Serialization.JsonPropertyName("state")]
	[JsonDocumentation(
		"The exact 'state' value the client sent with its authorisation request. Present when the client sent one.",
		AvailableSince = "22.0")]
	public string State { get; set; }

	/// <summary>
	/// Returns (code, description, hint, error data). The first special case that matches returns
	/// at once and skips both tables. Otherwise the provider table and then the generic table are
	/// applied in sequence, each filling a description or hint only where it is still empty, so
	/// text sent by the endpoint is never replaced. Once the special cases are passed, providerName
	/// must not be null, because Dictionary.TryGetValue throws ArgumentNullException on a null key.
	/// </summary>
	private (string, string, string, Dictionary<string, string>) GetErrorContext(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		string providerName,
		string dataContainerAlias,
		string errorCode,
		string errorDescription,
		string errorKindRequest,
		string responseText,
		ObjectDefinition objectDefinition,
		QueryObject queryObject,
		string partitionCode,
		HttpWebResponsePayload httpWebResponse,
		ParameterList parameters,
		string url
		)
	{
		// Only decides whether the closing "no application-specific handling" trace is written; it
		// does not affect the returned values.
		var succeeded = false;

		// Null when no object definition is given; later the null picks which hint format is used
		// in the rate-limit case.
		var tableName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

		// Entries are added before any rule runs, so every return path carries them, including the
		// early returns.
		var errorData = new Dictionary<string, string>();
		errorData.AddSafe(
			owner,
			executionOptions,
			"draritix-oauth-error-error-code",
			errorCode);

		errorData.AddSafe(
			owner,
			executionOptions,
			"draritix-oauth-error-table-name",
			tableName);

		errorData.AddSafe(
			owner,
			executionOptions,
			"draritix-oauth-error-alias",
			dataContainerAlias);

		errorData.AddSafe(
			owner,
			executionOptions,
			"draritix-oauth-error-provider",
			providerName);

		errorData.AddSafe(
			owner,
			executionOptions,
			"draritix-oauth-error-error-description",
			errorDescription);

		// Written on every call, so each public method that calls this method adds one trace line.
		DraritixTrace.WriteLine(
			owner,
			executionOptions,
			$"Get context for provider '{providerName}' with alias '{dataContainerAlias}' on error code {errorCode}: {errorDescription}, kind request: {errorKindRequest}.",
			"itgenoda717",
			loggingTags: LoggingTags.OAuthTags,
			providerName: providerName,
			tableName: tableName,

			partitionCode: partitionCode,

			value: errorCode,
			parameter1: errorDescription,
			parameter2: errorKindRequest
			);

		//
		// SPECIAL CASES BETWEEN APPLICATION EXCEPTIONS -->

		if (errorCode == OAUTH_ERROR_INVALID_GRANT
			&& errorDescription == "Token is not allowed, because of invalid or empty chainId")
		{
			succeeded = true;
			// Matching uses exact == on the whole description, so any difference in text, case or
			// trailing punctuation misses this case and falls through to the generic
			// "invalid_grant" mapping.
			return ("itgenoda494",
				Helpers.Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_sql_oda494_user_message"),
				Helpers.Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_sql_oda494_hint"),
				errorData);
		}

		if (errorCode == OAUTH_ERROR_INVALID_GRANT
			&& errorDescription == "No consent from user")
		{
			succeeded = true;
			// Same exact-text rule as the case above.
			return ("itgenoda860",
				Helpers.Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_sql_oda860_user_message"),
				Helpers.Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_sql_oda860_hint"),
				errorData);
		}

		// <-- SPECIAL CASES BETWEEN APPLICATION EXCEPTIONS
		//

		if (errorCode == OAUTH_ERROR_ACCESS_DENIED
			&& errorDescription == "Rate limit exceeded: access_token not expired")
		{
			// Stays null when there is no response or Retry-After does not parse.
			// GetErrorKindRequestDefault then falls back to its shared hint.
			string hint;
			if (httpWebResponse != null)
			{
				// Header names are passed as strings; "Reason" is a custom header and Retry-After
				// uses the standard name constant.
				var responseReason = httpWebResponse.GetResponseHeader("Reason");
				var retryAfterRaw = httpWebResponse.GetResponseHeader(HeaderNames.RetryAfter);
				// int.TryParse accepts only whole numbers such as "120". The HTTP-date form of
				// Retry-After fails to parse, leaving retry false and retryNew 0.
				var retry = int.TryParse(retryAfterRaw, out var retryNew);

				// The raw text is stored even when it does not parse, so the original header value
				// can still be inspected.
				errorData.AddSafe(
					owner,
					executionOptions,
					"draritix-oauth-error-backoff-sec-text",
					retryAfterRaw);

				// Stored in invariant culture so readers of ErrorDataKeyBackoffSec can parse it
				// the same way everywhere. Null when parsing failed.
				errorData.AddSafe(
					owner,
					executionOptions,
					ErrorDataKeyBackoffSec,
					retry
						? retryNew.ToString(CultureInfo.InvariantCulture)
						: null);

				errorData.AddSafe(
					owner,
					executionOptions,
					"draritix-oauth-error-reason",
					responseReason);

				// parameter1 is 0 when the header was absent or not numeric.
				DraritixTrace.WriteLine(
					owner,
					executionOptions,
					$"Exact Online rate limit exceeded for access token refresh: reason is '{responseReason}' and retry after is '{retryAfterRaw}'. Partition access was '{partitionCode}' and table '{tableName}'",
					"itgeneor383",

					loggingTags: LoggingTags.OAuthTags,

					providerName: providerName,
					tableName: tableName,

					partitionCode: partitionCode,

					parameter1: retryNew);

				if (retry)
				{
					// Zero is accepted and means retry now; only negative values abort with an
					// exception. The exception leaves every public method that reaches this point.
					if (retryNew < 0)
					{
						throw new DraritixSystemException(
							owner,
							executionOptions,
							"itgenoda519",
							$"Unrealistic value {retryNew} of number of seconds to back off.");
					}

					// Example: Retry-After "90" read at 10:00:00 UTC gives 10:01:30. It is shown
					// as "dd-MM-yyyy HH:mm:ss" in UTC with quoted, fixed separators.
					var interpretedRetryAfter = DateTime.UtcNow.AddSeconds(retryNew);
					// The hint variant follows the context. An empty or "DEFAULT" partition gives
					// time and seconds (par2); a named partition without a table adds the
					// partition (par3); with a table it adds table and partition (par4). Each
					// suffix equals the number of format arguments.
					if (string.IsNullOrEmpty(partitionCode)
						|| partitionCode == "DEFAULT")
					{
						hint = StringifyFormat.FormatSafe(
							Helpers.Translations.GetTranslationOfKey(
								owner,
								executionOptions,
								"fenladex_sql_eor364_hint_par2"),
							interpretedRetryAfter.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"),
							retryNew);
					}
					else if (string.IsNullOrEmpty(tableName))
					{
						hint = StringifyFormat.FormatSafe(
							Helpers.Translations.GetTranslationOfKey(
								owner,
								executionOptions,
								"fenladex_sql_eor364_hint_par3"),
							partitionCode,
							interpretedRetryAfter.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"),
							retryNew);
					}
					else
					{
						hint = StringifyFormat.FormatSafe(
							Helpers.Translations.GetTranslationOfKey(
								owner,
								executionOptions,
								"fenladex_sql_eor364_hint_par4"),
							tableName,
							partitionCode,
							interpretedRetryAfter.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"),
							retryNew);
					}
				}
				else
				{
					hint = null;
				}
			}
			else
			{
				hint = null;
			}

			succeeded = true;
			// "itgeneor364" is in the transient set, so IsTransientMessageCode reports this
			// rate-limit error as retryable.
			return ("itgeneor364",
				Helpers.Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_sql_eor364_user_message"),
				hint,
				errorData);
		}

		// Provider names must match exactly. Only "ExactOnlineAll" of these names also has an
		// entry in OauthProviderErrorMessageCodes, so the other variants get these description
		// cases but not that provider table.
		if (providerName == "ExactOnlineAll"
			|| providerName == "ExactOnlineForDraritixBusiness"
			|| providerName == "ExactOnlinePremium"
			|| providerName == "ExactOnlineRest"
			|| providerName == "ExactOnline")
		{
			// Messages and transcription on message codes META-015335 - Exact Online - Returning Error Message.
			if (errorCode == OAUTH_ERROR_UNAUTHORIZED_CLIENT
				&& errorDescription == "Old refresh token used.")
			{
				succeeded = true;
				// Exact == match on the full description, as in the cases above.
				return ("itgeneor362",
					Helpers.Translations.GetTranslationOfKey(
						owner,
						executionOptions,
						"fenladex_sql_eor362_user_message"),
					Helpers.Translations.GetTranslationOfKey(
						owner,
						executionOptions,
						"fenladex_sql_eor362_hint"),
					errorData);
			}

			// Messages and transcription on message codes META-015335 - Exact Online - Returning Error Message.
			if (errorCode == OAUTH_ERROR_INVALID_REQUEST
				&& errorDescription?.StartsWith("The refresh token expired at ") == true)
			{
				// string.StartsWith(string) compares using the current culture. A null description
				// yields null, and null == true is false, so the case is skipped. The full
				// description is placed into the translated message.
				succeeded = true;
				return ("itgeneor559",
					StringifyFormat.FormatSafe(
						Helpers.Translations.GetTranslationOfKey(
							owner,
							executionOptions,
							"fenladex_sql_eor559_user_message_par1"),
						errorDescription),
					Helpers.Translations.GetTranslationOfKey(
						owner,
						executionOptions,
						"fenladex_sql_eor559_hint"),
					errorData);
			}

			// Messages and transcription on message codes META-015335 - Exact Online - Returning Error Message.
			if (errorCode == OAUTH_ERROR_INVALID_REQUEST
				&& errorDescription?.StartsWith("The message expired at ") == true)
			{
				succeeded = true;
				// Same prefix rule; the full description, including its expiry text, is formatted
				// into the message.
				return ("itgeneor560",
					StringifyFormat.FormatSafe(
						Helpers.Translations.GetTranslationOfKey(
							owner,
							executionOptions,
							"fenladex_sql_eor560_user_message_par1"),
						errorDescription),
					Helpers.Translations.GetTranslationOfKey(
						owner,
						executionOptions,
						"fenladex_sql_eor560_hint"),
					errorData);
			}

			// Messages and transcription on message codes META-015335 - Exact Online - Returning Error Message.
			if (errorCode == OAUTH_ERROR_INVALID_REQUEST
				&& errorDescription?.StartsWith("This message has already been processed. This could indicate a replay attack in progress.") == true)
			{
				succeeded = true;
				// Same prefix rule; the raw description is formatted into the user message.
				return ("itgeneor894",
					StringifyFormat.FormatSafe(
						Helpers.Translations.GetTranslationOfKey(
							owner,
							executionOptions,
							"fenladex_sql_eor561_user_message_par1"),
						errorDescription),
					Helpers.Translations.GetTranslationOfKey(
						owner,
						executionOptions,
						"fenladex_sql_eor561_hint"),
					errorData);
			}

			// Messages and transcription on message codes META-015335 - Exact Online - Returning Error Message.
			if (errorCode == OAUTH_ERROR_INVALID_GRANT
				&& errorDescription?.StartsWith("The user is not active") == true)
			{
				succeeded = true;
				// Prefix match, so text after "The user is not active" does not affect the result.
				return ("itgeneor562",
					Helpers.Translations.GetTranslationOfKey(
						owner,
						executionOptions,
						"fenladex_sql_eor562_user_message"),
					Helpers.Translations.GetTranslationOfKey(
						owner,
						executionOptions,
						"fenladex_sql_eor562_hint"),
					errorData);
			}

			// Messages and transcription on message codes META-015335 - Exact Online - Returning Error Message.
			if (errorCode == OAUTH_ERROR_INVALID_GRANT
				&& errorDescription?.StartsWith("Password has expired") == true)
			{
				succeeded = true;
				// Prefix match on "Password has expired"; like the other Exact Online cases, this
				// returns without consulting the tables.
				return ("itgeneor563",
					Helpers.Translations.GetTranslationOfKey(
						owner,
						executionOptions,
						"fenladex_sql_eor563_user_message"),
					Helpers.Translations.GetTranslationOfKey(
						owner,
						executionOptions,
						"fenladex_sql_eor563_hint"),
					errorData);
			}
		}

		// <-- GENERIC EXCEPTION HANDLING RULES

		if (OauthProviderErrorMessageCodes.TryGetValue(
			providerName,
			out var providerErrors)
			)
		{
			// The empty check comes first because TryGetValue would throw on a null code.
			if (!string.IsNullOrEmpty(errorCode)
				&& providerErrors.TryGetValue(errorCode, out var errorMessageCodesSpecific))
			{
				// Want to use the official and literal error code?

				succeeded = true;

				// A provider entry may keep the raw code by leaving OurCode empty.
				if (!string.IsNullOrEmpty(errorMessageCodesSpecific.OurCode))
				{
					// Later steps see this remapped code. The generic lookup below then searches
					// for it, finds no entry for codes such as "itgenmnx036", and writes the
					// "Unmapped" trace, while succeeded stays true.
					errorCode = errorMessageCodesSpecific.OurCode;
				}

				// Want to translate the description by our own one?

				if (string.IsNullOrEmpty(errorDescription)
					&& !string.IsNullOrEmpty(errorMessageCodesSpecific.DescriptionTranslationKey))
				{
					// The translation is used only when the endpoint sent no description.
					// LoketNlRest and Fortnox entries have null keys and so never fill it in.
					errorDescription = Helpers.Translations.GetTranslationOfKey(
						owner,
						executionOptions,
						errorMessageCodesSpecific.DescriptionTranslationKey);
				}

				// Maybe overridden.

				if (string.IsNullOrEmpty(errorKindRequest)
					&& !string.IsNullOrEmpty(errorMessageCodesSpecific.KindRequestTranslationKey))
				{
					// errorKindRequest is null from every shown caller, so a non-empty hint key is
					// always applied here.
					errorKindRequest = Helpers.Translations.GetTranslationOfKey(
						owner,
						executionOptions,
						errorMessageCodesSpecific.KindRequestTranslationKey);
				}
			}
			else
			{
				// Provider is known but this code has no entry; the generic table below may still
				// map it.
				DraritixTrace.WriteLine(
					owner,
					executionOptions,
					"No provider-specific error handling on: " + errorDescription,
					"itgenoda858",

					providerName: providerName,
					code: errorCode,
					value: responseText);
			}
		}
		else
		{
			// Provider has no table at all; handling continues with the generic table.
			DraritixTrace.WriteLine(
				owner,
				executionOptions,
				"No provider-specific error handling on: " + errorDescription,
				"itgenoda859",

				providerName: providerName,
				code: errorCode,
				value: responseText);
		}

		// <-- APPLICATION SPECIFIC CASES UPDATES

		if (!string.IsNullOrEmpty(errorCode))
		{
			// Keyed by the raw RFC 6749 codes. Example: "invalid_scope" becomes "itgenoda188" with
			// the oda188 message and hint keys.
			if (OauthErrorMessageCodes.TryGetValue(
				errorCode,
				out var errorMessageCodes))
			{
				// Want to use the official and literal error code?

				succeeded = true;

				// Every generic entry has a code and both translation keys, so the lookups below
				// are not guarded against empty keys.
				if (!string.IsNullOrEmpty(errorMessageCodes.OurCode))
				{
					errorCode = errorMessageCodes.OurCode;
				}

				// Want to translate the description by our own one?

				if (string.IsNullOrEmpty(errorDescription))
				{
					errorDescription = Helpers.Translations.GetTranslationOfKey(
				owner,
				executionOptions,
						errorMessageCodes.DescriptionTranslationKey);
				}

				// Maybe overridden.

				if (string.IsNullOrEmpty(errorKindRequest))
				{
					errorKindRequest = Helpers.Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					errorMessageCodes.KindRequestTranslationKey);
				}
			}
			else
			{
				// Logged at Error level. Besides unknown raw codes, this also catches codes
				// already remapped by the provider table.
				DraritixTrace.WriteLine(
					owner,
					executionOptions,
					"Unmapped OAuth error code '" + errorCode + "'.",
					"itgenoah049",
					LoggingLevel.Error,

					providerName: providerName,
					code: errorCode,
					value: responseText);
			}
		}

		// <-- APPLICATION SPECIFIC CASES UPDATES

		if (!succeeded)
		{
			// Reached only when neither table matched; special cases return before this point.
			DraritixTrace.WriteLine(
				owner,
				executionOptions,
				$"No application-specific handling for '{providerName}' of message with code '{errorCode}': {errorDescription}, kind request: {errorKindRequest}.",
				"itgenoda716",
				loggingTags: LoggingTags.OAuthTags,
				providerName: providerName,
				tableName: tableName,

				partitionCode: partitionCode,
				code: errorCode,
				value: errorCode,
				parameter1: errorDescription,
				parameter2: errorKindRequest);
		}

		// When nothing matched, the inputs come back unchanged: the raw code, the raw description
		// and a null hint.
		return (errorCode, errorDescription, errorKindRequest, errorData);

	}

	/// <summary>
	/// Obtains the validation exception representing the error message.
	/// </summary>
	public ValidationException GetValidationException(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		string providerName,
		string dataContainerAlias,
		string responseText,
		ObjectDefinition objectDefinition,
		QueryObject queryObject,
		string partitionCode,
		HttpWebResponsePayload httpWebResponse,
		ParameterList parameters,
		string url)
	{
		// An empty ErrorCode gives the generic "itgenoda224" exception, without hint, ErrorUri or
		// error data. Otherwise the mapped code, description and hint are used.
		ValidationException result;

		if (!string.IsNullOrEmpty(ErrorCode))
		{
			var parameters2 = GetErrorContext(
				owner,
				executionOptions,
				sqlExecutionStep,
				providerName,
				dataContainerAlias,
				ErrorCode,
				ErrorDescription,
				null,
				responseText,
				objectDefinition,
				queryObject,
				partitionCode,
				httpWebResponse,
				parameters,
				url);

			var errorCode = parameters2.Item1;
			var errorDescription = parameters2.Item2;
			var errorKindRequest = parameters2.Item3;
			var errorData = parameters2.Item4;

			// The else branch builds "itgenoda225", whose message and hint embed the raw ErrorCode
			// and ErrorDescription.
			if (!string.IsNullOrEmpty(errorCode))
			{
				// ErrorUri is passed through so the exception can point to the provider's
				// documentation page.
				result = new ValidationException(
					owner,
					executionOptions,
					errorCode,
					errorDescription,

					errorKindRequest,
					null,
					ErrorUri);
			}
			else
			{
				result = new ValidationException(
					owner,
				executionOptions,
					"itgenoda225",
					StringifyFormat.FormatSafe(
					Helpers.Translations.GetTranslationOfKey(
						owner,
						executionOptions,
					"fenladex_sql_oda225_user_message_par1"),
						ErrorCode),
					StringifyFormat.FormatSafe(
						Helpers.Translations.GetTranslationOfKey(
							owner,
							executionOptions,
							"fenladex_sql_oda225_hint_par1"),
						ErrorDescription),
					null,
					ErrorUri);
			}

			// Copies each context entry, such as the back-off seconds, into Exception.Data so
			// handlers further up can read them from the exception alone.
			if (errorData != null)
			{
				foreach (var d in errorData)
				{
					result.Data.AddOrKeepUntyped(
						owner,
						executionOptions,
						d.Key,
						d.Value
						);
				}
			}
		}
		else
		{
			result = new ValidationException(
				owner,
				executionOptions,
				"itgenoda224",
				Helpers.Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_sql_oda224_user_message"));
		}

		// A new exception is built on every call; nothing is thrown here unless the rate-limit
		// case rejects a negative Retry-After.
		return result;
	}

	/// <summary>
	/// Full .NET type name, <c>Draritix.Data.OAuthError</c>, so the shape of the JSON is evident.
	/// </summary>
	[JsonProperty("MetadataType")]
	[System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
	[JsonDocumentation(
		"Full name of the .NET type of this object, Draritix.Data.OAuthError, which tells a reader what shape the JSON has.",
		Example = "Draritix.Data.OAuthError",
		AvailableSince = "24.0")]
	public string MetadataType { get; } = typeof(OAuthError).FullName;
}

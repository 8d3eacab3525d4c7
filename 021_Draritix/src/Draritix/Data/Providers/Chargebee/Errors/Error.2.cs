/*
 * Maps an error response body by JSON key. It covers the message, type, api_error_code and param
 * keys, their error_code, error_msg and error_param counterparts, and the numeric HTTP status, so
 * whichever set a response uses gets filled.
 */
using System.Reflection;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Chargebee.Errors;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class Error
{
	[JsonProperty("message")]
	public string Message
	{
		get;
		set;
	}

	[JsonProperty("type")]
	public string Type
	{
		get;
		set;
	}

	[JsonProperty("api_error_code")]
	public string ApiErrorCode
	{
		get;
		set;
	}

	[JsonProperty("param")]
	public string Param
	{
		get;
		set;
	}

	[JsonProperty("error_code")]
	public string ErrorCode
	{
		get;
		set;
	}

	[JsonProperty("error_msg")]
	public string ErrorMsg
	{
		get;
		set;
	}

	[JsonProperty("error_param")]
	public string ErrorParam
	{
		get;
		set;
	}

	/// <summary>
	/// A body without this key leaves the status at 0.
	/// </summary>
	[JsonProperty("http_status_code")]
	public int HttpStatusCode
	{
		get;
		set;
	}
}

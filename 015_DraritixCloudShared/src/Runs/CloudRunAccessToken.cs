using Microsoft.AspNetCore.Authentication;

namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// Current token used to authorize, held observable by a run which outlives its HTTP exchanges.
/// </summary>
/// <remarks>
/// A later request may carry a fresher token, which then replaces the current one.
/// </remarks>
public sealed class CloudRunAccessToken
{
	/// <summary>
	/// Key under which the token of the request is stored in <see cref="Microsoft.AspNetCore.Http.HttpContext.Items"/>.
	/// </summary>
	public const string ITEM_KEY = "Draritix.Cloud.Shared.Runs.CloudRunAccessToken";

	private readonly object _lock = new();

	private string? _value;

	public CloudRunAccessToken(string? value)
	{
		_value = value;
	}

	/// <summary>
	/// Current token.
	/// </summary>
	public string? Value
	{
		get
		{
			lock (_lock)
			{
				return _value;
			}
		}
	}

	/// <summary>
	/// Replaces the token when the new value is not empty and differs from the current one.
	/// </summary>
	/// <returns>
	/// <c>true</c> when the token changed.
	/// </returns>
	public bool Replace(string? newValue)
	{
		// Null or empty never replaces a token, so a request without a token keeps the current
		// one.
		if (string.IsNullOrEmpty(newValue))
		{
			return false;
		}

		lock (_lock)
		{
			// An identical token reports false, so callers can react only to a real change.
			if (string.Equals(_value, newValue, StringComparison.Ordinal))
			{
				return false;
			}

			_value = newValue;
			return true;
		}
	}

	/// <summary>
	/// Extracts the token of the request.
	/// </summary>
	public static async Task<CloudRunAccessToken> CaptureAsync(Microsoft.AspNetCore.Http.HttpContext request)
	{
		// Reads the token that the authentication handler saved under the standard "access_token"
		// name; null when none was saved.
		string? token = await request.GetTokenAsync("access_token");
		return new CloudRunAccessToken(token);
	}

	/// <summary>
	/// Updates the token from the request when that request carried a fresher one.
	/// </summary>
	public async Task<bool> ReplaceFromAsync(Microsoft.AspNetCore.Http.HttpContext request)
	{
		string? token = await request.GetTokenAsync("access_token");

		return Replace(token);
	}

	/// <summary>
	/// Returns the token registered with the request; or <c>null</c> when there is none.
	/// </summary>
	public static CloudRunAccessToken? Find(Microsoft.AspNetCore.Http.HttpContext? httpContext)
	{
		// An item of another type under this key also gives null.
		if (httpContext is not null && httpContext.Items.TryGetValue(ITEM_KEY, out object? value))
		{
			return value as CloudRunAccessToken;
		}

		return null;
	}
}

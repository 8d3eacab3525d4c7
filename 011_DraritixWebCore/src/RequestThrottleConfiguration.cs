using Draritix.Basics;
using Draritix.Web.Core.Translations;
using Microsoft.AspNetCore.Http;
using System;
using System.Threading.Tasks;

namespace Draritix.Web.Core;

/// <summary>
/// Request throttle configuration instance.
/// </summary>
public class RequestThrottleConfiguration
{
	/// <summary>
	/// Limit to signal no set maximum of parallel requests.
	/// </summary>
	public const int NO_PARALLEL_REQUEST_LIMIT = int.MaxValue;

	private readonly string _name;
	private readonly ThrottleMode _mode;

	private readonly GetThrottleIdentifierDelegate _getThrottleIdentifier;

	/// <summary>
	/// CTor.
	/// </summary>
	public RequestThrottleConfiguration(
		GlobalState owner,
		ExecutionOptions executionOptions,
		string name,
		GetThrottleIdentifierDelegate getThrottleIdentifier)
	{
		// The owner and executionOptions arguments are not stored.
		this._name = name;
		this._getThrottleIdentifier = getThrottleIdentifier;
	}

	/// <summary>
	/// Static CTor for a maximum number of active requests throttle configuration.
	/// </summary>
	public static RequestThrottleConfigurationGroup MaxActiveRequests(
		GlobalState owner,
		ExecutionOptions executionOptions,
		string name,
		int semaphoreTimeOutSec,
		GetThrottleIdentifierDelegate getThrottleIdentifier)
	{
		return new RequestThrottleConfigurationGroup(
			name,
		    ThrottleMode.MaxActiveRequests,
			semaphoreTimeOutSec,			
			[
				new RequestThrottleConfiguration(
					owner,
					executionOptions,
					name,
					getThrottleIdentifier)
			]
		    );
	}

	/// <summary>
	/// Static CTor for a maximum number of active requests throttle configuration.
	/// </summary>
	public static RequestThrottleConfigurationGroup MaxActiveRequests(
		string name,
		int semaphoreTimeOutSec,
		params RequestThrottleConfiguration[] throttles)
	{
		// A null params array becomes an empty group, in which no throttle ever applies.
		return new RequestThrottleConfigurationGroup(
			name,
			ThrottleMode.MaxActiveRequests,
			semaphoreTimeOutSec,
			throttles ?? Array.Empty<RequestThrottleConfiguration>()
		);
	}

	/// <summary>
	/// Name of this throttle.
	/// </summary>
	public string Name => this._name;
	/// <summary>
	/// Localized label for this throttle.
	/// </summary>
	public async Task<string> GetLabelI18n(
		GlobalState owner,
		ExecutionOptions executionOptions,
		HttpContext? httpContext)
	{
		// Without an HttpContext no translation is looked up, and the plain name is returned.
		if(httpContext is not null)
		{
			// Only these three names get translated labels; any other name is shown as is.
			if(Name == "IdenticalRequests")
			{
				return await TranslationsHelper.GetTranslationUsingTranslatorService(
					owner,
					executionOptions,
					httpContext,
					"fenladex_web_merge_identical_requests");
			}
			else if (Name == "LicenseMaxActiveRequests")
			{
				return await TranslationsHelper.GetTranslationUsingTranslatorService(
					owner,
					executionOptions,
					httpContext,
					"fenladex_web_subscription_based_limit_of_maximum");
			}
			else if (Name == "InstanceMaxActiveRequests")
			{
				return await TranslationsHelper.GetTranslationUsingTranslatorService(
					owner,
					executionOptions,
					httpContext,
					"fenladex_web_instance_based_limit_of_maximum");
			}
			else
			{
				return Name;
			}
		}

		return Name;
	}

	/// <summary>
	/// Mode of throttle.
	/// </summary>
	public ThrottleMode Mode => this._mode;

	/// <summary>
	/// Delegate to obtain identifier to group requests for throttling.
	/// </summary>
	public GetThrottleIdentifierDelegate GetThrottleIdentifier => this._getThrottleIdentifier;
}

/*
 * Holds one named group of request-throttle settings: a mode, a semaphore timeout in seconds and a
 * list of throttle configurations. Only code in the same assembly can build a group, because the
 * constructor is internal. GetLabelI18n turns the group name into a display label. Three known
 * names are translated through the translator service when an HTTP context is present, and any
 * other case returns the raw name.
 */
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Web.Core.Translations;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core;

/// <summary>
/// Throttle configuration group.
/// </summary>
public class RequestThrottleConfigurationGroup
{
    /// <summary>
    /// Equals int.MaxValue, the largest value an int can hold.
    /// </summary>
    public const int NO_PARALLEL_REQUEST_LIMIT = 2147483647;

    private readonly string _name;

    private readonly ThrottleMode _mode;

    private readonly int _semaphoreTimeOutSec;

    private readonly List<RequestThrottleConfiguration> _throttles;

    internal RequestThrottleConfigurationGroup(string name, ThrottleMode mode, int semaphoreTimeOutSec, IEnumerable<RequestThrottleConfiguration> throttles)
    {
        _name = name;

        _mode = mode;
        _semaphoreTimeOutSec = semaphoreTimeOutSec;
        // ToList copies the incoming sequence, so later changes to the caller's collection do not
        // reach the group; Throttles hands out this same list instance.
        _throttles = throttles.ToList();
    }

    /// <summary>
    /// Gets throttle group name.
    /// </summary>
    public string Name
    {
        get { return _name; }
    }

    /// <summary>
    /// Get external name.
    /// </summary>
    public async Task<string> GetLabelI18n(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext)
    {
        // Without an HTTP context the translator service is not called and the untranslated name
        // is returned.
        if (httpContext is not null)
        {
            // Matching is exact and case-sensitive, so a name differing only in case falls to the
            // default branch.
            switch (Name)
            {
                case "IdenticalRequests":
                    return await TranslationsHelper.GetTranslationUsingTranslatorService(
                        owner, executionOptions, httpContext, "fenladex_web_merge_identical_requests");

                case "LicenseMaxActiveRequests":
                    return await TranslationsHelper.GetTranslationUsingTranslatorService(
                        owner, executionOptions, httpContext, "fenladex_web_subscription_based_limit_of_maximum");

                case "InstanceMaxActiveRequests":
                    return await TranslationsHelper.GetTranslationUsingTranslatorService(
                        owner, executionOptions, httpContext,"fenladex_web_instance_based_limit_of_maximum");

                default:
                    return Name;
            }
        }

        return Name;
    }

    /// <summary>
    /// Gets mode.
    /// </summary>
    public ThrottleMode Mode
    {
        get { return _mode; }
    }

    /// <summary>
    /// Gets semaphore timeout in seconds.
    /// </summary>
    public int SemaphoreTimeOutSec
    {
        get { return _semaphoreTimeOutSec; }
    }

    /// <summary>
    /// Gets throttles.
    /// </summary>
    public List<RequestThrottleConfiguration> Throttles
    {
        get { return _throttles; }
    }
}

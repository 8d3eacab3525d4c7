using Draritix.Basics;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Hosting;

namespace Draritix.Web.Core;

/// <summary>
/// Methods for caching.
/// </summary>
public static class CachingExtensionMethods
{
    /// <summary>
    /// Determines whether the host the page is running on can have indexable content.
    ///
    /// Search engines may not index pages, text, images and other content on a website when they are on hosts which do not have indexable content.
    /// </summary>
    /// <param name="httpContext">Current request.</param>
    /// <param name="owner">Global state of the instance.</param>
    /// <param name="executionOptions">Configuration of Draritix Data API.</param>
    /// <param name="hostEnvironment">Encapsulation of environment.</param>
    /// <returns><c>true</c> whether the host the page is running on can have indexable content; <c>false</c> otherwise.</returns>
    public static bool HostCanHaveIndexableContent(this HttpContext httpContext, GlobalState owner, ExecutionOptions executionOptions, IWebHostEnvironment hostEnvironment)
    {
        // Indexability is tied entirely to the production check; any non-production host yields
        // false, so pages there should be kept out of search engines. The string passed along is
        // forwarded to IsProduction as is.
        return AspNetCoreHelper.IsProduction(owner, executionOptions, hostEnvironment, "itgenced050");
    }

    /// <summary>
    /// Determines whether the host the page is running on can have indexable content.
    ///
    /// Search engines may not index pages, text, images and other content on a website when they are on hosts which do not have indexable content.
    /// </summary>
    /// <param name="page">Current page.</param>
    /// <param name="owner">Global state of the instance.</param>
    /// <param name="executionOptions">Configuration of Draritix Data API.</param>
    /// <param name="hostEnvironment">Encapsulation of environment.</param>
    /// <returns><c>true</c> whether the host the page is running on can have indexable content; <c>false</c> otherwise.</returns>
    public static bool HostCanHaveIndexableContent(this RazorPage page, GlobalState owner, ExecutionOptions executionOptions, IWebHostEnvironment hostEnvironment)
    {
        // Same rule as the HttpContext overload so views and request code agree; only the string
        // handed to IsProduction differs.
        return AspNetCoreHelper.IsProduction(owner, executionOptions, hostEnvironment, "itgenced051");
    }
}

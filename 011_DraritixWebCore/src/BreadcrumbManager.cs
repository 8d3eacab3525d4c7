using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Routing;

// ReSharper disable once CheckNamespace
namespace Draritix.Web.Core;

/// <summary>
/// Breadcrumb service holding the breadcrumb options.
/// </summary>
public class BreadcrumbManager : IBreadcrumbs
{
    /// <summary>
    /// An instance of breadcrumbs options.
    /// </summary>
    private BreadcrumbsOptions _options;

    /// <summary>
    /// The options instance is kept as given; with the registrations below, every resolution of the
    /// singleton shares one instance.
    /// </summary>
    public BreadcrumbManager(BreadcrumbsOptions options)
    {
        _options = options;
    }
}

namespace Draritix.Web.Core;

/// <summary>
/// The breadcrumb service of a site, registered by <see cref="BreadcrumbsMiddlewareExtensions"/>;
/// <see cref="BreadcrumbManager"/> holds its options.
/// </summary>
public interface IBreadcrumbs
{
}

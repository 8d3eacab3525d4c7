/*
 * Exposes the breadcrumb manager a controller holds, as IBreadcrumbs.
 */
using Draritix.Web.Core;

namespace Draritix.Cloud.Shared;

public interface IBreadcrumbController
{
    IBreadcrumbs BreadcrumbManager { get; }
}

/*
 * Empty settings object that AddBreadcrumbs creates, passes to the configure callback, then hands
 * to BreadcrumbManager.
 */
namespace Draritix.Web.Core;

public class BreadcrumbsOptions
{
}

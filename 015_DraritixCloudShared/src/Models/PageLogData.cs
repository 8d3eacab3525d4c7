/*
 * Holds two settable strings for a page, a title and a breadcrumbs text.
 */
namespace Draritix.Cloud.Shared.Models;

public class PageLogData
{
    public string Title { get; set; }

    public string Breadcrumbs { get; set; }
}

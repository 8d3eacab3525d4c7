/*
 * Renders a breadcrumb element as a nav that holds an ordered list of links, built from the
 * BreadcrumbNode that a page stores in ViewData under BreadcrumbNodeViewDataKey. ProcessAsync asks
 * GetBreadcrumbNodeHierarchy for that node's Parent chain, which comes back root first and the
 * stored node last, and writes one list item per node. Only the stored node is marked active. When
 * ViewData holds no such node, the element produces no output at all. ASP.NET Core must inject
 * ViewContext before ProcessAsync runs.
 */
using Draritix.Basics;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Collections.Generic;
using System.Text;
using System.Text.Encodings.Web;
using System.Threading.Tasks;

namespace Draritix.Web.Core.Breadcrumbs
{

    /// <summary>
    /// Tag helper for breadcrumbs with Razor.
    /// </summary>
    [HtmlTargetElement("breadcrumb")]
    public class BreadcrumbsTagHelper : TagHelper
    {

        /// <summary>
        /// ViewData key under which a page puts the current BreadcrumbNode; ProcessAsync reads it
        /// on every render.
        /// </summary>
        public const string BreadcrumbNodeViewDataKey          = "BreadcrumbNode";
        public const string BreadcrumbHomeTitleViewDataKey     = "HomeTitle";

        private ViewContext _viewContext;

        [ViewContext]
        [HtmlAttributeNotBound]
        public ViewContext ViewContext
        {
            get {
                // Reading the context before the framework has injected it throws
                // DraritixSystemException with code itgenbtr001 instead of returning null.
                if (_viewContext == null)
                {
                    var globalState = GlobalState.ForAuto("BreadcrumbsTagHelper", "ViewContext");
                    var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(globalState, null, "ViewContext");

                    throw
                        new DraritixSystemException(
                            globalState,
                            executionOptions,
                            "itgenbtr001",
                            "View context not set by ASP.NET Core."
                        );
                }
                return _viewContext;
            }
            set => _viewContext = value;
        }


        public override Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
        {
            // The as cast yields null both for a missing key and for a value of another type, and
            // either case ends in suppressed output.
            BreadcrumbNode? breadcrumbNode = ViewContext.ViewData[BreadcrumbNodeViewDataKey] as BreadcrumbNode;

            if (breadcrumbNode != null)
            {
                output.TagName = "nav";
                output.Attributes.SetAttribute("aria-label", "breadcrumbs");

                TagBuilder ol = new TagBuilder("ol");
                ol.Attributes.Add("class", "breadcrumb");

                StringBuilder buf = new StringBuilder(256);

                bool firstNodeToBeRendered = true;
                foreach (var node in GetBreadcrumbNodeHierarchy(breadcrumbNode))
                {
                    // Reference equality marks only the exact stored instance as active, even if
                    // an ancestor node compares equal to it.
                    bool isActive = ReferenceEquals(node, breadcrumbNode);

                    if (!firstNodeToBeRendered)
                    {
                        buf.Append("<li class=\"separator\">");
                    }
                    buf.Append("<li class=\"breadcrumb-item");
                    if (isActive) buf.Append(" active");
                    buf.Append("\">");

                    buf.Append("<a href=\"");
                    // URL and title are HTML-encoded and null becomes empty, so the string later
                    // passed to AppendHtml holds no raw node text.
                    buf.Append(HtmlEncoder.Default.Encode(node.ActionUrl ?? string.Empty));
                    buf.Append("\">");
                    buf.Append(HtmlEncoder.Default.Encode(node.Title ?? string.Empty));
                    buf.Append("</a>");

                    buf.Append("</li>");
                    buf.AppendLine();

                    // Clearing the flag after the first pass means the separator markup precedes
                    // every node except the root.
                    if (firstNodeToBeRendered) firstNodeToBeRendered = false;
                }

                ol.InnerHtml.AppendHtml(buf.ToString());

                output.Content.AppendHtml(ol);
            }
            else
            {
                // No node means the breadcrumb tag and its content disappear from the page.
                output.SuppressOutput();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns the breadcrumb nodes from the root down to the given node.
        /// </summary>
        private static IEnumerable<BreadcrumbNode> GetBreadcrumbNodeHierarchy(BreadcrumbNode child)
        {
            // The parent chain is yielded before the child, so for Home > Products > Item with
            // Item passed in, the order is Home, Products, Item; recursion depth equals the chain
            // length.
            if (child == null)
            {
                yield break;
            }

            if (child.Parent != null)
            {
                foreach (var node in GetBreadcrumbNodeHierarchy(child.Parent))
                {
                    yield return node;
                }
            }

            yield return child;
        }
    }
}

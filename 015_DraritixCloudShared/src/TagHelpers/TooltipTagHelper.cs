/*
 * Renders a tooltip element as a div with class 'tooltip' whose children sit inside a span, or
 * drops the element entirely when it has no content. The children are read with NullHtmlEncoder
 * and appended as HTML, so text is not encoded a second time.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Draritix.Cloud.Shared.TagHelpers
{
    [HtmlTargetElement("tooltip", TagStructure = TagStructure.NormalOrSelfClosing)]
    public class TooltipTagHelper : TagHelper
    {
        public override async Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
        {
            var childContent = await output.GetChildContentAsync(NullHtmlEncoder.Default);
            var content = childContent.GetContent();

            if (!string.IsNullOrEmpty(content))
            {
                output.TagName = "div";
                // SetAttribute replaces any class already written on the element.
                output.Attributes.SetAttribute("class", "tooltip");

                var tooltipText = new TagBuilder("span");
                tooltipText.InnerHtml.Append(content);
                output.Content.AppendHtml(tooltipText);
            }
            else
            {
                output.SuppressOutput();
            }
        }
    }
}

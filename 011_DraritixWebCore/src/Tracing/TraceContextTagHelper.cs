using Draritix.Basics;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System;
using System.Net;

namespace Draritix.Web.Core.Tracing;

/// <summary>
/// Renders the distributed trace context of the request for a browser of a user authenticated for the product.
/// </summary>
/// <remarks>
/// <para>
/// Place <c>&lt;draritix-trace-context /&gt;</c> inside the document body of a page. For an authenticated user
/// it emits a HTML <c>meta</c> element with the <c>traceparent</c>, plus a fixed inline script that adds the
/// <c>traceparent</c> header to same-origin <c>fetch</c> and <c>XMLHttpRequest</c> calls.
/// </para>
/// <para>
/// For an unauthenticated user, or when there is no trace parent, nothing is rendered, so an anonymous session is never correlated.
/// </para>
/// </remarks>
[HtmlTargetElement("draritix-trace-context", TagStructure = TagStructure.WithoutEndTag)]
public class TraceContextTagHelper : TagHelper
{
    /// <summary>
    /// Name of the <c>meta</c> element which carries the <c>traceparent</c> toward the JavaScript.
    /// </summary>
    public const string META_NAME = "traceparent";

    /// <summary>
    /// Inline script which adds the <c>traceparent</c> of the <c>meta</c> element as a header to same-origin
    /// JavaScript <c>fetch</c> and <c>XMLHttpRequest</c> calls.
    /// </summary>
    public const string SCRIPT =
        "(function(){var m=document.querySelector('meta[name=\"traceparent\"]');var tp=m&&/^00-[0-9a-f]{32}-[0-9a-f]{16}-[0-9a-f]{2}$/.test(m.content)?m.content:null;if(!tp){return;}function same(u){try{return new URL(u,location.href).origin===location.origin;}catch(e){return false;}}if(window.fetch){var f=window.fetch;window.fetch=function(input,init){var url=input&&input.url!==undefined?input.url:String(input);if(same(url)){var h=new Headers((init&&init.headers)||(input&&input.headers)||undefined);if(!h.has('traceparent')){h.set('traceparent',tp);var i={};for(var k in init){i[k]=init[k];}i.headers=h;init=i;}}return f.call(this,input,init);};}var o=XMLHttpRequest.prototype.open,s=XMLHttpRequest.prototype.send;XMLHttpRequest.prototype.open=function(method,url){this.draritixSameOrigin=same(url);return o.apply(this,arguments);};XMLHttpRequest.prototype.send=function(){if(this.draritixSameOrigin){try{this.setRequestHeader('traceparent',tp);}catch(e){}}return s.apply(this,arguments);};})();";

    /// <summary>
    /// The view context, to determine the effected user.
    /// </summary>
    [ViewContext, HtmlAttributeNotBound]
    public ViewContext? ViewContext { get; set; }

    /// <inheritdoc />
    public override void Process(TagHelperContext context, TagHelperOutput output)
    {
        // Clearing the tag name drops the custom element itself, so only the generated content
        // reaches the page and the browser never sees an unknown draritix-trace-context tag.
        output.TagName = null;

        // The trace parent is read before the user check; an empty or null value also ends
        // processing below, so a page rendered outside any span emits nothing.
        var traceParent = TraceActivity.GetTraceParent();

        // The chain of null-conditional accesses treats a missing view context, HTTP context, user
        // or identity the same as an anonymous user, because only an exact true passes.
        if (string.IsNullOrEmpty(traceParent)
            || ViewContext?.HttpContext?.User?.Identity?.IsAuthenticated != true)
        {
            // Suppressing the output removes any child content as well, so an anonymous page
            // carries neither the meta element nor the script.
            output.SuppressOutput();
            return;
        }

        // The trace parent is HTML encoded because it is written into an attribute value; the
        // script is a constant and needs no encoding, and it ignores any meta content that does
        // not match the traceparent pattern.
        output.Content.SetHtmlContent(
            "<meta name=\"" + META_NAME + "\" content=\"" + WebUtility.HtmlEncode(traceParent) + "\">" +
            "<script>" + SCRIPT + "</script>");
    }
}

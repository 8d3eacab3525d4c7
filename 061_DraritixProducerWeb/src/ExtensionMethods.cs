/*
 * Provides Razor helper extensions for an ASP.NET MVC front end: image links, made by rendering an
 * action link around placeholder text and then swapping in image markup, and editors and read-only
 * displays chosen by the DisplayControl string of a column or report parameter. The editor and
 * display paths each create a GlobalState from the session id plus a default ExecutionOptions, and
 * pass both to the conversion, tracing and exception helpers. GenericDisplayWithLabel and the
 * public GenericDisplay both delegate to one private GenericDisplay, which returns HTML text plus
 * optional attributes. JsonError turns an exception into a size-capped JSON error result for a
 * controller, and Concat and ToDisplayControlCssName are small building blocks the editors share.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;

using Composites;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using Draritix.Producer.Data;
using Draritix.Producer.Web.Models;

namespace Draritix.Producer.Web
{

    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;

    /// <summary>
    /// Static holder for the extension methods, so they show up on HtmlHelper, AjaxHelper,
    /// MvcHtmlString, DatabaseColumn and Controller wherever this namespace is imported.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Renders a link to actionName on controller whose only content is an image. ActionLink
        /// HTML-encodes its link text, so markup cannot be passed to it directly. The link is
        /// rendered around the literal "[replaceme]" and that text is then replaced with the img
        /// tag. All four ActionImageLink overloads follow this pattern and differ only in the
        /// helper and route value types.
        /// </summary>
        public static MvcHtmlString ActionImageLink
        (
            this HtmlHelper helper
        ,   string          imageUrl
        ,   string          altText
        ,   string          actionName
        ,   string          controller
        ,   RouteValueDictionary routeValues
        )
        {
            // The src and alt attributes are set through TagBuilder, so their values are
            // attribute-encoded when the tag is rendered.
            var imgBuilder = new TagBuilder("img");
            imgBuilder.MergeAttribute("src", imageUrl);
            imgBuilder.MergeAttribute("alt", altText);

            // An empty dictionary is passed rather than null so that the call binds to the
            // ActionLink overload taking a RouteValueDictionary and an IDictionary of HTML
            // attributes.
            MvcHtmlString html = helper.ActionLink("[replaceme]", actionName, controller, routeValues, new Dictionary<string, object>());

            // The rendered anchor is taken back out as a raw string, the placeholder is swapped
            // for a self-closing img element, and the result is rewrapped in MvcHtmlString so
            // Razor writes it without encoding it again.
            return new MvcHtmlString(html.ToHtmlString().Replace("[replaceme]", imgBuilder.ToString(TagRenderMode.SelfClosing)));
        }

        /// <summary>
        /// Overload for anonymous-object route values. htmlAttributes is also an object, defaults
        /// to null, and is handed unchanged to ActionLink, so callers can add attributes such as a
        /// class to the anchor.
        /// </summary>
        public static MvcHtmlString ActionImageLink
        (
            this HtmlHelper helper
        ,   string          imageUrl
        ,   string          altText
        ,   string          actionName
        ,   string          controller
        ,   object          routeValues
        ,   object          htmlAttributes = null
        )
        {
            var imgBuilder = new TagBuilder("img");
            imgBuilder.MergeAttribute("src", imageUrl);
            imgBuilder.MergeAttribute("alt", altText);

            // With object arguments this binds to the ActionLink overload that reads route values
            // and attributes from object properties.
            MvcHtmlString html = helper.ActionLink("[replaceme]", actionName, controller, routeValues, htmlAttributes);

            return new MvcHtmlString(html.ToHtmlString().Replace("[replaceme]", imgBuilder.ToString(TagRenderMode.SelfClosing)));
        }

        /// <summary>
        /// AjaxHelper variant: the anchor gets the Ajax behaviour described by ajaxOptions and
        /// keeps the same placeholder-and-replace step for the image.
        /// </summary>
        public static MvcHtmlString ActionImageLink
        (
            this AjaxHelper helper
        ,   string          imageUrl
        ,   string          altText
        ,   string          actionName
        ,   string          controller
        ,   RouteValueDictionary routeValues
        ,   AjaxOptions     ajaxOptions
        )
        {
            var imgBuilder = new TagBuilder("img");
            imgBuilder.MergeAttribute("src", imageUrl);
            imgBuilder.MergeAttribute("alt", altText);

            // Binds to the AjaxHelper ActionLink overload that takes a RouteValueDictionary
            // together with AjaxOptions.
            MvcHtmlString html = helper.ActionLink("[replaceme]", actionName, controller, routeValues, ajaxOptions);

            return new MvcHtmlString(html.ToHtmlString().Replace("[replaceme]", imgBuilder.ToString(TagRenderMode.SelfClosing)));
        }

        /// <summary>
        /// Same as the previous Ajax overload, but route values come from an anonymous object's
        /// properties.
        /// </summary>
        public static MvcHtmlString ActionImageLink
        (
            this AjaxHelper helper
        ,   string          imageUrl
        ,   string          altText
        ,   string          actionName
        ,   string          controller
        ,   object          routeValues
        ,   AjaxOptions     ajaxOptions
        )
        {
            var imgBuilder = new TagBuilder("img");
            imgBuilder.MergeAttribute("src", imageUrl);
            imgBuilder.MergeAttribute("alt", altText);

            MvcHtmlString html = helper.ActionLink("[replaceme]", actionName, controller, routeValues, ajaxOptions);

            return new MvcHtmlString(html.ToHtmlString().Replace("[replaceme]", imgBuilder.ToString(TagRenderMode.SelfClosing)));
        }

        /// <summary>
        /// Renders a link whose content is the image followed by a span holding text. The same text
        /// also serves as the image's alt text, so it is given once and used twice.
        /// </summary>
        public static MvcHtmlString ActionImageLinkWithText
        (
            this HtmlHelper helper
        ,   string          imageUrl
        ,   string          text
        ,   string          actionName
        ,   string          controller
        ,   RouteValueDictionary routeValues
        )
        {
            // SetInnerText HTML-encodes the text. Characters such as < or & in the caption
            // therefore appear literally instead of being read as markup.
            TagBuilder tb1 = new TagBuilder("span");
            tb1.SetInnerText(text);

            // The img gets alt equal to the caption, so the image has a text alternative even
            // though the caption follows it.
            var tb2 = new TagBuilder("img");
            tb2.MergeAttribute("src", imageUrl);
            tb2.MergeAttribute("alt", text);

            MvcHtmlString html = helper.ActionLink("[replaceme]", actionName, controller, routeValues, new Dictionary<string, object>());

            // Order matters for layout: the image markup comes first, then the span, both inside
            // the anchor in place of the placeholder.
            return new MvcHtmlString(html.ToHtmlString().Replace("[replaceme]", tb2.ToString(TagRenderMode.SelfClosing) + tb1.ToString(TagRenderMode.Normal)));
        }

        /// <summary>
        /// Ajax form of ActionImageLinkWithText with a RouteValueDictionary. It builds the same
        /// image and span content.
        /// </summary>
        public static MvcHtmlString ActionImageLinkWithText
        (
            this AjaxHelper helper
        ,   string imageUrl
        ,   string text
        ,   string actionName
        ,   string controller
        ,   RouteValueDictionary routeValues
        ,   AjaxOptions ajaxOptions
        )
        {
            TagBuilder tb1 = new TagBuilder("span");
            tb1.SetInnerText(text);

            var tb2 = new TagBuilder("img");
            tb2.MergeAttribute("src", imageUrl);
            tb2.MergeAttribute("alt", text);

            MvcHtmlString html = helper.ActionLink("[replaceme]", actionName, controller, routeValues, ajaxOptions);

            return new MvcHtmlString(html.ToHtmlString().Replace("[replaceme]", tb2.ToString(TagRenderMode.SelfClosing) + tb1.ToString(TagRenderMode.Normal)));
        }

        /// <summary>
        /// Ajax form of ActionImageLinkWithText taking route values as an anonymous object.
        /// </summary>
        public static MvcHtmlString ActionImageLinkWithText
        (
            this AjaxHelper helper
        ,   string imageUrl
        ,   string text
        ,   string actionName
        ,   string controller
        ,   object routeValues
        ,   AjaxOptions ajaxOptions
        )
        {
            TagBuilder tb1 = new TagBuilder("span");
            tb1.SetInnerText(text);

            var tb2 = new TagBuilder("img");
            tb2.MergeAttribute("src", imageUrl);
            tb2.MergeAttribute("alt", text);

            MvcHtmlString html = helper.ActionLink("[replaceme]", actionName, controller, routeValues, ajaxOptions);

            return new
                MvcHtmlString(html.ToHtmlString().Replace("[replaceme]",
                    tb2.ToString(TagRenderMode.SelfClosing) + tb1.ToString(TagRenderMode.Normal)));
        }

        /// <summary>
        /// Builds the input control for one column of a generic row, picking the HTML element and
        /// input type from column.DisplayControl. Each control gets name and id equal to
        /// column.Name and a CSS class such as "displaycontrol-date" from ToDisplayControlCssName.
        /// The current value is read from row.OriginalValues at columnIndex, which the caller must
        /// supply consistently with the row layout.
        /// </summary>
        public static MvcHtmlString GenericEditor
        (
            this HtmlHelper helper
        ,   UrlHelper urlHelper
        ,   string application
        ,   string module
        ,   int columnIndex
        ,   GenericColumn column
        ,   GenericRow row
        )
        {
            // A GlobalState is built per call from the session id; the second argument tags it
            // with this method's name. gs and the default executionOptions are passed to the
            // converters and to the exception thrown for unknown controls.
            var gs = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "GenericEditor");

            var executionOptions = default(ExecutionOptions);

            // The null-conditional index leaves value null when the row has no OriginalValues, so
            // every control renders empty instead of throwing. A present array must still hold
            // columnIndex, or indexing throws.
            var value = row.OriginalValues?[columnIndex];
            
            // The switch compares exact lowercase strings. A null DisplayControl, an empty one or
            // a differently cased one falls through to the default branch and throws. The
            // read-only GenericDisplay instead falls back to plain text for null or empty.
            switch (column.DisplayControl)
            {
                // Amounts are edited in a number input. The raw value is passed on and TextBox
                // formats it, so any scale or grouping shown by GenericDisplay is not applied
                // here.
                case "amount":
                    {
                        return helper.TextBox
                            (column.Name, value,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "number" },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                // The stored value may be any type DataUtility.ConvertToBoolean understands. A
                // null result, from an empty or unconvertible value, falls back through "??
                // default" to false, so the box starts unchecked. MVC's CheckBox helper also
                // writes a hidden false input under the same name.
                case "checkbox":
                    {
                        // The extra "type" entry in the dictionary only repeats what CheckBox
                        // already writes for the input element.
                        return helper.CheckBox
                            (column.Name,
                                DataUtility.ConvertToBoolean(gs, executionOptions, value) ?? default,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "checkbox" },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                case "color":
                    {
                        return helper.TextBox
                            (column.Name, value,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "color" },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                // A currency is a number input followed by the currency symbol as plain text after
                // the box.
                case "currency":
                    {
                        var answer = helper.TextBox
                            (column.Name, value,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "number" },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );

                        // Utility.Current.CurrencySymbol is wrapped in MvcHtmlString, so it is
                        // written without HTML encoding. Concat appends it after the input's
                        // markup.
                        answer = answer.Concat(new MvcHtmlString(Utility.Current.CurrencySymbol));

                        return answer;
                    }

                // "custom" controls are not generated here. Returning null makes Razor write
                // nothing, so the view has to render these itself.
                case "custom":
                    {
                        return null;
                    }

                // An HTML date input only accepts its value in the yyyy-MM-dd form. The value is
                // first turned into a DateTime by DataUtility, then into text by
                // HttpHelper.ConvertToRfc3339Date.
                case "date":
                    {
                        return helper.TextBox
                            (column.Name,
                                HttpHelper.ConvertToRfc3339Date(DataUtility.ConvertToDateTime(gs, executionOptions, value)),
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "date" },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                // Same conversion as "date", but through ConvertToRfc3339DateTimeLocal for a
                // datetime-local input, which takes both date and time.
                case "datetime":
                    {
                        return helper.TextBox
                            (column.Name,
                                HttpHelper.ConvertToRfc3339DateTimeLocal(DataUtility.ConvertToDateTime(gs, executionOptions, value)),
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "datetime-local" },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                // Both the visible width and the typed-length limit come from column.MaxLength,
                // with 60 used when the column has none. A column with MaxLength 100 therefore
                // gets size="100" and maxlength="100".
                case "emailaddress":
                    {
                        return helper.TextBox
                            (column.Name, value,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "email" },
                                    { "size", column.MaxLength ?? 60 },
                                    { "maxlength", column.MaxLength ?? 60 },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                // The value argument is null because browsers do not let a page preset the content
                // of a file input. An existing file is not shown in this editor.
                case "file":
                    {
                        return helper.TextBox
                            (column.Name, null,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "file" },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                // The image is edited as its URL text in a url input, with the same 60 default for
                // size and maxlength as other text-like controls.
                case "imagefromurl":
                    {
                        return helper.TextBox
                            (column.Name, value,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "url" },
                                    { "size", column.MaxLength ?? 60 },
                                    { "maxlength", column.MaxLength ?? 60 },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                case "integer":
                    {
                        return helper.TextBox
                            (column.Name, value,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "number" },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                case "percentage":
                    {
                        return helper.TextBox
                            (column.Name, value,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "number" },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                // Renders a text box tied to an HTML datalist. The datalist is emitted empty and
                // carries the Picklist action URL in data-url and data-ajax="false", so
                // client-side script can fill it. The input's list attribute and the datalist id
                // must match for the browser to link them.
                case "picklist":
                    {
                        // The datalist id is the column name plus "_list". For column "country"
                        // that gives "country_list", used both in the input's list attribute and
                        // as the datalist id.
                        string picklistListId = StringifyFormat.FormatSafe("{0}_list", column.Name);

                        // The Generic controller's Picklist action is addressed with the current
                        // application, module and column names, so the option source belongs to
                        // this exact column.
                        var picklistUrl = urlHelper.Action("Picklist"
                        ,   "Generic",
                            new RouteValueDictionary
                            {
                                { "application", application },
                                { "module",      module },
                                { "column",      column.Name }
                            }
                            );

                        var answer = helper.TextBox
                            (column.Name, value,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "list", picklistListId },
                                    { "size", column.MaxLength ?? 60 },
                                    { "maxlength", column.MaxLength ?? 60 },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );

                        // The datalist markup is built by string formatting, not TagBuilder, and
                        // wrapped in MvcHtmlString. Concat appends it directly after the input.
                        answer = answer.Concat(new MvcHtmlString(
                            StringifyFormat.FormatSafe("<datalist id=\"{0}\" data-ajax=\"false\" data-url=\"{1}\"></datalist>",
                                picklistListId, picklistUrl)));

                        return answer;
                    }

                // Variant of picklist whose options come from another module. The datalist is
                // marked data-ajax="true", and the Picklist URL carries no column value.
                case "picklistwithtext":
                    {
                        string picklistListId = StringifyFormat.FormatSafe("{0}_list", column.Name);

                        // The module is the column name with every "_code" occurrence removed.
                        // Replace with null deletes the matches, so "customer_code" addresses
                        // module "customer".
                        var picklistUrl = urlHelper.Action("Picklist"
                        ,   "Generic",
                            new RouteValueDictionary
                            {
                                { "application", application },
                                { "module",      column.Name.Replace("_code", null) }
                            }
                            );

                        var answer = helper.TextBox
                            (column.Name, value,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "list", picklistListId },
                                    { "size", column.MaxLength ?? 60 },
                                    { "maxlength", column.MaxLength ?? 60 },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );

                        answer = answer.Concat(new MvcHtmlString(
                            StringifyFormat.FormatSafe("<datalist id=\"{0}\" data-ajax=\"true\" data-url=\"{1}\"></datalist>",
                                picklistListId, picklistUrl)));

                        return answer;
                    }

                // plsql, textarea and xmldoc all render a textarea. TextArea takes a string, so
                // the value is first converted with DataBasicUtility.ConvertToString.
                case "plsql":
                    {
                        return helper.TextArea
                        (column.Name, DataBasicUtility.ConvertToString(gs, executionOptions, value),
                            new Dictionary<string, object>
                            {
                                { "id", column.Name },
                                { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                            }
                        );
                    }

                case "telephone":
                    {
                        return helper.TextBox
                            (column.Name, value,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "tel" },
                                    { "size", column.MaxLength ?? 30 },
                                    { "maxlength", column.MaxLength ?? 30 },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                // Only the textarea and text cases carry a spellcheck attribute, set to "true" or
                // "false" from column.CheckSpelling by ToCheckSpelling.
                case "textarea":
                    {
                        return helper.TextArea
                        (column.Name, DataBasicUtility.ConvertToString(gs, executionOptions, value),
                            new Dictionary<string, object>
                            {
                                { "id", column.Name },
                                { "class", ToDisplayControlCssName(helper, column.DisplayControl) },
                                { "spellcheck", ToCheckSpelling(helper, column) }
                            }
                        );
                    }

                // No type attribute is given, so TextBox renders a default text input. size and
                // maxlength fall back to 60 when MaxLength is null.
                case "text":
                    {
                        return helper.TextBox
                            (column.Name, value,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "size", column.MaxLength ?? 60 },
                                    { "maxlength", column.MaxLength ?? 60 },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) },
                                    { "spellcheck", ToCheckSpelling(helper, column) }
                                }
                            );
                    }

                // Rendered like "text" but without spellcheck. Nothing here adds a button next to
                // the box.
                case "textwithbutton":
                    {
                        return helper.TextBox
                            (column.Name, value,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "size", column.MaxLength ?? 60 },
                                    { "maxlength", column.MaxLength ?? 60 },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                // A time input expects HH:mm or HH:mm:ss text, so the value goes through DateTime
                // and then ConvertToRfc3339Time.
                case "time":
                    {
                        return helper.TextBox
                            (column.Name,
                                HttpHelper.ConvertToRfc3339Time(DataUtility.ConvertToDateTime(gs, executionOptions, value)),
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "time" },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                case "url":
                    {
                        return helper.TextBox
                            (column.Name, value,
                                new Dictionary<string, object>
                                {
                                    { "id", column.Name },
                                    { "type", "url" },
                                    { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                                }
                            );
                    }

                case "xmldoc":
                    {
                        return helper.TextArea
                        (column.Name, DataBasicUtility.ConvertToString(gs, executionOptions, value),
                            new Dictionary<string, object>
                            {
                                { "id", column.Name },
                                { "class", ToDisplayControlCssName(helper, column.DisplayControl) }
                            }
                        );
                    }

                // An unknown, null or empty DisplayControl ends here with a
                // DraritixSystemException carrying message code itgenems001 and naming the column
                // and control, so the page stops rendering.
                default:
                    {
                        var errorResult =
                               new MvcHtmlString(StringifyFormat.FormatSafe("UNKNOWN DISPLAY CONTROL '{0}'<br/>", column.DisplayControl))
                                   .Concat(
                                       helper.TextBox
                                           (column.Name, value,
                                               new Dictionary<string, object>
                                               {
                                                   { "id", column.Name }
                                               }
                                           )
                                   )
                            ;

                        throw new DraritixSystemException(gs, executionOptions, "itgenems001", StringifyFormat.FormatSafe("Cannot generate control for column '{0}' with unknown display control '{1}'.", column.Name, column.DisplayControl));
                    }
            }
        }

        /// <summary>
        /// Builds the input for a report parameter, using the same DisplayControl names as the
        /// column editor. The initial value is parameter.DefaultValue, and only name, id and type
        /// attributes are set: there is no CSS class, size, maxlength or spellcheck.
        /// </summary>
        public static MvcHtmlString GenericEditor
        (
            this HtmlHelper helper
        ,   UrlHelper urlHelper
        ,   ReportParameter parameter
        )
        {
            // Same per-call GlobalState and default ExecutionOptions setup as the column editor,
            // tagged with the same name.
            var gs = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "GenericEditor");
            
            var executionOptions = default(ExecutionOptions);

            // The cases map to the same elements and input types as the column editor. Values pass
            // through the same DataUtility and HttpHelper conversions for checkbox, date, datetime
            // and time.
            switch (parameter.DisplayControl)
            {
                case "amount":
                    {
                        return helper.TextBox
                            (parameter.Name, parameter.DefaultValue,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "number" }
                                }
                            );
                    }

                case "checkbox":
                    {
                        return helper.CheckBox
                            (parameter.Name,
                                DataUtility.ConvertToBoolean(gs, executionOptions, parameter.DefaultValue) ?? default,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "checkbox" }
                                }
                            );
                    }

                case "color":
                    {
                        return helper.TextBox
                            (parameter.Name, parameter.DefaultValue,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "color" }
                                }
                            );
                    }

                // As for columns, the currency symbol is appended unencoded after the number
                // input.
                case "currency":
                    {
                        var answer = helper.TextBox
                            (parameter.Name, parameter.DefaultValue,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "number" }
                                }
                            );

                        answer = answer.Concat(new MvcHtmlString(Utility.Current.CurrencySymbol));

                        return answer;
                    }

                case "custom":
                    {
                        return null;
                    }

                case "date":
                    {
                        return helper.TextBox
                            (parameter.Name, HttpHelper.ConvertToRfc3339Date(DataUtility.ConvertToDateTime(gs, executionOptions, parameter.DefaultValue)),
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "date" }
                                }
                            );
                    }

                case "datetime":
                    {
                        return helper.TextBox
                            (parameter.Name, HttpHelper.ConvertToRfc3339DateTimeLocal(DataUtility.ConvertToDateTime(gs, executionOptions, parameter.DefaultValue)),
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "datetime-local" }
                                }
                            );
                    }

                case "emailaddress":
                    {
                        return helper.TextBox
                            (parameter.Name, parameter.DefaultValue,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "email" }
                                }
                            );
                    }

                case "file":
                    {
                        return helper.TextBox
                            (parameter.Name, null,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "file" }
                                }
                            );
                    }

                case "imagefromurl":
                    {
                        return helper.TextBox
                            (parameter.Name, parameter.DefaultValue,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "url" }
                                }
                            );
                    }

                case "integer":
                    {
                        return helper.TextBox
                            (parameter.Name, parameter.DefaultValue,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "number" }
                                }
                            );
                    }

                case "percentage":
                    {
                        return helper.TextBox
                            (parameter.Name, parameter.DefaultValue,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "number" }
                                }
                            );
                    }

                // The datalist pairing works as for columns, with id "{parameter name}_list" and
                // data-ajax="false".
                case "picklist":
                    {
                        string picklistListId = StringifyFormat.FormatSafe("{0}_list", parameter.Name);

                        // Parameters carry no application or module, so those route values are the
                        // literal text "??". Only the column value, the parameter name, varies
                        // between parameters.
                        var picklistUrl =
                            urlHelper.Action("Picklist"
                            ,   "Generic", new RouteValueDictionary
                                {
                                    { "application", "??" },
                                    { "module",      "??" },
                                    { "column",      parameter.Name }
                                }
                            );

                        var answer = helper.TextBox
                            (parameter.Name, parameter.DefaultValue,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "list", picklistListId }
                                }
                            );

                        answer = answer.Concat(new MvcHtmlString(
                            StringifyFormat.FormatSafe("<datalist id=\"{0}\" data-ajax=\"false\" data-url=\"{1}\"></datalist>",
                                picklistListId, picklistUrl)));

                        return answer;
                    }

                // Like the column variant: module is the parameter name with "_code" removed and
                // the datalist is flagged data-ajax="true". The application route value is again
                // the literal "??".
                case "picklistwithtext":
                    {
                        string picklistListId = StringifyFormat.FormatSafe("{0}_list", parameter.Name);

                        var picklistUrl =
                            urlHelper.Action("Picklist"
                            ,   "Generic", new RouteValueDictionary
                                {
                                    { "application", "??" },
                                    { "module",      parameter.Name.Replace("_code", null) }
                                }
                            );

                        var answer = helper.TextBox
                            (parameter.Name, parameter.DefaultValue,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "list", picklistListId }
                                }
                            );

                        answer = answer.Concat(new MvcHtmlString(
                            StringifyFormat.FormatSafe("<datalist id=\"{0}\" data-ajax=\"true\" data-url=\"{1}\"></datalist>",
                                picklistListId, picklistUrl)));

                        return answer;
                    }

                case "plsql":
                    {
                        return helper.TextArea
                        (parameter.Name, DataBasicUtility.ConvertToString(gs, executionOptions, parameter.DefaultValue),
                            new Dictionary<string, object>
                            {
                                { "id", parameter.Name }
                            }
                        );
                    }

                case "telephone":
                    {
                        return helper.TextBox
                            (parameter.Name, parameter.DefaultValue,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "tel" }
                                }
                            );
                    }

                case "textarea":
                    {
                        return helper.TextArea
                        (parameter.Name, DataBasicUtility.ConvertToString(gs, executionOptions, parameter.DefaultValue),
                            new Dictionary<string, object>
                            {
                                { "id", parameter.Name }
                            }
                        );
                    }

                case "text":
                    {
                        return helper.TextBox
                            (parameter.Name, parameter.DefaultValue,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name }
                                }
                            );
                    }

                case "textwithbutton":
                    {
                        return helper.TextBox
                            (parameter.Name, parameter.DefaultValue,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name }
                                }
                            );
                    }

                case "time":
                    {
                        return helper.TextBox
                            (parameter.Name, HttpHelper.ConvertToRfc3339Time(DataUtility.ConvertToDateTime(gs, executionOptions, parameter.DefaultValue)),
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "time" }
                                }
                            );
                    }

                case "url":
                    {
                        return helper.TextBox
                            (parameter.Name, parameter.DefaultValue,
                                new Dictionary<string, object>
                                {
                                    { "id", parameter.Name },
                                    { "type", "url" }
                                }
                            );
                    }

                case "xmldoc":
                    {
                        return helper.TextArea
                        (parameter.Name, DataBasicUtility.ConvertToString(gs, executionOptions, parameter.DefaultValue),
                            new Dictionary<string, object>
                            {
                                { "id", parameter.Name }
                            }
                        );
                    }

                // Unknown, null or empty controls throw with message code itgenems002. The message
                // text still says "column" but names the parameter.
                default:
                    {
                        var errorResult =
                               new MvcHtmlString(StringifyFormat.FormatSafe("UNKNOWN DISPLAY CONTROL '{0}'<br/>", parameter.DisplayControl))
                                   .Concat(
                                       helper.TextBox
                                           (parameter.Name, parameter.DefaultValue,
                                               new Dictionary<string, object>
                                               {
                                                   { "id", parameter.Name }
                                               }
                                           )
                                   )
                            ;

                        throw new DraritixSystemException(gs, executionOptions, "itgenems002", StringifyFormat.FormatSafe("Cannot generate control for column '{0}' with unknown display control '{1}'.", parameter.Name, parameter.DisplayControl));
                    }
            }
        }

        /// <summary>
        /// Renders one read-only field as a list item holding a label and a span. The span has id
        /// column.Name and contains the HTML from the private GenericDisplay. Any attributes that
        /// method reports, such as itemprop, are written into the span's opening tag.
        /// </summary>
        public static MvcHtmlString GenericDisplayWithLabel
        (
            this HtmlHelper htmlHelper
        ,   UrlHelper urlHelper
        ,   GenericModuleModel model
        ,   GenericColumn column
        ,   GenericRow row
        )
        {
            var gs = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "GenericDisplayWithLabel");

            var executionOptions = default(ExecutionOptions);

            // Formatting happens in two passes. Doubled braces survive the first pass as single
            // ones: {0} and {1} are filled now, and {{0}} and {{1}} become placeholders for the
            // value and attributes in the second pass.
            const string labelformat =
                "<li><span><label for=\"{0}\">{1}</label></span><span id=\"{0}\"{{1}}>{{0}}</span></li>";

            // First pass. For Name "email" and SingularLabel "E-mail" the format becomes
            // <li><span><label for="email">E-mail</label></span><span
            // id="email"{1}>{0}</span></li>.
            string format =
                StringifyFormat.FormatSafe
                (   labelformat
                ,   column.Name
                ,   column.SingularLabel
                )
                ;

            // The private overload computes the display HTML and fills htmlAttributes. Most
            // controls leave that dictionary empty, while email, telephone and url add an itemprop
            // entry.
            string value = GenericDisplay
            (   gs
            ,   executionOptions
            ,   urlHelper
            ,   model
            ,   column
            ,   row
            ,   out Dictionary<string, string> htmlAttributes
            );

            // Each attribute is appended with a leading space, so with none the span tag stays
            // exactly <span id="...">.
            var attributesHtml = new StringBuilder();

            if (htmlAttributes != null)
            {
                foreach (KeyValuePair<string, string> attributePair in htmlAttributes)
                {
                    // Attributes whose value is null or empty are left out, so only attributes
                    // that carry a value are written.
                    if (!string.IsNullOrEmpty(attributePair.Value))
                    {
                        attributesHtml.AppendFormat
                        (   " \"{0}\"=\"{1}\""
                        ,   attributePair.Key
                        ,   attributePair.Value
                        );
                    }
                }
            }

            // Second pass: {0} receives the display HTML and {1} receives the StringBuilder's
            // text. The whole result is wrapped in MvcHtmlString because the value is already
            // HTML.
            return new MvcHtmlString
            (   StringifyFormat.FormatSafe
                (   format
                ,   value
                ,   attributesHtml
                )
            );
        }

        /// <summary>
        /// Renders only the display HTML for a column, without label or list item. The attributes
        /// from the private method are collected but not emitted, so itemprop is lost in this form.
        /// </summary>
        public static MvcHtmlString GenericDisplay
        (
            this HtmlHelper htmlHelper
        ,   UrlHelper urlHelper
        ,   GenericModuleModel model
        ,   GenericColumn column
        ,   GenericRow row
        )
        {
            var gs = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "GenericDisplay");

            var executionOptions = default(ExecutionOptions);

            // The private result is wrapped in MvcHtmlString without further encoding. Text cases
            // are already encoded there, and the others are markup or formatted numbers and dates.
            var answer = new MvcHtmlString(GenericDisplay
            (   gs
            ,   executionOptions
            ,   urlHelper
            ,   model
            ,   column
            ,   row
            ,   out Dictionary<string, string> htmlAttributes
            ));

            return answer;
        }
        
        /// <summary>
        /// Produces the read-only HTML for one column value and reports extra attributes for the
        /// enclosing element through htmlAttributes. It locates the value in the row, then formats
        /// it by DisplayControl. Null or unconvertible values yield null for most numeric and date
        /// cases, which renders as nothing.
        /// </summary>
        private static string GenericDisplay
        (
            GlobalState gs
        ,   ExecutionOptions executionOptions
        ,   UrlHelper urlHelper
        ,   GenericModuleModel model
        ,   GenericColumn column
        ,   GenericRow row
        ,   out Dictionary<string, string> htmlAttributes
        )
        {
            // The dictionary is created before any branch, so callers always receive an instance
            // even when no attribute is added.
            htmlAttributes = new Dictionary<string, string>();

            // Is the value maybe among the fetched columns but not the result set?

            object value;
            
            int columnIndex;

            // When the model lists fetched columns, the value is found by name in that
            // name-to-index map, and a column missing from it displays as null. Without the map,
            // the column's own Index is used directly and must lie inside OriginalValues.
            if (model.FetchedColumns != null)
            {
                if (model.FetchedColumns.TryGetValue(column.Name, out columnIndex))
                {
                    value = row.OriginalValues[columnIndex];
                }
                else
                {
                    value = null;
                }
            }
            else
            {
                // This path assumes OriginalValues is present. Unlike the editor, no
                // null-conditional index is used here.
                value = row.OriginalValues[column.Index];
            }

            switch (column.DisplayControl)
            {
                // Amounts are shown as decimals in the "N" format with column.Scale decimals, or 0
                // when Scale is null. With Scale 2 the value 1234.5 becomes "1,234.50" under a
                // culture that groups with commas.
                case "amount":
                {
                    var decimalValue = DataUtility.ConvertToDecimal(gs, executionOptions, value);

                    if (decimalValue != null)
                    {
                        // The format string is built at run time, for example "N2". ToString
                        // without a culture argument follows the current thread culture for
                        // separators.
                        return ((decimal)decimalValue).ToString(StringifyFormat.FormatSafe("N{0}", column.Scale ?? 0));
                    }

                    return null;
                }

                // Shown as a disabled checkbox that the user cannot change. It is checked only
                // when the value converts to true, so null and unconvertible values show
                // unchecked.
                case "checkbox":
                {
                    var booleanValue = DataUtility.ConvertToBoolean(gs, executionOptions, value);

                    if (booleanValue != null && (bool)booleanValue)
                    {
                        return "<input type=\"checkbox\" disabled checked />";
                    }

                    return "<input type=\"checkbox\" disabled />";
                }

                // Dates use a fixed day-month-year pattern. The quoted separators are written
                // literally whatever the culture.
                case "date":
                {
                    var dateTimeValue = DataUtility.ConvertToDateTime(gs, executionOptions, value);

                    if (dateTimeValue != null)
                    {
                        // The cast is safe because the null case was excluded just above. Time of
                        // day is dropped in this case.
                        return ((DateTime)dateTimeValue).ToString("dd'-'MM'-'yyyy");
                    }

                    return null;
                }

                // Same day-month-year date as the "date" case plus a 24-hour time with seconds.
                // The quoted colons stop the culture's time separator from replacing them.
                case "datetime":
                {
                    var dateTimeValue = DataUtility.ConvertToDateTime(gs, executionOptions, value);

                    if (dateTimeValue != null)
                    {
                        return ((DateTime)dateTimeValue).ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss");
                    }

                    return null;
                }

                // The itemprop="email" attribute goes on the enclosing span in the labelled form.
                // The encoded address is used both as the mailto target and as the visible text.
                case "emailaddress":
                {
                    htmlAttributes.AddSafe(gs, executionOptions, "itemprop", "email");

                    return StringifyFormat.FormatSafe("<a href=\"mailto:{0}\">{0}</a>",
                        HttpUtility.HtmlEncode(DataBasicUtility.ConvertToString(gs, executionOptions, value)));
                }

                // Shows a link to the Generic controller's File action instead of the content. The
                // file is addressed by application, module, the row's primary key and the field
                // name. The file name is taken, when possible, from a sibling column.
                case "file":
                {
                    // DisplayOptions may name another column that holds the file's name. An empty
                    // result means no such column, and fileName stays null.
                    string fileName =
                        DisplayControlOptionsHelper.GetFileNameOfFile(column.DisplayOptions);

                    string fromFileName;
                    
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        // The name is only read when the model lists fetched columns and that
                        // column is among them. Otherwise fileName is sent as null.
                        if (model.FetchedColumns != null && model.FetchedColumns.TryGetValue(fileName, out var fromFileNameColumnIndex))
                        {
                            fromFileName =
                                DataBasicUtility.ConvertToString(gs, executionOptions, row.OriginalValues[fromFileNameColumnIndex]);
                        }
                        else
                        {
                            fromFileName = null;
                        }
                    }
                    else
                    {
                        fromFileName = null;
                    }
                    
                    // Route values are added to the generated URL. A null fileName adds nothing
                    // for that key, so the File action then gets no file name.
                    string href = urlHelper.Action("File"
                    ,   "Generic", new RouteValueDictionary
                        {
                            { "application", model.Application },
                            { "module",      model.Module },
                            { "primaryKey",  row.PK },
                            { "field",       column.Name },
                            { "fileName",    fromFileName }
                        }
                        );

                    // The link text is the translation entry fenladex_open_file. The href is
                    // HTML-encoded because a URL with several query values contains & characters
                    // that must appear as &amp; inside an attribute.
                    return StringifyFormat.FormatSafe
                    (   "<a href=\"{1}\" target=\"blank\">{0}</a>"
                    ,   Producer.Data.DataContext.Current.Translations.fenladex_open_file
                    ,   HttpUtility.HtmlEncode(href)
                    );
                }
                
                // Icons are stored as raw bytes and shown inline as a base64 data URI declared as
                // PNG. For the bytes 1, 2, 3 the src ends in "AQID". A null or zero-length array
                // gives null and no image.
                case "icon":
                {
                    var icon = DataUtility.ConvertToByteArr(gs, executionOptions, value);

                    // The Length check stops an empty array from producing an img with an empty
                    // data URI.
                    if (icon != null && icon.Length > 0)
                    {
                        return StringifyFormat.FormatSafe
                        (   "<img src=\"data:image/png;base64,{0}\" />"
                        ,   Convert.ToBase64String(icon)
                        );
                    }

                    return null;
                }

                // Shows the stored URL as an image. Absolute URLs are used as they are. Relative
                // ones are resolved against the application root, so the same value works however
                // the site is hosted.
                case "imagefromurl":
                {
                    string imageUrl =
                        DataBasicUtility.ConvertToString(gs, executionOptions, value);

                    if (!string.IsNullOrEmpty(imageUrl))
                    {
                        // HttpHelper.ConstructUri parses the text allowing both absolute and
                        // relative forms. Its result is only used to tell the two apart.
                        var absoluteUri =
                            HttpHelper.ConstructUri(gs, executionOptions, imageUrl, UriKind.RelativeOrAbsolute);

                        if (absoluteUri.IsAbsoluteUri)
                        {
                            return StringifyFormat.FormatSafe("<img src=\"{0}\" />", HttpUtility.HtmlEncode(imageUrl));
                        }

                        // A relative value such as "img/logo.png" becomes "~/img/logo.png" and
                        // then, through urlHelper.Content, an application-rooted path such as
                        // "/app/img/logo.png" when the site runs under /app.
                        return
                            StringifyFormat.FormatSafe("<img src=\"{0}\" />",
                                HttpUtility.HtmlEncode(urlHelper.Content(StringifyFormat.FormatSafe("~/{0}", imageUrl))));
                    }

                    return null;
                }

                // Integers use the same "N" formatting as amounts, including column.Scale. A Scale
                // of 0 or null rounds to whole numbers with group separators.
                case "integer":
                {
                    var decimalValue = DataUtility.ConvertToDecimal(gs, executionOptions, value);

                    if (decimalValue != null)
                    {
                        return ((decimal)decimalValue).ToString(StringifyFormat.FormatSafe("N{0}", column.Scale ?? 0));
                    }

                    return null;
                }

                // Percentages are formatted like amounts and given a trailing percent sign. The
                // value is not multiplied, so 12.5 with Scale 1 shows as "12.5%".
                case "percentage":
                {
                    var decimalValue = DataUtility.ConvertToDecimal(gs, executionOptions, value);

                    if (decimalValue != null)
                    {
                        return StringifyFormat.FormatSafe("{0}%",
                            ((decimal)decimalValue).ToString(StringifyFormat.FormatSafe("N{0}", column.Scale ?? 0)));
                    }

                    return null;
                }

                // Picklist values are shown as their stored text, HTML-encoded. No lookup of a
                // display text is made here.
                case "picklist":
                {
                    return HttpUtility.HtmlEncode(DataBasicUtility.ConvertToString(gs, executionOptions, value));
                }

                case "plsql":
                {
                    return HttpUtility.HtmlEncode(DataBasicUtility.ConvertToString(gs, executionOptions, value));
                }

                // Telephone numbers become a tel: link with the encoded number as both target and
                // text, and the enclosing element is marked itemprop="telephone".
                case "telephone":
                {
                    htmlAttributes.AddSafe(gs, executionOptions, "itemprop", "telephone");

                    return StringifyFormat.FormatSafe("<a href=\"tel:{0}\">{0}</a>",
                        HttpUtility.HtmlEncode(DataBasicUtility.ConvertToString(gs, executionOptions, value)));
                }

                case "text":
                {
                    return HttpUtility.HtmlEncode(DataBasicUtility.ConvertToString(gs, executionOptions, value));
                }

                case "textarea":
                {
                    return HttpUtility.HtmlEncode(DataBasicUtility.ConvertToString(gs, executionOptions, value));
                }

                // Times show only the 24-hour clock part. The quoted colons keep the separator
                // fixed across cultures.
                case "time":
                {
                    var dateTimeValue = DataUtility.ConvertToDateTime(gs, executionOptions, value);

                    if (dateTimeValue != null)
                    {
                        return ((DateTime)dateTimeValue).ToString("HH':'mm':'ss");
                    }

                    return null;
                }

                // Turns a stored URL into a link when it parses as a URI. Malformed text and
                // script schemes are shown only as encoded text, never as an href. Relative URLs
                // are rewritten by Utility.Current.FormatRelativeUrl before being linked.
                case "url":
                {
                    string url = DataBasicUtility.ConvertToString(gs, executionOptions, value);

                    Uri absoluteUri = null;

                    // Uri.IsWellFormedUriString returns false for null or ill-formed text, which
                    // leaves absoluteUri null and leads to the plain-text branch below.
                    if (Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute))
                    {
                        absoluteUri = HttpHelper.ConstructUri(gs, executionOptions, url, UriKind.RelativeOrAbsolute);
                    }

                    // Uri.Scheme is always lowercase, so "JavaScript:" and similar spellings are
                    // caught too. These values and unparsed ones are shown as text but still get
                    // itemprop="url".
                    if (absoluteUri == null
                        || (absoluteUri.IsAbsoluteUri
                            && (absoluteUri.Scheme == "javascript" || absoluteUri.Scheme == "vbscript")))
                    {
                        htmlAttributes.AddSafe(gs, executionOptions, "itemprop", "url");

                        return HttpUtility.HtmlEncode(url);
                    }

                    string formattedUrl;

                    // Absolute URLs link to exactly the stored text, while relative ones go
                    // through FormatRelativeUrl.
                    if (absoluteUri.IsAbsoluteUri)
                    {
                        formattedUrl = url;
                    }
                    else
                    {
                        formattedUrl = Utility.Current.FormatRelativeUrl(gs, executionOptions, url);
                    }

                    htmlAttributes.AddSafe(gs, executionOptions, "itemprop", "url");

                    // The visible text is always the original stored URL. Only the href uses the
                    // formatted form, and both are HTML-encoded.
                    return StringifyFormat.FormatSafe
                        ("<a href=\"{1}\">{0}</a>"
                        ,   HttpUtility.HtmlEncode(url)
                        ,   HttpUtility.HtmlEncode(formattedUrl)
                        );
                }

                case "xmldoc":
                {
                    return HttpUtility.HtmlEncode(DataBasicUtility.ConvertToString(gs, executionOptions, value));
                }

                // Columns with no DisplayControl fall back to encoded text, and a trace line under
                // code itgenwed001 records which application, module and column was defaulted. Any
                // other unknown name throws.
                default:
                {
                    // Only null or empty counts as unset. A non-empty unknown string such as
                    // "Text" skips this block and throws below.
                    if (string.IsNullOrEmpty(column.DisplayControl))
                    {
                        DraritixTrace.WriteLine(gs, executionOptions, StringifyFormat.FormatSafe("Defaulting display control for column {0}.{1}.{2}", model.Application, model.Module, column.Name), "itgenwed001");

                        return HttpUtility.HtmlEncode(DataBasicUtility.ConvertToString(gs, executionOptions, value));
                    }
                    
                    // Message code itgenems003. Unlike the editor messages, this one does not name
                    // the column.
                    throw new DraritixSystemException(gs, executionOptions, "itgenems003", StringifyFormat.FormatSafe("Cannot generate control for unknown display control '{0}'.", column.DisplayControl));
                }
            }
        }
        
        /// <summary>
        /// Maps a display control name to a CSS class: "date" gives "displaycontrol-date", and null
        /// or empty gives "displaycontrol-unknown". The HtmlHelper is not used and only makes the
        /// method callable from views.
        /// </summary>
        public static string ToDisplayControlCssName
            (this HtmlHelper html, string displayControl)
        {
            return !string.IsNullOrEmpty(displayControl) ? $"displaycontrol-{displayControl}" : "displaycontrol-unknown";
        }

        /// <summary>
        /// Same mapping, read from a DatabaseColumn's DisplayControl.
        /// </summary>
        public static string ToDisplayControlCssName(this HtmlHelper html, DatabaseColumn field)
        {
            // A null field fails the trace assertion, which reports through the trace listeners.
            // The method then carries on and returns null instead of a class name.
            Trace.Assert(field != null, "Field cannot be null!");
            if (field == null)
            {
                return null;
            }

            return !string.IsNullOrEmpty(field.DisplayControl) ? $"displaycontrol-{field.DisplayControl}" : "displaycontrol-unknown";
        }

        /// <summary>
        /// Helper-free form of the DatabaseColumn mapping, with the same assertion and null result
        /// for a null field.
        /// </summary>
        public static string ToDisplayControlCssName(this DatabaseColumn field)
        {
            Trace.Assert(field != null, "Field cannot be null!");
            if (field == null)
            {
                return null;
            }

            return !string.IsNullOrEmpty(field.DisplayControl) ? $"displaycontrol-{field.DisplayControl}" : "displaycontrol-unknown";
        }

        /// <summary>
        /// Gives the value for the HTML spellcheck attribute, which takes the strings "true" or
        /// "false" rather than a boolean. A null column fails the assertion and yields null.
        /// </summary>
        public static string ToCheckSpelling
            (this HtmlHelper html, GenericColumn column)
        {
            Trace.Assert(column != null, "Column cannot be null!");
            if (column == null)
            {
                return null;
            }

            return column.CheckSpelling ? "true" : "false";
        }
        
        /// <summary>
        /// Joins HTML fragments into one MvcHtmlString without encoding any of them. first must not
        /// be null because it is read directly.
        /// </summary>
        public static MvcHtmlString Concat(this MvcHtmlString first, params MvcHtmlString[] items)
        {
            StringBuilder html = new StringBuilder();
            // The first fragment always leads, so an input followed by a currency symbol or
            // datalist keeps that order.
            html.Append(first.ToHtmlString());

            foreach (MvcHtmlString item in items)
            {
                // Null items are skipped. Passing null along with other fragments leaves the
                // output unchanged, with no text such as "null" added.
                if (item != null)
                {
                    html.Append(item.ToHtmlString());
                }
            }

            // MvcHtmlString.Create marks the joined text as already-encoded HTML, so Razor writes
            // it as is.
            return MvcHtmlString.Create(html.ToString());
        }

        /// <summary>
        /// Converts an exception into an HTTP 500 result for Ajax callers. The error fields are
        /// serialized as a ServiceResponse JSON string and shortened step by step until it fits 512
        /// characters. The JSON is sent as the status description of the result, not as a response
        /// body.
        /// </summary>
        public static ActionResult JsonError
            (   this Controller controller
            ,   GlobalState owner
            ,   ExecutionOptions executionOptions
            ,   Exception ex
            )
        {
            // Message text, codes and keys come from Utility.Current's error model for the
            // exception. Error is always true, and LoggingLevel is copied and never shortened.
            var errorModel = Utility.Current.GetErrorModelFromException(owner, executionOptions, ex);

            var failureAjaxModel = new ServiceResponse
            {
                Error = true,
                Message = errorModel.MessageText,
                MessageCode = errorModel.MessageCode,
                KindRequest = errorModel.KindRequest,
                NaturalKey = errorModel.NaturalKey,
                PartitionCode = errorModel.PartitionCode,
                LoggingLevel = errorModel.LoggingLevel
            };

            var failureAjaxModelJson = JsonConvert.SerializeObject(failureAjaxModel);

            // Limit in characters of serialized JSON, checked after each shortening step.
            const int jsonMaximum = 512;

            // Phase 1 runs only for oversized JSON. It logs the full JSON under itgenwed002, then
            // caps each text field to its own length.
            if (failureAjaxModelJson.Length > jsonMaximum)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Truncate JSON error phase 1 since exceeds {jsonMaximum:N0} characters: {failureAjaxModelJson}", "itgenwed002");

                // Caps in characters: Message and KindRequest 128, MessageCode 15, NaturalKey and
                // PartitionCode 30. Each cut starts from the error model's original value, not
                // from an earlier result.
                failureAjaxModel.Message = errorModel.MessageText.CutOutWithEllipsis(128);
                failureAjaxModel.MessageCode = errorModel.MessageCode.CutOutWithEllipsis(15);
                failureAjaxModel.KindRequest = errorModel.KindRequest.CutOutWithEllipsis(128);
                failureAjaxModel.NaturalKey = errorModel.NaturalKey.CutOutWithEllipsis(30);
                failureAjaxModel.PartitionCode = errorModel.PartitionCode.CutOutWithEllipsis(30);

                failureAjaxModelJson = JsonConvert.SerializeObject(failureAjaxModel);

                // Phase 2 logs under itgenwed003 and drops KindRequest and NaturalKey altogether.
                // Null values still appear in the JSON as null under Json.NET's default settings.
                if (failureAjaxModelJson.Length > jsonMaximum)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Truncate JSON error phase 2since exceeds {jsonMaximum:N0} characters: {failureAjaxModelJson}", "itgenwed003");

                    // These two fields go first, so message, codes and partition survive as long
                    // as possible.
                    failureAjaxModel.KindRequest = null;
                    failureAjaxModel.NaturalKey = null;

                    failureAjaxModelJson = JsonConvert.SerializeObject(failureAjaxModel);

                    // Phase 3 logs under itgenwed004 and re-cuts the Message from its original
                    // text to 64 characters. No further check follows, so this JSON is returned
                    // whatever its length.
                    if (failureAjaxModelJson.Length > jsonMaximum)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Truncate JSON error phase 3since exceeds {jsonMaximum:N0} characters: {failureAjaxModelJson}", "itgenwed004");

                        // Only the message is cut again here. The other fields keep their phase 1
                        // or phase 2 state.
                        failureAjaxModel.Message = errorModel.MessageText.CutOutWithEllipsis(64);

                        failureAjaxModelJson = JsonConvert.SerializeObject(failureAjaxModel);
                    }
                }
            }

            // The result carries status 500 and the final JSON as its status description.
            return new HttpStatusCodeResult(HttpStatusCode.InternalServerError, failureAjaxModelJson);
        }

        /// <summary>
        /// Looks up the translation of text through Helpers.Translations cast to ITranslator,
        /// passing a per-call GlobalState and default ExecutionOptions.
        /// </summary>
        public static string Translate
            (this HtmlHelper helper, string text)
        {
            var gs = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "Translate");

            var executionOptions = default(ExecutionOptions);

            // Null or empty text is returned as it is with no lookup, so Translate(null) gives
            // null and Translate("") gives "".
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // The explicit cast means Helpers.Translations must implement ITranslator, or an
            // InvalidCastException is thrown at this point.
            return ((ITranslator)Helpers.Translations).GetTranslation(gs, executionOptions, text);
        }
        
        /// <summary>
        /// The pattern matches a local part of letters, digits and ._%+-, an @, a domain of
        /// letters, digits, dots and hyphens, a dot, and a final part of two to four letters. It
        /// has no anchors, so it also matches an address inside longer text.
        /// </summary>
        private static Regex emailChecker = new Regex(@"[A-Za-z0-9._%+-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,4}");
    }
}

/*
 * Renders HTML for Razor views that derive from this base page. Four link helpers put an image,
 * optionally followed by a text span, inside a normal or Ajax action link. The two GenericEditor
 * overloads turn a DisplayControl keyword into an HTML5 form control. One takes a column plus row
 * value, the other a report parameter plus its default value. Read-only output flows from
 * GenericDisplayWithLabel or the public GenericDisplay into the private GenericDisplay. That
 * method reads the cell through GetColumnValue and returns markup plus extra attributes for the
 * wrapping element. Most methods build a GlobalState from the session id for value conversion,
 * tracing and errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Ajax;
using System.Web.Routing;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.Web.Models;

namespace Draritix.Producer.Web
{
    /// <summary>
    /// Base class for a generic page.
    /// </summary>
    /// <typeparam name="T">Type of view page label.</typeparam>
    public abstract class GenericWebViewPage<T> : WebViewPage<T>
    {
        /// <summary>
        /// Image replacing a link action.
        /// </summary>
        public MvcHtmlString ActionImageLink(
            string imageUrl,
            string altText,
            string actionName,
            string controller,
            RouteValueDictionary routeValues
            )
        {
            // The img tag is built separately because ActionLink HTML-encodes its link text, so
            // img markup passed as link text would show up as literal text.
            var img = new TagBuilder("img");
            img.MergeAttribute("src", imageUrl);
            img.MergeAttribute("alt", altText);

            // ActionLink is given a plain placeholder as its text. The placeholder comes through
            // encoding unchanged, so it can be found again in the rendered anchor. The empty
            // dictionary fills the html-attributes parameter, so no extra attributes are added to
            // the anchor.
            var link = Html.ActionLink("[replaceme]", actionName, controller, routeValues, new Dictionary<string, object>());

            // Swaps the placeholder in the finished anchor markup for the self-closing img tag. It
            // then wraps the result in MvcHtmlString so Razor writes it without encoding it again.
            return new MvcHtmlString(link.ToHtmlString().Replace("[replaceme]", img.ToString(TagRenderMode.SelfClosing)));
        }

        /// <summary>
        /// Image replacing an asynchronous (Ajax) link action.
        /// </summary>
        public MvcHtmlString ActionImageLink(
            string imageUrl,
            string altText,
            string actionName,
            string controller,
            RouteValueDictionary routeValues,
            AjaxOptions ajaxOptions
            )
        {
            // Same placeholder technique as the non-Ajax overload, but the anchor comes from the
            // Ajax helper, so it carries the data attributes generated from ajaxOptions.
            var img = new TagBuilder("img");
            img.MergeAttribute("src", imageUrl);
            img.MergeAttribute("alt", altText);

            // The AjaxOptions are passed straight through; only the link text is later replaced.
            var link = Ajax.ActionLink("[replaceme]", actionName, controller, routeValues, ajaxOptions);

            // The placeholder is replaced after rendering, so the Ajax attributes on the anchor
            // are kept and only its content changes to the image.
            return new MvcHtmlString(link.ToHtmlString().Replace("[replaceme]", img.ToString(TagRenderMode.SelfClosing)));
        }

        /// <summary>
        /// Text and image replacing a link action.
        /// </summary>
        public MvcHtmlString ActionImageLinkWithText(
            string imageUrl,
            string text,
            string actionName,
            string controller,
            RouteValueDictionary routeValues
            )
        {
            // SetInnerText HTML-encodes the caption, so markup in the text shows up as characters
            // inside the span rather than being parsed.
            var tag = new TagBuilder("span");
            tag.SetInnerText(text);

            var img = new TagBuilder("img");
            img.MergeAttribute("src", imageUrl);
            img.MergeAttribute("alt", text);

            // Placeholder text that survives ActionLink's encoding, replaced below by image plus
            // caption.
            var link = Html.ActionLink("[replaceme]", actionName, controller, routeValues, new Dictionary<string, object>());

            // The anchor content becomes the img tag followed by the span. For example, text
            // "Edit" yields an image with alt "Edit" followed by a span containing Edit.
            return new MvcHtmlString(link.ToHtmlString().Replace("[replaceme]", img.ToString(TagRenderMode.SelfClosing) + tag.ToString(TagRenderMode.Normal)));

        }

        /// <summary>
        /// Text and image replacing an asynchronous (Ajax) link action.
        /// </summary>
        public MvcHtmlString ActionImageLinkWithText(
            string imageUrl,
            string text,
            string actionName,
            string controller,
            RouteValueDictionary routeValues,
            AjaxOptions ajaxOptions)
        {
            // Caption span for the Ajax variant; the same text also serves as the image's alt
            // attribute.
            var tag = new TagBuilder("span");
            tag.SetInnerText(text);

            var img = new TagBuilder("img");
            img.MergeAttribute("src", imageUrl);
            img.MergeAttribute("alt", text);

            // Rendered through the Ajax helper so the link carries the unobtrusive Ajax attributes
            // from ajaxOptions.
            var link = Ajax.ActionLink("[replaceme]", actionName, controller, routeValues, ajaxOptions);

            // The image and caption take the place of the placeholder inside the Ajax anchor.
            return new MvcHtmlString(link.ToHtmlString().Replace("[replaceme]", img.ToString(TagRenderMode.SelfClosing) + tag.ToString(TagRenderMode.Normal)));
        }

        private static Regex emailRegex = new Regex(@"[A-Za-z0-9._%+-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,4}");

        /// <summary>
        /// Generates an editor for some data type.
        /// </summary>
        /// <param name="column">Column metadata</param>
        /// <param name="row">The row to show this field from.</param>
        /// <returns>HTML for some data type.</returns>
        public MvcHtmlString GenericEditor(
            string application,
            string module,
            GenericColumn column, 
            GenericRow row)
        {
            // The GlobalState is tied to the current session and labelled with this method's name.
            // It is passed to every value converter and to the exception thrown for unknown
            // controls.
            GlobalState gs = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "GenericEditor");
            // No execution options are used here; null is passed wherever the converters and the
            // exception ask for them.
            ExecutionOptions eo = null;

            // The DisplayControl keyword alone selects the markup. Every branch sets both name and
            // id to column.Name, so the posted field binds by name and labels can target it by id.
            string t = column.DisplayControl;

            switch (t)
            {
                // Numeric keywords share a number input that is pre-filled with the raw cell value
                // taken from the column's template index.
                case "amount":
                case "integer":           
                    return
                        Html.TextBox(
                            column.Name,
                            row.OriginalValues[column.Index],
                            new Dictionary<string, object>() {
                                {"id", column.Name},
                                {"type", "number"}
                            }
                            );

                // The cell is converted to a nullable boolean; a null or unconvertible value
                // renders as an unchecked box because of the ?? false.
                case "checkbox":
                    return
                        Html.CheckBox(
                            column.Name,
                            Draritix.Data.DataUtility.ConvertToBoolean(gs, eo, row.OriginalValues[column.Index]) ?? false,
                            new Dictionary<string, object>() {
                                {"id", column.Name},
                                {"type", "checkbox"}
                            }
                            );

                // A color picker input that shows the stored value as its initial colour.
                case "color":
                    return
                        Html.TextBox(
                            column.Name,
                            row.OriginalValues[column.Index],
                            new Dictionary<string, object>() {
                                {"id", column.Name},
                                {"type", "color"}
                            }
                            );

                // Number input followed by the current currency symbol as plain markup after the
                // box, so the symbol is not part of the posted value.
                case "currency":
                    return Html.TextBox(
                            column.Name,
                            row.OriginalValues[column.Index],
                            new Dictionary<string, object>()
                            {
                                { "id", column.Name },
                                { "type", "number" }
                            }
                        ).Concat(
                            new MvcHtmlString(Utility.Current.CurrencySymbol)
                        );

                // Returning null writes nothing in Razor; for this keyword the view is left to
                // render its own control.
                case "custom":
                    return null;

                // Date inputs only accept an RFC 3339 full-date, so the cell is converted to
                // DateTime and reformatted before it becomes the value.
                case "date":
                    return Html.TextBox(
                            column.Name,
                            Draritix.Basics.HttpHelper.ConvertToRfc3339Date(
                                 Draritix.Data.DataUtility.ConvertToDateTime(gs, eo, row.OriginalValues[column.Index])
                            ),
                            new Dictionary<string, object>()
                            {
                                { "id", column.Name },
                                { "type", "date" }
                            }
                        );

                // datetime-local inputs need the RFC 3339 local date-time form, so the value is
                // reformatted the same way as for dates.
                case "datetime":
                    return Html.TextBox(
                        column.Name,
                        Draritix.Basics.HttpHelper.ConvertToRfc3339DateTimeLocal(
                             Draritix.Data.DataUtility.ConvertToDateTime(gs, eo, row.OriginalValues[column.Index])
                        ),
                        new Dictionary<string, object>()
                        {
                            { "id", column.Name },
                            { "type", "datetime-local" }
                        }
                    );
 
                // The email input type lets the browser check the address format before posting.
                case "emailaddress":
                    return Html.TextBox(
                            column.Name,
                            row.OriginalValues[column.Index],
                            new Dictionary<string, object>()
                            {
                                { "id", column.Name },
                                { "type", "email" }
                            }
                        );

                // The value is null because a browser does not let a page pre-set a file input, so
                // any stored file is not shown here.
                case "file":
                    return Html.TextBox(
                            column.Name,
                            null,
                            new Dictionary<string, object>()
                           {
                                { "id", column.Name },
                                { "type", "file" }
                           }
                        );

                // An image stored by URL is edited as a url input holding the address, not as an
                // upload.
                case "imagefromurl":
                    return Html.TextBox(
                            column.Name,
                            row.OriginalValues[column.Index],
                            new Dictionary<string, object>()
                           {
                                { "id", column.Name },
                                { "type", "url" }
                           }
                        );

                // Percentages are edited as a plain number; no percent sign is added in the
                // editor, unlike the display path.
                case "percentage":
                    return Html.TextBox(
                            column.Name,
                            row.OriginalValues[column.Index],
                            new Dictionary<string, object>()
                            {
                                { "id", column.Name },
                                { "type", "number" }
                            }
                        );

                // The datalist id is derived from the column name. For example, column "status"
                // gets the list "status_list", which the input references through its list
                // attribute.
                case "picklist":
                    string picklistId = $"{column.Name}_list";
                    // The datalist's data-url points at the Generic controller's Picklist action,
                    // scoped by application, module and column name. data-ajax is false for this
                    // keyword.
                    string picklistUrl = Url.Action("Picklist", "Generic", new RouteValueDictionary() { { "application", application }, { "module", module }, { "column", column.Name } });
                
                    return
                        Html.TextBox(
                            column.Name,
                            row.OriginalValues[column.Index],
                            new Dictionary<string, object>()
                            {
                                { "id", column.Name },
                                { "list", picklistId }
                            }
                        ).Concat(
                            new MvcHtmlString(
                                $@"<datalist id=""{picklistId}"" data-ajax=""false"" data-url=""{picklistUrl}""></datalist>"
                            )
                        );

                // Same datalist wiring as picklist, but the options URL names a module rather than
                // a column, and data-ajax is true.
                case "picklistwithtext":
                    string picklistIdPwT = $"{column.Name}_list";
                    // The module is taken from the column name with "_code" removed. For example,
                    // "country_code" becomes module "country". Replace removes every occurrence of
                    // "_code", not only a trailing one.
                    string picklistUrlPwT = Url.Action("Picklist", "Generic", new RouteValueDictionary() { { "application", application }, { "module", column.Name.Replace("_code", "") } });

                    return
                        Html.TextBox(
                            column.Name,
                            row.OriginalValues[column.Index],
                            new Dictionary<string, object>()
                            {
                                { "id", column.Name },
                                { "list", picklistIdPwT }
                            }
                        ).Concat(
                            new MvcHtmlString(
                                $@"<datalist id=""{picklistIdPwT}"" data-ajax=""true"" data-url=""{picklistUrlPwT}""></datalist>"
                            )
                        );


                // Code and long text go into a textarea, whose content is the cell converted to a
                // string rather than the raw object.
                case "plsql":
                    return
                        Html.TextArea(
                            column.Name,
                            Draritix.Basics.DataBasicUtility.ConvertToString(gs, eo, row.OriginalValues[column.Index]),
                            new Dictionary<string, object>()
                            {
                                { "id", column.Name }
                            }
                        );

                case "telephone":
                    return Html.TextBox(
                            column.Name,
                            row.OriginalValues[column.Index],
                            new Dictionary<string, object>()
                            {
                                { "id", column.Name },
                                { "type", "tel" }
                            }
                        );

                // The spellcheck attribute value comes from Html.ToCheckSpelling for this column,
                // so spell checking can differ per column.
                case "textarea":
                    return Html.TextArea(
                            column.Name,
                            Draritix.Basics.DataBasicUtility.ConvertToString(gs, eo, row.OriginalValues[column.Index]),
                            new Dictionary<string, object>()
                            {
                                { "id", column.Name },
                                { "spellcheck", Html.ToCheckSpelling(column) }
                            }
                        );

                // A single-line text box with the same per-column spellcheck setting as textarea.
                case "text":
                    return Html.TextBox(
                            column.Name,
                            row.OriginalValues[column.Index],
                            new Dictionary<string, object>()
                            {
                                { "id", column.Name },
                                { "spellcheck", Html.ToCheckSpelling(column) }
                            }
                        );

                // Renders just a text box with no extra type; nothing here adds the button.
                case "textwithbutton":
                    return Html.TextBox(
                            column.Name,
                            row.OriginalValues[column.Index],
                            new Dictionary<string, object>()
                            {
                                { "id", column.Name }
                           }
                        );

                // Time inputs need an RFC 3339 partial-time, so the cell goes through DateTime
                // conversion and time formatting first.
                case "time":
                    return Html.TextBox(
                            column.Name,
                            Draritix.Basics.HttpHelper.ConvertToRfc3339Time(
                                Draritix.Data.DataUtility.ConvertToDateTime(gs, eo, row.OriginalValues[column.Index])
                           ),
                            new Dictionary<string, object>()
                           {
                               { "id", column.Name },
                                { "type", "time" }
                           }
                        );

                // The url input type makes the browser check the entry as a URL on submit.
                case "url":
                    return Html.TextBox(
                            column.Name,
                            row.OriginalValues[column.Index],
                            new Dictionary<string, object>()
                           {
                                { "id", column.Name },
                                { "type", "url" }
                            }
                        );

                // XML content is shown as its string form inside a plain textarea.
                case "xmldoc":
                    return
                        Html.TextArea(
                            column.Name,
                            Draritix.Basics.DataBasicUtility.ConvertToString(gs, eo, row.OriginalValues[column.Index]),
                            new Dictionary<string, object>()
                            {
                                { "id", column.Name }
                            }
                        );

                // Any keyword not listed above, including an empty one, throws with code
                // itgengwe001 and names the column and the keyword.
                default:
                    throw new DraritixSystemException(
                        gs,
                        eo,
                        "itgengwe001",
                        StringifyFormat.FormatSafe(
                            "Cannot generate control for column '{0}' with unknown display control '{1}'.",
                            column.Name,
                            column.DisplayControl
                            )
                    );
            }
        }

        /// <summary>
        /// Generates an editor for some data type.
        /// </summary>
        /// <returns>HTML for some data type.</returns>
        public MvcHtmlString GenericEditor(
            ReportParameter parameter)
        {
            // Same control mapping as the column overload, but it works on a report parameter and
            // its DefaultValue instead of a row cell.
            GlobalState gs = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "GenericEditor");
            ExecutionOptions eo = null;

            // Name and id come from parameter.Name, so the control posts under the parameter's
            // name.
            string t = parameter.DisplayControl;

            switch (t)
            {
                case "amount":
                case "integer":
                    return
                        Html.TextBox(
                            parameter.Name,
                            parameter.DefaultValue,
                            new Dictionary<string, object>() {
                                {"id", parameter.Name},
                                {"type", "number"}
                            }
                            );

                // A default that is missing or cannot be read as a boolean leaves the box
                // unchecked.
                case "checkbox":
                    return
                        Html.CheckBox(
                            parameter.Name,
                            Draritix.Data.DataUtility.ConvertToBoolean(gs, eo, parameter.DefaultValue) ?? false,
                            new Dictionary<string, object>() {
                                {"id", parameter.Name},
                                {"type", "checkbox"}
                            }
                            );

                case "color":
                    return
                        Html.TextBox(
                            parameter.Name,
                            parameter.DefaultValue,
                            new Dictionary<string, object>() {
                                {"id", parameter.Name},
                                {"type", "color"}
                            }
                            );

                // Number input with the currency symbol appended outside the input element.
                case "currency":
                    return Html.TextBox(
                            parameter.Name,
                            parameter.DefaultValue,
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name },
                                { "type", "number" }
                            }
                        ).Concat(
                            new MvcHtmlString(Utility.Current.CurrencySymbol)
                        );

                // Null writes no markup, so the view must supply the control for this keyword
                // itself.
                case "custom":
                    return null;

                // The default value is reformatted as an RFC 3339 date so the date input accepts
                // it.
                case "date":
                    return Html.TextBox(
                            parameter.Name,
                            Draritix.Basics.HttpHelper.ConvertToRfc3339Date(
                                 Draritix.Data.DataUtility.ConvertToDateTime(gs, eo, parameter.DefaultValue)
                            ),
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name },
                                { "type", "date" }
                            }
                        );

                case "datetime":
                    return Html.TextBox(
                        parameter.Name,
                        Draritix.Basics.HttpHelper.ConvertToRfc3339DateTimeLocal(
                             Draritix.Data.DataUtility.ConvertToDateTime(gs, eo, parameter.DefaultValue)
                        ),
                        new Dictionary<string, object>()
                        {
                            { "id", parameter.Name },
                            { "type", "datetime-local" }
                        }
                    );

                case "emailaddress":
                    return Html.TextBox(
                            parameter.Name,
                            parameter.DefaultValue,
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name },
                                { "type", "email" }
                            }
                        );

                // File inputs cannot be pre-filled, so no default is passed.
                case "file":
                    return Html.TextBox(
                            parameter.Name,
                            null,
                            new Dictionary<string, object>()
                           {
                                { "id", parameter.Name },
                                { "type", "file" }
                           }
                        );

                case "imagefromurl":
                    return Html.TextBox(
                            parameter.Name,
                            parameter.DefaultValue,
                            new Dictionary<string, object>()
                           {
                                { "id", parameter.Name },
                                { "type", "url" }
                           }
                        );

                case "percentage":
                    return Html.TextBox(
                            parameter.Name,
                            parameter.DefaultValue,
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name },
                                { "type", "number" }
                            }
                        );

                // Datalist id follows the same "<name>_list" scheme as for columns, so the input's
                // list attribute matches it.
                case "picklist":
                    string picklistId = $"{parameter.Name}_list";
                    string picklistUrl = Url.Action("Picklist", "Generic", new RouteValueDictionary() { { "application", "??" }, { "module", "??" }, { "column", parameter.Name } });

                    return
                        Html.TextBox(
                            parameter.Name,
                            parameter.DefaultValue,
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name },
                                { "list", picklistId }
                            }
                        ).Concat(
                            new MvcHtmlString(
                                $@"<datalist id=""{picklistId}"" data-ajax=""false"" data-url=""{picklistUrl}""></datalist>"
                            )
                        );

                // Like picklist, but the options URL names a module instead of a column, and
                // data-ajax is true.
                case "picklistwithtext":
                    string picklistIdPwT = $"{parameter.Name}_list";
                    // The module is the parameter name with every "_code" removed.
                    string picklistUrlPwT = Url.Action("Picklist", "Generic", new RouteValueDictionary() { { "application", "??" }, { "module", parameter.Name.Replace("_code", "") } });

                    return
                        Html.TextBox(
                            parameter.Name,
                            parameter.DefaultValue,
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name },
                                { "list", picklistIdPwT }
                            }
                        ).Concat(
                            new MvcHtmlString(
                                $@"<datalist id=""{picklistIdPwT}"" data-ajax=""true"" data-url=""{picklistUrlPwT}""></datalist>"
                            )
                        );


                case "plsql":
                    return
                        Html.TextArea(
                            parameter.Name,
                            Draritix.Basics.DataBasicUtility.ConvertToString(gs, eo, parameter.DefaultValue),
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name }
                            }
                        );

                case "telephone":
                    return Html.TextBox(
                            parameter.Name,
                            parameter.DefaultValue,
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name },
                                { "type", "tel" }
                            }
                        );

                // Unlike the column overload, the textarea and text branches here set no
                // spellcheck attribute.
                case "textarea":
                    return Html.TextArea(
                            parameter.Name,
                            Draritix.Basics.DataBasicUtility.ConvertToString(gs, eo, parameter.DefaultValue),
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name }
                            }
                        );

                // Plain text box holding the default value.
                case "text":
                    return Html.TextBox(
                            parameter.Name,
                            parameter.DefaultValue,
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name }
                            }
                        );

                case "textwithbutton":
                    return Html.TextBox(
                            parameter.Name,
                            parameter.DefaultValue,
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name }
                            }
                        );

                case "time":
                    return Html.TextBox(
                            parameter.Name,
                            Draritix.Basics.HttpHelper.ConvertToRfc3339Time(
                                Draritix.Data.DataUtility.ConvertToDateTime(gs, eo, parameter.DefaultValue)
                            ),
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name },
                                { "type", "time" }
                            }
                        );

                case "url":
                    return Html.TextBox(
                            parameter.Name,
                            parameter.DefaultValue,
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name },
                                { "type", "url" }
                            }
                        );

                case "xmldoc":
                    return
                        Html.TextArea(
                            parameter.Name,
                            Draritix.Basics.DataBasicUtility.ConvertToString(gs, eo, parameter.DefaultValue),
                            new Dictionary<string, object>()
                            {
                                { "id", parameter.Name }
                            }
                        );

                // Unknown or empty keywords throw with code itgengwe002; the message says "column"
                // but carries the parameter's name.
                default:
                    throw new DraritixSystemException(
                        gs,
                        eo,
                        "itgengwe002",
                        StringifyFormat.FormatSafe(
                            "Cannot generate control for column '{0}' with unknown display control '{1}'.",
                            parameter.Name,
                            parameter.DisplayControl
                            )
                    );
            }
        }

        /// <summary>
        /// Reads a row's cell, preferring the result's own column layout over the template
        /// metadata. For example, with FetchedColumns {"name":0,"email":3}, column "email" reads
        /// OriginalValues[3] whatever its template index is.
        /// </summary>
        private static object GetColumnValue(GenericModuleModel model, GenericColumn column, GenericRow row)
        {
            object columnValue;

            // When the query reported which columns it fetched, the ordinal comes from that map by
            // column name.
            if (model.FetchedColumns != null)
            {
                int ordinal;

                // A column missing from the fetched set, or a row without values, yields null
                // instead of an index error.
                if (model.FetchedColumns.TryGetValue(column.Name, out ordinal)
                    && row.OriginalValues != null)
                {
                  columnValue = row.OriginalValues[ordinal];
                }
                else
                {
                  columnValue = null;
                }
            }
            else if (row.OriginalValues != null)
            {
                // Use column from template metadata.
                columnValue = row.OriginalValues[column.Index];
            }
            else
            {
                // No values on the row and no fetched map: nothing to read.
                columnValue = null;
            }

            return columnValue;
        }

        /// <summary>
        /// Produces the default value of a type for the "is empty" test. For example, int gives 0,
        /// bool gives false and DateTime gives DateTime.MinValue. Reference types give null.
        /// </summary>
        private static object GetEmptyColumnValue(Type ct)
        {
            // Activator.CreateInstance on a value type returns its zero-initialised default.
            return
                (ct.IsValueType)
                    ? Activator.CreateInstance(ct)
                    : null;
        }

        /// <summary>
        /// Display a field of a generic item.
        /// </summary>
        /// <param name="model">Model containing the column definition and the column itself as object.</param>
        /// <param name="column">Column metadata</param>
        /// <param name="row">The row to show this field from.</param>
        /// <param name="skipWhenEmpty">When <c>true</c>, the field is only shown when a field is set.</param>
        /// <returns>An HTML line with the text and the value.</returns>
        public MvcHtmlString GenericDisplayWithLabel(
            GenericModuleModel model,
            GenericColumn column, 
            GenericRow row,
            bool skipWhenEmpty = false)
        {
            // The GlobalState is used only by the exception handler below; the formatting work
            // happens in GenericDisplay.
            GlobalState gs = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "GenericDisplayWithLabel");
            ExecutionOptions eo = null;

            try
            {
              Dictionary<string, string> attributions;

              // With skipWhenEmpty, a null cell or one equal to its type's default renders
              // nothing. This means 0, false and DateTime.MinValue are hidden, while an empty
              // string is not equal to null and is still shown.
              if (skipWhenEmpty)
              {
                object o = GetColumnValue(model, column, row);

                // o.GetType() is only reached when o is non-null, thanks to the short-circuit.
                if ((o == null)
                    ||
                    o.Equals(GetEmptyColumnValue(o.GetType()))
                    )
                {
                  return null;
                }
              }

              // GenericDisplay returns already encoded or generated markup, and may fill
              // attributions with microdata such as itemprop.
              string text = this.GenericDisplay(model, column, row, out attributions);

              StringBuilder sb = new StringBuilder();

              // attributions is null when GenericDisplay failed internally, so this check is
              // needed before looping.
              if (attributions != null)
              {
                foreach (KeyValuePair<string, string> kvp in attributions)
                {
                  // Entries with empty values are dropped. Each kept entry becomes a leading-space
                  // attribute, for example ' itemprop="email"'.
                  if (!string.IsNullOrEmpty(kvp.Value))
                  {
                    sb.AppendFormat(" {0}=\"{1}\"", kvp.Key, kvp.Value);
                  }
                }
              }

              // Placeholders: {0} is the CSS class for the display control, {1} is the column name
              // used as the label's for and the span's id, {2} is the label, {3} is the value
              // markup and {4} is the extra attributes. The label and value share one list item.
              return new MvcHtmlString(
                StringifyFormat.FormatSafe(
                  "<li><span><label for=\"{1}\">{2}</label></span><span class=\"{0}\" id=\"{1}\"{4}>{3}</span></li>",
                  Html.ToDisplayControlCssName(column.DisplayControl),
                  column.Name,
                  column.SingularLabel,
                  text,
                  sb.ToString())
              );
            }
            catch (Exception e)
            {
              // Any failure is passed to the application's unexpected-exception handler; if that
              // returns, execution falls through to the error text below.
              Utility.Current.HandleUnexpectedException(
                gs,
                eo,
                null,
                e);
            }

            // Fallback markup used after an exception, naming only the column.
            return new MvcHtmlString(StringifyFormat.FormatSafe("Error on field '{0}'.", column.Name));
        }

        /// <summary>
        /// Display a field of a generic item.
        /// </summary>
        /// <param name="model">Model containing the column definition and the column itself as object.</param>
        /// <param name="column">Column metadata</param>
        /// <param name="row">The row to show this field from.</param>
        /// <returns>The display value for the row.</returns>
        public MvcHtmlString GenericDisplay(
            GenericModuleModel model,
            GenericColumn column, 
            GenericRow row)
        {
            // The attribute map is not needed here and is discarded.
            Dictionary<string, string> dummy;

            return new MvcHtmlString(this.GenericDisplay(model, column, row, out dummy));
        }

        /// <summary>
        /// Core of the read-only display. It picks a format from DisplayControl and returns a
        /// string that Razor will write without encoding. Values that could contain user text are
        /// HTML-encoded in their branches, while checkbox, icon and link branches build markup. On
        /// success, attributions holds extra attributes for the wrapping element. On any exception
        /// it returns null and sets attributions to null.
        /// </summary>
        private string GenericDisplay(
            GenericModuleModel model,
            GenericColumn column, 
            GenericRow row,
            out Dictionary<string, string> attributions)
        {
            GlobalState gs = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "GenericDisplayValue");
            ExecutionOptions eo = null;

            try
            {
                // Assigned first so every path inside the try leaves the out parameter set before
                // returning.
                attributions = new Dictionary<string, string>();

                // The cell is read through GetColumnValue, so a column missing from the fetched
                // set arrives as null and most branches return null for it.
                object value = GetColumnValue(model, column, row);
 
                string t = column.DisplayControl;

                switch (t)
                {
                    // N{scale} formats with group separators and Scale decimals, using the current
                    // culture. For example, 1234.5 with Scale 2 gives "1,234.50" under en-US; a
                    // null Scale means no decimals.
                    case "amount":
                        return
                            Draritix.Data.DataUtility.ConvertToDecimal(gs, eo, value).HasValue
                                ? Draritix.Data.DataUtility.ConvertToDecimal(gs, eo, value)
                                      .Value.ToString(
                                          Draritix.Basics.StringifyFormat.FormatSafe("N{0}",
                                                                                      column.Scale ?? 0))
                                : null;

                    // A disabled checkbox shows the state read-only; only an explicit true is
                    // checked, so null and unconvertible values appear unchecked.
                    case "checkbox":
                        return Draritix.Data.DataUtility.ConvertToBoolean(gs, eo, value) == true
                                 ? "<input type=\"checkbox\" disabled checked />"
                                 : "<input type=\"checkbox\" disabled />";

                    // The separators are quoted literals, so a dash is always used whatever the
                    // culture's date separator is.
                    case "date":
                        return Draritix.Data.DataUtility.ConvertToDateTime(gs, eo, value).HasValue
                                 ? Draritix.Data.DataUtility.ConvertToDateTime(gs, eo, value).Value.ToString(
                                     "dd'-'MM'-'yyyy")
                                 : null;

                    // The date is shown as day-month-year, then a 24-hour time with seconds.
                    case "datetime":
                        return Draritix.Data.DataUtility.ConvertToDateTime(gs, eo, value).HasValue
                                 ? Draritix.Data.DataUtility.ConvertToDateTime(gs, eo, value).Value.ToString(
                                     "dd'-'MM'-'yyyy' 'HH':'mm':'ss")
                                 : null;

                    // The itemprop attribute marks the wrapping element as an email for microdata;
                    // the address itself is encoded before going into the href and the link text.
                    case "emailaddress":
                        attributions.AddSafe(gs, eo, "itemprop", "email");

                        return
                            Draritix.Basics.StringifyFormat.FormatSafe(
                                @"<a href=""mailto:{0}"">{0}</a>",
                                HttpUtility.HtmlEncode(Draritix.Basics.DataBasicUtility.ConvertToString(gs, eo, value)));

                    // A file cell is shown as a download link instead of its content.
                    case "file":
                        // The display options may name another column that holds the original file
                        // name; dn is that column's name, or empty.
                        string dn = Draritix.Data.DisplayControlOptionsHelper.GetFileNameOfFile(column.DisplayOptions);

                        string originalFileName;
                        int ordinal;

                        // The file name is only found when that column was actually fetched;
                        // otherwise the route gets a null fileName.
                        if (!string.IsNullOrEmpty(dn))
                        {
                          if (model.FetchedColumns != null && model.FetchedColumns.TryGetValue(dn, out ordinal))
                          {
                            originalFileName =
                              Draritix.Basics.DataBasicUtility.ConvertToString(
                                gs,
                                eo,
                                row.OriginalValues[ordinal]);
                          }
                          else
                          {
                            originalFileName = null;
                          }
                        }
                        else
                        {
                          originalFileName = null;
                        }

                        // Builds the URL of the Generic controller's File action. It passes the
                        // module's application and module, the row's primary key, the field name
                        // and the original file name.
                        string a =
                          Url.Action(
                            "File",
                            "Generic",
                            new
                              RouteValueDictionary()
                                {
                                    {
                                    "application", model.Application
                                    }
                                  ,
                                    {
                                    "module", model.Module
                                    }
                                  ,
                                    {
                                    "primaryKey", row.PK
                                    }
                                  ,
                                    {
                                    "field", column.Name
                                    }
                                  ,
                                    {
                                    "fileName", originalFileName
                                    }
                                }
                          );

                        // The link text is a translated label, not the file name, and the link
                        // opens in a window or tab named "blank".
                        return
                          Draritix.Basics.StringifyFormat.FormatSafe(
                            @"<a href=""{1}"" target=""blank"">{0}</a>",
                            Producer.Data.DataContext.Current.Translations.fenladex_open_file,
                            a
                            );

                    // Icon bytes are embedded directly as a base64 PNG data URI; a null or
                    // zero-length array shows nothing.
                    case "icon":
                        byte[] bb = Draritix.Data.DataUtility.ConvertToByteArr(gs, eo, value);

                        return bb != null && bb.Length != 0
                                 ? Draritix.Basics.StringifyFormat.FormatSafe(
                                     "<img src=\"data:image/png;base64,{0}\" />",
                                     Convert.ToBase64String(bb))
                                 : null;

                    // Absolute image URLs are used as they are. Relative ones are resolved against
                    // the application root through "~/". For example, "img/a.png" in an
                    // application at /app becomes "/app/img/a.png".
                    case "imagefromurl":
                        string imageUrl = Draritix.Basics.DataBasicUtility.ConvertToString(gs, eo, value);

                        if (!string.IsNullOrEmpty(imageUrl))
                        {
                          // The URL is parsed only to decide whether it is absolute; both outputs
                          // HTML-encode the address before putting it in src.
                          Uri uri = Draritix.Basics.HttpHelper.ConstructUri(gs, eo, imageUrl, UriKind.RelativeOrAbsolute);

                          return
                            uri.IsAbsoluteUri
                              ? Draritix.Basics.StringifyFormat.FormatSafe("<img src=\"{0}\" />", HttpUtility.HtmlEncode(imageUrl))
                              : Draritix.Basics.StringifyFormat.FormatSafe(
                                  "<img src=\"{0}\" />",
                                  HttpUtility.HtmlEncode(
                                    Url.Content(
                                      Draritix.Basics.StringifyFormat.FormatSafe(
                                        "~/{0}",
                                        imageUrl))));
                        }

                        return null;

                    // Integers are converted to decimal and formatted with N and the column's
                    // Scale, as for amounts.
                    case "integer":
                        decimal? intv = Draritix.Data.DataUtility.ConvertToDecimal(gs, eo, value);

                        return intv.HasValue
                            ? intv.Value.ToString(
                                    Draritix.Basics.StringifyFormat.FormatSafe("N{0}",
                                        column.Scale ?? 0))
                            : null;

                    // The stored number is shown with a percent sign appended, without multiplying
                    // by 100. For example, 12.5 with Scale 1 gives "12.5%".
                    case "percentage":
                        decimal? valuep = Draritix.Data.DataUtility.ConvertToDecimal(gs, eo, value);

                        return valuep.HasValue
                            ? Draritix.Basics.StringifyFormat.FormatSafe("{0}%",
                                valuep.Value.ToString(
                                    Draritix.Basics.StringifyFormat.FormatSafe("N{0}",
                                        column.Scale ?? 0)))
                            : null;

                    // Picklist and PL/SQL values are shown as their encoded string form.
                    case "picklist":
                    case "plsql":
                        return
                            HttpUtility.HtmlEncode(
                                Draritix.Basics.DataBasicUtility.ConvertToString(
                                    gs,
                                    eo,
                                    value));

                    // A tel: link with the encoded number, marked as a telephone for microdata.
                    case "telephone":
                        attributions.AddSafe(gs, eo, "itemprop", "telephone");

                        return
                            Draritix.Basics.StringifyFormat.FormatSafe(
                                @"<a href=""tel:{0}"">{0}</a>",
                                HttpUtility.HtmlEncode(Draritix.Basics.DataBasicUtility.ConvertToString(gs, eo, value)));

                    // Text is encoded so any markup in the value shows up as characters.
                    case "text":
                    case "textarea":
                        return
                            HttpUtility.HtmlEncode(
                                Draritix.Basics.DataBasicUtility.ConvertToString(
                                    gs,
                                    eo,
                                    value));

                    // Only the 24-hour time part is shown; the date part of the value is dropped.
                    case "time":
                        return Draritix.Data.DataUtility.ConvertToDateTime(gs, eo, value).HasValue
                                 ? Draritix.Data.DataUtility.ConvertToDateTime(gs, eo, value).Value.ToString(@"HH':'mm':'ss")
                                 : null;

                    // Strings that are not well-formed URIs are never parsed, leave uri2 null and
                    // are shown as plain text.
                    case "url":
                        string s = Draritix.Basics.DataBasicUtility.ConvertToString(gs, eo, value);

                        Uri uri2 = null;

                        // This check comes before ConstructUri so only strings that pass it are
                        // parsed.
                        if (Uri.IsWellFormedUriString(s, UriKind.RelativeOrAbsolute))
                        {
                          uri2 = Draritix.Basics.HttpHelper.ConstructUri(gs, eo, s, UriKind.RelativeOrAbsolute);
                        }

                        // Uri.Scheme is lower-case, so any casing of javascript: or vbscript: ends
                        // up here. Those values are shown as encoded text instead of a clickable
                        // link, still marked with itemprop url.
                        if (uri2 == null
                            || (uri2.IsAbsoluteUri
                                && (uri2.Scheme == "javascript" || uri2.Scheme == "vbscript")))
                        {
                            attributions.AddSafe(gs, eo, "itemprop", "url");

                            return HttpUtility.HtmlEncode(s);
                        }

                        // Absolute links keep the stored string; relative ones go through the
                        // application's relative-URL formatting.
                        string href =
                          uri2.IsAbsoluteUri
                            ? s
                            : Utility.Current.FormatRelativeUrl(gs, eo, s);

                        attributions.AddSafe(gs, eo, "itemprop", "url");

                        return
                          Draritix.Basics.StringifyFormat.FormatSafe(
                            @"<a href=""{1}"">{0}</a>",
                            HttpUtility.HtmlEncode(s),
                            HttpUtility.HtmlEncode(href));

                    // XML documents are shown as encoded text, so tags appear literally.
                    case "xmldoc":
                        return
                            HttpUtility.HtmlEncode(
                                Draritix.Basics.DataBasicUtility.ConvertToString(
                                    gs,
                                    eo,
                                    value));

                    // An empty DisplayControl is allowed and falls back to plain encoded text,
                    // with a trace line naming application.module.column; any other unknown
                    // keyword throws.
                    default:
                        if (string.IsNullOrEmpty(column.DisplayControl))
                        {
                            Draritix.Basics.DraritixTrace.WriteLine(
                                gs,
                                eo,
                                StringifyFormat.FormatSafe(
                                    "Defaulting display control for column {0}.{1}.{2}",
                                    model.Application,
                                    model.Module,
                                    column.Name
                                    ),
                                "itgenwed005"
                            );

                            return
                                HttpUtility.HtmlEncode(
                                    Draritix.Basics.DataBasicUtility.ConvertToString(
                                        gs,
                                        eo,
                                        value));
                        }

                        // This throw happens inside the try, so the catch below wraps it as
                        // itgengwe004 and the method returns null.
                        throw new DraritixSystemException(
                            gs,
                            eo,
                            "itgengwe003",
                            StringifyFormat.FormatSafe(
                                "Cannot generate control for unknown display control '{0}'.",
                                column.DisplayControl)
                        );
                }
            }
            catch (Exception e)
            {
              // The original exception is wrapped with the column name, its .NET data type and the
              // raw cell at the template index. The wrapped exception is then passed to the
              // unexpected-exception handler.
              Utility.Current.HandleUnexpectedException(
                gs,
                eo,
                null,
                new DraritixSystemException(
                    gs,
                    eo,
                    "itgengwe004",
                    StringifyFormat.FormatSafe("Could not format field '{0}' with data type '{1}' and value '{2}'.",
                                            column.Name,
                                            column.DotnetDataType,
                                            row.OriginalValues[column.Index]),
                    null,
                    null,
                    null,
                    e)
            );
            }

            // Reached only after an exception; the caller sees null attributions and a null
            // display string.
            attributions = null;

            return null;
        }
    }
}

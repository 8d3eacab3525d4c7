/*
 * Builds, in one StringBuilder, the complete HTML of a list widget: a toolbar with page size,
 * sort, search, filter and column visibility controls, an empty table whose header comes from the
 * configured columns, a footer with status, an optional scope note and a pager, and the
 * configuration itself as JSON inside a script element. Rows, filter conditions and pager contents
 * are not rendered here; the markup only provides elements marked by ids and data-role attributes.
 * Every id starts with the configuration's IdPrefix, and each column is addressed by its position
 * in configuration.Columns, so the ids, data-column attributes and option values of one column
 * share that index. All text except the JSON goes through Html before it is written.
 */
using System;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Draritix.Web.Core.Lists;

/// <summary>
/// Renders the server side list table markup. Each list can be given an
/// identifier prefix, so that several lists can coexist on one page without side effects.
/// </summary>
public static class ListTableMarkup
{
    private static readonly JsonSerializerOptions JsonSerializerOptions =
        new JsonSerializerOptions { Encoder = JavaScriptEncoder.Default };

    /// <summary>
    /// Placeholder inside the localized LengthMenu text that marks where the page size select is
    /// placed.
    /// </summary>
    private const string LengthMenuTemplate = "_MENU_";

    /// <summary>
    /// Renders the list table markup, using the given configuration and the already localized labels.
    /// </summary>
    public static string Render(ListTableConfiguration configuration, ListTableLabels labels)
    {
        string p = configuration.IdPrefix;
        StringBuilder html = new StringBuilder(8192);

        // Splits LengthMenu around the placeholder: "Show _MENU_ rows" gives the lead "Show " and
        // the tail " rows", so the select sits between them. Without the placeholder, such as
        // "Rows", the lead becomes "Rows " with a space appended and the tail is empty, which puts
        // the select after the whole text.
        int menuIndex = labels.LengthMenu.IndexOf(LengthMenuTemplate, StringComparison.Ordinal);
        string lengthMenuLead = menuIndex >= 0 ? labels.LengthMenu.Substring(0, menuIndex) : labels.LengthMenu + " ";
        string lengthMenuTail = menuIndex >= 0 ? labels.LengthMenu.Substring(menuIndex + LengthMenuTemplate.Length) : String.Empty;

        // The outer element's id is the bare prefix and all inner ids append a suffix to it, so
        // two lists on one page need different prefixes to keep their ids unique.
        html.Append("<div class=\"draritix-list\" id=\"").Append(Html(p)).Append("\" data-draritix-list>");

        // Toolbar: page size, sort and filter, all implemented as native controls.
        html.Append("<div class=\"draritix-list-toolbar\">");

        // The label wraps the select, so the lead and tail text read as one phrase around it, and
        // its for attribute names the same id as the select.
        html.Append("<label class=\"draritix-list-length\" for=\"").Append(Html(p)).Append("-page-size\">").Append(Html(lengthMenuLead));
        html.Append("<select id=\"").Append(Html(p)).Append("-page-size\" data-role=\"page-size\">");
        // The page size options are fixed: 50 is preselected, and the option with value -1 carries
        // the All label.
        html.Append("<option value=\"50\" selected>50</option><option value=\"100\">100</option><option value=\"1000\">1000</option>");
        html.Append("<option value=\"-1\">").Append(Html(labels.All)).Append("</option></select>").Append(Html(lengthMenuTail)).Append("</label>");

        html.Append("<div class=\"draritix-list-sort\">");
        html.Append("<label for=\"").Append(Html(p)).Append("-sort\">").Append(Html(labels.Sort)).Append("</label>");
        html.Append("<select id=\"").Append(Html(p)).Append("-sort\" data-role=\"sort\">");
        // Sort and filter column lists use the same helper, so both offer the same columns with
        // the same index values.
        AppendSortableColumnOptions(html, configuration);
        html.Append("</select>");
        html.Append("<button type=\"button\" id=\"").Append(Html(p)).Append("-sort-direction\" data-role=\"sort-direction\" data-ascending=\"").Append(Html(labels.SortAscending)).Append("\" data-descending=\"").Append(Html(labels.SortDescending)).Append("\"></button>");
        html.Append("</div>");

        html.Append("<div class=\"draritix-list-tools\">");
        html.Append("<label class=\"draritix-list-search\" for=\"").Append(Html(p)).Append("-search\">").Append(Html(labels.Search));
        html.Append("<input type=\"search\" id=\"").Append(Html(p)).Append("-search\" data-role=\"search\" autocomplete=\"off\" spellcheck=\"false\" title=\"").Append(Html(labels.SearchTip)).Append("\" aria-describedby=\"").Append(Html(p)).Append("-search-tip\" /></label>");
        html.Append("<span id=\"").Append(Html(p)).Append("-search-tip\" class=\"sr-only\">").Append(Html(labels.SearchTip)).Append("</span>");

        html.Append("<details class=\"draritix-list-filter\" id=\"").Append(Html(p)).Append("-filter\" data-role=\"filter-menu\">");
        html.Append("<summary id=\"").Append(Html(p)).Append("-filter-toggle\">").Append(Html(labels.Filter)).Append("</summary>");
        html.Append("<div class=\"draritix-list-filter-panel\" role=\"group\" aria-labelledby=\"").Append(Html(p)).Append("-filter-toggle\">");
        html.Append("<label for=\"").Append(Html(p)).Append("-filter-column\">").Append(Html(labels.FilterColumn)).Append("</label>");
        html.Append("<select id=\"").Append(Html(p)).Append("-filter-column\" data-role=\"filter-column\">");
        AppendSortableColumnOptions(html, configuration);
        html.Append("</select>");
        html.Append("<label for=\"").Append(Html(p)).Append("-filter-condition\">").Append(Html(labels.FilterCondition)).Append("</label>");
        html.Append("<select id=\"").Append(Html(p)).Append("-filter-condition\" data-role=\"filter-condition\"></select>");
        html.Append("<label for=\"").Append(Html(p)).Append("-filter-value\">").Append(Html(labels.FilterValue)).Append("</label>");
        html.Append("<input id=\"").Append(Html(p)).Append("-filter-value\" data-role=\"filter-value\" autocomplete=\"off\" />");
        html.Append("<select id=\"").Append(Html(p)).Append("-filter-value-boolean\" data-role=\"filter-value-boolean\" hidden>");
        html.Append("<option value=\"true\">").Append(Html(labels.Yes)).Append("</option><option value=\"false\">").Append(Html(labels.No)).Append("</option></select>");
        html.Append("<button type=\"button\" id=\"").Append(Html(p)).Append("-filter-add\" data-role=\"filter-add\">").Append(Html(labels.FilterAdd)).Append("</button>");
        html.Append("</div></details>");

        html.Append("<details class=\"draritix-list-columns\" id=\"").Append(Html(p)).Append("-columns\" data-role=\"columns\">");
        html.Append("<summary id=\"").Append(Html(p)).Append("-columns-toggle\" title=\"").Append(Html(labels.ColumnsTip)).Append("\">").Append(Html(labels.Columns)).Append("</summary>");
        html.Append("<div class=\"draritix-list-columns-panel\" role=\"group\" aria-labelledby=\"").Append(Html(p)).Append("-columns-toggle\">");
        // Skipping select columns leaves the loop index unchanged, so checkbox ids and data-column
        // keep the column's position in Columns rather than a running count.
        for (int column = 0; column < configuration.Columns.Count; column++)
        {
            ListTableColumn item = configuration.Columns[column];
            // The select column can not be hidden.
            if (item.DataType == "select") { continue; }

            html.Append("<label for=\"").Append(Html(p)).Append("-column-visible-").Append(column).Append("\">");
            html.Append("<input type=\"checkbox\" id=\"").Append(Html(p)).Append("-column-visible-").Append(column).Append("\" data-column=\"").Append(column).Append("\" checked />");
            html.Append(Html(item.Title));
            // The hint span is emitted hidden for every column; nothing in this markup shows it.
            html.Append("<span class=\"draritix-list-columns-hint\" hidden>(").Append(Html(labels.ColumnsHiddenForRoom)).Append(")</span></label>");
        }
        html.Append("<button type=\"button\" id=\"").Append(Html(p)).Append("-columns-automatic\" data-role=\"columns-automatic\">").Append(Html(labels.ColumnsAutomatic)).Append("</button>");
        html.Append("</div></details>");
        html.Append("</div></div>");

        // Selection chips and loading feedback, hidden initially.
        html.Append("<div class=\"draritix-list-chips\" id=\"").Append(Html(p)).Append("-chips\" data-role=\"chips\" hidden></div>");
        html.Append("<div class=\"draritix-list-processing\" data-role=\"processing\" hidden></div>");

        // Scroll area around the table, so that wide tables scroll horizontally.
        html.Append("<div class=\"draritix-list-scroll\" id=\"").Append(Html(p)).Append("-scroll\" role=\"region\" aria-labelledby=\"").Append(Html(p)).Append("-caption\" tabindex=\"0\">");
        // aria-busy starts as true and the tbody below starts empty, because the rows are not part
        // of this markup.
        html.Append("<table class=\"draritix-list-table\" id=\"").Append(Html(p)).Append("-table\" data-role=\"table\" aria-busy=\"true\">");
        html.Append("<caption id=\"").Append(Html(p)).Append("-caption\" class=\"sr-only\">").Append(Html(configuration.Title)).Append("</caption>");
        html.Append("<thead><tr>");
        for (int column = 0; column < configuration.Columns.Count; column++)
        {
            ListTableColumn item = configuration.Columns[column];
            // The column's DataType is also written as the header cell's class, so select and
            // post-action headers carry those class names.
            html.Append("<th scope=\"col\" id=\"").Append(Html(p)).Append("-column-").Append(column).Append("\" class=\"").Append(Html(item.DataType)).Append('"');
            if (item.DataType == "select")
            {
                // A null Selection or a null PageLabel falls back to the column title; an empty
                // PageLabel is used as it is, because ?? only tests for null.
                string pageLabel = configuration.Selection?.PageLabel ?? item.Title;
                html.Append("><input type=\"checkbox\" id=\"").Append(Html(p)).Append("-select-page\" data-role=\"select-page\" aria-label=\"").Append(Html(pageLabel)).Append("\" /></th>");
            }
            else if (item.DataType == "post-action")
            {
                // Action columns are not sortable and get no sort header button.
                html.Append('>').Append(Html(item.Title)).Append("</th>");
            }
            else
            {
                // Only ordinary columns get aria-sort and a sort button, which matches the columns
                // that AppendSortableColumnOptions lists.
                html.Append(" aria-sort=\"none\"><button type=\"button\" id=\"").Append(Html(p)).Append("-sort-").Append(column).Append("\" data-column=\"").Append(column).Append("\">").Append(Html(item.Title)).Append("</button></th>");
            }
        }
        html.Append("</tr></thead><tbody data-role=\"body\"></tbody></table></div>");

        // Footer with the result count and the pager.
        html.Append("<div class=\"draritix-list-footer\">");
        html.Append("<p class=\"draritix-list-info\" id=\"").Append(Html(p)).Append("-info\" data-role=\"info\" role=\"status\" aria-live=\"polite\"></p>");
        // A null or empty ScopeNote omits the paragraph, so no element with the -scope id is
        // rendered in that case.
        if (!String.IsNullOrEmpty(configuration.ScopeNote))
        {
            html.Append("<p class=\"draritix-list-scope\" id=\"").Append(Html(p)).Append("-scope\">").Append(Html(configuration.ScopeNote)).Append("</p>");
        }
        html.Append("<nav class=\"draritix-list-pager\" id=\"").Append(Html(p)).Append("-pager\" data-role=\"pager\"></nav>");
        html.Append("</div>");

        // The configuration is embedded as JSON and not passed through Html; the JavaScriptEncoder
        // in JsonSerializerOptions is what escapes its text inside the script element.
        html.Append("<script type=\"application/json\" data-role=\"configuration\">").Append(JsonSerializer.Serialize(configuration, JsonSerializerOptions)).Append("</script>");
        html.Append("</div>");

        return html.ToString();
    }

    /// <summary>
    /// Writes one option per column except select and post-action columns, using the column's
    /// position as the value; with the columns select, name, post-action and date it writes options
    /// 1 and 3, so values can have gaps.
    /// </summary>
    private static void AppendSortableColumnOptions(StringBuilder html, ListTableConfiguration configuration)
    {
        for (int column = 0; column < configuration.Columns.Count; column++)
        {
            ListTableColumn item = configuration.Columns[column];
            if (item.DataType == "select") { continue; }
            if (item.DataType == "post-action") { continue; }
            html.Append("<option value=\"").Append(column).Append("\">").Append(Html(item.Title)).Append("</option>");
        }
    }

    /// <summary>
    /// Encodes text for element content and attribute values alike; a null text is replaced by an
    /// empty string before encoding, so it produces empty output.
    /// </summary>
    private static string Html(string? text)
    {
        return HtmlEncoder.Default.Encode(text ?? String.Empty);
    }

}

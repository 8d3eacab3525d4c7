using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Draritix.Cloud.Shared.Models;
using Draritix.Web.Core.Monitoring;

namespace Draritix.Web.Core.Site;

/// <summary>
/// The building blocks of the admin pages: figures, state words, cards and charts, in the markup
/// that the style sheet of <see cref="AdminSite.Layout"/> lays out. A chart carries its data as an
/// <see cref="AdminChartScript"/> on its canvas for a charting script; the charting files are not
/// part of the product's sources, so no script draws it here and its table is shown instead.
/// </summary>
public static class AdminCharts
{
    private static readonly HtmlEncoder html = HtmlEncoder.Default;

    /// <summary>
    /// The charting files served under the assets address, with their content types; none.
    /// </summary>
    public static IReadOnlyDictionary<string, string> AssetFiles { get; } = new Dictionary<string, string>();

    /// <summary>
    /// The content of a charting file; null when there is no such file.
    /// </summary>
    public static byte[]? Asset(string file) => null;

    /// <summary>
    /// The script elements of the charting files under the assets address; none.
    /// </summary>
    public static string Scripts(string assetsPath) => string.Concat(AssetFiles.Keys.Where(_file => _file.EndsWith(".js", System.StringComparison.Ordinal)).Select(_file => "<script src=\"" + html.Encode(assetsPath.TrimEnd('/') + "/" + _file) + "\"></script>"));

    /// <summary>
    /// A state in a word, its colour telling the state: ok, a warning or bad.
    /// </summary>
    public static string StateWord(AdminState state, string word)
    {
        string token = Token(state);

        return token is null
            ? "<span>" + html.Encode(word ?? string.Empty) + "</span>"
            : "<span class=\"st " + token + "\">" + html.Encode(word ?? string.Empty) + "</span>";
    }

    /// <summary>
    /// A cell value marked with its state by <see cref="AdminSite.StateCell"/> ("\u0001token:word") as a state word.
    /// </summary>
    public static string MarkedState(string marked)
    {
        int colon = marked.IndexOf(':');
        string token = colon > 1 ? marked[1..colon] : string.Empty;
        string word = colon >= 0 ? marked[(colon + 1)..] : marked.TrimStart('\u0001');

        return token is "ok" or "warn" or "bad"
            ? "<span class=\"st " + token + "\">" + html.Encode(word) + "</span>"
            : html.Encode(word);
    }

    /// <summary>
    /// A figure: its name, its value, a detail below and a state word.
    /// </summary>
    public static string Figure(string title, string value, string detail, AdminState state, string stateWord, string? help)
        => Figure(title, value, detail, state, stateWord, null, null, help);

    /// <summary>
    /// A figure: its name, its value, a detail below, a state word and a line of its values over time.
    /// </summary>
    /// <param name="spark">The values over time, drawn as a small line; none when null or empty.</param>
    /// <param name="href">The page that tells more; no link when null.</param>
    public static string Figure(string title, string value, string detail, AdminState state, string stateWord, decimal[]? spark, string? href, string? help)
        => Figure(title, value, detail, state, stateWord, spark, 0, href, help);

    /// <summary>
    /// A figure whose line of values is drawn from zero against a top of at least
    /// <paramref name="scale"/>, so that small values stay small.
    /// </summary>
    public static string Figure(string title, string value, string detail = "", AdminState state = default, string stateWord = "", decimal[]? spark = null, decimal scale = 0, string? help = null)
        => Figure(title, value, detail, state, stateWord, spark, scale, null, help);

    private static string Figure(string title, string value, string detail, AdminState state, string stateWord, decimal[]? spark, decimal scale, string? href, string? help)
    {
        StringBuilder b = new StringBuilder("<div class=\"fig\"><div class=\"k\">")
            .Append(html.Encode(title ?? string.Empty)).Append(AdminPageKit.Help(help)).Append("</div><div class=\"v\">");

        b.Append(href is null ? html.Encode(value ?? string.Empty) : "<a href=\"" + html.Encode(href) + "\">" + html.Encode(value ?? string.Empty) + "</a>").Append("</div>");

        if (spark is { Length: > 1 })
        {
            b.Append(Spark(spark, scale));
        }

        if (!string.IsNullOrEmpty(detail))
        {
            b.Append("<div class=\"d\">").Append(html.Encode(detail)).Append("</div>");
        }

        if (!string.IsNullOrEmpty(stateWord))
        {
            b.Append("<div>").Append(StateWord(state, stateWord)).Append("</div>");
        }

        return b.Append("</div>").ToString();
    }

    /// <summary>
    /// A card with a title and a table or other content given as markup.
    /// </summary>
    /// <param name="wide">Whether the card takes the whole width.</param>
    public static string TableCard(string title, string content, bool wide, string? help)
        => "<div class=\"card" + (wide ? " wide" : string.Empty) + "\"><h3>" + html.Encode(title ?? string.Empty) + AdminPageKit.Help(help) + "</h3>" + content + "</div>";

    /// <summary>
    /// A card with a chart: the canvas carries the data and how to read it as JSON, and the same
    /// figures follow as a table.
    /// </summary>
    public static string Chart(string id, string title, ChartDashboardResponse data, AdminChartView view, string table, string showAsTable, string noData, bool wide, string? description)
    {
        bool empty = data?.Labels is not { Length: > 0 };
        string script = JsonSerializer.Serialize(new AdminChartScript { Response = data, View = view });

        StringBuilder b = new StringBuilder("<div class=\"card" + (wide ? " wide" : string.Empty) + "\"><h3>")
            .Append(html.Encode(title ?? string.Empty)).Append(AdminPageKit.Help(description)).Append("</h3>");

        if (empty)
        {
            return b.Append("<p class=\"empty\">").Append(html.Encode(noData ?? string.Empty)).Append("</p></div>").ToString();
        }

        return b.Append("<div class=\"cv\"><canvas id=\"").Append(html.Encode(id)).Append("\" data-chart=\"").Append(html.Encode(script)).Append("\"></canvas></div>")
                .Append("<details open><summary>").Append(html.Encode(showAsTable ?? string.Empty)).Append("</summary>").Append(table).Append("</details></div>")
                .ToString();
    }

    private static string Token(AdminState state) => state switch
    {
        AdminState.Ok => "ok",
        AdminState.Warning => "warn",
        AdminState.Bad => "bad",
        _ => null
    };

    private static string Spark(decimal[] values, decimal scale)
    {
        decimal minimum = scale > 0 ? 0 : values.Min();
        decimal range = scale > 0 ? Math.Max(scale, values.Max()) : values.Max() - minimum;
        StringBuilder points = new StringBuilder();

        for (int i = 0; i < values.Length; i++)
        {
            decimal x = 100m * i / (values.Length - 1);
            decimal y = range == 0 ? 10m : 19m - 18m * (values[i] - minimum) / range;

            points.Append(points.Length == 0 ? string.Empty : " ")
                  .Append(x.ToString("0.##", CultureInfo.InvariantCulture)).Append(',').Append(y.ToString("0.##", CultureInfo.InvariantCulture));
        }

        return "<svg class=\"spark\" viewBox=\"0 0 100 20\" preserveAspectRatio=\"none\" aria-hidden=\"true\" focusable=\"false\"><polyline fill=\"none\" stroke=\"currentColor\" stroke-width=\"1.5\" vector-effect=\"non-scaling-stroke\" points=\""
               + points + "\"/></svg>";
    }
}

using System.Text;
using Draritix.Web.Core.Site;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The explanations of the terms of an admin page, gathered for its legend.
/// </summary>
/// <remarks>
/// The legend of an admin page describes every card and term. A page keeps its
/// texts here while it builds, so each label is shown once with its text.
/// </remarks>
public sealed class AdminExplanations
{
    /// <summary>
    /// Label of a row to its text.
    /// </summary>
    public Dictionary<string, string> Help { get; } =
        new (StringComparer.Ordinal);

    /// <summary>
    /// Keeps the text under the label, appended when the label is already bound to a
    /// different text and unchanged when it is not.
    /// </summary>
    public void Keep(string label, string text)
    {
        // A label bound to a different text gets the new one appended after a space; the same text
        // twice is kept once, so repeated terms do not repeat it in the legend.
        Help[label] =
            Help.TryGetValue(label, out string? held) && held != text
                ? held + " " + text
                : text;
    }

    /// <summary>
    /// Keeps the filled-in explanation under the label and returns it for the row's own hint.
    /// </summary>
    public string Of(SiteText label, SiteText explanation, params object[] values)
    {
        string text = AdminSite.T(explanation, values);

        Keep(AdminSite.T(label), text);

        return text;
    }

    /// <summary>
    /// Keeps the explanation of a chart under its title and returns the explanation.
    /// </summary>
    public SiteText Chart(SiteText title, SiteText explanation)
    {
        Keep(AdminSite.T(title), AdminSite.T(explanation));

        return explanation;
    }

    /// <summary>
    /// Keeps the lead under the heading and returns the heading.
    /// </summary>
    public string Heading(SiteText heading, SiteText lead)
    {
        Keep(AdminSite.T(heading), AdminSite.T(lead));

        return AdminSite.Heading(heading, lead);
    }

    /// <summary>
    /// One term of a list whose explanation goes to the legend under the bare term text.
    /// </summary>
    public void Line(
        StringBuilder list, SiteText term, SiteText explanation,
        string value, bool encoded = false)
    {
        string text = AdminSite.T(term);
        string remark = AdminSite.T(explanation);

        Keep(text, remark);

        AdminPageKit.Term(list, text, value, encoded, remark);
    }

    /// <summary>
    /// A line of a card, the card kept ahead of its own term.
    /// </summary>
    public void CardLine(
        StringBuilder list, string card, SiteText term, string explanation,
        string value, bool encoded = false)
    {
        string text = AdminSite.T(term);

        // The card name ahead of the term keeps equal term names of different cards apart in the
        // legend.
        Keep($"{card}: {text}", explanation);

        AdminPageKit.Term(list, text, value, encoded, explanation);
    }

    /// <summary>
    /// The columns of a table of the page, kept under the name of the table and the
    /// name of the column.
    /// </summary>
    public string[] Columns(SiteText table, params (string Name, string Text)[] columns)
    {
        foreach ((string name, string text) in columns)
        {
            // Keys are "table: column", so same-named columns of different tables do not merge.
            Keep($"{AdminSite.T(table)}: {name}", text);
        }

        return columns.Select(c => c.Text).ToArray();
    }
}

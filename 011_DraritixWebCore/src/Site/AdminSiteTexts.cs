namespace Draritix.Web.Core.Site;

/// <summary>
/// The node wide words of the pages of an admin site, handed in by the product.
/// </summary>
/// <param name="Admin">The title of the administration.</param>
/// <param name="ReadOnly">The notice that the pages only show and change nothing.</param>
/// <param name="ThisNodePar1">The notice which node answers; its one placeholder is the name of the node.</param>
/// <param name="NoDatabase">The notice that the node keeps its monitoring in memory only, having no database.</param>
/// <param name="ShowAsTable">The caption of the switch that shows a chart as a table.</param>
/// <param name="NoData">What a chart or table without data reads.</param>
/// <param name="Events">The title of the page of the events.</param>
/// <param name="Trace">The title of the page of the trace.</param>
public sealed record AdminSiteTexts(SiteText Admin, SiteText ReadOnly, SiteText ThisNodePar1, SiteText NoDatabase, SiteText ShowAsTable, SiteText NoData, SiteText Events, SiteText Trace);

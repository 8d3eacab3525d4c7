/*
 * Builds the HTML for a list table from a list model and title, filling every visible text from
 * DefaultCloudTranslations for the given owner and executionOptions. Render fills a ListTableTexts
 * and a ListTableLabels with translated strings. It wraps the texts with the model and title in a
 * ListTableConfiguration and passes that, with the labels, to ListTableMarkup.Render, whose string
 * it returns unchanged. The three date filter constants are keys in the operator dictionary, next
 * to the fixed operator codes.
 */
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Web.Core.Lists;

namespace Draritix.Cloud.Shared.Lists;

/// <summary>
/// Cloud-specific list table helper that provides pre-configured translations.
/// Wraps framework ListTableMarkup and ListTableConfiguration with cloud defaults.
/// </summary>
public static class CloudListTable
{
    /// <summary>
    /// Public keys for the date filter operators, used as dictionary keys in Render's Operators
    /// map; code that needs these keys can use the constants instead of repeating the literals.
    /// </summary>
    public const string DateFilterOn = "on";
    /// <summary>
    /// Key for the date filter operator mapped to fenladex_cloud_list_op_from.
    /// </summary>
    public const string DateFilterFrom = "from";
    /// <summary>
    /// Key for the date filter operator mapped to fenladex_cloud_list_op_before.
    /// </summary>
    public const string DateFilterBefore = "before";

    /// <summary>
    /// Renders the list table using the default pattern for Draritix cloud applications.
    /// </summary>
    public static string Render(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        ListViewModel model,
        string title,
        string? rowsUnread = null,
        string? serverAnswered = null)
    {
        // Every text is fetched again on each call with this call's owner and executionOptions, so
        // nothing is cached between renders. RowsUnread and ServerAnswered have no translation
        // behind them and become an empty string when the caller passes null. The Operators map
        // uses indexer initializers, so a repeated key would silently overwrite the earlier entry
        // instead of throwing. Yes and No are translated here and again for the labels below,
        // which is two lookups each per render.
        var tableTexts = new ListTableTexts
        {
            Info = DefaultCloudTranslations.fenladex_cloud_dt_paging_info(owner, executionOptions),
            InfoEmpty = DefaultCloudTranslations.fenladex_cloud_dt_paging_no_data(owner, executionOptions),
            InfoFiltered = DefaultCloudTranslations.fenladex_cloud_dt_filtered(owner, executionOptions),
            EmptyTable = DefaultCloudTranslations.fenladex_cloud_dt_no_data(owner, executionOptions),
            ZeroRecords = DefaultCloudTranslations.fenladex_cloud_dt_no_matching_data(owner, executionOptions),
            First = DefaultCloudTranslations.fenladex_cloud_dt_first(owner, executionOptions),
            Previous = DefaultCloudTranslations.fenladex_cloud_dt_previous(owner, executionOptions),
            Next = DefaultCloudTranslations.fenladex_cloud_dt_next(owner, executionOptions),
            Last = DefaultCloudTranslations.fenladex_cloud_dt_last(owner, executionOptions),
            SortAscending = DefaultCloudTranslations.fenladex_cloud_dt_aria_sort_ascending(owner, executionOptions),
            SortDescending = DefaultCloudTranslations.fenladex_cloud_dt_aria_sort_descending(owner, executionOptions),
            FilterRemove = DefaultCloudTranslations.fenladex_cloud_list_filter_remove(owner, executionOptions),
            FiltersClear = DefaultCloudTranslations.fenladex_cloud_list_filters_clear(owner, executionOptions),
            Searching = DefaultCloudTranslations.fenladex_cloud_list_searching(owner, executionOptions),
            Yes = DefaultCloudTranslations.fenladex_cloud_yes(owner, executionOptions),
            No = DefaultCloudTranslations.fenladex_cloud_no(owner, executionOptions),
            Download = DefaultCloudTranslations.fenladex_cloud_download(owner, executionOptions),
            RowsUnread = rowsUnread ?? string.Empty,
            ServerAnswered = serverAnswered ?? string.Empty,
            Operators = new Dictionary<string, string>
            {
                ["eq"] = DefaultCloudTranslations.fenladex_cloud_list_op_eq(owner, executionOptions),
                ["neq"] = DefaultCloudTranslations.fenladex_cloud_list_op_neq(owner, executionOptions),
                ["gt"] = DefaultCloudTranslations.fenladex_cloud_list_op_gt(owner, executionOptions),
                ["ge"] = DefaultCloudTranslations.fenladex_cloud_list_op_ge(owner, executionOptions),
                ["lt"] = DefaultCloudTranslations.fenladex_cloud_list_op_lt(owner, executionOptions),
                ["le"] = DefaultCloudTranslations.fenladex_cloud_list_op_le(owner, executionOptions),
                ["sw"] = DefaultCloudTranslations.fenladex_cloud_list_op_sw(owner, executionOptions),
                ["ct"] = DefaultCloudTranslations.fenladex_cloud_list_op_ct(owner, executionOptions),
                ["nct"] = DefaultCloudTranslations.fenladex_cloud_list_op_nct(owner, executionOptions),
                [DateFilterOn] = DefaultCloudTranslations.fenladex_cloud_list_op_on(owner, executionOptions),
                [DateFilterFrom] = DefaultCloudTranslations.fenladex_cloud_list_op_from(owner, executionOptions),
                [DateFilterBefore] = DefaultCloudTranslations.fenladex_cloud_list_op_before(owner, executionOptions),
            },
        };

        // The labels go to ListTableMarkup.Render as a separate argument, not inside the
        // configuration, so they are built apart from the texts even where the same translation
        // appears in both.
        var labels = new ListTableLabels
        {
            LengthMenu = DefaultCloudTranslations.fenladex_cloud_dt_length_menu(owner, executionOptions),
            All = DefaultCloudTranslations.fenladex_cloud_dt_all(owner, executionOptions),
            Sort = DefaultCloudTranslations.fenladex_cloud_list_sort(owner, executionOptions),
            SortAscending = DefaultCloudTranslations.fenladex_cloud_list_sort_ascending(owner, executionOptions),
            SortDescending = DefaultCloudTranslations.fenladex_cloud_list_sort_descending(owner, executionOptions),
            Search = DefaultCloudTranslations.fenladex_cloud_dt_search(owner, executionOptions),
            SearchTip = DefaultCloudTranslations.fenladex_cloud_list_search_tip(owner, executionOptions),
            Filter = DefaultCloudTranslations.fenladex_cloud_list_filter(owner, executionOptions),
            FilterColumn = DefaultCloudTranslations.fenladex_cloud_list_filter_column(owner, executionOptions),
            FilterCondition = DefaultCloudTranslations.fenladex_cloud_list_filter_condition(owner, executionOptions),
            FilterValue = DefaultCloudTranslations.fenladex_cloud_list_filter_value(owner, executionOptions),
            FilterAdd = DefaultCloudTranslations.fenladex_cloud_list_filter_add(owner, executionOptions),
            Yes = DefaultCloudTranslations.fenladex_cloud_yes(owner, executionOptions),
            No = DefaultCloudTranslations.fenladex_cloud_no(owner, executionOptions),
            Columns = DefaultCloudTranslations.fenladex_cloud_list_columns(owner, executionOptions),
            ColumnsTip = DefaultCloudTranslations.fenladex_cloud_list_columns_tip(owner, executionOptions),
            ColumnsHiddenForRoom = DefaultCloudTranslations.fenladex_cloud_list_columns_hidden_for_room(owner, executionOptions),
            ColumnsAutomatic = DefaultCloudTranslations.fenladex_cloud_list_columns_automatic(owner, executionOptions),
        };

        // The configuration carries only the model, title and texts; the labels travel beside it
        // in the next call.
        var configuration = new ListTableConfiguration(model, title, tableTexts);
        // The markup string from the framework renderer is returned as is, with nothing added or
        // checked here.
        return ListTableMarkup.Render(configuration, labels);
    }
}

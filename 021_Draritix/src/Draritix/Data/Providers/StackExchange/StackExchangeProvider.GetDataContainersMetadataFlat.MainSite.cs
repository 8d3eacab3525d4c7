/*
 * Declares a fixed set of site columns by calling AddField once per column, nineteen times in one
 * method of the partial StackExchangeProvider class. Every call forwards the caller's shared
 * context (globalState, options, sqlExecutionStep, result, containerName, alias, prefix)
 * unchanged, so all the columns go to the same result under the same container naming. Only four
 * arguments vary between calls: the column name, the type literal, the source path and the
 * DataFormat. Every other positional argument is identical across the calls. Column names come
 * from GetColumnName with the optional fieldPrefix, and source paths come from GetPathCsv with the
 * optional path.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.StackExchange;
public partial class StackExchangeProvider
{
    /// <summary>
    /// Returns nothing, so its only effect is whatever the nineteen AddField calls do with result.
    /// Sixteen columns are typed "string" and three are typed "datetime". fieldPrefix and path both
    /// default to null. Neither is checked here, so a null is handed on to GetColumnName and
    /// GetPathCsv as it is. The calls run in the order written, and that is the order in which
    /// AddField receives the columns.
    /// </summary>
    void AddSiteFields(
      GlobalState globalState,
      ExecutionOptions options,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata result,
      string containerName,
      string alias,
      string prefix,
      string? fieldPrefix = null,
      string path = null
    )
    {
        // This is the template for every text column below: type "string", default(DataFormat?),
        // and the same property name given twice. One copy goes to GetColumnName to make the
        // column name and the other goes to GetPathCsv to make the source path. For example, when
        // the caller omits both optional arguments, this call asks for the column
        // GetColumnName(null, "aliases"), read from GetPathCsv(globalState, options, null,
        // "aliases").
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "aliases"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "aliases"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // The property name keeps its underscores in both helper calls, so the column name and the
        // path name match exactly. To add a text column, copy a neighbouring string call and
        // change only these two literals. That keeps every positional argument in its slot.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "api_site_parameter"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "api_site_parameter"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // Many of the positional slots take null or a nullable default. A value moved one slot
        // left or right could therefore still compile while meaning something else, so compare any
        // edited call against its neighbours argument by argument.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "audience"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "audience"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // The beta and launch dates are declared as datetime with DataFormat.DateTimeAsRfc3339, unlike
        // the text columns, which pass no format. The same format must be kept on all three date
        // columns so they are read consistently.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "closed_beta_date"), "datetime", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "closed_beta_date"), DataFormat.DateTimeAsRfc3339, null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // favicon_url, high_resolution_icon_url and icon_url are declared as plain strings.
        // Nothing in this method inspects or reshapes their content.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "favicon_url"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "favicon_url"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // This call is identical to the favicon_url call except for its two literals, which
        // follows the template of the first call.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "high_resolution_icon_url"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "high_resolution_icon_url"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // icon_url is kept separate from high_resolution_icon_url. Each gets its own column name
        // and its own path.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "icon_url"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "icon_url"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // This is the second of the three datetime columns. The "datetime" type literal and
        // DataFormat.DateTimeAsRfc3339 are the two arguments that set it apart from the string
        // calls. Changing one without the other would leave this column out of step with
        // closed_beta_date and open_beta_date.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "launch_date"), "datetime", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "launch_date"), DataFormat.DateTimeAsRfc3339, null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // logo_url goes back to the string template, with default(DataFormat?) in the format slot.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "logo_url"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "logo_url"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // markdown_extensions is declared as a single "string" column, the same as aliases and
        // related_sites. Its plural name does not change the type passed here.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "markdown_extensions"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "markdown_extensions"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // This is the last of the three datetime columns. It passes the same type and format as
        // closed_beta_date and launch_date, and only its name and path differ.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "open_beta_date"), "datetime", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "open_beta_date"), DataFormat.DateTimeAsRfc3339, null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // related_sites uses the plain string template. The column name and the path name are the
        // same literal.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "related_sites"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "related_sites"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // site_state is another plain string column, built from the same literal for its name and
        // its path.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "site_state"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "site_state"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // site_url comes before site_type, so the calls are not strictly alphabetical. Reordering
        // them changes the order in which AddField receives the columns, so check anything that
        // reads result by position before moving a call.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "site_url"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "site_url"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // site_type uses the plain string template, with no DataFormat.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "site_type"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "site_type"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // From here on, the column name and the path differ. The column is
        // styling_tag_background_color with underscores, while GetPathCsv receives
        // styling.tag_background_color, a dotted name whose first segment is styling. Writing the
        // dot into the column name, or the underscore into the path, would break this pairing.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "styling_tag_background_color"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "styling.tag_background_color"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // This call follows the same pairing as the call above: an underscore form for the column
        // and a dotted styling. form for the path.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "styling_tag_foreground_color"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "styling.tag_foreground_color"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // This is the third and last dotted path. styling_link_color maps to styling.link_color,
        // and all three styling columns are typed as string.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "styling_link_color"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "styling.link_color"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
        // twitter_account is the final column and is a plain string. As with every other call, it
        // forwards fieldPrefix and path exactly as the caller supplied them.
        AddField(
          globalState, options, sqlExecutionStep, result, containerName, alias, prefix, GetColumnName(fieldPrefix, "twitter_account"), "string", true, null, default(int?), default(TextPadding?), GetPathCsv(globalState, options, path, "twitter_account"), default(DataFormat?), null, null, null, true, default(int?), null, null, default(short?), default(short?), null, null, null, null, null, default(bool?), default(bool?), null, null, null, null, false, default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), default(bool?), null
        );
    }
}

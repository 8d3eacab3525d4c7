using System;
using System.Globalization;

using Draritix.Basics;

namespace App.Explain;

/// <summary>
/// The table display options of the query hub, and how many rows are kept of a query result.
/// </summary>
internal sealed class ResultTableSettings
{
  /// <summary>
  /// Sets or asks the appearance of query results as text tables.
  /// </summary>
  public const string TableFormatOption = "tableformat";

  /// <summary>
  /// Sets or asks how many rows of a query result are displayed. 0 means no limit.
  /// </summary>
  public const string MaxRowsOption = "maxrows";

  /// <summary>
  /// Sets or asks how many bytes of a query result are displayed. 0 means no limit.
  /// </summary>
  public const string MaxBytesOption = "maxbytes";

  /// <summary>
  /// Sets or asks how many characters of a cell value are displayed. 0 means no limit.
  /// </summary>
  public const string MaxCellWidthOption = "maxcellwidth";

  /// <summary>
  /// The default number of preview rows.
  /// </summary>
  public const int DefaultPreviewRows = 20;

  /// <summary>
  /// 100,000 bytes; the getters below fall back to other values.
  /// </summary>
  public const long DefaultMaxBytes = 100 * 1000;

  // Null means automatically: compact in agent mode, otherwise box.
  public ToggleState? SelectedTableFormat { get; set; }
  public long? SelectedMaxRows { get; set; }
  public long? SelectedMaxBytes { get; set; }
  public int? SelectedMaxCellWidth { get; set; }

  public ToggleState GetTableFormat()
  {
    if (SelectedTableFormat is not null)
      return SelectedTableFormat.Value;

    // Compact (On) is chosen automatically only when agent mode is on, which may depend on
    // redirected output.
    return AiAgentUtility.GetIsAgentModeOn(Console.IsOutputRedirected) ? ToggleState.On : ToggleState.Off;
  }

  public long GetMaxRows(ToggleState format)
  {
    if (SelectedMaxRows is not null)
      return Math.Max(0, SelectedMaxRows.Value);

    // Compact output allows 1000 rows; box output shows 40 on a console and has no limit when
    // output is redirected.
    if (format == ToggleState.On)
      return 1000;

    return Console.IsOutputRedirected ? 0 : 40;
  }

  public long GetMaxBytes(ToggleState format)
  {
    if (SelectedMaxBytes is not null)
      return Math.Max(0, SelectedMaxBytes.Value);

    // Only compact output has a byte limit by default, 10,000; box output has none.
    return format == ToggleState.On ? 10000 : 0;
  }

  public int GetMaxCellWidth(ToggleState format)
  {
    if (SelectedMaxCellWidth is not null)
      return Math.Max(0, SelectedMaxCellWidth.Value);

    return format == ToggleState.On ? 500 : 50;
  }

  public static ToggleState ParseTableFormat(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? value)
  {
    switch (value?.Trim().ToLowerInvariant())
    {
      case "box":
        // "box" maps to Off and both "compact" and "markdown" to On; matching ignores case and
        // surrounding spaces.
        return ToggleState.Off;

      case "compact":
      case "markdown":
        return ToggleState.On;

      default:
        throw new ValidationException(
          owner,
          executionOptions,
          "itgendhb320",
          StringifyFormat.FormatSafe(
            TranslationsManual.Untranslated(
              owner,
              executionOptions,
              "fenladex_dhb320_msg_par1",
              "The table format '{0}' is unknown. Valid values: box and compact."),
            value));
    }
  }

  public static long ParseMaxRows(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string optionName,
    string? value)
  {
    // -1 is accepted as an alias for 0, meaning no limit; anything below -1 or not a whole number
    // is rejected.
    if (!Int64.TryParse(value?.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long limit)
      || limit < -1)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgendhb321",
        StringifyFormat.FormatSafe(
          TranslationsManual.Untranslated(
            owner,
            executionOptions,
            "fenladex_dhb321_msg_par2",
            "The value '{1}' of the option /{0} is not a whole number of 0 or more. Use 0 or -1 for no limit."),
          optionName,
          value));
    }

    // Clamping turns -1 into 0, so callers only ever see 0 for no limit.
    return Math.Max(0, limit);
  }
}

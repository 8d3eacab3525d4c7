using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// Contains predefined settings.
/// </summary>
public static class PredefinedExportSettings
{
    /// <summary>
    /// Gets the <see cref="ExportSettings"/> for comma separated export to .csv with headers using field and column names.
    /// </summary>
    public static ExportSettings TechnicalCsvWithHeaders = new()
        {
            FieldSeparator = ",",
            RecordSeparators = Draritix.Basics.StringifyFormat.NextLineOptions,
            QuotingCharacter = "\"",
            EscapedQuotingCharacter = "\"\"",
            ExportFormat = ExportFormats.Csv,
            RemoveFieldSeparatorInContent = false,
            RemoveRecordSeparatorInContent = false,
            IncludeHeaders = true,
            HeaderFormat = "{name}",
            ReplaceFieldSeparatorInContent = false,
            ReplaceRecordSeparatorInContent = false,
            ReplacementFieldSeparator = null,
            ReplacementRecordSeparator = null,
            ColumnProperties = null
        };

    /// <summary>
    /// Gets the <see cref="ExportSettings"/> for comma separated export to .csv with headers using singular label.
    /// </summary>
    public static ExportSettings UserCsvWithHeaders = new()
        {
            FieldSeparator = ",",
            RecordSeparators = Draritix.Basics.StringifyFormat.NextLineOptions,
            QuotingCharacter = "\"",
            EscapedQuotingCharacter = "\"\"",
            ExportFormat = ExportFormats.Csv,
            RemoveFieldSeparatorInContent = false,
            RemoveRecordSeparatorInContent = false,
            IncludeHeaders = true,
            HeaderFormat = "{labelsingularcomposed}",
            ReplaceFieldSeparatorInContent = false,
            ReplaceRecordSeparatorInContent = false,
            ReplacementFieldSeparator = null,
            ReplacementRecordSeparator = null,
            ColumnProperties = null
        };

    /// <summary>
    /// Gets the <see cref="ExportSettings"/> for comma separated export to .csv without headers.
    /// </summary>
    public static ExportSettings CsvWithoutHeaders = new()
        { 
            FieldSeparator = ",",
            RecordSeparators = Draritix.Basics.StringifyFormat.NextLineOptions,
            QuotingCharacter = "\"",
            EscapedQuotingCharacter = "\"\"",
            ExportFormat = ExportFormats.Csv,
            RemoveFieldSeparatorInContent = false,
            RemoveRecordSeparatorInContent = false,
            IncludeHeaders = false,
            ReplaceFieldSeparatorInContent = false,
            ReplaceRecordSeparatorInContent = false,
            ReplacementFieldSeparator = null,
            ReplacementRecordSeparator = null,
            ColumnProperties = null
        };

    /// <summary>
    /// Gets the <see cref="ExportSettings"/> for tab separated export to .tsv with headers using field and column names.
    /// </summary>
    public static ExportSettings TechnicalTsvWithHeaders = new()
        {
            FieldSeparator = "\t",
            RecordSeparators = Draritix.Basics.StringifyFormat.NextLineOptions,
            QuotingCharacter = "\"",
            EscapedQuotingCharacter = "\"\"",
            ExportFormat = ExportFormats.Tsv,
            RemoveFieldSeparatorInContent = false,
            RemoveRecordSeparatorInContent = false,
            IncludeHeaders = true,
            HeaderFormat = "{name}",
            ReplaceFieldSeparatorInContent = false,
            ReplaceRecordSeparatorInContent = false,
            ReplacementFieldSeparator = null,
            ReplacementRecordSeparator = null,
            ColumnProperties = null
        };

    /// <summary>
    /// Gets the <see cref="ExportSettings"/> for tab separated export to .tsv with headers using singular label.
    /// </summary>
    public static ExportSettings UserTsvWithHeaders = new()
        {
            FieldSeparator = "\t",
            RecordSeparators = Draritix.Basics.StringifyFormat.NextLineOptions,
            QuotingCharacter = "\"",
            EscapedQuotingCharacter = "\"\"",
            ExportFormat = ExportFormats.Tsv,
            RemoveFieldSeparatorInContent = false,
            RemoveRecordSeparatorInContent = false,
            IncludeHeaders = true,
            HeaderFormat = "{labelsingularcomposed}",
            ReplaceFieldSeparatorInContent = false,
            ReplaceRecordSeparatorInContent = false,
            ReplacementFieldSeparator = null,
            ReplacementRecordSeparator = null,
            ColumnProperties = null
        };

    /// <summary>
    /// Gets the <see cref="ExportSettings"/> for tab separated export to .tsv without headers.
    /// </summary>
    public static ExportSettings TsvWithoutHeaders = new()
        { 
            FieldSeparator = "\t",
            RecordSeparators = Draritix.Basics.StringifyFormat.NextLineOptions,
            QuotingCharacter = "\"",
            EscapedQuotingCharacter = "\"\"",
            ExportFormat = ExportFormats.Tsv,
            RemoveFieldSeparatorInContent = false,
            RemoveRecordSeparatorInContent = false,
            IncludeHeaders = false,
            ReplaceFieldSeparatorInContent = false,
            ReplaceRecordSeparatorInContent = false,
            ReplacementFieldSeparator = null,
            ReplacementRecordSeparator = null,
            ColumnProperties = null
        };

    /// <summary>
    /// Gets the <see cref="ExportSettings"/> for .csv for special output scripting.
    /// </summary>
    public static ExportSettings PipesWithHeadersAndSpecialsRemoved = new()
        {
            FieldSeparator = "|",
            RecordSeparators = Draritix.Basics.StringifyFormat.NextLineOptions,
            ExportFormat = ExportFormats.Csv,
            QuotingCharacter = "",
            EscapedQuotingCharacter = "",
            RemoveFieldSeparatorInContent = false,
            RemoveRecordSeparatorInContent = false,
            IncludeHeaders = true,
            HeaderFormat = "{name}",
            ReplaceFieldSeparatorInContent = true,
            ReplaceRecordSeparatorInContent = true,
            ReplacementFieldSeparator = "-",
            ReplacementRecordSeparator = "-",
            ColumnProperties = null
        };

    /// <summary>
    /// Gets the <see cref="ExportSettings"/> for text export with headers using singular label.
    /// </summary>
    public static ExportSettings Text = new()
        {
            FieldSeparator = "",
            RecordSeparators = Draritix.Basics.StringifyFormat.NextLineOptions,
            QuotingCharacter = "",
            EscapedQuotingCharacter = "",
            ExportFormat = ExportFormats.Text,
            RemoveFieldSeparatorInContent = false,
            RemoveRecordSeparatorInContent = false,
            IncludeHeaders = true,
            HeaderFormat = "{labelsingularcomposed}",
            ReplaceFieldSeparatorInContent = false,
            ReplaceRecordSeparatorInContent = false,
            ReplacementFieldSeparator = null,
            ReplacementRecordSeparator = null,
            ColumnProperties = null
        };
}

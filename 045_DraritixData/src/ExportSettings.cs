namespace Draritix.Data;

/// <summary>
/// How a result set is exported: the format, the separators and quoting of a text export, the headers, and which
/// columns and rows are written. <see cref="PredefinedExportSettings"/> holds the common combinations.
/// </summary>
public class ExportSettings
{
    /// <summary>Format of the export.</summary>
    public ExportFormats ExportFormat { get; set; }

    /// <summary>Text between two fields.</summary>
    public string FieldSeparator { get; set; }

    /// <summary>Texts that end a record; the first is written, all are recognized in content.</summary>
    public string[] RecordSeparators { get; set; }

    /// <summary>Text around a field that needs quoting.</summary>
    public string QuotingCharacter { get; set; }

    /// <summary>Text that replaces the quoting character within a quoted field.</summary>
    public string EscapedQuotingCharacter { get; set; }

    /// <summary>Texts besides the separators and quoting character that make a field need quoting.</summary>
    public List<string> AdditionalNeedQuotingStrings { get; set; }

    /// <summary>Whether field separators are removed from the content of a field.</summary>
    public bool RemoveFieldSeparatorInContent { get; set; }

    /// <summary>Whether record separators are removed from the content of a field.</summary>
    public bool RemoveRecordSeparatorInContent { get; set; }

    /// <summary>Whether field separators in the content of a field are replaced by <see cref="ReplacementFieldSeparator"/>.</summary>
    public bool ReplaceFieldSeparatorInContent { get; set; }

    /// <summary>Whether record separators in the content of a field are replaced by <see cref="ReplacementRecordSeparator"/>.</summary>
    public bool ReplaceRecordSeparatorInContent { get; set; }

    /// <summary>Replacement of field separators in content.</summary>
    public string ReplacementFieldSeparator { get; set; }

    /// <summary>Replacement of record separators in content.</summary>
    public string ReplacementRecordSeparator { get; set; }

    /// <summary>Whether a header row is written.</summary>
    public bool IncludeHeaders { get; set; }

    /// <summary>Format of a header, such as "{name}" or "{label}".</summary>
    public string HeaderFormat { get; set; }

    /// <summary>Properties of the columns by column name, such as their headers; null when none.</summary>
    public ExportSettingColumns ColumnProperties { get; set; }

    /// <summary>Names of the columns exported; null exports all columns.</summary>
    public IEnumerable<string> IncludedColumnNames { get; set; }

    /// <summary>Number of the first row exported; null starts at the first row.</summary>
    public long? FirstRow { get; set; }

    /// <summary>Number of the last row exported; null ends at the last row.</summary>
    public long? LastRow { get; set; }

    /// <summary>Whether at most <see cref="MaxExportingRows"/> rows are exported.</summary>
    public bool LimitRows { get; set; }

    /// <summary>Maximum number of rows exported when <see cref="LimitRows"/> is set.</summary>
    public long? MaxExportingRows { get; set; }

    /// <summary>Whether the SQL statement is included in the export.</summary>
    public bool IncludeSql { get; set; }

    /// <summary>The SQL statement last executed on the server for the result.</summary>
    public string LastServerStatementExecuted { get; set; }

    /// <summary>Name of the file exported to.</summary>
    public string FileName { get; set; }

    /// <summary>Whether the export is written to the file <see cref="FileName"/>.</summary>
    public bool SaveToFile { get; set; }

    /// <summary>Whether the written file is opened afterwards.</summary>
    public bool OpenFile { get; set; }

    /// <summary>Password protecting the exported file; null when none.</summary>
    public string OutputPassword { get; set; }

    /// <summary>Name of the table an export to SQL statements writes to.</summary>
    public string NameTargetTable { get; set; }

    /// <summary>
    /// The settings an export to the format uses when none are given: the predefined settings of CSV, TSV and text
    /// for a user, else headers with the singular labels.
    /// </summary>
    public static ExportSettings GetDefaultExportSettings(ExportFormats exportFormat)
    {
        return exportFormat switch
        {
            ExportFormats.Csv => PredefinedExportSettings.UserCsvWithHeaders,
            ExportFormats.Tsv => PredefinedExportSettings.UserTsvWithHeaders,
            ExportFormats.Text => PredefinedExportSettings.Text,
            _ => new ExportSettings { ExportFormat = exportFormat, IncludeHeaders = true, HeaderFormat = "{labelsingularcomposed}" }
        };
    }
}

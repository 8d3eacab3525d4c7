namespace Draritix.Web.Core.Lists;

/// <summary>
/// Export formats of the paginated lists.
/// </summary>
public static class ListExportFormats
{
    /// <summary>
    /// The query parameter selecting the format.
    /// </summary>
    public const string QueryParameter = "export";

    /// <summary>
    /// The query parameter overriding the export title.
    /// </summary>
    public const string TitleQueryParameter = "title";

    /// <summary>
    /// Comma-separated values, RFC 4180.
    /// </summary>
    public const string Csv = "csv";

    /// <summary>
    /// Office Open XML spreadsheet.
    /// </summary>
    public const string Xlsx = "xlsx";

    /// <summary>
    /// Portable Document Format.
    /// </summary>
    public const string Pdf = "pdf";

    /// <summary>
    /// The CSV content type.
    /// </summary>
    public const string CsvContentType = "text/csv; charset=utf-8";

    /// <summary>
    /// The Xlsx content type.
    /// </summary>
    public const string XlsxContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

    /// <summary>
    /// The PDF content type.
    /// </summary>
    public const string PdfContentType = "application/pdf";
}

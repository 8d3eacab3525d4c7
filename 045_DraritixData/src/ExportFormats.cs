namespace Draritix.Data;

/// <summary>
/// Export formats.
/// </summary>
public enum ExportFormats
{
    /// <summary>
    /// Draritix SQL Html format.
    /// </summary>
    Html,

    /// <summary>
    /// Draritix SQL Xml format.
    /// </summary>
    Xml,

    /// <summary>
    /// Draritix SQL Json format.
    /// </summary>
    Json,

    /// <summary>
    /// Draritix SQL NDJson format.
    /// </summary>
    NdJson,

    /// <summary>
    /// Draritix SQL Microsoft JSON DataSet format.
    /// </summary>
    JsonDataSet,

    /// <summary>
    /// Draritix SQL Atom format.
    /// </summary>
    Atom,

    /// <summary>
    /// Draritix SQL RSS format.
    /// </summary>
    Rss,

    /// <summary>
    /// Draritix SQL Comma-separated value format (CSV).
    /// </summary>
    Csv,

    /// <summary>
    /// Draritix SQL Tabulator-separated value format (TSV).
    /// </summary>
    Tsv,

    /// <summary>
    /// Tabulator-separated value export file with each row from a new line
    /// and each field delimited by an additional tabulator character.
    /// </summary>
    Text,

    /// <summary>
    /// Draritix SQL Office (XLSX) format.
    /// </summary>
    Xlsx,

    /// <summary>
    /// Draritix SQL Microsoft RTF format.
    /// </summary>
    MsRtf,

    /// <summary>
    /// Draritix SQL Microsoft Excel format (version 97-2003 XLS).
    /// </summary>
    MsExcel,

    /// <summary>
    /// Draritix SQL Microsoft Word (Word 97-2003 DOC).
    /// </summary>
    MsWord,

    /// <summary>
    /// Draritix SQL Open XML Paper document format (XPS).
    /// </summary>
    MsXps,

    /// <summary>
    /// SQL INSERT statements.
    /// </summary>
    SqlInsert,

    /// <summary>
    /// SQL SELECT statement.
    /// </summary>
    SqlSelect,

    /// <summary>
    /// SQL CREATE TABLE statement.
    /// </summary>
    SqlCreateTable,

    /// <summary>
    /// Adobe Portable Document Format (PDF).
    /// </summary>
    AdobePdf,

    /// <summary>
    /// Raw data export applicable for queries.
    /// </summary>
    Data,
}

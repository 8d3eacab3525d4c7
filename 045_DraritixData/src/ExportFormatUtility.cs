/*
 * Translates an export format into the code of the function that performs it. It looks the format
 * up in a fixed table and throws a system exception for any format the table lacks.
 */
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data;

public static class ExportFormatUtility
{
    /// <summary>
    /// Several formats share one code: Atom and Rss both map to fenladex_export_to_rss, and MsExcel
    /// and Xlsx both map to fenladex_export_to_excel.
    /// </summary>
    private static Dictionary<ExportFormats, string> exportFormatFunction = new Dictionary<ExportFormats, string>()
    {
        { ExportFormats.AdobePdf, "fenladex_export_to_pdf"},
        { ExportFormats.Atom, "fenladex_export_to_rss"},
        { ExportFormats.Csv, "fenladex_export_to_csv"},
        { ExportFormats.Html, "fenladex_export_to_html"},
        { ExportFormats.Json, "fenladex_export_to_json"},
        { ExportFormats.NdJson, "fenladex_export_to_ndjson"},
        { ExportFormats.JsonDataSet, "fenladex_export_to_json_data_set"},
        { ExportFormats.MsExcel, "fenladex_export_to_excel"},
        { ExportFormats.MsRtf, "fenladex_export_to_rtf"},
        { ExportFormats.MsWord, "fenladex_export_to_word"},
        { ExportFormats.MsXps, "fenladex_export_to_xps"},
        { ExportFormats.Rss, "fenladex_export_to_rss"},
        { ExportFormats.SqlCreateTable, "fenladex_export_to_create_table"},
        { ExportFormats.SqlInsert, "fenladex_export_to_sql"},
        { ExportFormats.SqlSelect, "fenladex_export_to_sql_select"},
        { ExportFormats.Text, "fenladex_export_to_txt"},
        { ExportFormats.Tsv, "fenladex_export_to_tsv"},
        { ExportFormats.Xlsx, "fenladex_export_to_excel"},
        { ExportFormats.Xml, "fenladex_export_to_xml"},
        { ExportFormats.Data, "fenladex_export_as_data"}
    };

    public static string GetFunctionCode(GlobalState owner, ExecutionOptions executionOptions, ExportFormats exportFormat)
    {
        // An ExportFormats value that has no entry in the table ends up in this exception instead
        // of returning null.
        if (!exportFormatFunction.TryGetValue(exportFormat, out var sqlEnumExportFormat))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneft001",
                $"Unknown export format '{exportFormat}'."
            );
        }
        
        return sqlEnumExportFormat;
    }
}

using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  public static partial class UltraGridExtensionMethods
  {
    /// <summary>
    /// The export formats that the screens write themselves (the activity window's list: comma-separated values, an Excel
    /// 2007 workbook, JSON and JSON lines), with their extension and file filter.
    /// </summary>
    public static Dictionary<ExportFormats, ExportFormat> SupportedExportFormats { get; } =
      new Dictionary<ExportFormats, ExportFormat>
      {
        { ExportFormats.Csv,    new ExportFormat("CSV",        true, true, false, true, false, "csv",    "export.csv",    "CSV (*.csv)|*.csv",                true,  true,  true,  true) },
        { ExportFormats.Xlsx,   new ExportFormat("Excel",      true, false, false, true, false, "xlsx",  "export.xlsx",   "Excel (*.xlsx)|*.xlsx",            false, false, false, false) },
        { ExportFormats.Json,   new ExportFormat("JSON",       true, true, false, false, false, "json",  "export.json",   "JSON (*.json)|*.json",             false, false, false, false) },
        { ExportFormats.NdJson, new ExportFormat("JSON lines", true, true, false, false, false, "ndjson", "export.ndjson", "JSON lines (*.ndjson)|*.ndjson", false, false, false, false) }
      };
  }
}

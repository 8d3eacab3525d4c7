/*
 * Turns a list of result sets into an Excel workbook through EPPlus, with one styled worksheet per
 * result set and, when statements were collected, one more worksheet listing SQL statements.
 * ExportToExcel creates an in-memory package through CreateExcelPackage, lets WriteToExcelPackage
 * fill it, and returns the serialized bytes with the "xlsx" extension; callers that own a package
 * can call WriteToExcelPackage on it directly. For each header and data cell, the field's
 * DotnetDataType drives GetFieldNumberFormat and GetHorizontalFieldAlignment, while the field's
 * discretion type decides header comments and cell hyperlinks. After all sheets are written,
 * AutoFitColumns sets column widths from measured or estimated text widths. The static
 * EPPlusInitialized flag is the only state shared between calls; ExportToExcel, CreateExcelPackage
 * and WriteToExcelPackage each set it through ExcelPackageInit before using a package.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Draritix.Basics;
using OfficeOpenXml;
using OfficeOpenXml.Drawing.Vml;
using OfficeOpenXml.Style;
using OfficeOpenXml.Style.XmlAccess;
using System.Runtime.InteropServices;
using System.IO;

namespace Draritix.Data
{
    /// <summary>
    /// Exports result sets to Excel workbooks.
    /// </summary>
    public static class ExcelExport
    {
        /// <summary>
        /// Excel number format codes that GetFieldNumberFormat hands to cells; TimeExcel is the
        /// format chosen for every timespan field.
        /// </summary>
        public const string TimeExcel = "HH:mm:ss";
        /// <summary>
        /// DateExcel is used for datetime values whose hour, minute and second are all zero, and
        /// for datetime headers, where no DateTime value is passed.
        /// </summary>
        public const string DateExcel = "dd-mm-yyyy";
        /// <summary>
        /// DateTimeExcel is used for datetime values that have a time of day and for every
        /// datetimeoffset field, whatever its value.
        /// </summary>
        public const string DateTimeExcel = "dd-mm-yyyy HH:mm:ss";
        public const string YearExcel = "yyyy";

        /// <summary>
        /// Excel with second precision for datetimes (default for datetime datatype).
        /// </summary>
        public const string HiResDateTimeExcel =
            DateTimeExcel;

        /// <summary>
        /// Guards the one-time setting of EPPlusInitialized in ExcelPackageInit; being static, the
        /// lock and the flag are shared by all threads and all packages.
        /// </summary>
        private static readonly object _balanceEPPlusLock = new object();

        /// <summary>
        /// Whether the EPPlus commercial licensing has been initialized.
        /// </summary>
        private static bool EPPlusInitialized = false;

        /// <summary>
        /// Maximum number of links added to a single Excel worksheet.
        /// </summary>
        public const int LINKS_PER_WORKSHEET = 10000;

        /// <summary>
        /// Maximum width of a column.
        /// </summary>
        public const double AUTO_FIT_MAX_WIDTH = 127;

        /// <summary>
        /// Minimum width of a column.
        /// </summary>
        public const double AUTO_FIT_MIN_WIDTH = 4;

        /// <summary>
        /// Returns the number format for the datatype.
        /// </summary>
        /// <param name="owner">General state.</param>
        /// <param name="executionOptions">Execution settings.</param>
        /// <param name="field">Field to get type for.</param>
        /// <param name="value">Value to format.</param>
        /// <returns>Number format definition for Excel.</returns>
        public static string GetFieldNumberFormat(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DatabaseColumn field, object value)
        {
            // Without a field no type is known, so the cell keeps Excel's General format. The
            // switch below compares the lowercase type name; only the datetime branch looks at the
            // value, every other branch ignores it.
            if (field == null)
            {
                return "General";
            }

            switch (field.DotnetDataType)
            {
                // "@" is Excel's text number format, so Excel shows and treats these cells as text
                // rather than as numbers or dates.
                case "char":
                case "guid":
                case "string":
                {
                    return "@";
                }

                // Untyped columns give Excel no hint, so General lets it decide per value.
                case "null":
                case "object":
                {
                    return "General";
                }

                case "datetime":
                {
                    // Header cells pass a null value, which is not a DateTime, so a datetime
                    // header always gets the date-only format; the same happens for a data value
                    // of another runtime type.
                    if (!(value is DateTime dt))
                    {
                        return DateExcel;
                    }

                    // Only hour, minute and second are tested: a value at midnight plus 500
                    // milliseconds still counts as date-only and gets DateExcel, while one at one
                    // second past midnight gets DateTimeExcel.
                    if (dt.Second != 0 || dt.Minute != 0 || dt.Hour != 0)
                    {
                        // Useful when we indeed do have the time.

                        return DateTimeExcel;
                    }

                    // No time part, so only provide a date.
                    return ExcelExport.DateExcel;
                }

                // Timespans are shown as hours, minutes and seconds only.
                case "timespan":
                {
                    return TimeExcel;
                }

                // Unlike datetime, the value is not inspected here, so an offset value at midnight
                // still gets the date-and-time format.
                case "datetimeoffset":
                {
                    return DateTimeExcel;
                }

                // Booleans, single bytes and byte arrays keep General; their alignment comes
                // separately from GetHorizontalFieldAlignment.
                case "boolean":
                case "byte":
                case "byte[]":
                case "sbyte":
                {
                    return "General";
                }

                case "decimal":
                case "double":
                case "float":
                {
                    // Excel will handle this together with the horizontal alignment natively.
                    return "General";
                }

                case "int16":
                case "int32":
                case "int64":
                case "uint16":
                case "uint32":
                case "uint64":
                {
                    // Excel will handle this together with the horizontal alignment natively.
                    return "General";
                }

                // Any type name not listed, including a different spelling or casing of a listed
                // one, ends here with General.
                default:
                {
                    return "General";
                }
            }
        }

        /// <summary>
        /// Returns the horizontal alignment for the datatype.
        /// </summary>
        /// <param name="owner">General state.</param>
        /// <param name="executionOptions">Execution settings.</param>
        /// <param name="field">Field to get type for.</param>
        /// <param name="value">Value to use for formatting.</param>
        /// <returns>Horizontal alignment for Excel.</returns>
        public static ExcelHorizontalAlignment GetHorizontalFieldAlignment(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DatabaseColumn field, object value)
        {
            // Works like GetFieldNumberFormat but never looks at value, so a header (called with
            // null) and every data cell of the same column line up the same way. Example: an int32
            // column is right-aligned in its header and in each data row.
            if (field == null)
            {
                return ExcelHorizontalAlignment.General;
            }

            switch (field.DotnetDataType)
            {
                // Booleans, date and time types, guids and single bytes are centered.
                case "boolean":
                case "datetime":
                case "datetimeoffset":
                case "timespan":
                case "guid":
                case "sbyte":
                case "byte":
                {
                    return ExcelHorizontalAlignment.Center;
                }

                // Text-like types and byte arrays are left-aligned.
                case "string":
                case "char":
                case "byte[]":
                {
                    return ExcelHorizontalAlignment.Left;
                }

                // All numeric types are right-aligned, matching the General number format that
                // GetFieldNumberFormat gives them.
                case "double":
                case "float":
                case "decimal":
                case "int16":
                case "int32":
                case "int64":
                case "uint16":
                case "uint32":
                case "uint64":
                {
                    return ExcelHorizontalAlignment.Right;
                }

                // Untyped and unknown types leave the alignment to Excel's General behaviour.
                case "null":
                case "object":
                default:
                {
                    return ExcelHorizontalAlignment.General;
                }
            }
        }

        /// <summary>
        /// Adds the discretion text as a cell comment on a header cell, but only when
        /// GetDiscretionNote returns one; Public fields get no comment. WriteToExcelPackage calls
        /// it once per header cell, after the cell's value and style are set.
        /// </summary>
        public static void AddDiscretionNote(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ExcelRange heading, DatabaseColumn field)
        {
            string note =
                GetDiscretionNote(owner, executionOptions, field);

            // A null note means the field is Public, so the header stays without a comment.
            if (note != null)
            {
                ExcelVmlDrawingComment comment =
                    heading.AddComment(note, "Draritix Data Discretion (BETA)");

                // AutoFit lets the comment box size itself to the two-line text.
                comment.AutoFit = true;
            }
        }

        /// <summary>
        /// Returns null for Public fields, which is the signal AddDiscretionNote uses to skip the
        /// comment. Any other type yields the label with its level from DiscretionUtility, a
        /// newline, and a fixed tag line that is also the author name used for the comment.
        /// </summary>
        public static string GetDiscretionNote(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DatabaseColumn field)
        {
            DiscretionType discretionType =
                DiscretionUtility.GetTypeOfResult(
                    owner, executionOptions, field);

            if (discretionType == DiscretionType.Public)
            {
                return null;
            }

            return
                DiscretionUtility.GetLabelWithLevel(owner, executionOptions, discretionType)
                + "\n"
                + "Draritix Data Discretion (BETA)";
        }

        /// <summary>
        /// Adds a hyper link for the type and value combination, if supported.
        /// </summary>
        /// <param name="owner">General state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="cell">Cell to update.</param>
        /// <param name="type">Semantic type of an element from a result set.</param>
        /// <param name="value">Value of a cell to link when supported.</param>
        /// <param name="links">Number of links created.</param>
        public static void AddLink(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ExcelRange cell, DiscretionType type, object value, ref int links)
        {
            // The cap is tested before GetLink is called, so once a worksheet has 10000 links the
            // remaining cells keep only their plain value and no more links are looked up. The
            // counter only grows when a link was actually set; a null Uri from GetLink leaves both
            // the count and the cell as they were.
            if (links < ExcelExport.LINKS_PER_WORKSHEET)
            {
                Uri link =
                    DiscretionValues.GetLink(owner, executionOptions, type, value);

                if (link != null)
                {
                    // SetLink also rewrites the value and the font, so the cell looks like a link.
                    ExcelExport.SetLink(cell, link, value);

                    links = links + 1;
                }
            }
        }

        /// <summary>
        /// Sets the link target and the displayed value together, so a caller outside this class
        /// gets a complete link cell from one call; inside WriteToExcelPackage the value was
        /// already written and is written again unchanged.
        /// </summary>
        public static void SetLink(
            ExcelRange cell, Uri link, object value)
        {
            cell.Hyperlink = link;

            cell.Value = value;

            // Underline plus the colour below give the cell the usual look of a link; the data
            // style's fill stays in place.
            cell.Style.Font.UnderLine = true;

            // Default Excel hyperlink blue.
            cell.Style.Font.Color.SetColor(255, 5, 99, 193);
        }

        /// <summary>
        /// Double-checked flag: the unlocked test lets every later call return without taking the
        /// lock, and the second test inside the lock stops two concurrent first callers from both
        /// acting. Nothing in this class ever clears the flag, so once set it stays true.
        /// </summary>
        public static void ExcelPackageInit(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            if (!ExcelExport.EPPlusInitialized)
            {
                lock (_balanceEPPlusLock)
                {
                    if (!ExcelExport.EPPlusInitialized)
                    {
                        ExcelExport.EPPlusInitialized = true;
                    }
                }
            }
        }

        /// <summary>
        /// With no stream the package starts empty in memory; with a stream it is opened from that
        /// stream, using password for an encrypted workbook. The caller owns the returned package
        /// and must dispose it, as ExportToExcel does with a using block.
        /// </summary>
        public static ExcelPackage CreateExcelPackage(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Stream stream = null,
            string password = null)
        {
            // Makes sure the shared flag is set even when this method is the first entry point
            // used.
            ExcelPackageInit(owner, executionOptions);

            // Choosing by stream keeps a single factory for both new and existing workbooks; a
            // null password is passed through as it is.
            ExcelPackage package =
                stream == null
                    ? new ExcelPackage()
                    : new ExcelPackage(stream, password);

            return package;
        }

        /// <summary>
        /// Builds a fresh in-memory workbook, fills it through WriteToExcelPackage and returns the
        /// extension together with the bytes. Any failure is rethrown unchanged after the export
        /// context has been added to its Data. Since WriteToExcelPackage adds its own entries under
        /// "write" keys, a failure raised there carries both sets of context.
        /// </summary>
        public static (string, byte[]) ExportToExcel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager manager,
            ExportSettings exportSettings,
            List<ResultSet> resultSets,
            string url,
            string generatedByApplicationName, string generatedByApplicationVersion,
            string subject)
        {
            try
            {
                // CreateExcelPackage and WriteToExcelPackage call this again; those extra calls
                // end at the first flag check.
                ExcelPackageInit(
                    owner, executionOptions);

                byte[] bytes;
                string extension;

                using (ExcelPackage package = ExcelExport.CreateExcelPackage(owner, executionOptions))
                {
                    WriteToExcelPackage(
                        owner,
                        executionOptions,
                        manager,
                        package,
                        exportSettings,
                        resultSets,
                        url,
                        generatedByApplicationName, generatedByApplicationVersion,
                        subject);

                    // GetAsByteArray runs inside the using block, before the package is disposed,
                    // and serializes the workbook with the compression and encryption that
                    // WriteToExcelPackage configured.
                    extension = "xlsx";
                    bytes = package.GetAsByteArray();
                }

                // The extension is fixed; the tuple keeps the shape open for callers that handle
                // several formats.
                return (extension, bytes);
            }
            catch (Exception e)
            {
                // Keys use the "result" prefix so they can be told apart from the "write" keys
                // added for the same values deeper down. Null-conditional access keeps this block
                // itself from throwing when settings or result sets were missing.
                e.Data
                    .AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-excel-result-export-format",
                        exportSettings?.ExportFormat);
                e.Data
                    .AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-excel-result-export-file-name",
                        exportSettings?.FileName);
                e.Data
                    .AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-excel-result-export-last-statement",
                        exportSettings?.LastServerStatementExecuted);
                e.Data
                    .AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-excel-result-set-count",
                        resultSets?.Count);
                e.Data
                    .AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-excel-result-url",
                        url);
                e.Data
                    .AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-excel-result-subject",
                        subject);
                e.Data
                    .AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-excel-result-application-name",
                        generatedByApplicationName);
                e.Data
                    .AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-excel-result-application-version",
                        generatedByApplicationVersion);

                // A bare throw keeps the original exception type and stack trace, now with the
                // extra Data entries.
                throw;
            }
        }

        /// <summary>
        /// Fills a package with one worksheet per result set and then, if any SQL was collected,
        /// one SQL worksheet, and finally auto-fits the columns. Each result set gets an optional
        /// header row, its data rows, best-fit columns and a workbook name over its data range.
        /// Nested catches add context at three levels, the field, the result set and the whole
        /// call, each rethrowing. Worksheet and range names come from the audit name or fall back
        /// to the sheet index, so two result sets with the same audit name produce the same names.
        /// </summary>
        public static void WriteToExcelPackage(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager manager,
            ExcelPackage package,
            ExportSettings exportSettings,
            List<ResultSet> resultSets,
            string url,
            string generatedByApplicationName, string generatedByApplicationVersion,
            string subject)
        {
            try
            {
                // The four checks run in this order with separate codes; a null list and an empty
                // list give the same message but different codes, so the code tells them apart.
                if (exportSettings == null)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgeneet012",
                        "Missing export settings.");
                }

                if (package == null)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgeneet013",
                        "Missing package.");
                }

                if (resultSets == null)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgeneet014",
                        "Missing result sets.");
                }

                // An empty list is refused here, so the loop below always writes at least one
                // worksheet.
                if (!resultSets.Any())
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgeneet015",
                        "Missing result sets.");
                }

                ExcelPackageInit(
                    owner, executionOptions);

                // manager may be null; userInformation is then null and author, company, language
                // and the header's user name fall back or stay empty.
                UserInformation userInformation = manager?.GetUserInformation(owner, executionOptions);

                List<string> keywords = new List<string>();

                // The keyword list holds only the subject, and only when it is not empty.
                if (!string.IsNullOrEmpty(subject))
                {
                    keywords.Add(subject);
                }

                // From here on the package is configured before any sheet exists: best
                // compression, AES-256 encryption switched on only for a non-empty OutputPassword,
                // and the standard document properties, with Created taken in UTC and Category and
                // Comments explicitly cleared.
                string languageCode = userInformation?.Language;

                // Packages can become quite large.
                package.Compression = CompressionLevel.BestCompression;

                package.Encryption.Algorithm = EncryptionAlgorithm.AES256;
                package.Encryption.IsEncrypted =
                    !string.IsNullOrEmpty(exportSettings.OutputPassword);
                package.Encryption.Password = exportSettings.OutputPassword;

                package.Workbook.Properties.Application =
                    generatedByApplicationName;
                package.Workbook.Properties.Author =
                    userInformation?.FullName;
                package.Workbook.Properties.Category =
                    null;
                package.Workbook.Properties.Comments =
                    null;
                package.Workbook.Properties.Company =
                    userInformation?.CompanyName;
                package.Workbook.Properties.Created =
                    DateTime.UtcNow;
                package.Workbook.Properties.Keywords =
                    StringifyFormat.JoinNull(", ", keywords);
                package.Workbook.Properties.Status =
                    @"Downloaded";
                package.Workbook.Properties.Subject =
                    subject;
                package.Workbook.Properties.Title =
                    subject;

                // Additional properties for platform-related information.

                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-application-name",
                    generatedByApplicationName);
                // SetCustomPropertyValue skips null and empty values, so each of these custom
                // properties only appears when there is something to record.
                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-application-version",
                    generatedByApplicationVersion);
                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-subject",
                    subject);
                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-language-code",
                    languageCode);

                // GUI information.
                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-billing-id",
                    executionOptions.BillingId);
                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-client-identifier",
                    executionOptions.CallerClientIdentifier);
                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-client-info",
                    executionOptions.CallerClientInfo);
                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-client-version",
                    executionOptions.CallerClientVersion);
                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-gui-action",
                    executionOptions.GuiAction);
                // The address is converted with GetDatabaseString only when present; without one
                // the value is null and no property is written.
                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-gui-external-ip-v6-address",
                    executionOptions.GuiExternalIpV6Address
                        ?.GetDatabaseString());
                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-gui-module-name",
                    executionOptions.GuiModuleName);
                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-gui-module-version",
                    executionOptions.GuiModuleVersion);
                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-request-id",
                    executionOptions.RequestId);
                ExcelExport.SetCustomPropertyValue(
                    owner, executionOptions, package,
                    @"draritix-user-email-address",
                    executionOptions.UserEmailAddress);


                // Formatting Header.
                ExcelNamedStyleXml styleHead = package.Workbook.Styles.CreateNamedStyle("BRIBETRA-Head");
                // Both named styles must exist before cells refer to them through StyleName below;
                // header cells get bold white text on a solid fill.
                styleHead.Style.Font.Bold = true;
                styleHead.Style.Fill.PatternType = ExcelFillStyle.Solid;
                styleHead.Style.Fill.BackgroundColor.SetColor(255, 0, 112, 192);
                styleHead.Style.Font.Color.SetColor(255, 255, 255, 255);

                // Formatting Data.
                ExcelNamedStyleXml styleData = package.Workbook.Styles.CreateNamedStyle("BRIBETRA-Data");
                // Data cells get a regular, greyish font on a lighter solid fill; the alignment
                // and number format set per cell later go on top of this style.
                styleData.Style.Font.Bold = false;
                styleData.Style.Fill.PatternType = ExcelFillStyle.Solid;
                styleData.Style.Fill.BackgroundColor.SetColor(255, 226, 239, 218);
                styleData.Style.Font.Color.SetColor(255, 89, 89, 89);

                // Counts result sets written completely; it numbers fallback sheet names and range
                // names and is advanced only at the end of a successful iteration.
                int sheetIndex = 1;

                // Pairs of worksheet name and SQL statement, gathered over all result sets so that
                // one SQL worksheet can be added after the loop.
                List<(string, string)> sqlStatements =
                    new List<(string, string)>();

                DraritixTrace
                    .WriteLine(
                        owner, executionOptions,
                        $"Fill workbook with {resultSets.Count:N0} result sets.",
                        "itgeneet004",
                        LoggingLevel.Info,
                        null,
                        null,
                        null,
                        resultSets.Count);

                foreach (ResultSet resultSet in resultSets)
                {
                    // Declared outside the try so the catch below can report the row reached when
                    // something failed.
                    int rowIndex = 1;

                    try
                    {
                        // The scope decides which columns and rows of this result set are exported
                        // and whether its SQL is collected.
                        ResultSetExportScope scope =
                            ResultSetExportScope
                                .Create(
                                    owner,
                                    executionOptions,
                                    resultSet,
                                    exportSettings);

                        // Zero-based indexes into resultSet.Fields and into each row, in output
                        // order; output columns are numbered 1, 2, 3 and so on in that order.
                        // Example: positions 4 and 0 put field 4 in column A and field 0 in column
                        // B.
                        int[] columnPositions = scope
                            .GetColumnPositions(
                                resultSet);

                        string resultSetName =
                            resultSet.AuditInformation?.Name;

                        // Without an audit name the translated template is filled with the sheet
                        // index, so the first unnamed result set is numbered 1.
                        if (string.IsNullOrEmpty(resultSetName))
                        {
                            resultSetName =
                                Helpers
                                    .Translations
                                    .GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        @"fenladex_sql_excel_sheet_name_par1")
                                    .FormatSafe(sheetIndex);
                        }

                        // Create the worksheet.
                        ExcelWorksheet excelWorksheet = package.Workbook.Worksheets.Add(resultSetName);

                        // The same name is written again after Add.
                        excelWorksheet.Name = resultSetName;

                        // The result set's own SQL wins; the last statement executed on the server
                        // is used only when the audit has none, and nothing is collected when both
                        // are empty.
                        if (scope.IncludeSqlStatement)
                        {
                            string sqlStatement =
                                resultSet
                                    .AuditInformation?
                                    .SqlStatement;

                            if (string.IsNullOrEmpty(sqlStatement))
                            {
                                sqlStatement =
                                    exportSettings
                                        .LastServerStatementExecuted;
                            }

                            if (!string.IsNullOrEmpty(sqlStatement))
                            {
                                sqlStatements.Add((resultSetName, sqlStatement));
                            }
                        }

                        // The user's full name wins, with the e-mail address from the options as
                        // fallback.
                        string userName =
                            userInformation?.FullName
                            ?? executionOptions.UserEmailAddress;

                        // "&A" is Excel's header code for the worksheet name, so the first-page
                        // header shows user, sheet name and company from left to right, each only
                        // when not empty.
                        string pageInformation
                            = "&A";

                        string companyName = userInformation?.CompanyName;

                        if (!string.IsNullOrEmpty(userName))
                        {
                            excelWorksheet.HeaderFooter.FirstHeader.LeftAlignedText = userName;
                        }

                        if (!string.IsNullOrEmpty(pageInformation))
                        {
                            excelWorksheet.HeaderFooter.FirstHeader.CenteredText = pageInformation;
                        }

                        if (!string.IsNullOrEmpty(companyName))
                        {
                            excelWorksheet.HeaderFooter.FirstHeader.RightAlignedText = companyName;
                        }

                        // "&D" and "&T" are Excel's codes for print date and time; "&P" and "&N"
                        // below are page number and page count, passed into the translated
                        // page-numbering template.
                        string certaintyInformation =
                            "&D"
                            + " "
                            + "&T";

                        // When both name and version are null, the concatenation still yields a
                        // single space, which is not empty, so the centred footer is set to it.
                        string generatedByPackageInformation =
                              generatedByApplicationName
                              + " "
                              + generatedByApplicationVersion;

                        string pageCountingFormatInformation =
                            Helpers
                                .Translations
                                .GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    @"fenladex_sql_excel_page_numbering_fmt_par2")
                                .FormatSafe(
                                    "&P",
                                    "&N");

                        if (!string.IsNullOrEmpty(certaintyInformation))
                        {
                            excelWorksheet.HeaderFooter.FirstFooter.LeftAlignedText = certaintyInformation;
                        }

                        if (!string.IsNullOrEmpty(generatedByPackageInformation))
                        {
                            excelWorksheet.HeaderFooter.FirstFooter.CenteredText = generatedByPackageInformation;
                        }

                        if (!string.IsNullOrEmpty(pageCountingFormatInformation))
                        {
                            excelWorksheet.HeaderFooter.FirstFooter.RightAlignedText = pageCountingFormatInformation;
                        }

                        // The named range starts here: at the header row when headers are written,
                        // otherwise at the first data row, both row 1.
                        int headerRowIndex = rowIndex;

                        // Write headers.
                        if (exportSettings.IncludeHeaders)
                        {
                            DraritixTrace
                                .WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Add {columnPositions.Length:N0} Excel headers to worksheet '{resultSetName}'.",
                                    "itgeneet005",
                                    LoggingLevel.Info,
                                    null,
                                    null,
                                    null,
                                    columnPositions.Length);

                            // Output column counter, 1-based and independent of the field
                            // positions being read.
                            int columnIndex = 1;

                            foreach (int columnIndex0 in columnPositions)
                            {
                                DatabaseColumn field =
                                    resultSet.Fields[columnIndex0];

                                try
                                {
                                    // The label comes from ExpandHeaderLabel with the configured
                                    // header format and column properties, is then translated and
                                    // trimmed; a null translation leaves the header cell without a
                                    // value.
                                    string fieldName =
                                        Helpers
                                            .Translations
                                            .GetTranslation(
                                                owner,
                                                executionOptions,
                                                DataUtility.ExpandHeaderLabel(
                                                    owner,
                                                    executionOptions,
                                                    exportSettings.HeaderFormat,
                                                    exportSettings.ColumnProperties,
                                                    field))?
                                            .Trim();

                                    var cell =
                                        excelWorksheet.Cells[rowIndex, columnIndex];

                                    cell.Value = fieldName;
                                    // The named style is assigned first; the alignment and number
                                    // format set next apply on top of it for this cell only.
                                    cell.StyleName = "BRIBETRA-Head";

                                    cell.Style.VerticalAlignment = ExcelVerticalAlignment.Top;

                                    // Align headers as data.
                                    cell.Style.HorizontalAlignment =
                                        ExcelExport.GetHorizontalFieldAlignment(
                                            owner,
                                            executionOptions,
                                            field,
                                            null);

                                    // Force number format on cell.
                                    cell.Style.Numberformat.Format =
                                        ExcelExport.GetFieldNumberFormat(
                                            owner,
                                            executionOptions,
                                            field,
                                            null);

                                    // Headers get the discretion comment; data cells get links
                                    // instead, further down.
                                    ExcelExport.AddDiscretionNote(
                                        owner, executionOptions,
                                        cell, field);

                                    // Advanced only after the whole header cell succeeded; a
                                    // failure leaves the loop through the rethrow.
                                    columnIndex++;
                                }
                                catch (Exception e2)
                                {
                                    // The field name identifies the failing column; the exception
                                    // then reaches the per-result-set catch, which adds more
                                    // context.
                                    e2.Data.AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        @"draritix-excel-write-field-name",
                                        field.Name);

                                    throw;
                                }
                            }

                            // Data starts one row below the headers; without headers it starts at
                            // row 1.
                            rowIndex++;
                        }

                        // Materialized once, so the count logged and the rows written come from
                        // the same list.
                        List<ISparseArray> filteredRows =
                            scope.SelectRows(resultSet.Data)
                                .ToList();

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Add {filteredRows.Count:N0} rows of data to the Excel worksheet '{resultSetName}'.",
                            "itgeneet006",
                            LoggingLevel.Info,
                            null,
                            null,
                            null,
                            filteredRows.Count);

                        // Discretion types are computed once per distinct position instead of once
                        // per cell; Distinct matters because a position listed twice would make
                        // ToDictionary throw on the duplicate key.
                        Dictionary<int, DiscretionType> typesByPosition =
                            columnPositions
                                .Distinct()
                                .ToDictionary(
                                    c => c,
                                    c =>
                                        DiscretionUtility.GetTypeOfResult(
                                            owner, executionOptions,
                                            resultSet.Fields[c]));

                        // Write data.
                        int links = 0;

                        // links restarts at zero for every result set, so the 10000-link cap in
                        // AddLink applies per worksheet.
                        foreach (ISparseArray row in filteredRows)
                        {
                            // Cancellation is checked once per row, so a cancelled export stops
                            // between rows with an OperationCanceledException that passes through
                            // the catches with context added.
                            executionOptions.CancellationToken.ThrowIfCancellationRequested();

                            int columnIndex = 1;

                            foreach (int columnIndex0 in columnPositions)
                            {
                                DatabaseColumn field =
                                    resultSet.Fields[columnIndex0];
                                // The row is read with the same zero-based position as the field.
                                object value = row[columnIndex0];

                                // Write value.
                                ExcelRange cell =
                                    excelWorksheet.Cells[rowIndex, columnIndex];

                                // Style, alignment and format are applied even when the value is
                                // null, so empty cells still match the rest of their column.
                                cell.StyleName = "BRIBETRA-Data";

                                cell.Style.VerticalAlignment = ExcelVerticalAlignment.Top;

                                // Force alignment on cell by datatype.
                                cell.Style.HorizontalAlignment =
                                    ExcelExport.GetHorizontalFieldAlignment(
                                        owner,
                                        executionOptions,
                                        field,
                                        value);

                                // Force number format on cell.
                                cell.Style.Numberformat.Format =
                                    ExcelExport.GetFieldNumberFormat(
                                        owner,
                                        executionOptions,
                                        field,
                                        value);

                                // A null value leaves the cell empty and never gets a link; only
                                // cells holding a value are offered to AddLink.
                                if (value != null)
                                {
                                    cell.Value = value;

                                    ExcelExport.AddLink(
                                        owner,
                                        executionOptions,
                                        cell,
                                        typesByPosition[columnIndex0],
                                        value,
                                        ref links);
                                }

                                columnIndex++;
                            }

                            rowIndex++;
                        }

                        // Best fit all columns.

                        DraritixTrace
                            .WriteLine(
                                owner, executionOptions,
                                $"Fit Excel worksheet '{resultSetName}' contents of {columnPositions.Length:N0} columns.",
                                "itgeneet007",
                                LoggingLevel.Info,
                                null,
                                null,
                                null,
                                columnPositions.Length);

                        // BestFit is set on the first columnPositions.Length columns;
                        // AutoFitColumns later sets explicit widths on these columns as well.
                        for (var i = 1; i <= columnPositions.Length; i++)
                        {
                            excelWorksheet.Column(i).BestFit = true;
                        }

                        // Name the range of data.
                        int ultimateRowIndex = Math.Max(rowIndex - 1, headerRowIndex);

                        // The last row is rowIndex - 1 but never above the header row. Example:
                        // headers plus 3 data rows leave rowIndex at 5, so the range covers rows 1
                        // to 4; no headers and no rows leave rowIndex at 1, and the max keeps the
                        // range on row 1 instead of row 0.
                        ExcelRange dataRange = excelWorksheet
                            .Cells[headerRowIndex, 1, ultimateRowIndex, columnPositions.Length];

                        string nameOfExcelRange =
                            resultSet.AuditInformation?.Name;

                        // The fallback uses the same sheetIndex as the fallback worksheet name,
                        // giving names such as resultset1 and resultset2.
                        if (string.IsNullOrEmpty(nameOfExcelRange))
                        {
                            nameOfExcelRange = $"resultset{sheetIndex}";
                        }

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Assign Excel name '{nameOfExcelRange}' the range '{dataRange}' on worksheet '{resultSetName}'.",
                            "itgeneet008",
                            LoggingLevel.Info);

                        // If EPPlus rejects the name with an ArgumentException, name and range are
                        // attached and it is rethrown as a DraritixSystemException holding the
                        // original as inner exception; that new exception then also passes the
                        // per-result-set catch below.
                        try
                        {
                            package.Workbook.Names
                                .Add($"{nameOfExcelRange}", dataRange);
                        }
                        catch (ArgumentException eae)
                        {
                            eae.Data
                                .AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-excel-range-name",
                                    nameOfExcelRange);
                            eae.Data
                                .AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-excel-range-definition",
                                    dataRange);

                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgeneet011",
                                $"Could not add range '{nameOfExcelRange}' to Excel workbook.",
                                innerException: eae);
                        }

                        // Reached only when the whole result set, including its range name, was
                        // written.
                        sheetIndex++;
                    }
                    catch (Exception e2)
                    {
                        // Sizes and position locate the failure; sheetIndex is still the index of
                        // the failing result set, as it was not advanced.
                        e2.Data
                            .AddOrKeepUntyped(
                                owner, executionOptions,
                                "draritix-excel-columns-count",
                                resultSet?.Fields?.Count);
                        e2.Data
                            .AddOrKeepUntyped(
                                owner, executionOptions,
                                "draritix-excel-rows-count",
                                resultSet?.Data?.Count);
                        e2.Data
                            .AddOrKeepUntyped(
                                owner, executionOptions,
                                "draritix-excel-sheet-index",
                                sheetIndex);
                        e2.Data
                            .AddOrKeepUntyped(
                                owner, executionOptions,
                                "draritix-excel-row-index",
                                rowIndex);

                        throw;
                    }
                }

                // Stays null when no statements were collected, so AutoFitColumns gets an empty
                // skip list.
                string addedWorksheetName = null;

                if (sqlStatements.Count > 0)
                {
                    // Added after all result sheets, so it is the last worksheet; its name may
                    // carry a number and is returned so that auto-fit can skip it and keep its
                    // fixed widths.
                    addedWorksheetName = AddSqlSheetToPackage(
                        owner,
                        executionOptions,
                        package, sqlStatements, styleHead.Name);
                }

                // Auto-fit failures are only logged as a warning, so the export still succeeds
                // with the widths set up to that point.
                try
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"Auto-fit columns on Excel workbook.",
                        "itgeneet009",
                        LoggingLevel.Info);

                    ExcelExport
                        .AutoFitColumns(
                            owner,
                            executionOptions,
                            package,
                            AUTO_FIT_MAX_WIDTH,
                            AUTO_FIT_MIN_WIDTH,
                            addedWorksheetName == null
                                ? Array.Empty<string>()
                                : new[] { addedWorksheetName });
                }
                catch (Exception exception)
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"Auto fitting the columns failed with error: " + exception,
                        "itgeneet010",
                        LoggingLevel.Warning);
                }
            }
            catch (Exception e)
            {
                // Same context as in ExportToExcel under "write" keys; the null-conditional access
                // keeps this block from failing when the checks above threw for missing settings
                // or result sets.
                e.Data
                    .AddOrKeepUntyped(owner,
                        executionOptions,
                        "draritix-excel-write-export-format",
                        exportSettings?.ExportFormat);
                e.Data
                    .AddOrKeepUntyped(owner,
                        executionOptions,
                        "draritix-excel-write-export-file-name",
                        exportSettings?.FileName);
                e.Data
                    .AddOrKeepUntyped(owner,
                        executionOptions,
                        "draritix-excel-write-export-last-statement",
                        exportSettings?.LastServerStatementExecuted);
                e.Data
                    .AddOrKeepUntyped(owner,
                        executionOptions,
                        "draritix-excel-write-set-count",
                        resultSets?.Count);
                e.Data
                    .AddOrKeepUntyped(owner,
                        executionOptions,
                        "draritix-excel-write-url",
                        url);
                e.Data
                    .AddOrKeepUntyped(owner,
                        executionOptions,
                        "draritix-excel-write-subject",
                        subject);
                e.Data
                    .AddOrKeepUntyped(owner,
                        executionOptions,
                        "draritix-excel-write-application-name",
                        generatedByApplicationName);
                e.Data
                    .AddOrKeepUntyped(owner,
                        executionOptions,
                        "draritix-excel-write-application-version",
                        generatedByApplicationVersion);

                throw;
            }
        }

        /// <summary>
        /// Adds one worksheet with a row per collected statement: the source worksheet name in
        /// column A in the header style, and the SQL text, top-aligned and wrapped, in column B.
        /// Returns the name actually used, which may end in a number to avoid a clash with an
        /// existing sheet.
        /// </summary>
        private static string AddSqlSheetToPackage(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ExcelPackage package,
            List<(string sheetName, string sqlStatement)> sqlStatements,
            string styleHeadName)
        {
            string baseWorksheetName =
                Helpers.Translations
                    .GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_statement");

            // Capping at 27 characters leaves room for a space and a number of up to three digits
            // within Excel's 31-character limit for sheet names.
            if (baseWorksheetName.Length > 27)
            {
                baseWorksheetName =
                    baseWorksheetName.Substring(0, 27);
            }

            string worksheetName = baseWorksheetName;

            // Numbering starts at 2: a base name N that is taken becomes N 2, then N 3, until a
            // name is free.
            int suffix = 2;

            // The comparison is exact and case-sensitive; the loop ends at the first name not yet
            // in the workbook.
            while (package.Workbook.Worksheets.Any(sheet => sheet.Name == worksheetName))
            {
                // InvariantCulture keeps the number in plain digits whatever the current culture.
                worksheetName = baseWorksheetName + @" " + suffix.ToString(CultureInfo.InvariantCulture);

                suffix++;
            }

            ExcelWorksheet worksheet = package.Workbook.Worksheets.Add(worksheetName);

            int rowIndex = 1;

            foreach ((string sheetName, string sqlStatement) in sqlStatements)
            {
                ExcelRange cell =
                    worksheet.Cells[rowIndex, 1];

                cell.Value = sheetName;
                // Reuses the header named style created by WriteToExcelPackage, so this method
                // needs that style to exist in the package.
                cell.StyleName = styleHeadName;

                cell.Style.VerticalAlignment = ExcelVerticalAlignment.Top;

                ExcelRange cell3 =
                    worksheet.Cells[rowIndex, 2];

                cell3.Value = sqlStatement;

                cell3.Style.VerticalAlignment = ExcelVerticalAlignment.Top;
                // Wrapping lets long statements grow downward within the fixed column width
                // instead of running across the sheet.
                cell3.Style.WrapText = true;

                rowIndex++;
            }

            // Fixed widths; WriteToExcelPackage passes this sheet's name to AutoFitColumns as one
            // to skip, so they stay.
            worksheet.Column(1).Width = 24.0;
            worksheet.Column(2).Width = 100.0;

            DraritixTrace
                .WriteLine(
                    owner, executionOptions,
                    $"Add {sqlStatements.Count:N0} SQL statements to the Excel worksheet '{worksheetName}'.",
                    "itgeneet018",
                    LoggingLevel.Info,
                    null,
                    null,
                    null,
                    sqlStatements.Count);

            return worksheetName;
        }

        /// <summary>
        /// Auto-size columns, based upon:
        ///
        ///    https://stackoverflow.com/questions/14568435/epplus-openxml-autofit-after-data-is-populated/33436985#33436985
        /// </summary>
        /// <param name="owner">General state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="package">Package to use.</param>
        /// <param name="maxWidth">Maximum width of a column</param>
        /// <param name="minWidth">Minimum width of a column</param>
        /// <param name="skipWorksheets">Optional worksheets to skip.</param> 
        public static void AutoFitColumns(GlobalState owner, ExecutionOptions executionOptions,
            ExcelPackage package, 
            double maxWidth = AUTO_FIT_MAX_WIDTH, double minWidth = AUTO_FIT_MIN_WIDTH,
            params string[] skipWorksheets)
        {
            // 255 is Excel's maximum column width, so a larger cap is refused before any work;
            // minWidth must be at least 1.
            if (maxWidth > 255)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgeneet002",
                    $"Maximum width {maxWidth:N0} exceeds the limit of {255:N0}.");
            }

            if (minWidth < 1)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgeneet003",
                    $"Minimum width {minWidth:N0} smaller than the minimum limit of {1:N0}.");
            }

            // GDI+ objects used for measuring text; they stay null off Windows and are disposed in
            // the finally block in reverse order of creation.
            Font fnt = null;
            Bitmap btmp = null;
            Graphics gdc = null;

            try
            {
                // The font uses the first worksheet's default font name at size 11, and a 1x1
                // bitmap provides a Graphics that measures in pixels.
                if (OsPlatformUtility.IsWindows())
                {
                    fnt =
                        new Font(
                            package.Workbook.Worksheets.First().Cells.Style.Font.Name,
                            11);
                    btmp = new Bitmap(1, 1);
                    gdc = Graphics.FromImage(btmp);
                    gdc.PageUnit = GraphicsUnit.Pixel;
                }
                else
                {
                    // Measuring strings does not work on Linux; use an estimate.
                    fnt = null;
                    btmp = null;
                    gdc = null;
                }

                // The width of four spaces is padding added to every measured text; on the
                // estimate path it is 4 × 6.5 = 26.
                SizeF space = MeasureString("    ", gdc, fnt);
                
                // Worksheets whose name is in skipWorksheets keep their widths; the match is exact
                // and case-sensitive.
                foreach (var worksheet in package.Workbook.Worksheets.Where(ews => !skipWorksheets.Any(s => s == ews.Name)))
                {
                    // Determine width based upon column values; number of cells limited to speed up processing. 

                    for (var iCol = 1; iCol <= (worksheet.Dimension?.End.Column ?? 0); iCol++)
                    {
                        // Columns run from 1 to the last used column; an empty worksheet has no
                        // Dimension, so the column loop does not run for it.
                        var txt =
                            string.Empty;

                        // The helper is zero-based, hence iCol - 1: column 1 becomes "A" and the
                        // range "A:A".
                        string colString = 
                            ColNumberToColAlpha(owner, executionOptions, iCol - 1);
                        string colRange = $"{colString}:{colString}"; // Col 'F:F'

                        int rowCount = 0;

                        // Only the longest displayed text is kept; the counter test comes after
                        // the comparison, so at most 102 cells per column are looked at before the
                        // break.
                        foreach (var rngCol in worksheet.Cells[colRange])
                        {
                            // Contains the longest text on first rows.

                            if (rngCol.Text.Length > txt.Length)
                            {
                                txt = rngCol.Text;
                            }

                            if (rowCount > 100)
                            {
                                // Limit to speed up.
                                break;
                            }

                            rowCount++;
                        }
                        
                        double width;

                        // A text longer than maxWidth characters takes maxWidth at once, without
                        // measuring.
                        if (txt.Length > maxWidth)
                        {
                            width = maxWidth;
                        }
                        else
                        {
                            try
                            {
                                // Measured width plus padding, divided by 7, gives the Excel
                                // width. Example on the estimate path: 10 characters measure 65,
                                // plus 26 is 91, giving 13; an empty column gives 26 / 7, about
                                // 3.7, which the clamp below raises to 4.
                                width =
                                    (MeasureString(txt, gdc, fnt).Width + space.Width) / 7;
                            }
                            catch (ExternalException)
                            {
                                // Fails occasionally; approach below.
                                width = txt.Length * 1.2;
                            }

                            // Clamped to the range minWidth to maxWidth, also when the fallback of
                            // 1.2 per character was used.
                            if (width > maxWidth)
                            {
                                width = maxWidth;
                            }
                            else if (width < minWidth)
                            {
                                width = minWidth;
                            }
                        }

                        // The explicit width is set for every visited column, replacing whatever
                        // width the column had.
                        worksheet.Column(iCol).Width = width;
                    }
                }
            }
            finally
            {
                // Null-conditional disposal covers both the non-Windows path and a failure before
                // all three objects were created.
                gdc?.Dispose();
                btmp?.Dispose();
                fnt?.Dispose();
            }
        }

        /// <summary>
        /// Uses GDI+ when both Graphics and Font exist, with a layout width of 10000 pixels;
        /// otherwise estimates 6.5 per character and a fixed height of 20, treating a null text as
        /// empty.
        /// </summary>
        private static SizeF MeasureString(
            string txt, Graphics gdc, 
            Font fnt)
        {
            if (gdc == null || fnt == null)
            {
                return new SizeF(6.5f * (txt?.Length ?? 0), 20);
            }

            return gdc.MeasureString
                (txt, fnt, 10000);
        }

        /// <summary>
        /// Converts a zero-based column number into an Excel column name.
        /// </summary>
        /// <param name="owner">General state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="columnNumber">The column number to convert.</param>
        /// <returns>Excel column name.</returns>
        private static string ColNumberToColAlpha(
            GlobalState owner,
            ExecutionOptions executionOptions, long columnNumber)
        {
            // Zero-based: 0 is "A" and 25 is "Z"; negative numbers are refused with an exception.
            if (columnNumber < 0)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgeneet001",
                    $"The Excel column with number {columnNumber} does not exist. Only use positive column numbers.");
            }

            // Base 26 without a zero digit: the remainder picks the last letter (65 is 'A'), and
            // quotient minus one is converted recursively for the letters before it. Example: 27
            // gives quotient 1 and remainder 1, so "A" plus "B" makes "AB"; 702 gives 27 and 0,
            // and 26 becomes "AA", so the result is "AAA".
            long dividend = columnNumber / 26;
            int remainder = (int) (columnNumber % 26) + 65;

            if (dividend > 0)
            {
                return ColNumberToColAlpha(owner, executionOptions, dividend - 1) + char.ConvertFromUtf32(remainder);
            }
            else
            {
                return char.ConvertFromUtf32(remainder);
            }
        }

        public static void SetCustomPropertyValue(GlobalState owner, ExecutionOptions executionOptions, ExcelPackage package, string key, string value)
        {
            // Null and empty values are skipped, so a missing setting never leaves a blank custom
            // property in the workbook.
            if (!string.IsNullOrEmpty(value))
            {
                package.Workbook.Properties.SetCustomPropertyValue(key, value);
            }
        }
    }
}

using System;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using StringifyFormat = Draritix.Basics.StringifyFormat;
using Environment = System.Environment;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Draritix Producer utilities.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        private void SetRangeToPivotTableBase(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Workbook workbook, ResultSet lastUnboundedDataTable, Microsoft.Office.Interop.Excel.Range sourceTableRange, string pivotTableName, bool createNewSheet)
        {
            string pivotTableNameAdapted = pivotTableName;
            string pivotTableNameExcelConformant = pivotTableNameAdapted.Truncate(30);
            
            int pivotTableNameSequence = 1;
            while (NamedPivotTableExists(owner, executionOptions, pivotTableNameExcelConformant, workbook))
            {
                pivotTableNameExcelConformant =
                    String.Format("{0}{1}",
                        pivotTableNameAdapted,
                        ++pivotTableNameSequence);
                if (pivotTableNameExcelConformant.Length > 30)
                {
                    pivotTableNameExcelConformant = pivotTableNameExcelConformant.TruncateWithEllipsis(30, $"{pivotTableNameSequence}");
                }
            }

            Microsoft.Office.Interop.Excel.Range pivotTableAnchor;

            if (!createNewSheet)
            {
                Microsoft.Office.Interop.Excel.Worksheet lastSheet =
                    (Microsoft.Office.Interop.Excel.Worksheet) workbook.Worksheets.Add(After: workbook.Sheets[workbook.Sheets.Count]);

                string newSheetNameAdapted = pivotTableNameAdapted.Truncate(30);

                int pivotSheetNameSequence = 1;
                while (NamedSheetExists(owner, executionOptions, newSheetNameAdapted, workbook))
                {
                    newSheetNameAdapted =
                        String.Format("{0}{1}",
                            pivotTableNameAdapted,
                            ++pivotSheetNameSequence);
                    if (newSheetNameAdapted.Length > 30)
                    {
                        newSheetNameAdapted = newSheetNameAdapted.TruncateWithEllipsis(30, $"{pivotSheetNameSequence}");
                    }
                }

                lastSheet.Name = newSheetNameAdapted;
                pivotTableAnchor = lastSheet.Cells[1, 1];
            }
            else
            {
                // Do not use other worksheet at all; analyses are often created via popup, and therefore
                // the active cell reference points to somewhere else, destroying existing data.

                Microsoft.Office.Interop.Excel.Worksheet activeSheet = workbook.ActiveSheet;

                int usedRows =
                    activeSheet.Rows.Count;

                long lastModifiedRow =
                    sourceTableRange.End[Microsoft.Office.Interop.Excel.XlDirection.xlDown].Row;

                pivotTableAnchor =
                    activeSheet.Cells[lastModifiedRow + 2, 1];
            }

            using (SystemWorkingContext systemWorkingContext = Current.CreateSystemWorkingContext(owner, executionOptions, workbook))
            {
                systemWorkingContext.EnsureWorkbookUnlocked(owner, executionOptions);

                Microsoft.Office.Interop.Excel.PivotCache pivotTableCache =
                    workbook.PivotCaches().Add(
                        SourceType: Microsoft.Office.Interop.Excel.XlPivotTableSourceType.xlDatabase,
                        SourceData: sourceTableRange);

                Microsoft.Office.Interop.Excel.PivotTable pivotTable =
                    pivotTableCache.CreatePivotTable(
                        TableDestination: pivotTableAnchor,
                        TableName: pivotTableNameExcelConformant);

                foreach (Microsoft.Office.Interop.Excel.PivotField field in pivotTable.PivotFields())
                {
                    field.Orientation = Microsoft.Office.Interop.Excel.XlPivotFieldOrientation.xlDataField;
                }
            }
        }

        private bool NamedSheetExists(GlobalState owner, ExecutionOptions executionOptions, string name, Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            if (workbook == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty568", "Missing workbook.");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty569", "Missing sheet name.");
            }

            foreach (Microsoft.Office.Interop.Excel.Worksheet ws in workbook.Worksheets)
            {
                if (ws.Name == name) return true;
            }
            return false;
        }

        private bool NamedPivotTableExists(GlobalState owner, ExecutionOptions executionOptions, string name, Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            if (workbook == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty570", "Missing workbook.");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty571", "Missing pivot table name.");
            }

            foreach (Microsoft.Office.Interop.Excel.PivotTable pt in workbook.PivotTables)
            {
                if (pt.Name == name) return true;
            }

            return false;
        }

        private void AssignNumberFormatting(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Range excelRange, DatabaseColumn field)
        {
            if (field != null)
            {
                excelRange.NumberFormat = GetExcelCellFormatForDotnetDataType(owner, executionOptions, field);

                excelRange.HorizontalAlignment = GetExcelCellHorizontalAlignmentForDotnetDataType(owner, executionOptions, field);
                excelRange.VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignTop; // Top alignment.
                excelRange.AutoFit();

                if (field.DotnetDataType == "datetime")
                {
                    // Date/time does not have zero time show, but will be truncated.

                    double fieldWidth = excelRange.ColumnWidth;
                    double fieldWidthExtended = fieldWidth * 1.25;

                    if (fieldWidthExtended < 255)
                    {
                        excelRange.ColumnWidth = fieldWidthExtended;
                    }
                }
            }
            else
            {
                excelRange.AutoFit();

                DraritixTrace.WriteLine(owner, executionOptions, "Ignored number formatting of column.", "itgenuct283");
            }
        }

        private void AssignPrinevoColumnFormats(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Range range, DatabaseColumnDefinitionCollection fields)
        {
            if (range == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty572", "Range missing.");
            }

            if (fields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty573", "Fields missing.");
            }

            DraritixTrace.WriteLine(owner, executionOptions, "Format range '" + Utility.Current.ConvertExcelRangeToLabel(owner, executionOptions, range, true) + "'.", "itgenuct284");

            // Zero based index.

            int c = 0;
            
            foreach (Microsoft.Office.Interop.Excel.Range column in range.Columns)
            {
                AssignNumberFormatting(owner, executionOptions, column, fields[c]);

                c++;
            }

            DraritixTrace.WriteLine(owner, executionOptions, "Completed assigning number formatting to range.", "itgenuct285");
        }

        private void AssignPrinevoColumnFormats(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Range range, FieldSelection[] fields)
        {
            if (range == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty574", "Range missing.");
            }

            if (fields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty376", "Cannot format provided range '" + Utility.Current.ConvertExcelRangeToLabel(owner, executionOptions, range, true) + "'.");
            }

            DraritixTrace.WriteLine(owner, executionOptions, "Format range '" + Utility.Current.ConvertExcelRangeToLabel(owner, executionOptions, range, true) + "'.", "itgenuct286");

            // Zero based index.

            int excelColumnIndex = 0;

            foreach (Microsoft.Office.Interop.Excel.Range column in range.Columns)
            {
                FieldSelection fieldSelection = fields.Where(k => k.Index == excelColumnIndex).FirstOrDefault();

                if (fieldSelection?.DatabaseColumn != null)
                {
                    AssignNumberFormatting(owner, executionOptions, column, fieldSelection.DatabaseColumn);
                }
                else
                {
                    column.AutoFit();

                    DraritixTrace.WriteLine(owner, executionOptions, string.Format("Ignored number formatting of column with index {0:N0}.", excelColumnIndex), "itgenuct287");
                }

                excelColumnIndex++;
            }
        }

        private void GetFormulaFromFunctionWithArguments(GlobalState owner, ExecutionOptions executionOptions, string formulaName, object[] args, out string exact, out string localized)
        {
            if (string.IsNullOrEmpty(formulaName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty453", "Cannot create a new Excel formula, because the formula name is missing.");
            }

            if (args == null || args.Length == 0)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty454", "Cannot create a new Excel formula, because there are no provided arguments.");
            }

            string fixedLanguageSeparator =
                System.Globalization.CultureInfo.InvariantCulture.TextInfo.ListSeparator;

            string currentLanguageSeparator =
                Globals.ThisAddIn.Application.International[Microsoft.Office.Interop.Excel.XlApplicationInternational.xlListSeparator];

            System.Text.StringBuilder exactBuilder = new System.Text.StringBuilder();
            System.Text.StringBuilder localizedBuilder = new System.Text.StringBuilder();

            exactBuilder.Append(formulaName);
            exactBuilder.Append("(");

            localizedBuilder.Append(formulaName);
            localizedBuilder.Append("(");

            foreach (object argument in args)
            {
                exactBuilder.Append(argument);
                localizedBuilder.Append(argument);

                if (args.Last() != argument)
                {
                    exactBuilder.Append(fixedLanguageSeparator);
                    localizedBuilder.Append(currentLanguageSeparator);
                }
            }

            exactBuilder.Append(")");
            localizedBuilder.Append(")");

            exact = exactBuilder.ToString();
            localized = localizedBuilder.ToString();
        }

        private void SetRangeToPivotTable(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Workbook workbook, string isSql, FieldSelection[] selectedFields, Microsoft.Office.Interop.Excel.Range topLeftCell, string destName, bool destHorzAllFields, bool destHorzSkipHidden, bool destVert, bool autoFit, long? fetchSize)
        {
            if (!string.IsNullOrEmpty(destName))
            {
                topLeftCell.Name = destName;
            }

            topLeftCell.Select();

            string adaptedIsSql =
                StringifyFormat.JoinNull(@""" & """, isSql.SplitPer(80));

            object[] formulaParameters =
                new object[]
                {
                    @"""" + adaptedIsSql + @"""",
                    destHorzSkipHidden ? 1 : 0,
                    destVert ? 1 : 0,
                    destHorzAllFields ? 1 : 0
                };

            string excelFormulaExact;
            string excelFormulaLocalized;

            GetFormulaFromFunctionWithArguments(owner, executionOptions, "=I_SQL_SELECT_TABLE", formulaParameters, out excelFormulaExact, out excelFormulaLocalized);

            string excelFormula =
                excelFormulaExact.Length <= 252
                    ? excelFormulaExact
                    : excelFormulaLocalized;

            using (SystemWorkingContext systemWorkingContext = Current.CreateSystemWorkingContext(owner, executionOptions, workbook))
            {
                systemWorkingContext.EnsureWorkbookUnlocked(owner, executionOptions);

                // User formatting may interfere.

                topLeftCell.NumberFormat = "General";

                Current.AssignArrayFormulaByExcelExpressionFormula(owner, executionOptions, topLeftCell, excelFormula);

                if (autoFit)
                {
                    AssignPrinevoColumnFormats(owner, executionOptions, topLeftCell, selectedFields);
                }
            }
        }
#if !NETSTANDARD2_0
        private void SetRangeToPivotTable(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Workbook workbook, string isSql, Microsoft.Office.Interop.Excel.Range topLeftCell, string name, bool addHeader, bool autoFit, long? fetchSize)
        {
            if (!string.IsNullOrEmpty(name))
            {
                topLeftCell.Name = name;
            }

            ResultSet dataResults =
                ((DataContextBase) DataContext.Current).GetConnectionManager(owner, executionOptions)
                    .PassthroughSqlActionTable(owner, executionOptions, isSql);

            int columnCount =
                dataResults.Fields.Count;

            object[,] dataMatrix =
                new object[dataResults.Data.Count + (addHeader ? 1 : 0), columnCount];

            int datacounter = 0;

            if (addHeader)
            {
                int fieldCount = 0;
                foreach (DatabaseColumn field in dataResults.Fields.Fields)
                {
                    string fieldLabel =
                        ((ITranslator) Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions,
                            field.LabelSingular);

                    if (string.IsNullOrEmpty(fieldLabel))
                    {
                        fieldLabel = field.Name;
                    }

                    if (string.IsNullOrEmpty(fieldLabel))
                    {
                        fieldLabel = string.Format("f{0}", field.Position);
                    }

                    dataMatrix[datacounter, fieldCount] = fieldLabel;

                    fieldCount++;
                }

                datacounter++;
            }

            foreach (ISparseArray resultRow in dataResults.Data)
            {
                foreach (int position in resultRow.GetUsedPositions())
                {
                    object result =
                        resultRow[position];

                    switch (result)
                    {
                        case Guid g:
                            result = @"'" + g.ToString();
                            break;
                        case string s:
                        {
                            if (s.StartsWith("="))
                            {
                                // Excel not working due to security.

                                result = @"'" + s;
                            }

                            break;
                        }
                        case byte[] _:
                            result = "(BINARY DATA)";
                            break;
                    }

                    dataMatrix[datacounter, position] = result;
                }

                datacounter++;
            }

            ModelCache mc =
                GetModelCache(owner, executionOptions, workbook, null, false, true);

            using (SystemWorkingContext systemWorkingContext = Current.CreateSystemWorkingContext(owner, executionOptions, workbook))
            {
                systemWorkingContext.EnsureWorkbookUnlocked(owner, executionOptions);

                Current.SetExcelRangeValues(owner, executionOptions, mc, workbook, topLeftCell, dataMatrix);

                if (autoFit)
                {
                    AssignPrinevoColumnFormats(owner, executionOptions, topLeftCell, dataResults.Fields);
                }
            }
        }
#endif

        /// <summary>
        /// Copies the provided source range to the target range in the same worksheet.
        /// </summary>
        /// <param name="owner">Owner of the external resources.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sourceRange">Source range.</param>
        /// <param name="targetRange">Target range.</param>
        public void CopyRange(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Range sourceRange, Microsoft.Office.Interop.Excel.Range targetRange)
        {
            if (sourceRange == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensdf070",
                                                   "The source range is missing.");
            }
            if (targetRange == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensdf071",
                                                   "The target range is missing.");
            }

            try
            {
                sourceRange
                    .Copy(targetRange);
            }
            catch (Exception ex)
            {
                string sourceRangeLabel = Current.ConvertExcelRangeToLabel(owner, executionOptions, sourceRange, true);
                string targetRangeLabel = Current.ConvertExcelRangeToLabel(owner, executionOptions, targetRange, true);

                throw new ValidationException(owner, executionOptions, "itgensdf072",
                                              StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_sdf072_msg_par2,
                                                                         sourceRangeLabel, targetRangeLabel),
                                              ex);
            }
        }

        /// <summary>
        /// Copies the provided source range to the target worksheet (typically in another workbook).
        /// </summary>
        /// <param name="owner">Owner of the external resources.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sourceRange">Source range.</param>
        /// <param name="targetWorksheet">Target worksheet.</param>
        public void CopyRange(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Range sourceRange, Microsoft.Office.Interop.Excel.Worksheet targetWorksheet)
        {
            if (sourceRange == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty518", "The source range is missing.");
            }
            if (targetWorksheet == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty519", "The target worksheet is missing.");
            }

            try
            {
                sourceRange
                    .Copy(targetWorksheet);
            }
            catch (Exception ex)
            {
                string sourceRangeLabel = Current.ConvertExcelRangeToLabel(owner, executionOptions, sourceRange, true);
                string targetName = targetWorksheet.Name;

                throw new ValidationException(owner, executionOptions, "itgensdf190",
                                              StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_sdf190_msg_par2,
                                                                         sourceRangeLabel, targetName),
                                              ex);
            }
        }
    }
}

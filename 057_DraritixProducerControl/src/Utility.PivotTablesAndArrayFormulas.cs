using System;
using System.Linq;
using System.Text.RegularExpressions;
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
                    pivotTableNameExcelConformant = pivotTableNameExcelConformant.Truncate(30, $"{pivotTableNameSequence}");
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
                        newSheetNameAdapted = newSheetNameAdapted.Truncate(30, $"{pivotSheetNameSequence}");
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
                StringifyFormat.JoinNull(@""" & """, isSql.Chunk(80).Select(part => new string(part)));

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
                    .PassthroughSqlActionTable(owner, executionOptions, isSql, null);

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
                                              innerException: ex);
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
                                              innerException: ex);
            }
        }

        public void AssignArrayFormulaByExcelExpressionFormula(GlobalState owner
                                                             , ExecutionOptions executionOptions
                                                             , Microsoft.Office.Interop.Excel.Range range
                                                             , string formula
                                                              ) {
            try {
                if (string.IsNullOrEmpty(formula)) {
                    throw new DraritixSystemException(owner
                                                     , executionOptions
                                                     , "itgenuty345"
                                                     , "Excel array formula missing."
                                                     , "Please provide a value for the array formula."
                                                      );
                }

                if (range == null) {
                    throw new DraritixSystemException(owner
                                                     , executionOptions
                                                     , "itgenuty695"
                                                     , "Missing range."
                                                      );
                }

                var workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                // The workbook is unlocked inside this context before any name or formula is
                // written.
                using (SystemWorkingContext systemWorkingContext = Current.CreateSystemWorkingContext(owner
                                                                                                    , executionOptions
                                                                                                    , workbook
                                                                                                    , null
                                                                                                     )) {
                    systemWorkingContext.EnsureWorkbookUnlocked(owner, executionOptions);

                    // Needed due to bug: https://support.microsoft.com/nl-nl/kb/306654/en-us "Apply Matrix Formula in Range of Cells Using Visual Basic".
			    	DraritixTrace.WriteLine(owner
                                            , executionOptions
                                            , $"Check whether formula of {formula.Length:N0} characters exceeds maximum length of {2084:N0} characters of name formula: {formula}"
                                            , "itgenuct273"
                                            , quantity: formula.Length
                                             );

                    // This runs before the 252 check, so anything longer than 2084 characters
                    // fails here and never reaches the name workaround. Only formulas of 253 to
                    // 2084 characters end up stored in a name.
                    if (formula.Length > 2084)
			        {
			            throw new DraritixSystemException(owner
                                                 , executionOptions
                                                 , "itgenuty616"
			                                     , string.Format("The array formula length may not exceed {0:N0} characters.",  2084)
                                                 , "Please reduce the number of columns selected using the column chooser in the top-left corner of the grid."
                                                  );
			        }

                    DraritixTrace.WriteLine(owner
                                           , executionOptions
                                           , $"Also check whether formula of {formula.Length:N0} characters exceeds maximum length of {252:N0} characters for array formula."
                                           , "itgenuct274"
                                           , quantity: formula.Length
                                            );

                    // Range.FormulaArray rejects formulas longer than 252 characters, so a longer
                    // formula is stored in a workbook name and the range gets only "=" plus that
                    // name. Formulas of exactly 252 characters still go straight onto the range.
                    if (formula.Length > 252) {
                        // bugNamePrefix is not part of any name. It records the last step that
                        // finished, and the catch block below attaches it to the exception so a
                        // failure can be placed between two steps.
                        var bugNamePrefix  = "PHASE-A";

                        // The name is "IVEAF" plus the UTC time to the second, for example "IVEAF"
                        // + "20240131235959". Two calls in the same second on the same workbook
                        // get the same name, and Names.Add then either replaces the earlier name
                        // or fails.
                        var bugName     = "IVEAF" + DateTime.UtcNow.ToString("yyyyMMddHHmmss");
                        // The text is cut with an ellipsis to 255 characters because the comment
                        // is assigned to an Excel Name further down.
                        var bugComment  = Basics.ExtensionMethods.CutOutWithEllipsis(string.Format("Name introduced by {0} to allow array formulas exceeding {1:N0} characters."
                                                                                                  , ApplicationHelper.GetApplicationNameVersion(owner, executionOptions)
                                                                                                  , 252
                                                                                                  )
                                                                                   , 255
                                                                                    );
                        bugNamePrefix = "PHASE-B";

                        // The range gets a short array formula that only refers to the name, so
                        // its length stays well under 252.
                        var matrixFormula    = "=" + bugName;
                        bugNamePrefix = "PHASE-C";

                        var rangeLabel = ConvertExcelRangeToLabel(owner
                                                                     , executionOptions
                                                                     , range
                                                                     , true
                                                                      );

                        bugNamePrefix = "PHASE-D";

					    try {
		    			    DraritixTrace.WriteLine(owner
                                                    , executionOptions
                                                    , $"Introduce Excel named range '{bugName}' to circumvent bug on maximum length {252:N0} for array formula."
                                                    , "itgenuct275"
                                                     );

		    			    // The name must exist before FormulaArray refers to it. Setting the
		    			    // range first would leave the array formula pointing at a name that
		    			    // does not exist yet.
		    			    var name = workbook.Names.Add(bugName
                                                         , formula
                                                          );
                            bugNamePrefix = "PHASE-E";

                            DraritixTrace.WriteLine(owner
                                        , executionOptions
                                        , "Set comment on new name '" + bugName + "'."
                                        , "itgenuct276"
                                         );

                            name.Comment = bugComment;
                            bugNamePrefix = "PHASE-F";

					 		DraritixTrace.WriteLine(owner
                                                    , executionOptions
                                                    , "Set formula on range to the new name '" + bugName + "'."
                                                    , "itgenuct277"
                                                     );

                            // Set array formula 
                            range.FormulaArray = matrixFormula;
                            bugNamePrefix = "PHASE-G";

		    			    DraritixTrace.WriteLine(owner
                                                    , executionOptions
                                                    , "Added new formula name '" + bugName + "'. Applied matrix formula to range '" + rangeLabel + "'."
                                                    , "itgenuct278"
                                                     );
                        } catch (Exception e) {
                            // The workaround values are added to the exception before it is
                            // rethrown, so the outer catch and the callers can report them.
                            // "throw;" keeps the original stack trace.
                            e.Data.AddOrKeepUntyped(owner
                                                  , executionOptions 
                                                  , "draritix-control-assign-array-name"
                                                  , bugName
                                                   );

                            e.Data.AddOrKeepUntyped(owner
                                                  , executionOptions 
                                                  , "draritix-control-assign-array-comment"
                                                  , bugComment
                                                   );

                            e.Data.AddOrKeepUntyped(owner
                                                  , executionOptions 
                                                  , "draritix-control-assign-array-phase"
                                                  , bugNamePrefix
                                                   );

                            e.Data.AddOrKeepUntyped(owner
                                                  , executionOptions 
                                                  , "draritix-control-assign-array-range-formula"
                                                  , matrixFormula
                                                   );

                            e.Data.AddOrKeepUntyped(owner
                                                  , executionOptions 
                                                  , "draritix-control-assign-array-range-label"
                                                  , rangeLabel
                                                   );

                            throw;
                        }
                    } else {
                        // This is the short path for formulas of 252 characters or fewer. No name
                        // is created.
                        range.FormulaArray = formula;

                        DraritixTrace.WriteLine(owner
                                                , executionOptions
                                                , "Applied matrix formula to range " + ConvertExcelRangeToLabel(owner
                                                                                                               , executionOptions
                                                                                                               , range
                                                                                                               , true
                                                                                                               ) + "."
                                                , "itgenuct279"
                                                 );
		    	    }
                }
            } catch (Exception e) {
                // This runs for every failure in the method, including the checks for an empty
                // formula and a null range. When range is null, the range label is still computed
                // here, so ConvertExcelRangeToLabel must accept null or it replaces the original
                // exception with its own.
                e.Data.AddOrKeepUntyped(owner
                                      , executionOptions 
                                      , "draritix-control-assign-array-formula"
                                      , formula
                                       );

                e.Data.AddOrKeepUntyped(owner
                                      , executionOptions 
                                      , "draritix-control-assign-array-formula-range"
                                      , ConvertExcelRangeToLabel(owner
                                                                , executionOptions
                                                                , range
                                                                , true
                                                                )
                                       );
                throw;
            }
        }

        /// <summary>
        /// Builds a workbook range name from a free label. Null or empty labels throw.
        /// </summary>
        public string GetValidRangeNameForLabel(GlobalState owner
                                                             , ExecutionOptions executionOptions
                                                             , string value
                                                )
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new DraritixSystemException(owner
                                     , executionOptions
                                     , "itgenuty565"
                                     , "Missing label for range name."
                                      );
            }

            // Every character outside A-Z and a-z becomes "_", including digits and non-ASCII
            // letters. For example, "Sales 2024" becomes "Sales______" before the camel-case step.
            var characterGroup = new Regex("[^a-zA-Z]");
            var result = value;

            result = characterGroup.Replace(result
                                            , "_");

            // The camel-case conversion runs after the replacement, so it works on the underscored
            // text. The result is then cut to 255 characters, which is the length limit for an
            // Excel name.
            result = result.GetCamelCaseName(owner, executionOptions);
            result = result.Truncate(255);

            return (result);

        }
    }
}

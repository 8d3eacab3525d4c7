namespace Draritix.Producer.Control
{
    using Infragistics.Win.UltraWinGrid;

    using Draritix.Basics;
    using Draritix.Data;
    using Draritix.Producer.Data;
    using Draritix.Producer.Windows.Forms;

    using Microsoft.Office.Interop.Excel;

    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Threading;

    using Antlr4.Runtime;

    using Application = Microsoft.Office.Interop.Excel.Application;
    using DataContext = Draritix.Producer.Data.DataContext;
    using Range = Microsoft.Office.Interop.Excel.Range;
    using Timer = System.Threading.Timer;

    /// <summary>
    /// Utility methods related to Draritix Control.
    /// These methods are shared between COM and VSTO add-in.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Calculates the (X,Y,Z) cube for a range. Excludes special Z worksheets like 'layout'.
        /// </summary>
        /// <param name="owner">Owner of the data provider execution thread.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        /// <param name="range">The Excel range.</param>
        public Cube GetCubeFromExcelRange(GlobalState owner, ExecutionOptions executionOptions, Range range)
        {
            try
            {
                if (range == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenuty234", "Range cannot be null.");
                }

                var rangeCells = range.Cells;

                var worksheet = rangeCells.Worksheet;

                // Z is counted only over sheets that are not very hidden and are not the layout
                // sheet, so it can differ from worksheet.Index. It is -1 when that sheet is
                // skipped or not found, and the cube then carries -1 as its Z.
                long zCoordinate = GetZFromExcelWorksheetExcludeHidden(owner, executionOptions, worksheet.Parent, worksheet.Index);

                // Max corner is inclusive: start plus count minus one. Example: B3:D7 gives Column
                // 2 plus 3 columns minus 1, so 4, and Row 3 plus 5 rows minus 1, so 7.
                return new Cube(
                    rangeCells.Column,
                    rangeCells.Row,
                    zCoordinate,
                    rangeCells.Column + range.Columns.Count - 1,
                    rangeCells.Row + range.Rows.Count - 1,
                    zCoordinate);
            }
            catch (Exception ex)
            {
                // Range details are attached only when a range exists, since the null check above
                // also ends up in this handler.
                if (range != null)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-cube-range-column", range.Cells.Column);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-cube-range-column-count", range.Columns.Count);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-cube-range-row", range.Cells.Row);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-cube-range-row-count", range.Rows.Count);
                }

                // A bare rethrow keeps the original stack trace along with the data attached
                // above.
                throw;
            }
        }

        /// <summary>
        /// Encodes a file path for storage.
        /// </summary>
        /// <param name="owner">Owner of the data provider execution thread.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        /// <param name="absoluteFilePath">File path to encode.</param>
        /// <returns>Encoded file path, or null when no file path is given.</returns>
        internal string EncodeFilePath(GlobalState owner, ExecutionOptions executionOptions, string absoluteFilePath)
        {
            // Null and empty paths both give null, so a missing path is stored as null and not as
            // an encoded empty string.
            if (!String.IsNullOrEmpty(absoluteFilePath))
            {
                // Encryption with the fixed key, then Base64, so the stored value is plain text.
                // DecodeFilePath must reverse these same steps with the same flag.
                return Convert.ToBase64String(
                    SecurityUtility.EncryptPasswordFixedKey(owner, executionOptions, absoluteFilePath, true));
            }

            return null;
        }

        internal string DecodeFilePath(GlobalState owner, ExecutionOptions executionOptions, string encodedFilePath)
        {
            // Null or empty input gives null, which matches what EncodeFilePath produces for a
            // missing path.
            if (!String.IsNullOrEmpty(encodedFilePath))
            {
                // A shortened form of the encoded value, cut to 5 characters, is handed to the
                // decryption call along with the decoded bytes.
                string headerClarifyingUkkLength =
                    encodedFilePath
                        .CutOutWithEllipsis(5);

                // This reverses EncodeFilePath: Base64 decode, then decryption with the fixed key,
                // using the same true flag as encoding.
                return
                    SecurityUtility.DecryptPasswordFixedKey(
                        owner,
                        executionOptions,
                        Encryption.FromBase64String(owner, executionOptions, encodedFilePath),
                        true,
                        headerClarifyingUkkLength);
            }

            return null;
        }

        /// <summary>
        /// Translates worksheet name to worksheet number. Skips hidden worksheets and 'layout'.
        /// </summary>
        /// <param name="owner">Owner of the data provider execution thread.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        /// <param name="workbook">Name of workbook.</param>
        /// <param name="name">Name of worksheet.</param>
        /// <returns><see cref="int" /> indicating the index in the workbook worksheet collection.</returns>
        public int GetExcelWorksheetExcludeHidden(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Microsoft.Office.Interop.Excel.Workbook workbook,
            string name)
        {
            try
            {
                if (string.IsNullOrEmpty(name))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenuty665", "Missing name of workbook.");
                }

                if (workbook == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenuty666", "Missing workbook.");
                }

                // Numbering starts at 1 and moves forward only for sheets that are counted. It
                // must keep the same skip rule as the Z lookups, or names and Z values will no
                // longer match.
                int z = 1;

                foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in workbook.Worksheets)
                {
                    // Only very hidden sheets and the layout sheet are skipped. Sheets that are
                    // merely hidden still get a number.
                    if (worksheet.Visible != XlSheetVisibility.xlSheetVeryHidden
                        && worksheet.Name != LayoutWorksheetDefaultName)
                    {
                        if (worksheet.Name == name)
                        {
                            return z;
                        }

                        z++;
                    }
                }

                // Reaching this point means no counted sheet has the name. A name that exists only
                // on a skipped sheet also ends up here.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenuty219",
                    StringifyFormat.FormatSafe("The worksheet with name '{0}' does not exist.", name));
            }
            catch (Exception ex)
            {
                // The name is attached before rethrowing, and this includes the validation
                // exceptions thrown above.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-excel-workseheet-exclude-hidden-name", name);
                throw;
            }
        }

        /// <summary>
        /// Translates worksheet number to Z axis value. Skips hidden worksheets and 'layout'.
        /// </summary>
        /// <param name="owner">Owner of the data provider execution thread.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        /// <param name="workbook">Name of workbook.</param>
        /// <param name="worksheetIndex">Index of worksheet.</param>
        /// <returns><see cref="int" /> indicating the Z value given the worksheet, else -1.</returns>
        public long GetZFromExcelWorksheetExcludeHidden(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Workbook workbook,
            int worksheetIndex)
        {
            if (workbook == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty667", "Missing workbook.");
            }

            // index follows the 1-based position in the full Worksheets collection, which is what
            // worksheet.Index holds. z counts only the sheets that are included.
            int index = 1;
            int z = 1;
            foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in workbook.Worksheets)
            {
                if (worksheet.Visible != XlSheetVisibility.xlSheetVeryHidden
                    && worksheet.Name != LayoutWorksheetDefaultName)
                {
                    // A match is possible only on an included sheet. If worksheetIndex points at a
                    // skipped sheet, the loop runs on and the method returns -1.
                    if (index == worksheetIndex)
                    {
                        return z;
                    }

                    z++;
                }

                // index advances for every sheet, including skipped ones, so it stays in step with
                // the collection positions.
                index++;
            }

            // Returns -1 and does not throw, so callers must handle it. GetCubeFromExcelRange
            // passes it straight into the cube.
            return -1;
        }

        /// <summary>
        /// Resolves a 1-based Z value to its worksheet with the same skip rule. Without a model
        /// cache it scans every time. In edit mode it uses the cached position map.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Worksheet GetExcelWorksheetExcludeHidden(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, Microsoft.Office.Interop.Excel.Workbook workbook, long index)
        {
            if (workbook == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty664", "Missing workbook.");
            }

            // Without a cache, the workbook is scanned on each call.
            if (modelCache == null)
            {
                int z = 1;

                foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in workbook.Worksheets)
                {
                    if (worksheet.Visible != XlSheetVisibility.xlSheetVeryHidden
                        && worksheet.Name != LayoutWorksheetDefaultName)
                    {
                        if (z == index)
                        {
                            return worksheet;
                        }

                        z++;
                    }
                }

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenuty354",
                    StringifyFormat.FormatSafe("The Z axis value '{0}' does not exist.", index));
            }

            // Only edit mode uses the position map. Outside edit mode the scan below runs every
            // time.
            if (modelCache.EditMode)
            {
                if (modelCache.WorksheetPositions == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenuty216", "Worksheet positions cache cannot be null.");
                }

                // The map is filled only when it is empty. After that it reflects the sheets as
                // they were at that moment, until something clears it.
                if (modelCache.WorksheetPositions.Count == 0)
                {
                    int z = 1;

                    foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in workbook.Worksheets)
                    {
                        if (worksheet.Visible != XlSheetVisibility.xlSheetVeryHidden
                            && worksheet.Name != LayoutWorksheetDefaultName)
                        {
                            // Keys are Z values 1, 2, 3 and so on, in the same order the direct
                            // scans use.
                            modelCache.WorksheetPositions.AddSafe(
                                owner,
                                executionOptions,
                                z,
                                worksheet);

                            z++;
                        }
                    }
                }

                // A Z value of 0, a negative one, or one beyond the counted sheets is not in the
                // map and leads to this exception.
                if (!modelCache.WorksheetPositions.TryGetValue(index, out var ws))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenuty217",
                        StringifyFormat.FormatSafe("The Z axis value '{0}' does not exist.", index));
                }

                return ws;
            }

            {
                int z = 1;

                foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in workbook.Worksheets)
                {
                    if (worksheet.Visible != XlSheetVisibility.xlSheetVeryHidden
                        && worksheet.Name != LayoutWorksheetDefaultName)
                    {
                        if (z == index)
                        {
                            return worksheet;
                        }

                        z++;
                    }
                }

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenuty218",
                    StringifyFormat.FormatSafe("The Z axis value '{0}' does not exist.", index));
            }
        }

        /// <summary>
        /// Returns an Excel string for refering the cube.
        /// </summary>
        /// <param name="owner">Owner of the data provider execution thread.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        /// <param name="cube">Cube with valid x, y and z indices.</param>
        /// <param name="useFixedPositioning">Switch to use fixed column and row references.</param>
        /// <returns>
        /// label in format A1
        /// or $A1
        /// or $A$1
        /// or A$1
        /// or layout!$A$1 for <paramref name="useFixedPositioning" /> false
        /// or 'my Excel'!$A$1 for <paramref name="useFixedPositioning" /> false.
        /// </returns>
        public string ConvertCubeToExcelRangeLabel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Cube cube,
            bool useFixedPositioning = false)
        {
            // With no model cache and no workbook, no worksheet caching takes place.
            return ConvertCubeToExcelRangeLabel(owner, executionOptions, null, null, cube, useFixedPositioning);
        }

        /// <summary>
        /// Returns an Excel string for refering the cube.
        /// </summary>
        /// <param name="owner">Owner of the data provider execution thread.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        /// <param name="modelCache">Model Cache, to extract worksheet cache. If null, no caching is used.</param>
        /// <param name="workbook">Cached workbook. If null, no caching of them is used.</param>
        /// <param name="cube">Cube with valid x, y and z indices.</param>
        /// <param name="useFixedPositioning">Switch to use fixed column and row references.</param>
        /// <returns>
        /// label in format A1
        /// or $A1
        /// or $A$1
        /// or A$1
        /// or layout!$A$1 for <paramref name="useFixedPositioning" /> false
        /// or 'my Excel'!$A$1 for <paramref name="useFixedPositioning" /> false.
        /// </returns>
        public string ConvertCubeToExcelRangeLabel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ModelCache modelCache,
            Microsoft.Office.Interop.Excel.Workbook workbook,
            Cube cube,
            bool useFixedPositioning = false)
        {
            if (cube == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty059", "Cube cannot be null");
            }

            // Only the min and max corners are passed on. Their order is taken as given by the
            // cube.
            return
                ConvertXyzToExcelRangeLabel(
                    owner,
                    executionOptions,
                    modelCache,
                    workbook,
                    cube.MinPoint.X,
                    cube.MinPoint.Y,
                    cube.MinPoint.Z,
                    cube.MaxPoint.X,
                    cube.MaxPoint.Y,
                    cube.MaxPoint.Z,
                    useFixedPositioning);
        }

        /// <summary>
        /// Returns an Excel range representation of a point.
        /// </summary>
        /// <param name="owner">Owner of the data provider execution thread.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        /// <param name="modelCache">Model Cache, to extract worksheet cache. If null, no caching is used.</param>
        /// <param name="point">Point with valid x, y and z indices.</param>
        /// <param name="workbook">Cached workbook. If null, no caching of them is used.</param>
        /// <param name="useFixedPositioning">Switch to use fixed column and row references.</param>
        /// <returns>
        /// label in format A1
        /// or $A1
        /// or $A$1
        /// or A$1
        /// or layout!$A$1 for <paramref name="useFixedPositioning" /> false
        /// or 'my Excel'!$A$1 for <paramref name="useFixedPositioning" /> false.
        /// </returns>
        public string ConvertPointToExcelRange(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ModelCache modelCache,
            Microsoft.Office.Interop.Excel.Workbook workbook,
            Point3d point,
            bool useFixedPositioning = false)
        {
            // Unlike the cube overload, this one requires a model cache.
            if (modelCache == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty060", "Model cache cannot be null.");
            }

            if (point == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty061", "Point cannot be null.");
            }

            // Rejects coordinates outside what Excel can address before any label is built.
            if (!point.IsExcelValidPosition())
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenuty062",
                    StringifyFormat.FormatSafe("Point '{0}' is an illegal Excel position.", point.ToString()));
            }

            return ConvertXyzToExcelRange(
                owner,
                executionOptions,
                modelCache,
                workbook,
                point.X,
                point.Y,
                point.Z,
                useFixedPositioning);
        }

        public Cube ConvertBlockToCube(
            GlobalState owner,
            ExecutionOptions executionOptions,
            iea_blocks_v block)
        {
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty063", "Block cannot be null.");
            }

            // The decimal-like block bounds are cast to long, which drops any fractional part. The
            // block itself is stored with the cube.
            return new Cube(
                (long)block.blk_current_min_x,
                (long)block.blk_current_min_y,
                (long)block.blk_current_min_z,
                (long)block.blk_current_max_x,
                (long)block.blk_current_max_y,
                (long)block.blk_current_max_z,
                block);
        }

        public Microsoft.Office.Interop.Excel.Worksheet GetWorksheetFromPoint(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ModelCache modelCache,
            Microsoft.Office.Interop.Excel.Workbook workbook,
            Point3d point)
        {
            if (modelCache == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty064", "Model cache cannot be null.");
            }

            if (workbook == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty065", "Workbook cannot be null.");
            }

            if (point == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty066", "Point cannot be null.");
            }

            if (!point.IsExcelValidPosition())
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenuty617",
                    StringifyFormat.FormatSafe("Point '{0}' is an illegal Excel position.", point.ToString()));
            }

            // The worksheet is found by building an address label and resolving it as a range, so
            // the label format and the Z-to-sheet mapping have to agree.
            var rangeName = ConvertPointToExcelRange(owner, executionOptions, modelCache, workbook, point);

            Range range = GetExcelRange(owner, executionOptions, rangeName);

            return range.Worksheet;
        }

        /// <summary>
        /// Returns an Excel string for refering the column of zero-based number <paramref name="column"/>.
        /// </summary>
        /// <param name="owner">Owner of the data provider execution thread.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        /// <param name="column">Zero based number.</param>
        /// <returns>
        /// column label in format A, B, ..., Z, AA, AB and so on.
        /// </returns>
        /// <exception cref="DraritixSystemException">
        /// Thrown if <paramref name="column" /> is negative.
        /// </exception>
        public string GetColumnName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            long column)
        {
            // Column is zero-based, so 0 is valid and gives "A".
            if (column < 0)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty372", $"The Excel column with number {column} does not exist.", "Only use positive column numbers.");
            }

            // ReSharper disable once IdentifierTypo
            // ReSharper disable once InconsistentNaming
            const int ASCIIZERO = 65;
            // Bijective base 26. The remainder picks the last letter from 'A' (65) to 'Z', and the
            // quotient minus one is converted recursively for the prefix. Example: 27 gives
            // quotient 1 and remainder 1, so "B", and the prefix for 0 is "A", giving "AB". 26
            // gives "AA". 25 gives "Z".
            const int ALPHASIZE = 26;                                                                   // grondgetal
            long dividend = column;                                                                     // deeltal
            long modulo = column / ALPHASIZE;
            int divisor = (int)(dividend % ALPHASIZE);                          // rest
            int character = divisor + ASCIIZERO;                                                        // zet er 65 bij

            // The minus one is what makes 26 come out as "AA" and not "BA".
            if (modulo > 0)
            {
                // ReSharper disable once TailRecursiveCall
                return this.GetColumnName(
                    owner,
                    executionOptions,
                    modulo - 1)
                    + char.ConvertFromUtf32(character);
            }

            return char.ConvertFromUtf32(character);
        }

        /// <summary>
        /// Returns whether the workbook is protected.
        /// </summary>
        /// <param name="owner">Owner of the execution thread.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        public bool IsWorkbookProtected(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Workbook workbook)
        {
            // Without a model cache the workbook counts as unprotected.
            ModelCache modelCache = this.GetModelCache(owner, executionOptions, workbook, null, true, true);

            if (modelCache != null)
            {
                if (modelCache.Settings == null)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenuty276",
                        DataContext.Current.Translations.fenladex_cannot_protect_workbook_due_to_invalid_repository);
                }

                // NOTE: this might trigger a login interaction in a server environment.
                ModelRepository.GetModel(owner, executionOptions, modelCache.Settings);

                // Protected means the model is not in edit mode. The model fetch above runs for
                // its effect alone, and its result is not used.
                return !modelCache.EditMode;
            }

            return false;
        }

        /// <summary>
        /// Protects the worksheet.
        /// </summary>
        /// <param name="owner">Owner of the execution thread.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        /// <param name="worksheet">Worksheet to protect.</param>
        /// <param name="password">Password to protect the worksheet with.</param>
        public void ProtectWorksheet(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Worksheet worksheet,
            string password)
        {
            DateTime start = DateTime.UtcNow;

            // Any state other than xlSheetVisible, hidden or very hidden, skips protection. It is
            // logged, and no exception is thrown.
            if (worksheet.Visible != XlSheetVisibility.xlSheetVisible)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    StringifyFormat.FormatSafe("The worksheet '{0}' is not visible, protection skipped.", worksheet.Name),
                    "itgenuct167",
                    logLevel: LoggingLevel.Info);

                return;
            }

            Protection protection = worksheet.Protection;

            // Desired protection state. Changes here must be matched in both the comparison and
            // the Protect call below.
            bool userInterfaceOnly = false;
            bool allowFormattingCells = false;
            bool allowFormattingColumns = false;
            bool allowFormattingRows = false;
            bool allowInsertingColumns = false;
            bool allowInsertingRows = false;
            bool allowInsertingHyperlinks = false;
            bool allowDeletingColumns = false;
            bool allowDeletingRows = false;
            bool allowSorting = false;
            bool allowFiltering = false;
            bool allowUsingPivotTables = false;
            bool protectContents = true;
            bool protectDrawingObjects = true;
            bool protectScenarios = true;

            // Protect is called only when the current state differs from the desired one, so
            // sheets that already match are left alone. userInterfaceOnly is not compared, so a
            // difference in it alone does not lead to re-protecting.
            bool protectingIsNecessary = protection.AllowFormattingCells != allowFormattingCells
                                         || protection.AllowFormattingColumns != allowFormattingColumns
                                         || protection.AllowFormattingRows != allowFormattingRows
                                         || protection.AllowInsertingColumns != allowInsertingColumns
                                         || protection.AllowInsertingRows != allowInsertingRows
                                         || protection.AllowInsertingHyperlinks != allowInsertingHyperlinks
                                         || protection.AllowDeletingColumns != allowDeletingColumns
                                         || protection.AllowDeletingRows != allowDeletingRows
                                         || protection.AllowSorting != allowSorting
                                         || protection.AllowFiltering != allowFiltering
                                         || protection.AllowUsingPivotTables != allowUsingPivotTables
                                         || worksheet.ProtectContents != protectContents
                                         || worksheet.ProtectDrawingObjects != protectDrawingObjects
                                         || worksheet.ProtectScenarios != protectScenarios;

            if (protectingIsNecessary)
            {
                // Protect takes positional arguments. Drawing objects come before contents, which
                // is not the order of the declarations above.
                worksheet.Protect(
                    password,
                    protectDrawingObjects,
                    protectContents,
                    protectScenarios,
                    userInterfaceOnly,
                    allowFormattingCells,
                    allowFormattingColumns,
                    allowFormattingRows,
                    allowInsertingColumns,
                    allowInsertingRows,
                    allowInsertingHyperlinks,
                    allowDeletingColumns,
                    allowDeletingRows,
                    allowSorting,
                    allowFiltering,
                    allowUsingPivotTables);

                double msTake3 = (DateTime.UtcNow - start).TotalMilliseconds;
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    StringifyFormat.FormatSafe(
                        "Protecting worksheet '{0}' ({1:N0} ms).",
                        worksheet.Name,
                        msTake3),
                    "itgenuct165",
                    durationMilliseconds: msTake3,
                    logLevel: LoggingLevel.Info);

                // A read-back check. If AllowFormattingCells still differs after Protect, the
                // protection is treated as not applied and a validation error is raised.
                if (protection.AllowFormattingCells != allowFormattingCells)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenuty277",
                        StringifyFormat.FormatSafe(
                            DataContext.Current.Translations.fenladex_control_sheet_protection_failed_format_par1,
                            worksheet.Name));
                }
            }
            else
            {
                // The elapsed time is still logged when nothing was changed.
                double msTake = (DateTime.UtcNow - start).TotalMilliseconds;
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    StringifyFormat.FormatSafe(
                        "Protecting worksheet '{0}' was not necessary; already protected ({1:N0} ms).",
                        worksheet.Name,
                        msTake),
                    "itgenuct166",
                    durationMilliseconds: msTake,
                    logLevel: LoggingLevel.Info);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Helpers.Conversions;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Draritix.Windows.Forms.Dialogs;
using Excel = Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Support methods for connecting to the Producer Control and more.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Converts an Excel date (as double) to a Datetime.
        /// 
        /// The value might be text or an formatted cell with double value.
        /// </summary>
        /// <param name="val">Excel date.</param>
        /// <returns>Date or NULL.</returns>
        public DateTime? ConvertExcelDateToDateTime(object val)
        {
            if (val == null)
            {
                return null;
            }

            double tag;

            // Only an exact string or double is accepted. A boxed DateTime, int or decimal returns
            // null.
            if (val.GetType() == typeof(string))
            {
                // Parsing uses the current culture's decimal separator.
                if (!double.TryParse((string)val, out tag))
                {
                    return null;
                }
            }
            else if (val.GetType() == typeof(double))
            {
                tag = (double)val;
            }
            else
            {
                return null;
            }

            // The whole part counts days and the fraction is the time of day, so 0.25 is 06:00.
            // Values outside the OLE Automation range make FromOADate throw ArgumentException.
            return DateTime.FromOADate(tag);
        }

        /// <summary>
        /// Synchronizes an Excel workbook.
        /// </summary>
        /// <param name="syncDirections">Sets the direction of synchronization.</param>
        /// <returns>Indication whether the synchronization was completed.</returns>
        public bool Synchronize(SyncDirections syncDirections)
        {
            try
            {
                // Returns false before the logging action is set, but the finally block still
                // resets it to IdleAction.
                if (!Current.CheckConnection(true, true))
                {
                    return false;
                }

                Draritix.Producer.Data.DataContext.Current.ActionProcedures.SetActionForLogging("Ribbon:Action:SyncToDatabase");

                Microsoft.Office.Interop.Excel.Application application = ExcelHost.ThisAddIn.Application;
                Workbook workbook = application.ActiveWorkbook;

                // This must run before the dialog reads the workbook, because Excel rejects these
                // calls while a cell is being edited.
                Current.EnsureEditModeExitedForSync();

                SyncToDatabaseForm synchronizeToDatabaseForm = new Draritix.Producer.Control.SyncToDatabaseForm();

                synchronizeToDatabaseForm.SetDataSource(
                    workbook,
                    syncDirections);

                DialogResult dialogResult = synchronizeToDatabaseForm.ShowDialog();

                if (dialogResult == DialogResult.OK)
                {
                    MessageBox.Show(
                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_synchronization_complete,
                        Current.ApplicationName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);

                    // Workbook settings are reloaded after both OK and cancel. Only OK returns
                    // true.
                    ExcelHost.ThisAddIn.ExcelEventsManager.LoadWorkbookSettings(workbook);

                    return true;
                }

                MessageBox.Show(
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_synchronization_cancelled,
                    Current.ApplicationName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                ExcelHost.ThisAddIn.ExcelEventsManager.LoadWorkbookSettings(workbook);
            }
            catch (Exception ex)
            {
                Current.HandleUnexpectedException(ex);
            }
            finally
            {
                // This has its own try so that a failure while resetting the logging action is
                // reported and does not escape from finally.
                try
                {
                    Draritix.Producer.Data.DataContext.Current.ActionProcedures.SetActionForLogging("IdleAction");
                }
                catch (Exception ex)
                {
                    Current.HandleUnexpectedException(ex);
                }
            }

            // Reached after a cancel and after an exception has been handled.
            return false;
        }

        /// <summary>
        /// Ensures that the active worksheet is not in a state of editing a cell to make sure all properties are accessible.
        /// 
        /// Example error message: "Microsoft Office Excel cannot enter this command while in cell editing mode."
        /// </summary>
        public void EnsureEditModeExitedForSync()
        {
            try
            {
                Microsoft.Office.Interop.Excel.Application application = ExcelHost.ThisAddIn.Application;

                // Setting an application property fails while a cell is in edit mode, so this
                // assignment serves as the probe. Any failure is replaced by the translated
                // message and the original exception is discarded.
                application.DisplayAlerts = false;
            }
            catch (Exception)
            {
                throw new Exception(
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_synchronize_maybe_in_edit_mode);
            }
            finally
            {
                Microsoft.Office.Interop.Excel.Application application = ExcelHost.ThisAddIn.Application;

                // Runs on every exit, including the failing one.
                application.ScreenUpdating = true;
            }
        }

        /// <summary>
        /// Determines if values of scaled fields are different.
        /// </summary>
        /// <param name="oldValue">Original value as obtained from Excel.</param>
        /// <param name="newValue">New value as obtained from database.</param>
        /// <param name="field">Field to obtain scaling from.</param>
        /// <param name="correctedOldValue">Corrected version of old value with respect to DB situation.</param>
        /// <param name="correctedNewValue">Corrected version of new value with respect to DB situation.</param>
        /// <returns>Indication whether they are the same.</returns>
        public bool DetermineValueChanged(object oldValue, object newValue, iea_fields_v field, out object correctedOldValue, out object correctedNewValue)
        {
            // Returns true when the values differ, which is the reverse of the summary above. A
            // string on either side wins over a double, so a string compared with a double is
            // compared as text produced by Convert.ToString in the current culture.
            if (oldValue is string || newValue is string)
            {
                // Values might differ due to case-sensitivity in SQL.
                var oldValueString = oldValue is string ? (string)oldValue : Convert.ToString(oldValue);
                var newValueString = newValue is string ? (string)newValue : Convert.ToString(newValue);

                correctedOldValue = oldValueString;
                correctedNewValue = newValueString;

                // Null and empty strings count as equal, so null against "" is no change.
                // string.Equals is ordinal and case-sensitive, so "abc" against "ABC" is a change.
                if ((!string.IsNullOrEmpty(oldValueString) || !string.IsNullOrEmpty(newValueString)) &&
                    !string.Equals(oldValueString, newValueString))
                {
                    return true;
                }
            }
            else if (oldValue is double || newValue is double)
            {
                double? oldValueDouble = oldValue == null ? (double?)null : (oldValue is double ? (double)oldValue : Convert.ToDouble(oldValue));
                double? newValueDouble = newValue == null ? (double?)null : (newValue is double ? (double)newValue : Convert.ToDouble(newValue));

                correctedOldValue = oldValueDouble;
                correctedNewValue = newValueDouble;

                // Rounding happens only when the raw values differ. In that case the out values
                // are replaced by their rounded forms. Null against null stays equal.
                if (oldValueDouble != newValueDouble)
                {
                    // May be difference in scale?

                    var scale = Math.Min(Convert.ToInt32(field.fid_scale ?? 0), 7);

                    if (oldValueDouble != null)
                    {
                        oldValueDouble = Math.Round(oldValueDouble ?? 0, scale);
                    }
                    if (newValueDouble != null)
                    {
                        newValueDouble = Math.Round(newValueDouble ?? 0, scale);
                    }

                    correctedOldValue = oldValueDouble;
                    correctedNewValue = newValueDouble;

                    if (oldValueDouble != newValueDouble)
                    {
                        return true;
                    }
                }
            }
            else
            {
                correctedOldValue = oldValue;
                correctedNewValue = newValue;

                if (!Equals(oldValue, newValue))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Delete pending changes for the worksheet filters.
        /// 
        /// Perform after success on a get data activity.
        /// </summary>
        public void DeletePendingChanges(iea_database_v settings)
        {
            try
            {
                List<iea_pending_changes_v> lstPendingChanges = Current.GetPendingChanges(settings);

                // The loop ends only when the list is empty, so DeletePendingChange must remove
                // pendingChange from lstPendingChanges. Taking the last item means a removal never
                // shifts the items still waiting.
                while (lstPendingChanges.Count > 0)
                {
                    iea_pending_changes_v pendingChange = lstPendingChanges[lstPendingChanges.Count - 1];

                    Current.DeletePendingChange(settings, lstPendingChanges, pendingChange);
                }
            }
            catch (Exception ex)
            {
                Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Validate relative hook locations.
        /// 
        /// Could have been saved in another shared environment.
        /// </summary>
        /// <returns>Boolean indicator.</returns>
        public bool ValidateHookLocations(ModelCache modelCache)
        {
            foreach (iea_hooks_v hook in modelCache.Settings.hooks)
            {
                // Inactive hooks and hooks with no location are never checked.
                if (hook.hok_active_flag)
                {
                    string url;

                    if (!string.IsNullOrEmpty(hook.hok_location_url))
                    {
                        // A relative location is resolved against the folder of the workbook, so
                        // the same setting can point to different files when the workbook is
                        // opened elsewhere.
                        if (!Path.IsPathRooted(hook.hok_location_url))
                        {
                            url = Path.Combine(
                                modelCache.Workbook.Path,
                                hook.hok_location_url);
                        }
                        else
                        {
                            url = hook.hok_location_url;
                        }

                        if (!File.Exists(url))
                        {
                            // A false result stops the check and returns false. Any other result
                            // moves on to the next hook, so one missing file need not fail
                            // validation.
                            if (!Current.HandleUnexpectedException(
                                string.Format(
                                Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_find_hook_file,
                                hook.hok_code,
                                url),
                                true))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }


        public override string GetHelpFileLocationProducer()
        {
            string helpFileAddInDir =
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string helpFileUserAppDir = Current.ApplicationDataDirectory;
            string helpFileInstDir =
                Path.GetDirectoryName(System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);

            string helpFileShortName;

            switch (Current.LastLanguage)
            {
                case "cs":
                    helpFileShortName = "../en/ProducerPowerForExcel.chm";
                    break;
                case "nl":
                case "en":
                case "de":
                case "it":
                case "es":
                default:
                    helpFileShortName = "../en/ProducerPowerForExcel.chm";
                    break;
            }

            // Candidates are tried in order: user application data, the add-in assembly folder,
            // then the per-user configuration folder. The first file found wins, and null means
            // none exists. The "../" moves up one folder from each base.
            var candidate = Path.Combine(helpFileUserAppDir, helpFileShortName);

            if (File.Exists(candidate))
            {
                return candidate;
            }

            candidate = Path.Combine(helpFileAddInDir, helpFileShortName);
            if (File.Exists(candidate))
            {
                return candidate;
            }

            candidate = Path.Combine(helpFileInstDir, helpFileShortName);
            if (File.Exists(candidate))
            {
                return candidate;
            }

            return null;
        }

        /// <summary>
        /// Upper case name of the first cell in a range.
        /// </summary>
        public string MinCellName
        {
            get { return "A"; }
        }

        /// <summary>
        /// Upper case name of last cell in a range.
        /// </summary>
        public string MaxCellName
        {
            // XFD is the last Excel column, number 16384, which matches MaxColumnNumber.
            get { return "XFD"; }
        }

        /// <summary>
        /// Row number of the first row, indexed 1-based.
        /// </summary>
        public int MinRowNumber
        {
            get { return 1; }
        }

        /// <summary>
        /// Column number of the first column.
        /// </summary>
        public int MinColumnNumber
        {
            get { return 1; }
        }

        /// <summary>
        /// Tab number of the first workbook.
        /// </summary>
        public long MinTabNumber
        {
            get { return 1; }
        }

        /// <summary>
        /// Row number of the last row (1-based indexed, AKA in Excel: 1048576.
        /// </summary>
        public int MaxRowNumber
        {
            get { return 1048576; }
        }

        /// <summary>
        /// Sets the maximum number of columns to retrieve (never lower than configured for worksheet writing at save (ToDatabaseMaxColumnNumber)
        /// </summary>
        public int MaxColumnNumber
        {
            get { return 16384; }
        }

        /// <summary>
        /// Tab number of the maximum allowed workbook.
        /// </summary>
        public int MaxTabNumber
        {
            // With two system worksheets this is 253.
            get { return 255 - Current.NumberOfSystemWorksheets; }
        }

        /// <summary>
        /// Maximum lenth of a text in a Excel cell.
        /// </summary>
        public int MaxCellLength
        {
            // This is Excel's limit on the number of characters a cell can hold.
            get { return 32767; }
        }

        /// <summary>
        /// How many system workbooks to reserve for configuring the API level.
        /// </summary>
        public int NumberOfSystemWorksheets
        {
            get { return 2; }
        }

        /// <summary>
        /// Prefixed when sync direction is to Excel and the value is a string to prevent calculations when importing.
        /// </summary>
        public string CellPreventFormulaPrefix
        {
            get
            {
                // A leading apostrophe makes Excel store the entry as text and is not shown in the
                // cell.
                return "\'";
            }
        }

        /// <summary>
        /// String representation of the range representing the entirety of the Excel worksheet.
        /// </summary>
        public string EntireSheetRange
        {
            get
            {
                return string.Format(
                    "{0}1:{1}{2}",
                    Current.MinCellName,
                    Current.MaxCellName,
                    Current.MaxRowNumber);
            }
        }

        /// <summary>
        /// Sets a Excel Range within a worksheet with single value.
        /// </summary>
        /// <param name="range">Range in worksheet.</param>
        /// <param name="value">Value to store.</param>
        public void SetExcelRangeValue(Excel.Range range, object value)
        {
            range.set_Value(Missing.Value, value);
        }

        /// <summary>
        /// Sets a Excel Range multiple  values.
        /// </summary>
        /// <param name="range">Range in worksheet.</param>
        /// <param name="values">Value to store.</param>
        public void SetExcelRangeValues(Excel.Range range, object[,] values)
        {
            // The array is written cell by cell over the range. Range cells beyond the array's
            // bounds receive #N/A.
            range.set_Value(Missing.Value, values);
        }

        /// <summary>
        /// Sets a Excel Range multiple  values.
        /// </summary>
        /// <param name="range">Range in worksheet.</param>
        /// <param name="values">Value to store.</param>
        public void SetExcelRangeValues(Excel.Range range, object[] values)
        {
            // Excel writes a one-dimensional array across a single row.
            range.set_Value(Missing.Value, values);
        }

        /// <summary>
        /// Obtains an Excel range from a (relative) worksheet.
        /// </summary>
        /// <param name="worksheet">Worksheet to use.</param>
        /// <param name="rangeString">Text representation of the range.</param>
        /// <param name="rangeString2">Text representation of the range.</param>
        public Excel.Range GetExcelRangeWithinWorksheet(Excel.Worksheet worksheet, string rangeString, string rangeString2 = null)
        {
            // A null or empty second string passes Type.Missing, which gives the single-argument
            // Range form.
            return worksheet.Range[
                rangeString,
                !string.IsNullOrEmpty(rangeString2) ? rangeString2 : Type.Missing];
        }

        /// <summary>
        /// Provides a Excel range with the indicated width and height.
        /// 
        /// Must be filled with NULL values or otherwise the next update will not correctly work.
        /// </summary>
        /// <param name="workbook">Workbook to use.</param>
        /// <param name="width">Width of the range.</param>
        /// <param name="height">Height of the range.</param>
        /// <returns>Specification of the Excel range.</returns>
        public string GetDummyExcelRange(Excel.Workbook workbook, long width, long height)
        {
            // The empty worksheet is looked up by name, so it must exist in the workbook or the
            // COM indexer throws.
            Excel.Worksheet worksheet = workbook.Worksheets[Current.EmptyWorksheetName];

            // Both ends use absolute ($) references, from column A to the width column, rows 1 to
            // height. The long width is cast to int and reduced by one before conversion.
            return string.Format(
                "'{0}'!$A$1:${1}${2}",
                worksheet.Name,
                ColumnIndexToLetters((int)width - 1),
                height);
        }

        /// <summary>
        /// Converts xyz position index to an Excel range.
        /// </summary>
        /// <param name="workbook">Workbook to use.</param>
        /// <param name="x">X position index (left-to-right) 1-based; 1 is cell A1.</param>
        /// <param name="y">Y position index (top-to-bottom) 1-based, 1 is cell A1.</param>
        /// <param name="z">Z position index (worksheet 1..N) 0-based position behind visible worksheet for API storage; 0 is Excel table row settings.</param>
        /// <param name="useFixedPositioning">Not used; the range is always relative.</param>
        /// <returns>Range string.</returns>
        public string ConvertXyzToExcelRange(ModelCache modelCache, Excel.Workbook workbook, long x , long y, long z, bool useFixedPositioning = false)
        {
            Excel.Worksheet worksheet = Current.FindLayoutWorksheet(modelCache, workbook, z);

            // The sheet name is quoted so names with spaces parse. There are no $ signs, so the
            // reference is relative, and x is 1-based so it is reduced by one.
            return string.Format(
                "'{0}'!{1}{2}",
                worksheet.Name.Replace("'", "''"),
                ColumnIndexToLetters((int)x - 1),
                y);
        }

        /// <summary>
        /// Converts xy position index to an Excel range.
        /// </summary>
        /// <param name="workbook">Workbook to use.</param>
        /// <param name="x">X position index (left-to-right) 1-based; 1 is cell A1.</param>
        /// <param name="y">Y position index (top-to-bottom) 1-based, 1 is cell A1.</param>
        /// <param name="useFixedPositioning">Not used; the range is always relative.</param>
        /// <returns>Range string.</returns>
        public string ConvertXyToExcelRange(ModelCache modelCache, Excel.Workbook workbook, long x, long y, bool useFixedPositioning = false)
        {
            // No sheet name is included, so the address resolves against whichever worksheet it is
            // applied to.
            return string.Format(
                "{0}{1}",
                ColumnIndexToLetters((int)x - 1),
                y);
        }
    }
}

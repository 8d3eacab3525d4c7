/*
 * Upgrades a workbook's stored XML repository, step by step, to version 13. The XML is split over
 * consecutive cells of one column from a fixed first row, with its version in another column of
 * that row. Each step joins the cells and validates them against its version's schema, letting the
 * user correct failures in a dialog. It then deserializes, converts to the next version, writes
 * back in chunks, clears leftovers and stamps the new number. The steps are plain ifs, so one call
 * runs every later step from the stored version and then labels the header cells, while a shared
 * busy flag stays raised.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Helpers.Conversions;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using NMatrix.Schematron;

namespace Draritix.Producer.Control
{
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Takes a workbook and upgrades its repository in place; nothing is returned, so the
        /// outcome shows only in the cells written. It acts only when a repository worksheet exists
        /// and the repository is reported outdated; otherwise it goes straight to the finally
        /// block. Exceptions from validation, deserialization, conversion or Excel access leave the
        /// method, and the busy flag is cleared on every exit.
        /// </summary>
        public void UpgradeWorkbookRepository(Workbook workbook)
        {
            // The try spans the whole upgrade so that the finally below resets the busy flag
            // however the method ends, including when the user cancels a validation dialog deep
            // inside one of the steps.
            try
            {
                // This worksheet reference is used for reading in the first step that runs. Each
                // step fetches the worksheet again from the workbook before writing, and later
                // steps and the labelling at the end work through that refreshed reference.
                var worksheet = Current.GetRepositoryWorksheet(workbook);

                // A workbook without a repository worksheet is left untouched: no version is read,
                // the busy flag is never raised and no header cells are written.
                if (worksheet != null)
                {

                    // An up-to-date repository is left as it is, so the labelling at the end of
                    // this block also runs only when an upgrade is attempted.
                    if (IsWorkbookRepositoryOutdated(workbook))
                    {
                        // The flag is raised only after both checks pass and is cleared in the
                        // outer finally, so it stays true for the whole chain and labelling,
                        // including while a validation dialog waits for the user.
                        Current.SystemCurrentlyWorking = true;

                        // This value drives the chain: each block compares it with its starting
                        // version, and each completed step advances it. 0 takes the legacy branch,
                        // 2 through 12 each have a step, and 13 (0x0d) is the number the last step
                        // writes.
                        var currentVersion = GetWorkbookRepositoryVersion(workbook);

                        // A legacy repository gets the text of ButtonImages.repository_xml in the
                        // first model cell only; rows below it are not touched here. Because
                        // currentVersion stays 0, none of the steps below match, and the version
                        // cell receives 13 only in the last if block, after the headers are
                        // labelled.
                        if (currentVersion == 0)
                        {
                            // Legacy.

                            Current.GetExcelRangeWithinWorksheet(
                                worksheet,
                                Current.FormatColumnAndRowCode(
                                    Current.ModelColumn,
                                    Current.RepositorySettingsFirstRow),
                                false)
                                .Value = ButtonImages.repository_xml;
                        }
                        else if (currentVersion == 0x0d)
                        {
                            // A stored 13 (0x0d) reaching this point is reported to
                            // HandleUnexpectedException as an ArgumentOutOfRangeException, whose
                            // translated message is formatted with the stored version and 13. The
                            // exception is handed over, not thrown here; if the handler returns,
                            // no step matches 13 and execution continues with the range check and
                            // the labelling.
                            Current.HandleUnexpectedException(
                                new ArgumentOutOfRangeException(string.Format(DataContext.Current.Translations.fenladex_version_for_no_repository_upgrade_needed, currentVersion, 0x0d)));
                        }

                        // Step from 2 to 3, and the pattern of each later step. It loads the
                        // version-2 schema, joins the model cells and validates them with a
                        // correction loop, deserializes into RepositoryV2 types and converts with
                        // ConvertDatabaseToV3. The result is written over the same cells, stale
                        // rows are cleared and 3 is stamped. Setting currentVersion at the end
                        // lets the next if run in this same call.
                        if (currentVersion == 0x02)
                        {
                            // The schema reader is built from the ButtonImages.repository_v2_xsd
                            // string before any cell is read and is consumed by AddSchema below;
                            // it is a schema source only and never sees the repository text.
                            var xmlReader = XmlReader.Create(new StringReader(ButtonImages.repository_v2_xsd));
                            // Appends happen in row order, so the joined text is the exact
                            // concatenation of the cells from the first repository row downward.
                            var repositorySB = new System.Text.StringBuilder();

                            #region Retrieve the contents (cells with prefix are treated as non-repository)

                            // Reading starts at RepositorySettingsFirstRow in ModelColumn, the
                            // same anchor the write loop below uses, so reading and writing walk
                            // the same cells in the same order.
                            int row = Current.RepositorySettingsFirstRow;

                            // The loop ends only at the first empty cell, so the repository must
                            // fill a contiguous run of rows. For example, with text in rows 10 and
                            // 11, row 12 empty and more text in row 13, only rows 10 and 11 are
                            // joined.
                            while (true)
                            {
                                Range cell = Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.ModelColumn,
                                        row),
                                    false);

                                // Convert.ToString turns the null Value of an empty cell into an
                                // empty string, so an empty cell and a cell holding an empty
                                // string both stop the loop. A number in a cell is turned into its
                                // string form and appended like text.
                                string contents = Convert.ToString(cell.Value);

                                if (string.IsNullOrEmpty(contents))
                                {
                                    break;
                                }

                                // Chunks written by this method's write loops all start with
                                // CellPreventFormulaPrefix, and the prefix is removed so it never
                                // enters the XML. A cell without it, such as the legacy text
                                // written directly into the first cell, is appended whole.
                                // Example: a cell holding the prefix followed by <x/> adds only
                                // <x/>.
                                if (contents.StartsWith(Current.CellPreventFormulaPrefix))
                                {
                                    // Remove the prefix.
                                    repositorySB.Append(contents.Substring(Current.CellPreventFormulaPrefix.Length));
                                }
                                else
                                {
                                    // No prefix.
                                    repositorySB.Append(contents);
                                }

                                // Rows advance one at a time, with no upper bound other than
                                // reaching an empty cell.
                                row += 1;
                            }

                            #endregion

                            #region Validation of the repository

                            // A new validator per step holds only that step's schema. It is reused
                            // for every retry in the correction loop, so each edit is checked
                            // against the same version-2 schema.
                            var v2Validator = new Validator();

                            v2Validator.AddSchema(xmlReader);

                            // From here this string is the working copy of the repository: it is
                            // validated, replaced by dialog edits and finally deserialized. The
                            // worksheet keeps the old text until the persist section overwrites
                            // it.
                            var repositoryAsString = repositorySB.ToString();

                            // The first validation runs outside the retry loop; if it passes, no
                            // dialog appears. Any exception, whether a parse error raised while
                            // the validator reads or a schema violation, lands in the catch and
                            // starts the correction loop.
                            try
                            {
                                XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));
                                v2Validator.Validate(reader);
                            }
                            catch (Exception exception)
                            {
                                // The loop ends in two ways only: an edit that validates, which
                                // sets this flag, or a dialog result other than OK, which throws
                                // and abandons the whole upgrade.
                                bool accepted = false;

                                while (!accepted)
                                {
                                    // A new dialog is built for each attempt and given the latest
                                    // error with the latest text, so after a failed edit the user
                                    // sees the edited text and the error it produced, not the
                                    // original.
                                    var dialog = new SaveRepositoryErrorForm();

                                    dialog.SetDataSource(exception, repositoryAsString);

                                    if (dialog.ShowDialog() == DialogResult.OK)
                                    {
                                        // The edited text replaces the working copy before
                                        // revalidation. If it fails, the next dialog shows this
                                        // edited text; the text of the last passing edit is what
                                        // gets deserialized.
                                        repositoryAsString = dialog.NewXmlContents;

                                        XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));

                                        try
                                        {
                                            // A pass ends the loop with the edited text kept in
                                            // repositoryAsString; a failure stores the new
                                            // exception so that the next dialog reports it.
                                            v2Validator.Validate(reader);
                                            accepted = true;
                                        }
                                        catch (Exception xmlException)
                                        {
                                            exception = xmlException;
                                        }
                                    }
                                    else
                                    {
                                        // Cancelling ends the entire upgrade, not just this step:
                                        // the exception passes through the outer rethrow and the
                                        // finally clears the busy flag. When the workbook started
                                        // at 2, nothing has been written yet at this point, so the
                                        // sheet keeps its version-2 text and number.
                                        throw new Exception(
                                            string.Format(
                                                DataContext.Current.Translations.fenladex_could_not_validate_database_for_version,
                                                currentVersion));
                                    }
                                }
                            }

                            RepositoryV2.iea_database_v repository;
                            Exception exceptionFromDeserialize;
                            // Deserialize reports failure through its boolean result and hands
                            // back the cause in the out parameter. Deserialization is checked
                            // separately from schema validation, so text that passed the schema
                            // still has to pass here before any conversion.
                            if (!RepositoryV2.iea_database_v.Deserialize(
                                repositoryAsString,
                                out repository,
                                out exceptionFromDeserialize))
                            {
                                // The deserializer's own exception is thrown as is, ending the
                                // upgrade just as a cancelled dialog does, before any cell is
                                // written in this step.
                                throw exceptionFromDeserialize;
                            }
                            // ConvertDatabaseToV3 builds the version-3 tree from the version-2
                            // one. Only the result is written back, so anything it does not carry
                            // over is gone once the cells are overwritten.
                            RepositoryV3.iea_database_v newRepository = Current.ConvertDatabaseToV3(repository);

                            // The writer is created before the try so that the finally can dispose
                            // it; it only collects the serialized text, which is then taken out
                            // whole with ToString.
                            var output = new System.IO.StringWriter();

                            #endregion

                            #region Persist the repository to workbook

                            try
                            {
                                // Serialize produces the complete version-3 XML, which is written
                                // into the StringWriter and read back at once as leftOver.
                                output.Write(newRepository.Serialize());

                                // No call to out of memory streams nor to XmlTextWriter.

                                worksheet = Current.GetRepositoryWorksheet(workbook);

                                // leftOver holds the part of the serialized XML not yet placed in
                                // a cell; each pass of the loop below cuts its front off.
                                string leftOver = output.ToString();

                                int targetRow = Current.RepositorySettingsFirstRow;

                                // Each cell is capped at MaxCellLength characters including the
                                // prefix, so the data per cell is the cap minus the prefix length.
                                // For example, a cap of 100 with a one-character prefix gives 99
                                // characters of XML per cell. The value must be positive for the
                                // loop to shrink leftOver.
                                int bareMaximumLength = Current.MaxCellLength - Current.CellPreventFormulaPrefix.Length;

                                // With 99 characters per cell and 250 characters of XML, the loop
                                // writes 99, 99 and 52 characters into three consecutive rows and
                                // leaves targetRow one past the last of them. An empty
                                // serialization writes nothing and leaves targetRow at the first
                                // row.
                                while (leftOver.Length > 0)
                                {
                                    // The last chunk takes whatever remains, so only the final
                                    // cell can hold fewer data characters than the maximum.
                                    int targetDataLength = leftOver.Length > bareMaximumLength ? bareMaximumLength : leftOver.Length;

                                    string cellContents =
                                        Current.CellPreventFormulaPrefix + leftOver.Substring(0, targetDataLength);

                                    // The prefixed chunk is assigned through the Value property
                                    // with xlRangeValueDefault. Every chunk therefore begins with
                                    // the prefix that the read loop strips.
                                    Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false).Value[XlRangeValueDataType.xlRangeValueDefault] = cellContents; // No XlRangeValueDataType.xlRangeValueMSPersistXML.

                                    // This trims exactly the chunk just written, mirroring the
                                    // length choice above, so the text advances by
                                    // targetDataLength characters on each pass.
                                    if (leftOver.Length > bareMaximumLength)
                                    {
                                        leftOver = leftOver.Substring(bareMaximumLength);
                                    }
                                    else
                                    {
                                        // Setting leftOver to empty after the final chunk ends the
                                        // loop.
                                        leftOver = string.Empty;
                                    }

                                    targetRow += 1;
                                }

                                // Clears rows left over from a longer previous text, starting
                                // right after the last written row and stopping at the first cell
                                // already empty. Example: old text in rows 10 to 14 and new text
                                // in rows 10 to 12, so rows 13 and 14 are cleared and the loop
                                // stops at empty row 15. Without this, the next read would append
                                // the stale rows to the new XML.
                                while (true)
                                {
                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);

                                    // Value2 is null for an empty cell, which is the stop
                                    // condition; a row holding anything at all is cleared.
                                    if (cell.Value2 == null)
                                    {
                                        break;
                                    }

                                    // Emptying the cell makes the read loop of the next step stop
                                    // before it.
                                    cell.Value2 = null;

                                    targetRow += 1;
                                }

                                // The version cell is in RepositoryVersionColumn on the first
                                // repository row. It is written only after the content and the
                                // cleanup, so an exception while writing cells leaves the old
                                // version number there.
                                Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.RepositoryVersionColumn,
                                        Current.RepositorySettingsFirstRow),
                                    false).Value = 3;
                            }
                            finally
                            {
                                if (output != null)
                                {
                                    // Disposal happens whether the writes succeeded or failed; it
                                    // releases only the StringWriter and does not affect cells
                                    // already written.
                                    output.Dispose();
                                }
                            }

                            #endregion

                            // Moving currentVersion to 3 lets the next if block pick up the
                            // freshly written version-3 text in this same call.
                            currentVersion = 0x03;
                        }

                        // Step from 3 to 4. It reads either the cells step 2 just wrote or the
                        // stored version-3 text when the workbook started at 3, converts with
                        // MapDatabaseV3ToV4, and leaves version-4 XML in the cells with 4 in the
                        // version cell.
                        if (currentVersion == 0x03)
                        {
                            // Each step loads only the schema of its starting version, here
                            // version 3, so text is checked against the version it is stored as,
                            // not against the target version.
                            var xmlReader = XmlReader.Create(new StringReader(ButtonImages.repository_v3_xsd));
                            var repositorySB = new System.Text.StringBuilder();

                            #region Retrieve the contents (cells with prefix are treated as non-repository)

                            // Reading restarts at the first repository row. When step 2 has just
                            // run, every cell read here is one of its prefixed chunks, and the
                            // read stops at the first row that step cleared or never filled.
                            int row = Current.RepositorySettingsFirstRow;

                            while (true)
                            {
                                Range cell = Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.ModelColumn,
                                        row),
                                    false);

                                // If the first cell is empty, the joined text is an empty string,
                                // and that string still goes through validation, which then
                                // decides what happens.
                                string contents = Convert.ToString(cell.Value);

                                if (string.IsNullOrEmpty(contents))
                                {
                                    break;
                                }

                                // String.StartsWith with a single string argument uses a
                                // culture-sensitive comparison with the current culture.
                                if (contents.StartsWith(Current.CellPreventFormulaPrefix))
                                {
                                    // Remove the prefix.
                                    repositorySB.Append(contents.Substring(Current.CellPreventFormulaPrefix.Length));
                                }
                                else
                                {
                                    // No prefix.
                                    repositorySB.Append(contents);
                                }

                                row += 1;
                            }

                            #endregion

                            #region Validation of the repository

                            // The version-3 validator is independent of the version-2 one; only
                            // the cells, the worksheet reference and currentVersion carry over
                            // from the previous step.
                            var v3Validator = new Validator();

                            v3Validator.AddSchema(xmlReader);

                            var repositoryAsString = repositorySB.ToString();

                            try
                            {
                                // XmlReader.Create over a StringReader parses nothing yet; parse
                                // errors appear while Validate reads, and both kinds of failure
                                // reach the same catch.
                                XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));
                                v3Validator.Validate(reader);
                            }
                            catch (Exception exception)
                            {
                                bool accepted = false;

                                while (!accepted)
                                {
                                    var dialog = new SaveRepositoryErrorForm();

                                    dialog.SetDataSource(exception, repositoryAsString);

                                    // DialogResult.OK is the only result that continues. Cancel,
                                    // closing the window or any other result ends the upgrade
                                    // through the throw below.
                                    if (dialog.ShowDialog() == DialogResult.OK)
                                    {
                                        repositoryAsString = dialog.NewXmlContents;

                                        XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));

                                        try
                                        {
                                            // The schema was added once above, and this same
                                            // validator checks every edit.
                                            v3Validator.Validate(reader);
                                            accepted = true;
                                        }
                                        catch (Exception xmlException)
                                        {
                                            exception = xmlException;
                                        }
                                    }
                                    else
                                    {
                                        // The message is formatted with currentVersion, which is
                                        // still 3 here because it advances only after the step
                                        // completes. The number therefore names the version whose
                                        // text could not be validated.
                                        throw new Exception(
                                            string.Format(
                                                DataContext.Current.Translations.fenladex_could_not_validate_database_for_version,
                                                currentVersion));
                                    }
                                }
                            }

                            // repository is filled by Deserialize through the out parameter and is
                            // used only after the true result has been checked.
                            RepositoryV3.iea_database_v repository;
                            Exception exceptionFromDeserialize;
                            if (!RepositoryV3.iea_database_v.Deserialize(
                                repositoryAsString,
                                out repository,
                                out exceptionFromDeserialize))
                            {
                                throw exceptionFromDeserialize;
                            }

                            // The version-4 tree returned by MapDatabaseV3ToV4 is the only thing
                            // serialized; the version-3 object is not used after this line.
                            RepositoryV4.iea_database_v newRepository = Current.MapDatabaseV3ToV4(repository);

                            var output = new System.IO.StringWriter();

                            #endregion

                            #region Persist the repository to workbook

                            try
                            {
                                // Serialize runs inside the try, so if it fails the writer is
                                // still disposed and nothing in the worksheet has been touched
                                // yet.
                                output.Write(newRepository.Serialize());

                                // No call to out of memory streams nor to XmlTextWriter.

                                worksheet = Current.GetRepositoryWorksheet(workbook);

                                // leftOver shrinks from the front, so cells fill from top to
                                // bottom in text order, which is the order the read loop joins
                                // them back.
                                string leftOver = output.ToString();

                                int targetRow = Current.RepositorySettingsFirstRow;

                                // bareMaximumLength is recomputed in each step from the same two
                                // values, so every step splits its text at the same width.
                                int bareMaximumLength = Current.MaxCellLength - Current.CellPreventFormulaPrefix.Length;

                                // For a cap that leaves 99 data characters, 198 characters of XML
                                // fill exactly two cells of 99. leftOver is then empty, the loop
                                // stops and targetRow is two rows below the start.
                                while (leftOver.Length > 0)
                                {
                                    int targetDataLength = leftOver.Length > bareMaximumLength ? bareMaximumLength : leftOver.Length;

                                    string cellContents =
                                        Current.CellPreventFormulaPrefix + leftOver.Substring(0, targetDataLength);

                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);
                                    // The prefixed chunk written here is exactly what the next
                                    // step's read loop expects: the prefix followed by the next
                                    // slice of XML.
                                    cell.Value[XlRangeValueDataType.xlRangeValueDefault] = cellContents; // No XlRangeValueDataType.xlRangeValueMSPersistXML.

                                    if (leftOver.Length > bareMaximumLength)
                                    {
                                        leftOver = leftOver.Substring(bareMaximumLength);
                                    }
                                    else
                                    {
                                        leftOver = string.Empty;
                                    }

                                    targetRow += 1;
                                }

                                // If the new text needs more rows than the old one, the row after
                                // it is already empty and this loop ends at once without clearing
                                // anything.
                                while (true)
                                {
                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);

                                    // This check uses Value2 while the read loop uses Value; both
                                    // are null for an empty cell, so the two loops agree on where
                                    // the repository ends.
                                    if (cell.Value2 == null)
                                    {
                                        break;
                                    }

                                    cell.Value2 = null;

                                    targetRow += 1;
                                }

                                // After 4 is stamped, the sheet is consistent at version 4. If a
                                // later step fails, the workbook keeps this number together with
                                // the version-4 XML written above.
                                Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.RepositoryVersionColumn,
                                        Current.RepositorySettingsFirstRow),
                                    false).Value = 4;
                            }
                            finally
                            {
                                if (output != null)
                                {
                                    output.Dispose();
                                }
                            }

                            #endregion

                            // currentVersion becomes 4, so the step for version 4 runs next on the
                            // text this step just wrote.
                            currentVersion = 0x04;
                        }

                        // Step from 4 to 5. Version-4 text is checked against repository_v4_xsd,
                        // deserialized into RepositoryV4 types, converted by ConvertToV5Database
                        // and written back stamped 5. A workbook stored at 4 starts the chain here
                        // and runs eight more steps after this one to reach 13.
                        if (currentVersion == 0x04)
                        {
                            var xmlReader = XmlReader.Create(new StringReader(ButtonImages.repository_v4_xsd));
                            var repositorySB = new System.Text.StringBuilder();

                            #region Retrieve the contents (cells with prefix are treated as non-repository)

                            // The read starts at the first repository row again because the
                            // previous step rewrote the whole run of cells; no row position
                            // carries over from its write loop.
                            int row = Current.RepositorySettingsFirstRow;

                            while (true)
                            {
                                Range cell = Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.ModelColumn,
                                        row),
                                    false);

                                string contents = Convert.ToString(cell.Value);

                                // Because reading stops at the first empty cell, the clearing loop
                                // of the previous step is what keeps its stale rows out of the
                                // text read here.
                                if (string.IsNullOrEmpty(contents))
                                {
                                    break;
                                }

                                // The write loops add the prefix to every chunk, so without
                                // stripping, the prefix characters would appear inside the joined
                                // XML at each cell boundary and change the text being validated.
                                if (contents.StartsWith(Current.CellPreventFormulaPrefix))
                                {
                                    // Remove the prefix.
                                    repositorySB.Append(contents.Substring(Current.CellPreventFormulaPrefix.Length));
                                }
                                else
                                {
                                    // No prefix.
                                    repositorySB.Append(contents);
                                }

                                row += 1;
                            }

                            #endregion

                            #region Validation of the repository

                            var v4Validator = new Validator();

                            v4Validator.AddSchema(xmlReader);

                            // ToString is called once; the StringBuilder is not used after this.
                            var repositoryAsString = repositorySB.ToString();

                            try
                            {
                                XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));
                                v4Validator.Validate(reader);
                            }
                            catch (Exception exception)
                            {
                                // When the catch is entered, the first dialog shows the exception
                                // from the initial validation next to the unedited joined text.
                                bool accepted = false;

                                while (!accepted)
                                {
                                    var dialog = new SaveRepositoryErrorForm();

                                    dialog.SetDataSource(exception, repositoryAsString);

                                    // ShowDialog is modal, so the upgrade pauses here until the
                                    // user closes the form, with the busy flag still raised.
                                    if (dialog.ShowDialog() == DialogResult.OK)
                                    {
                                        // NewXmlContents becomes the working copy before it has
                                        // passed validation; if it fails, the loop comes back with
                                        // this text in the next dialog.
                                        repositoryAsString = dialog.NewXmlContents;

                                        XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));

                                        try
                                        {
                                            v4Validator.Validate(reader);
                                            accepted = true;
                                        }
                                        catch (Exception xmlException)
                                        {
                                            // Only the latest exception is kept; errors from
                                            // earlier attempts are dropped.
                                            exception = xmlException;
                                        }
                                    }
                                    else
                                    {
                                        // Throwing here stops the chain at version 4. The
                                        // version-4 content and number, whether written by the
                                        // previous step or stored from the start, remain in the
                                        // sheet.
                                        throw new Exception(
                                            string.Format(
                                                DataContext.Current.Translations.fenladex_could_not_validate_database_for_version,
                                                currentVersion));
                                    }
                                }
                            }

                            RepositoryV4.iea_database_v repository;
                            Exception exceptionFromDeserialize;
                            // On false, the out exception is thrown directly, so the caller sees
                            // the deserializer's own exception type and message, not a translated
                            // one.
                            if (!RepositoryV4.iea_database_v.Deserialize(
                                repositoryAsString,
                                out repository,
                                out exceptionFromDeserialize))
                            {
                                throw exceptionFromDeserialize;
                            }

                            // ConvertToV5Database returns the version-5 tree that replaces the
                            // version-4 data once serialized below.
                            RepositoryV5.iea_database_v newRepository = Current.ConvertToV5Database(repository);

                            var output = new System.IO.StringWriter();

                            #endregion

                            #region Persist the repository to workbook

                            try
                            {
                                // Everything from serialization to the version stamp sits in one
                                // try whose finally only disposes the writer, so changes made part
                                // way through stay in the sheet.
                                output.Write(newRepository.Serialize());

                                // No call to out of memory streams nor to XmlTextWriter.

                                worksheet = Current.GetRepositoryWorksheet(workbook);

                                string leftOver = output.ToString();

                                int targetRow = Current.RepositorySettingsFirstRow;

                                int bareMaximumLength = Current.MaxCellLength - Current.CellPreventFormulaPrefix.Length;

                                while (leftOver.Length > 0)
                                {
                                    // targetDataLength is the smaller of the remaining length and
                                    // bareMaximumLength. With 120 characters left and a maximum of
                                    // 99 it is 99; on the next pass, with 21 left, it is 21.
                                    int targetDataLength = leftOver.Length > bareMaximumLength ? bareMaximumLength : leftOver.Length;

                                    string cellContents =
                                        Current.CellPreventFormulaPrefix + leftOver.Substring(0, targetDataLength);

                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);
                                    // Each chunk lands one row below the previous one in
                                    // ModelColumn, starting at RepositorySettingsFirstRow, in step
                                    // with the read loop's traversal.
                                    cell.Value[XlRangeValueDataType.xlRangeValueDefault] = cellContents; // No XlRangeValueDataType.xlRangeValueMSPersistXML.


                                    if (leftOver.Length > bareMaximumLength)
                                    {
                                        leftOver = leftOver.Substring(bareMaximumLength);
                                    }
                                    else
                                    {
                                        leftOver = string.Empty;
                                    }

                                    targetRow += 1;
                                }

                                // This pass runs after all chunks are written, so it never clears
                                // a row holding new data; it begins at the row the write loop
                                // would have used next.
                                while (true)
                                {
                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);

                                    if (cell.Value2 == null)
                                    {
                                        break;
                                    }

                                    cell.Value2 = null;

                                    targetRow += 1;
                                }

                                // The version cell on the first repository row now holds 5.
                                Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.RepositoryVersionColumn,
                                        Current.RepositorySettingsFirstRow),
                                    false).Value = 5;
                            }
                            finally
                            {
                                if (output != null)
                                {
                                    output.Dispose();
                                }
                            }

                            #endregion

                            // With currentVersion at 5, the step for version 5 follows
                            // immediately.
                            currentVersion = 0x05;
                        }

                        // Step from 5 to 6 with the version-5 schema and RepositoryV5 types,
                        // converted by ConvertDatabaseToV6 and stamped 6. Starting at 5, this call
                        // runs this step and the seven after it, eight in all.
                        if (currentVersion == 0x05)
                        {
                            // The schema again follows the version being read, here version 5, not
                            // the target version.
                            var xmlReader = XmlReader.Create(new StringReader(ButtonImages.repository_v5_xsd));
                            var repositorySB = new System.Text.StringBuilder();

                            #region Retrieve the contents (cells with prefix are treated as non-repository)

                            int row = Current.RepositorySettingsFirstRow;

                            // Each row costs one GetExcelRangeWithinWorksheet call, and each step
                            // repeats this full read, so a repository spread over 20 rows is
                            // looked up 20 times in every step, plus the empty cell that ends the
                            // loop.
                            while (true)
                            {
                                Range cell = Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.ModelColumn,
                                        row),
                                    false);

                                string contents = Convert.ToString(cell.Value);

                                if (string.IsNullOrEmpty(contents))
                                {
                                    break;
                                }

                                if (contents.StartsWith(Current.CellPreventFormulaPrefix))
                                {
                                    // Remove the prefix.
                                    repositorySB.Append(contents.Substring(Current.CellPreventFormulaPrefix.Length));
                                }
                                else
                                {
                                    // No prefix.
                                    repositorySB.Append(contents);
                                }

                                row += 1;
                            }

                            #endregion

                            #region Validation of the repository

                            var v5Validator = new Validator();

                            v5Validator.AddSchema(xmlReader);

                            var repositoryAsString = repositorySB.ToString();

                            // Stored version-5 text that already conforms passes straight through
                            // to deserialization; the dialog appears only when it does not.
                            try
                            {
                                XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));
                                v5Validator.Validate(reader);
                            }
                            catch (Exception exception)
                            {
                                bool accepted = false;

                                while (!accepted)
                                {
                                    var dialog = new SaveRepositoryErrorForm();

                                    dialog.SetDataSource(exception, repositoryAsString);

                                    if (dialog.ShowDialog() == DialogResult.OK)
                                    {
                                        // Accepting the dialog does not write anything to the
                                        // sheet; the edited text reaches the cells only after
                                        // conversion, in its version-6 form.
                                        repositoryAsString = dialog.NewXmlContents;

                                        XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));

                                        try
                                        {
                                            v5Validator.Validate(reader);
                                            accepted = true;
                                        }
                                        catch (Exception xmlException)
                                        {
                                            exception = xmlException;
                                        }
                                    }
                                    else
                                    {
                                        // The message is formatted with 5 here, the version whose
                                        // text could not be validated.
                                        throw new Exception(
                                            string.Format(
                                                DataContext.Current.Translations.fenladex_could_not_validate_database_for_version,
                                                currentVersion));
                                    }
                                }
                            }

                            RepositoryV5.iea_database_v repository;
                            Exception exceptionFromDeserialize;
                            // repository receives the version-5 tree; exceptionFromDeserialize is
                            // read only when the call reports failure.
                            if (!RepositoryV5.iea_database_v.Deserialize(
                                repositoryAsString,
                                out repository,
                                out exceptionFromDeserialize))
                            {
                                throw exceptionFromDeserialize;
                            }

                            // ConvertDatabaseToV6 produces the version-6 tree that is serialized
                            // below.
                            RepositoryV6.iea_database_v newRepository = Current.ConvertDatabaseToV6(repository);

                            var output = new System.IO.StringWriter();

                            #endregion

                            #region Persist the repository to workbook

                            try
                            {
                                output.Write(newRepository.Serialize());

                                // No call to out of memory streams nor to XmlTextWriter.

                                worksheet = Current.GetRepositoryWorksheet(workbook);

                                // The serialized version-6 text replaces the old cells; its
                                // length, not the old text's length, decides how many rows are
                                // written.
                                string leftOver = output.ToString();

                                int targetRow = Current.RepositorySettingsFirstRow;

                                int bareMaximumLength = Current.MaxCellLength - Current.CellPreventFormulaPrefix.Length;

                                while (leftOver.Length > 0)
                                {
                                    // A remaining length exactly equal to bareMaximumLength goes
                                    // into one full cell and empties leftOver in the same pass.
                                    int targetDataLength = leftOver.Length > bareMaximumLength ? bareMaximumLength : leftOver.Length;

                                    string cellContents =
                                        Current.CellPreventFormulaPrefix + leftOver.Substring(0, targetDataLength);

                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);
                                    cell.Value[XlRangeValueDataType.xlRangeValueDefault] = cellContents; // No XlRangeValueDataType.xlRangeValueMSPersistXML.


                                    if (leftOver.Length > bareMaximumLength)
                                    {
                                        leftOver = leftOver.Substring(bareMaximumLength);
                                    }
                                    else
                                    {
                                        leftOver = string.Empty;
                                    }

                                    targetRow += 1;
                                }

                                // targetRow arrives here one past the last written row. If the
                                // version-6 text is shorter than the version-5 text was, the
                                // surplus rows are emptied from this point down.
                                while (true)
                                {
                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);

                                    if (cell.Value2 == null)
                                    {
                                        break;
                                    }

                                    cell.Value2 = null;

                                    targetRow += 1;
                                }

                                // The version cell now holds 6.
                                Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.RepositoryVersionColumn,
                                        Current.RepositorySettingsFirstRow),
                                    false).Value = 6;
                            }
                            finally
                            {
                                if (output != null)
                                {
                                    output.Dispose();
                                }
                            }

                            #endregion

                            // currentVersion moves to 6, selecting the next step.
                            currentVersion = 0x06;
                        }

                        // Step from 6 to 7: RepositoryV6 text is deserialized, converted by
                        // ConvertDatabase3 into RepositoryV7 and stamped 7. A workbook stored at 6
                        // runs seven steps in this call, this one included.
                        if (currentVersion == 0x06)
                        {
                            var xmlReader = XmlReader.Create(new StringReader(ButtonImages.repository_v6_xsd));
                            var repositorySB = new System.Text.StringBuilder();

                            #region Retrieve the contents (cells with prefix are treated as non-repository)

                            int row = Current.RepositorySettingsFirstRow;

                            while (true)
                            {
                                Range cell = Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.ModelColumn,
                                        row),
                                    false);

                                // A cell whose value is not a string is still joined through its
                                // Convert.ToString form, so every non-empty cell in the run
                                // contributes text.
                                string contents = Convert.ToString(cell.Value);

                                if (string.IsNullOrEmpty(contents))
                                {
                                    break;
                                }

                                // The written chunks all begin with the prefix, and the legacy
                                // first cell does not. A mix of both in one run is joined
                                // correctly, because each cell is checked on its own.
                                if (contents.StartsWith(Current.CellPreventFormulaPrefix))
                                {
                                    // Remove the prefix.
                                    repositorySB.Append(contents.Substring(Current.CellPreventFormulaPrefix.Length));
                                }
                                else
                                {
                                    // No prefix.
                                    repositorySB.Append(contents);
                                }

                                row += 1;
                            }

                            #endregion

                            #region Validation of the repository

                            // The version-6 validator receives its schema from the reader made at
                            // the top of this step; that reader is not used again after AddSchema.
                            var v6Validator = new Validator();

                            v6Validator.AddSchema(xmlReader);

                            var repositoryAsString = repositorySB.ToString();

                            // If the first validation passes, the catch is skipped,
                            // repositoryAsString is the joined cell text as read, and
                            // deserialization follows directly.
                            try
                            {
                                XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));
                                v6Validator.Validate(reader);
                            }
                            catch (Exception exception)
                            {
                                bool accepted = false;

                                while (!accepted)
                                {
                                    var dialog = new SaveRepositoryErrorForm();

                                    dialog.SetDataSource(exception, repositoryAsString);

                                    // Each accepted edit is revalidated against the version-6
                                    // schema; the user can submit as many edits as needed, since
                                    // the loop has no attempt limit.
                                    if (dialog.ShowDialog() == DialogResult.OK)
                                    {
                                        repositoryAsString = dialog.NewXmlContents;

                                        XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));

                                        try
                                        {
                                            v6Validator.Validate(reader);
                                            accepted = true;
                                        }
                                        catch (Exception xmlException)
                                        {
                                            exception = xmlException;
                                        }
                                    }
                                    else
                                    {
                                        // currentVersion is 6 in this message, naming the version
                                        // whose text failed.
                                        throw new Exception(
                                            string.Format(
                                                DataContext.Current.Translations.fenladex_could_not_validate_database_for_version,
                                                currentVersion));
                                    }
                                }
                            }

                            RepositoryV6.iea_database_v repository;
                            Exception exceptionFromDeserialize;
                            // Deserialization reads the same string that passed validation,
                            // whether it came straight from the cells or from the dialog.
                            if (!RepositoryV6.iea_database_v.Deserialize(
                                repositoryAsString,
                                out repository,
                                out exceptionFromDeserialize))
                            {
                                throw exceptionFromDeserialize;
                            }

                            // ConvertDatabase3 takes the version-6 tree and returns a RepositoryV7
                            // tree, as the declared types show.
                            RepositoryV7.iea_database_v newRepository = Current.ConvertDatabase3(repository);

                            var output = new System.IO.StringWriter();

                            #endregion

                            #region Persist the repository to workbook

                            try
                            {
                                // The version-7 XML is produced whole before any cell is touched,
                                // so a serialization failure leaves the version-6 content and
                                // number in place.
                                output.Write(newRepository.Serialize());

                                // No call to out of memory streams nor to XmlTextWriter.

                                worksheet = Current.GetRepositoryWorksheet(workbook);

                                string leftOver = output.ToString();

                                int targetRow = Current.RepositorySettingsFirstRow;

                                int bareMaximumLength = Current.MaxCellLength - Current.CellPreventFormulaPrefix.Length;

                                while (leftOver.Length > 0)
                                {
                                    // For 300 characters with 99 per cell, the passes take 99, 99,
                                    // 99 and 3 characters, leaving four rows filled.
                                    int targetDataLength = leftOver.Length > bareMaximumLength ? bareMaximumLength : leftOver.Length;

                                    string cellContents =
                                        Current.CellPreventFormulaPrefix + leftOver.Substring(0, targetDataLength);

                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);
                                    cell.Value[XlRangeValueDataType.xlRangeValueDefault] = cellContents; // No XlRangeValueDataType.xlRangeValueMSPersistXML.


                                    if (leftOver.Length > bareMaximumLength)
                                    {
                                        leftOver = leftOver.Substring(bareMaximumLength);
                                    }
                                    else
                                    {
                                        leftOver = string.Empty;
                                    }

                                    targetRow += 1;
                                }

                                // This loop never revisits rows above targetRow, so the four rows
                                // just written stay intact while any fifth or later old row is
                                // emptied.
                                while (true)
                                {
                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);

                                    if (cell.Value2 == null)
                                    {
                                        break;
                                    }

                                    cell.Value2 = null;

                                    targetRow += 1;
                                }

                                // The version cell now holds 7.
                                Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.RepositoryVersionColumn,
                                        Current.RepositorySettingsFirstRow),
                                    false).Value = 7;
                            }
                            finally
                            {
                                if (output != null)
                                {
                                    output.Dispose();
                                }
                            }

                            #endregion

                            // currentVersion moves to 7, so step 7 runs next.
                            currentVersion = 0x07;
                        }

                        // Step from 7 to 8: version-7 text validated with repository_v7_xsd,
                        // deserialized into RepositoryV7, converted by ConvertToV8Database and
                        // stamped 8. A workbook stored at 7 needs six steps in this call to reach
                        // 13.
                        if (currentVersion == 0x07)
                        {
                            var xmlReader = XmlReader.Create(new StringReader(ButtonImages.repository_v7_xsd));
                            var repositorySB = new System.Text.StringBuilder();

                            #region Retrieve the contents (cells with prefix are treated as non-repository)

                            int row = Current.RepositorySettingsFirstRow;

                            while (true)
                            {
                                Range cell = Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.ModelColumn,
                                        row),
                                    false);

                                string contents = Convert.ToString(cell.Value);

                                // Trace: rows holding the prefix plus <a>, the prefix plus </a>,
                                // then an empty row give the joined text <a></a> after two
                                // appends, and the loop stops at the third row.
                                if (string.IsNullOrEmpty(contents))
                                {
                                    break;
                                }

                                if (contents.StartsWith(Current.CellPreventFormulaPrefix))
                                {
                                    // Remove the prefix.
                                    repositorySB.Append(contents.Substring(Current.CellPreventFormulaPrefix.Length));
                                }
                                else
                                {
                                    // No prefix.
                                    repositorySB.Append(contents);
                                }

                                row += 1;
                            }

                            #endregion

                            #region Validation of the repository

                            var v7Validator = new Validator();

                            v7Validator.AddSchema(xmlReader);

                            // The joined string is taken once and then only replaced as a whole,
                            // either by a dialog edit or not at all.
                            var repositoryAsString = repositorySB.ToString();

                            try
                            {
                                XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));
                                v7Validator.Validate(reader);
                            }
                            catch (Exception exception)
                            {
                                bool accepted = false;

                                while (!accepted)
                                {
                                    var dialog = new SaveRepositoryErrorForm();

                                    dialog.SetDataSource(exception, repositoryAsString);

                                    // Any result but OK throws below; an OK result with an
                                    // unchanged text simply fails validation again and reopens the
                                    // dialog.
                                    if (dialog.ShowDialog() == DialogResult.OK)
                                    {
                                        repositoryAsString = dialog.NewXmlContents;

                                        XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));

                                        try
                                        {
                                            v7Validator.Validate(reader);
                                            accepted = true;
                                        }
                                        catch (Exception xmlException)
                                        {
                                            exception = xmlException;
                                        }
                                    }
                                    else
                                    {
                                        // The message carries 7, and the sheet keeps the version-7
                                        // content and number from before this step.
                                        throw new Exception(
                                            string.Format(
                                                DataContext.Current.Translations.fenladex_could_not_validate_database_for_version,
                                                currentVersion));
                                    }
                                }
                            }

                            RepositoryV7.iea_database_v repository;
                            Exception exceptionFromDeserialize;
                            if (!RepositoryV7.iea_database_v.Deserialize(
                                repositoryAsString,
                                out repository,
                                out exceptionFromDeserialize))
                            {
                                throw exceptionFromDeserialize;
                            }

                            // ConvertToV8Database returns the RepositoryV8 tree, which alone is
                            // serialized below.
                            RepositoryV8.iea_database_v newRepository = Current.ConvertToV8Database(repository);

                            var output = new System.IO.StringWriter();

                            #endregion

                            #region Persist the repository to workbook

                            try
                            {
                                output.Write(newRepository.Serialize());

                                // No call to out of memory streams nor to XmlTextWriter.

                                worksheet = Current.GetRepositoryWorksheet(workbook);

                                string leftOver = output.ToString();

                                int targetRow = Current.RepositorySettingsFirstRow;

                                int bareMaximumLength = Current.MaxCellLength - Current.CellPreventFormulaPrefix.Length;

                                // The loop condition is checked before the first pass, so a
                                // zero-length serialization skips writing entirely and the
                                // clearing loop starts at the first repository row.
                                while (leftOver.Length > 0)
                                {
                                    int targetDataLength = leftOver.Length > bareMaximumLength ? bareMaximumLength : leftOver.Length;

                                    string cellContents =
                                        Current.CellPreventFormulaPrefix + leftOver.Substring(0, targetDataLength);

                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);
                                    cell.Value[XlRangeValueDataType.xlRangeValueDefault] = cellContents; // No XlRangeValueDataType.xlRangeValueMSPersistXML.


                                    if (leftOver.Length > bareMaximumLength)
                                    {
                                        leftOver = leftOver.Substring(bareMaximumLength);
                                    }
                                    else
                                    {
                                        leftOver = string.Empty;
                                    }

                                    targetRow += 1;
                                }

                                // In the zero-length case just described, this loop empties the
                                // whole old run of rows from the first repository row down.
                                while (true)
                                {
                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);

                                    if (cell.Value2 == null)
                                    {
                                        break;
                                    }

                                    cell.Value2 = null;

                                    targetRow += 1;
                                }

                                // The version cell now holds 8.
                                Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.RepositoryVersionColumn,
                                        Current.RepositorySettingsFirstRow),
                                    false).Value = 8;
                            }
                            finally
                            {
                                if (output != null)
                                {
                                    output.Dispose();
                                }
                            }

                            #endregion

                            // currentVersion moves to 8, so step 8 runs next.
                            currentVersion = 0x08;
                        }

                        // Step from 8 to 9: RepositoryV8 in, ConvertDatabase out as RepositoryV9,
                        // stamped 9. A workbook stored at 8 runs five steps in this call, this one
                        // included.
                        if (currentVersion == 0x08)
                        {
                            var xmlReader = XmlReader.Create(new StringReader(ButtonImages.repository_v8_xsd));
                            var repositorySB = new System.Text.StringBuilder();

                            #region Retrieve the contents (cells with prefix are treated as non-repository)

                            int row = Current.RepositorySettingsFirstRow;

                            while (true)
                            {
                                Range cell = Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.ModelColumn,
                                        row),
                                    false);

                                string contents = Convert.ToString(cell.Value);

                                // The empty cell that ends the read is not consumed, so after an
                                // upgrade it is the boundary both the next read and the next
                                // clearing loop stop at.
                                if (string.IsNullOrEmpty(contents))
                                {
                                    break;
                                }

                                if (contents.StartsWith(Current.CellPreventFormulaPrefix))
                                {
                                    // Remove the prefix.
                                    repositorySB.Append(contents.Substring(Current.CellPreventFormulaPrefix.Length));
                                }
                                else
                                {
                                    // No prefix.
                                    repositorySB.Append(contents);
                                }

                                row += 1;
                            }

                            #endregion

                            #region Validation of the repository

                            var v8Validator = new Validator();

                            v8Validator.AddSchema(xmlReader);

                            var repositoryAsString = repositorySB.ToString();

                            // The version-8 text is validated exactly as read; no trimming or
                            // normalizing happens between joining and validation.
                            try
                            {
                                XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));
                                v8Validator.Validate(reader);
                            }
                            catch (Exception exception)
                            {
                                bool accepted = false;

                                while (!accepted)
                                {
                                    var dialog = new SaveRepositoryErrorForm();

                                    dialog.SetDataSource(exception, repositoryAsString);

                                    // A new SaveRepositoryErrorForm is built for each pass of the
                                    // loop, so no state from a previous dialog carries over except
                                    // the text and the exception passed in.
                                    if (dialog.ShowDialog() == DialogResult.OK)
                                    {
                                        repositoryAsString = dialog.NewXmlContents;

                                        XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));

                                        try
                                        {
                                            v8Validator.Validate(reader);
                                            accepted = true;
                                        }
                                        catch (Exception xmlException)
                                        {
                                            exception = xmlException;
                                        }
                                    }
                                    else
                                    {
                                        // The message carries 8; the upgrade stops and the
                                        // version-8 state stays in the sheet.
                                        throw new Exception(
                                            string.Format(
                                                DataContext.Current.Translations.fenladex_could_not_validate_database_for_version,
                                                currentVersion));
                                    }
                                }
                            }

                            RepositoryV8.iea_database_v repository;
                            Exception exceptionFromDeserialize;
                            if (!RepositoryV8.iea_database_v.Deserialize(
                                repositoryAsString,
                                out repository,
                                out exceptionFromDeserialize))
                            {
                                throw exceptionFromDeserialize;
                            }

                            // ConvertDatabase turns the version-8 tree into the RepositoryV9 tree
                            // serialized below.
                            RepositoryV9.iea_database_v newRepository = Current.ConvertDatabase(repository);

                            var output = new System.IO.StringWriter();

                            #endregion

                            #region Persist the repository to workbook

                            try
                            {
                                output.Write(newRepository.Serialize());

                                // No call to out of memory streams nor to XmlTextWriter.

                                worksheet = Current.GetRepositoryWorksheet(workbook);

                                string leftOver = output.ToString();

                                int targetRow = Current.RepositorySettingsFirstRow;

                                int bareMaximumLength = Current.MaxCellLength - Current.CellPreventFormulaPrefix.Length;

                                while (leftOver.Length > 0)
                                {
                                    // When leftOver is longer than the maximum, exactly
                                    // bareMaximumLength characters are taken; otherwise the rest
                                    // is taken in one piece.
                                    int targetDataLength = leftOver.Length > bareMaximumLength ? bareMaximumLength : leftOver.Length;

                                    string cellContents =
                                        Current.CellPreventFormulaPrefix + leftOver.Substring(0, targetDataLength);

                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);
                                    cell.Value[XlRangeValueDataType.xlRangeValueDefault] = cellContents; // No XlRangeValueDataType.xlRangeValueMSPersistXML.


                                    if (leftOver.Length > bareMaximumLength)
                                    {
                                        leftOver = leftOver.Substring(bareMaximumLength);
                                    }
                                    else
                                    {
                                        leftOver = string.Empty;
                                    }

                                    targetRow += 1;
                                }

                                // The clearing starts after the version-9 chunks, so old version-8
                                // rows beyond them are emptied and the next read sees only
                                // version-9 text.
                                while (true)
                                {
                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);

                                    if (cell.Value2 == null)
                                    {
                                        break;
                                    }

                                    cell.Value2 = null;

                                    targetRow += 1;
                                }

                                // The version cell now holds 9.
                                Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.RepositoryVersionColumn,
                                        Current.RepositorySettingsFirstRow),
                                    false).Value = 9;
                            }
                            finally
                            {
                                if (output != null)
                                {
                                    output.Dispose();
                                }
                            }

                            #endregion

                            // currentVersion moves to 9, so step 9 runs next.
                            currentVersion = 0x09;
                        }

                        // Step from 9 to 10: RepositoryV9 text converted by ConvertDatabase2 into
                        // RepositoryV10 and stamped 10, which is 0x0a in the comparison of the
                        // next block. A workbook stored at 9 runs four steps in this call.
                        if (currentVersion == 0x09)
                        {
                            var xmlReader = XmlReader.Create(new StringReader(ButtonImages.repository_v9_xsd));
                            var repositorySB = new System.Text.StringBuilder();

                            #region Retrieve the contents (cells with prefix are treated as non-repository)

                            int row = Current.RepositorySettingsFirstRow;

                            while (true)
                            {
                                Range cell = Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.ModelColumn,
                                        row),
                                    false);

                                // Reading goes through worksheet, which the previous step
                                // refreshed from the workbook before writing, so it sees the cells
                                // that step wrote.
                                string contents = Convert.ToString(cell.Value);

                                if (string.IsNullOrEmpty(contents))
                                {
                                    break;
                                }

                                if (contents.StartsWith(Current.CellPreventFormulaPrefix))
                                {
                                    // Remove the prefix.
                                    repositorySB.Append(contents.Substring(Current.CellPreventFormulaPrefix.Length));
                                }
                                else
                                {
                                    // No prefix.
                                    repositorySB.Append(contents);
                                }

                                row += 1;
                            }

                            #endregion

                            #region Validation of the repository

                            var v9Validator = new Validator();

                            v9Validator.AddSchema(xmlReader);

                            var repositoryAsString = repositorySB.ToString();

                            // A version-9 text that fails here is shown with its validation error
                            // in the dialog; deserialization does not start until some text
                            // passes.
                            try
                            {
                                XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));
                                v9Validator.Validate(reader);
                            }
                            catch (Exception exception)
                            {
                                bool accepted = false;

                                while (!accepted)
                                {
                                    var dialog = new SaveRepositoryErrorForm();

                                    dialog.SetDataSource(exception, repositoryAsString);

                                    // The user's edit must satisfy the version-9 schema, since
                                    // conversion to version 10 happens only after this loop.
                                    if (dialog.ShowDialog() == DialogResult.OK)
                                    {
                                        repositoryAsString = dialog.NewXmlContents;

                                        XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));

                                        try
                                        {
                                            v9Validator.Validate(reader);
                                            accepted = true;
                                        }
                                        catch (Exception xmlException)
                                        {
                                            exception = xmlException;
                                        }
                                    }
                                    else
                                    {
                                        // The message is formatted with 9.
                                        throw new Exception(
                                            string.Format(
                                                DataContext.Current.Translations.fenladex_could_not_validate_database_for_version,
                                                currentVersion));
                                    }
                                }
                            }

                            RepositoryV9.iea_database_v repository;
                            Exception exceptionFromDeserialize;
                            if (!RepositoryV9.iea_database_v.Deserialize(
                                repositoryAsString,
                                out repository,
                                out exceptionFromDeserialize))
                            {
                                throw exceptionFromDeserialize;
                            }

                            // ConvertDatabase2 maps the version-9 tree to the RepositoryV10 tree
                            // that is written below.
                            RepositoryV10.iea_database_v newRepository = Current.ConvertDatabase2(repository);

                            var output = new System.IO.StringWriter();

                            #endregion

                            #region Persist the repository to workbook

                            try
                            {
                                output.Write(newRepository.Serialize());

                                // No call to out of memory streams nor to XmlTextWriter.

                                worksheet = Current.GetRepositoryWorksheet(workbook);

                                string leftOver = output.ToString();

                                int targetRow = Current.RepositorySettingsFirstRow;

                                int bareMaximumLength = Current.MaxCellLength - Current.CellPreventFormulaPrefix.Length;

                                // With 99 characters per cell, a 1000-character text needs 11
                                // cells: ten of 99 characters and one of 10.
                                while (leftOver.Length > 0)
                                {
                                    int targetDataLength = leftOver.Length > bareMaximumLength ? bareMaximumLength : leftOver.Length;

                                    string cellContents =
                                        Current.CellPreventFormulaPrefix + leftOver.Substring(0, targetDataLength);

                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);
                                    cell.Value[XlRangeValueDataType.xlRangeValueDefault] = cellContents; // No XlRangeValueDataType.xlRangeValueMSPersistXML.


                                    if (leftOver.Length > bareMaximumLength)
                                    {
                                        leftOver = leftOver.Substring(bareMaximumLength);
                                    }
                                    else
                                    {
                                        leftOver = string.Empty;
                                    }

                                    targetRow += 1;
                                }

                                // If the old version-9 text filled 12 rows and the new one fills
                                // 11, this loop empties the twelfth and stops at the first empty
                                // row after it.
                                while (true)
                                {
                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);

                                    if (cell.Value2 == null)
                                    {
                                        break;
                                    }

                                    cell.Value2 = null;

                                    targetRow += 1;
                                }

                                // The decimal 10 written here and the hex 0x0a set below are the
                                // same number.
                                Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.RepositoryVersionColumn,
                                        Current.RepositorySettingsFirstRow),
                                    false).Value = 10;
                            }
                            finally
                            {
                                if (output != null)
                                {
                                    output.Dispose();
                                }
                            }

                            #endregion

                            // currentVersion moves to 0x0a, which is 10, so step 10 runs next.
                            currentVersion = 0x0a;
                        }

                        // Step from 10 (0x0a) to 11: RepositoryV10 text converted by
                        // ConvertRepository into RepositoryV11 and stamped 11. A workbook stored
                        // at 10 runs three steps in this call.
                        if (currentVersion == 0x0a)
                        {
                            var xmlReader = XmlReader.Create(new StringReader(ButtonImages.repository_v10_xsd));
                            var repositorySB = new System.Text.StringBuilder();

                            #region Retrieve the contents (cells with prefix are treated as non-repository)

                            int row = Current.RepositorySettingsFirstRow;

                            while (true)
                            {
                                Range cell = Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.ModelColumn,
                                        row),
                                    false);

                                string contents = Convert.ToString(cell.Value);

                                // Stopping here also covers a repository whose cells were all
                                // emptied, since the first cell then ends the read at once.
                                if (string.IsNullOrEmpty(contents))
                                {
                                    break;
                                }

                                if (contents.StartsWith(Current.CellPreventFormulaPrefix))
                                {
                                    // Remove the prefix.
                                    repositorySB.Append(contents.Substring(Current.CellPreventFormulaPrefix.Length));
                                }
                                else
                                {
                                    // No prefix.
                                    repositorySB.Append(contents);
                                }

                                row += 1;
                            }

                            #endregion

                            #region Validation of the repository

                            var v10Validator = new Validator();

                            v10Validator.AddSchema(xmlReader);

                            var repositoryAsString = repositorySB.ToString();

                            // Validation against the version-10 schema comes before any
                            // conversion, so a conversion never sees unvalidated input.
                            try
                            {
                                XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));
                                v10Validator.Validate(reader);
                            }
                            catch (Exception exception)
                            {
                                bool accepted = false;

                                while (!accepted)
                                {
                                    var dialog = new SaveRepositoryErrorForm();

                                    dialog.SetDataSource(exception, repositoryAsString);

                                    // If the user keeps submitting failing edits, the loop
                                    // continues; it has no retry limit.
                                    if (dialog.ShowDialog() == DialogResult.OK)
                                    {
                                        repositoryAsString = dialog.NewXmlContents;

                                        XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));

                                        try
                                        {
                                            v10Validator.Validate(reader);
                                            accepted = true;
                                        }
                                        catch (Exception xmlException)
                                        {
                                            exception = xmlException;
                                        }
                                    }
                                    else
                                    {
                                        // The message carries 10, shown as a decimal number by
                                        // string.Format.
                                        throw new Exception(
                                            string.Format(
                                                DataContext.Current.Translations.fenladex_could_not_validate_database_for_version,
                                                currentVersion));
                                    }
                                }
                            }

                            RepositoryV10.iea_database_v repository;
                            Exception exceptionFromDeserialize;
                            if (!RepositoryV10.iea_database_v.Deserialize(
                                repositoryAsString,
                                out repository,
                                out exceptionFromDeserialize))
                            {
                                throw exceptionFromDeserialize;
                            }

                            // ConvertRepository converts the version-10 tree into the
                            // RepositoryV11 tree serialized below.
                            RepositoryV11.iea_database_v newRepository = Current.ConvertRepository(repository);

                            var output = new System.IO.StringWriter();

                            #endregion

                            #region Persist the repository to workbook

                            try
                            {
                                output.Write(newRepository.Serialize());

                                // No call to out of memory streams nor to XmlTextWriter.

                                worksheet = Current.GetRepositoryWorksheet(workbook);

                                string leftOver = output.ToString();

                                int targetRow = Current.RepositorySettingsFirstRow;

                                int bareMaximumLength = Current.MaxCellLength - Current.CellPreventFormulaPrefix.Length;

                                while (leftOver.Length > 0)
                                {
                                    // A chunk never exceeds bareMaximumLength, so with the prefix
                                    // added a cell never exceeds MaxCellLength characters.
                                    int targetDataLength = leftOver.Length > bareMaximumLength ? bareMaximumLength : leftOver.Length;

                                    string cellContents =
                                        Current.CellPreventFormulaPrefix + leftOver.Substring(0, targetDataLength);

                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);
                                    cell.Value[XlRangeValueDataType.xlRangeValueDefault] = cellContents; // No XlRangeValueDataType.xlRangeValueMSPersistXML.


                                    if (leftOver.Length > bareMaximumLength)
                                    {
                                        leftOver = leftOver.Substring(bareMaximumLength);
                                    }
                                    else
                                    {
                                        leftOver = string.Empty;
                                    }

                                    targetRow += 1;
                                }

                                // Because clearing stops at the first empty cell, cells further
                                // down, below a gap, are never reached.
                                while (true)
                                {
                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);

                                    if (cell.Value2 == null)
                                    {
                                        break;
                                    }

                                    cell.Value2 = null;

                                    targetRow += 1;
                                }

                                // The version cell now holds 11.
                                Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.RepositoryVersionColumn,
                                        Current.RepositorySettingsFirstRow),
                                    false).Value = 11;
                            }
                            finally
                            {
                                if (output != null)
                                {
                                    output.Dispose();
                                }
                            }

                            #endregion

                            // currentVersion moves to 0x0b, which is 11, so step 11 runs next.
                            currentVersion = 0x0b;
                        }

                        // Step from 11 (0x0b) to 12: RepositoryV11 text converted by
                        // ConvertToV12Database into RepositoryV12 and stamped 12. A workbook
                        // stored at 11 runs two steps in this call.
                        if (currentVersion == 0x0b)
                        {
                            var xmlReader = XmlReader.Create(new StringReader(ButtonImages.repository_v11_xsd));
                            var repositorySB = new System.Text.StringBuilder();

                            #region Retrieve the contents (cells with prefix are treated as non-repository)

                            int row = Current.RepositorySettingsFirstRow;

                            while (true)
                            {
                                Range cell = Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.ModelColumn,
                                        row),
                                    false);

                                string contents = Convert.ToString(cell.Value);

                                // In this step the read follows the version-11 chunks written just
                                // before, or the stored text when the workbook started at 11.
                                if (string.IsNullOrEmpty(contents))
                                {
                                    break;
                                }

                                if (contents.StartsWith(Current.CellPreventFormulaPrefix))
                                {
                                    // Remove the prefix.
                                    repositorySB.Append(contents.Substring(Current.CellPreventFormulaPrefix.Length));
                                }
                                else
                                {
                                    // No prefix.
                                    repositorySB.Append(contents);
                                }

                                row += 1;
                            }

                            #endregion

                            #region Validation of the repository

                            var v11Validator = new Validator();

                            v11Validator.AddSchema(xmlReader);

                            var repositoryAsString = repositorySB.ToString();

                            // The version-11 schema is the one applied here; text already upgraded
                            // to 11 in this call is validated again before conversion.
                            try
                            {
                                XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));
                                v11Validator.Validate(reader);
                            }
                            catch (Exception exception)
                            {
                                bool accepted = false;

                                while (!accepted)
                                {
                                    var dialog = new SaveRepositoryErrorForm();

                                    dialog.SetDataSource(exception, repositoryAsString);

                                    // The dialog's OK result is what lets the loop continue; the
                                    // text it returns is taken as it is, without any cell
                                    // splitting, until it is persisted.
                                    if (dialog.ShowDialog() == DialogResult.OK)
                                    {
                                        repositoryAsString = dialog.NewXmlContents;

                                        XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));

                                        try
                                        {
                                            v11Validator.Validate(reader);
                                            accepted = true;
                                        }
                                        catch (Exception xmlException)
                                        {
                                            exception = xmlException;
                                        }
                                    }
                                    else
                                    {
                                        // The message is formatted with 11.
                                        throw new Exception(
                                            string.Format(
                                                DataContext.Current.Translations.fenladex_could_not_validate_database_for_version,
                                                currentVersion));
                                    }
                                }
                            }

                            RepositoryV11.iea_database_v repository;
                            Exception exceptionFromDeserialize;
                            if (!RepositoryV11.iea_database_v.Deserialize(
                                repositoryAsString,
                                out repository,
                                out exceptionFromDeserialize))
                            {
                                throw exceptionFromDeserialize;
                            }

                            // ConvertToV12Database produces the RepositoryV12 tree that is
                            // serialized below.
                            RepositoryV12.iea_database_v newRepository = Current.ConvertToV12Database(repository);

                            var output = new System.IO.StringWriter();

                            #endregion

                            #region Persist the repository to workbook

                            try
                            {
                                output.Write(newRepository.Serialize());

                                // No call to out of memory streams nor to XmlTextWriter.

                                worksheet = Current.GetRepositoryWorksheet(workbook);

                                string leftOver = output.ToString();

                                int targetRow = Current.RepositorySettingsFirstRow;

                                int bareMaximumLength = Current.MaxCellLength - Current.CellPreventFormulaPrefix.Length;

                                while (leftOver.Length > 0)
                                {
                                    // Each pass consumes at most bareMaximumLength characters, so
                                    // the number of cells written is the text length divided by
                                    // that maximum, rounded up.
                                    int targetDataLength = leftOver.Length > bareMaximumLength ? bareMaximumLength : leftOver.Length;

                                    string cellContents =
                                        Current.CellPreventFormulaPrefix + leftOver.Substring(0, targetDataLength);

                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);
                                    cell.Value[XlRangeValueDataType.xlRangeValueDefault] = cellContents; // No XlRangeValueDataType.xlRangeValueMSPersistXML.


                                    if (leftOver.Length > bareMaximumLength)
                                    {
                                        leftOver = leftOver.Substring(bareMaximumLength);
                                    }
                                    else
                                    {
                                        leftOver = string.Empty;
                                    }

                                    targetRow += 1;
                                }

                                // The rows cleared here are exactly those between the end of the
                                // new text and the first empty row of the old one.
                                while (true)
                                {
                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);

                                    if (cell.Value2 == null)
                                    {
                                        break;
                                    }

                                    cell.Value2 = null;

                                    targetRow += 1;
                                }

                                // The version cell now holds 12.
                                Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.RepositoryVersionColumn,
                                        Current.RepositorySettingsFirstRow),
                                    false).Value = 12;
                            }
                            finally
                            {
                                if (output != null)
                                {
                                    output.Dispose();
                                }
                            }

                            #endregion

                            // currentVersion moves to 0x0c, which is 12, so the last step runs
                            // next.
                            currentVersion = 0x0c;
                        }

                        // Last step, from 12 (0x0c) to 13. RepositoryV12 text is converted by
                        // CopyRepositoryData into iea_database_v, the type used without a version
                        // prefix, and 13 is stamped. Every chain started at version 2 or later
                        // ends with this block.
                        if (currentVersion == 0x0c)
                        {
                            var xmlReader = XmlReader.Create(new StringReader(ButtonImages.repository_v12_xsd));
                            var repositorySB = new System.Text.StringBuilder();

                            #region Retrieve the contents (cells with prefix are treated as non-repository)

                            int row = Current.RepositorySettingsFirstRow;

                            while (true)
                            {
                                Range cell = Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.ModelColumn,
                                        row),
                                    false);

                                string contents = Convert.ToString(cell.Value);

                                // The text read here is the version-12 XML from the previous step
                                // or the stored text when the workbook started at 12.
                                if (string.IsNullOrEmpty(contents))
                                {
                                    break;
                                }

                                if (contents.StartsWith(Current.CellPreventFormulaPrefix))
                                {
                                    // Remove the prefix.
                                    repositorySB.Append(contents.Substring(Current.CellPreventFormulaPrefix.Length));
                                }
                                else
                                {
                                    // No prefix.
                                    repositorySB.Append(contents);
                                }

                                row += 1;
                            }

                            #endregion

                            #region Validation of the repository

                            var v12Validator = new Validator();

                            v12Validator.AddSchema(xmlReader);

                            var repositoryAsString = repositorySB.ToString();

                            // As in the other steps, a conforming text passes without any dialog.
                            try
                            {
                                XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));
                                v12Validator.Validate(reader);
                            }
                            catch (Exception exception)
                            {
                                bool accepted = false;

                                while (!accepted)
                                {
                                    var dialog = new SaveRepositoryErrorForm();

                                    dialog.SetDataSource(exception, repositoryAsString);

                                    // An OK result leads to revalidation against the version-12
                                    // schema; anything else aborts the upgrade at version 12.
                                    if (dialog.ShowDialog() == DialogResult.OK)
                                    {
                                        repositoryAsString = dialog.NewXmlContents;

                                        XmlReader reader = XmlReader.Create(new StringReader(repositoryAsString));

                                        try
                                        {
                                            v12Validator.Validate(reader);
                                            accepted = true;
                                        }
                                        catch (Exception xmlException)
                                        {
                                            exception = xmlException;
                                        }
                                    }
                                    else
                                    {
                                        // The message is formatted with 12, and the sheet keeps
                                        // its version-12 content and number.
                                        throw new Exception(
                                            string.Format(
                                                DataContext.Current.Translations.fenladex_could_not_validate_database_for_version,
                                                currentVersion));
                                    }
                                }
                            }

                            RepositoryV12.iea_database_v repository;
                            Exception exceptionFromDeserialize;
                            if (!RepositoryV12.iea_database_v.Deserialize(
                                repositoryAsString,
                                out repository,
                                out exceptionFromDeserialize))
                            {
                                throw exceptionFromDeserialize;
                            }

                            // CopyRepositoryData returns the iea_database_v tree whose
                            // serialization becomes the final repository text.
                            iea_database_v newRepository = Current.CopyRepositoryData(repository);

                            var output = new System.IO.StringWriter();

                            #endregion

                            #region Persist the repository to workbook

                            try
                            {
                                // The final XML is serialized before any cell is touched, so a
                                // failure here leaves the version-12 state in place.
                                output.Write(newRepository.Serialize());

                                // The worksheet is fetched again from the workbook; the labelling
                                // after the chain uses this reference.
                                worksheet = Current.GetRepositoryWorksheet(workbook);

                                string leftOver = output.ToString();

                                int targetRow = Current.RepositorySettingsFirstRow;

                                int bareMaximumLength = Current.MaxCellLength - Current.CellPreventFormulaPrefix.Length;

                                while (leftOver.Length > 0)
                                {
                                    int targetDataLength = leftOver.Length > bareMaximumLength ? bareMaximumLength : leftOver.Length;

                                    string cellContents =
                                        Current.CellPreventFormulaPrefix + leftOver.Substring(0, targetDataLength);

                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);
                                    // The final chunks carry the same prefix as all earlier ones,
                                    // so any later read of these cells strips it in the same way.
                                    cell.Value[XlRangeValueDataType.xlRangeValueDefault] = cellContents;


                                    if (leftOver.Length > bareMaximumLength)
                                    {
                                        leftOver = leftOver.Substring(bareMaximumLength);
                                    }
                                    else
                                    {
                                        leftOver = string.Empty;
                                    }

                                    targetRow += 1;
                                }

                                // After this loop, the repository run ends at the first empty row
                                // after the final text, matching the read rule.
                                while (true)
                                {
                                    Range cell = Current.GetExcelRangeWithinWorksheet(
                                        worksheet,
                                        Current.FormatColumnAndRowCode(
                                            Current.ModelColumn,
                                            targetRow),
                                        false);

                                    if (cell.Value2 == null)
                                    {
                                        break;
                                    }

                                    cell.Value2 = null;

                                    targetRow += 1;
                                }

                                // 13 is stamped as the last write of the chain; it matches 0x0d
                                // set just below.
                                Current.GetExcelRangeWithinWorksheet(
                                    worksheet,
                                    Current.FormatColumnAndRowCode(
                                        Current.RepositoryVersionColumn,
                                        Current.RepositorySettingsFirstRow),
                                    false).Value = 13;
                            }
                            finally
                            {
                                if (output != null)
                                {
                                    output.Dispose();
                                }
                            }

                            #endregion

                            // currentVersion ends at 0x0d, 13, which the range check skips and the
                            // final if block re-stamps.
                            currentVersion = 0x0d;
                        }

                        // This check runs after the chain, so it sees either a stored version that
                        // matched no step or 13 after the last step. Only a version above 13, such
                        // as 14, is reported.
                        if (currentVersion != 0x0d && currentVersion > 0x0d)
                        {
                            // The ArgumentOutOfRangeException carries a translated message
                            // formatted with the stored version and is handed to
                            // HandleUnexpectedException rather than thrown here; if that returns,
                            // the labelling below still runs.
                            Current.HandleUnexpectedException(
                                new ArgumentOutOfRangeException(
                                    string.Format(
                                        DataContext.Current.Translations.fenladex_control_version_to_old_for_model, currentVersion)));
                        }
                        
                        // Cells spans every cell of the sheet, so top vertical alignment applies
                        // to the whole repository worksheet, including the long model cells.
                        var formattingRange = worksheet.Cells;
                        formattingRange.VerticalAlignment = XlVAlign.xlVAlignTop;

                        var modelHeaderRange = Current.GetExcelRangeWithinWorksheet(
                            worksheet,
                            "A5",
                            false);

                        // A5 and A6 are fixed addresses, not derived from ModelColumn or
                        // RepositorySettingsFirstRow; A5 receives the application name in bold.
                        modelHeaderRange.Value = Current.ApplicationName;
                        modelHeaderRange.Font.Bold = true;

                        var sampleRange = Current.GetExcelRangeWithinWorksheet(
                            worksheet,
                            "A6",
                            false);

                        // Setting ColumnWidth through one cell sets the width of its whole column,
                        // so column A becomes 150 wide. If the version or model column is also A,
                        // the later width assignments below override this one.
                        sampleRange.ColumnWidth = 150;
                        sampleRange.Value = Current.ApplicationCopyrightText;
                        sampleRange.Font.Bold = true;

                        // The header row is the row just above RepositorySettingsFirstRow, so the
                        // labels sit directly over the version cell and the first model cell; with
                        // a first repository row of 10, they go into row 9.
                        var versionHeaderRange = Current.GetExcelRangeWithinWorksheet(
                            worksheet,
                            Current.FormatColumnAndRowCode(
                                Current.RepositoryVersionColumn,
                                Current.RepositorySettingsFirstRow - 1),
                            false);

                        versionHeaderRange.ColumnWidth = 15;
                        // The version column is set to width 15 and headed with the fixed text
                        // Version in bold.
                        versionHeaderRange.Value = "Version";
                        versionHeaderRange.Font.Bold = true;

                        var modelHeaderCell = Current.GetExcelRangeWithinWorksheet(
                            worksheet,
                            Current.FormatColumnAndRowCode(
                                Current.ModelColumn,
                                Current.RepositorySettingsFirstRow - 1),
                            false);

                        modelHeaderCell.ColumnWidth = 100;
                        // The model column is widened to 100 and headed Model@. These header cells
                        // lie above the first repository row, and the read and clearing loops
                        // start at that row, so they never touch them.
                        modelHeaderCell.Value = "Model@";
                        modelHeaderCell.Font.Bold = true;

                        // The version cell is written again after labelling, only for a legacy
                        // model or one that reached 13. When the chain ran, the last step has
                        // already stored 13 there.
                        if (currentVersion == 0x0d || currentVersion == 0)
                        {
                            // For a legacy workbook this is the only write to the version cell in
                            // the method, since the legacy branch sets only the first model cell.
                            Current.GetExcelRangeWithinWorksheet(
                                worksheet,
                                Current.FormatColumnAndRowCode(
                                    Current.RepositoryVersionColumn,
                                    Current.RepositorySettingsFirstRow),
                                false).Value = 13;
                        }
                    }
                }
            }
            catch (Exception) 
            {
                // The bare throw rethrows the original exception with its stack trace; handling is
                // left to the caller, and only the finally below adds behaviour.
                throw;
            }
            finally
            {
                // The flag is cleared on every exit, including paths where it was never raised
                // because the worksheet was missing or the repository was not outdated.
                Current.SystemCurrentlyWorking = false;
            }
        }
    }
}

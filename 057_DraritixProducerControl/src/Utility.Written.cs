using System;
using Draritix.Basics;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Utility's members that its files call and that no file of the add-in declares, written from their callers.
    /// </summary>
    public partial class Utility
    {
        /// <summary>
        /// The axis along which a block changes size from its current to its desired cube, and whether it grows (behind)
        /// or shrinks; the first axis whose size differs counts (columns, then rows, then sheets). A block that keeps its
        /// size on every axis has no direction.
        /// </summary>
        private void DetermineRepeatDirection(GlobalState owner, ExecutionOptions executionOptions, Cube currentCube, Cube desiredCube,
            out iea_blocks_vBlk_repeat_rows_along along, out iea_blocks_vBlk_repeat_rows_direction direction)
        {
            long delta;
            if ((delta = desiredCube.Width - currentCube.Width) != 0)
            {
                along = iea_blocks_vBlk_repeat_rows_along.Columns;
            }
            else if ((delta = desiredCube.Height - currentCube.Height) != 0)
            {
                along = iea_blocks_vBlk_repeat_rows_along.Rows;
            }
            else if ((delta = desiredCube.Depth - currentCube.Depth) != 0)
            {
                along = iea_blocks_vBlk_repeat_rows_along.Tabs;
            }
            else
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty731", StringifyFormat.FormatSafe("The block keeps its size {0}; no direction to shift the cells after it.", currentCube));
            }

            direction = delta > 0 ? iea_blocks_vBlk_repeat_rows_direction.Behind : iea_blocks_vBlk_repeat_rows_direction.Up;
        }

        /// <summary>
        /// Whether any cell of the range (given by its label) holds a value or a formula: text that shifting the cells
        /// would displace.
        /// </summary>
        private bool ContainsBoilerplateText(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, string rangeLabel)
        {
            foreach (Range cell in GetExcelRange(owner, executionOptions, rangeLabel))
            {
                if (cell.Value2 != null || !string.IsNullOrEmpty(Convert.ToString(cell.Formula)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The growth from one point to another: the second point less the first, axis by axis.
        /// </summary>
        private Point3d GetPointForGrowth(GlobalState owner, ExecutionOptions executionOptions, Point3d from, Point3d to)
        {
            return new Point3d(to.X - from.X, to.Y - from.Y, to.Z - from.Z);
        }

        /// <summary>
        /// The cube moved by a growth, corner by corner.
        /// </summary>
        private Cube GetCube(GlobalState owner, ExecutionOptions executionOptions, Cube cube, Point3d growth)
        {
            return new Cube(
                new Point3d(cube.MinPoint.X + growth.X, cube.MinPoint.Y + growth.Y, cube.MinPoint.Z + growth.Z),
                new Point3d(cube.MaxPoint.X + growth.X, cube.MaxPoint.Y + growth.Y, cube.MaxPoint.Z + growth.Z),
                cube.Block);
        }

        /// <summary>
        /// A copy of the corner of a block's cube where lines are added or removed along the block's repeat axis and
        /// direction: the block's own first corner, or the corner on the side it grows to (the last for a block that grows
        /// in increasing coordinates, the first for one that grows in decreasing ones).
        /// </summary>
        private Point3d Copy3d(GlobalState owner, ExecutionOptions executionOptions, Cube cube, iea_blocks_v block, bool blockCorner)
        {
            return Copy3d(owner, executionOptions, cube, block, block.blk_repeat_rows_along, block.blk_repeat_rows_direction, blockCorner);
        }

        private Point3d Copy3d(GlobalState owner, ExecutionOptions executionOptions, Cube cube, iea_blocks_v block,
            iea_blocks_vBlk_repeat_rows_along along, iea_blocks_vBlk_repeat_rows_direction direction, bool blockCorner)
        {
            return blockCorner || direction == iea_blocks_vBlk_repeat_rows_direction.D ? cube.MinPoint.Clone() : cube.MaxPoint.Clone();
        }

        /// <summary>
        /// Whether a block only moves: its desired cube has the size of its current one at another place, so that the
        /// other blocks need not make room for it.
        /// </summary>
        private bool IgnoreOtherBlock(GlobalState owner, ExecutionOptions executionOptions, Cube currentCube, Cube desiredCube)
        {
            return currentCube.Width == desiredCube.Width && currentCube.Height == desiredCube.Height && currentCube.Depth == desiredCube.Depth
                   && !currentCube.MinPoint.Equals(desiredCube.MinPoint);
        }

        /// <summary>
        /// The stored log-on that Utility.cs's connect path reads: whether to connect at start, the user name and the
        /// password, as the user settings hold them.
        /// </summary>
        public bool AutoConnect => GlobalUserSettings.GetCurrent(owner, executionOptions).AutoConnect;

        public string UserName => GlobalUserSettings.GetCurrent(owner, executionOptions).UserName;

        public string Password => GlobalUserSettings.GetCurrent(owner, executionOptions).Password;

        /// <summary>
        /// The models' passwords as the repository stores them: encrypted with the product's fixed key, in Base64. An
        /// empty or missing password stays as it is.
        /// </summary>
        public string EncryptPassword(GlobalState owner, ExecutionOptions executionOptions, string password)
        {
            return string.IsNullOrEmpty(password) ? password : Convert.ToBase64String(SecurityUtility.EncryptPasswordFixedKey(owner, executionOptions, password));
        }

        public string DecryptPassword(GlobalState owner, ExecutionOptions executionOptions, string encryptedPassword)
        {
            return string.IsNullOrEmpty(encryptedPassword) ? encryptedPassword : SecurityUtility.DecryptPasswordFixedKey(owner, executionOptions, Convert.FromBase64String(encryptedPassword));
        }

        public string DecryptString(GlobalState owner, ExecutionOptions executionOptions, string encryptedText) => DecryptPassword(owner, executionOptions, encryptedText);

        /// <summary>
        /// The file format that matches a workbook file's extension, as the save dialog's filter offers them
        /// (GetExcelFileSaveFilter: xlsx, xlsm, xlsb); any other extension is saved as an xlsx workbook.
        /// </summary>
        public XlFileFormat GetExcelFileFormat(GlobalState owner, ExecutionOptions executionOptions, string extension)
        {
            switch ((extension ?? string.Empty).ToLowerInvariant())
            {
                case ".xlsm":
                    return XlFileFormat.xlOpenXMLWorkbookMacroEnabled;
                case ".xlsb":
                    return XlFileFormat.xlExcel12;
                default:
                    return XlFileFormat.xlOpenXMLWorkbook;
            }
        }

        /// <summary>
        /// Whether a name stays in a published workbook that is published without its names: Excel's own names (the
        /// print area and print titles, under the prefix "_xlnm." or their plain names), which belong to the printed
        /// result rather than to the model.
        /// </summary>
        public bool IsPublishedExport(GlobalState owner, ExecutionOptions executionOptions, Name name)
        {
            string localName = name.Name.Substring(name.Name.IndexOf('!') + 1);

            return localName.StartsWith("_xlnm.", StringComparison.OrdinalIgnoreCase)
                || localName.Equals("Print_Area", StringComparison.OrdinalIgnoreCase)
                || localName.Equals("Print_Titles", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether Excel gives no cells for a table, which the Control provider then leaves out of the workbook's objects
        /// and reads as missing: its range is none, or reading it is refused.
        /// </summary>
        public bool HasInvalidListRange(GlobalState owner, ExecutionOptions executionOptions, ListObject listObject)
        {
            try
            {
                return listObject.Range == null;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return true;
            }
        }

        /// <summary>
        /// Whether a name gives no cells of the model's data, which the Control provider then leaves out of the workbook's
        /// objects and reads as missing: one of Excel's own names (IsSystemNamedAddress), or a name whose cells were
        /// deleted (its reference holds #REF!).
        /// </summary>
        public bool HasInvalidListRange(GlobalState owner, ExecutionOptions executionOptions, Name name)
        {
            return IsSystemNamedAddress(owner, executionOptions, name)
                || System.Convert.ToString(name.RefersTo).Contains("#REF!");
        }

        /// <summary>
        /// The steps of installing a model (InstallModel) after its repository is read: its handlers and its
        /// components. No file of the add-in says what they install, so they refuse with their message.
        /// </summary>
        private void InstallModelHandlers(GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext context, Workbook workbook, bool msgWhenMissing)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenuty732", "Installing a model's handlers is done by a member that no file of the add-in holds.");
        }

        private void InstallModelComponents(GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext context, Workbook workbook, bool msgWhenMissing)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenuty733", "Installing a model's components is done by a member that no file of the add-in holds.");
        }

        /// <summary>
        /// The translation hints of a worksheet's text formulas and constants: a line for each cell that holds text, with
        /// its address and its text; null when the sheet has neither.
        /// </summary>
        private string RetrieveStrings4Translation(GlobalState owner, ExecutionOptions executionOptions, Range translatableRange)
        {
            if (translatableRange == null)
            {
                return null;
            }

            var result = new System.Text.StringBuilder();

            foreach (Range cell in translatableRange.Cells)
            {
                if (cell.Value is string text && text.Length != 0)
                {
                    result.AppendLine($"{cell.Address[false, false]}\t{text}");
                }
            }

            return result.Length == 0 ? null : result.ToString();
        }

        /// <summary>
        /// The description of the cell that called into the add-in, for an error's context (GetErrorExcelContext): its
        /// sheet and address. The flags and counts that the caller passes besides, whose meaning no file gives, change
        /// nothing.
        /// </summary>
        private string point_description(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, Workbook workbook,
            int column, int row, long depth, bool flag1, bool flag2, long offset, Worksheet worksheet, bool flag3)
        {
            return $"'{worksheet.Name}'!{((Range)worksheet.Cells[row, column]).Address[false, false]}";
        }

        /// <summary>
        /// Where GetXlamAddIn found an add-in (ADDIN_FOUND_CONTEXT: in the host's add-ins) or why it found none (ADDIN_ABSENT_CONTEXT: the host reports it
        /// absent), and the context text that tells the installation of the worksheet functions that the XLAM was not found
        /// because the host reports it absent (ADDIN_CONTEXT_PREFIX and ADDIN_CONTEXT_FRAGMENT, as IsXlamAddInInstalled
        /// words it). No file holds these texts; they are written from their callers.
        /// </summary>
        private const string ADDIN_FOUND_CONTEXT = "add-ins";

        private const string ADDIN_ABSENT_CONTEXT = "absent from the add-ins";

        private const string ADDIN_CONTEXT_PREFIX = "not found (";

        private const string ADDIN_CONTEXT_FRAGMENT = ADDIN_ABSENT_CONTEXT;

        /// <summary>
        /// Whether the XLAM of the worksheet functions can be replaced: null when its file is absent or can be opened for
        /// writing by this process alone, else the exception that opening it gave.
        /// </summary>
        private Exception CanXlamReplaced(GlobalState owner, ExecutionOptions executionOptions, bool forAllUsers)
        {
            string path = GetDesiredActiveXlamFilePath(owner, executionOptions);

            try
            {
                if (System.IO.File.Exists(path))
                {
                    using (new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None))
                    {
                    }
                }

                return null;
            }
            catch (Exception exception)
            {
                return exception;
            }
        }

        /// <summary>
        /// Undoes the XLAM's patch after its file could not be written; no file of the add-in says what the patch is, so
        /// nothing is undone and the trace says so.
        /// </summary>
        private void UnpatchXlamAssembly(GlobalState owner, ExecutionOptions executionOptions, bool forAllUsers)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "The XLAM's patch is not undone: no file of the add-in says what it is.", "itgenuct340", loggingLevel: LoggingLevel.Warning);
        }

        /// <summary>
        /// Saves the cache of the add-ins' extensions (GetAddInCache) to its file, as the JSON that GetAddInCache reads.
        /// </summary>
        private void SaveAddInCache(GlobalState owner, ExecutionOptions executionOptions)
        {
            FileBasicUtility.WriteAllTextToFile(owner, executionOptions, FileLocations.GetAddInCacheFile(owner, executionOptions), Draritix.Data.ExtensionMethods.ToJson(GetAddInCache(owner, executionOptions), owner, executionOptions));
        }

        /// <summary>
        /// Reads the repository that a workbook holds (ReadRepositoryAsString) into the workbook's model cache, as the
        /// current version's schema, without asking for the model's access password; false when the workbook holds no
        /// repository.
        /// </summary>
        private bool initializeWorkbookRepositorySkipReadAccess(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
        {
            string repositoryXml = ReadRepositoryAsString(owner, executionOptions, workbook);

            if (string.IsNullOrEmpty(repositoryXml))
            {
                return false;
            }

            modelNamesToModelCache[workbook.FullNameURLEncoded] = new ModelCache(iea_database_v.Deserialize(repositoryXml), workbook);

            return true;
        }

        /// <summary>
        /// The system parameters that the code editors offer in their insert menu, by branch; the add-in adds none of its
        /// own (the composition add-ins hold the same tree).
        /// </summary>
        public Draritix.Data.Tree<string, SystemParameterWrapper> SystemParameters { get; } = new Draritix.Data.Tree<string, SystemParameterWrapper>();

        /// <summary>
        /// The array formula of a business object that the formulas' menu asks for. Its only copy (Utility.35.cs, left out)
        /// reads another version's data dictionary (EntityType, Field), which no file declares, so the request refuses with
        /// its message.
        /// </summary>
        public void AssignArrayFormulaByBusinessObject(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, Range targetRange,
            Draritix.Data.IDataProvider provider, ExpressionObject expressionObject, string buildingBlockLabel)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenuty737", "The array formula of a business object reads another version's data dictionary, which no file of the add-in holds.");
        }

        /// <summary>
        /// Whether a COM error says that the Excel instance behind an object is gone: the object has disconnected from its
        /// clients (RPC_E_DISCONNECTED, 0x80010108) or its server is unavailable (0x800706BA).
        /// </summary>
        public static bool IsComErrorIndicatingLostInstance(System.Runtime.InteropServices.COMException comException)
        {
            return comException.ErrorCode == unchecked((int)0x80010108) || comException.ErrorCode == unchecked((int)0x800706BA);
        }
    }

    /// <summary>
    /// ITranslationsHelper's members that the add-in calls and that no file declares, written from their callers.
    /// </summary>
    internal static class TranslationsHelperWritten
    {
        /// <summary>
        /// The keys of the translations listed by their translated text, as the translation hints of a sheet read them
        /// (Utility.37's CellAnalyser, which nothing calls). The translations helper lists no translations by text, so
        /// this refuses with its message.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> GetTranslationsByTranslatedText(
            this ITranslationsHelper translationsHelper, GlobalState owner, ExecutionOptions executionOptions, string languageCode)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenuty734", "The translations are not listed by their translated text.");
        }
    }
}

#region Using directives

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;

#endregion

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Public Draritix Control functionality.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        #region Office
        
        /// <summary>
        /// Gets an Excel XLAM add-in, if it exists.
        /// </summary>
        /// <param name="owner">Process Context</param>
        /// <param name="executionOptions">Process Options</param>
        /// <param name="name">Add-in name as can be found in <c>Excel.Application.AddIns.Name</c></param>
        /// <returns>add-in, found (true) or not (false)</returns>
        /// <note>Instances cannot be compared using any of the object equality syntaxes.</note>
        /// <note>The add-in instance is only valid as long as the host application browser is running.</note>
        public (AddIn, string) GetXlamAddIn(GlobalState owner, ExecutionOptions executionOptions, string name)
        {
            try
            {
                var addIn = Globals.ThisAddIn.Application.AddIns.Item(name);
                
                DraritixTrace.WriteLine(owner, executionOptions, $"Found add-in '{name}'.", "itgenuct313");
                
                return (addIn, ADDIN_FOUND_CONTEXT);
            }
            catch (COMException ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Handle COM exception on getting add-in '{name}': {ex.ErrorCode} - {ex.Message}.", "itgenuct315");
                
                // Only this COM error code is taken to mean the add-in is not in the AddIns
                // collection. It is traced and returned as a plain "not found". Every other COM
                // error is logged at error level and passed to the unexpected-exception handler,
                // and it still returns a null add-in. Exceptions that are not COMException are not
                // caught here.
                if (ex.ErrorCode == unchecked ((int) (0x8002000B)))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring error when getting XLAM '{name}' which is not present.", "itgenuct072");

                    return (null, ADDIN_ABSENT_CONTEXT);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Error on getting add-in '{name}': {ex.ErrorCode} - {ex.Message}.", "itgenuct314", null, null, null, null, LoggingLevel.Error);
                    
                    Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, false);

                    // The error code goes into the second tuple item, so callers such as
                    // IsXlamAddInInstalled show it in their "not found (...)" text.
                    return (null, $"Error {ex.ErrorCode}");
                }
            }
        }
        
        /// <summary>
        /// Indicates if a specific add-in is installed.
        /// </summary>
        /// <param name="owner">Process Context</param>
        /// <param name="executionOptions">Process Options</param>
        /// <param name="name">Add-in name as can be found in <c>Excel.Application.AddIns.Name</c></param>
        /// <returns>installed (true) or not (false)</returns>
        /// <note>Only works for the Office product currently shown as active.</note>
        public (bool, string) IsXlamAddInInstalled(GlobalState owner, ExecutionOptions executionOptions, string name)
        {
            var (addIn, where) = GetXlamAddIn(owner, executionOptions, name);

            if (addIn == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Add-in '{name}' not found in context '{where}'.", "itgenuct311");

                return (false, $"not found ({where})");
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Add-in '{name}' found in context '{where}'.", "itgenuct312");
                
                // A found add-in is reported with its Installed flag. It can be listed but not
                // installed, which returns false.
                return (addIn.Installed, $"from installed status ({where})");
            }
        }
        
        
        /// <summary>
        /// Indicates if a specific Excel XAML add-in is open (loaded).
        /// </summary>
        /// <param name="owner">Process Context</param>
        /// <param name="executionOptions">Process Options</param>
        /// <param name="name">Add-in name as can be found in <c>Excel.Application.AddIns.Name</c></param>
        /// <returns>open (true) or not (false)</returns>
        /// <note>This is a heavy operation through a COM call.</note>
        public (bool, string) IsXlamAddInIsOpen(GlobalState owner, ExecutionOptions executionOptions, string name)
        {
            var (addIn, where) = GetXlamAddIn(owner, executionOptions, name);
            // The add-in reference comes from a COM call on each request and is not cached.
            return addIn == null ? (false, where) : (addIn.IsOpen, where);
        }

        /// <summary>
        /// Indicates the installation path of the Excel XAML add-in.
        /// </summary>
        /// <param name="owner">Process Context</param>
        /// <param name="executionOptions">Process Options</param>
        /// <param name="name">Add-in name as can be found in <c>Excel.Application.AddIns.Name</c></param>
        /// <param name="addIn">Add-in if it exists, null otherwise.</param>
        /// <returns>Installation path if <c>addIn</c> is not null, null otherwise.</returns>
        public (string, string) GetXlamAddInInstallationPath(GlobalState owner, ExecutionOptions executionOptions, string name, out AddIn addIn)
        {
            var (a, where) = GetXlamAddIn(owner, executionOptions, name);

            addIn = a;
            
            // The full path is read from the add-in. The add-in is also handed back through the
            // out parameter, so callers can use it without a second COM lookup.
            return a == null ? (null, where) : (a.FullName, where);
        }
        
        #endregion Office
        
        #region Repository and models
        
        /// <summary>
        /// Gets the workbook repository version for a workbook opened in Excel.
        /// </summary>
        /// <param name="owner">Process Context</param>
        /// <param name="executionOptions">Process Options</param>
        /// <param name="workbook">Workbook to get the repository version for.</param>
        /// <returns>0 if unknown, the version otherwise.</returns>
        public long GetWorkbookRepositoryVersion(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            var workbookRepository = ReadRepositoryAsString(owner, executionOptions, workbook);

            // An empty or null repository string counts as version 0 without running the
            // transform.
            return (string.IsNullOrEmpty(workbookRepository) ? 0 : GetRepositoryVersionXml(owner, executionOptions, workbookRepository));
        }
        
        /// <summary>
        /// Gets the repository version for an XML-based workbook repository.
        /// </summary>
        /// <param name="owner">Process Context</param>
        /// <param name="executionOptions">Process Options</param>
        /// <param name="repositoryXml">Repository as XML.</param>
        /// <returns>0 if unknown, the version from the repository otherwise.</returns>
        public long GetRepositoryVersionXml(GlobalState owner, ExecutionOptions executionOptions, string repositoryXml)
        {
            long repositoryVersion;
        
            if (!string.IsNullOrEmpty(repositoryXml))
            {
                // The stylesheet writes, as text, the concatenated values of every
                // mdl_repository_version node under a RepositoryDatabase root. If the root element
                // has another name, the built-in templates output all text nodes instead, and the
                // conversion below then runs on that text.
                var xsl = $"<?xml version=\"1.0\" encoding=\"utf-8\"?>{Environment.NewLine}" +
                          $"<xsl:stylesheet version=\"2.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:fn=\"http://www.w3.org/2005/xpath-functions\">{Environment.NewLine}" +
                          $"<xsl:output method=\"text\" omit-xml-declaration=\"yes\" />{Environment.NewLine}" +
                          $"<xsl:template match=\"/RepositoryDatabase\">{Environment.NewLine}" +
                          $"<xsl:value-of select=\"models/model/mdl_repository_version\" />{Environment.NewLine}" +
                          $"</xsl:template></xsl:stylesheet>";

                XslCompiledTransform xslt = new XslCompiledTransform();
                xslt.Load(new XmlTextReader(new StringReader(xsl)));

                XsltArgumentList xslArg = new XsltArgumentList();
                string result = null;

                // DTD processing is prohibited and no resolver is set, so the repository XML
                // cannot pull in external entities or documents.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

                System.Xml.XPath.XPathDocument xPath = new System.Xml.XPath.XPathDocument(XmlReader.Create(new StringReader(repositoryXml), readerSettings));

                using (StringWriter writer = new StringWriter())
                {
                    xslt.Transform(xPath, xslArg, writer);
                    result = writer.ToString();
                }

                
                // An empty transform result, meaning no version node or an empty one, gives
                // version 0, the same as "unknown".
                if (!string.IsNullOrEmpty(result))
                {
                    // Convert.ToInt64 throws FormatException or OverflowException when the text is
                    // not a single whole number in long range. For example, "12" gives 12, but two
                    // model nodes "12" and "13" produce "1213", a single larger number. Exceptions
                    // are not caught here.
                    repositoryVersion = Convert.ToInt64(result);
                }
                else
                {
                    repositoryVersion = 0;
                }
            }
            else
            {
                repositoryVersion = 0;
            }

            return repositoryVersion;
        }
        
        /// <summary>
        /// Selects and imports an Draritix Central Model and matches that one with the available and
        /// selected settings for that model.
        /// </summary>
        /// <param name="owner">Process Context.</param>
        /// <param name="executionOptions">Process Options.</param>
        /// <param name="settings">Settings to merge the in the centrel model selected.</param>
        /// <remarks>
        /// Shows a <c>OpenFileDialog</c> to select a file to import.
        /// </remarks>
        public void SelectAndImportModel(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings)
        {
            if (settings == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty405", "Settings cannot be null.");
            }
            
            using (var openFile = new System.Windows.Forms.OpenFileDialog())
            {
                openFile.DefaultExt = Current.DRARITIX_CONTROL_MODEL_EXTENSION;
                // The filter lists the model extension first, so it is the default filter, and an
                // "all files" option follows it.
                openFile.Filter = $"{DataContext.Current.Translations.fenladex_control_model} ({StringifyFormat.FormatSafe("*.{0}", Current.DRARITIX_CONTROL_MODEL_EXTENSION)})|{StringifyFormat.FormatSafe("*.{0}", Current.DRARITIX_CONTROL_MODEL_EXTENSION)}|{DataContext.Current.Translations.fenladex_all_files} (*.*)|*.*";
                openFile.InitialDirectory = FileBasicUtility.UserDocumentsDirectory;
                    
                if (openFile.ShowDialog() == DialogResult.OK)
                {
                    // The file is read and deserialized in full before any merge. A file that
                    // cannot be deserialized or upgraded gives a null model and a translated
                    // validation error. A cancelled dialog does nothing.
                    var model = iea_database_v.Deserialize(FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, openFile.FileName));

                    if (model == null)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenuty420", DataContext.Current.Translations.fenladex_could_not_read_or_upgrade_central_model);
                    }
                    
                    ImportModel(owner, executionOptions, settings, model);
                }
            }
        }

        /// <summary>
        /// Imports an Draritix Central Model and matches that one with the available and selected settings for that model.
        /// </summary>
        /// <param name="owner">Process Context.</param>
        /// <param name="executionOptions">Process Options.</param>
        /// <param name="settings">Settings to merge the in the centrel model selected.</param>
        /// <param name="centralModel">Central model to </param>
        public void ImportModel(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, iea_database_v centralModel)
        {
            if (settings == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty401", "Settings cannot be null.");
            }
            
            if (centralModel == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty402", "Central model cannot be null.");
            }
            
            // The central model is merged into the settings object passed in, so the caller's
            // settings are changed in place.
            ModelRepository.MergeModels(owner, executionOptions, true, settings, centralModel);
        }

        /// <summary>
        /// Checks if the model has a edit master password set and, if yes, requests input.
        /// </summary>
        /// <param name="owner">Process Context</param>
        /// <param name="executionOptions">Process Options</param>
        /// <param name="workbook">Active workbook to get the model for.</param>
        /// <returns>Authenticated (true) or not (false)</returns>
        public bool CheckModelEditPassword(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            try
            {
                ModelCache cache = GetModelCache(owner, executionOptions, workbook);

                if (cache != null && cache.Settings != null)
                {
                    var model = ModelRepository.GetModel(owner, executionOptions, cache.Settings);

                    // Editing is allowed without a prompt when the model has no edit password, or
                    // when the password was already validated for this cache. The cache is
                    // refreshed first, so a flag on a stale copy is not used.
                    if (string.IsNullOrEmpty(model.mdl_password_edit_model) || cache.ValidatedEditModePassword)
                    {
                        return true;
                    }
                    else
                    {
                        // A password-protected model may only be unlocked by users with the
                        // model-security privilege. Others get a reported validation error and no
                        // password dialog.
                        if (!Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_use_model_security"))
                        {
                            var notAuthorized = new ValidationException(owner, executionOptions, "itgenuty260", DataContext.Current.Translations.fenladex_model_has_password_security_not_authorized, DataContext.Current.Translations.fenladex_chk_auth_license);

                            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, notAuthorized);

                            return false;
                        }

                        using (var form = new ModelEditPasswordForm(owner, executionOptions))
                        {
                            form.SetDataSource(owner, executionOptions, cache, model);

                            // Authentication succeeds only when the password form closes with OK.
                            // Cancelling, or closing the dialog any other way, returns false.
                            return form.ShowDialog() == DialogResult.OK;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null model from GetModel, is reported and counts as not
                // authenticated.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }

            return false;
        }
        
        /// <summary>
        /// Opens the model repository editor.
        /// </summary>
        /// <param name="owner">Process Context</param>
        /// <param name="executionOptions">Process Options</param>
        /// <param name="workbook">Active workbook to get the model for.</param>
        /// <note>Synchronous.</note>
        public void OpenRepositoryEditor(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            try
            {
                // The access check throws when the user lacks the edit-model function. That is
                // caught below and reported, so the editor does not open.
                Current.CheckFormFunctionAccess(owner, executionOptions, "fenladex_control_edit_model");

                ModelCache settings = GetModelCache(owner, executionOptions, workbook);

                // Workbooks without model settings quietly open nothing.
                if (settings != null && settings.Settings != null)
                {
                    using (var repositoryEditor = new ModelEditorForm(owner, executionOptions))
                    {
                        repositoryEditor.SetDataSource(owner, executionOptions, settings, workbook);

                        repositoryEditor.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Forces the validation of the repository for a workbook, including the setting of style properties. Does not do a commit.
        /// </summary>
        /// <param name="owner">Process Context.</param>
        /// <param name="executionOptions">Process Options.</param>
        /// <param name="context">Working context to execute within.</param>
        /// <param name="workbook">Workbook to validate.</param>
        public void ValidateWorkbookRepository(GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext context, Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Validate model present.", "itgenuct073");
            
            if (context == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty497", "Context cannot be null.");
            }

            // A closed workbook is skipped with a warning instead of an error. COM calls on it
            // would fail.
            if (!IsWorkbookStillOpen(owner, executionOptions, workbook))
            {
                DraritixTrace.WriteLine(owner, executionOptions, "The workbook is no longer open. The model repository is not validated.", "itgenuct334", null, null, null, null, LoggingLevel.Warning);

                return;
            }

            try
            {
                // A working context is created for this workbook and disposed when the block ends,
                // including on the early return below.
                using (context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, context))
                {
                    // May be no workbook when no Draritix Control Producer sheets present.
                    var modelCache = GetModelCache(owner, executionOptions, workbook);

                    if (modelCache != null && modelCache.Settings != null)
                    {
                        // The connection is checked only when the workbook has model settings.
                        // Workbooks with no Draritix Control sheets pass without one.
                        if (!base.CheckConnection(owner, executionOptions))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Connection not established. Workbook repository not validated.", "itgenuct074", null, null, null, null, LoggingLevel.Warning);

                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Attempts to read the repository for a workbook. Reads file information from the file: guessing the connection if no configuration sheet is available.
        /// </summary>
        /// <param name="owner">Process Context.</param>
        /// <param name="executionOptions">Process Options.</param>
        /// <param name="context">Working context to execute within.</param>
        /// <param name="workbook">Workbook to read.</param>
        /// <param name="readIfNeedsUpgrade">When the repository contains an older version number than the current one: do this read with possible upgrades (true) or not (false).</param>
        /// <returns>Workbook usable (true) or not (false).</returns>
        /// <note>No repository initialized either because:
        /// - no block was ever selected when opening the settings, or
        /// - no model was ever committed to the database.
        /// So not yet committed and no blocks present.
        /// In that case the automatic connection and fallback block settings will do.</note>
        public bool ReadWorkbookRepository(GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext context, Microsoft.Office.Interop.Excel.Workbook workbook, bool readIfNeedsUpgrade = true)
        {
            if (context == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty498", "Context cannot be null.");
            }

            try
            {
                // The incoming context is replaced by one made for this workbook and is disposed
                // when the block ends, including on the early returns inside it.
                using (context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, context))
                {
                    // A workbook that is not a Draritix Control model has no repository and is
                    // reported as unusable.
                    if (IsDraritixControlModel(owner, executionOptions, workbook))
                        {
                            try
                            {
                                if (IsWorkbookRepositoryOutdated(owner, executionOptions, workbook, out var fileVersion, out var currentWorkbookVersion))
                                                                                     {
                                    // When the caller does not allow an upgrade, an outdated
                                    // repository makes the workbook unusable. No question is asked
                                    // and no upgrade is done.
                                    if (!readIfNeedsUpgrade)
                                    {
                                        return false;
                                    }

                                    // If the user answers no, the workbook is still read at its
                                    // older version below. Only a yes answer runs the migration.
                                    if (GenericUIHelper.AskQuestionYesNo(owner, executionOptions, null, StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_repository_worksheet_outdated_upgrade_par2, fileVersion, currentWorkbookVersion), null, null, MessageType.Question, QuestionResult.Yes, "itgenuty323") == QuestionResult.Yes)
                                    {
                                        RepositoryMigration.UpgradeWorkbookRepository(owner, executionOptions, context, workbook);

                                        // After an upgrade the user is told to reopen the
                                        // workbook. The method still goes on to initialize and
                                        // validate the workbook as it stands in this session.
                                        GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_workbook_upgraded_reopen, null, null, MessageType.Information, "itgenuty355");
                                            }
                                        }
                                    }
                            catch (Exception)
                                        {
                                // Apparently a corrupt file: disable system model sheet for toolbar validation.
                                if (modelNamesToModelCache.TryGetValue(workbook.FullNameURLEncoded, out var modelCache))
                                        {
                                    // The existing cache entry is kept but its settings are
                                    // cleared. Later checks such as HasBlocksInWorkbook and
                                    // CheckModelEditPassword test Settings for null and treat the
                                    // workbook as having no model.
                                    modelCache.Settings = null;
                                }
                                else
                                {
                                    // No model cache entry exists for this workbook yet, so an
                                    // entry with no settings is stored. Either way the workbook is
                                    // left with null settings, which keeps the system model sheet
                                    // out of toolbar validation until it is read again. The
                                    // exception is then rethrown and reaches the outer handler, so
                                    // the method returns false.
                                    _memorizeWorkbookRepository(owner, executionOptions, workbook);
                                }

                                throw;
                                        }

                            // The result is captured before validation so that its outcome is what
                            // gets returned. ValidateWorkbookRepository handles its own exceptions
                            // and does not change this result.
                            var result = initializeWorkbookRepositorySkipReadAccess(owner, executionOptions, workbook);
                            // The workbook's context is passed in here. ValidateWorkbookRepository
                            // wraps it in a context of its own before use.
                            ValidateWorkbookRepository(owner, executionOptions, context, workbook);

                            return result;
                        }
                        else
                        {
                        // Excel sheet unsuitable for using Draritix Control: it has no repository.
                            return false;
                        }
                }
            }
            catch (Exception ex)
            {
                // Errors from the read, including the rethrow from the corrupt-file path, are
                // reported here and give false.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }

            return false;
        }
        
        private void _memorizeWorkbookRepository(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            if (workbook == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty678", "Missing workbook.");
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Memorize repository settings for workbook '{workbook.FullName}'.", "itgenuct075");
                            
            // The cache entry is made with no settings, so the workbook counts as having no model
            // until it is read successfully.
            ModelCache modelCache = new ModelCache(null, workbook);
        
            // The cache is keyed by the URL-encoded full name of the workbook. The same key is
            // used in the lookup in ReadWorkbookRepository.
            modelNamesToModelCache.AddSafe(owner, executionOptions, workbook.FullNameURLEncoded, modelCache);
        }

        /// <summary>
        /// Indicates if a workbook has blocks.
        /// </summary>
        /// <param name="owner">Process Context.</param>
        /// <param name="executionOptions">Process Options.</param>
        /// <param name="workbook">Workbook to check.</param>
        /// <returns>Blocks present (true) or not (false).</returns>
        public bool HasBlocksInWorkbook(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            // Only Draritix Control models are checked. Other workbooks return false without
            // loading a cache.
            if (IsDraritixControlModel(owner, executionOptions, workbook))
            {
                ModelCache modelCache = GetModelCache(owner, executionOptions, workbook);

                if (modelCache != null && modelCache.Settings != null)
                {
                    var blocks = ModelRepository.GetBlocks(owner, executionOptions, modelCache.Settings);

                    if (blocks != null)
                    {
                        // A non-null but empty block list means no blocks. A null list is traced
                        // and also gives false.
                        return blocks.Count > 0;
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"No blocks available for workbook {workbook.Name}.", "itgenuct076");
                    }
                }
            }

            return false;
        }
        
        #endregion Repository and models
    }
}

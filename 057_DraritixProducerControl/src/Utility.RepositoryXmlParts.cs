using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Core;

using ExcelDocument = Microsoft.Office.Interop.Excel.Workbook;

#pragma warning disable IDE1006 // Benennungsstile

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Excel Utilities.
    /// Extends <see cref="UtilityBase"/>.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Saves the repository settings into the workbook.
        /// </summary>
        /// <param name="owner">Unit-of-work to which this timing belongs.</param>
        /// <param name="executionOptions">Configuration of this Draritix Producer process.</param>
        /// <param name="context">System working context.</param>
        /// <param name="workbook">Work book to save.</param>
        public bool SaveWorkbookRepository(GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext context, ExcelDocument workbook)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Saving workbook with repository settings.", "itgenuct027", null, null, null, null, LoggingLevel.Info);

            DateTime timeBefore = DateTime.UtcNow;

            // The context passed in is replaced by the one created here and disposed at the end of
            // the block.
            using (context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, context))
            {
                if (IsDraritixControlModel(owner, executionOptions, workbook))
                {
                    // The model cache is read with the flags shown; without settings nothing is
                    // written, yet the method still returns true.
                    var modelCache = GetModelCache(owner, executionOptions, workbook, null, false, true);

                    if (modelCache != null && modelCache.Settings != null)
                    {
                        var repositoryAsRecord = ModelRepository.GetModel(owner, executionOptions, modelCache.Settings);

                        if (repositoryAsRecord != null)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Maintain audit information for last updated.", "itgenuct028", null, null, null, null, LoggingLevel.Info);

                            // Audit information, so logging is reasonable.
                            //
                            repositoryAsRecord.mdl_last_updated_by = ApplicationHelper.UserLogonCodeWithDomain;
                            // Records the machine of the last change next to the user, so the
                            // saved repository shows who changed it and from where.
                            repositoryAsRecord.mdl_last_updated_on = ApplicationHelper.FullHostName;
                            // UTC is used so the audit time does not depend on the machine's time
                            // zone.
                            repositoryAsRecord.mdl_date_last_updated = DateTime.UtcNow;
                       }

                        var hooks = ModelRepository.GetHooks(owner, executionOptions, modelCache.Settings);

                        foreach (var hook in hooks)
                        {
                            // Content of hooks marked to load from remote is dropped before
                            // serialising, so only hooks without that flag keep their content in
                            // the workbook; empty or null content is left as it is.
                            if(hook.hok_load_always_from_remote && hook.hok_content != null && hook.hok_content.Length > 0)
                            {
                                hook.hok_content = null;
                            }
                        }

                        var modelAsXml = modelCache.ToXmlDatabase();
                        SaveModelToWorkbook(owner, executionOptions, workbook, modelAsXml);
                    }
                }
                else
                {
                    // Only workbooks that hold a control model are saved; false tells the caller
                    // nothing was written.
                    return false;
                }
            }

            // Elapsed time is cut to whole milliseconds for the trace, for example 1234.7 ms is
            // logged as 1,234 ms.
            int durationInMilliseconds = (int)(DateTime.UtcNow - timeBefore).TotalMilliseconds;

            DraritixTrace.WriteLine(owner, executionOptions, string.Format("Workbook saved with repository settings: took {0:N0} ms.", durationInMilliseconds), "itgenuct029", null, null, durationInMilliseconds, null, LoggingLevel.Info);

            return true;
        }

        private CustomXMLPart GetCustomXMLPart(GlobalState owner, ExecutionOptions executionOptions, ExcelDocument workbook, string name)
        {
            #region Contracts

            if (workbook == null)
                throw new DraritixSystemException(owner, executionOptions, "itgenuty674", "Missing workbook.");

            if (string.IsNullOrEmpty(name))
                throw new DraritixSystemException(owner, executionOptions, "itgenuty675", "Missing property name.");

            #endregion Contracts

            // The document property holds the id of the custom XML part, not the XML itself; an
            // empty id means no part is stored.
            var xmlCustomPartId = GetDocumentPropertyValue<string>(owner, executionOptions, workbook, name);

            if (!string.IsNullOrEmpty(xmlCustomPartId))
            {
                return workbook.CustomXMLParts.SelectByID(xmlCustomPartId);
            }

            return null;
        }

        private string GetXmlPropertyValue(GlobalState owner, ExecutionOptions executionOptions, ExcelDocument workbook, string name)
        {
            #region Contracts

            if (workbook == null)
                throw new DraritixSystemException(owner, executionOptions, "itgenuty676", "Missing workbook.");

            if (string.IsNullOrEmpty(name))
                throw new DraritixSystemException(owner, executionOptions, "itgenuty677", "Missing property name.");

            #endregion Contracts

            var customXmlPart = GetCustomXMLPart(owner, executionOptions, workbook, name);

            if (customXmlPart != null)
            {
                // Returns the whole XML of the part, or null when no part id is stored.
                return customXmlPart.XML;
            }

            return null;
        }

        /// <summary>
        /// Replaces the XML value stored in the workbook under the given property name.
        /// </summary>
        public void CreateOrReplaceXmlPropertyValue(GlobalState owner, ExecutionOptions executionOptions, ExcelDocument workbook, string name, string value)
        {
            var xmlCustomPartId = GetDocumentPropertyValue<string>(owner, executionOptions, workbook, name);

            CustomXMLPart xmlCustomPart;
            if (!string.IsNullOrEmpty(xmlCustomPartId))
            {
                xmlCustomPart = workbook.CustomXMLParts.SelectByID(xmlCustomPartId);
            }
            else
            {
                xmlCustomPart = null;
            }

            if(xmlCustomPart != null)
            {
                // The old part is deleted before the new one is added, so the workbook never holds
                // two repository parts for one property name.
                xmlCustomPart.Delete();
            }

            xmlCustomPart = workbook.CustomXMLParts.Add(value);

            // The document property keeps only the id of the new part; lookups by name go through
            // this id, so it must be updated after every add.
            SetDocumentProperty(owner, executionOptions, workbook, name, MsoDocProperties.msoPropertyTypeString, xmlCustomPart.Id);
        }

        /// <summary>
        /// Removes the XML property with the indicated name.
        /// </summary>
        /// <param name="owner">Unit-of-work to which this timing belongs.</param>
        /// <param name="executionOptions">Configuration of this Draritix Producer process.</param>
        /// <param name="workbook">Work book to which the XML property is added.</param>
        /// <param name="name">Name of the property.</param>
        public void RemoveXmlProperty(GlobalState owner, ExecutionOptions executionOptions, ExcelDocument workbook, string name)
        {
            var documentPropertyValue = GetDocumentPropertyValue<string>(owner, executionOptions, workbook, name);

            if(!string.IsNullOrEmpty(documentPropertyValue))
            {
                // A stored id is assumed to point at an existing part; only an empty or missing id
                // skips the delete. The document property is removed in either case.
                workbook.CustomXMLParts.SelectByID(documentPropertyValue).Delete();
            }

            RemoveDocumentProperty(owner, executionOptions, workbook, name);
        }

        /// <summary>
        /// Saves the model in the work book.
        /// </summary>
        /// <param name="owner">Unit-of-work to which this timing belongs.</param>
        /// <param name="executionOptions">Configuration of this Draritix Producer process.</param>
        /// <param name="workbook">Work book for which to set the repository settings.</param>
        /// <param name="modelAsXml">Repository as XML.</param>
        public void SaveModelToWorkbook(GlobalState owner, ExecutionOptions executionOptions, ExcelDocument workbook, string modelAsXml)
        {
            try
            {
                // A read-only workbook cannot keep the change, so saving is skipped with a trace
                // instead of failing.
                if (workbook.ReadOnly)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "The repository is not stored in the workbook: the workbook is read-only.", "itgenuty361", null, null, null, null, LoggingLevel.Info);

                    return;
                }

                using (var context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, null))
                {
                    // The workbook is unlocked before the custom XML parts are changed.
                    context.EnsureWorkbookUnlocked(owner, executionOptions);
                    // The XML is turned into bytes as UTF-8 without a byte order mark, compressed
                    // with level 5, then encrypted; reading the repository back must undo these
                    // steps in reverse order.
                    var valueStorage = new ModelStorage(SecurityUtility.EncryptFixedKey(owner, executionOptions, CompressionUtility.CompressBytes(owner, executionOptions, EncodingUtility.Utf8NoBom.GetBytes(modelAsXml), 5)));

                    var valueStorageAsXml = valueStorage.ToXml(owner, executionOptions, false);

                    CreateOrReplaceXmlPropertyValue(owner, executionOptions, workbook, "DRARITIX_REPOSITORY", valueStorageAsXml);
                }
            }
            catch(Exception ex)
            {
                // Any failure while storing is wrapped with a hint that Excel may be in cell edit
                // mode or calculating, keeping the original exception as inner exception.
                throw new ValidationException(owner, executionOptions, "itgenuty361", DataContext.Current.Translations.fenladex_could_not_store_repository_in_excel_workbook, DataContext.Current.Translations.fenladex_make_sure_excel_not_in_cell_edit_mode_or_calculating, null, null, ex);
            }
        }

        /// <summary>
        /// Determines whether the workbook repository is outdated compared to the needed version of the repository.
        /// </summary>
        /// <param name="owner">Unit-of-work to which this timing belongs.</param>
        /// <param name="executionOptions">Configuration of this Draritix Producer process.</param>
        /// <param name="workbook">Work book for which to set the repository settings.</param>
        /// <param name="currentVersion">Version of the current repository.</param>
        /// <param name="requiredVersion">Version of the required repository.</param>
        public bool IsWorkbookRepositoryOutdated(GlobalState owner, ExecutionOptions executionOptions, ExcelDocument workbook, out long currentVersion, out long requiredVersion)
        {
            currentVersion = GetWorkbookRepositoryVersion(owner, executionOptions, workbook);
            requiredVersion = LATEST_REPOS_VERSION;

            // A workbook is outdated only when its version is lower than the latest; a higher
            // version is not reported as outdated.
            return currentVersion < requiredVersion;
        }
    }
}

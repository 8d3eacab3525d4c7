/*
 * Reads a workbook's repository XML, which is stored across consecutive cells of a worksheet
 * column, and checks it against a schema held in resources. When the check fails, it keeps
 * offering an edit dialog until the text validates or the user cancels. The validated text is
 * deserialized into settings and stored in the per-workbook `modelCaches` entry. Every active hook
 * is then resolved to an assembly from inline source, a stored document record or a file path,
 * loaded as an add-in and registered, and `loadedAssemblies` remembers loaded paths across
 * workbooks. The method returns true after a successful read, and false after a cancel or when the
 * repository version is not the expected one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using Helpers.Conversions;
using Draritix.Configuration;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using NMatrix.Schematron;

namespace Draritix.Producer.Control
{
    public partial class Utility : UtilityBase
    {
        #region Models

        /// <summary>
        /// Reads the model information from the repository.
        /// </summary>
        /// <param name="ieWorkbook">Workbook for which the model settings should be read.</param>
        /// <returns>True if changed model information is available.</returns>
        private bool LoadRepositoryFromWorkbook(Microsoft.Office.Interop.Excel.Workbook ieWorkbook)
        {
            // Check version.

            int repositoryVersion = Current.GetWorkbookRepositoryVersion(ieWorkbook);

            // Only a repository with exactly this version is read. Any other value skips straight
            // to the end, which marks the workbook's cache entry as not outdated and returns
            // false.
            if (repositoryVersion == 35632)
            {
                Microsoft.Office.Interop.Excel.Worksheet ieWorksheetRepository = Current.GetRepositoryWorksheet(ieWorkbook);

                List<System.Xml.Schema.ValidationEventArgs> validationEventArgsList = new List<ValidationEventArgs>();

                StringBuilder stringBuilder = new System.Text.StringBuilder();
                // The XML is split over consecutive cells of the model column, starting at the
                // first settings row. The loop joins them top to bottom until it meets the first
                // empty cell. For example, cells holding "<a>", "<b/>" and "</a>" followed by a
                // blank cell give "<a><b/></a>".
                int rowNr = Current.RepositorySettingsFirstRow;

                while (true)
                {
                    Microsoft.Office.Interop.Excel.Range range = Current.GetExcelRangeWithinWorksheet(
                        ieWorksheetRepository,
                        Current.FormatColumnAndRowCode(
                            Current.ModelColumn,
                            rowNr)
                        );

                    string rowContents = range.Value;

                    // A null or empty cell ends the scan. So if the first settings row is already
                    // empty, the model is an empty string, and the validation step below fails on
                    // it.
                    if (String.IsNullOrEmpty(rowContents))
                    {
                        break;
                    }
                    else
                    {
                        // Cells that begin with the formula-prevention prefix have exactly that
                        // many leading characters removed, so that only the stored text is joined.
                        // Cells without the prefix are appended unchanged.
                        if (rowContents.StartsWith(Current.CellPreventFormulaPrefix))
                        {
                            stringBuilder.Append(
                                rowContents.Substring(Current.CellPreventFormulaPrefix.Length));
                        }
                        else
                        {
                            stringBuilder.Append(
                                rowContents);
                        }
                    }

                    // Rows are read one at a time with no upper bound. Only an empty cell stops
                    // the loop.
                    rowNr = rowNr + 1;
                }

                string model = stringBuilder.ToString();

                // Check validity.

                try
                {
                    // Parsing and schema validation happen together inside Validate. Any
                    // exception, whether from malformed XML or from content the schema rejects,
                    // enters the repair loop in the catch block.
                    XmlReader reader = XmlReader.Create(new StringReader(model));

                    string schema = ButtonImages.repository_xsd;

                    XmlReader schemaReader = XmlReader.Create(new StringReader(schema));

                    Validator validator = new Validator();
                    validator.AddSchema(schemaReader);

                    IXPathNavigable navigable = validator.Validate(reader);
                }
                catch (Exception ex)
                {
                    // `tryAgain` becomes true only after an edited model validates, which ends the
                    // loop. Until then the error form is shown again, each time with the newest
                    // exception and the latest text.
                    bool tryAgain = false;

                    while (!tryAgain)
                    {
                        SaveRepositoryErrorForm saveRepositoryErrorForm = new SaveRepositoryErrorForm();

                        // The form receives both the failure and the current XML text, so the user
                        // can see the error next to the content and edit it.
                        saveRepositoryErrorForm.SetDataSource(ex, model);

                        if (saveRepositoryErrorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // On OK the edited text replaces `model`. That edited text is what is
                            // retried here and what is deserialized later. The worksheet cells are
                            // not written by this method.
                            model = saveRepositoryErrorForm.NewXmlContents;

                            XmlReader reader = XmlReader.Create(new StringReader(model));

                            try
                            {
                                string schema = ButtonImages.repository_xsd;

                                XmlReader schemaReader = XmlReader.Create(new StringReader(schema));

                                Validator validator = new Validator();
                                validator.AddSchema(schemaReader);

                                IXPathNavigable navigable = validator.Validate(reader);
                                tryAgain = true;
                            }
                            catch (Exception retryException)
                            {
                                // A failed retry replaces `ex`, so the next dialog shows the most
                                // recent error rather than the first one.
                                ex = retryException;
                            }
                        }
                        else
                        {
                            // Any dialog result other than OK abandons the load and returns false
                            // without touching `modelCaches`, unlike the version-mismatch path at
                            // the end.
                            return false;
                        }
                    }
                }

                // Format: XML.

                iea_database_v newModel;
                Exception exception;

                // Deserialize reports failure through its boolean result and the out exception
                // rather than by throwing. On failure, that exception is rethrown to the caller.
                if (!iea_database_v.Deserialize(model, out newModel, out exception))
                {
                    // Hier kunnen we niet teruggekomen...
                    // Die controle is aan het begin al gedaan.

                    throw exception;
                }
                else
                {
                    // This flag decides whether hooks are loaded and whether VersionChanged is
                    // raised. As the code stands, both cache branches leave it true.
                    bool readObjectModel = true;

                    // For a workbook that is already cached, only its Settings are replaced, and
                    // its other cache state is kept. A new workbook gets a fresh ModelCache built
                    // from the settings, the model taken from them, and the workbook itself.
                    if (modelCaches.ContainsKey(ieWorkbook))
                    {
                        // Has changed?
                        // Save for later.

                        modelCaches[ieWorkbook].Settings =
                            newModel;
                    }
                    else
                    {
                        // New and changed.

                        modelCaches.Add(
                            ieWorkbook,
                            new ModelCache(
                                newModel,
                                Current.GetModel(
                                    newModel),
                                ieWorkbook));

                        readObjectModel = true;
                    }

                    // Save to the cache.

                    ModelCache modelCache = modelCaches[ieWorkbook];

                    // The cache entry is fetched again here so that both branches above continue
                    // with the same object.
                    if (modelCache != null)
                    {
                        if (modelCache.Settings != null)
                        {
                            // The model inside the settings is stamped with the current user, host
                            // and time on every successful read. These values change only the
                            // in-memory settings.
                            iea_models_v dataModel = Current.GetModel(
                                modelCache.Settings);

                            if (dataModel != null)
                            {
                                dataModel.mdl_last_opened_by = Current.UserNameWithDomain;
                                dataModel.mdl_last_opened_on = Current.FullHostName;
                                dataModel.mdl_date_last_opened = DateTime.Now;
                            }

                            // Remove old hook providers.

                            foreach (AddInCache producerAddInCache in modelCache.HookProviders)
                            {
                                // Every hook add-in previously loaded for this workbook is
                                // deactivated before the list is cleared. Without this, a re-read
                                // would leave the old add-ins active next to the newly loaded
                                // ones.
                                producerAddInCache.AddIn.Deactivate();
                            }

                            modelCaches[ieWorkbook].HookProviders.Clear();

                            // Load the object model definition.

                            IEnumerable<iea_hooks_v> hooks = Current.GetHooks(
                                    modelCache.Settings)
                                .OrderBy<iea_hooks_v, long>(GetHookLoadOrder);

                            // `loadDict` maps a load key to the AddInCache prepared for that hook,
                            // and hooks are visited in GetHookLoadOrder order. Keys must be
                            // unique, because Dictionary.Add throws ArgumentException on a
                            // duplicate. Two hooks that resolve to the same key therefore stop the
                            // whole read.
                            Dictionary<string, AddInCache> loadDict = new Dictionary<string, AddInCache>();

                            if (readObjectModel)
                            {
                                // Each active hook takes one of three routes: a non-empty inline
                                // definition, a stored document id, or otherwise a location on
                                // disk. Inactive hooks are skipped entirely.
                                foreach (iea_hooks_v ieaHook in hooks)
                                {
                                    Trace.WriteLine($"Processing hook {ieaHook.hok_code}");

                                    if (!ieaHook.hok_active_flag)
                                    {
                                        Trace.WriteLine($"Skipping inactive hook {ieaHook.hok_code}");
                                        continue;
                                    }

                                    Trace.WriteLine($"Processing hook {ieaHook.hok_code} as active");

                                    if (!String.IsNullOrEmpty(ieaHook.hok_definition))
                                    {
                                        Trace.WriteLine($"Processing hook {ieaHook.hok_code} as inline code");

                                        // Inline source is compiled by CreateAssembly in the
                                        // hook's language, with a reference to the assembly that
                                        // contains UtilityBase. Its string result becomes the key
                                        // later passed to LoadAddIns.
                                        loadDict.Add(
                                            Current.CreateAssembly(
                                                Current.ToCompilerLanguage(ieaHook.hok_language),
                                                ieaHook.hok_definition,
                                                Current.ExtensionDirectory,
                                                new Assembly[] {
                                                        typeof(UtilityBase).Assembly
                                                }),
                                            new AddInCache(ieaHook, null, false));
                                    }
                                    else if (ieaHook.hok_document_id != null)
                                    {
                                        Trace.WriteLine($"Processing hook {ieaHook.hok_code} with document ID {ieaHook.hok_document_id}");

                                        // The cache lookup key is the extension directory combined
                                        // with the hook code as the model currently holds it.
                                        string fullNameFirstFile = Path.Combine(
                                            Current.ExtensionDirectory,
                                            ieaHook.hok_code);

                                        // `matchTest` is true when this key was already loaded
                                        // earlier in the session. In that case the hook is queued
                                        // under the existing key and no file is written.
                                        bool matchTest = false;

                                        // Already handled in Office session?
                                        if (loadedAssemblies.ContainsKey(fullNameFirstFile))
                                        {
                                            Trace.WriteLine($"Using cached hook assembly for {ieaHook.hok_code} ({ieaHook.hok_location_url})");

                                            loadDict.Add(
                                                fullNameFirstFile,
                                                new AddInCache(ieaHook, null, false));

                                            matchTest = true;
                                        }

                                        // The document record is fetched by id even for a hook
                                        // that is already cached. If the record exists, its
                                        // checksum is compared with the model's. When they differ,
                                        // or when the model has no content yet, the record's bytes
                                        // replace the hook content and a fresh checksum is
                                        // computed from them.
                                        Draritix.Producer.Data.FenladexControlExtensionsREntity checkData =
                                            Draritix.Producer.Data.DataContext.Current.FenladexControlExtensionsRFactory.FetchUsingPK(
                                                ieaHook.hok_document_id);

                                        if (checkData != null)
                                        {
                                            Trace.WriteLine($"Found extension assembly for document {ieaHook.hok_code}.");

                                            if (ieaHook.hok_content != null && ieaHook.hok_content.Length > 0)
                                            {
                                                string fileChecksumCodeThere = checkData.dct_file_checksum;

                                                Trace.WriteLine($"Checking existing assembly {ieaHook.hok_code}. Model checksum {ieaHook.hok_checksum}, actual remote: {fileChecksumCodeThere}.");

                                                if (!String.Equals(fileChecksumCodeThere, ieaHook.hok_checksum))
                                                {
                                                    Trace.WriteLine($"Producing differing assembly of {ieaHook.hok_code}");
                                                    byte[] contents = checkData.dct_file_content;

                                                    ieaHook.hok_content = contents;
                                                    ieaHook.hok_checksum = Current.DetermineChecksum(
                                                        contents);
                                                }
                                            }
                                            else
                                            {
                                                Trace.WriteLine($"Producing new assembly of {ieaHook.hok_code}");
                                                byte[] contents = checkData.dct_file_content;

                                                ieaHook.hok_content = contents;
                                                ieaHook.hok_checksum = Current.DetermineChecksum(
                                                    contents);
                                            }
                                        }

                                        // For a hook that is not cached, empty content is reported
                                        // through HandleUnexpectedException and the hook is never
                                        // added to `loadDict`. It is simply not loaded, and the
                                        // remaining hooks continue.
                                        if (!matchTest)
                                        {
                                            Trace.WriteLine($"Processing hook {ieaHook.hok_code} reloaded from cloud");

                                            if (ieaHook.hok_content == null ||
                                                 ieaHook.hok_content.Length == 0)
                                            {
                                                bool cont = Current.HandleUnexpectedException(
                                                    new Exception(
                                                        String.Format(
                                                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_find_hook_file,
                                                            ieaHook.hok_code,
                                                            ieaHook.hok_location_url)),
                                                    true,
                                                    null);
                                            }
                                            else
                                            {
                                                byte[] data = ieaHook.hok_content;

                                                // Loading the bytes gives the manifest module's
                                                // scope name, which replaces the hook code. The
                                                // bytes are written to the extension directory under
                                                // that name, overwriting any file already there. The
                                                // resulting path becomes the load key. So the key
                                                // can differ from the one used for the cache check
                                                // above.
                                                Assembly testAssembly = Assembly.Load(
                                                    data);

                                                string fileNameCode = testAssembly.ManifestModule.ScopeName;

                                                ieaHook.hok_code = fileNameCode;

                                                fullNameFirstFile = Path.Combine(
                                                        Current.ExtensionDirectory,
                                                        ieaHook.hok_code);

                                                File.WriteAllBytes(
                                                    fullNameFirstFile,
                                                    data);

                                                loadDict.Add(
                                                    fullNameFirstFile,
                                                    new AddInCache(ieaHook, null, false));

                                                Trace.WriteLine($"Processing hook {ieaHook.hok_code} passed test");
                                            }
                                        }

                                        // With load-always-from-remote set, the hook's content is
                                        // emptied once it has been used. The cached settings then
                                        // carry no embedded bytes for this hook, and a later pass
                                        // over them takes the "no content" branch and fetches the
                                        // bytes again.
                                        if (ieaHook.hok_load_always_from_remote)
                                        {
                                            ieaHook.hok_content = new byte[] { };
                                            Trace.WriteLine($"Always loading {ieaHook.hok_code} reloaded remotely");
                                        }
                                    }
                                    else
                                    {
                                        // The disk route tries three things in order. First the
                                        // session cache, then the location as given if that file
                                        // exists, and then, for a relative location, the
                                        // workbook's folder. An absolute location that does not
                                        // exist reads nothing new, and the content already
                                        // embedded in the model is used.
                                        Trace.WriteLine($"Processing hook {ieaHook.hok_code} from URL {ieaHook.hok_location_url} located on disk");

                                        string fullNameFirstFile = Path.Combine(
                                            Current.ExtensionDirectory,
                                            ieaHook.hok_code);

                                        bool matchTest = false;

                                        // Already handled in Office session?
                                        if (loadedAssemblies.ContainsKey(fullNameFirstFile))
                                        {
                                            Trace.WriteLine($"Using cached hook assembly for {ieaHook.hok_code} ({ieaHook.hok_location_url})");

                                            loadDict.Add(
                                                fullNameFirstFile,
                                                new AddInCache(ieaHook, null, false));

                                            matchTest = true;
                                        }
                                        else if (File.Exists(
                                                ieaHook.hok_location_url))
                                        {
                                            Trace.WriteLine($"Processing hook {ieaHook.hok_code} in {ieaHook.hok_location_url}");

                                            if (ieaHook.hok_content != null &&
                                                ieaHook.hok_content.Length > 0)
                                            {
                                                // The file on disk is hashed and compared with the
                                                // model's checksum. Only a mismatch replaces the
                                                // embedded bytes. With equal checksums the embedded
                                                // content is kept as it is.
                                                string fileChecksumCodeThere = Current.DetermineChecksum(
                                                    ieaHook.hok_location_url);

                                                Trace.WriteLine($"Checking existing assembly {ieaHook.hok_code}. Model checksum {ieaHook.hok_checksum}, actual disk: {fileChecksumCodeThere}.");

                                                if (!String.Equals(fileChecksumCodeThere, ieaHook.hok_checksum))
                                                {
                                                    Trace.WriteLine($"Producing differing assembly of {ieaHook.hok_code}");
                                                    byte[] contents = File.ReadAllBytes(
                                                        ieaHook.hok_location_url);

                                                    ieaHook.hok_content = contents;
                                                    ieaHook.hok_checksum = Current.DetermineChecksum(
                                                        contents);
                                                }
                                            }
                                            else
                                            {
                                                Trace.WriteLine($"Reading assembly {ieaHook.hok_code} from disk");
                                                byte[] contents = File.ReadAllBytes(
                                                    ieaHook.hok_location_url);

                                                ieaHook.hok_content = contents;
                                                ieaHook.hok_checksum = Current.DetermineChecksum(
                                                    contents);
                                            }
                                        }
                                        else if (!Path.IsPathRooted(
                                                    ieaHook.hok_location_url))
                                        {
                                            // The location is resolved against the workbook's
                                            // folder. For example, folder "C:\Books" and location
                                            // "ext\Hook.dll" give "C:\Books\ext\Hook.dll". For a
                                            // workbook that has never been saved, Path is empty
                                            // and the location is used unchanged.
                                            string relativeUrl = Path.Combine(
                                                ieWorkbook.Path,
                                                ieaHook.hok_location_url);

                                            Trace.WriteLine($"Processing hook {ieaHook.hok_code} in relative URL {relativeUrl}");
                                            Trace.WriteLine($"Processing hook {ieaHook.hok_code} in {relativeUrl}");

                                            if (File.Exists(
                                                    relativeUrl))
                                            {
                                                // The same rule applies as for the absolute path.
                                                // Content is refreshed from this file when the model
                                                // has none, or when the checksums disagree.
                                                if (ieaHook.hok_content != null &&
                                                    ieaHook.hok_content.Length > 0)
                                                {
                                                    string fileChecksumCodeThere = Current.DetermineChecksum(
                                                        relativeUrl);

                                                    Trace.WriteLine($"Checking existing assembly {ieaHook.hok_code}. Model checksum {ieaHook.hok_checksum}, actual disk: {fileChecksumCodeThere}.");

                                                    if (!String.Equals(fileChecksumCodeThere, ieaHook.hok_checksum))
                                                    {
                                                        Trace.WriteLine($"Producing differing assembly of {ieaHook.hok_code}");
                                                        byte[] contents = File.ReadAllBytes(
                                                            relativeUrl);

                                                        ieaHook.hok_content = contents;
                                                        ieaHook.hok_checksum = Current.DetermineChecksum(
                                                            contents);
                                                    }
                                                }
                                                else
                                                {
                                                    Trace.WriteLine($"Producing differing assembly of {ieaHook.hok_code}");
                                                    byte[] contents = File.ReadAllBytes(
                                                        relativeUrl);

                                                    ieaHook.hok_content = contents;
                                                    ieaHook.hok_checksum = Current.DetermineChecksum(
                                                        contents);
                                                }
                                            }
                                        }

                                        // Whatever content now sits on the hook is written out and
                                        // queued. So a hook whose file is missing still loads, as
                                        // long as the model already embeds its bytes. If it embeds
                                        // none, the hook is reported and skipped.
                                        if (!matchTest)
                                        {
                                            Trace.WriteLine($"Processing hook {ieaHook.hok_code} reloaded from cloud");

                                            if (ieaHook.hok_content == null ||
                                                 ieaHook.hok_content.Length == 0)
                                            {
                                                bool cont = Current.HandleUnexpectedException(
                                                    new Exception(
                                                        String.Format(
                                                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_find_hook_file,
                                                            ieaHook.hok_code,
                                                            ieaHook.hok_location_url)),
                                                    true,
                                                    null);
                                            }
                                            else
                                            {
                                                byte[] data = ieaHook.hok_content;

                                                Assembly testAssembly = Assembly.Load(
                                                    data);

                                                string fileNameCode = testAssembly.ManifestModule.ScopeName;

                                                ieaHook.hok_code = fileNameCode;

                                                fullNameFirstFile = Path.Combine(
                                                        Current.ExtensionDirectory,
                                                        ieaHook.hok_code);

                                                File.WriteAllBytes(
                                                    fullNameFirstFile,
                                                    data);

                                                loadDict.Add(
                                                    fullNameFirstFile,
                                                    new AddInCache(ieaHook, null, false));

                                                Trace.WriteLine($"Processing hook {ieaHook.hok_code} passed test");
                                            }
                                        }

                                        // This mirrors the document route. The embedded bytes are
                                        // cleared after use so that they are read again from their
                                        // source.
                                        if (ieaHook.hok_load_always_from_remote)
                                        {
                                            ieaHook.hok_content = new byte[] { };
                                            Trace.WriteLine($"Always loading {ieaHook.hok_code} reloaded remotely");
                                        }
                                    }
                                }

                                // LoadAddIns takes a dictionary of file names. Each load key is
                                // mapped to itself here, so keys in the result line up with
                                // `loadDict`.
                                Dictionary<string, string> fileNames = new Dictionary<string, string>();

                                foreach (KeyValuePair<string, AddInCache> kvp in loadDict)
                                {
                                    fileNames.Add(kvp.Key, kvp.Key);
                                }

                                // Only returned keys that are also in `loadDict` have their
                                // Assembly and AddIn copied onto the prepared AddInCache. That
                                // AddInCache then joins the workbook's hook providers. Returned
                                // keys with no match are ignored.
                                Dictionary<string, AddInCache> returnDict = Current.LoadAddIns(
                                    fileNames,
                                    HookMediator.Current);

                                foreach (KeyValuePair<string, AddInCache> kvp in returnDict)
                                {
                                    AddInCache pac;

                                    if (loadDict.TryGetValue(kvp.Key, out pac))
                                    {
                                        pac.Assembly = kvp.Value.Assembly;

                                        pac.AddIn = kvp.Value.AddIn;

                                        modelCache.HookProviders.Add(pac);

                                        // Each loaded key is recorded once for the session and
                                        // shared across workbooks. A later read of any model that
                                        // uses the same path then takes the cached route.
                                        if (!this.loadedAssemblies.ContainsKey(kvp.Key))
                                        {
                                            this.loadedAssemblies.Add(
                                                kvp.Key,
                                                kvp.Value.Assembly);
                                        }
                                    }
                                }
                            }

                            // The cache reset runs after every successful read that has settings,
                            // whether or not any hooks were loaded.
                            modelCaches[ieWorkbook].ResetCacheAfterReadModel();
                        }
                    }

                    // VersionChanged is raised to the loaded hooks for this workbook unless
                    // `hookEventRaised` is already set.
                    if (readObjectModel && !this.hookEventRaised)
                    {
                        HookMediator.Current.RaiseEvent(
                            ieWorkbook,
                            "VersionChanged");
                    }

                    // True is returned for any model that deserialized successfully, even when it
                    // equals what was cached before.
                    return true;
                }
            }

            // This point is reached only when the version differs. An existing entry is just
            // marked as not outdated. Otherwise an entry with null settings and a null model is
            // added, so later lookups still find one for this workbook.
            if (modelCaches.ContainsKey(ieWorkbook))
            {
                modelCaches[ieWorkbook].ModelOutdated = false;
            }
            else
            {
                ModelCache modelCache = new ModelCache(
                    null,
                    null,
                    ieWorkbook);

                modelCache.ModelOutdated = false;

                modelCaches.Add(
                    ieWorkbook,
                    modelCache);
            }

            return false;
        }

        #endregion
    }
}

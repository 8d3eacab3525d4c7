/*
 * Reads the model repository stored in an Excel workbook, keeps it in a per-workbook cache and, on
 * the first load of a workbook, brings its extension assemblies, startup triggers and opened event
 * into play. ReadModelFromWorkbook checks the repository version, validates the XML, deserializes
 * it and stores it in the htprgDbNameToCache entry keyed by the URL-encoded workbook name; whether
 * that entry already existed decides if the call counts as a first load. Captions and an audit
 * report follow. For privileged users on first load, hooks are compiled, fetched from the DMS
 * table or read from disk, written to the extensions temp directory and handed to LoadAddIns, with
 * loaded assemblies remembered in htprgDbNameToAssembly. A repository of another version only
 * marks the cached workbook as outdated, and the method returns false.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Control.Integration;
using Draritix.Producer.Control.Properties;
using Draritix.Producer.Data;
using Draritix.Producer.Office;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Integration functions.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Returns true when the workbook holds a repository of the latest version and it was read,
        /// cached and acted upon. Returns false after marking the workbook's cache entry outdated
        /// when the version differs. Failures while reading or processing the repository are
        /// rethrown, after the cache entry has had its settings erased or the exception has been
        /// given extra data. Callers therefore end up with a usable cache entry for
        /// p_wb.FullNameURLEncoded, an outdated marker, or an exception.
        /// </summary>
        private bool ReadModelFromWorkbook(GlobalState p_gsi, ExecutionOptions p_eoi, Workbook p_wb)
        {
            DraritixTrace.WriteLine(p_gsi, p_eoi, "Read repository from workbook.", "itgenuct077");

            // The version decides the whole path. Only a value equal to LATEST_REPOS_VERSION is
            // parsed; any other value, older or newer, falls to the outdated branch at the end, so
            // no attempt is made to read a repository of a different layout.
            long lDbVer = GetWorkbookRepositoryVersion(p_gsi, p_eoi, p_wb);

            bool bFirstLoad;

            if (lDbVer == LATEST_REPOS_VERSION)
            {
                // The URL-encoded full name is the key into htprgDbNameToCache for this workbook;
                // the outdated branch uses the same key, so both branches share one cache entry
                // per workbook.
                string sWorkbookIdentification = p_wb.FullNameURLEncoded;

                // Assigned only inside the try; its use after the catch is valid because every
                // catch path rethrows.
                iea_database_v database;

                try
                {
                    // The repository is read as XML text and then replaced by the validator's
                    // return value, so the string that gets deserialized is the one
                    // SchematronUtility hands back, not the raw text from the workbook.
                    var sSettingsAsXml = ReadRepositoryAsString(p_gsi, p_eoi, p_wb);

                    sSettingsAsXml = SchematronUtility.ValidateXmlAgainstSchematronXsd(
                        p_gsi,
                        p_eoi,
                        lDbVer,
                        Resources.repository_xsd,
                        sSettingsAsXml
                        );

                    // Deserialize reports failure through its return value and an out exception
                    // instead of throwing; ExceptionDispatchInfo rethrows that exception with its
                    // original stack trace, so the catch below handles it like any other read
                    // error.
                    if (!iea_database_v.Deserialize(sSettingsAsXml, out database, out var e))
                    {
                        ExceptionDispatchInfo
                            .Capture(e)
                            .Throw();
                    }
                }
                catch (Exception ex)
                {
                    // A read failure treats a known workbook and a new one differently. With a
                    // cache entry, its Settings is nulled so no stale model is used and the next
                    // call reads again; without one, ReadExcelWorkbookSheet is called and no entry
                    // is created here. Either way the exception is rethrown unchanged.
                    if (htprgDbNameToCache.TryGetValue(sWorkbookIdentification, out ModelCache cachedDbTi))
                    {
                        DraritixTrace.WriteLine(p_gsi, p_eoi, $"Error occurred; erase settings: {ex}", "itgenuct078", null, null, null, null, LoggingLevel.Error);

                        cachedDbTi.Settings = null; /* Don't keep invalid data. Retry every time. */
                    }
                    else
                    {
                        DraritixTrace.WriteLine(p_gsi, p_eoi, $"Error occurred; memorize settings: {ex}", "itgenuct079", null, null, null, null, LoggingLevel.Error);

                        ReadExcelWorkbookSheet(p_gsi, p_eoi, p_wb);
                    }

                    // The bare throw keeps the original stack trace; the outer try further down is
                    // never entered on this path, so none of its load data is attached to this
                    // exception.
                    throw;
                }

                // Whether an entry already exists defines first load. An entry may come from an
                // earlier successful read, from a read whose caption update failed (Settings
                // cleared but the entry kept), or from the outdated branch; in each case this call
                // counts as a reload, so hooks, startup triggers and the opened event are not run
                // again.
                if (htprgDbNameToCache.ContainsKey(sWorkbookIdentification))
                {
                    DraritixTrace.WriteLine(p_gsi, p_eoi, "Replace workbook database.", "itgenuct080");

                    // The existing ModelCache object is kept and only its Settings is replaced
                    // here, so the other state it holds, such as HookProviders and
                    // NeedsToRunStartupTriggers, is not touched by a reload.
                    htprgDbNameToCache[sWorkbookIdentification].Settings = database;
                    bFirstLoad = false;
                }
                else
                {
                    DraritixTrace.WriteLine(p_gsi, p_eoi, "Memorize workbook database.", "itgenuct081");

                    // A new ModelCache pairs the deserialized database with the workbook object
                    // and becomes the entry that every later call for this key finds.
                    htprgDbNameToCache.AddSafe(
                        p_gsi,
                        p_eoi,
                        sWorkbookIdentification,
                        new ModelCache(
                            database,
                            p_wb));

                    bFirstLoad = true;
                }

                // From here on the cache entry is in place. The catch at the end adds the
                // first-load flag, the version and the workbook key to any exception before
                // rethrowing it, so failures in captions, hooks or triggers can be traced back to
                // the workbook.
                try
                {
                    DraritixTrace.WriteLine(p_gsi, p_eoi, $"First load of workbook '{p_wb.FullName}': {bFirstLoad}", "itgenuct082");

                    // The entry is fetched again by key instead of being carried over from the
                    // branch above, so a replaced entry and a new one are handled alike.
                    var tiCache = htprgDbNameToCache[sWorkbookIdentification];

                    // If Settings is null, captions, audit, hooks, triggers and the cache reset
                    // are all skipped, while the opened event further down still follows the
                    // first-load rule.
                    if (tiCache != null
                        && tiCache.Settings != null)
                    {
                        // GetModel may return null: the caption updates receive it as it is, the
                        // audit block only runs for a non-null model, and the triggers pass
                        // model?. values as their scripts.
                        var model = ModelRepository.GetModel(p_gsi, p_eoi, tiCache.Settings);

                        // If either caption update throws, the entry's Settings is cleared before
                        // rethrowing, so a half-processed model does not stay in the cache; the
                        // entry itself stays.
                        try
                        {
                            UpdateCaption_NotPrivileged_NotLicensed(
                                p_gsi, 
                                p_eoi, 
                                tiCache, 
                                model);

                            UpdateCaption(
                                p_gsi, 
                                p_eoi, 
                                tiCache,
                                model);
                        }
                        catch
                        {
                            tiCache.Settings = null;
                            throw;
                        }

                        // Opening is recorded on the model object GetModel returned: user with
                        // domain, host name and a UTC timestamp. These fields are set on every
                        // read that reaches this point, first load or reload.
                        if (model != null)
                        {
                            DraritixTrace.WriteLine(
                                p_gsi,
                                p_eoi,
                                "Register audit information for opening the model.",
                                "itgenuct083");

                            var sCurrentFile = GetCurrentOpenFile(p_gsi, p_eoi);

                            model.mdl_last_opened_by = ApplicationHelper.UserLogonCodeWithDomain;
                            model.mdl_last_opened_on = ApplicationHelper.FullHostName;
                            model.mdl_date_last_opened = DateTime.UtcNow;

                            // The ValidationException is not thrown. It carries the code
                            // itgenlic339, a translated message formatted with the model code,
                            // name and current file, and the model code; it is passed to
                            // HandleUnexpectedException as a report, and control continues here
                            // unless that handler throws.
                            var eVal = new ValidationException(
                                p_gsi, p_eoi,
                                "itgenlic339",
                                StringifyFormat.FormatSafe(
                                    DataContext.Current.Translations.fenladex_lic339_user_message_par3,
                                    model.mdl_code,
                                    model.mdl_name,
                                    sCurrentFile),
                                null,
                                null,
                                model.mdl_code);

                            // The five Data entries give whoever processes the report the model's
                            // code, company, author contact, name and the open file path, each
                            // under a fixed key.
                            eVal.Data.AddOrKeepUntyped(p_gsi, p_eoi, "draritix-control-read-model-code", model.mdl_code);
                            eVal.Data.AddOrKeepUntyped(p_gsi, p_eoi, "draritix-control-read-model-company", model.mdl_company);
                            eVal.Data.AddOrKeepUntyped(p_gsi, p_eoi, "draritix-control-read-model-author", model.mdl_author_contact_data);
                            eVal.Data.AddOrKeepUntyped(p_gsi, p_eoi, "draritix-control-read-model-name", model.mdl_name);
                            eVal.Data.AddOrKeepUntyped(p_gsi, p_eoi, "draritix-control-read-model-file-path", sCurrentFile);

                            ApplicationErrorHelper.HandleUnexpectedException(
                                p_gsi,
                                p_eoi,
                                null,
                                eVal);
                        }

                        // On first load every add-in already listed in HookProviders is
                        // deactivated before any new loading. This runs for every user, before the
                        // privilege check below.
                        if (bFirstLoad)
                        {
                            foreach (var cacheAddIn in tiCache.HookProviders)
                            {
                                cacheAddIn.AddIn.Deactivate();
                            }
                        }

                        // Extension handling depends on the fenladex_control_define_extensions
                        // privilege. Privileged users get their hooks rebuilt on first load and
                        // only a trace on reload; unprivileged users get a licence exception on
                        // first load when the repository contains hooks, and nothing on reload.
                        if (Current.IsUserPrivileged(p_gsi, p_eoi, "fenladex_control_define_extensions"))
                        {
                            if (bFirstLoad)
                            {
                                // The provider list is emptied before rebuilding, so after a first
                                // load it holds only add-ins loaded by this call; a hook that
                                // fails to load leaves no old entry behind.
                                tiCache.HookProviders.Clear();

                                /*
                                 * Now that the repository has been read, execute all provided hooks
                                 * in the specified load order.
                                 */

                                var lstHooks = ModelRepository.GetHooks(p_gsi, p_eoi, tiCache.Settings).OrderBy(q => q.hok_load_order);

                                // Maps a load key to an AddInCache for each hook that is ready to
                                // load. Code hooks are keyed by the assembly name CreateAssembly
                                // returns; DMS and file hooks are keyed by their path in the
                                // extensions temp directory. Assembly and AddIn stay null here and
                                // are filled only for keys that LoadAddIns returns.
                                var htprgDbNameToLoad = new Dictionary<string, Draritix.Producer.AddInCache>();

                                // Hooks are visited in ascending hok_load_order. OrderBy is
                                // stable, so hooks with equal orders keep the order GetHooks gave:
                                // orders 3, 1, 1 visit the two 1s first, in their original order,
                                // then the 3.
                                foreach (var hook in lstHooks)
                                {
                                    DraritixTrace.WriteLine(
                                        p_gsi,
                                        p_eoi,
                                        $"Loading extension {hook.hok_code}.",
                                        "itgenuct084");

                                    // Inactive hooks are only traced; they never reach the load
                                    // dictionary and so get no provider entry.
                                    if (!hook.hok_active_flag)
                                    {
                                        DraritixTrace.WriteLine(
                                            p_gsi,
                                            p_eoi,
                                            $"Extension {hook.hok_code} is inactive.",
                                            "itgenuct085");
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(
                                            p_gsi,
                                            p_eoi,
                                            $"Extension {hook.hok_code} is active.",
                                            "itgenuct086");

                                        // The source is chosen by precedence: a non-empty
                                        // hok_definition means source code to compile; otherwise a
                                        // non-null hok_document_id means a document from the DMS
                                        // table; otherwise hok_location_url is treated as a file
                                        // location. A hook with both a definition and a document
                                        // id is compiled, and its document is ignored.
                                        if (!string.IsNullOrEmpty(hook.hok_definition))
                                        {
                                            DraritixTrace.WriteLine(
                                                p_gsi,
                                                p_eoi,
                                                $"Extension {hook.hok_code} is base on code. Compile.",
                                                "itgenuct087");

                                            // CreateAssembly compiles the definition into the
                                            // extensions temp directory, with the language value
                                            // passed through Concat and the assembly that defines
                                            // IHookProvider as the one extra reference, so the
                                            // code can use the types of that assembly. The
                                            // returned name becomes the load key.
                                            var sAssemblyName = CreateAssembly(
                                                p_gsi,
                                                p_eoi,
                                                Concat(p_gsi, p_eoi, hook.hok_language),
                                                hook.hok_definition,
                                                GetExtensionsTempDirectory(p_gsi, p_eoi),
                                                new[]
                                                {
                                        typeof(IHookProvider).Assembly
                                                });

                                            // Without a name there is no key to load by, so an
                                            // empty or null result stops the whole read with a
                                            // DraritixSystemException, which the outer catch
                                            // annotates and rethrows; hooks after this one are not
                                            // processed.
                                            if (String.IsNullOrEmpty(sAssemblyName) || sAssemblyName == null)
                                            {
                                                throw new DraritixSystemException(
                                                    p_gsi,
                                                    p_eoi,
                                                    "itgenutz201",
                                                    "Missing assembly name.");
                                            }

                                            // Code hooks have no bytes to check or write here;
                                            // they are queued directly under the compiled
                                            // assembly's name, with Assembly and AddIn still null.
                                            htprgDbNameToLoad.AddSafe(
                                                p_gsi,
                                                p_eoi,
                                                sAssemblyName,
                                                new Draritix.Producer.AddInCache(
                                                    p_gsi,
                                                    p_eoi,
                                                    hook,
                                                    null,
                                                    null));
                                        }
                                        else if (hook.hok_document_id != null)
                                        {
                                            DraritixTrace.WriteLine(
                                                p_gsi,
                                                p_eoi,
                                                $"Extension {hook.hok_code} is base on a DMS document. Load extension from DMS with id {hook.hok_document_id}.",
                                                "itgenuct088");

                                            // The first key guess is the temp path named after the
                                            // current hok_code. It is only used to look up
                                            // htprgDbNameToAssembly, which holds assemblies loaded
                                            // by earlier first loads, keyed by their load keys.
                                            string sAssemblyPath = Path.Combine(
                                                GetExtensionsTempDirectory(p_gsi, p_eoi),
                                                hook.hok_code);

                                            // lLoaded records a hit in that session cache; it
                                            // suppresses the Assembly.Load and file write below,
                                            // but not the DMS fetch that follows.
                                            bool lLoaded = false;

                                            // On a session hit the hook is queued under the
                                            // existing path without loading any bytes; it still
                                            // goes through LoadAddIns and gets a provider entry if
                                            // that call returns the key.
                                            if (htprgDbNameToAssembly.ContainsKey(sAssemblyPath))
                                            {
                                                DraritixTrace.WriteLine(
                                                    p_gsi,
                                                    p_eoi,
                                                    $"Skipping copying extension {hook.hok_code} on URL expression {hook.hok_location_url} since it has already been cached in this session.",
                                                    "itgenuct089");

                                                htprgDbNameToLoad.AddSafe(
                                                    p_gsi,
                                                    p_eoi,
                                                    sAssemblyPath,
                                                    new Draritix.Producer.AddInCache(
                                                        p_gsi,
                                                        p_eoi,
                                                        hook,
                                                        null,
                                                        null));

                                                lLoaded = true;
                                            }

                                            // The DMS record is fetched even on a session hit, and
                                            // its bytes can refresh hook.hok_content; when no
                                            // record is found, whatever bytes the hook already
                                            // holds are used.
                                            FenladexControlExtensionsREntity dct = DataContext
                                                .Current
                                                .FenladexControlExtensionsRFactory
                                                .FetchUsingPK(p_gsi, p_eoi, hook.hok_document_id);

                                            if (dct != null)
                                            {
                                                DraritixTrace.WriteLine(
                                                    p_gsi,
                                                    p_eoi,
                                                    $"Checking if we have to copy extension '{hook.hok_code}' from the DMS.",
                                                    "itgenuct090");

                                                // Checksum verification 

                                                if (hook.hok_content != null
                                                    && hook.hok_content.Length != 0
                                                    )
                                                {
                                                    // With cached bytes present, the record's stored
                                                    // dct_file_checksum is compared with
                                                    // hook.hok_checksum. Equal values keep the cached
                                                    // bytes; for example stored X and cached X skip the
                                                    // reload, while stored X and cached Y replace the
                                                    // bytes and recompute hok_checksum.
                                                    string checksum = dct.dct_file_checksum;

                                                    DraritixTrace.WriteLine(
                                                        p_gsi,
                                                        p_eoi,
                                                        $"Checking checksum for extension '{hook.hok_code}'. Cached checksum: {hook.hok_checksum}; new checksum {checksum}.",
                                                        "itgenuct091");

                                                    if (!string.Equals(checksum, hook.hok_checksum))
                                                    {
                                                        DraritixTrace.WriteLine(
                                                            p_gsi,
                                                            p_eoi,
                                                            $"Reload bytes for extension '{hook.hok_code}' from disk or external location.",
                                                            "itgenuct092");

                                                        // The new checksum comes from DetermineChecksum over
                                                        // the fetched bytes, not from dct_file_checksum; a
                                                        // later read compares the record's stored value
                                                        // against this computed one.
                                                        byte[] assemblyAsBytesFromDms = dct.dct_file_content;

                                                        hook.hok_content = assemblyAsBytesFromDms;
                                                        hook.hok_checksum =
                                                            Draritix.Basics.Encryption.DetermineChecksum(
                                                                p_gsi,
                                                                p_eoi,
                                                                assemblyAsBytesFromDms);
                                                    }
                                                }
                                                else
                                                {
                                                    DraritixTrace.WriteLine(
                                                        p_gsi,
                                                        p_eoi,
                                                        $"No cached bytes for extension '{hook.hok_code}'. Load from DMS.",
                                                        "itgenuct093");

                                                    // With no cached bytes the record's content is taken
                                                    // unconditionally; if dct_file_content is null or
                                                    // empty, the load step below reports the hook as not
                                                    // found.
                                                    byte[] assemblyAsBytesFromDms = dct.dct_file_content;

                                                    hook.hok_content = assemblyAsBytesFromDms;
                                                    hook.hok_checksum =
                                                        Encryption.DetermineChecksum(
                                                             p_gsi,
                                                             p_eoi,
                                                            assemblyAsBytesFromDms);
                                                }
                                            }

                                            // The load step runs only without a session hit. With
                                            // no usable bytes it reports itgenuty261 through
                                            // HandleUnexpectedException with handled set to false,
                                            // and the hook stays out of the load dictionary;
                                            // whether that stops the read is up to the handler.
                                            if (!lLoaded)
                                            {
                                                DraritixTrace.WriteLine(
                                                    p_gsi,
                                                    p_eoi,
                                                    $"Loading assembly for extension '{hook.hok_code}'.",
                                                    "itgenuct094");

                                                if (hook.hok_content == null
                                                    || hook.hok_content.Length == 0)
                                                {
                                                    ApplicationErrorHelper
                                                        .HandleUnexpectedException(
                                                            p_gsi,
                                                            p_eoi,
                                                            null,
                                                            new ValidationException(
                                                                p_gsi,
                                                                p_eoi,
                                                                "itgenuty261",
                                                                StringifyFormat.FormatSafe(
                                                                    DataContext.Current.Translations.fenladex_cannot_find_hook_file,
                                                                    hook.hok_code,
                                                                    hook.hok_location_url)),
                                                            handled: false,
                                                            typeCastingKey: null,
                                                            productExceptionInfo: true);
                                                }
                                                else
                                                {
                                                    var assemblyAsBytes = hook.hok_content;

                                                    // The bytes are loaded from memory, and the manifest
                                                    // module's scope name then replaces hok_code, so the
                                                    // temp file name and the load key follow the name
                                                    // the assembly itself declares rather than the
                                                    // repository code.
                                                    var assembly = Assembly.Load(assemblyAsBytes);
                                                    AssemblyInfo.InfoToTrace(p_gsi, p_eoi, assembly);

                                                    var sCodeFromAssembly = assembly.ManifestModule.ScopeName;
                                                    hook.hok_code = sCodeFromAssembly;

                                                    // The path is rebuilt from the new hok_code, so it
                                                    // can differ from the path checked against the
                                                    // session cache above. Example: code MyHook with a
                                                    // module named MyHook.Ext.dll is looked up as
                                                    // temp\MyHook but written and queued as
                                                    // temp\MyHook.Ext.dll.
                                                    sAssemblyPath = Path.Combine(
                                                        GetExtensionsTempDirectory(p_gsi, p_eoi),
                                                        hook.hok_code);

                                                    FileBasicUtility.WriteAllBytesToFile(
                                                        p_gsi,
                                                        p_eoi,
                                                        sAssemblyPath,
                                                        assemblyAsBytes);

                                                    // Queued under the rebuilt path; the hook gets a
                                                    // provider entry only if LoadAddIns returns this
                                                    // key.
                                                    htprgDbNameToLoad.AddSafe(
                                                        p_gsi,
                                                        p_eoi,
                                                        sAssemblyPath,
                                                        new Draritix.Producer.AddInCache(
                                                            p_gsi,
                                                            p_eoi,
                                                            hook,
                                                            null,
                                                            null));

                                                    DraritixTrace.WriteLine(
                                                        p_gsi,
                                                        p_eoi,
                                                        $"Assembly loaded for extension '{hook.hok_code}'.",
                                                        "itgenuct095");
                                                }
                                            }

                                            // The clear runs after loading and also after a
                                            // session hit, so such a hook keeps no bytes between
                                            // reads, and the next first load takes the
                                            // no-cached-bytes branch and reads the record's
                                            // content again.
                                            if (hook.hok_load_always_from_remote)
                                            {
                                                // Next check will read again.

                                                hook.hok_content = null;

                                                DraritixTrace.WriteLine(
                                                    p_gsi,
                                                    p_eoi,
                                                    $"Clearing byte cache for extension '{hook.hok_code}'.",
                                                    "itgenuct096");
                                            }
                                        }
                                        else
                                        {
                                            DraritixTrace.WriteLine(
                                                p_gsi,
                                                p_eoi,
                                                $"Extension {hook.hok_code} is based on a file. Load extension from URL expression '{hook.hok_location_url}'.",
                                                "itgenuct097");

                                            /* Extension based upon file location. */

                                            var sAssemblyPath = Path.Combine(
                                                GetExtensionsTempDirectory(p_gsi, p_eoi),
                                                hook.hok_code);

                                            bool lLoaded = false;

                                            // The URL expression is resolved once, and the result
                                            // decides everything below: a non-empty value naming
                                            // an existing file is read directly, a non-empty
                                            // relative value is tried against the workbook's
                                            // folder, and anything else only gets a warning.
                                            string hook_location_url_status = ResolveOfficeDocumentLocation(
                                                p_gsi,
                                                p_eoi,
                                                hook.hok_location_url);

                                            // Same session-cache check as for DMS hooks, keyed by
                                            // the temp path from hok_code; on a hit the file is
                                            // neither read nor checked, unlike the DMS branch,
                                            // which still refreshes the bytes.
                                            if (htprgDbNameToAssembly.ContainsKey(sAssemblyPath))
                                            {
                                                DraritixTrace.WriteLine(
                                                    p_gsi,
                                                    p_eoi,
                                                    $"Skipping copying extension {hook.hok_code} on URL expression '{hook.hok_location_url}' since it has already been cached in this session.",
                                                    "itgenuct098");

                                                htprgDbNameToLoad.AddSafe(
                                                    p_gsi,
                                                    p_eoi,
                                                    sAssemblyPath,
                                                    new Draritix.Producer.AddInCache(
                                                        p_gsi,
                                                        p_eoi,
                                                        hook,
                                                        null,
                                                        null));

                                                lLoaded = true;
                                            }
                                            else
                                            {
                                                if (!String.IsNullOrEmpty(hook_location_url_status)
                                                    && FileBasicUtility.CheckFileExists(p_gsi, p_eoi, hook_location_url_status))
                                                {
                                                    DraritixTrace.WriteLine(
                                                        p_gsi,
                                                        p_eoi,
                                                        $"Checking if we have to copy extension '{hook.hok_code}' from URL expression '{hook.hok_location_url}'.",
                                                        "itgenuct099");

                                                    // Checksum verification 

                                                    if (hook.hok_content != null
                                                        && hook.hok_content.Length != 0
                                                        )
                                                    {
                                                        // Here the checksum is computed from the resolved
                                                        // location and compared with the cached
                                                        // hok_checksum; only a mismatch rereads the bytes,
                                                        // whose checksum is then recomputed from the bytes
                                                        // read.
                                                        string sChecksum = 
                                                            Encryption.DetermineChecksum(
                                                                p_gsi,
                                                                p_eoi,
                                                                hook_location_url_status);

                                                        DraritixTrace.WriteLine(
                                                            p_gsi,
                                                            p_eoi,
                                                            $"Checking checksum for extension '{hook.hok_code}'. Cached checksum: {hook.hok_checksum}; new checksum {sChecksum}.",
                                                            "itgenuct100");

                                                        if (!string.Equals(sChecksum, hook.hok_checksum))
                                                        {
                                                            DraritixTrace.WriteLine(
                                                                p_gsi,
                                                                p_eoi,
                                                                $"Reload bytes for extension '{hook.hok_code}' from disk or external location.",
                                                                "itgenuct101");

                                                            // The bytes come from the resolved location, the
                                                            // same place the checksum was taken from.
                                                            byte[] assemblyAsBytesFromDisk = FileBasicUtility.ReadAllBytesFromFile(p_gsi, p_eoi, hook_location_url_status);

                                                            hook.hok_content = assemblyAsBytesFromDisk;
                                                            hook.hok_checksum = Draritix.Basics.Encryption.DetermineChecksum(p_gsi, p_eoi, assemblyAsBytesFromDisk);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        DraritixTrace.WriteLine(
                                                            p_gsi,
                                                            p_eoi,
                                                            $"No cached bytes for extension '{hook.hok_code}'. Load from disk or external location.",
                                                            "itgenuct102");

                                                        byte[] assemblyAsBytesFromDisk = FileBasicUtility.ReadAllBytesFromFile(p_gsi, p_eoi, hook_location_url_status);

                                                        hook.hok_content = assemblyAsBytesFromDisk;
                                                        hook.hok_checksum = Encryption.DetermineChecksum(p_gsi, p_eoi, assemblyAsBytesFromDisk);
                                                    }
                                                }
                                                else if (!string.IsNullOrEmpty(hook_location_url_status)
                                                    && !Draritix.Data.FileUtility.IsPathRooted(p_gsi, p_eoi, hook_location_url_status))
                                                {
                                                    // Relative locations that did not name an existing
                                                    // file are combined with the workbook's folder:
                                                    // folder C:\Models and location ext\Hook.dll give
                                                    // C:\Models\ext\Hook.dll. If that file does not
                                                    // exist either, nothing is read and no warning is
                                                    // traced; the load step then reports the hook unless
                                                    // bytes are already cached.
                                                    string sHookPath = Path.Combine(
                                                        p_wb.Path,
                                                        hook_location_url_status);

                                                    DraritixTrace.WriteLine(
                                                        p_gsi,
                                                        p_eoi,
                                                        $"Found relative path for extension '{hook.hok_code}' new path'{sHookPath}'.",
                                                        "itgenuct103");

                                                    /* Extension based upon file relative to the model location. */

                                                    DraritixTrace.WriteLine(
                                                        p_gsi,
                                                        p_eoi,
                                                        $"Checking if we have to copy extension '{hook.hok_code}' from '{sHookPath}'.",
                                                        "itgenuct104");

                                                    if (FileBasicUtility.CheckFileExists(p_gsi, p_eoi, sHookPath))
                                                    {
                                                        // Checksum verification 

                                                        if (hook.hok_content != null
                                                            && hook.hok_content.Length != 0
                                                            )
                                                        {
                                                            // Same checksum rule as for a directly resolved
                                                            // file, but computed from the combined path.
                                                            string checksum =
                                                                Encryption.DetermineChecksum(
                                                                    p_gsi,
                                                                    p_eoi,
                                                                    sHookPath);

                                                            DraritixTrace.WriteLine(
                                                                p_gsi,
                                                                p_eoi,
                                                                $"Checking checksum for extension '{hook.hok_code}'. Cached checksum: {hook.hok_checksum}; new checksum {checksum}.",
                                                                "itgenuct105");

                                                            if (!string.Equals(checksum, hook.hok_checksum))
                                                            {
                                                                DraritixTrace.WriteLine(
                                                                    p_gsi,
                                                                    p_eoi,
                                                                    $"Reload bytes for extension '{hook.hok_code}' from disk or external location.",
                                                                    "itgenuct106");

                                                                byte[] assemblyAsBytesFromDisk = FileBasicUtility.ReadAllBytesFromFile(p_gsi, p_eoi, sHookPath);

                                                                hook.hok_content = assemblyAsBytesFromDisk;
                                                                hook.hok_checksum = Encryption.DetermineChecksum(p_gsi, p_eoi, assemblyAsBytesFromDisk);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            DraritixTrace.WriteLine(
                                                                p_gsi,
                                                                p_eoi,
                                                                $"Reload bytes for extension '{hook.hok_code}' from disk or external location.",
                                                                "itgenuct107");

                                                            // Without cached bytes the file at the combined path
                                                            // is read unconditionally.
                                                            byte[] assemblyAsBytesFromDisk = FileBasicUtility.ReadAllBytesFromFile(p_gsi, p_eoi, sHookPath);

                                                            hook.hok_content = assemblyAsBytesFromDisk;
                                                            hook.hok_checksum = Encryption.DetermineChecksum(p_gsi, p_eoi, assemblyAsBytesFromDisk);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Reached when the resolved location is empty, or is
                                                    // a rooted path with no file. Only a warning is
                                                    // traced; with an empty location the load step is
                                                    // skipped as well, while a rooted one still loads
                                                    // any bytes the hook already holds.
                                                    DraritixTrace.WriteLine(
                                                        p_gsi,
                                                        p_eoi,
                                                        $"Can not find extension '{hook.hok_code}' from URL expression '{hook.hok_location_url}'.",
                                                        "itgenuct108",
                                                        null,
                                                        null,
                                                        null,
                                                        null,
                                                        LoggingLevel.Warning);
                                                }
                                            }

                                            // Unlike the DMS branch, loading also needs a
                                            // non-empty resolved location, so a hook whose
                                            // expression resolves to nothing is left out, apart
                                            // from the warning above, even if it still holds bytes
                                            // from an earlier read.
                                            if (!lLoaded
                                                && !string.IsNullOrEmpty(hook_location_url_status)
                                                )
                                            {
                                                DraritixTrace.WriteLine(
                                                    p_gsi,
                                                    p_eoi,
                                                    $"Loading assembly for extension '{hook.hok_code}'.",
                                                    "itgenuct109");

                                                // Missing bytes are reported as itgenuty262 in the
                                                // same way as for DMS hooks, and the hook stays out
                                                // of the load dictionary.
                                                if (hook.hok_content == null
                                                    || hook.hok_content.Length == 0)
                                                {
                                                    ApplicationErrorHelper
                                                        .HandleUnexpectedException(
                                                            p_gsi,
                                                            p_eoi,
                                                            null,
                                                            new ValidationException(
                                                                p_gsi,
                                                                p_eoi,
                                                                "itgenuty262",
                                                                StringifyFormat.FormatSafe(
                                                                    DataContext.Current.Translations.fenladex_cannot_find_hook_file,
                                                                    hook.hok_code,
                                                                    hook.hok_location_url)),
                                                            handled: false,
                                                            typeCastingKey: null,
                                                            productExceptionInfo: true);
                                                }
                                                else
                                                {
                                                    var assemblyAsBytes = hook.hok_content;

                                                    var assembly = Assembly.Load(assemblyAsBytes);
                                                    AssemblyInfo.InfoToTrace(p_gsi, p_eoi, assembly);

                                                    var sCodeFromAssembly = assembly.ManifestModule.ScopeName;
                                                    hook.hok_code = sCodeFromAssembly;

                                                    // This temp file name passes the new hok_code
                                                    // through GetNormalizedFileName, whereas the DMS
                                                    // branch uses hok_code as it is; the session-cache
                                                    // lookup above uses the name without normalizing it.
                                                    sAssemblyPath = Path.Combine(
                                                        GetExtensionsTempDirectory(p_gsi, p_eoi),
                                                        FileBasicUtility.GetNormalizedFileName(
                                                            p_gsi,
                                                            p_eoi,
                                                            hook.hok_code));

                                                    FileBasicUtility.WriteAllBytesToFile(
                                                        p_gsi,
                                                        p_eoi,
                                                        sAssemblyPath,
                                                        assemblyAsBytes);

                                                    htprgDbNameToLoad.AddSafe(
                                                        p_gsi,
                                                        p_eoi,
                                                        sAssemblyPath,
                                                        new Draritix.Producer.AddInCache(
                                                            p_gsi,
                                                            p_eoi,
                                                            hook,
                                                            null,
                                                            null));

                                                    DraritixTrace.WriteLine(
                                                        p_gsi,
                                                        p_eoi,
                                                        $"Assembly loaded for extension '{hook.hok_code}'.",
                                                        "itgenuct110");
                                                }
                                            }

                                            // As in the DMS branch, hooks flagged to always load
                                            // from the remote location drop their bytes after each
                                            // read, so the next first load reads the file again.
                                            if (hook.hok_load_always_from_remote)
                                            {
                                                // Next check will read again.

                                                hook.hok_content = null;

                                                DraritixTrace.WriteLine(
                                                    p_gsi,
                                                    p_eoi,
                                                    $"Clearing byte cache for extension '{hook.hok_code}'.",
                                                    "itgenuct111");
                                            }
                                        }
                                    }
                                }

                                // LoadAddIns takes a string-to-string dictionary; here each load
                                // key maps to itself, so the keys it returns can be matched
                                // straight back to the AddInCache entries in htprgDbNameToLoad.
                                var htprgDbNameToLoadCode = new Dictionary<string, string>();

                                foreach (KeyValuePair<string, Draritix.Producer.AddInCache> kvpHookToLoad in htprgDbNameToLoad)
                                {
                                    htprgDbNameToLoadCode.AddSafe(
                                        p_gsi,
                                        p_eoi,
                                        kvpHookToLoad.Key,
                                        kvpHookToLoad.Key);
                                }

                                // Each pair LoadAddIns yields is matched by key. A returned key
                                // that was never queued is ignored, and a queued hook whose key is
                                // not returned gets no Assembly, no AddIn and no place in
                                // HookProviders.
                                foreach (KeyValuePair<string, Draritix.Producer.AddInCache> hookKvp in LoadAddIns(
                                    p_gsi,
                                    p_eoi,
                                    htprgDbNameToLoadCode,
                                    HookMediator.Current))
                                {
                                    if (htprgDbNameToLoad.TryGetValue(hookKvp.Key, out Draritix.Producer.AddInCache targetHook))
                                    {
                                        // The queued AddInCache, which still holds its hook,
                                        // receives the loaded assembly and add-in object and is
                                        // the instance stored in the provider list.
                                        targetHook.Assembly = hookKvp.Value.Assembly;
                                        targetHook.AddIn = hookKvp.Value.AddIn;

                                        tiCache
                                            .HookProviders
                                            .Add(targetHook);

                                        // Assemblies are remembered by load key, so a later first
                                        // load that computes the same temp path takes the
                                        // session-hit path and skips loading the bytes. An
                                        // existing key is left unchanged.
                                        if (!htprgDbNameToAssembly.ContainsKey(hookKvp.Key))
                                        {
                                            htprgDbNameToAssembly.AddSafe(
                                                p_gsi,
                                                p_eoi,
                                                hookKvp.Key,
                                                hookKvp.Value.Assembly);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Reloads by privileged users leave HookProviders as it was;
                                // extensions are only rebuilt when the workbook is first loaded.
                                DraritixTrace.WriteLine(
                                    p_gsi,
                                    p_eoi,
                                    "Extensions loading skipped since non-first load.",
                                    "itgenuct112");
                            }
                        }
                        else if (bFirstLoad)
                        {
                            /* Load known hooks, but give early warning the user cannot.  */
                            var hooksInWorkbook = ModelRepository.GetHooks(p_gsi, p_eoi, tiCache.Settings);

                            // Any hook in the repository blocks an unprivileged first load with a
                            // DraritixLicenceException, which the outer catch annotates and
                            // rethrows; the cache entry keeps its Settings. A null or empty hook
                            // list passes without a message.
                            if (hooksInWorkbook != null
                                && hooksInWorkbook.Any()
                                && !Current.IsUserPrivileged(p_gsi, p_eoi, "fenladex_control_define_extensions")
                                )
                            {
                                throw new DraritixLicenceException(
                                    p_gsi,
                                    p_eoi,
                                    "itgenlic668",
                                    DataContext
                                        .Current
                                        .Translations
                                        .fenladex_lic668_user_message,
                                    DataContext
                                        .Current
                                        .Translations
                                        .fenladex_lic668_hint);
                            }
                        }

                        // ResetCacheAfterReadModel runs on every path that got this far with
                        // settings, first load or reload, after hooks are settled and before the
                        // triggers.
                        htprgDbNameToCache[sWorkbookIdentification].ResetCacheAfterReadModel();

                        // Startup triggers run only on first load, and only when the connection
                        // manager reports an open connection; the flag is cleared before they run.
                        // A first load without a connection sets NeedsToRunStartupTriggers
                        // instead, while a reload leaves the flag as an earlier call set it.
                        if (bFirstLoad
                            && DataContext
                            .Current
                            .GetConnectionManager(p_gsi, p_eoi)
                            .IsOpened
                            )
                        {
                            tiCache.NeedsToRunStartupTriggers = false;

                            // The after-connect trigger runs before the after-open trigger; both
                            // receive the repository parameters and the model's script for that
                            // event, which is null when GetModel returned no model.
                            Current.RunTrigger(
                                p_gsi,
                                p_eoi,
                                "fenladex_control_model_triggers",
                                TriggerType.AfterConnectDatabase,
                                DataContext.Current.Translations.fenladex_on_after_connect_database,
                                null,
                                null,
                                ModelRepository.GetParameters(p_gsi, p_eoi, tiCache.Settings),
                                model?.mdl_on_after_connect_database);

                            Current.RunTrigger(
                                p_gsi,
                                p_eoi,
                                "fenladex_control_model_triggers",
                                TriggerType.AfterOpenWorkbook,
                                DataContext.Current.Translations.fenladex_on_after_open_workbook,
                                null,
                                null,
                                ModelRepository.GetParameters(p_gsi, p_eoi, tiCache.Settings),
                                model?.mdl_on_after_open_workbook);
                        }

                        /*
                         * In case we cannot connect to the initial connection for the triggers to run, 
                         * we need to run the triggers later when we can connect.
                         */
                        else
                        {
                            if (bFirstLoad)
                            {
                                tiCache.NeedsToRunStartupTriggers = true;
                            }

                            DraritixTrace.WriteLine(
                                p_gsi,
                                p_eoi,
                                "Trigger on after connect and on after open skipped, since non-first load.",
                                "itgenuct113");
                        }
                    }

                    // The opened event follows first load only and is raised even when the
                    // settings block above was skipped; while isPublishing is set it is suppressed
                    // and only traced.
                    if (bFirstLoad)
                    {
                        if (!isPublishing)
                        {
                            HookMediator
                                .Current
                                .RaiseEvent(
                                    p_gsi,
                                    p_eoi,
                                    p_wb,
                                    "SelectedModelOpened");
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                p_gsi,
                                p_eoi,
                                "Event selected model opened not raised, since publishing.",
                                "itgenuct114");
                        }
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            p_gsi,
                            p_eoi,
                            "Event selected model opened not raised, since non-first load.",
                            "itgenuct115");
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    // The annotations record whether this was a first load, the version read and
                    // the workbook key; the bare throw keeps the original stack trace.
                    ex.Data.AddOrKeepUntyped(p_gsi, p_eoi, "draritix-control-read-workbook-internal-first-load", bFirstLoad);
                    ex.Data.AddOrKeepUntyped(p_gsi, p_eoi, "draritix-control-read-workbook-internal-version", lDbVer);
                    ex.Data.AddOrKeepUntyped(p_gsi, p_eoi, "draritix-control-read-workbook-internal-workbook-name", sWorkbookIdentification);

                    throw;
                }
            }
            else
            {
                {
                    // For any version other than the latest the workbook is still cached and
                    // marked ModelOutdated: an existing entry keeps its Settings, and a new entry
                    // is created with none. Because the entry now exists, a later read at the
                    // latest version is treated as a reload.
                    if (htprgDbNameToCache.TryGetValue(p_wb.FullNameURLEncoded, out var cachedDbTi))
                    {
                        cachedDbTi.ModelOutdated = true;
                    }
                    else
                    {
                        cachedDbTi = new ModelCache(null, p_wb);
                        cachedDbTi.ModelOutdated = true;

                        DraritixTrace.WriteLine(
                            p_gsi,
                            p_eoi,
                            "Add workbook to cache as outdated model.",
                            "itgenuct116");

                        htprgDbNameToCache.AddSafe(
                            p_gsi,
                            p_eoi,
                            p_wb.FullNameURLEncoded,
                            cachedDbTi);
                    }

                }
            }

            // False is returned only from the version-mismatch path; every failure leaves the
            // method by an exception instead.
            return false;
        }
    }
}

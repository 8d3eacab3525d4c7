/*
 * Reads a document's stored repository XML into an in-memory model and keeps per-document state in
 * _modelCache. ReadAndInitializeModel checks the repository version, validates the XML against an
 * embedded schema, and on failure lets the user edit and retry through a dialog. It then
 * deserializes the XML, stamps who opened it and, for a newly cached document, loads the hook
 * assemblies the model lists and raises a store event. SetParametersFromFile runs last and
 * overrides model parameter values from a side file named after the document. ReadRepository
 * deserializes a stored model entity on its own, converting the content first when its integrated
 * version number is below 20130607.
 */
namespace Draritix.Producer.Composition
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using Draritix.Configuration;
    using Draritix.Data;
    using Draritix.Producer.Data;
    using Draritix.Producer.Windows.Forms;
    using Microsoft.Win32;
    using System.Xml.Schema;
    using NMatrix.Schematron;

    public abstract partial class Utility :
       UtilityBase
    {
        #region Main methods
        
        /// <summary>
        /// Returns true only after the XML has been deserialized and stored in the cache. Returns
        /// false when the version check skips the read or the user cancels the error dialog.
        /// Deserialization errors are thrown to the caller instead of being handled here.
        /// </summary>
        private bool ReadAndInitializeModel( object document)
        {
            // The full read happens only when the repository version equals exactly 20130614. Any
            // other value, higher or lower, takes the early-return branch below.
            bool reallyRead =
                Current.GetRepositoryVersion(document)
                == 20130614;
            
            if (!reallyRead)
            {
#region Caching
                
                // On the skip path the document still gets a cache entry, so later lookups by
                // document find one. An existing entry keeps its Settings, and in both cases
                // ModelOutdated ends up false.
                if (_modelCache.ContainsKey(document))
                {
                    _modelCache[document].ModelOutdated = false;
                }
                else
                {
                    // A new entry made here holds a null model, so code that reads Settings from
                    // such an entry must cope with null.
                    ModelCache outdatedCache = new ModelCache(null, document);

                    outdatedCache.ModelOutdated = false;
                    _modelCache.Add(document, outdatedCache);
                }
                
                return false;
                
#endregion
            }
            
            // Despite its name, the variable holds the whole repository XML text. It is validated
            // and deserialized below, and the user may replace it with edited text.
            string extension = Current.GetRepositoryContents(document);
            
            #region Schema check
            
            List<ValidationEventArgs> validationEvents = new List<ValidationEventArgs>();
        
            bool valid;
            
            // Success is signalled only by Validate returning without an exception, and its result
            // is never read. Any thrown exception, from XML parsing or from the schema rules,
            // sends control to the retry loop.
            try
            {
                var validationXml = XmlReader.Create(new StringReader(extension));
                // New readers are built for every attempt because an XmlReader is forward-only and
                // cannot be rewound for a second validation.
                var repositorySchema = XmlReader.Create(new StringReader( Properties.Resources.repository_xsd));
                
                var validator = new NMatrix.Schematron.Validator();

                validator.AddSchema(repositorySchema);
                
                System.Xml.XPath.IXPathNavigable outXml = validator.Validate(validationXml);
            }
            catch (Exception e)
            {
                valid = false;
                
#region DevDays hack
                
                // Repeats until a validation passes or the dialog closes with anything other than
                // OK. After each failed retry, e is replaced so the next dialog shows the newest
                // error.
                while (!valid)
                {
                    SaveRepositoryErrorForm form = new SaveRepositoryErrorForm();
                    // The dialog gets the current exception together with the exact text that
                    // failed, so the user edits the latest attempt rather than the original.
                    form.SetDataSource(e, extension);
                
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // The edited XML replaces extension. Whatever finally validates is what
                        // gets deserialized below, not the repository contents as read.
                        extension = form.NewXmlContents;
                    
                        var validationXml = XmlReader.Create(new StringReader(extension));
                    
                        try
                        {
                            var repositorySchema = XmlReader.Create(new StringReader( Properties.Resources.repository_xsd));
                    
                            var validator = new NMatrix.Schematron.Validator();

                            validator.AddSchema(repositorySchema);
                
                            System.Xml.XPath.IXPathNavigable outXml = validator.Validate(validationXml);
                    
                            valid = true;
                        }
                        catch(Exception ee)
                        {
                            e = ee;
                        }
                    }
                    else
                    {
                        // Cancelling leaves _modelCache untouched for this document and returns
                        // the same false as the version-skip path.
                        return false;
                    }
                }
                
#endregion
            }
            
#endregion
        
            // Receives the exception that Deserialize reports through its out parameter. That
            // object is then thrown as is when deserialization fails.
            Exception e1;
        
            // Datenbank-Konfiguration laden.
            if (!icn_database_v.Deserialize(extension, out icn_database_v model, out e1))
            {
                throw e1;
            }
        
            // first is true only for a document seen here for the first time. Only then is the
            // central model updated, are hooks loaded and is the store event raised.
            bool first = false;
        
            if (_modelCache.ContainsKey(document))
            {
                // For an already cached document only Settings is replaced, and the existing entry
                // and its other state are kept.
                _modelCache[document].Settings = model;
            }
            else
            {
                _modelCache.Add(document, new ModelCache(model, document));

                first = true;
                                
                // Runs only when the document's cache entry is created. A re-read of a cached
                // document does not update the central model.
                Current.UpdateCentralModel(model);
            }
        
            var cache = _modelCache[document];
        
            // When this guard fails, hooks are neither unloaded nor reloaded and the cache is not
            // reset. SetParametersFromFile still runs.
            if (cache != null && cache.Settings != null)
            {
#region New: Integration properties
                        
                // This is an integration step. Different location; different person, etc. Update properties to reflect this.

                var mdl = Current.GetModel(cache.Settings);
                // The last-opened user, host and time are stamped on every full read, not only the
                // first, and only when GetModel finds a model.
                if ( mdl!=null)
                {
                    mdl.mdl_last_opened_by  = Current.UserNameWithDomain;
                    mdl.mdl_last_opened_on = Current.FullHostName;
                    mdl.mdl_date_last_opened = DateTime.Now;
                }
        
#endregion


#region New
        
                // New: change behaviour.
        
                // Unload hooks.
                foreach (Draritix.Producer.Windows.Forms.AddInCache providerDescription in cache.HookProviders)
                {
                    // Every current hook add-in is deactivated before the list is cleared, on
                    // re-reads as well. Loading below happens only when first is true, so a
                    // re-read document ends with an empty HookProviders list.
                    providerDescription.AddIn.Deactivate();
                }
                
                // Indexing _modelCache again yields the same entry held in cache, so this clears
                // cache.HookProviders.
                _modelCache[document].HookProviders.Clear();
        
                var hookConfigurations = Current.GetHooks(cache.Settings);
        
                // Hooks are handled in ascending hok_load_order. OrderBy is stable, so hooks with
                // equal order keep their configuration order, and the query runs lazily when the
                // foreach below enumerates it.
                var order = hookConfigurations.OrderBy((i) => i.hok_load_order );

                // Maps each assembly path to the AddInCache entry that will receive the loaded
                // assembly and add-in. Dictionary.Add throws on a duplicate key, so two hooks
                // resolving to the same path abort the read.
                var assembliesToLoad = new Dictionary<string, AddInCache>();

                if (first)
                {
                    foreach (icn_hooks_v hookConfiguration in order)
                    {
                        Trace.WriteLine(string.Format("** New hook '{0}'.", hookConfiguration.hok_code));
            
                        // An inactive hook is skipped entirely: no content is fetched or written,
                        // and nothing is queued for loading.
                        if (!hookConfiguration.hok_active_flag)
                        {
                            Trace.WriteLine(string.Format("** Skipped inactive hook '{0}'.", hookConfiguration.hok_code));
                            continue;
                        }

                        Trace.WriteLine(string.Format("** Active hook '{0}'.", hookConfiguration.hok_code));
            
                        // Inline hook
                        if (!string.IsNullOrEmpty(hookConfiguration.hok_definition))
                        {
                            Trace.WriteLine(string.Format("** Inline hook '{0}'.", hookConfiguration.hok_code));
                    
                            // The compiler takes C# and Visual Basic; a JScript hook is not supported.
                            CompilerLanguage language; 
                            // Only CSharp and VisualBasic map to a compiler language. Any other
                            // hok_language throws, which aborts the read partway through the loop
                            // before any queued hook is loaded.
                            switch (hookConfiguration.hok_language) 
                            { 
                            case icn_hooks_vHok_language.CSharp: 
                                language = CompilerLanguage.CSharp; 
                                break; 
                            case icn_hooks_vHok_language.VisualBasic: 
                                language = CompilerLanguage.VisualBasic; 
                                break; 
                            default: 
                                throw new Exception(string.Format("Archit te {0} wordt niet ondersteund.", hookConfiguration.hok_language.ToString())); 
                            } 
                        
                            // Volledig path van de locatie.
                            assembliesToLoad.Add(
                                Current.CreateAssembly(language, hookConfiguration.hok_definition, Current.ExtensionDirectory),
                                new Windows.Forms.AddInCache(hookConfiguration, null, null)
                                );
                        }
                        else
                        {
                            // Hooks with a hok_document_id take their bytes from a stored document
                            // entity. Hooks without one take them from a file at hok_location_url.
                            if (hookConfiguration.hok_document_id != null)
                            {
                                Trace.WriteLine(string.Format("** Document based hook '{0}' with document id '{1}'.", hookConfiguration.hok_code, hookConfiguration.hok_document_id));

                                // The expected local copy is named after hok_code inside
                                // ExtensionDirectory. That path is the key checked in vi.
                                var fullPath = Path.Combine(Current.ExtensionDirectory, hookConfiguration.hok_code);
            
                                // storeLocally stays true unless fullPath is already a key in vi.
                                // In that case the entry is queued at once and storeLocally is
                                // cleared, which also sends the hook through the write-to-disk
                                // step further down.
                                bool storeLocally = true;
            
                                if (vi.ContainsKey(fullPath))
                                {
                                    Trace.WriteLine(string.Format("** Not yet cached hook '{0}' to '{1}'.", hookConfiguration.hok_code, hookConfiguration.hok_location_url ));
                                
                                    assembliesToLoad.Add(
                                        fullPath,
                                        new Windows.Forms.AddInCache(hookConfiguration, null, null)
                                        );
                
                                    storeLocally = false;
                                }
        
                                // The document entity is looked up by hok_document_id. If none is
                                // found, hok_content and hok_checksum stay as stored in the
                                // configuration.
                                Draritix.Producer.Data.FenladexCompositionExtensionsREntity extensionDocument = DataContext.Current.FenladexCompositionExtensionsRFactory.FetchUsingPK(hookConfiguration.hok_document_id);
            
                                if (extensionDocument != null)
                                {
                                    Trace.WriteLine(string.Format("** Found document for hook '{0}'.", hookConfiguration.hok_code ));
            
                                    // Content longer than 1024 bytes counts as already present and
                                    // is refreshed only when the document's checksum differs from
                                    // hok_checksum. Null or shorter content is always replaced, so
                                    // 2048 bytes with a matching checksum stay, while 512 bytes
                                    // are overwritten.
                                    if (hookConfiguration.hok_content != null && hookConfiguration.hok_content.Length > 1024)
                                    {
                                        //
                                        // Check if there is any difference between the integrated hook and the new one on INTRAnet?
                                        //
                                        var newChecksum = extensionDocument.dct_file_checksum;
                
                                        Trace.WriteLine(string.Format("** Checksum hook '{0}' old '{1}', new '{2}'.", hookConfiguration.hok_code, hookConfiguration.hok_checksum, newChecksum ));

                                        if (!string.Equals(newChecksum, hookConfiguration.hok_checksum))
                                        {
                                            Trace.WriteLine(string.Format("** Checksum difference, loading new version hook '{0}'.", hookConfiguration.hok_code));
                    
                                            var content = extensionDocument.dct_file_content;
                                            hookConfiguration.hok_content = content;
                                            // hok_checksum is recomputed from the fetched bytes
                                            // rather than copied from dct_file_checksum.
                                            hookConfiguration.hok_checksum = Draritix.Basics.Encryption.DetermineChecksum(owner, executionOptions, content);
                                        }
                                    }
                                    else
                                    {
                                        Trace.WriteLine(string.Format("** No new content for hook '{0}'.", hookConfiguration.hok_code ));
             
                                        // No new contents for store; we do have them locally. Load them.
                                        var content = extensionDocument.dct_file_content;
                                        hookConfiguration.hok_content = content;
                                        hookConfiguration.hok_checksum = Draritix.Basics.Encryption.DetermineChecksum(owner, executionOptions, content);
                                    }
                                }
            
                                if (!storeLocally)
                                {
                                    Trace.WriteLine(string.Format("** Need to load contents to disk for hook '{0}'.", hookConfiguration.hok_code));
            
                                    // Content of exactly 1024 bytes is reported through
                                    // HandleUnexpectedException and is neither written nor queued.
                                    // Content of any other length goes on to Assembly.Load.
                                    if (hookConfiguration.hok_content != null && hookConfiguration.hok_content.Length == 1024)
                                    {
                                        // This can only mean no connection or database access to Intranet.
                                        bool r2 = Current.HandleUnexpectedException(new Exception(string.Format(DataContext.Current.Translations.fenladex_cannot_find_hook_file, hookConfiguration.hok_code, hookConfiguration.hok_location_url)), false, null, false);
                                    }
                                    else
                                    {
                                        byte[] arrAssembly = hookConfiguration.hok_content;
                    
                                        // The bytes are loaded only to read the manifest module's
                                        // ScopeName, which overwrites hok_code. The file is
                                        // written and queued under that new name, not under the
                                        // fullPath computed earlier.
                                        var assembly = Assembly.Load(arrAssembly);
                                        var fileName = assembly.ManifestModule.ScopeName;
                    
                                        hookConfiguration.hok_code = fileName;

                                        // Volledig path van de locatie.
                                        fullPath = Path.Combine(Current.ExtensionDirectory, hookConfiguration.hok_code);
                    
                                        // WriteAllBytes creates the file or overwrites an existing
                                        // one with the same name in ExtensionDirectory.
                                        System.IO.File.WriteAllBytes(fullPath,  arrAssembly);
                
                                        assembliesToLoad.Add(
                                        fullPath,
                                        new Windows.Forms.AddInCache(hookConfiguration, null, null)
                                        );
                    
                                        Trace.WriteLine(string.Format("** Stored and added hook '{0}'.", hookConfiguration.hok_code));
                                    }
                                }
            
                                // Nulling hok_content makes the next read see no content, so the
                                // length check above fails and the bytes are fetched again.
                                if (hookConfiguration.hok_load_always_from_remote)
                                {
                                    // Always load it again at next cycle.
                                    hookConfiguration.hok_content = null ;
                                    Trace.WriteLine(string.Format("** Load always remote, so freed up local content for hook '{0}'.", hookConfiguration.hok_code));
                                }
                            }
                            else
                            {
                                // Mirrors the document branch, but the bytes come from the file
                                // system. A relative location is resolved against the document's
                                // path when it does not exist as given.
                                Trace.WriteLine(string.Format("** File based hook '{0}' with location '{1}'.", hookConfiguration.hok_code, hookConfiguration.hok_location_url));
            
                                var fullPath = Path.Combine(Current.ExtensionDirectory, hookConfiguration.hok_code);
            
                                bool storeLocally = true;
            
                                // Same vi check as the document branch. A hit queues the entry,
                                // clears storeLocally and skips reading from hok_location_url.
                                if (vi.ContainsKey(fullPath))
                                {
                                    Trace.WriteLine(string.Format("** Not yet cached hook '{0}' to '{1}'.", hookConfiguration.hok_code, hookConfiguration.hok_location_url ));
                                
                                    assembliesToLoad.Add(
                                        fullPath,
                                        new Windows.Forms.AddInCache(hookConfiguration, null, null)
                                        );
                
                                    storeLocally = false;
                                }
                                else
            
                                if (File.Exists(hookConfiguration.hok_location_url))
                                {
                                    Trace.WriteLine(string.Format("** Randomly checking hook '{0}' from '{1}'.", hookConfiguration.hok_code, hookConfiguration.hok_location_url));

                                    // As in the document branch, the file is re-read only when
                                    // content over 1024 bytes has a checksum differing from the
                                    // new one. Otherwise the file is read unconditionally.
                                    if (hookConfiguration.hok_content != null && hookConfiguration.hok_content.Length > 1024)
                                    {
                                        //
                                        // Check if there is any difference between the integrated hook and the new one on INTRAnet?
                                        //
                                        var newChecksum = Draritix.Basics.Encryption.DetermineChecksum(owner, executionOptions, hookConfiguration.hok_location_url);
                    
                                        Trace.WriteLine(string.Format("** Checksum hook '{0}' old '{1}', new '{2}'.", hookConfiguration.hok_code, hookConfiguration.hok_checksum, newChecksum ));

                                        if (!string.Equals(newChecksum, hookConfiguration.hok_checksum))
                                        {
                                            Trace.WriteLine(string.Format("** Checksum difference, loading new version hook '{0}'.", hookConfiguration.hok_code));
                    
                                            var content = System.IO.File.ReadAllBytes(hookConfiguration.hok_location_url);
                                            hookConfiguration.hok_content = content;
                                            hookConfiguration.hok_checksum = Draritix.Basics.Encryption.DetermineChecksum(owner, executionOptions, content);
                                        }
                                    }
                                    else
                                    {
                                        Trace.WriteLine(string.Format("** First loading of hook '{0}'.", hookConfiguration.hok_code ));

                                        // No new contents for store; we do have them locally. Load them.
                                        var content = System.IO.File.ReadAllBytes(hookConfiguration.hok_location_url);;
                                        hookConfiguration.hok_content = content;
                                        hookConfiguration.hok_checksum = Draritix.Basics.Encryption.DetermineChecksum(owner, executionOptions, content);
                                    }
                                }
                                else
                                {
                                    // A rooted location that does not exist skips content loading,
                                    // and content stays as stored. A relative one is combined with
                                    // the document's path, e.g. folder C:\docs plus hooks\a.dll
                                    // gives C:\docs\hooks\a.dll.
                                    if (!Path.IsPathRooted(hookConfiguration.hok_location_url))
                                    {
                                        var fullLocation = Path.Combine(Current.GetDocumentPath(document), hookConfiguration.hok_location_url);

                                        Trace.WriteLine(string.Format("** Full path for hook '{0}', '{1}'.", hookConfiguration.hok_code, fullLocation));
                    
                                        Trace.WriteLine(string.Format("** Randomly checking hook '{0}' from '{1}'.", hookConfiguration.hok_code, fullLocation ));
                
                                        if (System.IO.File.Exists(fullLocation))
                                        {
                                            // Same rule as above: content over 1024 bytes is
                                            // replaced only on a checksum change, and smaller or
                                            // null content is always read from fullLocation.
                                            if (hookConfiguration.hok_content != null && hookConfiguration.hok_content.Length > 1024)
                                            {
                                                //
                                                // Check if there is any difference between the integrated hook and the new one on INTRAnet?
                                                //
                                                var newChecksum = Draritix.Basics.Encryption.DetermineChecksum(owner, executionOptions, fullLocation);
                        
                                                Trace.WriteLine(string.Format("** Checksum hook '{0}' old '{1}', new '{2}'.", hookConfiguration.hok_code, hookConfiguration.hok_checksum, newChecksum ));

                                                if (!string.Equals(newChecksum, hookConfiguration.hok_checksum))
                                                {
                                                    Trace.WriteLine(string.Format("** Checksum difference, loading new version hook '{0}'.", hookConfiguration.hok_code));
                            
                                                    var content = System.IO.File.ReadAllBytes(fullLocation);
                                                    hookConfiguration.hok_content = content;
                                                    hookConfiguration.hok_checksum = Draritix.Basics.Encryption.DetermineChecksum(owner, executionOptions, content);
                                                }
                                            }
                                            else
                                            {
                                                Trace.WriteLine(string.Format("** Checksum difference, loading new version hook '{0}'.", hookConfiguration.hok_code));

                                                // No new contents for store; we do have them locally. Load them.
                                                var content = System.IO.File.ReadAllBytes(fullLocation);;
                                                hookConfiguration.hok_content = content;
                                                hookConfiguration.hok_checksum = Draritix.Basics.Encryption.DetermineChecksum(owner, executionOptions, content);
                                            }
                                        }
                                    }
                                }

                                // Same write-and-queue step as the document branch: the 1024-byte
                                // case is reported, and any other content is loaded, renamed after
                                // its ScopeName, written to disk and queued.
                                if (!storeLocally)
                                {
                                    Trace.WriteLine(string.Format("** Need to load contents to disk for hook '{0}'.", hookConfiguration.hok_code));
            
                                    if (hookConfiguration.hok_content != null && hookConfiguration.hok_content.Length == 1024)
                                    {
                                        // This can only mean no connection or database access to Intranet.
                                        bool r2 = Current.HandleUnexpectedException(new Exception(string.Format(DataContext.Current.Translations.fenladex_cannot_find_hook_file, hookConfiguration.hok_code, hookConfiguration.hok_location_url)), false, null, false);
                                    }
                                    else
                                    {
                                        byte[] arrAssembly = hookConfiguration.hok_content;
                    
                                        var assembly = Assembly.Load(arrAssembly);
                                        var fileName = assembly.ManifestModule.ScopeName;
                    
                                        hookConfiguration.hok_code = fileName;

                                        // Volledig path van de locatie.
                                        fullPath = Path.Combine(Current.ExtensionDirectory, hookConfiguration.hok_code);
                    
                                        System.IO.File.WriteAllBytes(fullPath,  arrAssembly);
                
                                        assembliesToLoad.Add(
                                        fullPath,
                                        new Windows.Forms.AddInCache(hookConfiguration, null, null)
                                        );
                    
                                        Trace.WriteLine(string.Format("** Stored and added hook '{0}'.", hookConfiguration.hok_code));
                                    }
                                }
                        
                                // Nulling the content forces a fresh read of the file at the next
                                // full read.
                                if (hookConfiguration.hok_load_always_from_remote)
                                {
                                    // Always load it again at next cycle.
                                    hookConfiguration.hok_content = null ;
                
                                    Trace.WriteLine(string.Format("** Load always remote, so freed up local content for hook '{0}'.", hookConfiguration.hok_code));
                                }
                            }
                        }
                    }

                    // Allocate properly.
        
                    var continuationAddIn = new Dictionary<string, string>();
        
                    // LoadAddIns receives a path-to-path map built from the queued keys. Its
                    // result is keyed by those same paths.
                    foreach (var kvp in assembliesToLoad)
                    {
                        continuationAddIn.Add(kvp.Key, kvp.Key);
                    }
        
                    var loaded = Current.LoadAddIns(continuationAddIn,
                            HookMediator.Current
                            );
                
                    foreach (KeyValuePair<string, AddInCache> kvp in loaded)
                    {
                        AddInCache dsc;
           
                        // Results are matched back to queued entries by path. A loaded entry under
                        // a path that was never queued is ignored and does not become a hook
                        // provider.
                        if (assembliesToLoad.TryGetValue(kvp.Key, out dsc))
                        {
                            // The loaded assembly and add-in are copied into the entry that
                            // carries the hook configuration. Only matched entries are added to
                            // HookProviders, so they get deactivated on the next full read.
                            dsc.Assembly = kvp.Value.Assembly;
                            dsc.AddIn = kvp.Value.AddIn;
               
                            cache.HookProviders.Add(dsc);

                            // Paths not yet keyed in vi are added with their loaded assembly. The
                            // vi.ContainsKey checks earlier in the loop test these keys on later
                            // reads.
                            if (!vi.ContainsKey(kvp.Key))
                            {
                                vi.Add(kvp.Key, kvp.Value.Assembly);
                            }
                        }
                    }
                }
        
                // Ontlaad alle bekende modellen.
                _modelCache[document].ResetCacheAfterReadModel();
            }
        
            if (first)
            {
                // Raised only for a newly cached document, and only after its hooks have been
                // loaded and the cache reset.
                HookMediator.Current.RaiseEvent(document, BaseHook.STOREREPOSITORY_CODE);
            }
        
#endregion
        
#region Extension Override
        
            // Runs on every full read, including re-reads and the case where the Settings guard
            // above failed.
            SetParametersFromFile(cache);
        
            return true;
        
#endregion
        }
        
        // Extras worden opgeslagen in een eigen verzameling KeyValuePairs. Deze method past de instellingen met de waardes toe.
        private void SetParametersFromFile(ModelCache cache)
        {
            // Debug.Assert checks only in debug builds. In a release build a null cache fails at
            // cache.Document and is handled by the catch below.
            System.Diagnostics.Debug.Assert(cache != null, "Modelcache is erbij altijd gevuld.");

            // Every failure here, including a missing or malformed override file, goes to
            // HandleUnexpectedException, so parameter overriding never stops the read.
            try
            {
                string fileName = GlobalsHandler.Current.GetFileNameOfDocument(cache.Document);

                if (!string.IsNullOrEmpty(fileName))
                {
                    string startupAlternativeFilename = Path.Combine(Draritix.Producer.FileLocations.GetDraritixStarterDirectory(owner, executionOptions), string.Format("{0}.draritix", Path.GetFileName(fileName)));
        
                    if (File.Exists(startupAlternativeFilename))
                    {
                        string xmlContents = System.IO.File.ReadAllText(startupAlternativeFilename);
                
                        #region Read override
                
                        // The override file's XML is turned into a StartupDocument. A null result
                        // skips overriding without raising an error.
                        var startupDocument = DataUtility.FromXml<StartupDocument>(xmlContents);

                        if (startupDocument != null)
                        {
                            // Opgehaalde instellingen. Gebruik die waarden als overnemende waarden op de eerder gewenste parameters.
                            var modelSettings = Current.GetParameters(cache.Settings);
                    
                            if (modelSettings != null)
                            {
                                // Combineer de twee sets tot een w
                                var combinedSet = new Dictionary<string, string>();

                                // Override pairs go through AddOrKeep rather than Add, so
                                // duplicate keys in the file are allowed through without the
                                // exception Dictionary.Add would throw.
                                foreach (var param1 in startupDocument.Parameters)
                                {
                                    combinedSet.AddOrKeep(param1.Key, param1.Value);
                                }
                        
                                string paramSettingFromFile;

                                // Only parameters already in the model are changed. If the file
                                // has A=1 and Z=9 and the model has A and B, A becomes 1, B keeps
                                // its value and Z is ignored; keys are matched with the default
                                // case-sensitive string comparer.
                                foreach (icn_parameters_v param in modelSettings)
                                {
                                    if (combinedSet.TryGetValue(param.prr_code, out paramSettingFromFile))
                                    {
                                        param.prr_value = paramSettingFromFile;
                                    }
                                }
                            }
                        }
                
#endregion
                    }
                }
            }
            catch (Exception e)
            {
                // The error is reported and the model keeps whatever parameter values it had
                // before the failure.
                bool r = Current.HandleUnexpectedException(e, false, null, false);
            }
        }
        
        private bool FindModelsCurrentSchema(object md)
        {
            // True for stored versions strictly below 20130607. A version of exactly 20130607
            // counts as current.
            return (Current.GetRepositoryVersion(md) < 20130607);
        }

        private bool FindModelsCurrentSchemaContents(string contents)
        {
            long version;
            
            // The return value of GetIntegratedVersionNumber is ignored, so the comparison uses
            // whatever value the call leaves in version.
            Current.GetIntegratedVersionNumber(contents, out version);
                                
            return (version < 20130607);
        }
        
        /// <summary>
        /// Returns null on any failure instead of throwing, unlike ReadAndInitializeModel. Callers
        /// must check the result.
        /// </summary>
        public icn_database_v ReadRepository( Draritix.Producer.Data.FenladexCompositionModelsREntity model)
        {
            icn_database_v dbMdl;

            try
            {
                // Null or empty file content yields a null string, which is still passed to the
                // version check and the deserializer, and any resulting exception ends in the
                // catch.
                string extension = (model.dct_file_content == null || model.dct_file_content.Length == 0) 
                    ? null
                    : Encoding.UTF8.GetString(model.dct_file_content);
                
                if (Current.FindModelsCurrentSchemaContents(extension))
                {
                    long version;
            
                    Current.GetIntegratedVersionNumber(extension, out version);

                    // The converter writes back into extension and version, so deserialization
                    // uses the converted text whenever the integrated version is below 20130607.
                    Current.RepositoryConverteer(extension, version, out extension, out version);
                }
                                
                dbMdl = icn_database_v.Deserialize(extension);
            }
            catch (Exception e)
            {
                // The handler's return value is not used, and the method falls through to return
                // null.
                bool handled = Current.HandleUnexpectedException(e, false, null, false);
                dbMdl = null;
            }

            return dbMdl;
        }
        
#endregion
    }
}

/*
 * Loads Producer add-in assemblies from file paths, finds one non-abstract type per assembly that
 * implements IProducerAddIn, initialises it once and keeps it in the instance's shared AddIns
 * dictionary under the add-in name. LoadAddIns returns only the entries registered during that
 * call, while AddIns builds up across calls and is what RaiseAddInEvent broadcasts to. An add-in
 * is initialised once in LoadAddIns, so later events reach only add-ins that earlier loads
 * registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Antlr4.Runtime;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Newtonsoft.Json;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;
using ICSharpCode.SharpZipLib.Zip;
using static Draritix.Basics.ExtensionMethods;
using System.Diagnostics.CodeAnalysis;
using Draritix.Data.Core;

namespace Draritix.Producer
{
    /// <summary>
    /// Base class for the functions to the console and Excel utilities to the Producer, which might also be useful for
    /// other purposes.
    /// </summary>
    public abstract partial class UtilityBaseCore
    {
        /// <summary>
        /// Loads the specified add-ins.
        /// </summary>
        /// <param name="addIns">Add-ins to load.</param>
        /// <param name="applicationContext">Context of the application.</param>
        public Dictionary<string, AddInCache> LoadAddIns(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Dictionary<string, string> addIns,
            IAddInMediator applicationContext
            )
        {
            // Collects only the add-ins matched during this call. A null or empty input therefore
            // returns an empty dictionary, never null.
            Dictionary<string, AddInCache> ownAdditions = new Dictionary<string, AddInCache>();

            if (addIns == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No application add-ins to load.", "itgenube303");
            }
            else
            {
                // With a null applicationContext the application name in the message is empty
                // rather than failing.
                DraritixTrace.WriteLine(owner, executionOptions, $"Load {addIns.Count:N0} application add-ins of '{applicationContext?.GetApplicationName(owner, executionOptions)}'.", "itgenube304", quantity: addIns.Count);

                foreach (KeyValuePair<string, string> pair in addIns)
                {
                    string name = pair.Key;

                    string filePath = pair.Value;

                    try
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Loading add-in '{0}' from file location '{1}'.".FormatSafe(name, filePath), "itgenube305");

                        // AddIns is created lazily here, so it stays null until at least one
                        // add-in is processed, which RaiseAddInEvent checks for.
                        if (AddIns == null)
                        {
                            AddIns = new Dictionary<string, AddInCache>();
                        }

                        // A name already in AddIns reuses that cached entry without reading its
                        // file again, even if filePath now points elsewhere.
                        if (!AddIns.TryGetValue(name, out AddInCache loadedAddIn))
                        {
                            loadedAddIn = new AddInCache();

                            // The assembly is loaded before the bytes are read, and the checksum
                            // is computed from those bytes rather than from the loaded assembly.
                            loadedAddIn.SetAssembly(owner, executionOptions, Assembly.LoadFrom(filePath));
                            loadedAddIn.Bytes = FileBasicUtility.ReadAllBytesFromFile(owner, executionOptions, filePath, System.IO.FileShare.Read, numberOfRetries: 3);
                            loadedAddIn.Checksum = Encryption.DetermineChecksum(owner, executionOptions, loadedAddIn.Bytes);
                            loadedAddIn.FileName = filePath;
                            loadedAddIn.Name = name;

                            DraritixTrace.WriteLine(owner, executionOptions, "Loaded add-in '{0}' of {1:N0} bytes, checksum ' {2}' , filename '{3}'.".FormatSafe(loadedAddIn.Name, loadedAddIn.Bytes.Length, loadedAddIn.Checksum, loadedAddIn.FileName), "itgenube306");
                        }

                        Type[] types = null;

                        DraritixTrace.WriteLine(owner, executionOptions, "Loading types from assembly for add-in '{0}' from '{1}'.".FormatSafe(name, filePath), "itgenube307");

                        try
                        {
                            // A null Assembly leaves types null, which ends in the 'no types'
                            // warning below instead of an exception.
                            types = loadedAddIn.Assembly?.GetTypes();
                        }
                        /*
                        ReflectionTypeLoadException is thrown when a type cannot be
                        loaded for various reasons. When caught, it's reported as an 
                        unexpected error.
                        */
                        catch (ReflectionTypeLoadException rtle)
                        {
                            // The load failure is reported but not rethrown, so types stays null
                            // and processing moves on to the next add-in.
                            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, new DraritixSqlException(owner, executionOptions, "itgenube034", DataContext.Current.Translations.fenladex_cannot_load_extension_invalid_reference.FormatSafe(loadedAddIn.Name, loadedAddIn.FileName), innerException: rtle));
                        }

                        // Load the add-ins
                        if (types != null)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Finding types for add-in '{0}'.".FormatSafe(loadedAddIn.Name), "itgenube308");

                            foreach (Type loadedType in types)
                            {
                                // Interfaces are abstract too, so only concrete classes are
                                // examined.
                                if (!loadedType.IsAbstract)
                                {
                                    // This is a class which we can use, so look
                                    // through it's interfaces for our interface
                                    Type[] ctorMatches = loadedType.FindInterfaces((f, c) =>
                                    {
                                        string functionName = f.FullName;

                                        return functionName == typeof(IProducerAddIn).FullName;
                                    }, null);

                                    // Both paths through the loop body end in break, so at most
                                    // the first matching interface of each type is handled.
                                    for (int i = 0; i < ctorMatches.Length; i++)
                                    {
                                        // Matching interface was found
                                        DraritixTrace.WriteLine(owner, executionOptions, "Register add-in '{0}'.".FormatSafe(loadedAddIn.Name), "itgenube309");

                                        // A match sets AddIn on the shared cache entry only while
                                        // that entry is not yet initialised, so when several types
                                        // in one assembly implement the interface, the first one
                                        // initialised is the one kept.
                                        if (!loadedAddIn.IsInitialized)
                                        {
                                            loadedAddIn.AddIn = loadedAddIn.Assembly?.CreateInstance(loadedType.FullName) as IProducerAddIn;
                                        }

                                        // An entry is added to AddIns only when a matching type
                                        // exists. An assembly with no IProducerAddIn
                                        // implementation is therefore not cached, and its file is
                                        // read again on the next call with the same name.
                                        if (!AddIns.ContainsKey(loadedAddIn.Name))
                                        {
                                            AddIns.AddSafe(owner, executionOptions, loadedAddIn.Name, loadedAddIn);
                                        }

                                        // Default, can be overridden.
                                        ownAdditions.AddSafe(owner, executionOptions, loadedAddIn.Name, loadedAddIn);

                                        // For example, on a second call naming an add-in already
                                        // cached and initialised, the entry is added to the
                                        // returned dictionary and the loop exits here without
                                        // calling Initialize again.
                                        if (loadedAddIn.IsInitialized)
                                        {
                                            break;
                                        }

                                        DraritixTrace.WriteLine(owner, executionOptions, "Initializing add-in '{0}'.".FormatSafe(loadedAddIn.Name), "itgenube310");

                                        DateTime startedProcessingAddInAt = DateTime.UtcNow;

                                        // IsInitialized is set only after Initialize returns. If
                                        // Initialize throws, the entry stays in AddIns
                                        // uninitialised and the exception propagates through the
                                        // outer catch.
                                        loadedAddIn.AddIn.Initialize(applicationContext);

                                        loadedAddIn.IsInitialized = true;

                                        // Measured from UtcNow before and after Initialize, so it
                                        // covers only the add-in's own initialisation.
                                        double elapsedTimeAddInMs = (DateTime.UtcNow - startedProcessingAddInAt).TotalMilliseconds;

                                        // The duration is written both into the message and as a
                                        // structured field on the trace.
                                        DraritixTrace.WriteLine(owner, executionOptions, "Initialization of add-in '{0}' took {1:N0} ms.".FormatSafe(loadedAddIn.Name, elapsedTimeAddInMs), "itgenube311", durationMs: elapsedTimeAddInMs);

                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "The add-in '{0}' has no types.".FormatSafe(loadedAddIn.Name), "itgenube312", LoggingLevel.Warning);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The add-in name and file path are attached to the exception's Data
                        // before rethrowing. Any failure here stops the whole load, so later
                        // entries in addIns are not processed.
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-addin-name", name, false);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-addin-filename", filePath, false);

                        throw;
                    }
                }
            }

            // Contains only this call's matched add-ins. Add-ins loaded by earlier calls are
            // absent unless they were named again.
            return ownAdditions;
        }

        /// <summary>
        /// Generates the specified event for all function add-ins.
        /// </summary>
        /// <param name="eventCode">Code of the event.</param>
        /// <param name="functionCode">Code of the function.</param>
        /// <param name="control">Control to change.</param>
        public void RaiseAddInEvent(GlobalState owner, ExecutionOptions executionOptions, string eventCode, string functionCode, object control, IEntity entity, IEntityCollection collection)
        {
            // When LoadAddIns has never processed an add-in, AddIns is null and no event is sent.
            if (AddIns != null)
            {
                // Every add-in registered across all LoadAddIns calls receives the event, in the
                // dictionary's enumeration order.
                foreach (KeyValuePair<string, AddInCache> addInPair in AddIns)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Send event '{eventCode}' for function '{functionCode}' to add-in '{addInPair.Value.AddIn?.Name}'.", "itgenube313");

                    // Entries whose AddIn is null are skipped silently. An exception thrown by one
                    // handler is not caught here, so the remaining add-ins then miss the event.
                    addInPair.Value.AddIn?.HandleEvent(eventCode, functionCode, control, entity, collection);
                }
            }
        }
    }
}

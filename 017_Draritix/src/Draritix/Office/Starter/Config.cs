/*
 * Resolves the folder layout for an Office add-in starter and writes its trace lines. Config holds
 * settings that can be serialized, and its derived directories are built on a root that is
 * resolved lazily and then cached. The root is AddInDirectory when that is set. Otherwise it is
 * the application domain's base directory with a trailing starter folder removed, and the addin
 * and starter paths are joined onto that root. DraritixTrace wraps a message and its context in a
 * TraceContext and writes it as one JSON line to the .NET trace listeners, but only in builds
 * where TRACE is defined.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Web.Script.Serialization;

namespace Draritix.Office.Starter
{
    public class Config
    {
        private const string FOLDER_STARTER = "starter";
        private const string FOLDER_ADDIN = "addin";

        /// <summary>
        /// Cached root, where null or empty means not yet resolved; once set it is never
        /// recomputed, so later changes to AddInDirectory do not move the derived directories.
        /// </summary>
        private string rootDirectory;
                            readonly object  rootDirectoryLocker = new object();

        public string AddInDirectory { get; set; }

        public string AddInAssemblyName { get; set; }

        public string AddInTypeName { get; set; }

        public string AddInRibbonTypeName { get; set; }

        public string ProductName { get; set; }

        /// <summary>
        /// Left out of JavaScriptSerializer output because it is derived from the root; reading it
        /// triggers root resolution and can throw.
        /// </summary>
        [ScriptIgnore]
        public string AddInDirectoryResolved
        {
            get { return Path.Combine(RootDirectory, FOLDER_ADDIN); }
        }

        [ScriptIgnore]
        public string StarterDirectory
        {
            get { return Path.Combine(RootDirectory, FOLDER_STARTER); }
        }

        [ScriptIgnore]
        public string RootDirectory
        {
            get {
                // Fast path without the lock; the second check inside the lock covers a thread
                // that resolved the root while this one waited.
                if (!string.IsNullOrEmpty(rootDirectory)) return rootDirectory;

                lock (rootDirectoryLocker)
                {
                    if (!string.IsNullOrEmpty(rootDirectory)) return rootDirectory;

                    string d;

                    if (!string.IsNullOrEmpty(AddInDirectory))
                    {
                        d = AddInDirectory;
                    }
                    else
                    {
                        // Example: base directory C:\App\starter\ trims to C:\App\starter, loses
                        // the starter suffix to give C:\App\, and trims again to C:\App.
                        d = AppDomain.CurrentDomain.BaseDirectory;
                        d = d.TrimEnd(PATH_SEPARATORS);

                        if (d.EndsWith(FOLDER_STARTER,
                            StringComparison.OrdinalIgnoreCase))
                        {
                            d = d.Substring(0,
                                d.Length - FOLDER_STARTER.Length);
                        }

                        d = d.TrimEnd(PATH_SEPARATORS);

                        DraritixTrace
                            .WriteLine($"Derived root directory is '{d}'.",
                                MessageCodes.itgenosr075);
                    }

                    // Also reached when the base directory is only the starter name and
                    // separators; the exception is thrown before caching, so the next read tries
                    // again.
                    if (String.IsNullOrEmpty(d))
                    {
                        throw new OfficeStarterException(
                            MessageCodes.itgenosr111,
                            "Can not determine root directory for Office starter configuration.");
                    }

                    this.rootDirectory = d;
                }

                return this.rootDirectory;
            }
        }

        static char[] PATH_SEPARATORS = new[] { '/', '\\' };
    }

    public static class DraritixTrace
    {
        /// <summary>
        /// Conditional TRACE removes the whole call, argument evaluation included, from callers
        /// compiled without TRACE.
        /// </summary>
        [Conditional("TRACE")]
        [Localizable(false)]
        public static void WriteLine(string      msg,
            string      messageCode,
            DateTime? logTime = null  /* defaults to UTC now when null */,
            string      naturalKey = null,
            int?        duration = null,
            long?       quantity   = null,
            // Extended context:
            string   providerName  = null,
            string   tableName     = null,
            string   partitionCode = null,
            object   parameter1    = null,
            object   parameter2    = null,
            object   parameter3    = null,
            object   parameter4    = null,
            object   parameter5    = null)
        {
            var context = new TraceContext(msg,
                messageCode,
                logTime,
                naturalKey,
                duration,
                quantity,
                providerName,
                tableName,
                partitionCode,
                parameter1,
                parameter2,
                parameter3,
                parameter4,
                parameter5);

            Trace.WriteLine(context.ToJson());
        }
    }
}

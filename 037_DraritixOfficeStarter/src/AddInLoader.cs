using System;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Office.Starter
{
    /// <summary>
    /// Loads the add-in. The add-in methodes "Initialize" and "FinishInitialization" are used
    /// for initiatializing user code. Ensure that those method signatures are suitable for the callee.
    /// </summary>
    class AddInLoader
    {
        /// <summary>
        /// Setting used to check if file system monitoring is active.
        /// </summary>
        private const string ENVIRONMENT_VARIABLE_SETTINGS_OFFICE_MONITOR_FILES = @"DRARITIX_OFFICE_MONITOR_FILES";

        /// <summary>
        /// File name containing the JSON configuration for the starter.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private const string CONFIG_FILE_NAME = @"startup.json";

        /// <summary>
        /// Configuration of the starter.
        /// </summary>
        private Config starterConfig;

        /// <summary>
        /// The loaded add-in assembly.
        /// </summary>
        private Assembly addInAssembly;

        /// <summary>
        /// The type of the Ribbon.
        /// </summary>
        private Type ribbonType;

        /// <summary>
        /// Locker object for the path elements.
        /// </summary>
        private readonly object searchPathElementsLocker = new object();

        /// <summary>
        /// File of Shadow Copy locker.
        /// </summary>
        private static string fusionLockerFilePath;

        /// <summary>
        /// Folder of locker of user.
        /// </summary>
        private static string fusionLockerPath;

        /// <summary>
        /// Gets the file of Shadow Copy locker.
        /// </summary>
        public static string FusionLockerFilePath
        {
            get
            {
                // Double-checked lazy initialization: the outer test skips the lock on ordinary
                // reads, and the inner test stops a thread that waited for the lock from computing
                // again. An empty value counts as unset.
                if (string.IsNullOrEmpty(fusionLockerFilePath))
                {
                    lock (fusionLockerFilePathLocker)
                    {
                        if (string.IsNullOrEmpty(fusionLockerFilePath))
                        {
                            fusionLockerFilePath = Path.Combine(FusionLockerPath, "FusionDownloadCacheLockV3.dat");
                        }
                    }
                }

                return fusionLockerFilePath;
            }
        }

        /// <summary>
        /// Locker object for path with fusion locker file.
        /// </summary>
        private static readonly object fusionLockerFilePathLocker = new object();

        /// <summary>
        /// Gets the folder of locker of user.
        /// </summary>
        public static string FusionLockerPath
        {
            get
            {
                if (string.IsNullOrEmpty(fusionLockerPath))
                {
                    lock (fusionLockerPathLocker)
                    {
                        if (string.IsNullOrEmpty(fusionLockerPath))
                        {
                            // Null when the variable is unset. Null is not cached, so every later
                            // read queries the environment again.
                            fusionLockerPath = Environment.GetEnvironmentVariable("LocalAppData");
                        }
                    }
                }

                return fusionLockerPath;
            }
        }

        /// <summary>
        /// Locker object for path with fusion locker path.
        /// </summary>
        private static readonly object fusionLockerPathLocker = new object();

        /// <summary>
        /// Initializes tthe file sytem monitor.
        /// </summary>
        private void InitializeFileSystemMonitor()
        {
            // Only the exact text "true", in any letter case, turns monitoring on. An unset
            // variable, "1" or "yes" all leave it off.
            bool monitorFiles = string.Equals(Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE_SETTINGS_OFFICE_MONITOR_FILES), "true", StringComparison.OrdinalIgnoreCase);

            if (monitorFiles)
            {
                // Watches every file and folder on drive C: and its subfolders. An empty Filter
                // matches all file names.
                FileSystemWatcher changeWatcher = new FileSystemWatcher
                {
                    Path = @"c:\",
                    IncludeSubdirectories = true,
                    InternalBufferSize = 64 * 1024,
                    Filter = "",
                    NotifyFilter = (
                        NotifyFilters.FileName |
                        NotifyFilters.DirectoryName |
                        NotifyFilters.Attributes |
                        NotifyFilters.Size |
                        NotifyFilters.LastWrite |
                        NotifyFilters.CreationTime |
                        NotifyFilters.Security)
                };

                changeWatcher.Changed += ChangeFileSystemWatcher_Changed;
                changeWatcher.Created += ChangeFileSystemWatcher_Created;
                changeWatcher.Deleted += ChangeFileSystemWatcher_Deleted;
                changeWatcher.Error += ChangeFileSystemWatcher_Error;
                changeWatcher.Renamed += ChangeFileSystemWatcher_Renamed;

                // Raising events starts only after every handler is attached, so no event arrives
                // at a partly wired watcher.
                changeWatcher.EnableRaisingEvents = monitorFiles;

                // LastAccess is watched by a second watcher, so read access reaches only
                // ReadFileSystemWatcher_Changed and stays apart from the change events.
                FileSystemWatcher readWatcher = new FileSystemWatcher
                {
                    Path = @"c:\",
                    IncludeSubdirectories = true,
                    InternalBufferSize = 64 * 1024,
                    Filter = "",
                    NotifyFilter = (
                        NotifyFilters.LastAccess)
                };

                readWatcher.Changed += ReadFileSystemWatcher_Changed;

                readWatcher.EnableRaisingEvents = monitorFiles;
            }
        }

        /// <summary>
        /// Handles reading access to the file system.
        /// </summary>
        /// <param name="sender">The file system watcher.</param>
        /// <param name="e">Event arguments with information about the changed file.</param>
        private void ReadFileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            bool isExternal = e.FullPath != FusionLockerPath;
        }

        /// <summary>
        /// Handles changes in the file system.
        /// </summary>
        /// <param name="sender">The file system watcher.</param>
        /// <param name="e">Event arguments with information about the changed file.</param>
        private void ChangeFileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            bool isExternal = (e.FullPath != FusionLockerPath);
        }

        /// <summary>
        /// Handles creation of files in the file system.
        /// </summary>
        /// <param name="sender">The file system watcher.</param>
        /// <param name="e">Event arguments with information about the changed file.</param>
        private void ChangeFileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            bool isExternal = (e.FullPath != FusionLockerFilePath);
        }

        /// <summary>
        /// Handles deletion of files in the file system.
        /// </summary>
        /// <param name="sender">The file system watcher.</param>
        /// <param name="e">Event arguments with information about the changed file.</param>
        private void ChangeFileSystemWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            bool isExternal = (e.FullPath != FusionLockerFilePath);
        }

        /// <summary>
        /// Handles errors of the file system watcher.
        /// </summary>
        /// <param name="sender">The file system watcher.</param>
        /// <param name="e">Event arguments with information about the error.</param>
        private void ChangeFileSystemWatcher_Error(object sender, ErrorEventArgs e)
        {
        }

        /// <summary>
        /// Handles renaming of files in the file system.
        /// </summary>
        /// <param name="sender">The file system watcher.</param>
        /// <param name="e">Event arguments with information about the renamed file.</param>
        private void ChangeFileSystemWatcher_Renamed(object sender, RenamedEventArgs e)
        {
        }

        /// <summary>
        /// Gets the last registered date time of the first chance exception.
        /// </summary>
        public DateTime DateTimeFirstChanceExceptionBeforeHandlingUtc { get; private set; }

        /// <summary>
        /// Gets the number of exceptions registered.
        /// </summary>
        public long NumberFirstChanceExceptionsRegistered { get; private set; }

        /// <summary>
        /// Gets or sets the value of first chance exception before handling.
        /// </summary>
        public Exception FirstChanceExceptionBeforeHandling
        {
            get
            {
                return firstChanceExceptionBeforeHandling;
            }

            // Every assignment also stamps the UTC time and adds one to the count, so the count
            // gives registrations, not all first-chance exceptions raised. The exception is held
            // in a static field shared by all loaders, while time and count are per instance.
            private set
            {
                firstChanceExceptionBeforeHandling = value;
                DateTimeFirstChanceExceptionBeforeHandlingUtc = DateTime.UtcNow;
                NumberFirstChanceExceptionsRegistered++;
            }
        }

        #region Error handling

        /// <summary>
        /// First chance exception be raised before first catch-all hander started its work.
        /// Exceptions without exception management will be raised twice.
        /// </summary>
        private static Exception firstChanceExceptionBeforeHandling;

        /// <summary>
        /// During last first chance exception registration: time stamp.
        /// </summary>
        private static DateTime? firstChanceExceptionBeforeHandlingRegistrationMomentUtc;

        /// <summary>
        /// True if concurrency prevention is active.
        /// </summary>
        private static bool firstChanceExceptionBeforeHandlingAlreadyActive;

        /// <summary>
        /// Locker object for error handling.
        /// </summary>
        private static readonly object firstChanceExceptionBeforeHandlingLocker = new object();

        /// <summary>
        /// Method is called before a first catch-all handler is started.
        /// Be aware that exceptions without exception management will enter multiple times.
        /// </summary>
        /// <param name="sender">Sending AppDomain.</param>
        /// <param name="e">FirstChanceExceptionEventArgs instance with all data of the current exception.</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]    
        private void CurrentDomain_FirstChanceException(object sender, System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs e)
        {
            Exception exception = e.Exception;
            if (exception != null)
            {
                // First chance exceptions: skip if we are already registering an error.
                if (!firstChanceExceptionBeforeHandlingAlreadyActive)
                {
                    lock (firstChanceExceptionBeforeHandlingLocker)
                    {
                        if (!firstChanceExceptionBeforeHandlingAlreadyActive)
                        {
                            firstChanceExceptionBeforeHandlingAlreadyActive = true;

                            try
                            {
                                // We want to report all different first chance exceptions, but one after the other. 
                                // The result of an exception is in most cases an exception of a reason hierarchic subordinated.
                                if (FirstChanceExceptionBeforeHandling == null || FirstChanceExceptionBeforeHandling.GetType() != exception.GetType())
                                {
                                    FirstChanceExceptionBeforeHandling = exception;
                                    firstChanceExceptionBeforeHandlingRegistrationMomentUtc = DateTime.UtcNow;

                                    string exceptionType = exception.GetType().Name;

                                    // These types come from cancellation, disposal, thread abort
                                    // or domain unload and are passed over.
                                    bool skippedExceptionTypes = exception is ObjectDisposedException ||
                                        exception is System.Threading.Tasks.TaskCanceledException ||
                                        exception is OperationCanceledException ||
                                        exception is ThreadAbortException ||
                                        exception is AppDomainUnloadedException;

                                    if (!skippedExceptionTypes)
                                    {
                                        string stackTrace = Environment.StackTrace;
                                        bool connectionGotLost = !string.IsNullOrEmpty(stackTrace);
                                    }
                                }
                            }
                            finally
                            {
                                // Cleared in finally so a failure while registering does not block
                                // all later registrations.
                                firstChanceExceptionBeforeHandlingAlreadyActive = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method is called on an unhandled exception.
        /// </summary>
        /// <param name="sender">Sending AppDomain.</param>
        /// <param name="e">UnhandledExceptionEventArgs instance with all data of the current exception.</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]    
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Acts only when the runtime is about to end the process.
            if (e.IsTerminating)
            {
                if (e.ExceptionObject != null && e.ExceptionObject is Exception)
                {
                    Exception exception = ((Exception)e.ExceptionObject);
                    
                    string stackTrace = Environment.StackTrace;
                    bool connectionGotLost = !string.IsNullOrEmpty(stackTrace);
                }
            }
        }

        /// <summary>
        /// Initializes the AppDomain handlers for exception management.
        /// </summary>
        internal void InitializeExceptionHandler()
        {
            // The handlers stay attached until CreateRibbonObjects removes them in its finally
            // block.
            AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        /// <summary>
        /// Uninitializes the AppDomain handlers for exception management.
        /// </summary>
        internal void UninitializeExceptionHandler()
        {
            AppDomain.CurrentDomain.FirstChanceException -= CurrentDomain_FirstChanceException;
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
        }

        #endregion Error handling

        /// <summary>
        /// Initializes the shadow copy.
        /// </summary>
        private void InitializeShadowCopy()
        {
            if (starterConfig == null)
            {
                throw new OfficeStarterException(MessageCodes.itgenosr092, "Starter configuration is missing for initialization of shadow copy.");
            }

            AppDomainSetup domainSetup = AppDomain.CurrentDomain.SetupInformation;

            if (domainSetup.ShadowCopyFiles == "true")
            {
                string sccDir = domainSetup.ShadowCopyDirectories;
            }
        }

        /// <summary>
        /// Initializes the add-in.
        /// </summary>
        /// <param name="factory">Factory creating this instance.</param>
        /// <param name="serviceProvider">Used to initalize the add-in.</param>
        public void InitializeAddIn(object factory, IServiceProvider serviceProvider)
        {
            // Registered first so failures while loading the configuration and resolving
            // assemblies are seen too.
            InitializeExceptionHandler();

            // Attached before any add-in assembly is loaded, so its dependencies resolve from the
            // search folders.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            InitializeFileSystemMonitor();

            DateTime start = DateTime.UtcNow;

            // LoadConfig and InitializeShadowCopy throw outside the try below. Their errors reach
            // the caller and show no message box.
            LoadConfig();

            InitializeShadowCopy();

            if (starterConfig == null)
            {
                throw new OfficeStarterException(MessageCodes.itgenosr093, "Starter configuration is missing.");
            }

            // From here on every exception is shown to the user and not rethrown.
            try
            {
                string addInAssemblyName = starterConfig.AddInAssemblyName;

                DateTime momentBeforeLoadAssemblyFromPath = DateTime.UtcNow;
                
                addInAssembly = LoadAssemblyFromPath(addInAssemblyName, "InitializeAddIn");

                if (addInAssembly == null)
                {
                    throw new OfficeStarterException(MessageCodes.itgenosr094, "The add-in assembly '" + addInAssemblyName + "' could not be loaded.");
                }

                double durationMsAssemblyLoad = (DateTime.UtcNow - momentBeforeLoadAssemblyFromPath).TotalMilliseconds;
                
                // Initialization of the add-in and preloading of the ribbon type run in parallel.
                Parallel.Invoke(
                    () =>
                {
                    InitializeAddInActual(factory, serviceProvider);
                },
                    () =>
                {
                    PreloadRibbonType();
                });
            }
            catch (Exception exceptionInitialize)
            {
                // The exception is formatted with ToString, so the message includes type and stack
                // trace.
                MessageBox.Show(string.Format("Could not start {0}. Reason: {1} Please contact Draritix Support.", starterConfig.ProductName, exceptionInitialize), starterConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            double totalMs = (DateTime.UtcNow - start).TotalMilliseconds;
        }

        /// <summary>
        /// Initializes the add-in.
        /// </summary>
        /// <param name="factory">Factory creating this instance.</param>
        /// <param name="serviceProvider">Used to initalize the add-in.</param>
        private void InitializeAddInActual(object factory, IServiceProvider serviceProvider)
        {
            string addInTypeName = starterConfig.AddInTypeName;

            DateTime momentBeforeGetType = DateTime.UtcNow;

            if (addInAssembly == null)
            {
                throw new OfficeStarterException(MessageCodes.itgenosr095, "The add-in assembly is missing.");
            }

            // throwOnError true and ignoreCase false: the full type name must match exactly in
            // case, or TypeLoadException is thrown.
            Type addInObjectType = addInAssembly.GetType(addInTypeName, true, false);

            double durationMsAssemblyGetType = (DateTime.UtcNow - momentBeforeGetType).TotalMilliseconds;

            DateTime momentBeforeGetMethodInitializeO = DateTime.UtcNow;

            // Only non-public, parameterless instance methods named "Initialize" are found.
            // Initialize is required and FinishInitialization is optional.
            MethodInfo methodInitializeO = addInObjectType.GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic);

            double durationMsAssemblyGetMethodInitializeO = (DateTime.UtcNow - momentBeforeGetMethodInitializeO).TotalMilliseconds;

            DateTime momentBeforeGetMethodFinishInitializationO = DateTime.UtcNow;

            MethodInfo methodFinishInitializationO = addInObjectType.GetMethod("FinishInitialization", BindingFlags.Instance | BindingFlags.NonPublic);

            double durationMsAssemblyGetMethodFinishInitializationO = (DateTime.UtcNow - momentBeforeGetMethodFinishInitializationO).TotalMilliseconds;

            DateTime momentBeforeCreateInstance = DateTime.UtcNow;

            // The type needs a constructor taking (factory, serviceProvider) and must derive from
            // AddInBase, otherwise the cast throws InvalidCastException.
            AddInBase addInObject = (AddInBase)Activator.CreateInstance(addInObjectType, new[] { factory, serviceProvider });

            double durationCreateInstance = (DateTime.UtcNow - momentBeforeCreateInstance).TotalMilliseconds;

            // Initialize always runs before FinishInitialization on the same instance.
            methodInitializeO.Invoke(addInObject, null);

            if (methodFinishInitializationO != null)
            {
                methodFinishInitializationO.Invoke(addInObject, null);
            }
        }

        /// <summary>
        /// Loads the starter configuration.
        /// </summary>
        private void LoadConfig()
        {
            DateTime start = DateTime.UtcNow;
            // The configuration file is read from the AppDomain base directory, beside the loader.
            string configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CONFIG_FILE_NAME);

            if (!File.Exists(configPath))
            {
                throw new OfficeStarterException(MessageCodes.itgenosr096, "Can't find VSTO Office starter configuration file in '" + configPath + "'.");
            }

            var s = File.ReadAllText(configPath);

            // Whitespace-only text passes this test and is left to the deserializer.
            if (string.IsNullOrEmpty(s))
            {
                throw new OfficeStarterException(MessageCodes.itgenosr097, "Starter configuration file '" + configPath + "' has no useful contents.");
            }

            // Properties are matched by name. Those marked ScriptIgnore are never read from JSON.
            // The text "null" yields a null result.
            starterConfig = new JavaScriptSerializer().Deserialize<Config>(s);
            
            // ReSharper disable once HeuristicUnreachableCode
            if (starterConfig == null)
            {
                throw new OfficeStarterException(MessageCodes.itgenosr098, "Starter configuration could not be loaded.");
            }

            string.Concat("Add-in assembly name: ", starterConfig.AddInAssemblyName);
            string.Concat("Add-in type name: ", starterConfig.AddInTypeName);
            string.Concat("Add-in ribbon type name: ", starterConfig.AddInRibbonTypeName);
            string.Concat("Add-in directory: ", starterConfig.AddInDirectory);
            string.Concat("Product name: ", starterConfig.ProductName);

            // AddInDirectory is optional and not checked. RootDirectory derives a folder when it
            // is empty.
            if (string.IsNullOrEmpty(starterConfig.AddInAssemblyName))
            {
                throw new OfficeStarterException(MessageCodes.itgenosr099, "Starter configuration invalid: Property 'AddInAssemblyName' is empty.");
            }

            if (string.IsNullOrEmpty(starterConfig.AddInRibbonTypeName))
            {
                throw new OfficeStarterException(MessageCodes.itgenosr100, "Starter configuration invalid: Property 'AddInRibbonTypeName' is empty.");
            }

            if (string.IsNullOrEmpty(starterConfig.AddInTypeName))
            {
                throw new OfficeStarterException(MessageCodes.itgenosr101, "Starter configuration invalid: Property 'AddInTypeName' is empty.");
            }

            if (string.IsNullOrEmpty(starterConfig.ProductName))
            {
                throw new OfficeStarterException(MessageCodes.itgenosr102, "Starter configuration invalid: Property 'ProductName' is empty.");
            }

            double totalMs = (DateTime.UtcNow - start).TotalMilliseconds;
        }

        #region Ribbons

        /// <summary>
        /// Creates the ribbon objects.
        /// </summary>
        /// <returns>Defined ribbons.</returns>
        public IRibbonExtension[] CreateRibbonObjects()
        {
            try
            {
                if (starterConfig == null)
                {
                    throw new OfficeStarterException(MessageCodes.itgenosr103, "Missing starter configuration during create ribbon objects.");
                }

                IRibbonExtension[] ribbons;

                string addInRibbonTypeName = starterConfig.AddInRibbonTypeName;

                // Uses the type cached by PreloadRibbonType. Otherwise the type is looked up now
                // and cached.
                Type hostElementType = ribbonType;

                if (hostElementType == null)
                {
                    DateTime momentBeforeGetType = DateTime.UtcNow;

                    if (string.IsNullOrEmpty(addInRibbonTypeName))
                    {
                        ribbonType = null;
                    }
                    else
                    {
                        if (addInAssembly == null)
                        {
                            throw new OfficeStarterException(MessageCodes.itgenosr104, "The add-in assembly is missing.");
                        }

                        // Case-sensitive lookup that throws if the type does not exist.
                        hostElementType = addInAssembly.GetType(addInRibbonTypeName, true);

                        double durationMsAssemblyGetType = (DateTime.UtcNow - momentBeforeGetType).TotalMilliseconds;

                        ribbonType = hostElementType;
                    }
                }

                object addInObject;
                
                if (hostElementType == null)
                {
                    addInObject = null;
                }
                else
                {
                    DateTime momentBeforeInvokeCreateInstance = DateTime.UtcNow;

                    // The ribbon type needs a public parameterless constructor.
                    addInObject = Activator.CreateInstance(hostElementType);

                    double durationInvokeCreateInstance = (DateTime.UtcNow - momentBeforeInvokeCreateInstance).TotalMilliseconds;
                }

                if (addInObject == null)
                {
                    throw new OfficeStarterException(MessageCodes.itgenosr105, "Missing ribbon instance after instantiation of type '" + addInRibbonTypeName + "'.");
                }

                // An object not implementing IRibbonExtension yields an empty array, not an error.
                IRibbonExtension hostElement = addInObject as IRibbonExtension;

                if (hostElement != null)
                {
                    ribbons = new[] { hostElement };
                }
                else
                {
                    ribbons = new IRibbonExtension[0];
                }

                return ribbons;
            }
            finally
            {
                // Exception tracking ends after ribbon creation, whether it succeeded or threw.
                UninitializeExceptionHandler();
            }
        }

        /// <summary>
        /// Preloads the ribbon type from the add-in assembly.
        /// </summary>
        public void PreloadRibbonType()
        {
            // These throws lie outside the try, so inside Parallel.Invoke they surface through the
            // message in InitializeAddIn.
            if (starterConfig == null)
            {
                throw new OfficeStarterException(MessageCodes.itgenosr091, "Starter configuration is missing.");
            }

            if (addInAssembly == null)
            {
                throw new OfficeStarterException(MessageCodes.itgenosr090, "Add-in assembly is missing.");
            }

            try
            {
                string addInRibbonTypeName = starterConfig.AddInRibbonTypeName;

                // LoadConfig rejects an empty ribbon type name, so after a normal startup this
                // branch always runs.
                if (!string.IsNullOrEmpty(addInRibbonTypeName))
                {
                    DateTime momentBeforeGetType = DateTime.UtcNow;

                    if (addInAssembly == null)
                    {
                        throw new OfficeStarterException(MessageCodes.itgenosr089, "The add-in assembly is missing.");
                    }

                    ribbonType = addInAssembly.GetType(addInRibbonTypeName, true);

                    double durationMsAssemblyGetType = (DateTime.UtcNow - momentBeforeGetType).TotalMilliseconds;
                }
            }
            catch (Exception exception)
            {
                // On failure ribbonType stays null, and CreateRibbonObjects tries the lookup
                // again.
                MessageBox.Show(string.Format("Could not load ribbons of {0}. Reason: {1} Please contact Draritix Support.", starterConfig.ProductName, exception), starterConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion Ribbons

        #region Assembly loading

        /// <summary>
        /// Gets or sets the search path elements joined for display.
        /// </summary>
        private string SearchPath { get; set; }

        /// <summary>
        /// Gets the search path elements for assembly searches, so the existence of the folders is checked only once.
        /// </summary>
        private string[] SearchPathElements
        {
            get
            {
                if (searchPathElements == null)
                {
                    lock (searchPathElementsLocker)
                    {
                        if (searchPathElements == null)
                        {
                            if (starterConfig == null)
                            {
                                throw new OfficeStarterException(MessageCodes.itgenosr106, "Starter configuration is missing for search path elements.");
                            }

                            // Search order is starter, addin, root; the first folder holding the
                            // DLL wins. Only folders present at first access are kept for the
                            // process lifetime. Distinct drops a root given twice.
                            var searchPathElementsList = new List<string>(2);

                            if (Directory.Exists(starterConfig.StarterDirectory))
                            {
                                searchPathElementsList.Add(starterConfig.StarterDirectory);
                            }

                            if (Directory.Exists(starterConfig.AddInDirectoryResolved))
                            {
                                searchPathElementsList.Add(starterConfig.AddInDirectoryResolved);
                            }

                            if (Directory.Exists(starterConfig.RootDirectory))
                            {
                                searchPathElementsList.Add(starterConfig.RootDirectory);
                            }

                            searchPathElements = searchPathElementsList.Distinct().ToArray();

                            SearchPath = string.Join(", ", searchPathElements);
                        }
                    }
                }

                return searchPathElements;
            }
        }

        /// <summary>
        /// Path elements used for searching for assemblies.
        /// </summary>
        private string[] searchPathElements;

        /// <summary>
        /// Loads the assembly from specified path.
        /// </summary>
        /// <param name="sender">Sender of the action.</param>
        /// <param name="args">Event arguments describing the failed resolution.</param>
        /// <returns>Assembly or null if not available.</returns>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // ReSharper disable once HeuristicUnreachableCode
            if (args == null)
            {
                throw new OfficeStarterException(MessageCodes.itgenosr107, "Missing arguments for assembly loading.");
            }

            string nameRequestedForAssembly = args.Name;
            string assemblyNameCallingForAssemblyLoad = args.RequestingAssembly?.FullName;
                        
            if (string.IsNullOrEmpty(nameRequestedForAssembly))
            {
                throw new OfficeStarterException(MessageCodes.itgenosr108, "Missing assembly name to load.");
            }

            int indexComma = nameRequestedForAssembly.IndexOf(',');

            if (indexComma == -1)
            {
                return null;
            }

            string assemblyFullName = nameRequestedForAssembly.Substring(0, indexComma);

            return LoadAssemblyFromPath(assemblyFullName, assemblyNameCallingForAssemblyLoad);
        }

        /// <summary>
        /// Loads the assembly from specified path.
        /// </summary>
        /// <param name="assemblyFullName">Simple name of the assembly to load.</param>
        /// <param name="requestingAssembly">Assembly requesting the loading.</param>
        /// <returns>Assembly or null if not available.</returns>
        private Assembly LoadAssemblyFromPath(string assemblyFullName, string requestingAssembly)
        {
            if (string.IsNullOrEmpty(assemblyFullName))
            {
                throw new OfficeStarterException(MessageCodes.itgenosr109, "Missing assembly name to load from search path.");
            }

            foreach (string searchDirectoryElement in SearchPathElements)
            {
                // Only the simple name is used to find the file. Version, culture and key token
                // are ignored.
                string assemblyPathToCheckPresence = Path.Combine(searchDirectoryElement, assemblyFullName + ".dll");

                if (File.Exists(assemblyPathToCheckPresence))
                {
                    Assembly loadedAssembly;
                    
                    try
                    {
                        // LoadFile loads exactly this path without probing. A load failure stops
                        // the search instead of trying the next folder.
                        loadedAssembly = Assembly.LoadFile(assemblyPathToCheckPresence);
                    }
                    catch (Exception exception)
                    {
                        throw new OfficeStarterException(MessageCodes.itgenosr110, "Can not load assembly file '" + assemblyPathToCheckPresence + "'.", exception);
                    }
                    
                    return loadedAssembly;
                }
            }

            // Null lets the runtime raise its usual load failure.
            return null;
        }

        #endregion Assembly loading
    }
}

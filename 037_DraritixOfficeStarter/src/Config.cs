#pragma warning disable CA1068 // CancellationToken parameters must come last

namespace Draritix.Office.Starter
{
    using System;
    using System.IO;

    /// <summary>
    /// Configuration of the add-in starter.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Sub-folder of the root directory for the starter.
        /// </summary>
        private const string FOLDER_STARTER = @"starter";

        /// <summary>
        /// Sub-folder of the root directory for the add-in.
        /// </summary>
        private const string FOLDER_ADDIN = @"addin";

        /// <summary>
        /// Root directory of the add-in. Auto detected if not specified.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public string AddInDirectory { get; set; }

        /// <summary>
        /// The name of the add-in assembly to load.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public string AddInAssemblyName { get; set; }

        /// <summary>
        /// The name of the type having the defined behaviour.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public string AddInTypeName { get; set; }

        /// <summary>
        /// The name of the ribbon type having the defined behaviour.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public string AddInRibbonTypeName { get; set; }

        /// <summary>
        /// The product name to be used for messages.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets the directory containing the add-in assemblies.
        /// </summary>
        [System.Web.Script.Serialization.ScriptIgnore]
        // ReSharper disable once InconsistentNaming
        public string AddInDirectoryResolved
        {
            get
            {
                // E.g. root "C:\App" gives "C:\App\addin".
                return Path.Combine(RootDirectory, FOLDER_ADDIN);
            }
        }

        /// <summary>
        /// Gets where the starter is located.
        /// </summary>
        [System.Web.Script.Serialization.ScriptIgnore]
        // ReSharper disable once InconsistentNaming
        public string StarterDirectory
        {
            get
            {
                return Path.Combine(RootDirectory, FOLDER_STARTER);
            }
        }

        /// <summary>
        /// Path of root directory. Auto detected if not specified.
        /// </summary>
        private string rootDirectory;
        
        /// <summary>
        /// Locking object for the root directory.
        /// </summary>
        private readonly object rootDirectoryLocker = new object();

        /// <summary>
        /// Chars used for separating path elements.
        /// </summary>
        private static char[] PATH_SEPARATORS = new [] { '/', '\\' };
        
        /// <summary>
        /// Gets the root directory containing the starter and add-in folders.
        /// </summary>
        [System.Web.Script.Serialization.ScriptIgnore]
        public string RootDirectory
        {
            get
            {
                if (string.IsNullOrEmpty(rootDirectory))
                {
                    lock(rootDirectoryLocker)
                    {
                        if (string.IsNullOrEmpty(rootDirectory))
                        {
                            string configurationFileDirectory;

                            // A configured AddInDirectory is used as given, without trimming or
                            // stripping.
                            if (!string.IsNullOrEmpty(AddInDirectory))
                            {
                                configurationFileDirectory = AddInDirectory;
                            }
                            else
                            {

                                // E.g. base "C:\App\starter\" is trimmed to "C:\App\starter",
                                // stripped to "C:\App\", then trimmed to "C:\App".
                                configurationFileDirectory = AppDomain.CurrentDomain.BaseDirectory;

                                // Remove .NET path separator.
                                configurationFileDirectory = configurationFileDirectory.TrimEnd(PATH_SEPARATORS);

                                if (configurationFileDirectory.EndsWith(FOLDER_STARTER, StringComparison.OrdinalIgnoreCase))
                                { 
                                    // Strip starter folder.
                                    configurationFileDirectory = configurationFileDirectory.Substring(0, configurationFileDirectory.Length - FOLDER_STARTER.Length);
                                }

                                configurationFileDirectory = configurationFileDirectory.TrimEnd(PATH_SEPARATORS);
                            }

                            // E.g. base "\starter\" leaves an empty string and throws here.
                            if (string.IsNullOrEmpty(configurationFileDirectory))
                            {
                                throw new OfficeStarterException(MessageCodes.itgenosr111, "Can not determine root directory for Office starter configuration.");
                            }

                            rootDirectory = configurationFileDirectory;
                        }
                    }
                }

                return rootDirectory;
            }
        }
    }
}

/*
 * Builds the WixSharp ManagedProject for one platform's MSI and supplies the static handlers that
 * run inside the installer. GetWixManagedProject either wraps the given entities, together with
 * the default root entities, in one INSTALLDIR folder or takes them as they are. It then rewrites
 * their source and target paths and appends pre-product actions, the product's own MSI actions, an
 * elevated custom action, post-product actions, properties and launch conditions. Along the way it
 * changes process-wide WixSharp settings (the default property list for managed actions, ID
 * generation, the GUID generator and its seed), and these stay set after it returns. The
 * installer-time handlers each build a SessionState from the event arguments, call
 * Error.Initialize and log; MsiUIInitialized also sets up log files and swaps UI texts for
 * translations.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using WixSharp;
using WixSharp.CommonTasks;
using WixSharp.Bootstrapper;
using Draritix.Deploy.CA;
using Draritix.Deploy.Specification;
using Draritix.Deploy.Runtime;

namespace Draritix.Deploy
{
    /// <summary>
    /// Source information.
    /// </summary>
    public abstract partial class ProjectBase
    {
        /// <summary>
        /// Gets the WiX managed project.
        /// </summary>
        /// <param name="sessionState">Session state context.</param>
        /// <param name="assemblySourceFolder">The assembly source folder to be used in combination with the runtime name to build the full source folder.</param>
        /// <param name="assemblyTargetFolder">The assembly target folder to be used in combination with the runtime name to build the full target folder.</param>
        /// <param name="items">Entities to be added to the WIX definition.</param>
        /// <param name="platformSubFolder">The platform specific subfolder relative to both the source and target folder.</param>
        private WixSharp.ManagedProject GetWixManagedProject([CanBeNull] SessionState sessionState, string assemblySourceFolder, string assemblyTargetFolder, IEnumerable<WixEntity> items, [CanBeNull]string platformSubFolder)
        {
            // Count() enumerates items once just for the message; a null sequence is logged as 0
            // items rather than failing.
            LogUtility.LogLine(sessionState, $"Complete the structure for a MSI installer on '{platformSubFolder}', starting with {items?.Count() ?? 0:N0} already defined items.", "itgenmsi492");

            LogUtility.LogLine(sessionState, $"For '{platformSubFolder}' the source folder is '{assemblySourceFolder}' and the target folder is '{assemblyTargetFolder}'.", "itgenmsj189");

            IEnumerable<WixEntity> wixEntities;

            // Defaults are merged in three cases: no items, an empty sequence, or
            // Product.AddDefaultItems set. So five supplied items with AddDefaultItems false skip
            // the merge and are used directly, while the same five with AddDefaultItems true are
            // combined with the default root entities.
            if (items == null || 
                !items.Any() ||
                Product.AddDefaultItems)
            {
                LogUtility.LogLine(sessionState, $"Get default root items for platform '{platformSubFolder}'.", "itgenmsj313");

                // The default root entities are asked for per platform, so each platform subfolder
                // can get its own set.
                IEnumerable<WixEntity> availableItems
                    = GetDefaultRootEntities(
                        sessionState,
                        platformSubFolder);

                LogUtility.LogLine(sessionState, $"Merge at least {items?.Count() ?? 0:N0} default items in on '{platformSubFolder}' for installation in the root folder '{Product.MsiRootInstallationFolder}'.", "itgenmsi493");

                // CombineWixEntities merges the defaults with the supplied items under
                // Product.MsiRootInstallationFolder; a null items value reaches it unchanged when
                // that is why this branch was taken.
                IEnumerable<WixEntity> productEntities
                    = WixSharpUtility.CombineWixEntities(
                        sessionState,
                        Product.MsiRootInstallationFolder,
                        availableItems,
                        items);

                // The ID text matches the INSTALLDIR property listed in DefaultUsesProperties
                // below, so managed actions can read the installation folder under the same name.
                Id installFolderId =
                    SystemUtility.GetValidWixId(sessionState, "INSTALLDIR", "itgenmsj796");

                // All merged entities become children of this one folder, whose name comes from
                // Product.MsiRootInstallationFolder.
                Dir myInstallationFolder
                    = WixSharpUtility.NewDir(
                        sessionState,
                        "itgenmsj589",
                        installFolderId,
                        Product.MsiRootInstallationFolder,
                        productEntities.ToArray());

                // Use child folder as top folder doesn't allow multiple sub folders.
                List<WixEntity> rootItems
                    = new List<WixEntity>(1)
                      { myInstallationFolder };

                // After the merge the list always holds exactly one entry, the installation
                // folder, however many entities went into it.
                LogUtility.LogLine(sessionState, $"Merge resulted in {rootItems.Count:N0} items such as directories on '{platformSubFolder}'.", "itgenmsi494");

                wixEntities = rootItems;
            }
            else
            {
                // Here items is known to be non-null and non-empty, because the null and empty
                // cases were routed to the merge branch above.
                LogUtility.LogLine(sessionState, $"No default items to merge in on '{platformSubFolder}'.", "itgenmsj177");

                wixEntities = items ?? new List<WixEntity>(0);
            }

            // DefaultUsesProperties is a static WixSharp setting, so this list applies
            // process-wide to managed actions that do not set UsesProperties themselves. It holds
            // the installer property names those actions may read; a name missing here is not
            // available to such an action at run time.
            WixSharp.ManagedAction.DefaultUsesProperties = string.Join(
                ",",
                "ADDLOCAL",
                "COMPANYNAME",
                "PRODUCTNAMEWITHOUTMARKS",
                "BUILD",
                "VERSION3ELEMENTS",
                "INSTALLDIR",
                "INSTALL_USERNONELEVATED",
                "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_EMAIL",
                "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_FIRST_NAME",
                "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_LAST_NAME",
                "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_SOURCE",
                "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_EMAIL",
                "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_SOURCE",
                "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_EMAIL",
                "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_SOURCE",
                "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_EMAIL",
                "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_SOURCE",
                "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_EMAIL",
                "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_SOURCE",
                "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_EMAIL",
                "INSTALL_USER_EMAIL_ADDRESS",
                "INSTALL_USER_FIRST_NAME",
                "INSTALL_USER_LAST_NAME",
                "INSTALL_USER_PHONE_NUMBER",
                "INSTALL_USER_LANGUAGE_CODE",
                // Other copied rules.
                "INSTALL_DRARETRO",
                "INSTALL_IUID",
                "NEWPRODUCTFOUND",
                "REINSTALL",
                "REINSTALLMODE",
                "REMOVE",
                "UPGRADEFOUND",
                "UPGRADINGPRODUCTCODE",
                "Installed",
                "ProductCode",
                "ProductName",
                "ProductVersion",
                "UILevel",
                "UpgradeCode");

            // Change the source/target paths in the whole tree.
            // This determines the source folder, and initializes the ID generator.

            // The installation path should reflect the way install and upgrade work with GUIDs:
            // - assemblySourceFolder: path where the file physically is available on the source server
            // - assemblyTargetFolder (sub-path on platform): path where the file will be installed on the target server, where this corresponds to the relative path.
            //                                                The *sub*-path is relative to what the MSI platform code would want, so this could be {applicationdata}\Invantive\Tools...
            //
            // That does mean that the source and target relative folders should be the same!
            //
            ChangePathWixItems(sessionState, wixEntities, assemblySourceFolder, assemblyTargetFolder);

            // Holds just the custom action built next; it is concatenated into the entity list
            // after Product.WixMsiActions.
            var actions =
                new List<WixSharp.Action>(1);

            // The elevated action runs before InstallFinalize under Condition.Always. With
            // Return.check, a failure in MaintainDraretroBIFCA fails the installation instead of
            // being ignored. The CA code comes from the assembly returned by GetWixAssemblyCAFile.
            WixSharp.Action caAction =
                new ElevatedManagedAction(
                    SystemUtility.GetValidWixId(sessionState, nameof(CustomActions.MaintainDraretroBIFCA), "itgenmsj797"),
                    CustomActions.MaintainDraretroBIFCA,
                    GetWixAssemblyCAFile(sessionState),
                    Return.check,
                    When.Before,
                    Step.InstallFinalize,
                    Condition.Always)
                {
                    // This list replaces the default one for this action only. It omits entries
                    // such as ADDLOCAL, INSTALLDIR and the upgrade properties, so the action
                    // cannot read those; a property it needs must be added here as well as to the
                    // default list.
                    UsesProperties =
                        string.Join(
                            ",",
                            "BUILD",
                            "VERSION3ELEMENTS",
                            "COMPANYNAME",
                            "PRODUCTNAMEWITHOUTMARKS",
                            "INSTALL_USERNONELEVATED",
                            "INSTALL_USER_EMAIL_ADDRESS",
                            "INSTALL_USER_FIRST_NAME",
                            "INSTALL_USER_LAST_NAME",
                            "INSTALL_USER_PHONE_NUMBER",
                            "INSTALL_USER_LANGUAGE_CODE",
                            "INSTALL_DRARETRO",
                            "INSTALL_IUID",
                            "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_EMAIL",
                            "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_FIRST_NAME",
                            "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_LAST_NAME",
                            "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_SOURCE",
                            "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_EMAIL",
                            "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_SOURCE",
                            "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_EMAIL",
                            "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_SOURCE",
                            "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_EMAIL",
                            "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_SOURCE",
                            "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_EMAIL",
                            "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_SOURCE",
                            "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_EMAIL")
                };

            // Once added, the list is fixed; it is only read by the Concat below.
            actions.Add(caAction);

            // Launch conditions, properties and the pre- and post-product actions all come from
            // virtual methods, so a subclass changes the package by overriding them rather than
            // this method.
            List<LaunchCondition> conditions
                = GetLaunchConditions(sessionState);

            List<WixSharp.Property> properties
                = GetProperties(sessionState);

            IEnumerable<WixSharp.Action> preProductActions
                = GetPreProductActions(sessionState);

            IEnumerable<WixSharp.Action> postProductActions
                = GetPostProductActions(sessionState);

            WixSharp.ManagedProject wixManagedProject;

            var guidGenerator
                = WixSharp.Compiler.GuidGenerator;

            // The method group is cast to a Func delegate so that delegate equality, which
            // compares target and method, can tell a built-in generator from any other.
            if (guidGenerator == (Func<object, Guid>)GuidGenerators.Default)
            {
                LogUtility.LogLine(
                    sessionState,
                    $"Original GUID generator is default on '{platformSubFolder}'.",
                    "itgenmsi495");
            }
            else if (guidGenerator == (Func<object, Guid>)GuidGenerators.Sequential)
            {
                LogUtility.LogLine(
                    sessionState,
                    $"Original GUID generator is sequential on '{platformSubFolder}'.",
                    "itgenmsi496");
            }
            else
            {
                LogUtility.LogLine(
                    sessionState,
                    $"Original GUID generator is other on '{platformSubFolder}'.",
                    "itgenmsi497");
            }

            // A global WixSharp switch, set here each time a project is built.
            WixSharp.AutoElements.EnableUACRevealer = true;

            // The order here is the order of entities handed to the project: folders first, then
            // pre-product actions, product MSI actions, the custom action, post-product actions,
            // properties and finally launch conditions.
            WixEntity[] allEntities =
                wixEntities.Concat(preProductActions)
                           .Concat(Product.WixMsiActions)
                           .Concat(actions)
                           .Concat(postProductActions)
                           .Concat(properties)
                           .Concat(conditions)
                           .ToArray();

            // The count includes every folder, action, property and condition concatenated above.
            LogUtility.LogLine(sessionState, $"Create project with {allEntities.Length:N0} entities on '{platformSubFolder}'.", "itgenmsi498");
            wixManagedProject =
                new WixSharp.ManagedProject(
                    Product.GetMsiProductName(sessionState),
                    allEntities);

            // The product code includes the version, and the base GUID below is seeded from it, so
            // each version yields a different set of derived GUIDs.
            wixManagedProject.GUID = Product.GetUniqueProductCodeWithVersionMerged(sessionState);
            wixManagedProject.Version = Product.GetMsiVersionWithoutBuild(sessionState);

            // These AutoGeneration settings are static and affect every later compilation in the
            // process, not only this project.
            Compiler.AutoGeneration.LegacyDefaultIdAlgorithm = false;

            // Make a new DIR object with random ID. Note that the implicitly added Dir attributes 'Id' and 'Name', whouch both are usually required,
            // are not auto-generated coherently. So for lef DIR elements the Name will be set implicitly equal to Id, while the custom method WixSharpUtility.NewDir sets it equal to DIR source folder.
            WixSharp.AutoElements.LegacyDirIdAlgorithm = true;

            // The hashed target path algorithm is set both globally and on the project so that IDs
            // come out the same whichever setting WixSharp consults.
            Compiler.AutoGeneration.CustomIdAlgorithm = wixManagedProject.HashedTargetPathIdAlgorithm;
            wixManagedProject.CustomIdAlgorithm = wixManagedProject.HashedTargetPathIdAlgorithm;

            // Marks WXS generation as thread safe in the global WixSharp settings.
            Compiler.AutoGeneration.IsWxsGenerationThreadSafe = true;

            Compiler.GuidGenerator = DraritixGuidGenerator;

            LogUtility.LogLine(
                sessionState,
                $"New GUID generator is 'DraritixGuidGenerator' on '{platformSubFolder}'.",
                "itgenmsi499");

            // Set to product code to garantuee new component GUID's for new products.
            if (wixManagedProject.GUID == null)
            {
                // Without a product GUID there is no seed for the GUID generator, so the build
                // stops with a DeployException.
                throw new DeployException(
                    sessionState,
                    "itgenmsj146",
                    $"No GUID found for Wix managed project on '{platformSubFolder}'.");
            }

            // The cast is safe only because the null case threw above; the seed must be set before
            // WixSharp starts generating GUIDs during compilation.
            SetBaseGuidForWixGuidGeneration(sessionState, (Guid) wixManagedProject.GUID);

            // Logs the seed read back through GetBaseGuidForWixGuidGeneration.
            LogUtility.LogLine(
                sessionState,
                $"New GUID generator start value is '{GetBaseGuidForWixGuidGeneration()}' on '{platformSubFolder}'.",
                "itgenmsi520");

            // Give this a predictable unique File_ ID for all file entries.
            Compiler.AutoGeneration.HashedTargetPathIdAlgorithm_FileIdMask = "File_{file_name}_{dir_hash}";

            // These three locals are fixed values, so with the current settings none of the
            // switches below is appended.
            int traceLevel = 0; // Minimal maximal debugging information.
            bool pedantic = false;
            bool tracePerformance = false;

            // Builds the candle command-line switches; each one is appended with a leading space.
            StringBuilder builder =
                new StringBuilder(64);

            // Worked out with traceLevel 0, tracePerformance false and pedantic false, no branch
            // appends anything and CandleOptions becomes an empty string.
            if (traceLevel != 0)
            {
                builder.Append(" -v");
            }

            if (tracePerformance)
            {
                builder.Append(" -p");
            }

            if (traceLevel != 0)
            {
                builder.Append(" -pedantic");
            }

            if (pedantic)
            {
                // Pedantic must add -trace which results
                // in more detailed error output
                // and a complete log about invoking the compiler.
                builder.Append(" -trace");
            }

            // CandleOptions is what WixSharp passes on to candle when it compiles the project.
            wixManagedProject.CandleOptions = builder.ToString();

            // The build stops when the product's release state requires the product setting
            // checked here and that setting is off; the MSI is never produced in that case.
            if (ProductState.StateRequiresObfuscation(Product.ProductVersion.State) &&
                !Product.Obfuscate)
            {
                // Thrown before the output name and the other project settings are filled in.
                throw new DeployException(
                    sessionState,
                    "itgenmsi976",
                    $"Obfuscation is required for non-internal releases on '{platformSubFolder}'. Please check your product specification AND MSI program code.");
            }

            // The name is per platform and carries no extension.
            var msiOutFileName =
                Product.GetMsiOutFileNameWithoutExtension(
                    sessionState,
                    platformSubFolder);

            // The name is logged before it is assigned so the log shows it even if later settings
            // fail.
            LogUtility.LogLine(sessionState, $"MSI output file is '{msiOutFileName}'.", "itgenmsi521");
            wixManagedProject.OutFileName = msiOutFileName;

            wixManagedProject.Description = Product.GetMsiDescription(sessionState);

            // The NetFx and Util extensions are added to the compilation.
            wixManagedProject.WixExtensions.Add(WixExtension.NetFx.Assembly);
            wixManagedProject.WixExtensions.Add(WixExtension.Util.Assembly);

            // Read from the current deployment configuration; when true, WixSharp keeps its
            // intermediate files after the build.
            wixManagedProject.PreserveTempFiles = DeploymentConfiguration.Current.WixPreserveTemporaryFiles; // true = keep temp files

            // The vertical banner is used as the background image and the horizontal banner as the
            // banner image.
            wixManagedProject.BackgroundImage = Product.GetWixVerticalBannerImageFileNamePath(sessionState);
            wixManagedProject.BannerImage = Product.GetWixHorizontalBannerImageFileNamePath(sessionState);

            wixManagedProject.LicenceFile = Product.GetWixLicenceFileNamePath(sessionState);

            // Uses WixSharp's default major upgrade strategy.
            wixManagedProject.MajorUpgradeStrategy = MajorUpgradeStrategy.Default;

            // UI and install scope come from the product specification unchanged.
            wixManagedProject.ManagedUI = Product.WixManagedUI;

            wixManagedProject.InstallScope = Product.WixInstallationScope;

            // The signature settings are looked up for this product from the session.
            wixManagedProject.DigitalSignature = DigitalSignatures.Get(sessionState, Product);

            // When WixSharp signs all files, the SkipSignedFiles option is set from configuration;
            // when it does not, SignAllFiles is false and SkipSignedFiles is left as it was.
            bool generateSigningByWix
                = DeploymentConfiguration.Current.WixSignAllFiles;

            if (generateSigningByWix)
            {
                // Lists the file formats WixSharp's signing options support.
                LogUtility.LogLine(sessionState, $"Wix signs all files with the following formats: {string.Join(", ", Compiler.SignAllFilesOptions.SupportedFileFormats)}.", "itgenmsk033");
                // SkipSignedFiles is a static option on Compiler, so it stays set for later builds
                // in the process.
                Compiler.SignAllFilesOptions.SkipSignedFiles = DeploymentConfiguration.Current.WixSkipSignedFiles; // Might be a problem when uninstalling products.
            }
            else
            {
                LogUtility.LogLine(sessionState, "Add NuGet custom package files for type ProjectBase.", "itgenmsk034");
            }

            wixManagedProject.SignAllFiles
                = generateSigningByWix;

            // The MSI is written to the assembly target folder, the same folder whose paths were
            // rewritten above.
            wixManagedProject.OutDir = assemblyTargetFolder;

            // Product info supplies most of the entries shown in the list of installed programs;
            // only the icon comes from Product.
            ProductInfo productInfo
                = Utility.GetProductInfo(sessionState);

            // The metadata products are displayed in the installed app list.
            wixManagedProject.ControlPanelInfo.Contact = productInfo.Contact;
            // The help, contact and about values are copied as they are from ProductInfo.
            wixManagedProject.ControlPanelInfo.HelpLink = productInfo.HelpLink;
            wixManagedProject.ControlPanelInfo.HelpTelephone = productInfo.HelpTelephone;
            wixManagedProject.ControlPanelInfo.UrlInfoAbout = productInfo.UrlInfoAbout;
            wixManagedProject.ControlPanelInfo.Manufacturer = productInfo.Manufacturer;
            // SystemComponent is copied from ProductInfo as well.
            wixManagedProject.ControlPanelInfo.SystemComponent = productInfo.SystemComponent;
            wixManagedProject.ControlPanelInfo.Comments = productInfo.Comments;
            wixManagedProject.ControlPanelInfo.InstallLocation = productInfo.InstallLocation;
            // The icon is the only control panel value that comes from Product rather than from
            // ProductInfo.
            wixManagedProject.ControlPanelInfo.ProductIcon = Product.IconFile;

            // These handlers run inside the installer at run time, not during this build. They are
            // static, so they need no ProjectBase instance when the MSI executes.
            wixManagedProject.UILoaded += MsiUILoaded;
            wixManagedProject.UIInitialized += MsiUIInitialized;
            wixManagedProject.BeforeInstall += MsiBeforeInstall;
            wixManagedProject.AfterInstall += MsiAfterInstall;

            // The project is returned unbuilt; the caller compiles it while the global settings
            // changed above are still in force.
            return wixManagedProject;
        }

        /// <summary>
        /// Called upon MSI load.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
        public void MsiLoad(SetupEventArgs e)
        {
            // Each handler builds its own SessionState from the event arguments; none of them
            // shares state with the build-time method above.
            var sessionState =
                new SessionState(e);

            // The finally block writes buffered log entries even when logging or Error.Initialize
            // throws.
            try
            {
                LogUtility.LogLine(sessionState, "MSI load.", "itgenmsj668");

                // Error.Initialize runs before the count of first-chance exceptions is read, so
                // the logged count reflects its state afterwards.
                Error.Initialize(sessionState);

                LogUtility.LogLine(sessionState, $"{Error.NumberFirstChanceExceptionsRegistered} first-chance exceptions registered, last one: {Error.FirstChanceExceptionBeforeHandling}", "itgenmsj669");
            }
            finally
            {
                LogUtility.WriteUnwrittenLogEntries(sessionState);
            }
        }

        /// <summary>
        /// Called upon an unhandled exception.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
        public void MsiUnhandledException(ExceptionEventArgs e)
        {
            // A SessionState is made from the exception event arguments so the exception can be
            // logged for this session.
            var sessionState =
                new SessionState(e);

            try
            {
                // The whole exception, formatted by ToString, goes into one log line.
                LogUtility.LogLine(sessionState, $"Exception: {e.Exception}", "itgenmsj431");
            }
            finally
            {
                // Buffered log entries are written even if logging the exception throws.
                LogUtility.WriteUnwrittenLogEntries(sessionState);
            }
        }

        /// <summary>
        /// Called upon after installation.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
        public static void MsiAfterInstall(SetupEventArgs e)
        {
            // Follows the same steps as MsiLoad: make a session state, log, initialize error
            // handling and log the first-chance exception count.
            var sessionState =
                new SessionState(e);

            try
            {
                LogUtility.LogLine(sessionState, "MSI after install.", "itgenmsi525");

                // Initializes error handling again for the after-install stage.
                Error.Initialize(sessionState);

                LogUtility.LogLine(sessionState, $"{Error.NumberFirstChanceExceptionsRegistered} first-chance exceptions registered, last one: {Error.FirstChanceExceptionBeforeHandling}", "itgenmsj171");
            }
            finally
            {
                // Written in finally so the after-install lines reach the log even on failure.
                LogUtility.WriteUnwrittenLogEntries(sessionState);
            }
        }

        /// <summary>
        /// Called upon before installation.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
        public static void MsiBeforeInstall(SetupEventArgs e)
        {
            // Makes a session state, logs, initializes error handling and logs the first-chance
            // exception count, all without try/finally.
            var sessionState =
                new SessionState(e);

            LogUtility.LogLine(sessionState, "MSI before install.", "itgenmsi526");

            // Initializes error handling for the before-install stage.
            Error.Initialize(sessionState);

            LogUtility.LogLine(sessionState, $"{Error.NumberFirstChanceExceptionsRegistered} first-chance exceptions registered, last one: {Error.FirstChanceExceptionBeforeHandling}", "itgenmsj170");
        }

        /// <summary>
        /// Called upon loading the UI.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
        public static void MsiUILoaded(SetupEventArgs e)
        {
            // Runs when WixSharp loads the managed UI.
            var sessionState =
                new SessionState(e);

            LogUtility.LogLine(sessionState, "MSI before install.", "itgenmsi809");

            // Error handling is initialized before the count is logged, as in the other handlers.
            Error.Initialize(sessionState);

            LogUtility.LogLine(sessionState, $"{Error.NumberFirstChanceExceptionsRegistered} first-chance exceptions registered, last one: {Error.FirstChanceExceptionBeforeHandling}", "itgenmsj169");

            // Attaches the dialog change logger to this UI instance.
            e.ManagedUI.OnCurrentDialogChanged += ManagedUIShellOnCurrentDialogChanged;
        }

        /// <summary>
        /// Logs each change of the current dialog; with no session available, it passes null as the
        /// session state.
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
        private static void ManagedUIShellOnCurrentDialogChanged(IManagedDialog dialog)
        {
            LogUtility.LogLine(null, "MSI UI shell current dialog changed.", "itgenmsi527");
        }

        /// <summary>
        /// Called upon initializing the UI.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
        public static void MsiUIInitialized(SetupEventArgs e)
        {
            // The session state comes first because StaticValues, Error.Initialize and the
            // translations below all take it.
            var sessionState =
                new SessionState(e);

            var staticValues =
                StaticValues.GetCurrent(sessionState);

            Error.Initialize(sessionState);

            // The MSI runtime supplies the product name used in the log names and the UIText table
            // translated below.
            var msiRuntime =
                e.ManagedUI.Shell.MsiRuntime();

            string productName
                = msiRuntime.ProductName;

            LogUtility.LogLine(sessionState, "MSI UI initialized to install '" + productName + "'.", "itgenmsi528");

            // The message differs by count: zero gives a fixed text, any other count adds the last
            // exception.
            if (Error.NumberFirstChanceExceptionsRegistered == 0)
            {
                LogUtility.LogLine(sessionState, "No first-chance exceptions registered.", "itgenmsj425");
            }
            else
            {
                LogUtility.LogLine(sessionState, $"{Error.NumberFirstChanceExceptionsRegistered} first-chance exceptions registered, last one: {Error.FirstChanceExceptionBeforeHandling}", "itgenmsj168");
            }

            // A 14-digit UTC timestamp, the current process ID and the product name make up each
            // log file name, e.g. a product "P" in process 1234 gives "<timestamp>-1234-P.log" and
            // "<timestamp>-1234-P-msi.log".
            var dateString
                = DateTime.UtcNow.ToString("yyyyMMddHHmmss");

            var draritixInstallFolder
                = StaticValues.GetDraritixConfigurationInstallFolder(sessionState);

            var cummulativeLogName
                = dateString + "-" + TraceContext.CurrentProcessId + "-" + productName + ".log";

            // The MSI log goes to the same configuration install folder as the cumulative log;
            // only the "-msi" suffix tells the two files apart.
            var msiLogFolderPath
                = StaticValues.GetDraritixConfigurationInstallFolder(sessionState);

            var msiLogName
                = dateString + "-" + TraceContext.CurrentProcessId + "-" + productName + "-msi.log";

            // Logging is configured only at this point, so the log lines written earlier in this
            // handler come before this configuration.
            LogUtility.ConfigureLogging(
                sessionState,
                draritixInstallFolder,
                cummulativeLogName,
                msiLogFolderPath,
                msiLogName);

            // The two translated warning parts are joined with a blank line between them.
            var uacWarningText =
                Translations.GetTranslationOfKey(sessionState, staticValues, "fenladex_msi_uac_warning1")
               + Environment.NewLine
               + Environment.NewLine
               + Translations.GetTranslationOfKey(sessionState, staticValues, "fenladex_msi_uac_warning2");

            // Stored as the UAC_WARNING session property.
            e.Session["UAC_WARNING"] = uacWarningText;

            // Logs how many UI text entries will be looked up.
            LogUtility.LogLine(sessionState, $"Translate {msiRuntime.UIText.Count:N0} UI elements.", "itgenmsi812");

            foreach (var uiKeyValue in msiRuntime.UIText)
            {
                // Each UI text key is looked up under a lowercased, prefixed name; e.g. key
                // "Install" becomes "fenladex_msi_install".
                var uiKey
                    = uiKeyValue.Key;

                // For a null key this gives just "fenladex_msi_", and using it as a session property
                // name below would fail if that key had a translation.
                var uiTranslationKey
                    = "fenladex_msi_" + uiKey?.ToLower();

                string translation
                    = Translations.GetTranslationOfKey(
                        sessionState,
                        staticValues,
                        uiTranslationKey,
                        out var hasTranslation);

                // Only keys that have a translation are written to the session, under the original
                // key; keys without a translation keep their existing text.
                if (hasTranslation)
                {
                    e.Session[uiKey] = translation;
                }
            }
        }

        /// <summary>
        /// Provides the actions to be added after the setup product was run.
        /// </summary>
        /// <param name="sessionState">The session state.</param>
        protected virtual List<WixSharp.Action> GetPostProductActions([CanBeNull] SessionState sessionState)
        {
            // The default adds no post-product actions; an override's actions are placed after the
            // custom action and before the properties.
            return new List<WixSharp.Action>();
        }

        /// <summary>
        /// Provides the launch conditions to obey before continuing the installation.
        /// </summary>
        /// <param name="sessionState">The session state.</param>
        protected virtual List<LaunchCondition> GetLaunchConditions([CanBeNull] SessionState sessionState)
        {
            // Every condition below starts with "Installed OR", so all of them are skipped for an
            // already installed product.
            LogUtility.LogLine(sessionState, $"Configure launch conditions.", "itgenmsi529");

            // Ends up with three conditions, or four when the product does not run on a 32-bit OS.
            var result
                = new List<LaunchCondition>();

            // Checks the NETFRAMEWORK45 property against a fixed value; the message names .NET
            // Framework 4.8 as the requirement.
            result.Add(
                new LaunchCondition(
                    "Installed OR (NETFRAMEWORK45 AND NETFRAMEWORK45 >= \"#528040\")",
                    Product.ProductNameWithoutMarks + " requires Microsoft .NET Framework 4.8 or greater to be installed. Please install a supported Microsoft .NET Framework version, such as from https://support.microsoft.com/nl-nl/topic/microsoft-net-framework-4-8-offline-installatieprogramma-voor-windows-9d23f658-3b97-68ab-d013-aa3c3e7495e0."));

            // Missing means 1000 MB. Like the other checks this one has an Installed clause, so
            // it does not apply on repair and uninstall.
            int physicalMemoryMinimumMb =
                Product.MinimumPhysicalMemoryMb ?? 1000;

            // The threshold is put straight into the condition text; e.g. a minimum of 2048 gives
            // "Installed OR PhysicalMemory >= 2048" and a message stating 2,048 MB.
            result.Add(
                new LaunchCondition(
                    $"Installed OR PhysicalMemory >= {physicalMemoryMinimumMb}"
                  , $"{Product.ProductNameWithoutMarks} requires at least {physicalMemoryMinimumMb:N0} MB of physical memory. Please configure more physical memory for use by applications."));

            // Zero means no minimum was given and falls back to 601; any other value is used as
            // given, e.g. 603 gives "Installed OR VersionNT >= 603".
            int osVersion =
                Product.MinimumWindowsVersion == 0
                    ? 601
                    : Product.MinimumWindowsVersion;

            string windowsVersionLaunchMessage;
            // The two messages differ only in that 64-bit-only products also say the OS must be
            // 64-bit.
            if (!Product.RunsOn32BitOs)
            {
                windowsVersionLaunchMessage =
                    Product.ProductNameWithoutMarks +
                    " is only supported on Windows 10 22H2, Windows Server 2022, or higher current or terminal release. The operating system must also be 64-bit. Please upgrade to a supported Windows version.";
            }
            else
            {
                windowsVersionLaunchMessage =
                    Product.ProductNameWithoutMarks +
                    " is only supported on Windows 10 22H2, Windows Server 2022, or higher current or terminal release. Please upgrade to a supported Windows version.";
            }

            // The same Windows version condition is added whether or not the product runs on a
            // 32-bit OS.
            result.Add(
                new LaunchCondition(
                    $"Installed OR VersionNT >= {osVersion}"
                  , windowsVersionLaunchMessage));

            // Only products that do not run on a 32-bit OS get the extra VersionNT64 check, which
            // blocks installation on a 32-bit Windows.
            if (!Product.RunsOn32BitOs)
            {
                result.Add(
                    new LaunchCondition(
                        "Installed OR VersionNT64"
                      , Product.ProductNameWithoutMarks +
                        " is only supported on 64-bit versions of Windows 10 22H2, Windows Server 2022, or higher current or terminal release. Please upgrade to a supported Windows version with 64-bit."));
            }

            // Subclasses overriding this method replace the whole list, including the .NET, memory
            // and Windows checks.
            return result;
        }
    }
}

/*
 * Builds the MSI definition for a VSTO Office add-in by overriding the WindowsProjectBase hooks
 * for files, properties, actions and completion. The constructor sets the install folder, bin
 * subfolder and defaults on the shared Product specification. GetDefaultRootEntities appends the
 * add-in binaries, symbols, manifests, configs and startup.json to the base entities.
 * GetProperties and GetPreProductActions throw DeployException when any of four required Product
 * values is empty, then publish the VSTO_* values and add managed custom actions that check,
 * register and unregister the add-in. Complete copies a config file for the VSTO starter before
 * the base completion runs.
 */
using System.Collections.Generic;
using System.Linq;
using Draritix.Deploy.CA;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;
using WixSharp;

namespace Draritix.Deploy
{
    /// <summary>
    /// A deployment for a Microsoft Office project.
    /// Furthermore:
    /// - StartWindowStyle = StartWindowStyle.Minimized;
    /// - DefaultDeployment = DefaultDeployment.AllUsers;
    /// - ControlPanelInfo.InstallLocation = "[INSTALLDIR]"; too aggresive.
    /// - ResolveWixDependencies = true
    /// - ProjectGuid is based on MSI product name.
    /// - Support downgrade if allowed.
    /// - Support upgrade to allow changing MSI product name.
    /// </summary>
    public class OfficeAddInProject : WindowsProjectBase
    {
        /// <summary>
        /// Get the files to include in the MSI.
        /// </summary>
        /// <param name="sessionState">Established session state.</param>
        /// <param name="platformSubFolder">Platform specific subfolder.</param>
        /// <returns>Directory entries to recursively build.</returns>
        protected override IEnumerable<WixEntity> GetDefaultRootEntities(
            SessionState sessionState,
            string platformSubFolder)
        {
            LogUtility.LogLine(sessionState, "Add BASE Office add-in default root entities for platform sub-folder '" + platformSubFolder + "' in OfficeAddInProject.", "itgenmsj311");
            // The base entities are fetched first and stay at the front of the returned sequence,
            // so this override only adds to what the base class builds.
            IEnumerable<WixEntity> baseEntities = base.GetDefaultRootEntities(
                sessionState,
                platformSubFolder);

            // Weird but allowed to add and extend.

            LogUtility.LogLine(sessionState, "Add Office add-in default root entities for platform sub-folder '" + platformSubFolder + "' in OfficeAddInProject.", "itgenmsi716");
            // The bin folder depends on the platform sub-folder, so a project built for several
            // platforms collects files separately for each one.
            string platformBinFolder = GetPlatformBinFolder(
                sessionState,
                platformSubFolder);
            // Each pattern is materialized with ToArray so the collection is enumerated once and
            // its Length can be reported in the summary log line below.
            WixEntity[] dllFiles = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, platformBinFolder, "*.dll", false, false, false, null, "itgenmsj836").ToArray();
            WixEntity[] pdbFiles = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, platformBinFolder, "*.pdb", false, false, false, null, "itgenmsj837").ToArray();
            WixEntity[] vstoFiles = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, platformBinFolder, "*.vsto", false, false, false, null, "itgenmsj838").ToArray();
            WixEntity[] dllManifestFiles = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, platformBinFolder, "*.dll.manifest", false, false, false, null, "itgenmsj839").ToArray();
            WixEntity[] dllConfigFiles = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, platformBinFolder, "*.dll.config", false, false, false, null, "itgenmsj840").ToArray();
            // This pattern has no wildcard and matches only a file named exactly startup.json;
            // when none exists, the array is empty and nothing is added.
            WixEntity[] startupFiles = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, platformBinFolder, "startup.json", false, false, false, null, "itgenmsj841").ToArray();

            // Concat is lazy here; the concatenation order is dll, pdb, vsto, manifest, config,
            // startup, and it only runs when the final ToArray call enumerates it.
            IEnumerable<WixEntity> wixEntitiesInRootCollection =
                dllFiles
                    .Concat(pdbFiles)
                    .Concat(vstoFiles)
                    .Concat(dllManifestFiles)
                    .Concat(dllConfigFiles)
                    .Concat(startupFiles)
                ;

            // The counts are formatted with N0, so a folder holding 1200 DLLs logs "1,200" under
            // an English culture.
            LogUtility.LogLine(sessionState, $"Found {dllFiles.Length:N0} DLL files, {pdbFiles.Length:N0} PDB files, {vstoFiles.Length:N0} VSTO files, {dllManifestFiles.Length:N0} DLL manifest files, {startupFiles.Length:N0} startup files and {dllConfigFiles.Length:N0} DLL configuration files in '{platformBinFolder}' in {nameof(OfficeAddInProject)}.", "itgenmsi715");

            // The combined sequence is materialized so callers receive a fixed array with the base
            // entities first, rather than a query that would re-run the base method and file
            // scans.
            return baseEntities.Concat(wixEntitiesInRootCollection)
                .ToArray();
        }

        /// <summary>
        /// Constructs a scheme for a Microsoft Office add-in tailored setup MSI.
        /// </summary>
        /// <param name="productSpecification">Specification of the product setup.</param>
        public OfficeAddInProject(
            SessionState sessionState,
            Product productSpecification) : base(sessionState, productSpecification)
        {
            // The bin sub-folder comes from DeploymentConfiguration.Current rather than from the
            // product specification, so every Office add-in project reads the same relative
            // folder.
            BinSubFolder = DeploymentConfiguration.Current.PostObfuscationRelativeFolder;

            Product.MsiMergeVersionApproach = MergeVersionApproach.None;

            // The folder combines the manufacturer without dots and the MSI product name; for
            // example, a manufacturer "A.B" and product name "Tool" give "%ProgramFiles%\AB\Tool".
            Product.MsiRootInstallationFolder = @"%ProgramFiles%\" + productSpecification.ManufacturerWithoutDots + @"\" + productSpecification.GetMsiProductName(sessionState);

            // The null-coalescing assignment keeps a value that the specification already set and
            // only supplies 2000 MB when none was given.
            Product.MinimumPhysicalMemoryMb ??= 2000;

            // The Excel requirement is always added here; derived classes such as the Outlook and
            // PowerPoint projects add their own requirement afterwards.
            Product.EnsureSoftwareRequirementListed(sessionState, "Microsoft Excel 2019 (32- or 64-bit) or an Office 365 version.");
        }

        /// <summary>
        /// WiX properties.
        /// </summary>
        /// <param name="sessionState">Session context for conditional deployment.</param>
        /// <returns>Properties for the MSI.</returns>
        protected override List<WixSharp.Property> GetProperties(
            SessionState sessionState)
        {
            LogUtility.LogLine(sessionState, "Configure Office properties.", "itgenmsi714");
            // The base list is extended in place and returned, so base properties come first.
            List<WixSharp.Property> baseProperties = base.GetProperties(sessionState);

            // These four checks repeat the ones in GetPreProductActions, so whichever method runs
            // first fails on a missing value and names it in its own error code.
            if (string.IsNullOrEmpty(Product.VstoOriginalFileName))
            {
                throw new DeployException(sessionState, "itgenmsi941", "The VSTO file name is missing for properties.");
            }

            if (string.IsNullOrEmpty(Product.OfficeProduct))
            {
                throw new DeployException(sessionState, "itgenmsi942", "The Office product is missing for properties.");
            }

            if (string.IsNullOrEmpty(Product.Description))
            {
                throw new DeployException(sessionState, "itgenmsi943", "The Office description is missing for properties.");
            }

            if (string.IsNullOrEmpty(Product.ProductNameWithoutMarks))
            {
                throw new DeployException(sessionState, "itgenmsi944", "The product name is missing for properties.");
            }

            // The manifest location is read once into a local and reused as the VSTO_MANIFESTFILE
            // value below.
            var vstoManifestFile = Product.VstoManifestFileLocation;

            baseProperties.Add(new WixSharp.Property(SystemUtility.GetValidWixId(sessionState, "VSTO_MANIFESTFILE", "itgenmsj737"), "VSTO_MANIFESTFILE", vstoManifestFile));
            // VSTO_DESCRIPTION takes the product name without marks, while VSTO_FRIENDLYNAME on
            // the next line takes Description; GetPreProductActions uses the same mapping, so both
            // places must change together.
            baseProperties.Add(new WixSharp.Property(SystemUtility.GetValidWixId(sessionState, "VSTO_DESCRIPTION", "itgenmsj738"), "VSTO_DESCRIPTION", Product.ProductNameWithoutMarks));
            baseProperties.Add(new WixSharp.Property(SystemUtility.GetValidWixId(sessionState, "VSTO_FRIENDLYNAME", "itgenmsj739"), "VSTO_FRIENDLYNAME", Product.Description));
            baseProperties.Add(new WixSharp.Property(SystemUtility.GetValidWixId(sessionState, "VSTO_OFFICEPRODUCT", "itgenmsj740"), "VSTO_OFFICEPRODUCT", Product.OfficeProduct));

            return baseProperties;
        }

        /// <summary>
        /// Pre action for the product.
        /// </summary>
        /// <param name="sessionState">Session context for conditional deployment.</param>
        /// <returns>Pre actions for MSI.</returns>
        protected override IEnumerable<WixSharp.Action> GetPreProductActions(
            SessionState sessionState)
        {
            if (string.IsNullOrEmpty(Product.VstoOriginalFileName))
            {
                throw new DeployException(sessionState, "itgenmsi945", "The VSTO file name is missing for pre-product actions.");
            }

            if (string.IsNullOrEmpty(Product.OfficeProduct))
            {
                throw new DeployException(sessionState, "itgenmsi946", "The Office product is missing for properties.");
            }

            if (string.IsNullOrEmpty(Product.Description))
            {
                throw new DeployException(sessionState, "itgenmsi947", "The Office description is missing for properties.");
            }

            if (string.IsNullOrEmpty(Product.ProductNameWithoutMarks))
            {
                throw new DeployException(sessionState, "itgenmsi948", "The product name is missing for properties.");
            }

            var vstoManifestFile = Product.VstoManifestFileLocation;

            // The local name says short file name, but the value is the product name without
            // marks, matching the VSTO_DESCRIPTION property set in GetProperties.
            string vstoShortFileName = Product.ProductNameWithoutMarks;
            string vstoDescription = Product.Description;
            string vstoOfficeProduct = Product.OfficeProduct;

            // Each SetPropertyAction runs after InstallValidate with Condition.Always, so the
            // VSTO_* properties are set again on install, repair and uninstall.
            var usesPropertiesComponents =
                new List<WixSharp.Action>
                {
                    new SetPropertyAction(
                        SystemUtility.GetValidWixId(sessionState, "SET_BUILD_VSTO_MANIFESTFILE", "itgenmsj741"),
                        "VSTO_MANIFESTFILE",
                        vstoManifestFile,
                        Return.check,
                        When.After,
                        Step.InstallValidate,
                        Condition.Always)
                    ,
                    new SetPropertyAction(
                        SystemUtility.GetValidWixId(sessionState, "SET_BUILD_VSTO_DESCRIPTION", "itgenmsj742"),
                        "VSTO_DESCRIPTION",
                        vstoShortFileName,
                        Return.check,
                        When.After,
                        Step.InstallValidate,
                        Condition.Always)
                    ,
                    new SetPropertyAction(
                        SystemUtility.GetValidWixId(sessionState, "SET_BUILD_VSTO_FRIENDLYNAME", "itgenmsj743"),
                        "VSTO_FRIENDLYNAME",
                        vstoDescription,
                        Return.check,
                        When.After,
                        Step.InstallValidate,
                        Condition.Always)
                    ,
                    new SetPropertyAction(
                        SystemUtility.GetValidWixId(sessionState, "SET_BUILD_VSTO_OFFICEPRODUCT", "itgenmsj744"),
                        "VSTO_OFFICEPRODUCT",
                        vstoOfficeProduct,
                        Return.check,
                        When.After,
                        Step.InstallValidate,
                        Condition.Always)
                };

            // This list becomes the UsesProperties value of all three managed actions below; a
            // property that one of them reads has to appear here.
            var outlookAddInProperties = new[]
            {
                // Corresponding MSI properties.
                "BUILD",
                "VERSION3ELEMENTS",
                "COMPANYNAME",
                "PRODUCTNAMEWITHOUTMARKS",
                // Custom actions
                "VSTO_MANIFESTFILE",
                "VSTO_DESCRIPTION",
                "VSTO_FRIENDLYNAME",
                "VSTO_OFFICEPRODUCT",
                // Installation user and environment.
                "INSTALL_USERNONELEVATED", // Mandatory.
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
                "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_EMAIL"
            };

            // This check runs after InstallValidate only when the product is not yet installed, so
            // repair and uninstall skip it; Return.check makes a failure abort the installation.
            var removableObjectsAction =
                new ManagedAction(
                    SystemUtility.GetValidWixId(sessionState, "CheckVstorInstalledCa", "itgenmsj784"),
                    CustomActions.CheckVstorInstalledCa,
                    GetWixAssemblyCAFile(sessionState),
                    Return.check,
                    When.After,
                    Step.InstallValidate,
                    Condition.NOT_Installed
                )
                {
                    UsesProperties = string.Join(",", outlookAddInProperties)
                };
            // It is appended after the four SetPropertyActions that share the same InstallValidate
            // anchor.
            usesPropertiesComponents.Add(removableObjectsAction);

            // Registration is elevated and scheduled before InstallFinalize with
            // Condition.NOT_Installed, so it runs on a first install but not on repair or
            // uninstall.
            var postInstallationAction =
                new ElevatedManagedAction(
                    SystemUtility.GetValidWixId(sessionState, "RegisterVstoAddInCA", "itgenmsj783"),
                    CustomActions.RegisterVstoAddInCA,
                    GetWixAssemblyCAFile(sessionState),
                    Return.check,
                    When.Before,
                    Step.InstallFinalize,
                    Condition.NOT_Installed)
                {
                    UsesProperties = string.Join(",", outlookAddInProperties)
                };
            // Because this action runs before InstallFinalize, a Return.check failure still
            // happens inside the installation transaction.
            usesPropertiesComponents.Add(postInstallationAction);

            // Unregistration runs after RemoveFiles under WixUninstallCondition, which comes from
            // the base class, so when it runs depends on that inherited condition.
            var postUninstallationAction =
                new ElevatedManagedAction(
                    SystemUtility.GetValidWixId(sessionState, "UnregisterVstoAddInCa", "itgenmsj782"),
                    CustomActions.UnregisterVstoAddInCa,
                    GetWixAssemblyCAFile(sessionState),
                    Return.check,
                    When.After,
                    Step.RemoveFiles,
                    WixUninstallCondition)
                {
                    UsesProperties = string.Join(",", outlookAddInProperties)
                };
            usesPropertiesComponents.Add(postUninstallationAction);

            // Base actions come first and the Office actions follow, all returned as a lazy
            // sequence.
            return
                base.GetPreProductActions(sessionState)
                    .Concat(usesPropertiesComponents)
                ;
        }

        /// <summary>
        /// Complete the project definition so it is able to run.
        /// </summary>
        /// <param name="sessionState">Established session state.</param>
        public override void Complete(SessionState sessionState)
        {
            LogUtility.LogLine(sessionState, $"Add Microsoft Office add-in specific actions.", "itgenmsi713");

            // The starter path applies only when the specification flags it; otherwise only a log
            // line is written before the base completion.
            if (Product.UsesVstoStarter)
            {
                LogUtility.LogLine(sessionState, $"The software uses the VSTO starter.", "itgenmsj327");
                // GetFileNameWithoutExtension strips only the last extension, so a
                // VstoOriginalFileName of "Addin.vsto" yields "Addin.dll.config" in the product's
                // pre-build full folder.
                var startupConfigFilePath = System.IO.Path.Combine(Product.PreObfuscationFullFolder, System.IO.Path.GetFileNameWithoutExtension(Product.VstoOriginalFileName) + ".dll.config");
                if (System.IO.File.Exists(startupConfigFilePath))
                {
                    // The starter config path is derived the same way, so "Starter.dll" becomes
                    // "Starter.dll.config" in the same folder.
                    string starterConfigDllFilePath =
                        System.IO.Path.Combine(Product.PreObfuscationFullFolder, System.IO.Path.GetFileNameWithoutExtension(Product.VstoStarterFileName) + ".dll.config");
                    LogUtility.LogLine(sessionState, $"Replace config file '" + starterConfigDllFilePath + "' of starter DLL with config file of original startup DLL file '" + startupConfigFilePath + "'.", "itgenmsi712");

                    var startupDllConfigContent = System.IO.File.ReadAllText(startupConfigFilePath);

                    // WriteAllText overwrites any existing starter config, so its earlier content
                    // is lost and replaced by the text of the original add-in config.
                    System.IO.File.WriteAllText(starterConfigDllFilePath, startupDllConfigContent);
                }
                else
                {
                    // A missing source config is logged and skipped rather than treated as an
                    // error, and the starter config is left unchanged.
                    LogUtility.LogLine(sessionState, $"The VSTO starter source file path '" + startupConfigFilePath + "' does not exist. Skip.", "itgenmsj328");
                }
            }
            else
            {
                LogUtility.LogLine(sessionState, $"The software does not use the VSTO starter.", "itgenmsj326");
            }

            // The base completion runs last, after any starter config has been copied.
            base.Complete(sessionState);
        }
    }
}

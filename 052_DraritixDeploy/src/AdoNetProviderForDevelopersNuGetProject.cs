/*
 * Builds the installer definition for the developer edition of the ADO.NET provider, which is
 * emitted as a NuGet package. The constructor sets options on the Product inherited from
 * ProjectBase. GetDefaultRootEntities adds the DLL, PDB and .dll.config files from the platform
 * bin folder to the base entities. GetPreProductActions appends two elevated custom actions and a
 * property-setting action after the base actions. ADONETPROVIDERINVARIANTNAME is set from
 * InvariantName after InstallValidate, which comes earlier in the execute sequence than
 * InstallFinalize, where both custom actions are scheduled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Deploy.Runtime;
using WixSharp;

using Action = WixSharp.Action;
using CustomActions = Draritix.Deploy.CA.CustomActions;


namespace Draritix.Deploy
{
    /// <summary>
    /// NuGet project to support the deployment of ADO.NET providers for Developers.
    /// </summary>
    public class AdoNetProviderForDevelopersNuGetProject : ProjectBase
    {
        /// <summary>
        /// This differs from the "Draritix" name used by the other projects, so the developer
        /// package registers the provider under its own invariant name.
        /// </summary>
        public string InvariantName { get; set; } = "DraritixDev";

        /// <summary>
        /// Only configures Product. No files or actions are built here; that happens later, when
        /// the overrides below are called.
        /// </summary>
        public AdoNetProviderForDevelopersNuGetProject(
            SessionState sessionState,
            Specification.Product productSpecification)
            : base(
                sessionState,
                productSpecification)
        {
            Product.MsiMergeVersionApproach = Specification.MergeVersionApproach.None;

            // Unlike the two MSI projects, which set CreateMsi, this project only requests a NuGet
            // package.
            Product.CreateNuGetPackage = true;

            // The install folder is built under %ProgramFiles% from the manufacturer and product
            // name. The backslashes are escaped because this is an ordinary interpolated string,
            // not a verbatim one.
            Product.MsiRootInstallationFolder = $"%ProgramFiles%\\{productSpecification.ManufacturerWithoutDots}\\{productSpecification.GetMsiProductName(sessionState)}";
            // The ?? keeps any value the specification already set and only fills in 1000 when it
            // is null. A preset of 2048 stays 2048, and null becomes 1000.
            Product.MinimumPhysicalMemoryMb = Product.MinimumPhysicalMemoryMb ?? 1000;     // 1 GB.
            // Files are taken from the relative folder given by the current
            // DeploymentConfiguration, not from a folder named in this class.
            BinSubFolder = DeploymentConfiguration.Current.PostObfuscationRelativeFolder;

            // Which installer dialogs appear comes from the product specification, so the same
            // class can build packages with or without the e-mail and personal data screens.
            Product.WixManagedUI = ManagedUIs.GetManagedUi(
                includeEmailDialog: productSpecification.IncludeInstallerEmailDialog,
                includePersonalDataDialog: productSpecification.IncludeInstallerPersonalDataDialog,
                emailIsRequired: productSpecification.IncludeInstallerEmailRequiredDialog,
                personalDataIsRequired: productSpecification.IncludeInstallerPersonalDataRequiredDialog);
            Product.EnsureSoftwareRequirementListed(sessionState, "Microsoft .NET 4.8 or higher.");
            Product.EnsureSupportedOsListed(sessionState, productSpecification.GetOperatingSystemsForWindowsFatClient());
        }

        /// <summary>
        /// Returns the base entities followed by every DLL, PDB and DLL configuration file found
        /// under the platform bin folder. It throws DeployException when no DLL is found, so a
        /// build with an empty output folder fails instead of packaging nothing.
        /// </summary>
        protected override IEnumerable<WixEntity> GetDefaultRootEntities(
            SessionState sessionState,
            string platformSubFolder)
        {
            LogUtility.LogLine(
                sessionState,
                $"Add BASE ADO.NET connector for Developers default root entities for platform sub-folder '{platformSubFolder}' in {nameof(AdoNetProviderForDevelopersNuGetProject)}.",
                "itgenmsj304");
            var baseEntities = 
                base.GetDefaultRootEntities(sessionState, platformSubFolder);

            LogUtility.LogLine(
                sessionState,
                $"Add ADO.NET connector for Developers default root entities for platform sub-folder '{platformSubFolder}' in {nameof(AdoNetProviderForDevelopersNuGetProject)}.",
                "itgenmsi353");
            // Shared by all three searches, so files in subfolders of the bin folder are packaged
            // as well.
            bool recursive = true;

            // Resolved once and reused, so all three file types come from the same folder.
            var platformBinFolder = GetPlatformBinFolder(
                sessionState,
                platformSubFolder);

            // ToArray runs the search now, so the count check and the log below see the real
            // number of files. The Users project passes the opposite values for the first and
            // third boolean flags of this call.
            WixEntity[] filesDll = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(
                sessionState,
                platformBinFolder,
                "*.dll",
                false,
                recursive,
                true,
                null,
                "itgenmsj808").ToArray();

            // Uses the same flags as the DLL search, so debug symbols are shipped alongside the
            // assemblies for developers.
            WixEntity[] filesPdb = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(
                sessionState,
                platformBinFolder,
                "*.pdb",
                false,
                recursive,
                true,
                null,
                "itgenmsj809").ToArray();

            var filesDocumentation = new List<WixEntity>();

            // The pattern matches per-assembly configuration files such as X.dll.config, but not
            // plain .config files.
            WixEntity[] filesConfigFiles = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(
                sessionState,
                platformBinFolder,
                "*.dll.config",
                false,
                recursive,
                true,
                null,
                "itgenmsj810").ToArray();

            // The :N0 format prints counts without decimals and with the current culture's group
            // separators; under en-US, 1234 prints as "1,234".
            LogUtility.LogLine(
                sessionState,
                $"Found {filesDll.Length:N0} DLL files, {filesPdb.Length:N0} PDB files, {filesDocumentation.Count:N0} XML files and {filesConfigFiles.Length:N0} DLL configuration files in '{platformBinFolder}' in {nameof(AdoNetProviderForDevelopersNuGetProject)}.",
                "itgenmsi352");

            // Only the DLL count is checked. Zero PDB or configuration files is accepted and
            // packaged as an empty contribution.
            if (filesDll.Length == 0)
            {
                throw new DeployException(
                    sessionState,
                    "itgenmsi939",
                    $"Found no DLL files to include in ADO.NET connector for developers in {nameof(AdoNetProviderForDevelopersNuGetProject)}.");
            }

            LogUtility.LogLine(sessionState, $"Completed addition of ADO.NET connector for Developers default root entities in {nameof(AdoNetProviderForDevelopersNuGetProject)}.", "itgenmsj197");

            // The order is base entities, DLLs, PDBs, then configuration files; the arrays are
            // already filled, while Concat itself is deferred.
            return baseEntities
                .Concat(filesDll)
                .Concat(filesPdb)
                .Concat(filesDocumentation)
                .Concat(filesConfigFiles);
        }

        /// <summary>
        /// Adds, after the base actions, a Visual Studio references action, a DB providers action
        /// and the action that sets the invariant name they depend on.
        /// </summary>
        protected override IEnumerable<Action> GetPreProductActions(
            SessionState sessionState)
        {
            var resultList = new List<Action>();

            Action biCa;

            // An elevated managed action run before InstallFinalize and skipped on uninstall
            // through NOT_BeingRemoved. Return.check makes a failure in it fail the installation.
            var maintainVisualStudioReferencesBIFCA = new ElevatedManagedAction(
                SystemUtility.GetValidWixId(sessionState, nameof(CustomActions.MaintainVisualStudioReferencesBIFCA), "itgenmsj733"),
                CustomActions.MaintainVisualStudioReferencesBIFCA,
                GetWixAssemblyCAFile(sessionState),
                Return.check,
                When.Before,
                Step.InstallFinalize,
                Condition.NOT_BeingRemoved)
            {
                // Installer properties listed here are handed to the elevated action as one
                // comma-joined string. This list does not include ADONETPROVIDERINVARIANTNAME.
                UsesProperties = string.Join(",", new[] {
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
                    "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_EMAIL",
                }),
            };

            biCa = maintainVisualStudioReferencesBIFCA;

            resultList.Add(biCa);

            // Same schedule, condition and failure handling as the Visual Studio action, but it
            // runs the DB providers custom action.
            var maintainDbProvidersBIFCA = new ElevatedManagedAction(
                SystemUtility.GetValidWixId(sessionState, nameof(CustomActions.MaintainDbProvidersBIFCA), "itgenmsj799"),
                CustomActions.MaintainDbProvidersBIFCA,
                GetWixAssemblyCAFile(sessionState),
                Return.check,
                When.Before,
                Step.InstallFinalize,
                Condition.NOT_BeingRemoved)
            {
                // Matches the list above plus ADONETPROVIDERINVARIANTNAME, which this action needs
                // to register the provider.
                UsesProperties = string.Join(",", new[] {
                    "BUILD",
                    "VERSION3ELEMENTS",
                    "COMPANYNAME",
                    "PRODUCTNAMEWITHOUTMARKS",
                    "ADONETPROVIDERINVARIANTNAME",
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
                    "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_EMAIL",
                }),
            };

            biCa = maintainDbProvidersBIFCA;

            resultList.Add(biCa);

            LogUtility.LogLine(sessionState, "Configure version action for ADO.NET NuGet project.", "itgenmsi354");

            // The @ only marks a verbatim identifier, so this is just InvariantName, "DraritixDev"
            // unless a caller changed it before the actions were generated.
            var invariant = @InvariantName;

            // Condition.Always sets the property on every run, including uninstall, right after
            // InstallValidate so it holds its value before InstallFinalize.
            resultList.Add(
                new SetPropertyAction(
                    SystemUtility.GetValidWixId(sessionState, "SET_ADONETPROVIDERINVARIANTNAME", "itgenmsj736"),
                    "ADONETPROVIDERINVARIANTNAME",
                    invariant,
                    Return.check,
                    When.After,
                    Step.InstallValidate,
                    Condition.Always
                    )
                );

            // Base actions come first, with this project's three actions appended after them.
            return base.GetPreProductActions(sessionState).Concat(resultList);
        }
    }
}

/*
 * Builds the MSI installer for the end-user edition of the ADO.NET provider. The constructor sets
 * Product options and turns Chocolatey packaging off. GetDefaultRootEntities adds every DLL found
 * under the platform bin folder to the base entities and stops the build when there is none.
 * GetPreProductActions appends one elevated DB providers action and sets
 * ADONETPROVIDERINVARIANTNAME from InvariantName after InstallValidate, earlier than the
 * InstallFinalize step the action runs before.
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
    /// MSI project to support the deployment of ADO.NET providers.
    /// </summary>
    public class AdoNetProviderForUsersProject : ProjectBase
    {
        /// <summary>
        /// This value becomes the ADONETPROVIDERINVARIANTNAME property that the DB providers action
        /// receives.
        /// </summary>
        public string InvariantName { get; set; } = "Draritix";

        public AdoNetProviderForUsersProject(
            SessionState sessionState,
            Specification.Product productSpecification)
            : base(
                sessionState,
                productSpecification)
        {
            // A single local drives both CreateChocolateyPackage and PublishChocolateyPackage, so
            // they cannot disagree.
            var createChocolateyPackage = false;

            BinSubFolder = DeploymentConfiguration.Current.PostObfuscationRelativeFolder;

            Product.MsiMergeVersionApproach = Specification.MergeVersionApproach.None;
            Product.CreateChocolateyPackage = createChocolateyPackage;
            // Requests an MSI; the NuGet developer project requests a NuGet package instead.
            Product.CreateMsi = true;
            // Keeps any preset from the specification; only a null becomes 1000.
            Product.MinimumPhysicalMemoryMb = Product.MinimumPhysicalMemoryMb ?? 1000;     // 1 GB.
            Product.MsiRootInstallationFolder = $"%ProgramFiles%\\{productSpecification.ManufacturerWithoutDots}\\{productSpecification.GetMsiProductName(sessionState)}";
            Product.PublishChocolateyPackage = createChocolateyPackage;
            Product.WixManagedUI = ManagedUIs.GetManagedUi(
                includeEmailDialog: productSpecification.IncludeInstallerEmailDialog,
                includePersonalDataDialog: productSpecification.IncludeInstallerPersonalDataDialog,
                emailIsRequired: productSpecification.IncludeInstallerEmailRequiredDialog,
                personalDataIsRequired: productSpecification.IncludeInstallerPersonalDataRequiredDialog);
            Product.EnsureSoftwareRequirementListed(sessionState, "Microsoft .NET 4.8 or higher.");
            Product.EnsureSupportedOsListed(sessionState, productSpecification.GetOperatingSystemsForWindowsFatClient());
        }

        /// <summary>
        /// Returns the base entities plus all DLLs found recursively in the platform bin folder. It
        /// throws DeployException when none is found.
        /// </summary>
        protected override IEnumerable<WixEntity> GetDefaultRootEntities(
            SessionState sessionState,
            string platformSubFolder)
        {
            LogUtility.LogLine(
                sessionState,
                $"Add BASE ADO.NET connector for Users default root entities for platform sub-folder '{platformSubFolder}' in {nameof(AdoNetProviderForUsersProject)}.",
                "itgenmsj305");
            var baseEntities = 
                base.GetDefaultRootEntities(sessionState, platformSubFolder);

            LogUtility.LogLine(
                sessionState,
                $"Add ADO.NET connector for Users default root entities for platform sub-folder '{platformSubFolder}' in {nameof(AdoNetProviderForUsersProject)}.",
                "itgenmsi728");
            bool recursive = true;

            var platformBinFolder = GetPlatformBinFolder(
                sessionState,
                platformSubFolder);

            // Only DLLs are packaged here, not PDB or configuration files. The first and third
            // boolean flags are the reverse of the ones the NuGet developer project passes.
            WixEntity[] filesReferences = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(
                sessionState,
                platformBinFolder,
                "*.dll",
                true,
                recursive,
                false,
                null,
                "itgenmsj811").ToArray();

            LogUtility.LogLine(
                sessionState,
                $"Found {filesReferences.Length:N0} DLL files in '{platformBinFolder}'.",
                "itgenmsi729");

            // An empty result aborts the build rather than producing an installer without the
            // provider assembly.
            if (filesReferences.Length == 0)
            {
                throw new DeployException(
                    sessionState,
                    "itgenmsi940",
                    $"Found no DLL files to include in ADO.NET connector for users in {nameof(AdoNetProviderForUsersProject)}.");
            }

            LogUtility.LogLine(sessionState, $"Completed addition of ADO.NET connector for Users default root entities in {nameof(AdoNetProviderForUsersProject)}.", "itgenmsj198");

            return baseEntities
                .Concat(filesReferences);
        }

        /// <summary>
        /// Only the DB providers action is added; the Visual Studio references action exists only
        /// in the NuGet developer project.
        /// </summary>
        protected override IEnumerable<Action> GetPreProductActions(
            SessionState sessionState)
        {
            var resultList = new List<Action>();

            Action biCa;

            // Elevated, run before InstallFinalize, skipped on uninstall by NOT_BeingRemoved.
            // Return.check fails the install if the action fails.
            var maintainDbProvidersBIFCA = new ElevatedManagedAction(
                SystemUtility.GetValidWixId(sessionState, nameof(CustomActions.MaintainDbProvidersBIFCA), "itgenmsj781"),
                CustomActions.MaintainDbProvidersBIFCA,
                GetWixAssemblyCAFile(sessionState),
                Return.check,
                When.Before,
                Step.InstallFinalize,
                Condition.NOT_BeingRemoved)
            {
                // The comma-joined list of installer properties passed to the elevated action,
                // including the invariant name set below.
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

            LogUtility.LogLine(sessionState, "Configure version action for ADO.NET users project.", "itgenmsi722");

            // The @ is only verbatim-identifier syntax; the value is InvariantName, "Draritix" by
            // default.
            var invariant = @InvariantName;

            // Condition.Always sets the property on every run, after InstallValidate.
            resultList.Add(
                new SetPropertyAction(
                    SystemUtility.GetValidWixId(sessionState, "SET_ADONETPROVIDERINVARIANTNAME", "itgenmsj734"),
                    "ADONETPROVIDERINVARIANTNAME",
                    invariant,
                    Return.check,
                    When.After,
                    Step.InstallValidate,
                    Condition.Always
                    )
                );

            // Base actions are returned first, followed by the two added here.
            return base.GetPreProductActions(sessionState).Concat(resultList);
        }
    }
}

/*
 * Builds the MSI variant of the developer ADO.NET provider installer. Its constructor configures
 * Product the same way as the end-user MSI project. GetDefaultRootEntities adds no files of its
 * own and returns the base entities as they are. GetPreProductActions appends an elevated DB
 * providers action and sets ADONETPROVIDERINVARIANTNAME from InvariantName, which is "Draritix"
 * here, not the "DraritixDev" used by the NuGet developer project.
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
    /// MSI project to support the deployment of ADO.NET providers for Developers.
    /// </summary>
    public class AdoNetProviderforDevelopersMsiProject : ProjectBase
    {
        /// <summary>
        /// Passed to the DB providers action through ADONETPROVIDERINVARIANTNAME.
        /// </summary>
        public string InvariantName { get; set; } = "Draritix";

        /// <summary>
        /// Only sets Product options; files and actions are produced by the overrides below.
        /// </summary>
        public AdoNetProviderforDevelopersMsiProject(
            SessionState sessionState,
            Specification.Product productSpecification)
            : base(
                sessionState,
                productSpecification)
        {
            // The local keeps CreateChocolateyPackage and PublishChocolateyPackage both off.
            var createChocolateyPackage = false;

            BinSubFolder = DeploymentConfiguration.Current.PostObfuscationRelativeFolder;

            Product.MsiMergeVersionApproach = Specification.MergeVersionApproach.None;
            Product.CreateChocolateyPackage = createChocolateyPackage;
            Product.CreateMsi = true;
            // A preset from the specification wins; null becomes 1000.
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
        /// Only logs and delegates. Unlike the other two projects there is no file search and no
        /// check for zero DLLs, so the package holds whatever ProjectBase supplies.
        /// </summary>
        protected override IEnumerable<WixEntity> GetDefaultRootEntities(
            SessionState sessionState,
            string platformSubFolder)
        {
            LogUtility.LogLine(
                sessionState,
                $"Add BASE ADO.NET connector for Developers default root entities for platform sub-folder '{platformSubFolder}' in {nameof(AdoNetProviderforDevelopersMsiProject)}.",
                "itgenmsj303");

            return base.GetDefaultRootEntities(sessionState, platformSubFolder);
        }

        /// <summary>
        /// Appends a DB providers action and the action that sets the invariant name it reads.
        /// </summary>
        protected override IEnumerable<Action> GetPreProductActions(
            SessionState sessionState)
        {
            var resultList = new List<Action>();

            Action biCa;

            // Elevated, scheduled before InstallFinalize and not run on uninstall. Return.check
            // turns a failure into a failed installation.
            var maintainDbProvidersBIFCA = new ElevatedManagedAction(
                SystemUtility.GetValidWixId(sessionState, nameof(CustomActions.MaintainDbProvidersBIFCA), "itgenmsj732"),
                CustomActions.MaintainDbProvidersBIFCA,
                GetWixAssemblyCAFile(sessionState),
                Return.check,
                When.Before,
                Step.InstallFinalize,
                Condition.NOT_BeingRemoved)
            {
                // The listed properties reach the elevated action as one comma-joined string;
                // ADONETPROVIDERINVARIANTNAME is among them.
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

            LogUtility.LogLine(sessionState, "Configure version action for ADO.NET MSI project.", "itgenmsi351");

            // The @ only marks a verbatim identifier; the value is InvariantName.
            var invariant = @InvariantName;

            // Condition.Always sets the property on every run, after InstallValidate, which
            // precedes InstallFinalize.
            resultList.Add(
                new SetPropertyAction(
                    SystemUtility.GetValidWixId(sessionState, "SET_ADONETPROVIDERINVARIANTNAME", "itgenmsj735"),
                    "ADONETPROVIDERINVARIANTNAME",
                    invariant,
                    Return.check,
                    When.After,
                    Step.InstallValidate,
                    Condition.Always
                    )
                );

            // Base actions come first, then the two added here.
            return base.GetPreProductActions(sessionState).Concat(resultList);
        }
    }
}

/*
 * Extends the NuGet project by adding an MSBuild .targets file to the package.
 * AddNuGetCustomPackageFiles looks for a file named after the Visual Studio project, with a
 * .targets extension, in the project folder. When that file exists, it is placed in the package's
 * build folder, after the base class's own files. The constructor adds the .NET 4.8 requirement
 * and the Windows fat-client operating system list to the product.
 */
using Draritix.Deploy.Runtime;

using Newtonsoft.Json;

using System.Collections.Generic;
using System.IO;
using System.Linq;

using WixSharp;

using File = System.IO.File;

namespace Draritix.Deploy
{
    /// <summary>
    /// Project for a NuGet based on office starter package such as integrations.
    /// </summary>
    public class NuGetOfficeStarterPackageProject : NuGetProject
    {
        /// <summary>
        /// Returns the base entries first, then at most one targets entry. A null or empty project
        /// name skips the lookup, and a missing file is only logged, so neither case adds an entry.
        /// </summary>
        public override IEnumerable<packageFile> AddNuGetCustomPackageFiles(SessionState sessionState, string assemblyFolder, string visualStudioProjectFileFolder, string visualStudioProjectName)
        {
            LogUtility.LogLine(sessionState, $"Add NuGet custom package files for type {nameof(NuGetOfficeStarterPackageProject)}.", "itgenmsi719");

            List<packageFile> packageFiles = new();

            if (!string.IsNullOrEmpty(visualStudioProjectName))
            {
                // Example: project "Starter" in folder C:\src\Starter gives
                // C:\src\Starter\Starter.targets as the source and build\Starter.targets as the
                // package target.
                string targetsFileName        = visualStudioProjectName+ ".targets";
                string targetsFilePath             = Path.Combine(visualStudioProjectFileFolder, targetsFileName);

                if (File.Exists(targetsFilePath))
                {
                    LogUtility.LogLine(sessionState, $"Include targets file name '{targetsFileName}' to include starter VSTO file in NuGet consumer project output folder.", "itgenmsi718");

                    // NuGet automatically imports a build\<package id>.targets file into consuming
                    // projects; this entry gets that treatment only if the project name matches
                    // the package id.
                    string destinationPath = Path.Combine("build", targetsFileName);

                    packageFile targetsPackageFile = new packageFile
                                                   {
                                                       src    = targetsFilePath
                                                     , target = destinationPath
                                                     };

                    packageFiles.Add(targetsPackageFile);
                }
                else
                {
                    LogUtility.LogLine(sessionState, $"Targets file '{targetsFilePath}' does not exist. Excluded from NuGet package.", "itgenmsi717");
                }
            }

            // The base entries are not filtered, so if one of them has the same target as the
            // targets entry, both appear in the result.
            return base.AddNuGetCustomPackageFiles(sessionState, assemblyFolder, visualStudioProjectFileFolder, visualStudioProjectName).Concat(packageFiles);
        }

        /// <summary>
        /// Constructor for a project based on .NET Framework 4.8 or higher for an office starter package.
        /// </summary>
        /// <param name="productSpecification">Product and customization specification.</param>
        public NuGetOfficeStarterPackageProject(SessionState sessionState, Specification.Product productSpecification)
            : base(sessionState, productSpecification)
        {
            // Both lists are added after the base constructor has run; the operating system list
            // comes from the specification's Windows fat-client set.
            Product.EnsureSoftwareRequirementListed(sessionState, "Microsoft .NET 4.8 or higher.");
            Product.EnsureSupportedOsListed(sessionState, productSpecification.GetOperatingSystemsForWindowsFatClient());
        }
    }
}

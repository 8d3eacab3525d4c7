/*
 * Builds a NuGet .nuspec package specification for a solution, writes it to disk and returns the
 * same object. GenerateSpecification parses the solution file and walks its projects in name
 * order. For each project it rewrites the version in Properties/AssemblyInfo.cs, probes fixed
 * per-framework output folders for built files to list under lib/<framework>, and merges the
 * project's package references, read by GetDependencies and labelled by DeterminePlatform, into
 * one DependencyGroups collection. After the loop it throws a DeployException if any AssemblyInfo
 * version had to change, or if prerelease, lower-state or internal-only dependencies conflict with
 * the package's own version. Otherwise it builds one dependency group per framework that had
 * files, adds the unconditional references to each, and serializes the result with XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using Draritix.Deploy.MSBuild;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Semver;
using Draritix.Deploy.Specification;
using Draritix.Deploy.VisualStudio2017;

using Microsoft.Build.Construction;

namespace Draritix.Deploy.Nuget
{
	/// <summary>
	/// Keeps one piece of state between calls, the SourceAssemblies list, which
	/// GenerateSpecification clears at its start and fills as it finds output files.
	/// </summary>
	public class Package
	{
		/// <summary>
		/// Framework key for package references whose ItemGroup has no Condition. DeterminePlatform
		/// returns it for those, and GenerateSpecification appends the group stored under it to
		/// every framework-specific dependency group.
		/// </summary>
		internal const String STANDARD_TAG_NET_ANY = "any";

		/// <summary>
		/// Full paths of every output file found on disk by the most recent GenerateSpecification
		/// call, one entry per framework folder and extension that matched. The same path can
		/// appear under several frameworks only if it sits in several folders;
		/// GenerateSpecification assigns a new list at its start, so results from earlier calls are
		/// discarded.
		/// </summary>
		public List<String> SourceAssemblies = new List<String>();

        /// <summary>
        /// Side effects happen in this order: the release-notes HTML file is written, every
        /// project's AssemblyInfo.cs is rewritten, and only if all checks pass is the .nuspec file
        /// deleted and rewritten. A DeployException thrown midway therefore leaves the earlier side
        /// effects on disk.
        /// </summary>
        public package GenerateSpecification(SessionState sessionState, ProjectBase project, String assemblyFolder)
        {
            // The guards run in a fixed order: project, product, assembly folder, solution file
            // name, then solution folder. Each throws its own error, so the first missing value is
            // the one reported.
            if (project == null) { throw new DeployException(sessionState, "itgenmsi917", "Project missing."); }

            var product = project.Product;

            if (product == null)
            {
                throw new DeployException(sessionState, "itgenmsi918", "Product specification missing.");
            }

            if (String.IsNullOrEmpty(assemblyFolder)) { throw new DeployException(sessionState, "itgenmsi919", "Assembly folder missing."); }

            if (String.IsNullOrEmpty(product.SolutionFile)) { throw new DeployException(sessionState, "itgenmsi920", "Solution file missing in product specification."); }

            if (String.IsNullOrEmpty(product.SolutionFolder)) { throw new DeployException(sessionState, "itgenmsi921", "Solution folder missing in product specification."); }

            LogUtility.LogLine(sessionState, $"Generate NuGet specification based upon assembly directory '{assemblyFolder}'.", "itgenmsi399");

            // Replaces rather than clears the list, so a list obtained from an earlier call keeps
            // its old contents.
            SourceAssemblies = new List<String>();

            // SolutionFile.Parse from Microsoft.Build.Construction reads the .sln at
            // SolutionFolder plus SolutionFile; a missing or malformed file makes it throw before
            // any project is touched.
            var fullPathToSolutionFile = Path.Combine(product.SolutionFolder, product.SolutionFile);

            var solutionFile = SolutionFile.Parse(fullPathToSolutionFile);

            LogUtility.LogLine(sessionState, $"Retrieve list of projects from solution file '{fullPathToSolutionFile}'.", "itgenmsi400");

            // ProjectsInOrder also contains solution folders, which is why the "Solution Items"
            // entry is filtered out before the loop.
            var projectInSolutions = solutionFile.ProjectsInOrder;

            // specNuGet and the lists below are filled while the loop runs and are assembled into
            // the package only after every check has passed.
            var specNuGet = new package();

            var fileList = new List<packageFile>();

            // Collects package references from all eligible projects, keyed by target framework,
            // through DependencyGroups.AddOrKeep. The duplicate rule belongs to that class, not to
            // this method.
            var dependencyGroups = new DependencyGroups();

            // These monikers serve two purposes: they name the subfolders probed under the
            // assembly folder, and they name the lib/ folders in the package. The Windows variants
            // are also converted by ConvertSpecificTo when dependency groups are built.
            var net5Version = "net5.0";
            var net6Version = "net6.0";
            var net6WindowsVersion = "net6.0-windows";
            var net6Version17763 = "net6.0-windows10.0.17763.0";
            var net8Version = "net8.0";
            var net8WindowsVersion = "net8.0-windows";
            var net8Version17763 = "net8.0-windows10.0.17763.0";

            var netcoreapp20 = "netcoreapp2.0";
            var netcoreapp21 = "netcoreapp2.1";
            var netcoreapp22 = "netcoreapp2.2";
            var netcoreapp30 = "netcoreapp3.0";
            var netcoreapp31 = "netcoreapp3.1";

            var netFramework48Version = "net48";

            var netStandard20Version = "netstandard2.0";

            // Each has* flag is shared across all projects and is set the first time any project
            // yields a file in that framework's folder. After the loop, only frameworks whose flag
            // is set get a dependency group, so a framework with references but no built files is
            // left out.
            var hasNet5 =
                false;

            var hasNet6 =
                false;

            var hasNet6WindowsVersion =
                false;

            var hasNet6WindowsVersion17763 =
                false;

            var hasNet8 =
                false;

            var hasNet8WindowsVersion =
                false;

            var hasNet8WindowsVersion17763 =
                false;

            var hasNetFramework48 =
                false;

            var hasNetStandard20 =
                false;

            var hasNetCoreApp20 =
                false;

            var hasNetCoreApp21 =
                false;

            var hasNetCoreApp22 =
                false;

            var hasNetCoreApp30 =
                false;

            var hasNetCoreApp31 =
                false;

            // Computed once here and recomputed for each project in the loop; the result comes
            // from the same product call both times.
            var newReleaseVersion =
                product.GetNuGetPackageVersion(sessionState);

            // These four values are overwritten on every iteration and read only after the loop,
            // in the AssemblyInfo error messages. What they hold there describes the last project
            // processed.
            var assemblyFileName = (String)null;
            var newReleaseVersionAssemblyFile = (SemVersion)null;

            var assemblyInfoLastBuildVersion = (String)null;

            var projectName = (String)null;

            // Counts the projects whose AssemblyInfo version (major, minor, patch or prerelease)
            // differed from the one being packaged. Any nonzero value aborts the run after the
            // loop.
            var assemblyUpdateCounter = 0;

            var packageMetaData = new packageMetadata();

            packageMetaData.authors = product.Manufacturer;
            packageMetaData.owners = product.Manufacturer;
            packageMetaData.copyright = product.Copyright;
            packageMetaData.description = product.Description;
            // Fixed minimum NuGet client version written into the nuspec metadata.
            packageMetaData.minClientVersion = "4.0";

            var urlProductIcon = !String.IsNullOrEmpty(product.IconUrl)
                        ? product.IconUrl + "?utm_source=nuget"
                        : product.IconUrl
                        ;

            LogUtility.LogLine(sessionState, "Icon URL is " + urlProductIcon, "itgenmsi401");

            packageMetaData.iconUrl = urlProductIcon;

            packageMetaData.id = product.NuGetPackageId;

            packageMetaData.licenseUrl = !String.IsNullOrEmpty(product.LicenseUrl)
                                                    ? product.LicenseUrl + "?utm_source=nuget"
                                                    : product.LicenseUrl
                                                    ;

            packageMetaData.projectUrl = !String.IsNullOrEmpty(product.ProjectUrl)
                                                    ? product.ProjectUrl + "?utm_source=nuget"
                                                    : product.ProjectUrl
                                                    ;

            // The head semantic version label selects which release-notes version is rendered for
            // the metadata text; the same call is repeated for the HTML file below.
            var nanoRelease =
                product.GetHeadSemanticVersionLabel(sessionState);

            var productName =
                product.ProductName;

            LogUtility.LogLine(sessionState, $"Generate NuGet release notes (text) for version '{nanoRelease}'.", "itgenmsi402");

            // Turning this option on requires a NuGet server with markdown support.
            var parseMarkdown =
                false;

            // Plain-text notes with markdown parsing off go into the nuspec releaseNotes element.
            // The other boolean arguments differ from the HTML call below, which passes true where
            // this one passes false.
            packageMetaData.releaseNotes = product.ReleaseNotes.GetAsTextPerVersion(sessionState, parseMarkdown, false, productName, false, nanoRelease);

            LogUtility.LogLine(sessionState, $"Generate HTML release notes for product '{productName}'.", "itgenmsi403");

            // For package id "Foo" and version label "1.2.3", this writes "Foo.1.2.3.html" into
            // NuGetNuspecTargetFolder. It happens before any project is checked, so the file
            // exists even when a later check throws.
            File.WriteAllText(
                Path.Combine(product.NuGetNuspecTargetFolder, $"{product.NuGetPackageId}.{product.GetNuGetPackageVersionLabel(sessionState)}.html"),
                product.ReleaseNotes.GetAsTextPerVersion(sessionState, parseMarkdown, true, productName, true, product.GetHeadSemanticVersionLabel(sessionState)));

            // The product computes its own tag string; it is logged and then stored as-is in the
            // metadata tags.
            var tags =
                 product.GetMemorableTagsString(product);

            LogUtility.LogLine(sessionState, $"Tags: {tags}", "itgenmsi404");

            packageMetaData.tags = tags;

            if (product.Obfuscate)
            {
                packageMetaData.title = product.ProductName;
            }
            else
            {
                packageMetaData.title =
                    product.ProductName +
                    " INTERNAL USE";
            }

            // Under XmlSerializer's *Specified convention, leaving
            // requireLicenseAcceptanceSpecified false keeps the requireLicenseAcceptance element
            // out of the written nuspec entirely.
            packageMetaData.requireLicenseAcceptance = false;
            packageMetaData.requireLicenseAcceptanceSpecified = false;

            // The package version is the NuGet version label followed by a postfix derived from
            // the product's state. isPrerelease is judged on that combined string, and the
            // dependency checks below compare against it.
            var stateVersionPostfix =
                ProductState.GetStateReleaseVersionPostfix(sessionState, product.ProductVersion.State);

            packageMetaData.version = product.GetNuGetPackageVersionLabel(sessionState) + stateVersionPostfix;

            var isPrerelease =
                SemVersion.IsPrereleaseDependency(packageMetaData.version);

            // Projects are processed alphabetically by name. This fixes the order of file entries
            // in the nuspec and decides which project's values remain in the variables read after
            // the loop.
            var projectsOrdered =
                projectInSolutions
                    .Where(c => c.ProjectName != "Solution Items")
                    .OrderBy(c => c.ProjectName);

            foreach (var projectInSolution in projectsOrdered)
            {
                var projectFile = projectInSolution.AbsolutePath;

                var folderProject =
                    Path.GetDirectoryName(projectFile);

                LogUtility.LogLine(sessionState, $"Determine assembly from project file '{projectInSolution.AbsolutePath}'.", "itgenmsi405");

                // The project file name without its extension doubles as the output file base
                // name. For "Foo.Bar.csproj" the loop looks for "Foo.Bar.dll", "Foo.Bar.pdb" and
                // the other listed extensions.
                projectName =
                    Path.GetFileNameWithoutExtension(projectFile);

                LogUtility.LogLine(sessionState, "Increase build number for next build. This is NOT included in this package. Later we might want to add a PRE Build task or project to do this.", "itgenmsi406");

                // The parse result is discarded; it only checks that the version label is valid
                // SemVer. A failure is rethrown as a DeployException naming the current project,
                // with the parse error as the inner exception.
                try
                {
                    var ignored =
                        SemVersion.Parse(product.GetNuGetPackageVersionLabel(sessionState));
                }
                catch (Exception e)
                {
                    throw new DeployException(sessionState, "itgenmsi923", $"Could not parse product specification version '{product.GetNuGetPackageVersionLabel(sessionState)}' for assembly for version of project '{projectFile}.", null, null, null, e);
                }

                // The AssemblyInfo file is expected at Properties/AssemblyInfo.cs next to the
                // project file. Every project, including those excluded from the package below,
                // goes through this rewrite.
                var assemblyInfoPath =
                    Path.Combine(Path.GetDirectoryName(projectFile), "Properties", "AssemblyInfo.cs");

                var assemblyInfo =
                    new AssemblyInfoContents(sessionState, assemblyInfoPath);

                // May yield null, which is why the following lines use ?. and fall back to "0" for
                // the build part.
                var customBuildVersion =
                    assemblyInfo.GetAssemblyFileSemVersion(sessionState);

                newReleaseVersion =
                    product.GetNuGetPackageVersion(sessionState);

                // With package version 1.2.3 and an AssemblyInfo build of 45, this gives
                // "1.2.3-<state>+45", where <state> is the product's version state as text. If no
                // file version was read, the part after "+" is empty.
                assemblyFileName =
                    String.Format("{0}.{1}.{2}-{3}+{4}", newReleaseVersion.Major, newReleaseVersion.Minor, newReleaseVersion.Build, product.ProductVersion.State, customBuildVersion?.Build);

                // Builds the comparison target from the same parts as the string above,
                // substituting "0" when AssemblyInfo supplied no build. It is also reported in the
                // error after the loop.
                newReleaseVersionAssemblyFile =
                    new SemVersion(newReleaseVersion.Major, newReleaseVersion.Minor, newReleaseVersion.Build, product.ProductVersion.State, customBuildVersion?.Build ?? "0");

                assemblyInfoLastBuildVersion =
                    String.Format("{0}", customBuildVersion);

                // Any difference in major, minor, patch or prerelease between the version read
                // from AssemblyInfo and the target counts this project once. A null
                // customBuildVersion makes every ?. comparison null, so it counts too. The build
                // part is not compared, so a build-only change passes.
                if ((customBuildVersion?.Major != newReleaseVersionAssemblyFile.Major)
                    || (customBuildVersion?.Minor != newReleaseVersionAssemblyFile.Minor)
                    || (customBuildVersion?.Patch != newReleaseVersionAssemblyFile.Patch)
                    || (customBuildVersion?.Prerelease != newReleaseVersionAssemblyFile.Prerelease)
                    )
                {
                    assemblyUpdateCounter++;
                }

                // The order matters: set the new file version, ask for a build increment, let
                // RewriteAssembly apply product and project data, then save. Saving happens on
                // every run, whether or not the version changed.
                assemblyInfo.AssemblyFileVersion =
                    assemblyFileName;

                assemblyInfo.IncrementVersionBuild(sessionState);

                assemblyInfo.RewriteAssembly(sessionState, product, assemblyInfoPath, projectInSolution);

                assemblyInfo.Save(assemblyInfoPath);

                var isInternalProject =
                    false;

                // Exclusion is decided in this order: the project name check in
                // Utility.ExcludeFolderFromNuget, then the .mproj extension, then the .shfbproj
                // extension (both compared case-insensitively). A match in any of them sets
                // isInternalProject, which skips both file probing and dependency merging.
                if (Utility.ExcludeFolderFromNuget(sessionState, projectName))
                {
                    LogUtility.LogLine(sessionState, $@"Project '{projectName}' is an internal project. These are internal-only. Exclude from NuGet package specification.", "itgenmsi407");
                    isInternalProject =
                        true;
                }
                else if (projectFile.EndsWith(".mproj", StringComparison.OrdinalIgnoreCase))
                {
                    LogUtility.LogLine(sessionState, $@"Project '{projectName}' is a M language project. These can not be packaged in nuget. Exclude from NuGet package specification.", "itgenmsi408");
                    isInternalProject =
                        true;
                }
                else if (projectFile.EndsWith(".shfbproj", StringComparison.OrdinalIgnoreCase))
                {
                    LogUtility.LogLine(sessionState, $@"Project '{projectName}' is a Documentation project. These can not be packaged in nuget. Exclude from NuGet package specification.", "itgenmsi409");
                    isInternalProject =
                        true;
                }

                var isReference =
                    false;

                // Projects whose name begins with this prefix are marked as references unless the
                // package id is exactly that prefix. They still contribute output files, but their
                // package references are not merged into the dependency groups.
                if (projectName.StartsWith("Draritix.Deploy") && product.NuGetPackageId != "Draritix.Deploy")
                {
                    isReference =
                        true;
                }

                if (!isInternalProject)
                {
                    var hasSources =
                        false;

                    // The search root is the solution folder, and relNet5Bin (despite its name) is
                    // that root plus assemblyFolder. For SolutionFolder "C:\s", assemblyFolder
                    // "bin\Release" and project "Foo", the net48 candidate is
                    // "C:\s\bin\Release\net48\Foo", to which each extension is appended.
                    var relBin =
                        product.SolutionFolder;

                    LogUtility.LogLine(sessionState, $"Project assembly search root folder is '{relBin}'.", "itgenmsi410");

                    var relNet5Bin =
                        Path.Combine(relBin, assemblyFolder);

                    var relNet48Bin =
                        Path.Combine(relNet5Bin, netFramework48Version);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2017 format .net framework {netFramework48Version} folder is '{relNet48Bin}'.", "itgenmsi411");

                    // The flat layout probes the assembly folder itself, with no framework
                    // subfolder. It is used only as the fallback for net48 files.
                    var relNetFramework20Bin =
                        relNet5Bin;

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2015 format .net framework bin folder is '{relNetFramework20Bin}'.", "itgenmsi412");

                    var relNetStandard20Bin =
                        Path.Combine(relNet5Bin, netStandard20Version);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2017 format .net standard 2.0 folder is '{relNetStandard20Bin}'.", "itgenmsi413");

                    var relNet50Bin =
                        Path.Combine(relNet5Bin, net5Version);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2019 format .net 5.0 folder is '{relNet50Bin}'.", "itgenmsi414");

                    var relNet6Bin =
                        Path.Combine(relNet5Bin, net6Version);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2022 format .net 6.0 folder is '{relNet6Bin}'.", "itgenmsi415");

                    var relNet6WindowsBin =
                        Path.Combine(relNet5Bin, net6WindowsVersion);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2022 format .net 6.0-windows folder is '{relNet6WindowsBin}'.", "itgenmsi825");

                    var relNet6Windows17763Bin =
                        Path.Combine(relNet5Bin, net6Version17763);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2022 format .net 6.0-windows with version folder is '{relNet6Windows17763Bin}'.", "itgenmsk011");

                    var relNet8Bin =
                        Path.Combine(relNet5Bin, net8Version);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2022 format .net 8.0 folder is '{relNet8Bin}'.", "itgenmsi831");

                    var relNet8WindowsBin =
                        Path.Combine(relNet5Bin, net8WindowsVersion);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2022 format .net 8.0-windows folder is '{relNet8WindowsBin}'.", "itgenmsi832");

                    var relNet8Windows17763Bin =
                        Path.Combine(relNet5Bin, net8Version17763);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2022 format .net 8.0-windows with version folder is '{relNet8Windows17763Bin}'.", "itgenmsk012");

                    var relNetCoreApp20Bin =
                        Path.Combine(relNet5Bin, netcoreapp20);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2017 format .net core 2.0 folder is '{relNetCoreApp20Bin}'.", "itgenmsi416");

                    var relNetCoreApp21Bin =
                        Path.Combine(relNet5Bin, netcoreapp21);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2017 format .net core 2.1 folder is '{relNetCoreApp21Bin}'.", "itgenmsi418");

                    var relNetCoreApp22Bin =
                        Path.Combine(relNet5Bin, netcoreapp22);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2017 format .net core 2.2 folder is '{relNetCoreApp22Bin}'.", "itgenmsi417");

                    var relNetCoreApp30Bin =
                        Path.Combine(relNet5Bin, netcoreapp30);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2017 format .net core 3.0 folder is '{relNetCoreApp30Bin}'.", "itgenmsi420");

                    var relNetCoreApp31Bin =
                        Path.Combine(relNet5Bin, netcoreapp31);

                    LogUtility.LogLine(sessionState, $"Project assembly search VS2017 format .net core 3.1 folder is '{relNetCoreApp31Bin}'.", "itgenmsi419");

                    // Each putative* path is an extensionless base: one per framework folder, plus
                    // the flat-layout base for net48. That gives fifteen bases, each tried with
                    // every extension below.
                    var putativeSrc2017Net48 =
                       Path.Combine(relNet48Bin, projectName);

                    var putativeSrc2015Net48 =
                       Path.Combine(relNetFramework20Bin, projectName);

                    var putativeSrc2017StandardFramework =
                        Path.Combine(relNetStandard20Bin, projectName);

                    var putativeVs2019Net50 =
                        Path.Combine(relNet50Bin, projectName);

                    var putativeVs2022Net6 =
                        Path.Combine(relNet6Bin, projectName);

                    var putativeVs2022Net6Windows =
                        Path.Combine(relNet6WindowsBin, projectName);

                    var putativeVs2022Net6Windows17763 =
                        Path.Combine(relNet6Windows17763Bin, projectName);

                    var putativeVs2022Net8 =
                        Path.Combine(relNet8Bin, projectName);

                    var putativeVs2022Net8Windows =
                        Path.Combine(relNet8WindowsBin, projectName);

                    var putativeVs2022Net8Windows17763 =
                        Path.Combine(relNet8Windows17763Bin, projectName);

                    var putativeVs2017CoreApp20 =
                       Path.Combine(relNetCoreApp20Bin, projectName);

                    var putativeVs2017CoreApp21 =
                        Path.Combine(relNetCoreApp21Bin, projectName);

                    var putativeVs2017CoreApp22 =
                        Path.Combine(relNetCoreApp22Bin, projectName);

                    var putativeVs2017CoreApp30 =
                        Path.Combine(relNetCoreApp30Bin, projectName);

                    var putativeVs2017CoreApp31 =
                        Path.Combine(relNetCoreApp31Bin, projectName);

                    // The project can supply extra package file entries of its own. They are added
                    // before the probed outputs, and a null result means there are none.
                    var projectNugetUpdates = project.AddNuGetCustomPackageFiles(sessionState, assemblyFolder, folderProject, projectName);

                    if (projectNugetUpdates != null)
                    {
                        fileList.AddRange(projectNugetUpdates);
                    }

                    // All nine extensions are tried against every framework base, so a project can
                    // add up to fourteen file entries per extension: one per framework, with net48
                    // counted once.
                    var applicableExtensions =
                        new String[] { ".dll", ".dll.config", ".pdb", ".exe", ".exe.config", ".xml", ".vsto", ".dll.manifest", ".exe.manifest" };

                    foreach (var extension in applicableExtensions)
                    {
                        LogUtility.LogLine(sessionState, "Test for source files with the extension '" + extension + "'.", "itgenmsj332");

                        // The file name inside the package is the project name plus the extension,
                        // independent of the folder it was found in.
                        var assemblyFileNameWithExtension =
                            projectName + extension;

                        var fullPathToSrcVS217Net48 =
                            $"{putativeSrc2017Net48}{extension}";

                        var fullPathToSrcVS2015Net48 =
                            $"{putativeSrc2015Net48}{extension}";

                        var fullPathToSrcVS2017StandardFramework =
                            $"{putativeSrc2017StandardFramework}{extension}";

                        var fullPathToSrcVS2019Net5 =
                            $"{putativeVs2019Net50}{extension}";

                        var fullPathToSrcVS2022Net6 =
                            $"{putativeVs2022Net6}{extension}";

                        var fullPathToSrcVS2022Net6Windows =
                            $"{putativeVs2022Net6Windows}{extension}";

                        var fullPathToSrcVS2022Net6Windows17763 =
                            $"{putativeVs2022Net6Windows17763}{extension}";

                        var fullPathToSrcVS2022Net8 =
                            $"{putativeVs2022Net8}{extension}";

                        var fullPathToSrcVS2022Net8Windows =
                            $"{putativeVs2022Net8Windows}{extension}";

                        var fullPathToSrcVS2022Net8Windows17763 =
                            $"{putativeVs2022Net8Windows17763}{extension}";

                        var fullPathToSrcVS217NetCoreApp20 =
                            $"{putativeVs2017CoreApp20}{extension}";

                        var fullPathToSrcVS217NetCoreApp21 =
                            $"{putativeVs2017CoreApp21}{extension}";

                        var fullPathToSrcVS217NetCoreApp22 =
                            $"{putativeVs2017CoreApp22}{extension}";

                        var fullPathToSrcVS217NetCoreApp30 =
                            $"{putativeVs2017CoreApp30}{extension}";

                        var fullPathToSrcVS217NetCoreApp31 =
                            $"{putativeVs2017CoreApp31}{extension}";

                        // net48 prefers the framework-subfolder layout and falls back to the flat
                        // layout; because of the else-if, at most one of the two is added per
                        // extension. Both go to lib/net48.
                        if (File.Exists(fullPathToSrcVS217Net48))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS217Net48);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS217Net48,
                                target =
                                    Path.Combine("lib", netFramework48Version, assemblyFileNameWithExtension)
                            };

                            // For "Foo.dll" the entry maps the found path to lib\net48\Foo.dll,
                            // joined with the platform's path separator by Path.Combine.
                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2017 format .net framework library file {fileEntry.src} -> {fileEntry.target}.", "itgenmsi423");

                            hasSources =
                                true;

                            // The flag is set and logged only the first time any project produces
                            // a net48 file; later hits just add entries.
                            if (!hasNetFramework48)
                            {
                                hasNetFramework48 =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net framework items according to VS2017 project file.", "itgenmsi424");
                            }
                        }
                        else if (File.Exists(fullPathToSrcVS2015Net48))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS2015Net48);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS2015Net48,
                                target =
                                    Path.Combine("lib", netFramework48Version, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2015 format .net framework root file {fileEntry.src} -> {fileEntry.target}.", "itgenmsi425");

                            hasSources =
                                true;

                            if (!hasNetFramework48)
                            {
                                hasNetFramework48 =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net framework items according to VS2015 project file.", "itgenmsi426");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net framework file '{fullPathToSrcVS2015Net48}' or '{fullPathToSrcVS217Net48}'.", "itgenmsj943");
                        }

                        // This check and the ones after it are independent ifs, not else-ifs. A
                        // project with outputs in several framework folders gets a separate lib/
                        // entry for each.
                        if (File.Exists(fullPathToSrcVS2017StandardFramework))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS2017StandardFramework);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS2017StandardFramework,
                                target =
                                    Path.Combine("lib", netStandard20Version, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2017 format .net standard 2.0 file {fileEntry.src} -> {fileEntry.target}.", "itgenmsi421");

                            hasSources =
                                true;

                            if (!hasNetStandard20)
                            {
                                hasNetStandard20 =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net standard 2.0 items according to Visual Studio project file.", "itgenmsi422");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net standard 2.0 file '{fullPathToSrcVS2017StandardFramework}'.", "itgenmsj944");
                        }

                        if (File.Exists(fullPathToSrcVS2019Net5))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS2019Net5);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS2019Net5,
                                target =
                                    Path.Combine("lib", net5Version, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2019 format .net 5.0 file {fileEntry.src} -> {fileEntry.target}.", "itgenmsi427");

                            hasSources =
                                true;

                            if (!hasNet5)
                            {
                                hasNet5 =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net 5.0 items according to Visual Studio project file.", "itgenmsi428");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net core 5.0 file '{fullPathToSrcVS2019Net5}'.", "itgenmsj945");
                        }

                        if (File.Exists(fullPathToSrcVS2022Net6))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS2022Net6);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS2022Net6,
                                target =
                                    Path.Combine("lib", net6Version, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2022 format .net 6.0 file {fileEntry.src} -> {fileEntry.target}.", "itgenmsi429");

                            hasSources =
                                true;

                            if (!hasNet6)
                            {
                                hasNet6 =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net 6.0 items according to Visual Studio project file.", "itgenmsi430");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net core 6.0 file '{fullPathToSrcVS2022Net6}'.", "itgenmsj946");
                        }

                        // Files from the plain net6.0-windows folder are placed under
                        // lib/net6.0-windows10.0.17763.0, matching ConvertSpecificTo, which maps
                        // this framework's dependency group to the same versioned moniker. The
                        // plain-Windows flag is what gets set.
                        if (File.Exists(fullPathToSrcVS2022Net6Windows))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS2022Net6Windows);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS2022Net6Windows,
                                target =
                                    Path.Combine("lib", net6Version17763, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2022 format .net 6.0-windows file {fileEntry.src} -> {fileEntry.target}.", "itgenmsi823");

                            hasSources =
                                true;

                            if (!hasNet6WindowsVersion)
                            {
                                hasNet6WindowsVersion =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net 6.0-windows items according to Visual Studio project file.", "itgenmsi824");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net core 6.0 windows file '{fullPathToSrcVS2022Net6Windows}'.", "itgenmsj947");
                        }

                        // The versioned Windows folder maps straight to the lib folder of the same
                        // name and sets its own flag. Together with the plain-Windows branch, both
                        // can add entries to the same lib folder.
                        if (File.Exists(fullPathToSrcVS2022Net6Windows17763))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS2022Net6Windows17763);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS2022Net6Windows17763,
                                target =
                                    Path.Combine("lib", net6Version17763, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2022 format .net 6.0-windows with version file {fileEntry.src} -> {fileEntry.target}.", "itgenmsk005");

                            hasSources =
                                true;

                            if (!hasNet6WindowsVersion17763)
                            {
                                hasNet6WindowsVersion17763 =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net 6.0-windows with version items according to Visual Studio project file.", "itgenmsk007");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net core 6.0 windows with version file '{fullPathToSrcVS2022Net6Windows17763}'.", "itgenmsk006");
                        }

                        if (File.Exists(fullPathToSrcVS2022Net8))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS2022Net8);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS2022Net8,
                                target =
                                    Path.Combine("lib", net8Version, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2022 format .net 8.0 file {fileEntry.src} -> {fileEntry.target}.", "itgenmsi827");

                            hasSources =
                                true;

                            if (!hasNet8)
                            {
                                hasNet8 =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net 8.0 items according to Visual Studio project file.", "itgenmsi828");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net core 8.0 file '{fullPathToSrcVS2022Net8}'.", "itgenmsj948");
                        }

                        // Like the net6 case, the plain net8.0-windows folder is packaged under
                        // lib/net8.0-windows10.0.17763.0, in line with ConvertSpecificTo.
                        if (File.Exists(fullPathToSrcVS2022Net8Windows))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS2022Net8Windows);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS2022Net8Windows,
                                target =
                                    Path.Combine("lib", net8Version17763, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2022 format .net 8.0-windows file {fileEntry.src} -> {fileEntry.target}.", "itgenmsi829");

                            hasSources =
                                true;

                            if (!hasNet8WindowsVersion)
                            {
                                hasNet8WindowsVersion =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net 8.0-windows items according to Visual Studio project file.", "itgenmsi830");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net core 8.0 windows file '{fullPathToSrcVS2022Net8Windows}'.", "itgenmsj949");
                        }

                        if (File.Exists(fullPathToSrcVS2022Net8Windows17763))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS2022Net8Windows17763);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS2022Net8Windows17763,
                                target =
                                    Path.Combine("lib", net8Version17763, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2022 format .net 8.0-windows with version file {fileEntry.src} -> {fileEntry.target}.", "itgenmsk008");

                            hasSources =
                                true;

                            if (!hasNet8WindowsVersion17763)
                            {
                                hasNet8WindowsVersion17763 =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net 8.0-windows items according to Visual Studio project file.", "itgenmsk009");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net core 8.0 windows with version file '{fullPathToSrcVS2022Net8Windows17763}'.", "itgenmsk010");
                        }

                        // The netcoreapp folders map one-to-one onto lib folders of the same
                        // moniker and set their own flags.
                        if (File.Exists(fullPathToSrcVS217NetCoreApp20))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS217NetCoreApp20);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS217NetCoreApp20,
                                target =
                                    Path.Combine("lib", netcoreapp20, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2017 format .net core 2.0 file {fileEntry.src} -> {fileEntry.target}.", "itgenmsi431");

                            hasSources =
                                true;

                            if (!hasNetCoreApp20)
                            {
                                hasNetCoreApp20 =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net core 2.0 items according to Visual Studio project file.", "itgenmsi432");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net core 2.0 file '{fullPathToSrcVS217NetCoreApp20}'.", "itgenmsj950");
                        }

                        if (File.Exists(fullPathToSrcVS217NetCoreApp21))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS217NetCoreApp21);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS217NetCoreApp21,
                                target =
                                    Path.Combine("lib", netcoreapp21, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2017 format .net core 2.1 file {fileEntry.src} -> {fileEntry.target}.", "itgenmsi433");

                            hasSources =
                                true;

                            if (!hasNetCoreApp21)
                            {
                                hasNetCoreApp21 =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net core 2.1 items according to Visual Studio project file.", "itgenmsi434");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net core 2.1 file '{fullPathToSrcVS217NetCoreApp21}'.", "itgenmsj951");
                        }

                        if (File.Exists(fullPathToSrcVS217NetCoreApp22))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS217NetCoreApp22);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS217NetCoreApp22,
                                target =
                                    Path.Combine("lib", netcoreapp22, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2017 format .net core 2.2 file {fileEntry.src} -> {fileEntry.target}.", "itgenmsi435");

                            hasSources =
                                true;

                            if (!hasNetCoreApp22)
                            {
                                hasNetCoreApp22 =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net core 2.2 items according to Visual Studio project file.", "itgenmsi436");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net core 2.2 file '{fullPathToSrcVS217NetCoreApp22}'.", "itgenmsj952");
                        }

                        if (File.Exists(fullPathToSrcVS217NetCoreApp30))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS217NetCoreApp30);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS217NetCoreApp30,
                                target =
                                    Path.Combine("lib", netcoreapp30, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2017 format .net core 3.0 file {fileEntry.src} -> {fileEntry.target}.", "itgenmsi437");

                            hasSources =
                                true;

                            if (!hasNetCoreApp30)
                            {
                                hasNetCoreApp30 =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net core 3.0 items according to Visual Studio project file.", "itgenmsi438");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net core 3.0 file '{fullPathToSrcVS217NetCoreApp30}'.", "itgenmsj953");
                        }

                        if (File.Exists(fullPathToSrcVS217NetCoreApp31))
                        {
                            SourceAssemblies.Add(fullPathToSrcVS217NetCoreApp31);

                            var fileEntry = new packageFile()
                            {
                                src =
                                    fullPathToSrcVS217NetCoreApp31,
                                target =
                                    Path.Combine("lib", netcoreapp31, assemblyFileNameWithExtension)
                            };

                            fileList.Add(fileEntry);

                            LogUtility.LogLine(sessionState, $"Add VS2017 format .net core 3.1 file {fileEntry.src} -> {fileEntry.target}.", "itgenmsi439");

                            hasSources =
                                true;

                            if (!hasNetCoreApp31)
                            {
                                hasNetCoreApp31 =
                                    true;

                                LogUtility.LogLine(sessionState, $"Memorize that the specification has .net core 3.1 items according to Visual Studio project file.", "itgenmsi440");
                            }
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, $"No .net core 3.1 file '{fullPathToSrcVS217NetCoreApp31}'.", "itgenmsj954");
                        }
                    }

                    if (!hasSources)
                    {
                        if (!product.ValidWhenNothingToObfuscate)
                        {
                            throw new DeployException(sessionState, "itgenmsi924", $"The folder '{relNet5Bin}' does not contain a deliverable for '{projectName}' to obfuscate in either .NET framework or .NET standard location.",
                                $"Make sure at least one of the following files exists with extensions {String.Join(", ", applicableExtensions)}: '{putativeSrc2015Net48}', '{putativeSrc2017Net48}', '{putativeVs2017CoreApp20}', '{putativeVs2017CoreApp21}', '{putativeVs2017CoreApp22}', '{putativeVs2017CoreApp30}', '{putativeVs2017CoreApp31}', '{putativeSrc2017StandardFramework}', '{putativeVs2019Net50}', '{putativeVs2022Net6}', '{putativeVs2022Net6Windows}', '{putativeVs2022Net6Windows17763}', '{putativeVs2022Net8}', '{putativeVs2022Net8Windows}' and '{putativeVs2022Net8Windows17763}'.");
                        }

                        LogUtility.LogLine(sessionState, $"Found no file to obfuscate, but this product does not mind.", "itgenmsi443");
                    }

                    LogUtility.LogLine(sessionState, $"Found files to obfuscate.", "itgenmsj333");
                }
                else
                {
                    LogUtility.LogLine(sessionState, $"Project '{projectName}' is skipped completely.", "itgenmsi444");
                }

                // Only projects that are neither internal nor reference projects contribute
                // package references. Each one's project file is parsed again from disk by
                // GetDependencies.
                if (!isReference && !isInternalProject)
                {
                    var dependenciesOverExplicitBegin =
                        GetDependencies(sessionState, projectFile);

                    foreach (var groupToPrepare in dependenciesOverExplicitBegin)
                    {
                        foreach (var dependency in groupToPrepare.Dependencies)
                        {
                            // Each dependency is filed under the framework its ItemGroup condition
                            // named, or under the "any" key when there was no condition.
                            dependencyGroups.AddOrKeep(sessionState, groupToPrepare.TargetFramework, dependency);

                            // Here a prerelease dependency in a production release is only logged.
                            // The hard failure comes from the check after the loop.
                            if (!isPrerelease && SemVersion.IsPrereleaseDependency(dependency.version))
                            {
                                LogUtility.LogLine(sessionState, $"Target frame work '{dependency.targetFrameWork}' used in '{dependency.projectFile}' has a pre-release dependency for production release: {dependency.id} {dependency.version}.", "itgenmsi445");
                            }
                        }
                    }
                }
                else
                {
                    LogUtility.LogLine(sessionState, $"There is no check on dependencies of project '{projectFile}'.", "itgenmsi446");
                }
            } // foreach projects

            // This check runs only after every project's AssemblyInfo has been saved, so a single
            // run updates all of them before stopping. No nuspec is written; the build must be
            // repeated before the package is generated again.
            if (assemblyUpdateCounter > 0)
            {
                if (assemblyUpdateCounter == 1)
                {
                    // The version and project named in the message come from the variables left by
                    // the last loop iteration.
                    throw new DeployException(sessionState, "itgenmsi925", $"An AssemblyInfo file has been updated to version {newReleaseVersionAssemblyFile}. It was {assemblyInfoLastBuildVersion} in project '{projectName}'. Please rebuild or clean/build solution again to ensure this version is included in the setup program.");
                }

                throw new DeployException(sessionState, "itgenmsi926", $"The AssemblyInfo files have been updated to version {newReleaseVersionAssemblyFile}. For instance, it was {assemblyInfoLastBuildVersion} in project '{projectName}'. Please rebuild or clean/build solution again to ensure this version is included in the setup program.");
            }
            else
            {
                LogUtility.LogLine(sessionState, $"The AssemblyInfo files are up-to-date.", "itgenmsi447");
            }

			///////////////////////
			// Prerelease checks //
			///////////////////////
			var preReleaseDependencies =
				dependencyGroups.GetDependencies().Where(c => SemVersion.IsPrereleaseDependency(c.version));

			// A production version (not prerelease by SemVersion.IsPrereleaseDependency) fails if
			// any merged dependency has a prerelease version; the message lists each one with its
			// project file and framework. A prerelease package accepts such dependencies.
			if (preReleaseDependencies.Any())
			{
				if (!isPrerelease)
                {
                    var listOfPrereleaseDependencies =
						String.Join(", ", preReleaseDependencies.Select(c => $"{c.id} {c.version} ({c.projectFile}, {c.targetFrameWork})"));

                    throw new DeployException(sessionState, "itgenmsi927",
						$"The package is requested as a production release, but it has pre-release dependencies. Do not release. The pre-release dependencies are not obfuscated when they are internal-only. List of pre-release dependencies: {listOfPrereleaseDependencies}");
				}
				else
				{
                    LogUtility.LogLine(sessionState, "This release is a pre-release, so it's OK to have pre-release dependencies.", "itgenmsi448");
                }

			}
			else
			{
                LogUtility.LogLine(sessionState, "There are no pre-release dependencies.", "itgenmsi449");
            }

			/////////////////////////////
			// Lower State Order Tests //
			/////////////////////////////
			if (dependencyGroups.GetDependencies().Any())
			{
				// Every dependency version is mapped to a process state order, and the smallest is
				// compared with the package's own. For example, dependency orders 2 and 4 against
				// a package order of 3 give a minimum of 2, which is lower, so the run stops and
				// names the dependencies at order 2.
				var providedMinimumStateOrder =
						dependencyGroups.GetDependencies().Min(c => SemVersion.GetProcessStateOrder(sessionState, c.version, c.id));

				var releaseStateOrder =
					    SemVersion.GetProcessStateOrder(sessionState, packageMetaData.version, packageMetaData.id);

				if (providedMinimumStateOrder < releaseStateOrder)
				{
					var listLowerStateDependencies =
                        String.Join(", ", dependencyGroups.GetDependencies().Where(c => SemVersion.GetProcessStateOrder(sessionState, c.version, c.id) == providedMinimumStateOrder).Select(c => $"{c.id}-{c.version}"));

                    throw new DeployException(sessionState, "itgenmsi928",
						$"The package is requested as release state order '{releaseStateOrder}', but it has dependencies with state order '{providedMinimumStateOrder}'. Do not release. Not all dependencies are not obfuscated. First use a version with a higher state of: {listLowerStateDependencies}");
				}
				else
				{
                    LogUtility.LogLine(sessionState, "There are no lower state order dependencies.", "itgenmsi450");
                }
			}
			else
			{
                LogUtility.LogLine(sessionState, "There are no dependencies.", "itgenmsi451");
            }

			/////////////////////////////
			// Internal-Only Tests //
			/////////////////////////////
			var internalOnlyDependencies =
				dependencyGroups.GetDependencies().Where(c => SemVersion.IsInternalOnlyDependency(c.version));

			// A package whose own version is not internal-only may not depend on internal-only
			// versions; if the package is itself internal-only, such dependencies are accepted and
			// logged.
			if (internalOnlyDependencies.Any())
			{
				if (!SemVersion.IsInternalOnlyDependency(packageMetaData.version))
				{
					var listOfInternalOnlyDependencies =
						String.Join(", ", internalOnlyDependencies.Select(c => $"{c.id}"));

                    throw new DeployException(sessionState, "itgenmsi929",
						$"The package is requested as a non-internal release, but it has internal-only dependencies. Do not release. The internal-only dependencies are not obfuscated. List of internal-only dependencies: {listOfInternalOnlyDependencies}");
				}
				else
				{
                    LogUtility.LogLine(sessionState, "This release is internal release-only, so it's OK to have internal release-only dependencies.", "itgenmsi452");
                }

			}
			else
			{
                LogUtility.LogLine(sessionState, "There are no internal release-only dependencies.", "itgenmsi453");
            }

			/////////////////
			// Add Package //
			/////////////////
			var dependencies =
				new packageMetadataDependencies();

			// Collects the dependencyGroup objects that become dependencies.Items; one is added
			// per framework that passes the checks below.
			var specDependencies =
				new List<object>();

			// The unconditional references, or null when no eligible project had an ItemGroup
			// without a Condition.
			var grpMetadataAnyCommon =
				dependencyGroups.GetTargetFrameworkDependencyGroup(sessionState, STANDARD_TAG_NET_ANY);

			// The list order is fixed by the sequence of ifs below, not by discovery order, and it
			// becomes the order of the dependency groups in the nuspec.
			var frameworks =
				new List<String>();

			if (hasNetCoreApp20)
			{
				frameworks.Add(netcoreapp20);
			}
			if (hasNetCoreApp21)
			{
				frameworks.Add(netcoreapp21);
			}
			if (hasNetCoreApp22)
			{
				frameworks.Add(netcoreapp22);
			}
			if (hasNetCoreApp30)
			{
				frameworks.Add(netcoreapp30);
			}
			if (hasNetCoreApp31)
			{
				frameworks.Add(netcoreapp31);
			}
			if (hasNetStandard20)
			{
				frameworks.Add(netStandard20Version);
			}
			if (hasNet5)
			{
				frameworks.Add(net5Version);
			}
			if (hasNet6)
			{
				frameworks.Add(net6Version);
			}
            if (hasNet6WindowsVersion)
            {
				frameworks.Add(net6WindowsVersion);
			}
			if (hasNet6WindowsVersion17763)
			{
				frameworks.Add(net6Version17763);
			}
			if (hasNet8)
			{
				frameworks.Add(net8Version);
			}
            if (hasNet8WindowsVersion)
            {
				frameworks.Add(net8WindowsVersion);
			}
			if (hasNet8WindowsVersion17763)
			{
				frameworks.Add(net8Version17763);
			}
			if (hasNetFramework48)
			{
				// net48 is listed as "net4.8" because DeterminePlatform files references with a
				// 'net48' condition under that value, so the group lookup below finds them.
				frameworks.Add("net4.8");
			}

			foreach (var framework in frameworks)
			{
				LogUtility.LogLine(sessionState, $"Analze whether to include target framework '{framework}' in specification.", "itgenmsi826");

				// Determine the set of dependencies from the folders encountered in projects having the framework; each framework must be build with the same dependencies
				// since you may not / should not distribute differences in dependencies with the same project / nuget product.
				var grpMetadata =
					dependencyGroups.GetTargetFrameworkDependencyGroup(sessionState, framework);

				// Three outcomes: a framework with its own references gets them plus the "any"
				// references; one with only "any" references gets those alone; one with neither
				// gets no dependencyGroup element at all.
				if (grpMetadata != null)
				{
					var dependencyGroup =
						new dependencyGroup();

                    // Plain Windows monikers are written as their 10.0.17763.0 form, so the
                    // group's target framework matches the lib folder those files were placed in.
                    dependencyGroup.targetFramework =
						ConvertSpecificTo(framework);

                    // Specific references come first, then the common ones. Concat does not remove
                    // duplicates, so an id present in both groups appears twice.
                    var concatenatedDependencies = grpMetadataAnyCommon != null
						? grpMetadata.Dependencies.Concat(grpMetadataAnyCommon.Dependencies).ToArray()
						: grpMetadata.Dependencies.ToArray()
						;

                    dependencyGroup.dependencyList =
						concatenatedDependencies;

                    specDependencies.Add(dependencyGroup);

					LogUtility.LogLine(sessionState, $"Added NuGet dependency group for .net '{framework}'.", "itgenmsi454");
                }
				else if (grpMetadataAnyCommon != null)
				{
					var dependencyGroup =
						new dependencyGroup();

					dependencyGroup.targetFramework =
						ConvertSpecificTo(framework);

					dependencyGroup.dependencyList =
						grpMetadataAnyCommon.Dependencies.ToArray();

                    specDependencies.Add(dependencyGroup);

					LogUtility.LogLine(sessionState, $"Added default elements solely to NuGet dependency group for framework '{framework}'.", "itgenmsi455");
                }
				else
				{
					LogUtility.LogLine(sessionState, $"Framework '{framework}' has no dependencies, nor are there any defaults.", "itgenmsi456");
                }
			}

			// Setting Items after the loop means a run with no qualifying framework still writes
			// an empty dependencies element.
			dependencies.Items =
				specDependencies.ToArray();

			packageMetaData.dependencies =
				dependencies;

			specNuGet.metadata =
				packageMetaData;

			specNuGet.files =
				fileList.ToArray();

			// The nuspec goes to NuGetNuspecTargetFolder under NuGetNuspecFileName. Deleting an
			// existing file first affects only which message is logged, since the StreamWriter
			// below creates the file afresh either way.
			var fullPathToTemplateNuGetSpec =
				Path.Combine(product.NuGetNuspecTargetFolder, product.NuGetNuspecFileName);

			if (File.Exists(fullPathToTemplateNuGetSpec))
            {
				File.Delete(fullPathToTemplateNuGetSpec);

                LogUtility.LogLine(sessionState, $"Replace NuGet specification file '{fullPathToTemplateNuGetSpec}' with new contents, including {specNuGet.files.Length:N0} files.", "itgenmsi457");
			}
			else
            {
                LogUtility.LogLine(sessionState, $"Create NuGet specification file '{fullPathToTemplateNuGetSpec}' with contents, including {specNuGet.files.Length:N0} files.", "itgenmsi458");
            }

			// The package type's XML serialization attributes decide the element names and layout
			// of the written nuspec.
			var x2 = new XmlSerializer(typeof(package));

			// The using block disposes the writer, which flushes and closes the file before the
			// object is returned.
			using (TextWriter writer = new StreamWriter(fullPathToTemplateNuGetSpec))
			{
				x2.Serialize(writer, specNuGet);
			}

			return specNuGet;
		}

		/// <summary>
		/// Only the two plain Windows monikers change. "net6.0-windows" becomes
		/// "net6.0-windows10.0.17763.0"; anything else, including already versioned monikers, is
		/// returned unchanged.
		/// </summary>
		private String ConvertSpecificTo(String nanoFramework)
		{
			return
				nanoFramework == "net6.0-windows" || nanoFramework == "net8.0-windows"
				? $"{nanoFramework}10.0.17763.0"
				: nanoFramework
                ;
		}

		/// <summary>
		/// from project file.
		/// </summary>
		public static DependencyGroups GetDependencies(SessionState sessionState, String projectFileAbsolutePath)
		{
            LogUtility.LogLine(sessionState, $"Determine dependencies of project '{projectFileAbsolutePath}'.", "itgenmsi459");

            // References are grouped by the framework derived from each ItemGroup condition. The
            // method reads the file straight from disk and does not use GenerateSpecification's
            // state, so it can be called on its own.
            var result = new DependencyGroups();

            // File.ReadAllText throws if the file is missing, and an empty file is rejected right
            // after. Encoding detection strips a byte-order mark, so it does not interfere with
            // the format test below.
            var fileContents =
				File.ReadAllText(projectFileAbsolutePath);

			if (String.IsNullOrEmpty(fileContents))
			{
                throw new DeployException(sessionState, "itgenmsi930", $"The project file '{projectFileAbsolutePath}' is empty.");
			}

			// Package ids in this list are skipped silently and never become dependencies.
			var exceptions = new List<String>()
				{
					"Antlr4.CodeGenerator",
				};

			// An SDK-style project begins with "<Project" and is read with the 2017 model.
			// Anything else, such as a file starting with an XML declaration or with leading
			// whitespace, goes to the 2015 model.
			if (fileContents.StartsWith("<Project"))
			{
				LogUtility.LogLine(sessionState, "The project file is in the Visual Studio 2017 format.", "itgenmsi460");

                // The text already read is wrapped in a read-only UTF-8 memory stream for
                // XmlSerializer, instead of opening the file a second time.
                Stream stream2017 = new MemoryStream(Encoding.UTF8.GetBytes(fileContents), false);

				var serializer =
					new XmlSerializer(typeof(Project));

                Project projectVisualStudio2017;

                try
                {
                    projectVisualStudio2017 =
                        (Project)serializer.Deserialize(stream2017);
                }
                catch (Exception e)
                {
                    throw new DeployException(sessionState, "itgenmsi931", $"Could not de-serialize XML in Visual Studio 2017 format in '{projectFileAbsolutePath}'.", null, null, null, e);
                }

				// A project without ItemGroups yields an empty result rather than an error.
				if (projectVisualStudio2017.ItemGroup != null)
				{
					foreach (var itemGroup in projectVisualStudio2017.ItemGroup)
					{
						// The condition is mapped before checking for PackageReference entries. An
						// ItemGroup with an unrecognized condition therefore throws even if it
						// holds no package references.
						var dependencyDefinedForFramework =
							DeterminePlatform(sessionState, itemGroup.Condition, projectFileAbsolutePath);

						if (itemGroup.PackageReference != null)
						{
							foreach (var packageReference in itemGroup.PackageReference)
							{
								var packageId =
									packageReference.Include;

								// A reference with no Include attribute (null) is skipped. An
								// Include that is present but empty throws the error just below.
								if (packageId != null && !exceptions.Contains(packageId))
								{
									if (String.IsNullOrEmpty(packageId))
									{
                                        throw new DeployException(sessionState, "itgenmsi932", $"Included Visual Studio 2017 dependency has no ID. Project file: {projectFileAbsolutePath}.");
                                    }

									// The version may come from the Version attribute or a child
									// Version element; the attribute wins when both are given. If
									// neither has text, the run stops.
									var packageVersion =
										packageReference.VersionAttribute;

									if (String.IsNullOrEmpty(packageVersion))
									{
										packageVersion =
											packageReference.VersionElement;
									}

									if (String.IsNullOrEmpty(packageVersion))
									{
                                        throw new DeployException(sessionState, "itgenmsi933", $"Included Visual Studio 2017 dependency '{packageId}' has no version as attribute or element. Please make sure that the PackageReference tag has a version. Project file: {projectFileAbsolutePath}.");
                                    }

									var dependencyPackage =
										new dependency();

									dependencyPackage.id =
										packageId;

									dependencyPackage.version =
										packageVersion;

									dependencyPackage.projectFile =
										projectFileAbsolutePath;

									dependencyPackage.targetFrameWork =
										dependencyDefinedForFramework;

									LogUtility.LogLine(sessionState, $"Found Visual Studio 2017 dependency on '{dependencyPackage.id}', version {dependencyPackage.version}. Target framework: {dependencyDefinedForFramework}.", "itgenmsi461");

									// Each reference is filed under the framework from its
									// ItemGroup condition; AddOrKeep decides what happens when the
									// same id arrives twice.
									result.AddOrKeep(sessionState, dependencyDefinedForFramework, dependencyPackage);
								}
							}
						}
					}
				}
			}
			else
			{
				// The older project format follows the same rules as the branch above, using the
				// VisualStudio2015.Project model, with its own error codes.
				LogUtility.LogLine(sessionState, "The project file is in the Visual Studio 2015 format.", "itgenmsi462");

                Stream stream2015 = new MemoryStream(Encoding.UTF8.GetBytes(fileContents), false);

				var serializer =
					new XmlSerializer(typeof(VisualStudio2015.Project));

                VisualStudio2015.Project projectVisualStudio2015;

                try
                {
                    projectVisualStudio2015 =
                        (VisualStudio2015.Project)serializer.Deserialize(stream2015);
                }
                catch (Exception e)
                {
                    throw new DeployException(sessionState, "itgenmsi934", $"Could not de-serialize XML in Visual Studio 2015 format in '{projectFileAbsolutePath}'.", null, null, null, e);
                }

				if (projectVisualStudio2015.ItemGroup != null)
				{
					foreach (var itemGroup in projectVisualStudio2015.ItemGroup)
					{
						var dependencyDefinedForFramework =
							DeterminePlatform(sessionState, itemGroup.Condition, projectFileAbsolutePath);

						if (itemGroup.PackageReference != null)
						{
							foreach (var packageReference in itemGroup.PackageReference)
							{
								var packageId =
									packageReference.Include;

								if (packageId != null && !exceptions.Contains(packageId))
								{
									if (String.IsNullOrEmpty(packageId))
									{
                                        throw new DeployException(sessionState, "itgenmsi935", $"Included Visual Studio 2015 dependency has no ID. Project file: {projectFileAbsolutePath}.");
                                    }

									var packageVersion =
										packageReference.VersionAttribute;

									if (String.IsNullOrEmpty(packageVersion))
									{
										packageVersion =
											packageReference.VersionElement;
									}

									if (String.IsNullOrEmpty(packageVersion))
									{
                                        throw new DeployException(sessionState, "itgenmsi936", $"Included Visual Studio 2015 dependency '{packageId}' has no version as attribute or element. Please make sure that the PackageReference tag has a version. Project file: {projectFileAbsolutePath}.");
                                    }

									var dependencyPackage =
										new dependency();

									dependencyPackage.id =
										packageId;

									dependencyPackage.version =
										packageVersion;

									dependencyPackage.projectFile =
										projectFileAbsolutePath;

									dependencyPackage.targetFrameWork =
										dependencyDefinedForFramework;

									result.AddOrKeep(sessionState, dependencyDefinedForFramework, dependencyPackage);

									LogUtility.LogLine(sessionState, $"Found Visual Studio 2015 dependency on '{dependencyPackage.id}', version {dependencyPackage.version}. Target framework: {dependencyDefinedForFramework}.", "itgenmsi463");
								}
							}
						}
					}
				}
			}

            LogUtility.LogLine(sessionState, $"Dependency analysis of project {projectFileAbsolutePath}: {result.ToString()}", "itgenmsi464");

            return result;
		}

		/// <summary>
		/// Keys keep their single quotes so that a match covers a whole moniker. "'net6.0'" is not
		/// found inside "'net6.0-windows'", so a single-framework condition matches at most one
		/// key. The net48 key maps to "net4.8", the name used in the frameworks list.
		/// </summary>
		static Dictionary<String, String> mapToNanoFramework = new Dictionary<String, String>()
				{
					{ "'net48'", "net4.8" },
					{ "'netstandard2.0'", "netstandard2.0" },
					{ "'net5.0'", "net5.0" },
					{ "'net6.0'", "net6.0" },
					{ "'net6.0-windows'", "net6.0-windows" },
					{ "'net8.0'", "net8.0" },
					{ "'net8.0-windows'", "net8.0-windows" },
					{ "'netcoreapp2.0'", "netcoreapp2.0" },
					{ "'netcoreapp2.1'", "netcoreapp2.1" },
					{ "'netcoreapp2.2'", "netcoreapp2.2" },
					{ "'netcoreapp3.0'", "netcoreapp3.0" },
					{ "'netcoreapp3.1'", "netcoreapp3.1" },
					{ "'net6.0-windows10.0.17763.0'", "net6.0-windows10.0.17763.0" },
					{ "'net8.0-windows10.0.17763.0'", "net8.0-windows10.0.17763.0" },
				};

		// Sample2:  'Condition'== 'netcoreapp3.1'
		// Sample3:  'Condition'== 'net48'
		// Sample4:  Condition="'$(TargetFramework)'=='netstandard2.0'"
		// Sample:   Condition="'$(TargetFramework)'=='netstandard2.0'"
		// Sample:   Condition="'$(TargetFramework)'=='net6.0'"
		// Sample:   Condition="'$(TargetFramework)'=='net6.0-windows' ..."
		// Sample:   Condition="'$(TargetFramework)'=='net6.0-windows10.0.17763.0' ..."
		// Sample:   Condition="'$(TargetFramework)'=='net8.0'"
		// Sample:   Condition="'$(TargetFramework)'=='net8.0-windows' ..."
		// Sample:   Condition="'$(TargetFramework)'=='net8.0-windows10.0.17763.0' ..."
		private static String DeterminePlatform(SessionState sessionState, String condition, String projectFileAbsolutePath)
		{
			// Sample:   Condition="'$(TargetFramework)'=='net6.0-windows'"
			// Sample:   Condition="'$(TargetFramework)'=='net8.0-windows'"
			if (condition == null || String.IsNullOrEmpty(condition))
			{
				// An ItemGroup with no condition applies to every framework, so it is filed under
				// the shared "any" key.
				return STANDARD_TAG_NET_ANY;
			}

			// For the condition "'$(TargetFramework)'=='net8.0-windows'" the key
			// "'net8.0-windows'" matches and "net8.0-windows" is returned. A framework written
			// without single quotes, or a condition on something else such as
			// "'$(Configuration)'=='Release'", finds no key and falls through to the exception.
			foreach (var pair in mapToNanoFramework)
			{
				var vsFramework = pair.Key;
				var nanoFramework = pair.Value;

				if (condition.Contains(vsFramework))
				{
					return nanoFramework;
				}
			}

            throw new DeployException(sessionState, "itgenmsi937", $"A condition in a Visual Studio project file '{projectFileAbsolutePath}' condition could not be mapped to a .net release: '{condition}'.");
        }
    }
}

/*
 * Holds the lines of an assembly info C# source file in memory, extracts its AssemblyFileVersion
 * value, and lets callers rework the version and descriptive attribute lines before writing them
 * out. The constructor reads the file once into _contents and sets AssemblyFileVersion.
 * IncrementVersionBuild and RewriteAssembly each filter _contents, build a new line list from it
 * and replace _contents, and IncrementVersionBuild also replaces AssemblyFileVersion. Nothing
 * touches disk again until Save, which may write to a different path than the one read. Problems
 * surface as DeployException carrying a message code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Draritix.Deploy.DotBlur;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Semver;
using Draritix.Deploy.Specification;
using Microsoft.Build.Construction;

namespace Draritix.Deploy.MSBuild;

public class AssemblyInfoContents
{
  /// <summary>
  /// Capture group 1 takes the text between the quotes; being greedy, it reaches the last ")] on
  /// the line.
  /// </summary>
  private static Regex _assemblyFileVersionRegex = new Regex(@"\[assembly: AssemblyFileVersion\(""(.*)""\)\]");
  private static Regex _assemblyVersionRegex = new Regex(@"\[assembly: AssemblyVersion\(""(.*)""\)\]");

  private string _assemblyFileVersion;
  /// <summary>
  /// Working copy of the file's lines: set by the constructor, replaced by IncrementVersionBuild
  /// and RewriteAssembly, and written out by Save.
  /// </summary>
  String[] _contents;
  private String _sourceFilePath;

  public string AssemblyFileVersion
  {
    get { return _assemblyFileVersion; }
    set { _assemblyFileVersion = value; }
  }

  /// <summary>
  /// Parses the current AssemblyFileVersion on each call, so after IncrementVersionBuild it
  /// reflects the new value; any parse exception is rethrown as DeployException naming the value
  /// and the source file.
  /// </summary>
  public SemVersion GetAssemblyFileSemVersion(SessionState sessionState)
  {
    try
    {
      return SemVersion.Parse(AssemblyFileVersion);
    }
    catch (Exception e)
    {
      throw new DeployException(sessionState, "itgenmsi904", $"Could not determine semantic version of version '{AssemblyFileVersion}', used in file '{SourceFilePath}'.", null, null, null, e);
    }
  }

  public string SourceFilePath
  {
    get { return _sourceFilePath; }
    private set { _sourceFilePath = value; }
  }

  public AssemblyInfoContents(
    SessionState sessionState,
    string filePath)
  {
    if (string.IsNullOrEmpty(filePath))
    {
      throw new DeployException(sessionState, "itgenmsi905", "The assembly info file path is missing.");
    }

    if (!File.Exists(filePath))
    {
      throw new DeployException(sessionState, "itgenmsi906", $"The assembly info file '{filePath}' does not exist.");
    }

    SourceFilePath = filePath;

    _contents = File.ReadAllLines(SourceFilePath);

    // Only handle actual code and skip comment.
    // That is fragile for escaped comment tags.
    String assemblyFileVersionLine = _contents
      .Where(l => Regex.Replace(l, "//.*", "").Contains("AssemblyFileVersion"))
      .FirstOrDefault();

    // The filter strips everything from the first // before testing for AssemblyFileVersion, and
    // FirstOrDefault takes the first hit or null; null means no line names the attribute outside a
    // line comment.
    if (string.IsNullOrEmpty(assemblyFileVersionLine))
    {
      throw new DeployException(sessionState, "itgenmsi907", $"The assembly info file '{filePath}' does not contain a assembly file version attribute.");
    }

    // Replace keeps any text outside the match and works on the unstripped line, so only a line
    // holding just the attribute yields the bare version: [assembly: AssemblyFileVersion("1.2.3")]
    // gives 1.2.3, while a trailing // note would stay attached.
    AssemblyFileVersion = _assemblyFileVersionRegex.Replace(assemblyFileVersionLine, "$1");
  }

  /// <summary>
  /// Raises the build component of AssemblyFileVersion by buildSteps, optionally overriding major,
  /// minor and patch, keeps the prerelease label, and stores the new version in
  /// AssemblyFileVersion.
  /// </summary>
  public void IncrementVersionBuild(
    SessionState sessionState,
    int? requiredMajor = null,
    int? requiredMinor = null,
    int? requiredPatch = null,
    int? buildSteps = null)
  {
    // A null buildSteps means a step of one; zero or negative values are used as given.
    buildSteps = buildSteps ?? 1;

    LogUtility.LogLine(sessionState, $"Increment build version by {buildSteps:N0} of '{SourceFilePath}'.", "itgenmsi678");

    List<String> updatedCode = _contents
      .Where(l =>
        !l.Contains("AssemblyVersion") &&
        !l.Contains("AssemblyFileVersion") && 
        !l.Contains("AssemblyInformationalVersion") &&
        !l.Contains("#pragma warning disable 7035") &&
        !l.Contains("#pragma warning restore 7035")
        )
      .ToList();

    SemVersion sv;

    try
    {
      sv = SemVersion.Parse(AssemblyFileVersion);
    }
    catch (Exception e)
    {
      throw new DeployException(sessionState, "itgenmsi908", $"Could not determine semantic version of version '{AssemblyFileVersion}', used in file '{SourceFilePath}'.", null, null, null, e);
    }

    // A null result from Parse, as opposed to an exception, gets its own message code.
    if (sv == null)
    {
      throw new DeployException(sessionState, "itgenmsj150", $"Could not parse assembly file version '{AssemblyFileVersion}'.");
    }

    // Convert.ToInt32 maps a null Build to 0 and throws an unwrapped FormatException for
    // non-numeric text.
    int oldBuild = Convert.ToInt32(sv.Build);
    int buildNumber = oldBuild + buildSteps.Value;

    // Each override replaces a single component without resetting the lower ones: 1.4.2 build 17
    // with buildSteps 3 and requiredMinor 5 gives 1.5.2 build 20.
    int majorNumber = requiredMajor ?? sv.Major;
    int minorNumber = requiredMinor ?? sv.Minor;
    int patchNumber = requiredPatch ?? sv.Patch;

    SemVersion svNew = new SemVersion(majorNumber, minorNumber, patchNumber, sv.Prerelease, $"{buildNumber}");
    String assemblyFileVersionNew = svNew.ToString();
    // The four-part form drops prerelease and build and pins the last field to 0, so 1.5.2 with
    // build 20 gives 1.5.2.0.
    String assemblyVersionRawNew = $"{svNew.Major}.{svNew.Minor}.{svNew.Patch}.0";

    updatedCode.Append(@"[assembly: AssemblyInformationalVersion(""" + assemblyFileVersionNew + @""")]");
    updatedCode.Append(@"[assembly: AssemblyVersion(""" + assemblyVersionRawNew + @""")]");
    updatedCode.Append(@"#pragma warning disable 7035");
    updatedCode.Append(@"[assembly: AssemblyFileVersion(""" + assemblyFileVersionNew + @""")]");
    updatedCode.Append(@"#pragma warning restore 7035");

    AssemblyFileVersion = assemblyFileVersionNew;
    _contents = updatedCode.ToArray();

    LogUtility.LogLine(sessionState, $"Move version from {sv} to {svNew}.", "itgenmsi355");
  }

  /// <summary>
  /// Rebuilds the descriptive assembly attributes from the product specification: lines naming them
  /// and any // HEADER lines are dropped, and a fresh header block is placed in front; only
  /// _contents changes, not the file.
  /// </summary>
  public void RewriteAssembly(
    SessionState sessionState,
    Product productSpecification,
    string assemblyInfoFilePath,
    ProjectInSolution pjt)
  {
    if (productSpecification == null)
    {
      throw new DeployException(sessionState, "itgenmsi909", "Product specification is missing.");
    }

    LogUtility.LogLine(sessionState, $"Rewrite assembly info for '{productSpecification.ProductName}', source file '{SourceFilePath}'.", "itgenmsi356");

    // Extended attributes are skipped for six fixed NuGet package ids and for projects whose name
    // ends in .Setup, .Starter or .Installer; all tests are case-sensitive, so a name ending in
    // .setup still counts as enhanced.
    bool enhancedInfo = productSpecification.NuGetPackageId != "Draritix.Deploy" &&
                        productSpecification.NuGetPackageId != "Draritix.UnitTest.Base" &&
                        productSpecification.NuGetPackageId != "Draritix.UnitTest.Constants" &&
                        productSpecification.NuGetPackageId != "Draritix.Optimizer" &&
                        productSpecification.NuGetPackageId != "Draritix.Build.Tool" &&
                        productSpecification.NuGetPackageId != "Draritix.DataGenerator" &&
                        !pjt.ProjectName.EndsWith(".Setup") &&
                        !pjt.ProjectName.EndsWith(".Starter") &&
                        !pjt.ProjectName.EndsWith(".Installer");
    // The filter covers the attribute names and marker comments that appear in the strings below,
    // plus the // HEADER prefix; Contains matches anywhere in a line, whereas the StartsWith
    // checks need the text at column zero, so an indented [assembly: AssemblyLicensee line is
    // kept.
    List<string> updatedCode = _contents
      .Where(l =>
        !l.Contains("[assembly: AssemblyBuildDate(") &&
        !l.Contains("[assembly: AssemblyBuildDateUtc(") &&
        !l.Contains("[assembly: AssemblyCompany(") &&
        !l.Contains("[assembly: AssemblyConnection(") &&
        !l.Contains("[assembly: AssemblyCopyright(") &&
        !l.Contains("[assembly: AssemblyCopyrightComplete(") &&
        !l.Contains("[assembly: AssemblyDataProvider(") &&
        !l.Contains("[assembly: AssemblyDescription(") &&
        !l.Contains("[assembly: AssemblyDescriptionShort(") &&
        !l.Contains("[assembly: AssemblyObfuscated(") &&
        !l.Contains("[assembly: AssemblyPredefinedObfuscationSetting(") &&
        !l.Contains("[assembly: AssemblyProduct(") &&
        !l.Contains("[assembly: AssemblyRelease(") &&
        !l.Contains("[assembly: AssemblyTitle(") &&
        !l.Contains("[assembly: AssemblyTrademark(") &&
        !l.Contains("[assembly: AssemblyWindowsDomains(") &&
        !l.Contains("[assembly: AssemblyWindowsUsers(") &&
        !l.Contains("[assembly: AssemblyApplication(") &&
        !l.Contains("[assembly: AssemblyFreeText(") &&
        !l.Contains("[assembly: AssemblyBuildTag(") &&
        !l.Contains("[assembly: AssemblyBuildConfiguration(") &&
        !l.Contains("// Auto-generated lines:") && 
        !l.Contains("// Auto-generated lines with extended attributes (adapt RewriteAssembly to exclude these):") && 
        !l.StartsWith("// HEADER") &&
        !l.Contains("AssemblyBuildStatus(") &&
        !l.StartsWith("[assembly: AssemblyDealer") &&
        !l.StartsWith("[assembly: AssemblyLicensee") &&
        !l.StartsWith("[assembly: AssemblyLicense") &&
        !l.StartsWith("[assembly: AssemblyLicensor") &&
        !l.StartsWith("[assembly: AssemblySupporter")
      )
      .ToList();

    updatedCode.Append(@"// Auto-generated lines:");
    updatedCode.Append(@"[assembly: AssemblyCompany(""" + productSpecification.AssemblyInfoCompany + @""")]");
    updatedCode.Append(@"[assembly: AssemblyTitle(""" + productSpecification.AssemblyInfoTitle + @""")]");
    updatedCode.Append(@"[assembly: AssemblyProduct(""" + productSpecification.AssemblyInfoProduct + @""")]");
    updatedCode.Append(@"[assembly: AssemblyTrademark(""" + productSpecification.AssemblyInfoTrademark + @""")]");
    updatedCode.Append(@"[assembly: AssemblyCopyright(""" + productSpecification.AssemblyInfoCopyright + @""")]");
    updatedCode.Append(@"[assembly: AssemblyDescription(""" + productSpecification.AssemblyInfoDescription + @""")]");

    if (enhancedInfo)
    {
      updatedCode.Append(@"// Auto-generated lines with extended attributes (adapt RewriteAssembly to exclude these):");
      // AssemblyApplication takes the label unquoted, so KnownApplicationLabel must already be a
      // valid C# expression; a null or empty label skips this entry.
      if (!string.IsNullOrEmpty(productSpecification.KnownApplicationLabel))
      {
        updatedCode.Append(@"[assembly: AssemblyApplication(" + productSpecification.KnownApplicationLabel + ")]");
      }
      // UtcNow is read once so year through second describe the same instant; separate reads could
      // straddle a minute or day boundary.
      DateTime buildDateUtc = DateTime.UtcNow;
      updatedCode.Append($@"[assembly: AssemblyBuildDateUtc({buildDateUtc.Year}, {buildDateUtc.Month}, {buildDateUtc.Day}, {buildDateUtc.Hour}, {buildDateUtc.Minute}, {buildDateUtc.Second})]");
      // Only the major part of ProductVersion is used, as a quoted string: version 3.2.1 gives
      // "3".
      updatedCode.Append(@"[assembly: AssemblyRelease(" + $"\"{productSpecification.ProductVersion.Major}\"" + @")]");
      updatedCode.Append(@"[assembly: AssemblyDescriptionShort(""" + productSpecification.ProductName + @""")]");
      updatedCode.Append(@"[assembly: AssemblyCopyrightComplete(""" + productSpecification.Copyright + @""")]");
      updatedCode.Append(@"[assembly: AssemblyWindowsDomains(""" + @""")]");
      updatedCode.Append(@"[assembly: AssemblyWindowsUsers(""" + @""")]");
      updatedCode.Append(@"[assembly: AssemblyDataProvider(""" + @""")]");
      updatedCode.Append(@"[assembly: AssemblyConnection(""" + @""")]");
      updatedCode.Append(@"[assembly: AssemblyObfuscated(" + productSpecification.Obfuscate.ToString().ToLower() + @")]");
      updatedCode.Append(@"[assembly: AssemblyPredefinedObfuscationSetting(""" + productSpecification.ObfuscationSetting?.PredefinedName + @""")]");
    }

    // The capacity matches the six entries appended on either path: two // HEADER delimiters, tool
    // version and time, product name, source path, and the extended-attribute note.
    const int HEADER_LINES_PER_METHOD = 6;
    List<String> fileHeader = new List<string>(HEADER_LINES_PER_METHOD);
    fileHeader.Append(@"// HEADER");
    fileHeader.Append(@"// HEADER " +
                      $"Auto-generated by Draritix Deploy {typeof(AssemblyInfoContents).Assembly.GetName().Version} on {DateTime.UtcNow} (UTC)");
    fileHeader.Append(@"// HEADER " + productSpecification.ProductName);
    fileHeader.Append(@"// HEADER " + SourceFilePath);
    if (enhancedInfo)
    {
      fileHeader.Append(@"// HEADER Includes extended attributes");
    }
    else
    {
      fileHeader.Append(@"// HEADER Includes NO extended attributes");
    }

    fileHeader.Append(@"// HEADER");

    // The header is concatenated ahead of the filtered body, so Save writes it at the top of the
    // file.
    _contents = fileHeader.Concat(updatedCode).ToArray();
  }

  /// <summary>
  /// Writes _contents as-is, replacing whatever is at filePath; nothing ties filePath to
  /// SourceFilePath, so the caller chooses where the result lands.
  /// </summary>
  public void Save(String filePath)
  {
    File.WriteAllLines(filePath, _contents);
  }
}

/*
 * Explains assembly load failures in plain text by walking an exception tree and gathering
 * evidence from the running process and its files. Explain has AttributeAssemblyLoadFailures
 * collect one Attribution per distinct simple name, then writes one report section per
 * attribution. Each section covers who requested the assembly, what the host and runtime
 * configuration say, which candidate files exist on disk, and a conclusion that GiveConclusion
 * picks from the facts gathered. The JSON helpers read the runtime configuration and dependency
 * files tolerantly, returning null on unexpected shapes instead of throwing. A failure while
 * explaining one attribution is traced and noted in the text, and the report goes on with the
 * next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using Draritix.Data;

namespace Draritix.Basics;

/// <summary>
/// Explains why an assembly could not be loaded:
/// what was supplied, where it was correct or wrong, and where to look next.
/// </summary>
public static partial class AssemblyLoadDiagnostics
{
    /// <summary>
    /// These caps keep a report bounded: 24 call stack lines, 16 lines each for recorded requests
    /// and referencing assemblies, and 8 source directories of trusted platform assemblies.
    /// </summary>
    private const int MaximumCallStackFrames = 24;
    private const int MaximumRequestsReported = 16;
    private const int MaximumLocationsReported = 8;

    /// <summary>
    /// Explains assembly load failures attributable to a forgotten file
    /// or a file of another version.
    /// </summary>
    /// <param name="owner">For logging and tracing.</param>
    /// <param name="executionOptions">Options for logging and tracing.</param>
    /// <param name="exception">Exception that will say something
    /// about why assembly modules are not loaded.</param>
    /// <returns>
    /// Description of the explanation or <c>null</c> if no explanation available.</returns>
    public static string Explain(GlobalState owner, ExecutionOptions executionOptions, Exception exception)
    {
        // Collected depth-first from the outermost exception, so for each simple name the first
        // exception met is the one explained.
        var attributions = new List<Attribution>();
        AttributeAssemblyLoadFailures(owner, executionOptions, exception, attributions, 0);

        // Null means no exception in the tree carried a file name that parses as an assembly name.
        if (attributions.Count == 0)
        {
            return null;
        }

        // About 256 characters per attribution is only an initial capacity; the builder grows as
        // needed.
        var explanation = new StringBuilder(attributions.Count * 256);

        foreach (var attribution in attributions)
        {
            // A blank line separates sections; the first section gets none because the builder is
            // still empty.
            if (explanation.Length > 0)
            {
                explanation.AppendLine();
            }

            // On an exception, the text already appended for this attribution is kept, a closing
            // line names the exception, and the loop moves on to the next attribution.
            try
            {
                ExplainAssemblyLoadFailure(owner, executionOptions, explanation, attribution);
            }
            catch (Exception exceptionExplanation)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Explaining the load failure of assembly '{attribution.Assembly.FullName}' failed with: {exceptionExplanation}. Continue with the explanation so far.",
                    "itgenete035",
                    LoggingLevel.Error,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.ExceptionHandlingTags);

                explanation.AppendLine($"The explanation stopped here on {exceptionExplanation.GetType().Name}: {exceptionExplanation.Message}");
            }
        }

        // TrimEnd drops the newline left by the last AppendLine.
        return explanation.ToString().TrimEnd();
    }

    /// <summary>
    /// Recurses through inner exceptions, adding an Attribution for each new simple name it finds.
    /// Depth over 32 ends the walk, which bounds very deep chains. Example: an AggregateException
    /// at depth 0 holding a ReflectionTypeLoadException with two loader exceptions visits those two
    /// at depth 2.
    /// </summary>
    private static void AttributeAssemblyLoadFailures(GlobalState owner, ExecutionOptions executionOptions, Exception exception, List<Attribution> attributions, int depth)
    {
        if (exception == null || depth > 32)
        {
            return;
        }

        string failingFileName = null;

        // Only these three exception types expose FileName; for any other type the name stays
        // null, nothing is added at this level, and the recursion below still runs.
        switch (exception)
        {
            case FileNotFoundException fileNotFound:
                failingFileName = fileNotFound.FileName;
                break;

            case FileLoadException fileLoad:
                failingFileName = fileLoad.FileName;
                break;

            case BadImageFormatException badImage:
                failingFileName = badImage.FileName;
                break;
        }

        var assemblyName = AssemblyNameOfFailingFile(owner, executionOptions, failingFileName);

        // Duplicates are judged by simple name ignoring case, so "Foo" and "foo" with different
        // versions give one attribution.
        if (assemblyName?.Name != null
         && !attributions.Any(f => string.Equals(f.Assembly.Name, assemblyName.Name, StringComparison.OrdinalIgnoreCase)))
        {
            attributions.Add(new Attribution(assemblyName, exception));
        }

        // LoaderExceptions may hold null entries; the null check at the start of the recursion
        // skips them.
        if (exception is ReflectionTypeLoadException type)
        {
            foreach (var innerExceptionOfType in type.LoaderExceptions)
            {
                AttributeAssemblyLoadFailures(owner, executionOptions, innerExceptionOfType, attributions, depth + 1);
            }
        }

        // For an AggregateException, InnerException is one of InnerExceptions, so following it as
        // well would visit that branch twice.
        if (exception is AggregateException aggregate)
        {
            foreach (var innerExceptionOfAggregate in aggregate.InnerExceptions)
            {
                AttributeAssemblyLoadFailures(owner, executionOptions, innerExceptionOfAggregate, attributions, depth + 1);
            }
        }
        else
        {
            AttributeAssemblyLoadFailures(owner, executionOptions, exception.InnerException, attributions, depth + 1);
        }
    }

    private static AssemblyName AssemblyNameOfFailingFile(GlobalState owner, ExecutionOptions executionOptions, string fileName)
    {
        if (string.IsNullOrWhiteSpace(fileName))
        {
            return null;
        }

        var isAssemblyName = fileName.IndexOf(',') >= 0
                     && fileName.IndexOf('=') >= 0;

        var isFileName = fileName.EndsWith(".dll", StringComparison.OrdinalIgnoreCase)
                      || fileName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase);

        if (!isAssemblyName && !isFileName)
        {
            return null;
        }

        // The AssemblyName constructor throws on a malformed name; that is only traced at Debug
        // level and reported as null.
        try
        {
            return new AssemblyName(
                isAssemblyName
                    ? fileName
                    : Path.GetFileNameWithoutExtension(fileName));
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The file name '{fileName}' of a load failure is no assembly name: {exception}.",
                "itgenete036",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.ExceptionHandlingTags);

            return null;
        }
    }

    /// <summary>
    /// Writes one section in a fixed order: header, requesters, locations searched, files on disk,
    /// conclusion. The booleans and dependency file entries gathered along the way feed the
    /// conclusion.
    /// </summary>
    private static void ExplainAssemblyLoadFailure(GlobalState owner, ExecutionOptions executionOptions, StringBuilder explanation, Attribution failure)
    {
        // Explain only receives attributions whose name is non-null; if the name is missing, this
        // throw is caught by Explain's per-attribution handler.
        var simpleName = failure.Assembly.Name
            ?? throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenete042",
                "Missing simple name of assembly that could not be loaded.");

        // The assembly is assumed to live in a .dll file; "Foo.Bar" becomes "Foo.Bar.dll", matched
        // against trusted platform paths and dependency file assets.
        var moduleFileName = simpleName + ".dll";

        explanation.AppendLine($"Assembly '{failure.Assembly.FullName}' could not be loaded ({failure.Exception.GetType().Name}).");

        ExplainWhoRequestedIt(explanation, failure, simpleName);

        explanation.AppendLine("Locations searched:");
        explanation.AppendLine($"- runtime '{RuntimeInformation.FrameworkDescription}', runtime identifier '{RuntimeInformation.RuntimeIdentifier}', process architecture {RuntimeInformation.ProcessArchitecture}, operating system '{RuntimeInformation.OSDescription}'.");
        explanation.AppendLine($"- process '{Environment.ProcessPath}', application folder '{AppContext.BaseDirectory}'.");

        ExplainApplicationManifest(owner, executionOptions, explanation);

        // These are properties the .NET host sets: dependency files are separated by ';', trusted
        // platform assembly paths by the platform path separator.
        var dependencyFiles = SplitAppContextData("APP_CONTEXT_DEPS_FILES", ';');

        var paths = SplitAppContextData("TRUSTED_PLATFORM_ASSEMBLIES", Path.PathSeparator);

        // Without this property the runtime probes by folder, so dependency files are not examined
        // and the conclusion takes its first branch.
        bool trustedLoaderIsUsed = AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES") != null;

        var dependencyFileEntries = new List<DependencyFileEntry>();

        if (trustedLoaderIsUsed)
        {
            if (dependencyFiles.Length == 0)
            {
                explanation.AppendLine("- the host used no dependency file, so it trusted every assembly in the application folder.");
            }

            foreach (var dependencyFile in dependencyFiles)
            {
                var entry = ExplainDependencyFile(owner, executionOptions, dependencyFile, moduleFileName);

                dependencyFileEntries.Add(entry);

                explanation.AppendLine($"- {entry}");
            }
        }

        // Matches by file name only, ignoring case and directory; the first match wins.
        var trustedPath = paths.FirstOrDefault(f => string.Equals(Path.GetFileName(f), moduleFileName, StringComparison.OrdinalIgnoreCase));

        var trustedPathExists = trustedPath != null && File.Exists(trustedPath);

        if (trustedPath != null)
        {
            if (trustedPathExists)
            {
                explanation.AppendLine($"- among the {paths.Length:N0} trusted platform assemblies as '{trustedPath}'.");
            }
            else
            {
                explanation.AppendLine($"- among the {paths.Length:N0} trusted platform assemblies at the non-existing path '{trustedPath}'.");
            }
        }
        else if (trustedLoaderIsUsed)
        {
            // Summarises where the trusted list comes from: paths grouped by directory, largest
            // groups first, at most 8. Example: directories with 160, 40 and 2 entries are listed
            // in that order with those counts.
            var directories = string.Join(
                ", ",
                paths
                    .GroupBy(p => Path.GetDirectoryName(p) ?? string.Empty, StringComparer.OrdinalIgnoreCase)
                    .OrderByDescending(r => r.Count())
                    .Take(MaximumLocationsReported)
                    .Select(s => $"'{s.Key}' ({s.Count():N0})"));

            explanation.AppendLine($"- not among the {paths.Length:N0} trusted platform assemblies, which come from {directories}.");
        }

        explanation.AppendLine("Files on disk:");

        var applicationFilePath = Path.Combine(AppContext.BaseDirectory, moduleFileName);

        var applicationFileExists = File.Exists(applicationFilePath);

        ExplainFilePath(owner, executionOptions, explanation, applicationFilePath);

        // Full paths are compared so that a trusted path which is the application file itself is
        // not described twice.
        if (trustedPath != null && !string.Equals(
                                       Path.GetFullPath(trustedPath),
                                       Path.GetFullPath(applicationFilePath),
                                       StringComparison.OrdinalIgnoreCase))
        {
            ExplainFilePath(owner, executionOptions, explanation, trustedPath);
        }

        // The entry assembly is listed so its write time can be compared with the dependency
        // files', as one conclusion advises.
        var entryAssemblyLocation = Assembly.GetEntryAssembly()?.Location;

        if (!string.IsNullOrEmpty(entryAssemblyLocation))
        {
            ExplainFilePath(owner, executionOptions, explanation, entryAssemblyLocation);
        }

        foreach (var dependencyFile in dependencyFiles)
        {
            ExplainFilePath(owner, executionOptions, explanation, dependencyFile);
        }

        explanation.AppendLine($"Conclusion: {GiveConclusion(trustedLoaderIsUsed, trustedPath, trustedPathExists, applicationFileExists, dependencyFileEntries)}");
    }

    /// <summary>
    /// Names requesters from three sources: recorded resolve requests for the simple name, loaded
    /// assemblies that reference it, and the failing exception's stack trace.
    /// </summary>
    private static void ExplainWhoRequestedIt(StringBuilder explanation, Attribution failure, string simpleName)
    {
        explanation.AppendLine("Requested by:");

        var recorded = ErrorToTrace.RecordedLoadRequests(simpleName);

        foreach (var attempt in recorded.Take(MaximumRequestsReported))
        {
            // The date format quotes its separators, so the output is dd-MM-yyyy HH:mm:ss whatever
            // the current culture.
            explanation.AppendLine($"- a resolve request at {attempt.OccurredUtc:dd'-'MM'-'yyyy' 'HH':'mm':'ss} UTC from assembly '{attempt.RequestingAssemblyName ?? "(unknown)"}' at '{attempt.RequestingAssemblyLocation}'.");
        }

        var referencing = new List<string>();

        // Dynamic assemblies are skipped; they have no file on disk to report.
        foreach (var loaded in AppDomain.CurrentDomain.GetAssemblies().Where(e => !e.IsDynamic))
        {
            // Only the first matching reference per loaded assembly is used; its version is the
            // one that assembly names in its references.
            var reference = loaded.GetReferencedAssemblies().FirstOrDefault(q => string.Equals(q.Name, simpleName, StringComparison.OrdinalIgnoreCase));

            if (reference != null)
            {
                referencing.Add($"- loaded assembly '{loaded.FullName}' at '{loaded.Location}' referencing version {reference.Version}.");
            }
        }

        // All referencing assemblies are collected first so the emptiness check below sees the
        // full count, while at most 16 lines are printed.
        foreach (var line in referencing.Take(MaximumRequestsReported))
        {
            explanation.AppendLine(line);
        }

        if (recorded.Count == 0 && referencing.Count == 0)
        {
            explanation.AppendLine("- no loaded assembly references it, so it was asked for by name, such as through reflection or configuration.");
        }

        var stackTrace = failure.Exception.StackTrace;

        if (!string.IsNullOrWhiteSpace(stackTrace))
        {
            explanation.AppendLine("- the code on the call stack of the failure:");

            // Splitting on both '\r' and '\n' with empty entries removed handles either line
            // ending; each frame is trimmed and indented by two spaces.
            foreach (var frame in stackTrace.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Take(MaximumCallStackFrames))
            {
                explanation.AppendLine($"  {frame.Trim()}");
            }
        }
    }

    /// <summary>
    /// Describes "&lt;entry&gt;.runtimeconfig.json" in the application folder. With no entry
    /// assembly nothing is written; a missing file gets one line saying so.
    /// </summary>
    private static void ExplainApplicationManifest(GlobalState owner, ExecutionOptions executionOptions, StringBuilder explanation)
    {
        var entryAssemblyName = Assembly.GetEntryAssembly()?.GetName().Name;

        if (entryAssemblyName == null)
        {
            return;
        }

        var configFilePath = Path.Combine(AppContext.BaseDirectory, $"{entryAssemblyName}.runtimeconfig.json");

        if (!File.Exists(configFilePath))
        {
            explanation.AppendLine($"- runtime configuration '{configFilePath}' does not exist.");
            return;
        }

        // When both stay null, the file parsed but named no framework, and the line below says so.
        string shape = null;
        string error = null;

        try
        {
            using var document = JsonDocument.Parse(File.ReadAllText(configFilePath));

            // includedFrameworks is checked first, then the frameworks array, then a single
            // framework object.
            if (TryGetObject(document.RootElement, "runtimeOptions", out var runtimeOptions))
            {
                var includedFrameworks = ChainOfFrameworks(runtimeOptions, "includedFrameworks");
                var frameworks = ChainOfFrameworks(runtimeOptions, "frameworks");

                if (includedFrameworks != null)
                {
                    shape = "self-contained, carrying " + includedFrameworks;
                }
                else if (frameworks != null)
                {
                    shape = "framework-dependent on " + frameworks;
                }
                else if (TryGetObject(runtimeOptions, "framework", out var framework))
                {
                    shape = "framework-dependent on " + ChainOfFramework(framework);
                }
            }
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Reading the runtime configuration '{configFilePath}' failed with: {exception}. Explain without it.",
                "itgenete037",
                LoggingLevel.Error,
                null,
                null,
                null,
                null,
                LoggingTags.ExceptionHandlingTags);

            // Only the type and message go into the report; the full exception goes to the trace
            // above.
            error = exception.GetType().Name + ": " + exception.Message;
        }

        if (error != null)
        {
            explanation.AppendLine($"- runtime configuration '{configFilePath}' could not be read: {error}");
        }
        else
        {
            explanation.AppendLine($"- runtime configuration '{configFilePath}': {shape ?? "names no framework"}.");
        }
    }

    /// <summary>
    /// Returns null when the property is missing or not an array, letting the caller try the next
    /// form. Array items that are not objects are skipped; an empty array yields an empty string,
    /// not null, so it still counts as found.
    /// </summary>
    private static string ChainOfFrameworks(JsonElement runtimeOptions, string propertyName)
    {
        if (!runtimeOptions.TryGetProperty(propertyName, out var sequence))
        {
            return null;
        }

        if (sequence.ValueKind != JsonValueKind.Array)
        {
            return null;
        }

        return string.Join(", ", sequence.EnumerateArray().Where(e => e.ValueKind == JsonValueKind.Object).Select(f => ChainOfFramework(f)));
    }

    /// <summary>
    /// Joins name and version with a space; without a version TrimEnd drops the trailing space, so
    /// {"name":"X"} gives "X", and a missing name shows "(unnamed)".
    /// </summary>
    private static string ChainOfFramework(JsonElement framework)
        => ((StringProperty(framework, "name") ?? "(unnamed)")
          + " "
          + StringProperty(framework, "version")).TrimEnd();

    /// <summary>
    /// Reads one dependency file into an entry. runtimeTarget.name picks the target; within it each
    /// library entry is searched for the module file under "runtime", then "runtimeTargets"; the
    /// matching library key then looks up its type under "libraries". A missing file or a read
    /// failure is recorded in NotRead instead.
    /// </summary>
    private static DependencyFileEntry ExplainDependencyFile(GlobalState owner, ExecutionOptions executionOptions, string dependencyFilePath, string fileName)
    {
        var entry = new DependencyFileEntry(dependencyFilePath, fileName);

        if (!File.Exists(dependencyFilePath))
        {
            entry.NotRead = "the file does not exist";
            return entry;
        }

        try
        {
            using var document = JsonDocument.Parse(File.ReadAllText(dependencyFilePath));

            var application = document.RootElement;

            if (TryGetObject(application, "runtimeTarget", out var runtimeTarget))
            {
                entry.PublishPlatform = StringProperty(runtimeTarget, "name");
            }

            if (TryGetObject(application, "targets", out var targets))
            {
                foreach (var target in targets.EnumerateObject())
                {
                    if (target.Value.ValueKind != JsonValueKind.Object)
                    {
                        continue;
                    }

                    // When the publish platform is known, only the target of that name is
                    // searched; otherwise every target is.
                    if (entry.PublishPlatform != null
                     && target.Name != entry.PublishPlatform)
                    {
                        continue;
                    }

                    foreach (var mode in target.Value.EnumerateObject())
                    {
                        if (mode.Value.ValueKind != JsonValueKind.Object)
                        {
                            continue;
                        }

                        // Once FileListed is set, ExplainFileListed returns immediately, so the
                        // first matching library in document order wins.
                        ExplainFileListed(entry, mode, "runtime");
                        ExplainFileListed(entry, mode, "runtimeTargets");
                    }
                }
            }

            // FileListed holds the library key found under the target, such as "Foo/1.0.0", which
            // is also the key under "libraries".
            if (entry.FileListed != null && TryGetObject(application, "libraries", out var libraries) && TryGetObject(libraries, entry.FileListed, out var library))
            {
                entry.LibraryType = StringProperty(library, "type");
            }
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Reading the dependency file '{dependencyFilePath}' failed with: {exception}. Explain without it.",
                "itgenete038",
                LoggingLevel.Error,
                null,
                null,
                null,
                null,
                LoggingTags.ExceptionHandlingTags);

            entry.NotRead = exception.GetType().Name + ": " + exception.Message;
        }

        return entry;
    }

    /// <summary>
    /// Sets the entry's listing fields when an asset of the given property matches the module file
    /// name.
    /// </summary>
    private static void ExplainFileListed(DependencyFileEntry entry, JsonProperty target, string property)
    {
        if (entry.FileListed != null || !TryGetObject(target.Value, property, out var libraries))
        {
            return;
        }

        foreach (var library in libraries.EnumerateObject())
        {
            // Keeps the part after the last '/': "lib/net/Foo.dll" gives "Foo.dll". Without '/',
            // LastIndexOf gives -1, so the slice starts at 0 and keeps the whole name.
            var filePath = library.Name[(library.Name.LastIndexOf('/') + 1) ..];

            // Everything under "runtime" counts; under "runtimeTargets" only assets whose
            // assetType is "runtime" count.
            var fileOfKind = property == "runtime" || StringProperty(library.Value, "assetType") == "runtime";

            if (fileOfKind && string.Equals(filePath, entry.FileName, StringComparison.OrdinalIgnoreCase))
            {
                entry.FileListed = target.Name;
                entry.LibraryListed = library.Name;
                entry.ListedAssemblyVersion = StringProperty(library.Value, "assemblyVersion");
                break;
            }
        }
    }

    /// <summary>
    /// Writes one line per path: size and UTC write time, plus for .dll and .exe files the assembly
    /// identity and file version. A file that is not a readable managed assembly, such as a native
    /// binary, gets its exception noted in place of the identity.
    /// </summary>
    private static void ExplainFilePath(GlobalState owner, ExecutionOptions executionOptions, StringBuilder explanation, string filePath)
    {
        var fileInfo = new FileInfo(filePath);

        if (!fileInfo.Exists)
        {
            explanation.AppendLine($"- '{filePath}' does not exist.");
            return;
        }

        var identity = string.Empty;

        if (filePath.EndsWith(".dll", StringComparison.OrdinalIgnoreCase)
         || filePath.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
        {
            try
            {
                var fileAssemblyName = AssemblyName.GetAssemblyName(filePath);

                var fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath).FileVersion;

                identity = $", assembly '{fileAssemblyName.FullName}', file version {fileVersion}";
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Reading the identity of '{filePath}' failed with: {exception}. Explain without it.",
                    "itgenete039",
                    LoggingLevel.Error,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.ExceptionHandlingTags);

                identity = $", no readable assembly ({exception.GetType().Name}: {exception.Message})";
            }
        }

        explanation.AppendLine($"- '{filePath}': {fileInfo.Length:N0} bytes, written {fileInfo.LastWriteTimeUtc:dd'-'MM'-'yyyy' 'HH':'mm':'ss} UTC{identity}.");
    }

    /// <summary>
    /// Gives the conclusion drawn from the facts gathered.
    /// </summary>
    private static string GiveConclusion(bool trustedLoaderIsUsed, string trustedPath, bool trustedPathExists, bool applicationFileExists, List<DependencyFileEntry> dependencyFileEntries)
    {
        // The checks run in order and the first that applies gives the text, so their order
        // decides which conclusion wins.
        if (!trustedLoaderIsUsed)
        {
            if (applicationFileExists)
            {
                return "the file is present; compare its version and public key token with the version requested and with the binding redirects of the configuration file.";
            }

            return "the file is absent from the application folder and from the private bin path.";
        }

        // The assembly is on the trusted list: a missing file means an incomplete folder, a
        // present one means the file was found and refused.
        if (trustedPath != null)
        {
            if (!trustedPathExists)
            {
                return "the dependency files list the assembly but the file is missing: "
                     + "the folder is incomplete compared with the publish which wrote them.";
            }

            return "the runtime was allowed to load the file, so it was found and refused; the message of the exception states why.";
        }

        // Not on the trusted list, yet a dependency file names it: that points at a mismatch
        // between the chosen runtime target and the process.
        var listedSomeWhere = dependencyFileEntries.Any(f => f.FileListed != null);

        if (listedSomeWhere)
        {
            return "a dependency file lists the assembly, yet the host did not trust it: compare the runtime target of the dependency file with the runtime identifier of the process.";
        }

        // Not trusted and not listed: a file on disk points at mixed publishes, no file at all
        // points at a publish lacking the assembly.
        if (applicationFileExists)
        {
            return "the file is present, but no dependency file used lists it, and "
                 + ".NET loads only what a dependency file or a shared framework "
                 + "lists. The file and the dependency file come from different "
                 + "publishes, such as files copied over an installation made by another "
                 + "publish, or a dependency file of a framework-dependent publish "
                 + "next to the files of a self-contained one; compare the moments of writing of the "
                 + "entry assembly and the dependency file, and the runtime target with the "
                 + "runtime identifier the installation was published for.";
        }

        return "neither the application nor a shared framework it runs on supplies the assembly, so the publish does not carry it.";
    }

    /// <summary>
    /// A missing or empty property gives an empty array; empty entries, such as from a trailing
    /// separator, are dropped.
    /// </summary>
    private static string[] SplitAppContextData(string name, char separator)
    {
        var value = AppContext.GetData(name) as string;

        if (string.IsNullOrEmpty(value))
        {
            return [];
        }

        return value.Split([separator], StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// True only when the element is an object and the named property is itself an object;
    /// otherwise value is left as default.
    /// </summary>
    private static bool TryGetObject(JsonElement element, string propertyName, out JsonElement value)
    {
        value = default;

        return element.ValueKind == JsonValueKind.Object
            && element.TryGetProperty(propertyName, out value)
            && value.ValueKind == JsonValueKind.Object;
    }

    /// <summary>
    /// Null when the element is not an object, the property is missing, or its value is not a JSON
    /// string.
    /// </summary>
    private static string StringProperty(JsonElement element, string propertyName)
    {
        if (element.ValueKind == JsonValueKind.Object
         && element.TryGetProperty(propertyName, out var value)
         && value.ValueKind == JsonValueKind.String)
        {
            return value.GetString();
        }

        return null;
    }

    /// <summary>
    /// Findings from one dependency file. When NotRead is set, the listing fields stay unset and
    /// ToString reports only the reason.
    /// </summary>
    private class DependencyFileEntry
    {
        public string DependencyFilePath { get; }
        public string FileName { get; }
        public string PublishPlatform { get; set; }
        public string FileListed { get; set; }
        public string LibraryListed { get; set; }
        public string LibraryType { get; set; }
        public string ListedAssemblyVersion { get; set; }
        public string NotRead { get; set; }

        public DependencyFileEntry(string dependencyFilePath, string fileName)
        {
            DependencyFilePath = dependencyFilePath;
            FileName = fileName;
        }

        public override string ToString()
        {
            if (NotRead != null)
            {
                return $"dependency file '{DependencyFilePath}' could not be used ({NotRead}).";
            }

            // Example: a match gives "lists it in 'Foo/1.0.0' as 'lib/net/Foo.dll' of ..."
            // followed by the listed version or "without a version".
            var outcome = FileListed != null
                ? $"lists it in '{FileListed}' as '{LibraryListed}' of {DisplayLibraryType(LibraryType)} {ListedAssemblyVersion ?? "without a version"}"
                : "does not list it";

            var target = PublishPlatform != null
                ? $", which is the target the publish names ({PublishPlatform})"
                : string.Empty;

            return $"dependency file '{DependencyFilePath}'{target}: {outcome}.";
        }
    }
}

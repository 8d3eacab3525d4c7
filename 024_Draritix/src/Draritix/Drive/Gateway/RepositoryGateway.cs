/*
 * Exposes a COM-visible gateway that forwards each file-system call to a cloud repository and
 * turns false or zero results into validation failures. Every instance holds its repository inside
 * a TracedCloudRepository. COM activation goes through the parameterless constructor, which shares
 * one process-wide LicensedRepositoryHost that is created lazily. That host's factory reads the
 * repository type name from an environment variable or appsettings.json. It then scans the
 * gateway's DLLs through a metadata-only context to find a type with that full name. Finally it
 * loads the matching assembly into the interface's own load context, with dependency hooks, and
 * creates the instance.
 */
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Loader;
using System.Runtime.InteropServices;
using DriveGatewayProxy;
using Draritix.Basics;
using Draritix.Drive.Repository;
using Microsoft.Extensions.Configuration;
using Directory = System.IO.Directory;
using FileInfo = Draritix.Drive.Repository.FileInfo;

namespace Draritix.Drive.Gateway;

[ProgId("Draritix.Drive.Gateway")]
[Guid("F058F783-7D3B-4495-9E8D-C614C7029AC0")]
[ComVisible(true)]
public class RepositoryGateway : IRepositoryGateway
{
    /// <summary>
    /// Always the traced wrapper around the repository passed to the constructor, so every call
    /// below goes through tracing.
    /// </summary>
    private readonly ICloudRepo _cloudRepo;

    /// <summary>
    /// Set from 0 to 1 by Interlocked.Exchange and never reset, so at most one constructor per
    /// process reaches StartServing.
    /// </summary>
    private static int _serveStarted;

    /* De repository hangt in een omhulsel dat de licentie van de gateway bewaakt. */
    private static readonly Lazy<LicensedRepositoryHost> Repository = new(() =>
        new LicensedRepositoryHost(loadRepository));

    /// <summary>
    /// Every COM-created gateway gets the same host. If the host constructor throws anything other
    /// than a license exception, the default Lazy mode caches that exception and rethrows it on
    /// later activations.
    /// </summary>
    public RepositoryGateway()
        : this(Repository.Value)
    {
    }

    /// <summary>
    /// Repository injection for hosted runtimes (the portal); the assembly discovery below stays the
    /// default for the official gateway deployment.
    /// </summary>
    public RepositoryGateway(ICloudRepo repository)
    {
        var tracedRepository = new TracedCloudRepository(repository);

        _cloudRepo = tracedRepository;

        /* Eén landing-pagina per proces, óók als er meer gateways naast elkaar draaien:
           alleen de eerste start het serveren. */
        if (tracedRepository.SupportsInsight
            && Interlocked.Exchange(ref _serveStarted, 1) == 0)
        {
            // Only a LicensedRepositoryHost gets its TryActivate passed as a callback; any other
            // repository gets null. The check uses the unwrapped argument, not the traced wrapper.
            DriveControl.StartServing(tracedRepository, repository is LicensedRepositoryHost host ? host.TryActivate : null);
        }
    }

    /// <summary>
    /// Runs as the host's factory inside TryActivate, so any exception that leaves here decides
    /// whether the host records a license reason or rethrows.
    /// </summary>
    private static ICloudRepo loadRepository()
    {
        DriveTrace.EnsureStarted(typeof(RepositoryGateway).Assembly);
        BetaPeriod.EnsureNotOver(DateTime.UtcNow);

        using TraceActivityScope scope = DriveTrace.StartSpan("Load repository", "itgendrv006", ActivityKind.Internal);
        try
        {
            string binDir =
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                ?? throw DriveFailure.System("itgendrv126", "Missing bin directory of the gateway.");

            DriveTrace.Write("itgendrv007", LoggingLevel.Debug, "Load the repository from folder '" + binDir + "'.");

            // Load repository settings from appsettings.json
            string repoType = string.Empty;
            try
            {
                IConfigurationRoot configuration = new ConfigurationBuilder()
                    .SetBasePath(binDir)
                    .AddJsonFile("appsettings.json")
                    .Build();

                // A non-empty environment variable wins over the config key. If both are missing
                // the name stays empty, which matches no type, and the search below ends at the
                // null check.
                string environmentRepoType = Environment.GetEnvironmentVariable("DRARITIX_DRIVE_REPOSITORY_TYPE");
                repoType = !string.IsNullOrEmpty(environmentRepoType)
                           ? environmentRepoType
                           : configuration.GetValue<string>("RepoSettings:RepoType") ?? string.Empty;

                DriveTrace.Write("itgendrv008", LoggingLevel.Debug, "Found repository type '" + repoType + "' in the configuration.");
            }
            catch (Exception exception)
            {
                DriveTrace.Handled("itgendrv009", exception, "Could not load appsettings.json; the load of the repository stops.");
                throw;
            }

            // The resolver gets the runtime's DLLs as well as the bin DLLs so the metadata context
            // can resolve core types when members are inspected.
            var runtimeAssemblies = Directory.GetFiles(RuntimeEnvironment.GetRuntimeDirectory(), "*.dll").ToList();
            // Puts likely assemblies first. A DLL whose name plus "." prefixes the type name
            // scores its name length, and all others score -1 and keep their order. For type
            // "Foo.Bar.Repo", Foo.Bar.dll scores 7, Foo.dll scores 3, and Baz.dll scores -1.
            string[] assemblyPaths = Directory.GetFiles(binDir, "*.dll")
                .OrderByDescending(a => repoType.StartsWith(Path.GetFileNameWithoutExtension(a) + ".", StringComparison.OrdinalIgnoreCase)
                    ? Path.GetFileNameWithoutExtension(a).Length
                    : -1)
                .ToArray();
            runtimeAssemblies.AddRange(assemblyPaths);
            DriveTrace.Write("itgendrv010", LoggingLevel.Debug, $"Found {assemblyPaths.Length:N0} assemblies to examine.", assemblyPaths.Length);

            // Types are inspected here without running their code; the context is disposed when
            // the method returns.
            using var metadataContext = new MetadataLoadContext(new PathAssemblyResolver(runtimeAssemblies));

            // The interface must come from this same metadata context, because IsAssignableFrom
            // compares types within one context.
            Assembly cloudRepoMetadataAssembly = metadataContext.LoadFromAssemblyPath(typeof(ICloudRepo).Assembly.Location);
            var cloudRepoType = cloudRepoMetadataAssembly?.GetType(typeof(ICloudRepo).FullName ?? "");
            ArgumentNullException.ThrowIfNull(cloudRepoType, nameof(cloudRepoType));

            string assemblyPath = null;
            TypeInfo repoTypeInfo = null;

            foreach (string assemblyFile in assemblyPaths)
            {
                try
                {
                    // LoadFromAssemblyPath waits with resolving references until we examine the types.
                    Assembly assembly = metadataContext.LoadFromAssemblyPath(assemblyFile);

                    // A match implements the interface, is not the interface itself, and has a
                    // full name equal to the configured name ignoring case.
                    IEnumerable<TypeInfo> definedTypes = assembly.DefinedTypes.Where(a =>
                        cloudRepoType.IsAssignableFrom(a) &&
                        cloudRepoType != a &&
                        string.Compare(a.FullName, repoType, StringComparison.InvariantCultureIgnoreCase) == 0
                        );

                    if (definedTypes.Any())
                    {
                        DriveTrace.Write("itgendrv011", LoggingLevel.Debug, $"Found repository type '{definedTypes.First().FullName}' in assembly '{assemblyFile}'.");

                        assemblyPath = assemblyFile;
                        repoTypeInfo = definedTypes.First();
                        break;  // Stop at the first implementation found.
                    }
                }
                catch (Exception exception)
                {
                    // A DLL that cannot be read as metadata, such as a native library, is logged
                    // and skipped.
                    DriveTrace.Handled("itgendrv012", exception, "Failed to load assembly '" + assemblyFile + "' for reflection only. Continue with the next assembly.");
                }
            }

            // Throws ArgumentNullException when no scanned DLL held a matching type.
            ArgumentNullException.ThrowIfNull(assemblyPath, "Could not find any assembly implementing ICloudRepo");

            // Resolve the dependencies of the repository assembly.
            AssemblyLoadContext? defaultContext = AssemblyLoadContext.GetLoadContext(typeof(ICloudRepo).Assembly)
                ?? throw DriveFailure.System("itgendrv127", "Missing load context of the repository interface.");
            var dependencies = new AssemblyDependencyResolver(assemblyPath);
            // Fires only after normal resolution in this context fails. It tries the repository's
            // dependency file first, then a same-named DLL in the bin folder, and returns null
            // when neither exists. The handler stays attached for the life of the process.
            defaultContext.Resolving += (_, name)
                =>
            {
                string assemblyPath = dependencies.ResolveAssemblyToPath(name) ?? Path.Combine(binDir, name.Name + ".dll");
                if (!File.Exists(assemblyPath))
                    return null;

                return defaultContext.LoadFromAssemblyPath(assemblyPath);
            };
            // Returning zero lets the runtime fall back to its own native library probing.
            defaultContext.ResolvingUnmanagedDll += (_, name)
                =>
            {
                string libraryPath = dependencies.ResolveUnmanagedDllToPath(name);
                if (libraryPath == null)
                    return nint.Zero;

                return NativeLibrary.Load(libraryPath);
            };

            // Load the assembly with types containing implementations.
            Assembly repoAssembly = defaultContext.LoadFromAssemblyPath(assemblyPath);
            if (repoAssembly == null)
                throw DriveFailure.System("itgendrv128", "Could not load repo assembly " + assemblyPath);

            DriveTrace.Write("itgendrv013", LoggingLevel.Debug, "Loaded repository assembly '" + assemblyPath + "'.");

            string? fullName = repoTypeInfo?.FullName
                ?? throw DriveFailure.System("itgendrv129", "Missing full name of the repository interface.");

            // A null result or an object that is not an ICloudRepo becomes failure itgendrv130.
            var cloudRepo = repoAssembly.CreateInstance(fullName) as ICloudRepo
                ?? throw DriveFailure.System("itgendrv130", "Missing repository: it could not be created.");

            return cloudRepo;
        }
        catch (Exception exception)
        {
            DriveTrace.Fail(scope, exception);
            // Logs the inner exception when there is one. It then rethrows the original, so the
            // host can still walk the whole InnerException chain.
            DriveTrace.Handled("itgendrv014", exception.InnerException ?? exception, "The configured repository of the gateway could not be loaded.");
            throw;
        }
    }

    public void GetFileContentsById(Guid id, long startOffset, ref int bytesToRead, [MarshalAs(UnmanagedType.LPArray)] out byte[] fileContents)
    {
        // bytesToRead carries the requested count in and the delivered count out. If the
        // repository returns 2000 of 4096 requested bytes, the caller sees 2000.
        fileContents = _cloudRepo.GetFileContentsById(id, startOffset, bytesToRead);

        bytesToRead = fileContents.Length;
    }

    public void SetFileContents(
        [MarshalAs(UnmanagedType.LPWStr)] string filePath, Guid fileVersion, long offset, int bytesToWrite, long fileSize,
        [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] fileContents
        )
    {
        // A null buffer becomes an empty array. bytesToWrite only sizes the marshalled array
        // through SizeParamIndex 3; the repository gets fileSize instead.
        ensure(_cloudRepo.SetFileContents(filePath, fileVersion, offset, fileSize, fileContents ?? Array.Empty<byte>()), $"{filePath} could not be written at {offset}.");
    }

    /// <summary>
    /// The output arrays are parallel by index, and each count equals the length of its arrays.
    /// </summary>
    void IRepositoryGateway.GetDirectoryContents(int id, out int nrSubDirectories, out string[] subDirectoryNames, out int[] subdirectoryIds, 
        out int nrFiles, out string[] fileNames, out long[] fileSizes, out DateTime[] creationDates, out DateTime[] lastModifiedDates, out Guid[] fileVersions)
    {
        Draritix.Drive.Repository.DirectoryInfo info = _cloudRepo.GetDirectoryById(id);
        nrSubDirectories = info.SubDirectories.Count;
        nrFiles = info.Files.Count;
        subDirectoryNames = info.SubDirectories.Select(a => a.Name).ToArray();
        subdirectoryIds = info.SubDirectories.Select(a => a.Id).ToArray();
        fileNames = info.Files.Select(a => a.Name).ToArray();
        fileSizes = info.Files.Select(a => a.Size).ToArray();
        creationDates = info.Files.Select(a => a.CreationDate).ToArray();
        lastModifiedDates = info.Files.Select(a => a.LastModifiedDate).ToArray();
        fileVersions = info.Files.Select(a => a.Id).ToArray();
    }

    public void DeleteFile(Guid fileVersion)
    {
        ensure(_cloudRepo.DeleteFile(fileVersion), $"File version {fileVersion} could not be deleted.");
    }

    public void DeleteDirectory(int id)
    {
        ensure(_cloudRepo.DeleteDirectory(id), $"Directory {id} could not be deleted.");
    }

    public void MoveFile(Guid fileVersion, [MarshalAs(UnmanagedType.LPWStr)] string targetPath)
    {
        ensure(_cloudRepo.MoveFile(fileVersion, targetPath), $"File version {fileVersion} could not be moved to {targetPath}.");
    }

    public void MoveDirectory(int id, [MarshalAs(UnmanagedType.LPWStr)] string targetPath)
    {
        ensure(_cloudRepo.MoveDirectory(id, targetPath), $"Directory {id} could not be moved to {targetPath}.");
    }

    public void CreateDirectory([MarshalAs(UnmanagedType.LPWStr)] string path, out int id)
    {
        id = _cloudRepo.CreateDirectory(path);
        // The repository signals failure with id zero.
        ensure(id != 0, "Directory " + path + " could not be created.");
    }

    public void CreateFile([MarshalAs(UnmanagedType.LPWStr)] string path, Guid fileVersion, long fileSize)
    {
        ensure(_cloudRepo.CreateFile(path, fileVersion, fileSize), "File " + path + " could not be created.");
    }

    public void GetDirectoryPath(int id, [MarshalAs(UnmanagedType.LPWStr)] out string path)
    {
        // A null path from the repository becomes validation failure itgendrv131.
        string found = _cloudRepo.GetDirectoryPath(id)
            ?? throw DriveFailure.Validation("itgendrv131", $"There is no directory with id {id}.");
        path = found;
    }

    public void GetChanges(long since, out long latest, out int nrDirectories, [MarshalAs(UnmanagedType.LPArray)] out int[] directoryIds)
    {
        latest = _cloudRepo.GetLatestChange();
        // The changed directories are only fetched when the latest sequence is past since. With
        // since 5 and latest 5 the result is empty and the repository is not asked.
        directoryIds = latest > since
            ? _cloudRepo.GetDirectoriesChangedSince(since).ToArray()
            : Array.Empty<int>();
        nrDirectories = directoryIds.Length;
    }

    public void IsReadOnly([MarshalAs(UnmanagedType.Bool)] out bool readOnly)
    {
        readOnly = _cloudRepo.IsReadOnly;
    }

    /// <summary>
    /// Only the trace is closed; the shared static repository stays loaded for other gateways.
    /// </summary>
    public void Close()
    {
        DriveTrace.Write("itgendrv162", LoggingLevel.Info, "The engine stops; the trace is closed.");
        DriveTrace.Close();
    }

    /// <summary>
    /// Every boolean repository result passes through here, and false becomes validation failure
    /// itgendrv133 with the given message.
    /// </summary>
    private static void ensure(bool condition, string message)
    {
        if (!condition)
            throw DriveFailure.Validation("itgendrv133", message);
    }
}

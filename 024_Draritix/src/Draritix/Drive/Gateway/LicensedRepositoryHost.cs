using Draritix.Drive.Repository;
using DirectoryInfo = Draritix.Drive.Repository.DirectoryInfo;

namespace Draritix.Drive.Gateway;

/// <summary>
/// De repository van de gateway, pas bruikbaar zodra er een licentie is.
///
/// Zo lang de licentie ontbreekt, geeft de gateway de reden daarvan terug. Is de licentie
/// er naderhand wel, dan werkt de gateway na een nieuwe activering zonder opnieuw te starten.
/// </summary>
public sealed class LicensedRepositoryHost : ICloudRepo, IDriveInsight, IStepwiseSearch, IParallelContentReads
{
    /// <summary>
    /// Activation calls the factory under _activationLock until one call succeeds. After that the
    /// created repository is kept and the factory is never called again.
    /// </summary>
    private readonly Func<ICloudRepo> _factory;
    private readonly object _activationLock = new();
    private readonly object _serialKeeper = new();
    private ICloudRepo _active;
    private string _licenseReason;

    public LicensedRepositoryHost(Func<ICloudRepo> factory)
    {
        _factory = factory;
        // A licence failure here leaves the host inactive with a recorded reason instead of
        // throwing. Any other exception from the factory propagates out of the constructor.
        TryActivate();
    }

    /// <summary>De reden waarom het gebruik nog niet mag, of <see langword="null" /> als het mag.</summary>
    public string LicenseReason => _licenseReason;

    /// <summary>Probeert de onderliggende repository te activeren; geeft aan of dat nu lukte.</summary>
    public bool TryActivate()
    {
        lock (_activationLock)
        {
            // Once a repository is active, later calls return true without touching the factory,
            // so a repeated activation is cheap and harmless.
            if (_active != null)
                return true;

            try
            {
                _active = _factory();
                _licenseReason = null;
                return true;
            }
            catch (Exception exception) when (licenseProblem(exception, out string reason))
            {
                // Only exceptions whose chain holds a licence exception end up here. Others
                // propagate to the caller and leave _active null, so activation can be tried
                // again.
                _licenseReason = reason;
                return false;
            }
        }
    }

    /// <summary>Is een probleem met de licentie in de keten van uitzonderingen?</summary>
    private static bool licenseProblem(Exception exception, out string message)
    {
        // The whole InnerException chain is walked so a licence exception wrapped by another one
        // is still recognised. The message of the first match becomes the reason.
        for (Exception current = exception; current != null; current = current.InnerException)
        {
            if (current is DriveLicenseRequiredException || current is Basics.DraritixLicenceException)
            {
                message = current.Message;
                return true;
            }
        }

        message = null;
        return false;
    }

    /// <summary>
    /// While no repository is active, every forwarding member below fails with a validation error
    /// that includes the last recorded reason.
    /// </summary>
    private ICloudRepo active => _active ?? throw DriveFailure.Validation(
        "itgendrv132", "Draritix Drive needs a license: " + _licenseReason);

    public DirectoryInfo GetDirectoryById(int id) => active.GetDirectoryById(id);

    public byte[] GetFileContentsByName(string path) => active.GetFileContentsByName(path);

    public byte[] GetFileContentsById(Guid id, long startOffset, int nrOfBytes)
    {
        /* Een opslag die geen parallelle leesacties aankan, wordt hier één voor één gelezen. */
        ICloudRepo repository = active;
        // Repositories that mark themselves with IParallelContentReads are read concurrently. All
        // other repositories share one lock, so only one read at a time reaches them through this
        // host.
        if (repository is IParallelContentReads)
            return repository.GetFileContentsById(id, startOffset, nrOfBytes);

        lock (_serialKeeper)
            return repository.GetFileContentsById(id, startOffset, nrOfBytes);
    }

    public bool SetFileContents(string path, Guid version, long startOffset, long size, byte[] data)
        => active.SetFileContents(path, version, startOffset, size, data);

    public bool DeleteFile(Guid version) => active.DeleteFile(version);

    public bool DeleteDirectory(int id) => active.DeleteDirectory(id);

    public bool MoveFile(Guid version, string targetPath) => active.MoveFile(version, targetPath);

    public bool MoveDirectory(int id, string targetPath) => active.MoveDirectory(id, targetPath);

    public int CreateDirectory(string path) => active.CreateDirectory(path);

    public bool CreateFile(string path, Guid version, long size) => active.CreateFile(path, version, size);

    public string GetDirectoryPath(int id) => active.GetDirectoryPath(id);

    /// <summary>
    /// Change and read-only queries answer without a licence. They report latest change 0, no
    /// changed directories and read-only true, so polling callers do not fail.
    /// </summary>
    public long GetLatestChange() => _active?.GetLatestChange() ?? 0;

    public IReadOnlyList<int> GetDirectoriesChangedSince(long sequence)
        => _active?.GetDirectoriesChangedSince(sequence) ?? Array.Empty<int>();

    public bool IsReadOnly => _active?.IsReadOnly ?? true;

    /* Zo krijgt ook een repository zonder inzicht een status, met de licentiereden van deze gateway. */
    public DriveStatus GetStatus()
    {
        DriveStatus status = _active is IDriveInsight insight ? insight.GetStatus() : new DriveStatus();
        // The reason is set only while inactive, and falls back to "License required." when no
        // reason was recorded.
        status.LicenseReason = _active == null ? _licenseReason ?? "License required." : null;
        return status;
    }

    public IReadOnlyList<DriveSearchHit> Search(string query, int maximum)
    {
        IDriveInsight insight = _active as IDriveInsight;

        return insight == null ? Array.Empty<DriveSearchHit>() : insight.Search(query, maximum);
    }

    /// <summary>
    /// Zoekt trapsgewijs via de repository; kan die dat niet, dan komt het hele resultaat in één stap.
    /// </summary>
    public IEnumerable<IReadOnlyList<DriveSearchHit>> SearchInSteps(string query, int maximum)
    {
        // Without stepwise support, the full Search result comes as a single page. With no active
        // repository that page is empty.
        if (_active is not IStepwiseSearch stepwise)
        {
            yield return Search(query, maximum);
            yield break;
        }

        foreach (IReadOnlyList<DriveSearchHit> page in stepwise.SearchInSteps(query, maximum))
            yield return page;
    }

    public string GetWebAddress(string path)
    {
        return _active is not IDriveInsight insight ? null : insight.GetWebAddress(path);
    }

    public DriveActivity GetActivity()
        => _active is IDriveInsight insight ? insight.GetActivity() : new DriveActivity();

    public DriveActivityCalls GetCalls(TimeSpan maximumAge, int maximum, long knownMarker)
    {
        return _active is IDriveInsight insight
            ? insight.GetCalls(maximumAge, maximum, knownMarker)
            : new DriveActivityCalls();
    }
}

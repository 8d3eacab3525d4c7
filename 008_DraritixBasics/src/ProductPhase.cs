namespace Draritix.Basics;

/// <summary>
/// Draritix COMPASS product lifecycle phases, ordered along the
/// declaration order used for upgrade comparisons: Gathering → Production →
/// RunOut → Dead.
/// </summary>
public enum ProductPhase
{
    /// <summary>
    /// Still gathering functional and data dictionary information on a particular subject.
    ///
    /// Release track only.
    /// Not a stable release. Possibly changes and/or additions with a new (non-patch) release.
    /// </summary>
    Gathering = 0,

    /// <summary>
    /// Actually a production release.
    ///
    /// Release track only.
    /// Stable release.
    /// Some new data and functionality may be added with a non-patch release.
    /// </summary>
    Production = 1,

    /// <summary>
    /// Final releases having only maintenance and critical security issues release.
    ///
    /// Release track only.
    /// Stable release.
    /// Only maintenance release with just corrective code changes.
    /// </summary>
    RunOut = 2,

    /// <summary>
    /// No support.
    /// No corrective releases.
    /// No updates of data/  dictionary.
    ///
    /// Release track only.
    /// Not available for download.
    /// </summary>
    Dead = 3,

    /// <summary>
    /// Unavailable or not specified due to lack of metadata/ license information.
    /// </summary>
    Unknown = 4
}

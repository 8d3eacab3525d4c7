namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Constants for downloads and the local file store of downloadable objects.
/// </summary>
public static class DownloadConstants
{
  // Publication states of a file. REMOVING is the transient state of a file whose
  // removal from the storage is in progress; REMOVED is its terminal one, kept in the
  // register after removal.
  public const string PUBLICATION_STATE_REGISTERED = "REGISTERED";
  /// <summary>
  /// INTERNAL, PUBLISHED, FAILED and MISSING are all removable. The register keeps the same text
  /// values, so renaming one breaks stored rows.
  /// </summary>
  public const string PUBLICATION_STATE_INTERNAL = "INTERNAL";
  public const string PUBLICATION_STATE_PUBLISHED = "PUBLISHED";
  public const string PUBLICATION_STATE_FAILED = "FAILED";
  public const string PUBLICATION_STATE_MISSING = "MISSING";
  /// <summary>
  /// REMOVING and REMOVED are left out of RemovablePublicationStates, so a file cannot be put to
  /// removal twice.
  /// </summary>
  public const string PUBLICATION_STATE_REMOVING = "REMOVING";
  public const string PUBLICATION_STATE_REMOVED = "REMOVED";

  /// <summary>
  /// States in which a file may be put to removal. REMOVING and REMOVED are excluded:
  /// a file already subject to removal, or already removed, may not be put again.
  /// </summary>
  public static readonly string[] RemovablePublicationStates = new[]
  {
    PUBLICATION_STATE_REGISTERED,
    PUBLICATION_STATE_PUBLISHED,
    PUBLICATION_STATE_INTERNAL,
    PUBLICATION_STATE_FAILED,
    PUBLICATION_STATE_MISSING,
  };

  /// <summary>
  /// A null state is false rather than an error. Array.IndexOf compares ordinally, so "published"
  /// in lowercase is not removable.
  /// </summary>
  public static bool IsRemovablePublicationState(string publicationState)
    => publicationState != null && System.Array.IndexOf(RemovablePublicationStates, publicationState) >= 0;
  /// <summary>
  /// Release states are compared with these short codes, not with the selection names below.
  /// </summary>
  public const string RELEASE_STATE_PRODUCTION = "PROD";
  public const string RELEASE_STATE_DEPRECATED = "DEPR";

  // Release selection of a short link.
  public const string RELEASE_SELECTION_LATEST_PRODUCTION = "LATEST_PROD";
  /// <summary>
  /// FIXED needs FixedReleaseCode, while the latest selections pick the release when the link
  /// resolves.
  /// </summary>
  public const string RELEASE_SELECTION_LATEST_BETA = "LATEST_BETA";
  public const string RELEASE_SELECTION_FIXED = "FIXED";
  /// <summary>
  /// Lowercase, unlike the selection constants, which suggests it is compared with text taken from
  /// a URL.
  /// </summary>
  public const string RELEASE_ALIAS_RECOMMENDED = "recommended";

  // Release selection of a short link that leads to a link outside Draritix Cloud.
  public const string RELEASE_SELECTION_EXTERNAL = "EXTERNAL";

  // Kinds of stored object: FILE a regular file, IMAGE a machine image.
  public const string OBJECT_KIND_FILE = "FILE";
  /// <summary>
  /// Distinguishes a machine image from a plain file. EXCLUSION_REFERENCED_IMAGE applies to images
  /// that are still referenced.
  /// </summary>
  public const string OBJECT_KIND_IMAGE = "IMAGE";

  // Outcome of a download attempt.
  public const string RESOLUTION_KIND_FILE = "FILE";
  /// <summary>
  /// RESOLUTION_KIND_FILE shares the text "FILE" with OBJECT_KIND_FILE, and RESOLUTION_KIND_REMOVED
  /// shares "REMOVED" with PUBLICATION_STATE_REMOVED. Compare each only within its own field.
  /// </summary>
  public const string RESOLUTION_KIND_REMOVED = "REMOVED";
  /// <summary>
  /// NOT_FOUND answers 404 with the downloads page; REMOVED answers 410 with the recommended
  /// release where one exists.
  /// </summary>
  public const string RESOLUTION_KIND_NOT_FOUND = "NOT_FOUND";

  // Kind of outcome of a download link; EXTERNAL leads outside Draritix Cloud.
  public const string RESOLUTION_KIND_EXTERNAL = "EXTERNAL";

  // A preset of the clean-up feature selects a set of removal candidates.
  public static readonly string[] Presets = new[]
  {
    PRESET_INTERNAL_BUILDS,
    PRESET_FAILED_UPLOADS,
    PRESET_BETA_OF_PRODUCTION_LINES,
    PRESET_BEYOND_RETENTION,
    PRESET_UNSUPPORTED_LINES,
    PRESET_UNREGISTERED_OBJECTS,
  };

  /// <summary>
  /// Presets refers to these constants before they are declared. This is valid because const values
  /// are compile-time constants, so the array never holds nulls.
  /// </summary>
  public const string PRESET_INTERNAL_BUILDS = "INTERNAL_BUILDS";
  public const string PRESET_FAILED_UPLOADS = "FAILED_UPLOADS";
  /// <summary>
  /// Each preset name belongs in Presets too; a constant added here but not listed there is not
  /// offered.
  /// </summary>
  public const string PRESET_BETA_OF_PRODUCTION_LINES = "BETA_OF_PRODUCTION_LINES";
  public const string PRESET_BEYOND_RETENTION = "BEYOND_RETENTION";
  public const string PRESET_UNSUPPORTED_LINES = "UNSUPPORTED_LINES";

  /// <summary>
  /// File that no register row references.
  /// </summary>
  public const string PRESET_UNREGISTERED_OBJECTS = "UNREGISTERED_OBJECTS";

  // Reasons a file is named a removal candidate: the short-link warnings, then the
  // exclusions.
  public const string WARNING_LATEST_PRODUCTION_OF_LINE = "W1";
  /// <summary>
  /// Codes W1 to W3 are warnings and W4 to W6 are exclusions, all in a single W-numbered sequence.
  /// A new code changes that ordering, so add it at the end.
  /// </summary>
  public const string WARNING_FIXED_ALIAS = "W2";
  public const string WARNING_RECENT_SERVER_RELEASE = "W3";
  public const string EXCLUSION_REFERENCED_IMAGE = "W4";
  public const string EXCLUSION_RELEASE_IN_USE = "W5";
  public const string EXCLUSION_STATE_NOT_REMOVABLE = "W6";

  // States of a clean-up session.
  public const string REMOVAL_STATE_CONFIRMED = "CONFIRMED";
  /// <summary>
  /// RUNNING sits between CONFIRMED and a terminal COMPLETED, FAILED or CANCELLED.
  /// REMOVAL_STATE_FAILED has the same text as PUBLICATION_STATE_FAILED.
  /// </summary>
  public const string REMOVAL_STATE_RUNNING = "RUNNING";
  public const string REMOVAL_STATE_COMPLETED = "COMPLETED";
  public const string REMOVAL_STATE_FAILED = "FAILED";
  public const string REMOVAL_STATE_CANCELLED = "CANCELLED";

  // Step outcome of a clean-up session: a step either removed what it should or was
  // counted as failed; there is no success record.
  public const string JOURNAL_OUTCOME_FAILED = "FAILED";

  // Sources from which the users of a registered product are read
  public const string USER_SOURCE_SESSIONS = "SESSIONS";
  /// <summary>
  /// The users of a product may be read from three sources: sessions, logging and downloads.
  /// </summary>
  public const string USER_SOURCE_LOGGING = "LOGGING";
  public const string USER_SOURCE_DOWNLOADS = "DOWNLOADS";

  // Largest batch the client may post per request.
  public const int MAXIMUM_DOWNLOAD_LOG_BATCH_SIZE = 100;
}

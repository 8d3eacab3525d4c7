namespace Draritix.Data;


/// <summary>
///   What a preemptive-load candidate brings back when taken.
/// </summary>
public enum PreemptiveLoadKind
{
  /// <summary>
  ///   The existing generic preemptive-load request path: incremental refresh candidates
  ///   denoting how much the load will cover at which condition and grain.
  /// </summary>
  IncrementalRefresh,

  /// <summary>Selected pages of a listing, at a known partition grain.</summary>
  PageSet,

  /// <summary>Imported sources not yet read, taken possibly as an infrastructure common to several drivers.</summary>
  Blobs,

  /// <summary>The readable metadata document of a model or control (not for compositions).</summary>
  Metadata,

  /// <summary>
  /// Wat geladen wordt: de gehele tabel.
  /// </summary>
  WholeTable
}

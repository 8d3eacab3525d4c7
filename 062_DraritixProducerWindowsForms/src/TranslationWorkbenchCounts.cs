namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Counts the keys the translation workbench knows a term of.
/// </summary>
public readonly record struct TranslationWorkbenchCounts(
  /// <summary>
  /// Gets the keys that hold the term.
  /// </summary>
  int Total,

  /// <summary>
  /// Gets the keys whose translations are reviewed.
  /// </summary>
  int Reviewed,

  /// <summary>
  /// Gets the keys translated only by a machine.
  /// </summary>
  int Machine,

  /// <summary>
  /// Gets the keys with no translation besides English.
  /// </summary>
  int English);

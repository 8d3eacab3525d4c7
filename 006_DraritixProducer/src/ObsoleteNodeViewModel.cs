using System;

using Draritix.Data;


namespace Draritix.Producer;



/// <summary>
///     Represents the obsolete connections of a database in the tree of the database editor.
/// </summary>
public class ObsoleteNodeViewModel : DatabaseEditorNodeViewModel
{
  /// <summary>
  ///     Gets the width of the indentation of the node.
  /// </summary>
  public override double IndentWidth => 18;

  /// <summary>
  ///     Creates an instance of the ObsoleteNodeViewModel class.
  /// </summary>
  /// <param name="failOverCount">The amount of obsolete failover connections.</param>
  /// <param name="providerCount">The amount of obsolete provider connections.</param>
  /// <param name="label">The label of the node.</param>
  public ObsoleteNodeViewModel(int failOverCount, int providerCount, string label)
  {
    // Both counts are fixed at construction; the node must be rebuilt when obsolete connections
    // change.
    FailOverCount = failOverCount;
    ProviderCount = providerCount;
    Label         = label;
  }


  /// <summary>
  ///     Gets the amount of obsolete failover connections.
  /// </summary>
  public int FailOverCount { get; }


  /// <summary>
  ///     Gets the amount of obsolete provider connections.
  /// </summary>
  public int ProviderCount { get; }


  /// <summary>
  ///     Gets the kind of the node.
  /// </summary>
  public override DatabaseEditorNodeKind Kind => DatabaseEditorNodeKind.Obsolete;
}

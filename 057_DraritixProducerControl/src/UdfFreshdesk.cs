using Draritix.Basics;
using Draritix.Producer.UDF;

namespace Draritix.Producer.Control;

/// <summary>
///   Class with public functions (labeled as User Defined Function).
/// </summary>
public class UdfFreshdesk : UdfBase
{
  /// <summary>
  ///   Provider providing access to the environment.
  /// </summary>
  public override string Provider =>
    "Freshdesk";
}

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// Role of an AS in the routing system, by the name its holder registered.
/// </summary>
public enum AsnKind
  {
  /// <summary>
  /// Unknown.
  /// </summary>
  Unknown,

  /// <summary>Fixed lines, mobile networks, universities and companies.</summary>
  Residential,

  /// <summary>Hosting, cloud and bulletproof infrastructure.</summary>
  Datacenter
  }

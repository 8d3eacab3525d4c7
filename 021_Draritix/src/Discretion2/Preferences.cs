/*
 * Plain settings holder with no behavior: a numeric level and short priority, an optional expiry
 * and limit, two text fields and five independent flags, none checked against each other.
 */
using System;

namespace Discretion2;

/// <summary>
/// Preferences.
/// </summary>
internal class Preferences
{
  public int Level { get; set; }

  public short Priority { get; set; }

  public DateTime? ValidUntil { get; set; }

  public long? Limit { get; set; }

  public string Label { get; set; }

  public string Note { get; set; }

  public bool IsEnabled { get; set; }

  public bool IsHidden { get; set; }

  public bool IsLocked { get; set; }

  public bool IsArchived { get; set; }

  public bool IsDefault { get; set; }
}

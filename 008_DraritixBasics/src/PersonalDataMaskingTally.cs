using System;

namespace Draritix.Basics;

/// <summary>
/// Thread-static scoped tally of personal data masks applied (<c>&amp;1</c>, <c>&amp;2</c>, …).
/// Nested scopes restore the parent tally on dispose.
/// </summary>
public sealed class PersonalDataMaskingTally : IDisposable
{
  /// <summary>
  /// Each thread has its own current scope, so counts recorded on one thread never reach a tally
  /// started on another.
  /// </summary>
  [ThreadStatic]
  private static PersonalDataMaskingTally? _current;

  private readonly PersonalDataMaskingTally? _parent;

  private bool _disposed;

  private int _masks;

  private long _characters;

  private PersonalDataMaskingTally()
  {
    _parent  = _current;
    // The constructor makes this scope current, so every Record call on this thread counts here
    // until Dispose.
    _current = this;
  }

  /// <summary>
  /// Number of personal data masks applied in this scope.
  /// </summary>
  public int Masks
  {
    get => _masks;
    private set => _masks = value;
  }

  /// <summary>
  /// Number of characters of personal data that were obscured in this scope.
  /// </summary>
  public long Characters
  {
    get => _characters;
    private set => _characters = value;
  }

  /// <summary>
  /// Starts a nested tally scope. Dispose merges this scope's counts into the parent and restores
  /// the previous current tally.
  /// </summary>
  public static PersonalDataMaskingTally Start()
  {
    return new PersonalDataMaskingTally();
  }

  public void Dispose()
  {
    if (_disposed)
    {
      return;
    }

    _disposed = true;

    // Only restores the parent when this scope is still current; disposing out of order leaves the
    // newer scope in place.
    if (ReferenceEquals(_current, this))
    {
      _current = _parent;
    }

    // Merging on dispose means a parent ends up with its own counts plus all counts from nested
    // scopes.
    _parent?.Add(Masks, Characters);
  }

  internal static void Record(int characters)
  {
    // With no scope started on this thread, the mask is not counted anywhere.
    _current?.Add(1, characters);
  }

  internal static (int Masks, long Characters) SaveTallyPosition()
  {
    if (_current != null)
    {
      return (_current.Masks, _current.Characters);
    }

    // With no current scope, the position is (0, 0) and restoring it has no effect.
    return (0, 0);
  }

  /// <summary>
  /// Resets only the current scope, for example from (5, 120) back to a saved (3, 80); counts
  /// already merged into a parent stay there.
  /// </summary>
  internal static void RestoreTallyPosition((int Masks, long Characters) position)
  {
    if (_current != null)
    {
      _current.Masks      = position.Masks;
      _current.Characters = position.Characters;
    }
  }

  private void Add(int masks, long characters)
  {
    Masks      += masks;
    Characters += characters;
  }
}

using System;
using System.Linq.Expressions;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Entry in the expression to projection cache.
///
/// Projections consist of parts:
/// - invariant, unchanged, static;
/// - values, typically parameters, filter values, etc. extracted during the compile run.
/// The combination is a compiled projection.
/// </summary>
public class ExpressionToProjectionCacheEntry
{
  /// <summary>
  /// The debug view is either given directly or produced lazily from the expression on first read.
  /// </summary>
  private string _debugView;

  private Func<Expression, string> _projectionOfDebugView;

  private ProjectionMeta _projectionMeta;

  private long _id;

  private string _firstSourceCode;

  private byte[] _keyStructure;

  private Func<object[], Projection> _projectionOfValues;

  private string _origin;

  private string _cacheKey;

  private DateTime _initialRegistrationMomentUtc;

  /// <summary>
  /// Starts at creation, so a new entry counts as just used.
  /// </summary>
  private long _lastUsageUtc = DateTime.UtcNow.Ticks;

  private int _usageCounter;

  /// <summary>
  /// Registers a new entry with a debug view.
  /// </summary>
  /// <param name="owner">Owner of the global state.</param>
  /// <param name="id">Id of the item.</param>
  /// <param name="cacheKey">Cache key with which this entry was inserted; its removal is keyed upon it.</param>
  /// <param name="sourceCode">Source code.</param>
  /// <param name="origin">Origin of the source code.</param>
  /// <param name="projectionMeta">Standard projection meta data.</param>
  /// <param name="debugView">Debug information.</param>
  public ExpressionToProjectionCacheEntry(
    GlobalState       owner,
    long              id,
    string            cacheKey,
    string            sourceCode,
    string            origin,
    ProjectionMeta    projectionMeta,
    string            debugView)
  {
    Id = id;
    CacheKey = cacheKey;
    InitialRegistrationMomentUtc = DateTime.UtcNow;
    FirstSourceCode = sourceCode;
    Origin = origin;
    ProjectionMeta = projectionMeta;
    DebugView = debugView;
    // Creation counts as the first use; an entry never used again keeps the count of 1 the cache
    // evicts on.
    _usageCounter = 1;
  }

  /// <summary>
  /// Inserts a new entry with a delayed debug view.
  /// </summary>
  /// <param name="owner">Owner of the global state.</param>
  /// <param name="id">Id of the item.</param>
  /// <param name="cacheKey">Cache key with which this entry was inserted; its removal is keyed upon it.</param>
  /// <param name="sourceCode">Source code.</param>
  /// <param name="origin">Origin of the source code.</param>
  /// <param name="projectionMeta">Standard projection meta data.</param>
  /// <param name="debugViewOf">Debug information.</param>
  public ExpressionToProjectionCacheEntry(
    GlobalState                    owner,
    long                           id,
    string                         cacheKey,
    string                         sourceCode,
    string                         origin,
    ProjectionMeta                 projectionMeta,
    Func<Expression, string> debugViewOf)
    : this(owner, id, cacheKey, sourceCode, origin, projectionMeta, (string)null)
  {
    _projectionOfDebugView = debugViewOf;
  }

  public ProjectionMeta ProjectionMeta
  {
    get
    {
      return _projectionMeta;
    }
    private set
    {
      _projectionMeta = value;
    }
  }

  public long Id
  {
    get
    {
      return _id;
    }
    private set
    {
      _id = value;
    }
  }

  public string FirstSourceCode
  {
    get
    {
      return _firstSourceCode;
    }
    set
    {
      _firstSourceCode = value;
    }
  }

  public string DebugView
  {
    get
    {
      if (_projectionOfDebugView != null)
      {
        // Computed once and then cached; concurrent first reads may both run the function.
        _debugView = _projectionOfDebugView (ProjectionMeta.Expression);
        _projectionOfDebugView = null;
      }

      return _debugView;
    }
    set
    {
      // Setting a value discards any pending lazy view.
      _debugView = value;
      _projectionOfDebugView = null;
    }
  }

  public byte[] KeyStructure
  {
    get
    {
      return _keyStructure;
    }
    set
    {
      _keyStructure = value;
    }
  }

  public Func<object[], Projection> ProjectionOfValues
  {
    get
    {
      return _projectionOfValues;
    }
    set
    {
      _projectionOfValues = value;
    }
  }

  public string Origin
  {
    get
    {
      return _origin;
    }
    private set
    {
      _origin = value;
    }
  }

  /// <summary>
  /// Cache key with which this entry was inserted; its removal is keyed upon it.
  /// </summary>
  public string CacheKey
  {
    get
    {
      return _cacheKey;
    }
    private set
    {
      _cacheKey = value;
    }
  }

  public DateTime InitialRegistrationMomentUtc
  {
    get
    {
      return _initialRegistrationMomentUtc;
    }
    private set
    {
      _initialRegistrationMomentUtc = value;
    }
  }

  public DateTime LastUsageUtc
  {
    get
    {
      // Read atomically, as the ticks are written from other threads by RegisterUsage.
      return new DateTime (Interlocked.Read (ref _lastUsageUtc) , DateTimeKind.Utc);
    }
  }

  public int UsageCounter
  {
    get
    {
      return _usageCounter;
    }
  }

  /// <summary>
  /// Counter and moment are updated separately, so a reader may briefly see one without the other.
  /// </summary>
  public void RegisterUsage()
  {
    Interlocked.Increment(ref _usageCounter);
    Interlocked.Exchange(ref _lastUsageUtc, DateTime.UtcNow.Ticks);
  }

  public double SecondsSinceLastUse
  {
    get
    {
      return (DateTime.UtcNow - LastUsageUtc).TotalSeconds;
    }
  }

  public double UsesPerMinute
  {
    get
    {
      // Right after a use the divisor is near zero, giving a very large or infinite rate; the
      // cache only reads it after 60 idle seconds.
      return UsageCounter / (DateTime.UtcNow - LastUsageUtc).TotalMinutes;
    }
  }
}

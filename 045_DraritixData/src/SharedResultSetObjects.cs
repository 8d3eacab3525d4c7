using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
///   A class to share objects represented in <see cref="IDataSetRows"/> sets of rows.
///   Each type will likely put in its own dictionary.
///   Shared byte arrays are useful for compressing large immutable structures.
///   Byte arrays are looked up by the MD5 hash of their contents, each hash holding
///   the set of distinct byte arrays with that hash.
/// </summary>
public class SharedResultSetObjects
{
  #region MD5 hash en counting

  /// <summary>
  ///   Holds the last MD5 computing class for byte arrays, lazily initialized
  ///   this instance is not thread-safe, but without overhead it will recreated
  ///   if it clashes with another thread.
  /// </summary>
  private MD5? _md5;

  /// <summary>
  /// Lazily created on first use. Callers in this class only call ComputeHash while holding
  /// _byteArrayMd5LockObject, because one MD5 instance must not hash on two threads at once.
  /// </summary>
  private MD5 MD5
  {
    get
    {
      return _md5 ??= MD5.Create();
    }
  }

  #endregion

  #region Strings

  /// <summary>
  /// Default limit of misses after which a string column is stopped being shared.
  /// </summary>
  public const int DEFAULT_COLUMN_MISS_LIMIT = 1024;

  /// <summary>
  ///   Single readers need not lock while accessing the dictionaries.
  /// </summary>
  private readonly bool _singleReader;

  // Array of column states
  private ColumnState[]? _columnStates;

  /// <summary>
  /// Maximum number of misses within a window before the column is stopped.
  /// </summary>
  public int ColumnMissLimit { get; private set; }

  /// <summary>
  /// Total number of string occurrences skipped because they belong to a stopped column.
  /// </summary>
  public long StringsSkippedCount { get; private set; } = 0L;

  /// <summary>
  /// Number of distinct columns that have been stopped.
  /// </summary>
  public int StringColumnsStoppedCount { get; private set; } = 0;

  /// <summary>
  /// Returns true if the column at the specified position is stopped.
  /// </summary>
  public bool IsStringColumnStopped(int position)
  {
    ColumnState[]? arr = _columnStates;
    return arr != null && position >= 0 && position < arr.Length && arr[position].Stopped;
  }


  /// <summary>
  ///   Holds the last MD5 lookup dictionary, lazily initialized
  ///   this instance is not thread-safe, but without overhead it will recreated
  ///   if it clashes with another thread.
  /// </summary>
  private Dictionary<string, string>? _stringMd5ToStringDictionary;

  /// <summary>
  ///   Initial capacity of the string lookup dictionary.
  /// </summary>
  private int _stringMd5ToStringDictionaryCapacity;

  /// <summary>
  /// Maps each string to its first stored instance. Despite the name, the key is the string itself
  /// and not an MD5 hash, so a lookup returns the canonical reference to put back into the row.
  /// </summary>
  private Dictionary<string, string> StringMd5ToStringDictionary
  {
    get
    {
      // Volatile read for atomicity, parallel access will compute twice.
      Dictionary<string, string>? result = Volatile.Read(ref _stringMd5ToStringDictionary);

      if (result != null)
      {
        return result;
      }

      // Capacity is 0 unless EnsureCapacity ran first. The constructor skips EnsureCapacity for
      // single readers, so their dictionary starts empty and grows on demand.
      result = new Dictionary<string, string>(_stringMd5ToStringDictionaryCapacity);

      // If another thread published a dictionary first, CompareExchange returns that one and the
      // local instance is dropped. All callers therefore end up with the same dictionary.
      return Interlocked.CompareExchange(ref _stringMd5ToStringDictionary, result, null) ?? result;
    }
  }

  /// <summary>
  /// Name of the shared objects, used in logging.
  /// </summary>
  public string? Name { get; set; }

  #endregion

  #region Byte arrays

  /// <summary>
  ///   Holds the last MD5 byte array to fields lookup dictionary, lazily initialized
  ///   this instance is not thread-safe, but without overhead it will recreated
  ///   if it clashes with another thread.
  /// </summary>
  private Dictionary<string, HashSet<byte[]>>? _byteArrayMd5ToFieldNameDictionary;

  /// <summary>
  ///   Initial capacity of the byte array lookup dictionary.
  /// </summary>
  private int _byteArrayMd5ToFieldNameDictionaryCapacity;

  private Dictionary<string, HashSet<byte[]>> ByteArrayMd5ToFieldNameDictionary
  {
    get
    {
      // Volatile read for atomicity, parallel access will compute twice.
      Dictionary<string, HashSet<byte[]>>? result = Volatile.Read(ref _byteArrayMd5ToFieldNameDictionary);

      if (result != null)
      {
        return result;
      }

      // Same lazy publication as the string dictionary. The capacity read here is whatever
      // EnsureCapacity last stored, or 0.
      result = new Dictionary<string, HashSet<byte[]>>(_byteArrayMd5ToFieldNameDictionaryCapacity);

      // The loser of a race gets the winner's dictionary, so no entries are split across two
      // instances.
      return Interlocked.CompareExchange(ref _byteArrayMd5ToFieldNameDictionary, result, null) ?? result;
    }
  }

  /// <summary>
  /// Whether to share strings.
  /// </summary>
  public bool ShareStrings { get; private set; } = true;

  /// <summary>
  /// Whether to share byte arrays.
  /// </summary>
  public bool ShareByteArrays { get; private set; } = true;

  /// <summary>
  /// Whether to compress sparse arrays, ISparseArray.
  /// </summary>
  public bool CompressArrays { get; private set; } = true;

  /// <summary>
  ///   Lock for adding strings when there are multiple readers.
  /// </summary>
  private readonly object _stringMd5LockObject = new object();

  /// <summary>
  ///   Lock for computing MD5 hashes of byte arrays.
  /// </summary>
  private readonly object _byteArrayMd5LockObject = new object();

  #endregion

  #region Counter Statistics

  public long StringsAlreadySharedCount
  {
    get;
    private set;
  }

  public long StringsAlreadySharedLength
  {
    get;
    private set;
  }

  /// <summary>
  ///   How may strings are available in multiple occurrences for sharing.
  /// </summary>
  public long StringsSharedCount
  {
    get;
    private set;
  }

  /// <summary>
  ///   How many actual real bytes are consumed by the duplicate strings, they can be saved 
  ///   through sharing by the removal of the strings is only actual outputting.
  /// </summary>
  public long StringsSharedLength
  {
    get;
    private set;
  }

  /// <summary>
  /// Counter for crossings of large size boundaries.
  /// </summary>
  public int LoggedSizeIncreaseCnt
  {
    get;
    private set;
  }

  /// <summary>
  ///   Counter for crossings of large count boundaries.
  /// </summary>
  public int LoggedCountIncreaseCnt
  {
    get;
    private set;
  }

  public long StringsUniqueCount
  {
    get;
    private set;
  }

  public long StringsUniqueLength
  {
    get;
    private set;
  }

  public long StringsOriginalCount
  {
    get;
    private set;
  }

  public long StringsOriginalLength
  {
    get;
    private set;
  }

  public long ByteArraysAlreadySharedCount
  {
    get;
    private set;
  }

  /// <summary>
  /// Hoeveel niet unieke byte arrays in meerdere waarden voorkomen.
  /// </summary>
  public long ByteArraysSharedCount
  {
    get;
    private set;
  }

  public long ByteArraysAlreadySharedLength
  {
    get;
    private set;
  }

  /// <summary>
  /// Hoeveel karakters niet unieke byte arrays in meerdere waarden verspillen.
  /// </summary>
  public long ByteArraySharedLength
  {
    get;
    private set;
  }

  public long ByteArraysUniqueCount
  {
    get;
    private set;
  }

  public long ByteArraysUniqueLength
  {
    get;
    private set;
  }

  public long ByteArraysOriginalCount
  {
    get;
    private set;
  }

  public long ByteArraysOriginalLength
  {
    get;
    private set;
  }

  public DateTime? FirstRowStudiedUtc { get; private set; }

  public DateTime? LastRowStudiedUtc { get; private set; }

  #endregion

  /// <summary>
  /// The number of rows studied for objects.
  /// </summary>
  public long TotalRowsStudiedCount { get; private set; }

  /// <summary>
  ///   Number of objects studied for sharing.
  /// </summary>
  public long ObjectId { get; private set; }

  /// <summary>
  ///   Global object counter for debugging.
  /// </summary>
  private static long _sObjectIdCounter = 0L;

  #region Tracing

  /// <summary>
  ///   Execution options to use when the session cannot be accessed because we are destructing after closing the session.
  /// </summary>
  private static readonly GlobalState _globalStateForStaticTracing = GlobalState.ForDestructor("SharedResultSetObjects");

  /// <summary>
  /// These switches are compile-time false. Enabling either destruct trace also keeps the finalizer
  /// alive, because the constructor checks them before calling GC.SuppressFinalize.
  /// </summary>
  private static bool _sTraceDestructEmpty             = false;
  private static bool _sTraceDestructColumnsWithSharing    = false;
  private static bool _sTraceConstruct                 = false;
  private static bool _sTracePrintStatisticsToTrace    = false;

  /// <summary>
  ///   Execution options to use when the session cannot be accessed because we are destructing after closing the session.
  /// </summary>
  private static ExecutionOptions? _executionOptionsForDestructor;

  /// <summary>
  /// Finalizers may run after the owning session is gone. That is why tracing from the destructor
  /// uses a static GlobalState and lazily cached options instead of per-instance ones.
  /// </summary>
  private static ExecutionOptions _executionOptions => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(_globalStateForStaticTracing, ref _executionOptionsForDestructor, "ExecutionOptionsDestructor");

  #endregion

  /// <summary>
  /// Destructor for dumping performance information.
  /// </summary>
  ~SharedResultSetObjects()
  {
    // Only counts replaced references. Values found already shared do not make a set count as
    // "with sharing".
    if (StringsSharedCount is 0L && ByteArraysSharedCount == 0L)
    {
      // No sharing of objects done, so empty destructions are likely.
      if (_sTraceDestructEmpty)
      {
        DraritixTrace.WriteLine(_globalStateForStaticTracing, _executionOptions, $"Destructing empty shared result set objects #SRT{ObjectId:N0}.", "itgensrt004", LoggingLevel.Debug, parameter1: Name);
      }
    }
    else
    {
      if (_sTraceDestructColumnsWithSharing)
      {
        DraritixTrace.WriteLine(_globalStateForStaticTracing, _executionOptions, $"Destructing shared result set objects #SRT{ObjectId:N0} with {StringsSharedCount:N0} shared strings ({StringsSharedLength:N0} bytes) and {ByteArraysSharedCount} shared byte arrays ({ByteArraySharedLength:N0} bytes).", "itgensrt005", LoggingLevel.Debug, parameter1: Name);
      }
    }
  }

  /// <summary>
  ///   Constructs an object sharing object.
  /// </summary>
  public SharedResultSetObjects(
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    string?               name,
    bool                  shareStrings,
    bool                  shareByteArrays,
    bool                  compressSparseArrays,
    int?                  fieldInitialCapacity  = null,
    long?                 rowInitialCapacity    = null,
    bool                  singleReader          = false,
    int                   columnMissLimit       = 0)
  {
    // Process-wide sequence number used in trace messages as #SRT<n>. Interlocked keeps the
    // numbers unique across threads.
    ObjectId = Interlocked.Increment(ref _sObjectIdCounter);

    Name                = name;
    ShareStrings        = shareStrings;
    ShareByteArrays     = shareByteArrays;
    CompressArrays      = compressSparseArrays;

    _singleReader       = singleReader;

    // Negative limits are clamped to 0, and 0 disables column stopping entirely. The constructor
    // defaults to 0, while CreateForLeaf defaults to DEFAULT_COLUMN_MISS_LIMIT.
    ColumnMissLimit     = Math.Max(0, columnMissLimit);

    if (_sTraceConstruct)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Construct shared result set objects #SRT{ObjectId:N0}.", "itgensrt006", LoggingLevel.Debug, parameter1: Name);
    }

    // With both destruct traces off the finalizer does nothing useful, so it is suppressed to
    // spare the finalizer queue.
    if (!_sTraceDestructEmpty && !_sTraceDestructColumnsWithSharing)
    {
      GC.SuppressFinalize(this);
    }

    // Single-reader instances skip presizing; their dictionaries are created with capacity 0.
    if (!singleReader)
    {
      EnsureCapacity(owner, executionOptions, fieldInitialCapacity, rowInitialCapacity);
    }

    StringsAlreadySharedCount   = 0L;
    StringsAlreadySharedLength  = 0L;
    StringsSharedCount          = 0L;
    StringsSharedLength         = 0L;
    StringsUniqueCount          = 0L;
    StringsUniqueLength         = 0L;
    StringsOriginalCount        = 0L;
    StringsOriginalLength       = 0L;

    ByteArraysAlreadySharedCount   = 0L;
    ByteArraysAlreadySharedLength  = 0L;
    ByteArraysSharedCount          = 0L;
    ByteArraySharedLength          = 0L;
    ByteArraysUniqueCount          = 0L;
    ByteArraysUniqueLength         = 0L;
    ByteArraysOriginalCount        = 0L;
    ByteArraysOriginalLength       = 0L;

    TotalRowsStudiedCount       = 0L;
  }

  /// <summary>
  ///   Creates a shared result set for a leaf.
  /// </summary>
  /// <param name="owner">Owner, perhaps SqlExecutionStep.ParentStatementExecutor.</param>
  /// <param name="executionOptions"></param>
  /// <param name="name"></param>
  /// <param name="shareStrings"></param>
  /// <param name="shareByteArrays"></param>
  /// <param name="compressSparseArrays"></param>
  /// <param name="columnMissLimit"></param>
  /// <param name="expectedStringsRetained">Number of distinct strings expected to be kept, to size the string dictionary.</param>
  public static SharedResultSetObjects CreateForLeaf(
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    string?               name,
    bool                  shareStrings,
    bool                  shareByteArrays,
    bool                  compressSparseArrays,
    int                   columnMissLimit = DEFAULT_COLUMN_MISS_LIMIT,
    int?                  expectedStringsRetained = null)
  {
    // Leaf instances are single reader, so string additions skip the lock and use the
    // single-lookup add path.
    var result = new SharedResultSetObjects(
      owner,
      executionOptions, 
      name,
      shareStrings,
      shareByteArrays,
      compressSparseArrays,
      singleReader: true,
      columnMissLimit: columnMissLimit);

    // An expected number of strings sizes the string dictionary up front, before it is created.
    if (expectedStringsRetained is int expected && expected > result._stringMd5ToStringDictionaryCapacity)
    {
      result._stringMd5ToStringDictionaryCapacity = expected;
    }

    return result;
  }

  #region Internal methods

  /// <summary>
  /// Re-estimates the size of the dictionaries to prevent degradation at numerous inserts for unknown starting size.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="fieldInitialCapacity"></param>
  /// <param name="rowInitialCapacity"></param>
  public void EnsureCapacity(
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    int?                  fieldInitialCapacity,
    long?                 rowInitialCapacity)
  {
    (int byteArrayCapacity, int stringCapacity) = GetInitialCapacities(fieldInitialCapacity, rowInitialCapacity);

    // Stored first so that dictionaries not yet created are built with these capacities later.
    _byteArrayMd5ToFieldNameDictionaryCapacity  = byteArrayCapacity;
    _stringMd5ToStringDictionaryCapacity        = stringCapacity;

    // Only grows dictionaries that already exist; EnsureCapacity never shrinks.
    _byteArrayMd5ToFieldNameDictionary?.EnsureCapacity(byteArrayCapacity);
    _stringMd5ToStringDictionary?.EnsureCapacity(stringCapacity);
  }

  /// <summary>
  ///   Estimates the initial capacities of the byte array and string dictionaries.
  /// </summary>
  internal static (int byteArrayCapacity, int stringCapacity) GetInitialCapacities(
    int?                  fieldInitialCapacity,
    long?                 rowInitialCapacity)
  {
    // Missing counts default to 16 fields and 32 rows. Negative counts become 0, which still
    // yields the minimum of 16 * 1.6 = 25.
    long fieldInitialCapacityLocal  = Math.Max(0, fieldInitialCapacity ?? 16);
    long rowInitialCapacityLocal    = Math.Max(0L, rowInitialCapacity ?? 32L);

    // Assumes about one cell in three holds a shareable value. Decimal avoids overflow of fields *
    // rows. With the defaults, 16 * 32 / 3 = 170.67 cells.
    var estimatedCellCount  = ( decimal )fieldInitialCapacityLocal * ( decimal )rowInitialCapacityLocal / new decimal(3);

    // Byte arrays are expected at 1% of cells and strings at 50%. With the defaults: 1.71 is
    // raised to 16, giving 25; 85.33 * 1.6 gives 136.
    return (GetMinimum(estimatedCellCount / new decimal(100)), GetMinimum(estimatedCellCount / new decimal(2)));
  }

  internal const int          MAX_INITIAL_CAPACITY = 256 * 1024;
  /// <summary>
  ///   Minimum initial capacity guaranteed.
  /// </summary>
  internal static int GetMinimum(decimal estimatedCellCount)
  {
    // Floors the estimate at 16, adds 60% headroom, caps it at MAX_INITIAL_CAPACITY (262,144) and
    // truncates to int. For example, 1,000 cells give 1,600.
    var result = ( int ) Math.Min(
      Math.Max(estimatedCellCount, 16) * 1.6M,
      MAX_INITIAL_CAPACITY);

    return result;
  }

  #endregion

  #region Presence checking

  private void EnsureStringPresence(string key)
  {
    if (_singleReader)
    {
      // Single readers use no lock; the dictionary is touched by only one thread.
      StringMd5ToStringDictionary[key] = key;
      return;
    }
    
    // Multiple readers serialize writes here. Lookups in GetCompressedNamedArray do not take this lock.
    lock (_stringMd5LockObject)
    {
      StringMd5ToStringDictionary[key] = key;
    }
  }

  private ref ColumnState GetStateByPosition(int position)
  {
    var arr = _columnStates;

    // Positions beyond the array grow it; earlier states are copied so counts and Stopped flags
    // survive.
    if (arr == null || position >= arr.Length)
    {
      // Grow amortized
      int newSize = Math.Max(position + 1, Math.Max(16, (arr?.Length ?? 0) * 2));
      var newArr = new ColumnState[newSize];

      if (arr != null)
      {
        Array.Copy(arr, newArr, arr.Length);
      }

      _columnStates = arr = newArr;
    }

    // Returns a ref into the current array. The ref must not be kept across a later call that may
    // replace _columnStates.
    return ref arr[position];
  }

  private void OnStringHit(int position)
  {
    if (ColumnMissLimit == 0)
    {
      return; // Column stopping disabled.
    }

    ref ColumnState state = ref GetStateByPosition(position);

    // Saturates at int.MaxValue instead of wrapping to a negative count.
    if (state.HitCount < int.MaxValue)
    {
      state.HitCount++;
    }
  }

  private void OnStringMiss(int position)
  {
    int limit = ColumnMissLimit;

    if (limit == 0)
    {
      return; // Column stopping disabled.
    }

    ref ColumnState state = ref GetStateByPosition(position);

    // Counts new (not yet present) strings seen in this column since the last window reset.
    state.MissInWindowCount++;

    // A window closes after ColumnMissLimit misses. With 1024: after 1,024 misses, fewer than
    // 1,024 hits stops the column for good; otherwise both counters restart.
    if (state.MissInWindowCount >= limit)
    {
      if (state.HitCount < state.MissInWindowCount)
      {
        // Fewer hits than misses within the window: stop sharing strings of this column.
        state.Stopped = true;
        // Counted once per column, because a stopped column is skipped by CompressISparseArray
        // before reaching OnStringMiss again.
        StringColumnsStoppedCount++;
      }
      else
      {
        state.HitCount            = 0;
        state.MissInWindowCount   = 0;
      }
    }
  }

  private void EnsureObjectPresence(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ISparseArray array, int position, string? valAsString)
  {
    try
    {
      if (valAsString == null)
      {
        return;
      }

      var lengthOld = valAsString.Length;

      // Every non-null string counts toward the original totals, whether shared, already shared or
      // new.
      StringsOriginalLength += lengthOld;
      StringsOriginalCount++;

      string? existing;
      var found = false;
      var added = false;

      if (_singleReader)
      {
        // One hash lookup both finds and reserves the slot. The ref is valid only until the
        // dictionary is next modified, so it is read back right away.
#if NETFRAMEWORK
        // .NET Framework's dictionary gives no reference to a slot: a lookup and an add.
        found = StringMd5ToStringDictionary.TryGetValue(valAsString, out var val);

        if (!found)
        {
          val   = valAsString;
          StringMd5ToStringDictionary.Add(valAsString, val);
#else
        ref var val = ref CollectionsMarshal.GetValueRefOrAddDefault(StringMd5ToStringDictionary, valAsString, out found);

        if (!found)
        {
          val   = valAsString;
#endif
          // Marks that the string is already stored, so EnsureStringPresence is not called a
          // second time.
          added = true;
        }

        existing = val;
      }
      else
      {
        // Multi-reader lookup under the lock. The add happens later in a separate lock, so two
        // threads may both count the same string as new.
        lock (_stringMd5LockObject)
        {
          found = StringMd5ToStringDictionary.TryGetValue(valAsString, out existing);
        }
      }

      if (found && existing != null)
      {
        // Same instance already in the row: nothing to replace, it only counts toward the
        // already-shared totals.
        if (ReferenceEquals(existing, valAsString))
        {
          // Too many shared objects to log.
          StringsAlreadySharedCount++;
          StringsAlreadySharedLength += existing.Length;

          sqlExecutionStep?.IncrementSharedObjectsStringAlreadyShared(owner, executionOptions, lengthOld);
        }
        else
        {
          // Too many shared objects to log.
          StringsSharedCount++;
          StringsSharedLength += existing.Length;

          sqlExecutionStep?.IncrementSharedObjectsStringReuse(owner, executionOptions, lengthOld);

          // Swaps the cell to the canonical instance; the row's own copy is then no longer
          // referenced by the row.
          array[position] = existing;
        }

        // A hit is counted only when the value was already present in the dictionary.
        OnStringHit(position);
      }
      else
      {
        // New string.
        long valStringsUnique_C_count = this.StringsUniqueCount++;
        long valStringsUnique_C       = this.StringsUniqueCount;

        var valStringsUnique_L_before = this.StringsUniqueLength;
        this.StringsUniqueLength += lengthOld;
        var valStringsUnique_L_after = this.StringsUniqueLength;

        sqlExecutionStep?.IncrementSharedObjectsStringAdd(owner, executionOptions, lengthOld);

        LogThresholdCrossings(
          owner,
          executionOptions,
          "string",
          valStringsUnique_C_count,
          valStringsUnique_C,
          valStringsUnique_L_before,
          valStringsUnique_L_after);

        // The single-reader path has already inserted the string through the reserved slot.
        if (!added)
        {
          EnsureStringPresence(valAsString);
        }

        OnStringMiss(position);
      }
    }
    catch (Exception ex)
    {
      // Position and value are attached to the exception data, and "throw;" keeps the original
      // stack.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-shared-result-position", position);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-shared-result-val", valAsString);

      throw;
    }
  }

  private void LogThresholdCrossings(
    GlobalState     owner,
    ExecutionOptions executionOptions,
    string          typeString,
    long            valStringsUnique_C_count,
    long            valStringsUnique_C,
    long            valStringsUnique_L_before,
    long            valStringsUnique_L_after)
  {
    // Next multiple of one million above the previous count. A trace is written only when the new
    // count is strictly above it.
    var threshold_C = valStringsUnique_C_count - (valStringsUnique_C_count % 1000000L) + 1000000L;
    if (valStringsUnique_C_count < threshold_C && valStringsUnique_C > threshold_C)
    {
      LoggedCountIncreaseCnt++;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Shared result set crosses large boundary for count.",
        "itgensrt015",
        LoggingLevel.Debug,
        null,
        Name,
        null,
        ( long ) LoggedCountIncreaseCnt,
        null,
        null,
        null,
        null,
        null,
        null,
        threshold_C,
        typeString,
        valStringsUnique_C_count,
        valStringsUnique_C,
        valStringsUnique_L_before,
        valStringsUnique_L_after);
    }

    // Next multiple of ten million above the previous length. For example, 9,999,990 plus 20 gives
    // 10,000,010, which is above 10,000,000 and is logged.
    var threshold_L = valStringsUnique_L_before - (valStringsUnique_L_before % 10000000L) + 10000000L;
    if (valStringsUnique_L_before < threshold_L && valStringsUnique_L_after > threshold_L)
    {
      LoggedSizeIncreaseCnt++;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Shared result set crosses large boundary for size.",
        "itgensrt016",
        LoggingLevel.Debug,
        null,
        Name,
        null,
        ( long ) LoggedSizeIncreaseCnt,
        null,
        null,
        null,
        null,
        null,
        null,
        threshold_L,
        typeString,
        valStringsUnique_C_count,
        valStringsUnique_C,
        valStringsUnique_L_before,
        valStringsUnique_L_after);
    }
  }

  private void EnsureObjectPresence(
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    SqlExecutionStep?     sqlExecutionStep,
    ISparseArray          sparseArray,
    int                   position,
    byte[]?               valAsBytes)
  {
    if (valAsBytes == null)
    {
      return;
    }

    var valByteArray_L_old = valAsBytes.Length;

    ByteArraysOriginalLength += valByteArray_L_old;
    ByteArraysOriginalCount++;

    bool            found;
    byte[]?         value;
    string          md5AsHex;
    HashSet<byte[]>? hashSet;

    lock (_byteArrayMd5LockObject)
    {
      // The lock serializes use of the shared MD5 instance. BitConverter gives an upper-case,
      // dash-separated hex string used as the key.
      md5AsHex = BitConverter.ToString(MD5.ComputeHash(valAsBytes));

      // Several distinct arrays may share one hash, so the bucket holds a set and contents are
      // compared byte by byte.
      if (ByteArrayMd5ToFieldNameDictionary.TryGetValue(md5AsHex, out hashSet))
      {
        found   = false;
        value   = null;

        foreach (var hashSetMember in hashSet)
        {
          // HashSet<byte[]> compares references only, so content equality must be checked
          // explicitly.
          if (hashSetMember.AsSpan().SequenceEqual(valAsBytes.AsSpan()))
          {
            value   = hashSetMember;
            found   = true;
          }
        }
      }
      else
      {
        found   = false;
        value   = null;
      }
    }

    if (found)
    {
      // The cell already holds the stored instance, so there is nothing to replace.
      if (ReferenceEquals(value, valAsBytes))
      {
        // Too many shared objects to log.
        ByteArraysAlreadySharedCount++;
        ByteArraysAlreadySharedLength += valAsBytes.Length;

        sqlExecutionStep?.IncrementSharedObjectsBytesAlreadyShared(owner, executionOptions, valAsBytes.Length);
      }
      else
      {
        // Too many shared objects to log.
        ByteArraysSharedCount++;

        // Can be done more accurately by adding HashCode to the reference,
        // but byte arrays are limited when compared to strings.
        ByteArraySharedLength += value?.Length ?? 0;

        // Points the cell at the stored array with identical contents.
        sparseArray[position] = value;

        sqlExecutionStep?.IncrementSharedObjectsBytesReuse(owner, executionOptions, valAsBytes.Length);
      }
    }
    else
    {
      var valByteArray_C_count = ByteArraysUniqueCount++;
      var valByteArray_C       = ByteArraysUniqueCount;

      var valByteArray_L_length       = valAsBytes.Length;
      var valByteArrays_L_before      = ByteArraysUniqueLength;
      ByteArraysUniqueLength          += valByteArray_L_length;
      var valByteArrays_L_after       = ByteArraysUniqueLength;

      sqlExecutionStep?.IncrementSharedObjectsBytesAdd(owner, executionOptions, valAsBytes.Length);

      LogThresholdCrossings(
        owner,
        executionOptions,
        "byte",
        valByteArray_C_count,
        valByteArray_C,
        valByteArrays_L_before,
        valByteArrays_L_after);

      // Only new arrays are traced: above 10,000,000 bytes as "large", above 1,000,000 bytes as
      // "very large".
      if (valByteArray_L_length > 10000000)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Add large blob of {valByteArray_L_length:N0} bytes to shared result set #{ObjectId:N0} at MD5 '{md5AsHex}'.", "itgensrt007", LoggingLevel.Debug, null, Name, null, ( long ) valByteArray_L_length);
      }
      else if (valByteArray_L_length > 1000000)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Add very large blob of {valByteArray_L_length:N0} bytes to shared result set #{ObjectId:N0} at MD5 '{md5AsHex}'.", "itgensrt008", LoggingLevel.Debug, null, Name, null, ( long ) valByteArray_L_length);
      }

      lock (_byteArrayMd5LockObject)
      {
        // New byte array
        if (!ByteArrayMd5ToFieldNameDictionary.TryGetValue(md5AsHex, out hashSet))
        {
          // Assumption hashes identical unlikely collision.
          var hashSet2 = new HashSet<byte[]> { valAsBytes };
          // First array with this hash starts a new bucket.
          ByteArrayMd5ToFieldNameDictionary.AddSafe(owner, executionOptions, md5AsHex, hashSet2);
        }
        else
        {
          // Assumption hashes identical unlikely collision.
          hashSet.Add(valAsBytes);
        }
      }
    }
  }

  #endregion

  /// <summary>
  ///   Provides a description for logging.
  /// </summary>
  /// <returns></returns>
  public override string ToString()
  {
    string result;

    // Checked first, so a set with no studied rows never reports ratios.
    if (TotalRowsStudiedCount == 0L)
    {
      result = $"{Name} (#{ObjectId}): No rows to share strings and byte arrays between.";
    }
    // No strings, so no sharing possible.
    else if (StringsOriginalCount == 0L)
    {
      if (ByteArraysOriginalCount == 0L)
      {
        result = $"{Name} (#{ObjectId}): No strings and byte arrays in the {TotalRowsStudiedCount:N0} rows to share.";
      }
      else
      {
        result = $"{Name} (#{ObjectId}): " +
                 $"Sharing results for compressing yielded result set with {TotalRowsStudiedCount:N0} rows. " +
                 $"No strings to share. " +
                 $"Total original non-empty byte array count {ByteArraysOriginalCount:N0} with {ByteArraysOriginalLength:N0} characters, remaining size is {ByteArraysUniqueCount:N0} distinct byte arrays with {ByteArraysUniqueLength:N0} characters. " +
                 $"Sharing removed {ByteArraysSharedCount:N0} byte arrays with a total of {ByteArraySharedLength:N0} characters. " +
                 $"Already shared were {ByteArraysAlreadySharedCount:N0} byte arrays with a total of {ByteArraysAlreadySharedLength:N0} characters. " +
                 $"Sharing ratio: {CorrectedB_tytes_SharingRatioPercentPrevious:N0}% of uncompressed, {CorrectedB_tytes_SharingRatioPercentOriginal:N0}% down from previous.";
      }
    }
    // No byte arrays, so only strings sharing possible.
    else if (ByteArraysOriginalCount==0L)
    {
      result = $"{Name} (#{ObjectId}): " +
               $"Sharing results for compressing yielded result set with {TotalRowsStudiedCount:N0} rows. " +
               $"No byte arrays to share. " +
               $"Total original non-empty string count {StringsOriginalCount:N0} with {StringsOriginalLength:N0} characters, remaining size is {StringsUniqueCount:N0} distinct strings with {StringsUniqueLength:N0} characters. " +
               $"Sharing removed {StringsSharedCount:N0} strings with a total of {StringsSharedLength:N0} characters. " +
               $"Already shared were {StringsAlreadySharedCount:N0} strings with a total of {StringsAlreadySharedLength:N0} characters. " +
               $"Sharing ratio: {ShareSaving_StringsRemainingPercentOfPrevious:N0}% of uncompressed, {ShareSaving_StringsRemainingPercentOfOriginal:N0}% down from previous.";
    }
    else
    {
      result = $"{Name} (#{ObjectId}): " +
               $"Sharing results for compressing yielded result set with {TotalRowsStudiedCount:N0} rows. " +
               $"--- " +
               $"Total original non-empty string count {StringsOriginalCount:N0} with {StringsOriginalLength:N0} characters, remaining size is {StringsUniqueCount:N0} distinct strings with {StringsUniqueLength:N0} characters. " +
               $"Sharing removed {StringsSharedCount:N0} strings with a total of {StringsSharedLength:N0} characters. " +
               $"Already shared were {StringsAlreadySharedCount:N0} strings with a total of {StringsAlreadySharedLength:N0} characters. " +
               $"Sharing ratio: {ShareSaving_StringsRemainingPercentOfPrevious:N0}% of uncompressed, {ShareSaving_StringsRemainingPercentOfOriginal:N0}% down from previous. " +
               $"--- " +
               $"Total original non-empty byte array count {ByteArraysOriginalCount:N0} with {ByteArraysOriginalLength:N0} characters, remaining size is {ByteArraysUniqueCount:N0} distinct byte arrays with {ByteArraysUniqueLength:N0} characters. " +
               $"Sharing removed {ByteArraysSharedCount:N0} byte arrays with a total of {ByteArraySharedLength:N0} characters. " +
               $"Already shared were {ByteArraysAlreadySharedCount:N0} byte arrays with a total of {ByteArraysAlreadySharedLength:N0} characters. " +
               $"Sharing ratio: {CorrectedB_tytes_SharingRatioPercentPrevious:N0}% of uncompressed, {CorrectedB_tytes_SharingRatioPercentOriginal:N0}% down from previous.";
    }

    return result;
  }

  public void PrintStatisticsToTrace(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (!_sTracePrintStatisticsToTrace)
    {
      return;
    }

    DraritixTrace.WriteLine(owner, executionOptions, ToString(), "itgensrt009", LoggingLevel.Debug, parameter1: Name);
  }

  private long CorrectedB_tytes_SharingRatioPercentOriginal
  {
    get
    {
      // Share of the original bytes removed by replacing references. For example, 300 shared out
      // of 1,000 original bytes gives 30.
      return ByteArraysOriginalLength != 0
        ? 100L * ByteArraySharedLength / ByteArraysOriginalLength
        : 0L;
    }
  }

  private long CorrectedB_tytes_SharingRatioPercentPrevious
  {
    get
    {
      // Percentage saved, from the unique length. For example, 1,000 original and 250 unique bytes
      // gives 100 - 25 = 75.
      return ByteArraysOriginalLength != 0
        ? 100L - 100L * ByteArraysUniqueLength / ByteArraysOriginalLength
        : 0L;
      }
  }

  private long ShareSaving_StringsRemainingPercentOfPrevious
  {
    get
    {
      // Integer division truncates. For example, 1,000 original and 333 unique characters gives
      // 100 - 33 = 67.
      return StringsOriginalLength != 0
        ? 100L - (100L * StringsUniqueLength / StringsOriginalLength)
        : 0L;
    }
  }

  private long ShareSaving_StringsRemainingPercentOfOriginal
  {
    get
    {
      // Returns 0 when no strings were seen, avoiding division by zero.
      return StringsOriginalLength != 0
        ? 100L * StringsSharedLength / StringsOriginalLength
        : 0L;
    }
  }

  #region Static members

  /// <summary>
  ///   Compresses the given row by removing the need for storage of an exactly same object for referencing
  ///   twice in two different cells or in two different rows. By sharing the references to the exact same
  ///   object the multiple storage is removed, whereafter the JSON or XML streaming will benefit from the
  ///   redundancy removal without changing the code while serializing row instances.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="sqlExecutionStep"></param>
  /// <param name="sharedObjects"></param>
  /// <param name="row"></param>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static void CompressISparseArray(
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    SqlExecutionStep      sqlExecutionStep,
    SharedResultSetObjects sharedObjects,
    ISparseArray          row)
  {
     // With all three options off, the row is left unmarked and is not counted as studied.
     if (!sharedObjects.ShareStrings && !sharedObjects.ShareByteArrays && !sharedObjects.CompressArrays)
     {
      // Nothing to do.
      return;
     }

    ISparseArray? unsharedRow = row;

    if (unsharedRow == null)
    {
      return;
    }

    // Rows already compressed are skipped, so calling this twice on one row neither double counts
    // nor reshares.
    if (unsharedRow.IsCompressed)
    {
      return;
    }

    if (sharedObjects.ShareStrings || sharedObjects.ShareByteArrays)
    {
      // Positions are copied before the loop because cells are replaced while iterating.
      var positions = unsharedRow.GetUsedPositions().ToArray();

      foreach (var position in positions)
      {
        var valBase = unsharedRow[position];

        var valAsString     = valBase as string;
        var valAsByteArray  = valBase as byte[];

        if (valAsString != null)
        {
          if (sharedObjects.ShareStrings)
          {
            // Skip columns for which sharing of strings has been stopped.
            if (sharedObjects.ColumnMissLimit != 0 && sharedObjects.IsStringColumnStopped(position))
            {
              sharedObjects.StringsSkippedCount++;
              continue;
            }

            sharedObjects.EnsureObjectPresence(
              owner,
              executionOptions,
              sqlExecutionStep,
              unsharedRow,
              position,
              valAsString);
          }
        }
        else
        { 
          if (valAsByteArray != null && sharedObjects.ShareByteArrays)
          {
            sharedObjects.EnsureObjectPresence(
              owner,
              executionOptions,
              sqlExecutionStep,
              unsharedRow,
              position,
              valAsByteArray);
          }
        }
      }
    }

    if (sharedObjects.CompressArrays)
    {
      // Sparse compression runs after sharing, so it stores the shared references.
      unsharedRow.Compress( owner, executionOptions );
    }

    // Marked even when CompressArrays is off, which makes the IsCompressed check above skip the
    // row next time.
    row.MarkCompressed( owner, executionOptions );

    sharedObjects.TotalRowsStudiedCount++;

    var now = DateTime.UtcNow;

    if (!sharedObjects.FirstRowStudiedUtc.HasValue)
    {
      sharedObjects.FirstRowStudiedUtc = now;
    }

    sharedObjects.LastRowStudiedUtc = now;

    // Every 25,000 rows; PrintStatisticsToTrace writes only when its static switch is on.
    if (sharedObjects.TotalRowsStudiedCount % 25000L == 0L)
    {
      // Report statistics periodically for big result sets.
      sharedObjects.PrintStatisticsToTrace(owner, executionOptions);
    }
  }

  /// <summary>
  /// Compresses the given row by removing the need for storage of an exactly same object for referencing
  ///   twice in two different cells or in two different rows. By sharing the references to the exact same
  ///   object the multiple storage is removed, whereafter the JSON or XML streaming will benefit from the
  ///   redundancy removal without changing the code while serializing row instances.
  ///
  ///   A new object is returned of the same type storage, probably taken from the pool.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="sqlExecutionStep"></param>
  /// <param name="sharedObjects"></param>
  /// <param name="namedArray"></param>
  /// <param name="namedArrayPool"></param>
  /// <returns></returns>
  [return: NotNullIfNotNull(nameof(namedArray))]
  public static NamedArray? GetCompressedNamedArray(
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    SqlExecutionStep?     sqlExecutionStep,
    SharedResultSetObjects sharedObjects,
    NamedArray?           namedArray,
    NamedArrayPool?       namedArrayPool)
  {
    // Byte arrays are not shared by this method, so ShareByteArrays alone gives nothing to do.
    if (!sharedObjects.ShareStrings && !sharedObjects.CompressArrays)
    {
      // Nothing to do.
      return namedArray;
    }

    if (namedArray == null)
    {
      // Null in, null out, matching NotNullIfNotNull.
      return namedArray!;
    }

    // Results go into a new array because keys are replaced by their canonical instances.
    var outArray = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, namedArray.Count);

    if (sharedObjects.ShareStrings)
    {
      foreach (var entry in namedArray)
      {
        // Create local copy.
        var valName = entry.Key;

        var lengthOld = valName.Length;

        sharedObjects.StringsOriginalLength += lengthOld;
        sharedObjects.StringsOriginalCount++;

        string? existing;

        // Field names share the same dictionary as values, so a name equal to some value uses one
        // instance. Column stopping is not applied here.
        if (sharedObjects.StringMd5ToStringDictionary.TryGetValue(valName, out existing))
        {
          if (ReferenceEquals(existing, valName))
          {
            // Too many shared objects to log.
            sharedObjects.StringsAlreadySharedCount++;
            sharedObjects.StringsAlreadySharedLength += existing.Length;
          }
          else
          {
            // Too many shared objects to log.
            sharedObjects.StringsSharedCount++;
            sharedObjects.StringsSharedLength += existing.Length;
          }
        }
        else
        {
          // New string.
          sharedObjects.StringsUniqueCount++;
          sharedObjects.StringsUniqueLength += lengthOld;

          // This path always goes through EnsureStringPresence, taking the lock unless single
          // reader.
          sharedObjects.EnsureStringPresence(valName);

          existing = valName;
        }

        // Share string values too.
        var val      = entry.Value;
        var valAsStr = val as string;

        object? resLoc;

        if (valAsStr != null)
        {
          var valLength = valAsStr.Length;

          sharedObjects.StringsOriginalLength += valLength;
          sharedObjects.StringsOriginalCount++;

          string? valAsStrLoc;

          if (sharedObjects.StringMd5ToStringDictionary.TryGetValue(valAsStr, out valAsStrLoc))
          {
            if (ReferenceEquals(valAsStrLoc, valAsStr))
            {
              // Too many shared objects to log.
              sharedObjects.StringsAlreadySharedCount++;
              sharedObjects.StringsAlreadySharedLength += valAsStrLoc.Length;
            }
            else
            {
              // Too many shared objects to log.
              sharedObjects.StringsSharedCount++;
              sharedObjects.StringsSharedLength += valAsStrLoc.Length;
            }

            resLoc = valAsStrLoc;
          }
          else
          {
            sharedObjects.StringsUniqueCount++;
            sharedObjects.StringsUniqueLength += valLength;

            sharedObjects.EnsureStringPresence(valAsStr);
            resLoc = valAsStr;
          }
        }
        else { resLoc = val; }

        // The key is stored under its canonical instance, so equal field names across rows
        // reference one string.
        outArray[existing] = resLoc;
      }
    }
    else
    {
      foreach (var entry in namedArray)
      {
        outArray[entry.Key] = entry.Value;
      }
    }

    sharedObjects.TotalRowsStudiedCount++;

    var now = DateTime.UtcNow;

    if (!sharedObjects.FirstRowStudiedUtc.HasValue)
    {
      sharedObjects.FirstRowStudiedUtc = now;
    }

    sharedObjects.LastRowStudiedUtc = now;

    if (sharedObjects.TotalRowsStudiedCount % 25000L == 0L)
    {
      // Report statistics periodically for big result sets.
      sharedObjects.PrintStatisticsToTrace(owner, executionOptions);
    }

    // Return the original array to the pool.
    namedArrayPool?.Return(owner, executionOptions, namedArray);

    return outArray;
  }

  #endregion

  /// <summary>
  ///   Sharing state of a string column.
  /// </summary>
  private struct ColumnState
  {
    /// <summary>
    ///   Number of values found already present.
    /// </summary>
    public int HitCount;

    /// <summary>
    ///   Number of new values within the current window.
    /// </summary>
    public int MissInWindowCount;

    /// <summary>
    ///   Whether sharing of strings has been stopped for the column.
    /// </summary>
    public bool Stopped;
  }
}

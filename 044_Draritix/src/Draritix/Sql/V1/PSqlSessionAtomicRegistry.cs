using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Draritix.Basics;
using Draritix.Data;
using static Draritix.Basics.Helpers;

namespace Draritix.Sql.V1;

/// <summary>
/// One element of an atomic list of texts.
/// </summary>
public sealed class PSqlAtomicElement
{
  internal PSqlAtomicElement(long ordinal, string value, DateTime appendedUtc, string instance)
  {
    Ordinal = ordinal;
    Value = value;
    AppendedUtc = appendedUtc;
    Instance = instance;
  }

  /// <summary>Ordinal position (1-based).</summary>
  public long Ordinal { get; }

  /// <summary>Text of the element.</summary>
  public string Value { get; }

  /// <summary>Exact UTC time the element was appended.</summary>
  public DateTime AppendedUtc { get; }

  /// <summary>Tenant instance that appended the element; empty in single-tenant availability.</summary>
  public string Instance { get; }
}

/// <summary>
/// Named atomic value shared between the PSQL hosts of one provider manager.
/// A value keeps its kind until it is removed; asking for the wrong kind raises an error.
/// Only ever inspect or mutate a value while holding the registry lock of its owning provider manager.
/// </summary>
public sealed class PSqlAtomicValue
{
  internal PSqlAtomicValue(string name, PSqlAtomicKind kind, DateTime createdUtc)
  {
    Name = name;
    Kind = kind;
    CreatedUtc = createdUtc;
  }

  /// <summary>Name of the value, unique per provider manager.</summary>
  public string Name { get; }

  /// <summary>Kind of the value.</summary>
  public PSqlAtomicKind Kind { get; }

  /// <summary>Current value, for kind <see cref="PSqlAtomicKind.Number"/>.</summary>
  public decimal NumberValue { get; internal set; }

  /// <summary>Accumulated text, for kind <see cref="PSqlAtomicKind.Text"/>.</summary>
  internal StringBuilder Text { get; set; }

  /// <summary>Ordered elements, for kind <see cref="PSqlAtomicKind.ListOfText"/>.</summary>
  internal List<PSqlAtomicElement> Elements { get; set; }

  /// <summary>Number of elements, for kind <see cref="PSqlAtomicKind.Text"/> and <see cref="PSqlAtomicKind.ListOfText"/>.</summary>
  public long ElementCount { get; internal set; }

  /// <summary>Total number of characters of the accumulated text, for kind <see cref="PSqlAtomicKind.Text"/> and <see cref="PSqlAtomicKind.ListOfText"/>.</summary>
  public long TotalLength { get; internal set; }

  /// <summary>Total number of atomic operations that mutated the value.</summary>
  public long OperationCount { get; internal set; }

  /// <summary>Number of those operations that had to wait for the lock of another tenant.</summary>
  public long ContendedCount { get; internal set; }

  /// <summary>Total time in milliseconds spent waiting for the lock of other tenants.</summary>
  public double WaitDurationMs { get; internal set; }

  /// <summary>Exact UTC time of creation.</summary>
  public DateTime CreatedUtc { get; }

  /// <summary>Exact UTC time of the last change; <c>null</c> when never changed.</summary>
  public DateTime? LastModifiedUtc { get; internal set; }

  /// <summary>Tenant instance that made the last change; empty in single-tenant availability.</summary>
  public string LastModifiedByInstance { get; internal set; }

  /// <inheritdoc />
  public override string ToString()
  {
    return $"PSQL atomic '{Name}' ({PSqlSessionAtomicRegistry.GetKindName(Kind)})";
  }
}

/// <summary>
/// List of PSqlAtomicValue instances in a certain session.
/// </summary>
public static class PSqlSessionAtomicRegistry
{
  /// <summary>
  /// Weak reference to the data of the provider manager so the data is removed upon dereferencing of the provider manager.
  /// </summary>
  private static readonly ConditionalWeakTable<IProviderManager, RegistryState> registries = new ConditionalWeakTable<IProviderManager, RegistryState>();

  /// <summary>Data of the provider manager.</summary>
  private sealed class RegistryState
  {
    internal readonly object Locker = new object();
    /// <summary>
    /// Names are compared with the column name comparer, so two names that it treats as equal share
    /// one value.
    /// </summary>
    internal readonly Dictionary<string, PSqlAtomicValue> Values = new Dictionary<string, PSqlAtomicValue>(Draritix.Data.SqlUtility.ColumnNameComparer);
  }

  /// <summary>Maximum number of named atomic values per provider manager.</summary>
  public const int MAX_NAMES = 10_000;

  /// <summary>Maximum number of elements of one atomic list of texts.</summary>
  public const int MAX_ELEMENTS_PER_LIST = 100_000;

  /// <summary>Maximum length in characters of the accumulated text of one atomic value.</summary>
  public const int MAX_TEXT_LENGTH = 10_000_000;

  /// <summary>Retrieves the state of the given provider manager.</summary>
  private static RegistryState GetState(IProviderManager manager)
  {
    // Each provider manager gets its own state on first use; the weak table drops it together with
    // the manager.
    return registries.GetValue(manager, _ => new RegistryState());
  }

  /// <summary>Name of a kind of an atomic value.</summary>
  public static string GetKindName(PSqlAtomicKind kind)
  {
    switch (kind)
    {
      case PSqlAtomicKind.Number:
        return "NUMBER";
      case PSqlAtomicKind.Text:
        return "TEXT";
      case PSqlAtomicKind.ListOfText:
        return "LIST OF TEXT";
      default:
        return kind.ToString();
    }
  }

  /// <summary>Locks the state, itself measuring waiting for the lock of other tenants.</summary>
  private static double EnterMeasured(RegistryState state, out bool contended)
  {
    // Try without waiting first so an uncontended call takes no timestamps and adds nothing to the
    // contention statistics.
    if (Monitor.TryEnter(state.Locker))
    {
      contended = false;
      return 0D;
    }

    // Only a failed TryEnter counts as contended; the measured time covers just the blocking
    // Enter, reported in milliseconds.
    long start = Stopwatch.GetTimestamp();
    Monitor.Enter(state.Locker);
    contended = true;
    // Ticks are converted with the stopwatch frequency, e.g. 30,000 ticks at 10,000,000 per second
    // give 3 ms.
    return (Stopwatch.GetTimestamp() - start) * 1000D / Stopwatch.Frequency;
  }

  /// <summary>Stamps one mutation on a value.</summary>
  private static void Stamp(PSqlAtomicValue value, string instance, bool contended, double waitMs)
  {
    // Must be called while the lock is held and only after the change succeeded, so failed or
    // rejected operations are never counted.
    value.OperationCount++;
    value.LastModifiedUtc = DateTime.UtcNow;
    value.LastModifiedByInstance = instance;
    if (contended)
    {
      value.ContendedCount++;
      value.WaitDurationMs += waitMs;
    }
  }

  /// <summary>Checks the name of an atomic value.</summary>
  public static string RequireName(GlobalState owner, ExecutionOptions executionOptions, string name)
  {
    if (string.IsNullOrEmpty(name))
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenpsp020",
        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp020_msg"),
        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp020_hint"));
    }

    return name;
  }

  /// <summary>Retrieves the value, creating it when it does not exist yet; the kind must match when it exists. The registry must be locked.</summary>
  private static PSqlAtomicValue GetOrCreateUnderLock(GlobalState owner, ExecutionOptions executionOptions, RegistryState state, string name, PSqlAtomicKind kind)
  {
    // An existing value is returned without the MAX_NAMES check, so the limit only blocks creating
    // new names.
    if (state.Values.TryGetValue(name, out PSqlAtomicValue existing))
    {
      CheckKind(owner, executionOptions, existing, kind);
      return existing;
    }

    // Reaching MAX_NAMES blocks only new names; existing values can still be changed.
    if (state.Values.Count >= MAX_NAMES)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenpsp022",
        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp022_msg_par2").FormatSafe(MAX_NAMES, name),
        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp022_hint"));
    }

    PSqlAtomicValue created = new PSqlAtomicValue(name, kind, DateTime.UtcNow);
    // Number values need no container; a new number starts at 0 because decimal defaults to zero.
    switch (kind)
    {
      case PSqlAtomicKind.Text:
        created.Text = new StringBuilder();
        break;
      case PSqlAtomicKind.ListOfText:
        created.Elements = new List<PSqlAtomicElement>();
        break;
    }

    state.Values[name] = created;

    return created;
  }

  /// <summary>Checks the kind of an atomic value.</summary>
  private static void CheckKind(GlobalState owner, ExecutionOptions executionOptions, PSqlAtomicValue value, PSqlAtomicKind kind)
  {
    if (value.Kind != kind)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenpsp021",
        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp021_msg_par3").FormatSafe(value.Name, GetKindName(value.Kind), GetKindName(kind)),
        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp021_hint"));
    }
  }

  private static StringBuilder RequireText(GlobalState owner, ExecutionOptions executionOptions, PSqlAtomicValue value)
  {
    StringBuilder text = value.Text;
    if (text == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenpsp234", "Missing text of the atomic value.");
    }

    return text;
  }

  private static List<PSqlAtomicElement> RequireElements(GlobalState owner, ExecutionOptions executionOptions, PSqlAtomicValue value)
  {
    List<PSqlAtomicElement> elements = value.Elements;
    if (elements == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenpsp235", "Missing elements of the atomic value.");
    }

    return elements;
  }

  /// <summary>Atomically adds the given delta to the value, creating it at 0 when it does not exist; returns the value after the change.</summary>
  public static decimal IncrementNumber(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string instance, string name, decimal delta)
  {
    RegistryState state = GetState(manager);
    double waitMs = EnterMeasured(state, out bool contended);
    try
    {
      PSqlAtomicValue value = GetOrCreateUnderLock(owner, executionOptions, state, name, PSqlAtomicKind.Number);
      try
      {
        // Decimal addition throws OverflowException past its range; the value stays unchanged and
        // the error is reported as a validation error without stamping.
        value.NumberValue += delta;
      }
      catch (OverflowException e)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenpsp025",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp025_msg_par2").FormatSafe(delta, name),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp025_hint"),
          innerException: e);
      }

      Stamp(value, instance, contended, waitMs);

      return value.NumberValue;
    }
    finally
    {
      Monitor.Exit(state.Locker);
    }
  }

  /// <summary>Current value; <c>null</c> when it does not exist.</summary>
  public static decimal? GetNumber(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string name)
  {
    RegistryState state = GetState(manager);
    lock (state.Locker)
    {
      if (!state.Values.TryGetValue(name, out PSqlAtomicValue value))
      {
        return null;
      }

      CheckKind(owner, executionOptions, value, PSqlAtomicKind.Number);

      return value.NumberValue;
    }
  }

  /// <summary>Unconditionally stores the given value, creating it when it does not exist.</summary>
  public static void SetNumber(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string instance, string name, decimal value)
  {
    RegistryState state = GetState(manager);
    double waitMs = EnterMeasured(state, out bool contended);
    try
    {
      PSqlAtomicValue existing = GetOrCreateUnderLock(owner, executionOptions, state, name, PSqlAtomicKind.Number);
      existing.NumberValue = value;

      Stamp(existing, instance, contended, waitMs);
    }
    finally
    {
      Monitor.Exit(state.Locker);
    }
  }

  /// <summary>Stores the given value only when the current value equals the expected value; a non-existing value is regarded as <c>null</c>; returns whether it was stored.</summary>
  public static bool CompareAndSetNumber(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string instance, string name, decimal? expected, decimal value)
  {
    RegistryState state = GetState(manager);
    double waitMs = EnterMeasured(state, out bool contended);
    try
    {
      // Looking up first keeps a failed comparison from creating the value as a side effect.
      if (state.Values.TryGetValue(name, out PSqlAtomicValue existing))
      {
        CheckKind(owner, executionOptions, existing, PSqlAtomicKind.Number);

        // An existing value never matches an expected null, so null can only mean "does not exist
        // yet".
        if (!expected.HasValue || existing.NumberValue != expected.Value)
        {
          return false;
        }
      }
      else if (expected.HasValue)
      {
        return false;
      }

      // Reached only when the comparison succeeded; this creates the value when it was absent and
      // expected was null.
      PSqlAtomicValue stored = GetOrCreateUnderLock(owner, executionOptions, state, name, PSqlAtomicKind.Number);
      stored.NumberValue = value;

      Stamp(stored, instance, contended, waitMs);

      return true;
    }
    finally
    {
      Monitor.Exit(state.Locker);
    }
  }

  /// <summary>Atomically appends the given text to the accumulated text, creating the text when it does not exist; the separator is added before the text when the text is not empty; returns the number of appended texts.</summary>
  public static long AppendText(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string instance, string name, string text, string separator)
  {
    RegistryState state = GetState(manager);
    double waitMs = EnterMeasured(state, out bool contended);
    try
    {
      PSqlAtomicValue value = GetOrCreateUnderLock(owner, executionOptions, state, name, PSqlAtomicKind.Text);
      StringBuilder content = RequireText(owner, executionOptions, value);

      // Apply the separator only when the text is not empty.
      long resultingLength = content.Length + (text?.Length ?? 0) + (content.Length > 0 ? separator?.Length ?? 0 : 0);
      if (resultingLength > MAX_TEXT_LENGTH)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenpsp024",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp024_msg_par2").FormatSafe(name, MAX_TEXT_LENGTH),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp024_hint"));
      }

      // A null or empty separator adds nothing, matching the zero length counted in the projection
      // above.
      if (content.Length > 0 && !string.IsNullOrEmpty(separator))
      {
        content.Append(separator);
      }

      content.Append(text);
      // ElementCount counts appended pieces, including empty ones, not the characters.
      value.ElementCount++;

      value.TotalLength = content.Length;

      Stamp(value, instance, contended, waitMs);

      return value.ElementCount;
    }
    finally
    {
      Monitor.Exit(state.Locker);
    }
  }

  /// <summary>Accumulated text; <c>null</c> when it does not exist.</summary>
  public static string GetText(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string name)
  {
    RegistryState state = GetState(manager);
    lock (state.Locker)
    {
      if (!state.Values.TryGetValue(name, out PSqlAtomicValue value))
      {
        return null;
      }

      CheckKind(owner, executionOptions, value, PSqlAtomicKind.Text);

      return RequireText(owner, executionOptions, value).ToString();
    }
  }

  /// <summary>Unconditionally stores the given text, creating it when it does not exist; an existing accumulation is discarded.</summary>
  public static void SetText(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string instance, string name, string value)
  {
    RegistryState state = GetState(manager);
    double waitMs = EnterMeasured(state, out bool contended);
    try
    {
      PSqlAtomicValue existing = GetOrCreateUnderLock(owner, executionOptions, state, name, PSqlAtomicKind.Text);

      // The length check comes after GetOrCreateUnderLock, so a too long text still creates an
      // empty value under this name before the error.
      CheckTextLength(owner, executionOptions, name, value);

      StringBuilder content = RequireText(owner, executionOptions, existing);
      content.Clear();
      content.Append(value);

      // SetText leaves ElementCount unchanged, so after a reset it still counts the earlier
      // appends.
      existing.TotalLength = content.Length;

      Stamp(existing, instance, contended, waitMs);
    }
    finally
    {
      Monitor.Exit(state.Locker);
    }
  }

  /// <summary>Replaces the given text only when the current text equals the expected text; a non-existing text is regarded as <c>null</c>; returns whether it was replaced.</summary>
  public static bool CompareAndSetText(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string instance, string name, string expected, string value)
  {
    RegistryState state = GetState(manager);
    double waitMs = EnterMeasured(state, out bool contended);
    try
    {
      if (state.Values.TryGetValue(name, out PSqlAtomicValue existing))
      {
        CheckKind(owner, executionOptions, existing, PSqlAtomicKind.Text);

        // Text is compared ordinally, so the match is case-sensitive and does not depend on
        // culture.
        if (expected == null || !string.Equals(RequireText(owner, executionOptions, existing).ToString(), expected, StringComparison.Ordinal))
        {
          return false;
        }
      }
      else if (expected != null)
      {
        return false;
      }

      // Validate before creating so a too long replacement of a missing value does not leave an
      // empty value behind.
      CheckTextLength(owner, executionOptions, name, value);

      PSqlAtomicValue stored = GetOrCreateUnderLock(owner, executionOptions, state, name, PSqlAtomicKind.Text);

      StringBuilder content = RequireText(owner, executionOptions, stored);
      content.Clear();
      content.Append(value);

      stored.TotalLength = content.Length;

      Stamp(stored, instance, contended, waitMs);

      return true;
    }
    finally
    {
      Monitor.Exit(state.Locker);
    }
  }

  /// <summary>Checks the length of a text of an atomic value.</summary>
  private static void CheckTextLength(GlobalState owner, ExecutionOptions executionOptions, string name, string value)
  {
    if ((value?.Length ?? 0) > MAX_TEXT_LENGTH)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenpsp033",
        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp024_msg_par2_2").FormatSafe(name, MAX_TEXT_LENGTH),
        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp024_hint_2"));
    }
  }

  /// <summary>Atomically appends the given text to the end of the list of texts, creating the list when it does not exist; returns the new size.</summary>
  public static long CollectText(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string instance, string name, string value)
  {
    RegistryState state = GetState(manager);
    double waitMs = EnterMeasured(state, out bool contended);
    try
    {
      PSqlAtomicValue list = GetOrCreateUnderLock(owner, executionOptions, state, name, PSqlAtomicKind.ListOfText);
      List<PSqlAtomicElement> elements = RequireElements(owner, executionOptions, list);
      // The limit is checked before adding, so the list holds at most MAX_ELEMENTS_PER_LIST
      // elements.
      if (elements.Count >= MAX_ELEMENTS_PER_LIST)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenpsp023",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp023_msg_par2").FormatSafe(name, MAX_ELEMENTS_PER_LIST),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp023_hint"));
      }

      // Ordinals are 1-based and equal the new size, and remain dense because elements are never
      // removed from a list.
      long ordinal = elements.Count + 1;

      elements.Add(new PSqlAtomicElement(ordinal, value, DateTime.UtcNow, instance));

      list.ElementCount = elements.Count;

      // A null element adds no length and is stored as null.
      list.TotalLength += value?.Length ?? 0;

      Stamp(list, instance, contended, waitMs);

      return ordinal;
    }
    finally
    {
      Monitor.Exit(state.Locker);
    }
  }

  /// <summary>Atomically retrieved elements of a list of texts, empty when the value does not exist.</summary>
  public static List<PSqlAtomicElement> GetElements(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string name)
  {
    RegistryState state = GetState(manager);
    lock (state.Locker)
    {
      if (!state.Values.TryGetValue(name, out PSqlAtomicValue value))
      {
        return new List<PSqlAtomicElement>();
      }

      CheckKind(owner, executionOptions, value, PSqlAtomicKind.ListOfText);

      // Return a copy so callers can enumerate it after the lock is released while other hosts
      // keep appending.
      return new List<PSqlAtomicElement>(RequireElements(owner, executionOptions, value));
    }
  }

  /// <summary>Removes the given atomic value; returns whether it existed.</summary>
  public static bool Remove(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string name)
  {
    RegistryState state = GetState(manager);
    lock (state.Locker)
    {
      // Removing discards the kind as well, so the name can later be reused for a different kind.
      return state.Values.Remove(name);
    }
  }

  /// <summary>Name, kind, number value, number of elements, total length, statistics and management timestamps of every atomic value.</summary>
  public static List<(string Name, string Kind, decimal? NumberValue, long? Elements, long? Length, long Operations, long Contended, (double WaitMs, DateTime CreatedUtc, DateTime? LastModifiedUtc, string LastInstance) Detail)> GetAll(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    RegistryState state = GetState(manager);
    lock (state.Locker)
    {
      // ToList runs inside the lock so the snapshot is consistent; for numbers, elements and
      // length are null, for texts and lists the number is null.
      return state.Values.Values
        .Select(v => (
          v.Name,
          GetKindName(v.Kind),
          v.Kind == PSqlAtomicKind.Number ? (decimal?)v.NumberValue : null,
          v.Kind == PSqlAtomicKind.Number ? (long?)null : v.ElementCount,
          v.Kind == PSqlAtomicKind.Number ? (long?)null : v.TotalLength,
          v.OperationCount,
          v.ContendedCount,
          (v.WaitDurationMs,
            v.CreatedUtc,
            v.LastModifiedUtc,
            v.LastModifiedByInstance)))
        .ToList();
    }
  }
}

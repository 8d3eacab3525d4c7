/*
 * Records one function invocation as a read-only snapshot, since every property has a private
 * setter and only the constructor assigns them. Each entry takes a sequence number from a counter
 * shared by all entries, so entries can be ordered by creation even across threads. The raw result
 * object is not stored. It is reduced to a category, a text and a short description according to
 * its runtime type.
 */
using System;
using System.Threading;
using Draritix.Basics;
using Draritix.Producer.Control;

namespace Draritix.Producer.Telemetry;

/// <summary>
/// Holds a central log entry.
/// </summary>
internal class
    CentralTraceEntry
{
    /// <summary>
    /// This counter is shared by every entry and starts at zero. Because Interlocked.Increment
    /// returns the new value, the first entry gets sequence 1, the second gets 2, and so on.
    /// </summary>
    private static long lastSequence;

    public CentralTraceEntry(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string functionName,
        string providerAlias,
        string partitionCode,
        string fingerPrint,
        DateTime startedAt,
        DateTime finishedAt,
        bool isCacheHit,
        bool isCacheStored,
        TimeSpan duration,
        bool isAsync,
        object result,
        string argumentsText,
        object argument1,
        object argument2,
        object argument3,
        object argument4,
        object argument5,
        object argument6,
        object argument7,
        object argument8,
        object argument9,
        object argument10,
        string callerAddress)
    {
        // The atomic increment gives two threads that construct entries at the same moment
        // distinct sequence numbers.
        Sequence = Interlocked.Increment(ref lastSequence);
        FunctionName = functionName;
        ProviderAlias = providerAlias;
        PartitionCode = partitionCode;
        FingerPrint = fingerPrint;
        StartedAt = startedAt;
        FinishedAt = finishedAt;
        ArgumentsText = argumentsText;
        Argument1 = argument1;
        Argument2 = argument2;
        Argument3 = argument3;
        Argument4 = argument4;
        Argument5 = argument5;
        Argument6 = argument6;
        Argument7 = argument7;
        Argument8 = argument8;
        Argument9 = argument9;
        Argument10 = argument10;
        IsCacheHit = isCacheHit;
        IsCacheStored = isCacheStored;
        Duration = duration;
        IsAsync = isAsync;
        CallerAddress = callerAddress;

        // For a UdfCheckAnswer, its category and text are kept and its success flag becomes "some
        // success" or "an error". The early return skips the null assignments below.
        if (result is UdfCheckAnswer answer)
        {
            ResultCategory = answer.Category;
            ResultText = answer.Text;
            ResultDescription = answer.IsSuccess ? "some success" : "an error";
            return;
        }

        // Any result other than a UdfCheckAnswer leaves category and text null.
        ResultCategory = null;
        ResultText = null;

        // An object[] result is described only as "array", because formatting it would yield just
        // its type name.
        if (result is object[])
        {
            ResultDescription = "array";
            return;
        }

        // With "{0}", a null result becomes an empty string and any other value uses its ToString,
        // so an int 42 becomes "42".
        ResultDescription = string.Format("{0}", result);
    }

    public bool IsAsync { get; private set; }

    public bool IsCacheHit { get; private set; }

    public bool IsCacheStored { get; private set; }

    public TimeSpan Duration { get; private set; }

    public string FunctionName { get; private set; }

    public long Sequence { get; private set; }

    public string ProviderAlias { get; private set; }

    public string PartitionCode { get; private set; }

    public string FingerPrint { get; private set; }

    public DateTime StartedAt { get; private set; }

    public DateTime FinishedAt { get; private set; }

    public string ArgumentsText { get; private set; }

    public object Argument1 { get; private set; }

    public object Argument2 { get; private set; }

    public object Argument3 { get; private set; }

    public object Argument4 { get; private set; }

    public object Argument5 { get; private set; }

    public object Argument6 { get; private set; }

    public object Argument7 { get; private set; }

    public object Argument8 { get; private set; }

    public object Argument9 { get; private set; }

    public object Argument10 { get; private set; }

    public string CallerAddress { get; private set; }

    public string ResultCategory { get; private set; }

    public string ResultText { get; private set; }

    public string ResultDescription { get; private set; }
}

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// An exception saved during a parallel run, for reporting afterwards.
/// </summary>
public sealed class PSqlParallelSavedException
{
    public PSqlParallelSavedException(
        string instanceDescription,
        string messageCode,
        string message,
        DateTime occurredUtc)
    {
        InstanceDescription = instanceDescription;
        MessageCode = messageCode;
        Message = message;
        OccurredUtc = occurredUtc;
    }

    public string InstanceDescription
    { get; }

    public string MessageCode
    { get; }

    public string Message
    { get; }

    public DateTime OccurredUtc
    { get; }
}

/// <summary>
/// Context of a worker in a parallel run, holding the synthetic lock frame
/// used for lock requests on the run's behalf.
/// </summary>
public sealed class PSqlParallelWorkerContext
{
    internal PSqlParallelWorkerContext(PSqlLockFrame lockFrame)
    {
        LockFrame
            = lockFrame;
    }

    /// <summary>
    /// The synthetic frame every lock request on this join's behalf uses.
    /// </summary>
    public PSqlLockFrame LockFrame
    {
        get;
    }

    /// <summary>
    /// The effective degree of parallelism of the run.
    /// </summary>
    public int EffectiveDegree
    {
        get;
        internal set;
    }

    /// <summary>
    /// Buffered PSQL output events of the iteration a worker is currently
    /// executing, or null when output is not buffered.
    /// </summary>
    internal System.Collections.Generic.List<(
        string Message,
        string? MessageCode,
        bool IsNotice,
        System.DateTime OccurredUtc)>
    OutputBuffer
    {
        get;
        set;
    }

    /// <summary>
    /// The shared exit signal of the enclosing parallel loop while a worker
    /// is executing the loop body, or null outside a parallel loop body.
    /// </summary>
    internal PSqlParallelLoopControl? LoopControl
    {
        get;
        set;
    }
}

/// <summary>
/// Cross-slice exit signal of one managed parallel loop run.
/// </summary>
public sealed class PSqlParallelLoopControl
{
    /// <summary>
    /// Kept as an int set to 0 or 1 so that Volatile read and write can be used across worker
    /// threads.
    /// </summary>
    private int exitRequested;

    /// <summary>
    /// Whether any slice of this loop run requested an exit.
    /// </summary>
    public bool ExitRequested
    {
        get
        {
            // A volatile read, so a worker sees an exit requested by another slice on a different
            // thread without taking a lock.
            return Volatile.Read(in exitRequested) != 0;
        }
    }

    /// <summary>
    /// Records that the executing slice requested an exit.
    /// </summary>
    public void RequestExit()
    {
        // Write-only and one-way: nothing sets it back to 0, so once an exit is requested it stays
        // requested for the rest of this loop run.
        Volatile.Write(ref exitRequested, 1);
    }
}

/// <summary>
/// Describes one branch of a parallel run, with its projection, optional label, ordinal and the
/// slots copied back.
/// </summary>
public sealed class PSqlParallelBranchSpec
{
    public PSqlParallelBranchSpec(
        Draritix.Data.Projection projection,
        string? label,
        int ordinal,
        int[] copyBackSlots)
    {
        Projection = projection;
        Label = label;
        Ordinal = ordinal;
        CopyBackSlots = copyBackSlots;
    }

    public Draritix.Data.Projection Projection
    { get; }
    public string? Label
    { get; }
    public int Ordinal
    { get; }
    public int[] CopyBackSlots
    { get; }

    public string DisplayName
    {
        // The ordinal is zero-based while the display is one-based: ordinal 0 shows as "branch
        // #1".
        get { return Label ?? $"branch #{Ordinal + 1:N0}"; }
    }
}

/// <summary>
/// A one-way stop flag for dispatching pool units; once set it is never cleared.
/// </summary>
public sealed class PSqlParallelUnitPoolControl
{
    private int stopDispatch;

    public void RequestStop()
    {
        Volatile.Write(ref stopDispatch, 1);
    }

    public bool StopRequested
    {
        get
        {
            return Volatile.Read(in stopDispatch) != 0;
        }
    }
}

/// <summary>
/// Options of one parallel run: manager, optional maximum degree clause, whether exceptions are
/// saved, and a source description.
/// </summary>
public sealed class PSqlParallelSpec
{
    public PSqlParallelSpec(
        IProviderManager manager,
        int? maxDegreeClause,
        bool saveExceptions,
        string sourceDescription)
    {
        Manager = manager;
        MaxDegreeClause = maxDegreeClause;
        SaveExceptions = saveExceptions;
        SourceDescription = sourceDescription;
    }

    public IProviderManager Manager
    { get; }

    public int? MaxDegreeClause
    { get; }

    public bool SaveExceptions
    { get; }

    public string SourceDescription
    { get; }
}

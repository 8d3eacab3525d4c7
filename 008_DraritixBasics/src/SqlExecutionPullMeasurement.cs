using System;
using System.Diagnostics;


namespace Draritix.Basics;

/// <summary>
/// The measurement around one pull of a rows-out sink, held on the stack.
/// </summary>
public readonly struct SqlExecutionPullMeasurement
{
    /// <summary>
    /// Raw Stopwatch timestamp; the elapsed value handed on is in Stopwatch ticks, not milliseconds
    /// or TimeSpan ticks.
    /// </summary>
    private readonly long _stopwatchStart;
    private readonly int _managedThreadId;
    /// <summary>
    /// -1 marks that no CPU reading was taken at the start, so no CPU time is reported at the end.
    /// </summary>
    private readonly long _threadCpuTimeStart;
    private readonly long _allocatedBytesStart;

    SqlExecutionPullMeasurement(
        long    stopwatchStart,
        int     managedThreadId,
        long    threadCpuTimeStart,
        long    allocatedBytesStart)
    {
        _stopwatchStart     = stopwatchStart;
        _managedThreadId    = managedThreadId;
        _threadCpuTimeStart = threadCpuTimeStart;
        _allocatedBytesStart = allocatedBytesStart;
    }
    
    /// <summary>
    /// Starts measuring one pull of a rows-out sink.
    /// </summary>
    public static SqlExecutionPullMeasurement Start(GlobalState owner, ExecutionOptions executionOptions, bool exclusive)
    {
        if (!exclusive)
        {
            // Only the wall time of the pull is wanted.
            return new SqlExecutionPullMeasurement(
                stopwatchStart:      Stopwatch.GetTimestamp(),
                managedThreadId:     0,
                threadCpuTimeStart:  -1,
                allocatedBytesStart: 0);
        }

        // Bytes allocated on this thread since the start: a process-wide measure would count
        // another query's allocations when they ran concurrently.
        long allocatedBytesStart = GC.GetAllocatedBytesForCurrentThread();          

        // A null reading is kept as -1 in the field below.
        long? threadCpuMs = (long?)BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, executionOptions);
        
        // The wall clock starts after both thread readings, so the cost of taking them falls
        // outside the measured pull.
        return new SqlExecutionPullMeasurement(
            stopwatchStart:      Stopwatch.GetTimestamp(),
            managedThreadId:     Environment.CurrentManagedThreadId,
            threadCpuTimeStart:  threadCpuMs ?? -1,
            allocatedBytesStart: allocatedBytesStart);
    }

    /// <summary>
    /// Registers this measurement into the given step, nominally the rows-out sink of that step.
    /// </summary>
    public void Register(
        GlobalState         owner,
        ExecutionOptions    executionOptions,
        SqlExecutionStep?   step)
    {
        if (step == null)                                                                   // Missing sink: nothing to register into.
        {
            return;
        }
            
        long    wallTicks   = Stopwatch.GetTimestamp() - _stopwatchStart;

        // Zero is the non-exclusive marker set by Start; CurrentManagedThreadId is never zero, so
        // a real thread id cannot collide with it.
        if (_managedThreadId == 0)
        {
            // Only the wall time of the pull is wanted.
            step.RegisterRowsOutAwaited(owner, executionOptions, wallTicks);
            return;
        }

        // Ended on another thread than it started: the thread measures do not apply.
        if (_managedThreadId != Environment.CurrentManagedThreadId)
        {
            // CPU time and allocations are per thread, so subtracting readings from two threads
            // would give meaningless values.
            step.RegisterRowsOutAwaited(owner, executionOptions, wallTicks, null, null);
            return;
        }

        long?   cpuTimeEnd          =  (long?)BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, executionOptions);
        long    allocatedBytesEnd   =  GC.GetAllocatedBytesForCurrentThread();
        long    allocatedBytes      =   allocatedBytesEnd - _allocatedBytesStart;

        // Clamped at zero so a reading that went backwards never reports negative CPU time; for
        // example, a start of 5 and an end of 3 gives 0.
        long?   cpuTimeMs           = _threadCpuTimeStart >= 0 && cpuTimeEnd != null
                                      ?  Math.Max(0, cpuTimeEnd.Value - _threadCpuTimeStart)
                                      :  null;

        step.RegisterRowsOutAwaited(owner, executionOptions, wallTicks, cpuTimeMs, allocatedBytes);
    }
}

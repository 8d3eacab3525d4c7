/*
 * Declares the nested types that the debugging session uses to hold its state. They cover a paused
 * thread's frame and step point, each break point's hit count and bound step points, the commands
 * and step kinds, and records of loop passes. A WorkerLane groups the passes of one worker and
 * unit in its Passes list, and keeps a separate Open reference beside that list.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Sql;
using Draritix.Sql.V1.Debugging;
namespace Draritix.Data.Debugging;
public sealed partial class PSqlDebugSession : PSqlDebugContext, IDisposable, IPSqlDebugIoRecorder, IPSqlDebugIoObserver
{
    internal sealed partial class PausedState
    {
        /// <summary>
        /// Read from Frame on every access, so it always matches the paused frame's thread.
        /// </summary>
        internal int ThreadId => Frame.ManagedThreadId;

        internal GlobalState Owner { get; }

        internal PSqlDebugFrame Frame { get; }

        internal PSqlStepPoint StepPoint { get; }

        internal SqlExecutionStep SqlExecutionStep { get; }
    }

    private sealed class BreakpointState
    {
        internal BreakpointState(PSqlBreakpoint breakpoint)
        {
            Breakpoint = breakpoint;
        }

        internal PSqlBreakpoint Breakpoint { get; }

        /// <summary>
        /// Unlike the other members this is a plain field, so it can be passed by reference.
        /// </summary>
        internal long Hits;

        internal List<PSqlStepPoint> BoundStepPoints { get; } = [];
    }

    internal enum CommandKind
    {
        Continue,
        StepInto,
        StepOver,
        StepOut,
        LeaveLoop,
        Stop,
        Invoke
    }

    /// <summary>
    /// Mirrors only the stepping members of CommandKind, with None added in place of the rest.
    /// </summary>
    private enum StepKind
    {
        None,
        Into,
        Over,
        Out,
        LeaveLoop
    }

    private sealed class OpenPass
    {
        public OpenPass(
            PSqlStepPoint loop,
            int pass,
            Dictionary<string, PSqlVariable> variables,
            Dictionary<string, string> atStart)
        {
            Loop = loop;
            Pass = pass;
            Variables = variables;
            AtStart = atStart;
        }

        public PSqlStepPoint Loop { get; }

        public int Pass { get; }

        public Dictionary<string, PSqlVariable> Variables { get; }

        /// <summary>
        /// Kept apart from Variables, and keyed by text rather than by variable.
        /// </summary>
        public Dictionary<string, string> AtStart { get; }
    }

    private sealed class WorkerLane
    {
        public WorkerLane(int worker, string unit)
        {
            Worker = worker;
            Unit = unit;
        }

        public int Worker { get; }

        public string Unit { get; }

        public PSqlStepPoint? Loop { get; set; }

        public List<OpenWorkerPass> Passes { get; } = [];

        public OpenWorkerPass? Open { get; set; }
    }

    private sealed class OpenWorkerPass
    {
        public OpenWorkerPass(int pass, long frameId, double startMs)
        {
            Pass = pass;
            FrameId = frameId;
            StartMs = startMs;
        }

        public int Pass { get; }

        public long FrameId { get; }

        public double StartMs { get; }

        /// <summary>
        /// Stays null until it is set, while StartMs is fixed when the pass is created.
        /// </summary>
        public double? EndMs { get; set; }

        public bool Failed { get; set; }
    }
}

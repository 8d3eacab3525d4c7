/*
 * Checks which DraritixTrace lines reach the System.Diagnostics trace listeners as the trace is
 * switched off and then on. A private listener collects every message it is given. Each phase ends
 * with ForceFlush before the collected text is read, and the test then looks for each line's
 * message code.
 */
using System.Diagnostics;
using Draritix.Basics;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Basics;

[TestClass]
public class TraceTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(TraceTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(TraceTests));

    private sealed class CapturingListener : TraceListener
    {
        /// <summary>
        /// Every write and the test's final read lock on this list itself.
        /// </summary>
        public readonly List<string> Lines = new();
        public override void Write(string message) { lock (Lines) Lines.Add(message); }
        public override void WriteLine(string message) { lock (Lines) Lines.Add(message); }
    }

    /// <summary>
    /// A trace line reaches the trace listeners with its message code; while the trace is inactive a debug line does not,
    /// and once it is active it does.
    /// </summary>
    [TestMethod]
    public void TraceLinesReachListenersByLevel()
    {
        var listener = new CapturingListener();
        // Trace.Listeners is process-wide, so the finally block removes this listener again.
        Trace.Listeners.Add(listener);

        try
        {
            DraritixTrace.SetActive(owner, executionOptions, false);
            DraritixTrace.WriteLine(owner, executionOptions, "A warning.", "itgentst001", LoggingLevel.Warning);
            DraritixTrace.WriteLine(owner, executionOptions, "A debug line.", "itgentst002", LoggingLevel.Debug);
            DraritixTrace.ForceFlush(owner, executionOptions, false);

            DraritixTrace.SetActive(owner, executionOptions, true);
            DraritixTrace.WriteLine(owner, executionOptions, "Another debug line.", "itgentst003", LoggingLevel.Debug);
            DraritixTrace.ForceFlush(owner, executionOptions, false);

            string text;
            lock (listener.Lines) text = string.Join("\n", listener.Lines);

            StringAssert.Contains(text, "itgentst001");
            Assert.IsFalse(text.Contains("itgentst002"));
            StringAssert.Contains(text, "itgentst003");
        }
        finally
        {
            Trace.Listeners.Remove(listener);
            // This restores the inactive trace state that the test set first, so tests that run
            // later start from it.
            DraritixTrace.SetActive(owner, executionOptions, false);
        }
    }
}

/*
 * Records one UTC start time and adds a running stopwatch's elapsed ticks to it, giving current
 * time at stopwatch resolution.
 */
using System;
using System.Diagnostics;

namespace Draritix.Basics
{
    public class TraceStopwatch
    {
        private Stopwatch stopwatch;
        private DateTime dateTimeStarted;

        /// <summary>
        /// Example: start 10:00:00 UTC plus 1.5 s elapsed returns 10:00:01.5.
        /// </summary>
        public DateTime DateTimeHiRes => this.dateTimeStarted.AddTicks(
            this.stopwatch.Elapsed.Ticks);

        public TraceStopwatch()
        {
            this.stopwatch = new Stopwatch();
            this.dateTimeStarted = DateTime.UtcNow;

            this.stopwatch.Start();
        }
    }
}

/*
 * Shuts down one read of the image. A stopped flag makes repeated calls return at once. Stop
 * cancels the shared token, waits for the producer task, then drains the queue and waits for every
 * queued batch, logging their failures at debug level instead of rethrowing them. It then reports
 * the worker threads' heap and processor time to the SQL step, traces the read statistics and
 * disposes the token source, the semaphore and the queue.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
	internal static partial class ExactOnlineIncrementalImageReader
	{
		/// <summary>
		/// Runs one read of the image: a producer reads the chunks, the parts are
		/// parsed on the configured number of threads and the caller takes the
		/// batches from <see cref="queue"/>.
		/// </summary>
		private sealed partial class Pipeline
		{
			private readonly GlobalState              owner;
			private readonly ExecutionOptions         executionOptions;
			private readonly ChunkedDiskCacheStreamConfig  config;
			private readonly string                   tableName;
			private readonly string                   partitionCode;
			private readonly NamedArrayPool           namedArrayPool;
			private readonly int                      namedArrayCapacity;
			private readonly System.Collections.Generic.ISet<string>      guidFieldNames;
			private readonly System.Collections.Generic.ISet<string>      keepFieldNames;
			private readonly Action<NamedArray>  correctRow;
			private readonly NamedArrayRowConverter   rowConverter;
			private readonly string                   primaryKeyColumn;
			private readonly ExactOnlineIncrementalImageReadSettings settings;

			/// <summary>
			/// The token is shared with the producer and the parse work, and Stop cancels it.
			/// </summary>
			private readonly CancellationTokenSource     cancellation;
			private readonly SemaphoreSlim               slots;
			private readonly TaskScheduler               parseScheduler;

			private          Task                        producer;
			private          ExceptionDispatchInfo       producerFailure;
			private          bool                        stopped;

			/// <summary>
			/// The tick counters are in Stopwatch ticks and are converted to milliseconds only in
			/// the final trace.
			/// </summary>
			private long rowsParsed;
			private long parseTicks;
			private long waitTicks;
			private long slotWaitTicks;

			private readonly SqlExecutionStep sqlExecutionStep;
			private long workerHeapBytes;
			private long workerCpuTimeNs;
			private long segments;
			private int  chunksRead;
			private long bytesRead;
			private long chunkReadTicks;

			public void Stop()
			{
				// Returning early here makes sure the disposals at the end of Stop run only once.
				if (stopped)
				{
					return;
				}

				stopped = true;
				// Cancelling before waiting lets the producer end its work instead of being waited
				// on while still running.
				cancellation.Cancel();

				try
				{
					// Failures seen after a stop are expected from the cancellation, so they are
					// only logged.
					producer?.Wait();
				}
				catch (Exception exception)
				{
					DraritixTrace.WriteLine(
						owner, executionOptions,
						"Ignoring the failure of the thread reading the incremental image after it was stopped: " + exception.Message,
						"itgencdm049",
						LoggingLevel.Debug,
						null, null, null, null, null, null,
						tableName, partitionCode,
						null, null,
						null, null, null, null, null, null, null, null, null, null,
						null, null, null, null, null,
						false, null, null);
				}

				// Wait for the parts still queued, ignoring their failures.

				while (queue.TryTake(out var batch))
				{
					try
					{
						// Each batch is awaited so that its work has ended before the semaphore
						// and the queue are disposed below.
						batch.Wait();
					}
					catch (Exception exception)
					{
						DraritixTrace.WriteLine(
							owner, executionOptions,
							"Ignoring the failure of a part of the incremental image read after the read was stopped: " + exception.Message,
							"itgencdm050",
							LoggingLevel.Debug,
							null, null, null, null, null, null,
							tableName, partitionCode,
							null, null,
							null, null, null, null, null, null, null, null, null, null,
							null, null, null, null, null,
							false, null, null);
					}
				}

				// This converts Stopwatch ticks to milliseconds. For example, a frequency of
				// 10,000,000 gives 10,000 ticks per ms, so 30,000 parse ticks show as 3 ms.
				var ticksPerMs = Stopwatch.Frequency / 1000d;

				// Interlocked.Read gives an atomic 64-bit read of counters that parse threads
				// update, even on 32-bit processes.
				var heap = Interlocked.Read(ref workerHeapBytes);
				var cpu = Interlocked.Read(ref workerCpuTimeNs);
				// The measurements are reported only when a step is present.
				sqlExecutionStep?.AddThreadMeasurementsOfWorker(
					owner,
					executionOptions,
					heap,
					cpu);

				// The durations appear both in the message and as separate arguments. The
				// processor time is in nanoseconds, so dividing by 1e6 gives milliseconds.
				DraritixTrace.WriteLine(
					owner, executionOptions,
					$"Read {Interlocked.Read(ref rowsParsed):N0} rows of the incremental image of '{tableName}' on partition '{partitionCode}' " +
					$"from {chunksRead:N0} chunks of {bytesRead:N0} bytes in {segments:N0} parts " +
					$"in {(Stopwatch.GetTimestamp() - startedTimestamp) / ticksPerMs:N0} ms: " +
					$"chunks read in {chunkReadTicks / ticksPerMs:N0} ms, parsed in {Interlocked.Read(ref parseTicks) / ticksPerMs:N0} ms on {settings.Parallelism:N0} threads, " +
					$"reading waited {slotWaitTicks / ticksPerMs:N0} ms for the statement and the statement {waitTicks / ticksPerMs:N0} ms for rows." +
					$"; the threads of the read spent {cpu / 1e6:N0} ms of processor time and allocated {heap:N0} bytes, reported to the step",
					"itgencdm051",
					LoggingLevel.Debug,
					null, null,
					(Stopwatch.GetTimestamp() - startedTimestamp) / ticksPerMs,
					Interlocked.Read(ref rowsParsed),
					null, null,
					tableName, partitionCode,
					null, null,
					chunksRead,
					bytesRead,
					segments,
					chunkReadTicks / ticksPerMs,
					Interlocked.Read(ref parseTicks) / ticksPerMs,
					slotWaitTicks / ticksPerMs,
					waitTicks / ticksPerMs,
					cpu / 1e6,
					heap,
					null,
					null, null, null, null, null,
					false, null, null);

				// These are disposed last, after the producer and every queued batch have been
				// waited on.
				cancellation.Dispose();
				slots.Dispose();
				queue.Dispose();
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

/**
 * System-wide mutual exclusion of the clipboard.
 *
 * Operations on the clipboard are serialized: one at a time. A synchronous
 * operation runs on an STA thread of its own, with a watchdog. When the
 * clipboard does not answer in time, for instance because it is held by a
 * window which no longer answers, the operation is abandoned so that the
 * requestor does not freeze; its thread then remains blocked in the request
 * for as long as the clipboard withholds it.
 *
 * As long as abandoned operations have not returned, new operations are
 * refused.
 */
namespace Draritix.Basics;

public static class ClipboardGuard
{
    /** The operation is still running. */
    private const int StateRunning = 0;

    /** The operation has returned. */
    private const int StateFinished = 1;

    /** The operation has been abandoned. */
    private const int StateAbandoned = 2;

    private enum ClipboardOperationKind
    {
        /** A copy to the clipboard. */
        Write = 0,

        /** A read from the clipboard. */
        Read = 1
    }

    /**
     * The operation which currently holds the clipboard. Null when no
     * operation is at work.
     */
    private static ClipboardOperation current;

    /** The number of the last operation. */
    private static long lastOperationId;

    /** Whether the code runs on the STA thread of an operation. */
    [ThreadStatic]
    private static bool onClipboardThread;

    /** Whether the thread is already inside the guard. */
    [ThreadStatic]
    private static bool insideGuard;

    /** How long an operation on the clipboard may take before a message that it is slow is logged. */
    public static readonly TimeSpan SlowAfter = TimeSpan.FromMilliseconds(1000);

    /** How long an operation on the clipboard may take before it is given up as blocked. */
    public static readonly TimeSpan AbandonAfter = TimeSpan.FromSeconds(10);

    /** Allows one operation at a time on the clipboard. */
    private static readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

    /** What serializes the administration of the abandoned operations. */
    private static readonly object abandonedLock = new();

    /** The operations which have been abandoned and have not returned yet. */
    private static readonly List<ClipboardOperation> abandoned = new();

    /** How many operations are abandoned to clipboard requests which have not (yet) returned. */
    public static int AbandonedCount
    {
        get
        {
            lock (abandonedLock)
            {
                return abandoned.Count;
            }
        }
    }

    /**
     * Responsible for a copy to the clipboard. The characters are logged as
     * a number rather than as the text, which tends to be sensitive.
     */
    public static void Write(GlobalState owner, ExecutionOptions executionOptions, string messageCode, int characters, Action write)
    {
        Write(owner, executionOptions, messageCode, characters, write, SlowAfter, AbandonAfter);
    }

    /** The same, with the limits made explicit. In tests. */
    public static void Write(GlobalState owner, ExecutionOptions executionOptions, string messageCode, int characters, Action write, TimeSpan slowAfter, TimeSpan abandonAfter)
    {
        Run<object>(owner, executionOptions, ClipboardOperationKind.Write, messageCode, characters, () =>
        {
            write();
            return null;
        }, slowAfter, abandonAfter, null);
    }

    /** Responsible for a read from the clipboard. */
    public static T Read<T>(GlobalState owner, ExecutionOptions executionOptions, string messageCode, Func<T> read)
    {
        return Read<T>(owner, executionOptions, messageCode, read, SlowAfter, AbandonAfter);
    }

    /** The same, with the limits made explicit. In tests. */
    public static T Read<T>(GlobalState owner, ExecutionOptions executionOptions, string messageCode, Func<T> read, TimeSpan slowAfter, TimeSpan abandonAfter)
    {
        return Run<T>(owner, executionOptions, ClipboardOperationKind.Read, messageCode, 0, read, slowAfter, abandonAfter, null);
    }

    /** Responsible for the text on the clipboard. */
    public static string GetText(GlobalState owner, ExecutionOptions executionOptions, string messageCode, Func<string> read)
    {
        return GetText(owner, executionOptions, messageCode, read, SlowAfter, AbandonAfter);
    }

    /** The same, with the limits made explicit. In tests. */
    public static string GetText(GlobalState owner, ExecutionOptions executionOptions, string messageCode, Func<string> read, TimeSpan slowAfter, TimeSpan abandonAfter)
    {
        // The quantity logged on completion is the length of the text that was read, and 0 when
        // the text is null.
        return Run<string>(owner, executionOptions, ClipboardOperationKind.Read, messageCode, 0, read, slowAfter, abandonAfter, text => text?.Length ?? 0);
    }

    /** Responsible for the question whether the clipboard holds text. */
    public static bool ContainsText(GlobalState owner, ExecutionOptions executionOptions, string messageCode, Func<bool> read)
    {
        return ContainsText(owner, executionOptions, messageCode, read, SlowAfter, AbandonAfter);
    }

    /** The same, with the limits made explicit. In tests. */
    public static bool ContainsText(GlobalState owner, ExecutionOptions executionOptions, string messageCode, Func<bool> read, TimeSpan slowAfter, TimeSpan abandonAfter)
    {
        // The answer is logged as a quantity: 1 for text, 0 for none.
        return Run<bool>(owner, executionOptions, ClipboardOperationKind.Read, messageCode, 0, read, slowAfter, abandonAfter, containsText => containsText ? 1 : 0);
    }

    /**
     * For an availability check, which must not freeze. Asks only for the
     * formats which are offered, without involving the owner of the clipboard.
     */
    public static bool ContainsText(GlobalState owner, ExecutionOptions executionOptions, string messageCode)
    {
        if (string.IsNullOrEmpty(messageCode))
        {
            throw new ArgumentException("A clipboard operation needs the message code of the place which asks for it.", nameof(messageCode));
        }

        // This runs without the lock, the watchdog or the abandoned check, and only its answer is
        // logged.
        var result = ClipboardStateUtility.IsClipboardTextAvailable();

        DraritixTrace.WriteLine(owner, executionOptions,
            "The clipboard " +
            (result ? "holds" : "holds no") +
            " text (answered from the formats of the clipboard, without asking its owner).",
            messageCode,
            LoggingLevel.Debug,
            null, null, null,
            result ? 1 : 0);

        return result;
    }

    /** Responsible for a copy to the clipboard of an asynchronous kind. */
    public static Task WriteAsync(GlobalState owner, ExecutionOptions executionOptions, string messageCode, int characters, Func<Task> write)
    {
        return WriteAsync(owner, executionOptions, messageCode, characters, write, SlowAfter, AbandonAfter);
    }

    /** The same, with the limits made explicit. In tests. */
    public static Task WriteAsync(GlobalState owner, ExecutionOptions executionOptions, string messageCode, int characters, Func<Task> write, TimeSpan slowAfter, TimeSpan abandonAfter)
    {
        return RunAsync<object>(owner, executionOptions, ClipboardOperationKind.Write, messageCode, characters, async () =>
        {
            await write().ConfigureAwait(true);

            return null;
        }, slowAfter, abandonAfter, null);
    }

    /** Responsible for a read from the clipboard of an asynchronous kind. */
    public static Task<T> ReadAsync<T>(GlobalState owner, ExecutionOptions executionOptions, string messageCode, Func<Task<T>> read)
    {
        return ReadAsync<T>(owner, executionOptions, messageCode, read, SlowAfter, AbandonAfter);
    }

    /** The same, with the limits made explicit. In tests. */
    public static Task<T> ReadAsync<T>(GlobalState owner, ExecutionOptions executionOptions, string messageCode, Func<Task<T>> read, TimeSpan slowAfter, TimeSpan abandonAfter)
    {
        return RunAsync<T>(owner, executionOptions, ClipboardOperationKind.Read, messageCode, 0, read, slowAfter, abandonAfter, null);
    }

    /** Responsible for the text on the clipboard, which is asked for asynchronously. */
    public static Task<string> GetTextAsync(GlobalState owner, ExecutionOptions executionOptions, string messageCode, Func<Task<string>> read)
    {
        return RunAsync<string>(owner, executionOptions, ClipboardOperationKind.Read, messageCode, 0, read, SlowAfter, AbandonAfter, text => text?.Length ?? 0);
    }

    /** A synchronous operation, under lock and on an STA thread with a watchdog. */
    private static T Run<T>(GlobalState owner, ExecutionOptions executionOptions, ClipboardOperationKind kind, string messageCode, long characters, Func<T> action, TimeSpan slowAfter, TimeSpan abandonAfter, Func<T, long> quantityOf)
    {
        var operation = new ClipboardOperation(Interlocked.Increment(ref lastOperationId), kind, messageCode, characters, owner, executionOptions, slowAfter, abandonAfter);
        LogRequested(operation);

        // The semaphore holds one slot and is not reentrant, so a nested request from the same
        // thread or from the operation's own STA thread would wait for itself until abandonAfter.
        // Such a request runs directly, without the lock or the watchdog, and is logged only as
        // requested.
        if (onClipboardThread || insideGuard)
        {
            /* Already on the STA thread of an operation, or already inside the guard. */
            return action();
        }

        // Off Windows the request runs directly, with no lock, no STA thread and no watchdog, and
        // abandoned operations are not checked.
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            var resultNonWin = action();
            LogCompleted(operation, quantityOf != null ? quantityOf(resultNonWin) : null);
            return resultNonWin;
        }

        // This is checked before waiting, so a request does not queue behind a clipboard already
        // known to be stuck.
        RefuseWhenAbandoned(operation);

        insideGuard = true;

        try
        {
            // The wait for the operation before this one is also bounded by abandonAfter.
            // RefuseAfterWaiting always throws, and it does so before the inner try, so a
            // semaphore slot that was never taken is never released.
            if (!semaphore.Wait(abandonAfter))
            {
                RefuseAfterWaiting(operation);
            }

            try
            {
                LogWaited(operation);
                // This is checked again because an operation may have been abandoned while this
                // one was waiting.
                RefuseWhenAbandoned(operation);

                current = operation;
                // ElapsedMilliseconds counted the waiting until now, which LogWaited used. From
                // here on it counts only the request, which the limits of the watchdog apply to.
                operation.Restart(); /* The time of the operation itself begins now. */

                return RunOnStaThread(operation, action, quantityOf);
            }
            finally
            {
                // current is cleared before the release, so the next holder never finds a stale
                // operation in it.
                current = null;
                semaphore.Release();
            }
        }
        finally
        {
            // This is reset in a finally block. Otherwise an exception would leave the thread
            // marked as inside the guard, and every later request on it would skip the lock.
            insideGuard = false;
        }
    }

    /** Runs the request on an STA thread of its own and abandons it when it does not return in time. */
    private static T RunOnStaThread<T>(ClipboardOperation operation, Func<T> action, Func<T, long> quantityOf)
    {
        // Both variables are written by the STA thread and read here only once it has been joined
        // or has finished.
        T result = default;
        ExceptionDispatchInfo failure = null;

        var thread = new Thread(() =>
        {
            onClipboardThread = true;

            try
            {
                result = action();
            }
            catch (Exception exception)
            {
                failure = ExceptionDispatchInfo.Capture(exception);
            }
            finally
            {
                // The thread and the watchdog in TryAbandon race on the same CompareExchange from
                // StateRunning, so exactly one of them wins. If the watchdog has already set
                // StateAbandoned, the caller has received a TimeoutException and will not read the
                // result, so the late return is only logged here and the operation is taken off
                // the abandoned list.
                if (Interlocked.CompareExchange(ref operation.State, StateFinished, StateRunning) != StateRunning)
                {
                    LogAbandonedReturned(operation, failure?.SourceException);
                }
            }
        })
        {
            // A background thread does not keep the process alive, so an abandoned thread still
            // blocked in the clipboard does not prevent the application from exiting.
            Name = "Draritix clipboard operation",
            IsBackground = true
        };

        // On Windows the clipboard calls require a single-threaded apartment, and the apartment
        // must be set before Start.
        thread.SetApartmentState(ApartmentState.STA);
        operation.Thread = thread;
        thread.Start();

        if (!thread.Join(operation.SlowAfter))
        {
            LogSlow(operation);

            // The second wait takes only the rest of the limit, so the whole wait stays at
            // AbandonAfter. With the defaults this is 1000 ms and then 10000 - 1000 = 9000 ms
            // more. TryAbandon is only called when that second wait has also run out.
            if (!thread.Join(operation.AbandonAfter - operation.SlowAfter) && TryAbandon(operation))
            {
                throw new TimeoutException($"The clipboard did not answer within {operation.AbandonAfter.TotalSeconds:N0} seconds.");
            }

            /* The request returned just as it was to be abandoned. */
            thread.Join();
        }

        if (failure != null)
        {
            LogFailed(operation, failure.SourceException);
            // Throw rethrows the original exception with its stack trace from the STA thread.
            failure.Throw();
        }

        LogCompleted(operation, quantityOf != null ? quantityOf(result) : null);

        return result;
    }

    /** An asynchronous operation, under lock and with a watchdog. */
    private static async Task<T> RunAsync<T>(GlobalState owner, ExecutionOptions executionOptions, ClipboardOperationKind kind, string messageCode, long characters, Func<Task<T>> action, TimeSpan slowAfter, TimeSpan abandonAfter, Func<T, long> quantityOf)
    {
        var operation = new ClipboardOperation(Interlocked.Increment(ref lastOperationId), kind, messageCode, characters, owner, executionOptions, slowAfter, abandonAfter);
        LogRequested(operation);
        RefuseWhenAbandoned(operation);

        // An abandoned earlier operation still holds its slot until its request returns. New
        // requests are, however, refused beforehand by RefuseWhenAbandoned.
        if (!await semaphore.WaitAsync(abandonAfter).ConfigureAwait(true))
        {
            RefuseAfterWaiting(operation);
        }

        try
        {
            LogWaited(operation);
            RefuseWhenAbandoned(operation);

            current = operation;
            operation.Restart(); /* The time of the operation itself begins now. */

            Task<T> clipboard;

            try
            {
                // A delegate that throws before it returns a task is logged as failed like one
                // whose task faults.
                clipboard = action();
            }
            catch (Exception exception)
            {
                LogFailed(operation, exception);
                throw;
            }

            // The cast selects the overload for plain tasks. The result is compared by reference
            // to tell whether the clipboard task or the delay finished first.
            if (await Task.WhenAny((Task)clipboard, Task.Delay(slowAfter)).ConfigureAwait(true) != clipboard)
            {
                LogSlow(operation);

                if (await Task.WhenAny((Task)clipboard, Task.Delay(abandonAfter - slowAfter)).ConfigureAwait(true) != clipboard &&
                    TryAbandon(operation))
                {
                    /* Logs the outcome of the abandoned request once it returns. */
                    clipboard.ContinueWith(finished => LogAbandonedReturned(operation, finished.Exception), TaskScheduler.Default);

                    throw new TimeoutException($"The clipboard did not answer within {abandonAfter.TotalSeconds:N0} seconds.");
                }
            }

            try
            {
                // The task has finished here, or it finished just before TryAbandon, so this await
                // does not wait for the clipboard.
                var result = await clipboard.ConfigureAwait(true);
                LogCompleted(operation, quantityOf != null ? quantityOf(result) : null);
                return result;
            }
            catch (Exception exception)
            {
                LogFailed(operation, exception);
                throw;
            }
        }
        finally
        {
            // In the asynchronous path the slot is released even when the request was abandoned.
            // Nothing else tracks the still-running task except the abandoned list.
            current = null;
            semaphore.Release();
        }
    }

    /** Abandons the operation, unless it has returned in the meantime. */
    private static bool TryAbandon(ClipboardOperation operation)
    {
        // The operation is listed before its state is switched. Once it counts as abandoned,
        // RefuseWhenAbandoned already sees it, with no gap in which a new operation could slip in.
        // If the CompareExchange then loses because the request returned meanwhile, the entry is
        // removed again.
        lock (abandonedLock)
        {
            abandoned.Add(operation);
        }

        // Only a change from StateRunning counts as abandoning. StateFinished means the request
        // returned just in time, and the caller must then take its normal result.
        if (Interlocked.CompareExchange(ref operation.State, StateAbandoned, StateRunning) != StateRunning)
        {
            ForgetAbandoned(operation);
            return false;
        }

        LogAbandoned(operation);

        return true;
    }

    /** Removes an operation from the abandoned operations. */
    private static void ForgetAbandoned(ClipboardOperation operation)
    {
        lock (abandonedLock)
        {
            abandoned.Remove(operation);
        }
    }

    /** Refuses an operation as long as earlier operations have been abandoned and have not returned. */
    private static void RefuseWhenAbandoned(ClipboardOperation operation)
    {
        ClipboardOperation blocker;
        int count;

        lock (abandonedLock)
        {
            count = abandoned.Count;
            // Entries are added in the order in which they were abandoned, so the first one is the
            // oldest.
            blocker = count == 0 ? null : abandoned[0];
        }

        if (blocker == null)
        {
            return;
        }

        DraritixTrace.WriteLine(operation.Owner, operation.ExecutionOptions,
            $"The clipboard {operation.KindName} of '{operation.MessageCode}' (operation {operation.Id:N0}) is refused: {count:N0} earlier clipboard operation(s) did not return and are abandoned, so the clipboard is not answering. The oldest is the {blocker.KindName} of '{blocker.MessageCode}' (operation {blocker.Id:N0}) on thread {blocker.Thread?.ManagedThreadId:N0}, stuck for {blocker.ElapsedMilliseconds:N0} ms. {ClipboardStateUtility.DescribeClipboardState()}",
            "itgencpb004",
            LoggingLevel.Error,
            null, null, blocker.ElapsedMilliseconds,
            count,
            LoggingTags.ExceptionHandlingTags,
            null, null, null, null, null,
            operation.Id, operation.MessageCode, blocker.MessageCode);

        throw new TimeoutException("An earlier operation on the clipboard has not returned.");
    }

    /** The refusal of an operation which has waited for the clipboard for too long. */
    private static void RefuseAfterWaiting(ClipboardOperation operation)
    {
        // This is read without a lock, so the operation in front may already have ended, and
        // blocker can be null. Hence the null-conditional accesses in the message.
        var blocker = current;

        DraritixTrace.WriteLine(operation.Owner, operation.ExecutionOptions,
            $"The clipboard {operation.KindName} of '{operation.MessageCode}' (operation {operation.Id:N0}) is refused: it waited {operation.AbandonAfter.TotalMilliseconds:N0} ms for the clipboard operation before it, which is the {blocker?.KindName} of '{blocker?.MessageCode}' (operation {blocker?.Id:N0}) and has been running for {blocker?.ElapsedMilliseconds:N0} ms. {ClipboardStateUtility.DescribeClipboardState()}",
            "itgencpb005",
            LoggingLevel.Error,
            null, null, operation.ElapsedMilliseconds,
            null,
            LoggingTags.ExceptionHandlingTags,
            null, null, null, null, null,
            operation.Id, operation.MessageCode, blocker?.MessageCode,
            null, null, null, null, null, null, null,
            null, null, null,
            null, null, false,
            operation.AbandonAfter.TotalMilliseconds);

        throw new TimeoutException($"The clipboard was busy for {operation.AbandonAfter.TotalSeconds:N0} seconds with another operation.");
    }

    /** The message in the log that an operation on the clipboard is requested. */
    private static void LogRequested(ClipboardOperation operation)
    {
        // A write is logged with its number of characters, never with its text.
        var message = operation.Kind == ClipboardOperationKind.Write
            ? $"Copy to the clipboard of {operation.Characters:N0} characters requested (operation {operation.Id:N0})."
            : $"Read from the clipboard requested (operation {operation.Id:N0}).";

        DraritixTrace.WriteLine(operation.Owner, operation.ExecutionOptions, message, operation.MessageCode,
            LoggingLevel.Info,
            null, null, null,
            operation.Characters,
            null,
            null, null, null, null, null,
            operation.Id);
    }

    /** In the case of an operation which has waited long for the operation before it. */
    private static void LogWaited(ClipboardOperation operation)
    {
        // A wait below the slow limit is usual contention and is not logged.
        if (operation.ElapsedMilliseconds < operation.SlowAfter.TotalMilliseconds)
        {
            return;
        }

        var blocker = current;

        DraritixTrace.WriteLine(operation.Owner, operation.ExecutionOptions,
            $"The clipboard {operation.KindName} of '{operation.MessageCode}' (operation {operation.Id:N0}) waited {operation.ElapsedMilliseconds:N0} ms for the clipboard operation before it, the {blocker?.KindName} of '{blocker?.MessageCode}' (operation {blocker?.Id:N0}).",
            "itgencpb008",
            LoggingLevel.Warning,
            null, null, operation.ElapsedMilliseconds,
            null,
            null,
            null, null, null, null, null,
            operation.Id, operation.MessageCode, blocker?.MessageCode);
    }

    /** In the case of an operation whose request has not answered within the time considered slow. */
    private static void LogSlow(ClipboardOperation operation)
    {
        DraritixTrace.WriteLine(operation.Owner, operation.ExecutionOptions,
            $"The clipboard has not answered for {operation.ElapsedMilliseconds:N0} ms to the {operation.KindName} of '{operation.MessageCode}' (operation {operation.Id:N0}, {operation.Characters:N0} characters); waiting up to {operation.AbandonAfter.TotalMilliseconds:N0} ms. {ClipboardStateUtility.DescribeClipboardState()}",
            "itgencpb002",
            LoggingLevel.Warning,
            null, null, operation.ElapsedMilliseconds,
            operation.Characters,
            null,
            null, null, null, null, null,
            operation.Id, operation.MessageCode,
            null, null, null, null, null, null, null, null,
            null, null, null,
            null, null, false,
            operation.AbandonAfter.TotalMilliseconds);
    }

    /** In the case of an operation with a request which has not returned for its time. */
    private static void LogAbandoned(ClipboardOperation operation)
    {
        var thread = operation.Thread;
        // Asynchronous operations have no thread of their own, so their Thread stays null.
        var holder = thread == null ? "a task" : $"thread {thread.ManagedThreadId:N0} ({thread.ThreadState})";

        DraritixTrace.WriteLine(operation.Owner, operation.ExecutionOptions,
            $"The clipboard did not answer within {operation.AbandonAfter.TotalMilliseconds:N0} ms to the {operation.KindName} of '{operation.MessageCode}' (operation {operation.Id:N0}, {operation.Characters:N0} characters). It is abandoned so that the application does not freeze; {holder} stays blocked in the clipboard, which is held by another process or one of its viewers. {AbandonedCount:N0} abandoned operation(s) now. {ClipboardStateUtility.DescribeClipboardState()}",
            "itgencpb003",
            LoggingLevel.Error,
            null, null, operation.ElapsedMilliseconds,
            operation.Characters,
            LoggingTags.ExceptionHandlingTags,
            null, null, null, null, null,
            operation.Id, operation.MessageCode,
            null, null, null, null, null, null, null, null,
            null, null, null,
            null, null, false,
            operation.AbandonAfter.TotalMilliseconds);
    }

    /** For an abandoned operation whose request has returned after all. */
    private static void LogAbandonedReturned(ClipboardOperation operation, Exception exception)
    {
        ForgetAbandoned(operation);

        var reason = exception == null
            ? "without a failure"
            : "with the failure " + exception.GetType().Name + ": " + exception.Message;

        // A write that returns late may overwrite what was copied after it was abandoned. A read
        // that returns late changes nothing.
        var suspicion = operation.Kind == ClipboardOperationKind.Write
            ? " It may have replaced what was put on the clipboard since."
            : string.Empty;

        DraritixTrace.WriteLine(operation.Owner, operation.ExecutionOptions,
            $"The abandoned clipboard {operation.KindName} of '{operation.MessageCode}' (operation {operation.Id:N0}) returned {reason} after {operation.ElapsedMilliseconds:N0} ms, {operation.AbandonAfter.TotalMilliseconds:N0} ms being the limit.{suspicion} {AbandonedCount:N0} abandoned operation(s) remain.",
            "itgencpb007",
            LoggingLevel.Warning,
            null, null, operation.ElapsedMilliseconds,
            operation.Characters,
            LoggingTags.ExceptionHandlingTags,
            null, null, null, null, null,
            operation.Id, operation.MessageCode,
            null, null, null, null, null, null, null, null,
            null, null, null,
            null, null, false,
            operation.AbandonAfter.TotalMilliseconds);
    }

    /** For an operation whose request has returned with a failure. */
    private static void LogFailed(ClipboardOperation operation, Exception exception)
    {
        DraritixTrace.WriteLine(operation.Owner, operation.ExecutionOptions,
            $"The clipboard {operation.KindName} of '{operation.MessageCode}' (operation {operation.Id:N0}, {operation.Characters:N0} characters) failed after {operation.ElapsedMilliseconds:N0} ms with: {exception}",
            "itgencpb006",
            LoggingLevel.Warning,
            null, null, operation.ElapsedMilliseconds,
            operation.Characters,
            LoggingTags.ExceptionHandlingTags,
            null, null, null, null, null,
            operation.Id, operation.MessageCode);
    }

    /** For an operation whose request has completed. */
    private static void LogCompleted(ClipboardOperation operation, long? quantity)
    {
        DraritixTrace.WriteLine(operation.Owner, operation.ExecutionOptions,
            $"The clipboard {operation.KindName} of '{operation.MessageCode}' (operation {operation.Id:N0}) completed in {operation.ElapsedMilliseconds:N0} ms.",
            "itgencpb001",
            LoggingLevel.Debug,
            null, null, operation.ElapsedMilliseconds,
            quantity ?? operation.Characters,
            null,
            null, null, null, null, null,
            operation.Id, operation.MessageCode);
    }

    /** A single operation on the clipboard. */
    private sealed class ClipboardOperation
    {
        /** Whether the operation is running, has returned or has been abandoned. */
        public int State;

        /// <summary>
        /// Restart writes this field on the requesting thread while log messages read it on others,
        /// so both sides use Interlocked to keep the 64-bit value whole.
        /// </summary>
        private long startTimestamp;
        private readonly long id;
        private readonly ClipboardOperationKind kind;
        private readonly string messageCode;
        private readonly long characters;
        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;
        private readonly TimeSpan slowAfter;
        private readonly TimeSpan abandonAfter;
        private Thread thread;

        public ClipboardOperation(long id, ClipboardOperationKind kind, string messageCode, long characters, GlobalState owner, ExecutionOptions executionOptions, TimeSpan slowAfter, TimeSpan abandonAfter)
        {
            if (string.IsNullOrEmpty(messageCode))
            {
                throw new ArgumentException("A clipboard operation needs the message code of the place which asks for it.", nameof(messageCode));
            }

            this.id = id;
            this.kind = kind;
            this.messageCode = messageCode;
            this.characters = characters;
            this.owner = owner;
            this.executionOptions = executionOptions;
            // A negative limit is raised to zero, so the waits receive no negative timeout. A
            // limit of zero means that a request which has not returned at once is abandoned.
            this.abandonAfter = abandonAfter < TimeSpan.Zero ? TimeSpan.Zero : abandonAfter;
            this.slowAfter = slowAfter > AbandonAfter ? AbandonAfter : slowAfter;
            this.startTimestamp = Stopwatch.GetTimestamp();
        }

        public long Id => this.id;

        public ClipboardOperationKind Kind => this.kind;

        public string MessageCode => this.messageCode;

        public long Characters => this.characters;

        public GlobalState Owner => this.owner;

        public ExecutionOptions ExecutionOptions => this.executionOptions;

        public TimeSpan SlowAfter => this.slowAfter;

        public TimeSpan AbandonAfter => this.abandonAfter;

        public Thread Thread
        {
            get => this.thread;
            set => this.thread = value;
        }

        /** The kind of the operation, as used in the messages. */
        public string KindName => this.Kind != ClipboardOperationKind.Write ? "read" : "write";

        /** The milliseconds since the start of the operation. */
        public long ElapsedMilliseconds => (long)((Stopwatch.GetTimestamp() - Interlocked.Read(ref this.startTimestamp)) * 1000d / Stopwatch.Frequency);

        /** Starts the time of the operation again. */
        public void Restart()
        {
            Interlocked.Exchange(ref this.startTimestamp, Stopwatch.GetTimestamp());
        }
    }
}

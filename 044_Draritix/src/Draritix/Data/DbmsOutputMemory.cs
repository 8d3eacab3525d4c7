/*
 * Keeps text output in memory per channel name, each channel holding a StringBuilder and a flag
 * for whether its last line is closed. Append and AppendLine write under a per-channel lock and
 * put a timestamp in front of text that starts a new line. GetAndClean takes the same lock,
 * detaches the buffer and returns its text, so the next write to that channel starts a fresh
 * buffer.
 */
using System.Collections.Concurrent;
using System;
using System.Collections.Generic;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

public class DbmsOutputMemory
{
    private readonly ConcurrentDictionary<string, ChannelBuffer> _stores = new();
    /// <summary>
    /// Lock objects are never removed, so a channel keeps one lock across GetAndClean and the fresh
    /// buffer made afterwards.
    /// </summary>
    private readonly ConcurrentDictionary<string, object> _storeLocks = new();

    private const int InitialCapacity = 128;

    /// <summary>
    /// Adds text without closing the line; a null occurrenceTimeUtc means no timestamp, even at the
    /// start of a line.
    /// </summary>
    public void Append(GlobalState owner, ExecutionOptions executionOptions, string channel, DateTime? occurrenceTimeUtc, string text)
    {
        lock (GetStoreLock(channel))
        {
            ChannelBuffer localState;

            StringBuilder stringBuilder;

            // Lookup and creation run inside the channel lock, so two writers to one channel
            // cannot create separate buffers and lose text.
            if (!_stores
                .TryGetValue(channel, out localState)
            )
            {
                stringBuilder = new StringBuilder(InitialCapacity);

                localState = new ChannelBuffer(stringBuilder);

                _stores.TryAdd(channel, localState);
            }
            else
            {
                stringBuilder = localState.Store;
            }

            // Timestamp is day-month-year and 24-hour time with five fractional-second digits,
            // then a space; quoted separators stay literal in any culture, and the value is
            // written as passed, without time-zone conversion.
            if (localState.NeedsMoveToNewLine && occurrenceTimeUtc.HasValue)
            {
                stringBuilder
                    .Append(occurrenceTimeUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff"));

                stringBuilder.Append(" ");
            }

            stringBuilder.Append(text);

            // The line is now open, so further Append calls continue it unstamped until AppendLine
            // closes it.
            localState.NeedsMoveToNewLine = false;
        }
    }

    public void AppendLine(GlobalState owner, ExecutionOptions executionOptions, string channel, DateTime occurrenceTimeUtc, string text)
    {
        lock (GetStoreLock(channel))
        {
            ChannelBuffer localState;

            StringBuilder stringBuilder;

            if (!_stores
                .TryGetValue(channel, out localState)
            )
            {
                stringBuilder = new StringBuilder(InitialCapacity);

                localState = new ChannelBuffer(stringBuilder);

                _stores.TryAdd(channel, localState);
            }
            else
            {
                stringBuilder = localState.Store;
            }

            if (localState.NeedsMoveToNewLine)
            {
                stringBuilder
                    .Append(occurrenceTimeUtc.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff"));

                stringBuilder.Append(" ");
            }

            stringBuilder.AppendLine(text);

            // Marks the line closed so the next write of either kind is stamped.
            localState.NeedsMoveToNewLine = true;
        }
    }

    /// <summary>
    /// Returns null when the channel has no buffer, including a second call with no writes in
    /// between.
    /// </summary>
    public string GetAndClean(GlobalState owner, ExecutionOptions executionOptions, string channel)
    {
        lock (GetStoreLock(channel))
        {
            ChannelBuffer localState;

            if (!_stores
                .TryRemove(channel, out localState)
            )
            {
                return null;
            }

            var stringBuilder = localState.Store;

            return stringBuilder?.ToString();
        }
    }

    /// <summary>
    /// A channel drops out after GetAndClean and comes back on its next write.
    /// </summary>
    public IEnumerable<string> GetChannels(GlobalState owner, ExecutionOptions executionOptions)
    {
        return _stores.Keys;
    }

    private object GetStoreLock(string channel)
    {
        return _storeLocks
            .GetOrAdd(channel, _ => new object());
    }

    private int DetermineBufferCapacity(GlobalState owner, ExecutionOptions executionOptions, StringBuilder? stringBuilder)
    {
        if (stringBuilder == null)
        {
            return InitialCapacity;
        }

        var length = stringBuilder.Length;

        if (length > 1024 << 6)
        {
            return 1024 << 6;
        }

        if (length > 1024 << 3)
        {
            return 1024 << 3;
        }

        if (length > 1024)
        {
            return 1024;
        }

        return InitialCapacity;
    }

    private class ChannelBuffer
    {
        public ChannelBuffer(StringBuilder store)
        {
            this.Store = store;
            // A new buffer counts as a closed line, so the first text in a channel is stamped.
            this.NeedsMoveToNewLine = true;
        }

        public StringBuilder Store { get; }

        public bool NeedsMoveToNewLine { get; set; }
    }
}

/*
 * Gives each string key its own monitor, held in a shared dictionary of reference-counted holders
 * that is guarded by locking the dictionary. Enter finds or creates the holder, counts itself in
 * and then blocks on it; Releaser.Dispose exits the monitor and counts out, removing the entry at
 * zero so idle keys do not accumulate. Dispose must run on the entering thread, as Monitor.Exit
 * requires.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Draritix.Basics;

/// <summary>
/// Synchronizes concurrent work on one key and releases the key entry when
/// no caller remains.
/// </summary>
public static class KeyedLock
{
    private static readonly Dictionary<string, Holder> Holders = new Dictionary<string, Holder>(StringComparer.Ordinal);

    public static Releaser Enter(string key)
    {
        if (key is null) throw new ArgumentNullException(nameof(key));

        Holder holder;
        lock (Holders)
        {
            if (!Holders.TryGetValue(key, out holder))
            {
                holder = new Holder();
                Holders.Add(key, holder);
            }
            // Counting in before waiting keeps a holder that others are blocked on from being
            // removed by the current owner's release.
            holder.References++;
        }

        bool entered = false;
        try
        {
            Monitor.Enter(holder, ref entered);
        }
        finally
        {
            if (!entered)
            {
                Release(key, holder);
            }
        }

        return new Releaser(key, holder);
    }

    private static void Release(string key, Holder holder)
    {
        lock (Holders)
        {
            if (--holder.References == 0)
            {
                Holders.Remove(key);
            }
        }
    }

    internal sealed class Holder
    {
        public int References;
    }

    public readonly struct Releaser : IDisposable
    {
        private readonly string _Key;
        private readonly Holder _Holder;

        internal Releaser(string key, Holder holder)
        {
            _Key = key;
            _Holder = holder;
        }

        public void Dispose()
        {
            Monitor.Exit(_Holder);
            Release(_Key, _Holder);
        }
    }
}

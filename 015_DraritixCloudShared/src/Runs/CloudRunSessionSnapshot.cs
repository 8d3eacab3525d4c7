using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;



namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// A frozen copy of the session of the customer, taken at the request.
///
/// A run executes after the request has ended, so the members of the session are copied beforehand; the copy
/// then serves as session of the run.
/// </summary>
public sealed class CloudRunSessionSnapshot : ISession
{
    private readonly Dictionary<string, byte[]> values;
    private readonly string id;

    private readonly object valuesLock = new();

    public CloudRunSessionSnapshot(string id, IEnumerable<KeyValuePair<string, byte[]>> values)
    {
        this.id = id;
        // Each byte array is copied, so later changes to the live session or to the caller's
        // arrays do not reach the snapshot.
        this.values = values.ToDictionary(pair => pair.Key, pair => pair.Value.ToArray(), StringComparer.Ordinal);
    }

    /// <summary>
    /// Copies all members of the session; <c>null</c> when there is no available session.
    /// </summary>
    public static CloudRunSessionSnapshot? From(ISession? session)
    {
        if (session == null || !session.IsAvailable)
        {
            return null;
        }

        var collected = new List<KeyValuePair<string, byte[]>>();

        foreach (var key in session.Keys)
        {
            // Keys whose value cannot be read at the moment of copying are left out of the
            // snapshot.
            if (session.TryGetValue(key, out var value) && value != null)
            {
                collected.Add(new KeyValuePair<string, byte[]>(key, value));
            }
        }

        return new CloudRunSessionSnapshot(session.Id, collected);
    }

    /// <summary>
    /// Always available: the snapshot is held in memory and needs no loading.
    /// </summary>
    public bool IsAvailable => true;

    public string Id => id;

    public IEnumerable<string> Keys
    {
        get
        {
            lock (valuesLock)
            {
                return values.Keys.ToArray();
            }
        }
    }

    public void Clear()
    {
        lock (valuesLock)
        {
            values.Clear();
        }
    }

    /// <summary>
    /// Commit and load do nothing: changes stay in this copy and never reach the session of the
    /// request.
    /// </summary>
    public Task CommitAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;

    public Task LoadAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;

    public void Remove(string key)
    {
        lock (valuesLock)
        {
            values.Remove(key);
        }
    }

    public void Set(string key, byte[] value)
    {
        lock (valuesLock)
        {
            // The value is copied on the way in, and TryGetValue copies on the way out, so no
            // caller holds the stored array.
            values[key] = value.ToArray();
        }
    }

    public bool TryGetValue(string key, [NotNullWhen(true)] out byte[]? value)
    {
        lock (valuesLock)
        {
            if (values.TryGetValue(key, out var found))
            {
                value = found.ToArray();
                return true;
            }
        }

        value = null;
        return false;
    }

    /// <summary>
    /// Exposes a session as <see cref="ISessionFeature"/>.
    /// </summary>
    public sealed class Feature : ISessionFeature
    {
        public Feature(ISession? session)
        {
            this.Session = session;
        }

        public ISession? Session { get; set; }
    }
}

using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
///     Cached service providers.
/// </summary>
public class ServiceProviders
    : ConcurrentDictionary<int, ServiceProvider>
{}

/// <summary>
/// A cached service provider.
/// </summary>
public class ServiceProvider
{
    /// <summary>
    ///   Counter to uniquely identify service providers.
    /// </summary>
    private static int
        objectIdCounter;

    /// <summary>
    ///   Unique object identifier.
    /// </summary>
    private int? objectId;

    /// <summary>
    ///     UTC creation date.
    /// </summary>
    private DateTime objectCreatedUtc;

    /// <summary>
    ///     Synchronizing object.
    /// </summary>
    private readonly
        object
            synchronizer =
                new
                    object();

    /// <summary>
    ///     Construct a new reference for a service provider.
    /// </summary>
    /// <param name="provider">    Provider in scope. </param>
    /// <param name="isLicensed">  Function for licensed q-table; might have a performance penalty. </param>
    /// <param name="essential">   Registration essential: to be kept when no longer needed. </param>
    public ServiceProvider(
        IServiceDataProvider provider,
        Func<bool> isLicensed,
        bool essential)
    {
        // The object identifier and creation time are not set here; they are assigned on first
        // read of ObjectId.
        Provider =
            provider;
        IsLicensedFunction =
            isLicensed;
        IsEssential =
            essential;
    }

    /// <summary>
    /// Unique object identifier.
    /// </summary>
    public int ObjectId
    {
        get
        {
            // Until ObjectId has been read once, ObjectCreatedUtc stays at its default value.
            EnsureId();

            return objectId!.Value;
        }
    }

    /// <summary>
    /// UTC creation date.
    /// </summary>
    public DateTime ObjectCreatedUtc =>
        objectCreatedUtc;

    /// <summary>
    /// Ensure objectid is created and have an identifier
    /// </summary>
    [MemberNotNull(nameof(objectId))]
    private void EnsureId()
    {
        // Double-checked locking: the outer check avoids taking the lock once assigned, the inner
        // one stops two threads from each assigning an identifier.
        if (objectId is null)
        {
            lock (synchronizer)
            {
                if (objectId is null)
                {
                    // Assign unique object identifier.

                    objectId =
                        Interlocked.Increment(ref objectIdCounter);

                    objectCreatedUtc =
                        DateTime.UtcNow;
                }
            }
        }
    }

    /// <summary>
    /// Provider in scope.
    /// </summary>
    public IServiceDataProvider? Provider
    {
        get;
        set;
    }

    /// <summary>
    /// licensed function for q-table reports
    /// </summary>
    public Func<bool> IsLicensedFunction
    {
        get; set;
    }

    /// <summary>
    /// RegistrationEssential: to be kept when no longer needed.
    /// </summary>
    public bool IsEssential
    {
        get;
        set;
    }


    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    /// <filterpriority>2</filterpriority>
    public override string ToString()
    {
        // Building this string calls the licensing function, which may be slow.
        return $"Provider = {Provider?.GetType().Name}, Licensed = {IsLicensedFunction?.Invoke() ?? false}";
    }
}

using System;
using System.Net;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Web.Core.Middleware;

/// <summary>
/// Tracks one client address that has been probing for vulnerable paths. The hit count, the last
/// hit time and the two one-time flags may change from several requests at once, so the counter and
/// flags go through Interlocked.
/// </summary>
class AttackerRegistration
{
    /// <summary>
    /// Whether the client address is the own load balancer address.
    /// </summary>
    private readonly bool isOwnLoadBalancerAddress;

    /// <summary>
    /// Whether the circuit breaker has tripped; set once.
    /// </summary>
    private int circuitBreakerTripped;

    /// <summary>
    /// Whether the registration has been stored; set once.
    /// </summary>
    private int storedWithBackend;

    /// <summary>
    /// Unique identifier of this registration.
    /// </summary>
    private Guid? id;
    
    /// <summary>
    /// Last client URL path.
    /// </summary>
    private string lastPath;

    /// <summary>
    /// Client address.
    /// </summary>
    private IPAddress address;

    /// <summary>
    /// Location, which is either private or public.
    /// </summary>
    private string location;

    /// <summary>
    /// Expiration of the registration.
    /// </summary>
    private DateTime expiration;

    /// <summary>
    /// Time of registration.
    /// </summary>
    private DateTime registered;
        
    /// <summary>
    /// Time of the last hit.
    /// </summary>
    private DateTime lastHit;

    /// <summary>
    /// The hit count for the attacker.
    /// </summary>
    private int hitCount;

    /// <summary>
    /// Create a new instance.
    /// </summary>
    /// <param name="globalState">Global state.</param>
    /// <param name="executionOptions">Execute options.</param>
    /// <param name="ipAddress">IP address.</param>
    /// <param name="expiresAt">Expiration.</param>
    /// <param name="contextCode">Context code.</param>
    /// <param name="urlPath">Request path for logging.</param>
    public AttackerRegistration(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        IPAddress ipAddress,
        DateTime expiresAt,
        string contextCode,
        string urlPath)
    {
        // Starts at 1 and is raised again by the RegisterHit call at the end, so a fresh
        // registration reports a count of 2.
        this.hitCount = 1;

        // Taken once so that the registration time is a single UTC value.
        var now = DateTime.UtcNow;

        this.expiration = expiresAt;

        this.location = contextCode;

        this.registered = now;

        this.address = ipAddress;

        // Set before logging so that both constructor trace lines and every later trace line carry
        // the same id.
        this.id = Guid.NewGuid();

        this.lastPath = urlPath;

        // Decided once at construction and kept for the life of the registration, even if Address
        // is reassigned later.
        this.isOwnLoadBalancerAddress = NetworkUtility.IsDraritixLoadBalancerIpAddress(globalState, executionOptions, ipAddress);

        // A probe pinned on the load balancer stands for every client behind it, so it is logged
        // under its own code with a warning that blocking it refuses them all.
        if (this.isOwnLoadBalancerAddress)
        {
            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"Attack registered on the OWN LOAD BALANCER address '{this.address}': path '{this.lastPath}' hit, expire registration at {this.expiration}. The originating address could not be determined, so the probe has been attributed to the load balancer itself; blocking it refuses every client behind it.",
                "itgenais003",
                LoggingLevel.Error,
                null,
                this.id.ToString(),
                null,
                null,
                null,
                null, null, null, null, null, null,
                this.location,
                this.lastPath,
                null, null, null, null, null, null, null, null,
                null, null,
                ipAddress,
                null,
                false,
                null,
                null
            );
        }
        else
        {
            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"Attack IP address '{this.address}' registered: path '{this.lastPath}' hit, expire registration at {this.expiration}.",
                "itgenais001",
                LoggingLevel.Error,
                null,
                this.id.ToString(),
                null,
                null,
                null,
                null, null, null, null, null, null,
                this.location,
                this.lastPath,
                null, null, null, null, null, null, null, null,
                null, null,
                ipAddress,
                null,
                false,
                null,
                null
            );
        }

        // Runs after the registration trace so the first hit is counted and LastHit is set before
        // the instance is handed out.
        this.RegisterHit(globalState, executionOptions, urlPath);
    }

    public bool IsOwnLoadBalancerAddress
    {
        get { return isOwnLoadBalancerAddress; }
    }

    /// <summary>
    /// Whether the circuit breaker was <c>false</c> and has been changed to <c>true</c>
    /// for the current instance.
    /// </summary>
    /// <returns></returns>
    public bool TryTripCircuitBreaker()
    {
        // Returns true to exactly one caller, so the tripping action runs once however many
        // requests race here; the flag is never reset.
        return Interlocked.CompareExchange(ref circuitBreakerTripped, 1, 0) == 0;
    }

    /// <summary>
    /// Whether the stored flag was <c>false</c> and has been changed to <c>true</c>
    /// for the current instance.
    /// </summary>
    /// <returns></returns>
    public bool TryMarkStoredWithBackend()
    {
        // Returns true to one caller only, so the registration is handed to the backend once; the
        // flag is never reset.
        return Interlocked.CompareExchange(ref storedWithBackend, 1, 0) == 0;
    }

    /// <summary>
    /// Unique identifier of this registration.
    /// </summary>
    public Guid? Id
    {
        get { return id; }
        set { id = value; }   
    }

    /// <summary>
    /// Last client URL path.
    /// </summary>
    public string LastPath
    {
        get { return lastPath; }
        set { lastPath = value; }
    }

    /// <summary>
    /// Client address.
    /// </summary>
    public IPAddress Address
    {
        get { return address; }
        set { address = value; }
    }

    /// <summary>
    /// Location, which is either private or public.
    /// </summary>
    public string Location
    {
        get { return location; }
        set { location = value; }
    }

    /// <summary>
    /// Expiration of the registration.
    /// </summary>
    public DateTime Expiration
    {
        get { return expiration; }
        set { expiration = value; }
    }

    /// <summary>
    /// Time of registration.
    /// </summary>
    public DateTime Registered
    {
        get { return registered; }
        private set { registered = value; }
    }

    /// <summary>
    /// Time of the last hit.
    /// </summary>
    public DateTime LastHit
    {
        get { return lastHit; }
        private set { lastHit = value; }
    }

    /// <summary>
    /// The hit count for the attacker.
    /// </summary>
    public int HitCount
    {
        get { return hitCount; }
    }

    /// <summary>
    /// Set the running probe count to at least the given value.
    /// </summary>
    /// <param name="minimum">Count to be carried on.</param>
    public void RaiseHitCount(int minimum)
    {
        int current;

        // Compare-and-swap loop: the count only ever goes up, and a concurrent increment that
        // lands between the read and the swap makes the swap fail and retry instead of being lost.
        // For example, a current count of 3 raised to 10 gives 10, while a current count of 12
        // stays 12.
        do
        {
            current = hitCount;

            if (current >= minimum)
            {
                return;
            }
        }
        while (Interlocked.CompareExchange(ref hitCount, minimum, current) != current);
    }

    /// <summary>
    /// Increase the count.
    /// </summary>
    public void RegisterHit(GlobalState globalState, ExecutionOptions executionOptions, string urlPath)
    {
        // Logs once every thousand hits, when the count is 999, 1999 and so on, before the
        // increment. The check reads the count without Interlocked, so under concurrent hits a
        // line may be skipped or written twice.
        if (hitCount % 1000 == 999)
        {
            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"Attack IP address '{this.address}' hit again after {hitCount:N0} times: path '{this.lastPath}' hit, expire registration at {this.expiration}.",
                "itgenais002",
                LoggingLevel.Debug,
                null,
                this.id.ToString(),
                null,
                (long)hitCount,
                null,
                null, null, null, null, null, null,
                this.location,
                this.lastPath,
                null, null, null, null, null, null, null, null,
                null, null,
                this.address,
                null,
                false,
                null,
                null
            );
        }

        // The increment is atomic but LastHit is written afterwards without synchronisation, so
        // the two can briefly disagree.
        Interlocked.Increment(ref hitCount);
            
        this.lastHit = DateTime.UtcNow;
    }
}

/*
 * Extends the base session variables with the identity of a TDS connection and two request
 * counters that are changed with atomic operations. A caller pairs each MarkInUse with a
 * FreeInUse. Both change the active count, and MarkInUse also raises a running total that nothing
 * here lowers. InUse and the count properties read the counters back, and
 * AddSessionDetailsToException copies the identity and both counts onto an exception for
 * diagnostics.
 */
using System.Net;

using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;

namespace Draritix.UniversalSQL.Server;

public class TdsSessionVariables
:
    Basics.SessionVariables
{
    #region Fields

    /// <summary>
    /// Requests currently holding the session; raised by MarkInUse and lowered by FreeInUse.
    /// </summary>
    int _activeUseCount;
    /// <summary>
    /// Total requests that have ever marked the session in use; only ever incremented here.
    /// </summary>
    int _useCount;

    #endregion

    public TdsSessionVariables(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string sessionId,
        DateTime? expirationDateUtc,
        Action<
            GlobalState,
            ExecutionOptions,
            string,
            string?,
            object?
        >? setValidator,
        IPAddress? originIpV6Address,
        string userName,
        string? userEmailAddress,
        Guid tdsConnectionId
    )
    :
        base(
            owner,
            executionOptions,
            sessionId,
            expirationDateUtc,
            setValidator
        )
    {
        // The origin address, user and connection id are fixed at construction; of the added
        // properties, only DatabaseServerName can be changed later from outside.
        OriginIpV6Address = originIpV6Address;

        UserName = userName;
        UserEmailAddress = userEmailAddress;

        TdsConnectionId = tdsConnectionId;
    }

#region Public properties

    public bool InUse
    {
        get
        {
            // For example, two MarkInUse calls followed by one FreeInUse leave the active count at
            // 1, so the session still counts as in use.
            return _activeUseCount > 0;
        }
    }

    /// <summary>
    /// Marks this session as in use by a request.
    /// </summary>
    public int MarkInUse(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ITdsServerHelper tdsServerHelper
    )
    {
        // The total and active counts are raised by two separate atomic steps, so a reader in
        // between can see the total already raised but not yet the active count.
        Interlocked.Increment(ref _useCount);

        // Returns the new active count, so the first request to mark a fresh session gets 1.
        return Interlocked.Increment(ref _activeUseCount);
    }

    public int FreeInUse(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        // Returns the remaining active count; a result of 0 means no request holds the session any
        // longer.
        return Interlocked.Decrement(ref _activeUseCount);
    }

    #endregion

    #region Exception details

    internal void AddSessionDetailsToException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Exception ie
    )
    {
        try
        {
            // Each value goes under its own fixed key in the exception's Data, so any handler that
            // catches the exception can read the session context.
            ie
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-tds-session-variables-origin-ip-address",
                    OriginIpV6Address
                );

            ie
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-tds-session-variables-user-name",
                    UserName
                );

            ie
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-tds-session-variables-user-email",
                    UserEmailAddress
                );

            ie
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-tds-session-variables-connection-id",
                    TdsConnectionId
                );

            // The counts are read directly at this moment, giving a snapshot of how busy the
            // session was when the failure was recorded.
            ie
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-tds-session-variables-active-use-count",
                    _activeUseCount
                );

            ie
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-tds-session-variables-total-use-count",
                    _useCount
                );
        }
        catch (Exception exceptionException)
        {
            // A failure while annotating is logged at Debug and swallowed, so it never replaces
            // the exception the caller is already handling.
            DraritixTrace
                .WriteLine(
                    owner,
                    executionOptions,
                    $"Ignore exception {exceptionException}.",
                    "itgentse069",
                    loggingLevel: LoggingLevel
                        .Debug
                );
        }
    }

#endregion

#region Public properties

    public int NumberOfActiveRequests
    {
        get
        {
            return _activeUseCount;
        }
    }

    public int NumberOfRequests
    {
        get
        {
            return _useCount;
        }
    }

    public string? UserName
    {
        get;
        private set;
    }

    public string? UserEmailAddress
    {
        get;
        private set;
    }

    public Guid TdsConnectionId
    {
        get;
    }

    public IPAddress? OriginIpV6Address
    {
        get;
    }

    public string? DatabaseServerName
    {
        get;
        // Not set by the constructor, so it stays null until a caller assigns it.
        set;
    }

    #endregion
}

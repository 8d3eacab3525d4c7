// Stand-in: the provider of the maker's OAuth credentials server, a sign-in service that is not
// reachable from this installation. It is registered under its connection type, as the log-on
// helpers of the servers register it, and refuses to open.
using Draritix.Basics;
using Draritix.Data.OAuth;

namespace Draritix.Data.Providers.OAuth;

public class DraritixOAuthCredentialsServerProvider : OAuthBackgroundProvider
{
    public DraritixOAuthCredentialsServerProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    public override string Name => "DraritixOAuthCredentialsServer";

    /// <summary>
    /// Refuses: the credentials server is not reachable from this installation.
    /// </summary>
    public override void Open(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
        => throw new DraritixSystemException(owner, executionOptions, "itgenocs001", "The OAuth credentials server is not reachable from this installation, so its provider cannot be opened.");
}

// Stand-in for the OAuth credentials server, a sign-in service that is not rebuilt: it lets the code that tests a
// credentials server database run, and refuses every sign-in.
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Cloud;

namespace Draritix.Producer;

/// <summary>
/// Stand-in for the OAuth credentials server: no credentials server is available, so no database connection
/// information is ever resolved.
/// </summary>
public static class DraritixOAuthCredentialsServerProvider
{
    /// <summary>
    /// Refuses to resolve the connections of a credentials server database: the sign-in service is not available.
    /// </summary>
    public static CloudDatabaseConnectionInfo GetDatabaseConnectionInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionManager connectionManager, SerializableCredentialsDataContainer dataContainer, Credentials credentials, string databaseName)
    {
        throw new ValidationException(owner, executionOptions, "itgenocs001", $"The credentials server of database '{databaseName}' refuses the sign-in: no OAuth credentials server is available.");
    }
}

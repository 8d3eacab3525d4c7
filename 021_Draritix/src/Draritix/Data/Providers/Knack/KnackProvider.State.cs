/*
 * Holds the state and fixed settings of the Knack provider, which reads JSON over HTTP and also
 * implements file management. The provider code doubles as the main catalog name, and the JSON
 * path setting selects the newer dot syntax. The string constants name headers in the X-Knack and
 * X-PlanLimit style. The fields keep the application identity, the loaded application, its objects
 * by key and a file tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Knack.Applications;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Knack;

/// <summary>
/// Provider for Knack applications.
/// </summary>
public partial class KnackProvider
    : JsonProviderFromHttpBase,
      IFileManagementProvider
{
    /// <summary>
    /// MainCatalog returns this value, so the catalog is named "Knack".
    /// </summary>
    private const String ProviderCode             = "Knack";
    private const String DataDictionarySchemaName = "DataDictionary";
    private const String RecordIdFieldName        = "record_id";

    private Dictionary<String, Applications.Object> objectsByKey;                                          // Objects in the application.

    private String ApplicationId;
    private String RestApiKey;
    private Application CurrentApplication;
    private String ApplicationName;

    private const String ApplicationIdHeader      = "X-Knack-Application-Id";
    private const String RestApiKeyHeader         = "X-Knack-REST-API-Key";
    private const String PlanLimitHeader          = "X-PlanLimit-Limit";
    private const String PlanLimitRemainingHeader = "X-PlanLimit-Remaining";
    private const String PlanLimitResetHeader     = "X-PlanLimit-Reset";
    private const String RequestIdHeader          = "X-Request-ID";

#region Basis

    /// <summary>
    /// The relevant catalog for the data provider.
    /// </summary>
    protected override String MainCatalog => ProviderCode;

    /// <summary>
    /// When true, use the new dot syntax Response.length, else the old dollar sign syntax: Response[].length.
    /// </summary>
    protected override Boolean UseNewJsonPathSyntax => true;

    /// <summary>
    /// Always false, so this provider never takes part in OAuth sign-in.
    /// </summary>
    public override Boolean SupportsOAuthAuthentication
        =>
            false;

    #endregion Basis

    #region Integratie

    /// <summary>
    /// Returns an empty sequence whatever the arguments, so no system columns are ever reported
    /// live.
    /// </summary>
    public override IEnumerable<ISparseArray> GetSystemColumnsLive(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) =>
        Enumerable.Empty<ISparseArray>();

    #endregion Integratie

    #region File management

    private FileManagementTree FileTree;

#endregion File management
}

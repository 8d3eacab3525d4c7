/*
 * Supplies the provider's fixed settings and builds its catalog metadata: code domains read once
 * from an embedded JSON resource, table registrations with their write rights, and the keys
 * between tables. RegisterDataContainerMetadata runs a fixed sequence: it clears the descriptor
 * map, declares the nested tables, links each child descriptor to its parent through RecordLabel,
 * then attaches foreign keys and unique keys to the registered definitions.
 * RegisterObjectDefinition fills the descriptor map that the linking and key steps read, so those
 * steps see only what was registered after the clear. Foreign keys come from four sources, namely
 * parent links, reference lists, enum column mappings and typed references, and are grouped per
 * table before being assigned. The rate-limit counters and limiters are static, so every instance
 * of the provider shares them.
 */
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using Draritix.Data.Providers.Properties;
using Discretion;

namespace Draritix.Data.Providers.Moneybird;

/// <summary>
/// Provides access to Moneybird through a standard <see cref="Draritix.Data.DbConnection"/>.
/// </summary>
public partial class MoneybirdProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider, IFileManagementWebAddressProvider
{
    private const string responseType = "code";

    /// <summary>
    /// Serves both as the catalog name and as the container name in every GetObjectDefinitionByName
    /// lookup below, so changing it changes where tables are found.
    /// </summary>
    private const string   displayName = "Moneybird";
    /// <summary>
    /// Filled lazily by GetPredefinedCodeValueTables; null means the resource has not been read yet
    /// on this instance.
    /// </summary>
    private PredefinedDomains predefinedDomains;
    internal const  string ApiVersion = "v2-20261125-bf0024533c";
    private const   string providerKey = "moneybird";
    private const   string administrationIdParameter = "administration_id";
    private static  PredefinedPackages predefinedPackages;
    private const   string apiBaseUrl = "https://moneybird.com/api/v2";
    private const   string authorizeUrl = "https://moneybird.com/oauth/authorize";
    private const   string tokenUrl = "https://moneybird.com/oauth/token";
    private const   string oauthScopes = "sales_invoices documents estimates bank time_entries settings";
    private const   string noValue = null;
    private const   string unsetValue = null;
    private const   string clientRedirectUrl = "https://clientredirect.example";

    private const string authorizationHeader = "Authorization";

    private const string requestIdHeader           = "x-request-id";
    private const string rateLimitLimitHeader      = "ratelimit-limit";
    private const string rateLimitRemainingHeader  = "ratelimit-requestsremaining";
    private const string rateLimitResetHeader      = "ratelimit-reset";

    private const string usePersonalApiTokenOption = "use-personal-api-token";

    internal const int    DefaultPageSize            = 100;
    private        bool   usePersonalToken;

    /// <summary>
    /// 300000 ms is a five-minute window; maxThrottleWaitMs below is that window plus 30 seconds.
    /// </summary>
    private const int rateLimitWindowMs         = 300000;
    private const int primaryRateLimitThreshold = 150;
    private const int safeRateLimitThreshold    = 145;
    private const int throttleStartThreshold    = 50;
    private const int throttleStopThreshold     = 48;
    private const int maxRetryCount             = 2;

    /// <summary>
    /// Static, so the limiters and tick counters are shared across all provider instances in the
    /// process rather than kept per connection.
    /// </summary>
    private static SlotbasedRateLimit primaryRateLimiter;
    private static SlotbasedRateLimit secondaryRateLimiter;
    private static long               lastRequestTicks;
    private static long               nextAllowedTicks;

    private const double maxThrottleWaitMs = 330000d;

    private FileManagementTree fileTree;
    private const int fileBatchSize   = 100;
    private const int folderBatchSize = 100;
    private const int batchRetryLimit = 10;

    private Dictionary<string, (string LogicalPath, string WebUrl)> resourceCache;
    private const int uploadChunkBytes = 100000;

    public override ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions)
    {
        return termGlossary;
    }

    protected override string MainCatalog
    {
        get => displayName;
    }

    public override PredefinedDomains GetPredefinedCodeValueTables(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Double-checked locking: the outer test skips the lock once the domains are loaded, and
        // the inner test stops a second thread from deserializing again after waiting on the lock.
        if (predefinedDomains == null)
        {
            lock (lockObject)
            {
                if (predefinedDomains == null)
                {
                    try
                    {
                        predefinedDomains = JsonConvert.DeserializeObject<PredefinedDomains>(
                            Resources.moneybird_domain_values);
                    }
                    catch (Exception excCatalog)
                    {
                        // Attaches at most 512 characters of the resource text to the exception
                        // data for diagnosis; the bare throw then rethrows with the original stack
                        // trace.
                        excCatalog.Data.AddOrKeepUntyped(owner, executionOptions,
                            "draritix-moneybird-predefined-json",
                            Resources.moneybird_domain_values?.CutOutWithEllipsis(512));
                        throw;
                    }

                    // Newtonsoft returns null without throwing when the JSON is the literal null
                    // or empty, so this turns that case into an explicit error instead of caching
                    // nothing.
                    if (predefinedDomains == null)
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions, "itgenmbd055", "Could not read the code domains of Moneybird.");
                    }
                }
            }
        }

        return predefinedDomains;
    }

    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        // Clearing first keeps descriptors from an earlier registration out of the parent links
        // and foreign keys built below.
        definitionsByName.Clear();

        DeclareNestedTable(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        // Must run before AddForeignKeys, which reads the ParentTable set here; swapping them
        // would drop every parent foreign key.
        LinkParentObjects();
        AddForeignKeys(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        AddUniqueKeys(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
    }

    private void LinkParentObjects()
    {
        foreach (TableDescriptor child in definitionsByName.Values)
        {
            TableDescriptor parent;

            // A child whose RecordLabel names no registered table stays unlinked and later gets no
            // parent foreign key.
            if (child.RecordLabel != null &&
                definitionsByName.TryGetValue(child.RecordLabel, out parent))
            {
                child.ParentTable = parent;

                // The Contains check keeps the parent's child list free of duplicates when linking
                // runs again over the same descriptors.
                if (!parent.Children.Contains(child))
                {
                    parent.Children.Add(child);
                }
            }
        }
    }

    private void AddForeignKeys(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
        var declarations = new List<(string SchemaName, string TableName, ForeignKeyDefinition Constraint)>();

        foreach (var child in definitionsByName.Values)
        {
            // Only descriptors of context NumberKind.Value5 get a key to their parent; all others
            // are skipped.
            if (child.Context != NumberKind.Value5)
            {
                continue;
            }

            var parent = child.ParentTable;

            if (parent == null ||
                child.TitleText == null)
            {
                continue;
            }

            // Example: child table "lines" with TitleText "invoice_id" yields constraint
            // "lines_invoice_id_fk" from column invoice_id to the parent's "id".
            declarations.Add((
                child.SchemaName,
                child.TableName,
                new ForeignKeyDefinition(
                    $"{child.TableName}_{child.TitleText}_fk",
                    new []
                    {
                        child.TitleText
                    },
                    parent.SchemaName,
                    parent.TableName,
                    new []
                    {
                        "id"
                    },
                    KeyGuarantee.Declared)));
        }

        // Each reference tuple becomes a candidate key named with a "_cnd" suffix, pointing from
        // the tuple's column to "id" of its target table, with Item6 worked into the explanation
        // text.
        var plainConditions = foreignKeyReferences.Select(f => (
            f.Item1,
            f.Item2,
            new ForeignKeyDefinition(
                $"{f.Item2}_{f.Item3}_cnd",
                new []
                {
                    f.Item3
                },
                f.Item4,
                f.Item5,
                new []
                {
                    "id"
                },
                KeyGuarantee.Declared,
                ForeignKeyKind.Candidate,
                $"Follows from the name of the column and held in every filled row of the sandbox on {f.Item6}; not stated by Moneybird.")));

        var domains = GetPredefinedCodeValueTables(owner, executionOptions);

        // Every code domain named in the resource must already exist as a table; a missing one
        // fails registration instead of leaving a foreign key without a target.
        foreach (var name in domains.Names)
        {
            var domain = dataContainerMetadata.GetObjectDefinitionByName(
                owner, executionOptions, sqlExecutionStep, displayName, domains.SchemaName, name);

            if (domain == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions, "itgenmbd026",
                    $"Missing code domain '{domains.SchemaName}.{name}' to declare its key on.");
            }

            // Sets "code" only when no primary key is declared yet, so the domain foreign keys
            // below, which all target "code", match the key of their target.
            domain.PrimaryKeyField ??= "code";
        }

        // Enum column mappings point into the domain schema; both this set and the typed set use
        // the "_dom" suffix.
        var domainsRelations = enumColumnMappings.Select(f => (
            f.Item1,
            f.Item2,
            new ForeignKeyDefinition(
                $"{f.Item2}_{f.Item3}_dom",
                new []
                {
                    f.Item3
                },
                domains.SchemaName,
                f.Item4,
                new []
                {
                    "code"
                },
                KeyGuarantee.Declared)));

        // Item5 supplies the key kind, and the explanation text is chosen by whether that kind is
        // Candidate.
        var domainsPlainRelations = typedForeignKeyReferences.Select(f => (
            f.Item1,
            f.Item2,
            new ForeignKeyDefinition(
                $"{f.Item2}_{f.Item3}_dom",
                new []
                {
                    f.Item3
                },
                domains.SchemaName,
                f.Item4,
                new []
                {
                    "code"
                },
                KeyGuarantee.Declared,
                f.Item5,
                f.Item5 == ForeignKeyKind.Candidate
                    ? "Every value in the sandbox on 2026-12-01 is a code of the domain; the specification gives no enumeration."
                    : "The specification names the values of the column in words.")));

        var allDeclarations = declarations
            .Concat(plainConditions)
            .Concat(domainsRelations)
            .Concat(domainsPlainRelations);

        // Grouping by schema and table lets each table receive all its foreign keys from every
        // source in one assignment, since the assignment below replaces the whole array.
        foreach (var grouped in allDeclarations
                     .GroupBy(f => (f.Item1,
                                    f.Item2)))
        {
            var table = dataContainerMetadata.GetObjectDefinitionByName(
                owner, executionOptions, sqlExecutionStep, displayName, grouped.Key.Item1, grouped.Key.Item2);

            // Any declaration that names an unregistered table stops registration with the same
            // error code used for missing domains.
            if (table == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions, "itgenmbd026",
                    $"Missing table '{grouped.Key.Item1}.{grouped.Key.Item2}' to declare its foreign keys on.");
            }

            table.ForeignKeys =
                grouped.Select(f => f.Item3).ToArray();
        }
    }

    private void AddUniqueKeys(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
        foreach (var (schemaName, tableName, fieldName) in uniqueKeyColumns)
        {
            var table = dataContainerMetadata.GetObjectDefinitionByName(
                owner, executionOptions, sqlExecutionStep, displayName, schemaName, tableName);

            if (table == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions, "itgenmbd026",
                    $"Missing table '{schemaName}.{tableName}' to declare its unique keys on.");
            }

            // The key pairs administration_id with the column, so a value must be unique within
            // one administration; for table "contacts" and column "number" the name is
            // "contacts_number_uk".
            table.UniqueKeys = new[]
            {
                new UniqueKeyDefinition(
                    $"{tableName}_{fieldName}_uk",
                    new[]
                    {
                        administrationIdParameter,
                        fieldName
                    },
                    false,
                    KeyGuarantee.Declared)
            };
        }
    }

    private ODataObjectDefinition RegisterObjectDefinition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, TableDescriptor descriptor)
    {
        // Overwrites any earlier descriptor with the same table name, so the last registration
        // wins.
        definitionsByName[descriptor.TableName] = descriptor;

        // A child counts as writable through its parent only when it is of context
        // NumberKind.Value5, passes IsNestedWriteTable, and its parent is already in the map with
        // an update command, so parents must be registered before their children.
        bool writableThroughParent =
            descriptor.Context == NumberKind.Value5
            && IsNestedWriteTable(descriptor)
            && descriptor.RecordLabel != null
            && definitionsByName.TryGetValue(descriptor.RecordLabel, out var parent)
            && parent.UpdateCommand.HasValue;

        // The non-short-circuit | evaluates both sides; the right is true only when the parent
        // accepts updates, so a nested child gains insert, update and delete together.
        bool canInsert = descriptor.InsertCommand.HasValue | writableThroughParent;
        bool canUpdate = descriptor.UpdateCommand.HasValue | writableThroughParent;
        bool canDelete = descriptor.DeleteCommand.HasValue | writableThroughParent;

        // Deprecated descriptors become views whatever their parameters; otherwise having
        // parameters makes the object a table function.
        string objectType = descriptor.IsDeprecated
            ? "view"
            : descriptor.Parameters == null ? "table" : "tablefunction";

        string objectName = BuildObjectName(descriptor);

        // The label is passed as a resource reference, and the object name is reused as the
        // insert, update or delete target only where that operation is allowed, otherwise null.
        var objectDefinition = AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            displayName,
            descriptor.SchemaName,
            descriptor.TableName,
            objectType,
            "{res:" + descriptor.LabelResourceCode + "}",
            objectName,
            null,
            null,
            descriptor.HasContext,
            descriptor.SourceName,
            ODataFieldSelectionMethod.NotRequired,
            null,
            GenericProvider.STATIC_AVG_LATENCY_MS,
            GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
            null,
            descriptor.Parameters,
            canInsert ? objectName : null,
            canUpdate ? objectName : null,
            canDelete ? objectName : null,
            true,
            canInsert,
            canUpdate,
            canDelete,
            descriptor.Documentation,
            null,
            null,
            null,
            null,
            false,
            false,
            false,
            null,
            descriptor);

        // Replaces the key chosen during registration only when the descriptor lists composite key
        // fields.
        if (descriptor.PrimaryKeyFields != null)
        {
            objectDefinition.CompositePrimaryKeyFields = descriptor.PrimaryKeyFields;
        }

        return objectDefinition;
    }

    private static string BuildObjectName(TableDescriptor descriptor)
    {
        // Example: Path "sales_invoices" with PluralLabel "details" gives "sales_invoices#details"
        // for a Value5 descriptor; other contexts use the path alone.
        if (descriptor.Context != NumberKind.Value5)
        {
            return descriptor.Path;
        }

        return descriptor.Path + "#" + descriptor.PluralLabel;
    }

    private void AddFieldFromDescriptor(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, string fieldName, string dataType, bool isRequired, string label, NameKind kind, string documentation)
    {
        if (dataType == "decimal")
        {
            if (objectDefinition.Tag is TableDescriptor descriptor)
            {
                descriptor.UniqueNames.Add(fieldName);
            }
        }

        // With kind left at its default the name-related label argument stays null; otherwise the
        // label is passed again there, and the flag later in the call is set only for
        // NameKind.Value0.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            fieldName,
            dataType,
            isRequired,
            null,
            null,
            null,
            label,
            null,
            null,
            kind == default ? null : label,
            null,
            true,
            null,
            documentation,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            kind == NameKind.Value0,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            kind);
    }
}

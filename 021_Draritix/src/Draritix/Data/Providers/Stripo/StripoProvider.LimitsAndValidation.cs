/*
 * Fetches organization limits and flattens three quota entries into one row each, then separately
 * sends a GET request to the validate endpoint and turns its reply into one row. Missing numeric
 * or time fields become null, and non-positive epoch milliseconds also become null.
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;

using App.Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Draritix.Data;

namespace Draritix.Data.Providers.Stripo;

public partial class StripoProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, IFileManagementWebAddressProvider
{
    /// <summary>Returns one row per organization quota with its usage, limit and renewal times.</summary>
    private IEnumerable<JsonObject> GetOrganizationLimits(QueryContext context)
    {
        // If limits comes back null, every entry below resolves to null through the
        // null-conditional reads, so no rows are yielded.
        var limits = GetSingleObject(context, "/v1/organizationLimits");
        var emailAndTemplateLimit = limits?["emailAndTemplate"];

        // The email and template entry sits one level deeper, under emailAndTemplate, while export
        // and timer are read directly from limits.
        var limitEntries = new (string Quota, JsonNode? Entry)[]
        {
            ("email_and_template", emailAndTemplateLimit?["emailsTemplates"]),
            ("export", limits?["export"]),
            ("timer", limits?["timer"])
        };

        foreach (var (quota, entry) in limitEntries)
        {
            // Absent quotas are skipped rather than emitted as rows of nulls; if only timer is
            // present, exactly one row results.
            if (entry == null)
                continue;

            // An epoch value of 1000 formats as "1970-01-01T00:00:01.000Z". skip_quota_till_time
            // is read from the parent emailAndTemplate object and is only filled on the
            // email_and_template row.
            yield return new JsonObject
            {
                ["quota"] = quota,
                ["count"] = JsonHelpers.GetLongProperty(entry, "count"),
                ["limit"] = JsonHelpers.GetLongProperty(entry, "limit"),
                ["renewal_time"] = JsonHelpers.GetUnixTimeProperty(entry, "renewalTime"),
                ["extra_count"] = JsonHelpers.GetLongProperty(entry, "extraCount"),
                ["extra_limit"] = JsonHelpers.GetLongProperty(entry, "extraLimit"),
                ["extra_renewal_time"] = JsonHelpers.GetUnixTimeProperty(entry, "extraRenewalTime"),
                ["skip_quota_till_time"] = quota == "email_and_template" ? JsonHelpers.GetUnixTimeProperty(emailAndTemplateLimit, "skipEmailAndTemplateQuotaTillTime") : null
            };
        }
    }

    /// <summary>Validates the connection and returns a single row with the outcome.</summary>
    private IEnumerable<JsonObject> ValidateConnection(QueryContext context)
    {
        var response = SendJsonRequest(context.Globals, context.Options, context.SqlStep, JsonHelpers.MethodGet, "/v1/validate", null, false, true, GetUserCacheSettings(context.Globals, context.Options), context.Definition, context.Query, context.Parameters, null);

        // valid falls back to false when the property is missing or is neither "true" nor "false".
        yield return new JsonObject
        {
            ["valid"] = JsonHelpers.GetBoolProperty(response, "valid").GetValueOrDefault(),
            ["project_id"] = GetProjectId(Password),
            ["protocol_version"] = JsonHelpers.GetPropertyString(response, "protocolVersion"),
            ["version"] = JsonHelpers.GetPropertyString(response, "version")
        };
    }
}

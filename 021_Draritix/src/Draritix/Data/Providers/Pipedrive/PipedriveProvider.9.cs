/*
 * Declares the fixed settings and per-instance fields of the Pipedrive provider, which reads JSON
 * over HTTP with OAuth and also implements the file-management interface. The settings cover the
 * packages the provider lists for download, its OAuth endpoints and client credentials, its header
 * and parameter names, and its batch and per-minute request limits.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using Microsoft.OData.Edm;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
// ReSharper disable StringLiteralTypo

namespace Draritix.Data.Providers.Pipedrive;

/*
     * Where to find information?
     *
     * OData v4:
     * - https://learn.microsoft.com/en-us/odata/
     */
/// <summary>
/// Provides access to Pipedrive.
/// </summary>
public partial class PipedriveProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider
{
    /// <summary>
    /// Product name.
    /// </summary>
    private const string ProductName = "Pipedrive";

    internal const string LabelsTokenReplacement = "__labels";

    private const string PredefinedPackage = "pipedrive";

    /// <summary>
    /// Lists one connection package and one module package, both under the module name "pipedrive",
    /// each with a download Uri and a relative cache path. The two connection constants take their
    /// values from ClientId and ClientSecret and are both optional; only the secret is flagged as a
    /// password.
    /// </summary>
    private static PredefinedPackages predefinedPackages = new()
    {
        Connection =
        [
            new PredefinedPackage(
                PredefinedPackage, // moduleName,
                new Uri("https://packages.example/pipedrive/pipedrive-connection-1.2-preview.ext"),
                @"Draritix\PackageCache\Pipedrive\pipedrive-connection.ext"
                ),
        ],
        Module =
        [
            new PredefinedPackage(
                PredefinedPackage, 
                new Uri("https://packages.example/pipedrive/pipedrive-module-2.0.ext"),
                @"Draritix\PackageCache\Pipedrive\pipedrive-module.ext"
            ),
        ],
        ConnectionConstant =
        [
            new ConnectionConstant("clientId", ClientId, isRequired: false),
            new ConnectionConstant("clientSecret", ClientSecret, isPassword: true, isRequired: false),
        ],
    };

    private const string DefaultBaseUrl = "https://api.pipedrive.com";
    private const string LoginBaseUri = "https://oauth.pipedrive.com/oauth/authorize";
    /// <summary>
    /// The authorize and token endpoints share one OAuth host, which differs from the API host in
    /// DefaultBaseUrl.
    /// </summary>
    private const string TokenRefreshEndpoint = "https://oauth.pipedrive.com/oauth/token";
    private const string ClientId = "YOUR_CLIENT_ID";
    private const string ClientSecret = "YOUR_CLIENT_SECRET";

    // - https://developers.pipedrive.com/docs/api/v1/#!/oAuth/getUser;
    private static readonly Uri ClientUri = new("https://clientredirect.example");

    /// <summary>
    /// The new modifier hides the base class constant of the same name, so code in this class that
    /// uses TokenHeaderPropertyName gets this header name.
    /// </summary>
    private new const string TokenHeaderPropertyName = "x-api-token";

    private const string CorrelationHeaderPropertyName = "x-correlation-id";
    /// <summary>
    /// This header and DailyRequestsLeftProperty both name daily quotas, unlike the per-minute
    /// limits below.
    /// </summary>
    private const string DailyRateLimitTokenRemainingHeaderPropertyName = "x-daily-ratelimit-token-remaining";
    private const string DailyRequestsLeftProperty = "x-daily-requests-left";
    private const string CloudFrontHeaderProperty = "cf-ray";

    private const string UsePersonalApiTokenParameter = "use-personal-api-token";
    private const string ServerParameter = "server";

    // Limit set by Pipedrive;
    private const int MaximumBatchSize = 2000;

    // Limit from Pipedrive 
    private const int RequestsPerMinutePerUser = 20;

    // Our setting to not overload Pipedrive;
    private const int RequestsPerMinutePerUserMax = 19;

    private bool nextRequestStarted;

    private string? overridenBaseUri;
    private JsonNode swagger;

    private FileManagementTree? fileManagementTree;

    /// <summary>
    /// For batched retrieval with get all records from Pipedrive.
    /// </summary>
    private const int defaultLimit = 500;

    /// <summary>
    /// Persons and organizations get a page size of 100 instead of defaultLimit, which is 500.
    /// </summary>
    private const int maximumLimitPersons = 100;

    private const int maximumLimitOrganizations = 100;
}

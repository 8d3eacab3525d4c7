/*
 * Looks up one client address with a MaxMind web service and copies the answer onto a validation
 * outcome. The request uses HTTP basic authentication and is sent synchronously through one lazily
 * created, shared HttpClient. An insufficient-funds answer stores the current time in a shared
 * field and returns an empty result instead of throwing; every other HTTP failure throws. On
 * success, the answer's fields are mapped onto the outcome, and the acceptance verdict comes from
 * the country-only or the default rules depending on the query type.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core.IpValidation.MaxMind;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace Draritix.Web.Core.IpValidation;

public static partial class IpValidationUtility
{
    /// <summary>
    /// The client is created on the first query and then shared by all queries. It is built with
    /// the automatic state and the ExecutionOptions current at that moment, not with the first
    /// caller's.
    /// </summary>
    private static readonly Lazy<HttpClient> maxMindHttpClient = new(() =>
        DraritixHttpClientFactory.CreateClient(GlobalState.ForAuto(), ExecutionOptions.Current, new DraritixHttpClientSettings()));

    /// <summary>
    /// Queries a MaxMind web service ("mmc" country or "mmi" Insights, at <paramref name="url"/>, to which the address is appended)
    /// and fills <paramref name="ipValidationOutcome"/> from its answer, with the verdict of today's rules. When the
    /// funds are insufficient, MaxMind is not queried again for a while and nothing is filled.
    /// </summary>
    /// <returns>The answer, whether MaxMind answered, and the number of queries remaining on the account.</returns>
    private static (MaxMindInsightResponse? Response, bool WasQueried, int? QueriesRemaining) QueryMaxMind(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IProviderManager manager,
        IPAddress externalIpV6Address,
        HttpContext? httpContext,
        IpValidationOutcome ipValidationOutcome,
        string maxMindUserName,
        string maxMindPassword,
        string url,
        string queryType,
        bool countryOnlyMode)
    {
        // MaxMind takes IPv4 addresses in their own form rather than IPv4-mapped.
        var ipAddress = externalIpV6Address.IsIPv4MappedToIPv6 ? externalIpV6Address.MapToIPv4() : externalIpV6Address;

        using var request = new HttpRequestMessage(HttpMethod.Get, url + ipAddress);
        // The credentials are sent as Base64 of "user:password" in UTF-8.
        request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes($"{maxMindUserName}:{maxMindPassword}")));

        // The request aborts with the client's request; without an HttpContext no cancellation
        // applies.
        using var response = maxMindHttpClient.Value.Send(request, httpContext?.RequestAborted ?? default);
        // The whole body is read before the status check, so that error answers can be parsed too.
        using var reader = new StreamReader(response.Content.ReadAsStream());
        var content = reader.ReadToEnd();

        if (!response.IsSuccessStatusCode)
        {
            // The error is parsed only when the body looks like a JSON object; otherwise it stays
            // null and the messages below leave out its code and text.
            var error = content.TrimStart().StartsWith('{') ? JsonConvert.DeserializeObject<MaxMindInsightError>(content, defaultJsonSerializerSettings) : null;

            // Either an HTTP 402 status or the error code alone is enough to treat the answer as
            // insufficient funds.
            if (response.StatusCode == HttpStatusCode.PaymentRequired || error?.Code == "INSUFFICIENT_FUNDS")
            {
                // Interlocked keeps the 64-bit write atomic when requests run at the same time.
                Interlocked.Exchange(ref lastMaxMindInsufficientFundsUtcTicks, DateTime.UtcNow.Ticks);

                DraritixTrace.WriteLine(owner, executionOptions, $"MaxMind reports insufficient funds: {error?.Message}", "itgenivn238", LoggingLevel.Warning);

                // WasQueried is false and the outcome is left untouched.
                return (null, false, null);
            }

            throw new DraritixSystemException(owner, executionOptions, "itgenivn239", $"MaxMind query '{queryType}' failed with HTTP status {(int)response.StatusCode}: {error?.Code} {error?.Message}");
        }

        var mmr = JsonConvert.DeserializeObject<MaxMindInsightResponse>(content, defaultJsonSerializerSettings);
        var utcNow = DateTime.UtcNow;
        var o = ipValidationOutcome;

        o.QueryType = queryType;
        o.OriginCode = "itgenivn164";
        // A fresh query resets the seen dates to now and the day count to 1.
        o.QueryDate = utcNow;
        o.LastSeenDate = utcNow;
        o.DaysSeenCount = 1;
        // Only English names are taken, and any missing part of the answer leaves its field null.
        o.CityName = mmr.City?.Names?.en;
        o.CityConfidence = mmr.City?.Confidence;
        o.CountryIsoCode = mmr.Country?.IsoCode;
        o.CountryName = mmr.Country?.Names?.en;
        o.CountryConfidence = mmr.Country?.Confidence;
        o.IsCountryInEuropeanUnion = mmr.Country?.IsInEuropeanUnion;
        o.ContinentCode = mmr.Continent?.Code;
        o.RegisteredCountryIsoCode = mmr.RegisteredCountry?.IsoCode;
        o.LocationAccuracyRadius = mmr.Location?.AccuracyRadius;
        o.Latitude = mmr.Location?.Latitude;
        o.Longitude = mmr.Location?.Longitude;
        o.AverageIncome = mmr.Location?.AverageIncome;
        o.PopulationDensity = mmr.Location?.PopulationDensity;
        o.TimeZone = mmr.Location?.TimeZone;
        o.PostalCode = mmr.Postal?.Code;
        o.PostalConfidence = mmr.Postal?.Confidence;
        o.AutonomousSystemNumber = mmr.Traits?.AutonomousSystemNumber;
        o.AutonomousSystemOrganization = mmr.Traits?.AutonomousSystemOrganization;
        o.Domain = mmr.Traits?.Domain;
        o.Isp = mmr.Traits?.Isp;
        o.ConnectionType = mmr.Traits?.ConnectionType;
        o.Organization = mmr.Traits?.Organization;
        o.UserType = mmr.Traits?.UserType;
        o.UserCount = mmr.Traits?.UserCount;
        // Rounding a decimal uses banker's rounding: 2.5 gives 2 and 3.5 gives 4.
        o.StaticIpScore = mmr.Traits?.StaticIpScore is decimal score ? (short)Math.Round(score) : null;
        // For each flag the anonymizer block wins, and the traits block is used only when the
        // anonymizer value is null.
        o.IsAnonymous = mmr.Anonymizer?.IsAnonymous ?? mmr.Traits?.IsAnonymous;
        o.IsAnonymousVpn = mmr.Anonymizer?.IsAnonymousVpn ?? mmr.Traits?.IsAnonymousVpn;
        o.IsHostingProvider = mmr.Anonymizer?.IsHostingProvider ?? mmr.Traits?.IsHostingProvider;
        o.IsPublicProxy = mmr.Anonymizer?.IsPublicProxy ?? mmr.Traits?.IsPublicProxy;
        o.IsTorExitNode = mmr.Anonymizer?.IsTorExitNode ?? mmr.Traits?.IsTorExitNode;

        // The network comes as "address/prefix length".
        var network = mmr.Traits?.Network?.Split('/');
        o.Network = network?[0];
        o.NetworkMask = network?.Length > 1 ? network[1] : null;

        // Only the first three subdivisions are kept; missing ones are set to null and any further
        // ones are ignored.
        var subdivisions = mmr.Subdivisions ?? [];
        (o.Subdivision1IsoCode, o.Subdivision1Name, o.Subdivision1Confidence) = subdivisions.Count > 0 ? (subdivisions[0].IsoCode, subdivisions[0].Names?.en, subdivisions[0].Confidence) : (null, null, null);
        (o.Subdivision2IsoCode, o.Subdivision2Name, o.Subdivision2Confidence) = subdivisions.Count > 1 ? (subdivisions[1].IsoCode, subdivisions[1].Names?.en, subdivisions[1].Confidence) : (null, null, null);
        (o.Subdivision3IsoCode, o.Subdivision3Name, o.Subdivision3Confidence) = subdivisions.Count > 2 ? (subdivisions[2].IsoCode, subdivisions[2].Names?.en, subdivisions[2].Confidence) : (null, null, null);

        // The country service only knows the country: its verdict is the country-level one.
        (o.IsAccepted, o.RejectionReasonCode, o.RejectionReasonText) = queryType == "mmc"
            ? DetermineCountryOnlyAcceptance(o, countryOnlyMode)
            : DetermineIpAddressDefaultAcceptance(owner, executionOptions, o);

        // The remaining query count comes from the answer's maxmind block and is null when that
        // block is absent.
        return (mmr, true, mmr.MaxMind?.QueriesRemaining);
    }
}

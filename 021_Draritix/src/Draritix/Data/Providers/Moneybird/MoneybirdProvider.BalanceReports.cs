/*
 * Turns one period's report object into flat JSON rows. GetBalanceSides fetches that object by id
 * with a GET request. GetBalanceSideRows, GetPeriodItems and GetReportRows then each take a period
 * label and the object and tag every row they yield with that period. All are lazy iterators, so
 * nothing is requested or built until a caller enumerates them.
 */
using B = Discretion;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Moneybird;

/// <summary>
/// OData provider for Moneybird.
/// </summary>
public partial class MoneybirdProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, IFileManagementWebAddressProvider
{
    /// <summary>
    /// Yields rows only for the "debit" and "credit" sides that are present as objects. Each side
    /// gives one "total" row first, then rows from each of its array-valued properties; other
    /// properties of a side are ignored.
    /// </summary>
    private static IEnumerable<JsonObject> GetBalanceSideRows(
        string period,
        JsonObject part)
    {
        foreach (var side in new[] { "debit", "credit" })
        {
            if (part[side] is not JsonObject sideObject)
            {
                continue;
            }

            yield return new JsonObject
            {
                ["period"] = period,
                ["side"] = side,
                ["section"] = "total",
                ["value"] = B.JsonNodeHelpers.GetPropertyText(sideObject, "total"),
            };

            // Walks a list copy of the side's properties; only arrays contribute rows, and only
            // their object elements.
            foreach (var property in sideObject.ToList())
            {
                if (property.Value is JsonArray entries)
                {
                    foreach (var entry in entries.OfType<JsonObject>())
                    {
                        // "open_years" entries are flat year/value pairs, so they become one row
                        // each instead of being passed to the ledger flattening.
                        if (property.Key == "open_years")
                        {
                            yield return new JsonObject
                            {
                                ["period"] = period,
                                ["side"] = side,
                                ["section"] = property.Key,
                                ["year"] = B.JsonNodeHelpers.GetPropertyText(entry, "year"),
                                ["value"] = B.JsonNodeHelpers.GetPropertyText(entry, "value"),
                            };

                            continue;
                        }

                        // Every other array entry is expanded by FlattenLedgerEntries, starting
                        // with a null parent and level 1, and all of its rows are passed through.
                        foreach (var row in FlattenLedgerEntries(period, side, property.Key, entry, null, 1))
                        {
                            yield return row;
                        }
                    }
                }
            }
        }
    }

    private static IEnumerable<JsonObject> GetPeriodItems(
        string period,
        JsonObject part,
        string property)
    {
        // A missing or non-array property yields no rows rather than failing.
        if (part[property] is not JsonArray entries)
        {
            yield break;
        }

        foreach (var entry in entries.OfType<JsonObject>())
        {
            // A JsonNode can belong to only one parent, so each entry is deep-cloned before
            // "period" is added; the response object stays unchanged.
            var entryTyped = (JsonObject)entry.DeepClone();
            entryTyped["period"] = period;
            yield return entryTyped;
        }
    }

    /// <summary>
    /// Yields ledger-account rows for each section, then one row per figure found at the top level.
    /// For example, sections [("assets","Assets")] and figures ["profit"] over an object with one
    /// assets ledger account and a "profit" property give two rows: one with section "Assets" and
    /// one with section "profit".
    /// </summary>
    private static IEnumerable<JsonObject> GetReportRows(
        string period,
        JsonObject part,
        (string, string)[] sections,
        string[] figures)
    {
        foreach (var section in sections)
        {
            var sectionType = section.Item1;
            var sectionDescription = section.Item2;

            // Sections with no "ledger_accounts" array are skipped.
            if (part[sectionType]?["ledger_accounts"] is not JsonArray ledgerAccounts)
            {
                continue;
            }

            foreach (var ledgerAccount in ledgerAccounts.OfType<JsonObject>())
            {
                yield return new JsonObject
                {
                    ["period"] = period,
                    ["section"] = sectionDescription,
                    ["ledger_account_id"] = B.JsonNodeHelpers.GetPropertyText(ledgerAccount, "ledger_account_id"),
                    ["value"] = B.JsonNodeHelpers.GetPropertyText(ledgerAccount, "value"),
                };
            }
        }

        foreach (var figure in figures)
        {
            var figureValue = B.JsonNodeHelpers.GetPropertyText(part, figure);
            // Figures absent from the object produce no row.
            if (figureValue is null)
            {
                continue;
            }

            yield return new JsonObject
            {
                ["period"] = period,
                ["section"] = figure,
                ["value"] = figureValue,
            };
        }
    }

    private IEnumerable<JsonObject> GetBalanceSides(
        B.RequestContext context,
        string id
        )
    {
        JsonNode? result;

        try
        {
            // The id is URI-escaped and appended to the configured path, and the call uses the
            // administration cache settings for this operation.
            result = SendJsonRequest(context.GlobalState, context.ExecutionOptions, context.SqlStep, "GET", BuildRequestPath(context, $"{context.Settings.Path}/{Uri.EscapeDataString(id)}", null), null, false, true, GetAdministrationCacheSettings(context.GlobalState, context.ExecutionOptions, context.Settings, context.OperationName), context.ObjectDefinition, context.QueryObject, context.Parameters, context.OperationName, null);
        }
        catch (Exception ex) when (IsNotFoundError(ex))
        {
            // A not-found error ends the sequence empty; any other exception propagates to the
            // enumerating caller.
            yield break;
        }

        // A response that is not a JSON object yields nothing.
        if (result is JsonObject part)
        {
            yield return part;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace Draritix.Data.DataModel;

/// <summary>
/// Journal of a data model change set run: which statements were carried out, against which schema, and how it went.
/// </summary>
/// <remarks>
/// The journal holds one JSON object per line (JSON Lines). The records carried here are:
/// - <c>run</c>, once: the <c>function</c> the run answered under, the data container alias it ran against
///   where given, and its start time.
/// - <c>step</c>, one per statement carried out or attempted: the product and schema it belongs to, and the
///   properties of the step listed in <see cref="StepProperties"/>.
/// - <c>end</c>, once: whether the run succeeded (<c>succeeded</c>) or failed (<c>failed</c>), when it ended,
///   its duration, the number of statements and of those that did not succeed, and, where given, the error
///   and its code.
/// </remarks>
public static class DataModelJournal
{
    /// <summary>
    /// The kind of record: the start of a run.
    /// </summary>
    public const string RecordRun = "run";

    /// <summary>
    /// The kind of record: one statement carried out or attempted.
    /// </summary>
    public const string RecordStep = "step";

    /// <summary>
    /// The kind of record: the end of a run.
    /// </summary>
    public const string RecordEnd = "end";

    /// <summary>
    /// Writes the journal of one run, given the summary of the changes it went through.
    /// </summary>
    public static string Write(
        string function,
        string dataContainerAlias,
        DateTime startedUtc,
        DateTime endedUtc,
        JsonObject summary,
        string error,
        string errorCode
    )
    {
        // Records are appended in a fixed order: one run record, then every step record, then one
        // end record, each ending in a single line feed.
        var result = new StringBuilder();

        var run = new JsonObject
        {
            ["record"] = RecordRun,
            ["function"] = function,
            ["startedAt"] = Timestamp(startedUtc),
        };

        // A null alias is left out of the run record rather than written as a JSON null.
        if (dataContainerAlias != null)
        {
            run["dataContainerAlias"] = dataContainerAlias;
        }

        Line(result, run);

        var statements = 0;
        var statementsFailed = 0;

        // A summary with a products array gives one product per object in it; any other summary is
        // taken as a single product, and a null summary gives no step records at all.
        foreach (var product in Products(summary))
        {
            var productName = DataModelWriter.Text(product["product"]);
            var schemaName = DataModelWriter.Text(product["schema"]);

            // A product with no steps array, or with entries that are not objects, contributes no
            // step records.
            foreach (var step in product["steps"] as JsonArray != null ? ((JsonArray)product["steps"]).OfType<JsonObject>() : Enumerable.Empty<JsonObject>())
            {
                // A step is recorded only where the statement was carried out or attempted, which is
                // where it has an outcome.
                if (step["outcome"] == null)
                {
                    continue;
                }

                var record = new JsonObject
                {
                    ["record"] = RecordStep,
                };

                if (productName != null)
                {
                    record["product"] = productName;
                }

                if (schemaName != null)
                {
                    record["schema"] = schemaName;
                }

                foreach (var name in StepProperties)
                {
                    if (step[name] != null)
                    {
                        // The value is cloned because a JSON node can belong to only one parent,
                        // and the step still belongs to the summary.
                        record[name] = step[name].DeepClone();
                    }
                }

                statements++;

                // Any outcome other than exactly "succeeded" counts as failed, so an unknown
                // outcome is counted as a failure too.
                if (DataModelWriter.Text(step["outcome"]) != "succeeded")
                {
                    statementsFailed++;
                }

                Line(result, record);
            }
        }

        // The end outcome rests only on whether an error was passed, not on statementsFailed, so
        // failed steps alone still give "succeeded". For example, a start of 10:00:00.000 and an
        // end of 10:00:01.23456 give a durationMs of 1234.6.
        var end = new JsonObject
        {
            ["record"] = RecordEnd,
            ["outcome"] = error == null ? "succeeded" : "failed",
            ["endedAt"] = Timestamp(endedUtc),
            ["durationMs"] = Math.Round((endedUtc - startedUtc).TotalMilliseconds, 1),
            ["statements"] = statements,
            ["statementsFailed"] = statementsFailed,
        };

        if (error != null)
        {
            end["error"] = error;
        }

        // The error code is written independently of the error, so it can appear on a succeeded
        // run.
        if (errorCode != null)
        {
            end["errorCode"] = errorCode;
        }

        Line(result, end);

        return result.ToString();
    }

    static IEnumerable<JsonObject> Products(JsonObject summary)
    {
        if (summary == null)
        {
            return Enumerable.Empty<JsonObject>();
        }

        if (summary["products"] is JsonArray several)
        {
            return several.OfType<JsonObject>();
        }

        return new[] { summary };
    }

    /// <summary>
    /// A Utc kind gives a trailing Z; an Unspecified kind gives no offset at all.
    /// </summary>
    static string Timestamp(DateTime value)
    {
        // The round-trip format, which is also a valid JSON date-time.
        return value.ToString("o", CultureInfo.InvariantCulture);
    }

    static void Line(StringBuilder result, JsonObject record)
    {
        result.Append(record.ToJsonString());
        result.Append('\n');
    }

    /// <summary>
    /// The properties copied from a change summary's <c>steps</c> onto a <c>step</c> record.
    /// </summary>
    static readonly string[] StepProperties = new[]
    {
        "position",
        "phase",
        "source",
        "sourceKind",
        "changeSetStep",
        "class",
        "native",
        "statement",
        "startedAt",
        "durationMs",
        "outcome",
        "attempts",
        "rowsChanged",
        "error",
    };
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Draritix.Data.Providers.Dummy.Derived;

namespace Draritix.Data.Providers.Dummy;

/// <summary>
/// Per connection the Estate replica, with the rows that are accessed for derived views.
/// </summary>
public sealed class DummyEstateContext
{
    /// <summary>
    /// The replica of the Estate data.
    /// </summary>
    public DummyReplicaContext Replica { get; }

    /// <summary>
    /// The log-on code of the connected user.
    /// </summary>
    public string? UserLogOnCode { get; }

    private decimal? userId;
    /// <summary>
    /// Separates "not looked up yet" from "looked up and not found"; in the latter case userId
    /// stays null.
    /// </summary>
    private bool userIdKnown;

    /// <summary>
    /// Time of the query, rounded down to the second.
    /// </summary>
    private readonly DateTime when;

    internal DummyEstateContext(DummyReplicaContext replica, string? userLogOnCode)
    {
        Replica = replica;
        UserLogOnCode = userLogOnCode;

        DateTime now = DateTime.UtcNow;
        // Drops the sub-second ticks, so 12:00:05.789 becomes 12:00:05.000, still in UTC.
        when = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
    }

    /// <summary>
    /// Time of the query, rounded down to the second.
    /// </summary>
    internal DateTime When => when;

    internal UQueryBlock.PlanNode? Explain { get; set; }

    /// <summary>
    /// All rows of a replica table.
    /// </summary>
    public IReadOnlyList<DummyReplicaRow> Rows(string table)
        => Replica.Rows(table);

    /// <summary>
    /// The 'gbr_id' of the connected user in 'bubs_gebruikers_v', when present in the replica.
    /// </summary>
    public decimal? UserId
    {
        get
        {
            if (!userIdKnown)
            {
                if (UserLogOnCode is not null)
                {
                    foreach (DummyReplicaRow row in Rows("bubs_gebruikers_v"))
                    {
                        // The first row with a case-insensitively equal log-on code wins.
                        if (string.Equals(row.Text("gbr_aanmeld_code"), UserLogOnCode, StringComparison.OrdinalIgnoreCase))
                        {
                            userId = row.Number("gbr_id");

                            break;
                        }
                    }
                }

                // Also set when no row matches or there is no log-on code, so the table is scanned
                // at most once per context.
                userIdKnown = true;
            }

            return userId;
        }
    }

    /// <summary>
    /// Translates a text by means of the replica.
    /// </summary>
    public string Translate(string text)
        => Replica.Translate(text);

    /// <summary>
    /// A row with the given column values, with case-insensitive column names.
    /// </summary>
    public static Dictionary<string, object?> Row(params (string Name, object? Value)[] values)
    {
        Dictionary<string, object?> row = new(StringComparer.OrdinalIgnoreCase);

        for (int i = 0; i < values.Length; i++)
        {
            (string name, object? value) = values[i];

            // The indexer lets a later duplicate name, in any case, overwrite an earlier one
            // instead of throwing.
            row[name] = value;
        }

        return row;
    }
}

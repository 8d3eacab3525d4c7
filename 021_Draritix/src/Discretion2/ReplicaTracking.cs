using System.Collections.Generic;
using System.Linq;

using Draritix.Data;

namespace Discretion2;

/// <summary>
/// Adds derived tracking columns and synthetic history rows to dummy replica data.
/// </summary>
internal static class ReplicaTracking
{
    /// <summary>
    /// Returns the tracking column names that are added for the table.
    /// </summary>
    internal static string[] GetTrackingKeys(string table, string prefix)
    {
        // Table names match case-insensitively. Only "taken" gets tracking keys, in both bare and
        // prefixed form, the same four names AddTrackingValues writes through SetAlias.
        if (table.ToLowerInvariant() == "taken")
        {
            return new[] { "GBR_SLEUTEL_BIJG_OMLAAG", "DATUM_BIJGEWERKT_OMLAAG", prefix + "_GBR_SLEUTEL_BIJG_OMLAAG", prefix + "_DATUM_BIJGEWERKT_OMLAAG" };
        }

        return System.Array.Empty<string>();
    }

    /// <summary>
    /// Adds the derived audit column values for the supported tables.
    /// </summary>
    internal static void AddTrackingValues(Draritix.Data.Providers.Dummy.DummyEstateContext context, string table, string prefix, Draritix.Data.Providers.Dummy.DummyReplicaRow row, System.Collections.Generic.Dictionary<string, object> extra)
    {
        // A missing id becomes 0. Since 0 % 6 and 0 % 4 are both 0, such rows never get audit
        // values.
        System.Nullable<decimal> idValue = row.Number(prefix + "_id");
        decimal rowId = idValue ?? 0m;
        System.DateTime now = System.DateTime.UtcNow;
        switch (table.ToLowerInvariant())
        {
            case "taken":
                // Only filled for the current user, and only on every sixth row.
                if (context.UserId is not { } uid || rowId % 6m != 1m)
                {
                    break;
                }

                // Writes the value under the bare column name and under the prefixed alias, so
                // either name finds it. Existing keys are overwritten.
                static void SetAlias(System.Collections.Generic.Dictionary<string, object> values, string aliasPrefix, string columnName, object value)
                {
                    values[columnName] = value;
                    values[aliasPrefix + "_" + columnName] = value;
                }

                // Goes back 1 to 5 days plus 0 to 6 hours. Row 7 gives 7 % 5 = 2, so 3 days, and 7
                // % 7 = 0, so 0 hours.
                System.DateTime taakDate = now.AddDays(-(double)(1m + (rowId % 5m))).AddHours(-(double)(rowId % 7m));
                SetAlias(extra, prefix, "GBR_SLEUTEL_BIJG_OMLAAG", uid);
                SetAlias(extra, prefix, "DATUM_BIJGEWERKT_OMLAAG", taakDate);
                break;
            case "projecten":
                // Uses every fourth row and the log-on code instead of the user id. Row 5 goes
                // back 1 day and 5 hours.
                if (context.UserLogOnCode is { } userLogOnCode && rowId % 4m == 1m)
                {
                    System.DateTime projectDate = now.AddDays(-(double)(1m + (rowId % 5m))).AddHours(-(double)(rowId % 7m));
                    SetAlias(extra, prefix, "BIJGEWERKT_DOOR", userLogOnCode);
                    SetAlias(extra, prefix, "DATUM_BIJGEWERKT", projectDate);
                }

                break;
        }
    }

    /// <summary>
    /// Returns the context rows of the current user with synthetic project history.
    /// </summary>
    internal static IEnumerable<(Draritix.Data.Providers.Dummy.DummyReplicaRow Row, Dictionary<string, object?> Extra)> EnumerateProjectHistory(Draritix.Data.Providers.Dummy.DummyEstateContext context, string table, string prefix, IReadOnlyList<Draritix.Data.Providers.Dummy.DummyReplicaRow> rows)
    {
        // This is a lazy iterator. Any other table, or no rows at all, yields nothing.
        if (string.Equals(table, "context_instellingen", System.StringComparison.OrdinalIgnoreCase) && rows.Count != 0)
        {
            if (context.UserId is not { } uid)
            {
                yield break;
            }

            // Pick the row of the current user when present, else fall back to the first row.
            Draritix.Data.Providers.Dummy.DummyReplicaRow selected = rows[0];
            foreach (Draritix.Data.Providers.Dummy.DummyReplicaRow row in rows)
            {
                // The comparison is lifted over nullable, so a row without gbr_amr_id never
                // matches.
                if (row.Number("gbr_amr_id") == uid)
                {
                    selected = row;
                    break;
                }
            }

            // At most three projects, so at most three results, all sharing the same selected row.
            List<Draritix.Data.Providers.Dummy.DummyReplicaRow> taken = context.Rows("bubs_projecten_v").Take(3).ToList();
            for (int index = 0; index < taken.Count; index++)
            {
                System.Nullable<decimal> pjtId = taken[index].Number("pjt_id");
                // Keys are case-insensitive. For index 0, 1, 2, H_ID is 1000, 1001, 1002 and the
                // start is 2, 8, 14 days back. Every row ends on 31-12-4712. A missing pjt_id is
                // stored as null.
                yield return (selected, new Dictionary<string, object?>(System.StringComparer.OrdinalIgnoreCase)
                {
                    ["PJT_ID"] = pjtId,
                    [prefix + "_PJT_ID"] = pjtId,

                    // Synthetic history: one row per project with fixed start and end markers.
                    ["H_ID"] = 1000m + index,
                    ["H_DATUM_START"] = System.DateTime.UtcNow.AddDays(-(2 + (6 * index))),
                    ["H_DATUM_EINDE"] = new System.DateTime(4712, 12, 31, 0, 0, 0, System.DateTimeKind.Utc)
                });
            }
        }
    }
}

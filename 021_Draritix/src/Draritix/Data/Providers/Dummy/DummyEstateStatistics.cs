/*
 * Computes per-project and per-task hour statistics from the replica's hour entries, and formats
 * hours for display. Both derived views call one shared routine. For each row of the key table, it
 * walks every row of 'bubs_uren_v' and sums the effort seconds into actual, planned and invoiced
 * totals. Each total is emitted in hours and also as text through FormatHours. Rows are produced
 * lazily, so the replica is only read when the caller enumerates the result.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.Dummy.Derived;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Dummy;

/// <summary>
/// Derived Estate statistics views: views that are not present in the replica, but computed from it.
/// Views can also be defined as external text by means of <see cref="DummyEstateViewDefinitions"/>.
/// </summary>
public static partial class DummyEstateStatistics
  {
    /// <summary>
    /// Hours as they are shown in Estate statistics: hours:minutes. Over 24 hours an extra "day(s)" in front.
    /// </summary>
    public static string FormatHours(decimal hours)
        {
            StringBuilder result = new StringBuilder();

            // The sign is split off first so that the truncations below work on a positive value;
            // -1.5 gives "-1:30".
            if (hours < 0)
            {
                result.Append("-");
                hours = -hours;
            }

            // Only values strictly above 24 get a day prefix. Exactly 24 stays "24:00", while 25.5
            // gives 1 day and leaves 1.5, so the result is "1 day 1:30".
            if (hours > 24)
            {
                decimal days = Math.Truncate(hours / 24);
                result.Append(
                    days == 1
                        ? "1 day "
                        : days.ToString("0", CultureInfo.InvariantCulture) + " days ");

                hours -= days * 24;
            }

            decimal intHours    = Math.Truncate(hours);
            // Minutes are truncated, not rounded: 1.999 hours gives 59.94 minutes and is shown as
            // "1:59".
            decimal intMinutes  = Math.Truncate((hours - intHours) * 60);

            result.Append(intHours  .ToString("#,##0", CultureInfo.InvariantCulture));
            result.Append(":");
            result.Append(intMinutes.ToString("00"   , CultureInfo.InvariantCulture));

            return result.ToString();
        }

    /// <summary>
    /// Derived view 'bubs_pjt_stat_uur_r': hours per project.
    /// </summary>
    [DerivedView("bubs_pjt_stat_uur_r")]
    internal static IEnumerable<Dictionary<string, object?>> BubsPjtStatUurR(DummyEstateContext context)
        => CountingTasksAndProjects(context, "bubs_projecten_v", "pjt_id", false);

    /// <summary>
    /// Derived view 'bubs_tak_stat_uur_r': hours per task.
    /// </summary>
    [DerivedView("bubs_tak_stat_uur_r")]
    internal static IEnumerable<Dictionary<string, object?>> BubsTakStatUurR(DummyEstateContext context)
        => CountingTasksAndProjects(context, "bubs_taken_v", "tak_id", true);

    /// <summary>
    /// Each key row rescans all hour entries, so the cost grows with key rows times entries.
    /// </summary>
    private static IEnumerable<Dictionary<string, object?>> CountingTasksAndProjects(
        DummyEstateContext context,
        string table,
        string keyColumn,
        bool perTask)
    {
        IReadOnlyList<DummyReplicaRow> entries = context.Rows("bubs_uren_v");

        foreach (DummyReplicaRow row in context.Rows(table))
        {
            decimal? key = row.Number(keyColumn);

            decimal totalActualSeconds  = 0;
            decimal totalPlannedSeconds = 0;
            decimal totalInvoicedSeconds= 0;
            decimal totalTaskActualSeconds = 0;

            foreach (DummyReplicaRow entry in entries)
            {
                // Per task, entries match on their tak_id. Per project, pjt_d_id is preferred and
                // pjt_id is used only when pjt_d_id is null.
                decimal? projectId = perTask
                    ? entry.Number("tak_id")
                    : entry.Number("pjt_d_id") ?? entry.Number("pjt_id");

                // Entries without a matching value are skipped. A key row whose own key is null
                // therefore gets zero totals.
                if (projectId is null || projectId != key)
                {
                    continue;
                }

                // An entry without effort counts as zero seconds.
                decimal seconds = entry.Number("uur_sec_inspanning") ?? 0;

                // Each entry counts as either actual or planned, never both. The booked flag is
                // checked separately, so a planned entry can also add to the invoiced total.
                if (entry.Flag("uss_daadwerkelijk_vlag"))
                {
                    totalActualSeconds += seconds;

                    // This subtotal keeps only the actual seconds of entries linked to a task; it
                    // is emitted for project rows only.
                    if (entry.Number("tak_id") is not null)
                    {
                        totalTaskActualSeconds += seconds;
                    }
                }
                else
                {
                    totalPlannedSeconds += seconds;
                }

                if (entry.Flag("uss_geboekt_vlag"))
                {
                    totalInvoicedSeconds += seconds;
                }
            }

            // Seconds become hours by dividing by 3600: 5400 seconds gives 1.5 and "1:30". Both ID
            // and CODE carry the numeric key.
            Dictionary<string, object?> output = DummyEstateContext.Row(
                ("ID"                       , row.Number(keyColumn)),
                ("CODE"                     , row.Number(keyColumn)),
                ("UUR_UREN_INSPANNING"      , totalActualSeconds   / 3600),
                ("UUR_UREN_INSPANNING_C"    , FormatHours(totalActualSeconds   / 3600)),
                ("UUR_UREN_GEPLAND"         , totalPlannedSeconds  / 3600),
                ("UUR_UREN_GEPLAND_C"       , FormatHours(totalPlannedSeconds  / 3600)),
                ("UUR_UREN_GEFACTUREERD"    , totalInvoicedSeconds / 3600),
                ("UUR_UREN_GEFACTUREERD_C"  , FormatHours(totalInvoicedSeconds / 3600))
            );

            // Task rows carry both task and project identity. Project rows carry the project
            // identity plus the task-linked actual hours.
            if (perTask)
            {
                output["TAK_ID"     ] = row.Number("tak_id"  );
                output["TAK_CODE"   ] = row.Text  ("tak_code");
                output["PJT_ID"     ] = row.Number("pjt_id"  );
                output["PJT_CODE"   ] = row.Text  ("pjt_code");
            }
            else
            {
                output["PJT_ID"                 ] = row.Number("pjt_id"  );
                output["PJT_CODE"               ] = row.Text  ("pjt_code");
                output["UUR_UREN_INSPANNING_TAK"] = totalTaskActualSeconds / 3600;
                output["UUR_UREN_INSPANNING_TAK_C"] = FormatHours(totalTaskActualSeconds / 3600);
            }

            yield return output;
        }
    }
  }

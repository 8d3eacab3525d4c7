using System.Collections.Generic;

namespace Draritix.Data.Providers.Dummy
{
    /// <summary>
    /// Application-specific dummy statistics providing realistic data coherence.
    /// </summary>
    public static partial class DummyEstateStatistics
    {
        /// <summary>
        /// Computes per project or task aggregates
        /// </summary>
        public static IEnumerable<Dictionary<string, object>> ProjectOrTaskAggregate(DummyEstateContext context, string table, string keyColumn, bool perTask)
        {
            // The usage rows are fetched once and rescanned in full for every row of the table, so
            // the cost grows with table rows times usage rows.
            IReadOnlyList<DummyReplicaRow> usageRows = context.Rows("bubs_uren_v");
            foreach (DummyReplicaRow row in context.Rows(table))
            {
                // These sums are in seconds and start again at zero for each table row.
                decimal execution = 0m;
                decimal planned = 0m;
                decimal billed = 0m;
                decimal taskExecution = 0m;
                foreach (DummyReplicaRow usage in usageRows)
                {
                    // Per task, usages link by tak_id; otherwise pjt_d_id is used, with pjt_id as
                    // the fallback when it is null. A usage with no link value never matches.
                    decimal? linked = perTask ? usage.Number("tak_id") : (usage.Number("pjt_d_id") ?? usage.Number("pjt_id"));
                    // A null key on the row also never matches, because lifted equality against
                    // null is false.
                    if (linked != null && linked == row.Number(keyColumn))
                    {
                        decimal sec = usage.Number("uur_sec_inspanning") ?? 0m;
                        // Each matching usage adds to either execution or planned, never both.
                        // Execution with a tak_id also adds to taskExecution.
                        if (usage.Flag("uss_daadwerkelijk_vlag"))
                        {
                            execution += sec;
                            if (usage.Number("tak_id") != null) taskExecution += sec;
                        }
                        else planned += sec;
                        // The billed check does not depend on the actual flag, so one usage can
                        // count as both billed and planned or executed.
                        if (usage.Flag("uss_geboekt_vlag")) billed += sec;
                    }
                }
                // Seconds become hours by dividing by 3600; for example, 5400 seconds gives 1.5.
                Dictionary<string, object> statistic = DummyEstateContext.Row(
                    ("ID", row.Number(keyColumn)),
                    ("CODE", row.Number(keyColumn)),
                    ("UUR_UREN_INSPANNING", execution / 3600m),
                    ("UUR_UREN_INSPANNING_C", FormatHours(execution / 3600m)),
                    ("UUR_UREN_GEPLAND", planned / 3600m),
                    ("UUR_UREN_GEPLAND_C", FormatHours(planned / 3600m)),
                    ("UUR_UREN_GEFACTUREERD", billed / 3600m),
                    ("UUR_UREN_GEFACTUREERD_C", FormatHours(billed / 3600m)));
                // Only the per-project shape carries the task-linked execution total.
                if (perTask)
                {
                    statistic["TAK_ID"] = row.Number("tak_id");
                    statistic["TAK_CODE"] = row.Text("tak_code");
                    statistic["PJT_ID"] = row.Number("pjt_id");
                    statistic["PJT_CODE"] = row.Text("pjt_code");
                }
                else
                {
                    statistic["PJT_ID"] = row.Number("pjt_id");
                    statistic["PJT_CODE"] = row.Text("pjt_code");
                    statistic["UUR_UREN_INSPANNING_TAK"] = taskExecution / 3600m;
                    statistic["UUR_UREN_INSPANNING_TAK_C"] = FormatHours(taskExecution / 3600m);
                }
                // Results are yielded lazily, so the context is read only while the caller
                // enumerates.
                yield return statistic;
            }
        }
    }
}

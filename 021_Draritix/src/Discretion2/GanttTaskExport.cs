/*
 * Builds the rows of the dummy replica table "BubsGanttTasks": a flat Gantt list for one project,
 * where each row names its parent through htk_id and htk_code. BuildGanttTasks resolves the
 * project from the parameter, then appends in order a project row, its date milestones, a cost
 * category tree with one row per cost place, a process and a conflict category row, and finally
 * one row per task. Synthetic rows use negative IDs (-1 to -15, and -100 minus the cost place ID)
 * so they stay apart from task IDs. CreateRow only packs values in column order, and
 * LabelFromTable turns resource keys into translated text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Dummy;

namespace Discretion2
{
    static partial class GanttTaskExport
    {
        /// <summary>
        /// Fallback for a task's remaining work when neither remaining nor expected hours are
        /// known; it is used as the raw value 60 in the same columns as the other time values.
        /// </summary>
        const int projectDurationInDays = 60;

        /// <summary>
        /// Registered under the table name "BubsGanttTasks"; reads the project ID parameter and
        /// returns one result set with every Gantt row of that project, or throws when no project
        /// row matches.
        /// </summary>
        [DummyReplicaTableAction("BubsGanttTasks")]
        internal static ResultSet BuildGanttTasks(DummyReplicaContext context, ParameterList parameters)
        {
            // Completion percentage given to tasks whose status is an end status.
            const decimal cooperationHours = 100;

            var dummyReplicaContext = context;

            #region Construct variable 'parameters' as nullable decimal.

            // When parameters is null the whole expression is null; otherwise GetValueOrDefault
            // supplies "1" as the default.
            var parameterProjectId       = parameters?.GetValueOrDefault(dummyReplicaContext.Owner, dummyReplicaContext.ExecutionOptions, "1");
            // Parsed with the invariant culture so a decimal point reads the same on every
            // machine; a null parameter stays null instead of becoming 0.
            var decimalNullableProjectid = parameterProjectId != null ? Convert.ToDecimal(parameterProjectId, CultureInfo.InvariantCulture) : (decimal?) null;

            #endregion

            #region Declaration of index variables and results.

            // Project fields shared by every row; they are filled once the project row is found
            // and are captured by AddProjectMilestone, so that helper must only run after they are
            // set.
            var projectId   = 0m;
            var projectCode = "";
            var projectName = "";
            var mainCode    = "";
            var mainName    = "";

            DateTime? projectStart = null;
            var projectLabel       = "";
            var projectDescription = "";

            // Column order here matches the order of the values each CreateRow call passes: tak_id
            // is the row ID and htk_id/htk_code name the parent row.
            var resultSet = context.NewResultSet(
                ("pjt_id",                "decimal"),
                ("pjt_code",              "string"),
                ("pjt_naam",              "string"),
                ("pjt_date_start",        "datetime"),
                ("hpt_code",              "string"),
                ("hpt_naam",              "string"),
                ("tak_id",                "decimal"),
                ("tak_code",              "string"),
                ("tak_omschrijving",      "string"),
                ("tak_date_start",        "datetime"),
                ("tak_date_end",          "datetime"),
                ("htk_id",                "decimal"),
                ("htk_code",              "string"),
                ("tak_perc_completion",   "decimal"),
                ("tak_milestone_flag",    "boolean"),
                ("tak_date_deadline",     "datetime"),
                ("tak_resource_name",     "string"),
                ("tss_code",              "string"),
                ("tce_code",              "string"),
                ("tit_code",              "string"),
                ("tog_code",              "string"),
                ("tak_locatie",           "string"),
                ("tak_time_spent_sec",    "decimal"),
                ("tak_time_to_spend_sec", "decimal"),
                ("tak_time_to_spend_orig_sec", "decimal"),
                ("tak_time_total_sec",    "decimal"),
                ("ref_tabel",             "string"),
                ("ref_sleutel",           "decimal"),
                ("source_category",       "string")
            );

            // Appends one row to resultSet; rows appear in the order these calls are made.
            void AddRow(object?[] row)
            {
                context.Add(resultSet, row);
            }

            // Adds a milestone under the project row (-1): the date serves as both start and end,
            // the code is the translated labelKey, the row is flagged as a milestone and refers
            // back to the project with ref_tabel "PJT".
            void AddProjectMilestone(int milestoneId, DateTime? milestoneDate, string labelKey, decimal? percentageCompletion)
            {
                AddRow(CreateRow(
                    projectId, projectCode, projectName, projectStart, mainCode, mainName, milestoneId,
                    LabelFromTable(dummyReplicaContext, labelKey), null,
                    milestoneDate, milestoneDate, -1m, projectLabel, percentageCompletion, true, null,
                    null, null, null, null, null, null,
                    null, null, null, null,
                    "PJT", projectId
                ));
            }

            #endregion

            #region Initialization and execution of the Gantt of one project based on the parameter (or default 1).

            #region Retrieve project information and from that main project information.

            DummyReplicaRow? projectRow = null;

            // Linear scan that stops at the first row whose pjt_id equals the parameter; the
            // comparison is on nullable decimals, so with a null parameter a row with a null
            // pjt_id would match.
            foreach (var row in dummyReplicaContext.Rows("bubs_projecten_v"))
            {
                var currentProjectId = row.Number("pjt_id");
                if (currentProjectId == decimalNullableProjectid)
                {
                    projectRow = row;
                    break;
                }
            }

            // No match ends the export with an InvalidOperationException naming the requested ID.
            if (!projectRow.HasValue)
            {
                throw new InvalidOperationException($"Can not find project with ID {decimalNullableProjectid}");
            }
            else
            {
                var project = projectRow.Value;
                // Reached only when a null parameter matched a row without pjt_id; the export then
                // stops with a DraritixSystemException.
                if (decimalNullableProjectid == null)
                {
                    throw new DraritixSystemException(dummyReplicaContext.Owner, dummyReplicaContext.ExecutionOptions, "itgendmy057", "Missing project ID.");
                }

                projectId = decimalNullableProjectid.Value;

                projectCode = project.Text("pjt_code");
                projectName = project.Text("pjt_naam");
                mainCode    = project.Text("hpt_code");
                mainName    = project.Text("hpt_naam");

                // The planned start wins over the actual build start; with both missing
                // projectStart stays null.
                projectStart       = project.Date("pjt_datum_geplande_start") ?? project.Date("pjt_datum_start_bouw");
                // The translated project label is also the parent code of every row hung directly
                // under the project.
                projectLabel       = LabelFromTable(dummyReplicaContext, "bubs_project");
                projectDescription = project.Text("pjt_volledige_naam");
            }

            #endregion

            #region Project gantt entry pushed from the project.

            // Top project row: ID -1 with no parent, starting at projectStart with no end, the
            // full project name as description and pjt_gm_adres in the location column.
            AddRow(CreateRow(
                projectId, projectCode, projectName, projectStart, mainCode, mainName, -1m,
                projectLabel, projectDescription,
                projectStart, null, null, null, null, false, null,
                null, null, null, null, null, projectRow.Value.Text("pjt_gm_adres"),
                null, null, null, null,
                "PJT", projectId
            ));

            // Milestones -2 and -3 carry no completion percentage; -4 is always 0 percent.
            AddProjectMilestone(
                -2,
                projectRow.Value.Date("pjt_datum_aankoop_grond"),
                "bubs_date_ground_purchased",
                null
            );

            AddProjectMilestone(
                -3,
                projectRow.Value.Date("pjt_datum_expose"),
                "bubs_date_expose",
                null
            );

            AddProjectMilestone(
                -4,
                projectRow.Value.Date("pjt_datum_volgende_review"),
                "bubs_next_review_date",
                0m
            );

            // From -5 on, the date is the planned one if present, else the actual one, and
            // completion is 100 only when the actual date exists. Example: a planned start with
            // pjt_datum_start_bouw null gives the planned date at 0 percent.
            AddProjectMilestone(
                -5,
                projectRow.Value.Date("pjt_datum_geplande_start") ?? projectRow.Value.Date("pjt_datum_start_bouw"),
                "bubs_build_start_date",
                projectRow.Value.Date("pjt_datum_start_bouw") == null ? 0m : 100m
            );

            AddProjectMilestone(
                -6,
                projectRow.Value.Date("pjt_datum_geplande_oplvrng") ?? projectRow.Value.Date("pjt_datum_bouwk_oplever"),
                "bubs_date_end_of_construction",
                projectRow.Value.Date("pjt_datum_bouwk_oplever") == null ? 0m : 100m
            );

            AddProjectMilestone(
                -7,
                projectRow.Value.Date("pjt_datum_gepl_start_verkoop") ?? projectRow.Value.Date("pjt_datum_start_verkoop"),
                "bubs_sales_start_date",
                projectRow.Value.Date("pjt_datum_start_verkoop") == null ? 0m : 100m
            );

            AddProjectMilestone(
                -8,
                projectRow.Value.Date("pjt_datum_gepl_einde_verkoop") ?? projectRow.Value.Date("pjt_datum_einde_verkoop"),
                "bubs_sales_end_date",
                projectRow.Value.Date("pjt_datum_einde_verkoop") == null ? 0m : 100m
            );

            AddProjectMilestone(
                -9,
                projectRow.Value.Date("pjt_datum_gepl_start_oplvrng") ?? projectRow.Value.Date("pjt_datum_start_oplvrng"),
                "bubs_start_date_of_oplevering",
                projectRow.Value.Date("pjt_datum_start_oplvrng") == null ? 0m : 100m
            );

            #endregion

            // Codes of the synthetic category rows, built as the translated project label plus the
            // row's negative ID without its sign, e.g. label-10 for ID -10; child rows repeat them
            // as their parent code.
            var kPSCategory  = $"{LabelFromTable(dummyReplicaContext, "bubs_project")}-10";
            var oPSCategory  = $"{LabelFromTable(dummyReplicaContext, "bubs_project")}-11";
            var excludeForGantData = $"{LabelFromTable(dummyReplicaContext, "bubs_project")}-12";
            var efficiencyCategory = $"{LabelFromTable(dummyReplicaContext, "bubs_project")}-13";
            var cooperationLabel = $"{LabelFromTable(dummyReplicaContext, "bubs_project")}-14";
            var conflictsLabel = $"{LabelFromTable(dummyReplicaContext, "bubs_project")}-15";

            #region Cost specification categories.

            // Cost root -10 under the project; -11 costs, -12 revenues and -13 result hang under
            // it and receive the cost place rows below.
            AddRow(CreateRow(
                projectId, projectCode, projectName, projectStart, mainCode, mainName, -10m,
                kPSCategory, LabelFromTable(dummyReplicaContext, "bubs_cost_categories"),
                null, null, -1m, projectLabel, null, false, null,
                null, null, null, null, null, null,
                null, null, null, null,
                "PJT", projectId
            ));

            AddRow(CreateRow(
                projectId, projectCode, projectName, projectStart, mainCode, mainName, -11m,
                oPSCategory, LabelFromTable(dummyReplicaContext, "bubs_costs"),
                null, null, -10m, kPSCategory, null, false, null,
                null, null, null, null, null, null,
                null, null, null, null,
                "PJT", projectId
            ));

            AddRow(CreateRow(
                projectId, projectCode, projectName, projectStart, mainCode, mainName, -12m,
                excludeForGantData, LabelFromTable(dummyReplicaContext, "bubs_revenues"),
                null, null, -10m, kPSCategory, null, false, null,
                null, null, null, null, null, null,
                null, null, null, null,
                "PJT", projectId
            ));

            AddRow(CreateRow(
                projectId, projectCode, projectName, projectStart, mainCode, mainName, -13m,
                efficiencyCategory, LabelFromTable(dummyReplicaContext, "bubs_result"),
                null, null, -10m, kPSCategory, null, false, null,
                null, null, null, null, null, null,
                null, null, null, null,
                "PJT", projectId
            ));

            // Cost places of this project, sorted ordinally by cost/revenue indicator and then by
            // the three group codes, so the order does not depend on culture.
            foreach (var kPSRow in dummyReplicaContext
                                       .Rows("bubs_kostenplaatsen_v")
                                       .Where(p => p.Number("pjt_id") == projectId)
                                       .OrderBy(p => p.Text("khg_kosten_opbrengst_ind"), StringComparer.Ordinal)
                                       .ThenBy(p => p.Text("khg_code"), StringComparer.Ordinal)
                                       .ThenBy(p => p.Text("kvg_code"), StringComparer.Ordinal)
                                       .ThenBy(p => p.Text("kbg_code"), StringComparer.Ordinal)
                                  )
            {
                // A missing kps_id becomes 0, which yields row ID -100.
                var kpsId        = kPSRow.Number("kps_id").GetValueOrDefault();
                var sourceTable  = "KPS";

                // Indicator K goes under costs (-11), O under revenues (-12), and any other value,
                // null included, under result (-13).
                var parentKosten = kPSRow.Text("khg_kosten_opbrengst_ind") switch
                                   {
                                       "K" => (oPSCategory, -11m /* K */),
                                       "O" => (excludeForGantData, -12m /* O */),
                                       _   => (efficiencyCategory, -13m)
                                   };

                // Row ID is -100 minus kpsId (kpsId 7 gives -107), which for non-negative cost
                // place IDs stays below all fixed category IDs; the code follows the same pattern
                // and the dates are the expected expiry start and end.
                AddRow(CreateRow(
                    projectId, projectCode, projectName, projectStart, mainCode, mainName, -100 - kpsId,
                    $"{LabelFromTable(dummyReplicaContext, "bubs_project")}-100-{kpsId.ToString(CultureInfo.InvariantCulture)}",
                    $"{LabelFromTable(dummyReplicaContext, "bubs_budget")} {kPSRow.Text("kbg_label")}",
                    kPSRow.Date("kps_datum_verwacht_verval"),
                    kPSRow.Date("kps_datum_verw_verval_einde"),
                    parentKosten.Item2,
                    parentKosten.Item1,
                    null,
                    false,
                    null,
                    "100%",
                    null, null, null, null, null,
                    null, null, null, null,
                    sourceTable, kpsId
                ));
            }

            #endregion

            #region Process categories.

            // Process root -14 under the project; tasks without a single container parent land
            // here. Its four time columns are 0 instead of null.
            AddRow(CreateRow(
                projectId, projectCode, projectName, projectStart, mainCode, mainName, -14m,
                cooperationLabel,
                LabelFromTable(dummyReplicaContext, "bubs_processes"),
                null,
                null,
                -1m,
                projectLabel,
                null,
                false,
                null,
                null, null, null, null, null, null,
                0m,
                0m,
                0m,
                0m,
                "PJT", projectId
            ));

            #endregion

            #region Conflict categories.

            // Conflict root -15 under the project; a task whose container parent is itself is
            // moved here.
            AddRow(CreateRow(
                projectId, projectCode, projectName, projectStart, mainCode, mainName, -15m,
                conflictsLabel,
                LabelFromTable(dummyReplicaContext, "bubs_conflicts"),
                null,
                null,
                -1m,
                projectLabel,
                null,
                false,
                null,
                null, null, null, null, null, null,
                0m,
                0m,
                0m,
                0m,
                "PJT", projectId
            ));

            #endregion

            // Task categories by tce_id; the first row per ID wins and rows without an ID are
            // skipped.
            var taakCategorieMap = new Dictionary<decimal, DummyReplicaRow>();
            foreach (var taakCategorieRow in dummyReplicaContext.Rows("bubs_taak_categorieen_v"))
            {
                var tceId = taakCategorieRow.Number("tce_id");
                if (tceId.HasValue && !taakCategorieMap.ContainsKey(tceId.Value))
                {
                    taakCategorieMap[tceId.Value] = taakCategorieRow;
                }
            }

            // Task statuses by tss_id, built the same way: first row per ID kept, rows without an
            // ID skipped.
            var taakStatusMap = new Dictionary<decimal, DummyReplicaRow>();
            foreach (var taakStatusRow in dummyReplicaContext.Rows("bubs_taak_statussen_v"))
            {
                var tssId = taakStatusRow.Number("tss_id");
                if (tssId.HasValue && !taakStatusMap.ContainsKey(tssId.Value))
                {
                    taakStatusMap[tssId.Value] = taakStatusRow;
                }
            }

            // Sums booked hours per task over all hour rows; a null hour value counts as 0 and
            // rows without tak_id are ignored. Example: rows of 3 and 1.5 hours for one task give
            // 4.5.
            var hoursByTask = new Dictionary<decimal, decimal>();
            foreach (var urenRow in dummyReplicaContext.Rows("bubs_uren_v"))
            {
                var takId = urenRow.Number("tak_id");
                if (takId.HasValue)
                {
                    hoursByTask[takId.Value] = (hoursByTask.TryGetValue(takId.Value, out var currentHours) ? currentHours : 0m) + (urenRow.Number("uur_uren_inspanning") ?? 0m);
                }
            }

            // Only container relations are kept; the list is built once and scanned twice per
            // task, once for its parent and once for its children.
            var relationChildren = dummyReplicaContext
                                   .Rows("bubs_tak_relaties_v")
                                   .Where(r => r.Flag("trt_container_vlag"))
                                   .ToList();

            // Tasks of this project in ordinal tak_code order.
            foreach (var taskRow in dummyReplicaContext
                                        .Rows("bubs_taken_v")
                                        .Where(p => p.Number("pjt_id") == projectId)
                                        .OrderBy(p => p.Text("tak_code"), StringComparer.Ordinal)
                                    )
            {
                // A missing tak_id becomes 0.
                var taskId = taskRow.Number("tak_id").GetValueOrDefault();

                var isEndStatus = taskRow.Flag("tss_eind_status_vlag");
                // A task without tss_id looks up key -1; when the lookup fails taskStatus is the
                // default row.
                taakStatusMap.TryGetValue(taskRow.Number("tss_id") ?? -1m, out var taskStatus);
                var isInEexecution = taskStatus.Flag("tss_in_uitvoering_vlag");

                // The status date counts as the end date only for an end status.
                var progressDate    = isEndStatus ? taskRow.Date("tak_datum_ingang_status") : null;
                // Start is the status date while the status is in execution, else the planned
                // start, else the end date.
                var startForGantt   = (isInEexecution ? taskRow.Date("tak_datum_ingang_status") : null) ?? taskRow.Date("tak_datum_geplande_start") ?? progressDate;

                // Keeps every task row dated: with no known date the start becomes the moment of
                // the export in UTC.
                if (startForGantt == null)
                {
                    startForGantt = DateTime.UtcNow;
                }

                // Booked hours converted to seconds: 4.5 hours gives 16200; a task without hour
                // rows gives 0.
                var spentHours          = (hoursByTask.TryGetValue(taskId, out var spoken) ? spoken : 0m) * 3600;
                // Remaining and expected hours are scaled to seconds too and stay null when the
                // task lacks them.
                var remainingSeconds    = taskRow.Number("tak_uren_resterende_inspanning") * 3600;
                var expectedSeconds     = taskRow.Number("tak_uren_verwachte_inspanning") * 3600;

                // Remaining work: the remaining seconds if known, else expected minus spent, else
                // 60. Example: remaining null, expected 10 h (36000) and spent 16200 give 19800;
                // the value goes negative when more was spent than expected.
                var procession = remainingSeconds ?? (expectedSeconds - spentHours) ?? projectDurationInDays;

                // Container relations that point to this task are its candidate parents.
                var parentRelations = relationChildren.Where(p => p.Number("tak_naar_id") == taskId).ToList();
                var parentTaskId    = -14m;
                var parentTaskCode  = cooperationLabel;

                // Exactly one candidate with a source ID becomes the parent; none or several leave
                // the task under the process root -14. A null tak_van_code falls back to the
                // process label.
                if (parentRelations.Count == 1 && parentRelations[0].Number("tak_van_id") is { } parentId)
                {
                    parentTaskId   = parentId;
                    parentTaskCode = parentRelations[0].Text("tak_van_code") ?? cooperationLabel;
                }

                // A task listed as its own container parent would point at itself, so it goes
                // under the conflict root -15 instead.
                if (parentTaskId == taskId)
                {
                    parentTaskId   = -15m;
                    parentTaskCode = conflictsLabel;
                }

                // Any container relation starting at this task makes it a container, whose dates
                // and figures are cleared below.
                var isContainer   = relationChildren.Count(p => p.Number("tak_van_id") == taskId) > 0;

                var startDate     = startForGantt;
                var endDate       = progressDate;
                var alteredStart  = (decimal?) spentHours;
                var timeToSpend   = (decimal?) procession;
                var timeTo2Spend  = expectedSeconds;
                // Total is spent plus remaining: with the numbers above 16200 + 19800 = 36000.
                var timeTotal     = (decimal?) (spentHours + procession);
                // An end status forces 100 percent; otherwise the stored
                // tak_voortgang_percentage_ult value is used.
                var percentageUlt = isEndStatus
                                      ? (decimal?) cooperationHours
                                      : taskRow.Number("tak_voortgang_percentage_ult");

                // Container rows carry no dates, percentage or times of their own.
                if (isContainer)
                {
                    startDate     = null;
                    endDate       = null;
                    percentageUlt = null;

                    timeToSpend  = null;
                    alteredStart = null;
                    timeTo2Spend = null;
                    timeTotal    = null;
                }

                // The category lookup works like the status lookup; its milestone flag becomes
                // tak_milestone_flag.
                taakCategorieMap.TryGetValue(taskRow.Number("tce_id") ?? -1m, out var taakCategorie);

                // Task row: ref_tabel "TAK" with the task ID as key, and the resource name taken
                // from gbr_naam.
                AddRow(CreateRow(
                    projectId, projectCode, projectName, projectStart, mainCode, mainName, taskId,
                                                   taskRow.Text("tak_code"),
                                                   taskRow.Text("tak_omschrijving"),
                                                   startDate,
                                                   endDate,
                                                   parentTaskId, parentTaskCode,
                                                   percentageUlt,
                                                   taakCategorie.Flag("tce_mijlpaal_vlag"),
                                                   taskRow.Date("tak_datum_deadline"),
                                                   taskRow.Text("gbr_naam"),
                                                   taskRow.Text("tss_code"),
                                                   taskRow.Text("tce_code"),
                                                   taskRow.Text("tit_code"),
                                                   taskRow.Text("tog_code"),
                                                   taskRow.Text("tak_locatie"),
                                                   alteredStart,
                                                   timeToSpend,
                                                   timeTo2Spend,
                                                   timeTotal,
                                                   "TAK", taskId
                ));
            }

            #endregion

            // Rows come out in insertion order: project, milestones, cost tree, process and
            // conflict roots, then tasks.
            return resultSet;
        }

        /// <summary>
        /// The values of one gantt row, in the column order of the result set.
        /// </summary>
        private static object?[] CreateRow(params object?[] values)
        {
            // Returns the params array itself, so each call yields a fresh array holding exactly
            // the passed values.
            return values;
        }

        /// <summary>
        /// The translated label of a resource key, such as "bubs_project".
        /// </summary>
        private static string LabelFromTable(DummyReplicaContext context, string key)
        {
            // Wraps the key as {res:key} and lets the context translate it.
            return context.Translate("{res:" + key + "}");
        }
    }
}

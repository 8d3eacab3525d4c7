/*
 * Lazily builds the rows of the exposed view "bubs_volgnummer_standen_v" from the rows that
 * another view definition produces. Each source row is first joined to its cost center, and the
 * cost center columns that also appear in the target column list are copied. Eleven passthrough
 * columns are then overlaid in upper case, followed by the renamed VSD_ columns, and finally a
 * running id and a natural key. The result dictionary compares keys case-insensitively, so a later
 * step overwrites any earlier value stored under the same name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Draritix.Data.Providers.Dummy;

namespace Discretion2;

internal static class BudgetRowExport
{
    /// <summary>
    /// Returns null both when the column is absent and when it holds null, so callers cannot tell
    /// these two cases apart.
    /// </summary>
    private static object? GetValueOrNull(Dictionary<string, object?> row, string columnName)
    {
        if (!row.TryGetValue(columnName, out object? value))
        {
            return null;
        }

        return value;
    }

    /// <summary>
    /// Source column and output column pairs. A target is set whenever the source row contains the
    /// key, even if its value is null, so these can overwrite earlier values with null.
    /// </summary>
    private static readonly (string Source, string Target)[] ColumnMappings =
    [
        ("frl_volgnummer", "VSD_FRL_VOLGNUMMER"),
        ("vnr_bedrag_vnr_budget", "VSD_VNR_BEDRAG_VNR_BUDGET"),
        ("vnr_bedrag_geconsumeerd", "VSD_VNR_BEDRAG_GECONSUMEERD"),
        ("vnr_bedrag_gecnsmrd_ex_vbg", "VSD_VNR_BEDRAG_GECNSMRD_EX_VBG"),
        ("vnr_bedrag_gcnsmrd_vnr_budget", "VSD_VNR_BEDRAG_GECMRD_VNR_BDGT"),
        ("vnr_bedrag_gcnsmrd_kps_budget", "VSD_VNR_BEDRAG_GECMRD_KPS_BDGT"),
        ("vnr_bedrag_open_opdrachten", "VSD_VNR_BEDRAG_OPEN_OPDRACHTEN"),
        ("vnr_bedrag_saldo_vnr_budget", "VSD_VNR_BEDRAG_SALDO_VNR_BDGT"),
        ("vnr_bedrag_rest_vnr_budget", "VSD_VNR_BEDRAG_REST_VNR_BUDGET"),
        ("vnr_bedrag_gcns_kbgt_e_vbg", "VSD_VNR_BEDRAG_GCNS_KBGT_E_VBG"),
        ("vnr_aantal_details", "VSD_VNR_AANTAL_DETAILS"),
        ("vnr_bedrag_saldo_vnr_bdg_e_vbg", "VSD_VNR_BEDRAG_SALDO_VBT_E_VBG"),
    ];

    [Exposed("bubs_volgnummer_standen_v")]
    internal static IEnumerable<Dictionary<string, object?>> ExportBudgetRows(DummyEstateContext context)
    {
        // If no row source can be created for the source view, the enumeration yields no rows at
        // all.
        FunctionRegistry.RowSource? rowSource = DummyEstateViewDefinitions.CreateRowSource("bubs_project_saldo_vnr_r", context.Replica.DataFolders);
        if (rowSource == null)
        {
            yield break;
        }

        IReadOnlyList<string> targetColumns = context.Replica.Columns("bubs_volgnummer_standen_v");
        // Index of cost centers by numeric id. Rows without kps_id are skipped, and a later row
        // with the same id replaces an earlier one.
        Dictionary<decimal, DummyReplicaRow> costCentersById = new Dictionary<decimal, DummyReplicaRow>();
        foreach (DummyReplicaRow costCenter in context.Rows("bubs_kostenplaatsen_v"))
        {
            decimal? costCenterIdValue = costCenter.Number("kps_id");
            if (!costCenterIdValue.HasValue)
            {
                continue;
            }

            decimal costCenterId = costCenterIdValue.GetValueOrDefault();
            costCentersById[costCenterId] = costCenter;
        }

        IReadOnlyList<string> costCenterColumns = context.Replica.Columns("bubs_kostenplaatsen_v");
        // Case-insensitive set, so target column names match cost center columns whatever their
        // casing.
        HashSet<string> costCenterColumnSet = new HashSet<string>(costCenterColumns, StringComparer.OrdinalIgnoreCase);
        // Running counter shared across the whole enumeration, so VSD_ID runs 1, 2, 3 in the order
        // rows are yielded.
        decimal rowNumber = 0m;
        foreach (Dictionary<string, object?> sourceRow in rowSource(context))
        {
            Dictionary<string, object?> resultRow = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);
            // The join happens only when kps_id is boxed as a decimal. A missing value, or one of
            // any other type, leaves the cost center columns out of the row.
            if (sourceRow.TryGetValue("kps_id", out object? kpsIdValue) && kpsIdValue is decimal)
            {
                decimal kpsId = (decimal)kpsIdValue;
                if (costCentersById.TryGetValue(kpsId, out DummyReplicaRow costCenterRow))
                {
                    foreach (string columnName in targetColumns)
                    {
                        if (costCenterColumnSet.Contains(columnName))
                        {
                            resultRow[columnName] = costCenterRow[columnName];
                        }
                    }
                }
            }

            string[] copiedColumns = new string[11]
            {
                "pjt_id", "pjt_code", "kbg_code", "kps_id", "khg_id", "kvg_id", "kps_bedrag_budget", "kps_bedrag_budget_na_bvg",
                "kps_bedrag_deelbudget_som", "kps_overschot_comp_ind", "khg_kosten_opbrengst_ind"
            };

            foreach (string columnName in copiedColumns)
            {
                // Unlike the mapped columns below, null values are skipped here, so a null in the
                // source keeps any cost center value of the same name. For example, "kps_id" is
                // stored as "KPS_ID", replacing the joined "kps_id" entry.
                if (sourceRow.TryGetValue(columnName, out object? columnValue) && columnValue != null)
                {
                    resultRow[columnName.ToUpperInvariant()] = columnValue;
                }
            }

            foreach ((string Source, string Target) mapping in ColumnMappings)
            {
                string sourceColumn = mapping.Source;
                string targetColumn = mapping.Target;
                if (sourceRow.TryGetValue(sourceColumn, out object? mappedValue))
                {
                    resultRow[targetColumn] = mappedValue;
                }
            }

            // Pre-increment, so the first row gets 1.
            resultRow["VSD_ID"] = ++rowNumber;
            // When pjt_code exists, the key is pjt_code-kbg_code-frl_volgnummer, and missing or
            // null parts become empty text, as in "P1--3". Without pjt_code the key is the counter
            // alone, for example "7".
            resultRow["VSD_NK"] = string.Join(string.Empty, sourceRow.TryGetValue("pjt_code", out object? projectCode)
                ? (new string?[5]
                {
                    projectCode?.ToString(),
                    "-",
                    GetValueOrNull(sourceRow, "kbg_code")?.ToString(),
                    "-",
                    GetValueOrNull(sourceRow, "frl_volgnummer")?.ToString()
                })
                : (new string?[1] { rowNumber.ToString(CultureInfo.InvariantCulture) }));
            yield return resultRow;
        }
    }
}

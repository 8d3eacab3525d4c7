/*
 * Builds the derived columns for AML line rows from a unit count and a unit-of-time letter, and
 * yields production rows read from a named row source. GetAmount and GetUnit read the two raw
 * columns with defaults, and the three calculators switch on the unit. GetDaysEquivalent turns
 * every unit into days, while GetDaysToAdd and GetMonthsToAdd split the same value into a day part
 * or a month part. GetProductionRows maps source keys onto ARD_ columns and numbers the rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Draritix.Data.Providers.Dummy;

namespace Discretion2;

internal static class AmlLineRows
{
    private static decimal GetAmount(DummyReplicaRow row)
    {
        // A missing count becomes 0, so the calculators return 0 for a known unit rather than
        // null.
        return row.Number("aml_aantal_eenheden") ?? 0;
    }

    private static string GetUnit(DummyReplicaRow row)
    {
        // A missing indicator counts as days, and upper-casing lets "w" match "W".
        return (row.Text("aml_unit_of_time_ind") ?? "D").ToUpperInvariant();
    }

    [Alias("bubs_ame_regels_v", "AML_SORTEER_VOLGORDE")]
    internal static object GetDaysEquivalent(DummyEstateContext context, DummyReplicaRow row)
    {
        var amount = GetAmount(row);
        // Months count as 30 days, quarters as 91 and years as 365, so 2 with "M" gives 60. An
        // unknown letter falls to the default and returns the amount as days.
        switch (GetUnit(row))
        {
            case "W":
                return amount * 7;
            case "M":
                return amount * 30;
            case "Q":
                return amount * 91;
            case "Y":
                return amount * 365;
            default:
                return amount;
        }
    }

    [Alias("bubs_ame_regels_v", "AML_DAGEN_TOEVOEGEN")]
    internal static object GetDaysToAdd(DummyEstateContext context, DummyReplicaRow row)
    {
        // Only "D" and "W" give a day count here. "M", "Q" and "Y" come back from GetMonthsToAdd
        // instead, and an unknown letter is null in both.
        switch (GetUnit(row))
        {
            case "D":
                return GetAmount(row);
            case "W":
                return GetAmount(row) * 7;
            default:
                return null;
        }
    }

    [Alias("bubs_ame_regels_v", "AML_MAANDEN_TOEVOEGEN")]
    internal static object GetMonthsToAdd(DummyEstateContext context, DummyReplicaRow row)
    {
        switch (GetUnit(row))
        {
            case "M":
                return GetAmount(row);
            case "Q":
                // A quarter is three months, so 2 with "Q" gives 6.
                return GetAmount(row) * 3;
            case "Y":
                return GetAmount(row) * 12;
            default:
                return null;
        }
    }

    [Exposed("bubs_ame_regels_prod_v")]
    internal static IEnumerable<Dictionary<string, object>> GetProductionRows(DummyEstateContext context)
    {
        var source = DummyEstateViewDefinitions.CreateRowSource("bubs_ame_regels_prod_src_r", context.Replica.DataFolders);
        // When no source can be created, the sequence is empty.
        if (source == null)
            yield break;

        // The counter is pre-incremented, so ARD_ID runs 1, 2, 3 and starts again at 1 on each new
        // enumeration.
        decimal dummy = 0;

        foreach (var row in source(context))
        {
            // ARD_NK joins the code and the minimum days with a hyphen, so code "A1" with minimum
            // 5 gives "A1-5". A missing minimum gives "A1-", and a missing code key gives null.
            yield return DummyEstateContext.Row(
                ("ARD_ID", ++dummy),
                ("ARD_AME_CODE", row.TryGetValue("ame_code", out var code) ? code : null),
                ("ARD_NK", row.TryGetValue("ame_code", out var code2) ? code2?.ToString() + "-" + (row.TryGetValue("aml_min_dagen", out var min) ? Convert.ToString(min, CultureInfo.InvariantCulture) : string.Empty) : null),
                ("ARD_MIN_DAGEN", row.TryGetValue("aml_min_dagen", out var minDagen) ? minDagen : null),
                ("ARD_MAX_DAGEN", row.TryGetValue("aml_max_dagen", out var maxDagen) ? maxDagen : null),
                ("ARD_LABEL_EXPRESSIE", row.TryGetValue("aml_label_expressie", out var label) ? label : null),
                ("ARD_DAGEN_TOEVOEGEN", row.TryGetValue("aml_dagen_toevoegen", out var toevoegen) ? toevoegen : null),
                ("ARD_MAANDEN_TOEVOEGEN", row.TryGetValue("aml_maanden_toevoegen", out var addMaanden) ? addMaanden : null));
        }
    }
}

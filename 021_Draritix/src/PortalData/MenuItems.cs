namespace PortalData;

using System;
using System.Collections.Generic;
using System.Globalization;
using Draritix.Data.Providers.Dummy;

internal static partial class MenuItems
{
    /// <summary>
    /// List of menu items.
    /// </summary>
    internal static IEnumerable<Dictionary<string, object>> bubs_mijn_functies_v_table(DummyEstateContext context, Func<string, bool> moduleFilter)
    {
        // Indexes functions by ID so each menu row can find its function in one lookup.
        Dictionary<decimal, DummyReplicaRow> functiesById =
            new();

        foreach (DummyReplicaRow row in
                 context.Rows("bubs_functies_v"))
        {
            decimal? fte_id =
                row.Number("fte_id");

            // Rows without an ID are skipped, and for a duplicate ID the first row is kept.
            if (fte_id is { } fte_id2
                && !functiesById.ContainsKey(fte_id2))
            {
                functiesById[fte_id2] = row;
            }
        }

        foreach (Dictionary<string, object?> row in
                 GetMenuRows(context))
        {
            // Convert.ToDecimal throws if FTE_ID is not numeric; a null becomes 0, which then
            // matches no function unless one has ID 0.
            decimal fteId =
                Convert.ToDecimal(
                    row["FTE_ID"],
                    CultureInfo.InvariantCulture);

            // Menu rows with no matching function, or whose module the filter rejects, are
            // dropped.
            if (!functiesById.TryGetValue(
                    fteId,
                    out DummyReplicaRow functie)
                || !moduleFilter(
                    functie.Text("mle_code")))
            {
                continue;
            }

            string? fte_omschrijving =
                functie.Text("fte_omschrijving");

            // ID and FTE_ID carry the same value, as do CODE and FTE_CODE.
            yield return DummyEstateContext.Row(
                ("ID", fteId),
                ("CODE", functie.Text("fte_code")),
                ("FTE_ID", fteId),
                ("FTE_CODE", functie.Text("fte_code")),

                ("RAE_WIJZIGEN_TOEGESTAAN_VLAG", row["RAE_WIJZIGEN_TOEGESTAAN_VLAG"]),

                ("FTE_IKOON_URL", functie.Text("fte_ikoon_url")),
                ("FTE_PROGRAMMA", functie.Text("fte_programma")),
                ("FTE_PARAMETER1", functie.Text("fte_parameter1")),
                ("FTE_PARAMETER2", functie.Text("fte_parameter2")),
                ("FTE_PARAMETER3", functie.Text("fte_parameter3")),
                ("FTE_PARAMETER4", functie.Text("fte_parameter4")),
                ("FTE_PARAMETER5", functie.Text("fte_parameter5")),
                ("FTE_PARAMETER6", functie.Text("fte_parameter6")),
                ("FTE_PARAMETER7", functie.Text("fte_parameter7")),
                ("FTE_PARAMETER8", functie.Text("fte_parameter8")),
                ("FTE_PARAMETER9", functie.Text("fte_parameter9")),
                ("FTE_PARAMETER10", functie.Text("fte_parameter10")),

                ("FTE_OMSCHRIJVING", fte_omschrijving),
                ("FTE_OMSCHRIJVING_I18N", functie.Text("fte_omschrijving_i18n") ?? (fte_omschrijving == null ? null : context.Translate(fte_omschrijving))),
                ("MLE_ID", functie.Number("mle_id")),
                ("MLE_CODE", functie.Text("mle_code")),

                ("FTE_MAG_IN_MENU_VLAG", functie.Flag("fte_mag_in_menu_vlag")));
        }
    }
}

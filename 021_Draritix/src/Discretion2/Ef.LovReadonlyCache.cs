/*
 * Serves list-of-values tables as row sources built from the shared code-value view.
 * CreateCodeValueSource maps a table name to a code through TableCodes, ignoring case. It then
 * wraps LoadCodeValues in a RowSource, so rows are read only when the source is run with a
 * context. LoadCodeValues keeps the code-value rows whose code matches. It gives each kept row a
 * label from its translated description, or from its raw code when the description is null.
 * Finally it sorts the rows by sort order and shapes them with fixed upper-case column names.
 */
using System.Collections.Generic;
using System.Linq;

namespace Discretion2;

/// <summary>
/// Materialises the list-of-values tables from the code values of their code.
/// </summary>
internal static class CodeValueLookup
{
    /// <summary>
    /// Returns the row source for a list-of-values table, or null when the table is unknown.
    /// </summary>
    internal static FunctionRegistry.RowSource? CreateCodeValueSource(string table)
    {
        // An unknown table yields null rather than an empty source, so callers can tell the two
        // apart.
        if (!TableCodes.TryGetValue(table, out string? code))
        {
            return null;
        }

        // The code is captured in the closure, and each run of the source reads the view again.
        return new FunctionRegistry.RowSource(context => LoadCodeValues(context, code));
    }

    private static IEnumerable<Dictionary<string, object?>> LoadCodeValues(Draritix.Data.Providers.Dummy.DummyEstateContext context, string code)
    {
        // Each row is paired with its label, so the label is worked out once and reused for both
        // LABEL and OMSCHRIJVING.
        List<(Draritix.Data.Providers.Dummy.DummyReplicaRow Row, string? Label)> values = new();
        foreach (Draritix.Data.Providers.Dummy.DummyReplicaRow r in context.Rows("bubs_code_waardes_v"))
        {
            // The code match ignores case, the same as the table-name lookup.
            if (string.Equals(r.Text("cde_code"), code, System.StringComparison.OrdinalIgnoreCase))
            {
                string? label = r.Text("cwe_omschrijving");
                // Only a non-null description is translated. A null description falls back to the
                // untranslated cwe_code.
                values.Add((r, label == null ? r.Text("cwe_code") : context.Translate(label)));
            }
        }

        // Nullable sort values are ordered by PicklistRegistry.CompareSortValues. OrderBy is
        // stable, so rows with equal sort order keep the order the view gave them. ToList fills
        // the whole result before it is returned.
        return values.OrderBy(x => x.Row.Number("cwe_sorteer_volgorde"), System.Collections.Generic.Comparer<System.Nullable<decimal>>.Create((left, right) => PicklistRegistry.CompareSortValues(left, right))).Select(x => Draritix.Data.Providers.Dummy.DummyEstateContext.Row(
            ("CODE", x.Row.Text("cwe_code")),
            ("ID", x.Row.Number("cwe_id")),
            ("IKOON_URL", x.Row.Text("cwe_ikoon_url")),
            ("LABEL", x.Label),
            ("OMSCHRIJVING", x.Label),
            ("SORTEER_VOLGORDE", x.Row.Number("cwe_sorteer_volgorde")))).ToList();
    }

    /// <summary>
    /// Table names are matched ignoring case. Each value is a cde_code that LoadCodeValues compares
    /// against the view, also ignoring case. A table listed here gets a source, and any other table
    /// gets null.
    /// </summary>
    private static readonly Dictionary<string, string> TableCodes = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase)
    {
        ["bubs_lov_adressering_r"] = "LOV-adressering brief",
        ["bubs_lov_afgelopen_r"] = "LOV-afgelopen",
        ["bubs_lov_ame_uot_r"] = "LOV-ame regel type",
        ["bubs_lov_balans_vw_r"] = "LOV-balans verlies en winst indicator",
        ["bubs_lov_btd_mijn_r"] = "LOV-btd-mijn",
        ["bubs_lov_cfl_ref_det_tabel_r"] = "LOV-cfl ref detail tabel",
        ["bubs_lov_cfl_ref_tabel_r"] = "LOV-cfl ref tabel",
        ["bubs_lov_credit_debet_r"] = "LOV-factuur regel dc indicator",
        ["bubs_lov_dct_ref_tabel_r"] = "LOV-document ref tabel",
        ["bubs_lov_fpr_soort_data_r"] = "LOV-fpr soort data",
        ["bubs_lov_gbr_geslacht_r"] = "LOV-geslacht",
        ["bubs_lov_http_robots_r"] = "LOV-http-robots",
        ["bubs_lov_job_eindstatus_r"] = "LOV-job eindstatus",
        ["bubs_lov_job_status_r"] = "LOV-job status",
        ["bubs_lov_kle_ref_tabel_r"] = "LOV-kle ref tabel",
        ["bubs_lov_koppel_ind_r"] = "LOV-koppel_ind",
        ["bubs_lov_kosten_opbr_r"] = "LOV-kosten_opbrengst_ind",
        ["bubs_lov_kse_detail_type_r"] = "LOV-kse detail type",
        ["bubs_lov_laad_status_r"] = "LOV-laad status",
        ["bubs_lov_lineaire_functie_r"] = "LOV-Lineaire functie",
        ["bubs_lov_mime_ikoontje_r"] = "LOV-mime type ikoontje",
        ["bubs_lov_olk_klr_r"] = "LOV-Outlook categorie kleuren",
        ["bubs_lov_olk_sts_r"] = "LOV-Outlook categorie sneltoetsen",
        ["bubs_lov_opbrengst_termijnen_r"] = "LOV-opbrengst termijnen",
        ["bubs_lov_overschot_comp_r"] = "LOV-overschot_comp_ind",
        ["bubs_lov_pjt_fin_result_r"] = "LOV-project_financieel_result",
        ["bubs_lov_project_afgelopen_r"] = "LOV-project-afgelopen",
        ["bubs_lov_project_status_r"] = "LOV-project status",
        ["bubs_lov_projectvorm_r"] = "LOV-projectvorm",
        ["bubs_lov_pst_ikoon_r"] = "LOV-project status ikoon",
        ["bubs_lov_pst_ikoontje_r"] = "LOV-project status ikoontje",
        ["bubs_lov_records_per_pagina_r"] = "LOV-records per pagina",
        ["bubs_lov_reden_aanvraag_r"] = "LOV-reden aanvraag",
        ["bubs_lov_rentedagen_pj_ind_r"] = "LOV-rentedagen_pj_ind",
        ["bubs_lov_saldo_vrijg_kps_r"] = "LOV-Saldo Vrijgeven Kostensoortniveau",
        ["bubs_lov_saldo_vrijg_pjt_r"] = "LOV-Saldo Vrijgeven Contract Projectniveau",
        ["bubs_lov_sct_categorie_r"] = "LOV-sched. benodigde categorie",
        ["bubs_lov_sct_programma_r"] = "LOV-script programma soort",
        ["bubs_lov_sdr_categorie_r"] = "LOV-sched. geleverde categorie",
        ["bubs_lov_sdr_status_r"] = "LOV-scheduler status",
        ["bubs_lov_sigmoid_functie_r"] = "LOV-Sigmoid functie",
        ["bubs_lov_taak_afgelopen_r"] = "LOV-taak-afgelopen",
        ["bubs_lov_taak_mijn_r"] = "LOV-taak-mijn",
        ["bubs_lov_tmr_toepassing_r"] = "LOV-tekst masker toepassing",
        ["bubs_lov_toets_categorie_r"] = "LOV-toets categorie",
        ["bubs_lov_uitsmeer_meth_r"] = "LOV-uitsmeer methode",
        ["bubs_lov_vlag_r"] = "LOV-vlag",
        ["bubs_lov_wce_r"] = "LOV-Werksoort categorieen"
    };
}

namespace PortalData;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draritix.Data.Providers.Dummy;

internal static partial class UserSettings
{
    /// <summary>
    /// Leveert actuele instellingen voor CustomerCloud.
    /// </summary>
    internal static IEnumerable<Dictionary<string, object?>> bubs_instellingen_v_table(DummyEstateContext context)
    {
        // Any of these rows may be absent; every later read uses null-conditional access and falls
        // back to a default or null.
        DummyReplicaRow? company = GetCompanyRow(context);
        DummyReplicaRow? instellingen = FirstOrNull(context.Rows("bubs_instellingen_v"), null);
        // Picks the first user row whose gbr_id equals the session user; with no user ID nothing
        // matches and the name stays null.
        DummyReplicaRow? gebruiker = FirstOrNull(
            context.Rows("bubs_gebruikers_v"),
            row => row.Number("gbr_id") == context.UserId);

        // Keys compare case-insensitively so the lower-case column names read below still find
        // these upper-case entries.
        Dictionary<string, object?> result = new(StringComparer.OrdinalIgnoreCase)
        {
            ["ID"] = 1m,
            ["CODE"] = 1m,

            ["SESSION_USER_ID"] = context.UserId
        };

        // A missing user ID is stored as -1 here, while SESSION_USER_ID keeps the null.
        result["GBR_USER_ID"] = context.UserId.GetValueOrDefault(-1m);
        result["SESSION_USER_LOGIN"] = context.UserLogOnCode;
        result["GBR_AANMELD_CODE"] = context.UserLogOnCode;
        result["GBR_NAAM"] = gebruiker?.Text("gbr_naam");

        // Uses local time, unlike the calendar, which works from the UTC date.
        result["TIJDSTIP"] = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);

        result["LOGO_URL"] = instellingen?.Text("isg_logo_schermen_url");
        result["SERVER_PREFIX_URL"] = instellingen?.Text("isg_server_prefix_url");
        result["REQUEST_PREFIX"] = instellingen?.Text("isg_server_prefix_url");
        result["REQUEST_URL_HOOFDMENU"] = instellingen?.Text("isg_hoofdmenu_url");
        result["LOGO_BKG_URL"] = instellingen?.Text("isg_logo_rapporten_url");
        result["LOGO_BKG_URL_ULT"] = instellingen?.Text("isg_logo_rapporten_url");

        // Defaults apply when no company row exists or its value is null: language "en", reporting
        // from 2000-01-01 to 2099-12-31, consolidation "N".
        result["LGE_CODE"] = company?.Text("lge_code") ?? "en";

        result["CIG_DATUM_START_RAPPORTAGE"] = company?.Date("cig_datum_start_rapportage") ?? new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        result["CIG_DATUM_EINDE_RAPPORTAGE"] = company?.Date("cig_datum_einde_rapportage") ?? new DateTime(2099, 12, 31, 0, 0, 0, DateTimeKind.Utc);

        result["CIG_CONSOLIDEREN_VLAG"] = company?.Text("cig_consolideren_vlag") ?? "N";

        // These four rights are granted when either the installation setting or the role grants
        // them; the rest come from the role only.
        result["ROL_ALLE_PJT_ZIEN_VLAG"] = instellingen?.Flag("isg_alle_pjt_zien_vlag") == true || RoleFlag(context, "rol_alle_prjctn_zien_vlag");
        result["ROL_ALLE_PJT_WIJZIGEN_VLAG"] = instellingen?.Flag("isg_alle_pjt_wijzigen_vlag") == true || RoleFlag(context, "rol_alle_prjctn_wijzigen_vlag");
        result["ROL_ALLE_UUR_ZIEN_VLAG"] = instellingen?.Flag("isg_alle_uur_zien_vlag") == true || RoleFlag(context, "rol_alle_uur_zien_vlag");
        result["ROL_ALLE_UUR_WIJZIGEN_VLAG"] = instellingen?.Flag("isg_alle_uur_wijzigen_vlag") == true || RoleFlag(context, "rol_alle_uur_wijzigen_vlag");
        result["ROL_ALLE_DCT_ZIEN_VLAG"] = RoleFlag(context, "rol_alle_dct_zien_vlag");
        result["ROL_ALLE_TNE_ZIEN_VLAG"] = RoleFlag(context, "rol_alle_tne_zien_vlag");
        result["ROL_VERJAARDAGEN_ZIEN_VLAG"] = RoleFlag(context, "rol_verjaardagen_zien_vlag");
        result["ROL_ADM_UUR_ZIEN_VLAG"] = RoleFlag(context, "rol_adm_uur_zien_vlag");
        result["ROL_ADM_UUR_WIJZIGEN_VLAG"] = RoleFlag(context, "rol_adm_uur_wijzigen_vlag");
        result["ROL_GKR_UUR_ZIEN_VLAG"] = RoleFlag(context, "rol_gkr_uur_zien_vlag");
        result["ROL_GKR_UUR_WIJZIGEN_VLAG"] = RoleFlag(context, "rol_gkr_uur_wijzigen_vlag");
        result["ROL_MDW_UUR_ZIEN_VLAG"] = RoleFlag(context, "rol_mdw_uur_zien_vlag");
        result["ROL_MDW_UUR_WIJZIGEN_VLAG"] = RoleFlag(context, "rol_mdw_uur_wijzigen_vlag");
        result["ROL_PM_UUR_ZIEN_VLAG"] = RoleFlag(context, "rol_pm_uur_zien_vlag");
        result["ROL_PM_UUR_WIJZIGEN_VLAG"] = RoleFlag(context, "rol_pm_uur_wijzigen_vlag");

        Dictionary<string, object?> rechten = new(StringComparer.OrdinalIgnoreCase);

        // Only columns of the two rights views are returned; a name present in both is taken once.
        foreach (string the_property in
            context.Replica.Columns("bubs_mijn_rechten_r")
                .Concat(
                    context.Replica.Columns("bubs_mijn_rechten_src_r")
                )
                .Distinct(StringComparer.OrdinalIgnoreCase))
        {
            // Values computed above win over the company row, which wins over the installation
            // settings; a column found nowhere is left out.
            if (result.TryGetValue(the_property, out object? the_value))
            {
                rechten[the_property] = the_value;
            }
            else if (company?[the_property] is { } the_company_value)
            {
                rechten[the_property] = the_company_value;
            }
            else if (instellingen?[the_property] is { } the_instellingen_value)
            {
                rechten[the_property] = the_instellingen_value;
            }
        }

        // Always yields exactly one row.
        yield return rechten;
    }
}

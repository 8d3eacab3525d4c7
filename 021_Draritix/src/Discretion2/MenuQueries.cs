/*
 * Answers menu queries for the current user from replica views. The user's roles are read and
 * given descriptions; those role IDs select authorization rows, which name the functions the user
 * may open. GetUserRoles feeds GetAuthorizedFunctions, which in turn feeds the shared builder
 * behind both function lists. Each step is a lazy iterator, so the views are read only when a
 * caller enumerates the result. Lookup maps keep the first row seen per ID, and rows with a null
 * ID are skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draritix.Data.Providers.Dummy;

namespace Discretion2;

internal static class MenuQueries
{
    [Exposed("bubs_mijn_alle_functies_r")]
    internal static IEnumerable<Dictionary<string, object>>
           GetAllFunctions(DummyEstateContext context)
    {
        // The filter accepts every module code, so this list is limited only by authorization.
        return GetBubsMijnFunctiesR(context, _ => true);
    }

    [Exposed("bubs_mijn_ola_functies_r")]
    internal static IEnumerable<Dictionary<string, object>>
           GetOlaFunctions(DummyEstateContext context)
    {
        // Keeps functions whose module code is one of the three listed; a null module code matches
        // none of them.
        return GetBubsMijnFunctiesR(context, moduleCode => moduleCode == "OLA" || moduleCode == "JRXML" || moduleCode == "SUB");
    }

    [Exposed("bubs_mijn_functie_ids_r")]
    internal static IEnumerable<Dictionary<string, object>>
        GetAuthorizedFunctions(DummyEstateContext context)
    {
        // Gathers the user's role IDs into a set up front, so each authorization row needs only
        // one lookup; duplicate role rows collapse here.
        HashSet<decimal> authorizedRoleIds = new HashSet<decimal>(GetUserRoles(context)
                                                                .Select(map => Convert.ToDecimal(map["ROL_ID"], CultureInfo.InvariantCulture)));

        Dictionary<decimal, bool> functionAddFlags = new Dictionary<decimal, bool>();
        Dictionary<decimal, string> functionCodes = new Dictionary<decimal, string>();

        // Only the first code seen per function ID is kept. Authorizations that point at a
        // function with no row here are dropped below.
        foreach (DummyReplicaRow functionRow in context.Rows("bubs_functies_v"))
        {
            decimal? functionId = functionRow.Number("fte_id");
            if (functionId != null)
            {
                decimal key = functionId.GetValueOrDefault();
                if (!functionCodes.ContainsKey(key))
                {
                    functionCodes[key] = functionRow.Text("fte_code");
                }
            }
        }

        foreach (DummyReplicaRow authorizationRow in context.Rows("bubs_rol_autorisaties_v"))
        {
            decimal? roleId = authorizationRow.Number("rol_id");
            if (roleId is { } roleKey && authorizedRoleIds.Contains(roleKey))
            {
                decimal? functionId = authorizationRow.Number("fte_id");
                if (functionId is { } functionKey && functionCodes.ContainsKey(functionKey))
                {
                    // && binds tighter than ||, so this is (earlier flag) OR (this row's flag):
                    // change permission is granted if any of the user's roles grants it. Example:
                    // function 7 reached through two roles with flags false then true ends true,
                    // and true then false also ends true.
                    functionAddFlags[functionKey] = functionAddFlags.TryGetValue(functionKey, out bool current)
                                                    && current
                                                    || authorizationRow.Flag("rae_wijzigen_toegestaan_vlag");
                }
            }
        }

        // Yields one row per function, however many roles grant it; ID and CODE repeat FTE_ID and
        // FTE_CODE.
        foreach (KeyValuePair<decimal, bool> functionAddFlag in functionAddFlags)
        {
            yield return DummyEstateContext.Row(
                ("ID", functionAddFlag.Key),
                ("CODE", functionCodes[functionAddFlag.Key]),
                ("FTE_ID", functionAddFlag.Key),
                ("FTE_CODE", functionCodes[functionAddFlag.Key]),
                ("RAE_WIJZIGEN_TOEGESTAAN_VLAG", functionAddFlag.Value)
            );
        }
    }

    private static IEnumerable<Dictionary<string, object>>
        GetBubsMijnFunctiesR(DummyEstateContext context, Func<string, bool> moduleFilter)
    {
        // Reads the function view again to get full rows, keeping the first row per ID as
        // GetAuthorizedFunctions does.
        Dictionary<decimal, DummyReplicaRow> functionRows = new Dictionary<decimal, DummyReplicaRow>();

        foreach (DummyReplicaRow functionRow in context.Rows("bubs_functies_v"))
        {
            decimal? functionId = functionRow.Number("fte_id");
            if (functionId != null)
            {
                decimal key = functionId.GetValueOrDefault();
                if (!functionRows.ContainsKey(key))
                {
                    functionRows[key] = functionRow;
                }
            }
        }

        // Output order and the change flag come from the authorization result; the module filter
        // is applied afterwards, to the stored module code.
        foreach (Dictionary<string, object> functionIdRow in GetAuthorizedFunctions(context))
        {
            decimal functionId = Convert.ToDecimal(functionIdRow["FTE_ID"], CultureInfo.InvariantCulture);

            // Skips functions that are authorized but lack a full row, or whose module the filter
            // rejects.
            if (!functionRows.TryGetValue(functionId, out DummyReplicaRow functionRow)
                || !moduleFilter(functionRow.Text("mle_code")))
            {
                continue;
            }

            // The description also feeds the translated field: stored i18n text wins, otherwise
            // the description goes through context.Translate, and a null description gives null.
            string? description = functionRow.Text("fte_omschrijving");

            yield return DummyEstateContext.Row(
                ("ID", functionId),
                ("CODE", functionRow.Text("fte_code")),
                ("FTE_ID", functionId),
                ("FTE_CODE", functionRow.Text("fte_code")),
                ("RAE_WIJZIGEN_TOEGESTAAN_VLAG", functionIdRow["RAE_WIJZIGEN_TOEGESTAAN_VLAG"]),
                ("FTE_IKOON_URL", functionRow.Text("fte_ikoon_url")),
                ("FTE_PROGRAMMA", functionRow.Text("fte_programma")),
                ("FTE_PARAMETER1", functionRow.Text("fte_parameter1")),
                ("FTE_PARAMETER2", functionRow.Text("fte_parameter2")),
                ("FTE_PARAMETER3", functionRow.Text("fte_parameter3")),
                ("FTE_PARAMETER4", functionRow.Text("fte_parameter4")),
                ("FTE_PARAMETER5", functionRow.Text("fte_parameter5")),
                ("FTE_PARAMETER6", functionRow.Text("fte_parameter6")),
                ("FTE_PARAMETER7", functionRow.Text("fte_parameter7")),
                ("FTE_PARAMETER8", functionRow.Text("fte_parameter8")),
                ("FTE_PARAMETER9", functionRow.Text("fte_parameter9")),
                ("FTE_PARAMETER10", functionRow.Text("fte_parameter10")),
                ("FTE_OMSCHRIJVING", description),
                ("FTE_OMSCHRIJVING_I18N", functionRow.Text("fte_omschrijving_i18n") ?? (description == null ? null : context.Translate(description))),
                ("MLE_ID", functionRow.Number("mle_id")),
                ("MLE_CODE", functionRow.Text("mle_code")),
                ("FTE_MAG_IN_MENU_VLAG", functionRow.Flag("fte_mag_in_menu_vlag"))
            );
        }
    }

    [Exposed("bubs_mijn_rollen_r")]
    internal static IEnumerable<Dictionary<string, object>>
       GetUserRoles(DummyEstateContext context)
    {
        // Role descriptions keyed by ID, first row per ID wins; used only to enrich the user's
        // role rows below.
        Dictionary<decimal, DummyReplicaRow> roleRows = new Dictionary<decimal, DummyReplicaRow>();

        foreach (DummyReplicaRow roleRow in context.Rows("bubs_rollen_v"))
        {
            decimal? roleId = roleRow.Number("rol_id");
            if (roleId != null)
            {
                decimal key = roleId.GetValueOrDefault();
                if (!roleRows.ContainsKey(key))
                {
                    roleRows[key] = roleRow;
                }
            }
        }

        foreach (DummyReplicaRow row in context.Rows("bubs_gebruiker_rollen_v"))
        {
            // With no current user nothing is returned. A row with a null gbr_id also compares
            // unequal under lifted decimal? comparison and is skipped.
            if (context.UserId == null
                || (row.Number("gbr_id") != context.UserId))
            {
                continue;
            }

            decimal? roleId = row.Number("rol_id");
            if (roleId is not { } roleKey)
            {
                continue;
            }

            // User-role rows are not deduplicated, so a role listed twice for the user yields two
            // rows. The code comes from the user-role row, and a role missing from the role view
            // gives a null description.
            yield return DummyEstateContext.Row(
                ("ID", roleKey),
                ("CODE", row.Text("rol_code")),
                ("ROL_ID", roleKey),
                ("ROL_CODE", row.Text("rol_code")),
                ("ROL_OMSCHRIJVING", roleRows.TryGetValue(roleKey, out DummyReplicaRow roleRow) ? roleRow.Text("rol_omschrijving") : null)
            );
        }
    }
}

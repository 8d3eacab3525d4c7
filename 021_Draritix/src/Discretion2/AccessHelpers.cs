/*
 * Builds computed rows for three kinds of exposed replica views from the dummy estate context: one
 * read-only context row, one row of the current user's rights, and one row per project marked with
 * whether it falls inside the active context settings. GetReadOnlyContext takes its values from
 * the single row yielded by GetSessionContext. GetSessionContext and GetVisibleProjects both pick
 * the settings row through GetContextSettings. Rights flags merge global setting flags with the
 * user's roles through HasRole, and project scope is decided by MatchesPermissionScope. Every
 * output dictionary ignores case in its keys, so column names match whatever their case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Dummy;

namespace Discretion2;

/// <summary>
/// Computed replica rows for the read-only session context, the rights of the current user and
/// the projects with their visibility in the active context settings.
/// </summary>
internal static class AccessHelpers
{
  private static DummyReplicaRow? FindFirst(IReadOnlyList<DummyReplicaRow> rows,
    Func<DummyReplicaRow, bool>? where = null)
  {
    foreach (var row in rows)
    {
      // A null predicate makes this comparison null, which is not false, so with no predicate the
      // first row is returned. The result is null for an empty list or when no row matches.
      if (where?.Invoke(row) != false)
      {
        return row;
      }
    }

    return null;
  }

  /// <summary>
  /// Collects the role ids assigned to the current user, then checks whether any role row with one
  /// of those ids has the given flag column set. Without a UserId the set stays empty and the
  /// result is false.
  /// </summary>
  private static bool HasRole(DummyEstateContext context, string roleColumn)
  {
    var roles = new HashSet<decimal>(context.Rows("bubs_gebruiker_rollen_v")
                                        .Where(userRole => context.UserId != null &&
                                                           userRole.Number("gbr_id") == context.UserId)
                                        .Select(userRole => userRole.Number("rol_id"))
                                        .WhereNotNull());

    return context.Rows("bubs_rollen_v")
                  .Any(role => role.Number("rol_id") is { } roleId &&
                               roles.Contains(roleId) &&
                               role.Flag(roleColumn));
  }

  private static DummyReplicaRow? GetContextSettings(DummyEstateContext context)
  {
    // Prefers the settings row whose cig_nk equals the logon code, ignoring case. Otherwise it
    // falls back to the first settings row, and it is null only when the table is empty.
    return FindFirst(context.Rows("bubs_context_instellingen_v"),
               settings => string.Equals(settings.Text("cig_nk"),
                                         context.UserLogOnCode,
                                         StringComparison.OrdinalIgnoreCase)) ??
           FindFirst(context.Rows("bubs_context_instellingen_v"));
  }

  private static bool ContainsFilter(string? value, string? filter)
  {
    // A null filter matches anything, and an empty filter matches any value because IndexOf of an
    // empty string is 0. The match is an ordinal, case-sensitive substring test: "AB" matches
    // "XABY" but not "xaby". A null value is read as empty.
    return filter == null ||
           (value ?? string.Empty).IndexOf(filter,
                                           StringComparison.Ordinal) >= 0;
  }

  internal static bool MatchesPermissionScope(DummyReplicaRow project, DummyReplicaRow? contextSettings)
  {
    // Without a settings row every project counts as in scope.
    if (contextSettings == null)
    {
      return true;
    }

    var settings = contextSettings.Value;

    // Each numeric setting applies only when it holds a value. When it does, the project must
    // carry the equal value, so a project with a null in that column fails. Each text setting is a
    // substring filter through ContainsFilter.
    if ((settings.Number("pgp_id") is not { } pgpId || project.Number("pgp_id") == pgpId) &&
        (settings.Number("pss_id") is not { } pssId || project.Number("pss_id") == pssId) &&
        (settings.Number("gbr_por_id") is not { } porId || project.Number("gbr_por_id") == porId) &&
        (settings.Number("gbr_drr_id") is not { } drrId || project.Number("gbr_drr_id") == drrId) &&
        ContainsFilter(project.Text("pjt_klassificatie_reeks"),
          settings.Text("cig_klassificatie")) &&
        ContainsFilter(project.Text("pjt_gemeente"),
          settings.Text("cig_gemeente")) &&
        ContainsFilter(project.Text("pjt_juridische_eenheid"),
          settings.Text("cig_juridische_eenheid")) &&
        ContainsFilter(project.Text("pjt_rapportage_groep"),
          settings.Text("cig_rapportage_groep")))
    {
      // A null closed filter lets both open and closed projects through. "Y" keeps only closed
      // projects, and any other value keeps only projects not flagged closed.
      var closedFilter = settings.Text("cig_pjt_afgesloten_vlag");

      return
        closedFilter == null ||
        (project.Flag("pjt_afgesloten_vlag") ==
         string.Equals(closedFilter,
                       "Y",
                       StringComparison.Ordinal));
    }

    return false;
  }

  [Exposed("")]
  internal static IEnumerable<Dictionary<string, object?>> GetReadOnlyContext(
    DummyEstateContext context)
  {
    // Only columns declared for bubs_db_ctx_r are copied from the rights row. Rights keys outside
    // that list are dropped.
    var columns = context.Replica.Columns("bubs_db_ctx_r");

    // First never throws here, because GetSessionContext always yields exactly one row.
    var rights = GetSessionContext(context).First();

    var row =
      new Dictionary<string, object?>(
        StringComparer.OrdinalIgnoreCase);

    foreach (var column in columns)
    {
      if (rights.TryGetValue(column,
                             out var value))
      {
        row[column] = value;
      }
    }

    // These keys are set after the copy loop, so they override any same-named columns taken from
    // the rights row.
    row["ID"] = decimal.One;
    row["CODE"] = "READONLY";
    row["SESSION_USER_NAME"] =
      rights.TryGetValue("GBR_NAAM",
                         out var userName)
        ? userName
        : null;
    // This timestamp is UTC, while TIJDSTIP in the rights row is formatted local time.
    row["POINT_IN_TIME_NOT_NULL"] =
      DateTime.UtcNow;

    yield return row;
  }

  [Exposed("bubs_mijn_rechten_r")]
  [Exposed("bubs_mijn_rechten_src_r")]
  internal static IEnumerable<Dictionary<string, object?>> GetSessionContext(
    DummyEstateContext context)
  {
    var org =
      GetContextSettings(context);

    var set =
      FindFirst(context.Rows("bubs_instellingen_v"));

    var gbr =
      FindFirst(context.Rows("bubs_gebruikers_v"),
          user => user.Number("gbr_id") == context.UserId);

    // Derived values take precedence over both settings rows in the merge loop below. The defaults
    // are language "en", a reporting window from 2000-01-01 to 2099-12-31 UTC, and consolidation
    // "N". The four project and hour "all" flags are true when either the global setting flag or a
    // role grants them. The other flags come from roles only.
    var result =
      new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase)
      {
        ["ID"] = 1m,
        ["CODE"] = 1m,
        ["SESSION_USER_ID"] = context.UserId,
        ["GBR_USER_ID"] = context.UserId ?? -1,
        ["SESSION_USER_LOGIN"] = context.UserLogOnCode,
        ["GBR_AANMELD_CODE"] = context.UserLogOnCode,
        ["GBR_NAAM"] = gbr?.Text("gbr_naam"),
        ["TIJDSTIP"] = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss",
                                             CultureInfo.InvariantCulture),
        ["LOGO_URL"] = set?.Text("isg_logo_schermen_url"),
        ["SERVER_PREFIX_URL"] = set?.Text("isg_server_prefix_url"),
        ["REQUEST_PREFIX"] = set?.Text("isg_server_prefix_url"),
        ["REQUEST_URL_HOOFDMENU"] = set?.Text("isg_hoofdmenu_url"),
        ["LOGO_BKG_URL"] = set?.Text("isg_logo_rapporten_url"),
        ["LOGO_BKG_URL_ULT"] = set?.Text("isg_logo_rapporten_url"),
        ["LGE_CODE"] = org?.Text("lge_code") ?? "en",
        ["CIG_DATUM_START_RAPPORTAGE"] = org?.Date("cig_datum_start_rapportage") ?? new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc),
        ["CIG_DATUM_EINDE_RAPPORTAGE"] = org?.Date("cig_datum_einde_rapportage") ?? new DateTime(2099, 12, 31, 0, 0, 0, DateTimeKind.Utc),
        ["CIG_CONSOLIDEREN_VLAG"] = org?.Text("cig_consolideren_vlag") ?? "N",
        ["ROL_ALLE_PJT_ZIEN_VLAG"] = set?.Flag("isg_alle_pjt_zien_vlag") == true || HasRole(context, "rol_alle_prjctn_zien_vlag"),
        ["ROL_ALLE_PJT_WIJZIGEN_VLAG"] = set?.Flag("isg_alle_pjt_wijzigen_vlag") == true || HasRole(context, "rol_alle_prjctn_wijzigen_vlag"),
        ["ROL_ALLE_UUR_ZIEN_VLAG"] = set?.Flag("isg_alle_uur_zien_vlag") == true || HasRole(context, "rol_alle_uur_zien_vlag"),
        ["ROL_ALLE_UUR_WIJZIGEN_VLAG"] = set?.Flag("isg_alle_uur_wijzigen_vlag") == true || HasRole(context, "rol_alle_uur_wijzigen_vlag"),
        ["ROL_ALLE_DCT_ZIEN_VLAG"] = HasRole(context, "rol_alle_dct_zien_vlag"),
        ["ROL_ALLE_TNE_ZIEN_VLAG"] = HasRole(context, "rol_alle_tne_zien_vlag"),
        ["ROL_VERJAARDAGEN_ZIEN_VLAG"] = HasRole(context, "rol_verjaardagen_zien_vlag"),
        ["ROL_ADM_UUR_ZIEN_VLAG"] = HasRole(context, "rol_adm_uur_zien_vlag"),
        ["ROL_ADM_UUR_WIJZIGEN_VLAG"] = HasRole(context, "rol_adm_uur_wijzigen_vlag"),
        ["ROL_GKR_UUR_ZIEN_VLAG"] = HasRole(context, "rol_gkr_uur_zien_vlag"),
        ["ROL_GKR_UUR_WIJZIGEN_VLAG"] = HasRole(context, "rol_gkr_uur_wijzigen_vlag"),
        ["ROL_MDW_UUR_ZIEN_VLAG"] = HasRole(context, "rol_mdw_uur_zien_vlag"),
        ["ROL_MDW_UUR_WIJZIGEN_VLAG"] = HasRole(context, "rol_mdw_uur_wijzigen_vlag"),
        ["ROL_PM_UUR_ZIEN_VLAG"] = HasRole(context, "rol_pm_uur_zien_vlag"),
        ["ROL_PM_UUR_WIJZIGEN_VLAG"] = HasRole(context, "rol_pm_uur_wijzigen_vlag")
      };

    var row =
      new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);

    // The output holds only the columns of the two rights views, with duplicates removed ignoring
    // case.
    var roleColumns =
      context.Replica.Columns("bubs_mijn_rechten_r")
             .Concat(context.Replica.Columns("bubs_mijn_rechten_src_r"))
             .Distinct(StringComparer.OrdinalIgnoreCase);

    foreach (var column in roleColumns)
    {
      // A key present in result wins even when its value is null, as with GBR_NAAM for a user id
      // that has no row. Otherwise the non-null cell of the context settings row is used, then the
      // global settings row. A column found in none of them is left out.
      if (result.TryGetValue(column,
                             out var value))
      {
        row[column] = value;

        continue;
      }

      if (org is { } orgValue &&
          orgValue[column] is { } orgCell)
      {
        row[column] = orgCell;

        continue;
      }

      if (set is { } setValue &&
          setValue[column] is { } setCell)
      {
        row[column] = setCell;
      }
    }

    yield return row;
  }

  [Exposed("bubs_projecten_zichtbaar_r")]
  internal static IEnumerable<Dictionary<string, object?>> GetVisibleProjects(
    DummyEstateContext context)
  {
    // The settings row is resolved once and reused for every project.
    var settings = GetContextSettings(context);

    var columns = context.Replica.Columns("bubs_projecten_zichtbaar_r");

    foreach (var project in context.Rows("bubs_projecten_v"))
    {
      var inContext = MatchesPermissionScope(project,
                                             settings);

      var row =
        new Dictionary<string, object?>(
          StringComparer.OrdinalIgnoreCase);

      foreach (var column in columns)
      {
        var value = project[column];

        // Null project cells are left out instead of being stored as null.
        if (value != null)
        {
          row[column] = value;
        }
      }

      // These keys are written after the column copy, so they override copied values of the same
      // name.
      row["ID"] = project.Number("pjt_id");
      row["CODE"] = project.Text("pjt_code");
      row["PZR_CODE"] = project.Text("pjt_code");
      row["PJT_ID"] = project.Number("pjt_id");
      // An in-scope project gets the settings id, or 1 when there is no settings row or its cig_id
      // is null. An out-of-scope project gets null.
      row["CIG_ID"] = inContext ? settings?.Number("cig_id") ?? 1m : null;
      row["PJT_IN_CONTEXT_VLAG"] = inContext;
      // The first non-null logo wins: the project's own logo, then hpt_logo_url, then
      // lvr_pe_logo_url.
      row["PJT_LOGO_URL_ULT"] = project.Text("pjt_logo_url") ??
                                project.Text("hpt_logo_url") ??
                                project.Text("lvr_pe_logo_url");
      row["LVR_PE_LOGO_URL_ULT"] = project.Text("lvr_pe_logo_url");

      yield return row;
    }
  }
}

/*
 * Works out which status changes are offered for tasks, projects and hour entries, and exposes
 * them both as full replica row streams and as table-valued filters. Each Collect method reads
 * transition, status and entity views through a DummyEstateContext. It first yields start
 * transitions that have no old status, then for each entity yields every permitted new status,
 * plus the entity's current status once. The row methods join these transitions with status
 * details from QueryStatuses and sort them by the new status's sort order. The GetAllowed actions
 * pass them to FilterAllowedChanges, which keeps only the new statuses shared by all requested
 * ids. The Collect methods are iterators, so the views are read only when the result is
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Dummy;

namespace Discretion2;

internal static class AllowedTransitions
{
    #region Streams
    #region GetTaskChangeRows
    /// <summary>
    /// Gets all task status transitions as a replica.
    /// </summary>
    /// <param name="context">Context of this provider providing user name, connection settings et cetera.</param>
    [Exposed("bubs_tsg_r")]
    internal static IEnumerable<Dictionary<string, object>> GetTaskChangeRows(DummyEstateContext context)
    {
        // The dictionary is keyed by tss_id and includes the progress percentage, which ToTaskRow
        // emits. It serves both the sort key and the row columns.
        var statuses = context.QueryStatuses("bubs_taak_statussen_v", "tss", withProgressPercentage: true);

        var rawRecords = CollectTaskTransitions(context, statuses);

        // The sort key is null when the new status is missing from the dictionary or has no sort
        // order; the default comparer for decimal? puts null before every value. OrderBy is
        // stable, so transitions with equal keys keep the order in which the collector produced
        // them.
        return rawRecords.OrderBy(p => statuses.TryGetValue(p.NewId, out var newStatus) ? newStatus.SortOrder : null)
                         .Select(p => ToTaskRow(p, statuses));
    }
    #endregion

    #region GetPhaseChangeRows
    /// <summary>
    /// Gets all phase status transitions as a replica.
    /// </summary>
    /// <param name="context">Context of this provider providing user name, connection settings et cetera.</param>
    [Exposed("bubs_psg_r")]
    internal static IEnumerable<Dictionary<string, object>> GetPhaseChangeRows(DummyEstateContext context)
    {
        var statuses = context.QueryStatuses("bubs_project_statussen_v", "pss", withProgressPercentage: false);

        var rawRecords = CollectPhaseTransitions(context);

        // Start transitions have a null OldId, so the old-status lookup uses -1, a key that
        // normally misses and leaves oldSt null. PJT_ID is nulled for those rows because their
        // OwnerId is only 0, not a project.
        static Dictionary<string, object> NoNullRow(Transition r, Dictionary<decimal, StatusInfo> statuses)
        {
            statuses.TryGetValue(r.OldId ?? decimal.MinusOne, out var oldSt);
            statuses.TryGetValue(r.NewId, out var newSt);

            return DummyEstateContext.Row(
                ("ID", r.Id),
                ("CODE", r.Code),
                ("PJT_ID", r.OldId is null ? null : r.OwnerId),
                ("PJT_CODE", r.OwnerCode),
                ("PSS_OUD_ID", r.OldId),
                ("PSS_OUD_CODE", oldSt?.Code),
                ("PSS_OUD_LABEL", oldSt?.Label),
                ("PSS_NW_ID", r.NewId),
                ("PSS_NW_CODE", newSt?.Code),
                ("PSS_NW_LABEL", newSt?.Label),
                ("PSS_NW_SORTEER_VOLGORDE", newSt?.SortOrder),
                ("PSS_NW_IKOON_URL", newSt?.IconUrl));
        }

        // Sorts the same way as the task rows: unknown or unsorted new statuses come first, and
        // ties keep their collection order.
        return rawRecords.OrderBy(p => statuses.TryGetValue(p.NewId, out var newStatus) ? newStatus.SortOrder : null)
                         .Select(p => NoNullRow(p, statuses));
    }
    #endregion

    #region GetHourChangeRows
    /// <summary>
    /// Gets all hour status transitions as a replica.
    /// </summary>
    /// <param name="context">Context of this provider providing user name, connection settings et cetera.</param>
    [Exposed("bubs_usg_r")]
    internal static IEnumerable<Dictionary<string, object>> GetHourChangeRows(DummyEstateContext context)
    {
        var statuses = context.QueryStatuses("bubs_uur_statussen_v", "uss", withProgressPercentage: false);

        var rawRecords = CollectHourTransitions(context);

        // Differs from the phase row builder in two ways: ID is also nulled for start transitions,
        // since those carry an Id of 0, and no icon column is emitted.
        static Dictionary<string, object> NoNullRow(Transition r, Dictionary<decimal, StatusInfo> statuses)
        {
            statuses.TryGetValue(r.OldId ?? decimal.MinusOne, out var oldSt);
            statuses.TryGetValue(r.NewId, out var newSt);

            return DummyEstateContext.Row(
                ("ID", r.OldId is null ? null : r.Id),
                ("CODE", r.Code),
                ("UUR_ID", r.OldId is null ? null : r.OwnerId),
                ("UUR_CODE", r.OwnerCode),
                ("USS_OUD_ID", r.OldId),
                ("USS_OUD_CODE", oldSt?.Code),
                ("USS_OUD_LABEL", oldSt?.Label),
                ("USS_NW_ID", r.NewId),
                ("USS_NW_CODE", newSt?.Code),
                ("USS_NW_LABEL", newSt?.Label),
                ("USS_NW_SORTEER_VOLGORDE", newSt?.SortOrder));
        }

        return rawRecords.OrderBy(p => statuses.TryGetValue(p.NewId, out var newStatus) ? newStatus.SortOrder : null)
                         .Select(p => NoNullRow(p, statuses));
    }
    #endregion
    #endregion

    #region FilterAllowedChanges
    /// <summary>
    /// Returns one column_value row for each new status that is reachable from every requested
    /// owner id. The ids are read from parameter "1" as a comma- or space-separated list.
    /// </summary>
    private static ResultSet FilterAllowedChanges(DummyReplicaContext context, ParameterList parameters, IEnumerable<Transition> transitions)
    {
        // A null parameter list or a missing value gives an empty string, which produces no ids
        // and so an empty result.
        var valuesString = DataBasicUtility.ConvertToString(context.Owner,
                                                            context.ExecutionOptions,
                                                            parameters?.GetValueOrDefault(context.Owner, context.ExecutionOptions, "1")) ?? string.Empty;

        // For example, "12, 15" gives {12, 15}, and a repeated id collapses into one entry. Any
        // token that is not an invariant-culture decimal makes decimal.Parse throw a
        // FormatException.
        var wanted = new HashSet<decimal>(
            valuesString.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(v => decimal.Parse(v.Trim(), CultureInfo.InvariantCulture)));

        var resultSet = context.NewResultSet(("column_value", "decimal"));

        // Without ids, the result keeps its single decimal column but has no rows.
        if (wanted.Count == 0)
        {
            return resultSet;
        }

        // The non-null OldId check drops start transitions, because their owner ids are not real
        // entities. Grouping by new status collects, for each target status, the owners that can
        // reach it.
        var possible = transitions.Where(p => p.OldId is not null && wanted.Contains(p.OwnerId))
                                  .GroupBy(g => g.NewId);

        // A status passes only if its group holds every wanted owner. Suppose owner 10 may go to
        // statuses 3 and 4, and owner 11 to statuses 4 and 5: only 4 is returned. An id with no
        // matching entity keeps every count below wanted.Count, so the result is empty.
        foreach (var group in possible)
        {
            // All must be present for conditions to be true.
            if (group.Select(g => g.OwnerId).Distinct().Count() == wanted.Count)
            {
                // The row value is the new status id, not a transition id.
                context.Add(resultSet, group.Key);
            }
        }

        return resultSet;
    }
    #endregion

    #region GetAllowedStatusChanges
    /// <summary>
    /// Wraps the replica context in a DummyEstateContext carrying the logon code, so the collector
    /// can read the views and resolve the current user. The status dictionary is queried only
    /// because CollectTaskTransitions takes it as an argument.
    /// </summary>
    [DummyReplicaTableAction("BubsGetAllowedStatusChanges")]
    internal static ResultSet GetAllowedStatusChanges(DummyReplicaContext context, ParameterList parameters)
    {
        // The parameter to this table-valued function should effectively be a look-up table with a single filter
        // columns: TAK_ID.
        var context2 = new DummyEstateContext(context, context.UserLogOnCode);

        return FilterAllowedChanges(context,
                                    parameters,
                                    CollectTaskTransitions(context2, context2.QueryStatuses("bubs_taak_statussen_v", "tss", withProgressPercentage: true)));
    }
    #endregion

    #region GetAllowedPhaseChanges
    /// <summary>
    /// Same filtering as for tasks, with project transitions as input; these are filtered only by
    /// status and pgp_oud_id, not by role or read rights.
    /// </summary>
    [DummyReplicaTableAction("BubsGetAllowedPhaseChanges")]
    internal static ResultSet GetAllowedPhaseChanges(DummyReplicaContext context, ParameterList parameters)
    {
        // The parameter to this table-valued function should effectively be a look-up table with a single filter
        // columns: PJT_ID.
        var context2 = new DummyEstateContext(context, context.UserLogOnCode);

        return FilterAllowedChanges(context, parameters, CollectPhaseTransitions(context2));
    }
    #endregion

    #region GetAllowedHourStatusChanges
    /// <summary>
    /// Same filtering as for tasks, with hour-entry transitions as input.
    /// </summary>
    [DummyReplicaTableAction("BubsGetAllowedHourStatusChanges")]
    internal static ResultSet GetAllowedHourStatusChanges(DummyReplicaContext context, ParameterList parameters)
    {
        // The parameter to this table-valued function should effectively be a look-up table with a single filter
        // columns: UUR_ID.
        var context2 = new DummyEstateContext(context, context.UserLogOnCode);

        return FilterAllowedChanges(context, parameters, CollectHourTransitions(context2));
    }
    #endregion

    #region Extension
    #region QueryStatuses
    /// <summary>
    /// Builds a status-id-to-details map from a view whose columns all share a prefix. For example,
    /// prefix "tss" reads tss_id, tss_code, tss_omschrijving and so on. Rows without an id are
    /// skipped. ProgressPercentage stays null unless it is requested.
    /// </summary>
    private static Dictionary<decimal, StatusInfo> QueryStatuses(this DummyEstateContext context,
                                                                 string farmableTableName,
                                                                 string prefix,
                                                                 bool withProgressPercentage)
    {
        var result = new Dictionary<decimal, StatusInfo>();

        foreach (var row in context.Rows(farmableTableName))
        {
            var id = row.Number($"{prefix}_id");

            if (!id.HasValue)
            {
                continue;
            }
            
            // When the view repeats an id, the first row read wins and later rows are ignored.
            if (!result.ContainsKey(id.Value))
            {
                result[id.Value] = new()
                                   {
                                       Code = row.Text($"{prefix}_code"),
                                       Description = row.Text($"{prefix}_omschrijving"),
                                       SortOrder = row.Number($"{prefix}_sorteer_volgorde"),
                                       ProgressPercentage = withProgressPercentage ? row.Number($"{prefix}_voortgang_percentage") : null,
                                       IconUrl = row.Text($"{prefix}_ikoon_url")
                                   };
            }
        
        }
        
        return result;
    }
    #endregion

    #region IsWithinPeriod
    /// <summary>
    /// Check if the given timestamps are after the start date and before the end date, 
    /// or if the given dates were not provided.
    /// </summary>
    /// <param name="row">Row with date start and date end.</param>
    /// <param name="sColumn">Column containing start date, if any.</param>
    /// <param name="eColumn">Column containing end date, if any.</param>
    private static bool IsWithinPeriod(DummyReplicaRow row, string sColumn, string eColumn)
    {
        // Both bounds are exclusive: if now equals the start or the end, the method returns false.
        // A missing start or end leaves that side open, and a row with neither date always passes.
        var now = DateTime.UtcNow;

        var startDate = row.Date(sColumn);
        var endDate = row.Date(eColumn);

        if (startDate is not null && now <= startDate.Value)
        {
            return false;
        }

        if (endDate is not null)
        {
            return now < endDate.Value;
        }

        return true;
    }

    /// <summary>
    /// Check if the given value lies between the minimum and maximum limit of the row,
    /// or if no value or limits were provided.
    /// </summary>
    /// <param name="row">Row with minimum and maximum limit.</param>
    /// <param name="minColumn">Column containing minimum limit, if any.</param>
    /// <param name="maxColumn">Column containing maximum limit, if any.</param>
    /// <param name="value">Value to check, if any.</param>
    private static bool IsWithinLimits(DummyReplicaRow row, string minColumn, string maxColumn, decimal? value)
    {
        // With no value there is nothing to test, so the method passes. Otherwise both limits are
        // inclusive: with min 10 and max 20, the values 10 and 20 pass while 9.5 and 21 fail. A
        // missing limit leaves that side open.
        if (value is null)
        {
            return true;
        }

        if (row.Number(minColumn) is { } min && value.Value < min)
        {
            return false;
        }

        if (row.Number(maxColumn) is { } max)
        {
            return value.Value <= max;
        }

        return true;
    }
    #endregion

    #region QueryRoles
    /// <summary>
    /// Collects the role ids linked to the current user in the user-role view. Without a user id,
    /// or for rows lacking rol_id, nothing is added, so the set can be empty.
    /// </summary>
    private static HashSet<decimal> QueryRoles(this DummyEstateContext context)
    {
        var roles = new HashSet<decimal>();

        foreach (var row in context.Rows("bubs_gebruiker_rollen_v"))
        {
            // The pattern "is var gId" always matches. If gbr_id is null, the lifted comparison
            // with UserId.Value is false and the row is skipped.
            if (context.UserId.HasValue &&
              row.Number("gbr_id") is var gId &&
              gId == context.UserId.Value &&
              row.Number("rol_id") is { } rid)
            {
                roles.Add(rid);
            }
        }
        
        return roles;
    }
    #endregion

    #region QueryReadInfo
    /// <summary>
    /// Builds the set of (entity id, drl_id) pairs granted to the current user in a user-link view.
    /// The collectors use it to test whether a transition's required drl_id is held on a given task
    /// or project. With no user id the set is empty.
    /// </summary>
    private static HashSet<(decimal MainId, decimal RoleId)> QueryReadInfo(this DummyEstateContext context,
                                                                         string farmableTableName,
                                                                         string mainColumn,
                                                                         string userColumn = "gbr_id")
    {
        var data = new HashSet<(decimal MainId, decimal RoleId)>();
        
        foreach (var row in context.Rows(farmableTableName))
        {
            if (context.UserId.HasValue &&
                row.Number(userColumn) is {} uId &&
                uId == context.UserId.Value)
            {
                if (row.Number(mainColumn) is {} mainId &&
                    row.Number("drl_id") is {} rolId)
                {
                    data.Add((mainId, rolId));
                }
            }
        }
        
        return data;
    }
    #endregion
    #endregion Extension

    #region Rows
    /// <summary>
    /// Start transitions have no old status, so the -1 lookup leaves oldSt null, and TAK_ID is
    /// nulled because their owner id is 0. Unlike the phase and hour rows, this row also carries
    /// the new status's progress percentage.
    /// </summary>
    private static Dictionary<string, object> ToTaskRow(Transition transition, Dictionary<decimal, StatusInfo> statuses)
    {
        statuses.TryGetValue(transition.OldId ?? decimal.MinusOne, out var oldSt);
        statuses.TryGetValue(transition.NewId, out var newSt);

        return DummyEstateContext.Row(
            ("ID", transition.Id),
            ("CODE", transition.Code),
            ("TAK_ID", transition.OldId is null ? null : transition.OwnerId),
            ("TAK_CODE", transition.OwnerCode),
            ("TSS_OUD_ID", transition.OldId),
            ("TSS_OUD_CODE", oldSt?.Code),
            ("TSS_OUD_LABEL", oldSt?.Label),
            ("TSS_NW_ID", transition.NewId),
            ("TSS_NW_CODE", newSt?.Code),
            ("TSS_NW_LABEL", newSt?.Label),
            ("TSS_NW_SORTEER_VOLGORDE", newSt?.SortOrder),
            ("TSS_NW_VOORTGANG_PERCENTAGE", newSt?.ProgressPercentage),
            ("TSS_NW_IKOON_URL", newSt?.IconUrl));
    }
    #endregion

    #region Transitions
    /// <summary>
    /// Yields hour-entry transitions the current user may apply. Each transition must be in date
    /// range and have a held role, must start from the hour's status, and must pass the ownership,
    /// manager, read-rights and phase-group flags. Each hour also gets a transition to its own
    /// status.
    /// </summary>
    private static IEnumerable<Transition> CollectHourTransitions(DummyEstateContext context)
    {
        // Because this is an iterator, the check runs on the first enumeration, and no view is
        // read when there is no user.
        if (context.UserId is null)
        {
            yield break;
        }

        var roles = context.QueryRoles();
        var taskReads = context.QueryReadInfo("bubs_tak_gbr_v", "tak_id");
        var mutationReads = context.QueryReadInfo("bubs_pjt_gbr_v", "pjt_id");

        // mutationStatuses maps each user id (gbr_id) to gbr_baas_id and feeds the direct-employee
        // check. phaseStatuses maps each project id to pgp_id and feeds the phase-group check. A
        // repeated id keeps the last row read.
        var mutationStatuses = new Dictionary<decimal, decimal?>();
        var phaseStatuses = new Dictionary<decimal, decimal?>();

        foreach (var row in context.Rows("bubs_gebruikers_v"))
        {
            if (row.Number("gbr_id") is {} id)
            {
                mutationStatuses[id] = row.Number("gbr_baas_id");
            }
        }

        foreach (var row in context.Rows("bubs_projecten_v"))
        {
            if (row.Number("pjt_id") is { } id)
            {
                phaseStatuses[id] = row.Number("pgp_id");
            }
        }

        // A transition passes when it is in its date period and either names no role or names one
        // the user holds. ToList fixes the list once, because it is scanned again for every hour
        // row.
        var incoming = context.Rows("bubs_uss_overgangen_v")
            .Where(r => IsWithinPeriod(r, "usg_datum_start", "usg_datum_einde")
                && (r.Number("rol_id") is { } rid ? roles.Contains(rid) : true))
            .ToList();

        // These are the statuses flagged as start statuses. Only transitions whose old status is
        // empty and whose new status is in this set become start transitions.
        var allowed = new HashSet<decimal>(context.Rows("bubs_uur_statussen_v")
            .Where(r => r.Flag("uss_start_status_vlag"))
                .Select(r => r.Number("uss_id"))
                .WhereNotNull());

        foreach (var row in incoming)
        {
            if (row.Number("uss_oud_id") is not null)
            {
                continue;
            }

            if (row.Number("uss_nw_id") is not { } uid || !allowed.Contains(uid))
            {
                continue;
            }

            // A start transition has owner 0, Id 0 and no codes, so GetHourChangeRows emits null
            // ID and UUR_ID for it.
            yield return new Transition(0, null, null, uid, 0, null);
        }

        foreach (var row in context.Rows("bubs_uren_v"))
        {
            if (row.Number("uur_id") is not { } hourId ||
                row.Number("uss_id") is not { } hourStatus)
            {
                continue;
            }

            var validTransitions = new HashSet<decimal>();
            foreach (var transition in incoming)
            {
                // A transition with a null uss_oud_id never equals the hour's status, so it is
                // skipped here.
                if (transition.Number("uss_oud_id") != hourStatus)
                {
                    continue;
                }
                
                if (transition.Number("uss_nw_id") is not { } newHourStatus)
                {
                    continue;
                }

                // Own-hours transitions need the hour's gbr_id to equal the current user. A null
                // gbr_id fails this check, because UserId is known to be set at this point.
                if (transition.Flag("usg_eigen_uren_vlag") && context.UserId != row.Number("gbr_id"))
                {
                    continue;
                }
                
                if (transition.Flag("usg_excl_eigen_uren_vlag") && context.UserId == row.Number("gbr_id"))
                {
                    continue;
                }
                
                // Direct-employee transitions need the hour's user to be known in
                // bubs_gebruikers_v, with a gbr_baas_id equal to the current user. A null
                // gbr_baas_id fails.
                if (transition.Flag("usg_directe_mdw_uren_vlag"))
                {
                    if (row.Number("gbr_id") is not {} urenUserId ||
                        !mutationStatuses.TryGetValue(urenUserId, out var boss))
                    {
                        continue;
                    }

                    if (boss != context.UserId)
                    {
                        continue;
                    }
                }

                // A drl_id requires the user to hold that role on the hour's task or on its direct
                // project. If the hour has neither id, the transition is dropped.
                if (transition.Number("drl_id") is { } readId)
                {
                    if (!((row.Number("tak_id") is {} ti && taskReads.Contains((ti, readId))) ||
                          (row.Number("pjt_id_direct") is {} pi && mutationReads.Contains((pi, readId)))))
                    {
                        continue;
                    }
                }
                
                // A pgp_id requires the project the hour is booked on to have that pgp_id in
                // phaseStatuses. A missing project, or one with a null pgp_id, fails.
                if (transition.Number("pgp_id") is {} transitionPhaseId)
                {
                    if (row.Number("pjt_id_geboekt") is not {} pgpId ||
                        !phaseStatuses.TryGetValue(pgpId, out var phaseStatus) ||
                        phaseStatus != transitionPhaseId)
                    {
                        continue;
                    }
                }

                // Only the first transition to a given new status is yielded, so duplicate rules
                // produce one result.
                if (!validTransitions.Add(newHourStatus))
                {
                    continue;
                }

                yield return new Transition(hourId,
                                            row.Text("uur_seq"),
                                            hourStatus,
                                            newHourStatus,
                                            hourId,
                                            row.Text("uur_seq"));
            }

            // The hour's current status is always offered. It is skipped only if a real transition
            // to that same status was already yielded.
            if (!validTransitions.Add(hourStatus))
            {
                continue;
            }

            yield return new Transition(hourId,
                                        row.Text("uur_seq"),
                                        hourStatus,
                                        hourStatus,
                                        hourId,
                                        row.Text("uur_seq"));
        }
    }

    /// <summary>
    /// Yields project status transitions. Apart from requiring a user id, this applies no role,
    /// date or read-rights filter; the only extra condition is pgp_oud_id.
    /// </summary>
    private static IEnumerable<Transition> CollectPhaseTransitions(DummyEstateContext context)
    {
        if (context.UserId is null)
        {
            yield break;
        }

        var incoming = context.Rows("bubs_pss_overgangen_v").ToList();

        var allowed = new HashSet<decimal>(context.Rows("bubs_project_statussen_v")
                                                  .Where(r => r.Flag("pss_begin_status_vlag"))
                                                  .Select(r => r.Number("pss_id"))
                                                  .WhereNotNull());

        foreach (var row in incoming)
        {
            if (row.Number("pss_oud_id") is not null)
            {
                continue;
            }

            if (row.Number("pss_nw_id") is not { } pid || !allowed.Contains(pid))
            {
                continue;
            }

            // These start transitions have owner 0 and a null OldId. They take psg_id, or 0, as Id
            // and the same number in invariant text as Code.
            yield return new Transition(decimal.Zero,
                                        null,
                                        null,
                                        pid,
                                        row.Number("psg_id") ?? decimal.Zero,
                                        row.Number("psg_id")?.ToString(CultureInfo.InvariantCulture));
        }

        foreach (var row in context.Rows("bubs_projecten_v"))
        {
            if (row.Number("pjt_id") is not { } phaseId ||
                row.Number("pss_id") is not { } phaseStatus)
            {
                continue;
            }

            var validTransitions = new HashSet<decimal>();

            foreach (var transition in incoming)
            {
                if (transition.Number("pss_oud_id") != phaseStatus)
                {
                    continue;
                }

                if (transition.Number("pss_nw_id") is not { } newPhaseStatus)
                {
                    continue;
                }

                // A transition that names pgp_oud_id applies only to projects whose pgp_id is
                // equal to it. A project with a null pgp_id never matches a non-null pgp_oud_id.
                if (transition.Number("pgp_oud_id") is not null && transition.Number("pgp_oud_id") != row.Number("pgp_id"))
                {
                    continue;
                }

                if (!validTransitions.Add(newPhaseStatus))
                {
                    continue;
                }

                yield return new Transition(phaseId,
                                            row.Text("pjt_code"),
                                            phaseStatus,
                                            newPhaseStatus,
                                            phaseId,
                                            row.Text("pjt_code"));
            }

            // For example, a project in status 7 with a transition 7→7 already yielded gets no
            // second 7→7 entry here.
            if (!validTransitions.Add(phaseStatus))
            {
                continue;
            }

            yield return new Transition(phaseId,
                                        row.Text("pjt_code"),
                                        phaseStatus,
                                        phaseStatus,
                                        phaseId,
                                        row.Text("pjt_code"));
        }
    }

    /// <summary>
    /// Yields task status transitions. Each one must be in date range and have a held role, must
    /// start from the task's status, and must pass the tce, read-rights and limit conditions. Each
    /// task also gets a transition to its own status.
    /// </summary>
    private static IEnumerable<Transition> CollectTaskTransitions(DummyEstateContext context, Dictionary<decimal, StatusInfo> statuses)
    {
        var roles = context.QueryRoles();
        var taskReads = context.QueryReadInfo("bubs_tak_gbr_v", "tak_id");
        var mutationReads = context.QueryReadInfo("bubs_pjt_gbr_v", "pjt_id");

        // This runs even without a user. In that case roles and read pairs are empty, so only
        // transitions with no rol_id and no drl_id can survive.
        var incoming = context.Rows("bubs_tss_overgangen_v")
                              .Where(r => IsWithinPeriod(r, "tsg_datum_start", "tsg_datum_einde")
                                  && (r.Number("rol_id") is { } rid ? roles.Contains(rid) : true))
                              .ToList();

        // Start transitions are produced only when a user id is known; the per-task transitions
        // below are produced in either case.
        if (context.UserId is not null)
        {
            var allowed = new HashSet<decimal>(context.Rows("bubs_taak_statussen_v")
                                                      .Where(r => r.Flag("tss_begin_status_vlag"))
                                                      .Select(r => r.Number("tss_id"))
                                                      .WhereNotNull());

            foreach (var row in incoming)
            {
                if (row.Number("tss_oud_id") is not null)
                {
                    continue;
                }

                if (row.Number("tss_nw_id") is not { } uid || !allowed.Contains(uid))
                {
                    continue;
                }

                yield return new Transition(decimal.Zero,
                                            null,
                                            null,
                                            uid,
                                            row.Number("tsg_id") ?? decimal.Zero,
                                            row.Text("tsg_seq"));
            }
        }

        foreach (var row in context.Rows("bubs_taken_v"))
        {
            if (row.Number("tak_id") is not { } taskId ||
                row.Number("tss_id") is not { } taskStatus)
            {
                continue;
            }

            var validTransitions = new HashSet<decimal>();

            foreach (var transition in incoming)
            {
                if (transition.Number("tss_oud_id") != taskStatus)
                {
                    continue;
                }

                if (transition.Number("tss_nw_id") is not { } newTaskStatus)
                {
                    continue;
                }

                // A transition that names tce_oud_id applies only to tasks whose tce_id equals it.
                // A task with a null tce_id never matches.
                if (transition.Number("tce_oud_id") is { } et &&
                    et != row.Number("tce_id"))
                {
                    continue;
                }
                
                if (transition.Number("drl_id") is { } readId)
                {
                    if (!((row.Number("tak_id") is {} ti && taskReads.Contains((ti, readId))) ||
                          (row.Number("pjt_id") is {} pi && mutationReads.Contains((pi, readId)))))
                    {
                        continue;
                    }
                }

                // The task's tak_limiet must lie within the transition's inclusive limits. A task
                // with no limit passes.
                if (!IsWithinLimits(transition, "tsg_min_limiet", "tsg_max_limiet", row.Number("tak_limiet")))
                {
                    continue;
                }

                if (!validTransitions.Add(newTaskStatus))
                {
                    continue;
                }

                // Unlike the hour and phase collectors, Id and Code here come from the transition
                // (tsg_id and tsg_seq), not from the task.
                yield return new Transition(taskId,
                                            row.Text("tak_code"),
                                            taskStatus,
                                            newTaskStatus,
                                            transition.Number("tsg_id") ?? decimal.Zero,
                                            transition.Text("tsg_seq"));
            }

            // For example, a task in status 5 with rules 5→6 (tsg 1), 5→6 (tsg 2) and 5→5 yields
            // 5→6 with tsg 1 and then 5→5. The second 5→6 and this self-transition are skipped.
            if (!validTransitions.Add(taskStatus))
            {
                continue;
            }

            yield return new Transition(taskId,
                                        row.Text("tak_code"),
                                        taskStatus,
                                        taskStatus,
                                        taskId,
                                        row.Text("tak_code"));
        }
    }
    #endregion

    #region Classes
    /// <summary>
    /// Holds the display details of one status. Label joins Code and Description with " - ", and a
    /// null part contributes nothing to that string.
    /// </summary>
    sealed class StatusInfo
    {
        internal required string Code { get; init; }
        internal required string Description { get; init; }
        internal required decimal? SortOrder { get; init; }
        internal required decimal? ProgressPercentage { get; init; }
        internal required string IconUrl { get; init; }
        internal string Label => Code + " - " + Description;
    }

    /// <summary>
    /// OwnerId and OwnerCode identify the task, project or hour entry; OldId is null for start
    /// transitions. NewId is the target status. Id and Code identify the transition, or the owner
    /// itself for self-transitions.
    /// </summary>
    private readonly record struct Transition(decimal OwnerId,
                                              string? OwnerCode,
                                              decimal? OldId,
                                              decimal NewId,
                                              decimal Id,
                                              string? Code);
    #endregion Classes
}

/*
 * Builds, from the replica views of a DummyEstateContext, the status transitions open to the
 * current user for hours, projects and tasks. Each method first emits entries for transitions that
 * have no old status and lead into a flagged start or begin status, using zero as the record id.
 * Then, for each record with an id and a status, it walks the transitions leaving that status and
 * skips those whose conditions fail. It emits one entry per distinct target status, then the
 * current status itself unless a transition already produced it. As iterators, the methods read
 * nothing until enumerated, and each enumeration reads the context again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Dummy;

namespace PortalData {
  internal static partial class AccessScopes {
    /// <summary>
    /// Because this is an iterator, the user check runs only on first enumeration, and a missing
    /// user yields an empty sequence without reading any view.
    /// </summary>
    internal static IEnumerable<ScopeEntry> GetHourScopes(DummyEstateContext context) {
      if (!context.UserId.HasValue)
        yield break;  // Only for a known user.

      // These sets are built once and looked up for every transition and hour below; the pairs are
      // (task or project id, user id).
      HashSet<decimal> roles = A(context);
      HashSet<ValueTuple<decimal, decimal>> taskUsers = A(context, "bubs_tak_gbr_v", "tak_id", "gbr_id");
      HashSet<ValueTuple<decimal, decimal>> projectUsers = A(context, "bubs_pjt_gbr_v", "pjt_id", "gbr_id");

      // Mapping of user identifier to manager identifier.
      Dictionary<decimal, decimal?> managers = new Dictionary<decimal, decimal?>();

      // Mapping of project identifier to product group identifier.
      Dictionary<decimal, decimal?> productGroups = new Dictionary<decimal, decimal?>();

      // Later rows with the same id overwrite earlier ones; a null manager never equals the known
      // user id at the direct-employee check.
      foreach (DummyReplicaRow user in context.Rows("bubs_gebruikers_v")) {
        if (user.Number("gbr_id") is decimal userId)
          managers[userId] = user.Number("gbr_baas_id");
      }

      foreach (DummyReplicaRow project in context.Rows("bubs_projecten_v")) {
        if (project.Number("pjt_id") is decimal projectId)
          productGroups[projectId] = project.Number("pgp_id");
      }

      // Materialised once because the list is scanned again for every hour; a transition without a
      // role passes, one with a role passes only if the role is in the set.
      List<DummyReplicaRow> transitions = context.Rows("bubs_uss_overgangen_v")
        .Where(row => A(row, "usg_datum_start", "usg_datum_einde")
          && (!(row.Number("rol_id") is decimal roleId) || roles.Contains(roleId)))
        .ToList();

      HashSet<decimal> startStatuses = new HashSet<decimal>(context.Rows("bubs_uur_statussen_v")
        .Where(row => row.Flag("uss_start_status_vlag"))
        .Select(row => row.Number("uss_id"))
        .WhereNotNull());

      // Transitions into a start status.
      foreach (DummyReplicaRow transition in transitions) {
        // Transitions with an old status belong to the per-hour pass; only those from no status
        // count as start transitions.
        if (transition.Number("uss_oud_id").HasValue)
          continue;

        if (!(transition.Number("uss_nw_id") is decimal newStatus) || !startStatuses.Contains(newStatus))
          continue;

        yield return new ScopeEntry(decimal.Zero, null, null, newStatus, decimal.Zero, null);
      }

      // Hours without an id or a status are skipped entirely, so they do not even yield their
      // current status.
      foreach (DummyReplicaRow hour in context.Rows("bubs_uren_v")) {
        if (!(hour.Number("uur_id") is decimal hourId))
          continue;

        if (!(hour.Number("uss_id") is decimal statusId))
          continue;

        decimal? hourUserId = hour.Number("gbr_id");
        // Holds the target statuses already emitted for this hour, so two transitions to the same
        // status (5→6 for two assignees) give one entry.
        HashSet<decimal> done = new HashSet<decimal>();

        foreach (DummyReplicaRow transition in transitions) {
          // A null old status compares as unequal here, so start transitions never match an hour.
          if (transition.Number("uss_oud_id") != statusId)
            continue;

          if (!(transition.Number("uss_nw_id") is decimal newStatus))
            continue;

          // Own hours only.
          if (transition.Flag("usg_eigen_uren_vlag") && hourUserId != context.UserId)
            continue;

          // Own hours excluded.
          if (transition.Flag("usg_excl_eigen_uren_vlag") && hourUserId == context.UserId)
            continue;

          // Hours of direct employees only.
          if (transition.Flag("usg_directe_mdw_uren_vlag")) {
            // The transition fails for hours without a user, or whose user is absent from the
            // manager map or has another manager.
            if (!(hourUserId is decimal employeeId))
              continue;

            if (!managers.TryGetValue(employeeId, out decimal? managerId))
              continue;

            if (managerId != context.UserId)
              continue;
          }

          // With an assignee set, the hour passes if the assignee is linked to its task or to its
          // direct project; either link suffices.
          if (transition.Number("drl_id") is decimal assigneeId) {
            bool allowed = (hour.Number("tak_id") is decimal taskId && taskUsers.Contains((taskId, assigneeId)))
              || (hour.Number("pjt_id_direct") is decimal projectId && projectUsers.Contains((projectId, assigneeId)));

            if (!allowed)
              continue;
          }

          // The product group is checked against the booked project, not the direct project used
          // for the assignee test.
          if (transition.Number("pgp_id") is decimal productGroupId) {
            if (!(hour.Number("pjt_id_geboekt") is decimal bookedProjectId))
              continue;

            if (!productGroups.TryGetValue(bookedProjectId, out decimal? projectGroupId) || projectGroupId != productGroupId)
              continue;
          }

          // Example: an hour in status 5 with transitions 5→6, 5→6 and 5→7 yields 6 and 7, then 5
          // from the block below; a 5→5 transition would take the place of that final entry.
          if (!done.Add(newStatus))
            continue;

          yield return new ScopeEntry(hourId, hour.Text("uur_seq"), statusId, newStatus, hourId, hour.Text("uur_seq"));
        }

        // The current status itself.
        if (done.Add(statusId))
          yield return new ScopeEntry(hourId, hour.Text("uur_seq"), statusId, statusId, hourId, hour.Text("uur_seq"));
      }
    }

    /// <summary>
    /// Unlike hours and tasks, project transitions are not filtered by role or by a date-column
    /// check, and there is no assignee or own-hours test.
    /// </summary>
    internal static IEnumerable<ScopeEntry> GetProjectScopes(DummyEstateContext context) {
      if (!context.UserId.HasValue)
        yield break;  // Only for a known user.

      List<DummyReplicaRow> transitions = context.Rows("bubs_pss_overgangen_v").ToList();

      HashSet<decimal> startStatuses = new HashSet<decimal>(context.Rows("bubs_project_statussen_v")
        .Where(row => row.Flag("pss_begin_status_vlag"))
        .Select(row => row.Number("pss_id"))
        .WhereNotNull());

      // Transitions into a begin status.
      foreach (DummyReplicaRow transition in transitions) {
        if (transition.Number("pss_oud_id").HasValue)
          continue;

        if (!(transition.Number("pss_nw_id") is decimal newStatus) || !startStatuses.Contains(newStatus))
          continue;

        // A transition with a null psg_id gives zero and a null text in the last two positions.
        yield return new ScopeEntry(decimal.Zero, null, null, newStatus, transition.Number("psg_id").GetValueOrDefault(), transition.Number("psg_id")?.ToString(CultureInfo.InvariantCulture));
      }

      foreach (DummyReplicaRow project in context.Rows("bubs_projecten_v")) {
        if (!(project.Number("pjt_id") is decimal projectId))
          continue;

        if (!(project.Number("pss_id") is decimal statusId))
          continue;

        HashSet<decimal> done = new HashSet<decimal>();

        foreach (DummyReplicaRow transition in transitions) {
          if (transition.Number("pss_oud_id") != statusId)
            continue;

          if (!(transition.Number("pss_nw_id") is decimal newStatus))
            continue;

          // A transition naming an old product group applies only when the project has exactly
          // that group; a project with a null group fails it.
          if (transition.Number("pgp_oud_id").HasValue && transition.Number("pgp_oud_id") != project.Number("pgp_id"))
            continue;

          if (!done.Add(newStatus))
            continue;

          yield return new ScopeEntry(projectId, project.Text("pjt_code"), statusId, newStatus, projectId, project.Text("pjt_code"));
        }

        // The current status itself.
        if (done.Add(statusId))
          yield return new ScopeEntry(projectId, project.Text("pjt_code"), statusId, statusId, projectId, project.Text("pjt_code"));
      }
    }

    /// <summary>
    /// The per-task pass runs even without a known user; only the start transitions need one.
    /// </summary>
    internal static IEnumerable<ScopeEntry> GetTaskScopes(DummyEstateContext context) {
      HashSet<decimal> roles = A(context);
      HashSet<ValueTuple<decimal, decimal>> taskUsers = A(context, "bubs_tak_gbr_v", "tak_id", "gbr_id");
      HashSet<ValueTuple<decimal, decimal>> projectUsers = A(context, "bubs_pjt_gbr_v", "pjt_id", "gbr_id");

      // Same filter as for hours, with task columns: the A call must pass and any role must be in
      // the role set.
      List<DummyReplicaRow> transitions = context.Rows("bubs_tss_overgangen_v")
        .Where(row => A(row, "tsg_datum_start", "tsg_datum_einde")
          && (!(row.Number("rol_id") is decimal roleId) || roles.Contains(roleId)))
        .ToList();

      // Transitions into a begin status, only for a known user.
      if (context.UserId.HasValue) {
        HashSet<decimal> startStatuses = new HashSet<decimal>(context.Rows("bubs_taak_statussen_v")
          .Where(row => row.Flag("tss_begin_status_vlag"))
          .Select(row => row.Number("tss_id"))
          .WhereNotNull());

        foreach (DummyReplicaRow transition in transitions) {
          if (transition.Number("tss_oud_id").HasValue)
            continue;

          if (!(transition.Number("tss_nw_id") is decimal newStatus) || !startStatuses.Contains(newStatus))
            continue;

          yield return new ScopeEntry(decimal.Zero, null, null, newStatus, transition.Number("tsg_id").GetValueOrDefault(), transition.Text("tsg_seq"));
        }
      }

      foreach (DummyReplicaRow task in context.Rows("bubs_taken_v")) {
        if (!(task.Number("tak_id") is decimal taskId))
          continue;

        if (!(task.Number("tss_id") is decimal statusId))
          continue;

        HashSet<decimal> done = new HashSet<decimal>();

        foreach (DummyReplicaRow transition in transitions) {
          if (transition.Number("tss_oud_id") != statusId)
            continue;

          if (!(transition.Number("tss_nw_id") is decimal newStatus))
            continue;

          // A task with a null category fails any transition that names an old category.
          if (transition.Number("tce_oud_id") is decimal oldCategoryId && oldCategoryId != task.Number("tce_id"))
            continue;

          if (transition.Number("drl_id") is decimal assigneeId) {
            bool allowed = taskUsers.Contains((taskId, assigneeId))
              || (task.Number("pjt_id") is decimal projectId && projectUsers.Contains((projectId, assigneeId)));

            if (!allowed)
              continue;
          }

          // The A limit test runs before done.Add, so a transition it rejects does not mark its
          // target, and a later transition to the same status can still be emitted.
          if (!A(transition, "tsg_min_limiet", "tsg_max_limiet", task.Number("tak_limiet")) || !done.Add(newStatus))
            continue;

          // Unlike the other passes, these entries carry the transition's tsg_id and tsg_seq in
          // the last two positions, not the task id and code.
          yield return new ScopeEntry(taskId, task.Text("tak_code"), statusId, newStatus, transition.Number("tsg_id").GetValueOrDefault(), transition.Text("tsg_seq"));
        }

        // The current status itself.
        if (done.Add(statusId))
          yield return new ScopeEntry(taskId, task.Text("tak_code"), statusId, statusId, taskId, task.Text("tak_code"));
      }
    }
  }
}

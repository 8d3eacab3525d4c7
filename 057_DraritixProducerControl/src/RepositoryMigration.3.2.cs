/*
 * Converts a version-18 repository database into version 19. Every table, including the existing
 * revisions, is copied row by row into a new target. Models receive a freshly generated unique
 * identifier, and fields get their .NET data type recomputed from the stored internal data type
 * and maximum length. A revision row for this upgrade is then appended with the next free id and
 * linked to the first model. Finally, every model is stamped with version 19.
 */
using System.Linq;
using System;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Control.RepositoryV18;
using Draritix.Producer.Control.RepositoryV19;


namespace Draritix.Producer.Control
{
  public static partial class RepositoryMigration
  {
    static RepositoryV19.iea_database_v
      _PerformStep1(
        GlobalState
          gs
      , ExecutionOptions
          xo
      , RepositoryV18.iea_database_v
          source
      )
    {
      var target =
        new RepositoryV19.iea_database_v();

      foreach (var sourceModel in source.models)
      {
        var targetModel = sourceModel.ShallowCopyProperties<RepositoryV18.iea_models_v, RepositoryV19.iea_models_v>(gs, xo);

        // Each model gets a new GUID string on every run, so migrating the same source twice
        // yields different identifiers.
        targetModel.mdl_unique_identifier = Guid.NewGuid().ToString();

        target.models.Add(targetModel);
      }

      foreach (var sourceBlock in source.blocks)
      {
        var targetBlock = sourceBlock.ShallowCopyProperties<RepositoryV18.iea_blocks_v, RepositoryV19.iea_blocks_v>(gs, xo);

        // No additional or changed properties.

        target.blocks.Add(targetBlock);
      }

      foreach (var sourceField in source.fields)
      {
        var targetField = sourceField.ShallowCopyProperties<RepositoryV18.iea_fields_v, RepositoryV19.iea_fields_v>(gs, xo);

        // A null maximum length stays null; otherwise it is cast to int before the lookup. The
        // result replaces whatever value the copy carried.
        targetField.fid_dotnet_datatype =
          DotnetDataType.DatabaseDataTypeToDotnetDataType(gs, xo, targetField.fid_internal_datatype, targetField.fid_max_length == null ? (int?)null : (int)targetField.fid_max_length, true);

        target.fields.Add(targetField);
      }

      foreach (var sourcePendingChange in source.pending_changes)
      {
        var targetPendingChange = sourcePendingChange.ShallowCopyProperties<RepositoryV18.iea_pending_changes_v, RepositoryV19.iea_pending_changes_v>(gs, xo);

        // No additional or changed properties.

        target.pending_changes.Add(targetPendingChange);
      }

      foreach (var sourceChangedField in source.changed_fields)
      {
        var targetChangedField = sourceChangedField.ShallowCopyProperties<RepositoryV18.iea_changed_fields_v, RepositoryV19.iea_changed_fields_v>(gs, xo);

        // No additional or changed properties.

        target.changed_fields.Add(targetChangedField);
      }

      foreach (var sourceParameter in source.parameters)
      {
        var targetParameter = sourceParameter.ShallowCopyProperties<RepositoryV18.iea_parameters_v, RepositoryV19.iea_parameters_v>(gs, xo);

        target.parameters.Add(targetParameter);
      }

      foreach (var sourceHook in source.hooks)
      {
        var targetHook = sourceHook.ShallowCopyProperties<RepositoryV18.iea_hooks_v, RepositoryV19.iea_hooks_v>(gs, xo);

        target.hooks.Add(targetHook);
      }

      // Existing revisions are carried over before the new one is numbered, so the new id
      // continues their sequence.
      foreach (var revision in source.revisions)
      {
        var targetRevision = revision.ShallowCopyProperties<RepositoryV18.iea_revisions_v, RepositoryV19.iea_revisions_v>(gs, xo);

        target.revisions.Add(targetRevision);
      }

      // New (for the only model).
      var sessionInformationV19 =
        new RepositoryV19.iea_revisions_v();

      var revisionsV19 =
        target
          .revisions;

      // Example: copied revisions with ids 1, 2 and 5 give Max 5 and a new id of 6. With no
      // revisions the id is 1.
      long
        nextRevisionId =
        revisionsV19.Count > 0
            ? revisionsV19.Max(z => z.rvn_id) + 1
            : 1;

      // New (for the only model).
      sessionInformationV19.rvn_id =
        nextRevisionId;

      // Reading models[0] requires at least one model; with several, only the first is tied to
      // this revision.
      sessionInformationV19.mdl_id =
        target.models[0].mdl_id;

      revisionsV19.Add(sessionInformationV19);

      // User, host and UTC timestamp record where and when this upgrade ran, so the row differs
      // between runs.
      sessionInformationV19.rvn_by =
        ApplicationHelper.UserLogonCodeWithDomain;

      sessionInformationV19.rvn_on =
        ApplicationHelper.FullHostName;

      sessionInformationV19.rvn_at =
        DateTime.UtcNow;

      sessionInformationV19.rvn_description =
        $"Upgraded model from version 18 to 19.";

      // Assert updated.
      foreach ( var model in target.models)
      {
        // Overwrites the copied version on all models, after the revision row has been added.
        model.mdl_repository_version = 19;
      }

      return target;
    }
  }
}

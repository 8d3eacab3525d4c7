/*
 * Converts a version-19 repository database into version 20 by copying every table, including
 * revisions, row by row into a new target. During the copy, each model's unique identifier is
 * replaced with a fresh GUID, and each field's .NET data type is derived again from its internal
 * data type and maximum length. The step then numbers and appends one revision row describing this
 * upgrade for the first model, and stamps every model with version 20.
 */
using System.Linq;
using System;

using Draritix.Data;
using Draritix.Producer.Control.RepositoryV19;
using Draritix.Basics;
using Draritix.Producer.Control.RepositoryV20;


namespace Draritix.Producer.Control
{
  public static partial class RepositoryMigration
  {
    static RepositoryV20.iea_database_v
      _PerformStep1(
        GlobalState
          gs
      , ExecutionOptions
          xo
      , RepositoryV19.iea_database_v
          source
      )
    {
      var target =
        new RepositoryV20.iea_database_v();

      foreach (var sourceModel in source.models)
      {
        var targetModel = sourceModel.ShallowCopyProperties<RepositoryV19.iea_models_v, RepositoryV20.iea_models_v>(gs, xo);

        // Any identifier copied from version 19 is discarded and replaced by a new GUID, so each
        // model's identifier changes in this step and again on any rerun.
        targetModel.mdl_unique_identifier = Guid.NewGuid().ToString();

        target.models.Add(targetModel);
      }

      foreach (var sourceBlock in source.blocks)
      {
        var targetBlock = sourceBlock.ShallowCopyProperties<RepositoryV19.iea_blocks_v, RepositoryV20.iea_blocks_v>(gs, xo);

        // No additional or changed properties.

        target.blocks.Add(targetBlock);
      }

      foreach (var sourceField in source.fields)
      {
        var targetField = sourceField.ShallowCopyProperties<RepositoryV19.iea_fields_v, RepositoryV20.iea_fields_v>(gs, xo);

        // Although version 19 already carries this value, it is recomputed here and the copied
        // value is overwritten. A null maximum length is passed as null; any other length is cast
        // to int.
        targetField.fid_dotnet_datatype =
          DotnetDataType.DatabaseDataTypeToDotnetDataType(gs, xo, targetField.fid_internal_datatype, targetField.fid_max_length == null ? (int?)null : (int)targetField.fid_max_length, true);

        target.fields.Add(targetField);
      }

      foreach (var sourcePendingChange in source.pending_changes)
      {
        var targetPendingChange = sourcePendingChange.ShallowCopyProperties<RepositoryV19.iea_pending_changes_v, RepositoryV20.iea_pending_changes_v>(gs, xo);

        // No additional or changed properties.

        target.pending_changes.Add(targetPendingChange);
      }

      foreach (var sourceChangedField in source.changed_fields)
      {
        var targetChangedField = sourceChangedField.ShallowCopyProperties<RepositoryV19.iea_changed_fields_v, RepositoryV20.iea_changed_fields_v>(gs, xo);

        // No additional or changed properties.

        target.changed_fields.Add(targetChangedField);
      }

      foreach (var sourceParameter in source.parameters)
      {
        var targetParameter = sourceParameter.ShallowCopyProperties<RepositoryV19.iea_parameters_v, RepositoryV20.iea_parameters_v>(gs, xo);

        target.parameters.Add(targetParameter);
      }

      foreach (var sourceHook in source.hooks)
      {
        var targetHook = sourceHook.ShallowCopyProperties<RepositoryV19.iea_hooks_v, RepositoryV20.iea_hooks_v>(gs, xo);

        target.hooks.Add(targetHook);
      }

      // Old revisions must be in the target before the next id is computed, or numbering would
      // restart at 1.
      foreach (var revision in source.revisions)
      {
        var targetRevision = revision.ShallowCopyProperties<RepositoryV19.iea_revisions_v, RepositoryV20.iea_revisions_v>(gs, xo);

        target.revisions.Add(targetRevision);
      }

      // New (for the only model).
      var sessionInformationV20 =
        new RepositoryV20.iea_revisions_v();

      var revisionsV20 =
        target
          .revisions;

      // Example: copied ids 3 and 7 give Max 7 and a new id of 8. An empty list gives 1.
      long
        nextRevisionId =
          revisionsV20.Count > 0
            ? revisionsV20.Max(z => z.rvn_id) + 1
            : 1;

      // New (for the only model).
      sessionInformationV20.rvn_id =
        nextRevisionId;

      // The new revision is linked to models[0], so at least one model is required; with several
      // models, only the first is linked.
      sessionInformationV20.mdl_id =
        target.models[0].mdl_id;

      revisionsV20.Add(sessionInformationV20);

      // Logon code with domain, host name and UTC time identify who ran this upgrade, where and
      // when.
      sessionInformationV20.rvn_by =
        ApplicationHelper.UserLogonCodeWithDomain;

      sessionInformationV20.rvn_on =
        ApplicationHelper.FullHostName;

      sessionInformationV20.rvn_at =
        DateTime.UtcNow;

      sessionInformationV20.rvn_description =
        $"Upgraded model from version 19 to 20.";

      // Assert updated.
      foreach (var model in target.models)
      {
        // Set on every model after the copy and the new revision, replacing the version value
        // carried over from version 19.
        model.mdl_repository_version = 20;
      }

      return target;
    }
  }
}

/*
 * Converts a version-17 repository database into version 18. Each table is copied row by row into
 * a new target, and model rows have both password columns run through encryption and their
 * revision mode set. After the copy, every model is stamped with version 18. A single revision row
 * is then appended to record who ran the upgrade, on which host and when, and it is linked to the
 * first model.
 */
using System.Linq;
using System;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Control.RepositoryV17;
using Draritix.Producer.Control.RepositoryV18;


namespace Draritix.Producer.Control
{
  public static partial class RepositoryMigration
  {
    static RepositoryV18.iea_database_v
      _PerformStep1(
        GlobalState
          gs
      , ExecutionOptions
          xo
       ,RepositoryV17.iea_database_v
          source
      )
    {
      var target =
        new RepositoryV18.iea_database_v();

      foreach (var sourceModel in source.models)
      {
        var targetModel = sourceModel.ShallowCopyProperties<RepositoryV17.iea_models_v, RepositoryV18.iea_models_v>(gs, xo);

        // Both password columns take what EncryptPassword returns for the value just copied from
        // version 17.
        targetModel.mdl_password_access         = Utility.Current.EncryptPassword(gs, xo, targetModel.mdl_password_access);
        targetModel.mdl_password_edit_model     = Utility.Current.EncryptPassword(gs, xo, targetModel.mdl_password_edit_model);

        // Every migrated model gets this mode, whatever its source row held.
        targetModel.mdl_revision_mode          = Producer.Control.RepositoryV18.iea_models_vMdl_revision_mode.ModelCurrentAndRevisions;

        target.models.Add( targetModel );
      }

      foreach (var sourceBlock in source.blocks)
      {
        var targetBlock = sourceBlock.ShallowCopyProperties<RepositoryV17.iea_blocks_v, RepositoryV18.iea_blocks_v>(gs, xo);

        target.blocks.Add(targetBlock);
      }

      foreach (var sourceField in source.fields)
      {
        var targetField = sourceField.ShallowCopyProperties<RepositoryV17.iea_fields_v, RepositoryV18.iea_fields_v>(gs, xo);

        target.fields.Add(targetField);
      }

      foreach (var sourcePendingChange in source.pending_changes)
      {
        var targetPendingChange = sourcePendingChange.ShallowCopyProperties<RepositoryV17.iea_pending_changes_v, RepositoryV18.iea_pending_changes_v>(gs, xo);

        target.pending_changes.Add(targetPendingChange);
      }

      foreach (var sourceChangedField in source.changed_fields)
      {
        var targetChangedField = sourceChangedField.ShallowCopyProperties<RepositoryV17.iea_changed_fields_v, RepositoryV18.iea_changed_fields_v>(gs, xo);

        target.changed_fields.Add(targetChangedField);
      }

      foreach (var sourceParameter in source.parameters)
      {
        var targetParameter = sourceParameter.ShallowCopyProperties<RepositoryV17.iea_parameters_v, RepositoryV18.iea_parameters_v>(gs, xo);

        target.parameters.Add(targetParameter);
      }

      foreach (var sourceHook in source.hooks)
      {
        var targetHook = sourceHook.ShallowCopyProperties<RepositoryV17.iea_hooks_v, RepositoryV18.iea_hooks_v>(gs, xo);

        target.hooks.Add(targetHook);
      }

      // Assert updated.
      foreach (var model in target.models)
      {
        // Runs after all tables are copied, so any version value carried over from version 17 is
        // overwritten on every model.
        model.mdl_repository_version = 18;
      }

      // New (for the only model).
      var sessionInformationV18 =
        new RepositoryV18.iea_revisions_v();

      var revisionsV18 =
        target
          .revisions;

      // Only rows already in the target list count, and none are copied into it above. An empty
      // list gives id 1; ids 4 and 9 would give Max 9 and a new id of 10.
      long
        nextRevisionId =
          revisionsV18.Count > 0
            ? revisionsV18.Max(z => z.rvn_id) + 1
            : 1;

      // New (for the only model).
      sessionInformationV18.rvn_id =
        nextRevisionId;

      // Reading models[0] means the step needs at least one model; with several, only the first is
      // linked to this revision.
      sessionInformationV18.mdl_id =
        target.models[0].mdl_id;

      revisionsV18.Add(sessionInformationV18);

      // User with domain, host name and UTC time make each run's entry distinct and show where and
      // when the upgrade happened.
      sessionInformationV18.rvn_by =
        ApplicationHelper.UserLogonCodeWithDomain;
  
      sessionInformationV18.rvn_on =
        ApplicationHelper.FullHostName;
  
      sessionInformationV18.rvn_at =
        DateTime.UtcNow;
  
      sessionInformationV18.rvn_description =
        $"Upgraded model from version 17 to 18.";

      return target;
    }
  }
}

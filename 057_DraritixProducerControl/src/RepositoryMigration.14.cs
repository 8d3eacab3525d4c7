/*
 * Converts a version-16 repository database into a version-17 one by turning each row of the seven
 * tables shown, from models through hooks, into its version-17 counterpart and appending it to a
 * fresh target database. No row gets added or changed values here, so the step is a plain
 * table-by-table copy that returns the new object.
 */
using Draritix.Data;
using Draritix.Producer.Control.RepositoryV16;
using Draritix.Producer.Control.RepositoryV17;
using Draritix.Basics;


namespace Draritix.Producer.Control
{
  public static partial class RepositoryMigration
  {
    /// <summary>
    /// Each _PerformStep1 overload takes a different source type, so the type of the source alone
    /// decides which step the compiler binds.
    /// </summary>
    static RepositoryV17.iea_database_v
      _PerformStep1(
        GlobalState
          gs
      , ExecutionOptions
          xo
      , RepositoryV16.iea_database_v
          source
      )
    {
      // The loops below call Add on this object's lists, so its constructor must leave them
      // non-null.
      var target =
        new RepositoryV17.iea_database_v();

      // Rows keep the enumeration order of the source table; an empty table gives an empty target
      // table, while a null one would make foreach throw.
      foreach (var sourceModel in source.models)
      {
        // gs and xo pass straight through to the conversion that builds the version-17 row from
        // the version-16 one.
        var targetModel = sourceModel.ShallowCopyProperties<RepositoryV16.iea_models_v, RepositoryV17.iea_models_v>(gs, xo);

        // No additional or changed properties.

        target.models.Add(targetModel);
      }

      foreach (var sourceBlock in source.blocks)
      {
        var targetBlock = sourceBlock.ShallowCopyProperties<RepositoryV16.iea_blocks_v, RepositoryV17.iea_blocks_v>(gs, xo);

        // No additional or changed properties.

        target.blocks.Add(targetBlock);
      }

      foreach (var sourceField in source.fields)
      {
        var targetField = sourceField.ShallowCopyProperties<RepositoryV16.iea_fields_v, RepositoryV17.iea_fields_v>(gs, xo);

        // No additional or changed properties.

        target.fields.Add(targetField);
      }

      foreach (var sourcePendingChange in source.pending_changes)
      {
        var targetPendingChange = sourcePendingChange.ShallowCopyProperties<RepositoryV16.iea_pending_changes_v, RepositoryV17.iea_pending_changes_v>(gs, xo);

        // No additional or changed properties.

        target.pending_changes.Add(targetPendingChange);
      }

      foreach (var sourceChangedField in source.changed_fields)
      {
        var targetChangedField = sourceChangedField.ShallowCopyProperties<RepositoryV16.iea_changed_fields_v, RepositoryV17.iea_changed_fields_v>(gs, xo);

        // No additional or changed properties.

        target.changed_fields.Add(targetChangedField);
      }

      foreach (var sourceParameter in source.parameters)
      {
        var targetParameter = sourceParameter.ShallowCopyProperties<RepositoryV16.iea_parameters_v, RepositoryV17.iea_parameters_v>(gs, xo);

        // No additional or changed properties.

        target.parameters.Add(targetParameter);
      }

      foreach (var sourceHook in source.hooks)
      {
        var targetHook = sourceHook.ShallowCopyProperties<RepositoryV16.iea_hooks_v, RepositoryV17.iea_hooks_v>(gs, xo);

        // No additional or changed properties.

        target.hooks.Add(targetHook);
      }

      // This step writes no repository version stamp and no revision entry; the target holds only
      // what the seven loops added.
      return target;
    }
  }
}

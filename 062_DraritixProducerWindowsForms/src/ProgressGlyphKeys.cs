using System;
using Draritix.Basics;
using Draritix.Producer.Data;
using Translations = Draritix.Producer.Data.Translations;


namespace Draritix.Producer.Windows.Forms;
/// <summary>
/// The glyph resource keys of the operators of the Progress Drawer and the glyph key of a node.
/// </summary>
public static class ProgressGlyphKeys
{
  /// <summary>
  /// The glyph of a partition limiter.
  /// </summary>
  public const string LIMITER_PER_PARTITION = "ProgressGlyph_Partitions";

  /// <summary>
  /// The glyph of a system-wide throttle.
  /// </summary>
  public const string LIMITER_SYSTEM_WIDE = "ProgressGlyph_Platform";

  /// <summary>
  /// The glyph of a connection pool throttle.
  /// </summary>
  public const string LIMITER_OTHER = "ProgressGlyph_Limit";

  /// <summary>
  /// The glyph of a system-wide limiter wait node.
  /// </summary>
  public const string PLATFORM = "ProgressGlyph_Platform";

  /// <summary>
  /// The glyph of a folded set operation in folded view, at the bottom of a clamp.
  /// </summary>
  public const string FOLD_DOWN = "ProgressGlyph_FoldDown";

  /// <summary>
  /// The glyph of a folded set operation, at the top of a clamp.
  /// </summary>
  public const string FOLD_UP = "ProgressGlyph_FoldUp";

  /// <summary>
  /// The glyph of a folded repeated set operation row with a fold info button.
  /// </summary>
  public const string FOLDED = "ProgressGlyph_Folded";

  /// <summary>
  /// The language-sensitive name of the given operator state.
  /// </summary>
  public static string GetStateText(GlobalState owner, ExecutionOptions executionOptions, ProgressNodeState state)
  {
    Translations translations = DataContext.Current.Translations;

    // Every state not listed, including any added later, is shown as waiting.
    return state switch
    {
      ProgressNodeState.Running => translations.fenladex_querytool_progress_state_running,
      ProgressNodeState.Done    => translations.fenladex_querytool_progress_state_done,
      ProgressNodeState.Failed  => translations.fenladex_querytool_progress_state_failed,
      _                         => translations.fenladex_querytool_progress_state_waiting
    };
  }

  /// <summary>
  /// The glyph key of the given operator state.
  /// </summary>
  public static string GetStateGlyphKey(GlobalState owner, ExecutionOptions executionOptions, ProgressNodeState state)
  {
    // Mirrors GetStateText: any unlisted state gets the waiting glyph.
    return state switch
    {
      ProgressNodeState.Running => "ProgressGlyph_StatePlay",
      ProgressNodeState.Done    => "ProgressGlyph_StateDone",
      ProgressNodeState.Failed  => "ProgressGlyph_StateFailed",
      _                         => "ProgressGlyph_StateWaiting"
    };
  }

  /// <summary>
  /// The glyph key of a node, derived from its operator kind and (where present) description: join type, set operator, aggregation, render format, write mode.
  /// </summary>
  public static string GetKey(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node)
  {
    return node.Kind switch
    {
      ProgressOperatorKind.Statement           => "ProgressGlyph_Statement",
      ProgressOperatorKind.Platform            => "ProgressGlyph_Platform",
      ProgressOperatorKind.Folded              => FOLDED,
      ProgressOperatorKind.TableRead         => "ProgressGlyph_TableRead",
      ProgressOperatorKind.TableFunction       => "ProgressGlyph_TableFunction",
      ProgressOperatorKind.FoldedView          => LIMITER_PER_PARTITION,
      ProgressOperatorKind.Operator            => "ProgressGlyph_Operator",
      ProgressOperatorKind.Worker            => "ProgressGlyph_Worker",
      ProgressOperatorKind.Join                => node.Description switch
                                                  {
                                                    string descriptionValue when descriptionValue.StartsWith("LeftOuter", StringComparison.OrdinalIgnoreCase) => "ProgressGlyph_JoinLeft",
                                                    string descriptionValue when descriptionValue.StartsWith("RightOuter", StringComparison.OrdinalIgnoreCase) => "ProgressGlyph_JoinRight",
                                                    string descriptionValue when descriptionValue.StartsWith("FullOuter", StringComparison.OrdinalIgnoreCase) => "ProgressGlyph_JoinFull",
                                                    _ => "ProgressGlyph_JoinInner"
                                                  },
      ProgressOperatorKind.SemiJoin            => node.Description switch
                                                  {
                                                    string descriptionValue when descriptionValue.StartsWith("Anti", StringComparison.OrdinalIgnoreCase) ||
                                                                                  descriptionValue.StartsWith("NotIn", StringComparison.OrdinalIgnoreCase) => "ProgressGlyph_SemiJoinAnti",
                                                    _ => "ProgressGlyph_SemiJoin"
                                                  },
      ProgressOperatorKind.Filter              => "ProgressGlyph_Filter",
      ProgressOperatorKind.Sort                => "ProgressGlyph_Sort",
      ProgressOperatorKind.GroupBy             => "ProgressGlyph_GroupBy",
      ProgressOperatorKind.Aggregate           => "ProgressGlyph_Aggregate",
      ProgressOperatorKind.Distinct            => "ProgressGlyph_Distinct",
      ProgressOperatorKind.Top                 => "ProgressGlyph_Top",
      ProgressOperatorKind.SetOperator         => "ProgressGlyph_SetOperator",
      ProgressOperatorKind.Pivot               => "ProgressGlyph_Pivot",
      ProgressOperatorKind.ScalarSubquery      => "ProgressGlyph_ScalarSubquery",
      ProgressOperatorKind.Projection          => "ProgressGlyph_Projection",
      ProgressOperatorKind.Render              => node.Description switch
                                                  {
                                                    string descriptionValue when descriptionValue.StartsWith("For JSON", StringComparison.OrdinalIgnoreCase) => "ProgressGlyph_RenderJson",
                                                    string descriptionValue when descriptionValue.StartsWith("For CSV", StringComparison.OrdinalIgnoreCase) => "ProgressGlyph_RenderCsv",
                                                    string descriptionValue when descriptionValue.StartsWith("For Excel", StringComparison.OrdinalIgnoreCase) => "ProgressGlyph_RenderExcel",
                                                    _ => "ProgressGlyph_RenderXml"
                                                  },
      ProgressOperatorKind.Write               => node.Parameters switch
                                                  {
                                                    string parametersValue when parametersValue.StartsWith("bulk insert", StringComparison.OrdinalIgnoreCase) => "ProgressGlyph_BulkInsert",
                                                    string parametersValue when parametersValue.StartsWith("update", StringComparison.OrdinalIgnoreCase) => "ProgressGlyph_Update",
                                                    string parametersValue when parametersValue.StartsWith("delete", StringComparison.OrdinalIgnoreCase) => "ProgressGlyph_Delete",
                                                    string parametersValue when parametersValue.StartsWith("create table", StringComparison.OrdinalIgnoreCase) => "ProgressGlyph_CreateTable",
                                                    _ => "ProgressGlyph_Insert"
                                                  },
      ProgressOperatorKind.Synchronize         => "ProgressGlyph_Synchronize",
      _                                        => "ProgressGlyph_Operator"
    };
  }
}

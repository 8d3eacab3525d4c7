/*
 * Holds shared commands as static members: OpenUri converts its parameter to a string and opens it
 * through the current utility, with one owner and one set of execution options created once for
 * the class.
 */
using System.Windows.Input;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
///   Default commands.
/// </summary>
public static class DefaultCommands
{
  private static readonly GlobalState owner = GlobalState.ForAuto();

  private static readonly ExecutionOptions executionOptions =
    ProducerExecutionOptions.GetExecutionOptions(owner, null);

  private static readonly ICommand openUri =
    new RelayCommand(
        o =>
        {
          var uri
            = DataBasicUtility.ConvertToString(
                owner, executionOptions,
                o
              );

          // A parameter that converts to null or empty opens nothing.
          if (!string.IsNullOrEmpty(uri))
            UtilityBase
              .Current
              .OpenUrl(owner, executionOptions, uri);
        }
      );

  /// <summary>
  /// Command to open a URI.
  /// The first parameter is the URI.
  /// </summary>
  public static ICommand OpenUri => openUri;
}

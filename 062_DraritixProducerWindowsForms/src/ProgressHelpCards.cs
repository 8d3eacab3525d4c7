using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The sample cards of the progress drawer's help (ProgressHelpWindow): a sample card drawn with the drawer's own card
/// template, and the numbered notes under it, which name the parts of the card in the order of the help's own texts.
/// </summary>
public static class ProgressHelpCards
{
  /// <summary>
  /// The kind of a sample card: an operator's, a platform's or a file read's.
  /// </summary>
  public enum CardKind
  {
    Operator,
    Platform,
    FileRead
  }

  /// <summary>
  /// A numbered note under a sample card.
  /// </summary>
  public sealed class TailLine
  {
    public TailLine(int number, string text)
    {
      Number = number;
      Text   = text;
    }

    public int Number { get; }

    public string Text { get; }
  }

  /// <summary>
  /// The notes of an operator's card: its step, glyph, heading, figures, bar, strip and border.
  /// </summary>
  public static List<TailLine> OperatorTailLines()
  {
    Draritix.Producer.Data.Translations translations = DataContext.Current.Translations;

    return Numbered(
      translations.fenladex_querytool_progress_help_card_step,
      translations.fenladex_querytool_progress_help_card_glyph,
      translations.fenladex_querytool_progress_help_card_heading,
      translations.fenladex_querytool_progress_help_card_figures,
      translations.fenladex_querytool_progress_help_card_bar,
      translations.fenladex_querytool_progress_help_card_strip,
      translations.fenladex_querytool_progress_help_card_border);
  }

  /// <summary>
  /// The notes of a platform's card: the card, its chips, its colour, the wait, the refusals and the limit.
  /// </summary>
  public static List<TailLine> PlatformTailLines()
  {
    Draritix.Producer.Data.Translations translations = DataContext.Current.Translations;

    return Numbered(
      translations.fenladex_querytool_progress_help_platform_card,
      translations.fenladex_querytool_progress_help_platform_chips,
      translations.fenladex_querytool_progress_help_platform_colour,
      translations.fenladex_querytool_progress_help_platform_waited,
      translations.fenladex_querytool_progress_help_platform_refused,
      translations.fenladex_querytool_progress_help_platform_limiting);
  }

  /// <summary>
  /// The notes of a file read's card: its band, bytes, time left, index, problems, phase and rows.
  /// </summary>
  public static List<TailLine> FileReadTailLines()
  {
    Draritix.Producer.Data.Translations translations = DataContext.Current.Translations;

    return Numbered(
      translations.fenladex_querytool_progress_help_files_band,
      translations.fenladex_querytool_progress_help_files_bytes,
      translations.fenladex_querytool_progress_help_files_time_left,
      translations.fenladex_querytool_progress_help_files_index,
      translations.fenladex_querytool_progress_help_files_problems,
      translations.fenladex_querytool_progress_help_files_phase,
      translations.fenladex_querytool_progress_help_files_rows);
  }

  /// <summary>
  /// A sample card: the card's view model drawn with the template of the drawer's cards.
  /// </summary>
  public static FrameworkElement Render(GlobalState owner, ExecutionOptions executionOptions, ProgressGraphNodeViewModel card, DataTemplate template, List<TailLine> tailLines)
  {
    return new ContentControl
    {
      Content             = card,
      ContentTemplate     = template,
      HorizontalAlignment = HorizontalAlignment.Left,
      Margin              = new Thickness(0.0, 0.0, 0.0, 8.0)
    };
  }

  private static List<TailLine> Numbered(params string[] texts)
  {
    var lines = new List<TailLine>();

    for (int index = 0; index < texts.Length; index++)
    {
      lines.Add(new TailLine(index + 1, texts[index]));
    }

    return lines;
  }
}

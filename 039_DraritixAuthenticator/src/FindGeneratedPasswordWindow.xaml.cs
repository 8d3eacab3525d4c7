/*
 * Code-behind for the find-password window. It blocks typed non-digit characters and enables the
 * find button only while the input box has text and the model holds at least one account to
 * search.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Draritix.Basics;
#nullable enable annotations

namespace Draritix.Authenticator;

public partial class FindGeneratedPasswordWindow : RibbonWindowBase<FindGeneratedPasswordViewModel>
{
  Regex numericMatcher = new("[^0-9]+", RegexOptions.Compiled);

  /// <summary>
  /// View to find a generated password.
  /// </summary>
  /// <param name="owner">Owner, for instance an execution context.</param>
  /// <param name="model">ViewModel.</param>
  public FindGeneratedPasswordWindow(
    GlobalState owner,
    ExecutionOptions executionOptions,
    FindGeneratedPasswordViewModel model
  ) : base(
    owner,
    executionOptions,
    model)
  {
    InitializeComponent();
  }

  protected override void OnLoaded(RoutedEventArgs e)
  {
#nullable disable
    rootGrid.SetFocusOnFirstInputElement<FrameworkElement>();
    // Starts disabled because the input box is empty until its first TextChanged event
    // re-evaluates the button.
    findButton.IsEnabled = false;
#nullable enable
  }

  private void KeepNumbersOnly(object? sender, TextCompositionEventArgs e)
  {
    // Setting Handled cancels the typed input whenever the composed text contains a non-digit
    // character.
    e.Handled = numericMatcher.IsMatch(e.Text);
  }

  private void Search_TextChanged(object? sender, TextChangedEventArgs e)
  {
    // A null model counts as having no accounts, so the button stays disabled.
    findButton.IsEnabled =
      numericInputBox.Text.Length > 0 && (Model?.Accounts.Any() ?? false);
  }
}

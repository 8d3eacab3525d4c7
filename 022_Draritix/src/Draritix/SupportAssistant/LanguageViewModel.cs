/*
 * Holds one selectable language entry for WPF binding: a code, a display title, a selected flag
 * and a command. Each is stored as a dependency property, so bound views see changes made through
 * the setters.
 */
using System.Windows;
using System.Windows.Input;

namespace Draritix.SupportAssistant;

public class LanguageViewModel : DependencyObject
{
    /// <summary>
    /// Registered without metadata, so the defaults are null for the strings and the command and
    /// false for IsSelected until the constructor sets them.
    /// </summary>
    private static readonly DependencyProperty CodeProperty =
        DependencyProperty.Register(nameof(Code), typeof(string), typeof(LanguageViewModel));

    private static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(nameof(Title), typeof(string), typeof(LanguageViewModel));

    private static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(LanguageViewModel));

    private static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(LanguageViewModel));

    /// <summary>
    /// As a DependencyObject, an instance is tied to the thread that creates it, so its properties
    /// are read and set on that thread only.
    /// </summary>
    public LanguageViewModel(string code, string title, bool isSelected, ICommand command)
    {
        this.Code = code;
        this.Title = title;
        this.IsSelected = isSelected;
        this.Command = command;
    }

    public string Code
    {
        get => (string)GetValue(CodeProperty);
        set => SetValue(CodeProperty, value);
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }
}

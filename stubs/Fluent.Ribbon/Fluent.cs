// Compile-only stand-in for the Fluent.Ribbon library (WPF), which no registry serves: the window, commands, ribbon,
// tabs, groups, buttons, combo box, menu items and message box that the Authenticator, the Data Loader and 062's WPF windows call, on the plain WPF controls. WPF does not run here.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:fluent-ribbon", "Fluent")]

namespace Fluent;

/// <summary>A control with a header (a button's caption).</summary>
public interface IHeaderedControl
{
    object Header { get; set; }
}

/// <summary>The window that hosts a ribbon: a WPF window with its window commands beside the title.</summary>
public class RibbonWindow : Window
{
    public static readonly DependencyProperty WindowCommandsProperty =
        DependencyProperty.Register(nameof(WindowCommands), typeof(WindowCommands), typeof(RibbonWindow));

    public WindowCommands WindowCommands
    {
        get => (WindowCommands)GetValue(WindowCommandsProperty);
        set => SetValue(WindowCommandsProperty, value);
    }
}

/// <summary>The commands of a window's title bar.</summary>
public class WindowCommands : ItemsControl
{
    /// <summary>The host of the command items.</summary>
    public ItemsControl ItemsControl => this;
}

/// <summary>The ribbon: its tabs are the items of a tab control.</summary>
public class Ribbon : TabControl
{
    public event SelectionChangedEventHandler SelectedTabChanged
    {
        add => SelectionChanged += value;
        remove => SelectionChanged -= value;
    }
}

/// <summary>A tab of the ribbon: its groups, shown side by side.</summary>
[ContentProperty(nameof(Groups))]
public class RibbonTabItem : TabItem
{
    public RibbonTabItem()
    {
        Content = new ItemsControl { ItemsSource = Groups };
    }

    public System.Collections.ObjectModel.ObservableCollection<RibbonGroupBox> Groups { get; } = new System.Collections.ObjectModel.ObservableCollection<RibbonGroupBox>();
}

/// <summary>A group of a ribbon tab's controls, under its header.</summary>
public class RibbonGroupBox : HeaderedItemsControl
{
}

/// <summary>A combo box of the ribbon: the WPF combo box.</summary>
public class ComboBox : System.Windows.Controls.ComboBox
{
}

/// <summary>A button with a header.</summary>
public class Button : System.Windows.Controls.Button, IHeaderedControl
{
    public object Header
    {
        get => Content;
        set => Content = value;
    }
}

/// <summary>A button that opens a drop-down popup with its items (the ribbon's menus, the Data Loader's partition menu).</summary>
public class DropDownButton : ItemsControl, IHeaderedControl
{
    public static readonly DependencyProperty HeaderProperty =
        DependencyProperty.Register(nameof(Header), typeof(object), typeof(DropDownButton));

    public object Header
    {
        get => GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public Popup DropDownPopup { get; } = new Popup();

    public event EventHandler DropDownOpened;

    protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
    {
        base.OnMouseLeftButtonUp(e);
        DropDownPopup.IsOpen = true;
        DropDownOpened?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>The message box in the ribbon's style: the WPF message box.</summary>
public static class MessageBox
{
    public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) =>
        System.Windows.MessageBox.Show(messageBoxText, caption, button, icon);
}

/// <summary>A menu item of the ribbon's menus: the WPF menu item.</summary>
public class MenuItem : System.Windows.Controls.MenuItem
{
}

/// <summary>A separator between groups of menu items: the WPF separator.</summary>
public class GroupSeparatorMenuItem : Separator
{
}

// Compile-only stand-in for AvalonDock (WPF docking), which no registry serves: the docking manager with its theme, the
// themes and the layout (root, panels, panes, documents and anchorables) that 062's theme bootstrap and the WPF Query Tool
// window name, on the plain WPF controls: the layout is a tree of elements kept in memory, and the manager raises the
// events that the window handles when a document is closed. WPF does not run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://github.com/Dirkster99/AvalonDock", "AvalonDock")]
[assembly: XmlnsDefinition("https://github.com/Dirkster99/AvalonDock", "AvalonDock.Layout")]
[assembly: XmlnsDefinition("https://github.com/Dirkster99/AvalonDock", "AvalonDock.Controls")]
[assembly: XmlnsDefinition("https://github.com/Dirkster99/AvalonDock", "AvalonDock.Themes")]

namespace AvalonDock
{
    /// <summary>
    /// The host of the docked panes: its layout (the root of panes, documents and anchorables), the documents and tool
    /// panes bound to it, and the theme it is drawn in.
    /// </summary>
    [ContentProperty(nameof(Layout))]
    public class DockingManager : Control
    {
        public static readonly DependencyProperty LayoutProperty =
            DependencyProperty.Register(nameof(Layout), typeof(Layout.LayoutRoot), typeof(DockingManager), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty DocumentsSourceProperty =
            DependencyProperty.Register(nameof(DocumentsSource), typeof(IEnumerable), typeof(DockingManager));

        public static readonly DependencyProperty AnchorablesSourceProperty =
            DependencyProperty.Register(nameof(AnchorablesSource), typeof(IEnumerable), typeof(DockingManager));

        public static readonly DependencyProperty LayoutItemContainerStyleProperty =
            DependencyProperty.Register(nameof(LayoutItemContainerStyle), typeof(Style), typeof(DockingManager));

        public static readonly DependencyProperty DocumentContextMenuProperty =
            DependencyProperty.Register(nameof(DocumentContextMenu), typeof(ContextMenu), typeof(DockingManager));

        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.Register(nameof(Theme), typeof(Themes.Theme), typeof(DockingManager));

        public Layout.LayoutRoot Layout
        {
            get => (Layout.LayoutRoot)GetValue(LayoutProperty);
            set => SetValue(LayoutProperty, value);
        }

        public IEnumerable DocumentsSource
        {
            get => (IEnumerable)GetValue(DocumentsSourceProperty);
            set => SetValue(DocumentsSourceProperty, value);
        }

        public IEnumerable AnchorablesSource
        {
            get => (IEnumerable)GetValue(AnchorablesSourceProperty);
            set => SetValue(AnchorablesSourceProperty, value);
        }

        public Style LayoutItemContainerStyle
        {
            get => (Style)GetValue(LayoutItemContainerStyleProperty);
            set => SetValue(LayoutItemContainerStyleProperty, value);
        }

        public ContextMenu DocumentContextMenu
        {
            get => (ContextMenu)GetValue(DocumentContextMenuProperty);
            set => SetValue(DocumentContextMenuProperty, value);
        }

        public Themes.Theme Theme
        {
            get => (Themes.Theme)GetValue(ThemeProperty);
            set => SetValue(ThemeProperty, value);
        }

        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;

        public event EventHandler<DocumentClosedEventArgs> DocumentClosed;

        public event EventHandler<ContentFloatingEventArgs> ContentFloating;

        public event EventHandler<ContentDockedEventArgs> ContentDocked;

        public event EventHandler<LayoutFloatingWindowControlClosedEventArgs> LayoutFloatingWindowControlClosed;

        /// <summary>Closes a document: asks the handlers of DocumentClosing, then removes it and tells DocumentClosed.</summary>
        public bool CloseDocument(Layout.LayoutDocument document)
        {
            var closing = new DocumentClosingEventArgs(document);
            DocumentClosing?.Invoke(this, closing);
            if (closing.Cancel)
            {
                return false;
            }

            document.Parent?.RemoveChild(document);
            DocumentClosed?.Invoke(this, new DocumentClosedEventArgs(document));
            return true;
        }

        /// <summary>Floats a content in a window of its own.</summary>
        public void Float(Layout.LayoutContent content)
        {
            content.IsFloating = true;
            ContentFloating?.Invoke(this, new ContentFloatingEventArgs(content));
        }

        /// <summary>Docks a floating content again.</summary>
        public void Dock(Layout.LayoutContent content)
        {
            content.IsFloating = false;
            ContentDocked?.Invoke(this, new ContentDockedEventArgs(content));
            LayoutFloatingWindowControlClosed?.Invoke(this, new LayoutFloatingWindowControlClosedEventArgs(content));
        }
    }

    /// <summary>A document about to be closed: a handler may cancel.</summary>
    public class DocumentClosingEventArgs : CancelEventArgs
    {
        public DocumentClosingEventArgs(Layout.LayoutDocument document) => Document = document;

        public Layout.LayoutDocument Document { get; }
    }

    /// <summary>A document that was closed.</summary>
    public class DocumentClosedEventArgs : EventArgs
    {
        public DocumentClosedEventArgs(Layout.LayoutDocument document) => Document = document;

        public Layout.LayoutDocument Document { get; }
    }

    /// <summary>A content that is floated out of the window.</summary>
    public class ContentFloatingEventArgs : EventArgs
    {
        public ContentFloatingEventArgs(Layout.LayoutContent content) => Content = content;

        public Layout.LayoutContent Content { get; }
    }

    /// <summary>A floating content docked again.</summary>
    public class ContentDockedEventArgs : EventArgs
    {
        public ContentDockedEventArgs(Layout.LayoutContent content) => Content = content;

        public Layout.LayoutContent Content { get; }
    }

    /// <summary>The window of a floating content closed.</summary>
    public class LayoutFloatingWindowControlClosedEventArgs : EventArgs
    {
        public LayoutFloatingWindowControlClosedEventArgs(Layout.LayoutContent content) => Content = content;

        public Layout.LayoutContent Content { get; }
    }
}

namespace AvalonDock.Controls
{
    /// <summary>The control of a layout content (a document's or a pane's tab): its model and its title.</summary>
    public class LayoutItem : FrameworkElement
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(LayoutItem));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>The layout content's own content (the view model).</summary>
        public object Model { get; set; }

        public AvalonDock.Layout.LayoutContent LayoutElement { get; set; }
    }
}

namespace AvalonDock.Themes
{
    /// <summary>The look of a docking manager.</summary>
    public abstract class Theme
    {
    }

    /// <summary>The light look.</summary>
    public class GenericTheme : Theme
    {
    }

    /// <summary>The dark look.</summary>
    public class Vs2013DarkTheme : Theme
    {
    }
}

namespace AvalonDock.Layout
{
    /// <summary>An element of the layout tree.</summary>
    public interface ILayoutElement
    {
        ILayoutContainer Parent { get; }
    }

    /// <summary>An element of the layout that holds others.</summary>
    public interface ILayoutContainer : ILayoutElement
    {
        IEnumerable<ILayoutElement> Children { get; }

        void RemoveChild(ILayoutElement element);
    }

    /// <summary>The base of the layout's elements.</summary>
    public abstract class LayoutElement : DependencyObject, ILayoutElement
    {
        public ILayoutContainer Parent { get; internal set; }
    }

    /// <summary>An element of the layout with children of one kind, in order.</summary>
    [ContentProperty(nameof(Children))]
    public abstract class LayoutGroup<T> : LayoutElement, ILayoutContainer where T : class, ILayoutElement
    {
        private readonly ObservableCollection<T> children = new ObservableCollection<T>();

        protected LayoutGroup()
        {
            children.CollectionChanged += (sender, args) =>
            {
                if (args.NewItems != null)
                {
                    foreach (T child in args.NewItems)
                    {
                        if (child is LayoutElement element)
                        {
                            element.Parent = this;
                        }
                    }
                }
            };
        }

        public ObservableCollection<T> Children => children;

        IEnumerable<ILayoutElement> ILayoutContainer.Children => children;

        public void RemoveChild(ILayoutElement element)
        {
            if (element is T child)
            {
                children.Remove(child);
            }
        }
    }

    /// <summary>The root of the layout: its root panel.</summary>
    [ContentProperty(nameof(RootPanel))]
    public class LayoutRoot : LayoutElement, ILayoutContainer
    {
        private LayoutPanel rootPanel;

        public LayoutPanel RootPanel
        {
            get => rootPanel;
            set
            {
                rootPanel = value;
                if (value != null)
                {
                    value.Parent = this;
                }
            }
        }

        public IEnumerable<ILayoutElement> Children
        {
            get
            {
                if (rootPanel != null)
                {
                    yield return rootPanel;
                }
            }
        }

        public void RemoveChild(ILayoutElement element)
        {
            if (ReferenceEquals(element, rootPanel))
            {
                rootPanel = null;
            }
        }
    }

    /// <summary>A panel of panes, side by side or one above the other.</summary>
    public class LayoutPanel : LayoutGroup<ILayoutElement>
    {
        public Orientation Orientation { get; set; }
    }

    /// <summary>The pane of the documents.</summary>
    public class LayoutDocumentPane : LayoutGroup<LayoutContent>
    {
    }

    /// <summary>A pane of anchorables (tool panes), with its height when docked.</summary>
    public class LayoutAnchorablePane : LayoutGroup<LayoutAnchorable>
    {
        public GridLength DockHeight { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    /// <summary>A pane's or document's content in the layout.</summary>
    public abstract class LayoutContent : LayoutElement
    {
        public string Title { get; set; }

        public object Content { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>The place and size of the content's window when it floats.</summary>
        public double FloatingLeft { get; set; }

        public double FloatingTop { get; set; }

        public double FloatingWidth { get; set; }

        public double FloatingHeight { get; set; }

        /// <summary>Whether the content floats in a window of its own.</summary>
        public bool IsFloating { get; set; }
    }

    /// <summary>A document of the layout.</summary>
    public class LayoutDocument : LayoutContent
    {
    }

    /// <summary>A tool pane of the layout.</summary>
    public class LayoutAnchorable : LayoutContent
    {
    }

    /// <summary>The walks of the layout tree.</summary>
    public static class Extensions
    {
        /// <summary>The elements below the element, depth first.</summary>
        public static IEnumerable<ILayoutElement> Descendents(this ILayoutElement element)
        {
            if (element is ILayoutContainer container)
            {
                foreach (ILayoutElement child in container.Children)
                {
                    yield return child;
                    foreach (ILayoutElement below in child.Descendents())
                    {
                        yield return below;
                    }
                }
            }
        }
    }
}

/*
 * Builds two parts of the main window's visual tree in code. The first is a header grid with a
 * logo tile, a title line and a partitions line. The second is a horizontal row with a
 * folder-or-file icon and a path. Each builder makes a context from the given service provider,
 * then handles each control the same way: begin its initialization, push it as the current parent
 * while its properties and bindings are set, then pop it and end initialization, so the context's
 * parent stack follows the nesting being built. Two shared helpers attach either a compiled
 * property binding, optionally negated, or a dynamic resource binding.
 */
using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Data;
using Avalonia.Data.Core;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Media;
using CompiledAvaloniaXaml;

namespace Draritix.Drive.App;

public partial class MainWindow : Window
{
    private partial class MainWindowXamlBuilder
    {
        /// <summary>
        /// Returns the finished grid as an object. Every push onto the context's parent stack is
        /// matched by a pop before the return, so the stack is back where it started.
        /// </summary>
        public static object BuildHeaderGrid(IServiceProvider p)
        {
            XamlIlContext.Context<MainWindow> context = CreateContext(p);
            var grid = new Grid();
            context.IntermediateRoot = grid;
            ((ISupportInitialize)grid).BeginInit();
            context.PushParent(grid);

            var columnDefinitions = new ColumnDefinitions();
            columnDefinitions.Capacity = 2;
            // For an Auto column the 0.0 value plays no part: column 0 takes the logo tile's
            // desired width, and the single star column gets all remaining width.
            columnDefinitions.Add(new ColumnDefinition(new GridLength(0.0, GridUnitType.Auto)));
            columnDefinitions.Add(new ColumnDefinition(new GridLength(1.0, GridUnitType.Star)));
            grid.ColumnDefinitions = columnDefinitions;
            // Three units of space above and below the header, none at the sides.
            grid.Margin = new Thickness(0.0, 3.0, 0.0, 3.0);

            // Logo tile.
            var border = new Border();
            ((ISupportInitialize)border).BeginInit();
            // No column is set on the tile, so it stays in column 0, the Auto column.
            grid.Children.Add(border);
            context.PushParent(border);
            border.Classes.Add("logotile");
            AutomationProperties.SetAccessibilityView(border, AccessibilityView.Content);
            border.Margin = new Thickness(0.0, 0.0, 10.0, 0.0);

            var image = new Image();
            ((ISupportInitialize)image).BeginInit();
            border.Child = image;
            context.PushParent(image);
            AutomationProperties.SetAccessibilityView(image, AccessibilityView.Content);
            BindToProperty(context, image, RemoteImage.UrlProperty, XamlIlHelpers.ConnectionIconUrlInfo(), false);
            // Width and height read the same resource key, so the logo stays square and follows
            // the resource if it changes at run time.
            BindToResource(context, image, Layoutable.WidthProperty, "LogoSize");
            BindToResource(context, image, Layoutable.HeightProperty, "LogoSize");
            context.PopParent();
            ((ISupportInitialize)image).EndInit();

            context.PopParent();
            ((ISupportInitialize)border).EndInit();

            // Texts.
            var stackPanel = new StackPanel();
            ((ISupportInitialize)stackPanel).BeginInit();
            grid.Children.Add(stackPanel);
            context.PushParent(stackPanel);
            // Column 1 is the star column, so the texts take all width left after the logo and
            // wrap within it.
            Grid.SetColumn(stackPanel, 1);
            stackPanel.VerticalAlignment = VerticalAlignment.Center;

            var titleText = new TextBlock();
            ((ISupportInitialize)titleText).BeginInit();
            stackPanel.Children.Add(titleText);
            context.PushParent(titleText);
            titleText.TextWrapping = TextWrapping.Wrap;

            // The title inlines are, in order: the platform name in semi-bold, a space, " · ", a
            // space, and the container name. With platform "A" and container "B", the title reads
            // "A  ·  B", with two spaces on each side of the dot, because the separator text has
            // its own spaces.
            var platformRun = new Run();
            ((ISupportInitialize)platformRun).BeginInit();
            context.PushParent(platformRun);
            BindToProperty(context, platformRun, Run.TextProperty, XamlIlHelpers.PlatformNameInfo(), false);
            platformRun.FontWeight = FontWeight.SemiBold;
            context.PopParent();
            ((ISupportInitialize)platformRun).EndInit();
            // Runs are added to the inlines only after their initialization ends, while the
            // controls above are added to their parents before their properties are set.
            titleText.Inlines.Add(platformRun);

            titleText.Inlines.Add(" ");

            var separatorRun = new Run();
            ((ISupportInitialize)separatorRun).BeginInit();
            // The separator is fixed text with no binding, so it needs no push onto the parent
            // stack.
            separatorRun.Text = " · ";
            ((ISupportInitialize)separatorRun).EndInit();
            titleText.Inlines.Add(separatorRun);

            titleText.Inlines.Add(" ");

            var containerRun = new Run();
            ((ISupportInitialize)containerRun).BeginInit();
            context.PushParent(containerRun);
            BindToProperty(context, containerRun, Run.TextProperty, XamlIlHelpers.ContainerNameInfo(), false);
            context.PopParent();
            ((ISupportInitialize)containerRun).EndInit();
            titleText.Inlines.Add(containerRun);

            context.PopParent();
            ((ISupportInitialize)titleText).EndInit();

            var partitionsText = new TextBlock();
            ((ISupportInitialize)partitionsText).BeginInit();
            stackPanel.Children.Add(partitionsText);
            context.PushParent(partitionsText);
            // The "quiet" and "small" classes let styles elsewhere restyle this line apart from
            // the title.
            partitionsText.Classes.Add("quiet");
            partitionsText.Classes.Add("small");
            BindToProperty(context, partitionsText, TextBlock.TextProperty, XamlIlHelpers.PartitionsTextInfo(), false);
            partitionsText.TextWrapping = TextWrapping.Wrap;
            context.PopParent();
            ((ISupportInitialize)partitionsText).EndInit();

            context.PopParent();
            ((ISupportInitialize)stackPanel).EndInit();

            context.PopParent();
            ((ISupportInitialize)grid).EndInit();
            return grid;
        }

        /// <summary>
        /// Returns a horizontal row with 10 units between the icon and the path text.
        /// </summary>
        public static object BuildIconStack(IServiceProvider p)
        {
            XamlIlContext.Context<MainWindow> context = CreateContext(p);
            var stackPanel = new StackPanel();
            context.IntermediateRoot = stackPanel;
            ((ISupportInitialize)stackPanel).BeginInit();
            context.PushParent(stackPanel);
            stackPanel.Orientation = Orientation.Horizontal;
            stackPanel.Spacing = 10.0;

            // Folder or file icon.
            var iconPanel = new Panel();
            ((ISupportInitialize)iconPanel).BeginInit();
            // Both icons sit in one Panel, so they share the same space. Their visibility bindings
            // show only one of them at a time.
            stackPanel.Children.Add(iconPanel);
            context.PushParent(iconPanel);

            var folderIcon = new TextBlock();
            ((ISupportInitialize)folderIcon).BeginInit();
            iconPanel.Children.Add(folderIcon);
            context.PushParent(folderIcon);
            folderIcon.Classes.Add("icon");
            BindToResource(context, folderIcon, TextBlock.TextProperty, "IconFolder");
            BindToProperty(context, folderIcon, Visual.IsVisibleProperty, XamlIlHelpers.HitIsFolderInfo(), false);
            context.PopParent();
            ((ISupportInitialize)folderIcon).EndInit();

            var fileIcon = new TextBlock();
            ((ISupportInitialize)fileIcon).BeginInit();
            iconPanel.Children.Add(fileIcon);
            context.PushParent(fileIcon);
            fileIcon.Classes.Add("icon");
            BindToResource(context, fileIcon, TextBlock.TextProperty, "IconFile");
            // The same folder flag is negated here. When the flag is true, the folder icon shows
            // and the file icon hides; when it is false, the reverse.
            BindToProperty(context, fileIcon, Visual.IsVisibleProperty, XamlIlHelpers.HitIsFolderInfo(), true);
            context.PopParent();
            ((ISupportInitialize)fileIcon).EndInit();

            context.PopParent();
            ((ISupportInitialize)iconPanel).EndInit();

            // Path.
            var pathText = new TextBlock();
            ((ISupportInitialize)pathText).BeginInit();
            stackPanel.Children.Add(pathText);
            context.PushParent(pathText);
            BindToProperty(context, pathText, TextBlock.TextProperty, XamlIlHelpers.HitPathInfo(), false);
            pathText.TextWrapping = TextWrapping.Wrap;
            context.PopParent();
            ((ISupportInitialize)pathText).EndInit();

            context.PopParent();
            ((ISupportInitialize)stackPanel).EndInit();
            return stackPanel;
        }

        /// <summary>
        /// Builds a one-step binding path to the given property. It reads that property through a
        /// change-notification accessor, so the target updates when the source raises a property
        /// change. When negate is set, a Not step is placed ahead of the property, so the target
        /// receives the inverted value.
        /// </summary>
        private static void BindToProperty(XamlIlContext.Context<MainWindow> context, AvaloniaObject target, AvaloniaProperty property, IPropertyInfo info, bool negate)
        {
            var builder = new CompiledBindingPathBuilder();
            if (negate)
            {
                builder = builder.Not();
            }

            var path = builder.Property(info, PropertyInfoAccessorFactory.CreateInpcPropertyAccessor).Build();
            // The target property is set only while the binding value is provided, then cleared,
            // so a later call does not see a stale target.
            context.ProvideTargetProperty = property;
            BindingBase binding = new CompiledBindingExtension(path).ProvideValue(context);
            context.ProvideTargetProperty = null;
            target.Bind(property, binding);
        }

        /// <summary>
        /// Uses the same set-provide-clear pattern on the context, so the property tracks the
        /// resource with this key, including later changes to it.
        /// </summary>
        private static void BindToResource(XamlIlContext.Context<MainWindow> context, AvaloniaObject target, AvaloniaProperty property, string resourceKey)
        {
            context.ProvideTargetProperty = property;
            BindingBase binding = new DynamicResourceExtension(resourceKey).ProvideValue(context);
            context.ProvideTargetProperty = null;
            target.Bind(property, binding);
        }
    }
}

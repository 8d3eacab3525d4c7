/*
 * Builds, in code, the visual tree for one file row of the main window's list. The row is a
 * four-column grid holding the file tile with name and subtitle, the size text, an overlay of
 * status icons and a button that opens an actions menu. Every displayed value comes from bindings
 * resolved against the row's DataContext, so one tree fits any item exposing the bound paths. Menu
 * handlers come from the MainWindow that the service provider reports as root object. Translated
 * text goes through SetTranslated, which accepts either a binding or a plain value.
 */
using System;
using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;

namespace Draritix.Drive.App {

    public partial class MainWindow : Window {
        private partial class MainWindowXamlBuilder {
            /// <summary>
            /// Returns the row grid. The provider must supply an IRootObjectProvider whose root
            /// object is a MainWindow, since the cast on the next lines throws otherwise.
            /// </summary>
            public static object BuildContent(IServiceProvider p) {
                var rootProvider = (IRootObjectProvider)p.GetService(typeof(IRootObjectProvider));
                var window = (MainWindow)rootProvider.RootObject;

                // The star column holds tile and name and takes the remaining width; fixed 110, 70
                // and 44 pixel columns follow for size, status and the menu button. For example,
                // an 800 pixel row leaves 576 pixels for column 0.
                var row = new Grid {
                    ColumnDefinitions = new ColumnDefinitions("*,110,70,44")
                };

                var fileGrid = new Grid {
                    ColumnDefinitions = new ColumnDefinitions("Auto,*"),
                    Margin = new Thickness(0, 0, 12, 0)
                };
                // The tooltip shows the full path, because the visible name may be cut off with an
                // ellipsis.
                fileGrid.Bind(ToolTip.TipProperty, new Binding("FullPath"));
                row.Children.Add(fileGrid);

                var iconTile = new Border { Margin = new Thickness(0, 0, 12, 0) };
                iconTile.Classes.Add("filetile");
                var fileIcon = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center };
                fileIcon.Classes.Add("icon");
                // The converter turns the item's IconKey into the text this glyph displays.
                fileIcon.Bind(TextBlock.TextProperty, new Binding("IconKey") { Converter = ThemeResource.Converter });
                iconTile.Child = fileIcon;
                fileGrid.Children.Add(iconTile);

                var nameStack = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
                Grid.SetColumn(nameStack, 1);
                var nameText = new TextBlock {
                    FontWeight = FontWeight.SemiBold,
                    TextTrimming = TextTrimming.CharacterEllipsis
                };
                nameText.Bind(TextBlock.TextProperty, new Binding("Name"));
                nameStack.Children.Add(nameText);
                var subtitleText = new TextBlock {
                    TextTrimming = TextTrimming.CharacterEllipsis,
                    TextWrapping = TextWrapping.NoWrap
                };
                subtitleText.Classes.Add("quiet");
                subtitleText.Classes.Add("small");
                subtitleText.Bind(TextBlock.TextProperty, new Binding("Subtitle"));
                nameStack.Children.Add(subtitleText);
                fileGrid.Children.Add(nameStack);

                var sizeText = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
                Grid.SetColumn(sizeText, 1);
                sizeText.Bind(TextBlock.TextProperty, new Binding("SizeText"));
                row.Children.Add(sizeText);

                // A Panel places all three icons in the same cell, so which ones appear depends
                // only on the bound flags.
                var statusPanel = new Panel { HorizontalAlignment = HorizontalAlignment.Left };
                Grid.SetColumn(statusPanel, 2);
                statusPanel.Children.Add(CreateStatusIcon(p, "good", "IconDone", "IsDone", "fenladex_drv_done"));
                statusPanel.Children.Add(CreateStatusIcon(p, "spin", "IconSync", "IsBusy", "fenladex_drv_busy"));
                statusPanel.Children.Add(CreateStatusIcon(p, "attention", "IconWarning", "IsFailed", "fenladex_drv_failed_see_the_notifications"));
                row.Children.Add(statusPanel);

                var moreButton = new Button();
                Grid.SetColumn(moreButton, 3);
                moreButton.Classes.Add("round");
                moreButton.Classes.Add("small");
                SetTranslated(p, moreButton, ToolTip.TipProperty, "fenladex_drv_more_actions");
                SetTranslated(p, moreButton, AutomationProperties.NameProperty, "fenladex_drv_more_actions");

                var menu = new MenuFlyout();
                // An empty Binding has no path, so this item's Tag receives the row's DataContext
                // itself rather than one of its properties.
                menu.Items.Add(CreateMenuItem(p, "fenladex_drv_details", new Binding(), window.OnRefreshClickedAsync));
                menu.Items.Add(CreateMenuItem(p, "fenladex_drv_open_in_file_explorer", new Binding("FullPath"), window.OnRevealInExplorerClicked));
                menu.Items.Add(CreateMenuItem(p, "fenladex_drv_copy_path", new Binding("FullPath"), window.OnFilterChangedAsync));

                var allowChangesItem = new MenuItem();
                SetTranslated(p, allowChangesItem, MenuItem.HeaderProperty, "fenladex_drv_allow_changes_menu");
                // The item stays in the menu but is hidden while NeedsChangesAllowed is false.
                allowChangesItem.Bind(Visual.IsVisibleProperty, new Binding("NeedsChangesAllowed"));
                allowChangesItem.AddHandler(MenuItem.ClickEvent, window.OnShowErrorsClicked, RoutingStrategies.Direct | RoutingStrategies.Bubble);
                menu.Items.Add(allowChangesItem);

                moreButton.Flyout = menu;

                var moreIcon = new TextBlock();
                moreIcon.Classes.Add("icon");
                moreIcon.Classes.Add("smallicon");
                BindIcon(moreIcon, "IconMore");
                moreButton.Content = moreIcon;
                row.Children.Add(moreButton);

                return row;
            }

            /// <summary>
            /// One translation key feeds both the tooltip and the accessible name, so pointer and
            /// screen-reader users get the same text.
            /// </summary>
            private static TextBlock CreateStatusIcon(IServiceProvider p, string className, string resourceKey, string visibilityPath, string textKey) {
                var icon = new TextBlock();
                icon.Classes.Add("icon");
                icon.Classes.Add(className);
                BindIcon(icon, resourceKey);
                icon.Bind(Visual.IsVisibleProperty, new Binding(visibilityPath));
                SetTranslated(p, icon, ToolTip.TipProperty, textKey);
                // Places the glyph in the content view of the automation tree, where its
                // translated name is exposed.
                AutomationProperties.SetAccessibilityView(icon, AccessibilityView.Content);
                SetTranslated(p, icon, AutomationProperties.NameProperty, textKey);
                return icon;
            }

            /// <summary>
            /// The Tag holds the bound value for each item. Registering for both Direct and Bubble
            /// lets the handler run whether the click is raised on the item itself or bubbles up
            /// from a child.
            /// </summary>
            private static MenuItem CreateMenuItem(IServiceProvider p, string headerKey, BindingBase tagBinding, EventHandler<RoutedEventArgs> handler) {
                var item = new MenuItem();
                SetTranslated(p, item, MenuItem.HeaderProperty, headerKey);
                item.Bind(Control.TagProperty, tagBinding);
                item.AddHandler(MenuItem.ClickEvent, handler, RoutingStrategies.Direct | RoutingStrategies.Bubble);
                return item;
            }

            private static void BindIcon(TextBlock textBlock, string resourceKey) {
                // Binding to the resource observable instead of looking the key up once keeps the
                // glyph in step if the resource behind the key changes, or only becomes reachable
                // after the control joins the tree.
                textBlock.Bind(TextBlock.TextProperty, textBlock.GetResourceObservable(resourceKey));
            }

            private static void SetTranslated(IServiceProvider p, AvaloniaObject target, AvaloniaProperty property, string key) {
                // The extension may return a binding, which has to be attached with Bind to stay
                // live, or a finished value, which SetValue stores directly.
                object value = new TrExtension(key).ProvideValue(p);
                if (value is BindingBase binding) {
                    target.Bind(property, binding);
                }
                else {
                    target.SetValue(property, value);
                }
            }
        }
    }

}

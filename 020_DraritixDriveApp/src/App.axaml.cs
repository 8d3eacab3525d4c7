/*
 * Builds the application's whole look in code. PopulateApplication sets the theme variant,
 * installs the compiled resources, adds the Fluent theme and then appends a long run of styles,
 * each built by CreateStyle from a selector and a list of setters. Most setters come from
 * ResourceSetter, so values are looked up by key at runtime instead of being fixed here.
 * CreateRotation supplies the endless turn used by the two spinning styles. Styles are appended in
 * a fixed order, and where several match the same control and property, the one added later wins,
 * so the sequence itself decides which look applies in combined states.
 */
using System;

using Avalonia;
using Avalonia.Animation;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Transformation;
using Avalonia.Styling;
using Avalonia.Themes.Fluent;

namespace Draritix.Drive.App;

public partial class App : Avalonia.Application
{
    /// <summary>
    /// Takes the service provider that both the compiled resource loader and the Fluent theme need,
    /// and changes app in place rather than returning anything.
    /// </summary>
    private static void PopulateApplication(IServiceProvider serviceProvider, App app)
    {
        // Default lets the application follow the platform's light or dark setting, and the
        // dynamic resource setters below resolve again when that variant changes.
        app.RequestedThemeVariant = ThemeVariant.Default;

        // A fresh dictionary replaces any existing Resources, and the compiled resources are
        // merged into it rather than assigned as the dictionary itself.
        var resources = new ResourceDictionary();
        resources.MergedDictionaries.Add(CompiledAvaloniaXaml.ResourceLoader.BuildResources(serviceProvider));
        app.Resources = resources;

        // One immutable transparent brush is shared by every setter below that clears a
        // background; since it cannot be changed, sharing it between controls carries no state
        // from one to another.
        var transparent = new ImmutableSolidColorBrush(Colors.Transparent);

        // The theme is added first, so each custom style appended after it overrides the theme's
        // values for the properties that style sets.
        app.Styles.Add(new FluentTheme(serviceProvider));

        // Card borders take background, corner radius and padding from resource keys, so changing
        // those resources restyles every card at once.
        app.Styles.Add(CreateStyle(x => x.OfType<Border>().Class("card"),
            ResourceSetter(Border.BackgroundProperty, "CardBrush"),
            ResourceSetter(Border.CornerRadiusProperty, "CardCornerRadius"),
            ResourceSetter(Decorator.PaddingProperty, "CardPadding")));

        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("title"),
            ResourceSetter(TextBlock.FontSizeProperty, "TitleFontSize")));

        // Headings combine a resource-driven size with a fixed SemiBold weight that no resource
        // controls.
        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("heading"),
            ResourceSetter(TextBlock.FontSizeProperty, "HeadingFontSize"),
            new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold)));

        // Quiet text is dimmed through opacity rather than a different brush, and it wraps, so
        // long secondary text breaks onto new lines instead of running past its container.
        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("quiet"),
            ResourceSetter(Visual.OpacityProperty, "QuietOpacity"),
            new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("small"),
            ResourceSetter(TextBlock.FontSizeProperty, "SmallFontSize")));

        // Icon glyphs get their own font family and size and are centred vertically. They are
        // marked as raw for accessibility, so assistive tools skip the glyph characters.
        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("icon"),
            ResourceSetter(TextBlock.FontFamilyProperty, "IconFontFamily"),
            ResourceSetter(TextBlock.FontSizeProperty, "IconFontSize"),
            new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
            new Setter(AutomationProperties.AccessibilityViewProperty, AccessibilityView.Raw)));

        // Matches only TextBlocks with both icon and smallicon. It is added after the plain icon
        // style, so its size replaces IconFontSize on the same element.
        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("icon").Class("smallicon"),
            ResourceSetter(TextBlock.FontSizeProperty, "SmallIconFontSize")));

        // Icons inside nav lists, navlink buttons and big buttons all use IconBrush. Each context
        // needs its own style because the three selectors differ in the ancestor they require.
        app.Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("nav").Descendant().OfType<TextBlock>().Class("icon"),
            ResourceSetter(TextBlock.ForegroundProperty, "IconBrush")));

        app.Styles.Add(CreateStyle(x => x.OfType<Button>().Class("navlink").Descendant().OfType<TextBlock>().Class("icon"),
            ResourceSetter(TextBlock.ForegroundProperty, "IconBrush")));

        app.Styles.Add(CreateStyle(x => x.OfType<Button>().Class("big").Descendant().OfType<TextBlock>().Class("icon"),
            ResourceSetter(TextBlock.ForegroundProperty, "IconBrush")));

        // Added after the nav icon style, so an icon that is both inside a nav list and marked
        // shows BarBrush, not IconBrush.
        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("icon").Class("mark"),
            ResourceSetter(TextBlock.ForegroundProperty, "BarBrush")));

        // Acts as a selection state. While the containing ListBoxItem has the selected
        // pseudo-class, its mark icons switch to the accent brush, because this style comes after
        // the plain mark style. When the item is deselected, they fall back to BarBrush.
        app.Styles.Add(CreateStyle(x => x.OfType<ListBoxItem>().Class(":selected").Descendant().OfType<TextBlock>().Class("icon").Class("mark"),
            ResourceSetter(TextBlock.ForegroundProperty, "SystemControlHighlightListAccentLowBrush")));

        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("icon").Class("status"),
            ResourceSetter(TextBlock.FontSizeProperty, "StatusIconFontSize")));

        // Empty-state icons are also centred horizontally within their parent.
        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("icon").Class("empty"),
            ResourceSetter(TextBlock.FontSizeProperty, "EmptyStateIconFontSize"),
            new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center)));

        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("faint"),
            ResourceSetter(Visual.OpacityProperty, "FaintOpacity")));

        // Width and height read the same key, which keeps the logo square. The fixed 10-unit right
        // margin spaces the logo from whatever follows it.
        app.Styles.Add(CreateStyle(x => x.OfType<Image>().Class("platformlogo"),
            ResourceSetter(Layoutable.WidthProperty, "PlatformLogoSize"),
            ResourceSetter(Layoutable.HeightProperty, "PlatformLogoSize"),
            new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 10, 0)),
            new Setter(AutomationProperties.AccessibilityViewProperty, AccessibilityView.Raw)));

        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("oncolour"),
            ResourceSetter(TextBlock.ForegroundProperty, "OnColourBrush")));

        app.Styles.Add(CreateStyle(x => x.OfType<TextBox>().Class("search"),
            ResourceSetter(TemplatedControl.CornerRadiusProperty, "SearchCornerRadius"),
            ResourceSetter(Layoutable.MinHeightProperty, "SearchMinHeight"),
            ResourceSetter(TemplatedControl.PaddingProperty, "SearchPadding"),
            new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

        // Round buttons drop their border and background, take a square size from one key and
        // rounding from another, and centre their content. The 10-unit left margin separates them
        // from the element before them.
        app.Styles.Add(CreateStyle(x => x.OfType<Button>().Class("round"),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            ResourceSetter(Layoutable.WidthProperty, "RoundButtonSize"),
            ResourceSetter(Layoutable.HeightProperty, "RoundButtonSize"),
            ResourceSetter(TemplatedControl.CornerRadiusProperty, "RoundButtonCornerRadius"),
            new Setter(Layoutable.MarginProperty, new Thickness(10, 0, 0, 0)),
            new Setter(TemplatedControl.BackgroundProperty, transparent),
            new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

        // Matches buttons with both round and small. It must stay after the round style for its
        // smaller size and zero margin to replace the round values.
        app.Styles.Add(CreateStyle(x => x.OfType<Button>().Class("round").Class("small"),
            ResourceSetter(Layoutable.WidthProperty, "SmallRoundButtonSize"),
            ResourceSetter(Layoutable.HeightProperty, "SmallRoundButtonSize"),
            new Setter(Layoutable.MarginProperty, new Thickness(0))));

        app.Styles.Add(CreateStyle(x => x.OfType<Button>().Class("play"),
            ResourceSetter(TemplatedControl.BackgroundProperty, "StartBrush")));

        // While a play button also has the running class, this later style overrides StartBrush
        // with PauseBrush, so toggling the class alone switches the colour.
        app.Styles.Add(CreateStyle(x => x.OfType<Button>().Class("play").Class("running"),
            ResourceSetter(TemplatedControl.BackgroundProperty, "PauseBrush")));

        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("icon").Class("good"),
            ResourceSetter(TextBlock.ForegroundProperty, "GoodBrush")));

        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("icon").Class("attention"),
            ResourceSetter(TextBlock.ForegroundProperty, "AttentionBrush")));

        // Plain TextBlocks with attention also get AttentionBrush, so the class colours ordinary
        // text as well as icons.
        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("attention"),
            ResourceSetter(TextBlock.ForegroundProperty, "AttentionBrush")));

        app.Styles.Add(CreateStyle(x => x.OfType<TextBlock>().Class("icon").Class("paused"),
            ResourceSetter(TextBlock.ForegroundProperty, "PausedBrush")));

        // Centring the transform origin makes the glyph turn about its middle. The starting
        // rotate(0deg) gives the animation a transform of the same kind to interpolate from.
        var spinStyle = CreateStyle(x => x.OfType<TextBlock>().Class("icon").Class("spin"),
            ResourceSetter(TextBlock.ForegroundProperty, "BusyBrush"),
            new Setter(Visual.RenderTransformOriginProperty, new RelativePoint(0.5, 0.5, RelativeUnit.Relative)),
            new Setter(Visual.RenderTransformProperty, TransformOperations.Parse("rotate(0deg)")));
        // An animation attached to a style runs while the selector matches, so adding or removing
        // the spin class starts or stops the endless 1.2-second turn.
        spinStyle.Animations.Add(CreateRotation(TimeSpan.FromSeconds(1.2)));
        app.Styles.Add(spinStyle);

        // The ring is square from one size key and uses round line caps, so the ends of the arc
        // look soft while it spins about its centre.
        var spinRingStyle = CreateStyle(x => x.OfType<Arc>().Class("spinring"),
            ResourceSetter(Layoutable.WidthProperty, "SpinRingSize"),
            ResourceSetter(Layoutable.HeightProperty, "SpinRingSize"),
            ResourceSetter(Shape.StrokeProperty, "BusyBrush"),
            ResourceSetter(Shape.StrokeThicknessProperty, "SpinRingThickness"),
            new Setter(Shape.StrokeLineCapProperty, PenLineCap.Round),
            new Setter(Visual.RenderTransformOriginProperty, new RelativePoint(0.5, 0.5, RelativeUnit.Relative)),
            new Setter(Visual.RenderTransformProperty, TransformOperations.Parse("rotate(0deg)")));
        // The ring completes one turn per second, slightly faster than the spinning icon.
        spinRingStyle.Animations.Add(CreateRotation(TimeSpan.FromSeconds(1)));
        app.Styles.Add(spinRingStyle);

        // Chips are outlined with a one-unit border in the Fluent base-low brush and take their
        // rounding and padding from resources.
        app.Styles.Add(CreateStyle(x => x.OfType<Border>().Class("chip"),
            ResourceSetter(Border.CornerRadiusProperty, "ChipCornerRadius"),
            ResourceSetter(Decorator.PaddingProperty, "ChipPadding"),
            ResourceSetter(Border.BorderBrushProperty, "SystemControlForegroundBaseLowBrush"),
            new Setter(Border.BorderThicknessProperty, new Thickness(1))));

        // Each tile style reads its width and height from a single key, so the tile stays square
        // whatever value the resource holds.
        app.Styles.Add(CreateStyle(x => x.OfType<Border>().Class("brandtile"),
            ResourceSetter(Layoutable.WidthProperty, "BrandTileSize"),
            ResourceSetter(Layoutable.HeightProperty, "BrandTileSize"),
            ResourceSetter(Border.CornerRadiusProperty, "BrandTileCornerRadius"),
            ResourceSetter(Border.BackgroundProperty, "BrandBrush")));

        app.Styles.Add(CreateStyle(x => x.OfType<Border>().Class("databasetile"),
            ResourceSetter(Layoutable.WidthProperty, "DatabaseTileSize"),
            ResourceSetter(Layoutable.HeightProperty, "DatabaseTileSize"),
            ResourceSetter(Border.CornerRadiusProperty, "DatabaseTileCornerRadius"),
            new Setter(Border.BackgroundProperty, transparent)));

        // Logo tiles clip to their bounds, so a child image cannot paint outside the tile.
        app.Styles.Add(CreateStyle(x => x.OfType<Border>().Class("logotile"),
            ResourceSetter(Layoutable.WidthProperty, "LogoTileSize"),
            ResourceSetter(Layoutable.HeightProperty, "LogoTileSize"),
            ResourceSetter(Border.CornerRadiusProperty, "SmallTileCornerRadius"),
            ResourceSetter(Border.BackgroundProperty, "LogoTileBrush"),
            new Setter(Visual.ClipToBoundsProperty, true)));

        app.Styles.Add(CreateStyle(x => x.OfType<Border>().Class("filetile"),
            ResourceSetter(Layoutable.WidthProperty, "FileTileSize"),
            ResourceSetter(Layoutable.HeightProperty, "FileTileSize"),
            ResourceSetter(Border.CornerRadiusProperty, "SmallTileCornerRadius"),
            ResourceSetter(Border.BackgroundProperty, "SystemControlBackgroundBaseLowBrush")));

        app.Styles.Add(CreateStyle(x => x.OfType<Border>().Class("largeavatar"),
            ResourceSetter(Layoutable.WidthProperty, "LargeAvatarSize"),
            ResourceSetter(Layoutable.HeightProperty, "LargeAvatarSize"),
            ResourceSetter(Border.CornerRadiusProperty, "LargeAvatarCornerRadius"),
            ResourceSetter(Border.BackgroundProperty, "AvatarBrush")));

        // The shape comes from the DatabaseGeometry resource. Only the height is set, and Uniform
        // stretch scales the geometry to that height while keeping its aspect ratio, so the width
        // follows from the shape.
        app.Styles.Add(CreateStyle(x => x.OfType<Path>().Class("database"),
            ResourceSetter(Path.DataProperty, "DatabaseGeometry"),
            ResourceSetter(Shape.FillProperty, "IconBrush"),
            ResourceSetter(Layoutable.HeightProperty, "DatabaseIconSize"),
            new Setter(Shape.StretchProperty, Stretch.Uniform)));

        // Row buttons lose their border and take the row brush, rounding and padding shared with
        // rows list items.
        app.Styles.Add(CreateStyle(x => x.OfType<Button>().Class("row"),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            ResourceSetter(TemplatedControl.BackgroundProperty, "RowBrush"),
            ResourceSetter(TemplatedControl.CornerRadiusProperty, "RowCornerRadius"),
            ResourceSetter(TemplatedControl.PaddingProperty, "RowPadding")));

        // Targets the ContentPresenter inside the button's template rather than the button itself,
        // because the Fluent template paints hover and pressed backgrounds on that presenter, and
        // the button's own Background would not show in those states.
        app.Styles.Add(CreateStyle(x => x.OfType<Button>().Class("row").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            ResourceSetter(ContentPresenter.BackgroundProperty, "RowBrushPointerOver")));

        app.Styles.Add(CreateStyle(x => x.OfType<Button>().Class("row").Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            ResourceSetter(ContentPresenter.BackgroundProperty, "RowBrushPressed")));

        // The rows list itself is transparent, so only its items show the row brush.
        app.Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("rows"),
            new Setter(TemplatedControl.BackgroundProperty, transparent)));

        // Each item gets the row look plus an 8-unit gap beneath it, since Thickness(0, 0, 0, 8)
        // is left, top, right and bottom in that order.
        app.Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("rows").Descendant().OfType<ListBoxItem>(),
            ResourceSetter(TemplatedControl.BackgroundProperty, "RowBrush"),
            ResourceSetter(TemplatedControl.CornerRadiusProperty, "RowCornerRadius"),
            ResourceSetter(TemplatedControl.PaddingProperty, "RowPadding"),
            new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 0, 8))));

        app.Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("rows").Descendant().OfType<ListBoxItem>().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            ResourceSetter(ContentPresenter.BackgroundProperty, "RowBrushPointerOver")));

        app.Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("rows").Descendant().OfType<ListBoxItem>().Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            ResourceSetter(ContentPresenter.BackgroundProperty, "RowBrushPressed")));

        // Selected items reuse the pressed brush, so a selected row looks the same as one being
        // pressed.
        app.Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("rows").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            ResourceSetter(ContentPresenter.BackgroundProperty, "RowBrushPressed")));

        // In pick lists, a selected item's presenter is filled with BrandBrush and its foreground
        // switches to OnColourBrush.
        app.Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("pick").Descendant().OfType<ListBoxItem>().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            ResourceSetter(ContentPresenter.BackgroundProperty, "BrandBrush"),
            ResourceSetter(ContentPresenter.ForegroundProperty, "OnColourBrush")));

        // Repeats the selected setters for the selected-and-hovered state, so that combination
        // keeps the brand background and on-colour text.
        app.Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("pick").Descendant().OfType<ListBoxItem>().Class(":selected").Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
            ResourceSetter(ContentPresenter.BackgroundProperty, "BrandBrush"),
            ResourceSetter(ContentPresenter.ForegroundProperty, "OnColourBrush")));

        // Foreground set on the presenter only reaches text that has no foreground of its own.
        // This rule colours every TextBlock in a selected pick item directly, and because it comes
        // after the icon colour styles, it also overrides icons such as good or mark.
        app.Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("pick").Descendant().OfType<ListBoxItem>().Class(":selected").Descendant().OfType<TextBlock>(),
            ResourceSetter(TextBlock.ForegroundProperty, "OnColourBrush")));

        // Navlinks stretch across their container but keep their content left-aligned, so they
        // line up like list entries.
        app.Styles.Add(CreateStyle(x => x.OfType<Button>().Class("navlink"),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            new Setter(TemplatedControl.BackgroundProperty, transparent),
            ResourceSetter(TemplatedControl.CornerRadiusProperty, "PillCornerRadius"),
            ResourceSetter(TemplatedControl.PaddingProperty, "NavLinkPadding"),
            new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
            new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Left)));

        // The account flyout shares the card rounding and uses Fluent chrome and base brushes,
        // with a one-unit border.
        app.Styles.Add(CreateStyle(x => x.OfType<FlyoutPresenter>().Class("account"),
            ResourceSetter(TemplatedControl.CornerRadiusProperty, "CardCornerRadius"),
            ResourceSetter(TemplatedControl.PaddingProperty, "FlyoutPadding"),
            ResourceSetter(TemplatedControl.BackgroundProperty, "SystemControlBackgroundChromeMediumBrush"),
            ResourceSetter(TemplatedControl.BorderBrushProperty, "SystemControlForegroundBaseMediumLowBrush"),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1))));

        // Zero padding and centred content keep the avatar's content in the middle of its square.
        // The 12-unit left margin separates it from the element before it.
        app.Styles.Add(CreateStyle(x => x.OfType<Button>().Class("avatar"),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            ResourceSetter(Layoutable.WidthProperty, "AvatarSize"),
            ResourceSetter(Layoutable.HeightProperty, "AvatarSize"),
            ResourceSetter(TemplatedControl.CornerRadiusProperty, "AvatarCornerRadius"),
            new Setter(Layoutable.MarginProperty, new Thickness(12, 0, 0, 0)),
            new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
            ResourceSetter(TemplatedControl.BackgroundProperty, "AvatarBrush"),
            new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
            new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

        // Big buttons drop the border and share the card rounding, with their own brush and
        // padding.
        app.Styles.Add(CreateStyle(x => x.OfType<Button>().Class("big"),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            ResourceSetter(TemplatedControl.CornerRadiusProperty, "CardCornerRadius"),
            ResourceSetter(TemplatedControl.BackgroundProperty, "BigButtonBrush"),
            ResourceSetter(TemplatedControl.PaddingProperty, "BigButtonPadding")));

        // Link buttons are pill-shaped outlines: transparent inside, with a one-unit base-low
        // border.
        app.Styles.Add(CreateStyle(x => x.OfType<Button>().Class("link"),
            ResourceSetter(TemplatedControl.CornerRadiusProperty, "PillCornerRadius"),
            ResourceSetter(TemplatedControl.PaddingProperty, "LinkButtonPadding"),
            new Setter(TemplatedControl.BackgroundProperty, transparent),
            ResourceSetter(TemplatedControl.BorderBrushProperty, "SystemControlForegroundBaseLowBrush"),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1))));

        app.Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("nav"),
            new Setter(TemplatedControl.BackgroundProperty, transparent)));

        app.Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("partitions").Descendant().OfType<ListBoxItem>(),
            ResourceSetter(TemplatedControl.PaddingProperty, "PartitionRowPadding")));

        // Nav items get pill corners, their own padding and a 2-unit margin above and below, which
        // leaves 4 units between neighbouring items.
        app.Styles.Add(CreateStyle(x => x.OfType<ListBox>().Class("nav").Descendant().OfType<ListBoxItem>(),
            ResourceSetter(TemplatedControl.CornerRadiusProperty, "PillCornerRadius"),
            ResourceSetter(TemplatedControl.PaddingProperty, "NavItemPadding"),
            new Setter(Layoutable.MarginProperty, new Thickness(0, 2, 0, 2))));
    }

    /// <summary>
    /// Uses the Style constructor that takes a selector function and adds the setters in the order
    /// given. With no setters, it yields a style that matches but sets nothing.
    /// </summary>
    private static Style CreateStyle(Func<Selector, Selector> selector, params SetterBase[] setters)
    {
        var style = new Style(selector);

        foreach (var setter in setters)
        {
            style.Setters.Add(setter);
        }

        return style;
    }

    /// <summary>
    /// The dynamic resource extension delays the lookup until runtime and keeps the property
    /// tracking the key, so a theme-variant switch or a replaced resource updates styled controls
    /// without rebuilding the styles.
    /// </summary>
    private static Setter ResourceSetter(AvaloniaProperty property, string resourceKey)
    {
        return new Setter(property, new DynamicResourceExtension(resourceKey));
    }

    /// <summary>
    /// Two keyframes, at the start and end of the duration, interpolate from 0 to 360 degrees.
    /// Because 360 degrees looks the same as 0, the infinite repeat loops without a visible jump.
    /// For example, with 1.2 seconds, the 0.6-second mark shows about 180 degrees.
    /// </summary>
    private static Animation CreateRotation(TimeSpan duration)
    {
        return new Animation
        {
            Duration = duration,
            IterationCount = IterationCount.Infinite,
            Children =
            {
                new KeyFrame
                {
                    Cue = new Cue(0d),
                    Setters = { new Setter(Visual.RenderTransformProperty, TransformOperations.Parse("rotate(0deg)")) }
                },
                new KeyFrame
                {
                    Cue = new Cue(1d),
                    Setters = { new Setter(Visual.RenderTransformProperty, TransformOperations.Parse("rotate(360deg)")) }
                }
            }
        };
    }
}

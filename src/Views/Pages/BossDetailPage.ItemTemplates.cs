/*
 * Builds, in code, the shared item panels and data templates for the page's item lists: horizontal
 * rows for team members, sprites and type icons, a wrapping panel for icon-and-label tiles, and a
 * vertical stack for sections. Each data template ignores its item and namescope arguments and
 * relies on bindings resolved against the DataContext at runtime, so a missing property fails as a
 * binding error rather than a compile error.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Foot_Tracker.Converters;

namespace ProTracker.Companion.Views.Pages;

public partial class BossDetailPage : UserControl
{
    /// <summary>
    /// The factory runs each time a panel is requested, so every items control gets its own
    /// StackPanel instead of sharing one instance.
    /// </summary>
    private static readonly FuncTemplate<Panel?> TeamItemsPanel =
        new(() => new StackPanel { Orientation = Orientation.Horizontal });

    private static readonly FuncDataTemplate<object> TeamMemberTemplate = new((_, _) =>
    {
        var sprite = new Image { Stretch = Stretch.Uniform };
        sprite.Bind(Image.SourceProperty, new Binding("Sprite"));
        // The sprite and the name share the same 44 by 44 cell; the HasSprite and "!HasSprite"
        // bindings show exactly one of them, so the name acts as a fallback when there is no
        // sprite.
        sprite.Bind(Visual.IsVisibleProperty, new Binding("HasSprite"));

        var name = new TextBlock
        {
            FontSize = 9,
            TextWrapping = TextWrapping.Wrap,
            TextAlignment = TextAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            HorizontalAlignment = HorizontalAlignment.Center
        };
        name.Bind(TextBlock.TextProperty, new Binding("Name"));
        name.Bind(Visual.IsVisibleProperty, new Binding("!HasSprite"));
        // A resource observable updates the brush whenever ThemeTextBrush changes, for example on
        // a theme switch; a one-time lookup would keep the old colour.
        name.Bind(TextBlock.ForegroundProperty, name.GetResourceObservable("ThemeTextBrush"));

        return new Panel
        {
            Width = 44,
            Height = 44,
            Children = { sprite, name }
        };
    });

    private static readonly FuncTemplate<Panel?> SpriteItemsPanel =
        new(() => new StackPanel { Orientation = Orientation.Horizontal });

    private static readonly FuncDataTemplate<object> SpriteTemplate = new((_, _) =>
    {
        var image = new Image
        {
            Width = 56,
            Height = 56,
            Stretch = Stretch.Uniform,
            Margin = new Thickness(2)
        };
        image.Bind(Image.SourceProperty, new Binding("Sprite"));
        return image;
    });

    private static readonly FuncTemplate<Panel?> TypeItemsPanel =
        new(() => new StackPanel { Orientation = Orientation.Horizontal, Spacing = 3 });

    private static readonly FuncDataTemplate<object> TypeIconTemplate = new((_, _) =>
    {
        var image = new Image
        {
            Width = 20,
            Height = 20,
            Stretch = Stretch.Uniform
        };
        // With no path, the binding passes the whole item to TypeIconConverter, so the items can
        // be plain values rather than objects with an image property.
        image.Bind(Image.SourceProperty, new Binding { Converter = TypeIconConverter.Instance });
        return image;
    });

    private static readonly FuncTemplate<Panel?> WrapItemsPanel =
        new(() => new WrapPanel());

    /// <summary>
    /// Fixed 64-wide tiles let the WrapPanel flow them into evenly sized rows, and long names wrap
    /// within the tile.
    /// </summary>
    private static readonly FuncDataTemplate<object> IconLabelTemplate = new((_, _) =>
    {
        var icon = new Image
        {
            Width = 22,
            Height = 22,
            Stretch = Stretch.Uniform
        };
        icon.Bind(Image.SourceProperty, new Binding("Icon"));

        var label = new TextBlock
        {
            FontSize = 10,
            TextAlignment = TextAlignment.Center,
            TextWrapping = TextWrapping.Wrap
        };
        label.Bind(TextBlock.TextProperty, new Binding("Name"));
        label.Bind(TextBlock.ForegroundProperty, label.GetResourceObservable("ThemeTextBrush"));

        return new StackPanel
        {
            Margin = new Thickness(4),
            Width = 64,
            Children = { icon, label }
        };
    });

    /// <summary>
    /// Uses the default vertical orientation, stacking sections top to bottom with 6 units between
    /// them.
    /// </summary>
    private static readonly FuncTemplate<Panel?> SectionItemsPanel =
        new(() => new StackPanel { Spacing = 6 });
}
